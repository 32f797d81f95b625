// Stand-in for SQL Server (Microsoft.Data.SqlClient), which can't be had here: an ADO.NET connection
// over SQLite (Microsoft.Data.Sqlite). It runs the SQL that the project sends as it is and translates
// only the T-SQL forms that SQLite lacks. An empty database is created from the data library's
// schema (sql/schema.sql) and the master data beside this file (masterdata.sql).
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Dapper;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public class SqlServerStandInConnection : DbConnection
{
    private readonly SqliteConnection _inner;

    // SQLite keeps a uniqueidentifier as TEXT; Dapper reads it into Guid only through a handler.
    // A number expression such as ISNULL(vodne, 0) comes as INTEGER or REAL row by row; the handler
    // for double reads either.
    static SqlServerStandInConnection()
    {
        SqlMapper.AddTypeHandler(new GuidHandler());
        SqlMapper.AddTypeHandler(new DoubleHandler());
    }

    public SqlServerStandInConnection(string connectionString) => _inner = new SqliteConnection(connectionString);

    [AllowNull]
    public override string ConnectionString { get => _inner.ConnectionString; set => _inner.ConnectionString = value; }
    public override string Database => _inner.Database;
    public override string DataSource => _inner.DataSource;
    public override string ServerVersion => _inner.ServerVersion;
    public override ConnectionState State => _inner.State;

    public override void ChangeDatabase(string databaseName) => _inner.ChangeDatabase(databaseName);
    public override void Close() => _inner.Close();

    public override void Open()
    {
        _inner.Open();
        if (this.ExecuteScalar<long>("SELECT COUNT(*) FROM sqlite_master") == 0)
        {
            foreach (var script in new[] { "sql/schema.sql", "masterdata.sql" })
                this.Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, script)));
        }
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => _inner.BeginTransaction(isolationLevel);
    protected override DbCommand CreateDbCommand() => new StandInCommand(this, _inner.CreateCommand());

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            _inner.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>Translates the T-SQL forms that SQLite lacks; everything else passes as it is.</summary>
    public static string Translate(string sql)
    {
        sql = Regex.Replace(sql, @"^\s*SELECT TOP \((@p\d+)\) (.*?);?\s*$", "SELECT $2 LIMIT $1", RegexOptions.Singleline);
        sql = Regex.Replace(sql, @"\bISNULL\(", "IFNULL(", RegexOptions.IgnoreCase);
        sql = sql.Replace("@@IDENTITY", "last_insert_rowid()");
        // A write transaction locks the whole SQLite database (BEGIN IMMEDIATE), so table hints can go.
        sql = sql.Replace(" WITH (UPDLOCK, HOLDLOCK)", "");
        return Regex.Replace(sql, @"\bINT IDENTITY\(1,\s*1\)", "INTEGER", RegexOptions.IgnoreCase);
    }

    private class StandInCommand(SqlServerStandInConnection connection, SqliteCommand inner) : DbCommand
    {
        [AllowNull]
        public override string CommandText { get => inner.CommandText; set => inner.CommandText = value; }
        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
        public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
        protected override DbConnection? DbConnection { get => connection; set { } }
        protected override DbParameterCollection DbParameterCollection => inner.Parameters;
        protected override DbTransaction? DbTransaction { get => inner.Transaction; set => inner.Transaction = (SqliteTransaction?)value; }

        public override void Cancel() => inner.Cancel();
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() => inner.CreateParameter();

        public override int ExecuteNonQuery() => Translated().ExecuteNonQuery();
        public override object? ExecuteScalar() => Translated().ExecuteScalar();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Translated().ExecuteReader(behavior);

        private SqliteCommand Translated()
        {
            inner.CommandText = Translate(inner.CommandText);
            return inner;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }

    private class GuidHandler : SqlMapper.TypeHandler<Guid>
    {
        public override void SetValue(IDbDataParameter parameter, Guid value) => parameter.Value = value.ToString();
        public override Guid Parse(object value) => Guid.Parse(value.ToString()!);
    }

    private class DoubleHandler : SqlMapper.TypeHandler<double>
    {
        public override void SetValue(IDbDataParameter parameter, double value) => parameter.Value = value;
        public override double Parse(object value) => Convert.ToDouble(value);
    }
}
