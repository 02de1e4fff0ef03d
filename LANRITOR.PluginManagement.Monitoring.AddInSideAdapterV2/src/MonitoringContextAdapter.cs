/*
 * Presents the host's monitoring-context contract to add-in code as the SDK IMonitoringContext,
 * converting between SDK and contract types on every call. Device arguments are reduced to their
 * internal device GUID before being sent. Results such as custom objects, device info and script
 * output are rebuilt as SDK objects. Each forwarding call runs inside CallMethod, which turns the
 * contract's MethodInvocationException and InternalMonitoringError into their SDK namesakes. The
 * WMI and SNMP provider getters wrap the contract's providers in their own adapters.
 */
using System;
using System.Collections.Generic;
using LANRITOR.Sdk.Monitoring;

using GaltafenCustomObject = LANRITOR.PluginManagement.Monitoring.Contracts.CustomObject;
using LanritorCustomObject = LANRITOR.Sdk.Monitoring.CustomObject;

using GaltafenScriptType = LANRITOR.PluginManagement.Monitoring.Contracts.ScriptType;
using LanritorScriptType = LANRITOR.Sdk.Monitoring.ScriptType;

using GaltafenDevice = LANRITOR.PluginManagement.Monitoring.Contracts.Device;
using LanritorDevice = LANRITOR.Sdk.Monitoring.Device;

using GaltafenDeviceInfo = LANRITOR.PluginManagement.Monitoring.Contracts.DeviceInfo;

using GaltafenIPAddressInfo = LANRITOR.PluginManagement.Monitoring.Contracts.IPAddressInfo;
using LanritorIPAddressInfo = LANRITOR.Sdk.Monitoring.IPAddressInfo;

using System.AddIn.Pipeline;

namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapterV2
{
	/// <summary>
	/// Handles marchalling of data between the SDK view and the interending contract.
	/// </summary>
    public class MonitoringContextAdapter : IMonitoringContext
	{
		private Contracts.IMonitoringContext _contract;
		private ContractHandle _handle;

		public MonitoringContextAdapter(Contracts.IMonitoringContext contract)
		{
            this._contract = contract;
            // Holding the ContractHandle keeps a lifetime token on the context contract while this
            // adapter is reachable.
            this._handle = new ContractHandle(contract);
        }

		/// <summary>
		/// Returns the wrapped contract unchanged, so other adapters in this assembly can reach it.
		/// </summary>
		internal Contracts.IMonitoringContext GetSourceContract()
		{
			return this._contract;
		}
        /// <summary>
        /// Check if the device specified is up
        /// </summary>
        /// <param name="device">The device to check if up</param>
        /// <returns>true if device is up else false</returns>
        public bool IsDeviceUp(Device device)
        {
            // Only the device GUID is sent. A null device throws NullReferenceException inside the
            // delegate, and CallMethod does not translate that exception.
            return CallMethod<bool>(delegate()
            {

                return _contract.IsDeviceUp(device._deviceGuid);
            });
        }

		public IWmiProvider GetWmiProvider()
		{
			return CallMethod<IWmiProvider>(delegate()
			{
				// A new WmiProviderAdapter is built on every call, and each one holds its own
				// ContractHandle on the returned provider.
				return new WmiProviderAdapter(_contract.GetWmiProvider());
			});
		}

		public ISnmpProvider GetSnmpProvider()
		{
			return CallMethod<ISnmpProvider>(delegate()
			{
				return new SnmpProviderAdapter(_contract.GetSnmpProvider());
			});
		}

		public void SynchronizeCustomObjects(Device forDevice, string objectName, List<CustomObject> customObject)
		{
			CallMethod(delegate()
			{
				// Each SDK object is copied into a contract CustomObject from its name,
				// last-update time and GetProperties(). The device travels only as its GUID.
				_contract.SynchronizeCustomObjects(forDevice._deviceGuid, objectName, customObject.ConvertAll<GaltafenCustomObject>(
					delegate(LanritorCustomObject c)
					{
						return new GaltafenCustomObject(c.Name, c.LastUpdate, c.GetProperties() );
					}));
			});
		}

		public void SynchronizeCustomObjects(Device device, List<CustomObject> customObjects)
		{
			// Forwards to the named overload with an empty string as objectName.
			SynchronizeCustomObjects(device, "", customObjects);
		}


        public void CreateEvent(Device forDevice, string eventName, Dictionary<string, object> properties, DateTime utcTimeStamp)
        {
            CallMethod(delegate()
                {
                    // The properties dictionary and timestamp are handed to the contract as given,
                    // with no conversion.
                    _contract.CreateEvent(forDevice._deviceGuid, eventName, properties, utcTimeStamp);
                });
        }


		public List<CustomObject> GetCustomObject(Device device, string objectName)
		{
			// Wrapped in CallMethod so contract exceptions reach the add-in as SDK exception types. A
			// null list from the contract throws NullReferenceException.
			return CallMethod<List<CustomObject>>(delegate()
			{
			return _contract.GetCustomObject(device._deviceGuid, objectName).ConvertAll<LanritorCustomObject>(
					delegate(GaltafenCustomObject sdk)
					{
                        // The SDK object takes its identifier from device._ident, not from the
                        // contract object. The constructor takes properties before the time, which
                        // is the reverse of the contract-side constructor used when synchronizing.
                        return new LanritorCustomObject(sdk.Name, device._ident, sdk.Properties, sdk.LastUpdate);
					});
			});
		}

		public DeviceInfo GetDeviceInfo(Device device)
		{
			return CallMethod<DeviceInfo>(delegate()
			{
				// The contract call takes a Device rather than a GUID, so a contract Device is
				// built that holds only the GUID.
				GaltafenDevice galtafenDevice = new GaltafenDevice();
				galtafenDevice.DeviceGuid = device._deviceGuid;
				GaltafenDeviceInfo info = _contract.GetDeviceInfo(galtafenDevice);
				// Status values are cast by number, so a contract status maps to the SDK member
				// with the same underlying value, and IP entries are converted the same way. A
				// null IPAddresses list throws NullReferenceException.
				return new DeviceInfo()
				{
					DeviceGuid = info.DeviceGuid,
					DnsName = info.DnsName,
					Status = (DeviceStatus)info.Status,
					IPAddresses = info.IPAddresses.ConvertAll<LanritorIPAddressInfo>(delegate(GaltafenIPAddressInfo ip)
					{
						return new LanritorIPAddressInfo()
						{
							_address = ip.Address,
							_macAddress = ip.MacAddress,
							_status = (IPAddressStatus)ip.Status
						};
					})
				};
			});
		}

		public ScriptResult ExecuteScript(Device device, string script, LanritorScriptType type, params string[] args)
		{
            return CallMethod<ScriptResult>(delegate()
            {
				// PowerShell is the starting value, so any SDK script type outside the three
				// listed cases is sent as PowerShell.
				GaltafenScriptType scriptType = GaltafenScriptType.PowerShell;
				switch (type)
				{
					case LanritorScriptType.PowerShell: scriptType = GaltafenScriptType.PowerShell; break;
					case LanritorScriptType.UnixShell: scriptType = GaltafenScriptType.UnixShell; break;
					case LanritorScriptType.VBScript: scriptType = GaltafenScriptType.VBScript; break;
				}
				ScriptResult result = new ScriptResult();
				// The out arguments write straight into the new ScriptResult's retcode, stdout and
				// stderr fields. The result is returned only if the contract call completes
				// without throwing.
				this._contract.ExecuteScript(device._deviceGuid, script, scriptType, out result.retcode, out result.stdout, out result.stderr, args);
				return result;
            });
		}

		#region PRIVATE_METHODS
		/// <summary>
		/// Runs the delegate and rethrows the two contract exception types as SDK types.
		/// MethodInvocationException keeps its method name and message, while
		/// InternalMonitoringError keeps only its inner exception. Any other exception passes
		/// through unchanged.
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

		/// <summary>
		/// Applies the same translation as the generic overload, for calls with no result.
		/// </summary>
		private void CallMethod(Action method)
		{
			try
			{
				method();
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

		#region IMonitoringContext Members


        public Device GetDevice()
        {
            throw new NotImplementedException();
        }

		public void SynchronizeCustomObjects(List<CustomObject> customObjects)
		{
			throw new NotImplementedException();
		}

		public List<CustomObject> GetCustomObject(string objectName)
		{
			throw new NotImplementedException();
		}

		public void CreateEvent(string eventName, Dictionary<string, object> properties, DateTime utcTimeStamp)
		{
			throw new NotImplementedException();
		}

		public ScriptResult ExecuteScript(string script, Sdk.Monitoring.ScriptType type, params string[] args)
		{
			throw new NotImplementedException();
		}

		public object State
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public Dictionary<string, object> GetConfigurationGroup(string groupKey)
		{
			throw new NotImplementedException();
		}

		#endregion

        public IPowershellProvider GetPowershellProvider()
        {
            throw new NotImplementedException();
        }

        #region IMonitoringContext Members

        public void DeleteAllCustomObjects(string withName)
        {
            throw new NotImplementedException();
        }
        #endregion
        #region IMonitoringContext Members


        void IMonitoringContext.AddOrUpdateCustomObjects(List<CustomObject> customObjects)
        {
            throw new NotImplementedException();
        }

        void IMonitoringContext.SynchronizeCustomObjects(params CustomObject[] customObjects)
        {
            throw new NotImplementedException();
        }

        List<CustomObject> IMonitoringContext.GetCustomObject(string objectName, List<string> propertiesToInclude)
        {
            throw new NotImplementedException();
        }

        void IMonitoringContext.CreateEventsFromCustomObjects(List<CustomObject> customObjects)
        {
            throw new NotImplementedException();
        }

        ScriptResult IMonitoringContext.ExecuteScript(Script script)
        {
            throw new NotImplementedException();
        }

        IVirtualizationProvider IMonitoringContext.GetVirtualizationProvider()
        {
            throw new NotImplementedException();
        }

        Dictionary<string, object> IMonitoringContext.GetConfigurationParameters(string groupKey, List<string> parameterKeys)
        {
            throw new NotImplementedException();
        }

        public void SaveConfigurationParameters(string groupKey, Dictionary<string, object> parameters)
        {
            throw new NotImplementedException();
        }

        List<AlertRule> IMonitoringContext.GetAlertRules(string type)
        {
            throw new NotImplementedException();
        }

        List<AlertRule> IMonitoringContext.GetAlertRules(string type, Dictionary<string, object> alertRuleAttributesFilter)
        {
            throw new NotImplementedException();
        }

        void IMonitoringContext.PublishAlertConditionResult(string type, AlertConditionResult alertConditionResult)
        {
            throw new NotImplementedException();
        }

        void IMonitoringContext.PublishAlertConditionResults(string type, List<AlertConditionResult> alertConditionResults)
        {
            throw new NotImplementedException();
        }

        ISiteContext IMonitoringContext.GetSiteContext()
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
