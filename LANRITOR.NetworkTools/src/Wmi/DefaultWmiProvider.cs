using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.Sockets;
using LANRITOR.AssetManagement;
using Microsoft.Win32;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// The WMI provider over DCOM (System.Management): a session holds a ManagementScope on the
    /// host's root\cimv2; registry access goes through StdRegProv in root\default. Under Mono,
    /// System.Management is not implemented and Connect throws NotImplementedException.
    /// </summary>
    public partial class DefaultWmiProvider : BaseWmiProvider, IRawWmiProvider
    {
        public static InvokeMethodOptions GlobalInvokeMethodOptions = new InvokeMethodOptions(null, TimeSpan.FromMinutes(2));

        private const int WmiPort = 135;

        public bool TestWmiPort(string ipAddress)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    return client.ConnectAsync(ipAddress, WmiPort).Wait(TimeSpan.FromSeconds(5)) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public WmiSession Connect(string ipAddress)
        {
            return Connect(ipAddress, null, null);
        }

        private WmiSession Connect(string ipAddress, string userName, string password)
        {
            ConnectionOptions options = new ConnectionOptions
            {
                Impersonation = ImpersonationLevel.Impersonate,
                Authentication = AuthenticationLevel.PacketPrivacy,
                EnablePrivileges = true
            };
            if (userName != null)
            {
                options.Username = userName;
                options.Password = password;
            }
            ManagementScope scope = new ManagementScope(@"\\" + ipAddress + @"\root\cimv2", options);
            scope.Connect();
            return new WmiSession(scope) { IPAddress = ipAddress };
        }

        /// <summary>A scope on the session's host in another namespace (root\cimv2 when null).</summary>
        private static ManagementScope Scope(WmiSession session, string wmiNamespace)
        {
            ManagementScope scope = (ManagementScope)session.Connection;
            if (string.IsNullOrEmpty(wmiNamespace))
                return scope;
            ManagementScope other = new ManagementScope(@"\\" + scope.Path.Server + @"\" + wmiNamespace.Replace('/', '\\'), scope.Options);
            other.Connect();
            return other;
        }

        private static IEnumerable<ManagementObject> Query(WmiSession session, string wmiNamespace, string query)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(Scope(session, wmiNamespace), new ObjectQuery(query)))
            {
                foreach (ManagementObject o in searcher.Get())
                    yield return o;
            }
        }

        private static object ToValue(PropertyData property)
        {
            if (property.Value != null && property.Type == CimType.DateTime && !property.IsArray)
                return ManagementDateTimeConverter.ToDateTime((string)property.Value);
            return property.Value;
        }

        public override DataSet ExecuteWmiQuery(WmiSession session, WmiQuery wmiQuery)
        {
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add();
            int count = 0;
            foreach (ManagementObject o in Query(session, wmiQuery.WmiNamespace, wmiQuery.Query))
            {
                if (wmiQuery.MaxRecords != null && count++ >= wmiQuery.MaxRecords)
                    break;
                DataRow row = table.NewRow();
                foreach (PropertyData property in o.Properties)
                {
                    if (wmiQuery.ShouldExcludeColumn(property.Name))
                        continue;
                    if (!table.Columns.Contains(property.Name))
                        table.Columns.Add(property.Name, typeof(object));
                    row[property.Name] = ToValue(property) ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return ds;
        }

        public override uint? ExecuteWmiMethod(WmiSession session, string wmiNamespace, string wmiClassName, string wmiMethodName)
        {
            using (ManagementClass mc = new ManagementClass(Scope(session, wmiNamespace), new ManagementPath(wmiClassName), null))
            using (ManagementBaseObject outParams = mc.InvokeMethod(wmiMethodName, null, GlobalInvokeMethodOptions))
            {
                return outParams == null || outParams["ReturnValue"] == null ? (uint?)null : Convert.ToUInt32(outParams["ReturnValue"]);
            }
        }

        public override DataSet GetTpmAssets(WmiSession session)
        {
            return ExecuteWmiQuery(session, new WmiQuery(@"root\CIMV2\Security\MicrosoftTpm", "Select * from Win32_Tpm"));
        }

        public List<CimObject> QueryForCimObjects(WmiSession session, string wmiNamespace, string wmiObject, string wmiQuery = null)
        {
            List<CimObject> result = new List<CimObject>();
            foreach (ManagementObject o in Query(session, wmiNamespace, wmiQuery ?? "Select * from " + wmiObject))
            {
                CimObject cimObject = new CimObject(o.ClassPath.ClassName);
                foreach (PropertyData property in o.Properties)
                {
                    if (property.IsArray && property.Value != null)
                        foreach (object value in (Array)property.Value)
                            cimObject.AddCimProperty(property.Name, Convert.ToString(value));
                    else
                        cimObject.AddCimProperty(property.Name, property.Value == null ? null : Convert.ToString(property.Value));
                }
                result.Add(cimObject);
            }
            return result;
        }

        private static ManagementClass GetClass(WmiSession session, string wmiNamespace, string className, bool amended)
        {
            ManagementClass mc = new ManagementClass(Scope(session, wmiNamespace), new ManagementPath(className),
                new ObjectGetOptions(null, TimeSpan.MaxValue, amended));
            mc.Get();
            return mc;
        }

        private static string Qualifier(QualifierDataCollection qualifiers, string name)
        {
            foreach (QualifierData q in qualifiers)
                if (q.Name == name)
                    return Convert.ToString(q.Value);
            return null;
        }

        /// <summary>wmiQuery names the class whose definition is read.</summary>
        public CimClassMetaData QueryForCimMetaData(WmiSession session, string wmiNamespace, string wmiQuery, bool includeQualifiers = false)
        {
            using (ManagementClass mc = GetClass(session, wmiNamespace, wmiQuery, includeQualifiers))
            {
                CimClassMetaData cimClass = new CimClassMetaData(mc.ClassPath.ClassName);
                foreach (QualifierData q in mc.Qualifiers)
                    cimClass.Qualifiers[q.Name] = Convert.ToString(q.Value);
                foreach (PropertyData p in mc.Properties)
                {
                    CimPropertyMetaData property = new CimPropertyMetaData(p.Name, p.Type.ToString().ToLowerInvariant(), p.IsArray);
                    foreach (QualifierData q in p.Qualifiers)
                        property.Qualifiers[q.Name] = Convert.ToString(q.Value);
                    cimClass.AddCimPropertyMetaData(property);
                }
                return cimClass;
            }
        }

        /// <summary>Every formatted performance class of the host, with its display names.</summary>
        public WmiClassCache GetPerformanceCounterMappingData(WmiSession session)
        {
            WmiClassCache cache = new WmiClassCache();
            using (ManagementClass root = GetClass(session, null, "Win32_PerfFormattedData", true))
            {
                foreach (ManagementClass mc in root.GetSubclasses(new EnumerationOptions { UseAmendedQualifiers = true, EnumerateDeep = true }))
                {
                    WmiPerfFormattedClass perfClass = new WmiPerfFormattedClass
                    {
                        ClassName = mc.ClassPath.ClassName,
                        DisplayName = Qualifier(mc.Qualifiers, "DisplayName"),
                        AutoCookRawClassName = Qualifier(mc.Qualifiers, "AutoCook_RawClass")
                    };
                    foreach (PropertyData p in mc.Properties)
                    {
                        string displayName = Qualifier(p.Qualifiers, "DisplayName");
                        if (displayName != null)
                            perfClass.Properties.Add(new WmiProperty { PropertyName = p.Name, DisplayName = displayName });
                    }
                    cache.WmiClasses.Add(perfClass);
                }
            }
            return cache;
        }

        private static string InstanceFilter(string wmiInstanceName)
        {
            return string.IsNullOrEmpty(wmiInstanceName) ? "" : " Where Name = '" + wmiInstanceName.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }

        public float GetPerformanceCounterValue(WmiSession session, string wmiPropertyName, string wmiClassName, string wmiInstanceName)
        {
            foreach (CimObject o in QueryForCimObjects(session, null, wmiClassName, "Select " + wmiPropertyName + " From " + wmiClassName + InstanceFilter(wmiInstanceName)))
                return Convert.ToSingle(o.Properties[wmiPropertyName].GetFirstValue());
            throw new CounterInstanceNotFoundException();
        }

        /// <summary>Reads the counter through PowerShell's Get-WmiObject on this machine.</summary>
        public float GetPerformanceCounterValueWithPowerShell(WmiSession session, string wmiPropertyName, string wmiClassName, string wmiInstanceName)
        {
            string filter = string.IsNullOrEmpty(wmiInstanceName) ? "" : " -Filter \\\"Name='" + wmiInstanceName.Replace("'", "''") + "'\\\"";
            ProcessStartInfo start = new ProcessStartInfo("powershell.exe",
                "-NoProfile -Command \"(Get-WmiObject -Class " + wmiClassName + " -ComputerName " + session.IPAddress + filter + " | Select-Object -First 1)." + wmiPropertyName + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                if (output.Length == 0)
                    throw new CounterInstanceNotFoundException();
                return Convert.ToSingle(output);
            }
        }

        /// <summary>
        /// The formatted property's cooking qualifiers, and the counter type, scale and data type
        /// of the raw property it is cooked from.
        /// </summary>
        public WmiPerfFormattedQualifiers GetPerformanceCounterQualifiers(WmiSession session, string wmiPropertyName, string wmiClassName, string wmiInstanceName)
        {
            WmiPerfFormattedQualifiers qualifiers = new WmiPerfFormattedQualifiers();
            using (ManagementClass formatted = GetClass(session, null, wmiClassName, false))
            {
                qualifiers.AutoCookRawClassQualifier = Qualifier(formatted.Qualifiers, "AutoCook_RawClass");
                PropertyData property = formatted.Properties[wmiPropertyName];
                qualifiers.CookingTypeQualifier = Qualifier(property.Qualifiers, "CookingType");
                qualifiers.CounterQualifier = Qualifier(property.Qualifiers, "Counter");
                qualifiers.PerfTimeStampQualifier = Qualifier(property.Qualifiers, "PerfTimeStamp");
                qualifiers.PerfTimeFreqQualifier = Qualifier(property.Qualifiers, "PerfTimeFreq");
            }
            if (qualifiers.AutoCookRawClassQualifier == null)
                throw new WmiException(session, "The AutoCook_RawClass qualifier is null: WMI class " + wmiClassName);
            using (ManagementClass raw = GetClass(session, null, qualifiers.AutoCookRawClassQualifier, false))
            {
                PropertyData counter = raw.Properties[qualifiers.CounterQualifier];
                qualifiers.CounterPropertyDataType = counter.Type.ToString().ToLowerInvariant();
                qualifiers.CounterPropertyCounterTypeQualifier = Qualifier(counter.Qualifiers, "CounterType");
                qualifiers.CounterPropertyDefaultScaleQualifier = Qualifier(counter.Qualifiers, "DefaultScale");
            }
            return qualifiers;
        }

        public WmiPerfRawValue GetPerformanceCounterRawValue(WmiSession session, WmiPerfFormattedQualifiers qualifiers, string wmiInstanceName)
        {
            string rawClass = qualifiers.AutoCookRawClassQualifier;
            foreach (CimObject o in QueryForCimObjects(session, null, rawClass, "Select * From " + rawClass + InstanceFilter(wmiInstanceName)))
            {
                Func<string, ulong> value = name => name != null && o.Properties.ContainsKey(name) ? Convert.ToUInt64(o.Properties[name].GetFirstValue()) : 0;
                return new WmiPerfRawValue
                {
                    CounterPropertyValue = value(qualifiers.CounterQualifier),
                    CounterPropertyCounterType = qualifiers.CounterPropertyCounterTypeQualifier,
                    CounterPropertyDefaultScale = qualifiers.CounterPropertyDefaultScaleQualifier,
                    CounterPropertyDataType = qualifiers.CounterPropertyDataType,
                    BasePropertyValue = value(qualifiers.CounterQualifier + "_Base"),
                    PerfTimeStampPropertyValue = value(qualifiers.PerfTimeStampQualifier),
                    PerfTimeFreqPropertyValue = value(qualifiers.PerfTimeFreqQualifier),
                    TimeStamp = value(RAW_TIMESTAMP_PROPERTYNAME),
                    TimeStamp100nSec = value(RAW_100NANO_TIMESTAMP_PROPERTYNAME),
                    SystemFrequency = value(RAW_SYSTEM_FREQUENCY_PROPERTYNAME)
                };
            }
            throw new CounterInstanceNotFoundException();
        }

        public List<string> GetPerformanceCounterInstances(WmiSession session, string wmiClassName)
        {
            return QueryForCimObjects(session, null, wmiClassName, "Select Name From " + wmiClassName)
                .Select(o => o.Properties.ContainsKey("Name") ? o.Properties["Name"].GetFirstValue() : string.Empty).ToList();
        }

        public List<SoftwareAssetInformation> GetSoftwareAssets(WmiSession session)
        {
            return SoftwareAssetCollector.Instance().GetSoftwareAssets(Scope(session, @"root\default"));
        }

        /// <summary>The installed support-assistant programs among the software assets.</summary>
        public List<SupportAssistantInformation> GetSupportAssistantAssets(WmiSession session)
        {
            List<SupportAssistantInformation> result = new List<SupportAssistantInformation>();
            foreach (SoftwareAssetInformation asset in GetSoftwareAssets(session))
            {
                string name;
                if (asset.properties.TryGetValue("Name", out name) && name != null && name.IndexOf("SupportAssist", StringComparison.OrdinalIgnoreCase) >= 0)
                    result.Add(new SupportAssistantInformation { properties = new Dictionary<string, string>(asset.properties) });
            }
            return result;
        }

        public LastLoggedOnUser GetLastLoggedOnUser(WmiSession session, OSType osType)
        {
            bool vistaOrLater = osType >= OSType.WinVista;
            string user = GetSZRegistryValue(session, RegistryHive.LocalMachine,
                (vistaOrLater ? LAST_LOGGED_ON_USER_REGKEY_VISTA2008 + @"\LastLoggedOnUser" : LAST_LOGGED_ON_USER_REGKEY + @"\DefaultUserName"), true);
            if (string.IsNullOrEmpty(user))
                return null;
            LastLoggedOnUser loggedOnUser = new LastLoggedOnUser { UserName = user };
            int slash = user.IndexOf('\\');
            if (slash >= 0)
            {
                loggedOnUser.Domain = user.Substring(0, slash);
                loggedOnUser.UserName = user.Substring(slash + 1);
            }
            else if (!vistaOrLater)
            {
                loggedOnUser.Domain = GetSZRegistryValue(session, RegistryHive.LocalMachine, LAST_LOGGED_ON_USER_REGKEY + @"\DefaultDomainName", true);
            }
            return loggedOnUser;
        }

        /// <summary>The binary HKLM values at the given paths; a path that cannot be read is left out.</summary>
        public Dictionary<string, object> GetRegistryValues(WmiSession session, List<string> paths)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (string path in paths)
            {
                try
                {
                    byte[] data = GetBinaryRegistryValue(session, RegistryHive.LocalMachine, path, false);
                    if (data != null)
                        values.Add(path, data);
                }
                catch (Exception)
                {
                }
            }
            return values;
        }

        public SmBios GetSmBios(WmiSession session)
        {
            foreach (ManagementObject o in Query(session, "WMI", "Select SMBiosData from MSSmBios_RawSMBiosTables"))
                return SmBios.Parse((byte[])o["SMBiosData"]);
            return null;
        }

        public ProductKey GetProductKey(WmiSession session)
        {
            return new ProductKeyProvider().GetProductKeys(this, session);
        }

        public uint StartService(WmiSession session, string serviceName)
        {
            using (ManagementObject service = new ManagementObject(Scope(session, null), new ManagementPath("Win32_Service.Name='" + serviceName + "'"), null))
            using (ManagementBaseObject outParams = service.InvokeMethod("StartService", null, GlobalInvokeMethodOptions))
            {
                return Convert.ToUInt32(outParams["ReturnValue"]);
            }
        }

        public bool TerminateProcessByName(WmiSession session, string processName)
        {
            foreach (ManagementObject process in Query(session, null, "Select * from Win32_Process where Name = '" + processName.Replace("'", "\\'") + "'"))
                process.InvokeMethod("Terminate", new object[] { 0u });
            return true;
        }

        /// <summary>Starts the command line on the host (Win32_Process.Create); returns its return code.</summary>
        public uint ExecuteCommand(WmiSession session, string command)
        {
            using (ManagementClass mc = new ManagementClass(Scope(session, null), new ManagementPath("Win32_Process"), null))
            {
                ManagementBaseObject inParams = mc.GetMethodParameters("Create");
                inParams["CommandLine"] = command;
                using (ManagementBaseObject outParams = mc.InvokeMethod("Create", inParams, GlobalInvokeMethodOptions))
                {
                    return Convert.ToUInt32(outParams["ReturnValue"]);
                }
            }
        }

        public Guid GetSusClientID(WmiSession session)
        {
            string id = GetSZRegistryValue(session, RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\SusClientId", true);
            Guid guid;
            return Guid.TryParse(id, out guid) ? guid : Guid.Empty;
        }

        /// <summary>The Hyper-V host (a name that is no GUID) and its guests, from root\virtualization\v2.</summary>
        public List<HyperVResult> GetVmHostAndGuests(WmiSession session)
        {
            List<HyperVResult> result = new List<HyperVResult>();
            foreach (CimObject o in QueryForCimObjects(session, @"root\virtualization\v2", "Msvm_ComputerSystem",
                "Select Name, ElementName, EnabledState from Msvm_ComputerSystem"))
            {
                HyperVResult vm = new HyperVResult { VmType = "HyperV" };
                string name = o.Properties.ContainsKey("Name") ? o.Properties["Name"].GetFirstValue() : null;
                Guid guid;
                if (Guid.TryParse(name, out guid))
                    vm.MachineGuid = guid;
                else
                {
                    vm.HostName = name;
                    vm.IsHost = true;
                }
                if (o.Properties.ContainsKey("ElementName"))
                    vm.MachineName = o.Properties["ElementName"].GetFirstValue();
                int state = o.Properties.ContainsKey("EnabledState") ? Convert.ToInt32(o.Properties["EnabledState"].GetFirstValue()) : 0;
                vm.RunningState = state == 2 ? "Running" : state == 3 ? "Stopped" : state == 32768 ? "Paused" : state == 32769 ? "Suspended" : "Unknown";
                result.Add(vm);
            }
            return result;
        }
    }
}
