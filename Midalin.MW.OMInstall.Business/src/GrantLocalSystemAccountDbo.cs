using System;
using System.Data.SqlClient;
using System.Security.Principal;
using LANRITOR.Setup;

namespace Midalin.MW.OMInstall.Business
{
    /// <summary>
    /// Makes the local system account a login of the Onsite Manager's SQL Server and an owner of its
    /// database, so that the services running as SYSTEM reach MWData whoever created it.
    /// </summary>
    public class GrantLocalSystemAccountDbo
    {
        private string ConnectionString { get; set; }

        public GrantLocalSystemAccountDbo(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Failures are logged; the upgrade goes on.
        /// </summary>
        public void SetDBSecurity()
        {
            try
            {
                string account = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Translate(typeof(NTAccount)).Value;
                using (SqlConnection connection = new SqlConnection(ConnectionString))
                {
                    connection.Open();
                    Execute(connection, "IF SUSER_ID(@account) IS NULL EXEC sp_grantlogin @account", account);
                    Execute(connection, "IF USER_ID(@account) IS NULL EXEC sp_grantdbaccess @account", account);
                    Execute(connection, "EXEC sp_addrolemember 'db_owner', @account", account);
                }
                SetupLog.Info(account + " is an owner of the database of " + new SqlConnectionStringBuilder(ConnectionString).InitialCatalog);
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("SetDBSecurity() exception: " + ex.ToString());
            }
        }

        private static void Execute(SqlConnection connection, string sql, string account)
        {
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddWithValue("@account", account);
                command.ExecuteNonQuery();
            }
        }
    }
}
