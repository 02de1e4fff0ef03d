using System;
using System.Configuration;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;

namespace LANRITOR.DataAccess.Sql.Entities
{
    /// <summary>
    /// Creates the entity contexts of the models named by the callers. A context runs over the
    /// connection that the data layer hands out (see ReflectionHackConnectionProvider), so entity
    /// work and SqlHelperGeneric work use the same database; the context disposes the connection.
    /// </summary>
    public static class EntityContextManager
    {
        public static T GetObjectContext<T>(string entityModelName) where T : DbContext
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[entityModelName];
            DbConnection connection = new ReflectionHackConnectionProvider().GetNewConnection(settings == null ? null : settings.ConnectionString);
            return (T)Activator.CreateInstance(typeof(T), connection, true);
        }

        /// <summary>
        /// Adds the entity, or copies its values onto the stored one with the same key.
        /// </summary>
        public static void AddOrUpdateEntityObject<T>(this DbContext context, T entity) where T : class
        {
            ObjectContext objectContext = ((IObjectContextAdapter)context).ObjectContext;
            ObjectSet<T> objectSet = objectContext.CreateObjectSet<T>();
            EntityKey key = objectContext.CreateEntityKey(objectSet.EntitySet.Name, entity);
            object stored;
            if (objectContext.TryGetObjectByKey(key, out stored))
            {
                objectContext.ApplyCurrentValues(objectSet.EntitySet.Name, entity);
            }
            else
            {
                objectSet.AddObject(entity);
            }
        }
    }
}
