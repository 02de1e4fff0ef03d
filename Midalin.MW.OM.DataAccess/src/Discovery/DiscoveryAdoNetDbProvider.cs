/*
 * Reads and writes discovery records in a relational database through SqlHelperGeneric, with one
 * region per table or group of tables. Most reads work the same way: a blank DTO gets only its key
 * values, SqlHelperGeneric generates SQL from that object, the result comes back as a DataSet, and
 * each row is mapped back onto a new object by DbMetadataHelper.AssignAtrributeValues.
 * Single-record getters return null unless exactly one row comes back, and list getters return an
 * empty list when nothing matches. Save methods replace data: they queue deletes for existing
 * parent and child rows, then inserts for the new ones, and pass the whole list to
 * ExecuteQueryListInTransaction in one call. The class has no fields, so calls share no state
 * apart from the database.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Data;
using LANRITOR.Common;
using LANRITOR.Common.DbMetadata;
using log4net;

namespace Midalin.MW.OM.DataAccess.Discovery
{
    /// <summary>
    /// Implements IDiscoveryDbProvider without instance state; every method builds its own queries
    /// and runs them through calls on SqlHelperGeneric, so one instance can serve calls in any
    /// order. Dispose does nothing.
    /// </summary>
    public class DiscoveryAdoNetDbProvider : IDiscoveryDbProvider, IDisposable
    {
        public DiscoveryAdoNetDbProvider()
            : base()
        {
        }

        #region DiscoveryDevice
        /// <summary>
        /// Creates a new DiscoveryDevice and has DbMetadataHelper.AssignAtrributeValues copy the
        /// row's column values onto it, driven by the type passed in. The helper takes a ref
        /// object, which is why the instance is first held in an object variable. The list getter
        /// and the single getter both use this method, so they map rows the same way.
        /// </summary>
        private DiscoveryDevice FillDiscoveryDevice(DataRow row)
        {
            DiscoveryDevice x = new DiscoveryDevice();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }
        /// <summary>
        /// Loads the whole DiscoveryDevice table with no filter and maps the rows in the order they
        /// are returned. A null DataSet, or one with no tables, gives an empty list rather than
        /// null, so callers can iterate the result without a check.
        /// </summary>
        public List<DiscoveryDevice> GetDiscoveryDevices()
        {
            List<DiscoveryDevice> retval = new List<DiscoveryDevice>();

            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByDtoType(typeof(DiscoveryDevice));
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                // Only the first table of the DataSet is read; the generated select-all query is
                // expected to produce one result set.
                DataTable table = dsObj.Tables[0];
                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryDevice(row));
                }
            }
            return retval;
        }

        /// <summary>
        /// The INSERT is generated from the object's mapped properties, whereas
        /// UpdateDiscoveryDevice uses hand-written SQL. No existence check runs first, so inserting
        /// a DeviceGuid that is already stored is left to the table's key rules.
        /// </summary>
        public void InsertDiscoveryDevice(DiscoveryDevice discoveryDevice)
        {
            ParameterizedQuery query = SqlHelperGeneric.GenerateInsertQueryFromDtoObject(discoveryDevice);
            SqlHelperGeneric.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Builds the UPDATE by concatenation so that the two nullable fields, DeviceGuidTag and
        /// IsLocal, are written only when they have a value. A null therefore leaves the stored
        /// column as it is and does not clear it. Returns the value of
        /// SqlHelperGeneric.ExecuteNonQuery for the statement unchanged.
        /// </summary>
        public int UpdateDiscoveryDevice(DiscoveryDevice discoveryDevice)
        {
            // The fixed part ends with a comma after NetworkRole, so the next fragment can follow
            // directly, whether that is DeviceGuidTag or MergeAlgorithm.
            string sql = @"
            UPDATE DiscoveryDevice
            SET Name = @Name, Description = @Description, Manufacturer = @Manufacturer, Model = @Model, OperatingSystemName = @OperatingSystemName,
                OperatingSystemFamily = @OperatingSystemFamily, HardwareType = @HardwareType, NetworkRole = @NetworkRole,";

            // The optional fragment carries its own trailing comma. MergeAlgorithm and
            // ClassificationAlgorithm always follow it, so the SET list never ends with a dangling
            // comma.
            if (discoveryDevice.DeviceGuidTag.HasValue)
                sql += "DeviceGuidTag = @DeviceGuidTag,";

            // The trailing space after ClassificationAlgorithm keeps the next fragment, IsLocal or
            // WHERE, from running into the placeholder name.
            sql += "MergeAlgorithm = @MergeAlgorithm, ClassificationAlgorithm = @ClassificationAlgorithm ";

            // IsLocal comes after the last fixed column, so its comma leads instead of trails.
            // Example with DeviceGuidTag null and IsLocal true: ...NetworkRole =
            // @NetworkRole,MergeAlgorithm = @MergeAlgorithm, ClassificationAlgorithm =
            // @ClassificationAlgorithm , IsLocal = @IsLocal WHERE DeviceGuid = @DeviceGuid.
            if (discoveryDevice.IsLocal.HasValue)
                sql += ", IsLocal = @IsLocal ";

            // The row is matched on DeviceGuid alone, and DeviceGuid never appears in the SET
            // list, so this method cannot change a device's key.
            sql += "WHERE DeviceGuid = @DeviceGuid";

            // Every placeholder in the SQL needs exactly one parameter with the same name. For
            // that reason the optional parameters below repeat the HasValue tests used for the SQL
            // fragments.
            List<DbParameter> parms = new List<DbParameter>();
            parms.Add(SqlHelperGeneric.CreateDbParameter("@DeviceGuid", SqlDbType.UniqueIdentifier, discoveryDevice.DeviceGuid));
            // The sizes passed here, 300 and 200, are the declared NVARCHAR lengths of the
            // parameters; keep them in step with the column definitions when the schema changes.
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Name", 300, discoveryDevice.Name));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Description", 300, discoveryDevice.Description));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Manufacturer", 200, discoveryDevice.Manufacturer));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Model", 200, discoveryDevice.Model));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@OperatingSystemName", 200, discoveryDevice.OperatingSystemName));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@OperatingSystemFamily", 200, discoveryDevice.OperatingSystemFamily));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@HardwareType", 200, discoveryDevice.HardwareType));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@NetworkRole", 200, discoveryDevice.NetworkRole));

            // Guarded by the same test as the DeviceGuidTag fragment. Changing one condition
            // without the other leaves either a placeholder with no value or a parameter with no
            // placeholder.
            if (discoveryDevice.DeviceGuidTag.HasValue)
                parms.Add(SqlHelperGeneric.CreateDbParameter("@DeviceGuidTag", SqlDbType.UniqueIdentifier, discoveryDevice.DeviceGuidTag));

            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@MergeAlgorithm", 200, discoveryDevice.MergeAlgorithm));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@ClassificationAlgorithm", 200, discoveryDevice.ClassificationAlgorithm));

            // Same pairing rule as DeviceGuidTag: the @IsLocal parameter exists only when the SET
            // list names it.
            if (discoveryDevice.IsLocal.HasValue)
                parms.Add(SqlHelperGeneric.CreateDbParameter("@IsLocal", SqlDbType.Bit, discoveryDevice.IsLocal));

            // The query is built only after the SQL text and the parameter list are both complete,
            // because ParameterizedQuery receives the array as it stands at this point.
            ParameterizedQuery query = new ParameterizedQuery(sql, parms.ToArray());
            return SqlHelperGeneric.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Sets only DeviceGuid on a blank DTO so GenerateSelectQueryByDtoPk can build the lookup
        /// from the key. The other properties of this probe play no part in the query.
        /// </summary>
        public DiscoveryDevice GetDiscoveryDeviceByDeviceGuid(Guid deviceGuid)
        {
            DiscoveryDevice retval = new DiscoveryDevice();
            retval.DeviceGuid = deviceGuid;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                // Zero rows and more than one row both give null, so the caller receives either
                // exactly one device or none.
                if (table.Rows.Count != 1)
                    return null;
                // The break means the loop runs at most once; the loop serves only to read the
                // single row.
                foreach (DataRow row in table.Rows)
                {
                    retval = FillDiscoveryDevice(row);
                    break;
                }
            }
            // When the DataSet is null or has no tables, the probe object is returned in place of
            // null, holding only the requested DeviceGuid.
            return retval;
        }

        /// <summary>
        /// Deletes by key through a probe DTO that holds only DeviceGuid. The generated statement
        /// runs through ExecuteScalar and its result is discarded, so the caller is not told
        /// whether a row existed.
        /// </summary>
        public void DeleteDiscoveryDeviceByDeviceGuid(Guid deviceGuid)
        {
            DiscoveryDevice dto = new DiscoveryDevice();
            dto.DeviceGuid = deviceGuid;
            ParameterizedQuery query = SqlHelperGeneric.GenerateDeleteQueryByDtoPk(dto);
            SqlHelperGeneric.ExecuteScalar(query);
        }
        #endregion

        #region DiscoveryIpAddress

        /// <summary>
        /// Same attribute-driven mapping as FillDiscoveryDevice, applied to DiscoveryIpAddress
        /// rows.
        /// </summary>
        private DiscoveryIpAddress FillDiscoveryIpAddress(DataRow row)
        {
            DiscoveryIpAddress x = new DiscoveryIpAddress();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }
        /// <summary>
        /// Returns every stored address row without a filter, or an empty list when the query gives
        /// no table.
        /// </summary>
        public List<DiscoveryIpAddress> GetDiscoveryIpAddresses()
        {
            List<DiscoveryIpAddress> retval = new List<DiscoveryIpAddress>();

            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByDtoType(typeof(DiscoveryIpAddress));
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryIpAddress(row));
                }
            }
            return retval;
        }

        /// <summary>
        /// Generated INSERT with no prior existence check, the same as the device insert.
        /// </summary>
        public void InsertDiscoveryIpAddress(DiscoveryIpAddress discoveryIpAddress)
        {
            ParameterizedQuery query = SqlHelperGeneric.GenerateInsertQueryFromDtoObject(discoveryIpAddress);
            SqlHelperGeneric.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Matches on Address and rewrites the fixed columns on every call, including DeviceGuid,
        /// so this update can move an address to another device. The four nullable fields
        /// (IcmpStatus, IcmpHopCount, IcmpMilliseconds, MwDiscoveryDeviceGuid) are written only
        /// when set; a null keeps the stored value.
        /// </summary>
        public int UpdateDiscoveryIpAddress(DiscoveryIpAddress discoveryIpAddress)
        {
            // The fixed head ends with a comma after DnsException, and each optional fragment also
            // ends with one. The fixed tail that starts with NetbiosName closes the list, so every
            // combination of set and unset fields produces a valid SET list.
            string sql = @"
            UPDATE DiscoveryIpAddress
            SET IsLocalIP = @IsLocalIP, IsGatewareAddress = @IsGatewareAddress, IsInLocalSubnet = @IsInLocalSubnet, DeviceGuid = @DeviceGuid, ArpMacAddress = @ArpMacAddress,
                ArpType = @ArpType, DnsException = @DnsException,";

            if (discoveryIpAddress.IcmpStatus.HasValue)
                sql += "IcmpStatus = @IcmpStatus,";

            if (discoveryIpAddress.IcmpHopCount.HasValue)
                sql += "IcmpHopCount = @IcmpHopCount,";

            // Example with only IcmpStatus and IcmpMilliseconds set: ...DnsException =
            // @DnsException,IcmpStatus = @IcmpStatus,IcmpMilliseconds =
            // @IcmpMilliseconds,NetbiosName = @NetbiosName, ... WHERE Address = @Address.
            if (discoveryIpAddress.IcmpMilliseconds.HasValue ) 
                sql += "IcmpMilliseconds = @IcmpMilliseconds,";

            if (discoveryIpAddress.MwDiscoveryDeviceGuid.HasValue)
                sql += "MwDiscoveryDeviceGuid = @MwDiscoveryDeviceGuid,";

            // The WHERE clause uses Address as the key, and Address never appears in the SET list,
            // so an update cannot rename an address.
            sql += @"NetbiosName = @NetbiosName, NetbiosGroup = @NetbiosGroup, 
                NetbiosMacAddress = @NetbiosMacAddress, EndpointCreator = @EndpointCreator
            WHERE Address = @Address";

            // The fixed parameters always exist because their placeholders are always in the SQL;
            // only the four optional ones depend on HasValue.
            List<DbParameter> parms = new List<DbParameter>();
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Address", 50, discoveryIpAddress.Address));
            parms.Add(SqlHelperGeneric.CreateDbParameter("@IsLocalIP", SqlDbType.Bit, discoveryIpAddress.IsLocalIP));
            parms.Add(SqlHelperGeneric.CreateDbParameter("@IsGatewareAddress", SqlDbType.Bit, discoveryIpAddress.IsGatewareAddress));
            parms.Add(SqlHelperGeneric.CreateDbParameter("@IsInLocalSubnet", SqlDbType.Bit, discoveryIpAddress.IsInLocalSubnet));
            parms.Add(SqlHelperGeneric.CreateDbParameter("@DeviceGuid", SqlDbType.UniqueIdentifier, discoveryIpAddress.DeviceGuid));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@ArpMacAddress", 50, discoveryIpAddress.ArpMacAddress));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@ArpType", 50, discoveryIpAddress.ArpType));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@DnsException", 1000, discoveryIpAddress.DnsException));

            // Each optional parameter repeats the HasValue test of its SQL fragment, which keeps
            // placeholders and parameters paired.
            if (discoveryIpAddress.IcmpStatus.HasValue)
                parms.Add(SqlHelperGeneric.CreateDbParameter("@IcmpStatus", SqlDbType.Bit, discoveryIpAddress.IcmpStatus));

            // Convert.ToInt32 receives the boxed nullable. Because of the HasValue test it always
            // holds a value here, and it is turned into the int that CreateDbParameterInt takes.
            if (discoveryIpAddress.IcmpHopCount.HasValue)
                parms.Add(SqlHelperGeneric.CreateDbParameterInt("@IcmpHopCount", Convert.ToInt32(discoveryIpAddress.IcmpHopCount)));

            if (discoveryIpAddress.IcmpMilliseconds.HasValue)
                parms.Add(SqlHelperGeneric.CreateDbParameterInt("@IcmpMilliseconds", Convert.ToInt32(discoveryIpAddress.IcmpMilliseconds)));

            // Bound as UniqueIdentifier like DeviceGuid, and only when set, so a null leaves the
            // stored link untouched.
            if (discoveryIpAddress.MwDiscoveryDeviceGuid.HasValue)
                parms.Add(SqlHelperGeneric.CreateDbParameter("@MwDiscoveryDeviceGuid", SqlDbType.UniqueIdentifier, discoveryIpAddress.MwDiscoveryDeviceGuid));

            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@NetbiosName", 50, discoveryIpAddress.NetbiosName));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@NetbiosGroup", 50, discoveryIpAddress.NetbiosGroup));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@NetbiosMacAddress", 50, discoveryIpAddress.NetbiosMacAddress));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@EndpointCreator", 50, discoveryIpAddress.EndpointCreator));

            ParameterizedQuery query = new ParameterizedQuery(sql, parms.ToArray());
            return SqlHelperGeneric.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Uses the parent-key generator instead of the primary-key one, so a single statement
        /// removes every address row whose DeviceGuid matches, from none to many.
        /// </summary>
        public void DeleteDiscoveryIpAddressByDeviceGuid(Guid deviceGuid)
        {
            DiscoveryIpAddress dto = new DiscoveryIpAddress();
            dto.DeviceGuid = deviceGuid;
            ParameterizedQuery query = SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(dto);
            SqlHelperGeneric.ExecuteScalar(query);
        }

        /// <summary>
        /// This method deletes through the DTO's own key, Address, so only the row for that address
        /// is removed.
        /// </summary>
        public void DeleteDiscoveryIpAddressByAddress(string address)
        {
            DiscoveryIpAddress dto = new DiscoveryIpAddress();
            dto.Address = address;
            ParameterizedQuery query = SqlHelperGeneric.GenerateDeleteQueryByDtoPk(dto);
            SqlHelperGeneric.ExecuteScalar(query);
        }

        #endregion


        #region DiscoveryScanResult

        /// <summary>
        /// Returns the highest RunID stored, or null when the table is empty. MAX over no rows
        /// yields SQL NULL, which arrives as DBNull.Value and becomes a null int? here. Example:
        /// RunIDs 3, 5 and 7 give 7.
        /// </summary>
        public int? GetMaxRunID()
        {
            int? retval = null;

            string query = "select max (RunID) from DiscoveryScanResult";
            ParameterizedQuery pq = new ParameterizedQuery(query);
            object result = SqlHelperGeneric.ExecuteScalar(pq);
            // Checking both null and DBNull.Value covers a scalar call that returns no object as
            // well as one that returns SQL NULL.
            if (result != null && result != DBNull.Value)
                retval = Convert.ToInt32(result);

            return retval;
        }

        /// <summary>
        /// Generated INSERT of a scan result, run immediately and not batched with anything else.
        /// </summary>
        public void InsertDiscoveryScanResult(DiscoveryScanResult discoveryScanResult)
        {
            ParameterizedQuery query = SqlHelperGeneric.GenerateInsertQueryFromDtoObject(discoveryScanResult);
            SqlHelperGeneric.ExecuteNonQuery(query);
        }


        /// <summary>
        /// Same single-row rule as the device lookup, keyed by RunID: anything other than exactly
        /// one row gives null.
        /// </summary>
        public DiscoveryScanResult GetDiscoveryScanResultByRunID(int runID)
        {
            DiscoveryScanResult retval = new DiscoveryScanResult();
            retval.RunID = runID;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                if (table.Rows.Count != 1)
                    return null;
                // Maps the row inline instead of through a Fill helper; the copy is the same
                // attribute-driven mapping.
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryScanResult res = new DiscoveryScanResult();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);
                    retval = res;
                    break;
                }
            }
            return retval;
        }

        #endregion

        #region DiscoveryIpAddressProtocolTiming

        /// <summary>
        /// Generated INSERT for one protocol timing row, with no check for an existing key.
        /// </summary>
        public void InsertDiscoveryIpAddressProtocolTiming(DiscoveryIpAddressProtocolTiming discoveryIpAddressProtocolTiming)
        {
            ParameterizedQuery query = SqlHelperGeneric.GenerateInsertQueryFromDtoObject(discoveryIpAddressProtocolTiming);
            SqlHelperGeneric.ExecuteNonQuery(query);
        }

        /// <summary>
        /// The key has three parts, RunID, Address and ProtocolName, and all three are set on the
        /// probe because GenerateSelectQueryByDtoPk builds the lookup from the DTO's key. As
        /// elsewhere, zero or several rows give null.
        /// </summary>
        public DiscoveryIpAddressProtocolTiming GetDiscoveryIpAddressProtocolTimingByRunIDAddressProtocolName(int runID, string address, string protocolName)
        {
            DiscoveryIpAddressProtocolTiming retval = new DiscoveryIpAddressProtocolTiming();
            retval.RunID = runID;
            retval.Address = address;
            retval.ProtocolName = protocolName;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                if (table.Rows.Count != 1)
                    return null;
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryIpAddressProtocolTiming res = new DiscoveryIpAddressProtocolTiming();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);
                    retval = res;
                    break;
                }
            }
            return retval;
        }
        #endregion

        #region DiscoveryDiscoveredIpAddress
        /// <summary>
        /// Same mapping pattern, applied to DiscoveryDiscoveredIpAddress rows.
        /// </summary>
        private DiscoveryDiscoveredIpAddress FillDiscoveryDiscoveredIpAddress(DataRow row)
        {
            DiscoveryDiscoveredIpAddress x = new DiscoveryDiscoveredIpAddress();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }
        /// <summary>
        /// Returns every discovered address row without a filter, or an empty list when no table
        /// comes back.
        /// </summary>
        public List<DiscoveryDiscoveredIpAddress> GetDiscoveryDiscoveredIpAddresses()
        {
            List<DiscoveryDiscoveredIpAddress> retval = new List<DiscoveryDiscoveredIpAddress>();

            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByDtoType(typeof(DiscoveryDiscoveredIpAddress));
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryDiscoveredIpAddress(row));
                }
            }
            return retval;
        }

        /// <summary>
        /// On this DTO the key property is IpAddress rather than Address as on the other address
        /// tables, so the argument is assigned there.
        /// </summary>
        public DiscoveryDiscoveredIpAddress GetDiscoveryDiscoveredIpAddressByAddress(string address)
        {
            DiscoveryDiscoveredIpAddress retval = new DiscoveryDiscoveredIpAddress();
            retval.IpAddress = address;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                if (table.Rows.Count != 1)
                    return null;
                foreach (DataRow row in table.Rows)
                {
                    retval = FillDiscoveryDiscoveredIpAddress(row);
                    break;
                }
            }
            return retval;
        }

        /// <summary>
        /// Generated INSERT with no existence check; this region has no update method.
        /// </summary>
        public void InsertDiscoveryDiscoveredIpAddress(DiscoveryDiscoveredIpAddress discoveryDiscoveredIpAddress)
        {
            ParameterizedQuery query = SqlHelperGeneric.GenerateInsertQueryFromDtoObject(discoveryDiscoveredIpAddress);
            SqlHelperGeneric.ExecuteNonQuery(query);
        }


        /// <summary>
        /// Removes every discovered address whose TimeLastDiscovered is strictly earlier than the
        /// cutoff, so a row stamped exactly at the cutoff is kept. Example: a cutoff of 10:00
        /// removes a row at 09:59 and keeps a row at 10:00.
        /// </summary>
        public void DeleteDiscoveryDiscoveredIpAddressOlderThan(DateTime timeLastDiscovered)
        {
            // Rows whose TimeLastDiscovered is NULL are never deleted, because in SQL a comparison
            // with NULL is not true.
            string sql = "delete from DiscoveryDiscoveredIpAddress where TimeLastDiscovered < @TimeLastDiscovered";
            List<DbParameter> parms = new List<DbParameter>(1);
            parms.Add(SqlHelperGeneric.CreateDbParameter("@TimeLastDiscovered", SqlDbType.DateTime, timeLastDiscovered));
            ParameterizedQuery query = new ParameterizedQuery(sql, parms.ToArray());
            SqlHelperGeneric.ExecuteNonQuery(query);
        }
        #endregion

        #region DiscoveryDeviceSshData
        /// <summary>
        /// Writes only the parent SSH row with hand-written SQL. The NetworkAdapters on the object
        /// are not stored here; SaveDiscoveryDeviceSshData stores them.
        /// </summary>
        public void InsertDiscoveryDeviceSshData(DiscoveryDeviceSshData discoveryDeviceSshData)
        {
            string sql = @"
                INSERT INTO DiscoveryDeviceSshData
                (DeviceGuid, MachineName, OSString, Model, LastBootTime)
                VALUES (@DeviceGuid, @MachineName, @OSString, @Model, @LastBootTime)";

            // Capacity five matches the five placeholders in the statement.
            List<DbParameter> parms = new List<DbParameter>(5);
            parms.Add(SqlHelperGeneric.CreateDbParameter("@DeviceGuid", SqlDbType.UniqueIdentifier, discoveryDeviceSshData.DeviceGuid));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@MachineName", 100, discoveryDeviceSshData.MachineName));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@OSString", 100, discoveryDeviceSshData.OSString));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Model", 100, discoveryDeviceSshData.Model));
            parms.Add(SqlHelperGeneric.CreateDbParameter("@LastBootTime", SqlDbType.DateTime, discoveryDeviceSshData.LastBootTime));

            ParameterizedQuery query = new ParameterizedQuery(sql, parms.ToArray());
            SqlHelperGeneric.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Replaces a device's SSH data with the given object. Every query is queued first and the
        /// whole list runs at the end, so nothing is written until the full list has been built.
        /// </summary>
        public void SaveDiscoveryDeviceSshData(DiscoveryDeviceSshData sshData)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            // delete any existing records first
            DiscoveryDeviceSshNetworkAdapter ddsna = new DiscoveryDeviceSshNetworkAdapter();
            // The adapter probe carries only DeviceGuid, so the parent-key delete clears every
            // adapter row of the device, not only the adapters present in sshData.
            ddsna.DeviceGuid = sshData.DeviceGuid;
            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(ddsna));

            // Adapters are queued for deletion before the parent row, the reverse of the insert
            // order below, so during the batch no adapter row is left behind a parent row that has
            // already been removed.
            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByDtoPk(sshData));

            // Same SQL and parameters as InsertDiscoveryDeviceSshData; a column change has to be
            // made in both places.
            string sql = @"
                INSERT INTO DiscoveryDeviceSshData
                (DeviceGuid, MachineName, OSString, Model, LastBootTime)
                VALUES (@DeviceGuid, @MachineName, @OSString, @Model, @LastBootTime)";

            List<DbParameter> parms = new List<DbParameter>(5);
            parms.Add(SqlHelperGeneric.CreateDbParameter("@DeviceGuid", SqlDbType.UniqueIdentifier, sshData.DeviceGuid));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@MachineName", 100, sshData.MachineName));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@OSString", 100, sshData.OSString));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Model", 100, sshData.Model));
            parms.Add(SqlHelperGeneric.CreateDbParameter("@LastBootTime", SqlDbType.DateTime, sshData.LastBootTime));

            queryList.Add(new ParameterizedQuery(sql, parms.ToArray()));

            // NetworkAdapters must not be null, or foreach throws before anything runs. Each
            // adapter is inserted with the key values it already holds; the loop does not copy
            // DeviceGuid from sshData.
            foreach (DiscoveryDeviceSshNetworkAdapter adapter in sshData.NetworkAdapters)
            {
                queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(adapter));
            }

            // Runs the deletes and inserts in list order through ExecuteQueryListInTransaction.
            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);

        }

        /// <summary>
        /// Loads the parent row, then reads the device's adapters with a second query. If the
        /// parent query returns zero or several rows, null comes back and the adapters are not
        /// read.
        /// </summary>
        public DiscoveryDeviceSshData GetDiscoveryDeviceSshData(Guid deviceGuid)
        {
            DiscoveryDeviceSshData retval = new DiscoveryDeviceSshData();
            retval.DeviceGuid = deviceGuid;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                if (table.Rows.Count != 1)
                    return null;
                // The mapped row replaces the probe. The break takes the one row the count check
                // allowed.
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryDeviceSshData res = new DiscoveryDeviceSshData();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);
                    retval = res;
                    break;
                }
            }
            // Adapters are looked up with the method's deviceGuid. This line also runs when no
            // table came back, in which case the adapters are attached to the key-only probe.
            retval.NetworkAdapters = GetDiscoveryDeviceSshNetworkAdaptersByDeviceGuid(deviceGuid);
            return retval;
        }

        #endregion

        #region DiscoveryDeviceSshNetworkAdapter
        /// <summary>
        /// Inserts one adapter on its own, outside any batch and without touching the parent SSH
        /// row.
        /// </summary>
        public void InsertDiscoveryDeviceSshNetworkAdapter(DiscoveryDeviceSshNetworkAdapter discoveryDeviceSshNetworkAdapter)
        {
            ParameterizedQuery query = SqlHelperGeneric.GenerateInsertQueryFromDtoObject(discoveryDeviceSshNetworkAdapter);
            SqlHelperGeneric.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Selects every adapter row whose parent key, DeviceGuid, matches. A device with no
        /// adapters gives an empty list.
        /// </summary>
        private List<DiscoveryDeviceSshNetworkAdapter> GetDiscoveryDeviceSshNetworkAdaptersByDeviceGuid(Guid deviceGuid)
        {
            DiscoveryDeviceSshNetworkAdapter model = new DiscoveryDeviceSshNetworkAdapter();
            model.DeviceGuid = deviceGuid;
            List<DiscoveryDeviceSshNetworkAdapter> retval = new List<DiscoveryDeviceSshNetworkAdapter>();
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(model);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                DataTable table = dsObj.Tables[0];

                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryDeviceSshNetworkAdapter(row));
                }
            }

            return retval;
        }

        /// <summary>
        /// Same attribute-driven mapping, applied to SSH adapter rows.
        /// </summary>
        private DiscoveryDeviceSshNetworkAdapter FillDiscoveryDeviceSshNetworkAdapter(DataRow row)
        {
            DiscoveryDeviceSshNetworkAdapter x = new DiscoveryDeviceSshNetworkAdapter();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }

        #endregion

        #region DiscoveryDeviceDnsData

        /// <summary>
        /// Inserts one DNS row directly, without removing existing rows for the device.
        /// </summary>
        public void InsertDiscoveryDeviceDnsData(DiscoveryDeviceDnsData discoveryDeviceDnsData)
        {
            ParameterizedQuery query = SqlHelperGeneric.GenerateInsertQueryFromDtoObject(discoveryDeviceDnsData);
            SqlHelperGeneric.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Replaces the device's DNS rows with one delete of every row for deviceGuid, then one
        /// insert per list item. The delete uses the deviceGuid argument, while each inserted row
        /// keeps the DeviceGuid its item holds, so items are expected to carry the same value. An
        /// empty list leaves the device with no DNS rows.
        /// </summary>
        public void SaveDiscoveryDeviceDnsDatas(Guid deviceGuid, List<DiscoveryDeviceDnsData> dnss)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            // delete any existing records first
            DiscoveryDeviceDnsData dd = new DiscoveryDeviceDnsData();
            dd.DeviceGuid = deviceGuid;
            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(dd));

            // A null dnss throws here before the batch runs, so nothing is deleted.
            foreach (DiscoveryDeviceDnsData dns in dnss)
            {
                queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(dns));
            }

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }


        /// <summary>
        /// Returns every DNS row for the device through the parent-key select, or an empty list.
        /// </summary>
        public List<DiscoveryDeviceDnsData> GetDiscoveryDeviceDnsDatas(Guid deviceGuid)
        {
            DiscoveryDeviceDnsData model = new DiscoveryDeviceDnsData();
            model.DeviceGuid = deviceGuid;
            List<DiscoveryDeviceDnsData> retval = new List<DiscoveryDeviceDnsData>();
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(model);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                DataTable table = dsObj.Tables[0];

                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryDeviceDnsData(row));
                }
            }

            return retval;
        }

        /// <summary>
        /// Same mapping pattern, applied to DNS rows.
        /// </summary>
        private DiscoveryDeviceDnsData FillDiscoveryDeviceDnsData(DataRow row)
        {
            DiscoveryDeviceDnsData x = new DiscoveryDeviceDnsData();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }

        #endregion

        #region DiscoveryIpAddressDnsValidatedName

        /// <summary>
        /// Same delete-all-then-insert pattern, keyed by address. Example: if names A and B are
        /// stored and the list holds B and C, the address ends with B and C, and B is re-inserted
        /// rather than kept.
        /// </summary>
        public void SaveDiscoveryIpAddressDnsValidatedNames(string address, List<DiscoveryIpAddressDnsValidatedName> validatedNames)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            // delete any existing records first
            DiscoveryIpAddressDnsValidatedName dd = new DiscoveryIpAddressDnsValidatedName();
            dd.Address = address;
            // The delete is keyed by the address argument; each inserted row uses the Address its
            // item holds.
            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(dd));

            foreach (DiscoveryIpAddressDnsValidatedName validatedName in validatedNames)
            {
                queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(validatedName));
            }

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }


        /// <summary>
        /// Returns every validated name stored for the address, or an empty list.
        /// </summary>
        public List<DiscoveryIpAddressDnsValidatedName> GetDiscoveryIpAddressDnsValidatedNames(string address)
        {
            DiscoveryIpAddressDnsValidatedName model = new DiscoveryIpAddressDnsValidatedName();
            model.Address = address;
            List<DiscoveryIpAddressDnsValidatedName> retval = new List<DiscoveryIpAddressDnsValidatedName>();
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(model);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                DataTable table = dsObj.Tables[0];

                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryIpAddressDnsValidatedName(row));
                }
            }

            return retval;
        }

        /// <summary>
        /// Same mapping pattern, applied to validated-name rows.
        /// </summary>
        private DiscoveryIpAddressDnsValidatedName FillDiscoveryIpAddressDnsValidatedName(DataRow row)
        {
            DiscoveryIpAddressDnsValidatedName x = new DiscoveryIpAddressDnsValidatedName();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }

        #endregion

        #region DiscoveryIpAddressDnsReverseLookupName

        /// <summary>
        /// Works like SaveDiscoveryIpAddressDnsValidatedNames for reverse lookup names: every row
        /// for the address is deleted, then one row is inserted per item, in one batch.
        /// </summary>
        public void SaveDiscoveryIpAddressDnsReverseLookupNames(string address, List<DiscoveryIpAddressDnsReverseLookupName> reverseLookupNames)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            // delete any existing records first
            DiscoveryIpAddressDnsReverseLookupName dd = new DiscoveryIpAddressDnsReverseLookupName();
            dd.Address = address;
            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(dd));

            foreach (DiscoveryIpAddressDnsReverseLookupName reverseLookupName in reverseLookupNames)
            {
                queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(reverseLookupName));
            }

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }


        /// <summary>
        /// Returns every reverse lookup name stored for the address, or an empty list.
        /// </summary>
        public List<DiscoveryIpAddressDnsReverseLookupName> GetDiscoveryIpAddressDnsReverseLookupNames(string address)
        {
            DiscoveryIpAddressDnsReverseLookupName model = new DiscoveryIpAddressDnsReverseLookupName();
            model.Address = address;
            List<DiscoveryIpAddressDnsReverseLookupName> retval = new List<DiscoveryIpAddressDnsReverseLookupName>();
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(model);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                DataTable table = dsObj.Tables[0];

                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryIpAddressDnsReverseLookupName(row));
                }
            }

            return retval;
        }

        /// <summary>
        /// Same mapping pattern, applied to reverse-lookup rows.
        /// </summary>
        private DiscoveryIpAddressDnsReverseLookupName FillDiscoveryIpAddressDnsReverseLookupName(DataRow row)
        {
            DiscoveryIpAddressDnsReverseLookupName x = new DiscoveryIpAddressDnsReverseLookupName();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }

        #endregion

        #region DiscoveryIpAddressSshResponse
        /// <summary>
        /// Replaces by delete and insert: the row with the response's key is deleted and inserted
        /// again in one batch, so a first save and a repeat save both end with one row for that
        /// key.
        /// </summary>
        public void SaveDiscoveryIpAddressSshResponse(DiscoveryIpAddressSshResponse sshResponse)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByDtoPk(sshResponse));

            queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(sshResponse));

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }

        /// <summary>
        /// Single-row lookup by Address; zero or several rows give null.
        /// </summary>
        public DiscoveryIpAddressSshResponse GetDiscoveryIpAddressSshResponse(string address)
        {
            DiscoveryIpAddressSshResponse retval = new DiscoveryIpAddressSshResponse();
            retval.Address = address;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                if (table.Rows.Count != 1)
                    return null;
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryIpAddressSshResponse res = new DiscoveryIpAddressSshResponse();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);
                    retval = res;
                    break;
                }
            }
            return retval;
        }

        #endregion

        #region DiscoveryIpAddressZeroConfResponse and DiscoveryIpAddressZeroConfIp and DiscoveryIpAddressZeroConfProperty

        /// <summary>
        /// Replaces only the responses present in the list. For each item's (Address, HostName,
        /// ServiceName) key, the response row and its IP and property children are removed, then
        /// re-inserted. The delete uses the items' own keys, so responses stored for the same
        /// address but absent from the list stay in place.
        /// </summary>
        public void SaveDiscoveryIpAddressZeroConfResponses(string address, List<DiscoveryIpAddressZeroConfResponse> zeroconfResponses)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            // Every delete is queued in a first pass before any insert. If deletes were
            // interleaved with inserts and two items shared a key, the second item's delete would
            // remove the rows just inserted for the first.
            foreach (DiscoveryIpAddressZeroConfResponse zeroconfResponse in zeroconfResponses)
            {
                DiscoveryIpAddressZeroConfIp ip = new DiscoveryIpAddressZeroConfIp();
                ip.Address = zeroconfResponse.Address;
                ip.HostName = zeroconfResponse.HostName;
                ip.ServiceName = zeroconfResponse.ServiceName;
                // The child probes copy all three key parts from the response, so the parent-key
                // delete removes only that response's IP rows.
                queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(ip));

                DiscoveryIpAddressZeroConfProperty prop = new DiscoveryIpAddressZeroConfProperty();
                prop.Address = zeroconfResponse.Address;
                prop.HostName = zeroconfResponse.HostName;
                prop.ServiceName = zeroconfResponse.ServiceName;
                queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(prop));

                // The response row is queued for deletion last, after its IP and property rows.
                queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByDtoPk(zeroconfResponse));
            }

            foreach (DiscoveryIpAddressZeroConfResponse zeroconfResponse in zeroconfResponses)
            {
                // The parent row is written with explicit SQL for its four columns; the loops
                // below handle the IPs and Properties on the object.
                string sql = @"
                INSERT INTO DiscoveryIpAddressZeroConfResponse
                (Address, ServiceName, HostName, Port)
                VALUES (@Address, @ServiceName, @HostName, @Port)";

                List<DbParameter> parms = new List<DbParameter>(4);
                parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Address", 50, zeroconfResponse.Address));
                parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@ServiceName", 50, zeroconfResponse.ServiceName));
                parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@HostName", 250, zeroconfResponse.HostName));
                // Port has no HasValue test, so it is written on every call.
                parms.Add(SqlHelperGeneric.CreateDbParameterInt("@Port", zeroconfResponse.Port));
                queryList.Add(new ParameterizedQuery(sql, parms.ToArray()));

                // IPs and Properties must both be non-null for every item, or foreach throws while
                // the list is still being built and nothing runs. Each child is inserted with the
                // key values it already holds.
                foreach (DiscoveryIpAddressZeroConfIp ip in zeroconfResponse.IPs)
                {
                    queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(ip));
                }

                foreach (DiscoveryIpAddressZeroConfProperty property in zeroconfResponse.Properties)
                {
                    queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(property));
                }

            }

            // Runs all queued deletes, then all inserts, in the order they were added.
            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }


        /// <summary>
        /// Loads every response for the address, then runs two more queries per response to fill
        /// Properties and IPs. Example: three stored responses take 1 + 2 × 3 = 7 queries.
        /// </summary>
        public List<DiscoveryIpAddressZeroConfResponse> GetDiscoveryIpAddressZeroConfResponses(string address)
        {
            List<DiscoveryIpAddressZeroConfResponse> retval = new List<DiscoveryIpAddressZeroConfResponse>();
            DiscoveryIpAddressZeroConfResponse discoveryIpAddressZeroConfResponse = new DiscoveryIpAddressZeroConfResponse();
            discoveryIpAddressZeroConfResponse.Address = address;
            // A parent-key select on Address alone returns all responses for the address, across
            // every service and host name.
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(discoveryIpAddressZeroConfResponse);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryIpAddressZeroConfResponse res = new DiscoveryIpAddressZeroConfResponse();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);

                    // fill properties
                    res.Properties = GetDiscoveryIpAddressZeroConfProperties(res.Address, res.ServiceName, res.HostName);
                    // The children are looked up with the three key parts read from the mapped
                    // row, so each response gets only its own IPs and properties.
                    res.IPs = GetDiscoveryIpAddressZeroConfIps(res.Address, res.ServiceName, res.HostName);

                    retval.Add(res);
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns the IP rows under one (Address, ServiceName, HostName) response, or an empty
        /// list.
        /// </summary>
        private List<DiscoveryIpAddressZeroConfIp> GetDiscoveryIpAddressZeroConfIps(string address, string serviceName, string hostName)
        {
            DiscoveryIpAddressZeroConfIp model = new DiscoveryIpAddressZeroConfIp();
            model.Address = address;
            model.ServiceName = serviceName;
            model.HostName = hostName;
            List<DiscoveryIpAddressZeroConfIp> retval = new List<DiscoveryIpAddressZeroConfIp>();
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(model);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                DataTable table = dsObj.Tables[0];

                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryIpAddressZeroConfIp(row));
                }
            }

            return retval;
        }

        /// <summary>
        /// Same mapping pattern, applied to zeroconf IP rows.
        /// </summary>
        private DiscoveryIpAddressZeroConfIp FillDiscoveryIpAddressZeroConfIp(DataRow row)
        {
            DiscoveryIpAddressZeroConfIp x = new DiscoveryIpAddressZeroConfIp();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }

        /// <summary>
        /// Returns the property rows under one (Address, ServiceName, HostName) response, or an
        /// empty list.
        /// </summary>
        private List<DiscoveryIpAddressZeroConfProperty> GetDiscoveryIpAddressZeroConfProperties(string address, string serviceName, string hostName)
        {
            DiscoveryIpAddressZeroConfProperty model = new DiscoveryIpAddressZeroConfProperty();
            model.Address = address;
            model.ServiceName = serviceName;
            model.HostName = hostName;
            List<DiscoveryIpAddressZeroConfProperty> retval = new List<DiscoveryIpAddressZeroConfProperty>();
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(model);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                DataTable table = dsObj.Tables[0];

                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryIpAddressZeroConfProperty(row));
                }
            }

            return retval;
        }

        /// <summary>
        /// Same mapping pattern, applied to zeroconf property rows.
        /// </summary>
        private DiscoveryIpAddressZeroConfProperty FillDiscoveryIpAddressZeroConfProperty(DataRow row)
        {
            DiscoveryIpAddressZeroConfProperty x = new DiscoveryIpAddressZeroConfProperty();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }

        #endregion

        #region DiscoveryDeviceADComputerEntry
        /// <summary>
        /// Same delete-then-insert replacement as the SSH response save, keyed by the entry's own
        /// primary key.
        /// </summary>
        public void SaveDiscoveryDeviceADComputerEntry(DiscoveryDeviceADComputerEntry adComputerEntry)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByDtoPk(adComputerEntry));

            queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(adComputerEntry));

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }

        /// <summary>
        /// Single-row lookup by DeviceGuid; zero or several rows give null.
        /// </summary>
        public DiscoveryDeviceADComputerEntry GetDiscoveryDeviceADComputerEntry(Guid deviceGuid)
        {
            DiscoveryDeviceADComputerEntry retval = new DiscoveryDeviceADComputerEntry();
            retval.DeviceGuid = deviceGuid;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                if (table.Rows.Count != 1)
                    return null;
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryDeviceADComputerEntry res = new DiscoveryDeviceADComputerEntry();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);
                    retval = res;
                    break;
                }
            }
            return retval;
        }

        #endregion

        #region DiscoveryDeviceAfpResponse
        /// <summary>
        /// Replaces the AFP row for the response's key by delete and re-insert in one batch.
        /// </summary>
        public void SaveDiscoveryDeviceAfpResponse(DiscoveryDeviceAfpResponse afpResponse)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByDtoPk(afpResponse));

            queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(afpResponse));

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }

        /// <summary>
        /// Single-row lookup by DeviceGuid with the same null rule.
        /// </summary>
        public DiscoveryDeviceAfpResponse GetDiscoveryDeviceAfpResponse(Guid deviceGuid)
        {
            DiscoveryDeviceAfpResponse retval = new DiscoveryDeviceAfpResponse();
            retval.DeviceGuid = deviceGuid;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                if (table.Rows.Count != 1)
                    return null;
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryDeviceAfpResponse res = new DiscoveryDeviceAfpResponse();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);
                    retval = res;
                    break;
                }
            }
            return retval;
        }

        #endregion

        #region DiscoveryDeviceNetbiosData
        /// <summary>
        /// Replaces the NetBIOS row for the object's key by delete and re-insert in one batch.
        /// </summary>
        public void SaveDiscoveryDeviceNetbiosData(DiscoveryDeviceNetbiosData netbiosData)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByDtoPk(netbiosData));

            queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(netbiosData));

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }

        /// <summary>
        /// Single-row lookup by DeviceGuid with the same null rule.
        /// </summary>
        public DiscoveryDeviceNetbiosData GetDiscoveryDeviceNetbiosData(Guid deviceGuid)
        {
            DiscoveryDeviceNetbiosData retval = new DiscoveryDeviceNetbiosData();
            retval.DeviceGuid = deviceGuid;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                if (table.Rows.Count != 1)
                    return null;
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryDeviceNetbiosData res = new DiscoveryDeviceNetbiosData();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);
                    retval = res;
                    break;
                }
            }
            return retval;
        }

        #endregion

        #region DiscoveryDevicePortInfo

        /// <summary>
        /// Replaces every port row for the device. Example: if ports 22 and 80 are stored and the
        /// list holds 80 and 443, afterwards the device has 80 and 443. Inserted rows keep the
        /// DeviceGuid each item holds, while the delete uses the argument.
        /// </summary>
        public void SaveDiscoveryDevicePortInfoList(Guid deviceGuid, List<DiscoveryDevicePortInfo> portInfoList)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            // delete any existing records first
            DiscoveryDevicePortInfo ddpi = new DiscoveryDevicePortInfo();
            ddpi.DeviceGuid = deviceGuid;
            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(ddpi));

            // A null portInfoList throws here before anything runs.
            foreach (DiscoveryDevicePortInfo portInfo in portInfoList)
            {
                queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(portInfo));
            }

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }


        /// <summary>
        /// Returns every port row for the device, or an empty list.
        /// </summary>
        public List<DiscoveryDevicePortInfo> GetDiscoveryDevicePortInfoList(Guid deviceGuid)
        {
            DiscoveryDevicePortInfo model = new DiscoveryDevicePortInfo();
            model.DeviceGuid = deviceGuid;
            List<DiscoveryDevicePortInfo> retval = new List<DiscoveryDevicePortInfo>();
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(model);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                DataTable table = dsObj.Tables[0];

                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryDevicePortInfo(row));
                }
            }

            return retval;
        }

        /// <summary>
        /// Same mapping pattern, applied to port rows.
        /// </summary>
        private DiscoveryDevicePortInfo FillDiscoveryDevicePortInfo(DataRow row)
        {
            DiscoveryDevicePortInfo x = new DiscoveryDevicePortInfo();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }

        #endregion

        #region DiscoveryDeviceSmbData
        /// <summary>
        /// Replaces the SMB row for the object's key by delete and re-insert in one batch.
        /// </summary>
        public void SaveDiscoveryDeviceSmbData(DiscoveryDeviceSmbData smbData)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByDtoPk(smbData));

            queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(smbData));

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }

        /// <summary>
        /// Single-row lookup by DeviceGuid; zero or several rows give null.
        /// </summary>
        public DiscoveryDeviceSmbData GetDiscoveryDeviceSmbData(Guid deviceGuid)
        {
            DiscoveryDeviceSmbData retval = new DiscoveryDeviceSmbData();
            retval.DeviceGuid = deviceGuid;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                if (table.Rows.Count != 1)
                    return null;
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryDeviceSmbData res = new DiscoveryDeviceSmbData();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);
                    retval = res;
                    break;
                }
            }
            return retval;
        }
        #endregion

        #region DiscoveryDeviceSnmpData
        /// <summary>
        /// Replaces a device's SNMP data across three tables. The device's adapters and OIDs are
        /// cleared by DeviceGuid, the parent row is deleted and written again, then the new
        /// adapters and OIDs are inserted, all from one queued list.
        /// </summary>
        public void SaveDiscoveryDeviceSnmpData(DiscoveryDeviceSnmpData snmpData)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            // delete any existing records first
            DiscoveryDeviceSnmpNetworkAdapter ddsna = new DiscoveryDeviceSnmpNetworkAdapter();
            ddsna.DeviceGuid = snmpData.DeviceGuid;
            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(ddsna));

            // OIDs are cleared the same way as adapters, by the parent key DeviceGuid, whatever
            // Oids currently holds.
            DiscoveryDeviceSnmpOid ddsnOid = new DiscoveryDeviceSnmpOid();
            ddsnOid.DeviceGuid = snmpData.DeviceGuid;
            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(ddsnOid));

            // Children are queued for deletion before the parent row, and the inserts below run in
            // the reverse order.
            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByDtoPk(snmpData));

            // Only DeviceGuid, SysName and SysDescr are written for the parent row.
            string sql = @"
                INSERT INTO DiscoveryDeviceSnmpData
                (DeviceGuid, SysName, SysDescr)
                VALUES (@DeviceGuid, @SysName, @SysDescr)";

            List<DbParameter> parms = new List<DbParameter>(3);
            parms.Add(SqlHelperGeneric.CreateDbParameter("@DeviceGuid", SqlDbType.UniqueIdentifier, snmpData.DeviceGuid));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@SysName", 300, snmpData.SysName));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@SysDescr", 300, snmpData.SysDescr));

            queryList.Add(new ParameterizedQuery(sql, parms.ToArray()));

            // NetworkAdapters and Oids must both be non-null. Each child row keeps its own
            // DeviceGuid value.
            foreach (DiscoveryDeviceSnmpNetworkAdapter adapter in snmpData.NetworkAdapters)
            {
                queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(adapter));
            }

            foreach (DiscoveryDeviceSnmpOid oid in snmpData.Oids)
            {
                queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(oid));
            }

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);

        }

        /// <summary>
        /// Takes three queries: the parent, then adapters, then OIDs. Zero or several parent rows
        /// return null before the child queries run.
        /// </summary>
        public DiscoveryDeviceSnmpData GetDiscoveryDeviceSnmpData(Guid deviceGuid)
        {
            DiscoveryDeviceSnmpData retval = new DiscoveryDeviceSnmpData();
            retval.DeviceGuid = deviceGuid;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                if (table.Rows.Count != 1)
                    return null;
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryDeviceSnmpData res = new DiscoveryDeviceSnmpData();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);
                    retval = res;
                    break;
                }
            }
            // Both child lists are looked up with the method's deviceGuid and are attached even
            // when no table came back for the parent.
            retval.NetworkAdapters = GetDiscoveryDeviceSnmpNetworkAdaptersByDeviceGuid(deviceGuid);
            retval.Oids = GetDiscoveryDeviceSnmpOidsByDeviceGuid(deviceGuid);
            return retval;
        }

        /// <summary>
        /// Returns every SNMP adapter row for the device, or an empty list.
        /// </summary>
        private List<DiscoveryDeviceSnmpNetworkAdapter> GetDiscoveryDeviceSnmpNetworkAdaptersByDeviceGuid(Guid deviceGuid)
        {
            DiscoveryDeviceSnmpNetworkAdapter model = new DiscoveryDeviceSnmpNetworkAdapter();
            model.DeviceGuid = deviceGuid;
            List<DiscoveryDeviceSnmpNetworkAdapter> retval = new List<DiscoveryDeviceSnmpNetworkAdapter>();
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(model);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                DataTable table = dsObj.Tables[0];

                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryDeviceSnmpNetworkAdapter(row));
                }
            }

            return retval;
        }

        /// <summary>
        /// Same mapping pattern, applied to SNMP adapter rows.
        /// </summary>
        private DiscoveryDeviceSnmpNetworkAdapter FillDiscoveryDeviceSnmpNetworkAdapter(DataRow row)
        {
            DiscoveryDeviceSnmpNetworkAdapter x = new DiscoveryDeviceSnmpNetworkAdapter();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }

        /// <summary>
        /// Returns every OID row for the device, or an empty list.
        /// </summary>
        private List<DiscoveryDeviceSnmpOid> GetDiscoveryDeviceSnmpOidsByDeviceGuid(Guid deviceGuid)
        {
            DiscoveryDeviceSnmpOid model = new DiscoveryDeviceSnmpOid();
            model.DeviceGuid = deviceGuid;
            List<DiscoveryDeviceSnmpOid> retval = new List<DiscoveryDeviceSnmpOid>();
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(model);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                DataTable table = dsObj.Tables[0];

                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryDeviceSnmpOid(row));
                }
            }

            return retval;
        }

        /// <summary>
        /// Same mapping pattern, applied to OID rows.
        /// </summary>
        private DiscoveryDeviceSnmpOid FillDiscoveryDeviceSnmpOid(DataRow row)
        {
            DiscoveryDeviceSnmpOid x = new DiscoveryDeviceSnmpOid();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }

        #endregion

        #region DiscoveryDeviceZeroConfResponse and DiscoveryDeviceZeroConfProperty

        /// <summary>
        /// Same two-pass pattern as the address zeroconf save, but with a two-part key of
        /// DeviceGuid and ServiceName and with properties as the only children. Only the pairs
        /// present in the list are replaced, and the deletes use each item's DeviceGuid rather than
        /// the deviceGuid argument.
        /// </summary>
        public void SaveDiscoveryDeviceZeroConfResponses(Guid deviceGuid, List<DiscoveryDeviceZeroConfResponse> zeroconfResponses)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            foreach (DiscoveryDeviceZeroConfResponse zeroconfResponse in zeroconfResponses)
            {
                DiscoveryDeviceZeroConfProperty prop = new DiscoveryDeviceZeroConfProperty();
                prop.DeviceGuid = zeroconfResponse.DeviceGuid;
                prop.ServiceName = zeroconfResponse.ServiceName;
                // Properties for the pair are queued for deletion before the response row itself.
                queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(prop));

                // The response row is deleted by its primary key, using the DeviceGuid and
                // ServiceName set on the item.
                queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByDtoPk(zeroconfResponse));
            }

            // Inserts start only after every delete has been queued, so duplicate pairs in the
            // list cannot delete each other's new rows.
            foreach (DiscoveryDeviceZeroConfResponse zeroconfResponse in zeroconfResponses)
            {
                string sql = @"
                INSERT INTO DiscoveryDeviceZeroConfResponse
                (DeviceGuid, ServiceName)
                VALUES (@DeviceGuid, @ServiceName)";

                List<DbParameter> parms = new List<DbParameter>(2);
                // The parent row is written with explicit SQL for its two key columns.
                parms.Add(SqlHelperGeneric.CreateDbParameter("@DeviceGuid", SqlDbType.UniqueIdentifier, zeroconfResponse.DeviceGuid));
                parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@ServiceName", 50, zeroconfResponse.ServiceName));
                queryList.Add(new ParameterizedQuery(sql, parms.ToArray()));

                // Properties must be non-null; each property row is inserted with the key values
                // it holds.
                foreach (DiscoveryDeviceZeroConfProperty property in zeroconfResponse.Properties)
                {
                    queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(property));
                }
            }

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }


        /// <summary>
        /// Loads all responses for the device, then one property query per response. Example: two
        /// responses take 1 + 2 = 3 queries.
        /// </summary>
        public List<DiscoveryDeviceZeroConfResponse> GetDiscoveryDeviceZeroConfResponses(Guid deviceGuid)
        {
            List<DiscoveryDeviceZeroConfResponse> retval = new List<DiscoveryDeviceZeroConfResponse>();
            DiscoveryDeviceZeroConfResponse discoveryDeviceZeroConfResponse = new DiscoveryDeviceZeroConfResponse();
            discoveryDeviceZeroConfResponse.DeviceGuid = deviceGuid;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(discoveryDeviceZeroConfResponse);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                // Properties for each row are fetched with the deviceGuid argument and the
                // ServiceName mapped from the row.
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryDeviceZeroConfResponse res = new DiscoveryDeviceZeroConfResponse();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);

                    // fill properties
                    res.Properties = GetDiscoveryDeviceZeroConfPropertyByDeviceGuidAndServiceName(deviceGuid, res.ServiceName);

                    retval.Add(res);
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns the property rows under one (DeviceGuid, ServiceName) response, or an empty
        /// list.
        /// </summary>
        private List<DiscoveryDeviceZeroConfProperty> GetDiscoveryDeviceZeroConfPropertyByDeviceGuidAndServiceName(Guid deviceGuid, string serviceName)
        {
            DiscoveryDeviceZeroConfProperty model = new DiscoveryDeviceZeroConfProperty();
            model.DeviceGuid = deviceGuid;
            model.ServiceName = serviceName;
            List<DiscoveryDeviceZeroConfProperty> retval = new List<DiscoveryDeviceZeroConfProperty>();
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(model);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                DataTable table = dsObj.Tables[0];

                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryDeviceZeroConfProperty(row));
                }
            }

            return retval;
        }

        /// <summary>
        /// Same mapping pattern, applied to zeroconf property rows.
        /// </summary>
        private DiscoveryDeviceZeroConfProperty FillDiscoveryDeviceZeroConfProperty(DataRow row)
        {
            DiscoveryDeviceZeroConfProperty x = new DiscoveryDeviceZeroConfProperty();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }

        #endregion

        #region DiscoveryDeviceWmiData

        /// <summary>
        /// Writes only the parent WMI row. The SQL leaves out OSType and PrimaryChassisType when
        /// they are null, and an omitted column gets the table's default, or NULL when none is
        /// defined. Network adapters are not written here.
        /// </summary>
        public void InsertDiscoveryDeviceWmiData(DiscoveryDeviceWmiData discoveryDeviceWmiData)
        {
            string sql = @"
                INSERT INTO DiscoveryDeviceWmiData
                (DeviceGuid, MachineName, ";

            // The column list and the VALUES list are built with the same two tests in the same
            // order, so each placeholder lines up with its column. Example: OSType set and
            // PrimaryChassisType null gives (DeviceGuid, MachineName, OSType,Manufacturer, ...)
            // VALUES (@DeviceGuid, @MachineName, @OSType,@Manufacturer, ...).
            if (discoveryDeviceWmiData.OSType.HasValue)
                sql += "OSType,";

            if (discoveryDeviceWmiData.PrimaryChassisType.HasValue)
                sql += "PrimaryChassisType,";

            sql += @"Manufacturer, Model, Domain, DomainRole, OperatingSystemName, OperatingSystemVersion, IsWmiEnabled, IsWSManEnabled, SerialNumber)
                VALUES (@DeviceGuid, @MachineName, ";

            // Must follow the order of the column fragments above. INSERT matches values to
            // columns by position, so swapping the two blocks in one list only would put each
            // value in the other column.
            if (discoveryDeviceWmiData.OSType.HasValue)
                sql += "@OSType,";

            if (discoveryDeviceWmiData.PrimaryChassisType.HasValue)
                sql += "@PrimaryChassisType,";

            sql += @"@Manufacturer, @Model, @Domain, @DomainRole, @OperatingSystemName, @OperatingSystemVersion, @IsWmiEnabled, @IsWSManEnabled, @SerialNumber)";

            List<DbParameter> parms = new List<DbParameter>();
            parms.Add(SqlHelperGeneric.CreateDbParameter("@DeviceGuid", SqlDbType.UniqueIdentifier, discoveryDeviceWmiData.DeviceGuid));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@MachineName", 300, discoveryDeviceWmiData.MachineName));

            // Each optional parameter is added under the same test as its placeholder; the value
            // is converted to int for CreateDbParameterInt.
            if (discoveryDeviceWmiData.OSType.HasValue)
                parms.Add(SqlHelperGeneric.CreateDbParameterInt("@OSType", Convert.ToInt32(discoveryDeviceWmiData.OSType)));

            if (discoveryDeviceWmiData.PrimaryChassisType.HasValue)
                parms.Add(SqlHelperGeneric.CreateDbParameterInt("@PrimaryChassisType", Convert.ToInt32(discoveryDeviceWmiData.PrimaryChassisType)));

            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Manufacturer", 300, discoveryDeviceWmiData.Manufacturer));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Model", 300, discoveryDeviceWmiData.Model));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Domain", 300, discoveryDeviceWmiData.Domain));
            // DomainRole is bound as TinyInt, whose range on SQL Server is 0 to 255.
            parms.Add(SqlHelperGeneric.CreateDbParameter("@DomainRole", SqlDbType.TinyInt, discoveryDeviceWmiData.DomainRole));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@OperatingSystemName", 300, discoveryDeviceWmiData.OperatingSystemName));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@OperatingSystemVersion", 50, discoveryDeviceWmiData.OperatingSystemVersion));
            parms.Add(SqlHelperGeneric.CreateDbParameter("@IsWmiEnabled", SqlDbType.Bit, discoveryDeviceWmiData.IsWmiEnabled));
            parms.Add(SqlHelperGeneric.CreateDbParameter("@IsWSManEnabled", SqlDbType.Bit, discoveryDeviceWmiData.IsWSManEnabled));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@SerialNumber", 255, discoveryDeviceWmiData.SerialNumber));

            ParameterizedQuery query = new ParameterizedQuery(sql, parms.ToArray());
            SqlHelperGeneric.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Replaces a device's WMI data: every adapter row for the device and the parent row are
        /// deleted, then the parent and the given adapters are inserted, in one queued list.
        /// </summary>
        public void SaveDiscoveryDeviceWmiData(DiscoveryDeviceWmiData wmiData)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();

            // delete any existing records first
            DiscoveryDeviceWmiNetworkAdapter ddwna = new DiscoveryDeviceWmiNetworkAdapter();
            ddwna.DeviceGuid = wmiData.DeviceGuid;
            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(ddwna));

            queryList.Add(SqlHelperGeneric.GenerateDeleteQueryByDtoPk(wmiData));

            // Same INSERT construction as InsertDiscoveryDeviceWmiData, with the same column and
            // placeholder order; a change to one should be made to the other.
            string sql = @"
                INSERT INTO DiscoveryDeviceWmiData
                (DeviceGuid, MachineName,";

            if (wmiData.OSType.HasValue)
                sql += "OSType,";

            if (wmiData.PrimaryChassisType.HasValue)
                sql += "PrimaryChassisType,";

            sql += @"Manufacturer, 
                Model, Domain, DomainRole, OperatingSystemName, OperatingSystemVersion, IsWmiEnabled, IsWSManEnabled, SerialNumber)
                VALUES (@DeviceGuid, @MachineName,";

            if (wmiData.OSType.HasValue)
                sql += "@OSType,";

            if (wmiData.PrimaryChassisType.HasValue)
                sql += "@PrimaryChassisType,";

            sql += @"@Manufacturer, @Model, @Domain, @DomainRole, @OperatingSystemName, @OperatingSystemVersion, @IsWmiEnabled, @IsWSManEnabled, @SerialNumber)";

            List<DbParameter> parms = new List<DbParameter>();
            parms.Add(SqlHelperGeneric.CreateDbParameter("@DeviceGuid", SqlDbType.UniqueIdentifier, wmiData.DeviceGuid));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@MachineName", 300, wmiData.MachineName));

            if (wmiData.OSType.HasValue)
                parms.Add(SqlHelperGeneric.CreateDbParameterInt("@OSType", Convert.ToInt32(wmiData.OSType)));

            if (wmiData.PrimaryChassisType.HasValue)
                parms.Add(SqlHelperGeneric.CreateDbParameterInt("@PrimaryChassisType", Convert.ToInt32(wmiData.PrimaryChassisType)));

            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Manufacturer", 300, wmiData.Manufacturer));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Model", 300, wmiData.Model));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@Domain", 300, wmiData.Domain));
            parms.Add(SqlHelperGeneric.CreateDbParameter("@DomainRole", SqlDbType.TinyInt, wmiData.DomainRole));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@OperatingSystemName", 300, wmiData.OperatingSystemName));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@OperatingSystemVersion", 50, wmiData.OperatingSystemVersion));
            parms.Add(SqlHelperGeneric.CreateDbParameter("@IsWmiEnabled", SqlDbType.Bit, wmiData.IsWmiEnabled));
            parms.Add(SqlHelperGeneric.CreateDbParameter("@IsWSManEnabled", SqlDbType.Bit, wmiData.IsWSManEnabled));
            parms.Add(SqlHelperGeneric.CreateDbParameterNVarchar("@SerialNumber", 255, wmiData.SerialNumber));

            queryList.Add(new ParameterizedQuery(sql, parms.ToArray()));

            // NetworkAdapters must not be null; each adapter is inserted with its own key values.
            foreach (DiscoveryDeviceWmiNetworkAdapter adapter in wmiData.NetworkAdapters)
            {
                queryList.Add(SqlHelperGeneric.GenerateInsertQueryFromDtoObject(adapter));
            }

            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);

        }

        /// <summary>
        /// Loads the parent WMI row, then its adapters. Zero or several parent rows return null
        /// before the adapters are read.
        /// </summary>
        public DiscoveryDeviceWmiData GetDiscoveryDiscoveryDeviceWmiData(Guid deviceGuid)
        {
            DiscoveryDeviceWmiData retval = new DiscoveryDeviceWmiData();
            retval.DeviceGuid = deviceGuid;
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectQueryByDtoPk(retval);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {

                DataTable table = dsObj.Tables[0];
                if (table.Rows.Count != 1)
                    return null;
                foreach (DataRow row in table.Rows)
                {
                    DiscoveryDeviceWmiData res = new DiscoveryDeviceWmiData();
                    object dto = res;
                    DbMetadataHelper.AssignAtrributeValues(ref dto, res.GetType(), row);
                    retval = res;
                    break;
                }
            }
            // Adapters are attached using the method's deviceGuid, including when no table came
            // back for the parent.
            retval.NetworkAdapters = GetDiscoveryDeviceWmiNetworkAdaptersByDeviceGuid(deviceGuid);
            return retval;
        }
        #endregion

        #region DiscoveryDeviceWmiNetworkAdapter
        /// <summary>
        /// Inserts one adapter directly, outside any batch.
        /// </summary>
        public void InsertDiscoveryDeviceWmiNetworkAdapter(DiscoveryDeviceWmiNetworkAdapter discoveryDeviceWmiNetworkAdapter)
        {
            ParameterizedQuery query = SqlHelperGeneric.GenerateInsertQueryFromDtoObject(discoveryDeviceWmiNetworkAdapter);
            SqlHelperGeneric.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Returns every WMI adapter row for the device, or an empty list.
        /// </summary>
        private List<DiscoveryDeviceWmiNetworkAdapter> GetDiscoveryDeviceWmiNetworkAdaptersByDeviceGuid(Guid deviceGuid)
        {
            DiscoveryDeviceWmiNetworkAdapter model = new DiscoveryDeviceWmiNetworkAdapter();
            model.DeviceGuid = deviceGuid;
            List<DiscoveryDeviceWmiNetworkAdapter> retval = new List<DiscoveryDeviceWmiNetworkAdapter>();
            ParameterizedQuery query = SqlHelperGeneric.GenerateSelectAllQryByParentTablePk(model);
            DataSet dsObj = SqlHelperGeneric.ExecuteDataSet(query);
            if (dsObj != null && dsObj.Tables.Count > 0)
            {
                DataTable table = dsObj.Tables[0];

                foreach (DataRow row in table.Rows)
                {
                    retval.Add(FillDiscoveryDeviceWmiNetworkAdapter(row));
                }
            }

            return retval;
        }

        /// <summary>
        /// Same mapping pattern, applied to WMI adapter rows.
        /// </summary>
        private DiscoveryDeviceWmiNetworkAdapter FillDiscoveryDeviceWmiNetworkAdapter(DataRow row)
        {
            DiscoveryDeviceWmiNetworkAdapter x = new DiscoveryDeviceWmiNetworkAdapter();
            object dto = x;
            DbMetadataHelper.AssignAtrributeValues(ref dto, x.GetType(), row);
            return x;
        }

        #endregion

        /// <summary>
        /// Does nothing, because the class holds no resources of its own.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
