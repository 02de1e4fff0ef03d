using System.Collections.Generic;
using System.Data.Common;
using System.Transactions;

namespace Midalin.MW.OM.DataAccess
{
	/// <summary>
	/// Represents a Collection of ParameterizedQuery Object
	/// </summary>
	public class ParameterizedQueryList : List<ParameterizedQuery>
	{
		/// <summary>
		/// Optional script file name; only used to label the output of ToString, never read when
		/// executing.
		/// </summary>
		private string scrptFile;

		/// <summary>
		/// Adds a ParameterizedQuery to the collection
		/// </summary>
		/// <param name="sql">the SQL that needs to be executed</param>
		/// <param name="args">Array of DbParameter</param>
		public ParameterizedQuery Add(string sql, DbParameter[] args)
		{
			ParameterizedQuery queryItem = new ParameterizedQuery(sql, args);
			// The new item is also returned so the caller can adjust it, for example set
			// DataTableName, after adding.
			base.Add(queryItem);

			return queryItem;
		}
		/// <summary>
		/// Adds a ParameterizedQuery to the collection
		/// </summary>
		/// <param name="sql">the SQL that needs to be executed</param>
		/// <param name="arg">DbParameter</param>
		public ParameterizedQuery Add(string sql, DbParameter arg)
		{
			ParameterizedQuery queryItem = new ParameterizedQuery(sql, arg);
			base.Add(queryItem);

			return queryItem;
		}

		/// <summary>
		/// Adds a ParameterizedQuery to the collection
		/// </summary>
		/// <param name="sql">the SQL that needs to be executed</param>
		public ParameterizedQuery Add(string sql)
		{
			ParameterizedQuery queryItem = new ParameterizedQuery(sql);
			base.Add(queryItem);

			return queryItem;
		}

		/// <summary>
		/// To String
		/// </summary>
		public override string ToString()
		{
			// Output is the count, then the script file if set, then each query's Info, one per
			// line.
			string s = string.Format("Queries count: {0}", this.Count);

			if (!string.IsNullOrEmpty(this.ScriptFile))
			{
				s += string.Format("\nScriptFile={0}", this.ScriptFile);
			}

			foreach (ParameterizedQuery q in this)
			{
				s += "\n" + q.Info;
			}

			return s;
		}

		/// <summary>
		/// ScriptFile
		/// </summary>
		public string ScriptFile
		{
			get { return scrptFile; }
			set { scrptFile = value; }
		}

		/// <summary>
		/// Executes a list of queries in a transaction
		/// </summary>
		public void ExecuteInTransaction()
		{
			// Runs every query in list order within one transaction; the transaction rules are
			// those of SqlHelperGeneric.
			SqlHelperGeneric.ExecuteQueryListInTransaction(this);
		}

		/// <summary>
		/// Executes a list of queries in a transaction
		/// </summary>
		/// <param name="scope">TransactionScopeOption</param>
		/// <param name="isolation">IsolationLevel</param>
		public void ExecuteInTransaction(TransactionScopeOption scope, IsolationLevel isolation)
		{
			SqlHelperGeneric.ExecuteQueryListInTransaction(this, scope, isolation);
		}

		/// <summary>
		/// Executes the list of queries
		/// </summary>
		public void Execute()
		{
			// Runs the same queries as ExecuteInTransaction but without opening a transaction
			// here.
			SqlHelperGeneric.ExecuteQueryList(this);
		}
	}//ParameterizedQueryList class
}//namespace
