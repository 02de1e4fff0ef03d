/*
 * Runs SQL commands through SqlHelper from Microsoft.ApplicationBlocks.Data and picks a route on
 * every call: SqlHelper's own connection from a connection string, a transaction from
 * ConnectionPool, or a connection from ConnectionPool. The route depends on
 * ConnectionPool.Instance at the moment of the call. With no transaction in progress, the
 * connection-string overload is used; with one in progress, ManagesTransactions chooses between
 * GetTransaction and GetConnection. Overloads without a connection string get one from
 * ConnectionStringProvider, and overloads that take a SqlConnection or SqlTransaction skip the
 * routing.
 */
using System;
using System.Transactions;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using LANRITOR.Common;
using LANRITOR.DataAccess;

namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// Has no fields, so all routing state lives in ConnectionPool.Instance and
    /// ConnectionStringProvider.CurrentProvider. Two calls from the same code can take different
    /// routes if a transaction begins or ends between them.
    /// </summary>
    public static class SqlTransactionHelper
    {
        /// <summary>
        /// Called again on every execution, so changing CurrentProvider changes the database used
        /// by every later call to the overloads that take no connection string.
        /// </summary>
        public static string GetConnectionString()
        {
            return ConnectionStringProvider.CurrentProvider.GetConnectionString();
        }
        /// <summary>
        /// HasTransaction is checked first, so ManagesTransactions is read only while a transaction
        /// is in progress. The resolved connection string goes to the pool in both transactional
        /// branches, just as it goes to SqlHelper in the plain branch.
        /// </summary>
        public static SqlDataReader ExecuteReader(CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            // On this route SqlHelper opens its own connection, and a reader keeps it open until
            // the caller closes the returned SqlDataReader. Callers should therefore close or
            // dispose the reader promptly.
            if (!ConnectionPool.Instance.HasTransaction)
            {
                return SqlHelper.ExecuteReader(SqlTransactionHelper.GetConnectionString(), type, sqlStr, dataParameters);
            }
            else
            {
                if (ConnectionPool.Instance.ManagesTransactions)
                {
                    // With ManagesTransactions set, the command is given the pool's
                    // SqlTransaction, so its effects are committed or rolled back together with
                    // that transaction.
                    return SqlHelper.ExecuteReader(ConnectionPool.Instance.GetTransaction(SqlTransactionHelper.GetConnectionString()), type, sqlStr, dataParameters);
                }
                else
                {
                    // A transaction is in progress but ManagesTransactions is false, so the
                    // command runs on the pool's SqlConnection and this code passes it no
                    // SqlTransaction.
                    return SqlHelper.ExecuteReader(ConnectionPool.Instance.GetConnection(SqlTransactionHelper.GetConnectionString()), type, sqlStr, dataParameters);
                }
            }
        }

        /// <summary>
        /// Uses the same three-way routing as ExecuteReader. The DataSet is fully filled before it
        /// is returned, so no reader is left open on the pooled connection afterwards.
        /// </summary>
        public static DataSet ExecuteDataset(CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            if (!ConnectionPool.Instance.HasTransaction)
            {
                return SqlHelper.ExecuteDataset(SqlTransactionHelper.GetConnectionString(), type, sqlStr, dataParameters);
            }
            else
            {
                if (ConnectionPool.Instance.ManagesTransactions)
                {
                    return SqlHelper.ExecuteDataset(ConnectionPool.Instance.GetTransaction(SqlTransactionHelper.GetConnectionString()), type, sqlStr, dataParameters);
                }
                else
                {
                    return SqlHelper.ExecuteDataset(ConnectionPool.Instance.GetConnection(SqlTransactionHelper.GetConnectionString()), type, sqlStr, dataParameters);
                }
            }
        }

        /// <summary>
        /// Uses the same routing and returns SqlHelper's affected-row count. ADO.NET reports -1
        /// when no row count applies, for example with SET NOCOUNT ON or statements that change no
        /// rows.
        /// </summary>
        public static int ExecuteNonQuery(CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            if (!ConnectionPool.Instance.HasTransaction)
            {
                return SqlHelper.ExecuteNonQuery(SqlTransactionHelper.GetConnectionString(), type, sqlStr, dataParameters);
            }
            else
            {
                if (ConnectionPool.Instance.ManagesTransactions)
                {
                    return SqlHelper.ExecuteNonQuery(ConnectionPool.Instance.GetTransaction(SqlTransactionHelper.GetConnectionString()), type, sqlStr, dataParameters);
                }
                else
                {
                    return SqlHelper.ExecuteNonQuery(ConnectionPool.Instance.GetConnection(SqlTransactionHelper.GetConnectionString()), type, sqlStr, dataParameters);
                }
            }
        }

        /// <summary>
        /// Uses the same routing and returns the first column of the first row. It is null when
        /// there are no rows and DBNull.Value when that cell is SQL NULL, so callers should test
        /// both before casting.
        /// </summary>
        public static Object ExecuteScalar(CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            if (!ConnectionPool.Instance.HasTransaction)
            {
                return SqlHelper.ExecuteScalar(SqlTransactionHelper.GetConnectionString(), type, sqlStr, dataParameters);
            }
            else
            {
                if (ConnectionPool.Instance.ManagesTransactions)
                {
                    return SqlHelper.ExecuteScalar(ConnectionPool.Instance.GetTransaction(SqlTransactionHelper.GetConnectionString()), type, sqlStr, dataParameters);
                }
                else
                {
                    return SqlHelper.ExecuteScalar(ConnectionPool.Instance.GetConnection(SqlTransactionHelper.GetConnectionString()), type, sqlStr, dataParameters);
                }
            }
        }

        /// <summary>
        /// Overloads that take an explicit connection skip the HasTransaction check completely.
        /// Which transaction, if any, the command sees depends only on the connection the caller
        /// passes in.
        /// </summary>
        public static SqlDataReader ExecuteReader(SqlConnection sqlConnection, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            return SqlHelper.ExecuteReader(sqlConnection, type, sqlStr, dataParameters);
        }

        public static DataSet ExecuteDataset(SqlConnection sqlConnection, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            return SqlHelper.ExecuteDataset(sqlConnection, type, sqlStr, dataParameters);
        }

        /// <summary>
        /// Like the overload that uses the pool, this returns the affected-row count, but it runs
        /// on the caller's connection whatever state the pool is in.
        /// </summary>
        public static int ExecuteNonQuery(SqlConnection sqlConnection, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            return SqlHelper.ExecuteNonQuery(sqlConnection, type, sqlStr, dataParameters);
        }

        public static Object ExecuteScalar(SqlConnection sqlConnection, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            return SqlHelper.ExecuteScalar(sqlConnection, type, sqlStr, dataParameters);
        }

        /// <summary>
        /// Overloads that take an explicit transaction also skip the pool. SqlHelper runs the
        /// command on the transaction's own connection, so the transaction must still be open and
        /// uncommitted.
        /// </summary>
        public static SqlDataReader ExecuteReader(SqlTransaction sqlTransaction, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            return SqlHelper.ExecuteReader(sqlTransaction, type, sqlStr, dataParameters);
        }

        public static DataSet ExecuteDataset(SqlTransaction sqlTransaction, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            return SqlHelper.ExecuteDataset(sqlTransaction, type, sqlStr, dataParameters);
        }

        public static int ExecuteNonQuery(SqlTransaction sqlTransaction, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            return SqlHelper.ExecuteNonQuery(sqlTransaction, type, sqlStr, dataParameters);
        }

        /// <summary>
        /// Returns null or DBNull.Value under the same rules as the overload that uses the pool.
        /// </summary>
        public static Object ExecuteScalar(SqlTransaction sqlTransaction, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            return SqlHelper.ExecuteScalar(sqlTransaction, type, sqlStr, dataParameters);
        }

        /// <summary>
        /// Uses the same routing as the overload without a connection string, but with the caller's
        /// string, which is also what the pool receives. For example, with HasTransaction true and
        /// ManagesTransactions false, a call with string A runs on
        /// ConnectionPool.Instance.GetConnection(A).
        /// </summary>
        public static SqlDataReader ExecuteReader(string connectionString, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            // The HasTransaction check does not look at connectionString. If any transaction is in
            // progress, even a string for another database is sent to the pool rather than to
            // SqlHelper directly.
            if (!ConnectionPool.Instance.HasTransaction)
            {
                return SqlHelper.ExecuteReader(connectionString, type, sqlStr, dataParameters);
            }
            else
            {
                if (ConnectionPool.Instance.ManagesTransactions)
                {
                    return SqlHelper.ExecuteReader(ConnectionPool.Instance.GetTransaction(connectionString), type, sqlStr, dataParameters);
                }
                else
                {
                    return SqlHelper.ExecuteReader(ConnectionPool.Instance.GetConnection(connectionString), type, sqlStr, dataParameters);
                }
            }
        }

        /// <summary>
        /// Matches the ExecuteDataset overload that uses the pool, except that the caller's string
        /// replaces the one from ConnectionStringProvider on every route.
        /// </summary>
        public static DataSet ExecuteDataset(string connectionString, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            if (!ConnectionPool.Instance.HasTransaction)
            {
                return SqlHelper.ExecuteDataset(connectionString, type, sqlStr, dataParameters);
            }
            else
            {
                if (ConnectionPool.Instance.ManagesTransactions)
                {
                    return SqlHelper.ExecuteDataset(ConnectionPool.Instance.GetTransaction(connectionString), type, sqlStr, dataParameters);
                }
                else
                {
                    return SqlHelper.ExecuteDataset(ConnectionPool.Instance.GetConnection(connectionString), type, sqlStr, dataParameters);
                }
            }
        }

        /// <summary>
        /// Routing matches the overloads above, and the caller's connectionString picks the pooled
        /// transaction or connection when a transaction is in progress.
        /// </summary>
        public static int ExecuteNonQuery(string connectionString, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            if (!ConnectionPool.Instance.HasTransaction)
            {
                return SqlHelper.ExecuteNonQuery(connectionString, type, sqlStr, dataParameters);
            }
            else
            {
                if (ConnectionPool.Instance.ManagesTransactions)
                {
                    return SqlHelper.ExecuteNonQuery(ConnectionPool.Instance.GetTransaction(connectionString), type, sqlStr, dataParameters);
                }
                else
                {
                    return SqlHelper.ExecuteNonQuery(ConnectionPool.Instance.GetConnection(connectionString), type, sqlStr, dataParameters);
                }
            }
        }

        /// <summary>
        /// Uses the same routing with the caller's string. The result follows the ExecuteScalar
        /// rules above.
        /// </summary>
        public static Object ExecuteScalar(string connectionString, CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            if (!ConnectionPool.Instance.HasTransaction)
            {
                return SqlHelper.ExecuteScalar(connectionString, type, sqlStr, dataParameters);
            }
            else
            {
                if (ConnectionPool.Instance.ManagesTransactions)
                {
                    return SqlHelper.ExecuteScalar(ConnectionPool.Instance.GetTransaction(connectionString), type, sqlStr, dataParameters);
                }
                else
                {
                    return SqlHelper.ExecuteScalar(ConnectionPool.Instance.GetConnection(connectionString), type, sqlStr, dataParameters);
                }
            }
        }
    }
}
