/*
 * Stores and loads SdkElement rows, their attribute data and the type definitions behind them in
 * SQL Server, using the SqlDataProvider base, stored procedures and inline queries. A type
 * definition is one SdkElementType row plus its SdkElementAttributeType rows.
 * SynchronizeSdkElementTypes compares the definitions stored for a plugin with the ones it is
 * given: it adds new types and attributes, deletes removed ones, and throws when a definition has
 * changed. Element reads go through ReadMany, where CreateObject, ShouldCloseRecord and FillObject
 * fold several joined rows, one per attribute, into one SdkElementSpecification. Bulk inserts
 * stream arrays through the nested SqlBulkCopyReader classes, writing elements first and attribute
 * data second, and several single-row writes run in a ReadCommitted TransactionScope that joins
 * any ambient transaction.
 */
using LANRITOR.Common;
using System;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;
using System.Transactions;
using System.Linq;
using IsolationLevel = System.Transactions.IsolationLevel;

namespace LANRITOR.DataAccess.Sql.Sdk
{
    public class SCSdkElementDataProvider : SqlDataProvider<SdkElementSpecification>, ISdkElementDataProvider, ISdkElementSCDataProvider
    {
        /// <summary>
        /// Builds a parameter for a nullable string column, so the insert and update methods can
        /// pass a missing attribute value without special handling.
        /// </summary>
        private SqlParameter CreateParameter(string name, string value)
        {
            if (value == null)
            {
                // A SqlParameter whose value is null counts as not supplied, so DBNull.Value is
                // used instead to make the column receive SQL NULL.
                return new SqlParameter(name, DBNull.Value);
            }
            else
            {
                return new SqlParameter(name, value);
            }
        }

        /// <summary>
        /// Each constructor only passes its argument to SqlDataProvider, which decides what
        /// connection or transaction the inherited Execute methods use.
        /// </summary>
        public SCSdkElementDataProvider() : base() { }

        public SCSdkElementDataProvider(SqlConnection connection) : base(connection) { }

        public SCSdkElementDataProvider(SqlTransaction transaction) : base(transaction) { }

        public SCSdkElementDataProvider(String connectionString) : base(connectionString) { }

        /// <summary>
        /// Computes an MD5 hash over the attribute data of one element type on one device, as
        /// returned by the checksum procedure. A caller can compare two results to tell whether the
        /// stored data changed without reading every element.
        /// </summary>
        public Byte[] CalculateChecksumBySdkElementTypeForDevice(Guid deviceGuid, int SdkElementTypeID)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@DeviceGuid", deviceGuid));
            parameters.Add(new SqlParameter("@SdkElementTypeID", SdkElementTypeID));

            Byte[] md5Hash;
            // The hash is taken inside the using block because ChecksumDataProvider reads straight
            // from the open reader. The reader is disposed as soon as the block ends.
            using (var reader = this.ExecuteReader(CommandType.StoredProcedure, "dbo.SdkElementAttributeData_getForDeviceChecksum", parameters.ToArray()))
            {
                ChecksumDataProvider checksumDataProvider = new ChecksumDataProvider();
                md5Hash = checksumDataProvider.GetMD5Hash(reader);
            }
            return md5Hash;
        }

        /// <summary>
        /// Replaces every stored element of one type on one device with the given list. Because the
        /// delete and the reinsert share one transaction scope, a failure during the insert keeps
        /// Complete from running, so the work enlisted in the scope is rolled back instead of
        /// committed. An empty list is valid: the delete still runs and InsertSdkElements returns
        /// at once, so the device ends up with no elements of that type.
        /// </summary>
        public void ResynSdkElements(Guid deviceGuid, int SdkElementTypeID, List<SdkElementSpecification> SdkElements)
        {
            TransactionOptions transactionOptions = new TransactionOptions();
            // ReadCommitted is set explicitly. A TransactionScope built without options defaults
            // to Serializable.
            transactionOptions.IsolationLevel = IsolationLevel.ReadCommitted;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@DeviceGuid", deviceGuid));
                parameters.Add(new SqlParameter("@SdkElementTypeID", SdkElementTypeID));

                // The delete must come before the insert, so that rows being reinserted do not
                // collide with the old rows for the same device and type.
                this.ExecuteNonQuery(CommandType.StoredProcedure, "dbo.SdkElement_delete_forDeviceAndElementType", parameters.ToArray());

                // SdkElements must not be null here: ToArray is called on it before
                // InsertSdkElements can apply its own null check.
                InsertSdkElements(SdkElements.ToArray());

                // If any step above throws, Complete is never reached and disposing the scope
                // aborts the transaction.
                scope.Complete();
            }
        }

        public void CheckConstraints(int SdkElementTypeID, Guid deviceGuid)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@SdkElementTypeID", SdkElementTypeID));
            parameters.Add(new SqlParameter("@deviceGuid", deviceGuid));

            string query = @" 
           	    Declare @isSingleInstance bit
                Declare @checkFailed bit
                SET @checkFailed = 0;

                SELECT  
                    @isSingleInstance = IsSingleInstance 
                FROM
                    SdkElementType 
                WHERE
                    SdkElementTypeID = @SdkElementTypeID

                if @isSingleInstance = 1
                BEGIN                
                    SELECT @checkFailed = (CASE WHEN Count(*) > 1 THEN 1 ELSE 0 END) FROM SdkElement WHERE DeviceGuid = @deviceGuid AND SdkElementTypeID = @SdkElementTypeID
                END

                SELECT @checkFailed;";


            // The batch's final SELECT gives a single bit, so Convert.ToBoolean maps 1 to true and
            // 0 to false.
            bool checkFailed = Convert.ToBoolean(this.ExecuteScalar(CommandType.Text, query, parameters.ToArray()));

            if (checkFailed)
            {
                throw new SdkElementSingleInstanceException();
            }

        }

        /// <summary>
        /// Looks up a type's ID by plugin and type name, and throws SdkElementTypeNotFoundException
        /// when there is no match. InsertSdkElementType depends on that exception to learn that a
        /// type is missing, so it must stay the not-found signal.
        /// </summary>
        public int GetSdkElementTypeID(Guid pluginGuid, String sdkElementTypeName)
        {

            String query = @"
                Select
                    SdkElementTypeID
                from
                    SdkElementType
                where
                        PluginGuid = @PluginGuid
                    and ElementTypeName = @ElementTypeName";

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@PluginGuid", pluginGuid));
            parameters.Add(new SqlParameter("@ElementTypeName", sdkElementTypeName));

            // Runs on a separate SqlDataProvider instance rather than this one, so it does not use
            // the connection or transaction given to this object's constructor.
            Object sdkElementTypeID = new SqlDataProvider().ExecuteScalar(CommandType.Text, query, parameters.ToArray());
            // null covers the case where the query returns no row. DBNull covers a row whose
            // column is NULL. Both are reported as a missing type.
            if (sdkElementTypeID == null || sdkElementTypeID == DBNull.Value)
            {
                throw new SdkElementTypeNotFoundException();
            }
            return Convert.ToInt32(sdkElementTypeID);
        }

        /// <summary>
        /// Loads one type and its attribute types with a two-statement batch. Table 0 holds the
        /// type row and table 1 holds its attribute-type rows.
        /// </summary>
        public SdkElementType GetSdkElementTypeDefinition(int sdkElementTypeID)
        {
            String query = @"
                SELECT  
                    * 
                FROM
                    SdkElementType
                WHERE
                    SdkElementTypeID = @SdkElementTypeID

                SELECT  
                    *
                FROM
                    SdkElementAttributeType
                WHERE
                    SdkElementTypeID = @SdkElementTypeID";

            SqlParameter parameter = new SqlParameter("@SdkElementTypeID", sdkElementTypeID);
            DataSet dataset = new SqlDataProvider().ExecuteDataset(CommandType.Text, query, parameter);
            // Expects the type row to exist. When no row matches, Rows[0] throws rather than
            // returning null. The casts also expect the three columns to be non-null.
            SdkElementType sdkElementType = new SdkElementType((int)dataset.Tables[0].Rows[0]["SdkElementTypeID"], (String)dataset.Tables[0].Rows[0]["ElementTypeName"], (bool)dataset.Tables[0].Rows[0]["IsSingleInstance"]);

            // A type with no attribute types gives an empty table 1, and the type is returned
            // without attributes.
            foreach (DataRow row in dataset.Tables[1].Rows)
            {
               
                sdkElementType.AddSdkElementAttributeType(
                    new SdkElementAttributeType(
                        (int)row["SdkElementAttributeTypeID"],
                        (int)row["SdkElementTypeID"],
                        (String)row["AttributeTypeName"],
                        (bool)row["IsKey"],
                        (bool)row["IsArray"],
                        (string)row["DataType"],
                        (string)row["SqlDataType"]
                    )
                );
            }
            return sdkElementType;
        }

        /// <summary>
        /// Resolves the name to an ID first, so an unknown name throws
        /// SdkElementTypeNotFoundException before any definition query runs.
        /// </summary>
        public SdkElementType GetSdkElementTypeDefinition(Guid pluginGuid, string sdkElementTypeName)
        {
            int SdkElementTypeID = this.GetSdkElementTypeID(pluginGuid, sdkElementTypeName);

            return this.GetSdkElementTypeDefinition(SdkElementTypeID);
        }

        /// <summary>
        /// Name-based variant: it resolves the type ID, then calls the same procedure as the
        /// ID-based overload below. ReadMany uses CreateObject, ShouldCloseRecord and FillObject to
        /// group the joined rows into elements.
        /// </summary>
        public List<SdkElementSpecification> GetSdkElementsByType(Guid pluginGuid, Guid deviceGuid, String sdkElementTypeName)
        {
            int SdkElementTypeID = this.GetSdkElementTypeID(pluginGuid, sdkElementTypeName);

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@SdkElementTypeID", SdkElementTypeID));
            parameters.Add(new SqlParameter("@DeviceGuid", deviceGuid));
            return this.ReadMany(CommandType.StoredProcedure, "dbo.SdkElement_getElementTypeData_forDeviceGuid", parameters.ToArray());
        }

        /// <summary>
        /// Same read as the overload above, for callers that already hold the type ID.
        /// </summary>
        public List<SdkElementSpecification> GetSdkElementsByType(Guid deviceGuid, int sdkElementTypeID)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@SdkElementTypeID", sdkElementTypeID));
            parameters.Add(new SqlParameter("@DeviceGuid", deviceGuid));
            return this.ReadMany(CommandType.StoredProcedure, "dbo.SdkElement_getElementTypeData_forDeviceGuid", parameters.ToArray());
        }

        /// <summary>
        /// Deletes one element through a stored procedure, inside a ReadCommitted scope that joins
        /// any ambient transaction instead of starting a separate one.
        /// </summary>
        public void DeleteSdkElement(Guid SdkElementGuid)
        {

            SqlParameter parameter = new SqlParameter("@SdkElementGuid", SdkElementGuid);
            TransactionOptions transactionOptions = new TransactionOptions();
            transactionOptions.IsolationLevel = IsolationLevel.ReadCommitted;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
            {
                this.ExecuteNonQuery(CommandType.StoredProcedure, "dbo.SdkElement_delete", parameter);
                scope.Complete();
            }

        }

        /// <summary>
        /// An attribute row is identified by the pair of element guid and attribute type ID. Value
        /// and DateModified on the specification are not used here.
        /// </summary>
        public void DeleteSdkElementAttribute(SdkElementAttributeSpecification SdkElementAttribute)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@SdkElementGuid", SdkElementAttribute.SdkElementGuid));
            parameters.Add(new SqlParameter("@SdkElementAttributeTypeID", SdkElementAttribute.SdkElementAttributeTypeID));
            TransactionOptions transactionOptions = new TransactionOptions();
            transactionOptions.IsolationLevel = IsolationLevel.ReadCommitted;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
            {
                this.ExecuteNonQuery(CommandType.StoredProcedure, "dbo.SdkElementAttributeData_delete", parameters.ToArray());
                scope.Complete();
            }
        }

        /// <summary>
        /// Inserts one element and then one SdkElementAttributeData row per attribute, all in one
        /// scope. If any attribute insert fails, the element row is not committed on its own
        /// either.
        /// </summary>
        public void InsertSdkElement(SdkElementSpecification SdkElement)
        {
            TransactionOptions transactionOptions = new TransactionOptions();
            transactionOptions.IsolationLevel = IsolationLevel.ReadCommitted;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@SdkElementGuid", SdkElement.SdkElementGuid));
                parameters.Add(new SqlParameter("@DeviceGuid", SdkElement.DeviceGuid));
                parameters.Add(new SqlParameter("@SdkElementTypeID", SdkElement.SdkElementTypeID));
                // The element's DateDiscovered is stored in the DateCreated column, and
                // CreateObject reads it back as SdkElementDateCreated.
                parameters.Add(new SqlParameter("@DateDiscovered", SdkElement.DateDiscovered));
                String query = @"
                    INSERT INTO [SdkElement] 
                        ([SdkElementGuid], [DeviceGuid], [SdkElementTypeID], [DateCreated])
                    VALUES
                        (@SdkElementGuid, @DeviceGuid, @SdkElementTypeID, @DateDiscovered)";
                this.ExecuteNonQuery(CommandType.Text, query, parameters.ToArray());

                // Each attribute row takes its element guid from the parent element, not from the
                // attribute, so a stale guid on an attribute does not matter here.
                foreach (SdkElementAttributeSpecification SdkElementData in SdkElement.GetAttributes())
                {
                    // A new list is built on every pass because a SqlParameter can belong to only
                    // one command's parameter collection.
                    parameters = new List<SqlParameter>();

                    parameters.Add(new SqlParameter("@SdkElementGuid", SdkElement.SdkElementGuid));
                    parameters.Add(new SqlParameter("@SdkElementAttributeTypeID", SdkElementData.SdkElementAttributeTypeID));
                    // A null Value goes through CreateParameter so that it is stored as SQL NULL.
                    parameters.Add(this.CreateParameter("@AttributeValue", SdkElementData.Value));
                    parameters.Add(new SqlParameter("@DateModified", SdkElementData.DateModified));

                    query = @"    
                      INSERT INTO [SdkElementAttributeData] 
                        ([SdkElementGuid], [SdkElementAttributeTypeID], [AttributeValue], [DateModified])
                      VALUES 
                        (@SdkElementGuid, @SdkElementAttributeTypeID, @AttributeValue, @DateModified)";

                    this.ExecuteNonQuery(CommandType.Text, query, parameters.ToArray());
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// Bulk-loads elements and then all of their attributes. Element rows are written first so
        /// that the attribute rows have their parent elements in place. A null or empty array
        /// returns before any bulk copy is created.
        /// </summary>
        public void InsertSdkElements(params SdkElementSpecification[] SdkElements)
        {
            if (SdkElements == null) return;
            if (SdkElements.Length == 0) return;

            // Each bulk copy is created by a new SqlDataProvider rather than by this instance.
            using (var bulkCopy = (new SqlDataProvider()).CreateSqlBulkCopy())
            {
                // SdkElementBulkCopy serves the array one element per Read call. SqlBulkCopy pulls
                // values from it until Read returns false.
                SdkElementBulkCopy sdkElementBulkCopy = new SdkElementBulkCopy(SdkElements);

                bulkCopy.DestinationTableName = "SdkElement";
                bulkCopy.WriteToServer(sdkElementBulkCopy);
            }

            using (var bulkCopy = (new SqlDataProvider()).CreateSqlBulkCopy())
            {
                // Attributes from every element are combined into one array, so a single
                // WriteToServer call loads all of them. Elements without attributes add nothing,
                // and when there are no attributes at all the second copy writes no rows.
                List<SdkElementAttributeSpecification> sdkElementAttributes = new List<SdkElementAttributeSpecification>();
                foreach (SdkElementSpecification SdkElement in SdkElements)
                {
                    sdkElementAttributes.AddRange(SdkElement.GetAttributes());
                }
                SdkElementAttributeBulkCopy SdkElementAttributeTypeBulkCopy = new SdkElementAttributeBulkCopy(sdkElementAttributes.ToArray());

                bulkCopy.DestinationTableName = "SdkElementAttributeData";
                bulkCopy.WriteToServer(SdkElementAttributeTypeBulkCopy);
            }

        }

        /// <summary>
        /// Writes one attribute through a procedure that, by its name, updates an existing row or
        /// inserts a new one. The parameter set is the same as InsertSdkElementAttribute and
        /// UpdateSdkElementAttribute.
        /// </summary>
        public void InsertOrUpdateSdkElementAttribute(SdkElementAttributeSpecification SdkElementAttribute)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@SdkElementGuid", SdkElementAttribute.SdkElementGuid));
            parameters.Add(new SqlParameter("@SdkElementAttributeTypeID", SdkElementAttribute.SdkElementAttributeTypeID));
            parameters.Add(this.CreateParameter("@AttributeValue", SdkElementAttribute.Value));
            parameters.Add(new SqlParameter("@DateModified", SdkElementAttribute.DateModified));
            TransactionOptions transactionOptions = new TransactionOptions();
            transactionOptions.IsolationLevel = IsolationLevel.ReadCommitted;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
            {
                this.ExecuteNonQuery(CommandType.StoredProcedure, "dbo.SdkElementAttributeData_update_or_insert", parameters.ToArray());
                scope.Complete();
            }
        }

        /// <summary>
        /// Same parameters and scope as the update-or-insert method, but calls the insert-only
        /// procedure.
        /// </summary>
        public void InsertSdkElementAttribute(SdkElementAttributeSpecification SdkElementAttribute)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@SdkElementGuid", SdkElementAttribute.SdkElementGuid));
            parameters.Add(new SqlParameter("@SdkElementAttributeTypeID", SdkElementAttribute.SdkElementAttributeTypeID));
            parameters.Add(this.CreateParameter("@AttributeValue", SdkElementAttribute.Value));
            parameters.Add(new SqlParameter("@DateModified", SdkElementAttribute.DateModified));
            TransactionOptions transactionOptions = new TransactionOptions();
            transactionOptions.IsolationLevel = IsolationLevel.ReadCommitted;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
            {
                this.ExecuteNonQuery(CommandType.StoredProcedure, "dbo.SdkElementAttributeData_insert", parameters.ToArray());
                scope.Complete();
            }
        }

        /// <summary>
        /// Same parameters and scope as the two methods above, but calls the update-only procedure.
        /// </summary>
        public void UpdateSdkElementAttribute(SdkElementAttributeSpecification SdkElementAttribute)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@SdkElementGuid", SdkElementAttribute.SdkElementGuid));
            parameters.Add(new SqlParameter("@SdkElementAttributeTypeID", SdkElementAttribute.SdkElementAttributeTypeID));
            parameters.Add(this.CreateParameter("@AttributeValue", SdkElementAttribute.Value));
            parameters.Add(new SqlParameter("@DateModified", SdkElementAttribute.DateModified));
            TransactionOptions transactionOptions = new TransactionOptions();
            transactionOptions.IsolationLevel = IsolationLevel.ReadCommitted;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
            {
                this.ExecuteNonQuery(CommandType.StoredProcedure, "dbo.SdkElementAttributeData_update", parameters.ToArray());
                scope.Complete();
            }
        }

        /// <summary>
        /// Adds a type row for the plugin and returns its new identity value. It first makes sure
        /// no type with the same name exists for that plugin.
        /// </summary>
        public int InsertSdkElementType(Guid pluginGuid, SdkElementType sdkElementType)
        {

            try
            {
                // If the lookup finds the name, the next line throws
                // SdkElementDefinitionAlreadyExists, which this catch clause does not handle. If
                // the lookup finds nothing, its not-found exception is caught and the insert goes
                // ahead.
                this.GetSdkElementTypeID(pluginGuid, sdkElementType.TypeName); // will throw an exception if there isn't any.

                throw new SdkElementDefinitionAlreadyExists();// It found on. Thus it already has it. Throw an exception. 
            }
            catch (SdkElementTypeNotFoundException) { // if it doesn't find one we are good. Continue. 
            }

            // scope_identity() returns the identity created by this batch's insert. Its numeric
            // result is converted to int below.
            String query = @"
                insert into SdkElementType
                    (ElementTypeName, PluginGuid, IsSingleInstance)
                values
                    (@ElementTypeName, @PluginGuid, @IsSingleInstance)

                Select scope_identity()";
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@ElementTypeName", sdkElementType.TypeName));
            parameters.Add(new SqlParameter("@PluginGuid", pluginGuid));
            parameters.Add(new SqlParameter("@IsSingleInstance", sdkElementType.IsSingleInstance));
            return Convert.ToInt32(this.ExecuteScalar(CommandType.Text, query, parameters.ToArray()));
        }

        /// <summary>
        /// Adds one attribute-type row and returns its identity. The SdkElementTypeID on the
        /// argument must already be set, as SynchronizeSdkElementTypes does before each call.
        /// </summary>
        public int InsertSdkElementAttributeType(SdkElementAttributeType sdkElementAttributeType)
        {
            String query = @"
                insert into SdkElementAttributeType
                    (SdkElementTypeID, AttributeTypeName, DataType, SqlDataType, IsKey, IsArray)
                values
                    (@SdkElementTypeID, @AttributeTypeName, @DataType, @SqlDataType, @IsKey, @IsArray)

                Select scope_identity()";
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@SdkElementTypeID", sdkElementAttributeType.SdkElementTypeID));
            parameters.Add(new SqlParameter("@AttributeTypeName", sdkElementAttributeType.AttributeName));
            parameters.Add(new SqlParameter("@DataType", sdkElementAttributeType.DataType));
            parameters.Add(new SqlParameter("@SqlDataType", sdkElementAttributeType.SqlDataType));
            parameters.Add(new SqlParameter("@IsKey", sdkElementAttributeType.IsKey));
            parameters.Add(new SqlParameter("@IsArray", sdkElementAttributeType.IsArray));
            return Convert.ToInt32(this.ExecuteScalar(CommandType.Text, query, parameters.ToArray()));
        }


        /// <summary>
        /// Gets the SdkElements for the given site and type and takes user permissions into consideration.
        /// </summary>
        /// <param name="pluginGuid">The plugin the type belongs to.</param>
        /// <param name="siteGuid">The site guid to get elements for.</param>
        /// <param name="sdkElementTypeID">The ID of the element type.</param>
        /// <param name="userID">The user ID to check permissions for.</param>
        /// <param name="isAdmin">Whether the user is an administrator.</param>
        /// <returns>A list of the elements.</returns>
        public List<SdkElementSpecification> GetSdkElementsBySiteAndType(Guid pluginGuid, Guid siteGuid, int sdkElementTypeID, int userID, bool isAdmin)
        {
            // Site-filtered variant of the permission-aware read. The same procedure serves the
            // device and type-only variants below, each passing a different set of filters.
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@PluginGuid", pluginGuid));
            parameters.Add(new SqlParameter("@SdkElementTypeID", sdkElementTypeID));
            parameters.Add(new SqlParameter("@SiteGuid", siteGuid));
            parameters.Add(new SqlParameter("@UserID", userID));
            parameters.Add(new SqlParameter("@IsAdmin", isAdmin));
            return this.ReadMany(CommandType.StoredProcedure, "[SDK_SdkElement_select]", parameters.ToArray());
        }

        /// <summary>
        /// Gets the SdkElements for the device and type and takes user permissions into consideration.
        /// </summary>
        /// <param name="pluginGuid">The plugin the type belongs to.</param>
        /// <param name="deviceGuid">The device guid to get elements for.</param>
        /// <param name="sdkElementTypeID">The ID of the element type.</param>
        /// <param name="userID">The user ID to check permissions for.</param>
        /// <param name="isAdmin">Whether the user is an administrator.</param>
        /// <returns>A list of the elements.</returns>
        public List<SdkElementSpecification> GetSdkElementsByDeviceAndType(Guid pluginGuid, Guid deviceGuid, int sdkElementTypeID, int userID, bool isAdmin)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@PluginGuid", pluginGuid));
            parameters.Add(new SqlParameter("@SdkElementTypeID", sdkElementTypeID));
            parameters.Add(new SqlParameter("@DeviceGuid", deviceGuid));
            parameters.Add(new SqlParameter("@UserID", userID));
            parameters.Add(new SqlParameter("@IsAdmin", isAdmin));
            return this.ReadMany(CommandType.StoredProcedure, "SDK_SdkElement_select", parameters.ToArray());
        }

        /// <summary>
        /// Gets the SdkElements for the type and takes user permissions into consideration.
        /// </summary>
        /// <param name="pluginGuid">The plugin the type belongs to.</param>
        /// <param name="sdkElementTypeID">The ID of the element type.</param>
        /// <param name="userID">The user ID to check permissions for.</param>
        /// <param name="isAdmin">Whether the user is an administrator.</param>
        /// <returns>A list of the elements.</returns>
        public List<SdkElementSpecification> GetSdkElementsByType(Guid pluginGuid, int sdkElementTypeID, int userID, bool isAdmin)
        {
            // This variant sends neither a site nor a device guid, so the procedure filters only
            // by plugin, type and user.
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@PluginGuid", pluginGuid));
            parameters.Add(new SqlParameter("@SdkElementTypeID", sdkElementTypeID));
            parameters.Add(new SqlParameter("@UserID", userID));
            parameters.Add(new SqlParameter("@IsAdmin", isAdmin));
            return this.ReadMany(CommandType.StoredProcedure, "SDK_SdkElement_select", parameters.ToArray());
        }

        /// <summary>
        /// Loads every type definition for each plugin in order and pairs it with that plugin's
        /// guid. An empty list returns an empty result, and a guid listed twice yields its types
        /// twice.
        /// </summary>
        public List<SdkElementTypeDTO> GetSdkElementTypeDTOs(List<Guid> pluginGuids)
        {
            List<SdkElementTypeDTO> sdkElementTypeDTOs = new List<SdkElementTypeDTO>();
            foreach (Guid pluginGuid in pluginGuids)
            {
                foreach (SdkElementType sdkElementType in this.GetSdkElementTypeDefinitions(pluginGuid))
                {
                    sdkElementTypeDTOs.Add(new SdkElementTypeDTO(pluginGuid, sdkElementType));
                }
            }
            return sdkElementTypeDTOs;
        }

        /// <summary>
        /// Column names and ordinals for the SdkElementAttributeData bulk copy. The ordinal map and
        /// the value map must stay in step: ordinal 2 is AttributeValue in both.
        /// </summary>
        private static class SdkElementAttributeDataTable
        {
            public const String SdkElementGuid = "SdkElementGuid";
            public const string SdkElementAttributeTypeID = "SdkElementAttributeTypeID";
            public const String AttributeValue = "AttributeValue";
            public const String DataType = "DataType";
            public const String DateModified = "DateModified";

            /// <summary>
            /// Returns -1 for any name not in the switch, including the DataType constant above,
            /// which has no column position.
            /// </summary>
            public static int GetOrdinalForSqlBulkCopy(string columnName)
            {
                switch (columnName)
                {
                    case SdkElementAttributeDataTable.SdkElementGuid: return 0;
                    case SdkElementAttributeDataTable.SdkElementAttributeTypeID: return 1;
                    case SdkElementAttributeDataTable.AttributeValue: return 2;
                    case SdkElementAttributeDataTable.DateModified: return 3;
                    default: return -1;
                }
            }

            /// <summary>
            /// Any ordinal outside 0 to 3 returns null.
            /// </summary>
            public static object GetValueForSdkBulkCopy(SdkElementAttributeSpecification sdkElementAttributeSpecification, int ordinalColumnLocation)
            {
                switch (ordinalColumnLocation)
                {
                    case 0: return sdkElementAttributeSpecification.SdkElementGuid;
                    case 1: return sdkElementAttributeSpecification.SdkElementAttributeTypeID;
                    case 2: return sdkElementAttributeSpecification.Value;
                    case 3: return sdkElementAttributeSpecification.DateModified;
                    default: return null;
                }
            }

            /// <summary>
            /// Four columns, matching ordinals 0 to 3 in the two switches above.
            /// </summary>
            public static int FieldCount { get { return 4; } }
        }

        /// <summary>
        /// Exposes an element array as a forward-only reader for SqlBulkCopy. Column names, values
        /// and the field count come from SdkElementTable.
        /// </summary>
        public class SdkElementBulkCopy : SqlBulkCopyReader
        {
            /// <summary>
            /// Starts at -1 so that the first Read call moves to element 0.
            /// </summary>
            int currentRecordIndex;
            SdkElementSpecification currentRecord;
            public SdkElementSpecification[] SdkElements;

            public SdkElementBulkCopy(SdkElementSpecification[] SdkElements)
                : base()
            {
                this.SdkElements = SdkElements;
                currentRecordIndex = -1;
            }

            /// <summary>
            /// Moves to the next element while one remains. With three elements, Read returns true
            /// as the index becomes 0, 1 and 2, then false because 2 is not less than 2. An empty
            /// array returns false at once.
            /// </summary>
            public override bool Read()
            {
                if (currentRecordIndex < (SdkElements.Length - 1))
                {
                    this.currentRecordIndex++;
                    this.currentRecord = SdkElements[currentRecordIndex];
                    return true;
                }
                return false;

            }

            /// <summary>
            /// Column lookups are left to SdkElementTable, so the element column layout is defined
            /// there and not in this class.
            /// </summary>
            public override int GetOrdinal(string name)
            {
                return SdkElementTable.GetOrdinalForSqlBulkCopy(name);
            }

            /// <summary>
            /// Reads field i of the element that the last Read call selected. It has no meaning
            /// before the first Read call.
            /// </summary>
            public override object GetValue(int i)
            {
                return SdkElementTable.GetValueForSdkBulkCopy(this.currentRecord, i);
            }

            public override int FieldCount
            {
                get
                {
                    return SdkElementTable.FieldCount;
                }
            }
        }

        /// <summary>
        /// Attribute counterpart of SdkElementBulkCopy. It serves SdkElementAttributeSpecification
        /// records using the SdkElementAttributeDataTable layout above.
        /// </summary>
        public class SdkElementAttributeBulkCopy : SqlBulkCopyReader
        {

            int currentRecordIndex;
            SdkElementAttributeSpecification currentRecord;

            public SdkElementAttributeSpecification[] SdkElementsAttributes;

            public SdkElementAttributeBulkCopy(SdkElementAttributeSpecification[] SdkElementsAttributes)
                : base()
            {
                this.SdkElementsAttributes = SdkElementsAttributes;
                currentRecordIndex = -1;
            }

            /// <summary>
            /// Works the same way as SdkElementBulkCopy.Read: it starts at index -1 and stops after
            /// the last attribute. An empty array yields no rows.
            /// </summary>
            public override bool Read()
            {
                if (currentRecordIndex < (SdkElementsAttributes.Length - 1))
                {
                    this.currentRecordIndex++;
                    this.currentRecord = SdkElementsAttributes[currentRecordIndex];
                    return true;
                }
                return false;

            }

            public override int GetOrdinal(string name)
            {
                return SdkElementAttributeDataTable.GetOrdinalForSqlBulkCopy(name);
            }

            public override object GetValue(int i)
            {
                // Maps ordinal i of the current attribute through SdkElementAttributeDataTable.
                // Ordinals 0 to 3 give guid, type ID, value and date.
                return SdkElementAttributeDataTable.GetValueForSdkBulkCopy(this.currentRecord, i);
            }

            public override int FieldCount
            {
                get
                {
                    return SdkElementAttributeDataTable.FieldCount;
                }
            }
        }

        /// <summary>
        /// Insert the provided sdk element types if they don't exist. 
        /// If an SdkElement type is removed it is removed from the database as well. 
        /// If an Sdk Element Attribute type is removed it is removed from the database as well.
        /// 
        /// Existing types can only be added or deleted. They cannot be modified. 
        /// </summary>
        public void SynchronizeSdkElementTypes(Guid pluginGuid, List<SdkElementType> sdkElementTypes)
        {
            // Matching is done by type name throughout. For example, stored {A, B} and provided
            // {B, C} means C is inserted, B is compared and A is deleted along with its data.
            // Nothing here opens a transaction scope, so type inserts made in the first loop are
            // not undone by this method when a later comparison throws.
            List<SdkElementType> existingSdkElementTypes = this.GetSdkElementTypeDTOs(new List<Guid>() { pluginGuid }).Select(e => e.SdkElementType).ToList();
            var typeNamesProvided = sdkElementTypes.Select(e => e.TypeName).ToList();
            var existingTypeNames = existingSdkElementTypes.Select(e => e.TypeName).ToList();

            // Add SdkElementType
            foreach (SdkElementType sdkElementType in (sdkElementTypes.Where(e => typeNamesProvided.Except(existingTypeNames).Contains(e.TypeName)).ToList()))
            {
                // InsertSdkElementType checks the name again and throws
                // SdkElementDefinitionAlreadyExists if it is already stored.
                var SdkElementTypeID = this.InsertSdkElementType(pluginGuid, sdkElementType);
                foreach (var sdkElementAttributeType in sdkElementType.GetSdkElementAttributeTypes())
                {
                    // This sets the new type ID on the caller's own attribute-type objects before
                    // each insert.
                    sdkElementAttributeType.SdkElementTypeID = SdkElementTypeID;
                    this.InsertSdkElementAttributeType(sdkElementAttributeType);
                }
            }

            // Check for provided types that exist in the Database
            List<String> typeNamesIntersecting = existingTypeNames.Intersect(typeNamesProvided).ToList();
            foreach (SdkElementType sdkElementType in (sdkElementTypes.Where(e => typeNamesIntersecting.Contains(e.TypeName)).ToList()))
            {
                // First cannot fail here, because the name was taken from the intersection of
                // stored and provided names.
                SdkElementType existingSdkElementType = existingSdkElementTypes.First(e => e.TypeName == sdkElementType.TypeName);
                // Check if they are equal
                if (sdkElementType.EqualDefinition(existingSdkElementType) == false)
                {
                    throw new InvalidOperationException("Existing SdkElementType for the TypeName: " + existingSdkElementType + " definition does not match the definition provided. SdkElementTypes can only be added or deleted.");
                }

                // Attributes are compared by name in the same way as types. For example, stored
                // {x, y} and provided {y, z} means x and its data are deleted, y must match
                // exactly, and z is inserted.
                List<String> existingAttributeTypeNames = existingSdkElementType.GetAttributeNames();
                List<String> providedAttributeTypeNames = sdkElementType.GetAttributeNames();

                // Check for Attribute Types to delete
                List<String> attributeTypeNamesToDelete = existingAttributeTypeNames.Except(providedAttributeTypeNames).ToList();
                foreach (SdkElementAttributeType sdkElementAttributeType in (existingSdkElementType.GetSdkElementAttributeTypes().Where(t => attributeTypeNamesToDelete.Contains(t.AttributeName)).ToList()))
                {
                    // Each removed attribute type is deleted together with all of its stored
                    // values, across every element of the type.
                    this.DeleteSdkElementAttributeDataAndDefinition(sdkElementAttributeType.SdkElementAttributeTypeID);
                }

                // Check for provided Attribute Types that exist in the Database
                List<String> intersectingAttributeTypeNames = providedAttributeTypeNames.Intersect(existingAttributeTypeNames).ToList();
                foreach (SdkElementAttributeType sdkElementAttributeType in (existingSdkElementType.GetSdkElementAttributeTypes().Where(t => intersectingAttributeTypeNames.Contains(t.AttributeName)).ToList()))
                {
                    // Fetches the provided attribute with the same name, so the stored and
                    // provided definitions can be compared field by field through EqualDefinition.
                    SdkElementAttributeType providedSdkElementAttributeType = sdkElementType.GetSdkElementAttribute(sdkElementAttributeType.AttributeName);
                    if (sdkElementAttributeType.EqualDefinition(providedSdkElementAttributeType) == false)
                    {
                        throw new InvalidOperationException("Existing SdkElementAttributeType for the TypeName: " + providedSdkElementAttributeType.AttributeName + " definition does not match the definition provided. SdkElementAttributeTypes can only be added or deleted.");
                    }
                }

                List<String> attributeTypeNamesToAdd = providedAttributeTypeNames.Except(existingAttributeTypeNames).ToList();
                foreach (SdkElementAttributeType sdkElementAttributeType in (sdkElementType.GetSdkElementAttributeTypes().Where(t => attributeTypeNamesToAdd.Contains(t.AttributeName)).ToList()))
                {
                    // New attributes of an existing type take that type's stored ID, since the
                    // provided type object may not carry it.
                    sdkElementAttributeType.SdkElementTypeID = existingSdkElementType.SdkElementTypeID;
                    this.InsertSdkElementAttributeType(sdkElementAttributeType);
                }
            }

            // Delete SdkElementTypes and all associated data.
            List<String> typeNamesToDelete = existingTypeNames.Except(typeNamesProvided).ToList();
            // Removed types are deleted last, after every add and comparison above has finished.
            foreach (SdkElementType sdkElementType in (existingSdkElementTypes.Where(e => typeNamesToDelete.Contains(e.TypeName)).ToList()))
            {
                this.DeleteSdkElementDataAndDefinition(sdkElementType.SdkElementTypeID);
            }
        }

        /// <summary>
        /// Removes a type with all of its data in dependency order: attribute values, attribute
        /// types, elements, then the type row. Attribute values are deleted in batches.
        /// </summary>
        private void DeleteSdkElementDataAndDefinition(int sdkElementTypeID)
        {
            //Delete associated SdkElements and SdkElementAttributes. Attributes first because of foreign key constraints
            SqlDataProvider SqlDataProvider = new SqlDataProvider();

            SqlParameter parameter;

            // Rows are deleted 1000 at a time. The value is part of the SQL text itself, inside
            // TOP.
            const int batchSize = 1000;
            int batchCount = batchSize;

            String query = @"
                delete top(" + batchSize + @")
                from 
	                SdkElementAttributeData 
                where 
	                SdkElementAttributeTypeID in (
		                Select
			                SdkElementAttributeTypeID
		                from
			                SdkElementAttributeType
		                where
			                SdkElementTypeID = @SdkElementTypeID)";
            // The loop treats the ExecuteNonQuery result as the number of rows deleted, and it
            // stops at the first batch with fewer than 1000. For 2500 rows the batches are 1000,
            // 1000 and 500. For exactly 2000 rows a third batch deletes 0 and ends the loop.
            while (batchCount == batchSize)
            {
                // A new parameter is created on each pass because a SqlParameter can be attached
                // to only one command.
                parameter = new SqlParameter("@SdkElementTypeID", sdkElementTypeID);
                batchCount = SqlDataProvider.ExecuteNonQuery(CommandType.Text, query, parameter);
            }

            // Attribute types are deleted before elements, and both before the type row, because
            // each of them refers to the type row.
            query = @"
                delete from
	                SdkElementAttributeType
                where
	                SdkElementAttributeType.SdkElementTypeID = @SdkElementTypeID

                delete from
	                SdkElement
                where
	                SdkElement.SdkElementTypeID = @SdkElementTypeID

                delete from
	                SdkElementType
                where
	                SdkElementTypeID = @SdkElementTypeID";
            parameter = new SqlParameter("@SdkElementTypeID", sdkElementTypeID);
            SqlDataProvider.ExecuteNonQuery(CommandType.Text, query, parameter);
        }

        /// <summary>
        /// Removes one attribute type: first its stored values in batches of 1000, then its
        /// definition row.
        /// </summary>
        private void DeleteSdkElementAttributeDataAndDefinition(int sdkElementAttributeTypeID)
        {
            //Delete associated SdkElementAttributes first because of foreign key constraints
            SqlDataProvider SqlDataProvider = new SqlDataProvider();

            SqlParameter parameter;
            const int batchSize = 1000;
            int batchCount = batchSize;

            String query = @"
                delete top(" + batchSize + @")
                from 
	                SdkElementAttributeData 
                where 
	                SdkElementAttributeTypeID = @SdkElementAttributeTypeID";
            // Same stopping rule as in DeleteSdkElementDataAndDefinition. The loop runs until a
            // batch deletes fewer than 1000 rows.
            while (batchCount == batchSize) { 
                parameter = new SqlParameter("@SdkElementAttributeTypeID", sdkElementAttributeTypeID);
                batchCount = SqlDataProvider.ExecuteNonQuery(CommandType.Text, query, parameter);
            }

            // Runs only after the batch loop has removed every value row that refers to this
            // attribute type.
            query = @"
                delete from
	                SdkElementAttributeType
                where
	                SdkElementAttributeType.SdkElementAttributeTypeID = @SdkElementAttributeTypeID";
            parameter = new SqlParameter("@SdkElementAttributeTypeID", sdkElementAttributeTypeID);
            SqlDataProvider.ExecuteNonQuery(CommandType.Text, query, parameter);
        }

        /// <summary>
        /// Handles a further row that belongs to an element already created. It reads the attribute
        /// columns from that row and appends one attribute. Unlike CreateObject, it does not check
        /// for a NULL AttributeTypeName before casting.
        /// </summary>
        protected override void FillObject(SdkElementSpecification createdObject, SqlDataReader sqlReader)
        {
            base.FillObject(createdObject, sqlReader);

            SdkElementAttributeSpecification SdkElementAttribute = new SdkElementAttributeSpecification();
            {
                SdkElementAttribute.AttributeName = (String)sqlReader["AttributeTypeName"];
                SdkElementAttribute.SdkElementGuid = createdObject.SdkElementGuid;
                SdkElementAttribute.SdkElementAttributeTypeID = (int)sqlReader["SdkElementAttributeTypeID"];
                try
                {
                    // The as operator turns a DBNull value into null instead of throwing. The
                    // catch wraps any failure to read these columns in an ApplicationException
                    // that names the attribute.
                    SdkElementAttribute.Value = sqlReader["AttributeValue"] as String;
                    SdkElementAttribute.DataType = sqlReader["DataType"] as String;
                }
                catch (Exception e)
                {
                    throw new ApplicationException("Could not change type for " + SdkElementAttribute.AttributeName, e);
                }
                // The attribute's modified date comes from a column separate from the element's
                // SdkElementDateCreated.
                SdkElementAttribute.DateModified = (DateTime)sqlReader["SdkElementAttributeDateModified"];
                createdObject.AddAttribute(SdkElementAttribute);
            }

        }

        /// <summary>
        /// Reports that the current row starts a different element: the guid in the row differs
        /// from the one being built. This works only if the procedures return each element's rows
        /// next to each other.
        /// </summary>
        protected override bool ShouldCloseRecord(SdkElementSpecification createdObject, SqlDataReader sqlReader)
        {
            return (createdObject.SdkElementGuid != (Guid)sqlReader["SdkElementGuid"]);
        }

        /// <summary>
        /// Builds an element from the first row that has its guid, including that row's attribute
        /// if there is one. The later rows for the same element are added by FillObject.
        /// </summary>
        protected override SdkElementSpecification CreateObject(SqlDataReader dataReader)
        {
            SdkElementSpecification SdkElement = new SdkElementSpecification();
            SdkElement.SdkElementGuid = (Guid)dataReader["SdkElementGuid"];
            SdkElement.SdkElementType = (String)dataReader["ElementTypeName"];
            SdkElement.SdkElementTypeID = (int)dataReader["SdkElementTypeID"];
            SdkElement.DeviceGuid = (Guid)dataReader["DeviceGuid"];
            SdkElement.DateDiscovered = (DateTime)dataReader["SdkElementDateCreated"];


            // Populate the attribute from the database row. 
            if (dataReader["AttributeTypeName"] != DBNull.Value)
            {
                // Reached only when the row has an attribute. A row whose AttributeTypeName is
                // DBNull gives an element with no attributes.
                SdkElementAttributeSpecification SdkElementAttribute = new SdkElementAttributeSpecification();
                SdkElementAttribute.SdkElementAttributeTypeID = (int)dataReader["SdkElementAttributeTypeID"];
                SdkElementAttribute.AttributeName = (String)dataReader["AttributeTypeName"];
                SdkElementAttribute.SdkElementGuid = SdkElement.SdkElementGuid;
                try
                {
                    // As in FillObject, a NULL value or data type becomes null, and any read
                    // failure is reported with the attribute's name.
                    SdkElementAttribute.Value = dataReader["AttributeValue"] as String;
                    SdkElementAttribute.DataType = dataReader["DataType"] as String;
                }
                catch (Exception e)
                {
                    throw new ApplicationException("Could not change type for " + SdkElementAttribute.AttributeName, e);
                }
                SdkElementAttribute.DateModified = (DateTime)dataReader["SdkElementAttributeDateModified"];
                SdkElement.AddAttribute(SdkElementAttribute);
            }
            return SdkElement;
        }

        /// <summary>
        /// Finds the ManagedElementType guid linked to an SDK type. The link requires the same type
        /// name and a schema name equal to the owning plugin's PackageIdentifier.
        /// </summary>
        public Guid GetManagedElementTypeGuid(int sdkElementTypeID)
        {

            var sqlDataProvider = new SqlDataProvider();
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@SdkElementTypeID", sdkElementTypeID));

            String query = @"
                select 
	                met.[ManagedElementTypeGuid]
                from
	                [dbo].[ManagedElementType] met
                inner join
	                [dbo].[SdkElementType] stt on met.TypeName = stt.ElementTypeName
                inner join
	                [dbo].[Plugin] p on stt.PluginGuid = p.PluginGuid
                where
	                stt.SdkElementTypeID = @SdkElementTypeID
                and
	                met.SchemaName = p.PackageIdentifier
                ";

            // The direct cast to Guid needs a result. If the query returns no row or a NULL value,
            // the cast throws instead of returning Guid.Empty.
            return (Guid)sqlDataProvider.ExecuteScalar(CommandType.Text, query, parameters.ToArray());
        }

        /// <summary>
        /// Attribute counterpart of GetManagedElementTypeGuid. It matches the attribute name,
        /// checks the type and attribute IDs, and requires the schema name to equal the owning
        /// plugin's PackageIdentifier.
        /// </summary>
        public Guid GetManagedElementAttributeTypeGuid(int sdkElementTypeID, int sdkElementAttributeTypeID)
        {
            var sqlDataProvider = new SqlDataProvider();
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@SdkElementTypeID", sdkElementTypeID));
            parameters.Add(new SqlParameter("@SdkElementAttributeTypeID", sdkElementAttributeTypeID));

            String query = @"
                select 
	                meat.[ManagedElementAttributeTypeGuid]
                from
	                [dbo].[ManagedElementAttributeType] meat
                inner join
	                [dbo].[ManagedElementType] met on meat.ManagedElementTypeGuid = met.ManagedElementTypeGuid
                inner join
	                [dbo].[SdkElementAttributeType] seat on seat.[AttributeTypeName] = meat.AttributeName
                inner join 
	                [dbo].[SdkElementType] st on seat.SdkElementTypeID = st.SdkElementTypeID
                inner join
	                [dbo].[Plugin] p on st.PluginGuid = p.PluginGuid
                where
	                seat.[SdkElementTypeID] = @SdkElementTypeID
                and
	                seat.[SdkElementAttributeTypeID] = @SdkElementAttributeTypeID
                and
	                met.SchemaName = p.PackageIdentifier
                ";

            // As above, the cast throws when no matching row is found.
            return (Guid)sqlDataProvider.ExecuteScalar(CommandType.Text, query, parameters.ToArray());
        }

        /// <summary>
        /// Loads every type of a plugin and all of their attribute types in one two-table batch,
        /// then matches attribute rows to types in memory. A plugin with no types returns an empty
        /// list.
        /// </summary>
        public List<SdkElementType> GetSdkElementTypeDefinitions(Guid pluginGuid)
        {
            SqlParameter parameter = new SqlParameter("@PluginGuid", pluginGuid);
            String query = @"
                SELECT  
                    * 
                FROM
                    SdkElementType
                WHERE
                    PluginGuid = @PluginGuid

                SELECT  
                    *
                FROM
                    SdkElementAttributeType
                WHERE
                    SdkElementTypeID in (
		                Select
			                SdkElementTypeID
		                from
			                SdkElementType
		                where
			                PluginGuid = @PluginGuid)";

            DataSet dataset = new SqlDataProvider().ExecuteDataset(CommandType.Text, query, parameter);

            List<SdkElementType> sdkElementTypes = new List<SdkElementType>();
            if (dataset.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow typeRow in dataset.Tables[0].Rows)
                {
                    SdkElementType sdkElementType = new SdkElementType((int)typeRow["SdkElementTypeID"], (String)typeRow["ElementTypeName"], (bool)typeRow["IsSingleInstance"]);

                    // DataTable.Select filters table 1 on the client with a filter expression
                    // built from the integer ID. For type 7 the filter is "SdkElementTypeID = 7".
                    foreach (DataRow attributeTypeRow in dataset.Tables[1].Select("SdkElementTypeID = " + sdkElementType.SdkElementTypeID))
                    {
                        sdkElementType.AddSdkElementAttributeType(
                            new SdkElementAttributeType(
                                (int)attributeTypeRow["SdkElementAttributeTypeID"],
                                (int)attributeTypeRow["SdkElementTypeID"],
                                (String)attributeTypeRow["AttributeTypeName"],
                                (bool)attributeTypeRow["IsKey"],
                                (bool)attributeTypeRow["IsArray"],
                                (string)attributeTypeRow["DataType"],
                                (string)attributeTypeRow["SqlDataType"]
                            )
                        );
                    }

                    sdkElementTypes.Add(sdkElementType);
                }
            }
            return sdkElementTypes;
        }

        /// <summary>
        /// Permission-aware read by type name for a fixed user. The name is resolved to an ID
        /// first, so an unknown name throws SdkElementTypeNotFoundException before the procedure
        /// runs.
        /// </summary>
        public List<SdkElementSpecification> GetSdkElementsByType(Guid pluginGuid, string sdkElementTypeName)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@PluginGuid", pluginGuid));
            parameters.Add(new SqlParameter("@SdkElementTypeID", this.GetSdkElementTypeID(pluginGuid, sdkElementTypeName)));
            // Sends user ID 1 and IsAdmin true in place of a caller's identity. No site or device
            // filter is passed.
            parameters.Add(new SqlParameter("@UserID", 1));
            parameters.Add(new SqlParameter("@IsAdmin", true));
            return this.ReadMany(CommandType.StoredProcedure, "SDK_SdkElement_select", parameters.ToArray());
        }
    }
}
