/*
 * A list of SqlQuery items whose ToString prints "Queries count: N" and then each query's
 * shortened Info on its own line.
 */
using System.Collections.Generic;

namespace Midalin.MW.Install.Business.SqlScript
{
    public class SqlQueryList : List<SqlQuery>
    {
        public SqlQuery Add(string sql)
        {
            var query = new SqlQuery(sql);
            // This resolves to List<SqlQuery>.Add because the argument is already a SqlQuery.
            Add(query);
            return query;
        }

        public override string ToString()
        {
            string sqlQueriesText = string.Format("Queries count: {0}", Count);
            foreach (SqlQuery query in this)
            {
                sqlQueriesText += System.Environment.NewLine + query.Info;
            }
            return sqlQueriesText;
        }
    }
}
