/*
 * Pairs SQL text with SqlCeParameter values and collects such pairs into a list that
 * CeCommandHelper runs in order, either directly or inside a TransactionScope whose option and
 * isolation the caller chooses.
 */
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Data.Common;
using System.Data;
using System.Transactions;


namespace Midalin.MW.Install.Business.DMInstaller.SqlCe
{
	public class ParameterizedQuery
	{
		public string Query { get; set; }
		public SqlCeParameter[] Parameters { get; set; }
		public string DataTableName { get; set; }

		public ParameterizedQuery()
		{
		}

		/// <summary>
		/// Parameters are named "@" plus each column of the row, so the query must refer to those
		/// names.
		/// </summary>
		public ParameterizedQuery(string query, System.Data.DataRow row)
		{
			this.Query = query;
			this.Parameters = CeCommandHelper.DataRowToArray(row);
		}
	}

	public class ParameterizedQueryList : List<ParameterizedQuery>
	{
		/// <summary>
		/// Returns the new entry so the caller can set its other properties.
		/// </summary>
		public ParameterizedQuery Add(string query, SqlCeParameter[] parameters)
		{
			ParameterizedQuery parameterizedQudery = new ParameterizedQuery();
			parameterizedQudery.Query = query;
			parameterizedQudery.Parameters = parameters;
			this.Add(parameterizedQudery);
			return parameterizedQudery;
		}
		public string ScriptFile { get; set; }

		public void ExecuteInTransaction(TransactionScopeOption scope, System.Transactions.IsolationLevel isolation)
		{
			CeCommandHelper.ExecuteQueryListInTransaction(this, scope, isolation);
		}

		public void Execute()
		{
			CeCommandHelper.ExecuteQueryList(this);
		}
	}
}
