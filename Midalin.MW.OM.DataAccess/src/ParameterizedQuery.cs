using System.Collections;
using System.Data;
using System.Data.Common;

namespace Midalin.MW.OM.DataAccess
{
	/// <summary>
	/// Summary description for ParameterizedQuery
	/// </summary>
	public class ParameterizedQuery
	{
		#region Members
		private string sql;
		private DbParameter[] args;
		private string m_DataTableName = string.Empty;
		#endregion Members

		#region Constructors
		// No Public Constructor
		private ParameterizedQuery() { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sqlQuery">the query string for a specific query</param>
		public ParameterizedQuery(string sqlQuery)
		{
			sql = sqlQuery;
			// Args stays null for queries without parameters; Info checks for null before listing
			// arguments.
			args = null;	// To prevent warning that this variable is not used.
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sqlQuery">the query string for a specific query</param>
		public ParameterizedQuery(string sqlQuery, string DataTableName)
		{
			sql = sqlQuery;
			args = null;	// To prevent warning that this variable is not used.
			// DataTableName defaults to an empty string, not null, when another constructor is
			// used.
			m_DataTableName = DataTableName;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="querySql">the query URSql string</param>
		/// <param name="queryArgs">parameters for the query</param>
		public ParameterizedQuery(string querySql, params DbParameter[] queryArgs)
		{
			sql = querySql;
			args = queryArgs;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="querySql">the query URSql string</param>
		/// <param name="argsList">parameters for the query</param>
		public ParameterizedQuery(string querySql, SortedList argsList)
		{
			sql = querySql;
			// The parameter array is built by SqlHelperGeneric from the SortedList, so argument
			// order follows that helper.
			args = SqlHelperGeneric.ListToArray(argsList);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="querySql">the query URSql string</param>
		/// <param name="queryArg">a single parameter for the query</param>
		public ParameterizedQuery(string querySql, DbParameter queryArg)
		{
			sql = querySql;
			// A single parameter is wrapped in a one-element array so Args is always an array or
			// null.
			args = new DbParameter[ 1 ];
			args[ 0 ] = queryArg;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="querySql">the query SQL string</param>
		/// <param name="row">DataRow containing the parameters for a query</param>
        public ParameterizedQuery(string querySql, DataRow row)
        {
            sql = querySql;
            // Parameters come from the DataRow through SqlHelperGeneric, so their names and values
            // depend on that helper.
            args = SqlHelperGeneric.DataRowToArray(row);
        }
		#endregion Constructors

		#region Properties
		/// <summary>
		/// get function returns the SQL string
		/// </summary>
		public string Sql
		{
			get { return sql; }
		}

		public string DataTableName
		{
			get { return m_DataTableName; }

			set { m_DataTableName = value; }
		}

		/// <summary>
		/// get function returns the array of DbParameters
		/// </summary>
		public DbParameter[] Args
		{
			get { return args; }
		}

		/// <summary>
		/// Returns a informational string. Helpful for debugging and logging.
		/// The info includes Sql and Args
		/// </summary>
		public string Info
		{
			get
			{
				string s = "[Sql=\n" + Sql + "\nSql]\n[Arguments:\n";
				if (Args != null)
				{
					for (int i = 0; i < Args.Length; i++)
					{
						// A null Value is written as NULL; a DBNull value is written with its own
						// ToString. Example output: "@id=5; @name=NULL; ".
						s += string.Format("{0}={1}; ", Args[i].ParameterName, (Args[i].Value != null ? Args[i].Value.ToString() : "NULL"));
					}
				}
				s += "\nArguments]\n";
				return s;
			}
		}

		#endregion Properties

		#region Methods
		public override string ToString()
		{
			return Info;
		}

		#endregion Methods
	}// ParametrizedQuery class
}// namespace
