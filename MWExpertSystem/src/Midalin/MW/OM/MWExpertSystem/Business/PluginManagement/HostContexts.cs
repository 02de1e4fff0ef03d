using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using log4net;
using LANRITOR.Common;
using LANRITOR.Common.Snmp;
using LANRITOR.ExpertSystem.Factories;
using LANRITOR.ExpertSystem.Monitoring.Plugin;
using LANRITOR.NetworkTools.Snmp;
using LANRITOR.NetworkTools.Wmi;
using LANRITOR.Security.CredentialManagement;
using Microsoft.Win32;
using AuthenticationType = LANRITOR.Security.CredentialManagement.AuthenticationType;
using NetToolWorks.Snmp;
using HostView = LANRITOR.PluginManagement.Monitoring.HostView;

namespace Midalin.MW.OM.MWExpertSystem.Business.PluginManagement
{
    /// <summary>
    /// What the host gives a plug-in while it polls: devices come from the engine's DeviceFactory,
    /// the events a monitor creates become the monitor's results and go to the Service Center
    /// with the next send (SdkEventsBuffer).
    /// </summary>
    public class HostMonitoringContext : HostView.IMonitoringContext
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(HostMonitoringContext));
        private readonly string pluginName;
        private readonly PluginPollingMonitor monitor;

        public HostMonitoringContext(string pluginName, PluginPollingMonitor monitor)
        {
            this.pluginName = pluginName;
            this.monitor = monitor;
        }

        internal static Device FindDevice(Guid deviceGuid)
        {
            return DeviceFactory.Instance().GetDevices().FirstOrDefault(d => d.DeviceGuid == deviceGuid);
        }

        internal static string GetDeviceAddress(Guid deviceGuid)
        {
            Device device = FindDevice(deviceGuid);
            if (device == null || device.GetBestIP() == null)
            {
                throw new HostView.MethodInvocationException("GetDeviceAddress", "device " + deviceGuid + " has no known address");
            }
            return device.GetBestIP().IPString;
        }

        public bool IsDeviceUp(Guid deviceGuid)
        {
            Device device = FindDevice(deviceGuid);
            return device != null && device.IsUp;
        }

        public HostView.DeviceInfo GetDeviceInfo(HostView.Device device)
        {
            Device found = FindDevice(device.DeviceGuid);
            if (found == null)
            {
                return null;
            }
            HostView.DeviceInfo info = new HostView.DeviceInfo
            {
                DeviceGuid = found.DeviceGuid,
                Status = found.IsUp ? HostView.DeviceStatus.Up : HostView.DeviceStatus.Down,
                IPAddresses = new List<HostView.IPAddressInfo>()
            };
            if (found.GetBestIP() != null)
            {
                info.IPAddresses.Add(new HostView.IPAddressInfo { Address = found.GetBestIP().IPString, Status = info.Status == HostView.DeviceStatus.Up ? HostView.IPAddressStatus.Up : HostView.IPAddressStatus.Down });
            }
            return info;
        }

        public HostView.IWmiProvider GetWmiProvider()
        {
            return new HostWmiProvider();
        }

        public HostView.ISnmpProvider GetSnmpProvider()
        {
            return new HostSnmpProvider();
        }

        public HostView.ILogger GetLogger()
        {
            return new HostLogger(pluginName);
        }

        public void CreateEvent(Guid deviceGuid, string eventName, Dictionary<string, object> properties, DateTime utcTimeStamp)
        {
            List<SdkEventAttributeDTO> attributes = properties.Select(p => new SdkEventAttributeDTO(p.Key, p.Value)).ToList();
            SdkEventDTO sdkEvent = new SdkEventDTO(Guid.Empty, deviceGuid, pluginName, eventName, attributes, utcTimeStamp);
            if (monitor != null)
            {
                monitor.AddResult(sdkEvent);
            }
            Sdk.SdkEventsBuffer.Instance.Add(new LANRITOR.Communication.Commands.SdkEventCommandData { SdkEvents = { sdkEvent } });
            logger.DebugFormat("Plug-in {0}: event {1} for device {2}", pluginName, eventName, deviceGuid);
        }

        // The managed elements, custom objects and scripts of a plug-in go to the Service Center's
        // SDK tables and script runners, which this host does not carry.
        public void SyncronizeManagedElements(Guid managedElementTypeGuid, Guid deviceGuid, List<HostView.ManagedElement> managedElements)
        {
            throw new NotSupportedException("SyncronizeManagedElements");
        }

        public void InsertManagedElementType(Guid managedElementTypeGuid, string typeName, int isSingleInstance)
        {
            throw new NotSupportedException("InsertManagedElementType");
        }

        public void InsertManagedElementAttributeType(Guid managedElementAttributeTypeGuid, Guid managedElementTypeGuid, string attributeName, int isKey, int isMonitored, string dataType, int isArray, string sqlDataType)
        {
            throw new NotSupportedException("InsertManagedElementAttributeType");
        }

        public void SynchronizeCustomObjects(Guid deviceGuid, string customObjectName, List<HostView.CustomObject> customObjects)
        {
            throw new NotSupportedException("SynchronizeCustomObjects");
        }

        public List<HostView.CustomObject> GetCustomObject(Guid deviceGuid, string objectName)
        {
            throw new NotSupportedException("GetCustomObject");
        }

        public void ExecuteScript(Guid deviceGuid, string script, HostView.ScriptType type, out int returnCode, out string stdout, out string stderr, params string[] args)
        {
            throw new NotSupportedException("ExecuteScript");
        }
    }

    /// <summary>
    /// A plug-in's log: every entry goes to the service log, errors also to the MWLogger.
    /// </summary>
    public class HostLogger : HostView.ILogger
    {
        private readonly ILog logger;

        public HostLogger(string pluginName)
        {
            logger = LogManager.GetLogger("Plugin." + pluginName);
        }

        public void Log(HostView.LogLevel level, string message)
        {
            Log(level, message, null, null);
        }

        public void Log(HostView.LogLevel level, string message, string exMessage, string stackTrace)
        {
            string text = exMessage == null ? message : message + ": " + exMessage + Environment.NewLine + stackTrace;
            switch (level)
            {
                case HostView.LogLevel.Error:
                    logger.Error(text);
                    MWLogger.Write(MWErrorCode.E10006, logger.Logger.Name + ": " + text);
                    break;
                case HostView.LogLevel.Warn:
                    logger.Warn(text);
                    break;
                case HostView.LogLevel.Info:
                    logger.Info(text);
                    break;
                default:
                    logger.Debug(text);
                    break;
            }
        }
    }

    /// <summary>
    /// WMI and the registry of a device, through the engine's WMI provider at the device's best address.
    /// </summary>
    public class HostWmiProvider : HostView.IWmiProvider
    {
        private readonly DefaultWmiProvider provider = new DefaultWmiProvider();

        private T Call<T>(Guid deviceGuid, Func<WmiSession, T> call)
        {
            using (WmiSession session = provider.Connect(HostMonitoringContext.GetDeviceAddress(deviceGuid)))
            {
                return call(session);
            }
        }

        public uint? GetDWORDRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname)
        {
            return Call(deviceGuid, s => provider.GetDWORDRegistryValue(s, hive, regkeypath + "\\" + regkeyname, true));
        }

        public string GetSZRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname)
        {
            return Call(deviceGuid, s => provider.GetSZRegistryValue(s, hive, regkeypath + "\\" + regkeyname, true));
        }

        public byte[] GetBINARYRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname)
        {
            return Call(deviceGuid, s => provider.GetBinaryRegistryValue(s, hive, regkeypath + "\\" + regkeyname, true));
        }

        public string[] EnumRegistryKeys(Guid deviceGuid, RegistryHive hive, string path)
        {
            return Call(deviceGuid, s => provider.EnumRegistryKeys(s, hive, path, true));
        }

        public string[] EnumRegistryValues(Guid deviceGuid, RegistryHive hive, string path)
        {
            return Call(deviceGuid, s => provider.EnumRegistryValues(s, hive, path, true));
        }

        public HostView.MwDataSet ExecuteWmiQuery(Guid deviceGuid, string wmiQuery)
        {
            return ExecuteWmiQuery(deviceGuid, null, wmiQuery);
        }

        public HostView.MwDataSet ExecuteWmiQuery(Guid deviceGuid, string wmiNamespace, string wmiQuery)
        {
            return Call(deviceGuid, s => new HostView.MwDataSet { DataSet = provider.ExecuteWmiQuery(s, new WmiQuery(wmiNamespace, wmiQuery)) });
        }

        public bool IsWmiEnabled(Guid deviceGuid)
        {
            return provider.TestWmiPort(HostMonitoringContext.GetDeviceAddress(deviceGuid));
        }

        public bool CheckWmi(Guid deviceGuid)
        {
            try
            {
                return Call(deviceGuid, s => true);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// SNMP to a device with the device's SNMP credential (the community), through the engine's SNMP managers.
    /// </summary>
    public class HostSnmpProvider : HostView.ISnmpProvider
    {
        private static SnmpCredential GetCredential(Guid deviceGuid)
        {
            ICredentialProvider credentials = CredentialProvider.Instance;
            return credentials == null ? null : credentials.GetDeviceCredential<SnmpCredential>(deviceGuid, AuthenticationType.Snmp);
        }

        private static HostView.MwDataSet Call(Guid deviceGuid, string[] oids, bool walk)
        {
            SnmpCredential credential = GetCredential(deviceGuid);
            if (credential == null)
            {
                throw new HostView.MethodInvocationException(walk ? "GetTable" : "GetOids", "device " + deviceGuid + " has no SNMP credential");
            }
            using (SnmpManager manager = SnmpManagerFactory.Instance().CreateSNMPManager(MwSnmpVersion.SnmpVersion2c,
                new SNMPAuthenticationOptions12c { Community = credential.CommunityString }))
            {
                string address = HostMonitoringContext.GetDeviceAddress(deviceGuid);
                Dictionary<string, SnmpVariableCollection> values = walk ? manager.GetTableOIDs(address, oids) : manager.GetOIDs(address, oids);
                DataSet dataSet = new DataSet();
                foreach (KeyValuePair<string, SnmpVariableCollection> oid in values)
                {
                    DataTable table = dataSet.Tables.Add(oid.Key);
                    table.Columns.Add("Oid", typeof(string));
                    table.Columns.Add("Value", typeof(object));
                    foreach (SnmpVariable variable in oid.Value)
                    {
                        table.Rows.Add(variable.ObjectIdentifier, variable.Value);
                    }
                }
                return new HostView.MwDataSet { DataSet = dataSet };
            }
        }

        public HostView.MwDataSet GetTable(Guid deviceGuid, string[] oids)
        {
            return Call(deviceGuid, oids, true);
        }

        public HostView.MwDataSet GetOids(Guid deviceGuid, string[] oids)
        {
            return Call(deviceGuid, oids, false);
        }

        public bool SnmpEnable(Guid deviceGuid)
        {
            return GetCredential(deviceGuid) != null;
        }
    }
}
