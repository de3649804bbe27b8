// Stand-in for SQL Server: reading what the client sends (typed values of RPC parameters and bulk rows).
using System.Text;

namespace SqlServerStandIn;

/// <summary>A cursor over the payload of one client message (little-endian).</summary>
sealed class TdsReader
{
    readonly byte[] buf;
    public int Pos;
    public TdsReader(byte[] buf, int pos = 0) { this.buf = buf; Pos = pos; }
    public bool AtEnd => Pos >= buf.Length;
    public byte Peek() => buf[Pos];

    void Need(int n) { if (n < 0 || Pos + n > buf.Length) throw new InvalidDataException("truncated TDS message"); }
    public byte Byte() { Need(1); return buf[Pos++]; }
    public ushort UShort() { Need(2); ushort v = BitConverter.ToUInt16(buf, Pos); Pos += 2; return v; }
    public int Int() { Need(4); int v = BitConverter.ToInt32(buf, Pos); Pos += 4; return v; }
    public uint UInt() { Need(4); uint v = BitConverter.ToUInt32(buf, Pos); Pos += 4; return v; }
    public ulong ULong() { Need(8); ulong v = BitConverter.ToUInt64(buf, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { Need(n); var b = new byte[n]; Buffer.BlockCopy(buf, Pos, b, 0, n); Pos += n; return b; }
    public void Skip(int n) { Need(n); Pos += n; }
    public string Ucs2(int chars) { Need(chars * 2); string s = Encoding.Unicode.GetString(buf, Pos, chars * 2); Pos += chars * 2; return s; }
    public string BVarChar() => Ucs2(Byte());

    /// <summary>Skips ALL_HEADERS (TDS 7.2 and later), returning the transaction descriptor if present.</summary>
    public long SkipAllHeaders()
    {
        long descriptor = 0;
        int start = Pos;
        int total = Int();
        while (Pos < start + total)
        {
            int headerStart = Pos;
            int len = Int();
            ushort type = UShort();
            if (type == 2) descriptor = BitConverter.ToInt64(buf, Pos);
            Pos = headerStart + len;
        }
        Pos = start + total;
        return descriptor;
    }
}

/// <summary>TYPE_INFO as the client sends it.</summary>
sealed class TdsTypeInfo
{
    public byte Tds;
    public int MaxLen;        // the declared max length
    public bool Plp;
    public byte Scale;

    /// <summary>
    /// Every type other than INTN and DATETIMN becomes NVarChar here, and DATETIME2 becomes
    /// DateTime. SQL Server keeps datetime2 as its own type, with a wider range and finer
    /// precision.
    /// </summary>
    public SqlType SqlType => Tds switch
    {
        0x26 => MaxLen == 8 ? SqlType.BigInt : SqlType.Int,
        0x6F or 0x2A => SqlType.DateTime,
        _ => SqlType.NVarChar,
    };

    public static TdsTypeInfo Read(TdsReader r)
    {
        var t = new TdsTypeInfo { Tds = r.Byte() };
        switch (t.Tds)
        {
            case 0x26: case 0x6F:                                                             // INTN, DATETIMN
                t.MaxLen = r.Byte(); break;
            case 0x2A: t.Scale = r.Byte(); break;                                             // DATETIME2
            case 0xE7:                                                                        // NVARCHAR
                t.MaxLen = r.UShort(); t.Plp = t.MaxLen == 0xFFFF; r.Skip(5); break;
            case 0x63:                                                                        // NTEXT
                t.MaxLen = r.Int();
                r.Skip(5);
                break;
            default:
                // Only INTN, DATETIMN, DATETIME2, NVARCHAR and NTEXT are read here. Any other type
                // throws, whereas SQL Server also accepts the other TDS types, such as BITN, FLTN,
                // DECIMALN and BIGVARBINARY.
                throw new NotSupportedException($"TDS type 0x{t.Tds:X2} is not supported by this stand-in");
        }
        return t;
    }

    /// <summary>Reads one value (RPC parameter or bulk ROW column) as the CLR value of SqlType, null for NULL.</summary>
    public object ReadValue(TdsReader r)
    {
        byte[] data;
        if (Plp) data = ReadPlp(r);
        else switch (Tds)
        {
            case 0xE7:
            {
                int len = r.UShort();
                data = len == 0xFFFF ? null : r.Bytes(len);
                break;
            }
            case 0x63:
            {
                int len = r.Int();
                data = len == -1 ? null : r.Bytes(len);
                break;
            }
            default:
            {
                int len = r.Byte();
                data = len == 0 ? null : r.Bytes(len);
                break;
            }
        }
        if (data == null) return null;
        return Decode(data);
    }

    static byte[] ReadPlp(TdsReader r)
    {
        ulong total = r.ULong();
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true)
        {
            int chunk = r.Int();
            if (chunk == 0) break;
            ms.Write(r.Bytes(chunk));
        }
        return ms.ToArray();
    }

    object Decode(byte[] d)
    {
        switch (Tds)
        {
            case 0x26:
                // INTN lengths of 1 and 2 (tinyint and smallint) throw here, whereas SQL Server
                // accepts them.
                return d.Length switch
                {
                    4 => (object)BitConverter.ToInt32(d), 8 => BitConverter.ToInt64(d),
                    _ => throw new InvalidDataException("bad INTN length")
                };
            case 0x6F: return TdsDateTime.FromWire(BitConverter.ToInt32(d, 0), BitConverter.ToUInt32(d, 4));
            case 0x2A: return DateFromDays(d, d.Length - 3).AddTicks(TimeTicks(d, 0, d.Length - 3));
            default: return Encoding.Unicode.GetString(d); // NVARCHAR, NTEXT
        }
    }

    static DateTime DateFromDays(byte[] d, int at) => DateTime.MinValue.AddDays(d[at] | d[at + 1] << 8 | d[at + 2] << 16);

    long TimeTicks(byte[] d, int at, int len)
    {
        ulong v = 0;
        for (int i = len - 1; i >= 0; i--) v = v << 8 | d[at + i];
        long ticks = (long)v;
        for (int s = Scale; s < 7; s++) ticks *= 10;
        return ticks;
    }
}

static class TdsDateTime
{
    static readonly DateTime Base = new DateTime(1900, 1, 1);

    public static DateTime FromWire(int days, uint ticks300) =>
        Base.AddDays(days).AddMilliseconds((long)(ticks300 / 0.3 + 0.5));

    public static (int days, uint ticks) ToWire(DateTime v)
    {
        int days = (int)(v.Date - Base).TotalDays;
        long ticks = (long)(v.TimeOfDay.Ticks / (double)TimeSpan.TicksPerMillisecond * 0.3 + 0.5);
        if (ticks >= 300L * 86400) { ticks = 0; days++; }
        return (days, (uint)ticks);
    }
}

static class TdsDecimal
{
    /// <summary>The value rounded and scaled to `scale` as a sign and a 128-bit magnitude.</summary>
    public static (bool negative, UInt128 magnitude) ToWire(decimal v, int scale)
    {
        v = Math.Round(v, Math.Min(scale, 28), MidpointRounding.AwayFromZero);
        int[] bits = decimal.GetBits(v);
        UInt128 m = ((UInt128)(uint)bits[2] << 64) | ((UInt128)(uint)bits[1] << 32) | (uint)bits[0];
        int s = (bits[3] >> 16) & 0xFF;
        for (; s < scale; s++) m *= 10;
        for (; s > scale; s--) m /= 10;
        return (bits[3] < 0 && m != 0, m);
    }

    public static int Digits(UInt128 m)
    {
        int n = 1;
        while (m >= 10) { m /= 10; n++; }
        return n;
    }
}
