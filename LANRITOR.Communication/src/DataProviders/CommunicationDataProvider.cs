/*
 * Abstract base for the communication data providers of T. Its four constructors take nothing, a
 * connection, a transaction or a connection string, and pass each unchanged to SqlDataProvider.
 */
using LANRITOR.DataAccess;
using System.Data.SqlClient;
using LANRITOR.DataAccess.Sql;

namespace LANRITOR.Communication.DataProviders
{
    public abstract class CommunicationDataProvider<T> : SqlDataProvider<T>
    {
        public CommunicationDataProvider()
            : base()
        {

        }

        public CommunicationDataProvider(SqlConnection connection)
            : base(connection)
        {

        }

        public CommunicationDataProvider(SqlTransaction transaction)
            : base(transaction)
        {

        }

        public CommunicationDataProvider(string connectionString)
            : base(connectionString)
        {

        }
    }
}
