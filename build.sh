#!/usr/bin/env bash
# Builds the solution; `./build.sh test` also runs the tests, `./build.sh start` starts the program.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all

build() {
    dotnet build SELVOLIN.MSS.slnx -nologo -v q -clp:ErrorsOnly
    dotnet build tests/SELVOLIN.MSS.Tests.csproj -nologo -v q -clp:ErrorsOnly
}

runtests() {
    local packages runner out
    packages="$(dotnet nuget locals global-packages --list | sed 's/^[^:]*: *//')"
    runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
    set +e
    out="$(mono "$runner" tests/bin/Debug/net48/SELVOLIN.MSS.Tests.dll -noshadow 2>&1)"
    set -e
    echo "$out"
    echo "$out" | python3 -c '
import re, sys
m = re.search(r"Total: (\d+), Errors: (\d+), Failed: (\d+), Skipped: (\d+)", sys.stdin.read())
t, e, f, s = map(int, m.groups()) if m else (0, 1, 0, 0)
print(f"{t - e - f - s} passed, {e + f} failed" + (f", {s} skipped" if s else ""))
sys.exit(1 if e + f or not m else 0)'
}

case "${1:-build}" in
    build) build ;;
    test) build; runtests ;;
    *) echo "usage: $0 [build|test]"; exit 2 ;;
esac
