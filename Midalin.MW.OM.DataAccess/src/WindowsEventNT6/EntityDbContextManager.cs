namespace LANRITOR.DataAccess.Sql.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.ModelConfiguration.Conventions;
    using System.Data.SQLite;
    using System.Data.SQLite.EF6;
    using System.Data.SqlServerCe;
    using System.Linq;

    /// <summary>
    /// Hands out the data layer's EF6 DbContexts (database first: their OnModelCreating refuses a
    /// code-first model) on the on-site manager's database, the connection coming from
    /// SqlHelperGeneric through ReflectionHackConnectionProvider. The model of each context is
    /// read once from its DbSet entity types (table = entity name, keys by convention or [Key])
    /// and given to the context as the metadata of an EntityConnection.
    /// </summary>
    public static class EntityDbContextManager
    {
        private static readonly Dictionary<Type, MetadataWorkspace> workspaces = new Dictionary<Type, MetadataWorkspace>();

        /// <summary>
        /// The models are built before any context exists, so the configuration is set here.
        /// </summary>
        static EntityDbContextManager()
        {
            DbConfiguration.SetConfiguration(new OMDataAccessDbConfiguration());
        }

        public static T GetDbContext<T>() where T : DbContext
        {
            DbConnection storeConnection = GetStoreConnection();
            MetadataWorkspace workspace;
            lock (workspaces)
            {
                if (!workspaces.TryGetValue(typeof(T), out workspace))
                {
                    workspace = BuildWorkspace(typeof(T), storeConnection);
                    workspaces[typeof(T)] = workspace;
                }
            }
            return (T)Activator.CreateInstance(typeof(T), new EntityConnection(workspace, storeConnection, true), true);
        }

        /// <summary>
        /// SQL Server's connection as it is; for SQL CE, whose engine here is SQLite (the
        /// System.Data.SqlServerCe stand-in), a SQLite connection on the same file, which the
        /// SQLite EF6 provider serves.
        /// </summary>
        private static DbConnection GetStoreConnection()
        {
            DbConnection connection = new ReflectionHackConnectionProvider().GetNewConnection(null);
            if (!(connection is SqlCeConnection))
                return connection;

            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connection.ConnectionString };
            object dataSource;
            if (!builder.TryGetValue("Data Source", out dataSource))
                builder.TryGetValue("DataSource", out dataSource);
            return new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = (string)dataSource }.ConnectionString);
        }

        private static MetadataWorkspace BuildWorkspace(Type contextType, DbConnection storeConnection)
        {
            DbModelBuilder modelBuilder = new DbModelBuilder();
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            foreach (var property in contextType.GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>)))
            {
                modelBuilder.RegisterEntityType(property.PropertyType.GetGenericArguments()[0]);
            }
            ObjectContext objectContext = modelBuilder.Build(storeConnection).Compile().CreateObjectContext<ObjectContext>(storeConnection);
            return objectContext.MetadataWorkspace;
        }
    }

    /// <summary>
    /// The data layer's EF configuration: MwDbConfiguration's
    /// SQL Server provider, plus SQLite's for the SQL CE stand-in.
    /// </summary>
    public class OMDataAccessDbConfiguration : MwDbConfiguration
    {
        public OMDataAccessDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", (System.Data.Entity.Core.Common.DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(System.Data.Entity.Core.Common.DbProviderServices)));
        }
    }
}
