using log4net;
using System.Data.SqlClient;
using System.Transactions;
using LANRITOR.Common;

namespace LANRITOR.DataAccess.Sql
{
	/// <summary>
	/// Instance is the single shared pool; every caller gets the same Sql2005ConnectionPool object.
	/// </summary>
	public abstract class ConnectionPool
	{
		public static readonly ConnectionPool Instance = new Sql2005ConnectionPool();
		/// <summary>
		/// Returns a database connection using the connection string
		/// </summary>
		/// <param name="connectionString"></param>
		/// <returns></returns>
		public abstract SqlConnection GetConnection(string connectionString);

        public abstract SqlTransaction GetTransaction(string connectionString);

		/// <summary>
		/// Gets a value whether the data context should manage transactions.
		/// </summary>
		public virtual bool HasTransaction
		{
			get
			{
                // True whenever code runs inside a TransactionScope, whatever the pool itself
                // manages.
                return Transaction.Current != null;
			}
		}

        public abstract bool ManagesTransactions { get; }
	}
}
