// Stand-in for SQL Server: reading what the client sends (typed values of RPC parameters and bulk rows).
using System.Text;

namespace SqlServerStandIn;

/// <summary>A cursor over the payload of one client message (little-endian).</summary>
sealed class TdsReader
{
    readonly byte[] buf;
    public int Pos;
    public TdsReader(byte[] buf, int pos = 0) { this.buf = buf; Pos = pos; }
    public int Length => buf.Length;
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
    public string USVarChar() => Ucs2(UShort());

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
    public int MaxLen;        // fixed length, or the declared max length
    public bool Fixed, Plp;
    public byte Precision, Scale;

    public SqlType SqlType => Tds switch
    {
        0x30 => SqlType.TinyInt,
        0x34 => SqlType.SmallInt,
        0x38 => SqlType.Int,
        0x7F => SqlType.BigInt,
        0x26 => MaxLen switch { 1 => SqlType.TinyInt, 2 => SqlType.SmallInt, 8 => SqlType.BigInt, _ => SqlType.Int },
        0x32 or 0x68 => SqlType.Bit,
        0x3B => SqlType.Real,
        0x3E => SqlType.Float,
        0x6D => MaxLen == 4 ? SqlType.Real : SqlType.Float,
        0x37 or 0x3F or 0x6A or 0x6C or 0x3C or 0x7A or 0x6E => SqlType.Decimal,
        0x3A or 0x3D or 0x6F or 0x28 or 0x2A or 0x2B => SqlType.DateTime,
        0x22 or 0x2D or 0x25 or 0xA5 or 0xAD => SqlType.VarBinary,
        _ => SqlType.NVarChar, // char types, GUID, TIME, XML
    };

    public static TdsTypeInfo Read(TdsReader r, bool inColMetadata)
    {
        var t = new TdsTypeInfo { Tds = r.Byte() };
        switch (t.Tds)
        {
            case 0x1F: t.Fixed = true; t.MaxLen = 0; break;                                   // NULL
            case 0x30: case 0x32: t.Fixed = true; t.MaxLen = 1; break;                        // INT1, BIT
            case 0x34: t.Fixed = true; t.MaxLen = 2; break;                                   // INT2
            case 0x38: case 0x3A: case 0x3B: case 0x7A: t.Fixed = true; t.MaxLen = 4; break;  // INT4, DATETIM4, FLT4, MONEY4
            case 0x7F: case 0x3C: case 0x3D: case 0x3E: t.Fixed = true; t.MaxLen = 8; break;  // INT8, MONEY, DATETIME, FLT8
            case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F:                 // GUID, INTN, BITN, FLTN, MONEYN, DATETIMN
            case 0x2F: case 0x27: case 0x2D: case 0x25:                                       // legacy CHAR, VARCHAR, BINARY, VARBINARY
                t.MaxLen = r.Byte(); break;
            case 0x37: case 0x3F: case 0x6A: case 0x6C:                                       // DECIMAL(N), NUMERIC(N)
                t.MaxLen = r.Byte(); t.Precision = r.Byte(); t.Scale = r.Byte();
                break;
            case 0x28: t.MaxLen = 3; break;                                                   // DATE
            case 0x29: case 0x2A: case 0x2B: t.Scale = r.Byte(); break;                       // TIME, DATETIME2, DATETIMEOFFSET
            case 0xA5: case 0xAD:                                                             // BIGVARBINARY, BIGBINARY
                t.MaxLen = r.UShort(); t.Plp = t.MaxLen == 0xFFFF; break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF:                                       // BIGVARCHAR, BIGCHAR, NVARCHAR, NCHAR
                t.MaxLen = r.UShort(); t.Plp = t.MaxLen == 0xFFFF; r.Skip(5); break;
            case 0x23: case 0x63: case 0x22:                                                  // TEXT, NTEXT, IMAGE
                t.MaxLen = r.Int();
                if (t.Tds != 0x22) r.Skip(5);
                if (inColMetadata) { int parts = r.Byte(); for (int i = 0; i < parts; i++) r.USVarChar(); }
                break;
            case 0xF1:                                                                        // XML
                t.Plp = true;
                if (r.Byte() != 0) { r.BVarChar(); r.BVarChar(); r.USVarChar(); }
                break;
            default:
                throw new NotSupportedException($"TDS type 0x{t.Tds:X2} is not supported by this stand-in");
        }
        if (t.Tds is 0x3C or 0x7A or 0x6E) { t.Precision = 19; t.Scale = 4; }
        return t;
    }

    /// <summary>Reads one value (RPC parameter or bulk ROW column) as the CLR value of SqlType, null for NULL.</summary>
    public object ReadValue(TdsReader r, bool inRow)
    {
        byte[] data;
        if (Fixed) data = r.Bytes(MaxLen);
        else if (Plp) data = ReadPlp(r);
        else switch (Tds)
        {
            case 0xA5: case 0xAD: case 0xA7: case 0xAF: case 0xE7: case 0xEF:
            {
                int len = r.UShort();
                data = len == 0xFFFF ? null : r.Bytes(len);
                break;
            }
            case 0x23: case 0x63: case 0x22:
            {
                if (inRow)
                {
                    int ptrLen = r.Byte();
                    if (ptrLen == 0) { data = null; break; }
                    r.Skip(ptrLen + 8);
                }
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
        if (data == null || Tds == 0x1F) return null;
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
            case 0x30: return d[0];
            case 0x34: return BitConverter.ToInt16(d);
            case 0x38: return BitConverter.ToInt32(d);
            case 0x7F: return BitConverter.ToInt64(d);
            case 0x26:
                return d.Length switch
                {
                    1 => d[0], 2 => BitConverter.ToInt16(d), 4 => (object)BitConverter.ToInt32(d), 8 => BitConverter.ToInt64(d),
                    _ => throw new InvalidDataException("bad INTN length")
                };
            case 0x32: case 0x68: return d[0] != 0;
            case 0x3B: return BitConverter.ToSingle(d);
            case 0x3E: return BitConverter.ToDouble(d);
            case 0x6D: return d.Length == 4 ? BitConverter.ToSingle(d) : BitConverter.ToDouble(d);
            case 0x3C: case 0x7A: case 0x6E:
            {
                long money = d.Length == 4 ? BitConverter.ToInt32(d) : ((long)BitConverter.ToInt32(d, 0) << 32) | BitConverter.ToUInt32(d, 4);
                return money / 10000m;
            }
            case 0x37: case 0x3F: case 0x6A: case 0x6C: return TdsDecimal.FromWire(d, Scale);
            case 0x3A: case 0x3D: case 0x6F:
                if (d.Length == 4) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(d, 0)).AddMinutes(BitConverter.ToUInt16(d, 2));
                return TdsDateTime.FromWire(BitConverter.ToInt32(d, 0), BitConverter.ToUInt32(d, 4));
            case 0x28: return DateFromDays(d, 0);
            case 0x29: return new DateTime(TimeTicks(d, 0, d.Length)).ToString("HH:mm:ss.FFFFFFF").TrimEnd('.');
            case 0x2A: return DateFromDays(d, d.Length - 3).AddTicks(TimeTicks(d, 0, d.Length - 3));
            case 0x2B:
            {
                int tlen = d.Length - 5;
                var utc = DateFromDays(d, tlen).AddTicks(TimeTicks(d, 0, tlen));
                return utc.AddMinutes(BitConverter.ToInt16(d, d.Length - 2));
            }
            case 0x24: return new Guid(d).ToString("D").ToUpperInvariant();
            case 0xE7: case 0xEF: case 0x63: case 0xF1: return Encoding.Unicode.GetString(d);
            case 0xA7: case 0xAF: case 0x23: case 0x2F: case 0x27: return TdsText.Ansi.GetString(d);
            default: return d; // binary types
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

static class TdsText
{
    public static readonly Encoding Ansi = MakeAnsi();
    static Encoding MakeAnsi()
    {
        try { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); return Encoding.GetEncoding(1252); }
        catch (Exception) { return Encoding.Latin1; }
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
    public static decimal FromWire(byte[] d, int scale)
    {
        bool positive = d[0] == 1;
        UInt128 m = 0;
        for (int i = d.Length - 1; i >= 1; i--) m = m << 8 | d[i];
        UInt128 max96 = (UInt128)1 << 96;
        while (scale > 28 || (m >= max96 && scale > 0))
        {
            var rem = m % 10; m /= 10; scale--;
            if (rem >= 5) m++;
        }
        if (m >= max96) throw new OverflowException("decimal value out of range");
        return new decimal((int)(uint)m, (int)(uint)(m >> 32), (int)(uint)(m >> 64), !positive && m != 0, (byte)scale);
    }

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
