// Stand-in for SQL Server running on SQLite (not SQL Server): T-SQL built-ins that SQLite lacks, registered on the
// connection as C# functions, and the case-insensitive collation CI (SQL Server's default collation ignores case
// and trailing spaces).
using System.Collections.Concurrent;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

static class EngineFunctions
{
    static readonly ConcurrentDictionary<string, TType> Codes = new();
    static readonly ConcurrentDictionary<(string, string), Regex> Likes = new();

    static TType Code(object c) => Codes.GetOrAdd((string)c, TType.FromCode);
    static bool Null(object v) => v == null || v is DBNull;
    static string S(object v) => Conv.Str(v);
    static long L(object v) => Conv.ToLong(v);

    public static int CompareCI(string a, string b) =>
        string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase);

    /// <summary>Runs a function body; a T-SQL error raised inside is kept so that the statement reports it.</summary>
    public static object Guard(SqliteEngine e, Func<object> f)
    {
        try { return f() ?? DBNull.Value; }
        catch (SqlErrorException ex) { e.PendingError = ex; throw; }
    }

    public static void Register(SqliteEngine e)
    {
        var c = e.Conn;
        c.CreateCollation("CI", CompareCI);
        void F1(string n, Func<object, object> f, bool det = true) => c.CreateFunction(n, (object a) => Guard(e, () => Null(a) ? null : f(a)), det);
        void F2(string n, Func<object, object, object> f) => c.CreateFunction(n, (object a, object b) => Guard(e, () => f(a, b)), true);
        void F3(string n, Func<object, object, object, object> f) => c.CreateFunction(n, (object a, object b, object d) => Guard(e, () => f(a, b, d)), true);

        c.CreateFunction("tsql_now", () => Conv.DateStr(DateTime.Now), false);
        c.CreateFunction("tsql_utcnow", () => Conv.DateStr(DateTime.UtcNow), false);
        c.CreateFunction("tsql_txsid", () => (long)e.TxSid, false);
        c.CreateFunction("tsql_cvt", (object v, object s, object d, object st) => Guard(e, () => Conv.Convert_(v, Code(s), Code(d), (int)L(st))), true);
        c.CreateFunction("tsql_trycvt", (object v, object s, object d, object st) =>
        {
            try { return Conv.Convert_(v, Code(s), Code(d), (int)L(st)) ?? DBNull.Value; } catch (SqlErrorException) { return DBNull.Value; }
        }, true);
        F1("tsql_dt", v => Conv.Convert_(v, TType.Unknown, TType.DateTime));
        F1("tsql_str", v => S(v));
        F2("tsql_add", (a, b) => Null(a) || Null(b) ? null : a is string || b is string ? S(a) + S(b)
            : a is long x && b is long y ? x + y : Conv.ToDouble(a) + Conv.ToDouble(b));
        F3("tsql_datediff", (p, a, b) => Null(a) || Null(b) ? null : DateDiff(Part(p), Conv.ToDate(a), Conv.ToDate(b)));
        F3("tsql_dateadd", (p, n, d) => Null(n) || Null(d) ? null : Conv.DateStr(DateAdd(Part(p), L(n), Conv.ToDate(d))));
        F2("tsql_datepart", (p, d) => Null(d) ? null : DatePart(Part(p), Conv.ToDate(d)));
        F1("tsql_len", v => (long)S(v).TrimEnd(' ').Length);
        F1("tsql_datalength", v => v switch { byte[] b => b.Length, string s => s.Length * 2L, long => 8L, double => 8L, _ => null });
        F2("tsql_right", (s, n) => Null(s) || Null(n) ? null : L(n) < 0 ? throw new SqlErrorException(536, "Invalid length parameter passed to the right function.")
            : S(s).Length <= L(n) ? S(s) : S(s)[^(int)L(n)..]);
        F2("tsql_charindex", (f, s) => Null(f) || Null(s) ? null : (long)(S(s).IndexOf(S(f), StringComparison.OrdinalIgnoreCase) + 1));
        F3("tsql_charindex", (f, s, st) =>
        {
            if (Null(f) || Null(s)) return null;
            var str = S(s); int start = (int)Math.Max(1, Null(st) ? 1 : L(st));
            return start > str.Length ? 0L : (long)(str.IndexOf(S(f), start - 1, StringComparison.OrdinalIgnoreCase) + 1);
        });
        F3("tsql_replace", (s, a, b) => Null(s) || Null(a) || Null(b) ? null : S(a).Length == 0 ? S(s) : S(s).Replace(S(a), S(b), StringComparison.OrdinalIgnoreCase));
        F1("tsql_upper", v => S(v).ToUpperInvariant());
        F1("tsql_lower", v => S(v).ToLowerInvariant());
        F1("tsql_xml", v => S(v).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\r", "&#x0D;"));
        c.CreateFunction("tsql_stuff", (object s, object st, object n, object r) => Guard(e, () =>
        {
            if (Null(s) || Null(st) || Null(n)) return null;
            var str = S(s); long start = L(st), len = L(n);
            if (start < 1 || start > str.Length || len < 0) return null;
            int from = (int)start - 1, cut = (int)Math.Min(len, str.Length - from);
            return str[..from] + (Null(r) ? "" : S(r)) + str[(from + cut)..];
        }), true);
        F1("tsql_serverproperty", v => ServerProperty(S(v)), false);
        F2("tsql_like", (p, s) => Null(p) || Null(s) ? null : Like(S(p), null).IsMatch(S(s)) ? 1L : 0L);
        F3("tsql_like", (p, s, esc) => Null(p) || Null(s) ? null : Like(S(p), Null(esc) ? null : S(esc)).IsMatch(S(s)) ? 1L : 0L);
    }

    static object ServerProperty(string name) => name.ToLowerInvariant() switch
    {
        "engineedition" => 3L,
        _ => null
    };

    /// <summary>SQL Server LIKE (%, _, [set], [^set], ESCAPE), case-insensitive, as a regular expression.</summary>
    static Regex Like(string pattern, string esc) => Likes.GetOrAdd((pattern, esc), k =>
    {
        var (p, e) = k;
        var sb = new StringBuilder("^");
        for (int i = 0; i < p.Length; i++)
        {
            char ch = p[i];
            if (e != null && e.Length > 0 && ch == e[0] && i + 1 < p.Length) { sb.Append(Regex.Escape(p[++i].ToString())); continue; }
            if (ch == '%') sb.Append(".*");
            else if (ch == '_') sb.Append('.');
            else if (ch == '[')
            {
                int j = p.IndexOf(']', i + 1);
                if (j < 0) { sb.Append("\\["); continue; }
                var set = p[(i + 1)..j];
                bool neg = set.StartsWith('^');
                if (neg) set = set[1..];
                sb.Append('[').Append(neg ? "^" : "").Append(set.Replace("\\", "\\\\").Replace("[", "\\[")).Append(']');
                i = j;
            }
            else sb.Append(Regex.Escape(ch.ToString()));
        }
        return new Regex(sb.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
    });

    static string Part(object p) => S(p).ToLowerInvariant() switch
    {
        "yy" or "yyyy" or "year" => "year",
        "qq" or "q" or "quarter" => "quarter",
        "mm" or "m" or "month" => "month",
        "dy" or "y" or "dayofyear" => "dayofyear",
        "dd" or "d" or "day" => "day",
        "wk" or "ww" or "week" => "week",
        "dw" or "w" or "weekday" => "weekday",
        "hh" or "hour" => "hour",
        "mi" or "n" or "minute" => "minute",
        "ss" or "s" or "second" => "second",
        "ms" or "millisecond" => "millisecond",
        var x => throw new SqlErrorException(155, $"'{x}' is not a recognized datepart option.")
    };

    static long Units(string part, DateTime d) => part switch
    {
        "year" => d.Year,
        "quarter" => d.Year * 4L + (d.Month - 1) / 3,
        "month" => d.Year * 12L + d.Month,
        "day" or "dayofyear" or "weekday" => d.Ticks / TimeSpan.TicksPerDay,
        "week" => (d.Ticks / TimeSpan.TicksPerDay - (int)d.DayOfWeek) / 7,
        "hour" => d.Ticks / TimeSpan.TicksPerHour,
        "minute" => d.Ticks / TimeSpan.TicksPerMinute,
        "second" => d.Ticks / TimeSpan.TicksPerSecond,
        _ => d.Ticks / TimeSpan.TicksPerMillisecond
    };

    static object DateDiff(string part, DateTime a, DateTime b) => Units(part, b) - Units(part, a);

    static DateTime DateAdd(string part, long n, DateTime d) => part switch
    {
        "year" => d.AddYears((int)n),
        "quarter" => d.AddMonths((int)n * 3),
        "month" => d.AddMonths((int)n),
        "day" or "dayofyear" or "weekday" => d.AddDays(n),
        "week" => d.AddDays(7 * n),
        "hour" => d.AddHours(n),
        "minute" => d.AddMinutes(n),
        "second" => d.AddSeconds(n),
        _ => d.AddMilliseconds(n)
    };

    static object DatePart(string part, DateTime d) => part switch
    {
        "year" => (long)d.Year,
        "quarter" => (long)((d.Month - 1) / 3 + 1),
        "month" => (long)d.Month,
        "dayofyear" => (long)d.DayOfYear,
        "day" => (long)d.Day,
        "week" => (long)((d.DayOfYear - 1 + (int)new DateTime(d.Year, 1, 1).DayOfWeek) / 7 + 1),
        "weekday" => (long)d.DayOfWeek + 1,
        "hour" => (long)d.Hour,
        "minute" => (long)d.Minute,
        "second" => (long)d.Second,
        _ => (long)d.Millisecond
    };
}
