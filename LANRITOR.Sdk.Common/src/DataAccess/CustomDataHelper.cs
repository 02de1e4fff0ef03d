/*
 * Keeps a database schema in step with lists of custom object types and custom event types, and
 * moves plugin data from older SDK element and event stores into those types. The two
 * InstallUpdate methods work the same way. They match incoming types against the stored metadata,
 * then add or drop columns and create or drop tables. Each change is made in both the metadata
 * provider and the physical schema. The To... methods convert SDK definitions and rows into
 * managed forms, and the Migrate methods use them to build missing types and tables before copying
 * rows. The only state shared between calls is the static logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRITOR.DataAccess.Sql.Sdk;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Common;

namespace LANRITOR.Sdk.Common.DataAccess
{
    public static class CustomDataHelper
    {
        /// <summary>
        /// Logger named after the declaring class; the debug calls below check IsDebugEnabled
        /// first, so their strings are only built when debug output is on.
        /// </summary>
        private static readonly log4net.ILog logger =
         log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType); 

        /// <summary>
        /// Entries in obj are matched to stored types by TableName. A match is updated column by
        /// column, an unmatched entry is created, and any stored type left unmatched is deleted at
        /// the end. The schema is created first if it is missing. A changed column data type throws
        /// InvalidProgramException, and by then the types earlier in obj have already been written.
        /// </summary>
        public static void InstallUpdateCustomObjects(List<ManagedElementType> obj, string schemaName, ISdkCustomSchemaProvider schemaProvider, IManagedElementDataProvider metadataProvider)
        {
            if(logger.IsDebugEnabled){
               logger.DebugFormat("InstallUpdateCustomObjects: schemaName("+schemaName+")");
            }

            if(!schemaProvider.SchemaExists(schemaName))
                schemaProvider.CreateSchema(schemaName);
            // existingObjs is used as a worklist: every stored type that gets matched is removed
            // from it, so whatever remains after the main loop is a type absent from obj.
            var existingObjs = metadataProvider.GetManagedElementTypes(schemaName);
            //first loop to CreateOrUpdate
            foreach (var objType in obj)
            {
                // Only the first stored type with the same TableName is matched; comparison is an
                // exact string equality.
                var existing = existingObjs.FirstOrDefault(o => o.TableName == objType.TableName);
                if (existing != null)
                {
                    if (logger.IsDebugEnabled)
                        logger.DebugFormat("InstallUpdateCustomObjects - update: schema({0}) table({1}) type({2})",
                                        schemaName,
                                        objType.TableName,
                                        objType.TypeName);
                    // Removing the match here is what protects this type from the delete loop at
                    // the end of the method.
                    existingObjs.Remove(existing);
                    // Also used as a worklist: columns that match by name are removed, and the
                    // leftovers are dropped after the loop.
                    var existingColumns = existing.GetManagedElementAttributeTypes();  
                    //update table columns
                    foreach (var newColumn in objType.GetManagedElementAttributeTypes())
                    {
                        var existingColumn=  existingColumns.FirstOrDefault(cd => cd.AttributeName == newColumn.AttributeName);
                        if(existingColumn!=null) //already exist. see if need type updateing.
                        {
                            // DataType is compared as a string, so an identical type leaves the
                            // column untouched and removes it from the drop list.
                            if (existingColumn.DataType == newColumn.DataType)// no update
                            {
                                existingColumns.Remove(existingColumn);
                                continue; 
                            }else
                            {
                                // For example, an existing Int32 column arriving as String aborts
                                // the whole call with "Cannot convert T.A from type Int32 to
                                // String."
                                throw new InvalidProgramException(string.Format("Cannot convert {0}.{1} from type {2} to {3}.",
                                                                                    objType.TypeName,
                                                                                    existingColumn.AttributeName,
                                                                                    existingColumn.DataType,
                                                                                    newColumn.DataType));
                            }
                        }else  //it is a new column. add it
                       {
                            //add it to the metadata
                            var selectedAttribute = newColumn;
                            // The new attribute is attached to the stored type's guid, not the
                            // incoming type's, so the metadata row links to the type already in
                            // the database.
                            selectedAttribute.ManagedElementTypeGuid = existing.ManagedElementTypeGuid;
                            metadataProvider.InsertManagedElementAttributeType(selectedAttribute);
                            // Metadata is inserted before the column is added; key attributes
                            // become non-nullable columns (isNullable = !IsKey), and all others
                            // allow NULL.
                            schemaProvider.AddColumn(schemaName, objType.TableName, selectedAttribute.AttributeName, DataTypeUtil.FromClrTypeName(selectedAttribute.DataType), !selectedAttribute.IsKey);
                        }

                    }

                    //delete residues columns that are not in new schema
                    foreach (var residueColumn in existingColumns)
                    {
                        // Residue columns lose their metadata row first, then their physical
                        // column.
                        metadataProvider.DeleteManagedElementAttributeType(residueColumn.ManagedElementAttributeTypeGuid);
                        schemaProvider.DropColumn(schemaName, existing.TableName, residueColumn.AttributeName);
                    }
                }
                else
                {
                    if (logger.IsDebugEnabled)
                        logger.DebugFormat("InstallUpdateCustomObjects - create: schema({0}) table({1}) type({2})",
                                        schemaName,
                                        objType.TableName,
                                        objType.TypeName);
       
                     
                    List<String> keyCols = new List<string>();
                    // The type's metadata row is written before its table is created and before
                    // any columns are added.
                    metadataProvider.InsertManagedElementType(objType);
                    schemaProvider.CreateObjectTable(schemaName, objType.TableName);
                    // Columns are added in the order the type returns its attributes, with the
                    // same key/nullability rule used in the update branch.
                    foreach (var selectedAttribute in objType.GetManagedElementAttributeTypes())
                    {
                        if (selectedAttribute.IsKey)
                            keyCols.Add(selectedAttribute.AttributeName);
                        schemaProvider.AddColumn(schemaName, objType.TableName, selectedAttribute.AttributeName,  DataTypeUtil.FromClrTypeName(selectedAttribute.DataType), !selectedAttribute.IsKey);
                    }
                }
            }

            //handled deleted custom event.
            foreach (var objType in existingObjs)
            {
                // Metadata is deleted unconditionally, while the table is dropped only when
                // TableExists reports it, so a missing table does not stop the cleanup.
                metadataProvider.DeleteManagedElementType(schemaName, objType.TableName);
                if (schemaProvider.TableExists(schemaName, objType.TableName))
                    schemaProvider.DropTable(schemaName, objType.TableName);
            }
        }

        /// <summary>
        /// Same reconcile pattern as InstallUpdateCustomObjects, but matched by Name, with the
        /// table name equal to the event name. It does not create the schema. A changed data type
        /// updates only the attribute metadata and does not throw. Every column it adds is
        /// nullable. The metadata cache is refreshed once more at the end.
        /// </summary>
        public static void InstallUpdateCustomEvents(List<CustomEventType> evnt, string schemaName, ISdkCustomSchemaProvider schemaProvider, ICustomEventMetadataProvider metadataProvider)
        {
            var existingEvents = metadataProvider.GetCustomEventTypes(schemaName);
            // Logs the number of incoming types and the number of stored types before any matching
            // removes them.
            if (logger.IsDebugEnabled) logger.DebugFormat(string.Format("InstallUpdateCustomEvents: schemaName({0}) evnt({1}) eventsToDelete({2})", schemaName, evnt.Count, existingEvents.Count));

            //first loop to CreateOrUpdate
            foreach (var eventType in evnt)
            {
                // Stored event types are matched on Name with exact string equality; only the
                // first match is used.
                var existing = existingEvents.FirstOrDefault(o => o.Name == eventType.Name);
                if (existing != null)
                {
                    logger.InfoFormat("InstallUpdateCustomEvents: upgrade CustomEventType(" + eventType.Name + ") Type" + existing.Name + ")");
                    existingEvents.Remove(existing);

                    //get columns
                    var existingColumns = existing.GetAttributes();
                    //update columns
                    foreach (var newColumn in eventType.GetAttributes())
                    {
                        var existingColumn = existingColumns.FirstOrDefault(cd => cd.Name == newColumn.Name);
                        if (existingColumn != null) //already exist. see if need type updateing.
                        {
                            if (existingColumn.DataType == newColumn.DataType)// no update
                            {
                                existingColumns.Remove(existingColumn);
                                continue;
                            }
                            else
                            {
                                // The stored attribute takes the new data type, its metadata row
                                // is updated and the cache for the schema is refreshed straight
                                // away; no column-altering call is made on schemaProvider here.
                                existingColumn.DataType = newColumn.DataType;
                                if (logger.IsDebugEnabled) logger.DebugFormat(string.Format("InstallUpdateCustomEvents: converting {0}.{1} from type {2} to {3}", eventType.Name, existingColumn.Name, existingColumn.DataType, newColumn.DataType));
                                metadataProvider.UpdateCustomEventAttributeType(existingColumn);
                                metadataProvider.RefreshCacheForSchema(schemaName);
                                existingColumns.Remove(existingColumn);
                            }
                        }
                        else  //it is a new column. add it
                        {
                            //add it to the metadata
                            existingColumn = new CustomEventAttributeType(existing.TypeGuid)
                            {
                                Name = newColumn.Name,
                                DataType = newColumn.DataType
                            };
                            // The new attribute is tied to the stored event type's TypeGuid; its
                            // metadata is inserted before the column is added, and the column is
                            // always nullable.
                            metadataProvider.InsertCustomEventAttributeType(existingColumn);
                            schemaProvider.AddColumn(schemaName, eventType.Name, existingColumn.Name, existingColumn.DataType, true);

                        }

                    }

                    //delete residues columns that are not in new schema
                    foreach (var residueColumn in existingColumns)
                    {
                        // Leftover attributes are deleted from metadata by their TypeGuid and then
                        // dropped from the table named after the stored event.
                        metadataProvider.DeleteCustomEventAttributeType(residueColumn.TypeGuid);
                        schemaProvider.DropColumn(schemaName, existing.Name, residueColumn.Name);
                    }
                }
                else
                {
                    // A new event type gets its metadata row first, then an events table named
                    // after the type, then one nullable column per attribute.
                    metadataProvider.InsertCustomEventType(eventType);
                    if (logger.IsDebugEnabled) logger.DebugFormat("InstallUpdateCustomEvents: create  " + schemaName + " " + eventType.Name);
                    schemaProvider.CreateEventsTable(schemaName, eventType.Name);
                    foreach (var selectedAttribute in eventType.GetAttributes())
                    {
                        schemaProvider.AddColumn(schemaName, eventType.Name, selectedAttribute.Name, selectedAttribute.DataType, true);
                    }
                }
            }

            //handled deleted custom event.
            foreach (var eventType in existingEvents)
            {
                // As for objects, metadata is always deleted, but the table is dropped only if it
                // exists.
                metadataProvider.DeleteCustomEventType(schemaName, eventType.Name);
                if (schemaProvider.TableExists(schemaName, eventType.Name))
                {
                    if (logger.IsDebugEnabled) logger.DebugFormat("InstallUpdateCustomEvents: delete " + schemaName + " " + eventType.Name);
                    schemaProvider.DropTable(schemaName, eventType.Name);
                }
            }
            // A final refresh makes the cache reflect every insert and delete made above.
            metadataProvider.RefreshCacheForSchema(schemaName);

        }


        /// <summary>
        /// Builds a new managed type with a freshly generated guid, so two calls for the same SDK
        /// type produce different guids. TableName and TypeName both come from the SDK TypeName,
        /// Category is 0, and the element guid column is named SyncGuid. Every attribute also gets
        /// a new guid and points to the new type's guid.
        /// </summary>
        public static ManagedElementType ToManagedElementType(SdkElementType sdkElementType, string schema)
        {
            ManagedElementType newType = new ManagedElementType()
            {
                ManagedElementTypeGuid = System.Guid.NewGuid(),
                Category = 0,
                IsSingleInstance = sdkElementType.IsSingleInstance,
                SchemaName = schema,
                TableName = sdkElementType.TypeName,
                TypeName = sdkElementType.TypeName
            };
            newType.ManagedElementGuidColumnName = "SyncGuid";
            foreach (var attribute in sdkElementType.GetSdkElementAttributeTypes())
            {
                // A key attribute whose CLR type maps to DataTypeEnum.String is stored as
                // nvarchar(128) with DataType "String128"; all other attributes keep the SDK's
                // SqlDataType and DataType.
                if (attribute.IsKey && DataTypeUtil.FromClrTypeName(attribute.DataType)== DataTypeEnum.String)
                    newType.AddManagedElementAttributeType(new ManagedElementAttributeType()
                    {
                        ManagedElementAttributeTypeGuid = System.Guid.NewGuid(),
                        ManagedElementTypeGuid = newType.ManagedElementTypeGuid,
                        AttributeName = attribute.AttributeName,
                        SqlDataType = "nvarchar(128)",
                        DataType = "String128",
                        IsArray = attribute.IsArray,
                        IsKey = attribute.IsKey
                    });
                else
                    newType.AddManagedElementAttributeType(new ManagedElementAttributeType()
                    {
                        ManagedElementAttributeTypeGuid = System.Guid.NewGuid(),
                        ManagedElementTypeGuid = newType.ManagedElementTypeGuid,
                        AttributeName = attribute.AttributeName,
                        SqlDataType = attribute.SqlDataType,
                        DataType = attribute.DataType,
                        IsArray = attribute.IsArray,
                        IsKey = attribute.IsKey
                    });
            }
            return newType;
        }

        /// <summary>
        /// Creates an event type named after the SDK TypeName in the given schema; each attribute
        /// is linked to newType.TypeGuid and has its CLR type name converted through
        /// DataTypeUtil.FromClrTypeName.
        /// </summary>
        public static CustomEventType ToCustomEventType(SdkEventType sdkEventType, string schema)
        {
            CustomEventType newType = new CustomEventType()
            {
                Name = sdkEventType.TypeName,
                Schema = schema
            };
            foreach (var attribute in sdkEventType.SdkEventAttributeTypes)
                newType.AddAttribute(new CustomEventAttributeType(newType.TypeGuid)
                {
                    Name = attribute.AttributeTypeName,
                    DataType = DataTypeUtil.FromClrTypeName(attribute.DataType)
                });

            return newType;
        }

        /// <summary>
        /// Passing an empty list means every missing type is built from the SDK definition by
        /// ToManagedElementType.
        /// </summary>
        public static void MigrateCustomObjectData(Guid pluginGuid, string schema, ISdkElementDataProvider oldDataProvider, ISdkCustomSchemaProvider schemaProvider, IManagedElementDataProvider newDataProvider)
        {
            MigrateCustomObjectData(pluginGuid, schema, oldDataProvider, schemaProvider, newDataProvider, new List<ManagedElementType>());
        }

        /// <summary>
        /// For each SDK type of the plugin, this looks up the managed type and creates it if
        /// absent. A definition in existingCustomObjectDef with the same TypeName is preferred. It
        /// then ensures the table exists, and finally inserts every old element converted against
        /// that type.
        /// </summary>
        public static void MigrateCustomObjectData(Guid pluginGuid, string schema, ISdkElementDataProvider oldDataProvider, ISdkCustomSchemaProvider schemaProvider,
            IManagedElementDataProvider newDataProvider, List<ManagedElementType> existingCustomObjectDef)
        {
            var sdkTypes = oldDataProvider.GetSdkElementTypeDefinitions(pluginGuid);

            // If the schema does not already exist create it.
            if (!schemaProvider.SchemaExists(schema))
                schemaProvider.CreateSchema(schema);

            foreach (var type in sdkTypes)
            {
                ManagedElementType newType = null;
                // Only ManagedElementTypeMissingException is treated as "type absent"; any other
                // exception from the lookup escapes the method.
                try
                {
                    newType = newDataProvider.GetManagedElementType(schema, type.TypeName);
                }
                catch (ManagedElementTypeMissingException)
                {
                }

                if (newType == null) // Missing type - need create
                {
                    var existingType = existingCustomObjectDef.FirstOrDefault(cod=>cod.TypeName==type.TypeName);
                    if(existingType==null)
                    {
                        newDataProvider.InsertManagedElementType(ToManagedElementType(type, schema));
                        // The freshly built type is read back from the provider, so the instance
                        // used below is the stored one.
                        newType = newDataProvider.GetManagedElementType(schema, type.TypeName);
                    }else  //found, use the existing objectdef to convert to managedelement type
                    {
                        newDataProvider.InsertManagedElementType(existingType);
                        // A supplied definition is inserted and used as-is, without being read
                        // back.
                        newType = existingType;
                    }
                }
                                // The table is named by TypeName and is created only when absent;
                                // an existing table keeps its current columns, and no columns are
                                // added to it.
                                if(!schemaProvider.TableExists(schema, newType.TypeName))
                                {
                                    schemaProvider.CreateObjectTable(schema, newType.TypeName);
                                    // Add new columns to the data table.
                                    foreach (var attribute in newType.GetManagedElementAttributeTypes())
                                        schemaProvider.AddColumn(schema, newType.TypeName, attribute.AttributeName, DataTypeUtil.FromClrTypeName(attribute.DataType), !attribute.IsKey);
                                }
                // Each old element is converted with ToManagedElementData against newType, so
                // attribute guids and value casts follow the managed definition.
                foreach (var obj in oldDataProvider.GetSdkElementsByType(pluginGuid, type.TypeName))
                {
                    newDataProvider.InsertManagedElement(ToManagedElementData(newType, obj));
                }
            }
        }

        /// <summary>
        /// Event counterpart of MigrateCustomObjectData. It ensures the schema exists, then for
        /// each SDK event type of the plugin it ensures the metadata and the table exist, then
        /// copies the old events.
        /// </summary>
        public static void MigrateCustomEventData(Guid pluginGuid, string schema, ISdkEventDataProvider oldDataProvider, ISdkCustomSchemaProvider schemaProvider,
            ICustomEventDataProvider newDataProvider, ICustomEventMetadataProvider newMetadataProvider)
        {
            List<SdkEventType> eventTypes = oldDataProvider.GetEventDefinitions(pluginGuid);

            // If the schema does not already exist create it.
            if (!schemaProvider.SchemaExists(schema))
                schemaProvider.CreateSchema(schema);

            foreach (SdkEventType eventType in eventTypes)
            {
                CustomEventType newType = null;
                // Any exception from the lookup is caught and treated as a missing type, after
                // which a new type is inserted and read back.
                try
                {
                    newType = newMetadataProvider.GetCustomEventType(schema, eventType.TypeName);

                }
                catch (Exception)
                { }

                if (newType == null) // Missing type - need create
                {
                    newMetadataProvider.InsertCustomEventType(ToCustomEventType(eventType, schema));
                    newType = newMetadataProvider.GetCustomEventType(schema, eventType.TypeName);
                }
                // Table existence and columns are based on the SDK event definition rather than
                // newType; all added columns are nullable.
                if(!schemaProvider.TableExists(schema, eventType.TypeName))
                {
                    schemaProvider.CreateEventsTable(schema, eventType.TypeName);
                    foreach (var attribute in eventType.SdkEventAttributeTypes)
                        schemaProvider.AddColumn(schema, eventType.TypeName, attribute.AttributeTypeName, DataTypeUtil.FromClrTypeName(attribute.DataType), true);
                }
                
                var events = oldDataProvider.GetEvents(pluginGuid, eventType.TypeName);
                // Events are inserted only when the returned result holds at least one table.
                if(events.Tables.Count>0)
                    newDataProvider.InsertCustomEvents(newType, MWCustomEvent.ToCustomEvents(events, eventType.TypeName));
            }
        }

        /// <summary>
        /// Copies the element header fields and links the result to meType's name and guid.
        /// DateCreated is set to DateTime.MinValue for every attribute, and each value is cast to
        /// the data type declared for that attribute in meType.
        /// </summary>
        public static ManagedElementSpecification ToManagedElementData(ManagedElementType meType, SdkElementSpecification data)
        {
            ManagedElementSpecification newData = new ManagedElementSpecification()
            {
                ObjectGuid = data.DeviceGuid,
                DateDiscovered = data.DateDiscovered,
                ChangeType = data.ChangeType,
                ManagedElementGuid = data.SdkElementGuid,
                ManagedElementType = meType.TypeName,
                ManagedElementTypeGuid = meType.ManagedElementTypeGuid
            };

            // RowVersion is given a new 8-byte array rather than being copied from the source
            // element.
            newData.RowVersion = new byte[8];
            foreach (var attribute in data.Attributes)
            {
                // Attributes are matched by exact, case-sensitive name, and First throws
                // InvalidOperationException if meType has no attribute with that name.
                var meAtType = meType.GetManagedElementAttributeTypes().First(at => at.AttributeName.Equals(attribute.AttributeName));
                newData.AddAttribute(
                    new ManagedElementAttributeSpecification()
                    {
                        AttributeName = attribute.AttributeName,
                        DateCreated = DateTime.MinValue,
                        DateModified = attribute.DateModified,
                        ManagedElementAttributeTypeGuid = meAtType.ManagedElementAttributeTypeGuid,
                        // Cast the value to the type specified in the new managed element type.
                        Value = DataTypeUtil.CastValue(attribute.Value, meAtType.DataType)
                    });
            }

            return newData;
        }


    }

}
