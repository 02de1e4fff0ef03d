// Stand-in for the Enterprise Library GenericDatabase: a connection string and the ADO.NET provider
// factory that makes its connections.
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class GenericDatabase
    {
        private readonly string connectionString;
        private readonly DbProviderFactory factory;

        public GenericDatabase(string connectionString, DbProviderFactory dbProviderFactory)
        {
            this.connectionString = connectionString;
            factory = dbProviderFactory;
        }

        public DbConnection CreateConnection()
        {
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = connectionString;
            return connection;
        }
    }
}
