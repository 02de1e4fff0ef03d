using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Reflection;
using System.Text;
using System.Transactions;
using LANRITOR.Common.DbMetadata;
using LANRITOR.DataAccess.Sql;

namespace Midalin.MW.OM.DataAccess
{
    /// <summary>
    /// Runs ParameterizedQuery objects on the on-site manager's database, whichever engine the
    /// process was set up for with NonMWExperSystemOnly_SetInstance: SQL Server (SqlClient) or SQL
    /// Server Compact. Inside a TransactionScope every call of the scope's transaction uses one
    /// enlisted connection, closed when the transaction completes; outside one, each call opens
    /// and closes its own connection. Engine errors come back as SqlHelperException.
    /// </summary>
    public static class SqlHelperGeneric
    {
        private static string connectionString;
        private static DatabaseType databaseType;
        private static readonly Dictionary<Transaction, DbConnection> transactionConnections = new Dictionary<Transaction, DbConnection>();

        #region Setup and state

        /// <summary>
        /// Sets the connection string and engine for the whole process.
        /// </summary>
        public static void NonMWExperSystemOnly_SetInstance(string connStr, DatabaseType dbType)
        {
            connectionString = connStr;
            databaseType = dbType;
        }

        public static bool IsInitialized
        {
            get { return !string.IsNullOrEmpty(connectionString); }
        }

        public static bool IsVistaDB
        {
            get { return IsInitialized && databaseType == DatabaseType.VistaDB; }
        }

        private static bool IsSqlCe
        {
            get
            {
                return databaseType == DatabaseType.SqlCE || databaseType == DatabaseType.SqlCe || databaseType == DatabaseType.CE40
                    || databaseType == DatabaseType.SQLServerCE || databaseType == DatabaseType.CompactEdition;
            }
        }

        /// <summary>
        /// A new, closed connection for the configured engine.
        /// </summary>
        public static DbConnection GetConnection()
        {
            if (!IsInitialized)
                throw new InvalidOperationException("SqlHelperGeneric has no connection string; call NonMWExperSystemOnly_SetInstance first");
            if (databaseType == DatabaseType.VistaDB)
                throw new NotSupportedException("The VistaDB engine is not available");
            if (IsSqlCe)
                return new SqlCeConnection(connectionString);
            return new SqlConnection(connectionString);
        }

        /// <summary>
        /// An open connection: inside a transaction the one enlisted in it, which the caller must
        /// not close; otherwise a new one the caller owns.
        /// </summary>
        public static DbConnection GetOpenConnection()
        {
            Transaction transaction = Transaction.Current;
            if (transaction == null)
            {
                DbConnection connection = GetConnection();
                connection.Open();
                return connection;
            }

            DbConnection enlisted;
            lock (transactionConnections)
            {
                if (!transactionConnections.TryGetValue(transaction, out enlisted))
                {
                    enlisted = GetConnection();
                    // Opening inside the scope enlists the connection in the transaction.
                    enlisted.Open();
                    transactionConnections.Add(transaction, enlisted);
                    transaction.TransactionCompleted += Transaction_TransactionCompleted;
                }
            }
            if (enlisted.State == ConnectionState.Closed)
                enlisted.Open();
            return enlisted;
        }

        private static void Transaction_TransactionCompleted(object sender, TransactionEventArgs e)
        {
            DbConnection connection;
            lock (transactionConnections)
            {
                if (!transactionConnections.TryGetValue(e.Transaction, out connection))
                    return;
                transactionConnections.Remove(e.Transaction);
            }
            connection.Dispose();
        }

        #endregion

        #region Execution

        private static DbCommand CreateCommand(DbConnection connection, ParameterizedQuery query, int timeoutInSeconds)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = query.Sql;
            command.CommandType = CommandType.Text;
            if (timeoutInSeconds >= 0)
                command.CommandTimeout = timeoutInSeconds;
            if (query.Args != null)
            {
                foreach (DbParameter parameter in CopyParameters(query.Args))
                    command.Parameters.Add(parameter);
            }
            return command;
        }

        private static T Execute<T>(ParameterizedQuery query, int timeoutInSeconds, Func<DbCommand, T> work)
        {
            bool ownsConnection = Transaction.Current == null;
            DbConnection connection = GetOpenConnection();
            try
            {
                using (DbCommand command = CreateCommand(connection, query, timeoutInSeconds))
                {
                    return work(command);
                }
            }
            catch (DbException ex)
            {
                throw new SqlHelperException(ex.Message + "\n" + query.Info, ex);
            }
            finally
            {
                if (ownsConnection)
                    connection.Dispose();
            }
        }

        public static int ExecuteNonQuery(ParameterizedQuery query)
        {
            return ExecuteNonQuery(query, -1);
        }

        /// <summary>
        /// A negative timeout keeps the engine's default.
        /// </summary>
        public static int ExecuteNonQuery(ParameterizedQuery query, int timeoutInSeconds)
        {
            return Execute(query, timeoutInSeconds, c => c.ExecuteNonQuery());
        }

        public static object ExecuteScalar(ParameterizedQuery query)
        {
            return Execute(query, -1, c => c.ExecuteScalar());
        }

        /// <summary>
        /// The rows in one table, named after the query's DataTableName when it has one.
        /// </summary>
        public static DataSet ExecuteDataSet(ParameterizedQuery query)
        {
            return Execute(query, -1, c =>
            {
                DataSet ds = new DataSet();
                using (DbDataAdapter adapter = c is SqlCeCommand ? (DbDataAdapter)new SqlCeDataAdapter((SqlCeCommand)c) : new SqlDataAdapter((SqlCommand)c))
                {
                    adapter.Fill(ds, string.IsNullOrEmpty(query.DataTableName) ? "Table" : query.DataTableName);
                }
                return ds;
            });
        }

        /// <summary>
        /// The caller closes the reader; outside a transaction that also closes its connection.
        /// </summary>
        public static IDataReader ExecuteReader(ParameterizedQuery query)
        {
            bool ownsConnection = Transaction.Current == null;
            DbConnection connection = GetOpenConnection();
            try
            {
                DbCommand command = CreateCommand(connection, query, -1);
                return command.ExecuteReader(ownsConnection ? CommandBehavior.CloseConnection : CommandBehavior.Default);
            }
            catch (DbException ex)
            {
                if (ownsConnection)
                    connection.Dispose();
                throw new SqlHelperException(ex.Message + "\n" + query.Info, ex);
            }
        }

        /// <summary>
        /// Runs the queries in order, each on its own unless a transaction is already open.
        /// </summary>
        public static void ExecuteQueryList(ParameterizedQueryList queryList)
        {
            foreach (ParameterizedQuery query in queryList)
                ExecuteNonQuery(query);
        }

        /// <summary>
        /// Runs the queries in order in one transaction (joining the ambient one): either all of
        /// them are written or, when one fails, none.
        /// </summary>
        public static void ExecuteQueryListInTransaction(ParameterizedQueryList queryList)
        {
            ExecuteQueryListInTransaction(queryList, TransactionScopeOption.Required, System.Transactions.IsolationLevel.ReadCommitted);
        }

        public static void ExecuteQueryListInTransaction(ParameterizedQueryList queryList, TransactionScopeOption scope, System.Transactions.IsolationLevel isolation)
        {
            using (TransactionScope transactionScope = new TransactionScope(scope, new TransactionOptions { IsolationLevel = isolation }))
            {
                ExecuteQueryList(queryList);
                transactionScope.Complete();
            }
        }

        #endregion

        #region Parameters

        /// <summary>
        /// A parameter of the configured engine; a null value is sent as NULL.
        /// </summary>
        public static DbParameter CreateDbParameter(string name, SqlDbType type, object value)
        {
            if (IsSqlCe)
                return new SqlCeParameter(name, type) { Value = value ?? DBNull.Value };
            return new SqlParameter(name, type) { Value = value ?? DBNull.Value };
        }

        public static DbParameter CreateDbParameter(string name, object value)
        {
            if (IsSqlCe)
                return new SqlCeParameter(name, value ?? DBNull.Value);
            return new SqlParameter(name, value ?? DBNull.Value);
        }

        public static DbParameter CreateDbParameterNVarchar(string name, int size, string value)
        {
            DbParameter parameter = CreateDbParameter(name, SqlDbType.NVarChar, value);
            parameter.Size = size;
            return parameter;
        }

        public static DbParameter CreateDbParameterInt(string name, int value)
        {
            return CreateDbParameter(name, SqlDbType.Int, value);
        }

        /// <summary>
        /// New parameters of the configured engine with the same names, types and values, so the
        /// same values can go to another command (a parameter belongs to one command at a time).
        /// </summary>
        public static List<DbParameter> CopyParameters(IEnumerable<DbParameter> parameters)
        {
            List<DbParameter> copies = new List<DbParameter>();
            foreach (DbParameter parameter in parameters)
            {
                if (parameter == null)
                    continue;
                SqlParameter sqlParameter = parameter as SqlParameter;
                SqlCeParameter ceParameter = parameter as SqlCeParameter;
                DbParameter copy;
                // A null SQL value (SqlString.Null, SqlInt32.Null...) is a database null, not a value.
                System.Data.SqlTypes.INullable nullable = parameter.Value as System.Data.SqlTypes.INullable;
                object value = nullable != null && nullable.IsNull ? DBNull.Value : parameter.Value;
                if (sqlParameter != null)
                    copy = CreateDbParameter(parameter.ParameterName, sqlParameter.SqlDbType, value);
                else if (ceParameter != null)
                    copy = CreateDbParameter(parameter.ParameterName, ceParameter.SqlDbType, value);
                else
                    copy = CreateDbParameter(parameter.ParameterName, value);
                copy.Size = parameter.Size;
                copies.Add(copy);
            }
            return copies;
        }

        /// <summary>
        /// One parameter per entry: the key is the parameter name, the value its value.
        /// </summary>
        public static DbParameter[] ListToArray(SortedList argsList)
        {
            DbParameter[] parameters = new DbParameter[argsList.Count];
            for (int i = 0; i < argsList.Count; i++)
                parameters[i] = CreateDbParameter(argsList.GetKey(i).ToString(), argsList.GetByIndex(i));
            return parameters;
        }

        /// <summary>
        /// One parameter per column, named "@" + column name.
        /// </summary>
        public static DbParameter[] DataRowToArray(DataRow row)
        {
            DbParameter[] parameters = new DbParameter[row.Table.Columns.Count];
            int i = 0;
            foreach (DataColumn column in row.Table.Columns)
                parameters[i++] = CreateDbParameter("@" + column.ColumnName, row[column]);
            return parameters;
        }

        #endregion

        #region Queries generated from DTO metadata
        // The table is named after the DTO class and each column after a property (see
        // DbMetadataHelper). Keys are the [PkMember] properties, parent keys the
        // [ParentTablePkMember] ones; [AllowsSelectStar] DTOs are read with SELECT *.

        private static string TableName(Type dtoType)
        {
            return "[" + dtoType.Name + "]";
        }

        private static string SelectList(Type dtoType)
        {
            if (dtoType.IsDefined(typeof(AllowsSelectStarAttribute), true))
                return "*";
            List<string> columns = new List<string>();
            foreach (PropertyInfo property in DbMetadataHelper.GetColumnProperties(dtoType))
                columns.Add("[" + property.Name + "]");
            return string.Join(", ", columns.ToArray());
        }

        private static ParameterizedQuery WithFilter(string head, object dto, List<PropertyInfo> keys)
        {
            if (keys.Count == 0)
                throw new ArgumentException("The DTO " + dto.GetType().Name + " has no key members for this query");
            StringBuilder sql = new StringBuilder(head);
            List<DbParameter> parameters = new List<DbParameter>();
            for (int i = 0; i < keys.Count; i++)
            {
                sql.Append(i == 0 ? " WHERE " : " AND ");
                sql.Append("[" + keys[i].Name + "] = @" + keys[i].Name);
                parameters.Add(CreateDbParameter("@" + keys[i].Name, keys[i].GetValue(dto, null)));
            }
            return new ParameterizedQuery(sql.ToString(), parameters.ToArray());
        }

        public static ParameterizedQuery GenerateInsertQueryFromDtoObject(object dto)
        {
            Type dtoType = dto.GetType();
            List<string> columns = new List<string>();
            List<string> values = new List<string>();
            List<DbParameter> parameters = new List<DbParameter>();
            foreach (PropertyInfo property in DbMetadataHelper.GetColumnProperties(dtoType))
            {
                columns.Add("[" + property.Name + "]");
                values.Add("@" + property.Name);
                parameters.Add(CreateDbParameter("@" + property.Name, property.GetValue(dto, null)));
            }
            string sql = "INSERT INTO " + TableName(dtoType) + " (" + string.Join(", ", columns.ToArray()) + ") VALUES (" + string.Join(", ", values.ToArray()) + ")";
            return new ParameterizedQuery(sql, parameters.ToArray());
        }

        public static ParameterizedQuery GenerateSelectAllQryByDtoType(Type dtoType)
        {
            return new ParameterizedQuery("SELECT " + SelectList(dtoType) + " FROM " + TableName(dtoType));
        }

        public static ParameterizedQuery GenerateSelectQueryByDtoPk(object dto)
        {
            Type dtoType = dto.GetType();
            return WithFilter("SELECT " + SelectList(dtoType) + " FROM " + TableName(dtoType), dto, DbMetadataHelper.GetPropertiesWith<PkMemberAttribute>(dtoType));
        }

        public static ParameterizedQuery GenerateDeleteQueryByDtoPk(object dto)
        {
            Type dtoType = dto.GetType();
            return WithFilter("DELETE FROM " + TableName(dtoType), dto, DbMetadataHelper.GetPropertiesWith<PkMemberAttribute>(dtoType));
        }

        public static ParameterizedQuery GenerateSelectAllQryByParentTablePk(object dto)
        {
            Type dtoType = dto.GetType();
            return WithFilter("SELECT " + SelectList(dtoType) + " FROM " + TableName(dtoType), dto, DbMetadataHelper.GetPropertiesWith<ParentTablePkMemberAttribute>(dtoType));
        }

        public static ParameterizedQuery GenerateDeleteQueryByParentTablePk(object dto)
        {
            Type dtoType = dto.GetType();
            return WithFilter("DELETE FROM " + TableName(dtoType), dto, DbMetadataHelper.GetPropertiesWith<ParentTablePkMemberAttribute>(dtoType));
        }

        /// <summary>
        /// Queries that make the table hold exactly the given rows: an optional delete of every
        /// row, then one insert per row, each column bound by name.
        /// </summary>
        public static ParameterizedQueryList QList_ReplaceTable(string tableName, DataTable rows, bool deleteExisting)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();
            if (deleteExisting)
                queryList.Add("DELETE FROM [" + tableName + "]");

            List<string> columns = new List<string>();
            List<string> values = new List<string>();
            foreach (DataColumn column in rows.Columns)
            {
                columns.Add("[" + column.ColumnName + "]");
                values.Add("@" + column.ColumnName);
            }
            string insert = "INSERT INTO [" + tableName + "] (" + string.Join(", ", columns.ToArray()) + ") VALUES (" + string.Join(", ", values.ToArray()) + ")";
            foreach (DataRow row in rows.Rows)
                queryList.Add(insert, DataRowToArray(row));
            return queryList;
        }

        #endregion
    }
}
