// Stand-in for SQL Server: one TDS client connection (messages in, token streams out).
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

sealed class TdsConnection
{
    const byte PktSqlBatch = 1, PktRpc = 3, PktReply = 4, PktAttention = 6, PktBulkLoad = 7,
        PktTransaction = 14, PktLogin7 = 16, PktPrelogin = 18;
    const byte TokDone = 0xFD, TokDoneProc = 0xFE, TokDoneInProc = 0xFF;
    const string ServerName = "SQLSTANDIN";

    static long lastTransactionId;

    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly IEngine engine;
    ISession session;
    int packetSize = 4096, newPacketSize;
    byte[] transaction;       // descriptor of the open transaction, null when none
    string bulkTable;         // set by "insert bulk", used by the next bulk load message
    TdsWriter w = new();

    public TdsConnection(TcpClient client, IEngine engine)
    {
        this.client = client;
        this.engine = engine;
        client.NoDelay = true;
        stream = client.GetStream();
    }

    public void Run()
    {
        try
        {
            while (ReadMessage(out byte type, out byte status, out byte[] payload))
            {
                w = new TdsWriter();
                try
                {
                    Handle(type, status, payload);
                }
                catch (Exception e) when (e is not IOException and not SocketException)
                {
                    w = new TdsWriter();
                    var err = e as SqlErrorException;
                    w.Error(err?.Number ?? 50000, err?.Message ?? $"{e.GetType().Name}: {e.Message}", ServerName);
                    w.Done(TokDone, TdsWriter.DoneError, 0, 0);
                }
                Send(w.Buf);
                if (newPacketSize > 0) { packetSize = newPacketSize; newPacketSize = 0; }
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
        finally
        {
            try { session?.Dispose(); } catch (Exception) { }
            client.Close();
        }
    }

    // ---- packets ----

    bool ReadExact(byte[] buf, int n)
    {
        int got = 0;
        while (got < n)
        {
            int r = stream.Read(buf, got, n - got);
            if (r == 0)
            {
                if (got == 0) return false;
                throw new IOException("connection closed inside a packet");
            }
            got += r;
        }
        return true;
    }

    /// <summary>Reads packets up to the one with END OF MESSAGE; false when the client has gone.</summary>
    bool ReadMessage(out byte type, out byte status, out byte[] payload)
    {
        type = 0; status = 0; payload = null;
        var header = new byte[8];
        var ms = new MemoryStream();
        bool first = true;
        while (true)
        {
            if (!ReadExact(header, 8))
            {
                if (first) return false;
                throw new IOException("connection closed inside a message");
            }
            int len = header[2] << 8 | header[3];
            if (len < 8) throw new IOException("bad packet length");
            var body = new byte[len - 8];
            if (!ReadExact(body, body.Length)) throw new IOException("connection closed inside a packet");
            if (first) { type = header[0]; status = header[1]; first = false; }
            ms.Write(body);
            if ((header[1] & 0x01) != 0) break;
        }
        payload = ms.ToArray();
        return true;
    }

    void Send(MemoryStream data)
    {
        byte[] all = data.ToArray();
        int max = packetSize - 8, offset = 0;
        byte id = 1;
        var packet = new byte[packetSize];
        do
        {
            int n = Math.Min(max, all.Length - offset);
            bool last = offset + n >= all.Length;
            packet[0] = PktReply;
            packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8); packet[3] = (byte)(n + 8);
            // Every connection reports the same fixed SPID here, whereas SQL Server sends each
            // session's own process id.
            packet[4] = 0; packet[5] = 0x34; // SPID
            packet[6] = id++; packet[7] = 0;
            Buffer.BlockCopy(all, offset, packet, 8, n);
            stream.Write(packet, 0, n + 8);
            offset += n;
        } while (offset < all.Length);
        stream.Flush();
    }

    // ---- messages ----

    void Handle(byte type, byte status, byte[] payload)
    {
        switch (type)
        {
            case PktPrelogin: Prelogin(); return;
            case PktLogin7: Login(payload); return;
            // The DONE with the attention flag is sent without cancelling anything, because each
            // message is handled to its end before the next is read; SQL Server stops the running
            // request.
            case PktAttention: w.Done(TokDone, TdsWriter.DoneAttn, 0, 0); return;
        }
        if (session == null) throw new InvalidOperationException("not logged in");
        if ((status & 0x08) != 0 || ((status & 0x10) != 0 && !session.InTransaction))
        {
            session.Reset();
            if (transaction != null) EndedTransaction(false);
        }
        switch (type)
        {
            case PktSqlBatch: Batch(payload); break;
            case PktRpc: Rpc(payload); break;
            case PktTransaction: TransactionRequest(payload); break;
            case PktBulkLoad: BulkLoad(payload); break;
            default: throw new NotSupportedException($"TDS message type {type} is not supported by this stand-in");
        }
    }

    void Prelogin()
    {
        // Options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off); then their data.
        var options = new (byte token, byte[] data)[]
        {
            (0, new byte[] { 11, 0, 0x08, 0x34, 0, 0 }),
            (1, new byte[] { 2 }),
            (2, new byte[] { 0 }),
            (3, new byte[] { 0, 0, 0, 0 }),
            (4, new byte[] { 0 }),
        };
        int offset = options.Length * 5 + 1;
        foreach (var (token, data) in options)
        {
            w.Byte(token);
            w.Byte((byte)(offset >> 8)); w.Byte((byte)offset);
            w.Byte((byte)(data.Length >> 8)); w.Byte((byte)data.Length);
            offset += data.Length;
        }
        w.Byte(0xFF);
        foreach (var (_, data) in options) w.Bytes(data);
    }

    void Login(byte[] payload)
    {
        var r = new TdsReader(payload);
        int requested = BitConverter.ToInt32(payload, 8);
        r.Pos = 68;
        int dbOffset = r.UShort(), dbChars = r.UShort();
        string database = dbChars > 0 ? Encoding.Unicode.GetString(payload, dbOffset, dbChars * 2) : "master";
        // The login's user name, password and other fields are never read, so every login succeeds
        // here, and the requested database is only echoed back in the ENVCHANGE rather than
        // opened; SQL Server authenticates the login and switches to that database.
        session ??= engine.OpenSession();

        int newSize = requested >= 512 && requested <= 32767 ? requested : 8000;
        w.EnvChange(1, database, "master");
        w.EnvChangeBytes(7, TdsWriter.Collation, null);
        w.EnvChange(2, "us_english", "");
        w.LoginAck();
        w.EnvChange(4, newSize.ToString(), packetSize.ToString());
        w.Done(TokDone, 0, 0, 0);
        newPacketSize = newSize; // the login answer itself still goes in packets of the old size
    }

    // ---- SQL batch ----

    static readonly Regex BulkMetadataQuery = new(
        @"^\s*select\s+@@trancount\s*;\s*SET\s+FMTONLY\s+ON\s+select\s+\*\s+from\s+(?<table>.+?)\s+SET\s+FMTONLY\s+OFF\b(?<rest>.*)$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly Regex InsertBulk = new(@"^\s*insert\s+bulk\s+(?<table>.+?)\s*\(", RegexOptions.IgnoreCase | RegexOptions.Singleline);

    void Batch(byte[] payload)
    {
        var r = new TdsReader(payload);
        r.SkipAllHeaders();
        string sql = Encoding.Unicode.GetString(payload, r.Pos, payload.Length - r.Pos);

        var m = InsertBulk.Match(sql);
        if (m.Success)
        {
            // Only the last part of the name is kept, and the column list and any WITH options of
            // insert bulk are ignored, so a schema or database qualifier has no effect in this
            // stub.
            bulkTable = LastNamePart(m.Groups["table"].Value);
            w.Done(TokDone, 0, 0, 0);
            return;
        }

        BatchResult result;
        m = BulkMetadataQuery.Match(sql);
        if (m.Success)
        {
            // SqlBulkCopy's first query: the transaction count, the table's columns (no rows), and their collations.
            // The engine runs the first two as plain selects; the collations come from the columns.
            result = Execute($"select @@trancount; select * from {m.Groups["table"].Value} where 1 = 0", Array.Empty<SqlParam>());
            if (result.Error == null && m.Groups["rest"].Value.Contains("sp_tablecollations", StringComparison.OrdinalIgnoreCase))
                result.Results.Add(Collations(result.Results.LastOrDefault(x => x.Columns != null)?.Columns ?? new()));
        }
        else result = Execute(sql, Array.Empty<SqlParam>());

        Results(result, TokDone);
        FinalDone(TokDone, result.Error != null, false);
    }

    BatchResult Execute(string sql, IReadOnlyList<SqlParam> parameters)
    {
        try
        {
            return session.Execute(sql, parameters) ?? new BatchResult();
        }
        catch (SqlErrorException e) { return new BatchResult { Error = e }; }
        catch (Exception e) when (e is not IOException and not SocketException)
        {
            return new BatchResult { Error = new SqlErrorException(50000, $"{e.GetType().Name}: {e.Message}") };
        }
    }

    static StatementResult Collations(List<ColumnInfo> columns)
    {
        var res = new StatementResult
        {
            Columns = new()
            {
                new ColumnInfo("colid", SqlType.Int), new ColumnInfo("name", SqlType.NVarChar),
                new ColumnInfo("tds_collation_100", SqlType.VarBinary), new ColumnInfo("collation_100", SqlType.NVarChar),
            },
        };
        for (int i = 0; i < columns.Count; i++)
        {
            bool text = columns[i].Type == SqlType.NVarChar;
            // Every nvarchar column gets the same fixed collation bytes and a null collation_100
            // name, while SQL Server reports each column's actual collation and its name.
            res.Rows.Add(new object[] { i + 1, columns[i].Name, text ? TdsWriter.Collation : null, null });
        }
        res.RowsAffected = res.Rows.Count;
        return res;
    }

    static string LastNamePart(string name)
    {
        name = name.Trim();
        var parts = new List<string>();
        var cur = new StringBuilder();
        for (int i = 0; i < name.Length; i++)
        {
            char c = name[i];
            if (c == '[')
            {
                int end = name.IndexOf(']', i + 1);
                while (end >= 0 && end + 1 < name.Length && name[end + 1] == ']') end = name.IndexOf(']', end + 2);
                if (end < 0) end = name.Length;
                cur.Append(name.Substring(i + 1, end - i - 1).Replace("]]", "]"));
                i = end;
            }
            else if (c == '"')
            {
                int end = name.IndexOf('"', i + 1);
                if (end < 0) end = name.Length;
                cur.Append(name, i + 1, end - i - 1);
                i = end;
            }
            else if (c == '.') { parts.Add(cur.ToString()); cur.Clear(); }
            else if (!char.IsWhiteSpace(c)) cur.Append(c);
        }
        parts.Add(cur.ToString());
        return parts[^1];
    }

    /// <summary>The result sets and counts of a batch, then its error if any (the final DONE is written by the caller).</summary>
    void Results(BatchResult result, byte doneToken)
    {
        foreach (var st in result.Results)
        {
            ushort status = TdsWriter.DoneMore;
            if (st.RowsAffected.HasValue) status |= TdsWriter.DoneCount;
            ushort cmd = TdsWriter.CmdInsert;
            if (st.Columns != null && st.Columns.Count > 0)
            {
                cmd = TdsWriter.CmdSelect;
                var wires = new List<TdsWire>();
                for (int i = 0; i < st.Columns.Count; i++)
                {
                    int col = i;
                    var c = st.Columns[i];
                    wires.Add(TdsWire.For(c.Type, c.Precision, c.Scale, st.Rows.Select(row => col < row.Length ? row[col] : null)));
                }
                w.ColMetadata(st.Columns, wires);
                foreach (var row in st.Rows) w.Row(row, wires);
            }
            w.Done(doneToken, status, cmd, st.RowsAffected ?? 0);
        }
        if (result.Error != null) w.Error(result.Error.Number, result.Error.Message, ServerName);
    }

    void FinalDone(byte token, bool error, bool more)
    {
        ushort status = 0;
        if (error) status |= TdsWriter.DoneError;
        if (more) status |= TdsWriter.DoneMore;
        if (session.InTransaction) status |= TdsWriter.DoneInXact;
        w.Done(token, status, 0, 0);
    }

    // ---- transactions ----

    void BeganTransaction()
    {
        transaction = BitConverter.GetBytes(Interlocked.Increment(ref lastTransactionId));
        w.EnvChangeBytes(8, transaction, null);
    }

    void EndedTransaction(bool committed)
    {
        w.EnvChangeBytes(committed ? (byte)9 : (byte)10, null, transaction);
        transaction = null;
    }

    void TransactionRequest(byte[] payload)
    {
        var r = new TdsReader(payload);
        r.SkipAllHeaders();
        ushort request = r.UShort();
        switch (request)
        {
            case 5: // TM_BEGIN_XACT
                // The isolation level and the transaction name are read and ignored here; SQL
                // Server applies the requested isolation level to the new transaction.
                r.Byte(); r.BVarChar();
                session.BeginTransaction();
                BeganTransaction();
                break;
            case 7: // TM_COMMIT_XACT
            case 8: // TM_ROLLBACK_XACT
                if (request == 7) session.Commit(); else session.Rollback();
                if (transaction != null) EndedTransaction(request == 7);
                break;
            default:
                // Savepoints and the other transaction manager requests fail here, while SQL
                // Server supports them.
                throw new NotSupportedException($"transaction manager request {request} is not supported by this stand-in");
        }
        FinalDone(TokDone, false, false);
    }

    // ---- RPC ----

    sealed class RpcParam
    {
        public string Name;
        public bool Output;
        public TdsTypeInfo Type;
        public object Value;
    }

    void Rpc(byte[] payload)
    {
        var r = new TdsReader(payload);
        r.SkipAllHeaders();
        while (!r.AtEnd)
        {
            string proc;
            int nameLen = r.UShort();
            if (nameLen == 0xFFFF)
            {
                int id = r.UShort();
                proc = id switch { 10 => "sp_executesql", _ => "#" + id };
            }
            else proc = r.Ucs2(nameLen);
            r.UShort(); // option flags

            var ps = new List<RpcParam>();
            while (!r.AtEnd && r.Peek() != 0xFF && r.Peek() != 0x80)
            {
                var p = new RpcParam { Name = r.BVarChar() };
                p.Output = (r.Byte() & 0x01) != 0;
                p.Type = TdsTypeInfo.Read(r);
                p.Value = p.Type.ReadValue(r);
                ps.Add(p);
            }
            bool more = !r.AtEnd;
            if (more) r.Byte(); // batch separator
            RunProc(proc, ps, more);
        }
    }

    void RunProc(string proc, List<RpcParam> ps, bool more)
    {
        // Only sp_executesql can run here; stored procedures and the other system procedures that
        // SqlClient calls by id, such as sp_prepare and sp_execute, are rejected, whereas SQL
        // Server runs them.
        if (proc != "sp_executesql") throw new NotSupportedException($"RPC procedure {proc} is not supported by this stand-in");
        if (ps.Count == 0) throw new SqlErrorException(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
        string sql = ps[0].Value as string ?? "";
        int first = ps.Count > 1 ? 2 : 1; // index of the first parameter passed to the statement

        var args = new List<SqlParam>();
        var outputs = new List<(int ordinal, RpcParam p, SqlParam sp)>();
        for (int i = first; i < ps.Count; i++)
        {
            var p = ps[i];
            var sp = new SqlParam
            {
                Name = p.Name.StartsWith('@') ? p.Name : "@" + p.Name,
                Type = p.Type.SqlType,
                Value = p.Value,
                IsOutput = p.Output,
            };
            args.Add(sp);
            if (p.Output) outputs.Add((i, p, sp));
        }

        var result = Execute(sql, args);
        Results(result, TokDoneInProc);
        if (result.Error == null)
        {
            w.ReturnStatus(0);
            foreach (var (ordinal, p, sp) in outputs)
            {
                object value = result.OutputValues.TryGetValue(sp.Name, out var v) ? v : sp.Value;
                if (value is DBNull) value = null;
                var wire = TdsWire.For(sp.Type, 0, 0, new[] { value });
                if (!wire.Plp && p.Type.Plp) wire.Plp = true;
                w.ReturnValue(ordinal, p.Name, wire, value);
            }
        }
        FinalDone(TokDoneProc, result.Error != null, more);
    }

    // ---- bulk load ----

    void BulkLoad(byte[] payload)
    {
        if (bulkTable == null) throw new InvalidOperationException("bulk load without a preceding insert bulk statement");
        string table = bulkTable;
        bulkTable = null;

        var r = new TdsReader(payload);
        var types = new List<TdsTypeInfo>();
        var columns = new List<ColumnInfo>();
        var rows = new List<object[]>();
        while (!r.AtEnd)
        {
            byte token = r.Byte();
            if (token == 0x81)
            {
                int n = r.UShort();
                if (n == 0xFFFF) n = 0;
                for (int i = 0; i < n; i++)
                {
                    r.UInt(); r.UShort(); // user type, flags
                    var t = TdsTypeInfo.Read(r);
                    string name = r.BVarChar();
                    types.Add(t);
                    columns.Add(new ColumnInfo(name, t.SqlType));
                }
            }
            else if (token == 0xD1 || token == 0xD2)
            {
                byte[] nulls = token == 0xD2 ? r.Bytes((types.Count + 7) / 8) : null;
                var row = new object[types.Count];
                for (int i = 0; i < types.Count; i++)
                    row[i] = nulls != null && (nulls[i / 8] & (1 << (i % 8))) != 0 ? null : types[i].ReadValue(r);
                rows.Add(row);
            }
            else if (token == 0xFD) break; // DONE ends the rows (SqlClient writes it with a 4-byte count)
            else throw new InvalidDataException($"unexpected token 0x{token:X2} in bulk load");
        }

        int count;
        try
        {
            count = session.BulkInsert(table, columns, rows);
        }
        catch (SqlErrorException e)
        {
            w.Error(e.Number, e.Message, ServerName);
            FinalDone(TokDone, true, false);
            return;
        }
        ushort status = TdsWriter.DoneCount;
        if (session.InTransaction) status |= TdsWriter.DoneInXact;
        w.Done(TokDone, status, 0, count);
    }
}
