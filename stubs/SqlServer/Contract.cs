// Stand-in for SQL Server (not SQL Server itself): the contract between the TDS front end
// (Tds*.cs, Program.cs) and the engine that runs T-SQL on SQLite (Engine*.cs).
namespace SqlServerStandIn;

/// <summary>The SQL Server types the stand-in sends and receives.</summary>
public enum SqlType { Int, BigInt, Bit, Decimal, Float, DateTime, NVarChar, VarBinary }

/// <summary>A result column. CLR values by type: Int int, BigInt long, Bit bool, Decimal decimal,
/// Float double, DateTime DateTime, NVarChar string, VarBinary byte[]; null for NULL.</summary>
public sealed class ColumnInfo
{
    public string Name = "";
    public SqlType Type;
    public byte Precision = 18, Scale;
    public ColumnInfo() { }
    public ColumnInfo(string name, SqlType type) { Name = name; Type = type; }
}

/// <summary>What one statement of a batch produced: a result set (Columns not null) and/or a row count.</summary>
public sealed class StatementResult
{
    public List<ColumnInfo> Columns;      // null when the statement returns no rows
    public List<object[]> Rows = new();
    public int? RowsAffected;             // INSERT/UPDATE/DELETE: rows touched; SELECT: rows sent; null for others
}

/// <summary>A parameter of sp_executesql (Name with its '@'), value as in ColumnInfo.</summary>
public sealed class SqlParam
{
    public string Name = "";
    public SqlType Type;
    public object Value;
    public bool IsOutput;
}

/// <summary>A failing statement: sent as an ERROR token (number, severity 16, message).</summary>
public sealed class SqlErrorException : Exception
{
    public int Number { get; }
    public SqlErrorException(int number, string message) : base(message) { Number = number; }
}

public sealed class BatchResult
{
    public List<StatementResult> Results = new();
    public SqlErrorException Error;                     // set when a statement failed; Results hold the ones before it
    public Dictionary<string, object> OutputValues = new(StringComparer.OrdinalIgnoreCase); // final values of output params
}

/// <summary>One per TDS connection.</summary>
public interface ISession : IDisposable
{
    BatchResult Execute(string sql, IReadOnlyList<SqlParam> parameters);
    void BeginTransaction();
    void Commit();
    void Rollback();
    bool InTransaction { get; }
    /// <summary>Bulk load: rows hold values in the order of columns.</summary>
    int BulkInsert(string table, IReadOnlyList<ColumnInfo> columns, IReadOnlyList<object[]> rows);
    /// <summary>The reset flag of a pooled connection: roll back an open transaction, forget session state.</summary>
    void Reset();
}

/// <summary>Made once at start (SqliteEngine(dbPath, schemaPath)): opens the database file, creating it
/// from the T-SQL schema file when it is new.</summary>
public interface IEngine
{
    ISession OpenSession();
}
