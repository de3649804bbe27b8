// Stand-in for SQL Server running on SQLite. This is not SQL Server: it runs the T-SQL that the application sends
// by parsing it with ScriptDom, rewriting each statement into SQLite SQL and running that on one SQLite file.
// It keeps the T-SQL meaning the application relies on (case-insensitive text, '+' on strings, conversions between
// numbers, strings and dates, identity columns, scope_identity(), result column types) by general rules only.
//
// Concurrency and transactions: all sessions share ONE SQLite connection, used under one lock (one statement at a
// time). A session's transaction is emulated, not a SQLite transaction: while a session is in a transaction,
// temporary triggers on every table write an undo log (SQL that reverses each row change) tagged with the session;
// COMMIT drops that session's log, ROLLBACK runs it backwards. So a second session can write while another holds
// an open transaction (the application inserts an operation log through a new connection before it commits) and
// nothing ever waits on a SQLite lock. Other sessions see uncommitted changes (like READ UNCOMMITTED / NOLOCK, which
// the application uses throughout). A failing statement is undone by SQLite's statement atomicity and does not end
// the session's transaction (XACT_ABORT OFF).
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

sealed class ColDef { public string Name; public TType Type; public bool Identity; }

sealed class TableInfo
{
    public string Name;
    public List<ColDef> Cols = new();
    public ColDef Col(string n) => Cols.FirstOrDefault(c => c.Name.Equals(n, StringComparison.OrdinalIgnoreCase));
}

sealed class ModParam { public string Name; public TType Type; public bool Output; }

/// <summary>A user function or procedure: its parameters and its body, run by the interpreter.</summary>
sealed class Module
{
    public string Name;
    public bool IsFunction;
    public List<ModParam> Params = new();
    public TType Ret;
    public IList<TSqlStatement> Body;
}

public sealed class SqliteEngine : IEngine
{
    internal readonly object Lock = new();
    internal readonly SqliteConnection Conn;
    internal readonly Dictionary<string, TableInfo> Tables = new(StringComparer.OrdinalIgnoreCase);
    internal readonly Dictionary<string, Module> Funcs = new(StringComparer.OrdinalIgnoreCase);
    internal readonly Dictionary<string, Module> Procs = new(StringComparer.OrdinalIgnoreCase);
    internal readonly Dictionary<TSqlFragment, Translated> Cache = new(ReferenceEqualityComparer.Instance);
    internal int TxSid;                       // session whose writes go to the undo log (0: none)
    internal Session Current;                 // session running a statement now
    internal SqlErrorException PendingError;  // raised inside a function called by SQLite
    internal int Depth;                       // nesting of modules
    int nextSid;

    public SqliteEngine(string dbPath, string schemaPath)
    {
        SQLitePCL.Batteries_V2.Init();
        bool isNew = !File.Exists(dbPath) || new FileInfo(dbPath).Length == 0;
        Conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbPath, Pooling = false, DefaultTimeout = 30 }.ToString());
        Conn.Open();
        Raw("PRAGMA journal_mode=WAL; PRAGMA synchronous=NORMAL; PRAGMA busy_timeout=10000; PRAGMA foreign_keys=OFF;");
        EngineFunctions.Register(this);
        Raw("CREATE TABLE IF NOT EXISTS __tsql_modules(seq INTEGER PRIMARY KEY AUTOINCREMENT, kind TEXT, name TEXT, text TEXT)");
        Raw("CREATE TEMP TABLE __undo(seq INTEGER PRIMARY KEY AUTOINCREMENT, sid INTEGER, sql TEXT)");
        bool hasModules;
        using (var c = Conn.CreateCommand()) { c.CommandText = "SELECT count(*) FROM __tsql_modules"; hasModules = (long)c.ExecuteScalar() > 0; }
        if (isNew || !hasModules)
        {
            if (schemaPath != null)
            {
                using var s = (Session)OpenSession();
                var r = s.Execute(File.ReadAllText(schemaPath), Array.Empty<SqlParam>());
                if (r.Error != null) throw new InvalidOperationException($"schema {schemaPath}: {r.Error.Message}");
            }
        }
        else LoadModules();
    }

    public ISession OpenSession() { lock (Lock) return new Session(this, ++nextSid); }

    internal void Raw(string sql)
    {
        using var c = Conn.CreateCommand();
        c.CommandText = sql;
        c.ExecuteNonQuery();
    }

    internal static TSqlScript Parse(string sql)
    {
        var parser = new TSql160Parser(true);
        var frag = parser.Parse(new StringReader(sql), out var errors);
        if (errors.Count > 0)
        {
            var e = errors[0];
            throw new SqlErrorException(102, $"Incorrect syntax near line {e.Line}: {e.Message}");
        }
        return (TSqlScript)frag;
    }

    void LoadModules()
    {
        var rows = new List<(string kind, string text)>();
        using (var c = Conn.CreateCommand())
        {
            c.CommandText = "SELECT kind, text FROM __tsql_modules ORDER BY seq";
            using var r = c.ExecuteReader();
            while (r.Read()) rows.Add((r.GetString(0), r.GetString(1)));
        }
        foreach (var (kind, text) in rows)
        {
            var st = Parse(text).Batches[0].Statements[0];
            var tr = new Translator(this, _ => null);
            switch (st)
            {
                case CreateTableStatement ct: { var (_, ti) = tr.CreateTable(ct); Tables[ti.Name] = ti; AddUndoTriggers(ti); break; }
                case FunctionStatementBody f: AddFunction(f); break;
                case ProcedureStatementBody p: AddProcedure(p); break;
            }
        }
    }

    /// <summary>DDL of the schema: runs it on SQLite and keeps its T-SQL text so that a reopened file knows it.</summary>
    internal void Define(TSqlStatement st, string text, Translator tr)
    {
        switch (st)
        {
            case CreateTableStatement ct:
            {
                var (sql, ti) = tr.CreateTable(ct);
                if (Tables.ContainsKey(ti.Name)) throw new SqlErrorException(2714, $"There is already an object named '{ti.Name}' in the database.");
                Raw(sql); Tables[ti.Name] = ti; AddUndoTriggers(ti); Save("table", ti.Name, text);
                break;
            }
            case FunctionStatementBody f: { var m = AddFunction(f); Save("function", m.Name, text); break; }
            case ProcedureStatementBody p: { var m = AddProcedure(p); Save("procedure", m.Name, text); break; }
        }
    }

    void Save(string kind, string name, string text)
    {
        using var c = Conn.CreateCommand();
        c.CommandText = "DELETE FROM __tsql_modules WHERE kind=$k AND name=$n; INSERT INTO __tsql_modules(kind, name, text) VALUES ($k, $n, $t)";
        c.Parameters.AddWithValue("$k", kind); c.Parameters.AddWithValue("$n", name); c.Parameters.AddWithValue("$t", text);
        c.ExecuteNonQuery();
    }

    static List<ModParam> Params(IList<ProcedureParameter> ps) => ps.Select(p => new ModParam
    {
        Name = p.VariableName.Value, Type = TType.FromDataType(p.DataType),
        Output = p.Modifier == ParameterModifier.Output
    }).ToList();

    Module AddFunction(FunctionStatementBody f)
    {
        // Table-valued functions, which SQL Server allows, are rejected in this stub.
        if (f.ReturnType is not ScalarFunctionReturnType rt) throw new SqlErrorException(102, "Only scalar functions are supported.");
        var m = new Module { Name = f.Name.BaseIdentifier.Value, IsFunction = true, Params = Params(f.Parameters), Ret = TType.FromDataType(rt.DataType), Body = f.StatementList.Statements };
        Funcs[m.Name] = m;
        Conn.CreateFunction("udf_" + m.Name.ToLowerInvariant(), (object[] args) => EngineFunctions.Guard(this, () => new Interp(this, Current, null).CallFunction(m, args)), false);
        return m;
    }

    Module AddProcedure(ProcedureStatementBody p)
    {
        var m = new Module { Name = p.ProcedureReference.Name.BaseIdentifier.Value, Params = Params(p.Parameters), Body = p.StatementList?.Statements ?? new List<TSqlStatement>() };
        Procs[m.Name] = m;
        return m;
    }

    void AddUndoTriggers(TableInfo ti)
    {
        string t = Translator.Q(ti.Name), tl = ti.Name.Replace("'", "''").Replace("\"", "\"\"");
        string qt = "\"" + tl + "\"";
        var cols = ti.Cols.Select(c => c.Name.Replace("\"", "\"\"")).ToList();
        string upd = string.Join(" || ',' || ", cols.Select(c => $"'\"{c.Replace("'", "''")}\"=' || quote(OLD.\"{c}\")"));
        string ins = string.Join(" || ',' || ", cols.Select(c => $"quote(OLD.\"{c}\")"));
        string names = string.Join(",", cols.Select(c => $"\"{c.Replace("'", "''")}\""));
        string trg = "__undo_" + Regex.Replace(ti.Name, @"\W", "_");
        Raw($@"CREATE TEMP TRIGGER IF NOT EXISTS {trg}_i AFTER INSERT ON main.{t} WHEN tsql_txsid() > 0 BEGIN
INSERT INTO __undo(sid, sql) VALUES (tsql_txsid(), 'DELETE FROM {qt} WHERE rowid=' || NEW.rowid); END;
CREATE TEMP TRIGGER IF NOT EXISTS {trg}_u AFTER UPDATE ON main.{t} WHEN tsql_txsid() > 0 BEGIN
INSERT INTO __undo(sid, sql) VALUES (tsql_txsid(), 'UPDATE {qt} SET ' || {upd} || ' WHERE rowid=' || OLD.rowid); END;
CREATE TEMP TRIGGER IF NOT EXISTS {trg}_d AFTER DELETE ON main.{t} WHEN tsql_txsid() > 0 BEGIN
INSERT INTO __undo(sid, sql) VALUES (tsql_txsid(), 'INSERT INTO {qt}(rowid,{names}) VALUES(' || OLD.rowid || ',' || {ins} || ')'); END;");
    }

    /// <summary>Ends a session's transaction (commit drops its undo log, rollback runs it backwards).</summary>
    internal void EndTransaction(int sid, bool commit)
    {
        TxSid = 0;
        if (!commit)
        {
            var undo = new List<string>();
            using (var c = Conn.CreateCommand())
            {
                c.CommandText = "SELECT sql FROM __undo WHERE sid=$s ORDER BY seq DESC";
                c.Parameters.AddWithValue("$s", sid);
                using var r = c.ExecuteReader();
                while (r.Read()) undo.Add(r.GetString(0));
            }
            if (undo.Count > 0)
            {
                Raw("BEGIN");
                try { foreach (var u in undo) Raw(u); Raw("COMMIT"); }
                catch { Raw("ROLLBACK"); throw; }
            }
        }
        using var d = Conn.CreateCommand();
        d.CommandText = "DELETE FROM __undo WHERE sid=$s";
        d.Parameters.AddWithValue("$s", sid);
        d.ExecuteNonQuery();
    }

    internal SqlErrorException MapError(SqliteException ex)
    {
        if (PendingError != null) { var p = PendingError; PendingError = null; return p; }
        var msg = Regex.Replace(ex.Message, @"^SQLite Error \d+: '(.*)'\.?$", "$1", RegexOptions.Singleline);
        Match g;
        // SQL Server names the constraint and reports primary key violations as such. This stub
        // reports every unique failure as an unnamed UNIQUE KEY violation.
        if ((g = Regex.Match(msg, @"UNIQUE constraint failed: (\w+)\.(\w+)")).Success)
            return new SqlErrorException(2627, $"Violation of UNIQUE KEY constraint. Cannot insert duplicate key in object 'dbo.{g.Groups[1].Value}'.");
        if ((g = Regex.Match(msg, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
            return new SqlErrorException(515, $"Cannot insert the value NULL into column '{g.Groups[2].Value}', table 'dbo.{g.Groups[1].Value}'; column does not allow nulls. INSERT fails.");
        if ((g = Regex.Match(msg, @"no such column: (.+)")).Success) return new SqlErrorException(207, $"Invalid column name '{g.Groups[1].Value}'.");
        if ((g = Regex.Match(msg, @"no such table: (.+)")).Success) return new SqlErrorException(208, $"Invalid object name '{g.Groups[1].Value}'.");
        if (msg.Contains("syntax error")) return new SqlErrorException(102, msg);
        if (msg.StartsWith("Conversion failed", StringComparison.Ordinal)) return new SqlErrorException(245, msg);
        // Unmatched SQLite errors get number 50000, which SQL Server uses for user-raised
        // messages.
        return new SqlErrorException(50000, msg);
    }
}

/// <summary>One per TDS connection: scope_identity, @@ROWCOUNT, its transaction.</summary>
sealed class Session : ISession
{
    readonly SqliteEngine E;
    public readonly int Id;
    public int TxDepth;
    public object Identity;
    public long RowCount;
    bool disposed;

    public Session(SqliteEngine e, int id) { E = e; Id = id; }

    public bool InTransaction => TxDepth > 0;

    public BatchResult Execute(string sql, IReadOnlyList<SqlParam> parameters)
    {
        var res = new BatchResult();
        lock (E.Lock)
        {
            var f = new Frame();
            foreach (var p in parameters ?? Array.Empty<SqlParam>())
            {
                var n = p.Name.StartsWith('@') ? p.Name : "@" + p.Name;
                f.Vars[n] = new Var { Type = TType.OfParam(p), Value = Conv.ToStorage(p.Value) };
            }
            var prev = E.Current;
            E.Current = this;
            try
            {
                var script = SqliteEngine.Parse(sql);
                var it = new Interp(E, this, res) { Text = sql };
                foreach (var b in script.Batches) it.Run(b.Statements, f);
            }
            catch (SqlErrorException ex) { res.Error = ex; }
            catch (SqliteException ex) { res.Error = E.MapError(ex); }
            catch (Exception ex) { res.Error = new SqlErrorException(50000, ex.Message); }
            finally { E.Current = prev; E.TxSid = 0; E.PendingError = null; }
            foreach (var p in parameters ?? Array.Empty<SqlParam>())
                if (p.IsOutput && f.Vars.TryGetValue(p.Name.StartsWith('@') ? p.Name : "@" + p.Name, out var v))
                    res.OutputValues[p.Name] = Conv.ToClr(v.Value, Conv.Column(p.Name, v.Type));
        }
        return res;
    }

    public void BeginTransaction() { lock (E.Lock) TxDepth++; }

    public void Commit()
    {
        lock (E.Lock)
        {
            if (TxDepth == 0) return;
            // Commit ends the whole transaction at any depth. In SQL Server, COMMIT inside nested
            // BEGINs only lowers the count.
            TxDepth = 0;
            E.EndTransaction(Id, true);
        }
    }

    public void Rollback()
    {
        lock (E.Lock)
        {
            if (TxDepth == 0) return;
            TxDepth = 0;
            E.EndTransaction(Id, false);
        }
    }

    public int BulkInsert(string table, IReadOnlyList<ColumnInfo> columns, IReadOnlyList<object[]> rows)
    {
        lock (E.Lock)
        {
            var name = table.Split('.').Last().Trim().Trim('[', ']', '"');
            if (!E.Tables.TryGetValue(name, out var ti)) throw new SqlErrorException(208, $"Invalid object name '{table}'.");
            var map = columns.Select((c, i) => (col: ti.Col(c.Name), i, src: c)).Where(x => x.col != null && !x.col.Identity).ToList();
            var sql = $"INSERT INTO {Translator.Q(ti.Name)} ({string.Join(", ", map.Select(m => Translator.Q(m.col.Name)))}) VALUES ({string.Join(", ", map.Select((_, k) => "@b" + k))})";
            E.TxSid = TxDepth > 0 ? Id : 0;
            int n = 0;
            try
            {
                foreach (var row in rows)
                {
                    using var c = E.Conn.CreateCommand();
                    c.CommandText = sql;
                    for (int k = 0; k < map.Count; k++)
                    {
                        var v = Conv.ToStorage(row[map[k].i]);
                        c.Parameters.AddWithValue("@b" + k, Conv.Convert_(v, TType.Unknown, map[k].col.Type) ?? DBNull.Value);
                    }
                    n += c.ExecuteNonQuery();
                }
            }
            catch (SqliteException ex) { throw E.MapError(ex); }
            finally { E.TxSid = 0; }
            RowCount = n;
            return n;
        }
    }

    public void Reset()
    {
        lock (E.Lock)
        {
            if (TxDepth > 0) { TxDepth = 0; E.EndTransaction(Id, false); }
            Identity = null; RowCount = 0;
        }
    }

    public void Dispose()
    {
        if (disposed) return;
        disposed = true;
        Reset();
    }
}
