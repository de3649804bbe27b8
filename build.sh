#!/usr/bin/env bash
# ./build.sh [build]  builds everything
# ./build.sh test [xunit options, e.g. -class NAME]
#                     builds, starts a SQL Server stand-in and redis-server on free ports, runs the tests
# ./build.sh start    builds and starts the program on http://127.0.0.1:8080 (stand-in, redis, fastcgi, nginx)
# ./build.sh stop     stops what start started
set -e
cd "$(dirname "$0")"
ROOT="$PWD"
RUN="$ROOT/.run"
SCHEMA="$ROOT/SELVOLIN.MSS.Context/sql/schema.sql"
export MONO_IOMAP=all

build() {
    dotnet build SELVOLIN.MSS.slnx -nologo -v q -clp:ErrorsOnly
    dotnet build tests/SELVOLIN.MSS.Tests.csproj -nologo -v q -clp:ErrorsOnly
    dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -clp:ErrorsOnly
}

freeport() {
    python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])'
}

# sqlserver PORT DBFILE LOG: starts the stand-in and waits until it listens
sqlserver() {
    dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll "$1" "$2" "$SCHEMA" > "$3" 2>&1 &
    echo $! > "$RUN/sqlserver-$1.pid"
    for _ in $(seq 100); do grep -q listening "$3" 2>/dev/null && return 0; sleep 0.2; done
    cat "$3"; return 1
}

# redis PORT
redis() {
    redis-server --port "$1" --bind 127.0.0.1 --save "" --appendonly no --daemonize yes \
        --pidfile "$RUN/redis-$1.pid" --logfile "$RUN/redis-$1.log"
}

stopall() {
    for f in "$RUN"/*.pid; do
        [ -f "$f" ] && kill "$(cat "$f")" 2>/dev/null || true
        rm -f "$f"
    done
}

runtests() {
    local packages runner out sqlport redisport config
    mkdir -p "$RUN"
    sqlport="$(freeport)"; redisport="$(freeport)"
    rm -f "$RUN"/test.db*
    sqlserver "$sqlport" "$RUN/test.db" "$RUN/test-sqlserver.log"
    redis "$redisport"
    trap "kill \$(cat '$RUN/sqlserver-$sqlport.pid' '$RUN/redis-$redisport.pid') 2>/dev/null || true" EXIT
    config=tests/bin/Debug/net48/SELVOLIN.MSS.Tests.dll.config
    sed -i -E "s/127\.0\.0\.1,[0-9]+/127.0.0.1,$sqlport/; s/127\.0\.0\.1:[0-9]+/127.0.0.1:$redisport/" "$config"
    packages="$(dotnet nuget locals global-packages --list | sed 's/^[^:]*: *//')"
    runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
    set +e
    out="$(mono "$runner" tests/bin/Debug/net48/SELVOLIN.MSS.Tests.dll -noshadow "$@" 2>&1)"
    set -e
    echo "$out"
    echo "$out" | python3 -c '
import re, sys
m = re.search(r"Total: (\d+), Errors: (\d+), Failed: (\d+), Skipped: (\d+)", sys.stdin.read())
t, e, f, s = map(int, m.groups()) if m else (0, 1, 0, 0)
print(f"{t - e - f - s} passed, {e + f} failed" + (f", {s} skipped" if s else ""))
sys.exit(1 if e + f or not m else 0)'
}

start() {
    local web="$ROOT/SELVOLIN.MSS.WebApi"
    stopall
    mkdir -p "$RUN" "$web/UploadFiles" "$web/ExcelExport"
    sqlserver 14330 "$RUN/NH.db" "$RUN/sqlserver.log"
    redis 16379
    fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:9000 > "$RUN/fastcgi.log" 2>&1 &
    echo $! > "$RUN/fastcgi.pid"
    sed "s|@RUN@|$RUN|g; s|@ROOT@|$web|g" "$web/nginx.conf" > "$RUN/nginx.conf"
    nginx -c "$RUN/nginx.conf" -p "$RUN"
    echo "started: http://127.0.0.1:8080/api/{Service}/{Method}"
    echo "try:     curl -d '{\"data\":\"x\"}' http://127.0.0.1:8080/api/CommonService/hello"
    echo "stop:    ./build.sh stop"
}

case "${1:-build}" in
    build) build ;;
    test) shift; build; runtests "$@" ;;
    start) build; start ;;
    stop) stopall ;;
    *) echo "usage: $0 [build|test|start|stop]"; exit 2 ;;
esac
