using System;
using System.Data;
using LANRITOR.Sdk.Monitoring;
using System.AddIn.Pipeline;

namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapterV2
{
	/// <summary>
	/// Handles marchalling of data between the SDK view and the interending contract.
	/// </summary>
    public class SnmpProviderAdapter : LANRITOR.Sdk.Monitoring.ISnmpProvider
	{
		/// <summary>
		/// Contract reached through the System.AddIn pipeline; every call below forwards to it with
		/// the device reduced to its GUID.
		/// </summary>
		private LANRITOR.PluginManagement.Monitoring.Contracts.ISnmpProvider _contract;
		private ContractHandle _handle;

		public SnmpProviderAdapter(LANRITOR.PluginManagement.Monitoring.Contracts.ISnmpProvider contract)
		{
			this._contract = contract;
			// The ContractHandle holds a lifetime token on the contract so it stays alive across
			// the isolation boundary while this adapter exists.
			this._handle = new ContractHandle(contract);
		}
		internal LANRITOR.PluginManagement.Monitoring.Contracts.ISnmpProvider GetSourceContract()
		{
			return this._contract;
		}

		/// <summary>
		/// Gets a table from the device based on the input OIDs
		/// </summary>
		/// <param name="device">The device to query for the table</param>
		/// <param name="oids">OIDs that will be column names of the table</param>
		/// <returns>DataSet containing the table with snmp OIDs as column names</returns>

		public DataSet GetTable(Device device, string[] oids)
		{
			try
			{
				// Leading dots are stripped in place, so the caller's array is modified: ".1.3.6"
				// becomes "1.3.6". Only one dot is removed, and a null entry throws
				// NullReferenceException.
				for (int i = 0; i < oids.Length; i++)
				{
					if (oids[i].StartsWith("."))
						oids[i] = oids[i].Substring(1);
				}

				Contracts.MwDataSet resultSet = _contract.GetTable(device._deviceGuid, oids);
				// A null result from the contract passes through as null rather than an empty
				// DataSet.
				if (resultSet == null)
					return null;
				return resultSet.DataSet;
			}
			catch (LANRITOR.PluginManagement.Monitoring.Contracts.InternalMonitoringError mwEx)
			{
				// Only the contract's InternalMonitoringError is translated to the SDK type,
				// keeping its inner exception; any other exception propagates unchanged.
				throw new LANRITOR.Sdk.Monitoring.InternalMonitoringError(mwEx.InnerException);
			}
		}

		/// <summary>
		/// Gets a dataset of OIDs provided of the device based on their input OIDs 
		/// </summary>
		/// <param name="device">The device to query</param>
		/// <param name="oids">The required OIDs whose values are required in the result</param>
		/// <returns>DataSet containing the result OIDs</returns>

		public DataSet GetOids(Device device, string[] oids)
		{
			try
			{
				// Same in-place trimming as GetTable; the caller's array sees the change.
				for (int i = 0; i < oids.Length; i++)
				{
					if (oids[i].StartsWith("."))
						oids[i] = oids[i].Substring(1);
				}

				Contracts.MwDataSet resultSet = _contract.GetOids(device._deviceGuid, oids);
				if (resultSet == null)
					return null;
				return resultSet.DataSet;
			}
			catch (LANRITOR.PluginManagement.Monitoring.Contracts.InternalMonitoringError mwEx)
			{
				throw new LANRITOR.Sdk.Monitoring.InternalMonitoringError(mwEx.InnerException);
			}
		}

		/// <summary>
		/// Indicates whether a device is snmp enabled or not
		/// </summary>
		/// <param name="device">Device to which the query is to be done</param>
		/// <returns>True-if device is snmp enabled; else False</returns>

		public bool SnmpEnabled(Device device)
		{
			try
			{
				return _contract.SnmpEnabled(device._deviceGuid);
			}
			catch (LANRITOR.PluginManagement.Monitoring.Contracts.InternalMonitoringError mwEx)
			{
				throw new LANRITOR.Sdk.Monitoring.InternalMonitoringError(mwEx.InnerException);
			}
		}

		#region ISnmpProvider Members


		/// <summary>
		/// These parameterless overloads satisfy the SDK interface but always throw; only the
		/// device-taking overloads forward to the contract.
		/// </summary>
		public System.Data.DataSet GetTable(string[] columnOids)
		{
			throw new NotImplementedException();
		}

		public System.Data.DataSet GetOids(string[] oids)
		{
			throw new NotImplementedException();
		}

		public bool SnmpEnabled()
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
