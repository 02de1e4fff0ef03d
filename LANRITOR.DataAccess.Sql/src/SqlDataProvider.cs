/*
 * Runs SQL commands, bulk copies and a paged log query against SQL Server, choosing the connection
 * source each time by a fixed order. The order is: a transaction or connection given to the
 * constructor, then a connection string when ConnectionPool reports no transaction, then the
 * pool's transaction when it manages transactions, and otherwise a pooled connection.
 * GetConnectionString supplies the string for the last three cases, falling back to
 * ConnectionStringProvider when none was stored. The paged ExecuteReader works apart from this
 * routing: it builds a row-numbered CTE query and opens its own connection, which stays open until
 * the reader closes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LANRITOR.DataAccess.Sql.Interface;
using Microsoft.ApplicationBlocks.Data;

namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// Each constructor sets at most one of the three source fields, so an instance is bound to a
    /// transaction, a connection, a string, or nothing.
    /// </summary>
    public class SqlDataProvider : ISqlDataProvider
    {

        /// <summary>
        /// With no source set, every call goes through ConnectionPool and the current
        /// ConnectionStringProvider.
        /// </summary>
        public SqlDataProvider()
        { }
        
        public SqlDataProvider(SqlConnection connection)
        {
            this.connection = connection;
        }

        public SqlDataProvider(SqlTransaction transaction)
        {
            this.transaction = transaction;
        }
        public SqlDataProvider(string connectionString)
        {
            this.m_sqlConnectionString = connectionString;
        }

        /// <summary>
        /// The transaction is checked before the connection by every method, so a subclass that
        /// sets both will run on the transaction.
        /// </summary>
        protected SqlConnection connection;
        protected SqlTransaction transaction;
        protected String m_sqlConnectionString;

        /// <summary>
        /// A null or empty stored string falls back to the global provider, so the parameterless
        /// and transaction- or connection-bound instances share the same lookup.
        /// </summary>
        protected virtual string GetConnectionString()
        {
            if (string.IsNullOrEmpty(m_sqlConnectionString))
            {
                return ConnectionStringProvider.CurrentProvider.GetConnectionString();
            }
            else
            {
                return m_sqlConnectionString;
            }
        }

        /// <summary>
        /// The five branches below repeat in each Execute method and bulk copy factory; changing
        /// the order in one method alone would let the same provider instance hit different
        /// connections depending on the call.
        /// </summary>
        public virtual SqlDataReader ExecuteReader(CommandType type, String sqlStr, params SqlParameter[] dataParameters)
        {
            SqlDataReader reader;
            if (transaction != null)
            {
                reader = SqlHelper.ExecuteReader(transaction, type, sqlStr, dataParameters);
            }
            else if (connection != null)
            {
                reader = SqlHelper.ExecuteReader(connection, type, sqlStr, dataParameters);
            }
            else if (!ConnectionPool.Instance.HasTransaction)
            {
                // Only the string is passed here, so SqlHelper opens a connection of its own for
                // this one command.
                reader = SqlHelper.ExecuteReader(GetConnectionString(), type, sqlStr, dataParameters);
            }
            else if (ConnectionPool.Instance.ManagesTransactions)
            {
                // When the pool holds a transaction and manages it, commands join that transaction
                // for the current connection string.
                reader = SqlHelper.ExecuteReader(ConnectionPool.Instance.GetTransaction(GetConnectionString()), type, sqlStr, dataParameters);
            }
            else
            {
                // Otherwise the pool hands out a shared connection and the command runs on it
                // without a transaction.
                reader = SqlHelper.ExecuteReader(ConnectionPool.Instance.GetConnection(GetConnectionString()), type, sqlStr, dataParameters);
            }
            return reader;
        }

        public virtual int ExecuteNonQuery(CommandType type, String sqlStr, params SqlParameter[] dataParameters)
        {
            // Receives SqlHelper's affected-row count from whichever branch runs.
            int rowsAffected;
            if (transaction != null)
            {
                rowsAffected = SqlHelper.ExecuteNonQuery(transaction, type, sqlStr, dataParameters);
            }
            else if (connection != null)
            {
                rowsAffected = SqlHelper.ExecuteNonQuery(connection, type, sqlStr, dataParameters);
            }
            else if (!ConnectionPool.Instance.HasTransaction)
            {
                rowsAffected = SqlHelper.ExecuteNonQuery(GetConnectionString(), type, sqlStr, dataParameters);
            }
            else if (ConnectionPool.Instance.ManagesTransactions)
            {
                rowsAffected = SqlHelper.ExecuteNonQuery(ConnectionPool.Instance.GetTransaction(GetConnectionString()), type, sqlStr, dataParameters);
            }
            else
            {
                rowsAffected = SqlHelper.ExecuteNonQuery(ConnectionPool.Instance.GetConnection(GetConnectionString()), type, sqlStr, dataParameters);
            }
            return rowsAffected;
        }

        public virtual Object ExecuteScalar(CommandType type, String sqlStr, params SqlParameter[] dataParameters)
        {
            // Starts as null, but every branch assigns it, so a null result can only come from the
            // command itself.
            Object returnValue = null;
            if (transaction != null)
            {
                returnValue = SqlHelper.ExecuteScalar(transaction, type, sqlStr, dataParameters);
            }
            else if (connection != null)
            {
                returnValue = SqlHelper.ExecuteScalar(connection, type, sqlStr, dataParameters);
            }
            else if (!ConnectionPool.Instance.HasTransaction)
            {
                returnValue = SqlHelper.ExecuteScalar(GetConnectionString(), type, sqlStr, dataParameters);
            }
            else if (ConnectionPool.Instance.ManagesTransactions)
            {
                returnValue = SqlHelper.ExecuteScalar(ConnectionPool.Instance.GetTransaction(GetConnectionString()), type, sqlStr, dataParameters);
            }
            else
            {
                returnValue = SqlHelper.ExecuteScalar(ConnectionPool.Instance.GetConnection(GetConnectionString()), type, sqlStr, dataParameters);
            }
            return returnValue;
        }

        /// <summary>
        /// Fills a DataSet through SqlHelper using the same five-way routing as the other Execute
        /// methods.
        /// </summary>
        public virtual DataSet ExecuteDataset(CommandType type, String sqlStr, params SqlParameter[] dataParameters)
        {
            DataSet returnValue = null;
            if (transaction != null)
            {
                returnValue = SqlHelper.ExecuteDataset(transaction, type, sqlStr, dataParameters);
            }
            else if (connection != null)
            {
                returnValue = SqlHelper.ExecuteDataset(connection, type, sqlStr, dataParameters);
            }
            else if (!ConnectionPool.Instance.HasTransaction)
            {
                returnValue = SqlHelper.ExecuteDataset(GetConnectionString(), type, sqlStr, dataParameters);
            }
            else if (ConnectionPool.Instance.ManagesTransactions)
            {
                returnValue = SqlHelper.ExecuteDataset(ConnectionPool.Instance.GetTransaction(GetConnectionString()), type, sqlStr, dataParameters);
            }
            else
            {
                returnValue = SqlHelper.ExecuteDataset(ConnectionPool.Instance.GetConnection(GetConnectionString()), type, sqlStr, dataParameters);
            }
            return returnValue;
        }

        /// <summary>
        /// SqlBulkCopy needs both the connection and the transaction when a transaction is in play,
        /// so transaction.Connection is passed with it.
        /// </summary>
        public virtual SqlBulkCopy CreateSqlBulkCopy()
        {
            SqlBulkCopy bulkCopy = null;
            if (transaction != null)
            {
                bulkCopy = new SqlBulkCopy(transaction.Connection, SqlBulkCopyOptions.Default, transaction);
            }
            else if (connection != null)
            {
                bulkCopy = new SqlBulkCopy(connection);
            }
            else if (!ConnectionPool.Instance.HasTransaction)
            {
                bulkCopy = new SqlBulkCopy(GetConnectionString());
            }
            else if (ConnectionPool.Instance.ManagesTransactions)
            {
                // This local hides the transaction field, which is null in this branch; the pool's
                // transaction is used instead.
                SqlTransaction transaction = ConnectionPool.Instance.GetTransaction(GetConnectionString());
                bulkCopy = new SqlBulkCopy(transaction.Connection, SqlBulkCopyOptions.Default, transaction);
            }
            else
            {
                bulkCopy = new SqlBulkCopy(ConnectionPool.Instance.GetConnection(GetConnectionString()));
            }
            // The bulk copy timeout is taken from SqlHelper.CommandTimeout so bulk loads share the
            // command time limit.
            bulkCopy.BulkCopyTimeout = SqlHelper.CommandTimeout;

            return bulkCopy;
        }

        /// <summary>
        /// Same routing as the parameterless overload, but the caller's options are applied in
        /// every branch; a null transaction is passed where none applies.
        /// </summary>
        public virtual SqlBulkCopy CreateSqlBulkCopy(SqlBulkCopyOptions options)
        {
            SqlBulkCopy bulkCopy = null;
            if (transaction != null)
            {
                bulkCopy = new SqlBulkCopy(transaction.Connection, options, transaction);
            }
            else if (connection != null)
            {
                bulkCopy = new SqlBulkCopy(connection, options, null);
            }
            else if (!ConnectionPool.Instance.HasTransaction)
            {
                bulkCopy = new SqlBulkCopy(GetConnectionString(), options);
            }
            else if (ConnectionPool.Instance.ManagesTransactions)
            {
                SqlTransaction transaction = ConnectionPool.Instance.GetTransaction(GetConnectionString());
                bulkCopy = new SqlBulkCopy(transaction.Connection, options, transaction);
            }
            else
            {
                SqlConnection connection = ConnectionPool.Instance.GetConnection(GetConnectionString());
                bulkCopy = new SqlBulkCopy(connection, options, null);
            }
            bulkCopy.BulkCopyTimeout = SqlHelper.CommandTimeout;
            return bulkCopy;
        }

        public virtual SqlDataReader ExecuteReader(Query query, bool isSC, string sortColumn,params SqlParameter[] dataParameters)
        {
            // Pages are numbered from 1 and bounds are inclusive: page 3 with PageSize 20 gives
            // start 41 and end 60.
            int pagingStartNum = ((query.CurrentPageNumber - 1) * query.PageSize) + 1;
            int pagingEndNum = pagingStartNum + query.PageSize - 1;

            if (String.IsNullOrEmpty(query.SortExpression))
            {
                // An empty sort falls back to newest entries first; this also changes the caller's
                // query object.
                query.SortExpression = "TimeOfEntry DESC";
            }
            // Last10K keeps the newest MaxResultSetSize log rows inside the optional date range,
            // and a null date parameter leaves that side of the range open.
            string sql =
                @"
                with Last10K as
                (
                    select top (" + query.MaxResultSetSize + @") *
                      from dbo.MWLogEntry   WITH(NOLOCK) 
                    where 
                          (@fromDate is null or TimeOfEntry >= @fromDate)
                      and (@toDate   is null or TimeOfEntry <= @toDate  )
						order by TimeOfEntry DESC
                 )
                ,Base as
                (
                    select " + query.SelectClause + @" FROM " + query.FromClause;
            // The WHERE keyword is added only for a non-empty clause, so the Base CTE stays valid
            // without a filter.
            if(query.WhereClause != null && query.WhereClause != "")
            {
                sql = sql + " WHERE " + query.WhereClause;
            }
            
             // RowNum numbers Base rows in the requested sort, and RowsCount repeats the total row
             // count on each row so the caller can work out the page count from any page.
             sql = sql + @" 
                ) 
                ,AllWithRoNum as
                (
                    select Base.* 
                        ,Row_Number() OVER (order by " + query.SortExpression + @" ) as RowNum
                        ,count(*) over() as RowsCount      
                    from Base
                )         
            select *
             from AllWithRoNum 
             where 
                   AllWithRoNum.RowNum between " + pagingStartNum + " and " + pagingEndNum + @"
            order by " + query.SortExpression + @"
               option(maxdop 3, recompile)
               ";

            // This method always opens a fresh connection from the global provider, ignoring the
            // instance's transaction, connection, stored string and the pool.
            SqlConnection connection = new System.Data.SqlClient.SqlConnection(ConnectionStringProvider.CurrentProvider.GetConnectionString());
            try
            {
                connection.Open();
                System.Data.SqlClient.SqlCommand cmd = connection.CreateCommand();
                cmd.CommandText = sql;
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.AddRange(dataParameters);

                // CloseConnection closes the connection when the caller closes the reader, so the
                // reader must be disposed.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // On failure no reader reaches the caller, so the connection is released here
                // before rethrowing.
                connection.Dispose();
                throw;
            }
        }
    }
}
