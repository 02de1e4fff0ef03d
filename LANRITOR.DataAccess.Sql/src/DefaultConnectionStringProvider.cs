/*
 * Fixes the connection string and provider name at construction and returns them unchanged
 * afterwards. Only the SqlClient and SQL Server CE 3.5 provider names are accepted. A SqlClient
 * string is rewritten so its connections enlist in the ambient transaction with explicit
 * unbinding, while a CE string is kept as given.
 */
using System;
using System.Xml.XPath;
using System.Data.SqlClient;
using LANRITOR.Common;


namespace LANRITOR.DataAccess.Sql
{
    public class DefaultConnectionStringProvider : ConnectionStringProvider
    {
        private string m_connectionString;
        public const string DB_PROVIDER_SQLCE35 = "System.Data.SqlServerCe.3.5";
        public const string DB_PROVIDER_SQLSERVER = "System.Data.SqlClient";
        private string dbProvider;

        /// <summary>
        /// The single-argument form assumes the SqlClient provider.
        /// </summary>
        public DefaultConnectionStringProvider(string connectionString) : this(connectionString, DB_PROVIDER_SQLSERVER) { }

        public DefaultConnectionStringProvider(string connectionString, string dbPrvdr)
        {
            dbProvider = dbPrvdr;
            if (dbProvider == DB_PROVIDER_SQLSERVER)
            {
                // Parsing the string and re-emitting it through the builder forces Enlist and
                // TransactionBinding, overriding any values the caller supplied.
                SqlConnectionStringBuilder sqlConnString = new SqlConnectionStringBuilder(connectionString);
                sqlConnString.Enlist = true;
                sqlConnString.TransactionBinding = "Explicit Unbind";
                m_connectionString = sqlConnString.ConnectionString;
            }
            else if (dbProvider == DB_PROVIDER_SQLCE35)
            {
                m_connectionString = connectionString;
            }
            else
            {
                // Any other provider name fails construction, so a built instance always holds one
                // of the two constants.
                throw new ApplicationException(string.Format("DbProvider '{0}' is not supported", dbProvider));
            }

        }

        public override string GetConnectionString()
        {
            return m_connectionString;
        }

        public override string GetDbProvider()
        {
            return dbProvider;
        }
    }
}
