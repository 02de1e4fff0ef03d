/*
 * Declares lookup, insert, update and delete for CustomEventType definitions and their
 * CustomEventAttributeType entries. A type is found by its Guid or by schema and table name, and
 * types can be deleted one table at a time or a whole schema at once.
 */
using System;

namespace LANRITOR.DataAccess.Sql
{
    using LANRITOR.Common;
    using System.Collections.Generic;

    public interface ICustomEventMetadataProvider
    {
        CustomEventType GetCustomEventType(Guid customEventTypeGuid);
        List<CustomEventType> GetCustomEventTypes(string schemaName);
        CustomEventType GetCustomEventType(string schemaName, string tableName);
        /// <summary>
        /// Turns a CustomEventType into its table name as a single string.
        /// </summary>
        string GetFullyQualifiedTableName(CustomEventType cet);
        void InsertCustomEventType(CustomEventType customEventType);
        void InsertCustomEventAttributeType(CustomEventAttributeType customEventAttributeType);
        void UpdateCustomEventType(CustomEventType customEventType);
        void UpdateCustomEventAttributeType(CustomEventAttributeType customEventAttributeType);
        void DeleteCustomEventType(string schemaName, string tableName);
        void DeleteCustomEventTypes(string schemaName);
        void DeleteCustomEventAttributeType(Guid customEventAttributeTypeGuid);

        /// <summary>
        /// Takes only a schema name, so a refresh covers a whole schema and never a single type.
        /// </summary>
        void RefreshCacheForSchema(string schemaName);
    }
}
