using System;
using System.Data.Common;
using LANRITOR.DataAccess.Sql;

namespace Midalin.MW.OM.DataAccess
{
    /// <summary>
    /// Site-wide facts kept in the MWData database (the site's installation GUID, its customer,
    /// the engine version) and the connection test the service runs before it starts its modules.
    /// </summary>
    public static class DataBaseUtil
    {
        /// <summary>
        /// The MWConfig key under which the site's use of the global settings is kept.
        /// </summary>
        public const string UseGlobalSettings = "UseGlobalSettings";

        /// <summary>
        /// The site's installation GUID (MWConfig "InstallationID"); Guid.Empty while none is set.
        /// </summary>
        public static Guid GetSiteGUID()
        {
            string value = OMCommonDataProvider.GetValueFromMWConfig("InstallationID");
            return string.IsNullOrEmpty(value) ? Guid.Empty : new Guid(value);
        }

        /// <summary>
        /// The customer GUID the site was registered under (MWConfig "CustomerGuid").
        /// </summary>
        public static string GetCustomerGuid()
        {
            return OMCommonDataProvider.GetValueFromMWConfig("CustomerGuid");
        }

        public static string GetSQLServerVersion()
        {
            using (DbConnection connection = OpenConnection())
            {
                return connection.ServerVersion;
            }
        }

        /// <summary>
        /// Opens the database and reads MWConfig; throws when either fails. The service sets
        /// ConnectionStringProvider.CurrentProvider first, and the data layer takes it from here.
        /// </summary>
        public static void TestDbConnection()
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM MWConfig";
                command.ExecuteScalar();
            }
        }

        private static DbConnection OpenConnection()
        {
            ConnectionStringProvider provider = ConnectionStringProvider.CurrentProvider;
            if (provider != null)
            {
                DatabaseType type = provider.GetDbProvider() == DefaultConnectionStringProvider.DB_PROVIDER_SQLCE35 ? DatabaseType.SqlCe : DatabaseType.SqlServer;
                SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(provider.GetConnectionString(), type);
            }
            DbConnection connection = SqlHelperGeneric.GetConnection();
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            return connection;
        }
    }
}
