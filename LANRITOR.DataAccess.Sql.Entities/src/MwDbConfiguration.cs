using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace LANRITOR.DataAccess.Sql.Entities
{
    /// <summary>
    /// EF6 finds this class and builds it once per application domain. Any values from SetDefaults
    /// must therefore be in place before the first context is created.
    /// </summary>
    public class MwDbConfiguration : DbConfiguration
    {
        /// <summary>
        /// Getting and setting those values is not thread safe, just set them once on application startup
        /// </summary>
        public static IDbConnectionFactory Factory { get; set; }
        /// <summary>
        /// Read only when Factory is set. The name must match the provider services in Provider.
        /// </summary>
        public static string ProviderInvariantName { get; set; }
        public static DbProviderServices Provider { get; set; }

        /// <summary>
        /// With no factory supplied, SQL Server provider services and the SQL connection factory
        /// are used.
        /// </summary>
        public MwDbConfiguration()
        {
            //http://blogs.msdn.com/b/adonet/archive/2012/02/15/using-dbconfiguration-in-ef-6.aspx

            if (Factory == null)
            {
               SetProviderServices("System.Data.SqlClient", System.Data.Entity.SqlServer.SqlProviderServices.Instance);
               SetDefaultConnectionFactory(new SqlConnectionFactory());
            }
            else
            {
                // Called with a Factory but with no ProviderInvariantName or Provider, this passes
                // nulls to EF.
                SetProviderServices(ProviderInvariantName, Provider);
                SetDefaultConnectionFactory(Factory);
            }
        }

        /// <summary>
        /// Call this once at startup, before any context is created. Later calls have no effect on
        /// a configuration that is already built.
        /// </summary>
        public static void SetDefaults(IDbConnectionFactory factory, string providerInvariantName, DbProviderServices provider)
        {
            Factory = factory;
            ProviderInvariantName = providerInvariantName;
            Provider = provider;
        }

        /// <summary>
        /// Static GetSqlHelperCommandTimeout needed for entity .cs files. TimeOut is readonly as it needs 
        /// no reference to MwDbConfiguration
        /// </summary>
        public static int GetSqlHelperCommandTimeout()
        {
            // This reads the helper's current setting on every call rather than caching it, so
            // later changes to it are picked up.
            return SqlHelper.CommandTimeout;
        }
    }
}
