// Stand-in for SQL Server running on SQLite (not SQL Server): the interpreter of T-SQL batches, procedures and
// scalar functions. Control flow (DECLARE, SET, IF, WHILE, BEGIN/END, RETURN, EXEC) runs here; every expression,
// query and change runs on SQLite, with the variables bound as parameters.
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

sealed class Var { public TType Type; public object Value; }

sealed class Frame
{
    public readonly Dictionary<string, Var> Vars = new(StringComparer.OrdinalIgnoreCase);
    public object Ret;
    public TType RetType;
}

enum Flow { Next, Return }

sealed class Interp
{
    readonly SqliteEngine E;
    readonly Session S;          // null in a function called without a session
    readonly BatchResult R;      // null inside functions (no result sets)
    public string Text;          // the batch text (for CREATE statements)
    bool cache;                  // module bodies: translations are kept

    public Interp(SqliteEngine e, Session s, BatchResult r) { E = e; S = s; R = r; }

    static SqlErrorException Err(int n, string m) => new(n, m);

    public Flow Run(IList<TSqlStatement> sts, Frame f)
    {
        foreach (var st in sts)
        {
            var fl = Run1(st, f);
            if (fl != Flow.Next) return fl;
        }
        return Flow.Next;
    }

    Func<string, TType> VarType(Frame f) => n => f.Vars.TryGetValue(n, out var v) ? v.Type : null;

    Translated Tr(TSqlFragment node, Frame f, Func<Translator, Translated> make)
    {
        if (cache && E.Cache.TryGetValue(node, out var t)) return t;
        t = make(new Translator(E, VarType(f)));
        if (cache) E.Cache[node] = t;
        return t;
    }

    Flow Run1(TSqlStatement st, Frame f)
    {
        switch (st)
        {
            case SelectStatement s:
            {
                var t = Tr(s, f, tr => tr.Select(s));
                if (t.SetVars != null) AssignFromQuery(t, f);
                else { var r = RunQuery(t, f); if (S != null) S.RowCount = r.Rows.Count; R?.Results.Add(r); }
                return Flow.Next;
            }
            case InsertStatement i: RunDml(Tr(i, f, tr => tr.Insert(i)), f); return Flow.Next;
            case UpdateStatement u: RunDml(Tr(u, f, tr => tr.Update(u)), f); return Flow.Next;
            case DeleteStatement d: RunDml(Tr(d, f, tr => tr.Delete(d)), f); return Flow.Next;
            case DeclareVariableStatement dv:
                foreach (var d in dv.Declarations)
                {
                    if (d.DataType == null) throw Err(102, "Table variables are not supported.");
                    var t = TType.FromDataType(d.DataType);
                    if (!t.Known) throw Err(2715, $"Column, parameter, or variable: Cannot find data type {d.DataType.Name.BaseIdentifier.Value}.");
                    f.Vars[d.VariableName.Value] = new Var { Type = t, Value = d.Value != null ? Eval(d.Value, f, t) : null };
                }
                return Flow.Next;
            case SetVariableStatement sv:
            {
                if (!f.Vars.TryGetValue(sv.Variable.Name, out var v)) throw Err(137, $"Must declare the scalar variable \"{sv.Variable.Name}\".");
                if (sv.Expression == null) throw Err(102, "Unsupported SET statement.");
                if (sv.AssignmentKind != AssignmentKind.Equals) throw Err(102, "Unsupported assignment.");
                // SET here leaves @@ROWCOUNT as it was, whereas in SQL Server SET @variable sets
                // it to 1.
                v.Value = Eval(sv.Expression, f, v.Type);
                return Flow.Next;
            }
            case IfStatement i:
                if (EvalBool(i.Predicate, f)) return Run1(i.ThenStatement, f);
                return i.ElseStatement != null ? Run1(i.ElseStatement, f) : Flow.Next;
            case WhileStatement w:
                for (long n = 0; EvalBool(w.Predicate, f); n++)
                {
                    // SQL Server has no cap like this one: there a WHILE loop runs until its
                    // condition fails, while here it stops after ten million passes with error
                    // 50000.
                    if (n > 10_000_000) throw Err(50000, "WHILE loop did not end.");
                    if (Run1(w.Statement, f) == Flow.Return) return Flow.Return;
                }
                return Flow.Next;
            case BeginEndBlockStatement b: return Run(b.StatementList.Statements, f);
            case ReturnStatement r:
                if (r.Expression != null) (f.Ret, f.RetType) = EvalT(r.Expression, f);
                return Flow.Return;
            case ExecuteStatement es: Exec(es, f); return Flow.Next;
            case CreateTableStatement: case FunctionStatementBody: case ProcedureStatementBody:
                E.Define(st, Text.Substring(st.StartOffset, st.FragmentLength), new Translator(E, VarType(f)));
                return Flow.Next;
        }
        throw Err(102, $"Statement not supported by the stand-in: {st.GetType().Name}");
    }

    // ---------------------------------------------------------------- running SQL

    object Global(string name) => name switch
    {
        "@@rowcount" => S?.RowCount ?? 0L,
        "@@identity" => S?.Identity,
        "@@trancount" => (long)(S?.TxDepth ?? 0),
        _ => 0L
    };

    /// <summary>A command for a translated statement, its variables bound; in module bodies the prepared command
    /// is kept with the translation and reused (dispose through Done).</summary>
    SqliteCommand Cmd(Translated t, Frame f)
    {
        SqliteCommand c;
        if (cache && !t.Busy)
        {
            c = t.Prepared ??= E.Conn.CreateCommand();
            if (c.CommandText != t.Sql) { c.CommandText = t.Sql; c.Parameters.Clear(); for (int i = 0; i < t.Vars.Count; i++) c.Parameters.Add(new SqliteParameter("@v" + i, DBNull.Value)); }
            t.Busy = true;
        }
        else
        {
            c = E.Conn.CreateCommand();
            c.CommandText = t.Sql;
            for (int i = 0; i < t.Vars.Count; i++) c.Parameters.Add(new SqliteParameter("@v" + i, DBNull.Value));
        }
        for (int i = 0; i < t.Vars.Count; i++)
        {
            var n = t.Vars[i];
            object v = n.StartsWith("@@") ? Global(n) : f.Vars.TryGetValue(n, out var x) ? x.Value : throw Err(137, $"Must declare the scalar variable \"{n}\".");
            c.Parameters[i].Value = v ?? DBNull.Value;
        }
        E.TxSid = S != null && S.TxDepth > 0 ? S.Id : 0;
        E.PendingError = null;
        return c;
    }

    void Done(Translated t, SqliteCommand c)
    {
        if (c == t.Prepared) t.Busy = false; else c.Dispose();
    }

    StatementResult RunQuery(Translated t, Frame f)
    {
        var c = Cmd(t, f);
        try
        {
        using var r = c.ExecuteReader();
        int n = r.FieldCount;
        var types = new TType[n];
        var names = new string[n];
        for (int i = 0; i < n; i++)
        {
            bool known = t.Cols != null && t.Cols.Count == n;
            names[i] = known ? t.Cols[i].Name : r.GetName(i);
            types[i] = known ? t.Cols[i].Type : TType.Unknown;
            if (!types[i].Known)
            {
                string decl = null;
                try { decl = r.GetDataTypeName(i); } catch (Exception) { }
                var dt = decl is null or "TEXT" or "REAL" or "BLOB" ? TType.Unknown : TType.FromDecl(decl);
                types[i] = dt;
            }
        }
        var raw = new List<object[]>();
        while (r.Read())
        {
            var a = new object[n];
            for (int i = 0; i < n; i++) a[i] = r.IsDBNull(i) ? null : r.GetValue(i);
            raw.Add(a);
        }
        var res = new StatementResult { Columns = new List<ColumnInfo>(n), RowsAffected = raw.Count };
        for (int i = 0; i < n; i++)
        {
            var ty = types[i];
            if (!ty.Known) ty = Conv.FromValues(raw.Select(x => x[i]));
            else if (ty.T == SqlType.Int && raw.Any(x => x[i] is long l && (l > int.MaxValue || l < int.MinValue))) ty = TType.BigInt;
            res.Columns.Add(Conv.Column(names[i], ty));
        }
        foreach (var a in raw)
        {
            var row = new object[n];
            for (int i = 0; i < n; i++) row[i] = Conv.ToClr(a[i], res.Columns[i]);
            res.Rows.Add(row);
        }
        return res;
        }
        finally { Done(t, c); }
    }

    void RunDml(Translated t, Frame f)
    {
        int n;
        var c = Cmd(t, f);
        try { n = c.ExecuteNonQuery(); } finally { Done(t, c); }
        if (S != null)
        {
            S.RowCount = n;
            if (t.Identity && n > 0)
            {
                using var li = E.Conn.CreateCommand();
                li.CommandText = "SELECT last_insert_rowid()";
                // last_insert_rowid belongs to the whole connection and nested EXEC shares this
                // session, so an insert inside a procedure changes what SCOPE_IDENTITY returns in
                // the caller, unlike SQL Server, where SCOPE_IDENTITY is limited to the current
                // scope.
                S.Identity = li.ExecuteScalar();
            }
        }
        R?.Results.Add(new StatementResult { RowsAffected = n });
    }

    void AssignFromQuery(Translated t, Frame f)
    {
        var c = Cmd(t, f);
        try
        {
        using var r = c.ExecuteReader();
        object[] last = null;
        long rows = 0;
        while (r.Read())
        {
            last = new object[r.FieldCount];
            for (int i = 0; i < last.Length; i++) last[i] = r.IsDBNull(i) ? null : r.GetValue(i);
            rows++;
        }
        if (last != null)
            for (int i = 0; i < t.SetVars.Count; i++)
            {
                var v = f.Vars[t.SetVars[i]];
                v.Value = Conv.Convert_(last[i], t.Cols?[i].Type ?? TType.Unknown, v.Type);
            }
        if (S != null) S.RowCount = rows;
        }
        finally { Done(t, c); }
    }

    (object, TType) EvalT(ScalarExpression e, Frame f)
    {
        switch (e)
        {
            case IntegerLiteral il when long.TryParse(il.Value, out var l) && l is >= int.MinValue and <= int.MaxValue: return (l, TType.Int);
            case StringLiteral sl: return (sl.Value, TType.NVar(Math.Max(1, sl.Value.Length)));
            case NullLiteral: return (null, TType.Int);
            case VariableReference vr:
                return f.Vars.TryGetValue(vr.Name, out var v) ? (v.Value, v.Type) : throw Err(137, $"Must declare the scalar variable \"{vr.Name}\".");
        }
        var t = Tr(e, f, tr => tr.Scalar(e));
        var c = Cmd(t, f);
        try { return (Conv.Norm(c.ExecuteScalar()), t.Cols[0].Type); } finally { Done(t, c); }
    }

    object Eval(ScalarExpression e, Frame f, TType target)
    {
        var (v, t) = EvalT(e, f);
        return Conv.Convert_(v, t, target);
    }

    bool EvalBool(BooleanExpression b, Frame f)
    {
        var t = Tr(b, f, tr => tr.Predicate(b));
        var c = Cmd(t, f);
        try { return Conv.ToLong(c.ExecuteScalar()) == 1; } finally { Done(t, c); }
    }

    // ---------------------------------------------------------------- modules

    public object CallFunction(Module m, object[] args)
    {
        if (++E.Depth > 32) { E.Depth--; throw Err(217, "Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32)."); }
        try
        {
            cache = true;
            var f = new Frame();
            for (int i = 0; i < m.Params.Count; i++)
            {
                var p = m.Params[i];
                // A call with fewer arguments than parameters gives null to the rest, and extra
                // arguments are ignored; SQL Server rejects a user-defined function call whose
                // argument count differs.
                f.Vars[p.Name] = new Var { Type = p.Type, Value = i < args.Length ? Conv.Convert_(Conv.Norm(args[i]), TType.Unknown, p.Type) : null };
            }
            Run(m.Body, f);
            return Conv.Convert_(f.Ret, f.RetType ?? TType.Unknown, m.Ret);
        }
        finally { E.Depth--; }
    }

    void Exec(ExecuteStatement es, Frame f)
    {
        var spec = es.ExecuteSpecification;
        var pr = (ExecutableProcedureReference)spec.ExecutableEntity;
        var name = pr.ProcedureReference?.ProcedureReference?.Name.BaseIdentifier.Value
                   ?? throw Err(102, "Unsupported EXEC.");
        if (!E.Procs.TryGetValue(name, out var m)) throw Err(2812, $"Could not find stored procedure '{name}'.");
        var nf = new Frame();
        var outs = new List<(ModParam p, VariableReference target)>();
        for (int i = 0; i < pr.Parameters.Count; i++)
        {
            var ep = pr.Parameters[i];
            // Arguments can only be positional here; SQL Server also accepts @name = value.
            if (ep.Variable != null) throw Err(102, "Named EXEC parameters are not supported.");
            var p = i < m.Params.Count ? m.Params[i] : throw Err(8144, $"Procedure or function {m.Name} has too many arguments specified.");
            var (v, t) = EvalT(ep.ParameterValue, f);
            nf.Vars[p.Name] = new Var { Type = p.Type, Value = Conv.Convert_(v, t, p.Type) };
            if (ep.IsOutput && p.Output && ep.ParameterValue is VariableReference vr) outs.Add((p, vr));
        }
        var missing = m.Params.FirstOrDefault(p => !nf.Vars.ContainsKey(p.Name));
        // Parameter defaults play no part: any parameter left out raises error 201, even where SQL
        // Server would use the procedure's declared default.
        if (missing != null) throw Err(201, $"Procedure or function '{m.Name}' expects parameter '{missing.Name}', which was not supplied.");
        if (++E.Depth > 32) { E.Depth--; throw Err(217, "Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32)."); }
        try { new Interp(E, S, R) { cache = true }.Run(m.Body, nf); }
        finally { E.Depth--; }
        foreach (var (p, vr) in outs)
            if (f.Vars.TryGetValue(vr.Name, out var target))
                target.Value = Conv.Convert_(nf.Vars[p.Name].Value, p.Type, target.Type);
    }
}
