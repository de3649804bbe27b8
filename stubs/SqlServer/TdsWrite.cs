// Stand-in for SQL Server: building the token stream of a server response.
using System.Text;

namespace SqlServerStandIn;

/// <summary>How one column or return value goes on the wire.</summary>
sealed class TdsWire
{
    public SqlType Type;
    public byte Precision, Scale;
    public bool Plp;            // nvarchar(max) / varbinary(max)

    public static TdsWire For(SqlType type, byte precision, byte scale, IEnumerable<object> values)
    {
        var w = new TdsWire { Type = type, Precision = precision, Scale = scale };
        if (type == SqlType.Decimal)
        {
            if (w.Scale > 38) w.Scale = 38;
            int digits = 1;
            foreach (var v in values)
                if (v != null && v is not DBNull)
                    digits = Math.Max(digits, TdsDecimal.Digits(TdsDecimal.ToWire(TdsWriter.ToDecimal(v), w.Scale).magnitude));
            // Precision is raised to fit the widest value being sent. SQL Server reports a
            // column's declared precision whatever its values are.
            w.Precision = (byte)Math.Clamp(Math.Max(Math.Max((int)w.Precision, w.Scale), digits), 1, 38);
        }
        else if (type is SqlType.NVarChar or SqlType.VarBinary)
        {
            bool any = false, big = false;
            foreach (var v in values)
            {
                if (v == null || v is DBNull) continue;
                any = true;
                if (type == SqlType.NVarChar ? TdsWriter.ToText(v).Length > 4000 : TdsWriter.ToBinary(v).Length > 8000) big = true;
            }
            w.Plp = big || !any; // no value to size by: (max) accepts anything, e.g. a bulk copy into the table
        }
        return w;
    }
}

/// <summary>Collects the tokens of one response; TdsConnection sends them in packets.</summary>
sealed class TdsWriter
{
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS

    public const ushort DoneMore = 0x1, DoneError = 0x2, DoneInXact = 0x4, DoneCount = 0x10, DoneAttn = 0x20;
    public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3;

    public MemoryStream Buf = new();

    public void Byte(byte v) => Buf.WriteByte(v);
    public void UShort(int v) { Buf.WriteByte((byte)v); Buf.WriteByte((byte)(v >> 8)); }
    public void Int(int v) => Buf.Write(BitConverter.GetBytes(v));
    public void Long(long v) => Buf.Write(BitConverter.GetBytes(v));
    public void Bytes(byte[] b) => Buf.Write(b);
    public void BVarChar(string s) { s ??= ""; Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void USVarChar(string s) { s ??= ""; UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    /// <summary>A token with a USHORT length after its type byte: the body is written by `body`.</summary>
    void Sized(byte token, Action body)
    {
        Byte(token);
        long at = Buf.Position;
        UShort(0);
        body();
        long end = Buf.Position;
        Buf.Position = at;
        UShort((int)(end - at - 2));
        Buf.Position = end;
    }

    public void EnvChange(byte type, string newValue, string oldValue) =>
        Sized(0xE3, () => { Byte(type); BVarChar(newValue); BVarChar(oldValue); });

    public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue) =>
        Sized(0xE3, () =>
        {
            Byte(type);
            Byte((byte)(newValue?.Length ?? 0)); if (newValue != null) Bytes(newValue);
            Byte((byte)(oldValue?.Length ?? 0)); if (oldValue != null) Bytes(oldValue);
        });

    public void LoginAck() =>
        Sized(0xAD, () =>
        {
            Byte(1);                                  // SQL interface
            // The ack always names TDS 7.4 and version 11.0.2100, whatever the client asked for.
            // SQL Server acks the TDS version it negotiates and reports its own build.
            Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
            BVarChar("Microsoft SQL Server");
            Bytes(new byte[] { 11, 0, 0x08, 0x34 }); // 11.0.2100
        });

    public void Error(int number, string message, string server) =>
        Sized(0xAA, () =>
        {
            Int(number); Byte(1); Byte(16);
            USVarChar(message ?? ""); BVarChar(server); BVarChar(""); Int(1);
        });

    public void Done(byte token, ushort status, ushort curCmd, long count)
    {
        Byte(token); UShort(status); UShort(curCmd); Long(count);
    }

    public void ReturnStatus(int value) { Byte(0x79); Int(value); }

    public void ColMetadata(List<ColumnInfo> columns, List<TdsWire> wires)
    {
        Byte(0x81);
        UShort(columns.Count);
        for (int i = 0; i < columns.Count; i++)
        {
            // Every column is reported as nullable with user type 0. SQL Server reports each
            // column's own nullability and user type.
            Int(0);          // user type
            UShort(0x0001);  // nullable
            TypeInfo(wires[i]);
            BVarChar(columns[i].Name);
        }
    }

    public void Row(object[] row, List<TdsWire> wires)
    {
        Byte(0xD1);
        for (int i = 0; i < wires.Count; i++) Value(wires[i], i < row.Length ? row[i] : null);
    }

    public void ReturnValue(int ordinal, string name, TdsWire wire, object value)
    {
        Byte(0xAC);
        UShort(ordinal);
        BVarChar(name);
        Byte(0x01);     // output parameter
        Int(0);         // user type
        UShort(0x0001); // nullable
        TypeInfo(wire);
        Value(wire, value);
    }

    public void TypeInfo(TdsWire w)
    {
        switch (w.Type)
        {
            case SqlType.Int: Byte(0x26); Byte(4); break;
            case SqlType.BigInt: Byte(0x26); Byte(8); break;
            case SqlType.Bit: Byte(0x68); Byte(1); break;
            case SqlType.Decimal: Byte(0x6A); Byte(17); Byte(w.Precision); Byte(w.Scale); break;
            case SqlType.Float: Byte(0x6D); Byte(8); break;
            case SqlType.DateTime: Byte(0x6F); Byte(8); break;
            // Non-(max) NVARCHAR and VARBINARY columns always declare 8000 bytes here. SQL Server
            // sends each column's own declared length.
            case SqlType.NVarChar: Byte(0xE7); UShort(w.Plp ? 0xFFFF : 8000); Bytes(Collation); break;
            case SqlType.VarBinary: Byte(0xA5); UShort(w.Plp ? 0xFFFF : 8000); break;
            default: throw new NotSupportedException(w.Type.ToString());
        }
    }

    public void Value(TdsWire w, object v)
    {
        if (v is DBNull) v = null;
        switch (w.Type)
        {
            case SqlType.Int: if (v == null) Byte(0); else { Byte(4); Int(Convert.ToInt32(v)); } break;
            case SqlType.BigInt: if (v == null) Byte(0); else { Byte(8); Long(Convert.ToInt64(v)); } break;
            case SqlType.Bit: if (v == null) Byte(0); else { Byte(1); Byte(ToBool(v) ? (byte)1 : (byte)0); } break;
            case SqlType.Float: if (v == null) Byte(0); else { Byte(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); } break;
            case SqlType.Decimal:
                if (v == null) { Byte(0); break; }
                var (neg, m) = TdsDecimal.ToWire(ToDecimal(v), w.Scale);
                Byte(17); Byte(neg ? (byte)0 : (byte)1);
                Long((long)(ulong)m); Long((long)(ulong)(m >> 64));
                break;
            case SqlType.DateTime:
                if (v == null) { Byte(0); break; }
                var (days, ticks) = TdsDateTime.ToWire(ToDateTime(v));
                Byte(8); Int(days); Int((int)ticks);
                break;
            case SqlType.NVarChar:
                VarLen(w.Plp, v == null ? null : Encoding.Unicode.GetBytes(ToText(v)));
                break;
            case SqlType.VarBinary:
                VarLen(w.Plp, v == null ? null : ToBinary(v));
                break;
        }
    }

    void VarLen(bool plp, byte[] data)
    {
        if (!plp)
        {
            if (data == null) UShort(0xFFFF); else { UShort(data.Length); Bytes(data); }
            return;
        }
        if (data == null) { Long(-1); return; }
        Long(data.Length);
        if (data.Length > 0) { Int(data.Length); Bytes(data); }
        Int(0);
    }

    static bool ToBool(object v) => v is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToBoolean(v);

    public static decimal ToDecimal(object v) => v switch
    {
        decimal d => d,
        string s => decimal.Parse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture),
        _ => Convert.ToDecimal(v, System.Globalization.CultureInfo.InvariantCulture),
    };

    static DateTime ToDateTime(object v) => v switch
    {
        DateTime d => d,
        string s => DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture),
        _ => Convert.ToDateTime(v, System.Globalization.CultureInfo.InvariantCulture),
    };

    public static string ToText(object v) => v switch
    {
        string s => s,
        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff"),
        byte[] b => Encoding.Unicode.GetString(b),
        _ => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture),
    };

    public static byte[] ToBinary(object v) => v switch
    {
        byte[] b => b,
        string s => Encoding.Unicode.GetBytes(s),
        _ => throw new InvalidCastException($"cannot send {v.GetType().Name} as varbinary"),
    };
}
