// Stand-in for SQL Server Compact's SqlCeResultSet: the rows a command reads, forward only, over the
// SQLite reader (the updatable, scrollable cursor of the real engine is not called).
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Flags]
    public enum ResultSetOptions { None = 0, Updatable = 2, Scrollable = 4, Sensitive = 8, Insensitive = 16 }

    public sealed class SqlCeResultSet : IDisposable
    {
        private readonly DbDataReader reader;

        internal SqlCeResultSet(DbDataReader reader) { this.reader = reader; }

        public bool Read() { return reader.Read(); }
        public object GetValue(int ordinal) { return reader.GetValue(ordinal); }
        public void Close() { reader.Close(); }
        public void Dispose() { reader.Dispose(); }
    }
}
