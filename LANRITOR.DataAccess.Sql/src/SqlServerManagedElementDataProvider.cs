/*
 * Reads and writes managed elements (records tied to a device or a site), their typed attribute
 * values, and the type metadata that describes both. All SQL Server access goes through the
 * inherited SqlDataProvider helpers. Writes take three routes: parameterised statements inside
 * ReadCommitted TransactionScopes, table-valued parameters of SqlDataRecord rows sent to stored
 * procedures, and SqlBulkCopy fed by the two nested reader classes. Each route turns unsigned
 * integers and DateTime values earlier than SQL Server's datetime minimum into storable values.
 * The attribute-data queries written here return one row per attribute, ordered by element guid,
 * which CreateObject, FillObject and ShouldCloseRecord fold into elements. The per-type-table
 * reads first load the ManagedElementType, and CreateManagedElementSpecification then maps one
 * table row to one element by column name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Reflection;
using log4net;

using LANRITOR.Common;

using LANRITOR.DataAccess;

using Microsoft.ApplicationBlocks.Data;
using Microsoft.SqlServer.Server;
using System.Transactions;

namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// The generic base supplies ExecuteNonQuery, ExecuteReader, ExecuteScalar, ReadOne and
    /// ReadMany. This class supplies the row-to-object hooks CreateObject, FillObject and
    /// ShouldCloseRecord for those generic reads. Several methods call siblings through the
    /// IManagedElementDataProvider cast; those calls resolve to the public methods of this class.
    /// </summary>
    public class SqlServerManagedElementDataProvider : SqlDataProvider<ManagedElementSpecification>, IManagedElementDataProvider
    {
        /// <summary>
        /// Applied to every SqlBulkCopy created here, in seconds, so one bulk write may run for up
        /// to five minutes before SqlBulkCopy gives up; SqlBulkCopy itself treats 0 as no limit.
        /// </summary>
        public const int BULK_COPY_TIMEOUT_SEC = 300;

        /// <summary>
        /// One log4net logger per class, named after the declaring type found by reflection; it is
        /// used only for debug messages in the read methods.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The four constructors only forward to the matching base constructor; how the connection,
        /// transaction or connection string is then used is decided in SqlDataProvider.
        /// </summary>
        public SqlServerManagedElementDataProvider()
            : base()
        {

        }

        public SqlServerManagedElementDataProvider(SqlConnection connection)
            : base(connection)
        {

        }

        public SqlServerManagedElementDataProvider(SqlTransaction transaction)
            : base(transaction)
        {

        }

        public SqlServerManagedElementDataProvider(string connectionString)
            : base(connectionString)
        {

        }

        /// <summary>
        /// Builds a parameter that SQL Server can store, mostly for attribute values bound for a
        /// sql_variant column. It maps unsigned integers to the next signed type that holds their
        /// full range and moves too-early dates forward. Strings and other values pass through, and
        /// SqlParameter infers their type.
        /// </summary>
        private SqlParameter CreateParameter(string name, object value)
        {
            // A SqlParameter whose Value is null is treated by ADO.NET as not supplied rather than
            // as SQL NULL, so null must become DBNull.Value.
            if (value == null)
            {
                return new SqlParameter(name, DBNull.Value);
            }
            else
            {
                // Stays null unless a conversion below picks a type; a null type leaves
                // SqlParameter to infer the database type from the value itself.
                SqlDbType? type = null;

                // cast any data that sql server doesn't deal with correctly
                if (value is UInt16)
                {
                    // UInt16 reaches at most 65535, which fits in a signed 32-bit int.
                    type = System.Data.SqlDbType.Int;
                }
                else if (value is UInt32)
                {
                    // UInt32 reaches 4294967295, past int's limit of 2147483647, so it needs the
                    // 64-bit bigint.
                    type = System.Data.SqlDbType.BigInt;
                }
                else if (value is UInt64)
                {
                    UInt64 ui64Value = (UInt64)value;
                    // Values up to 9223372036854775807 (bigint's maximum) still fit a bigint. For
                    // example, 9223372036854775808 fails this test and is sent as float, which
                    // holds only about 15 to 17 significant digits, so the stored number is
                    // rounded.
                    if (ui64Value <= Convert.ToUInt64((SqlInt64.MaxValue.Value)))
                    {
                        type = System.Data.SqlDbType.BigInt;
                    }
                    else
                    {
                        type = System.Data.SqlDbType.Float;
                    }
                }
                else if (value is DateTime)
                {
                    // The datetime type is forced even when the date is moved below, so the
                    // parameter never becomes datetime2 or another inferred type.
                    type = System.Data.SqlDbType.DateTime;

                    DateTime dateTimeValue = (DateTime)value;
                    // SQL Server's datetime cannot hold dates before SqlDateTime.MinValue, and
                    // sending one fails. DateTime.MinValue, the default for an unset DateTime, is
                    // such a value.
                    if (dateTimeValue < SqlDateTime.MinValue.Value)
                    {
                        System.Data.SqlTypes.SqlDateTime minDate = SqlDateTime.MinValue;
                        // Keeps the time of day but moves the date to the datetime minimum. For
                        // example, an unset date carrying 14:30 becomes the minimum day at 14:30.
                        value = minDate.Value.Add(((DateTime)value).TimeOfDay);
                    }
                }

                // The value here may be the clamped DateTime; unsigned values stay unsigned and
                // rely on the SqlDbType set next to be converted when sent.
                SqlParameter sqlParam = new SqlParameter(name, value);
                if (type.HasValue)
                {
                    sqlParam.SqlDbType = type.Value;
                }

                return sqlParam;
            }
        }

        /// <summary>
        /// Doubles every closing bracket so a name can be wrapped in square brackets as one
        /// identifier, e.g. "a]b" becomes "a]]b" and then "[a]]b]"; null is returned unchanged.
        /// </summary>
        private static string QuoteName(string name)
        {
            return name == null ? name : name.Replace("]", "]]");
        }

        /// <summary>
        /// Inserts one element row and then one ManagedElementAttributeData row per attribute, all
        /// inside one ReadCommitted transaction scope, so a failure part way leaves the scope
        /// uncompleted and nothing is committed.
        /// </summary>
        public void InsertManagedElement(ManagedElementSpecification managedElement)
        {
            // ReadCommitted is requested explicitly because TransactionScope otherwise defaults to
            // Serializable. If an ambient transaction already exists with a different isolation
            // level, creating the Required scope throws ArgumentException.
            TransactionOptions trOps = new TransactionOptions();
            trOps.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            // Required joins an ambient transaction if the caller has one; otherwise it starts a
            // new one that this method owns.
            using (TransactionScope trScope = new TransactionScope(TransactionScopeOption.Required, trOps))
            {
                List<SqlParameter> parms = new List<SqlParameter>();

                // The element's ObjectGuid is what is stored in the DeviceGuid column.
                parms.Add(new SqlParameter("@ManagedElementGuid", managedElement.ManagedElementGuid));
                parms.Add(new SqlParameter("@DeviceGuid", managedElement.ObjectGuid));
                parms.Add(new SqlParameter("@ManagedElementTypeGuid", managedElement.ManagedElementTypeGuid));
                // DateDiscovered is written into the DateCreated column; the insert fixes
                // DateDeleted at NULL and HierarchyLevel at 0.
                parms.Add(new SqlParameter("@DateDiscovered", managedElement.DateDiscovered));

                string sqlInsert =
                    @"
                INSERT INTO [ManagedElement] (   [ManagedElementGuid], [DeviceGuid], [ManagedElementTypeGuid],
                                                 [DateCreated], [DateDeleted], [HierarchyLevel])
                VALUES                       (   @ManagedElementGuid, @DeviceGuid, @ManagedElementTypeGuid, 
                                                 @DateDiscovered, NULL, 0)";
                // The element row is written before its attributes so each attribute insert
                // follows its element inside the same scope.
                ExecuteNonQuery(CommandType.Text, sqlInsert, parms.ToArray());

                // One INSERT per attribute, each with a fresh parameter list, because the previous
                // list's parameters were already handed to ExecuteNonQuery.
                foreach (var attribute in managedElement.GetAttributes())
                {
                    parms = new List<SqlParameter>();
                    parms.Add(new SqlParameter("@ManagedElementGuid", managedElement.ManagedElementGuid));
                    parms.Add(new SqlParameter("@ManagedElementAttributeTypeGuid", attribute.ManagedElementAttributeTypeGuid));
                    // Only the attribute value goes through CreateParameter, which applies the
                    // unsigned-integer, null and early-date conversions; the other values are
                    // guids and dates passed as they are.
                    parms.Add(this.CreateParameter("@AttributeValue", attribute.Value));
                    parms.Add(new SqlParameter("@DateCreated", attribute.DateCreated));
                    parms.Add(new SqlParameter("@DateModified", attribute.DateModified));

                    sqlInsert =
                    @"    
                      INSERT INTO [ManagedElementAttributeData] (
                                [ManagedElementGuid], [ManagedElementAttributeTypeGuid], [DateCreated],[AttributeValue], [DateModified])
                      VALUES (  @ManagedElementGuid, @ManagedElementAttributeTypeGuid, @DateCreated, @AttributeValue, @DateModified)
                    ";
                    ExecuteNonQuery(CommandType.Text, sqlInsert, parms.ToArray());
                }

                // Without Complete, disposing the scope rolls back the transaction it created, or
                // dooms the ambient one it joined.
                trScope.Complete();
            }
        }

        /// <summary>
        /// Sends all attributes in one call to a stored procedure as a table-valued parameter of
        /// type dbo.ManagedElementAttributeData_DTT. Each record carries the attribute's own
        /// ManagedElementGuid, so the guid arguments are not what identifies the rows.
        /// </summary>
        public void InsertOrUpdateManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes)
        {
            // Besides skipping a pointless round trip, this guard matters because SqlClient
            // rejects a structured parameter whose IEnumerable<SqlDataRecord> yields no records.
            if (managedElementAttributes == null || managedElementAttributes.Count == 0)
                return;

            // Every SqlDataRecord gets the same five-column shape: two uniqueidentifiers, a
            // sql_variant value and two datetimes. Its order must match the server-side table type
            // column for column.
            List<SqlDataRecord> dataRecords = new List<SqlDataRecord>();
            managedElementAttributes.ForEach(i =>
                {
                    SqlDataRecord dataRecord = new SqlDataRecord(new SqlMetaData("ManagedElementGuid", SqlDbType.UniqueIdentifier),
                                                                 new SqlMetaData("ManagedElementAttributeTypeGuid", SqlDbType.UniqueIdentifier),
                                                                 new SqlMetaData("AttributeValue", SqlDbType.Variant),
                                                                 new SqlMetaData("DateCreated", SqlDbType.DateTime),
                                                                 new SqlMetaData("DateModified", SqlDbType.DateTime));
                    // Ordinals 0 to 4 follow the SqlMetaData order above; SetGuid and SetDateTime
                    // require the value type declared for that column.
                    dataRecord.SetGuid(0, i.ManagedElementGuid);
                    dataRecord.SetGuid(1, i.ManagedElementAttributeTypeGuid);

                    // cast any data that sql server doesn't deal with correctly
                    if (i.Value is UInt16)
                    {
                        // These branches repeat CreateParameter's rules for a sql_variant column,
                        // where the conversion also decides the stored base type. For example, a
                        // UInt32 of 4000000000 is stored as bigint 4000000000, and a UInt16 as
                        // int.
                        dataRecord.SetValue(2, Convert.ToInt32(i.Value));
                    }
                    else if (i.Value is UInt32)
                    {
                        dataRecord.SetValue(2, Convert.ToInt64(i.Value));
                    }
                    else if (i.Value is UInt64)
                    {
                        if ((UInt64)(i.Value) <= Convert.ToUInt64((SqlInt64.MaxValue.Value)))
                        {
                            dataRecord.SetValue(2, Convert.ToInt64(i.Value));
                        }
                        else
                        {
                            // Above bigint's maximum the value is stored as a double, with float's
                            // rounding.
                            dataRecord.SetValue(2, Convert.ToDouble(i.Value));
                        }
                    }
                    else if (i.Value is DateTime)
                    {
                        DateTime dateTimeValue = (DateTime)(i.Value);
                        // A DateTime before the datetime minimum keeps its time of day on the
                        // minimum day, as in CreateParameter.
                        if (dateTimeValue < SqlDateTime.MinValue.Value)
                        {
                            System.Data.SqlTypes.SqlDateTime minDate = SqlDateTime.MinValue;
                            dataRecord.SetValue(2, minDate.Value.Add(((DateTime)(i.Value)).TimeOfDay));
                        }
                        else
                        {
                            dataRecord.SetValue(2, i.Value);
                        }
                    }
                    else
                    {
                        // Strings, signed numbers and every other value go into the variant column
                        // unchanged.
                        dataRecord.SetValue(2, i.Value);
                    }

                    // DateCreated and DateModified are typed datetime columns, so they are written
                    // directly; only the variant value is converted.
                    dataRecord.SetDateTime(3, i.DateCreated);
                    dataRecord.SetDateTime(4, i.DateModified);

                    dataRecords.Add(dataRecord);
                });

            // Structured sends the list as a table-valued parameter; TypeName must name the
            // user-defined table type that the procedure's @DataSource parameter is declared with.
            SqlParameter parameter = new SqlParameter("@DataSource", SqlDbType.Structured);
            parameter.TypeName = "dbo.ManagedElementAttributeData_DTT";
            parameter.Value = dataRecords;
            // The procedure receives every record at once, so the whole list goes to the server in
            // one call.
            ExecuteNonQuery(CommandType.StoredProcedure, "dbo.ManagedElementAttributeData_update_or_insert", parameter);
        }

        /// <summary>
        /// Deletes attribute data rows one stored-procedure call at a time inside a ReadCommitted
        /// scope, so either every listed attribute is removed or, on an exception, none are
        /// committed.
        /// </summary>
        public void DeleteManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes)
        {
            TransactionOptions trOps = new TransactionOptions();
            trOps.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            using (TransactionScope trScope = new TransactionScope(TransactionScopeOption.Required, trOps))
            {
                // An empty list still completes the scope without issuing any command.
                foreach (var attribute in managedElementAttributes)
                {
                    List<SqlParameter> parms = new List<SqlParameter>();
                    // The element guid comes from the method argument here, unlike the insert and
                    // update paths, which take it from each attribute.
                    parms.Add(new SqlParameter("@ManagedElementGuid", managedElementGuid));
                    parms.Add(new SqlParameter("@ManagedElementAttributeTypeGuid", attribute.ManagedElementAttributeTypeGuid));
                    // DateCreated is passed alongside the element and attribute-type guids, so an
                    // attribute data row is identified by all three values.
                    parms.Add(new SqlParameter("@DateCreated", attribute.DateCreated));

                    ExecuteNonQuery(CommandType.StoredProcedure, "dbo.ManagedElementAttributeData_delete", parms.ToArray());
                }

                trScope.Complete();
            }
        }

        /// <summary>
        /// Bulk-copies the given attributes straight into ManagedElementAttributeData through the
        /// nested reader, with no transaction scope here; an empty list gives a reader whose first
        /// Read returns false, so no rows are written.
        /// </summary>
        public void InsertManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes)
        {
            // Get a BulkCopy object 
            using (SqlBulkCopy bulkCopy = (new SqlDataProvider()).CreateSqlBulkCopy())
            {
                // The reader yields each attribute in list order and converts values the same way
                // as the table-valued paths.
                ManagedElementAttrbiuteBulkCopy sqlMEADR = new ManagedElementAttrbiuteBulkCopy(managedElementAttributes.ToArray());

                // The name of the target table 
                bulkCopy.DestinationTableName = "ManagedElementAttributeData";
                // The shared five-minute bulk copy limit.
                bulkCopy.BulkCopyTimeout = BULK_COPY_TIMEOUT_SEC;

                // Perform the operation 
                bulkCopy.WriteToServer(sqlMEADR);
            }
        }

        /// <summary>
        /// Same record building as InsertOrUpdateManagedElementAttributes, but it calls
        /// dbo.ManagedElementAttributeData_update; what happens to rows that do not already exist
        /// is decided by that procedure.
        /// </summary>
        public void UpdateManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes)
        {
            // An empty list returns early for the same reason as in
            // InsertOrUpdateManagedElementAttributes: the structured parameter cannot be empty.
            if (managedElementAttributes == null || managedElementAttributes.Count == 0)
                return;

            List<SqlDataRecord> dataRecords = new List<SqlDataRecord>();
            managedElementAttributes.ForEach(i =>
            {
                // The record shape must match dbo.ManagedElementAttributeData_DTT, the table type
                // shared with the insert-or-update path.
                SqlDataRecord dataRecord = new SqlDataRecord(new SqlMetaData("ManagedElementGuid", SqlDbType.UniqueIdentifier),
                                                             new SqlMetaData("ManagedElementAttributeTypeGuid", SqlDbType.UniqueIdentifier),
                                                             new SqlMetaData("AttributeValue", SqlDbType.Variant),
                                                             new SqlMetaData("DateCreated", SqlDbType.DateTime),
                                                             new SqlMetaData("DateModified", SqlDbType.DateTime));
                dataRecord.SetGuid(0, i.ManagedElementGuid);
                dataRecord.SetGuid(1, i.ManagedElementAttributeTypeGuid);

                // cast any data that sql server doesn't deal with correctly
                if (i.Value is UInt16)
                {
                    // The value conversions match the insert-or-update path branch for branch; a
                    // change to one should be mirrored in the other and in
                    // ManagedElementAttrbiuteBulkCopy.
                    dataRecord.SetValue(2, Convert.ToInt32(i.Value));
                }
                else if (i.Value is UInt32)
                {
                    dataRecord.SetValue(2, Convert.ToInt64(i.Value));
                }
                else if (i.Value is UInt64)
                {
                    if ((UInt64)(i.Value) <= Convert.ToUInt64((SqlInt64.MaxValue.Value)))
                    {
                        dataRecord.SetValue(2, Convert.ToInt64(i.Value));
                    }
                    else
                    {
                        dataRecord.SetValue(2, Convert.ToDouble(i.Value));
                    }
                }
                else if (i.Value is DateTime)
                {
                    DateTime dateTimeValue = (DateTime)(i.Value);
                    if (dateTimeValue < SqlDateTime.MinValue.Value)
                    {
                        System.Data.SqlTypes.SqlDateTime minDate = SqlDateTime.MinValue;
                        dataRecord.SetValue(2, minDate.Value.Add(((DateTime)(i.Value)).TimeOfDay));
                    }
                    else
                    {
                        dataRecord.SetValue(2, i.Value);
                    }
                }
                else
                {
                    dataRecord.SetValue(2, i.Value);
                }

                dataRecord.SetDateTime(3, i.DateCreated);
                dataRecord.SetDateTime(4, i.DateModified);

                dataRecords.Add(dataRecord);
            });

            SqlParameter parameter = new SqlParameter("@DataSource", SqlDbType.Structured);
            parameter.TypeName = "dbo.ManagedElementAttributeData_DTT";
            parameter.Value = dataRecords;
            // The whole batch goes to the server in one procedure call.
            ExecuteNonQuery(CommandType.StoredProcedure, "dbo.ManagedElementAttributeData_update", parameter);
        }

        /// <summary>
        /// Applies an element's attribute changes based on each attribute's ChangeType. Only the
        /// element's own state is checked: Unchanged does nothing, and New and Deleted are refused
        /// because they belong to the insert and delete methods.
        /// </summary>
        public void UpdateManagedElementAndAttributes(ManagedElementSpecification spec)
        {
            // test for a new managed element
            if (spec.ChangeType == ChangeType.Unchanged)
                return;
            // A new element has no stored row to update yet, so the caller must use
            // InsertManagedElement or InsertManagedElements instead.
            if (spec.ChangeType == ChangeType.New)
                throw new ApplicationException("You cannot update a new Managed Element. You must insert it");
            if (spec.ChangeType == ChangeType.Deleted)
                throw new ApplicationException("You cannot update a Deleted Managed Element. You must delete it");

            // update the list for add, update, delete
            List<ManagedElementAttributeSpecification> deleted = new List<ManagedElementAttributeSpecification>();
            // Three lists are built so each kind of change can be sent in one batch call.
            List<ManagedElementAttributeSpecification> added = new List<ManagedElementAttributeSpecification>();
            List<ManagedElementAttributeSpecification> updated = new List<ManagedElementAttributeSpecification>();

            // Attributes whose ChangeType is Unchanged or any other state are left out. The lists
            // are then applied in the order insert, update, delete, each call through the
            // interface, with no transaction scope spanning the three.
            foreach (var element in spec.GetAttributes())
            {
                if (element.ChangeType == ChangeType.Deleted)
                {
                    deleted.Add(element);
                }
                else if (element.ChangeType == ChangeType.Modified)
                {
                    updated.Add(element);
                }
                else if (element.ChangeType == ChangeType.New)
                {
                    added.Add(element);
                }
            }

            // do the updates
            (this as IManagedElementDataProvider).InsertManagedElementAttributes(spec.ManagedElementTypeGuid, spec.ManagedElementGuid, added);
            (this as IManagedElementDataProvider).UpdateManagedElementAttributes(spec.ManagedElementTypeGuid, spec.ManagedElementGuid, updated);
            (this as IManagedElementDataProvider).DeleteManagedElementAttributes(spec.ManagedElementTypeGuid, spec.ManagedElementGuid, deleted);
        }

        /// <summary>
        /// Replaces all elements of one type on one device: it deletes them with a stored procedure
        /// and then bulk-inserts the given list, both inside one ReadCommitted scope.
        /// </summary>
        public void ResynManagedElements(Guid objectGuid, System.Guid managedElementTypeGuid, List<ManagedElementSpecification> managedElements)
        {
            TransactionOptions trOps = new TransactionOptions();
            trOps.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;

            using (TransactionScope trScope = new TransactionScope(TransactionScopeOption.Required, trOps))
            {
                List<SqlParameter> parms = new List<SqlParameter>();

                // delete old ones
                parms.Add(new SqlParameter("@DeviceGuid", objectGuid));
                parms.Add(new SqlParameter("@ManagedElementTypeGuid", managedElementTypeGuid));
                // The deletion comes first so the new elements can reuse guids of the deleted ones
                // without clashing.
                ExecuteNonQuery(CommandType.StoredProcedure, "dbo.ManagedElement_delete_forDeviceAndElementType", parms.ToArray());

                // insert new ones
                (this as IManagedElementDataProvider).InsertManagedElements(managedElements.ToArray());

                // With an empty list, InsertManagedElements returns at once, so the scope commits
                // only the deletion and leaves the device with no elements of that type.
                trScope.Complete();
            }
        }

        /// <summary>
        /// The type guid is not needed to find the element; the call goes to the single-guid
        /// overload.
        /// </summary>
        public void DeleteManagedElement(Guid managedElementTypeGuid, Guid managedElementGuid)
        {
            (this as IManagedElementDataProvider).DeleteManagedElement(managedElementGuid);
        }

        /// <summary>
        /// Deletes one element by guid via a stored procedure inside its own ReadCommitted scope;
        /// what else the procedure removes is decided on the server.
        /// </summary>
        public void DeleteManagedElement(Guid managedElementGuid)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@ManagedElementGuid", managedElementGuid));

            TransactionOptions trOps = new TransactionOptions();
            trOps.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            using (TransactionScope trScope = new TransactionScope(TransactionScopeOption.Required, trOps))
            {
                // The parameter list is built before the scope opens; only the command runs inside
                // it.
                ExecuteNonQuery(CommandType.StoredProcedure, "dbo.ManagedElement_delete", parms.ToArray());

                trScope.Complete();
            }
        }

        /// <summary>
        /// Returns the bytes that ChecksumDataProvider.GetMD5Hash produces from the rows of the
        /// device-and-type checksum procedure. These can be compared with a stored or remote
        /// checksum to detect changed attribute data.
        /// </summary>
        public byte[] CalculateChecksumByManagedElementTypeForObject(Guid objectGuid, Guid managedElementTypeGuid)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@DeviceGuid", objectGuid));
            parms.Add(new SqlParameter("@ManagedElementTypeGuid", managedElementTypeGuid));

            byte[] hashBytes = null;
            // The hash must be computed inside the using block, because disposing the reader
            // closes it and the rows could no longer be read.
            using (IDataReader reader = ExecuteReader(System.Data.CommandType.StoredProcedure, "dbo.ManagedElementAttributeData_getForDeviceChecksum", parms.ToArray()))
            {
                ChecksumDataProvider cdp = new ChecksumDataProvider();
                hashBytes = cdp.GetMD5Hash(reader);
            }

            return hashBytes;
        }

        /// <summary>
        /// Passes six XML documents to a single stored procedure that performs the deletes, inserts
        /// and updates they describe and returns its result sets as a DataSet.
        /// </summary>
        public System.Data.DataSet ProcessManagedElementFromXml(string xmlDeleteMEAndDATA_byMETypeGuidAndDeviceGuid,
                                            string xmlDeleteMEAndDATA_byMEGuid,
                                            string xmlDeleteDATA_byMEGuidAndMEATypeGuidAndDateCreated,
                                            string xmlInsertDATA,
                                            string xmlUpdateDATA,
                                            string xmlChecksumInput)
        {
            // Each argument goes through CreateParameter, so a null document becomes DBNull and
            // the procedure sees SQL NULL for that step.
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(CreateParameter("@DeleteMEAndDATA_byMETypeGuidAndDeviceGuid", xmlDeleteMEAndDATA_byMETypeGuidAndDeviceGuid));
            parms.Add(CreateParameter("@DeleteMEAndDATA_byMEGuid", xmlDeleteMEAndDATA_byMEGuid));
            parms.Add(CreateParameter("@DeleteDATA_byMEGuidAndMEATypeGuidAndDateCreated", xmlDeleteDATA_byMEGuidAndMEATypeGuidAndDateCreated));
            parms.Add(CreateParameter("@InsertDATA", xmlInsertDATA));
            parms.Add(CreateParameter("@UpdateDATA", xmlUpdateDATA));
            parms.Add(CreateParameter("@ChecksumInput", xmlChecksumInput));

            // This call runs through a separately constructed SqlDataProvider, not through this
            // instance's own constructor arguments.
            SqlDataProvider dp = new SqlDataProvider();
            return dp.ExecuteDataset(CommandType.StoredProcedure, "[dbo].[ManagedElement_LoadFromXML]", parms.ToArray());
        }

        /// <summary>
        /// Looks up the type by schema and table name, which throws
        /// ManagedElementTypeMissingException when no row matches, and then reads by the resolved
        /// type guid.
        /// </summary>
        public List<ManagedElementSpecification> GetManagedElementsByType(string schemaName, string tableName)
        {
            return GetManagedElementsByType(GetManagedElementType(schemaName, tableName).ManagedElementTypeGuid);
        }

        /// <summary>
        /// Resolves the type guid from schema and table name, then reads through the
        /// stored-procedure device overload.
        /// </summary>
        public List<ManagedElementSpecification> GetManagedElementsByTypeAndDevice(string schemaName, string tableName, Guid deviceGuid)
        {
            return GetManagedElementsByTypeAndObject(GetManagedElementType(schemaName, tableName).ManagedElementTypeGuid, deviceGuid);
        }

        /// <summary>
        /// Resolves the type guid from schema and table name, then runs the inline site query.
        /// </summary>
        public List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(string schemaName, string tableName, Guid siteGuid)
        {
            return GetManagedElementsByTypeAndSite(GetManagedElementType(schemaName, tableName).ManagedElementTypeGuid, siteGuid);
        }

        /// <summary>
        /// Returns every element of a type whose device belongs to the given site, built from one
        /// row per attribute.
        /// </summary>
        public List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(Guid managedElementTypeGuid, Guid siteGuid)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@ManagedElementTypeGuid", managedElementTypeGuid));
            parms.Add(new SqlParameter("@SiteGuid", siteGuid));

            // Inner joins mean an element with no attribute data, or whose device row is missing,
            // yields no rows and is absent from the result. ORDER BY ManagedElementGuid keeps an
            // element's attribute rows consecutive, so ShouldCloseRecord sees each guid change
            // only once.
            string sql =
 @"
                  SELECT      ME.ManagedElementGuid
           , ETYPE.TypeName
           , ETYPE.ManagedElementTypeGuid
           ,    ME.DeviceGuid
           ,    ME.DateCreated as ManagedElementDateCreated
           , ATYPE.AttributeName
           ,  DATA.AttributeValue
           , ATYPE.IsArray
           , ATYPE.ManagedElementAttributeTypeGuid
           ,  DATA.DateCreated as ManagedElementAttributeDateCreated
           ,  DATA.DateModified as ManagedElementAttributeDateModified
           , ATYPE.DataType
           , ATYPE.SqlDataType
    FROM    
           dbo.ManagedElement ME
    JOIN 
           dbo.ManagedElementAttributeData DATA  with(nolock)
                                                 ON    ME.ManagedElementGuid = DATA.ManagedElementGuid
    JOIN  
           dbo.ManagedElementAttributeType ATYPE 
                                                 ON   DATA.ManagedElementAttributeTypeGuid = ATYPE.ManagedElementAttributeTypeGuid
    JOIN 
           dbo.ManagedElementType ETYPE 
                                                 ON    ME.ManagedElementTypeGuid = ETYPE.ManagedElementTypeGuid
    JOIN
           dbo.Device D
                                                 ON    ME.DeviceGuid = D.DeviceGuid
                                    
    WHERE   
           ETYPE.ManagedElementTypeGuid = @ManagedElementTypeGuid               
           AND D.SiteGuid = @SiteGuid
    ORDER 
       BY    ME.ManagedElementGuid;
            ";
            // The debug message is formatted only when debug logging is on, avoiding the string
            // work otherwise.
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("GetManagedElementsByTypeAndSite: managedElementTypeGuid({0}) siteGuid({1})", managedElementTypeGuid, siteGuid, sql);
            }
            return ReadMany(CommandType.Text, sql, parms.ToArray());
        }

        /// <summary>
        /// Reads a type's elements for one device through a stored procedure; its result columns
        /// must include every column that CreateObject and FillObject read.
        /// </summary>
        public List<ManagedElementSpecification> GetManagedElementsByTypeAndObject(Guid managedElementTypeGuid, Guid deviceGuid)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@ManagedElementTypeGuid", managedElementTypeGuid));
            parms.Add(new SqlParameter("@DeviceGuid", deviceGuid));

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("GetManagedElementsByTypeAndDevice: managedElementTypeGuid({0}) deviceGuid({1}) sql(dbo.ManagedElement_getElementTypeData_forDeviceGuid)", managedElementTypeGuid, deviceGuid);
            }
            // ReadMany groups the returned rows into elements with the same hooks as the inline
            // queries.
            return ReadMany(CommandType.StoredProcedure, "dbo.ManagedElement_getElementTypeData_forDeviceGuid", parms.ToArray());
        }

        /// <summary>
        /// Returns all elements of one type across every device, using the site query without the
        /// Device join and site filter.
        /// </summary>
        public List<ManagedElementSpecification> GetManagedElementsByType(Guid managedElementTypeGuid)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@ManagedElementTypeGuid", managedElementTypeGuid));

            // As in the site query, the ORDER BY is what lets consecutive rows be grouped into one
            // element.
            string sql =
 @"
                  SELECT      ME.ManagedElementGuid
           , ETYPE.TypeName
           , ETYPE.ManagedElementTypeGuid
           ,    ME.DeviceGuid
           ,    ME.DateCreated as ManagedElementDateCreated
           , ATYPE.AttributeName
           ,  DATA.AttributeValue
           , ATYPE.IsArray
           , ATYPE.ManagedElementAttributeTypeGuid
           ,  DATA.DateCreated as ManagedElementAttributeDateCreated
           ,  DATA.DateModified as ManagedElementAttributeDateModified
           , ATYPE.DataType
           , ATYPE.SqlDataType
    FROM    
           dbo.ManagedElement ME
    JOIN 
           dbo.ManagedElementAttributeData DATA  with(nolock)
                                                 ON    ME.ManagedElementGuid = DATA.ManagedElementGuid
    JOIN  
           dbo.ManagedElementAttributeType ATYPE 
                                                 ON   DATA.ManagedElementAttributeTypeGuid = ATYPE.ManagedElementAttributeTypeGuid
    JOIN 
           dbo.ManagedElementType ETYPE 
                                                 ON    ME.ManagedElementTypeGuid = ETYPE.ManagedElementTypeGuid
    WHERE   
           ETYPE.ManagedElementTypeGuid = @ManagedElementTypeGuid               
    ORDER 
       BY    ME.ManagedElementGuid;
            ";

            return ReadMany(CommandType.Text, sql, parms.ToArray());
        }

        /// <summary>
        /// The type guid is not needed for the lookup; the call goes to the single-guid overload.
        /// </summary>
        public ManagedElementSpecification GetManagedElement(Guid managedElementTypeGuid, Guid managedElementGuid)
        {
            return (this as IManagedElementDataProvider).GetManagedElement(managedElementGuid);
        }

        /// <summary>
        /// Reads one element, with its attributes, through a stored procedure; what ReadOne returns
        /// when no row matches is decided in the base class.
        /// </summary>
        public ManagedElementSpecification GetManagedElement(Guid managedElementGuid)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@ManagedElementGuid", managedElementGuid));

            return ReadOne(CommandType.StoredProcedure, "dbo.ManagedElement_getElementData", parms.ToArray());
        }

        /// <summary>
        /// Loads every element type in a schema together with its attribute types; a schema with no
        /// types returns an empty list.
        /// </summary>
        public List<ManagedElementType> GetManagedElementTypes(string schemaName)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@SchemaName", schemaName));

            // The batch returns two result sets: the types first, then their attribute types.
            // ConvertToManagedElementTypes reads them as Tables[0] and Tables[1] in that order.
            string sql =
                @" SELECT  *
                            FROM    ManagedElementType
                            WHERE   SchemaName = @SchemaName  

                            SELECT  * 
                            FROM    ManagedElementAttributeType
                            WHERE   ManagedElementTypeGuid
                            IN
                            (
                                SELECT  ManagedElementTypeGuid
                                FROM    ManagedElementType
                                WHERE   SchemaName = @SchemaName 
                            )                      
                        ";

            var dataProvider = new SqlDataProvider();
            // The batch runs through a separately constructed SqlDataProvider.
            DataSet managedElementTypeData = dataProvider.ExecuteDataset(CommandType.Text, sql, parms.ToArray());

            return ConvertToManagedElementTypes(managedElementTypeData);
        }

        /// <summary>
        /// Returns the single type registered for a schema and table name, with its attribute
        /// types, using the same two-result-set layout as GetManagedElementTypes.
        /// </summary>
        public ManagedElementType GetManagedElementType(string schemaName, string tableName)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@SchemaName", schemaName));
            parms.Add(new SqlParameter("@TableName", tableName));

            string sql =
                @" SELECT  *
                            FROM    ManagedElementType
                            WHERE   SchemaName = @SchemaName
                            AND     TableName = @TableName

                            SELECT  * 
                            FROM    ManagedElementAttributeType
                            WHERE   ManagedElementTypeGuid
                            IN
                            (
                                SELECT  ManagedElementTypeGuid
                                FROM    ManagedElementType
                                WHERE   SchemaName = @SchemaName
                                AND     TableName = @TableName 
                            ) 
                        ";

            var dataProvider = new SqlDataProvider();
            DataSet managedElementTypeData = dataProvider.ExecuteDataset(CommandType.Text, sql, parms.ToArray());
            List<ManagedElementType> metList = ConvertToManagedElementTypes(managedElementTypeData);
            // No match throws ManagedElementTypeMissingException instead of returning null, so
            // every caller that resolves a type by name can rely on getting one.
            if (metList.Count == 0)
            {
                throw new ManagedElementTypeMissingException("Managed Element Type not found schemaName: " + schemaName + " tableName: " + tableName);
            }
            // If several rows matched, only the first one returned is used.
            return metList[0];
        }

        /// <summary>
        /// Looks a type up by guid with the same two-result-set layout; a missing guid throws
        /// ManagedElementTypeMissingException.
        /// </summary>
        public ManagedElementType GetManagedElementType(Guid managedElementTypeGuid)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@managedElementTypeGuid", managedElementTypeGuid));

            string sql =
                @" SELECT  *
                            FROM    ManagedElementType
                            WHERE   ManagedElementTypeGuid = @managedElementTypeGuid;       

                            SELECT  *
                            FROM    ManagedElementAttributeType
                            WHERE   ManagedElementTypeGuid = @managedElementTypeGuid
                            ";

            var dataProvider = new SqlDataProvider();
            DataSet managedElementTypeData = dataProvider.ExecuteDataset(CommandType.Text, sql, parms.ToArray());

            List<ManagedElementType> metList = ConvertToManagedElementTypes(managedElementTypeData);
            // An unknown guid produces an empty Tables[0], so the list is empty and the exception
            // is raised.
            if (metList.Count == 0)
            {
                throw new ManagedElementTypeMissingException("Guid not found in ManagedElementType table: " + managedElementTypeGuid.ToString());
            }
            return metList[0];
        }

        /// <summary>
        /// Turns the two-table DataSet into ManagedElementType objects: one per row of Tables[0],
        /// each given the rows of Tables[1] that carry its guid.
        /// </summary>
        private List<ManagedElementType> ConvertToManagedElementTypes(DataSet managedElementTypeData)
        {
            List<ManagedElementType> results = new List<ManagedElementType>();

            // go through each MET returned
            foreach (DataRow row in managedElementTypeData.Tables[0].Rows)
            {
                // These columns are cast directly, so a NULL in TypeName, IsSingleInstance or
                // IsForSite makes the cast throw InvalidCastException.
                Guid met_guid = (Guid)(row["ManagedElementTypeGuid"]);
                ManagedElementType met = new ManagedElementType(met_guid, (string)row["TypeName"], (bool)row["IsSingleInstance"], (bool)row["IsForSite"]);
                // The optional columns are copied only when the result set has them;
                // NormalizeDBValue is applied to their values.
                if (managedElementTypeData.Tables[0].Columns.Contains("TableName"))
                {
                    met.TableName = Utils.NormalizeDBValue<string>(row["TableName"]);
                }
                if(managedElementTypeData.Tables[0].Columns.Contains("SchemaName"))
                {
                    met.SchemaName = Utils.NormalizeDBValue<string>(row["SchemaName"]);
                }
                if(managedElementTypeData.Tables[0].Columns.Contains("ManagedElementGuidColumnName"))
                {
                    met.ManagedElementGuidColumnName = Utils.NormalizeDBValue<string>(row["ManagedElementGuidColumnName"]);
                }

                // find any data that matches the guid
                foreach (DataRow row_data in managedElementTypeData.Tables[1].Select(string.Format("ManagedElementTypeGuid = '{0}'", met_guid)))
                {
                    // Each type filters Tables[1] with DataTable.Select on its own guid, so an
                    // attribute row is attached only to the type it names. AttributeName, IsKey,
                    // IsMonitored, IsArray, DataType and SqlDataType are cast directly, so a NULL
                    // among them throws.
                    met.AddManagedElementAttributeType(new ManagedElementAttributeType((Guid)row_data["ManagedElementAttributeTypeGuid"],      
													                                   (Guid)row_data["ManagedElementTypeGuid"], 
                                                                                       (string)row_data["AttributeName"], 
                                                                                       (bool)row_data["IsKey"],
                                                                                       (bool)row_data["IsMonitored"],
                                                                                       (bool)row_data["IsArray"],
                                                                                       (string)row_data["DataType"],
                                                                                       (string)row_data["SqlDataType"]));
                }

                results.Add(met);
            }

            return results;
        }

        /// <summary>
        /// Fills the managed element with attribute info 
        /// </summary>
        /// <param name="createdObject"></param>
        /// <param name="sqlReader"></param>
        protected override void FillObject(ManagedElementSpecification createdObject, SqlDataReader sqlReader)
        {
            // The base FillObject runs first; this override then adds the attribute carried by the
            // current row to the element being built.
            base.FillObject(createdObject, sqlReader);

            // The attribute is linked to the element already being built, not to a guid read from
            // this row; ShouldCloseRecord makes sure the row belongs to that element.
            ManagedElementAttributeSpecification attribute = new ManagedElementAttributeSpecification();
            attribute.AttributeName = (string)sqlReader["AttributeName"];
            attribute.ManagedElementGuid = createdObject.ManagedElementGuid;
            attribute.ManagedElementAttributeTypeGuid = (Guid)(sqlReader["ManagedElementAttributeTypeGuid"]);            

            // AttributeValue is a Variant 
            try
            {
                // The value arrives as sql_variant. Array attributes are kept as strings, and
                // other values are converted to the .NET type named in DataType.
                if ((bool)(sqlReader["IsArray"]))
                {
                    attribute.Value = Convert.ChangeType(sqlReader["AttributeValue"], typeof(string));
                }
                else
                {
                    // DataType must be a name Type.GetType can resolve, such as "System.Int64". A
                    // variant holding int 5 with that DataType becomes long 5; a name that does
                    // not resolve gives null, and ChangeType then throws.
                    attribute.Value = Convert.ChangeType(sqlReader["AttributeValue"], Type.GetType((string)(sqlReader["DataType"])));
                }
            }
            catch (Exception ex)
            {
                // Every conversion failure is rethrown with the attribute's name, keeping the
                // original exception as the inner exception.
                throw new ApplicationException("Could not change type for " + attribute.AttributeName, ex);
            }

            // The aliased date columns from the queries are used here, so any procedure feeding
            // these readers must return the same aliases.
            attribute.DateCreated = (DateTime)(sqlReader["ManagedElementAttributeDateCreated"]);
            attribute.DateModified = (DateTime)(sqlReader["ManagedElementAttributeDateModified"]);

            createdObject.AddAttribute(attribute);
        }

        /// <summary>
        /// Tells the base reader that the current row starts a different element: true as soon as
        /// the row's ManagedElementGuid differs from the element being built. For this reason every
        /// query feeding ReadMany orders by that guid.
        /// </summary>
        protected override bool ShouldCloseRecord(ManagedElementSpecification createdObject, SqlDataReader sqlReader)
        {
            return (createdObject.ManagedElementGuid != (Guid)sqlReader["ManagedElementGuid"]);
        }

        /// <summary>
        /// Builds an element from the first row of its group, including that row's attribute if it
        /// has one; the remaining rows are added by FillObject.
        /// </summary>
        protected override ManagedElementSpecification CreateObject(SqlDataReader dataReader)
        {
            ManagedElementSpecification me = new ManagedElementSpecification();
            // TypeName, DeviceGuid and ManagedElementDateCreated are read into the element's type
            // name, ObjectGuid and DateDiscovered.
            me.ManagedElementGuid = (Guid)(dataReader["ManagedElementGuid"]);
            me.ManagedElementType = (string)(dataReader["TypeName"]);
            me.ManagedElementTypeGuid = (Guid)(dataReader["ManagedElementTypeGuid"]);
            me.ObjectGuid = (Guid)(dataReader["DeviceGuid"]);
            me.DateDiscovered = (DateTime)(dataReader["ManagedElementDateCreated"]);

            // now the attributes
            if (dataReader["AttributeName"] != DBNull.Value)
            {
                ManagedElementAttributeSpecification attribute = new ManagedElementAttributeSpecification();
                attribute.ManagedElementAttributeTypeGuid = (Guid)(dataReader["ManagedElementAttributeTypeGuid"]);
                attribute.AttributeName = (string)(dataReader["AttributeName"]);
                attribute.ManagedElementGuid = me.ManagedElementGuid;

                // AttributeValue is a Variant 
                try
                {
                    // The same variant conversion as in FillObject: strings for arrays, otherwise
                    // the type named in DataType.
                    if ((bool)(dataReader["IsArray"]))
                    {
                        attribute.Value = Convert.ChangeType(dataReader["AttributeValue"], typeof(string));
                    }
                    else
                    {
                        attribute.Value = Convert.ChangeType(dataReader["AttributeValue"], Type.GetType((string)(dataReader["DataType"])));
                    }
                }
                catch (Exception ex)
                {
                    // Failures are wrapped in the same way as in FillObject, so both hooks report
                    // a bad attribute with the same message.
                    throw new ApplicationException("Could not change type for " + attribute.AttributeName, ex);
                }

                attribute.DateCreated = (DateTime)(dataReader["ManagedElementAttributeDateCreated"]);
                attribute.DateModified = (DateTime)(dataReader["ManagedElementAttributeDateModified"]);
                
                me.AddAttribute(attribute);
            }

            return me;
        }

        /// <summary>
        /// Removes everything stored for a device. A stored procedure runs in its own ReadCommitted
        /// scope, and a DELETE is then issued against each per-type table that is not for sites.
        /// </summary>
        public void DeleteAllManagedElementsByDevice(Guid deviceGuid)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@DeviceGuid", deviceGuid));

            TransactionOptions trOps = new TransactionOptions();
            trOps.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;

            using (TransactionScope trScope = new TransactionScope(TransactionScopeOption.Required, trOps))
            {
                // This scope completes before the per-table deletes start, so those later deletes
                // are not part of its transaction.
                ExecuteNonQuery(CommandType.StoredProcedure, "dbo.ManagedElement_delete_forDevice", parms.ToArray());
                trScope.Complete();
            }

            // Only types that have their own table and are not site types are included, since
            // site-type tables are keyed differently from DeviceGuid.
            string sql = "SELECT SchemaName,TableName\r\n                            FROM    ManagedElementType\r\n                            WHERE  ( TableName is not NULL ) and ( IsForSite = 0);";
            // Get information about elements types
            var dataProvider = new SqlDataProvider();
            DataSet metTables = dataProvider.ExecuteDataset(CommandType.Text, sql);

            // build a list of tables
            List<string> tableNames = new List<string>();
            // The check only guards against a result set without these columns; an empty result
            // leaves the table list empty.
            if (metTables.Tables[0].Columns.Contains("SchemaName") && metTables.Tables[0].Columns.Contains("TableName"))
            {
                foreach (DataRow row in metTables.Tables[0].Rows)
                {
                    // TableName is never NULL here because of the query's filter, while SchemaName
                    // may be.
                    string tableName = Utils.NormalizeDBValue<string>(row["TableName"]);
                    if (row["SchemaName"] != DBNull.Value)
                    {
                        string schemaName = Utils.NormalizeDBValue<string>(row["SchemaName"]);
                        // Both parts are escaped with QuoteName and bracketed; for example, schema
                        // "inv" and table "Disk" give "[inv].[Disk]".
                        tableNames.Add(string.Format("[{0}].[{1}]", QuoteName(schemaName), QuoteName(tableName)));
                    }
                    else
                    {
                        // Without a schema the stored table name is used as it is, unbracketed,
                        // and SQL Server resolves it against the connection's default schema.
                        tableNames.Add(tableName);
                    }
                }
            }

            foreach (string tableName in tableNames)
            {
                // The table name cannot be sent as a parameter, so it is spliced into the text,
                // while the device guid stays a parameter; each table must have a DeviceGuid
                // column.
                string query = " DELETE FROM " + tableName + "\r\n                                 WHERE DeviceGuid = @DeviceGuid";

                // A fresh array is passed for each table, but it holds the same SqlParameter
                // object every time.
                ExecuteNonQuery(CommandType.Text, query, parms.ToArray());
            }

            return;
        }

        /// <summary>
        /// Deletes a device's rows from every per-type table whose name matches 'OSX_%'. Unlike
        /// DeleteAllManagedElementsByDevice, it runs no stored procedure, opens no transaction
        /// scope and does not exclude site types.
        /// </summary>
        public void DeleteAllOSXManagedElementsByDevice(Guid deviceGuid)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@DeviceGuid", deviceGuid));

            // In LIKE the underscore matches any single character, so this pattern matches any
            // name that starts with "OSX" and has at least one more character, not only names
            // starting with "OSX_".
            string sql = "SELECT SchemaName,TableName\r\n                            FROM    ManagedElementType\r\n                            WHERE   TableName like 'OSX_%';";
            // Get information about elements types
            var dataProvider = new SqlDataProvider();
            DataSet metTables = dataProvider.ExecuteDataset(CommandType.Text, sql);

            // build a list of tables
            List<string> tableNames = new List<string>();
            // The table-name list is built with the same bracketing and QuoteName rules as in
            // DeleteAllManagedElementsByDevice.
            if (metTables.Tables[0].Columns.Contains("SchemaName") && metTables.Tables[0].Columns.Contains("TableName"))
            {
                foreach (DataRow row in metTables.Tables[0].Rows)
                {
                    string tableName = Utils.NormalizeDBValue<string>(row["TableName"]);
                    if (row["SchemaName"] != DBNull.Value)
                    {
                        string schemaName = Utils.NormalizeDBValue<string>(row["SchemaName"]);
                        tableNames.Add(string.Format("[{0}].[{1}]", QuoteName(schemaName), QuoteName(tableName)));
                    }
                    else
                    {
                        tableNames.Add(tableName);
                    }
                }
            }

            foreach (string tableName in tableNames)
            {
                // Each matching table gets its own DELETE, filtered by the DeviceGuid parameter.
                string query = " DELETE FROM " + tableName + "\r\n                                 WHERE DeviceGuid = @DeviceGuid";

                ExecuteNonQuery(CommandType.Text, query, parms.ToArray());
            }

            return;
        }

        /// <summary>
        /// Throws ManagedElementSingleInstanceException when a type marked IsSingleInstance has
        /// more than one element for the device; other types, and unknown type guids, always pass.
        /// </summary>
        public void CheckConstraints(Guid managedElementTypeGuid, Guid deviceGuid)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@managedElementTypeGuid", managedElementTypeGuid));
            parms.Add(new SqlParameter("@deviceGuid", deviceGuid));

            // An unknown type guid leaves @isSingleInstance NULL, so the IF is false and 0 is
            // returned. For a single-instance type, 2 stored elements give 1 (fail), while 0 or 1
            // give 0.
            string sqlCheck = 
            @" 
           	Declare @isSingleInstance bit
            Declare @checkFailed bit
            SET @checkFailed = 0;

            SELECT  @isSingleInstance = IsSingleInstance 
            FROM    ManagedElementType 
            WHERE   ManagedElementTypeGuid = @managedElementTypeGuid

            if @isSingleInstance = 1
            BEGIN                
                SELECT @checkFailed = (CASE WHEN Count(*) > 1 THEN 1 ELSE 0 END) FROM ManagedElement WHERE DeviceGuid = @deviceGuid AND ManagedElementTypeGuid = @managedElementTypeGuid                
            END

            SELECT @checkFailed;
            ";

            // The batch ends with a single SELECT of a bit, so ExecuteScalar returns that bit and
            // Convert.ToBoolean maps 1 to true.
            bool checkFailed = Convert.ToBoolean((ExecuteScalar(CommandType.Text, sqlCheck, parms.ToArray())));

            if (checkFailed)
            {
                throw new ManagedElementSingleInstanceException();
            }
        }

        /// <summary>
        /// Bulk-inserts the elements and then all their attributes, with two separate SqlBulkCopy
        /// writes; null or empty input does nothing.
        /// </summary>
        public void InsertManagedElements(params ManagedElementSpecification[] managedElements)
        {
            if (managedElements == null)
                return;

            if (managedElements.Length == 0)
                return;

            // Get a BulkCopy object 
            using (SqlBulkCopy bulkCopy = (new SqlDataProvider()).CreateSqlBulkCopy())
            {
                // Element rows are written in their own bulk copy, before any attribute rows.
                ManagedElementBulkCopy sqlMEDR = new ManagedElementBulkCopy(managedElements);

                // The name of the target event table
                bulkCopy.DestinationTableName = "ManagedElement";
                bulkCopy.BulkCopyTimeout = BULK_COPY_TIMEOUT_SEC;

                // Perform the operation 
                bulkCopy.WriteToServer(sqlMEDR);
            }

            // A second, separate bulk copy object handles the attribute table.
            using (SqlBulkCopy bulkCopy = (new SqlDataProvider()).CreateSqlBulkCopy())
            {
                // The attributes of all elements are flattened into one array, so a single bulk
                // copy writes them in element order.
                List<ManagedElementAttributeSpecification> attributes = new List<ManagedElementAttributeSpecification>();
                foreach (var me in managedElements)
                {
                    attributes.AddRange(me.GetAttributes());
                }
                ManagedElementAttrbiuteBulkCopy sqlMEADR = new ManagedElementAttrbiuteBulkCopy(attributes.ToArray());

                // The name of the target event table
                bulkCopy.DestinationTableName = "ManagedElementAttributeData";
                bulkCopy.BulkCopyTimeout = BULK_COPY_TIMEOUT_SEC;

                // Perform the operation 
                bulkCopy.WriteToServer(sqlMEADR);
            }
        }

        // metadata methods

        public void InsertManagedElementType(ManagedElementType managedElementType)
        {
            // Inserts a type row and then one ManagedElementAttributeType row per attribute type.
            // IsForSite is not among the inserted columns, and Category is stored as
            // ME2CategoryID.
            Guid managedElementTypeGuid = managedElementType.ManagedElementTypeGuid;

            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@ManagedElementTypeGuid", managedElementType.ManagedElementTypeGuid));
            parms.Add(new SqlParameter("@TypeName", managedElementType.TypeName));
            parms.Add(new SqlParameter("@IsSingleInstance", managedElementType.IsSingleInstance));
            parms.Add(new SqlParameter("@TableName", managedElementType.TableName));
            parms.Add(new SqlParameter("@ManagedElementGuidColumnName", managedElementType.ManagedElementGuidColumnName));
            parms.Add(new SqlParameter("@ME2CategoryID", managedElementType.Category));
            parms.Add(new SqlParameter("@SchemaName", managedElementType.SchemaName));

            string sql =
                @"
                INSERT INTO [dbo].[ManagedElementType] 
                    ([ManagedElementTypeGuid], [TypeName], [IsSingleInstance], [TableName], [ManagedElementGuidColumnName], [ME2CategoryID], [SchemaName])
                VALUES
                    (@ManagedElementTypeGuid, @TypeName, @IsSingleInstance, @TableName, @ManagedElementGuidColumnName, @ME2CategoryID, @SchemaName)
            ";

            // The type row must exist before its attribute types are inserted under its guid.
            ExecuteNonQuery(CommandType.Text, sql, parms.ToArray());

            // now the attributes
            foreach (var attribute in managedElementType.GetManagedElementAttributeTypes())
            {
                // Each attribute type is stamped with this type's guid, changing the caller's
                // objects; InsertManagedElementAttributeType may also give it a new guid.
                attribute.ManagedElementTypeGuid = managedElementType.ManagedElementTypeGuid;
                (this as IManagedElementDataProvider).InsertManagedElementAttributeType(attribute);
            }
        }

        /// <summary>
        /// Updates a type row by guid, then updates each of its attribute types. Category and
        /// IsForSite are not written. An attribute type that is not already stored matches no row,
        /// so it is not added.
        /// </summary>
        public void UpdateManagedElementType(ManagedElementType managedElementType)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@ManagedElementTypeGuid", managedElementType.ManagedElementTypeGuid));
            parms.Add(new SqlParameter("@TypeName", managedElementType.TypeName));
            parms.Add(new SqlParameter("@IsSingleInstance", managedElementType.IsSingleInstance));
            parms.Add(new SqlParameter("@TableName", managedElementType.TableName));
            parms.Add(new SqlParameter("@ManagedElementGuidColumnName", managedElementType.ManagedElementGuidColumnName));
            parms.Add(new SqlParameter("@SchemaName", managedElementType.SchemaName));

            string sql =
                @"
                UPDATE 
                    [dbo].[ManagedElementType] 
                SET                   
                    [TypeName] = @TypeName, 
                    [IsSingleInstance] = @IsSingleInstance,
                    [TableName] = @TableName, 
                    [ManagedElementGuidColumnName] = @ManagedElementGuidColumnName,
                    [SchemaName] = @SchemaName
                WHERE
                     [ManagedElementTypeGuid] = @ManagedElementTypeGuid                    
            ";

            // The type row is updated before its attribute types; each attribute type is matched
            // only by its own guid.
            ExecuteNonQuery(CommandType.Text, sql, parms.ToArray());

            // now the attributes
            foreach (var attribute in managedElementType.GetManagedElementAttributeTypes())
            {
                (this as IManagedElementDataProvider).UpdateManagedElementAttributeType(attribute);
            }
        }

        /// <summary>
        /// Deletes a type and its attribute types in one batch.
        /// </summary>
        public void DeleteManagedElementType(string schemaName, string tableName)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@SchemaName", schemaName));
            parms.Add(new SqlParameter("@TableName", tableName));
            
            // Attribute types are deleted first because they are found through the type row's
            // guid. If the type row went first, the subquery would find nothing and the attribute
            // types would remain.
            string sql =
                @"
                DELETE FROM 
                    [dbo].[ManagedElementAttributeType] 
                WHERE 
                    [ManagedElementTypeGuid] 
                IN 
                (
                    SELECT
                        [ManagedElementTypeGuid]
                    FROM
                        [dbo].[ManagedElementType]
                    WHERE
                        [SchemaName] = @SchemaName
                    AND
                        [TableName] = @TableName
                )

                DELETE FROM 
                    [dbo].[ManagedElementType] 
                WHERE 
                    [SchemaName] = @SchemaName 
                AND 
                    [TableName] = @TableName
            ";

            // The two statements run as one batch with no explicit transaction.
            ExecuteNonQuery(CommandType.Text, sql, parms.ToArray());
        }


        /// <summary>
        /// Deletes every type in a schema and all their attribute types, in the same order and for
        /// the same reason as DeleteManagedElementType.
        /// </summary>
        public void DeleteManagedElementTypes(string schemaName)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@SchemaName", schemaName));

            string sql =
                @"
                DELETE FROM 
                    [dbo].[ManagedElementAttributeType] 
                WHERE 
                    [ManagedElementTypeGuid] 
                IN 
                (
                    SELECT
                        [ManagedElementTypeGuid]
                    FROM
                        [dbo].[ManagedElementType]
                    WHERE
                        [SchemaName] = @SchemaName                   
                )

                DELETE FROM 
                    [dbo].[ManagedElementType] 
                WHERE 
                    [SchemaName] = @SchemaName               
            ";

            // One batch, two statements, attribute types first.
            ExecuteNonQuery(CommandType.Text, sql, parms.ToArray());
        }


        /// <summary>
        /// Inserts one attribute type. An empty guid is replaced with a new one on the caller's
        /// object, so the caller can read back the guid that was stored.
        /// </summary>
        public void InsertManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType)
        {
            if (managedElementAttributeType.ManagedElementAttributeTypeGuid == Guid.Empty)
                managedElementAttributeType.ManagedElementAttributeTypeGuid = Guid.NewGuid();

            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@ManagedElementAttributeTypeGuid", managedElementAttributeType.ManagedElementAttributeTypeGuid));
            parms.Add(new SqlParameter("@ManagedElementTypeGuid", managedElementAttributeType.ManagedElementTypeGuid));
            parms.Add(new SqlParameter("@AttributeName", managedElementAttributeType.AttributeName));
            parms.Add(new SqlParameter("@IsKey", managedElementAttributeType.IsKey));
            parms.Add(new SqlParameter("@IsMonitored", managedElementAttributeType.IsMonitored));
            parms.Add(new SqlParameter("@DataType", managedElementAttributeType.DataType));
            parms.Add(new SqlParameter("@IsArray", managedElementAttributeType.IsArray));
            parms.Add(new SqlParameter("@SqlDataType", managedElementAttributeType.SqlDataType));
            parms.Add(new SqlParameter("@DataLength", managedElementAttributeType.DataLength));

            // IsIdentity and IsPKMember are always inserted as 0; this method cannot set them.
            string sql =
                @"
                INSERT INTO [dbo].[ManagedElementAttributeType]
                    ([ManagedElementAttributeTypeGuid], [ManagedElementTypeGuid], [AttributeName], [IsKey], [IsMonitored], [DataType], [IsArray], [SqlDataType], [DataLength], [IsIdentity], [IsPKMember])
                VALUES
                    (@ManagedElementAttributeTypeGuid, @ManagedElementTypeGuid, @AttributeName, @IsKey, @IsMonitored, @DataType, @IsArray, @SqlDataType, @DataLength, 0, 0)
            ";

            ExecuteNonQuery(CommandType.Text, sql, parms.ToArray());
        }

        /// <summary>
        /// Updates an attribute type's descriptive columns, matched by attribute type guid alone;
        /// the owning type guid stored in the row is left as it is.
        /// </summary>
        public void UpdateManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@ManagedElementAttributeTypeGuid", managedElementAttributeType.ManagedElementAttributeTypeGuid));
            parms.Add(new SqlParameter("@ManagedElementTypeGuid", managedElementAttributeType.ManagedElementTypeGuid));
            parms.Add(new SqlParameter("@AttributeName", managedElementAttributeType.AttributeName));
            parms.Add(new SqlParameter("@IsKey", managedElementAttributeType.IsKey));
            parms.Add(new SqlParameter("@IsMonitored", managedElementAttributeType.IsMonitored));
            parms.Add(new SqlParameter("@DataType", managedElementAttributeType.DataType));
            parms.Add(new SqlParameter("@IsArray", managedElementAttributeType.IsArray));
            parms.Add(new SqlParameter("@SqlDataType", managedElementAttributeType.SqlDataType));
            parms.Add(new SqlParameter("@DataLength", managedElementAttributeType.DataLength));

            string sql =
                @"
                UPDATE
                    [dbo].[ManagedElementAttributeType]
                SET
                    [AttributeName] = @AttributeName, 
                    [IsKey] = @IsKey, 
                    [IsMonitored] = @IsMonitored, 
                    [DataType] = @DataType, 
                    [IsArray] = @IsArray, 
                    [SqlDataType] = @SqlDataType, 
                    [DataLength] = @DataLength
                WHERE
                    [ManagedElementAttributeTypeGuid] = @ManagedElementAttributeTypeGuid
            ";

            ExecuteNonQuery(CommandType.Text, sql, parms.ToArray());
        }

        /// <summary>
        /// Removes one attribute type row by guid; attribute data rows that refer to it are not
        /// touched here.
        /// </summary>
        public void DeleteManagedElementAttributeType(Guid managedElementAttributeTypeGuid)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@ManagedElementAttributeTypeGuid", managedElementAttributeTypeGuid));

            string sql =
                @"
                DELETE FROM 
                    [dbo].[ManagedElementAttributeType]
                WHERE
                    [ManagedElementAttributeTypeGuid] = @ManagedElementAttributeTypeGuid 
            ";

            ExecuteNonQuery(CommandType.Text, sql, parms.ToArray());
        }

        /// <summary>
        /// Reads a type's per-table rows through dbo.ManagedElements_select_ByType, passing user
        /// and admin flags to the procedure. The type is loaded first because its attribute types
        /// decide which columns become attributes.
        /// </summary>
        public List<ManagedElementSpecification> GetManagedElementsByType(string schemaName, string tableName, int userID, bool isAdmin)
        {
            // Throws ManagedElementTypeMissingException before any query runs if the schema and
            // table are not registered.
            ManagedElementType met = (this as IManagedElementDataProvider).GetManagedElementType(schemaName, tableName);

            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@UserID", userID));
            parms.Add(new SqlParameter("@IsAdmin", isAdmin));          
            parms.Add(new SqlParameter("@SchemaName", SqlDbType.NVarChar, 128) { Value = schemaName });
            parms.Add(new SqlParameter("@TableName", SqlDbType.NVarChar, 128) { Value = tableName });
            // A NULL SiteGuid asks the shared procedure for the type's rows without a site filter;
            // the site overload passes a real guid instead.
            parms.Add(new SqlParameter("@SiteGuid", SqlDbType.UniqueIdentifier) { Value = DBNull.Value });

            string sql = @"dbo.ManagedElements_select_ByType";

            List<ManagedElementSpecification> list = new List<ManagedElementSpecification>();

            // Each row is one whole element here, unlike the attribute-data reads, where
            // ShouldCloseRecord groups several rows into one element.
            using (IDataReader dataReader = ExecuteReader(CommandType.StoredProcedure, sql, parms.ToArray()))
            {
                while (dataReader.Read())
                {
                    list.Add(this.CreateManagedElementSpecification(met, dataReader));
                }
            }

            return list;
        }

        /// <summary>
        /// Builds a bracketed, escaped schema.table name. A null schema is set to "dbo" on the
        /// passed type object itself. For example, schema null and table "Disk" give
        /// "[dbo].[Disk]".
        /// </summary>
        private string GetFullyQualifiedTableName(ManagedElementType managedElementType)
        {
            if (managedElementType.SchemaName == null)
            {
                managedElementType.SchemaName = "dbo";
            }
            return "[" + QuoteName(managedElementType.SchemaName) + "].[" + QuoteName(managedElementType.TableName) + "]";

        }

        /// <summary>
        /// Reads one device's rows from the type's own table, joined to
        /// fn_Permissions_UserDeviceIDs, so a device the user may not see returns an empty list.
        /// </summary>
        public List<ManagedElementSpecification> GetManagedElementsByTypeAndDevice(string schemaName, string tableName, Guid deviceGuid, int userID, bool isAdmin)
        {
            // The type supplies both the table name and the attribute-to-column mapping used
            // below.
            ManagedElementType met = (this as IManagedElementDataProvider).GetManagedElementType(schemaName, tableName);

            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@UserID", userID));
            parms.Add(new SqlParameter("@IsAdmin", isAdmin));
            parms.Add(new SqlParameter("@DeviceGuid", deviceGuid));

            // The qualified table name is formatted into both the FROM clause and the join
            // condition; the device, user and admin values stay parameters.
            string sql = string.Format(@"
                SELECT 
                    * 
                FROM 
                   {0}
                INNER JOIN 
                    dbo.fn_Permissions_UserDeviceIDs(@UserID, @IsAdmin, null) as Devices ON {0}.DeviceGuid = Devices.DeviceGuid
                WHERE
                    Devices.DeviceGuid = @DeviceGuid",

                    this.GetFullyQualifiedTableName(met));

            // The logged query includes the resolved table name, which the parameter values alone
            // would not show.
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("GetManagedElementsByTypeAndDevice: schemaName({0}) tableName({1}) deviceGuid({2}) userID({3}) isAdmin({4}) query({5}))",
                    schemaName, tableName, deviceGuid, userID, isAdmin, sql);
            }

            List<ManagedElementSpecification> list = new List<ManagedElementSpecification>();

            using (IDataReader dataReader = ExecuteReader(CommandType.Text, sql, parms.ToArray()))
            {
                while (dataReader.Read())
                {
                    list.Add(this.CreateManagedElementSpecification(met, dataReader));
                }
            }

            return list;
        }

        /// <summary>
        /// The same stored procedure and mapping as the typed read, but with a real SiteGuid, so
        /// the procedure restricts rows to that site.
        /// </summary>
        public List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(string schemaName, string tableName, Guid siteGuid, int userID, bool isAdmin)
        {
            ManagedElementType met = (this as IManagedElementDataProvider).GetManagedElementType(schemaName, tableName);

            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@UserID", userID));
            parms.Add(new SqlParameter("@IsAdmin", isAdmin));
            parms.Add(new SqlParameter("@SchemaName", SqlDbType.NVarChar, 128) { Value = schemaName });
            parms.Add(new SqlParameter("@TableName", SqlDbType.NVarChar, 128) { Value = tableName });
            parms.Add(new SqlParameter("@SiteGuid", siteGuid));

            // The procedure name is also passed to the debug log as the query.
            string sql = @"dbo.ManagedElements_select_ByType";

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("GetManagedElementsByTypeAndSite: schemaName({0}) tableName({1}) siteGuid({2}) userID({3}) isAdmin({4}) query({5}))",
                    schemaName, tableName, siteGuid, userID, isAdmin, sql);
            }

            List<ManagedElementSpecification> list = new List<ManagedElementSpecification>();

            using (IDataReader dataReader = ExecuteReader(CommandType.StoredProcedure, sql, parms.ToArray()))
            {
                while (dataReader.Read())
                {
                    list.Add(this.CreateManagedElementSpecification(met, dataReader));
                }
            }

            return list;
        }

        /// <summary>
        /// Maps one row of a type's own table to an element. Fixed columns give its identity and
        /// dates, and one column per attribute type, named by AttributeName, gives each value.
        /// </summary>
        private ManagedElementSpecification CreateManagedElementSpecification(ManagedElementType met, IDataReader dataReader)
        {
            ManagedElementSpecification me = new ManagedElementSpecification();
            // The row's DateCreated is also used as every attribute's DateCreated below.
            me.DateDiscovered = (DateTime)dataReader["DateCreated"];

            // Site types store their owner in CustomerGuid and other types in DeviceGuid; either
            // way the value becomes ObjectGuid.
            if (met.IsForSite)
            {
                me.ObjectGuid = (Guid)dataReader["CustomerGuid"];
            }
            else
            {
                me.ObjectGuid = (Guid)dataReader["DeviceGuid"];
            }

            // OMRowVersion is read as a byte array into RowVersion, so every table read this way
            // must have that column.
            me.RowVersion = (byte[])(dataReader["OMRowVersion"]);
            // The element guid column differs per table, so its name comes from the type's
            // ManagedElementGuidColumnName.
            me.ManagedElementGuid = (Guid)dataReader[met.ManagedElementGuidColumnName];
            me.ManagedElementTypeGuid = met.ManagedElementTypeGuid;
            me.ManagedElementType = met.TypeName;
            // The table has one DateModified per row, so all of the element's attributes share it.
            DateTime dateModified = (DateTime)dataReader["DateModified"];

            foreach (ManagedElementAttributeType attributeData in met.GetManagedElementAttributeTypes())
            {
                try
                {
                    ManagedElementAttributeSpecification attribute = new ManagedElementAttributeSpecification();
                    attribute.AttributeName = attributeData.AttributeName;
                    attribute.DateCreated = me.DateDiscovered;
                    attribute.DateModified = dateModified;
                    attribute.ManagedElementGuid = me.ManagedElementGuid;
                    // The column is found by the attribute type's name; NormalizeDBValue is
                    // applied to the raw value.
                    attribute.Value = Utils.NormalizeDBValue<object>(dataReader[attributeData.AttributeName]);
                    attribute.ManagedElementAttributeTypeGuid = attributeData.ManagedElementAttributeTypeGuid;

                    // The attribute is added only after every read in the try block succeeded, so
                    // a missing column never leaves a half-filled attribute.
                    me.AddAttribute(attribute);
                }
                catch (IndexOutOfRangeException)
                {
                    // no action means the column is not present
                }
            }

            return me;
        }


        /// <summary>
        /// Presents an element array as forward-only rows for SqlBulkCopy, with six columns in
        /// ManagedElement's order.
        /// </summary>
        public class ManagedElementBulkCopy : SqlBulkCopyReader
        {
            /// <summary>
            /// Starts at -1 so the first Read moves to element 0.
            /// </summary>
            private int currentRecordIndex;
            /// <summary>
            /// The element that GetValue reads from; it is set by Read and is null before the first
            /// Read.
            /// </summary>
            private ManagedElementSpecification currentRecord;
            /// <summary>
            /// The array being streamed; Read walks it from start to end once.
            /// </summary>
            public ManagedElementSpecification[] managedElements;

            public ManagedElementBulkCopy(ManagedElementSpecification[] managedElements)
            {
                this.managedElements = managedElements;
                // With two elements, Read returns true at index 0 and at index 1, then false.
                currentRecordIndex = -1;
            }

            /// <summary>
            /// Advances only while another element exists; once it returns false it keeps returning
            /// false, because the index is not reset.
            /// </summary>
            public override bool Read()
            {
                if (currentRecordIndex < (managedElements.Length - 1))
                {
                    currentRecordIndex++;
                    currentRecord = managedElements[currentRecordIndex];
                    return true;
                }
                else return false;
            }

            /// <summary>
            /// Maps destination column names to GetValue ordinals; any other name gives -1.
            /// </summary>
            public override int GetOrdinal(string name)
            {
                int index = -1;

                switch (name)
                {
                    case "ManagedElementGuid": index = 0; break;
                    case "DeviceGuid": index = 1; break;
                    case "ManagedElementTypeGuid": index = 2; break;
                    case "DateCreated": index = 3; break;
                    case "DateDeleted": index = 4; break;
                    case "HierarchyLevel": index = 5; break;
                }

                return index;
            }

            /// <summary>
            /// Indexes follow GetOrdinal. ObjectGuid fills DeviceGuid and DateDiscovered fills
            /// DateCreated; DateDeleted is always null and HierarchyLevel always 0, the same values
            /// InsertManagedElement writes.
            /// </summary>
            public override object GetValue(int i)
            {
                object ret = null;

                switch (i)
                {
                    case 0: ret = currentRecord.ManagedElementGuid; break;
                    case 1: ret = currentRecord.ObjectGuid; break;
                    case 2: ret = currentRecord.ManagedElementTypeGuid; break;
                    case 3: ret = currentRecord.DateDiscovered; break;
                    case 4: ret = null; break;
                    case 5: ret = 0; break;
                }
                return ret;
            }

            /// <summary>
            /// Must equal the number of GetValue cases; an index past 5 would fall through and
            /// return null.
            /// </summary>
            public override int FieldCount
            {
                get
                {
                    return 6;
                }
            }
        }

        /// <summary>
        /// Presents an attribute array as forward-only rows for SqlBulkCopy, with six columns for
        /// ManagedElementAttributeData, converting values as the table-valued paths do.
        /// </summary>
        public class ManagedElementAttrbiuteBulkCopy : SqlBulkCopyReader
        {
            /// <summary>
            /// Starts at -1 so the first Read moves to attribute 0.
            /// </summary>
            private int currentRecordIndex;
            private ManagedElementAttributeSpecification currentRecord;
            /// <summary>
            /// The attributes to stream; they come from InsertManagedElementAttributes or from the
            /// flattened list in InsertManagedElements.
            /// </summary>
            public ManagedElementAttributeSpecification[] managedElementsAttributes;

            public ManagedElementAttrbiuteBulkCopy(ManagedElementAttributeSpecification[] managedElementsAttributes)
            {
                this.managedElementsAttributes = managedElementsAttributes;
                currentRecordIndex = -1;
            }

            /// <summary>
            /// Same cursor logic as ManagedElementBulkCopy: true once per array entry, then false
            /// from then on.
            /// </summary>
            public override bool Read()
            {
                if (currentRecordIndex < (managedElementsAttributes.Length - 1))
                {
                    currentRecordIndex++;
                    currentRecord = managedElementsAttributes[currentRecordIndex];
                    return true;
                }
                else return false;
            }

            /// <summary>
            /// Maps destination column names to ordinals; any other name gives -1.
            /// </summary>
            public override int GetOrdinal(string name)
            {
                int index = -1;

                switch (name)
                {
                    case "ManagedElementGuid": index = 0; break;
                    case "ManagedElementAttributeTypeGuid": index = 1; break;
                    case "DateCreated": index = 2; break;
                    case "AttributeValue": index = 3; break;
                    case "DateDeleted": index = 4; break;
                    case "DateModified": index = 5; break;
                }

                return index;
            }

            /// <summary>
            /// Indexes follow GetOrdinal. DateDeleted is always null; the other columns come from
            /// the current attribute.
            /// </summary>
            public override object GetValue(int i)
            {
                object ret = null;
                                
                switch (i)
                {
                    case 0: ret = currentRecord.ManagedElementGuid; break;
                    case 1: ret = currentRecord.ManagedElementAttributeTypeGuid; break;
                    case 2: ret = currentRecord.DateCreated; break;
                    // The same conversions as CreateParameter and the table-valued paths: UInt16
                    // to int, UInt32 to long, UInt64 to long or double, and too-early DateTime
                    // moved to the datetime minimum.
                    case 3:
                        if (currentRecord.Value is UInt16)
                        {
                            ret = Convert.ToInt32(currentRecord.Value);
                        }
                        else if (currentRecord.Value is UInt32)
                        {
                            ret = Convert.ToInt64(currentRecord.Value);
                        }
                        else if (currentRecord.Value is UInt64)
                        {
                            if ((UInt64)(currentRecord.Value) <= Convert.ToUInt64((SqlInt64.MaxValue.Value)))
                            {
                                ret = Convert.ToInt64(currentRecord.Value);
                            }
                            else
                            {
                                ret = Convert.ToDouble(currentRecord.Value);
                            }
                        }
                        else if (currentRecord.Value is DateTime)
                        {
                            DateTime dateTimeValue = (DateTime)(currentRecord.Value);
                            if (dateTimeValue < SqlDateTime.MinValue.Value)
                            {
                                System.Data.SqlTypes.SqlDateTime minDate = SqlDateTime.MinValue;
                                ret = minDate.Value.Add(((DateTime)(currentRecord.Value)).TimeOfDay);
                            }
                            else
                            {
                                ret = currentRecord.Value;
                            }
                        }
                        // Values no branch handles, such as strings and signed numbers, leave ret
                        // null and are passed through unchanged; a null Value stays null.
                        if (ret == null)
                        {
                            ret = currentRecord.Value;
                        }
                        break;
                    // DateDeleted is always null for bulk-inserted attribute rows.
                    case 4: ret = null; break;
                    case 5: ret = currentRecord.DateModified; break;
                }

                return ret;
            }

            /// <summary>
            /// Must match the six GetValue cases.
            /// </summary>
            public override int FieldCount
            {
                get
                {
                    return 6;
                }
            }
        }
    }
}
