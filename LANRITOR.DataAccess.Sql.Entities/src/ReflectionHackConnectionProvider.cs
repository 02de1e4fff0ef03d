/*
 * Chooses at run time where Entity Framework connections come from, without a compile-time
 * reference to either source. The constructor looks up a SqlHelperGeneric type by
 * assembly-qualified name and caches its connection methods only if its static IsInitialized is
 * true. Otherwise it looks for ConnectionPool and caches its GetConnection method and its static
 * Instance. The cached members are static, so every instance shares them, and the two Get methods
 * dispatch on which ones were found.
 */
using System.Data.Common;
using System.Data.SqlClient;
using System.Reflection;
using LANRITOR.DataAccess.Sql.Entities;

namespace LANRITOR.DataAccess.Sql.Entities
{
    public class ReflectionHackConnectionProvider : IConnectionProvider
    {
        private static MethodInfo sqlHelperGenericGetOpenConnection;
        private static MethodInfo sqlHelperGenericGetConnection;

        private static MethodInfo connectionPoolGetOpenConnection;
        private static object connectionPoolInstance;

        public ReflectionHackConnectionProvider()
        {
            // Type.GetType returns null when the assembly or type cannot be loaded, which sends
            // control to the ConnectionPool branch.
            var sqlHelperGenericType = System.Type.GetType(
                "Midalin.MW.OM.DataAccess.SqlHelperGeneric, Midalin.MW.OM.DataAccess");

            bool sqlHelperGenericIsInitialized = false;

            if (sqlHelperGenericType != null)
            {
                sqlHelperGenericIsInitialized =
                    (bool)sqlHelperGenericType.GetProperty("IsInitialized").GetValue(null, null);
            }

            if (sqlHelperGenericIsInitialized)
            {
                sqlHelperGenericGetOpenConnection = sqlHelperGenericType.GetMethod("GetOpenConnection");
                sqlHelperGenericGetConnection = sqlHelperGenericType.GetMethod("GetConnection");

            }
            else
            {
                // ReSharper disable once AssignNullToNotNullAttribute
                var connectionPoolType = System.Type.GetType("LANRITOR.DataAccess.Sql.ConnectionPool, LANRITOR.DataAccess.Sql");

                if (connectionPoolType != null)
                {
                    connectionPoolGetOpenConnection = connectionPoolType.GetMethod("GetConnection");
                    connectionPoolInstance = connectionPoolType.GetField("Instance").GetValue(null);
                }
            }

            // At least one source must be available, which lets GetTransactionConnection rely on
            // one of the two methods being set.
            if (sqlHelperGenericGetOpenConnection == null &&
                connectionPoolGetOpenConnection == null)
            {
                throw new System.ApplicationException(
                    "Can't find either SqlHelperGeneric nor ConnectionPool. Can't get a connection for EF");
            }
        }

        /// <summary>
        /// When SqlHelperGeneric supplies the connection, connectionString is ignored. The fallback
        /// SqlConnection is returned unopened.
        /// </summary>
        public DbConnection GetNewConnection(string connectionString)
        {
            if (sqlHelperGenericGetConnection != null)
            {
                return (DbConnection)sqlHelperGenericGetConnection.Invoke(null, null);
            }
            else
            {
                // No SqlHelperGeneric available, return an new connection
                return new SqlConnection(connectionString);
            }
        }

        public DbConnection GetTransactionConnection(string connectionString)
        {
            if (sqlHelperGenericGetOpenConnection != null)
            {
                // There is a SqlHelperGeneric available and it has been initialized, use
                // that to GetOpenConnection to get the same connection as the code expects
                return (DbConnection)sqlHelperGenericGetOpenConnection.Invoke(null, null);
            }
            else
            {
                // No SqlHelperGeneric available, use ConnectionPool instead (the one that SqlHelperGeneric uses)
                return (DbConnection)connectionPoolGetOpenConnection.Invoke(connectionPoolInstance,
                    new object[] { connectionString });
            }
        }
    }
}
