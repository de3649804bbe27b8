// Stand-in for SQL Server running on SQLite (not SQL Server): T-SQL types, value storage and conversions.
// Storage in SQLite: integers and bit as INTEGER, decimal and float as INTEGER/REAL, datetime as TEXT
// 'yyyy-MM-dd HH:mm:ss.fff' (so text comparison orders dates), strings as TEXT, varbinary as BLOB.
using System.Globalization;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

/// <summary>A T-SQL type as inferred for an expression or declared for a column/variable.</summary>
sealed class TType
{
    public SqlType T;
    public int Len;            // string length, -1 = max, 0 = not given
    public byte Prec = 18, Scale;
    public bool Known = true;

    public static readonly TType Unknown = new() { T = SqlType.NVarChar, Known = false };
    public static readonly TType Int = new() { T = SqlType.Int };
    public static readonly TType BigInt = new() { T = SqlType.BigInt };
    public static readonly TType Bit = new() { T = SqlType.Bit };
    public static readonly TType Float = new() { T = SqlType.Float };
    public static readonly TType DateTime = new() { T = SqlType.DateTime };
    public static readonly TType NVarMax = new() { T = SqlType.NVarChar, Len = -1 };
    public static readonly TType VarBinary = new() { T = SqlType.VarBinary, Len = -1 };
    public static TType NVar(int len) => new() { T = SqlType.NVarChar, Len = len };
    public static TType Dec(int p, int s) => new() { T = SqlType.Decimal, Prec = (byte)p, Scale = (byte)s };

    public bool IsStr => Known && T == SqlType.NVarChar;
    public bool IsDate => Known && T == SqlType.DateTime;
    public bool IsBin => Known && T == SqlType.VarBinary;
    public bool IsIntFam => Known && T is SqlType.Int or SqlType.BigInt;
    public bool IsNum => Known && (IsIntFam || T is SqlType.Bit or SqlType.Decimal or SqlType.Float);

    /// <summary>T-SQL data type precedence (higher wins in implicit conversion).</summary>
    public int Rank => !Known ? -1 : T switch
    {
        SqlType.DateTime => 10, SqlType.Float => 9, SqlType.Decimal => 7, SqlType.BigInt => 6,
        SqlType.Int => 5, SqlType.Bit => 2, SqlType.NVarChar => 1, _ => 0
    };

    public static TType Higher(TType a, TType b)
    {
        if (!a.Known) return b; if (!b.Known) return a;
        if (a.T == SqlType.Decimal && b.T == SqlType.Decimal)
            return Dec(Math.Min(38, Math.Max(a.Prec - a.Scale, b.Prec - b.Scale) + Math.Max(a.Scale, b.Scale)), Math.Max(a.Scale, b.Scale));
        if (a.IsStr && b.IsStr) return a.Len < 0 || b.Len < 0 ? NVarMax : NVar(Math.Max(a.Len, b.Len));
        return a.Rank >= b.Rank ? a : b;
    }

    public string Code => Known ? $"{(int)T}:{Len}:{Prec}:{Scale}" : "?";
    public static TType FromCode(string c)
    {
        if (c == "?") return Unknown;
        var p = c.Split(':');
        return new TType { T = (SqlType)int.Parse(p[0]), Len = int.Parse(p[1]), Prec = byte.Parse(p[2]), Scale = byte.Parse(p[3]) };
    }

    public override string ToString() => !Known ? "?" : T switch
    {
        SqlType.NVarChar => Len < 0 ? "nvarchar(max)" : Len == 0 ? "nvarchar" : $"nvarchar({Len})",
        SqlType.Decimal => $"decimal({Prec},{Scale})",
        SqlType.VarBinary => "varbinary(max)",
        _ => T.ToString().ToLowerInvariant()
    };

    /// <summary>From a type name and its numeric arguments ("nvarchar", [50]); -1 means max.</summary>
    public static TType FromName(string name, IList<int> args)
    {
        int a0 = args.Count > 0 ? args[0] : 0;
        switch (name.ToLowerInvariant())
        {
            case "int": case "integer": return Int;
            case "bigint": return BigInt;
            case "bit": return Bit;
            case "datetime": return DateTime;
            case "nvarchar": case "varchar":
                // A missing length gives Len 0, which later conversions treat as no limit; SQL
                // Server instead reads a bare nvarchar as nvarchar(1) in declarations and as
                // nvarchar(30) in CAST and CONVERT.
                return NVar(args.Count > 0 ? a0 : 0);
            // Only the names above are recognised, and varchar is treated as nvarchar; decimal,
            // float, varbinary and every other type name give Unknown in this stub, whereas SQL
            // Server accepts them.
            default: return Unknown;
        }
    }

    public static TType FromDataType(DataTypeReference dt)
    {
        var name = dt.Name.BaseIdentifier.Value;
        var args = new List<int>();
        if (dt is ParameterizedDataTypeReference p)
            foreach (var l in p.Parameters) args.Add(l is MaxLiteral ? -1 : int.Parse(l.Value, CultureInfo.InvariantCulture));
        return FromName(name, args);
    }

    /// <summary>From SQLite's declared type text, which the stand-in writes as the T-SQL type ("nvarchar(50)").</summary>
    public static TType FromDecl(string decl)
    {
        if (string.IsNullOrEmpty(decl)) return Unknown;
        int i = decl.IndexOf('(');
        var args = new List<int>();
        if (i > 0)
            foreach (var a in decl[(i + 1)..].TrimEnd(')').Split(','))
                args.Add(a.Trim().Equals("max", StringComparison.OrdinalIgnoreCase) ? -1 : int.TryParse(a.Trim(), out var n) ? n : 0);
        return FromName(i > 0 ? decl[..i].Trim() : decl.Trim(), args);
    }

    public static TType OfParam(SqlParam p) => p.Type switch
    {
        SqlType.NVarChar => NVarMax,
        _ => new TType { T = p.Type }
    };
}

/// <summary>Value conversions between CLR values, SQLite storage values and T-SQL types.</summary>
static class Conv
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// This format keeps dates to whole milliseconds, whereas SQL Server's datetime rounds times to
    /// steps of 1/300 second (.000, .003, .007).
    /// </summary>
    public const string DateFmt = "yyyy-MM-dd HH:mm:ss.fff";

    static readonly string[] DateFormats =
    {
        "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
        "yyyy-MM-ddTHH:mm:ss", "yyyy-M-d H:m:s.FFFFFFF", "yyyy-M-d H:m:s", "yyyy-M-d H:m", "yyyy-M-d", "yyyyMMdd", "yyyyMMdd HH:mm:ss",
        "yyyyMMdd HH:mm:ss.FFF", "yyyy/M/d H:m:s.FFFFFFF", "yyyy/M/d H:m:s", "yyyy/M/d H:m", "yyyy/M/d", "M/d/yyyy h:m:s tt", "M/d/yyyy H:m:s",
        "M/d/yyyy", "HH:mm:ss", "HH:mm:ss.FFF", "MMM d yyyy h:mmtt", "MMM d yyyy h:mm:ss:ffftt", "MMM d yyyy"
    };

    public static object Norm(object v) => v is DBNull ? null : v;

    public static bool TryDate(object v, out DateTime d)
    {
        d = default;
        switch (Norm(v))
        {
            case null: return false;
            case DateTime dt: d = dt; return true;
            case long l: d = new DateTime(1900, 1, 1).AddDays(l); return true;
            case double x: d = new DateTime(1900, 1, 1).AddDays(x); return true;
            case string s:
                s = s.Trim();
                if (s.Length > 4 && s.IndexOf("  ", StringComparison.Ordinal) >= 0) s = string.Join(' ', s.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                if (DateTime.TryParseExact(s, DateFormats, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return true;
                return DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d);
        }
        return false;
    }

    public static DateTime ToDate(object v)
    {
        if (TryDate(v, out var d)) return d;
        throw new SqlErrorException(241, "Conversion failed when converting date and/or time from character string.");
    }

    public static string DateStr(DateTime d) => d.ToString(DateFmt, Inv);

    public static string Str(object v) => Norm(v) switch
    {
        null => null,
        string s => s,
        long l => l.ToString(Inv),
        double d => d == Math.Floor(d) && Math.Abs(d) < 1e15 ? ((long)d).ToString(Inv) : d.ToString("R", Inv),
        decimal m => m.ToString(Inv),
        bool b => b ? "1" : "0",
        DateTime dt => DateStr(dt),
        byte[] b => Encoding.Unicode.GetString(b),
        var o => Convert.ToString(o, Inv)
    };

    static string NumText(string s, string target)
    {
        var t = s.Trim();
        // The target argument is ignored, and blank text becomes 0 for every target; SQL Server
        // also gives 0 for int and float but raises error 8114 when blank text is converted to
        // decimal.
        if (t.Length == 0) return "0";
        return t;
    }

    public static long ToLong(object v, string target = "int")
    {
        switch (Norm(v))
        {
            case long l: return l;
            case double d: return (long)Math.Truncate(d);
            case decimal m: return (long)Math.Truncate(m);
            case bool b: return b ? 1 : 0;
            case DateTime dt: return (long)Math.Round((dt - new DateTime(1900, 1, 1)).TotalDays, MidpointRounding.AwayFromZero);
            case string s:
                var t = NumText(s, target);
                if (long.TryParse(t, NumberStyles.AllowLeadingSign, Inv, out var r)) return r;
                if (target == "bit" && decimal.TryParse(t, NumberStyles.Float, Inv, out var bm)) return bm != 0 ? 1 : 0;
                throw new SqlErrorException(245, $"Conversion failed when converting the nvarchar value '{s}' to data type {target}.");
            case byte[] b: { long r2 = 0; foreach (var x in b) r2 = (r2 << 8) | x; return r2; }
        }
        return Convert.ToInt64(v, Inv);
    }

    public static double ToDouble(object v)
    {
        switch (Norm(v))
        {
            case long l: return l;
            case double d: return d;
            case decimal m: return (double)m;
            case bool b: return b ? 1 : 0;
            case DateTime dt: return (dt - new DateTime(1900, 1, 1)).TotalDays;
            case string s:
                if (double.TryParse(NumText(s, "float"), NumberStyles.Float, Inv, out var r)) return r;
                throw new SqlErrorException(8114, $"Error converting data type nvarchar to float.");
        }
        return Convert.ToDouble(v, Inv);
    }

    public static decimal ToDecimal(object v)
    {
        switch (Norm(v))
        {
            case long l: return l;
            case double d: return (decimal)d;
            case decimal m: return m;
            case bool b: return b ? 1 : 0;
            case string s:
                if (decimal.TryParse(NumText(s, "numeric"), NumberStyles.Float, Inv, out var r)) return r;
                throw new SqlErrorException(8114, "Error converting data type nvarchar to numeric.");
        }
        return Convert.ToDecimal(v, Inv);
    }

    /// <summary>A CLR value (from the TDS side) to its SQLite storage value.</summary>
    public static object ToStorage(object v) => Norm(v) switch
    {
        null => null,
        int i => (long)i, long l => l,
        DateTime dt => DateStr(dt),
        string s => s,
        var o => Convert.ToString(o, Inv)
    };

    static object Store(decimal m, int scale)
    {
        m = Math.Round(m, scale, MidpointRounding.AwayFromZero);
        return m == Math.Truncate(m) && Math.Abs(m) < 1e18m ? (long)m : (double)m;
    }

    /// <summary>CONVERT/CAST/assignment: a storage value of type src to a storage value of type dst.</summary>
    public static object Convert_(object v, TType src, TType dst, int style = -1)
    {
        v = Norm(v);
        if (v == null || !dst.Known) return v;
        switch (dst.T)
        {
            case SqlType.NVarChar:
            {
                string s;
                if ((src.IsDate || v is DateTime) && TryDate(v, out var d)) s = DateText(d, style);
                else if (src.Known && src.T == SqlType.Decimal && v is not string) s = ToDecimal(v).ToString("F" + src.Scale, Inv);
                else if (src.Known && src.T == SqlType.Float && v is double f) s = FloatText(f);
                else s = Str(v);
                if (dst.Len > 0 && s.Length > dst.Len) s = s[..dst.Len];
                return s;
            }
            case SqlType.Int: case SqlType.BigInt:
                if (v is string str && str.Contains('.') && decimal.TryParse(str.Trim(), NumberStyles.Float, Inv, out _))
                    throw new SqlErrorException(245, $"Conversion failed when converting the nvarchar value '{str}' to data type int.");
                if (src.IsDate && v is string) return ToLong(ToDate(v), "int");
                return ToLong(v, dst.T.ToString().ToLowerInvariant());
            case SqlType.Bit:
                if (v is string bs)
                {
                    if (bs.Trim().Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                    if (bs.Trim().Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                }
                return v is double dd ? (dd != 0 ? 1L : 0L) : ToLong(v, "bit") != 0 ? 1L : 0L;
            case SqlType.Decimal:
                // Only the target scale is applied, so a value with more digits than dst.Prec
                // allows is stored as it is, whereas SQL Server raises an arithmetic overflow
                // error.
                return Store(src.IsDate ? (decimal)ToDouble(ToDate(v)) : ToDecimal(v), dst.Scale);
            case SqlType.Float:
                return src.IsDate ? ToDouble(ToDate(v)) : ToDouble(v);
            case SqlType.DateTime:
                return DateStr(v is long or double ? ToDate(v) : ToDate(v));
            case SqlType.VarBinary:
                return v switch { byte[] b => b, string s2 => Encoding.Unicode.GetBytes(s2), long l => BitConverter.GetBytes((int)l).Reverse().ToArray(), _ => v };
        }
        return v;
    }

    public static string FloatText(double f)
    {
        if (f == Math.Floor(f) && Math.Abs(f) < 1e6) return ((long)f).ToString(Inv);
        var s = f.ToString("G6", Inv);
        return s.Replace("E+0", "e+00").Replace("E-0", "e-00").Replace("E+", "e+").Replace("E-", "e-");
    }

    /// <summary>
    /// Styles 20 and 120 give the ODBC canonical form, and every other style number falls back to
    /// the default "mon dd yyyy hh:miAM" text here; SQL Server gives each style its own layout,
    /// such as mm/dd/yyyy for style 101.
    /// </summary>
    public static string DateText(DateTime d, int style) => style switch
    {
        20 or 120 => d.ToString("yyyy-MM-dd HH:mm:ss", Inv),
        _ => d.ToString("MMM ", Inv) + d.Day.ToString(Inv).PadLeft(2) + d.ToString(" yyyy ", Inv) + d.ToString("h:mmtt", Inv).PadLeft(7),
    };

    /// <summary>A storage value to the CLR value of a result column type.</summary>
    public static object ToClr(object v, ColumnInfo c)
    {
        v = Norm(v);
        if (v == null) return null;
        switch (c.Type)
        {
            case SqlType.Int: return checked((int)ToLong(v is double d0 ? Math.Round(d0, 9) : v));
            case SqlType.BigInt: return ToLong(v, "bigint");
            case SqlType.Bit: return (long)Convert_(v, TType.Unknown, TType.Bit) != 0;
            case SqlType.Decimal: return Math.Round(ToDecimal(v), c.Scale, MidpointRounding.AwayFromZero);
            case SqlType.Float: return ToDouble(v);
            case SqlType.DateTime: return ToDate(v);
            case SqlType.VarBinary: return v is byte[] b ? b : Encoding.Unicode.GetBytes(Str(v));
            default: return v is byte[] b2 ? Encoding.Unicode.GetString(b2) : Str(v);
        }
    }

    public static ColumnInfo Column(string name, TType t)
    {
        var c = new ColumnInfo(name, t.Known ? t.T : SqlType.NVarChar);
        if (t.T == SqlType.Decimal) { c.Precision = t.Prec; c.Scale = t.Scale; }
        return c;
    }

    /// <summary>Type of a column of unknown type, derived from its values.</summary>
    public static TType FromValues(IEnumerable<object> values)
    {
        TType t = null;
        foreach (var v0 in values)
        {
            var v = Norm(v0);
            var vt = v switch
            {
                null => null,
                long l => l is >= int.MinValue and <= int.MaxValue ? TType.Int : TType.BigInt,
                double => TType.Float,
                byte[] => TType.VarBinary,
                _ => TType.NVarMax
            };
            if (vt == null) continue;
            t = t == null ? vt : (t.IsStr || vt.IsStr) ? TType.NVarMax : TType.Higher(t, vt);
        }
        return t ?? TType.Int;
    }
}
