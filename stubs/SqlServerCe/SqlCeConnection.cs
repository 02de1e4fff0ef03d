// Stand-in for SQL Server Compact's SqlCeConnection: opens the database file named by
// "Data Source" as a SQLite database (System.Data.SQLite). Other SQL CE keywords (Password,
// Max Database Size, ...) are not used by SQLite and are dropped. As under SQL CE, opening a file
// that does not exist fails; SqlCeEngine.CreateDatabase creates one.
using System.Data.Common;
using System.IO;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private string connectionString;
        internal SQLiteConnection Inner;
        internal string FileName;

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
                FileName = (string)dataSource;
                var sqlite = new SQLiteConnectionStringBuilder { DataSource = FileName, JournalMode = SQLiteJournalModeEnum.Wal, FailIfMissing = true };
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
            if (!File.Exists(FileName))
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + FileName + " ]", null);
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

    /// <summary>SQL CE's engine: CreateDatabase makes a new, empty database file.</summary>
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string connectionString;

        public SqlCeEngine(string connectionString) { this.connectionString = connectionString; }

        public void CreateDatabase()
        {
            string file = new SqlCeConnection(connectionString).FileName;
            if (File.Exists(file))
                throw new SqlCeException("File already exists. Try using a different database name. [ File name = " + file + " ]", null);
            SQLiteConnection.CreateFile(file);
        }

        public void Dispose() { }
    }

    public class SqlCeException : DbException
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }
}
