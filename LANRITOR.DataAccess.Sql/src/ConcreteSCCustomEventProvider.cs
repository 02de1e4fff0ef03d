/*
 * Stores custom event type definitions in dbo.CustomEventType and dbo.CustomEventAttributeType,
 * and reads and writes the events themselves in a per-type table named "[schema].[type]". Each
 * type lookup runs two SELECTs in one batch: the first result set gives the type and the second
 * gives its attributes. Nothing is cached, so every event query and every delete loads the type
 * from the database again. Event queries use the loaded type in two ways: its schema and name
 * build the table name, and its attribute names pick which columns become event properties.
 * Inserting or deleting a type also registers or unregisters its event table through the
 * DBM_EX_Config stored procedures. Event rows are written by bulk copy, with CustomEventBulkCopy
 * as the row source.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LANRITOR.Common;

namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// Serves both interfaces from one provider: the metadata side handles type and attribute
    /// definitions, and the data side handles event rows in each type's own table.
    /// </summary>
    public class ConcreteSCCustomEventProvider : ICustomEventMetadataProvider, ICustomEventDataProvider
    {

        /// <summary>
        /// Every query and command of this instance goes through this provider, except
        /// InsertCustomEvents, which creates its own.
        /// </summary>
        private readonly SqlDataProvider sqlDataProvider = new SqlDataProvider();

        public ConcreteSCCustomEventProvider()
        {
           
        }

        #region ICustomEventProvider Members

        /// <summary>
        /// Maps one dbo.CustomEventType row. The Guid cast needs a non-null key column. TypeName
        /// and SchemaName use "as string", so a DBNull in either becomes null instead of throwing.
        /// The type starts with no attributes; callers add them from the second result set.
        /// </summary>
        private CustomEventType ReadEventType(DataRow row)
        {
            return new CustomEventType((Guid)row["CustomEventTypeGuid"],row["TypeName"] as string,row["SchemaName"] as string);
        }

        /// <summary>
        /// Maps one dbo.CustomEventAttributeType row. Unlike ReadEventType, every column is hard
        /// cast here, so a DBNull name or guid throws. DataTypeID goes through Convert.ToInt16
        /// before the enum cast, so the column may come back as any integer type whose value fits
        /// in 16 bits.
        /// </summary>
        private CustomEventAttributeType ReadEventAttributeType(DataRow row)
        {
            return new CustomEventAttributeType((Guid)row["CustomEventTypeGuid"], (Guid)row["CustomEventAttributeTypeGuid"], (string)row["AttributeTypeName"], (DataTypeEnum)Convert.ToInt16(row["DataTypeID"]));
        }

        #region Selectors

        public CustomEventType GetCustomEventType(Guid customEventTypeGuid)
        {
            var data = sqlDataProvider.ExecuteDataset(CommandType.Text, @"
                SELECT * FROM dbo.CustomEventType WHERE CustomEventTypeGuid=@typeGuid;

                SELECT * FROM dbo.CustomEventAttributeType WHERE CustomEventTypeGuid=@typeGuid;
                                ", new SqlParameter("typeGuid", customEventTypeGuid));

            // An unknown guid returns null rather than an empty type.
            if (data.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            // Only the first row of the type result set is read.
            var eventType = ReadEventType(data.Tables[0].Rows[0]);

            foreach (DataRow row in data.Tables[1].Rows)
            {
                eventType.AddAttribute(ReadEventAttributeType(row));
            }

            return eventType;

        }

        /// <summary>
        /// The second result set holds the attributes of every type in the schema, so each type's
        /// share is picked out in memory below. A schema with no types gives an empty list, not
        /// null.
        /// </summary>
        public List<CustomEventType> GetCustomEventTypes(string schemaName)
        {
            var data = sqlDataProvider.ExecuteDataset(CommandType.Text, @"
                SELECT * FROM dbo.CustomEventType WHERE SchemaName=@schema;

                SELECT * FROM dbo.CustomEventAttributeType WHERE CustomEventTypeGuid IN (SELECT CustomEventTypeGuid FROM dbo.CustomEventType WHERE SchemaName=@schema);
                                ", new SqlParameter("schema", schemaName));

            List<CustomEventType> eventTypes = new List<CustomEventType>();
            foreach (DataRow dataRow in data.Tables[0].Rows)
            {
                var eventType = ReadEventType(dataRow);

                // DataTable.Select filters the attribute rows in memory. The guid is written into
                // the filter expression as a quoted literal, as in CustomEventTypeGuid = '<guid>'.
                foreach (DataRow attRow in data.Tables[1].Select(string.Format("CustomEventTypeGuid = '{0}'",eventType.TypeGuid)))
                {                
                    eventType.AddAttribute(ReadEventAttributeType(attRow));
                }
                eventTypes.Add(eventType);
            }

            return eventTypes;
        }

        /// <summary>
        /// tableName is the type name, and the same name is used for the type's event table. The
        /// result has the same two-result-set shape as the guid lookup.
        /// </summary>
        public CustomEventType GetCustomEventType(string schemaName, string tableName)
        {
            var data = sqlDataProvider.ExecuteDataset(CommandType.Text, @"
               SELECT * FROM dbo.CustomEventType WHERE SchemaName=@schema and TypeName=@type;
                
               SELECT * FROM dbo.CustomEventAttributeType WHERE CustomEventTypeGuid IN (SELECT CustomEventTypeGuid FROM dbo.CustomEventType WHERE SchemaName=@schema and TypeName=@type);
                               ", new SqlParameter("schema", schemaName),
                                                                       new SqlParameter("type", tableName));

            // No type with this schema and name returns null.
            if (data.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            // The first matching type row becomes the type, and every attribute row returned is
            // added to it.
            var eventType = ReadEventType(data.Tables[0].Rows[0]);

            foreach (DataRow row in data.Tables[1].Rows)
            {
                eventType.AddAttribute(ReadEventAttributeType(row));
            }

            return eventType;
        }

        #endregion


        #region Updates/Inserts/Deletes

        /// <summary>
        /// Runs three steps in order: the type row, then one row per attribute, then registration
        /// of the event table through DBM_EX_Config_insert with "Timestamp" as its time column.
        /// </summary>
        public void InsertCustomEventType(CustomEventType customEventType)
        {
            sqlDataProvider.ExecuteNonQuery(CommandType.Text,
                                @"INSERT INTO dbo.CustomEventType(CustomEventTypeGuid,TypeName,SchemaName)
                                VALUES(@eventTypeGuid, @typeName, @schemaName);",
                                new SqlParameter("eventTypeGuid", customEventType.TypeGuid),
                                new SqlParameter("typeName", customEventType.Name),
                                new SqlParameter("schemaName", customEventType.Schema)
            );                     

            // Each attribute is inserted with its own CustomEventTypeGuid, not this type's guid,
            // so attributes must already carry the owning type's guid.
            foreach (var attributeType in customEventType.GetAttributes())
            {
                InsertCustomEventAttributeType(attributeType);
            }

            // The procedure receives the bracketed, escaped name; for example, schema dbo and type
            // Login give "[dbo].[Login]".
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@EXTableName", GetFullyQualifiedTableName(customEventType)));
            parms.Add(new SqlParameter("@TimeColumn", "Timestamp"));
            sqlDataProvider.ExecuteNonQuery(CommandType.StoredProcedure, "[dbo].[DBM_EX_Config_insert]", parms.ToArray());
        }

        public void InsertCustomEventAttributeType(CustomEventAttributeType customEventAttributeType)
        {
            sqlDataProvider.ExecuteNonQuery(CommandType.Text,
                                @"INSERT INTO dbo.CustomEventAttributeType(CustomEventAttributeTypeGuid,CustomEventTypeGuid,AttributeTypeName,DataTypeID)
                                 VALUES (@atg,@etg,@name,@datatype);",
                                new SqlParameter("atg", customEventAttributeType.TypeGuid), 
                                new SqlParameter("etg", customEventAttributeType.CustomEventTypeGuid),
                                new SqlParameter("@name",customEventAttributeType.Name),
                                new SqlParameter("datatype",customEventAttributeType.DataType)
                              );
        }

        /// <summary>
        /// Updates name and schema by guid, then each attribute by its own guid. Only existing
        /// attribute rows change. An attribute without a row matches nothing in the UPDATE and is
        /// not inserted, and attribute rows no longer on the type are left in place.
        /// </summary>
        public void UpdateCustomEventType(CustomEventType customEventType)
        {
            sqlDataProvider.ExecuteNonQuery(CommandType.Text,
                                @"UPDATE dbo.CustomEventType SET TypeName = @typeName, SchemaName = @schemaName
                                WHERE CustomEventTypeGuid = @eventTypeGuid;",
                                new SqlParameter("eventTypeGuid", customEventType.TypeGuid),
                                new SqlParameter("typeName", customEventType.Name),
                                new SqlParameter("schemaName", customEventType.Schema)
            );

            foreach (var attributeType in customEventType.GetAttributes())
            {
                UpdateCustomEventAttributeType(attributeType);
            }
        }

        /// <summary>
        /// Only the name and data type change; the owning type guid column is not touched.
        /// </summary>
        public void UpdateCustomEventAttributeType(CustomEventAttributeType customEventAttributeType)
        {
            sqlDataProvider.ExecuteNonQuery(CommandType.Text,
                                @"UPDATE dbo.CustomEventAttributeType SET AttributeTypeName = @name, DataTypeID = @datatype
                                 WHERE CustomEventAttributeTypeGuid = @atg;",
                                new SqlParameter("atg", customEventAttributeType.TypeGuid),
                                new SqlParameter("@name", customEventAttributeType.Name),
                                new SqlParameter("datatype", customEventAttributeType.DataType)
                              );
        }

        /// <summary>
        /// Types are read from the database on every call, so there is no cache to refresh.
        /// </summary>
        public void RefreshCacheForSchema(string schemaName)
        {
        }

        /// <summary>
        /// Reloads the type to learn its attribute guids, and returns quietly if no type matches.
        /// The order is: attribute rows, then the type row, then unregistering the event table.
        /// </summary>
        public void DeleteCustomEventType(string schemaName, string tableName)
        {
            var eventType = GetCustomEventType(schemaName, tableName);
            if (eventType == null)
            {
                return;
            }
            foreach (var attributeType in eventType.GetAttributes())
            {
                DeleteCustomEventAttributeType(attributeType.TypeGuid);
            }
            // The type row is deleted by schema and name, not by guid.
            sqlDataProvider.ExecuteNonQuery(CommandType.Text,
                                            "DELETE FROM dbo.CustomEventType WHERE SchemaName=@s and TypeName=@t",
                                            new SqlParameter("s", schemaName),
                                            new SqlParameter("t", tableName));


            // Builds the same escaped "[schema].[type]" string that InsertCustomEventType
            // registered, so the procedure receives a matching name.
            sqlDataProvider.ExecuteNonQuery(CommandType.StoredProcedure,
                                            "[dbo].[DBM_EX_Config_delete]",
                                           new SqlParameter("@EXTableName", GetFullyQualifiedTableName(schemaName, tableName)));                                
        }

        /// <summary>
        /// Removes one attribute row by guid. A guid with no row deletes nothing.
        /// </summary>
        public void DeleteCustomEventAttributeType(Guid customEventAttributeTypeGuid)
        {
            sqlDataProvider.ExecuteNonQuery(CommandType.Text, "DELETE FROM dbo.CustomEventAttributeType WHERE CustomEventAttributeTypeGuid=@g", new SqlParameter("g", customEventAttributeTypeGuid));
        }

        /// <summary>
        /// Unregistering runs first because it enumerates the types through GetCustomEventTypes,
        /// which reads the type rows that the batch below deletes.
        /// </summary>
        public void DeleteCustomEventTypes(string schemaName)
        {
            foreach (CustomEventType myCustomEvent in GetCustomEventTypes(schemaName))
            {
                sqlDataProvider.ExecuteNonQuery(CommandType.StoredProcedure,
                                         "[dbo].[DBM_EX_Config_delete]",
                                         new SqlParameter("@EXTableName", GetFullyQualifiedTableName(myCustomEvent)));
            }

            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@SchemaName", schemaName));
            // One batch deletes attribute rows before type rows, since the attribute subquery
            // finds its guids through the type rows of the schema.
            sqlDataProvider.ExecuteNonQuery(CommandType.Text, @"
                DELETE FROM
	                [dbo].[CustomEventAttributeType]
                WHERE
	                [CustomEventTypeGuid]
                IN
                (
	                SELECT 
		                [CustomEventTypeGuid]
	                FROM
		                [dbo].[CustomEventType]
	                WHERE
		                [SchemaName] = @SchemaName
                )

                DELETE FROM
	                [dbo].[CustomEventType]
                WHERE
	                [SchemaName] = @SchemaName
            ", new SqlParameter("SchemaName", schemaName));
        }

        #endregion





 

        #endregion

        #region ICustomEventDataProvider Members

        /// <summary>
        /// Returns events of one type whose Timestamp is in [from, to] (BETWEEN includes both
        /// ends). Each event's device must be in fn_Permissions_UserDeviceIDs for the user and must
        /// join to the given site in ApprovedSite_All. An unknown type yields an empty list, not
        /// null.
        /// </summary>
        public List<MWCustomEvent> GetCustomEventsForSite(Guid siteGuid, string schemaName, string eventName, string propertyFilter, DateTime from, DateTime to, int userID, bool isAdmin)
        {
            List<MWCustomEvent> events = new List<MWCustomEvent>();
            CustomEventType cet = GetCustomEventType(schemaName,eventName);
            if (cet != null)
            {

                // All values are bound as parameters. Only the escaped table name and the property
                // filter are written into the SQL text.
                var spParams = new List<SqlParameter>();
                spParams.Add(new SqlParameter("@UserID", userID));
                spParams.Add(new SqlParameter("@IsAdmin", isAdmin));
                spParams.Add(new SqlParameter("@From", from));
                spParams.Add(new SqlParameter("@To", to));
                spParams.Add(new SqlParameter("@SiteGuid", siteGuid));

                var fullyQualifiedEventTableName = GetFullyQualifiedTableName(cet);

                string sqlQuery = string.Format(@"
                SELECT 
                    * 
                FROM 
                   {0}
                INNER JOIN 
                    dbo.fn_Permissions_UserDeviceIDs(@UserID, @IsAdmin, null) as uDevices ON {0}.DeviceGuid = uDevices.DeviceGuid
                INNER JOIN
                    [dbo].[ApprovedSite_All] Sites ON uDevices.SiteGuid = Sites.GUID
                WHERE
                    {0}.Timestamp BETWEEN @From AND @To
                AND
                    Sites.GUID= @SiteGuid", fullyQualifiedEventTableName);

                // The filter is raw SQL appended after "AND", so it must be a complete condition
                // over the joined columns. For example, "Severity > 3" produces "... Sites.GUID=
                // @SiteGuid AND Severity > 3", with line breaks around AND.
                if (!string.IsNullOrEmpty(propertyFilter))
                {
                    sqlQuery+= CreatePropertyFilter(sqlQuery,propertyFilter);
                }

                // Each row becomes one event through CreateCustomEvent, and the reader is disposed
                // once all rows are read.
                using (var reader = sqlDataProvider.ExecuteReader(CommandType.Text, sqlQuery, spParams.ToArray()))
                {
                    while (reader.Read())
                    {
                        events.Add(CreateCustomEvent(cet, reader));
                    } 
                }
            }

            return events;
        }

        /// <summary>
        /// Works like the site query, but limited to one device. That device must still be in the
        /// user's permitted set, or no rows come back.
        /// </summary>
        public List<MWCustomEvent> GetCustomEventsForDevice(Guid deviceGuid, string schemaName, string eventName, string propertyFilter, DateTime from, DateTime to, int userID, bool isAdmin)
        {
            List<MWCustomEvent> events = new List<MWCustomEvent>();
            CustomEventType cet = GetCustomEventType(schemaName, eventName);
            if (cet != null)
            {

                var spParams = new List<SqlParameter>();
                spParams.Add(new SqlParameter("@UserID", userID));
                spParams.Add(new SqlParameter("@IsAdmin", isAdmin));
                spParams.Add(new SqlParameter("@From", from));
                spParams.Add(new SqlParameter("@To", to));
                spParams.Add(new SqlParameter("@DeviceGuid", deviceGuid));

                var fullyQualifiedEventTableName = GetFullyQualifiedTableName(cet);

                string sqlQuery = string.Format(@"
                SELECT 
                    * 
                FROM 
                   {0}
                INNER JOIN 
                    dbo.fn_Permissions_UserDeviceIDs(@UserID, @IsAdmin, null) as uDevices ON {0}.DeviceGuid = uDevices.DeviceGuid               
                WHERE
                    {0}.Timestamp BETWEEN @From AND @To
                AND
                    uDevices.DeviceGuid = @DeviceGuid", fullyQualifiedEventTableName);

                if (!string.IsNullOrEmpty(propertyFilter))
                {
                    sqlQuery += CreatePropertyFilter(sqlQuery, propertyFilter);
                }

                using (var reader = sqlDataProvider.ExecuteReader(CommandType.Text, sqlQuery, spParams.ToArray()))
                {
                    while (reader.Read())
                    {
                        events.Add(CreateCustomEvent(cet, reader));
                    }
                }
            }

            return events;
        }

        /// <summary>
        /// Has no site or device limit: it returns every event of the type in the time range on any
        /// device the user may see.
        /// </summary>
        public List<MWCustomEvent> GetCustomEvents(string schemaName, string eventName, string propertyFilter, DateTime from, DateTime to, int userID, bool isAdmin)
        {
            List<MWCustomEvent> events = new List<MWCustomEvent>();
            CustomEventType cet = GetCustomEventType(schemaName,eventName);
            if (cet != null)
            {

                var spParams = new List<SqlParameter>();
                spParams.Add(new SqlParameter("@UserID", userID));
                spParams.Add(new SqlParameter("@IsAdmin", isAdmin));
                spParams.Add(new SqlParameter("@From", from));
                spParams.Add(new SqlParameter("@To", to));

                var fullyQualifiedEventTableName = GetFullyQualifiedTableName(cet);

                string sqlQuery = string.Format(@"
                SELECT 
                    * 
                FROM 
                   {0}
                INNER JOIN 
                    dbo.fn_Permissions_UserDeviceIDs(@UserID, @IsAdmin, null) as uDevices ON {0}.DeviceGuid = uDevices.DeviceGuid
                WHERE
                    {0}.Timestamp BETWEEN @From AND @To", fullyQualifiedEventTableName);

                if (!string.IsNullOrEmpty(propertyFilter))
                {
                    sqlQuery += CreatePropertyFilter(sqlQuery, propertyFilter);
                }

                using (var reader = sqlDataProvider.ExecuteReader(CommandType.Text, sqlQuery, spParams.ToArray()))
                {
                    while (reader.Read())
                    {
                        events.Add(CreateCustomEvent(cet, reader));
                    } 
                }
            }

            return events;
        }

        /// <summary>
        /// Returns only the joining text: a newline, AND, a newline, then the filter. The caller
        /// appends it to the query.
        /// </summary>
        private string CreatePropertyFilter(string sqlQuery, string propertyFilter)
        {
            return string.Concat(Environment.NewLine, "AND", Environment.NewLine, propertyFilter);
        }

        /// <summary>
        /// Public form used for the event table name, for example as the bulk copy destination.
        /// </summary>
        public string GetFullyQualifiedTableName(CustomEventType cet)
        {
            return GetFullyQualifiedTableName(cet.Schema, cet.Name);
        }

        private string GetFullyQualifiedTableName(string schemaName, string tableName)
        {
            return String.Format("[{0}].[{1}]",EscapeIdentifier(schemaName),EscapeIdentifier(tableName));
        }

        /// <summary>
        /// Doubles each ']' so the name can close its bracket only at the end. For example, schema
        /// "dbo" and name "a]b" give "[dbo].[a]]b]". A null name stays null.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }

        /// <summary>
        /// Builds one event from the reader's current row. The Timestamp column must be non-null
        /// for the DateTime cast. Every attribute name must exist as a column in the result, or the
        /// reader indexer throws. NULL values are left out of Properties, so a missing key means
        /// NULL. Duplicate attribute names make Properties.Add throw.
        /// </summary>
        private MWCustomEvent CreateCustomEvent(CustomEventType cet, IDataReader dataReader)
        {
            MWCustomEvent me = new MWCustomEvent();
            me.Name = cet.Name;
            me.TimeCreated = (DateTime)dataReader["Timestamp"];

            me.Properties = new Dictionary<string, object>();
            foreach (var att in cet.GetAttributes())
            {
                Object propval = dataReader[att.Name];
                if (propval == null || propval == DBNull.Value)
                {
                    continue;
                }
                me.Properties.Add(att.Name, propval);
            }
            return me;
        }

        #endregion

        #region CustomEventProvider Members

        /// <summary>
        /// Writes all events of the type in one bulk copy. CustomEventBulkCopy supplies DBNull for
        /// the first column, then DeviceGuid and TimeCreated. Every further column is taken from
        /// Properties by name, with DBNull when the key is absent.
        /// </summary>
        public void InsertCustomEvents(CustomEventType customEventType, List<MWCustomEvent> customEvents)
        {
            SqlDataProvider dataProvider = new SqlDataProvider();

            using (var sqlBulkCopy = dataProvider.CreateSqlBulkCopy())
            {
                // Column positions come from INFORMATION_SCHEMA in the reader's constructor and
                // are cached per "schema.name" in a static dictionary, so columns added after the
                // first insert of a type are not seen.
                var cer = new CustomEventBulkCopy(customEventType, customEvents.ToArray());
                sqlBulkCopy.DestinationTableName = GetFullyQualifiedTableName(customEventType);
                sqlBulkCopy.WriteToServer(cer);
            }
        }

        #endregion
    }
}
