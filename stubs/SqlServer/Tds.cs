// Stand-in for SQL Server used by the tests and the example: TDS 7.4 wire pieces (buffers, tokens, data types).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;

namespace SqlServer
{
    /// <summary>An error to report to the client as an ERROR token.</summary>
    internal sealed class TdsError : Exception
    {
        public readonly int Number; public readonly byte Class; public readonly byte State;
        public TdsError(int number, string message, byte cls = 16, byte state = 1) : base(message) { Number = number; Class = cls; State = state; }
    }

    /// <summary>Little-endian writer for token streams.</summary>
    internal sealed class TdsBuf
    {
        readonly MemoryStream ms = new MemoryStream();
        readonly BinaryWriter w;
        public TdsBuf() { w = new BinaryWriter(ms); }
        public TdsBuf U8(int v) { w.Write((byte)v); return this; }
        public TdsBuf U16(int v) { w.Write((ushort)v); return this; }
        public TdsBuf I32(int v) { w.Write(v); return this; }
        public TdsBuf U32(uint v) { w.Write(v); return this; }
        public TdsBuf I64(long v) { w.Write(v); return this; }
        public TdsBuf F64(double v) { w.Write(v); return this; }
        public TdsBuf Raw(byte[] b) { w.Write(b); return this; }
        public TdsBuf Utf16(string s) { w.Write(Encoding.Unicode.GetBytes(s)); return this; }
        public TdsBuf BVarChar(string s) { s ??= ""; return U8(s.Length).Utf16(s); }
        public TdsBuf UsVarChar(string s) { s ??= ""; return U16(s.Length).Utf16(s); }
        public byte[] ToArray() { w.Flush(); return ms.ToArray(); }
        public void Clear() { w.Flush(); ms.SetLength(0); }

        /// <summary>Writes a token whose body starts with a USHORT length.</summary>
        public TdsBuf Token(byte type, TdsBuf body) { var b = body.ToArray(); return U8(type).U16(b.Length).Raw(b); }
    }

    /// <summary>Little-endian reader over one request message.</summary>
    internal sealed class TdsReader
    {
        readonly byte[] b;
        public int Pos;
        public TdsReader(byte[] data) { b = data; }
        public bool End => Pos >= b.Length;
        public int Remaining => b.Length - Pos;
        public byte Peek() => b[Pos];
        public byte U8() => b[Pos++];
        public ushort U16() { var v = BinaryPrimitives.ReadUInt16LittleEndian(b.AsSpan(Pos)); Pos += 2; return v; }
        public int I32() { var v = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(Pos)); Pos += 4; return v; }
        public uint U32() { var v = BinaryPrimitives.ReadUInt32LittleEndian(b.AsSpan(Pos)); Pos += 4; return v; }
        public long I64() { var v = BinaryPrimitives.ReadInt64LittleEndian(b.AsSpan(Pos)); Pos += 8; return v; }
        public byte[] Bytes(int n) { var r = b.AsSpan(Pos, n).ToArray(); Pos += n; return r; }
        public string Utf16(int chars) { var s = Encoding.Unicode.GetString(b, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarChar() => Utf16(U8());
        /// <summary>
        /// The ALL_HEADERS block, including any transaction descriptor, is skipped unread here,
        /// whereas SQL Server reads and acts on those headers.
        /// </summary>
        public void SkipAllHeaders() { if (Remaining >= 4) { int total = I32(); Pos += total - 4; } }
        public byte[] Plp()
        {
            ulong total = (ulong)I64();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (int len = I32(); len > 0; len = I32()) ms.Write(Bytes(len));
            return ms.ToArray();
        }
    }

    internal enum Kind { Int, Bit, Float, Decimal, Money, DateTime, Guid, NVarChar, VarBinary }

    /// <summary>The SQL Server type a column or parameter is sent with, and conversions of SQLite values to it.</summary>
    internal sealed class ColType
    {
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // SQL_Latin1_General_CP1_CI_AS
        static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);
        public Kind Kind; public int Size; public byte Prec, Scale; public bool Max;

        public static ColType Of(Kind k, int size = 0) => new ColType { Kind = k, Size = size };
        public ColType Copy() => (ColType)MemberwiseClone();

        /// <summary>Maps a declared SQL Server type name such as "decimal(18,2)" or "nvarchar(max)".</summary>
        public static ColType FromDecl(string decl)
        {
            if (string.IsNullOrWhiteSpace(decl)) return null;
            decl = decl.Trim().Trim('"', '[', ']').ToLowerInvariant();
            string baseName = decl, args = null;
            int p = decl.IndexOf('(');
            if (p >= 0) { baseName = decl.Substring(0, p).Trim().Trim('"', ']'); args = decl.Substring(p + 1).TrimEnd(')', ' '); }
            var a = (args ?? "").Split(',').Select(x => x.Trim()).ToArray();
            int A(int i, int def) => i < a.Length && int.TryParse(a[i], out var v) ? v : def;
            switch (baseName)
            {
                case "int": return Of(Kind.Int, 4);
                case "tinyint": return Of(Kind.Int, 1);
                case "bit": return Of(Kind.Bit, 1);
                case "float": return Of(Kind.Float, 8);
                case "decimal":
                    int prec = Math.Clamp(A(0, 18), 1, 38);
                    // A bare decimal gets precision 18 and scale 2 in this stub, whereas SQL
                    // Server gives decimal declared with no arguments precision 18 and scale 0.
                    return new ColType { Kind = Kind.Decimal, Prec = (byte)prec, Scale = (byte)Math.Clamp(A(1, args == null ? 2 : 0), 0, prec) };
                case "money": return Of(Kind.Money, 8);
                case "datetime": return Of(Kind.DateTime, 8);
                case "uniqueidentifier": return Of(Kind.Guid, 16);
                // varchar is mapped to the same Unicode NVarChar kind as nvarchar here, while SQL
                // Server keeps varchar as a non-Unicode type.
                case "varchar": case "nvarchar":
                    int n = A(0, 0);
                    // A declaration without a length gets 4000 here, while SQL Server gives
                    // varchar and nvarchar declared without a length a length of 1.
                    return new ColType { Kind = Kind.NVarChar, Size = n > 0 && n <= 4000 ? n : 4000, Max = n > 4000 || args == "max" };
                // Any varbinary declaration, even one with a length such as varbinary(16), becomes
                // varbinary(max) in this stub, unlike SQL Server, which keeps the declared length.
                case "varbinary": return new ColType { Kind = Kind.VarBinary, Max = true };
                // Other type names, such as bigint, smallint, real, date or datetime2, give null
                // in this stub, while SQL Server accepts all of them.
                default: return null;
            }
        }

        /// <summary>Picks the type of a result column: the declared/hinted one when every value converts, else one inferred from the values.
        /// Converts the column's values in place.</summary>
        public static ColType Choose(ColType hint, List<object[]> rows, int col)
        {
            if (hint != null)
            {
                var t = hint.Copy();
                var conv = new object[rows.Count];
                bool ok = true;
                for (int r = 0; r < rows.Count && ok; r++) ok = t.TryConvert(rows[r][col], out conv[r]);
                if (ok)
                {
                    for (int r = 0; r < rows.Count; r++) rows[r][col] = conv[r];
                    if (t.Kind == Kind.NVarChar)
                    {
                        int longest = rows.Count == 0 ? 0 : rows.Max(x => ((string)x[col])?.Length ?? 0);
                        if (longest > 4000) t.Max = true; else if (longest > t.Size) t.Size = 4000;
                    }
                    return t;
                }
            }
            bool anyText = false, anyBlob = false, anyReal = false, anyNonNull = false, big = false;
            foreach (var row in rows)
            {
                var v = row[col];
                if (v == null) continue;
                anyNonNull = true;
                if (v is string) anyText = true; else if (v is byte[]) anyBlob = true; else if (v is double) anyReal = true;
                else if (v is long l && (l > int.MaxValue || l < int.MinValue)) big = true;
            }
            var inferred = !anyNonNull || anyText ? Of(Kind.NVarChar, 4000) : anyBlob ? new ColType { Kind = Kind.VarBinary, Max = true }
                : anyReal ? Of(Kind.Float, 8) : Of(Kind.Int, big ? 8 : 4);
            return Choose(inferred, rows, col);
        }

        /// <summary>Converts a SQLite value (null, long, double, string, byte[]) to this type's CLR form.</summary>
        public bool TryConvert(object v, out object result)
        {
            result = null;
            if (v == null) return true;
            var inv = CultureInfo.InvariantCulture;
            try
            {
                switch (Kind)
                {
                    case Kind.Int:
                        long l;
                        if (v is long x) l = x;
                        else if (v is double d) l = (long)Math.Truncate(d);
                        else if (v is string s && long.TryParse(s.Trim(), NumberStyles.Integer, inv, out var ps)) l = ps;
                        else if (v is string s2 && bool.TryParse(s2, out var bs)) l = bs ? 1 : 0;
                        else return false;
                        bool fits = Size == 8 || (Size == 4 ? l >= int.MinValue && l <= int.MaxValue : l >= 0 && l <= 255);
                        result = l; return fits;
                    case Kind.Bit:
                        if (v is long b) result = b != 0;
                        else if (v is double db) result = db != 0;
                        else if (v is string sb && bool.TryParse(sb.Trim(), out var bb)) result = bb;
                        else if (v is string sb2 && long.TryParse(sb2, out var lb)) result = lb != 0;
                        else return false;
                        return true;
                    case Kind.Float:
                        if (v is long fl) result = (double)fl;
                        else if (v is double fd) result = fd;
                        else if (v is string fs && double.TryParse(fs, NumberStyles.Float, inv, out var fp)) result = fp;
                        else return false;
                        return true;
                    case Kind.Decimal:
                    case Kind.Money:
                        decimal m;
                        if (v is long ml) m = ml;
                        else if (v is double md) m = (decimal)md;
                        else if (v is string ms && decimal.TryParse(ms, NumberStyles.Float, inv, out var mp)) m = mp;
                        else return false;
                        m = Math.Round(m, Kind == Kind.Money ? 4 : Scale, MidpointRounding.AwayFromZero);
                        if (Kind == Kind.Decimal && DigitsBeforePoint(m) > Prec - Scale) return false;
                        result = m; return true;
                    case Kind.DateTime:
                        var dt = v is string ds ? TSql.ParseDate(ds) : null;
                        // A date before the year 1753 becomes NULL and still reports success in
                        // this stub, while SQL Server rejects a datetime outside its range with an
                        // error.
                        result = dt.HasValue && dt.Value.Year >= 1753 ? dt.Value : null;
                        return true;
                    case Kind.Guid:
                        if (v is string gs && Guid.TryParse(gs, out var g)) result = g;
                        else if (v is byte[] gb && gb.Length == 16) result = new Guid(gb);
                        else return false;
                        return true;
                    case Kind.NVarChar:
                        result = v is double nd ? nd.ToString("R", inv) : v is byte[] nb ? "0x" + Convert.ToHexString(nb) : Convert.ToString(v, inv);
                        return true;
                    case Kind.VarBinary:
                        if (v is byte[] bin) { result = bin; return true; }
                        return false;
                }
            }
            catch (OverflowException) { }
            return false;
        }

        static int DigitsBeforePoint(decimal m)
        {
            m = Math.Abs(Math.Truncate(m));
            int n = 0;
            while (m >= 1) { m = Math.Truncate(m / 10); n++; }
            return n;
        }

        static int DecimalBytes(int prec) => prec <= 9 ? 5 : prec <= 19 ? 9 : prec <= 28 ? 13 : 17;

        public void WriteTypeInfo(TdsBuf b)
        {
            switch (Kind)
            {
                case Kind.Int: b.U8(0x26).U8(Size); break;
                case Kind.Bit: b.U8(0x68).U8(1); break;
                case Kind.Float: b.U8(0x6D).U8(Size); break;
                case Kind.Decimal: b.U8(0x6A).U8(DecimalBytes(Prec)).U8(Prec).U8(Scale); break;
                case Kind.Money: b.U8(0x6E).U8(8); break;
                case Kind.DateTime: b.U8(0x6F).U8(8); break;
                case Kind.Guid: b.U8(0x24).U8(16); break;
                case Kind.NVarChar: b.U8(0xE7).U16(Max ? 0xFFFF : Size * 2).Raw(Collation); break;
                case Kind.VarBinary: b.U8(0xA5).U16(0xFFFF); break;
            }
        }

        /// <summary>Writes a value already converted by <see cref="TryConvert"/>.</summary>
        public void WriteValue(TdsBuf b, object v)
        {
            if (v == null)
            {
                if (Kind == Kind.VarBinary || (Kind == Kind.NVarChar && Max)) b.I64(-1);
                else if (Kind == Kind.NVarChar) b.U16(0xFFFF);
                else b.U8(0);
                return;
            }
            switch (Kind)
            {
                case Kind.Int:
                    long l = (long)v;
                    b.U8(Size);
                    if (Size == 1) b.U8((byte)l); else if (Size == 4) b.I32((int)l); else b.I64(l);
                    break;
                case Kind.Bit: b.U8(1).U8((bool)v ? 1 : 0); break;
                case Kind.Float: b.U8(8).F64((double)v); break;
                case Kind.Money:
                    long cents = (long)decimal.Round((decimal)v * 10000m);
                    b.U8(8).I32((int)(cents >> 32)).U32((uint)cents);
                    break;
                case Kind.Decimal:
                    decimal m = (decimal)v;
                    var mag = BigInteger.Abs(new BigInteger(m * Pow10(Scale)));
                    int len = DecimalBytes(Prec);
                    var bytes = new byte[len - 1];
                    mag.ToByteArray(true, false).CopyTo(bytes, 0);
                    b.U8(len).U8(m < 0 ? 0 : 1).Raw(bytes);
                    break;
                case Kind.DateTime:
                    var dt = (DateTime)v;
                    int days = (dt.Date - SqlEpoch).Days;
                    long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    b.U8(8).I32(days).U32((uint)ticks);
                    break;
                case Kind.Guid: b.U8(16).Raw(((Guid)v).ToByteArray()); break;
                case Kind.NVarChar:
                    var s = Encoding.Unicode.GetBytes((string)v);
                    if (!Max) { b.U16(s.Length).Raw(s); break; }
                    b.I64(s.Length); if (s.Length > 0) b.I32(s.Length).Raw(s); b.I32(0);
                    break;
                case Kind.VarBinary:
                    var bin = (byte[])v;
                    b.I64(bin.Length); if (bin.Length > 0) b.I32(bin.Length).Raw(bin); b.I32(0);
                    break;
            }
        }

        static decimal Pow10(int n) { decimal r = 1; while (n-- > 0) r *= 10; return r; }

        // ------------------------------------------------------------------ parameters (RPC)
        /// <summary>Reads TYPE_INFO and a value of an RPC parameter; returns the value in its SQLite storage form.</summary>
        public static object ReadParam(TdsReader r)
        {
            byte t = r.U8();
            switch (t)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x24:
                {
                    r.U8(); // max length
                    int len = r.U8();
                    if (len == 0) return null;
                    switch (t)
                    {
                        case 0x26: return len == 1 ? r.U8() : len == 2 ? (short)r.U16() : len == 4 ? (long)r.I32() : r.I64();
                        case 0x68: return (long)(r.U8() != 0 ? 1 : 0);
                        case 0x6D: return BitConverter.Int64BitsToDouble(r.I64());
                        case 0x6F: return DateTimeValue(r);
                        default: return new Guid(r.Bytes(16)).ToString("D").ToUpperInvariant();
                    }
                }
                case 0x6C:
                {
                    r.U8(); r.U8(); byte scale = r.U8();   // max length, precision, scale
                    int len = r.U8();
                    if (len == 0) return null;
                    bool pos = r.U8() != 0;
                    var mag = new BigInteger(r.Bytes(len - 1), true, false);
                    // A numeric parameter is returned as a double here, so digits beyond double
                    // precision are lost, while SQL Server keeps numeric parameter values exact.
                    double d = (double)mag / Math.Pow(10, scale);
                    return pos ? d : -d;
                }
                case 0xE7: case 0xA5:
                {
                    int max = r.U16();
                    bool text = t == 0xE7;
                    if (text) r.Bytes(5);
                    byte[] data;
                    if (max == 0xFFFF) data = r.Plp();
                    else { int len = r.U16(); data = len == 0xFFFF ? null : r.Bytes(len); }
                    if (data == null) return null;
                    return text ? Encoding.Unicode.GetString(data) : data;
                }
                default:
                    // Parameter types outside the cases above, such as decimal (0x6A), money
                    // (0x6E) or datetime2, are refused by this stub, while SQL Server accepts them
                    // in RPC calls.
                    throw new TdsError(8009, $"The incoming RPC parameter type 0x{t:X2} is not supported by the stand-in server.");
            }
        }

        static object DateTimeValue(TdsReader r)
        {
            int d = r.I32(); uint ticks = r.U32();
            return Fmt(SqlEpoch.AddDays(d).AddTicks((long)Math.Round(ticks * (TimeSpan.TicksPerSecond / 300.0))));
        }

        static string Fmt(DateTime d) => d.ToString(TSql.DateFormat, CultureInfo.InvariantCulture);
    }
}
