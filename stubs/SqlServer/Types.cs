// Stand-in for Microsoft SQL Server: TDS data types. Reads RPC parameter values, converts
// SQLite values, and writes COLMETADATA and ROW tokens with SQL Server's types.
using System.Globalization;
using System.Text;
using SQLitePCL;

namespace SqlServerStandIn;

static class Values
{
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly DateTime Base1900 = new(1900, 1, 1);
    static readonly string[] IsoFormats = { DateFormat, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm" };
    static readonly string[] DayFirstFormats = { "d/M/yyyy H:mm:ss", "d/M/yyyy H:mm", "d/M/yyyy", "d.M.yyyy H:mm:ss", "d.M.yyyy H:mm", "d.M.yyyy" };

    public static string Now() => DateTime.Now.ToString(DateFormat, Inv);

    /// <summary>Liberal parse of a date text: ISO, invariant/en-US (month first), Chinese, day first.</summary>
    public static DateTime ParseDate(string s)
    {
        s = s.Trim().Replace("上午", "AM").Replace("下午", "PM");
        // The formats are tried in a fixed order whatever the session's language or DATEFORMAT
        // setting, unlike SQL Server, where those settings decide how an ambiguous date string is
        // read.
        if (DateTime.TryParseExact(s, IsoFormats, Inv, DateTimeStyles.AllowWhiteSpaces, out var d)) return d;
        if (DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
        if (DateTime.TryParseExact(s, DayFirstFormats, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
        throw new SqlErrorException(241, "Conversion failed when converting date and/or time from character string.");
    }

    /// <summary>The stored (canonical) text of a datetime value.</summary>
    public static string Canonical(object v) => ToDate(v).ToString(DateFormat, Inv);

    public static DateTime ToDate(object v) => v switch
    {
        DateTime d => d,
        string s => ParseDate(s),
        long l => Base1900.AddDays(l),
        double f => Base1900.AddDays(f),
        _ => throw Conversion(v, "datetime"),
    };

    static SqlErrorException Conversion(object v, string type) => new(245, $"Conversion failed when converting the value '{v}' to data type {type}.");

    public static long ToLong(object v) => v switch
    {
        long l => l,
        double f => (long)f,
        string s when long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out var l) => l,
        string s when decimal.TryParse(s.Trim(), NumberStyles.Float, Inv, out var m) => (long)m,
        _ => throw Conversion(v, "int"),
    };

    public static decimal ToDecimal(object v) => v switch
    {
        long l => l,
        double f => (decimal)f,
        string s when decimal.TryParse(s.Trim(), NumberStyles.Float, Inv, out var m) => m,
        _ => throw Conversion(v, "numeric"),
    };

    public static bool ToBool(object v) => v switch
    {
        string s when bool.TryParse(s.Trim(), out var b) => b,
        _ => ToLong(v) != 0,
    };

    public static string ToText(object v) => v switch
    {
        string s => s,
        long l => l.ToString(Inv),
        double f => f.ToString("R", Inv),
        byte[] b => "0x" + Convert.ToHexString(b),
        _ => v.ToString(),
    };

    /// <summary>Binds a parameter value to SQLite (decimal as its exact text, datetime as canonical text).</summary>
    public static void Bind(sqlite3_stmt stmt, int i, object v)
    {
        switch (v)
        {
            case null: raw.sqlite3_bind_null(stmt, i); break;
            case string s: raw.sqlite3_bind_text(stmt, i, s); break;
            case bool b: raw.sqlite3_bind_int64(stmt, i, b ? 1 : 0); break;
            case long l: raw.sqlite3_bind_int64(stmt, i, l); break;
            case double f: raw.sqlite3_bind_double(stmt, i, f); break;
            case decimal m: raw.sqlite3_bind_text(stmt, i, m.ToString(Inv)); break;
            case DateTime d: raw.sqlite3_bind_text(stmt, i, d.ToString(DateFormat, Inv)); break;
            case byte[] b: raw.sqlite3_bind_blob(stmt, i, b); break;
            default: raw.sqlite3_bind_text(stmt, i, v.ToString()); break;
        }
    }
}

static class TdsTypes
{
    enum K { Int, Bit, Dec, Money, Date, Float, Str, Bin }

    /// <summary>Reads one RPC parameter's TYPE_INFO and value.</summary>
    public static object ReadParam(R r)
    {
        byte t = r.B();
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // INTN BITN FLTN MONEYN DATETIMN GUID
            {
                r.B();
                int len = r.B();
                if (len == 0) return null;
                var b = r.Bytes(len);
                return t switch
                {
                    0x26 => len switch { 1 => (long)b[0], 2 => (long)BitConverter.ToInt16(b), 4 => (long)BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) },
                    0x68 => b[0] != 0,
                    0x6D => len == 4 ? (double)BitConverter.ToSingle(b) : BitConverter.ToDouble(b),
                    0x6E => (len == 4 ? BitConverter.ToInt32(b) : ((long)BitConverter.ToInt32(b) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m,
                    0x6F => len == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                                     : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * (TimeSpan.TicksPerSecond / 300.0))),
                    _ => new Guid(b).ToString(),
                };
            }
            case 0x6A: case 0x6C: // DECIMALN NUMERICN
            {
                r.B(); r.B();
                byte scale = r.B();
                int len = r.B();
                if (len == 0) return null;
                bool positive = r.B() == 1;
                var m = new byte[16];
                Array.Copy(r.Bytes(len - 1), m, len - 1);
                // Values needing more than 96 bits are rejected here because System.Decimal holds
                // only 96 bits, while SQL Server's numeric accepts up to 38 digits.
                if (BitConverter.ToInt32(m, 12) != 0) throw new SqlErrorException(8115, "Arithmetic overflow error converting numeric to data type numeric.");
                return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), !positive, scale);
            }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD: // N/VAR/CHAR, VAR/BINARY
            {
                int max = r.U16();
                bool chars = t is not (0xA5 or 0xAD);
                if (chars) r.Bytes(5);
                byte[] b;
                if (max == 0xFFFF)
                {
                    if ((ulong)r.I64() == ulong.MaxValue) return null;
                    var ms = new MemoryStream();
                    for (int n; (n = r.I32()) != 0;) ms.Write(r.Bytes(n));
                    b = ms.ToArray();
                }
                else
                {
                    int len = r.U16();
                    if (len == 0xFFFF) return null;
                    b = r.Bytes(len);
                }
                return !chars ? b : t is 0xE7 or 0xEF ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
            }
            case 0x63: case 0x23: case 0x22: // NTEXT TEXT IMAGE
            {
                r.I32();
                if (t != 0x22) r.Bytes(5);
                int len = r.I32();
                if (len == -1) return null;
                var b = r.Bytes(len);
                return t == 0x63 ? Encoding.Unicode.GetString(b) : t == 0x23 ? Encoding.Latin1.GetString(b) : b;
            }
            default:
                // Types that SQL Server accepts as parameters, such as date, time, datetime2,
                // datetimeoffset, xml and sql_variant, fail here with this error.
                throw new SqlErrorException(8016, $"stand-in: parameter data type 0x{t:X2} is not supported.");
        }
    }

    static (K kind, int size) FromDecl(string decl)
    {
        string d = decl.ToLowerInvariant().Trim('"', '[', ']', ' ');
        if (d.StartsWith("bigint")) return (K.Int, 8);
        if (d.StartsWith("smallint")) return (K.Int, 2);
        if (d.StartsWith("tinyint")) return (K.Int, 1);
        if (d.Contains("int")) return (K.Int, 4);
        if (d.StartsWith("bit")) return (K.Bit, 1);
        if (d.Contains("money")) return (K.Money, 8);
        if (d.StartsWith("decimal") || d.StartsWith("numeric"))
        {
            var parts = d.Split('(', ',', ')');
            return (K.Dec, parts.Length > 2 && int.TryParse(parts[2], out int s) ? s : 0);
        }
        if (d.Contains("date")) return (K.Date, 8);
        if (d.Contains("float") || d.Contains("real") || d.Contains("double")) return (K.Float, 8);
        if (d.Contains("char") || d.Contains("text") || d.Contains("clob") || d is "xml" or "sysname" or "uniqueidentifier") return (K.Str, 0);
        if (d.Contains("binary") || d.Contains("image") || d.Contains("blob")) return (K.Bin, 0);
        return (K.Str, -1); // unknown: decide from the values
    }

    /// <summary>COLMETADATA and one ROW token per row.</summary>
    public static void WriteResult(W w, string[] names, string[] decls, List<object[]> rows)
    {
        int n = names.Length;
        var kinds = new (K kind, int size)[n];
        for (int c = 0; c < n; c++)
        {
            kinds[c] = decls[c] == null ? (K.Str, -1) : FromDecl(decls[c]);
            var vals = rows.Select(r => r[c]).Where(v => v != null).ToList();
            if (kinds[c].size == -1)
                kinds[c] = vals.Any(v => v is string) ? (K.Str, 0) : vals.Any(v => v is byte[]) ? (K.Bin, 0)
                         : vals.Any(v => v is double) ? (K.Float, 8) : (K.Int, 4);
            if (kinds[c].kind == K.Int && kinds[c].size < 8 && vals.Any(v => Math.Abs((decimal)Values.ToLong(v)) > (1L << (kinds[c].size * 8 - 1)) - 1))
                kinds[c].size = 8;
        }
        w.B(0x81).U16(n);
        for (int c = 0; c < n; c++)
        {
            w.U32(0).U16(0x0001); // user type, flags: nullable
            var (kind, size) = kinds[c];
            switch (kind)
            {
                case K.Int: w.B(0x26).B(size); break;
                case K.Bit: w.B(0x68).B(1); break;
                // Precision is always sent as 38, unlike SQL Server, which reports the column's
                // declared precision.
                case K.Dec: w.B(0x6A).B(17).B(38).B(size); break;
                case K.Money: w.B(0x6E).B(8); break;
                case K.Date: w.B(0x6F).B(8); break;
                case K.Float: w.B(0x6D).B(8); break;
                // Every text column is described as nvarchar(4000) whatever its declaration,
                // unlike SQL Server, which reports varchar, nvarchar(max), text and the like as
                // declared.
                case K.Str: w.B(0xE7).U16(8000).Bytes(Session.Collation); break;
                case K.Bin: w.B(0xA5).U16(8000); break;
            }
            w.BVarChar(names[c] ?? "");
        }
        foreach (var row in rows)
        {
            w.B(0xD1);
            for (int c = 0; c < n; c++) WriteValue(w, kinds[c].kind, kinds[c].size, row[c]);
        }
    }

    static void WriteValue(W w, K kind, int size, object v)
    {
        if (v == null) { if (kind is K.Str or K.Bin) w.U16(0xFFFF); else w.B(0); return; }
        switch (kind)
        {
            case K.Int:
                long l = Values.ToLong(v);
                w.B(size).Bytes(BitConverter.GetBytes(l)[..size]);
                break;
            case K.Bit: w.B(1).B(Values.ToBool(v) ? 1 : 0); break;
            case K.Dec:
            {
                decimal d = Math.Round(Values.ToDecimal(v), size, MidpointRounding.AwayFromZero);
                decimal m = Math.Abs(d);
                for (int i = 0; i < size; i++) m *= 10;
                int[] bits = decimal.GetBits(decimal.Truncate(m));
                w.B(17).B(d >= 0 ? 1 : 0).I32(bits[0]).I32(bits[1]).I32(bits[2]).I32(0);
                break;
            }
            case K.Money:
                long money = (long)Math.Round(Values.ToDecimal(v) * 10000m, MidpointRounding.AwayFromZero);
                w.B(8).I32((int)(money >> 32)).U32((uint)money);
                break;
            case K.Date:
            {
                DateTime d = Values.ToDate(v);
                int days = (d.Date - new DateTime(1900, 1, 1)).Days;
                long ticks = (long)Math.Round(d.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0));
                if (ticks >= 300L * 86400) { days++; ticks = 0; }
                w.B(8).I32(days).U32((uint)ticks);
                break;
            }
            case K.Float: w.B(8).Bytes(BitConverter.GetBytes(v is double f ? f : (double)Values.ToDecimal(v))); break;
            case K.Str:
            {
                string s = Values.ToText(v);
                // Longer text is cut to 4000 characters to fit that type, where SQL Server returns
                // the full value of a max or text column.
                if (s.Length > 4000) s = s[..4000];
                w.U16(s.Length * 2).Bytes(Encoding.Unicode.GetBytes(s));
                break;
            }
            case K.Bin:
            {
                byte[] b = v as byte[] ?? Encoding.UTF8.GetBytes(Values.ToText(v));
                if (b.Length > 8000) b = b[..8000];
                w.U16(b.Length).Bytes(b);
                break;
            }
        }
    }
}
