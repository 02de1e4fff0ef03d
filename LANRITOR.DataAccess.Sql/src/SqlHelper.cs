using System;
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    /// <summary>
    /// Runs one SqlClient command on a connection string (a connection of its own, closed when the
    /// work is done), on an open connection, or on a transaction. CommandTimeout applies to every
    /// command and bulk copy.
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>Seconds; 30 is the SqlClient default.</summary>
        public static int CommandTimeout = 30;

        private static SqlCommand PrepareCommand(SqlConnection connection, SqlTransaction transaction, CommandType commandType, string commandText, SqlParameter[] commandParameters)
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();
            SqlCommand command = new SqlCommand(commandText, connection, transaction);
            command.CommandType = commandType;
            command.CommandTimeout = CommandTimeout;
            if (commandParameters != null)
            {
                foreach (SqlParameter p in commandParameters)
                {
                    if (p == null)
                        continue;
                    // A null input value is sent as DBNull, as SQL Server expects.
                    if (p.Value == null && (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput))
                        p.Value = DBNull.Value;
                    command.Parameters.Add(p);
                }
            }
            return command;
        }

        private static T Run<T>(SqlConnection connection, SqlTransaction transaction, CommandType commandType, string commandText, SqlParameter[] commandParameters, Func<SqlCommand, T> work)
        {
            using (SqlCommand command = PrepareCommand(connection, transaction, commandType, commandText, commandParameters))
            {
                T result = work(command);
                // Detach the parameters so the caller can use them in another command.
                command.Parameters.Clear();
                return result;
            }
        }

        private static T RunOwned<T>(string connectionString, CommandType commandType, string commandText, SqlParameter[] commandParameters, Func<SqlCommand, T> work)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                return Run(connection, null, commandType, commandText, commandParameters, work);
            }
        }

        private static DataSet Fill(SqlCommand command)
        {
            DataSet ds = new DataSet();
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
            {
                adapter.Fill(ds);
            }
            return ds;
        }

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return RunOwned(connectionString, commandType, commandText, commandParameters, c => c.ExecuteNonQuery());
        }

        public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(connection, null, commandType, commandText, commandParameters, c => c.ExecuteNonQuery());
        }

        public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(transaction.Connection, transaction, commandType, commandText, commandParameters, c => c.ExecuteNonQuery());
        }

        public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return RunOwned(connectionString, commandType, commandText, commandParameters, c => c.ExecuteScalar());
        }

        public static object ExecuteScalar(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(connection, null, commandType, commandText, commandParameters, c => c.ExecuteScalar());
        }

        public static object ExecuteScalar(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(transaction.Connection, transaction, commandType, commandText, commandParameters, c => c.ExecuteScalar());
        }

        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return RunOwned(connectionString, commandType, commandText, commandParameters, Fill);
        }

        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(connection, null, commandType, commandText, commandParameters, Fill);
        }

        public static DataSet ExecuteDataset(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(transaction.Connection, transaction, commandType, commandText, commandParameters, Fill);
        }

        /// <summary>
        /// The connection opened here is closed when the reader is closed.
        /// </summary>
        public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            SqlConnection connection = new SqlConnection(connectionString);
            try
            {
                SqlCommand command = PrepareCommand(connection, null, commandType, commandText, commandParameters);
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Close();
                throw;
            }
        }

        public static SqlDataReader ExecuteReader(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return PrepareCommand(connection, null, commandType, commandText, commandParameters).ExecuteReader();
        }

        public static SqlDataReader ExecuteReader(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return PrepareCommand(transaction.Connection, transaction, commandType, commandText, commandParameters).ExecuteReader();
        }
    }
}
