// Stand-in for SQL Server running on SQLite (not SQL Server): rewrites ScriptDom's T-SQL tree into SQLite SQL,
// inferring the T-SQL type of every expression (for '+', comparisons between numbers/strings/dates, and the
// types of result columns).
using System.Globalization;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

sealed record OutCol(string Name, TType Type);

/// <summary>One translated statement: SQLite text, the variables it binds (as @v0, @v1, ...), its result columns.</summary>
sealed class Translated
{
    public string Sql;
    public List<string> Vars;
    public List<OutCol> Cols;          // for queries: null when not known (then taken from the reader)
    public bool IsQuery;
    public bool Identity;              // an INSERT into a table with an IDENTITY column
    public List<string> SetVars;       // SELECT @a = ..., @b = ...
    public Microsoft.Data.Sqlite.SqliteCommand Prepared;   // kept for module bodies (statements run once per call)
    public bool Busy;                  // Prepared is running (a recursive call prepares its own)
}

sealed class Src
{
    public string Name;                // alias, or table name
    public string Table;               // base table (null for derived tables and CTEs)
    public List<OutCol> Cols;          // null when unknown
}

sealed class CteDef { public string Name; public List<string> ColNames; public List<OutCol> Cols; }

sealed class Scope
{
    public readonly Scope Parent;
    public readonly List<Src> Srcs = new();
    public readonly Dictionary<string, CteDef> Ctes = new(StringComparer.OrdinalIgnoreCase);
    public Scope(Scope parent) { Parent = parent; }
    public CteDef FindCte(string n) { for (var s = this; s != null; s = s.Parent) if (s.Ctes.TryGetValue(n, out var c)) return c; return null; }
}

sealed class QOut
{
    public string Sql;
    public List<OutCol> Cols;          // null when unknown
    public List<string> SetVars;
}

sealed class Translator
{
    readonly SqliteEngine E;
    readonly Func<string, TType> varType;
    public readonly List<string> Vars = new();

    public Translator(SqliteEngine e, Func<string, TType> varType) { E = e; this.varType = varType; }

    public static string Q(string id) => "\"" + id.Replace("\"", "\"\"") + "\"";
    static string Lit(string s) => "'" + s.Replace("'", "''") + "'";
    static SqlErrorException Err(int n, string m) => new(n, m);

    string Var(string name)
    {
        var key = name.ToLowerInvariant();
        int i = Vars.IndexOf(key);
        if (i < 0) { Vars.Add(key); i = Vars.Count - 1; }
        return "@v" + i;
    }

    Translated Done(string sql, List<OutCol> cols = null, bool query = false) =>
        new() { Sql = sql, Vars = Vars, Cols = cols, IsQuery = query };

    // ---------------------------------------------------------------- conversions

    /// <summary>CONVERT/CAST.</summary>
    public static string Cvt(string s, TType src, TType dst, int style = -1)
    {
        if (!dst.Known) return s;
        if (src.Known)
        {
            if (dst.IsStr && src.IsStr) return dst.Len > 0 && (src.Len <= 0 || src.Len > dst.Len) ? $"substr({s},1,{dst.Len})" : s;
            if (dst.IsIntFam && src.IsIntFam || dst.IsDate && src.IsDate || dst.IsBin && src.IsBin) return s;
            if (dst.T == SqlType.Decimal && src.IsIntFam) return s;
            if (dst.T == SqlType.Float && (src.IsIntFam || src.T is SqlType.Float or SqlType.Decimal)) return $"CAST({s} AS REAL)";
            // An integer too long for the target length is cut to its first characters here. SQL
            // Server instead gives '*' for char and varchar targets and raises an overflow error
            // for nchar and nvarchar.
            if (dst.IsStr && src.IsIntFam) return dst.Len > 0 ? $"substr(CAST({s} AS TEXT),1,{dst.Len})" : $"CAST({s} AS TEXT)";
        }
        return $"tsql_cvt({s},'{src.Code}','{dst.Code}',{style})";
    }

    /// <summary>Implicit conversion of a value assigned to a column of type dst.</summary>
    public static string Assign(string s, TType src, TType dst)
    {
        if (!dst.Known || s == "NULL") return s;
        if (src.Known && (dst.IsStr && src.IsStr || dst.IsIntFam && src.IsIntFam || dst.IsDate && src.IsDate || dst.IsBin && src.IsBin
            || dst.T == SqlType.Decimal && (src.IsIntFam || src.T == SqlType.Decimal)
            || dst.T == SqlType.Float && src.IsNum && src.T != SqlType.Bit
            || dst.T == SqlType.Bit && src.T == SqlType.Bit)) return s;
        return $"tsql_cvt({s},'{src.Code}','{dst.Code}',-1)";
    }

    static string ToStr(string s, TType t) => t.IsStr ? s : !t.Known ? $"tsql_str({s})" : Cvt(s, t, TType.NVarMax);

    /// <summary>Operands of a comparison, converted as SQL Server converts them; ci: compare as text, case-insensitive.</summary>
    static (string, string, bool) Coerce(string a, TType ta, string b, TType tb)
    {
        if (ta.IsDate && !tb.IsDate && !tb.IsNum) return (a, $"tsql_dt({b})", false);
        if (tb.IsDate && !ta.IsDate && !ta.IsNum) return ($"tsql_dt({a})", b, false);
        // SQLite's CAST AS NUMERIC turns text that is not a number into 0, or into its leading
        // numeric part. So 'abc' = 0 is true here, where SQL Server raises a conversion error.
        if (ta.IsNum && tb.IsStr) return (a, $"CAST({b} AS NUMERIC)", false);
        if (tb.IsNum && ta.IsStr) return ($"CAST({a} AS NUMERIC)", b, false);
        bool ci = !(ta.IsNum || ta.IsDate || ta.IsBin) && !(tb.IsNum || tb.IsDate || tb.IsBin);
        return (a, b, ci);
    }

    string Compare(ScalarExpression x, ScalarExpression y, string op, Scope sc)
    {
        var (a, ta) = Expr(x, sc); var (b, tb) = Expr(y, sc);
        var (a2, b2, ci) = Coerce(a, ta, b, tb);
        return ci ? $"{a2} {op} {b2} COLLATE CI" : $"{a2} {op} {b2}";
    }

    // ---------------------------------------------------------------- expressions

    public (string, TType) Expr(ScalarExpression e, Scope sc)
    {
        switch (e)
        {
            case null: return ("NULL", TType.Int);
            case IntegerLiteral i:
                return long.TryParse(i.Value, out var iv) && iv is >= int.MinValue and <= int.MaxValue ? (i.Value, TType.Int) : (i.Value, TType.Dec(19, 0));
            case StringLiteral s: return (Lit(s.Value), TType.NVar(Math.Max(1, s.Value.Length)));
            case NullLiteral: return ("NULL", TType.Int);
            case VariableReference v:
            {
                var t = varType(v.Name) ?? throw Err(137, $"Must declare the scalar variable \"{v.Name}\".");
                return (Var(v.Name), t);
            }
            case GlobalVariableExpression g: return Global(g.Name);
            case ParenthesisExpression p: { var (s, t) = Expr(p.Expression, sc); return ($"({s})", t); }
            case UnaryExpression u:
            {
                var (s, t) = Expr(u.Expression, sc);
                if (t.IsStr) { s = $"CAST({s} AS NUMERIC)"; t = TType.Unknown; }
                // Only unary minus changes the value; bitwise NOT (~) passes its operand through
                // unchanged, unlike SQL Server.
                return u.UnaryExpressionType switch
                {
                    UnaryExpressionType.Negative => ($"(-{s})", t),
                    _ => (s, t)
                };
            }
            case BinaryExpression b: return Binary(b, sc);
            case ColumnReferenceExpression c: return Column(c, sc);
            case CastCall cc:
            {
                var (s, t) = Expr(cc.Parameter, sc); var dt = CastType(cc.DataType);
                return (Cvt(s, t, dt), dt);
            }
            case ConvertCall cv:
            {
                var (s, t) = Expr(cv.Parameter, sc); var dt = CastType(cv.DataType);
                int style = cv.Style is IntegerLiteral il ? int.Parse(il.Value, CultureInfo.InvariantCulture) : -1;
                // A style on a conversion to text is kept only when the source is a date. SQL
                // Server also applies styles to float and money sources, which ignore the style
                // here.
                if (style >= 0 && dt.IsStr && !t.IsDate) style = -1;
                return (style >= 0 ? $"tsql_cvt({s},'{t.Code}','{dt.Code}',{style})" : Cvt(s, t, dt), dt);
            }
            case SearchedCaseExpression sce:
            {
                var branches = sce.WhenClauses.Select(w => Expr(w.ThenExpression, sc)).ToList();
                var els = sce.ElseExpression != null ? Expr(sce.ElseExpression, sc) : ("NULL", TType.Int);
                var rt = CaseType(branches.Append(els), sce.WhenClauses.Select(w => w.ThenExpression).Append(sce.ElseExpression));
                var sb = new StringBuilder("CASE");
                for (int i = 0; i < branches.Count; i++)
                    sb.Append(" WHEN ").Append(Bool(sce.WhenClauses[i].WhenExpression, sc)).Append(" THEN ").Append(CaseArm(branches[i], rt));
                sb.Append(" ELSE ").Append(CaseArm(els, rt)).Append(" END");
                return (sb.ToString(), rt);
            }
            case SimpleCaseExpression sce:
            {
                var branches = sce.WhenClauses.Select(w => Expr(w.ThenExpression, sc)).ToList();
                var els = sce.ElseExpression != null ? Expr(sce.ElseExpression, sc) : ("NULL", TType.Int);
                var rt = CaseType(branches.Append(els), sce.WhenClauses.Select(w => w.ThenExpression).Append(sce.ElseExpression));
                var sb = new StringBuilder("CASE");
                for (int i = 0; i < branches.Count; i++)
                    sb.Append(" WHEN ").Append(Compare(sce.InputExpression, sce.WhenClauses[i].WhenExpression, "=", sc))
                      .Append(" THEN ").Append(CaseArm(branches[i], rt));
                sb.Append(" ELSE ").Append(CaseArm(els, rt)).Append(" END");
                return (sb.ToString(), rt);
            }
            case ScalarSubquery sq: return Subquery(sq.QueryExpression, sc);
            case RightFunctionCall rf:
            {
                var (s, t) = Expr(rf.Parameters[0], sc); var (n, _) = Expr(rf.Parameters[1], sc);
                return ($"tsql_right({ToStr(s, t)},{n})", StrType(t));
            }
            case FunctionCall f: return Function(f, sc);
        }
        throw Err(102, $"Unsupported expression: {e.GetType().Name}");
    }

    static TType StrType(TType t) => t.IsStr ? t : TType.NVarMax;

    static TType CaseType(IEnumerable<(string, TType)> arms, IEnumerable<ScalarExpression> exprs)
    {
        TType rt = null;
        foreach (var ((_, t), x) in arms.Zip(exprs))
            if (x is not NullLiteral && x != null) rt = rt == null ? t : TType.Higher(rt, t);
        return rt ?? TType.Int;
    }

    static string CaseArm((string s, TType t) a, TType rt)
    {
        if (a.s == "NULL" || !rt.Known || !a.t.Known) return a.s;
        bool differ = rt.IsStr != a.t.IsStr || rt.IsDate != a.t.IsDate;
        return differ ? Assign(a.s, a.t, rt) : a.s;
    }

    (string, TType) Global(string name)
    {
        // Only @@ROWCOUNT and @@TRANCOUNT can be read in expressions. @@IDENTITY, @@ERROR and the
        // other system functions SQL Server defines raise error 137 here, and SCOPE_IDENTITY()
        // reads the session's identity instead.
        switch (name.ToLowerInvariant())
        {
            case "@@rowcount": case "@@trancount":
                return (Var(name), TType.Int);
        }
        throw Err(137, $"Must declare the scalar variable \"{name}\".");
    }

    public static TType CastType(DataTypeReference dt)
    {
        var t = TType.FromDataType(dt);
        var n = dt.Name.BaseIdentifier.Value.ToLowerInvariant();
        if (t.IsStr && t.Len == 0 && n is "nvarchar" or "varchar") t = TType.NVar(30);
        if (!t.Known) throw Err(243, $"Type {n} is not a defined system type.");
        return t;
    }

    (string, TType) Binary(BinaryExpression b, Scope sc)
    {
        var (a, ta) = Expr(b.FirstExpression, sc); var (c, tc) = Expr(b.SecondExpression, sc);
        if (b.BinaryExpressionType == BinaryExpressionType.Add)
        {
            bool sa = ta.IsStr || !ta.Known, sb = tc.IsStr || !tc.Known;
            if (ta.IsStr && sb || tc.IsStr && sa)
                return ($"({a} || {c})", ta.Len < 0 || tc.Len < 0 || ta.Len + tc.Len > 4000 || !ta.Known || !tc.Known ? TType.NVarMax : TType.NVar(ta.Len + tc.Len));
            if (!ta.Known && !tc.Known) return ($"tsql_add({a},{c})", TType.Unknown);
            if (ta.IsDate && tc.IsNum) return ($"tsql_dateadd('day',{c},{a})", TType.DateTime);
            if (tc.IsDate && ta.IsNum) return ($"tsql_dateadd('day',{a},{c})", TType.DateTime);
        }
        if (ta.IsStr) a = $"CAST({a} AS NUMERIC)";
        if (tc.IsStr) c = $"CAST({c} AS NUMERIC)";
        var rt = TType.Higher(ta.IsStr ? TType.Unknown : ta, tc.IsStr ? TType.Unknown : tc);
        if (rt.T == SqlType.Bit) rt = TType.Int;
        string op = b.BinaryExpressionType switch
        {
            BinaryExpressionType.Add => "+", BinaryExpressionType.Subtract => "-", BinaryExpressionType.Multiply => "*",
            BinaryExpressionType.Divide => "/", BinaryExpressionType.Modulo => "%", _ => null
        };
        return ($"({a} {op} {c})", rt);
    }

    (string, TType) Column(ColumnReferenceExpression c, Scope sc)
    {
        if (c.ColumnType == ColumnType.Wildcard) return ("*", TType.Unknown);
        var ids = c.MultiPartIdentifier.Identifiers;
        var col = ids[^1].Value;
        string qual = ids.Count >= 2 ? ids[^2].Value : null;
        if (c.ColumnType == ColumnType.IdentityCol || c.ColumnType == ColumnType.RowGuidCol) throw Err(207, "Invalid column name '$IDENTITY'.");
        // The first source in scope order that has the column wins. SQL Server instead raises
        // error 209 when an unqualified name is found in more than one source of the same FROM.
        for (var s = sc; s != null; s = s.Parent)
            foreach (var src in s.Srcs)
            {
                if (qual != null && !src.Name.Equals(qual, StringComparison.OrdinalIgnoreCase)) continue;
                if (src.Cols == null) { if (qual != null) return ($"{Q(qual)}.{Q(col)}", TType.Unknown); continue; }
                var oc = src.Cols.FirstOrDefault(x => x.Name.Equals(col, StringComparison.OrdinalIgnoreCase));
                if (oc != null) return (qual != null ? $"{Q(qual)}.{Q(col)}" : Q(col), oc.Type);
                if (qual != null) throw Err(207, $"Invalid column name '{col}'.");
            }
        if (qual != null) throw Err(4104, $"The multi-part identifier \"{string.Join(".", ids.Select(i => i.Value))}\" could not be bound.");
        if (AnyUnknown(sc)) return (Q(col), TType.Unknown);
        throw Err(207, $"Invalid column name '{col}'.");
    }

    static bool AnyUnknown(Scope sc) { for (var s = sc; s != null; s = s.Parent) if (s.Srcs.Any(x => x.Cols == null)) return true; return false; }

    static string DatePartName(ScalarExpression e) => e switch
    {
        ColumnReferenceExpression c => c.MultiPartIdentifier.Identifiers[^1].Value.ToLowerInvariant(),
        StringLiteral s => s.Value.ToLowerInvariant(),
        _ => string.Concat(Enumerable.Range(e.FirstTokenIndex, e.LastTokenIndex - e.FirstTokenIndex + 1).Select(i => e.ScriptTokenStream[i].Text)).Trim().ToLowerInvariant()
    };

    (string, TType) Function(FunctionCall f, Scope sc)
    {
        var name = f.FunctionName.Value.ToLowerInvariant();
        var P = f.Parameters;
        (string s, TType t) A(int i) => Expr(P[i], sc);
        string S(int i) { var (s, t) = A(i); return ToStr(s, t); }
        if (f.CallTarget != null)
        {
            // The schema in front of the name is not checked, so any two-part call finds the
            // function by its last name alone.
            if (!E.Funcs.TryGetValue(name, out var m)) throw Err(4121, $"Cannot find either column \"dbo\" or the user-defined function or aggregate \"dbo.{f.FunctionName.Value}\", or the name is ambiguous.");
            var args = P.Select((p, i) => { var (s, t) = Expr(p, sc); return i < m.Params.Count ? Assign(s, t, m.Params[i].Type) : s; });
            return ($"udf_{m.Name.ToLowerInvariant()}({string.Join(", ", args)})", m.Ret);
        }
        string over = f.OverClause == null ? "" : " OVER (" + string.Join(" ", new[]
        {
            f.OverClause.Partitions.Count > 0 ? "PARTITION BY " + string.Join(", ", f.OverClause.Partitions.Select(p => Expr(p, sc).Item1)) : null,
            f.OverClause.OrderByClause != null ? OrderBy(f.OverClause.OrderByClause, sc) : null
        }.Where(x => x != null)) + ")";
        switch (name)
        {
            case "getdate": return ("tsql_now()", TType.DateTime);
            case "isnull":
            {
                var a = A(0); var b = A(1);
                var rt = a.t.Known && P[0] is not NullLiteral ? a.t : b.t;
                // The replacement is not cut to the first argument's length: ISNULL(@s, 'abcdef')
                // with @s varchar(2) gives 'abcdef' here and 'ab' in SQL Server.
                return ($"ifnull({a.s}, {(P[1] is NullLiteral ? "NULL" : Assign(b.s, b.t, rt))})", rt);
            }
            case "datediff":
                return ($"tsql_datediff('{DatePartName(P[0])}',{DateArg(P[1], sc)},{DateArg(P[2], sc)})", TType.Int);
            case "dateadd": return ($"tsql_dateadd('{DatePartName(P[0])}',{A(1).s},{DateArg(P[2], sc)})", TType.DateTime);
            case "datepart": return ($"tsql_datepart('{DatePartName(P[0])}',{DateArg(P[1], sc)})", TType.Int);
            case "len": return ($"tsql_len({S(0)})", TType.Int);
            // SQLite's substr counts backwards for a negative length, where SQL Server's SUBSTRING
            // raises an error.
            case "substring": { var a = A(0); return ($"substr({ToStr(a.s, a.t)},{A(1).s},{A(2).s})", StrType(a.t)); }
            // A third start-position argument is dropped, so the search always starts at the first
            // character.
            case "charindex": return ($"tsql_charindex({S(0)},{S(1)})", TType.Int);
            case "upper": { var a = A(0); return ($"tsql_upper({ToStr(a.s, a.t)})", StrType(a.t)); }
            // SQLite's char takes a Unicode code point, so values above 255 give a character here,
            // where SQL Server's CHAR returns null.
            case "char": return ($"char({A(0).s})", TType.NVar(1));
            case "concat": return ("(" + string.Join(" || ", P.Select((_, i) => $"ifnull({S(i)},'')")) + ")", TType.NVarMax);
            case "stuff": return ($"tsql_stuff({S(0)},{A(1).s},{A(2).s},{S(3)})", TType.NVarMax);
            case "scope_identity": return (Var("@@identity"), TType.Dec(38, 0));
            case "serverproperty": return ($"tsql_serverproperty({A(0).s})", TType.Unknown);
            // DISTINCT inside an aggregate is not read, so COUNT(DISTINCT x), SUM(DISTINCT x) and
            // the like count or add every non-null value, unlike SQL Server.
            case "count": return ($"count({(P.Count == 0 || P[0] is ColumnReferenceExpression { ColumnType: ColumnType.Wildcard } ? "*" : A(0).s)}){over}", TType.Int);
            case "sum":
            {
                var a = A(0); var t = a.t;
                var rt = !t.Known ? t : t.T is SqlType.BigInt ? TType.BigInt : t.IsIntFam ? TType.Int : t.T == SqlType.Decimal ? TType.Dec(38, t.Scale) : t.IsStr ? TType.Unknown : TType.Float;
                return ($"sum({(t.IsStr ? $"CAST({a.s} AS NUMERIC)" : a.s)}){over}", rt);
            }
            case "min": case "max": { var a = A(0); return ($"{name}({a.s}){over}", a.t); }
            case "row_number": return ($"{name}(){over}", TType.BigInt);
        }
        throw Err(195, $"'{f.FunctionName.Value}' is not a recognized built-in function name.");
    }

    string DateArg(ScalarExpression e, Scope sc)
    {
        var (s, t) = Expr(e, sc);
        return t.IsDate ? s : $"tsql_dt({s})";
    }

    (string, TType) Subquery(QueryExpression q, Scope sc)
    {
        var o = Query(q, sc);
        var t = o.Cols != null && o.Cols.Count > 0 ? o.Cols[0].Type : TType.Unknown;
        return ($"({o.Sql})", t);
    }

    // ---------------------------------------------------------------- predicates

    public string Bool(BooleanExpression b, Scope sc)
    {
        switch (b)
        {
            case BooleanComparisonExpression c:
            {
                string op = c.ComparisonType switch
                {
                    BooleanComparisonType.Equals => "=", BooleanComparisonType.GreaterThan => ">", BooleanComparisonType.LessThan => "<",
                    BooleanComparisonType.GreaterThanOrEqualTo => ">=", BooleanComparisonType.LessThanOrEqualTo => "<=",
                    BooleanComparisonType.NotEqualToBrackets or BooleanComparisonType.NotEqualToExclamation => "<>",
                    _ => throw Err(102, "Unsupported comparison " + c.ComparisonType)
                };
                return Compare(c.FirstExpression, c.SecondExpression, op, sc);
            }
            case BooleanBinaryExpression bb:
                return $"({Bool(bb.FirstExpression, sc)} {(bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? "AND" : "OR")} {Bool(bb.SecondExpression, sc)})";
            case BooleanNotExpression n: return $"(NOT {Bool(n.Expression, sc)})";
            case BooleanParenthesisExpression p: return $"({Bool(p.Expression, sc)})";
            case BooleanIsNullExpression isn: return $"({Expr(isn.Expression, sc).Item1} IS {(isn.IsNot ? "NOT " : "")}NULL)";
            case ExistsPredicate ex: return $"EXISTS ({Query(ex.Subquery.QueryExpression, sc).Sql})";
            case LikePredicate lk:
            {
                if (lk.EscapeExpression != null) throw Err(102, "LIKE ... ESCAPE is not supported");
                var (a, ta) = Expr(lk.FirstExpression, sc); var (p, tp) = Expr(lk.SecondExpression, sc);
                return $"({(lk.NotDefined ? "NOT " : "")}tsql_like({ToStr(p, tp)},{ToStr(a, ta)}))";
            }
            case BooleanTernaryExpression bt:
            {
                var (x, tx) = Expr(bt.FirstExpression, sc); var (lo, tlo) = Expr(bt.SecondExpression, sc); var (hi, thi) = Expr(bt.ThirdExpression, sc);
                var (x1, lo2, ci1) = Coerce(x, tx, lo, tlo); var (x2, hi2, ci2) = Coerce(x, tx, hi, thi);
                string not = bt.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? "NOT " : "";
                return $"({not}({x1} >= {lo2}{(ci1 ? " COLLATE CI" : "")} AND {x2} <= {hi2}{(ci2 ? " COLLATE CI" : "")}))";
            }
            case InPredicate ip:
            {
                var (x, tx) = Expr(ip.Expression, sc);
                string not = ip.NotDefined ? "NOT " : "";
                if (ip.Subquery != null)
                {
                    var o = Query(ip.Subquery.QueryExpression, sc);
                    var ts = o.Cols != null && o.Cols.Count > 0 ? o.Cols[0].Type : TType.Unknown;
                    if (tx.IsStr && ts.IsNum) x = $"CAST({x} AS NUMERIC)";
                    else if (tx.IsNum && ts.IsStr) o.Sql = $"WITH \"__in\"(\"c\") AS ({o.Sql}) SELECT CAST(\"c\" AS NUMERIC) FROM \"__in\"";
                    bool ci = !(tx.IsNum || tx.IsDate) && !(ts.IsNum || ts.IsDate);
                    return $"({x}{(ci ? " COLLATE CI" : "")} {not}IN ({o.Sql}))";
                }
                var vals = ip.Values.Select(v => Expr(v, sc)).ToList();
                if (tx.IsStr && vals.Any(v => v.Item2.IsNum)) { x = $"CAST({x} AS NUMERIC)"; tx = TType.Float; }
                var items = vals.Select(v => tx.IsNum && v.Item2.IsStr ? $"CAST({v.Item1} AS NUMERIC)" : tx.IsDate && !v.Item2.IsDate ? $"tsql_dt({v.Item1})" : v.Item1);
                bool ci2 = !(tx.IsNum || tx.IsDate);
                return $"({x}{(ci2 ? " COLLATE CI" : "")} {not}IN ({string.Join(", ", items)}))";
            }
        }
        throw Err(102, $"Unsupported predicate: {b.GetType().Name}");
    }

    string OrderBy(OrderByClause o, Scope sc) =>
        "ORDER BY " + string.Join(", ", o.OrderByElements.Select(x =>
            (x.Expression is IntegerLiteral il ? il.Value : Expr(x.Expression, sc).Item1) + (x.SortOrder == SortOrder.Descending ? " DESC" : "")));

    // ---------------------------------------------------------------- queries

    public QOut Query(QueryExpression q, Scope outer, IList<TType> target = null, CteDef defining = null)
    {
        switch (q)
        {
            case QuerySpecification s: return Spec(s, outer, target);
            case BinaryQueryExpression b:
            {
                var l = Query(b.FirstQueryExpression, outer, target, defining);
                if (defining != null && defining.Cols == null && l.Cols != null) defining.Cols = Rename(l.Cols, defining.ColNames);
                var r = Query(b.SecondQueryExpression, outer, target, defining);
                string op = b.BinaryQueryExpressionType switch
                {
                    BinaryQueryExpressionType.Union => b.All ? "UNION ALL" : "UNION",
                    BinaryQueryExpressionType.Except => "EXCEPT", _ => "INTERSECT"
                };
                List<OutCol> cols = null;
                if (l.Cols != null && r.Cols != null && l.Cols.Count == r.Cols.Count)
                {
                    cols = l.Cols.Zip(r.Cols, (x, y) => new OutCol(x.Name, TType.Higher(x.Type, y.Type))).ToList();
                    // members convert to the result types (a string member under a numeric column becomes a number)
                    var types = cols.Select(c => c.Type).ToList();
                    if (target == null && Differs(l.Cols, types)) l = Query(b.FirstQueryExpression, outer, types, defining);
                    if (target == null && Differs(r.Cols, types)) r = Query(b.SecondQueryExpression, outer, types, defining);
                }
                else if (l.Cols != null && r.Cols == null) cols = l.Cols;
                return new QOut { Sql = $"{l.Sql} {op} {r.Sql}", Cols = cols };
            }
        }
        throw Err(102, "Unsupported query " + q.GetType().Name);
    }

    static bool Differs(List<OutCol> cols, List<TType> types) =>
        cols.Zip(types).Any(p => p.First.Type.Known && p.Second.Known && (p.First.Type.IsStr != p.Second.IsStr || p.First.Type.IsDate != p.Second.IsDate));

    static List<OutCol> Rename(List<OutCol> cols, List<string> names) =>
        names == null || names.Count == 0 ? cols : cols.Select((c, i) => new OutCol(i < names.Count ? names[i] : c.Name, c.Type)).ToList();

    QOut Spec(QuerySpecification q, Scope outer, IList<TType> target)
    {
        var sc = new Scope(outer);
        string from = q.FromClause != null ? string.Join(", ", q.FromClause.TableReferences.Select(t => TableRef(t, sc))) : null;
        var items = new List<(string sql, string name, TType type)>();
        List<string> setVars = null;
        bool unknown = false;
        foreach (var el in q.SelectElements)
        {
            switch (el)
            {
                case SelectStarExpression st:
                {
                    string qual = st.Qualifier?.Identifiers[^1].Value;
                    var srcs = AllSrcs(sc).Where(s => qual == null || s.Name.Equals(qual, StringComparison.OrdinalIgnoreCase)).ToList();
                    if (qual != null && srcs.Count == 0) throw Err(4104, $"The multi-part identifier \"{qual}\" could not be bound.");
                    foreach (var s in srcs)
                    {
                        if (s.Cols == null) { items.Add(($"{Q(s.Name)}.*", null, TType.Unknown)); unknown = true; continue; }
                        foreach (var c in s.Cols) items.Add((s.Name == "" ? Q(c.Name) : $"{Q(s.Name)}.{Q(c.Name)}", c.Name, c.Type));
                    }
                    break;
                }
                case SelectScalarExpression se:
                {
                    var (s, t) = Expr(se.Expression, sc);
                    string name = se.ColumnName?.Value ?? (se.Expression is ColumnReferenceExpression cr && cr.ColumnType != ColumnType.Wildcard ? cr.MultiPartIdentifier.Identifiers[^1].Value : "");
                    items.Add((s, name, t));
                    break;
                }
                case SelectSetVariable sv:
                {
                    var (s, t) = Expr(sv.Expression, sc);
                    if (sv.AssignmentKind != AssignmentKind.Equals) throw Err(102, "Unsupported compound assignment");
                    (setVars ??= new()).Add(sv.Variable.Name);
                    items.Add((s, "", t));
                    break;
                }
            }
        }
        if (target != null && !unknown)
        {
            if (target.Count != items.Count) throw Err(121, "The select list for the INSERT statement contains fewer or more items than the insert list.");
            for (int i = 0; i < items.Count; i++) items[i] = (Assign(items[i].sql, items[i].type, target[i]), items[i].name, target[i]);
        }
        var sb = new StringBuilder("SELECT ");
        if (q.UniqueRowFilter == UniqueRowFilter.Distinct) sb.Append("DISTINCT ");
        // Every FOR XML mode and option gives the same shape: each named column becomes an element
        // and there is no row element. That matches SQL Server's FOR XML PATH('') but not RAW,
        // AUTO or a PATH with a row name.
        var xml = q.ForClause as XmlForClause;
        if (xml == null)
            sb.Append(string.Join(", ", items.Select(i => string.IsNullOrEmpty(i.name) || i.sql.EndsWith(".*") ? i.sql : $"{i.sql} AS {Q(i.name)}")));
        else
            sb.Append(string.Join(" || ", items.Select(i =>
                string.IsNullOrEmpty(i.name) || i.name == "*" ? $"ifnull(tsql_xml({ToStr(i.sql, i.type)}),'')"
                : $"ifnull('<{i.name}>' || tsql_xml({ToStr(i.sql, i.type)}) || '</{i.name}>','')"))).Append(" AS \"__x\"");
        if (from != null) sb.Append(" FROM ").Append(from);
        if (q.WhereClause?.SearchCondition != null) sb.Append(" WHERE ").Append(Bool(q.WhereClause.SearchCondition, sc));
        // HAVING is never added and OFFSET ... FETCH is not read, so their filters are silently
        // lost, where SQL Server applies them.
        if (q.GroupByClause != null)
            sb.Append(" GROUP BY ").Append(string.Join(", ", q.GroupByClause.GroupingSpecifications.Select(g =>
                g is ExpressionGroupingSpecification eg ? Expr(eg.Expression, sc).Item1 : throw Err(102, "Unsupported GROUP BY"))));
        if (q.OrderByClause != null)
        {
            var osc = new Scope(sc); osc.Srcs.Add(new Src { Name = "", Cols = items.Where(i => !string.IsNullOrEmpty(i.name)).Select(i => new OutCol(i.name, i.type)).ToList() });
            sb.Append(' ').Append(OrderByOver(q.OrderByClause, sc, osc));
        }
        if (q.TopRowFilter != null)
        {
            if (q.TopRowFilter.Percent) throw Err(102, "TOP PERCENT is not supported");
            // WITH TIES is not read, so TOP ... WITH TIES returns exactly n rows here, where SQL
            // Server also returns rows tied with the last one.
            sb.Append(" LIMIT ").Append(Expr(q.TopRowFilter.Expression, sc).Item1);
        }
        if (xml != null)
            return new QOut { Sql = $"SELECT group_concat(\"__x\", '') AS \"__x\" FROM ({sb})", Cols = new() { new OutCol("XML_F52E2B61-18A1-11d1-B105-00805F49916B", TType.NVarMax) } };
        return new QOut { Sql = sb.ToString(), Cols = unknown ? null : items.Select(i => new OutCol(i.name ?? "", i.type)).ToList(), SetVars = setVars };
    }

    /// <summary>ORDER BY of a query specification: a bare name that is an output alias sorts by that output column.</summary>
    string OrderByOver(OrderByClause o, Scope sc, Scope aliasScope) =>
        "ORDER BY " + string.Join(", ", o.OrderByElements.Select(x =>
        {
            string s;
            if (x.Expression is IntegerLiteral il) s = il.Value;
            else if (x.Expression is ColumnReferenceExpression cr && cr.MultiPartIdentifier.Identifiers.Count == 1 && cr.ColumnType == ColumnType.Regular
                     && aliasScope.Srcs[0].Cols.Any(c => c.Name.Equals(cr.MultiPartIdentifier.Identifiers[0].Value, StringComparison.OrdinalIgnoreCase)))
                s = Q(cr.MultiPartIdentifier.Identifiers[0].Value);
            else s = Expr(x.Expression, sc).Item1;
            return s + (x.SortOrder == SortOrder.Descending ? " DESC" : "");
        }));

    static IEnumerable<Src> AllSrcs(Scope sc) => sc.Srcs;

    string TableRef(TableReference r, Scope sc)
    {
        switch (r)
        {
            case NamedTableReference n:
            {
                // Only the last part of the name is used, so a schema or database prefix is
                // ignored and s.T and dbo.T name the same table.
                var name = n.SchemaObject.BaseIdentifier.Value;
                var alias = n.Alias?.Value;
                var cte = sc.FindCte(name);
                List<OutCol> cols; string table = null;
                if (cte != null) cols = cte.Cols;
                else if (E.Tables.TryGetValue(name, out var ti)) { cols = ti.Cols.Select(c => new OutCol(c.Name, c.Type)).ToList(); table = ti.Name; }
                else throw Err(208, $"Invalid object name '{string.Join(".", n.SchemaObject.Identifiers.Select(i => i.Value))}'.");
                sc.Srcs.Add(new Src { Name = alias ?? name, Table = table, Cols = cols });
                return Q(name) + (alias != null ? " AS " + Q(alias) : "");
            }
            case QueryDerivedTable d:
            {
                var o = Query(d.QueryExpression, sc.Parent);
                var names = d.Columns?.Select(c => c.Value).ToList();
                var alias = d.Alias?.Value ?? "";
                sc.Srcs.Add(new Src { Name = alias, Cols = o.Cols == null ? null : Rename(o.Cols, names) });
                // SQLite has no column list on a derived table: a CTE inside the subquery names the columns
                return names != null && names.Count > 0
                    ? $"(WITH \"__d\"({string.Join(", ", names.Select(Q))}) AS ({o.Sql}) SELECT * FROM \"__d\") AS {Q(alias)}"
                    : $"({o.Sql}) AS {Q(alias)}";
            }
            case QualifiedJoin j:
            {
                var l = TableRef(j.FirstTableReference, sc); var rr = TableRef(j.SecondTableReference, sc);
                string kind = j.QualifiedJoinType switch
                {
                    QualifiedJoinType.Inner => "JOIN", QualifiedJoinType.LeftOuter => "LEFT JOIN",
                    QualifiedJoinType.RightOuter => "RIGHT JOIN", _ => "FULL JOIN"
                };
                return $"{l} {kind} {rr} ON {Bool(j.SearchCondition, sc)}";
            }
        }
        throw Err(102, "Unsupported table source " + r.GetType().Name);
    }

    // ---------------------------------------------------------------- statements

    string With(WithCtesAndXmlNamespaces w, Scope root)
    {
        if (w == null || w.CommonTableExpressions.Count == 0) return "";
        var parts = new List<string>();
        foreach (var cte in w.CommonTableExpressions)
        {
            var def = new CteDef { Name = cte.ExpressionName.Value, ColNames = cte.Columns?.Select(c => c.Value).ToList() };
            root.Ctes[def.Name] = def;
            var o = Query(cte.QueryExpression, root, null, def);
            def.Cols = o.Cols == null ? null : Rename(o.Cols, def.ColNames);
            parts.Add(def.Cols != null ? $"{Q(def.Name)}({string.Join(", ", def.Cols.Select(c => Q(c.Name)))}) AS ({o.Sql})" : $"{Q(def.Name)} AS ({o.Sql})");
        }
        return "WITH RECURSIVE " + string.Join(", ", parts) + " ";
    }

    public Translated Select(SelectStatement s)
    {
        if (s.Into != null) throw Err(102, "SELECT INTO is not supported");
        var root = new Scope(null);
        var w = With(s.WithCtesAndXmlNamespaces, root);
        var o = Query(s.QueryExpression, root);
        var t = Done(w + o.Sql, o.Cols, true);
        t.SetVars = o.SetVars;
        return t;
    }

    /// <summary>A lone expression or predicate, for the interpreter: SELECT expr.</summary>
    public Translated Scalar(ScalarExpression e)
    {
        var (s, t) = Expr(e, new Scope(null));
        return Done("SELECT " + s, new() { new OutCol("", t) }, true);
    }

    public Translated Predicate(BooleanExpression b) =>
        Done($"SELECT CASE WHEN {Bool(b, new Scope(null))} THEN 1 ELSE 0 END", new() { new OutCol("", TType.Int) }, true);

    TableInfo Target(TableReference t, out string alias)
    {
        alias = null;
        if (t is not NamedTableReference n) throw Err(102, "Unsupported DML target");
        alias = n.Alias?.Value;
        var name = n.SchemaObject.BaseIdentifier.Value;
        if (!E.Tables.TryGetValue(name, out var ti)) return null;
        return ti;
    }

    public Translated Insert(InsertStatement s)
    {
        var root = new Scope(null);
        var w = With(s.WithCtesAndXmlNamespaces, root);
        var spec = s.InsertSpecification;
        var ti = Target(spec.Target, out _) ?? throw Err(208, $"Invalid object name '{((NamedTableReference)spec.Target).SchemaObject.BaseIdentifier.Value}'.");
        // An INSERT without a column list gets an empty list here. Any VALUES row then fails with
        // error 110 and a SELECT source with error 121, where SQL Server fills the table's
        // non-identity columns in order.
        var cols = spec.Columns.Select(c => ti.Col(c.MultiPartIdentifier.Identifiers[^1].Value) ?? throw Err(207, $"Invalid column name '{c.MultiPartIdentifier.Identifiers[^1].Value}'.")).ToList();
        var types = cols.Select(c => c.Type).ToList();
        string src;
        switch (spec.InsertSource)
        {
            case ValuesInsertSource v:
                src = "VALUES " + string.Join(", ", v.RowValues.Select(rv =>
                {
                    if (rv.ColumnValues.Count != cols.Count) throw Err(110, "There are fewer columns in the INSERT statement than values specified in the VALUES clause.");
                    return "(" + string.Join(", ", rv.ColumnValues.Select((x, i) => { var (e, t) = Expr(x, root); return Assign(e, t, types[i]); })) + ")";
                }));
                break;
            case SelectInsertSource sel: src = Query(sel.Select, root, types).Sql; break;
            default: throw Err(102, "Unsupported INSERT source");
        }
        var t = Done($"{w}INSERT INTO {Q(ti.Name)} ({string.Join(", ", cols.Select(c => Q(c.Name)))}) {src}");
        t.Identity = ti.Cols.Any(c => c.Identity);
        return t;
    }

    public Translated Update(UpdateStatement s)
    {
        var root = new Scope(null);
        var w = With(s.WithCtesAndXmlNamespaces, root);
        var spec = s.UpdateSpecification;
        var tname = ((NamedTableReference)spec.Target).SchemaObject.BaseIdentifier.Value;
        var sc = new Scope(root);
        var ti = Target(spec.Target, out var alias) ?? throw Err(208, $"Invalid object name '{tname}'.");
        sc.Srcs.Add(new Src { Name = alias ?? ti.Name, Table = ti.Name, Cols = ti.Cols.Select(c => new OutCol(c.Name, c.Type)).ToList() });
        // The FROM clause of UPDATE ... FROM is not read, so only the target table's columns are
        // in scope. Columns of joined tables fail with error 207, or 4104 when qualified, where
        // SQL Server joins them.
        var where = spec.WhereClause?.SearchCondition != null ? Bool(spec.WhereClause.SearchCondition, sc) : null;
        var sets = new List<string>();
        foreach (var sc0 in spec.SetClauses)
        {
            if (sc0 is not AssignmentSetClause a || a.Column == null) throw Err(102, "Unsupported SET clause");
            var cname = a.Column.MultiPartIdentifier.Identifiers[^1].Value;
            var col = ti.Col(cname) ?? throw Err(207, $"Invalid column name '{cname}'.");
            if (a.AssignmentKind != AssignmentKind.Equals) throw Err(102, "Unsupported compound assignment");
            var (e, t) = Expr(a.NewValue, sc);
            sets.Add($"{Q(col.Name)} = {Assign(e, t, col.Type)}");
        }
        return Done($"{w}UPDATE {Q(ti.Name)}{(sc.Srcs[0].Name != ti.Name ? " AS " + Q(sc.Srcs[0].Name) : "")} SET {string.Join(", ", sets)}{(where != null ? " WHERE " + where : "")}");
    }

    public Translated Delete(DeleteStatement s)
    {
        var root = new Scope(null);
        var w = With(s.WithCtesAndXmlNamespaces, root);
        var spec = s.DeleteSpecification;
        var tname = ((NamedTableReference)spec.Target).SchemaObject.BaseIdentifier.Value;
        var sc = new Scope(root);
        var ti = Target(spec.Target, out var alias) ?? throw Err(208, $"Invalid object name '{tname}'.");
        sc.Srcs.Add(new Src { Name = alias ?? ti.Name, Table = ti.Name, Cols = ti.Cols.Select(c => new OutCol(c.Name, c.Type)).ToList() });
        // DELETE ... FROM is not read either, so the WHERE can only use the target table.
        var where = spec.WhereClause?.SearchCondition != null ? " WHERE " + Bool(spec.WhereClause.SearchCondition, sc) : "";
        return Done($"{w}DELETE FROM {Q(ti.Name)}{(alias != null ? " AS " + Q(alias) : "")}{where}");
    }

    public (string sql, TableInfo table) CreateTable(CreateTableStatement c)
    {
        var name = c.SchemaObjectName.BaseIdentifier.Value;
        var ti = new TableInfo { Name = name };
        var defs = new List<string>();
        var root = new Scope(null);
        foreach (var cd in c.Definition.ColumnDefinitions)
        {
            if (cd.DataType == null) throw Err(102, "Computed columns are not supported");
            var t = TType.FromDataType(cd.DataType);
            var col = new ColDef { Name = cd.ColumnIdentifier.Value, Type = t, Identity = cd.IdentityOptions != null };
            ti.Cols.Add(col);
            // Only NULL and NOT NULL constraints are read. Column PRIMARY KEY, UNIQUE, CHECK and
            // FOREIGN KEY constraints, and every table-level constraint, are not created, so rows
            // SQL Server would reject are accepted.
            bool notNull = cd.Constraints.OfType<NullableConstraintDefinition>().Any(n => !n.Nullable);
            var sb = new StringBuilder(Q(col.Name));
            if (col.Identity)
            {
                // IDENTITY seed and increment are not used: values start at 1 and rise by 1
                // whatever IDENTITY(seed, increment) says. The column also becomes the primary
                // key, which IDENTITY alone does not make it in SQL Server.
                sb.Append(" INTEGER PRIMARY KEY AUTOINCREMENT");
            }
            else
            {
                sb.Append(' ').Append(t.Known ? t.ToString().Replace("(max)", "(-1)") : cd.DataType.Name.BaseIdentifier.Value);
                if (notNull) sb.Append(" NOT NULL");
                if (cd.DefaultConstraint != null) { var (e, et) = Expr(cd.DefaultConstraint.Expression, root); sb.Append(" DEFAULT (").Append(Assign(e, et, t)).Append(')'); }
                if (t.IsStr) sb.Append(" COLLATE CI");
            }
            defs.Add(sb.ToString());
        }
        return ($"CREATE TABLE {Q(name)} ({string.Join(", ", defs)})", ti);
    }
}
