/*
 * Presents the host's WMI contract to add-in code as the SDK IWmiProvider. Each device-taking
 * method sends only the device GUID and runs inside CallMethod, which converts the contract's two
 * exception types into SDK ones. WMI queries return the DataSet inside the contract's result
 * wrapper. Registry reads return DWORD, string, binary or name-list results directly from the
 * contract.
 */
using System;
using System.Data;
using System.Management;
using LANRITOR.Sdk.Monitoring;

using Win32Reg = Microsoft.Win32.RegistryHive;
using System.AddIn.Pipeline;

namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapterV2
{
	/// <summary>
	/// Handles marchalling of data between the SDK view and the interending contract.
	/// </summary>
	public class WmiProviderAdapter : LANRITOR.Sdk.Monitoring.IWmiProvider
	{
		private Contracts.IWmiProvider _contract;
		private ContractHandle _handle;

		public WmiProviderAdapter(Contracts.IWmiProvider contract)
		{
			this._contract = contract;
			// Keeping the ContractHandle in a field holds a lifetime token on the contract for as
			// long as this adapter is reachable.
			this._handle = new ContractHandle (contract);
		}

		internal Contracts.IWmiProvider GetSourceContract()
		{
			return this._contract;
		}

		public DataSet ExecuteWmiQuery(Device device, String wmiQuery)
		{
			// Forwards with a null namespace and leaves it to the contract.
			return ExecuteWmiQuery(device, null, wmiQuery);
		}

		public DataSet ExecuteWmiQuery(Device device, String wmiNamespace, String wmiQuery)
		{
			return CallMethod<DataSet>(delegate()
			{
				// The DataSet is read from the returned wrapper without a null check. A null
				// result throws NullReferenceException, which CallMethod passes through
				// untranslated.
				return _contract.ExecuteWmiQuery(device._deviceGuid, wmiNamespace, wmiQuery).DataSet;
			});
		}

		public bool WmiEnabled(Device device)
		{
			return CallMethod<bool>(delegate()
			{
				// The SDK name WmiEnabled maps to the contract's IsWmiEnabled.
				return _contract.IsWmiEnabled(device._deviceGuid);
			});
		}

		public bool CheckWmi(Device device)
		{
			return CallMethod<bool>(delegate()
			{
				return _contract.CheckWmi(device._deviceGuid);
			});
		}

        public uint? GetDWORDRegistryValue(Device device, Win32Reg hive, string regkeypath, string regkeyname)
        {
            // The nullable uint lets a null from the contract reach the caller.
            return CallMethod<uint?>(delegate()
            {
                return _contract.GetDWORDRegistryValue(device._deviceGuid, hive, regkeypath, regkeyname);
            });
        }

        public string GetSZRegistryValue(Device device, Win32Reg hive, string regkeypath, string regkeyname)
        {
            return CallMethod<string>(delegate()
            {
                return _contract.GetSZRegistryValue(device._deviceGuid, hive, regkeypath, regkeyname);
            });
        }

        public byte[] GetBINARYRegistryValue(Device device, Win32Reg hive, string regkeypath, string regkeyname)
        {
            return CallMethod<byte[]>(delegate()
            {
                // The byte array from the contract is returned directly.
                return _contract.GetBINARYRegistryValue(device._deviceGuid, hive, regkeypath, regkeyname);
            });
        }

        public string[] EnumRegistryKeys(Device device, Win32Reg hive, string path)
        {
            return CallMethod<string[]>(delegate()
            {
                // The hive, path and device GUID go to the contract unchanged, with no checking of
                // the path here.
                return _contract.EnumRegistryKeys(device._deviceGuid, hive, path);
            });
        }

        public string[] EnumRegistryValues(Device device, Win32Reg hive, string path)
        {
            return CallMethod<string[]>(delegate()
            {
                return _contract.EnumRegistryValues(device._deviceGuid, hive, path);
            });
        }

		#region PRIVATE_METHODS
		/// <summary>
		/// Rethrows the contract MethodInvocationException with its method name and message. The
		/// contract InternalMonitoringError is rethrown with only its inner exception, and other
		/// exceptions pass through unchanged.
		/// </summary>
		private T CallMethod<T>(Func<T> method)
		{
			try
			{
				return method();
			}
			catch (LANRITOR.PluginManagement.Monitoring.Contracts.MethodInvocationException mwx)
			{
				throw new LANRITOR.Sdk.Monitoring.MethodInvocationException(mwx.MethodName, mwx.Message);
			}
			catch (LANRITOR.PluginManagement.Monitoring.Contracts.InternalMonitoringError mwEx)
			{
				throw new LANRITOR.Sdk.Monitoring.InternalMonitoringError(mwEx.InnerException);
			}
		}
		#endregion


        #region LANRITOR.Sdk.Monitoring.IWmiProvider Members


        public Sdk.Monitoring.IRegistryProvider RegistryProvider
        {
            get { throw new NotImplementedException(); }
        }

        public DataSet ExecuteWmiQuery(string wmiQuery)
        {
            throw new NotImplementedException();
        }

        public DataSet ExecuteWmiQuery(string wmiNamespace, string wmiQuery)
        {
            throw new NotImplementedException();
        }

        public bool WmiEnabled()
        {
            throw new NotImplementedException();
        }

        public Sdk.Monitoring.IRegistryProvider GetRegistryProvider()
        {
            throw new NotImplementedException();
        }

        public ManagementScope GetManagementScope(string wmiNamespace)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
