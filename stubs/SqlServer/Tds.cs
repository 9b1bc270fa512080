// A stand-in for Microsoft SQL Server for this project's runs and tests (not a product): the TDS 7.4
// wire protocol side (packets, PRELOGIN, LOGIN7, SQL batches, RPC calls, result tokens).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStub {
    static class Tds {
        public static readonly Encoding Latin;
        // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, CI/KI/WI flags, sort id 52 (code page 1252)
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        static Tds() {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Latin = Encoding.GetEncoding(1252);
        }

        // packet types
        public const byte SqlBatch = 1, Rpc = 3, Reply = 4, Attention = 6, TransMgr = 14, Login7 = 16, PreLogin = 18;
        // tokens
        public const byte ColMetadata = 0x81, Row = 0xD1, Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF,
                          Error = 0xAA, LoginAck = 0xAD, EnvChange = 0xE3, ReturnStatus = 0x79;
        // DONE status bits
        public const ushort DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttn = 0x20;

        public static int DecimalLength(int prec) => prec <= 9 ? 5 : prec <= 19 ? 9 : prec <= 28 ? 13 : 17;
    }

    /// Little-endian writer for a reply message.
    class TokenWriter {
        readonly MemoryStream ms = new MemoryStream();
        public byte[] ToArray() => ms.ToArray();
        public void B(int v) => ms.WriteByte((byte)v);
        public void U16(int v) { B(v); B(v >> 8); }
        public void I32(int v) { U16(v); U16(v >> 16); }
        public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
        public void Raw(byte[] b) => ms.Write(b, 0, b.Length);
        public void BVarChar(string s) { B(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
        public void USVarChar(string s) { U16(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

        public void EnvChange(byte type, string newValue, string oldValue) {
            B(Tds.EnvChange); U16(3 + 2 * (newValue.Length + oldValue.Length)); B(type);
            BVarChar(newValue); BVarChar(oldValue);
        }

        public void Done(byte token, ushort status, ushort curcmd, long count) {
            B(token); U16(status); U16(curcmd); I64(count);
        }

        public void Error(int number, string msg) {
            if (msg.Length > 4000) msg = msg.Substring(0, 4000);
            const string server = "SQLSTUB";
            B(Tds.Error); U16(4 + 1 + 1 + 2 + 2 * msg.Length + 1 + 2 * server.Length + 1 + 4);
            I32(number); B(1); B(16); USVarChar(msg); BVarChar(server); BVarChar(""); I32(1);
        }

        public void ColMetadata(List<Col> cols) {
            B(Tds.ColMetadata); U16(cols.Count);
            foreach (var c in cols) {
                I32(0);          // user type
                // Every column is flagged nullable whatever the schema says, while real SQL Server
                // reports each column's declared nullability.
                U16(0x0009);     // nullable, updatability unknown
                switch (c.Type) {
                    case CT.Int: B(0x26); B(c.Len); break;
                    case CT.Bit: B(0x68); B(1); break;
                    case CT.Float: B(0x6D); B(8); break;
                    case CT.Decimal: B(0x6A); B(Tds.DecimalLength(c.Prec)); B(c.Prec); B(c.Scale); break;
                    case CT.DateTime: B(0x6F); B(8); break;
                    case CT.VarChar: B(0xA7); U16(c.Len); Raw(Tds.Collation); break;
                    case CT.NVarChar: B(0xE7); U16(c.Len < 0 ? 0xFFFF : c.Len); Raw(Tds.Collation); break;
                }
                BVarChar(c.Name ?? "");
            }
        }

        public void Row(List<Col> cols, object[] row) {
            B(Tds.Row);
            for (int i = 0; i < cols.Count; i++) Value(cols[i], row[i]);
        }

        void Value(Col c, object v) {
            if (v == null) {
                if (c.Type == CT.VarChar || (c.Type == CT.NVarChar && c.Len >= 0)) U16(0xFFFF);
                else if (c.Type == CT.NVarChar) I64(-1); // PLP null
                else B(0);
                return;
            }
            switch (c.Type) {
                case CT.Int: {
                        long l = v is double x ? (long)x : Convert.ToInt64(v);
                        B(c.Len);
                        for (int i = 0; i < c.Len; i++) B((int)(l >> (8 * i)));
                        break;
                    }
                case CT.Bit: B(1); B(Convert.ToDouble(v) != 0 ? 1 : 0); break;
                case CT.Float: B(8); I64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v))); break;
                case CT.Decimal: Decimal(c, v); break;
                case CT.DateTime: {
                        Engine.TryParseDate((string)v, out DateTime d);
                        int days = (d.Date - Tds.Base1900).Days;
                        long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                        if (ticks >= 300L * 86400) { days++; ticks -= 300L * 86400; }
                        B(8); I32(days); I32((int)ticks);
                        break;
                    }
                case CT.VarChar: {
                        byte[] b = Tds.Latin.GetBytes(Engine.Text(v));
                        U16(b.Length); Raw(b);
                        break;
                    }
                case CT.NVarChar: {
                        byte[] b = Encoding.Unicode.GetBytes(Engine.Text(v));
                        if (c.Len >= 0) { U16(b.Length); Raw(b); break; }
                        I64(b.Length);                       // PLP: total length, one chunk, terminator
                        if (b.Length > 0) { I32(b.Length); Raw(b); }
                        I32(0);
                        break;
                    }
            }
        }

        void Decimal(Col c, object v) {
            Engine.TryDecimal(v, out decimal d);
            d = Math.Round(d, c.Scale, MidpointRounding.AwayFromZero);
            int[] bits = decimal.GetBits(d);
            int scale = (bits[3] >> 16) & 0xFF;
            var mant = ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
            if (scale < c.Scale) mant *= BigInteger.Pow(10, c.Scale - scale);
            else if (scale > c.Scale) mant /= BigInteger.Pow(10, scale - c.Scale);
            int len = Tds.DecimalLength(c.Prec);
            byte[] mag = mant.ToByteArray(isUnsigned: true);
            B(len); B(d < 0 ? 0 : 1);
            for (int i = 0; i < len - 1; i++) B(i < mag.Length ? mag[i] : 0);
        }
    }

    /// Little-endian reader over a request message.
    class Reader {
        readonly byte[] b;
        public int Pos;
        public Reader(byte[] data, int pos) { b = data; Pos = pos; }
        public bool More => Pos < b.Length;
        public int B() => b[Pos++];
        public int U16() { int v = b[Pos] | b[Pos + 1] << 8; Pos += 2; return v; }
        public int I32() { int v = BitConverter.ToInt32(b, Pos); Pos += 4; return v; }
        public long I64() { long v = BitConverter.ToInt64(b, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var r = new byte[n]; Array.Copy(b, Pos, r, 0, n); Pos += n; return r; }
        public string Ucs(int chars) { string s = Encoding.Unicode.GetString(b, Pos, chars * 2); Pos += chars * 2; return s; }
        public long UIntN(int n) { long v = 0; for (int i = 0; i < n; i++) v |= (long)b[Pos + i] << (8 * i); Pos += n; return v; }
    }

    /// One client connection: reads requests, runs them on the engine, writes the replies.
    class TdsConnection {
        readonly Stream stream;
        readonly Engine engine;
        readonly int spid;
        int packetSize = 4096;
        byte packetId;

        public TdsConnection(Stream stream, Engine engine, int spid) {
            this.stream = stream; this.engine = engine; this.spid = spid;
        }

        public void Serve() {
            while (true) {
                byte[] msg = ReadMessage(out byte type);
                if (msg == null) return;
                switch (type) {
                    case Tds.PreLogin: PreLogin(); break;
                    case Tds.Login7: Login(msg); break;
                    case Tds.SqlBatch: Batch(msg); break;
                    case Tds.Rpc: Rpc(msg); break;
                    case Tds.Attention: {
                            var w = new TokenWriter();
                            // Real SQL Server answers an attention by cancelling the running
                            // request. Here each request runs to completion before the next
                            // message is read, so only the acknowledging DONE with the attention
                            // bit is sent.
                            w.Done(Tds.Done, Tds.DoneAttn, 0, 0);
                            Send(w);
                            break;
                        }
                    default: {
                            var w = new TokenWriter();
                            // TDS transaction manager requests, such as BEGIN or COMMIT sent that
                            // way, get error 50000 here; real SQL Server carries them out.
                            w.Error(50000, "This SQL Server stand-in does not support TDS message type " + type + " (e.g. transactions).");
                            w.Done(Tds.Done, Tds.DoneError, 0, 0);
                            Send(w);
                            break;
                        }
                }
            }
        }

        byte[] ReadMessage(out byte type) {
            type = 0;
            var body = new MemoryStream();
            var header = new byte[8];
            while (true) {
                if (!ReadFully(header, 8)) return null;
                type = header[0];
                int len = header[2] << 8 | header[3];
                var part = new byte[Math.Max(0, len - 8)];
                if (!ReadFully(part, part.Length)) return null;
                body.Write(part, 0, part.Length);
                if ((header[1] & 0x01) != 0) return body.ToArray(); // EOM; reset-connection bits ignored
            }
        }

        bool ReadFully(byte[] buf, int n) {
            int got = 0;
            while (got < n) {
                int r = stream.Read(buf, got, n - got);
                if (r <= 0) return false;
                got += r;
            }
            return true;
        }

        void Send(TokenWriter w) => Send(w.ToArray());

        /// Sends a reply message split into packets of at most packetSize bytes.
        void Send(byte[] data) {
            int max = packetSize - 8, off = 0;
            do {
                int n = Math.Min(max, data.Length - off);
                bool last = off + n >= data.Length;
                var pkt = new byte[n + 8];
                pkt[0] = Tds.Reply; pkt[1] = (byte)(last ? 1 : 0);
                pkt[2] = (byte)((n + 8) >> 8); pkt[3] = (byte)(n + 8);
                pkt[4] = (byte)(spid >> 8); pkt[5] = (byte)spid;
                pkt[6] = ++packetId; pkt[7] = 0;
                Array.Copy(data, off, pkt, 8, n);
                stream.Write(pkt, 0, pkt.Length);
                off += n;
            } while (off < data.Length);
            stream.Flush();
        }

        void PreLogin() {
            // options: VERSION, ENCRYPTION (not supported), INSTOPT (0 = instance ok), THREADID, MARS (off)
            byte[][] values = {
                new byte[] { 9, 0, 0x13, 0x88, 0, 0 }, new byte[] { 2 }, new byte[] { 0 },
                BitConverter.GetBytes(spid), new byte[] { 0 } };
            var w = new TokenWriter();
            int offset = values.Length * 5 + 1;
            for (int i = 0; i < values.Length; i++) {
                w.B(i); w.B(offset >> 8); w.B(offset); w.B(0); w.B(values[i].Length);
                offset += values[i].Length;
            }
            w.B(0xFF);
            foreach (var v in values) w.Raw(v);
            Send(w);
        }

        void Login(byte[] msg) {
            // The login name and password are never read or checked, so every LOGIN7 succeeds,
            // unlike real SQL Server, which rejects bad credentials. An unknown database name is
            // also echoed back rather than failing the login.
            var r = new Reader(msg, 68);
            int dbOffset = r.U16(), dbChars = r.U16();
            string database = dbChars > 0 ? Encoding.Unicode.GetString(msg, dbOffset, dbChars * 2) : Engine.Catalog;
            var w = new TokenWriter();
            w.EnvChange(1, database, "master");
            w.B(Tds.EnvChange); w.U16(8); w.B(7); w.B(5); w.Raw(Tds.Collation); w.B(0);
            // The packet size the client asks for in LOGIN7 is ignored, and 4096 is always
            // reported and used. Real SQL Server adopts the requested size within its limits and
            // reports that size here.
            w.EnvChange(4, "4096", "4096");
            const string prog = "Microsoft SQL Server";
            w.B(Tds.LoginAck); w.U16(1 + 4 + 1 + 2 * prog.Length + 4);
            w.B(1);                                   // interface: SQL_TSQL
            w.B(0x74); w.B(0x00); w.B(0x00); w.B(0x04); // TDS 7.4
            w.BVarChar(prog);
            w.B(9); w.B(0); w.B(0x13); w.B(0x88);     // program version 9.0.5000
            w.Done(Tds.Done, 0, 0, 0);
            Send(w);
            packetSize = 4096;
        }

        static int SkipAllHeaders(byte[] msg) =>
            msg.Length >= 4 ? Math.Min(msg.Length, Math.Max(0, BitConverter.ToInt32(msg, 0))) : 0;

        void Batch(byte[] msg) {
            int start = SkipAllHeaders(msg);
            string sql = Encoding.Unicode.GetString(msg, start, msg.Length - start);
            var results = engine.ExecuteBatch(sql, null, out SqlErr err);
            var w = new TokenWriter();
            for (int i = 0; i < results.Count; i++) {
                bool last = i == results.Count - 1 && err == null;
                var r = results[i];
                WriteResult(w, r, r.InProc ? Tds.DoneInProc : Tds.Done, last);
            }
            if (err != null) {
                w.Error(err.Number, err.Message);
                w.Done(Tds.Done, Tds.DoneError, 0, 0);
            } else if (results.Count == 0) {
                w.Done(Tds.Done, 0, 0, 0);
            }
            Send(w);
        }

        static void WriteResult(TokenWriter w, Result r, byte token, bool last) {
            ushort more = last ? (ushort)0 : Tds.DoneMore;
            if (r.ProcEnd) {
                w.B(Tds.ReturnStatus); w.I32(0);
                w.Done(Tds.DoneProc, more, 0, 0);
                return;
            }
            if (r.Cols != null) {
                w.ColMetadata(r.Cols);
                foreach (var row in r.Rows) w.Row(r.Cols, row);
            }
            ushort status = (ushort)(more | (r.Count >= 0 ? Tds.DoneCount : 0));
            w.Done(token, status, r.CurCmd, Math.Max(0, r.Count));
        }

        void Rpc(byte[] msg) {
            var w = new TokenWriter();
            try {
                var r = new Reader(msg, SkipAllHeaders(msg));
                int nameLen = r.U16();
                // Among procedures named by ProcID, only 10 (sp_executesql) is recognised. Any
                // other ProcID, such as sp_prepexec, becomes "?", although real SQL Server runs
                // it.
                string proc = nameLen == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Ucs(nameLen);
                r.U16(); // option flags
                var prms = new Dictionary<string, object>();
                var positional = new List<object>();
                while (r.More) {
                    int b = r.B();
                    if (b == 0x80 || b == 0xFF) break; // a further RPC in the same request: not supported
                    string name = r.Ucs(b);
                    r.B(); // status flags
                    object v = ReadParam(r);
                    positional.Add(v);
                    if (name.Length > 0) prms[name.ToLowerInvariant()] = v;
                }
                string sql;
                if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) {
                    sql = positional.Count > 0 ? positional[0] as string : null;
                    if (sql == null) throw new SqlErr(214, "Procedure expects parameter '@statement' of type 'ntext/nchar/nvarchar'.");
                } else {
                    sql = "EXEC " + Translator.Q(proc);
                }
                var results = engine.ExecuteBatch(sql, prms, out SqlErr err);
                foreach (var res in results) {
                    if (res.ProcEnd) continue;
                    WriteResult(w, res, Tds.DoneInProc, false);
                }
                if (err != null) throw err;
                // The return status is always 0 here, whereas real SQL Server sends the
                // procedure's RETURN value.
                w.B(Tds.ReturnStatus); w.I32(0);
                w.Done(Tds.DoneProc, 0, 0, 0);
            } catch (SqlErr e) {
                w.Error(e.Number, e.Message);
                w.Done(Tds.DoneProc, Tds.DoneError, 0, 0);
            }
            Send(w);
        }

        /// Reads one RPC parameter's TYPE_INFO and value as a CLR value (null for NULL).
        static object ReadParam(Reader r) {
            int type = r.B();
            switch (type) {
                case 0x1F: return null;                                        // NULLTYPE
                case 0x30: return (long)r.B();                                 // INT1
                case 0x32: return (long)r.B();                                 // BIT
                case 0x34: return (long)(short)r.U16();                        // INT2
                case 0x38: return (long)r.I32();                               // INT4
                case 0x7F: return r.I64();                                     // INT8
                case 0x3B: return (double)BitConverter.ToSingle(r.Bytes(4), 0); // FLT4
                case 0x3E: return BitConverter.Int64BitsToDouble(r.I64());     // FLT8
                case 0x3D: return DateTime8(r);                                // DATETIME
                case 0x3A: return DateTime4(r);                                // SMALLDATETIME
                case 0x3C: return Money8(r);                                   // MONEY
                case 0x7A: return (decimal)r.I32() / 10000m;                   // SMALLMONEY
                case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24: {
                        r.B(); // max length
                        int len = r.B();
                        if (len == 0) return null;
                        switch (type) {
                            case 0x26: return len == 1 ? r.B() : len == 2 ? (short)r.U16() : len == 4 ? (long)r.I32() : r.I64();
                            case 0x68: return (long)r.B();
                            case 0x6D: return len == 4 ? (double)BitConverter.ToSingle(r.Bytes(4), 0) : BitConverter.Int64BitsToDouble(r.I64());
                            case 0x6F: return len == 4 ? DateTime4(r) : DateTime8(r);
                            case 0x6E: return len == 4 ? (decimal)r.I32() / 10000m : Money8(r);
                            default: return new Guid(r.Bytes(16)).ToString();
                        }
                    }
                case 0x6A: case 0x6C: {                                        // DECIMALN / NUMERICN
                        r.B();
                        r.B(); // precision
                        int scale = r.B(), len = r.B();
                        if (len == 0) return null;
                        bool positive = r.B() == 1;
                        var mant = new BigInteger(r.Bytes(len - 1), isUnsigned: true);
                        if (!positive) mant = -mant;
                        var value = (decimal)mant;
                        return value / (decimal)BigInteger.Pow(10, scale);
                    }
                case 0x28: {                                                   // DATEN
                        int len = r.B();
                        return len == 0 ? null : (object)DateTime.MinValue.AddDays(r.UIntN(3));
                    }
                case 0x29: case 0x2A: case 0x2B: {                             // TIMEN, DATETIME2N, DATETIMEOFFSETN
                        int scale = r.B(), len = r.B();
                        if (len == 0) return null;
                        int timeLen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                        long units = r.UIntN(timeLen);
                        long ticks = units * (long)Math.Pow(10, 7 - scale);
                        if (type == 0x29) return new DateTime(1900, 1, 1).AddTicks(ticks);
                        var d = DateTime.MinValue.AddDays(r.UIntN(3)).AddTicks(ticks);
                        if (type == 0x2B) d = d.AddMinutes((short)r.U16());
                        return d;
                    }
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD: { // (N)VAR/CHAR, VARBINARY
                        int max = r.U16();
                        bool text = type != 0xA5 && type != 0xAD;
                        if (text) r.Bytes(5); // collation
                        byte[] data = max == 0xFFFF ? Plp(r) : ShortLen(r);
                        if (data == null) return null;
                        if (!text) return data;
                        return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Tds.Latin.GetString(data);
                    }
                default:
                    // Types with no case above, such as XML or table-valued parameters, are
                    // rejected here, though real SQL Server accepts them.
                    throw new SqlErr(8009, "This SQL Server stand-in does not support RPC parameter type 0x" + type.ToString("X2") + ".");
            }
        }

        static byte[] ShortLen(Reader r) {
            int len = r.U16();
            return len == 0xFFFF ? null : r.Bytes(len);
        }

        static byte[] Plp(Reader r) {
            long total = r.I64();
            if (total == -1) return null; // PLP NULL
            var ms = new MemoryStream();
            int chunk;
            while ((chunk = r.I32()) != 0) ms.Write(r.Bytes(chunk), 0, chunk);
            return ms.ToArray();
        }

        static DateTime DateTime8(Reader r) {
            int days = r.I32();
            long ticks300 = (uint)r.I32();
            return Tds.Base1900.AddDays(days).AddMilliseconds(Math.Round(ticks300 * 10 / 3.0));
        }

        static DateTime DateTime4(Reader r) {
            int days = r.U16(), minutes = r.U16();
            return Tds.Base1900.AddDays(days).AddMinutes(minutes);
        }

        static decimal Money8(Reader r) {
            long hi = r.I32(), lo = (uint)r.I32();
            return (decimal)(hi << 32 | lo) / 10000m;
        }
    }
}
