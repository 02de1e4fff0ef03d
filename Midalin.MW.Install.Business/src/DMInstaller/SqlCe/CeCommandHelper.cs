/*
 * Runs SQL Server Compact statements through one static connection that opens on first use and
 * stays open, so every command this helper builds shares it. Each command-building call enlists
 * that connection in the ambient System.Transactions transaction when it differs from the one last
 * enlisted, so TransactionScope blocks around the Execute methods commit or roll back the
 * statements inside them. Parameters are copied onto commands with nulls turned into DBNull, and
 * non-Compact parameters are rebuilt as SqlCeParameter with a SqlDbType chosen from the value's
 * CLR type. Query lists run in order, optionally inside a new scope that is completed only after
 * every statement succeeds.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.Common;
using System.Transactions;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Midalin.MW.Install.Business.DMInstaller.SqlCe
{
	public class CeCommandHelper
	{
		/// <summary>
		/// Created once by GetSqlCeCommand and not closed in this class; every command built here
		/// runs on it.
		/// </summary>
		private static SqlCeConnection ceConnection;
		private static SqlCeCommand ceCommand;
		/// <summary>
		/// The ambient transaction the connection was last enlisted in, so repeated commands inside
		/// one scope enlist only once.
		/// </summary>
		private static System.Transactions.Transaction enlistedTransaction;
		private static volatile GenericDatabase ceDBInstance;
		private static object syncRoot = new Object();

		/// <summary>
		/// Read only when the shared connection is first created; setting it after that does not
		/// reopen the connection.
		/// </summary>
		public static string SqlCeConnectionString { get; set; }

		/// <summary>
		/// Built lazily with double-checked locking on syncRoot, so only the first caller creates
		/// the instance even when several threads arrive at once.
		/// </summary>
		private static GenericDatabase CeDBInstance
		{
			get
			{
				if (ceDBInstance == null)
				{
					lock (syncRoot)
					{
						if (ceDBInstance == null)
						{
							DbProviderFactory dpf = DbProviderFactories.GetFactory("System.Data.SqlServerCe.3.5");
							ceDBInstance = new GenericDatabase(SqlCeConnectionString, dpf);
							ceDBInstance.CreateConnection();
						}
					}
				}
				return ceDBInstance;
			}
		}

		/// <summary>
		/// Example: the first call inside a TransactionScope enlists the connection, later calls in
		/// the same scope skip enlistment, and a call in a new scope enlists again because its
		/// Transaction differs. Outside any scope, commands run with no transaction.
		/// </summary>
		public static SqlCeCommand GetSqlCeCommand(string commandText)
		{
			if (ceConnection == null)
			{
				ceConnection = new SqlCeConnection();
				ceConnection.ConnectionString = CeCommandHelper.SqlCeConnectionString;
				ceConnection.Open();
			}

			System.Transactions.Transaction current = System.Transactions.Transaction.Current;
			if (current != null && current != enlistedTransaction)
			{
				ceConnection.EnlistTransaction(current);
				enlistedTransaction = current;
			}

			ceCommand = new SqlCeCommand(commandText);
			ceCommand.Connection = ceConnection;
			return ceCommand;
		}

		/// <summary>
		/// Runs one statement on a command disposed afterwards; ExecuteQueryList uses it for each
		/// entry.
		/// </summary>
		private static int ExecuteNonQuery(string commandText, DbParameter[] parameters)
		{
			using (SqlCeCommand cmd = CeCommandHelper.GetSqlCeCommand(commandText))
			{
				CeCommandHelper.AddParameters(cmd, parameters);
				return cmd.ExecuteNonQuery();
			}
		}

		public static int ExecuteNonQuery(ParameterizedQuery parameterizedQuery)
		{
			using (SqlCeCommand cmd = CeCommandHelper.GetSqlCeCommand(parameterizedQuery.Query))
			{
				CeCommandHelper.AddParameters(cmd, parameterizedQuery.Parameters);
				return cmd.ExecuteNonQuery();
			}
		}

		public static int ExecuteNonQuery(string commandText)
		{
			using (SqlCeCommand cmd = CeCommandHelper.GetSqlCeCommand(commandText))
			{
				return cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The command is not disposed here because the returned result set reads through it; the
		/// caller must close the result set.
		/// </summary>
		public static SqlCeResultSet ExecuteResultSet(string commandText)
		{
			SqlCeCommand cmd = CeCommandHelper.GetSqlCeCommand(commandText);
			return cmd.ExecuteResultSet(ResultSetOptions.None);
		}

		public static object ExecuteScalar(string commandText)
		{
			using (SqlCeCommand cmd = CeCommandHelper.GetSqlCeCommand(commandText))
			{
				return cmd.ExecuteScalar();
			}
		}

		public static object ExecuteScalar(ParameterizedQuery parameterizedQuery)
		{
			using (SqlCeCommand cmd = CeCommandHelper.GetSqlCeCommand(parameterizedQuery.Query))
			{
				CeCommandHelper.AddParameters(cmd, parameterizedQuery.Parameters);
				return cmd.ExecuteScalar();
			}
		}

		/// <summary>
		/// Statements run in list order with no scope of their own; the first exception stops the
		/// rest, and whether earlier ones are undone depends on any ambient transaction.
		/// </summary>
		public static void ExecuteQueryList(ParameterizedQueryList queryList)
		{
			foreach (ParameterizedQuery parameterizedQuery in queryList)
			{
				CeCommandHelper.ExecuteNonQuery(parameterizedQuery.Query, parameterizedQuery.Parameters);
			}
		}

		/// <summary>
		/// The timeout is 15 minutes. Complete is reached only if every statement succeeds; an
		/// exception skips it, so disposing the scope rolls back. With Required and an existing
		/// ambient transaction, the list joins it and the outer scope decides the outcome.
		/// </summary>
		public static void ExecuteQueryListInTransaction(ParameterizedQueryList queryList, TransactionScopeOption scope, System.Transactions.IsolationLevel isolation)
		{
			TransactionOptions options = new TransactionOptions();
			options.IsolationLevel = isolation;
			options.Timeout = new TimeSpan(0, 15, 0);
			using (var ts = new TransactionScope(scope, options))
			{
				CeCommandHelper.ExecuteQueryList(queryList);
				ts.Complete();
			}
		}

		private static void AddParameters(SqlCeCommand ceCommand, DbParameter[] parameterValues)
		{
			// A null or empty array leaves the command without parameters.
			if (parameterValues == null || parameterValues.Length == 0)
			{
				return;
			}
			foreach (DbParameter param in parameterValues)
			{
				//set v=nulls to DBNull.Value
				param.Value = param.Value == null ? DBNull.Value : param.Value;
				// Compact parameters are added as given, after the null replacement above, which
				// also changes the caller's object; others are rebuilt from name and value.
				if (param is SqlCeParameter)
				{
					ceCommand.Parameters.Add(param);
				}
				else
				{
					SqlCeParameter ceParameter = CreateSqlCeParameter(param.ParameterName, param.Value);
					ceCommand.Parameters.Add(ceParameter);
				}
			}
		}
		/// <summary>
		/// Mapping the clr types to SqlDbType
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private static SqlCeParameter CreateSqlCeParameter(string name, object value)
		{
			SqlParameter sqlParameter = new SqlParameter(name, value);//create the inner sqlparameter to mapping the clr types to SqlDbType
			SqlCeParameter sqlCePar = new SqlCeParameter() { ParameterName = name, Value = value };

			// Example: a 7999-byte array becomes VarBinary, an 8000-byte one Image.
			if (value is Byte[])
			{
				//NTEXT in SQL Server is basically equal to SqlCe's Image field. NVARCHAR is equal to NTEXT in SQL Server.
				if (((Byte[])value).Length < 8000)
				{
					sqlCePar.SqlDbType = SqlDbType.VarBinary;
				}
				else
				{
					sqlCePar.SqlDbType = SqlDbType.Image;
				}
			}
			else if (value is ulong)
			{
				// Unsigned values map to a signed type at least as wide: ushort to 32-bit Int,
				// uint and ulong to 64-bit BigInt.
				sqlCePar.SqlDbType = SqlDbType.BigInt;
			}
			else if (value is ushort)
			{
				sqlCePar.SqlDbType = SqlDbType.Int;
			}
			else if (value is uint)
			{
				sqlCePar.SqlDbType = SqlDbType.BigInt;
			}
			else
			{
				// All other types use the SqlDbType that SqlParameter inferred from the value.
				sqlCePar.SqlDbType = sqlParameter.SqlDbType;
			}
			return sqlCePar;
		}
		
		public static SqlCeParameter[] DataRowToArray(System.Data.DataRow row)
		{
			SqlCeParameter[] parameterArray = new SqlCeParameter[row.Table.Columns.Count];
			int i = 0;
			foreach (System.Data.DataColumn col in row.Table.Columns)
			{
				parameterArray[i++] = new SqlCeParameter("@" + col.ColumnName, row[col]);
			}

			return parameterArray;
		}
	}
}
