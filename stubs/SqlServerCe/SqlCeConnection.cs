// Stand-in for SQL Server Compact's SqlCeConnection: opens the database file named by
// "Data Source" as a SQLite database (System.Data.SQLite). Other SQL CE keywords (Password,
// Max Database Size, ...) are not used by SQLite and are dropped.
using System.Data.Common;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private string connectionString;
        internal SQLiteConnection Inner;

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value;
                var builder = new DbConnectionStringBuilder { ConnectionString = value ?? "" };
                object dataSource;
                if (!builder.TryGetValue("Data Source", out dataSource))
                    builder.TryGetValue("DataSource", out dataSource);
                // SQL CE locks rows, so a reader left open on one connection does not stop a write
                // on another; SQLite's write-ahead log gives the same: readers do not block the writer.
                var sqlite = new SQLiteConnectionStringBuilder { DataSource = (string)dataSource, JournalMode = SQLiteJournalModeEnum.Wal };
                Inner = new SQLiteConnection(sqlite.ConnectionString);
            }
        }

        public override string Database { get { return ""; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }

        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }

        /// <summary>Opening inside a TransactionScope enlists the connection, as SQL CE does.</summary>
        public override void Open()
        {
            Inner.Open();
            // Each commit is written back into the database file at once, so that the file alone holds
            // the committed data (as a SQL CE file does) and a copy of it is whole.
            using (var autoCheckpoint = new SQLiteCommand("PRAGMA wal_autocheckpoint=1", Inner)) autoCheckpoint.ExecuteNonQuery();
        }

        public override void Close() { Inner.Close(); }

        public override void EnlistTransaction(System.Transactions.Transaction transaction)
        {
            Inner.EnlistTransaction(transaction);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlCeTransaction(this, Inner.BeginTransaction(isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.Serializable : isolationLevel));
        }

        public new SqlCeTransaction BeginTransaction() { return (SqlCeTransaction)BeginDbTransaction(IsolationLevel.Unspecified); }

        public new SqlCeCommand CreateCommand() { return new SqlCeCommand(null, this); }

        protected override DbCommand CreateDbCommand() { return CreateCommand(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Inner != null)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection connection;
        internal readonly SQLiteTransaction Inner;

        internal SqlCeTransaction(SqlCeConnection connection, SQLiteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
    }

    public class SqlCeException : DbException
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }
}
