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
    static readonly ConcurrentDictionary<string, Regex> Likes = new();

    static TType Code(object c) => Codes.GetOrAdd((string)c, TType.FromCode);
    static bool Null(object v) => v == null || v is DBNull;
    static string S(object v) => Conv.Str(v);
    static long L(object v) => Conv.ToLong(v);

    /// <summary>
    /// Ordering is by character codes with case ignored, while SQL Server's default collation sorts
    /// by linguistic rules. Strings with punctuation or accented letters can therefore sort
    /// differently here. Equality that ignores case and trailing spaces behaves the same.
    /// </summary>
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
        c.CreateFunction("tsql_txsid", () => (long)e.TxSid, false);
        c.CreateFunction("tsql_cvt", (object v, object s, object d, object st) => Guard(e, () => Conv.Convert_(v, Code(s), Code(d), (int)L(st))), true);
        F1("tsql_dt", v => Conv.Convert_(v, TType.Unknown, TType.DateTime));
        F1("tsql_str", v => S(v));
        F2("tsql_add", (a, b) => Null(a) || Null(b) ? null : a is string || b is string ? S(a) + S(b)
            : a is long x && b is long y ? x + y : Conv.ToDouble(a) + Conv.ToDouble(b));
        F3("tsql_datediff", (p, a, b) => Null(a) || Null(b) ? null : DateDiff(Part(p), Conv.ToDate(a), Conv.ToDate(b)));
        F3("tsql_dateadd", (p, n, d) => Null(n) || Null(d) ? null : Conv.DateStr(DateAdd(Part(p), L(n), Conv.ToDate(d))));
        F2("tsql_datepart", (p, d) => Null(d) ? null : DatePart(Part(p), Conv.ToDate(d)));
        F1("tsql_len", v => (long)S(v).TrimEnd(' ').Length);
        F2("tsql_right", (s, n) => Null(s) || Null(n) ? null : L(n) < 0 ? throw new SqlErrorException(536, "Invalid length parameter passed to the right function.")
            : S(s).Length <= L(n) ? S(s) : S(s)[^(int)L(n)..]);
        // An empty search string gives 1 here, because IndexOf finds it at 0, where SQL Server's
        // CHARINDEX returns 0.
        F2("tsql_charindex", (f, s) => Null(f) || Null(s) ? null : (long)(S(s).IndexOf(S(f), StringComparison.OrdinalIgnoreCase) + 1));
        F1("tsql_upper", v => S(v).ToUpperInvariant());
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
        F2("tsql_like", (p, s) => Null(p) || Null(s) ? null : Like(S(p)).IsMatch(S(s)) ? 1L : 0L);
    }

    /// <summary>
    /// Only EngineEdition answers, with a fixed 3; every other property name gives null, whereas
    /// SQL Server returns values for many properties.
    /// </summary>
    static object ServerProperty(string name) => name.ToLowerInvariant() switch
    {
        "engineedition" => 3L,
        _ => null
    };

    /// <summary>SQL Server LIKE (%, _, [set], [^set]), case-insensitive, as a regular expression.</summary>
    static Regex Like(string pattern) => Likes.GetOrAdd(pattern, p =>
    {
        var sb = new StringBuilder("^");
        for (int i = 0; i < p.Length; i++)
        {
            char ch = p[i];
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

    /// <summary>
    /// Only these six dateparts are known; quarter, week, weekday, dayofyear, millisecond and the
    /// other parts SQL Server accepts raise error 155 here.
    /// </summary>
    static string Part(object p) => S(p).ToLowerInvariant() switch
    {
        "yy" or "yyyy" or "year" => "year",
        "mm" or "m" or "month" => "month",
        "dd" or "d" or "day" => "day",
        "hh" or "hour" => "hour",
        "mi" or "n" or "minute" => "minute",
        "ss" or "s" or "second" => "second",
        var x => throw new SqlErrorException(155, $"'{x}' is not a recognized datepart option.")
    };

    static long Units(string part, DateTime d) => part switch
    {
        "year" => d.Year,
        "month" => d.Year * 12L + d.Month,
        "day" => d.Ticks / TimeSpan.TicksPerDay,
        "hour" => d.Ticks / TimeSpan.TicksPerHour,
        "minute" => d.Ticks / TimeSpan.TicksPerMinute,
        _ => d.Ticks / TimeSpan.TicksPerSecond
    };

    static object DateDiff(string part, DateTime a, DateTime b) => Units(part, b) - Units(part, a);

    static DateTime DateAdd(string part, long n, DateTime d) => part switch
    {
        "year" => d.AddYears((int)n),
        "month" => d.AddMonths((int)n),
        "day" => d.AddDays(n),
        "hour" => d.AddHours(n),
        "minute" => d.AddMinutes(n),
        _ => d.AddSeconds(n)
    };

    static object DatePart(string part, DateTime d) => part switch
    {
        "year" => (long)d.Year,
        "month" => (long)d.Month,
        "day" => (long)d.Day,
        "hour" => (long)d.Hour,
        "minute" => (long)d.Minute,
        _ => (long)d.Second
    };
}
