/*
 * Loads virtual machine host and guest rows from the VmInfo table into VmInfo objects keyed by
 * guest device GUID. Each public method gets an open data reader from a private query method,
 * turns every row into an object with ParseVmInfo, and copies it into a dictionary. The host
 * variant filters on the DeviceGuid column, while the other reads the whole table. The reader is
 * disposed when the loop ends or when a row fails to parse.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System;
using System.Data.Common;

namespace Midalin.MW.OM.DataAccess
{
	public class VirtualizationUtil : Util
	{
		/// <summary>
		/// Retrieves the information for the specified VM host computer and its guests.
		/// </summary>
		/// <param name="deviceGuid">GUID of the VM host computer</param>
		/// <returns>Collection of information objects</returns>
		public static Dictionary<Guid, VmInfo> GetVmInfoForHostAndGuests( Guid deviceGuid )
		{
			Dictionary<Guid, VmInfo> dictionary = new Dictionary<Guid, VmInfo>();

			using (IDataReader reader = GetVmInfoForHostAndGuestsDataReader(deviceGuid))
			{
				while (reader.Read())
				{
					VmInfo vmInfo = ParseVmInfo(reader);

					Guid guestDeviceGuid = vmInfo.GuestDeviceGuid;
					// A DBNull GuestDeviceGuid leaves Guid.Empty, so that row is skipped; when two
					// rows share a guest GUID the first one read wins, giving at most one entry
					// per guest.
					if (guestDeviceGuid != Guid.Empty && !dictionary.ContainsKey(guestDeviceGuid))
					{
						dictionary.Add(guestDeviceGuid, vmInfo);
					}
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Retrieves the information for the all VM host computers and their guests.
		/// </summary>
		/// <returns>Collection of information objects</returns>
		public static Dictionary<Guid, VmInfo> GetVmInfoForAllHostsAndGuests()
		{
			Dictionary<Guid, VmInfo> dictionary = new Dictionary<Guid, VmInfo>();

			using (IDataReader reader = GetVmInfoForAllHostsAndGuestsDataReader())
			{
				while (reader.Read())
				{
					VmInfo vmInfo = ParseVmInfo(reader);

					Guid guestDeviceGuid = vmInfo.GuestDeviceGuid;
					if (guestDeviceGuid != Guid.Empty && !dictionary.ContainsKey(guestDeviceGuid))
					{
						dictionary.Add(guestDeviceGuid, vmInfo);
					}
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Columns are read by name, so the SELECT * must return each of them; nullable columns are
		/// tested against DBNull and otherwise stay at their default, null or Guid.Empty.
		/// </summary>
		private static VmInfo ParseVmInfo(IDataReader reader)
		{
			VmInfo vmInfo = new VmInfo();
			if (!DBNull.Value.Equals(reader["DeviceGuid"]))
			{
				vmInfo.HostDeviceGuid = (Guid)reader["DeviceGuid"];
			}
			if (!DBNull.Value.Equals(reader["GuestDeviceGuid"]))
			{
				vmInfo.GuestDeviceGuid = (Guid)reader["GuestDeviceGuid"];
			}
			if (!DBNull.Value.Equals(reader["Edition"]))
			{
				vmInfo.Edition = (string)reader["Edition"];
			}
			if (!DBNull.Value.Equals(reader["MachineFQDN"]))
			{
				vmInfo.Name = (string)reader["MachineFQDN"];
			}
			if (!DBNull.Value.Equals(reader["Version"]))
			{
				vmInfo.Version = (string)reader["Version"];
			}
			// IsHost has no DBNull test, so every row needs a value here; DBNull would make the
			// cast throw.
			vmInfo.IsHost = (bool)reader["IsHost"];
			if (!DBNull.Value.Equals(reader["VmType"]))
			{
				vmInfo.VmType = (string)reader["VmType"];
			}
			if (!DBNull.Value.Equals(reader["MachineName"]))
			{
				vmInfo.VMName = (string)reader["MachineName"];
			}

			if (!DBNull.Value.Equals(reader["MachineGuid"]))
			{
				vmInfo.Uuid = (Guid)reader["MachineGuid"];
			}
			return vmInfo;
		}

		private static IDataReader GetVmInfoForHostAndGuestsDataReader(Guid deviceGUID)
		{
			List<SqlParameter> cmdParams = new List<SqlParameter>();
			cmdParams.Add(new SqlParameter("@deviceGuid", deviceGUID));
			string sql = @"
                SELECT * 
                FROM VmInfo AVM
                WHERE AVM.DeviceGuid = @deviceGuid 
            ";
			// Array covariance lets the SqlParameter[] pass as DbParameter[], which selects the
			// params constructor of ParameterizedQuery.
			DbParameter[] dbParams = cmdParams.ToArray();
			// The reader is returned still open, and the caller must dispose it, as both public
			// methods do with using.
			return SqlHelperGeneric.ExecuteReader(new ParameterizedQuery(sql, dbParams));
		}

		private static IDataReader GetVmInfoForAllHostsAndGuestsDataReader()
		{
			string sql = @"
                SELECT * 
                FROM VmInfo AVM
            ";
			return SqlHelperGeneric.ExecuteReader(new ParameterizedQuery(sql));
		}
	}
}
