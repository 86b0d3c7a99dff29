// Stand-in for Microsoft SQL Server (used only because no real SQL Server can run here).
// It listens on 127.0.0.1, speaks the part of TDS 7.x that System.Data.SqlClient uses, and
// hands every statement to SQLite (see Sql.cs). One SQLite file per database in the data folder.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

static class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
        Catalog.Init(Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data")));
        // Only the loopback address is listened on, so no other machine can connect, unlike a SQL
        // Server instance set up for network access.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        int spid = 50;
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            var s = new Session(client, Interlocked.Increment(ref spid));
            new Thread(s.Run) { IsBackground = true }.Start();
        }
    }
}

/// <summary>Little-endian byte builder for TDS messages and tokens.</summary>
sealed class W
{
    readonly MemoryStream m = new();
    public int Length => (int)m.Length;
    public byte[] ToArray() => m.ToArray();
    public W B(int b) { m.WriteByte((byte)b); return this; }
    public W Bytes(byte[] b) { m.Write(b); return this; }
    public W U16(int v) => Bytes(BitConverter.GetBytes((ushort)v));
    public W I32(int v) => Bytes(BitConverter.GetBytes(v));
    public W U32(uint v) => Bytes(BitConverter.GetBytes(v));
    public W I64(long v) => Bytes(BitConverter.GetBytes(v));
    public W BVarChar(string s) { B(s.Length); return Bytes(Encoding.Unicode.GetBytes(s)); }
    public W UsVarChar(string s) { U16(s.Length); return Bytes(Encoding.Unicode.GetBytes(s)); }
    /// <summary>A token whose body starts with a 16-bit length.</summary>
    public W Token(int tok, Action<W> body) { var b = new W(); body(b); B(tok).U16(b.Length); return Bytes(b.ToArray()); }

    public W Done(int tok, int status, int curCmd, long count) => B(tok).U16(status).U16(curCmd).I64(count);
    public W Error(int number, string msg, int cls = 16, int state = 1) =>
        Token(cls > 10 ? 0xAA : 0xAB, b => b.I32(number).B(state).B(cls).UsVarChar(msg).BVarChar("SQLSTANDIN").BVarChar("").I32(1));
    public W Env(int type, string newVal, string oldVal) => Token(0xE3, b => b.B(type).BVarChar(newVal).BVarChar(oldVal));
    public W EnvBytes(int type, byte[] newVal, byte[] oldVal) =>
        Token(0xE3, b => b.B(type).B(newVal.Length).Bytes(newVal).B(oldVal.Length).Bytes(oldVal));
}

/// <summary>Reads little-endian values from a received message.</summary>
sealed class R
{
    public readonly byte[] D; public int P;
    public R(byte[] d, int p = 0) { D = d; P = p; }
    public bool More => P < D.Length;
    public byte B() => D[P++];
    public byte[] Bytes(int n) { var r = D[P..(P + n)]; P += n; return r; }
    public ushort U16() { var v = BitConverter.ToUInt16(D, P); P += 2; return v; }
    public int I32() { var v = BitConverter.ToInt32(D, P); P += 4; return v; }
    public uint U32() { var v = BitConverter.ToUInt32(D, P); P += 4; return v; }
    public long I64() { var v = BitConverter.ToInt64(D, P); P += 8; return v; }
    public string Str(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
    public string BVarChar() => Str(B());
    /// <summary>Skips ALL_HEADERS (TDS 7.2+) at the start of SQLBatch, RPC and TM requests.</summary>
    public void SkipAllHeaders() { int len = BitConverter.ToInt32(D, P); if (len >= 4 && len <= D.Length - P) P += len; }
}

sealed class SqlErrorException : Exception
{
    public readonly int Number;
    public SqlErrorException(int number, string msg) : base(msg) { Number = number; }
}

/// <summary>One client connection: TDS framing, login, and dispatch of requests.</summary>
sealed class Session
{
    // Collation sent with ENVCHANGE and NVARCHAR metadata: LCID 0x0409, CI_AS, sort id 52.
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    const int TDS_VERSION = 0x74000004;

    readonly TcpClient client;
    readonly NetworkStream net;
    readonly int spid;
    int packetSize = 4096;
    byte packetId;
    Engine db;
    long txDesc, txCounter;

    static readonly bool Trace = Environment.GetEnvironmentVariable("SQLSTANDIN_TRACE") != null;

    public Session(TcpClient c, int spid) { client = c; net = c.GetStream(); this.spid = spid; }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, status, data) = ReadMessage();
                if (type < 0) break;
                if (Trace) Console.Error.WriteLine($"session {spid}: request 0x{type:X2} status 0x{status:X2}, {data.Length} bytes");
                // A reset only rolls back an open transaction. SQL Server also drops temporary
                // objects, restores session options and returns to the login's database, while
                // here a database chosen by USE stays current.
                if ((status & 0x08) != 0 && db != null) { db.RollbackIfOpen(); txDesc = 0; } // RESETCONNECTION
                switch (type)
                {
                    case 0x12: Send(PreLoginResponse()); break;
                    case 0x10: if (!Login(data)) return; break;
                    case 0x01: Send(Batch(data)); break;
                    case 0x03: Send(Rpc(data)); break;
                    case 0x0E: Send(TransactionManager(data)); break;
                    case 0x06: Send(new W().Done(0xFD, 0x20, 0, 0).ToArray()); break; // attention ack
                    default: Send(new W().Error(0, $"stand-in: unsupported TDS packet type 0x{type:X2}").Done(0xFD, 2, 0, 0).ToArray()); break;
                }
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException or EndOfStreamException) { }
        catch (Exception e) { Console.Error.WriteLine($"session {spid}: {e}"); }
        finally { db?.Dispose(); client.Close(); }
    }

    (int type, int status, byte[] data) ReadMessage()
    {
        var body = new MemoryStream();
        var head = new byte[8];
        int type = -1, status = 0;
        while (true)
        {
            if (!ReadFull(head)) return (-1, 0, null);
            if (type < 0) { type = head[0]; status = head[1]; }
            int len = (head[2] << 8) | head[3];
            var chunk = new byte[len - 8];
            if (!ReadFull(chunk)) return (-1, 0, null);
            body.Write(chunk);
            if ((head[1] & 0x01) != 0) return (type, status, body.ToArray());
        }
    }

    bool ReadFull(byte[] buf)
    {
        for (int n = 0; n < buf.Length;)
        {
            int r = net.Read(buf, n, buf.Length - n);
            if (r <= 0) return false;
            n += r;
        }
        return true;
    }

    void Send(byte[] payload)
    {
        int max = packetSize - 8, off = 0;
        do
        {
            int n = Math.Min(max, payload.Length - off);
            bool last = off + n >= payload.Length;
            var head = new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), (byte)(spid >> 8), (byte)spid, ++packetId, 0 };
            net.Write(head);
            net.Write(payload, off, n);
            off += n;
        } while (off < payload.Length);
        net.Flush();
    }

    static byte[] PreLoginResponse()
    {
        // Options VERSION, ENCRYPTION (2 = not supported), INSTOPT, MARS; then the terminator.
        byte[][] values = { new byte[] { 11, 0, 0x0B, 0xB8, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
        // Encryption is never offered, so a client that demands it cannot connect, unlike SQL
        // Server, which can negotiate TLS.
        var w = new W();
        int off = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            w.B(i == 3 ? 4 : i).B(off >> 8).B(off).B(0).B(values[i].Length);
            off += values[i].Length;
        }
        w.B(0xFF);
        foreach (var v in values) w.Bytes(v);
        return w.ToArray();
    }

    /// <summary>LOGIN7: any SQL login or SSPI token is accepted; the database must exist.</summary>
    bool Login(byte[] data)
    {
        int requestedPacket = BitConverter.ToInt32(data, 8);
        string Field(int at) { int off = BitConverter.ToUInt16(data, at), len = BitConverter.ToUInt16(data, at + 2); return Encoding.Unicode.GetString(data, off, len * 2); }
        string user = Field(40), database = Field(68);
        if (database == "") database = "master";
        var w = new W();
        string name = Catalog.Find(database);
        if (name == null)
        {
            w.Error(4060, $"Cannot open database \"{database}\" requested by the login. The login failed.", 11);
            w.Error(18456, $"Login failed for user '{(user == "" ? "SELTANIX\\seltanix" : user)}'.", 14);
            Send(w.Done(0xFD, 2, 0, 0).ToArray());
            return false;
        }
        db = new Engine(name);
        if (requestedPacket >= 512 && requestedPacket <= 32767) packetSize = requestedPacket;
        w.Env(1, name, "master");
        w.EnvBytes(7, Collation, Array.Empty<byte>());
        w.Env(2, "us_english", "");
        w.Env(4, packetSize.ToString(), "4096");
        w.Token(0xAD, b => b.B(1).B(TDS_VERSION >> 24).B(TDS_VERSION >> 16).B(TDS_VERSION >> 8).B(TDS_VERSION)
            .BVarChar("Microsoft SQL Server").B(11).B(0).B(0x0B).B(0xB8));
        Send(w.Done(0xFD, 0, 0, 0).ToArray());
        return true;
    }

    byte[] Batch(byte[] data)
    {
        var r = new R(data);
        r.SkipAllHeaders();
        string sql = Encoding.Unicode.GetString(data, r.P, data.Length - r.P);
        var w = new W();
        Execute(sql, null, w, false);
        return w.ToArray();
    }

    /// <summary>Runs a batch; statement results are DONE (batch) or DONEINPROC (RPC) tokens.</summary>
    bool Execute(string sql, Dictionary<string, object> prms, W w, bool rpc)
    {
        int doneTok = rpc ? 0xFF : 0xFD;
        List<List<Tok>> statements;
        try { statements = Sql.SplitStatements(sql); }
        catch (SqlErrorException e) { w.Error(e.Number, e.Message); if (!rpc) w.Done(0xFD, 2, 0, 0); return false; }
        if (statements.Count == 0 && !rpc) w.Done(0xFD, 0, 0, 0);
        for (int i = 0; i < statements.Count; i++)
        {
            bool last = i == statements.Count - 1;
            int more = last && !rpc ? 0 : 1;
            try
            {
                var res = new W();
                string newDb = null;
                var (kind, count) = db.Run(statements[i], prms, res, ref newDb);
                if (newDb != null) { w.Env(1, newDb, db.Name); db.Dispose(); db = new Engine(newDb); }
                w.Bytes(res.ToArray());
                int status = more | (kind == 0 ? 0 : 0x10) | (db.InTransaction ? 4 : 0);
                w.Done(doneTok, status, kind == 2 ? 0xC1 : kind == 1 ? 0xC3 : 0, count);
            }
            catch (Exception e)
            {
                // The first failing statement ends the whole batch here. SQL Server carries on
                // after many statement-level errors, such as a key violation, unless XACT_ABORT is
                // on.
                w.Error((e as SqlErrorException)?.Number ?? 50000, e.Message);
                if (!rpc) w.Done(0xFD, 2, 0, 0);
                return false;
            }
        }
        return true;
    }

    /// <summary>RPC: sp_executesql (id 10 or by name) with its parameters.</summary>
    byte[] Rpc(byte[] data)
    {
        var r = new R(data);
        r.SkipAllHeaders();
        var w = new W();
        int nameLen = r.U16();
        string proc = nameLen == 0xFFFF ? "#" + r.U16() : r.Str(nameLen);
        r.U16(); // option flags
        var values = new List<(string name, object value)>();
        try
        {
            while (r.More && r.D[r.P] != 0x80 && r.D[r.P] != 0xFF)
            {
                string name = r.BVarChar();
                r.B(); // status flags
                values.Add((name, TdsTypes.ReadParam(r)));
            }
        }
        catch (Exception e) { return w.Error((e as SqlErrorException)?.Number ?? 8016, e.Message).Done(0xFE, 2, 0, 0).ToArray(); }
        // Any procedure other than sp_executesql gets error 2812 here, where SQL Server would run
        // it.
        if (proc != "#10" && !proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            return w.Error(2812, $"Could not find stored procedure '{proc}'.").Done(0xFE, 2, 0, 0).ToArray();
        if (values.Count == 0 || values[0].value is not string sql)
            return w.Error(214, "Procedure expects parameter '@statement' of type 'ntext/nchar/nvarchar'.").Done(0xFE, 2, 0, 0).ToArray();
        var prms = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        // The declaration list in the second parameter is never read. Parameters are taken by name
        // and value as sent, not checked against their declared types as SQL Server does.
        for (int i = 2; i < values.Count; i++) prms[values[i].name.StartsWith('@') ? values[i].name : "@" + values[i].name] = values[i].value;
        bool ok = Execute(sql, prms, w, true);
        return w.B(0x79).I32(ok ? 0 : 1).Done(0xFE, ok ? 0 : 2, 0, 0).ToArray();
    }

    /// <summary>Transaction manager request: begin, commit, rollback.</summary>
    byte[] TransactionManager(byte[] data)
    {
        var r = new R(data);
        r.SkipAllHeaders();
        int type = r.U16();
        var w = new W();
        var desc = BitConverter.GetBytes(txDesc);
        try
        {
            switch (type)
            {
                case 5: // TM_BEGIN_XACT
                    db.Begin();
                    txDesc = ++txCounter + ((long)spid << 32);
                    w.EnvBytes(8, BitConverter.GetBytes(txDesc), Array.Empty<byte>());
                    break;
                case 7: // TM_COMMIT_XACT
                    db.Commit();
                    w.EnvBytes(9, Array.Empty<byte>(), desc);
                    txDesc = 0;
                    break;
                case 8: // TM_ROLLBACK_XACT
                    db.RollbackIfOpen();
                    w.EnvBytes(10, Array.Empty<byte>(), desc);
                    txDesc = 0;
                    break;
                default:
                    // Other requests, such as a savepoint or a promotion, fail here with error
                    // 8509, where SQL Server carries them out.
                    throw new SqlErrorException(8509, $"stand-in: transaction manager request {type} is not supported.");
            }
            return w.Done(0xFD, 0, 0, 0).ToArray();
        }
        catch (Exception e) { return w.Error((e as SqlErrorException)?.Number ?? 50000, e.Message).Done(0xFD, 2, 0, 0).ToArray(); }
    }
}
