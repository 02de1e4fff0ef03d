/*
 * Holds one SQL text, read-only after construction, and renders it for logs, cutting anything over
 * 300 characters.
 */
namespace Midalin.MW.Install.Business.SqlScript
{
    public class SqlQuery
    {        
        private string sql;

        private SqlQuery()
        {
            
        }

        public SqlQuery(string sqlQuery)
        {
            sql = sqlQuery;
        }

        public string Sql
        {
            get { return sql; }
        }

        public string Info
        {
            get { 
                // A null text throws here. A 500-character query shows its first 300 characters,
                // then a "..." line, between the "[Sql=" and "Sql]" lines.
                return Sql.Length <= 300 
                    ? string.Format("[Sql={0}{1}{0}Sql]", System.Environment.NewLine, Sql) 
                    : string.Format("[Sql={0}{1}{0}...{0}Sql]", System.Environment.NewLine, Sql.Substring(0, 300)); 
            }
        }

        public override string ToString()
        {
            return Info;
        }
    }
}
