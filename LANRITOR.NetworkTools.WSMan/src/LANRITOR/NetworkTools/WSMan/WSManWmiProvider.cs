/*
 * Gathers inventory and management data from a remote Windows host over WS-Management: WMI queries
 * and class metadata, Hyper-V hosts and guests, StdRegProv registry access and performance
 * counters. Remote calls borrow a client from CastOrCreateClient and return it through
 * DisposeOrUnlockClient in a finally, which releases the Monitor lock on the session's primary
 * client or disposes a temporary one. Enumerations go through QueryForCimObjects, which turns each
 * instance into a CimObject; ExecuteWmiQuery adds a per-address metadata cache and DataSet
 * conversion. After IdentifyAndValidate sees a WinRM 2.0 stack, metadata and several other calls
 * go to a backup provider or PowerShellProvider. GetVmHostAndGuests must run before the other
 * Hyper-V methods, because it sets the namespace they read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Xml;
using LANRITOR.AssetManagement;
using LANRITOR.Common;
using LANRITOR.NetworkTools;
using LANRITOR.NetworkTools.Wmi;
using LANRITOR.NetworkTools.Wmi.PowerShell;
using LANRITOR.Security;
using LANRITOR.Security.CredentialManagement;

using log4net;

using Microsoft.Win32;

using System.Xml.Linq;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// The Hyper-V fields below belong to each instance and are overwritten by every
    /// GetVmHostAndGuests call, so the Hyper-V helper methods on an instance work against whichever
    /// host that instance detected last. The two session-mode flags are static and are shared by
    /// all instances.
    /// </summary>
    public class WSManWmiProvider : BaseWmiProvider, IWmiProvider, IProtocolProvider, IWSManWmiProvider
    {
        /// <summary>
        /// Set by GetVmHostAndGuests: V1 when only root/virtualization exists, V2 when
        /// root/virtualization/v2 exists as well. It chooses which disk lookup path is used for
        /// each guest.
        /// </summary>
        public enum HyperVVersion
        {
            Unknown = 0,
            V1 = 1,
            V2 = 2
        }

        private enum Msvm_ComputerSystem_OperationalStatus0
        {
            OK = 2,
            Degraded = 3,
            PredictiveFailure = 5,
            Stopped = 10,
            InService = 11,
            Dormant = 15
        }

        private enum Msvm_ComputerSystem_OperationalStatus1
        {
            CreatingSnapshot = 32768,
            ApplyingSnapshot = 32769,
            DeletingSnapshot = 32770,
            WaitingtoStart = 32771,
            MergingDisks = 32772,
            ExportingVirtualMachine = 32773,
            MigratingVirtualMachine = 32774
        }

        private enum Msvm_ComputerSystem_HealthState
        {
            OK = 5,
            MajorFailure = 20,
            CriticalFailure = 25
        }

        private enum Msvm_ComputerSystem_EnabledState
        {
            Unknown = 0,
            Enabled = 2,
            Disabled = 3,
            Paused = 32768,
            Suspended = 32769,
            Starting = 32770,
            Snapshotting = 32771,
            Saving = 32773,
            Stopping = 32774,
            Pausing = 32776,
            Resuming = 32777,
        }

        private Guid hostGuid;
        /// <summary>
        /// Filled from Win32_OperatingSystem during GetVmHostAndGuests; the memory step compares it
        /// with 6.1.7601 to decide whether to read the dynamic memory fields.
        /// </summary>
        private Version osVersion;
        private HyperVVersion hyperVersion;

        /// <summary>
        /// Every Hyper-V query and Invoke in this class targets this namespace. GetVmHostAndGuests
        /// replaces it after detection, so a Hyper-V helper called on a fresh instance uses the v2
        /// default.
        /// </summary>
        private string hyperVNameSpace = "root/virtualization/v2";

        /// <summary>
        /// A static log4net logger named after the declaring type, shared by all instances.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The XML namespace of StdRegProv output parameters. The registry readers look up
        /// ReturnValue, uValue, sValue, sNames and Types under it; if an element cannot be found,
        /// InvokeRegistryCommand returns null and the readers give back null.
        /// </summary>
        private XNamespace StdRegProvNS = "http://schemas.microsoft.com/wbem/wsman/1/wmi/root/default/StdRegProv";   
        private XNamespace xsl = "http://www.w3.org/2001/XMLSchema-instance";
        private XNamespace w = "http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd";

        /// <summary>
        /// When true, a WinRM 2.0 session points BackupConnection at itself, and the backup-routed
        /// methods call PowerShellProvider instead of connecting a second IWmiProvider. The field
        /// stays false unless the app setting parses as true.
        /// </summary>
        public bool UsePowerShellForWinrm20MetaData;

        public WSManWmiProvider()
        {
            // bool.TryParse writes false when parsing fails, so a malformed setting turns the
            // PowerShell route off rather than throwing.
            if (ConfigurationManager.AppSettings["UsePowerShellForWinrm20MetaData"] != null)
            {
                bool.TryParse(ConfigurationManager.AppSettings["UsePowerShellForWinrm20MetaData"].ToString(), out UsePowerShellForWinrm20MetaData);
            }
        }

        /// <summary>
        /// Builds one HyperVResult per Msvm_ComputerSystem entry and fills in guest details with
        /// one helper call each. Returns null when the host has no root/virtualization namespace.
        /// Exceptions are logged and swallowed, and the method returns whatever rs holds at that
        /// point: null when the failure came before GetVms, otherwise the list with guests enriched
        /// up to the one that failed.
        /// </summary>
        public List<HyperVResult> GetVmHostAndGuests(WmiSession wmiSession)
        {
            Guid _hostGuid = Guid.Empty;
            string hostName = string.Empty;
            List<HyperVResult> rs = null;

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("GetVmHostAndGuests: scope({0})", wmiSession.IPAddress.ToString());
            }

            // The stopwatch exists only when debug logging is on, and the finally block stops it
            // under the same check; both checks must stay in step or the finally dereferences
            // null.
            Stopwatch stopwatch = null;
            if (logger.IsDebugEnabled)
            {
                stopwatch = new Stopwatch();
                stopwatch.Start();
            }

            try
            {
                // The v1 namespace is checked first, and v2 is looked for only when v1 exists. A
                // host with both ends up with V2 and root/virtualization/v2; a host with neither
                // returns null, and the finally still logs the count as "null".
                if (CheckNamespace(wmiSession, "root/virtualization"))
                {
                    hyperVNameSpace = "root/virtualization";
                    hyperVersion = HyperVVersion.V1;

                    if (CheckNamespace(wmiSession, "root/virtualization/v2"))
                    {
                        hyperVNameSpace = "root/virtualization/v2";
                        hyperVersion = HyperVVersion.V2;
                    }
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("GetVmHostAndGuests: {0} is a {1} HyperV host", wmiSession.IPAddress.ToString(), hyperVersion.ToString());
                    }
                }
                else
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("GetVmHostAndGuests: {0} not a HyperV host", wmiSession.IPAddress.ToString());
                    }

                    return null;
                }

                // The host GUID comes from the SMBIOS UUID in Win32_ComputerSystemProduct. The OS
                // version is stored in the field that the memory step reads later.
                _hostGuid = GetHostGuid(wmiSession);
                osVersion = GetOSVersion(wmiSession);

                rs = GetVms(wmiSession);

                // First throws InvalidOperationException when no entry was marked as the host,
                // meaning no Name failed to parse as a VM GUID. The outer catch absorbs it, and
                // the list is returned with no guest details.
                var hostVmResult = rs.First(a => a.IsHost);
                hostName = hostVmResult.HostName;
                // GetVms leaves the host entry's MachineGuid empty, so the SMBIOS UUID is put in
                // its place here.
                hostVmResult.MachineGuid = _hostGuid;


                foreach (HyperVResult vm in rs)
                {
                    if (!vm.IsHost)
                    {
                        // Guest values come from the KVP exchange component. The result is null
                        // when the VM has no such component or no GuestIntrinsicExchangeItems, and
                        // those fields then stay unset.
                        VmGuestProperties gp = GetGuestProperties(wmiSession, vm.MachineGuid);

                        if (gp != null)
                        {
                            vm.MachineFQDN = gp.FullyQualifiedDomainName;
                            vm.Edition = gp.OSName;
                            if (gp.OSVersion != null) vm.Version = gp.OSVersion.ToString();

                            // At a minimum, NIC will report ip_v6 link local and ip_v4 zero config
                            if (!string.IsNullOrEmpty(gp.NetworkAddressIPv4))
                            {
                                string[] ipAddresses = gp.NetworkAddressIPv4.Split(new char[] { ';' });

                                vm.Address = new List<IPAddress>();
                                foreach (string s in ipAddresses)
                                {
                                    IPAddress ip = null;

                                    if (IPAddress.TryParse(s, out ip) && !IPAddress.IsLoopback(ip))
                                    {
                                        vm.Address.Add(ip);
                                    }
                                }
                            }
                        }


                        // Each disk is counted once: an iteration adds the previous disk's sizes
                        // before fetching the next one, and the block after the loop adds the
                        // last. With disks of MaxInternalSize 100 and 50 and FileSize 30 and 10,
                        // StorageMax ends at 150 and StorageFree at 70 + 40 = 110.
                        VmDiskInfo diskInfo = null;

                        List<string> vhdPaths = null;

                        // V1 reads disk paths from Msvm_ResourceAllocationSettingData and sizes
                        // from GetVirtualHardDiskInfo. V2 reads Msvm_StorageAllocationSettingData
                        // and uses the setting-data and state methods, and takes FileSize from the
                        // state call.
                        if (hyperVersion == HyperVVersion.V1)
                        {
                            vhdPaths = GetVhdPath(wmiSession, vm.MachineGuid);
                            if (vhdPaths != null && vhdPaths.Count > 0)
                            {
                                foreach (string vhdPath in vhdPaths)
                                {
                                    if (diskInfo != null)
                                    {
                                        vm.StorageMax += (long)diskInfo.MaxInternalSize;
                                        vm.StorageFree += (long)(diskInfo.MaxInternalSize - diskInfo.FileSize);
                                    }
                                    diskInfo = GetVirtualHardDiskInfo(wmiSession, hostName, vhdPath);
                                }
                            }
                        }
                        else if (hyperVersion == HyperVVersion.V2)
                        {
                            vhdPaths = GetVhdPathV2(wmiSession, vm.MachineGuid);
                            if (vhdPaths != null && vhdPaths.Count > 0)
                            {
                                foreach (string vhdPath in vhdPaths)
                                {
                                    if (diskInfo != null)
                                    {
                                        vm.StorageMax += (long)diskInfo.MaxInternalSize;
                                        vm.StorageFree += (long)(diskInfo.MaxInternalSize - diskInfo.FileSize);
                                    }
                                    diskInfo = GetVirtualHardDiskInfoV2(wmiSession, hostName, vhdPath);
                                }
                            }
                        }

                        // Adds the sizes of the last disk fetched in the loop; this step is
                        // skipped when the VM has no disks or the last lookup returned null.
                        if (diskInfo != null)
                        {
                            vm.StorageMax += (long)diskInfo.MaxInternalSize;
                            vm.StorageFree += (long)(diskInfo.MaxInternalSize - diskInfo.FileSize);
                        }


                        // When a matching summary entry is found, its GuestOperatingSystem
                        // overwrites the Edition taken from KVP OSName, even if the entry carried
                        // no such property.
                        VmSummaryInformation summaryInformation = GetSummaryInformation(wmiSession, hostName, vm.MachineGuid);
                        if (summaryInformation != null)
                        {
                            vm.Edition = summaryInformation.GuestOperatingSystem;
                            vm.NumVirtualCores = summaryInformation.NumberOfProcessors;
                        }

                        // Needs a single matching Msvm_MemorySettingData row, otherwise the result
                        // is null and all memory fields stay unset. MemoryCurrent is BlockSize
                        // times NumberOfBlocks, and stays 0 when the Msvm_Memory lookup finds no
                        // single row.
                        VmMemory vmMemory = GetVmMemory(wmiSession, vm.MachineGuid);
                        if (vmMemory != null)
                        {
                            vm.MemoryCurrent = vmMemory.BlockSize * vmMemory.NumberOfBlocks;
                            // VirtualQuantity is scaled by 1024*1024 with long literals, so the
                            // product cannot overflow int. For example, 2048 becomes
                            // 2,147,483,648.
                            vm.MemoryMin = vmMemory.VirtualQuantity * 1024L * 1024L;

                            // Version.CompareTo is strictly greater here: 6.2.9200 takes the
                            // dynamic branch and reads Limit, while 6.1.7601 itself takes the else
                            // branch, where MemoryMax equals VirtualQuantity and dynamic memory is
                            // reported as off.
                            if (osVersion.CompareTo(new Version("6.1.7601")) > 0)
                            {
                                vm.IsDynamicMemory = vmMemory.DynamicMemoryEnabled;
                                vm.MemoryMax = vmMemory.Limit * 1024L * 1024L;
                            }
                            else
                            {
                                vm.IsDynamicMemory = false;
                                vm.MemoryMax = vmMemory.VirtualQuantity * 1024L * 1024L;
                            }

                            //MachineGuid is retrieved when Instance ID is parsed. Use this as a opportunity
                            // to update the guid when for some reason the guid retrieved isn't accurate.. e.g.
                            // for older hyper-v's
                            vm.MachineGuid = vmMemory.MachineGuid;
                        }

                        // This call catches its own exceptions, so a malformed MAC address leaves
                        // a partial list rather than aborting the rest of the guest loop.
                        vm.Mac = GetVMMacAddresses(wmiSession, vm.MachineGuid);

                    }

                }
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so callers cannot tell a failed scan
                // from a partial one except by the missing fields.
                logger.ErrorFormat("GetVmHostAndGuests: scope({0}) ex({1})", wmiSession.IPAddress.ToString(), e);
            }
            finally
            {
                if (logger.IsDebugEnabled)
                {
                    stopwatch.Stop();
                    logger.DebugFormat("GetVmHostAndGuests: completed in {0} milliseconds, Address({1})  count({2})", stopwatch.ElapsedMilliseconds, wmiSession.IPAddress.ToString(),  rs == null ? "null" : rs.Count.ToString());
                }
            }

            return rs;
        }

        /// <summary>
        /// Returns Guid.Empty unless some instance has a UUID that HyperVUtil parses into exactly
        /// one GUID; if several instances qualify, the last one wins. Query failures are logged and
        /// rethrown.
        /// </summary>
        public Guid GetHostGuid(WmiSession wmiSession)
        {

            Guid hostUuid = Guid.Empty;
            try
            {

                foreach (CimObject cObject in QueryForCimObjects(wmiSession, "root/cimv2", "Win32_ComputerSystemProduct", null))
                {

                    if (cObject.Properties.ContainsKey("UUID"))
                    {
                        string uuid = cObject.Properties["UUID"].GetValues().First();
                        Guid[] guids = null;
                        if (!string.IsNullOrEmpty(uuid) && HyperVUtil.TryParseVmGuid(uuid, out guids) && guids.Length == 1)
                        {
                            hostUuid = guids[0];
                        }

                    }

                }

            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetHostGuid: scope({0}) ex({1})", wmiSession.IPAddress, e);
                throw;
            }

            return hostUuid;
        }

        /// <summary>
        /// Returns null when no instance has a non-empty Version. A string that System.Version
        /// cannot parse throws, and the exception is logged and rethrown; for example, "10.0.17763"
        /// gives Version(10, 0, 17763).
        /// </summary>
        public Version GetOSVersion(WmiSession wmiSession)
        {

            Version osVersion = null;

            try
            {

                foreach (CimObject cObject in QueryForCimObjects(wmiSession, "root/cimv2", "Win32_OperatingSystem", null))
                {

                    if (cObject.Properties.ContainsKey("Version"))
                    {
                        string version = cObject.Properties["Version"].GetValues().First();
                        if (!string.IsNullOrEmpty(version))
                        {
                            osVersion = new Version(version);
                        }

                    }

                }

            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetOSVersion: scope({0}) ex({1})", wmiSession.IPAddress, e);
                throw;
            }

            return osVersion;
        }

        /// <summary>
        /// Tests whether a child namespace exists by enumerating __namespace instances in its
        /// parent and comparing their Name values. Query failures are logged and rethrown, so a
        /// host that refuses the parent enumeration raises an exception instead of returning false.
        /// </summary>
        public bool CheckNamespace(WmiSession wmiSession, string nspace)
        {

            bool exists = false;

            /* Filter out invalid predicates */
            if (string.IsNullOrEmpty(nspace) || !nspace.StartsWith("root") || nspace.EndsWith("/"))
            {
                // Rejects empty names, names outside root, and names ending in '/', which would
                // give an empty child name. The name also needs a '/' after root: for "root"
                // alone, LastIndexOf returns -1 and Substring throws ArgumentOutOfRangeException
                // before the try.
                return false;
            }

            /* Example input: root/virtualization/v2 */
            var arr = nspace.LastIndexOf('/');
            // For "root/virtualization/v2", path becomes "root/virtualization" and ns becomes
            // "v2".
            var path = nspace.Substring(0, arr);
            var ns = nspace.Substring(arr + 1, nspace.Length - arr - 1);

            try
            {
                // A null filter makes QueryForCimObjects enumerate the __namespace class directly
                // instead of sending a WQL query.
                foreach (CimObject cimObject in QueryForCimObjects(wmiSession, path, "__namespace", null))
                {
                    if (cimObject.Properties.ContainsKey("Name"))
                    {
                        var v = cimObject.Properties["Name"].GetValues().First();
                        if (!string.IsNullOrEmpty(v))
                        {
                            // string.Equals is ordinal and case-sensitive, so "V2" would not match
                            // "v2".
                            if (ns.Equals(v))
                            {
                                exists = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("CheckNamespace: scope({0}) ex({1})", wmiSession.IPAddress, e);
                throw;
            }

            return exists;
        }

        /// <summary>
        /// Returns one HyperVResult per Msvm_ComputerSystem instance in the detected namespace,
        /// with the host included. A Name that parses as a VM GUID marks a guest; any other Name
        /// marks the host. Query failures are logged and rethrown.
        /// </summary>
        public List<HyperVResult> GetVms(WmiSession wmiSession)
        {

            List<HyperVResult> rs = new List<HyperVResult>();
            try
            {

                // The instances come back through the WQL filter path of QueryForCimObjects, which
                // enumerates the "*" resource and lets the query pick the class.
                string query = "Select Name, Caption ,ElementName,  EnabledState, HealthState from Msvm_ComputerSystem";
                foreach (CimObject cObject in QueryForCimObjects(wmiSession, hyperVNameSpace, "Msvm_ComputerSystem", query))
                {
                    HyperVResult vm = new HyperVResult();
                    vm.VmType = "HyperV";

                    Int32 enabledState = 0;
                    Int32 healthState = 0;

                    if (cObject.Properties.ContainsKey("Name"))
                    {
                        string Name = cObject.Properties["Name"].GetValues().First();

                        Guid[] guids = null;

                        // When the parse succeeds but yields other than exactly one GUID, the
                        // entry is neither host nor identified guest and keeps an empty
                        // MachineGuid.
                        if (HyperVUtil.TryParseVmGuid(Name, out guids))
                        {
                            if (guids != null && guids.Length == 1)
                            {
                                vm.MachineGuid = guids[0];
                            }
                        }
                        else
                        {
                            vm.HostName = Name;
                            vm.IsHost = true;
                        }
                    }

                    if (cObject.Properties.ContainsKey("EnabledState"))
                    {
                        enabledState = Convert.ToInt32(cObject.Properties["EnabledState"].GetFirstValue());
                    }

                    if (cObject.Properties.ContainsKey("HealthState"))
                    {
                        healthState = Convert.ToInt32(cObject.Properties["HealthState"].GetFirstValue());
                    }

                    // A missing EnabledState or HealthState stays 0 and is passed to GetVMState
                    // that way.
                    vm.RunningState = HyperVUtil.GetVMState(healthState, enabledState);

                    if (cObject.Properties.ContainsKey("ElementName"))
                    {
                        vm.MachineName = Convert.ToString(cObject.Properties["ElementName"].GetFirstValue());
                    }

                    rs.Add(vm);

                }

            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetVms: scope({0}) ex({1})", wmiSession.IPAddress, e);
                throw;
            }

            return rs;
        }

        /// <summary>
        /// Looks up memory settings by an InstanceID containing the upper-cased VM GUID, then block
        /// counts by SystemName. Each lookup must return exactly one row: zero or several matches
        /// give null for the first lookup and leave the block fields at 0 for the second. Failures
        /// are logged and rethrown.
        /// </summary>
        public VmMemory GetVmMemory(WmiSession wmiSession, Guid vmGuid)
        {
            VmMemory vmMemory = null;

            try
            {
                // Lookup memory settings by ID
                string query = string.Format("Select * from Msvm_MemorySettingData where InstanceID Like '%{0}%'", vmGuid.ToString().ToUpper());

                // The GUID is upper-cased and wrapped in % wildcards, so an ID such as a1b2… is
                // matched as '%A1B2…%' anywhere in InstanceID.
                List<CimObject> rs = QueryForCimObjects(wmiSession, hyperVNameSpace, "Msvm_MemorySettingData", query);
                if (rs != null && rs.Count == 1)
                {
                    CimObject cObject = rs.First();

                    vmMemory = new VmMemory();
                    vmMemory.MachineGuid = vmGuid;

                    if (cObject.Properties.ContainsKey("DynamicMemoryEnabled"))
                    {
                        vmMemory.DynamicMemoryEnabled = Convert.ToBoolean(cObject.Properties["DynamicMemoryEnabled"].GetFirstValue());
                    }

                    if (cObject.Properties.ContainsKey("VirtualQuantity"))
                    {
                        vmMemory.VirtualQuantity = Convert.ToInt64(cObject.Properties["VirtualQuantity"].GetFirstValue());
                    }

                    if (cObject.Properties.ContainsKey("Limit"))
                    {
                        vmMemory.Limit = Convert.ToInt64(cObject.Properties["Limit"].GetFirstValue());
                    }

                    if (cObject.Properties.ContainsKey("Reservation"))
                    {
                        vmMemory.Reservation = Convert.ToInt64(cObject.Properties["Reservation"].GetFirstValue());
                    }

                    // Lookup Block settings
                    query = string.Format("select Name, NumberOfBlocks, BlockSize from Msvm_Memory where SystemName  like '%{0}%'", vmGuid.ToString().ToUpper());
                    List<CimObject> rs2 = QueryForCimObjects(wmiSession, hyperVNameSpace, "Msvm_Memory", query);

                    // If this row is missing, the object is still returned with NumberOfBlocks and
                    // BlockSize at 0, so the caller computes a current memory of 0.
                    if (rs2 != null && rs2.Count == 1)
                    {
                        CimObject memObject = rs2.First();

                        if (memObject != null)
                        {
                            if (memObject.Properties.ContainsKey("NumberOfBlocks"))
                            {
                                vmMemory.NumberOfBlocks = Convert.ToInt64(memObject.Properties["NumberOfBlocks"].GetFirstValue());
                            }

                            if (memObject.Properties.ContainsKey("BlockSize"))
                            {
                                vmMemory.BlockSize = Convert.ToInt64(memObject.Properties["BlockSize"].GetFirstValue());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetVmMemory: scope({0}) ex({1})", wmiSession.IPAddress, e);
                throw;
            }

            if (vmMemory != null)
            {
                logger.DebugFormat("GetVmMemory: scope({0})  vmGuid({1}) memory({2})", wmiSession.IPAddress.ToString(), vmGuid, vmMemory.ToString());
            }
            else
            {
                logger.DebugFormat("GetVmMemory: scope({0}) vmGuid({1}) memory(null)", wmiSession.IPAddress.ToString(), vmGuid);
            }

            return vmMemory;
        }

        /// <summary>
        /// Calls the GetSummaryInformation method of the vmms service on the host named systemName,
        /// then returns the entry whose Name parses to vmGuid, or null if there is none. A non-zero
        /// transport code becomes a WSManException. All exceptions are logged and rethrown, and the
        /// borrowed client is released in the finally.
        /// </summary>
        public VmSummaryInformation GetSummaryInformation(WmiSession wmiSession, string systemName, Guid vmGuid)
        {
            WSManClient wsmanClient;
            bool usingPrimaryClient = true;
            wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);

            XDocument xDoc = null;

            VmSummaryInformation si = null;
            // The codes are passed as they stand to the input builder. The parsing below looks
            // properties up by name and leaves any that the response lacks at their default
            // values.
            UInt32[] requestedInformation = { /* SettingType*/ 0,  /* ElementName*/ 1,  /* InstanceID*/ 2, /* MemoryAvailable*/ 4,
                                                /* MemoryUsage*/ 100, /* NumberOfProcessors*/ 103, /* HealthState*/ 105,  /* OperationStatus*/ 106,
                                                /* CreationTime*/ 109, /* UpTime */110 , /*  GuestOperatingSystem */ 112, /*  Parent of Type Msvm_ComputerSystem */ 113 };


            try
            {
                string parametersXml = new Msvm_VirtualSystemManagementService_GetSummaryInformationInput(hyperVNameSpace, requestedInformation).ToXml();
                Dictionary<string, string> selector = new Dictionary<string, string>();
                // The selector names the management service instance by its key properties.
                // SystemName must be the host name that GetVms reported.
                selector.Add("CreationClassName", "Msvm_VirtualSystemManagementService");
                selector.Add("Name", "vmms");
                selector.Add("SystemCreationClassName", "Msvm_ComputerSystem");
                selector.Add("SystemName", systemName);

                UInt32 retCode = wsmanClient.Invoke(
                    "http://schemas.microsoft.com/wbem/wsman/1/wmi",
                    hyperVNameSpace,
                    "Msvm_VirtualSystemManagementService", out xDoc, selector, "GetSummaryInformation", parametersXml);

                if (retCode != 0)
                {
                    throw new WSManException(wmiSession, "GetSummaryInformation Invoke : failed")
                    {
                        WSManErrorCode = retCode,
                        WSManErrorMessage = wsmanClient.WSManErrorMessage
                    };
                }

                if (xDoc != null)
                {
                    // ConvertXmlToCimObjects turns every child of the response root into an object
                    // and ignores the element name it is given, so the Name/GUID test below is
                    // what picks out this VM's entry.
                    foreach (CimObject cimObject in ConvertXmlToCimObjects(xDoc, "SummaryInformation"))
                    {
                        Guid[] guids = null;

                        // Only the first parsed GUID is compared; the first matching entry is
                        // copied and the loop stops.
                        if (cimObject.Properties.ContainsKey("Name") &&
                            HyperVUtil.TryParseVmGuid(Convert.ToString(cimObject.Properties["Name"].GetFirstValue()), out guids)
                            && vmGuid.Equals(guids[0]))
                        {

                            si = new VmSummaryInformation();
                            si.MachineGuid = guids[0];
                            // Vm Name
                            if (cimObject.Properties.ContainsKey("ElementName"))
                                si.MachineName = Convert.ToString(cimObject.Properties["ElementName"].GetFirstValue());

                            // Guest OS
                            if (cimObject.Properties.ContainsKey("GuestOperatingSystem"))
                                si.GuestOperatingSystem = Convert.ToString(cimObject.Properties["GuestOperatingSystem"].GetFirstValue());

                            // Enabled State 
                            if (cimObject.Properties.ContainsKey("EnabledState"))
                                si.EnabledState = Convert.ToInt32(cimObject.Properties["EnabledState"].GetFirstValue());

                            if (cimObject.Properties.ContainsKey("HealthState"))
                                si.HealthState = Convert.ToInt32(cimObject.Properties["HealthState"].GetFirstValue());

                            if (cimObject.Properties.ContainsKey("OperationStatus"))
                                si.OperationStatus = Convert.ToInt32(cimObject.Properties["OperationStatus"].GetFirstValue());


                            if (cimObject.Properties.ContainsKey("NumberOfProcessors"))
                                si.NumberOfProcessors = Convert.ToInt32(cimObject.Properties["NumberOfProcessors"].GetFirstValue());

                            // Converted to UTC so the stored time does not depend on the
                            // collector's time zone.
                            if (cimObject.Properties.ContainsKey("CreationTime"))
                                si.CreationTime = Convert.ToDateTime(cimObject.Properties["CreationTime"].GetFirstValue()).ToUniversalTime();

                            if (cimObject.Properties.ContainsKey("Uptime"))
                                si.Uptime = Convert.ToUInt64(cimObject.Properties["Uptime"].GetFirstValue());

                            if (cimObject.Properties.ContainsKey("MemoryAvailable"))
                                si.MemoryAvailable = Convert.ToInt32(cimObject.Properties["MemoryAvailable"].GetFirstValue());

                            if (cimObject.Properties.ContainsKey("MemoryUsage"))
                                si.MemoryUsage = Convert.ToUInt64(cimObject.Properties["MemoryUsage"].GetFirstValue());

                            if (cimObject.Properties.ContainsKey("AvailableMemoryBuffer"))
                                si.AvailableMemoryBuffer = Convert.ToInt32(cimObject.Properties["AvailableMemoryBuffer"].GetFirstValue());

                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetSummaryInformation failed: path({0}) ex({1})", wmiSession.IPAddress, e);
                throw;
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            if (logger.IsDebugEnabled)
            {
                if (si != null)
                {
                    logger.DebugFormat("GetSummaryInformation: scope({0}) systemName({1}) vmGuid({2}) si({3})", wmiSession.IPAddress.ToString(), systemName, vmGuid, si.ToString());
                }
                else
                {
                    logger.DebugFormat("GetSummaryInformation: scope({0}) systemName({1}) vmGuid({2}) si(null)", wmiSession.IPAddress.ToString(), systemName, vmGuid);
                }
            }

            return si;
        }

        /// <summary>
        /// Reads the KVP GuestIntrinsicExchangeItems of the first Msvm_KvpExchangeComponent whose
        /// SystemName equals the upper-cased GUID, and picks named items through
        /// HyperVUtil.GetPropertyValue. There is no catch here, so query errors reach the caller,
        /// and an OSVersion that System.Version cannot parse throws.
        /// </summary>
        public VmGuestProperties GetGuestProperties(WmiSession wmiSession, Guid vmGuid)
        {
            VmGuestProperties gp = null;

            string query = string.Format("Select GuestIntrinsicExchangeItems from Msvm_KvpExchangeComponent where SystemName = '{0}'", vmGuid.ToString().ToUpper());
            List<CimObject> rs = QueryForCimObjects(wmiSession, hyperVNameSpace, "Msvm_KvpExchangeComponent", query);

            // Only the first row is used; with no rows, or no GuestIntrinsicExchangeItems
            // property, the method returns null.
            if (rs != null && rs.Count > 0)
            {
                CimObject cObject = rs.First();
                List<string> guestIntrinsicItems = null;

                if (cObject.Properties.ContainsKey("GuestIntrinsicExchangeItems"))
                {
                    guestIntrinsicItems = cObject.Properties["GuestIntrinsicExchangeItems"].GetValues();
                    gp = new VmGuestProperties();
                    gp.MachineGuid = vmGuid;

                    gp.FullyQualifiedDomainName = HyperVUtil.GetPropertyValue("FullyQualifiedDomainName", guestIntrinsicItems.ToArray());
                    gp.NetworkAddressIPv4 = HyperVUtil.GetPropertyValue("NetworkAddressIPv4", guestIntrinsicItems.ToArray());
                    gp.OSName = HyperVUtil.GetPropertyValue("OSName", guestIntrinsicItems.ToArray());

                    string osVersion = HyperVUtil.GetPropertyValue("OSVersion", guestIntrinsicItems.ToArray());
                    if (!string.IsNullOrEmpty(osVersion))
                    {
                        gp.OSVersion = new Version(osVersion);
                    }

                }
            }

            if (logger.IsDebugEnabled)
            {
                if (gp != null)
                {
                    logger.DebugFormat("GetGuestProperties: scope({0}) vmGuid({1}) gp({2})", wmiSession.IPAddress.ToString(), vmGuid, gp.ToString());
                }
                else
                {
                    logger.DebugFormat("GetGuestProperties: scope({0}) vmGuid({1}) gp(null)", wmiSession.IPAddress.ToString(), vmGuid);
                }
            }

            return gp;
        }

        /// <summary>
        /// Returns the Connection paths of V1 virtual hard disk allocations for one VM, in
        /// enumeration order. The list is empty when none match, and query failures are logged and
        /// rethrown.
        /// </summary>
        public List<string> GetVhdPath(WmiSession wmiSession, Guid vmGuid)
        {
            List<string> vhdPath = new List<string>();

            string instanceID = vmGuid.ToString().ToUpper();

            try
            {

                string query = string.Format("SELECT * FROM Msvm_ResourceAllocationSettingData WHERE InstanceID LIKE '%{0}%' AND ResourceType = 21 AND ResourceSubType = 'Microsoft Virtual Hard Disk'", instanceID);
                foreach (CimObject cimObject in QueryForCimObjects(wmiSession, hyperVNameSpace, "Msvm_ResourceAllocationSettingData", query))
                {
                    // The InstanceID is checked again with an ordinal, case-sensitive Contains, so
                    // only rows whose ID carries the upper-cased GUID text are kept.
                    var v = cimObject.Properties["InstanceID"].GetValues().First();
                    if (v != null && v.Contains(instanceID))
                    {

                        // Only the first Connection value is used, and empty values are skipped.
                        if (cimObject.Properties.ContainsKey("Connection"))
                        {
                            string s = Convert.ToString(cimObject.Properties["Connection"].GetFirstValue());

                            if (!string.IsNullOrEmpty(s))
                            {
                                vhdPath.Add(s);
                                if (logger.IsDebugEnabled)
                                {
                                    logger.DebugFormat("GetVhdPath: scope({0}) vmGuid({1}) path({2})", wmiSession.IPAddress.ToString(), vmGuid, s);
                                }
                            }
                        }

                    }
                }



            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetVms: scope({0}) ex({1})", wmiSession.IPAddress, e);
                throw;
            }

            return vhdPath;
        }

        /// <summary>
        /// Returns the HostResource paths of V2 virtual hard disk allocations whose InstanceID
        /// contains the upper-cased GUID. Only the first value of each row is used; rows without
        /// one are skipped, and failures are logged and rethrown.
        /// </summary>
        public List<string> GetVhdPathV2(WmiSession wmiSession, Guid vmGuid)
        {
            List<string> vhdPath = new List<string>();

            string instanceID = vmGuid.ToString().ToUpper();

            try
            {
                // Resource Type - http://msdn.microsoft.com/en-us/library/dd722534.aspx

                string query = string.Format("SELECT * FROM Msvm_StorageAllocationSettingData  WHERE InstanceID LIKE '%{0}%' AND ResourceType = 31 AND ResourceSubType = 'Microsoft:Hyper-V:Virtual Hard Disk'", instanceID);

                // Unlike the V1 lookup, the rows from the LIKE match are not checked again.
                foreach (CimObject cimObject in QueryForCimObjects(wmiSession, hyperVNameSpace, "Msvm_StorageAllocationSettingData", query))
                {

                    if (cimObject.Properties.ContainsKey("HostResource"))
                    {
                        string s = Convert.ToString(cimObject.Properties["HostResource"].GetFirstValue());

                        if (!string.IsNullOrEmpty(s))
                        {
                            vhdPath.Add(s);
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("GetVhdPathV2: scope({0}) vmGuid({1}) path({2})", wmiSession.IPAddress.ToString(), vmGuid, s);
                            }
                        }
                    }

                }



            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetVhdPathV2: scope({0}) ex({1})", wmiSession.IPAddress, e);
                throw;
            }

            return vhdPath;
        }

        /// <summary>
        /// Invokes GetVirtualHardDiskInfo on the image management service of host systemName for
        /// one disk path. It returns null when the method's own ReturnValue is missing or non-zero.
        /// FileSize, MaxInternalSize, Type and ParentPath are read from the embedded Info document.
        /// Transport failures and parse errors are logged and rethrown.
        /// </summary>
        public VmDiskInfo GetVirtualHardDiskInfo(WmiSession wmiSession, string systemName, string path)
        {

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("GetVirtualHardDiskInfo: scope({0}) system({1}) vhd({2})", wmiSession.IPAddress.ToString(), systemName, path);
            }

            // Doubled braces in the format string produce literal braces, so _NS has the form "{"
            // + WMI resource prefix + "/" + namespace + "/Msvm_ImageManagementService}", and
            // appending a local name yields an expanded XName.
            string _NS = string.Format("{{{0}/{1}/{2}}}", "http://schemas.microsoft.com/wbem/wsman/1/wmi", hyperVNameSpace, "Msvm_ImageManagementService");

            XDocument xDoc = null;

            VmDiskInfo diskInfo = null;

            bool usingPrimaryClient = true;
            // The client is borrowed here and released in the finally, including on the early
            // return below.
            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);
            try
            {
                string parametersXml = new Msvm_ImageManagementService_GetVirtualHardDiskInfoInput(hyperVNameSpace, path).ToXml();


                var selector = new Dictionary<string, string>();
                selector.Add("CreationClassName", "Msvm_ImageManagementService");
                selector.Add("Name", "vhdsvc");
                selector.Add("SystemCreationClassName", "Msvm_ComputerSystem");
                // The host name is upper-cased before it is sent as a selector value.
                selector.Add("SystemName", systemName.ToUpper());


                var retCode = wsmanClient.Invoke(
                    "http://schemas.microsoft.com/wbem/wsman/1/wmi",
                    hyperVNameSpace,
                    "Msvm_ImageManagementService", out xDoc, selector, "GetVirtualHardDiskInfo", parametersXml);


                if (retCode != 0)
                {
                    throw new WSManException(wmiSession, "GetVirtualHardDiskInfo Invoke : failed")
                    {
                        WSManErrorCode = retCode,
                        WSManErrorMessage = wsmanClient.WSManErrorMessage
                    };
                }

                if (xDoc != null)
                {

                    // The method's own result sits in ReturnValue; a transport code of 0 only
                    // means the call was delivered.
                    var ret = xDoc.Root.Element((XName)(_NS + "ReturnValue"));

                    // A missing or non-zero ReturnValue is logged and gives a null result rather
                    // than an exception; the finally still releases the client.
                    if (ret == null || Convert.ToUInt32(ret.Value) != 0)
                    {
                        logger.ErrorFormat("GetVirtualHardDiskInfo: failed scope({0}) retcode({1})", wmiSession.IPAddress.ToString(), ret == null ? "null" : ret.Value);
                        return diskInfo;
                    }

                    // Get VHD Info node
                    var elements = xDoc.Root.Elements().Where(e => e.Name.LocalName == "Info");
                    if (elements != null)
                    {
                        XmlDocument xmlDoc = new XmlDocument();

                        // The Info element's text is itself an XML document, so it is loaded into
                        // an XmlDocument and read by property name.
                        string xmlData = elements.First().Value.ToString();
                        xmlDoc.Load(new StringReader(xmlData));

                        diskInfo = new VmDiskInfo();
                        string val = string.Empty;

                        val = HyperVUtil.GetPropertyValue("FileSize", xmlDoc);
                        if (!string.IsNullOrEmpty(val))
                        {
                            diskInfo.FileSize = Convert.ToUInt64(val);
                        }

                        val = HyperVUtil.GetPropertyValue("MaxInternalSize", xmlDoc);
                        if (val != null)
                        {
                            diskInfo.MaxInternalSize = Convert.ToUInt64(val);
                        }

                        val = HyperVUtil.GetPropertyValue("Type", xmlDoc);
                        if (val != null)
                        {
                            diskInfo.Type = Convert.ToInt32(val);
                        }

                        // ParentPath from the response is stored in Path.
                        val = HyperVUtil.GetPropertyValue("ParentPath", xmlDoc);
                        if (val != null)
                        {
                            diskInfo.Path = Convert.ToString(val);
                        }


                    }
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetVirtualHardDiskInfo failed: path({0}) ex({1})", wmiSession.IPAddress, e);
                throw;
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            if (logger.IsDebugEnabled)
            {
                if (diskInfo != null)
                {
                    logger.DebugFormat("GetSummaryInformation: scope({0}) vmName({1}) diskinfo({2})", wmiSession.IPAddress.ToString(), systemName, diskInfo.ToString());
                }
                else
                {
                    logger.DebugFormat("GetSummaryInformation: scope({0}) vmName({1}) diskinfo(null)", wmiSession.IPAddress.ToString(), systemName);
                }
            }


            return diskInfo;
        }

        /// <summary>
        /// V2 counterpart that makes two calls on one borrowed client:
        /// GetVirtualHardDiskSettingData fills the size, type, path, sector sizes, format and disk
        /// ID, then GetVirtualHardDiskState supplies FileSize. A non-zero ReturnValue from either
        /// call returns the result gathered so far: null after the first call, or the object
        /// without FileSize after the second.
        /// </summary>
        public VmDiskInfo GetVirtualHardDiskInfoV2(WmiSession wmiSession, string systemName, string path)
        {

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("GetVirtualHardDiskInfo: scope({0}) system({1}) vhd({2})", wmiSession.IPAddress.ToString(), systemName, path);
            }

            string _NS = string.Format("{{{0}/{1}/{2}}}", "http://schemas.microsoft.com/wbem/wsman/1/wmi", hyperVNameSpace, "Msvm_ImageManagementService");

            XDocument xDoc = null;

            VmDiskInfo diskInfo = null;

            bool usingPrimaryClient = true;
            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);
            try
            {
                // The same selector dictionary is reused by the state call further down.
                string parametersXml = new Msvm_ImageManagementService_GetVirtualHardDiskSettingDataInput(hyperVNameSpace, path).ToXml();


                var selector = new Dictionary<string, string>();
                selector.Add("CreationClassName", "Msvm_ImageManagementService");
                selector.Add("Name", "vhdsvc");
                selector.Add("SystemCreationClassName", "Msvm_ComputerSystem");
                selector.Add("SystemName", systemName.ToUpper());


                var retCode = wsmanClient.Invoke(
                    "http://schemas.microsoft.com/wbem/wsman/1/wmi",
                    hyperVNameSpace,
                    "Msvm_ImageManagementService", out xDoc, selector, "GetVirtualHardDiskSettingData", parametersXml);


                if (retCode != 0)
                {
                    throw new WSManException(wmiSession, "GetVirtualHardDiskSettingData Invoke : failed")
                    {
                        WSManErrorCode = retCode,
                        WSManErrorMessage = wsmanClient.WSManErrorMessage
                    };
                }

                if (xDoc != null)
                {

                    // The same _NS prefix is used for both method responses.
                    var ret = xDoc.Root.Element((XName)(_NS + "ReturnValue"));

                    if (ret == null || Convert.ToUInt32(ret.Value) != 0)
                    {
                        logger.ErrorFormat("GetVirtualHardDiskInfo: failed scope({0}) retcode({1})", wmiSession.IPAddress.ToString(), ret == null ? "null" : ret.Value);
                        return diskInfo;
                    }

                    // Get VHD setting data node
                    var elements = xDoc.Root.Elements().Where(e => e.Name.LocalName == "SettingData");
                    // SettingData, like Info in V1, holds an embedded XML document whose
                    // properties are read by name.
                    if (elements != null)
                    {
                        XmlDocument xmlDoc = new XmlDocument();

                        string xmlData = elements.First().Value.ToString();
                        xmlDoc.Load(new StringReader(xmlData));

                        diskInfo = new VmDiskInfo();
                        string val = string.Empty;

                        val = HyperVUtil.GetPropertyValue("MaxInternalSize", xmlDoc);
                        if (!string.IsNullOrEmpty(val))
                        {
                            diskInfo.MaxInternalSize = Convert.ToUInt64(val);
                        }

                        val = HyperVUtil.GetPropertyValue("Type", xmlDoc);
                        if (!string.IsNullOrEmpty(val))
                        {
                            diskInfo.Type = Convert.ToInt32(val);
                        }

                        val = HyperVUtil.GetPropertyValue("Path", xmlDoc);
                        if (!string.IsNullOrEmpty(val))
                        {
                            diskInfo.Path = Convert.ToString(val);
                        }

                        val = HyperVUtil.GetPropertyValue("BlockSize", xmlDoc);
                        if (!string.IsNullOrEmpty(val))
                        {
                            diskInfo.BlockSize = Convert.ToUInt32(val);
                        }

                        val = HyperVUtil.GetPropertyValue("LogicalSectorSize", xmlDoc);
                        if (!string.IsNullOrEmpty(val))
                        {
                            diskInfo.LogicalSectorSize = Convert.ToUInt32(val);
                        }

                        val = HyperVUtil.GetPropertyValue("PhysicalSectorSize", xmlDoc);
                        if (!string.IsNullOrEmpty(val))
                        {
                            diskInfo.PhysicalSectorSize = Convert.ToUInt32(val);
                        }


                        val = HyperVUtil.GetPropertyValue("Format", xmlDoc);
                        if (!string.IsNullOrEmpty(val))
                        {
                            diskInfo.Format = Convert.ToUInt16(val);
                        }


                        // new Guid throws FormatException for malformed text; the catch below logs
                        // it and rethrows.
                        val = HyperVUtil.GetPropertyValue("VirtualDiskId", xmlDoc);
                        if (!string.IsNullOrEmpty(val))
                        {
                            diskInfo.VirtualDiskId = new Guid(val);
                        }


                    }
                }

                // -------------------------------
                // Collect vhd state, to get real file size

                parametersXml = new Msvm_ImageManagementService_GetVirtualHardDiskStateInput(hyperVNameSpace, path).ToXml();

                // This second call fetches the state, which holds the current file size;
                // StorageFree in GetVmHostAndGuests depends on it.
                retCode = wsmanClient.Invoke(
                    "http://schemas.microsoft.com/wbem/wsman/1/wmi",
                    hyperVNameSpace,
                    "Msvm_ImageManagementService", out xDoc, selector, "GetVirtualHardDiskState", parametersXml);


                if (retCode != 0)
                {
                    throw new WSManException(wmiSession, "GetVirtualHardDiskState Invoke : failed")
                    {
                        WSManErrorCode = retCode,
                        WSManErrorMessage = wsmanClient.WSManErrorMessage
                    };
                }

                if (xDoc != null)
                {

                    var ret = xDoc.Root.Element((XName)(_NS + "ReturnValue"));

                    if (ret == null || Convert.ToUInt32(ret.Value) != 0)
                    {
                        logger.ErrorFormat("GetVirtualHardDiskState: failed scope({0}) retcode({1})", wmiSession.IPAddress.ToString(), ret == null ? "null" : ret.Value);
                        return diskInfo;
                    }

                    // Get VHD state node
                    var elements = xDoc.Root.Elements().Where(e => e.Name.LocalName == "State");
                    if (elements != null)
                    {
                        XmlDocument xmlDoc = new XmlDocument();

                        string xmlData = elements.First().Value.ToString();
                        xmlDoc.Load(new StringReader(xmlData));

                        string val = string.Empty;
                        // FileSize is set only here, so an empty value leaves it at 0, and the
                        // caller then counts the whole MaxInternalSize as free space.
                        val = HyperVUtil.GetPropertyValue("FileSize", xmlDoc);
                        if (!string.IsNullOrEmpty(val))
                        {
                            diskInfo.FileSize = Convert.ToUInt64(val);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetVirtualHardDiskInfo failed: path({0}) ex({1})", wmiSession.IPAddress, e);
                throw;
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            if (logger.IsDebugEnabled)
            {
                if (diskInfo != null)
                {
                    logger.DebugFormat("GetSummaryInformation: scope({0}) vmName({1}) diskinfo({2})", wmiSession.IPAddress.ToString(), systemName, diskInfo.ToString());
                }
                else
                {
                    logger.DebugFormat("GetSummaryInformation: scope({0}) vmName({1}) diskinfo(null)", wmiSession.IPAddress.ToString(), systemName);
                }
            }

            return diskInfo;
        }

        /// <summary>
        /// Returns colon-formatted MAC addresses from the synthetic Ethernet port settings whose
        /// InstanceID contains the VM GUID, which is used here without upper-casing. Exceptions are
        /// logged and not rethrown, so the list holds whatever was collected before the failure.
        /// </summary>
        public List<string> GetVMMacAddresses(WmiSession wmiSession, Guid vmGuid)
        {
            List<string> macAddresses = new List<string>();

            try
            {
                string query = string.Format("Select Address from Msvm_SyntheticEthernetPortSettingData Where InstanceID Like '%{0}%'", vmGuid.ToString());

                foreach (CimObject cimObject in QueryForCimObjects(wmiSession, hyperVNameSpace, "Msvm_SyntheticEthernetPortSettingData", query))
                {

                    if (cimObject.Properties.ContainsKey("Address"))
                    {
                        string s = Convert.ToString(cimObject.Properties["Address"].GetFirstValue());

                        // The Address value is twelve hex digits with no separators. For example,
                        // "00155D010203" becomes "00:15:5D:01:02:03". A shorter string makes
                        // Substring throw, and the catch ends the loop.
                        string mac = string.Format("{0}:{1}:{2}:{3}:{4}:{5}",
                            s.Substring(0, 2), s.Substring(2, 2),
                            s.Substring(4, 2), s.Substring(6, 2),
                            s.Substring(8, 2), s.Substring(10, 2));

                        macAddresses.Add(mac);
                    }

                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetVMMacAddresses: scope({0}) ex({1})", wmiSession.IPAddress, e);
            }

            return macAddresses;
        }


        /// <summary>
        /// Set once by the static constructor; a change to the configuration after the type has
        /// loaded is not seen.
        /// </summary>
        private static bool UseOneSession { get; set; }
        private static bool UseOnlyDynamicSessions { get; set; }

        /// <summary>
        /// Runs once, before the first use of the type, so all instances share these session modes.
        /// </summary>
        static WSManWmiProvider()
        {
            UseOneSession = CheckConfigFileWSManUseOneSession();
            UseOnlyDynamicSessions = CheckConfigFileWSManUseOnlyDynamicSessions();
        }

        /// <summary>
        /// Determines whether all threads should wait for and share the primary WSManClient session.
        /// </summary>
        /// <returns>true if WSManUseOneSession is set to true in the application configuration, false if otherwise</returns>
        private static bool CheckConfigFileWSManUseOneSession()
        {
            string configName = "WSManUseOneSession";
            bool result = false;

            if (ConfigurationManager.AppSettings[configName] != null)
            {
                bool.TryParse(ConfigurationManager.AppSettings[configName].ToString(), out result);
            }

            if (result)
            {
                logger.InfoFormat("CheckConfigFileWSManUseOneSession(): {0} is set to true.", configName);
            }
            return result;
        }

        /// <summary>
        /// Determines whether all threads should use dynamically and only dynamically created 
        /// WSManClient sessions, by default threads use the same primary session if it's available.
        /// </summary>
        /// <returns>true if WSManUseOnlyDynamicSessions is set to true in the application configuration, false if otherwise</returns>
        private static bool CheckConfigFileWSManUseOnlyDynamicSessions()
        {
            string configName = "WSManUseOnlyDynamicSessions";
            bool result = false;

            if (ConfigurationManager.AppSettings[configName] != null)
            {
                bool.TryParse(ConfigurationManager.AppSettings[configName].ToString(), out result);
            }

            if (result)
            {
                logger.InfoFormat("CheckConfigFileWSManUseOnlyDynamicSessions(): {0} is set to true.", configName);
            }
            return result;
        }

        /// <summary>
        /// Creates a WinRM client session with the target.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public WmiSession Connect(string ipAddress)
        {
            // Null credentials give the client a null user and password, and IdentifyAndValidate
            // then calls Identify without authentication.
            return Connect(ipAddress, null);
        }


        /// <summary>
        /// Creates the session's primary client with Negotiate authentication and then validates
        /// the target. Only literal IP addresses are accepted; a host name fails TryParse and
        /// throws ArgumentException. GetFullyQualifiedUserName supplies the user argument named
        /// domain.
        /// </summary>
        public WmiSession Connect(string ipAddress, WindowsCredential credentials)
        {
            string domain = null;
            string password = null;

            if (credentials != null)
            {
                domain = credentials.GetFullyQualifiedUserName();
                password = credentials.Password;
            }

            IPAddress ip;
            if (!IPAddress.TryParse(ipAddress, out ip))
            {
                throw new ArgumentException("CreateSession: ipaddress in wrong format");
            }
            WSManClient newClient = new WSManClient(ip, "Negotiate", domain, password);
            WmiSession wmiSession = new WmiSession(newClient);
            wmiSession.IPAddress = ipAddress;
            // record the credentials in the WmiSession
            wmiSession.Credentials = credentials;

            try
            {
                // Uses the same borrow/release path as every other call, so in the default mode it
                // takes the new client's lock.
                IdentifyAndValidate(wmiSession);
            }
            catch
            {
                // If validation fails the new client is disposed before the exception is rethrown,
                // so the caller never receives a session holding an unchecked connection.
                newClient.Dispose();
                throw;
            }

            return wmiSession;
        }

        /// <summary>
        /// Calls Identify, requires a ProductVendor element containing the expected vendor text and
        /// a ProductVersion element, and parses the stack and OS versions from the latter. Stacks
        /// older than 2.0 are rejected. Exactly 2.0 sets a backup connection, either the session
        /// itself in PowerShell mode or a second session from the registered IWmiProvider. Every
        /// failure raises WSManException, and the client is released in the finally.
        /// </summary>
        public void IdentifyAndValidate(WmiSession wmiSession)
        {
            bool usingPrimaryClient = true;

            WSManClient client = CastOrCreateClient(wmiSession, out usingPrimaryClient);

            try
            {
                XDocument response = null;

                // Identify returns the server's version so you can test interop (supported protocol versions and the like).
                // No authentication is used when the session has no credentials.
                if (client.Identify(wmiSession.Credentials == null, out response) != 0 || response == null)
                {
                    throw new WSManException(wmiSession, "Identify: failed")
                    {
                        WSManErrorCode = client.WSManErrorCode,
                        WSManErrorMessage = client.WSManErrorMessage                        
                    };
                }

                // Element names are matched by local name containing the key, so namespace
                // prefixes in the response do not matter.
                List<XElement> elements = response.Root.Elements().ToList();

                string stackVersion = string.Empty;

                XElement vendorElement = elements.FirstOrDefault(e => e.Name.LocalName.Contains("ProductVendor"));
                if (vendorElement == null)
                {
                    throw new WSManException(wmiSession, "Identify: failed (ProductVendor was not found)");
                }

                if (!vendorElement.Value.Contains("Microsoft"))
                {
                    throw new WSManException(wmiSession, "Identify: failed (Unsupported Product Vendor)");
                }

                XElement versionElement = elements.FirstOrDefault(e => e.Name.LocalName.Contains("ProductVersion"));
                if (versionElement == null)
                {
                    throw new WSManException(wmiSession, "Identify: failed (ProductVersion was not found)");
                }

                // ProductVersion text is read as space-separated key/value pairs. For example,
                // "OS: 10.0.17763 SP: 0.0 Stack: 3.0" gives {"OS:" → "10.0.17763", "SP:" → "0.0",
                // "Stack:" → "3.0"}. A trailing key without a value is dropped, and a repeated key
                // makes Dictionary.Add throw ArgumentException.
                string[] properties = versionElement.Value.Split(new char[] { ' ' });
                Dictionary<string, string> protocolInfo = new Dictionary<string, string>();
                string key = string.Empty;
                string value = string.Empty;

                for (int i = 0; i < properties.Length; i++)
                {
                    // The i == 0 test is already covered by i % 2 == 0: even positions are keys
                    // and odd positions are values.
                    if (i % 2 == 0 || i == 0)
                    {
                        key = properties[i];
                    }
                    else
                    {
                        value = properties[i];
                        protocolInfo.Add(key, value);
                        key = string.Empty;
                        value = string.Empty;
                    }
                }

                protocolInfo.TryGetValue("Stack:", out stackVersion);
                string osVersion;

                protocolInfo.TryGetValue("OS:", out osVersion);
                // && binds tighter than ||, so this rejects a missing OS value, and also "0.0.0"
                // when the target is not a local address.
                if (string.IsNullOrEmpty(osVersion) || !wmiSession.IsLocalIpAddress && osVersion.CompareTo("0.0.0") == 0)
                {
                    throw new WSManException(wmiSession, "Identify: failed - ") { WSManErrorCode = client.WSManErrorCode, WSManErrorMessage = client.WSManErrorMessage };
                }

                var version20 = new Version("2.0");
                Version version = null;
                try
                {
                    // A missing "Stack:" key leaves stackVersion null, and new Version(null)
                    // throws; like any malformed value, it is reported as a parsing failure.
                    version = new Version(stackVersion);
                }
                catch
                {
                    throw new WSManException(wmiSession, "Identify: failed (ProductVersion parsing failed.)");
                }
                if (version < version20)
                {
                    throw new WSManException(wmiSession, "Identify: failed (Unsupported ProductVersion)");
                }

                // Version equality counts components, so "2.0" matches here, but "2.0.0" compares
                // greater than 2.0 and gets no backup connection.
                if (version == version20)
                {
                    // WinRM 2.0 needs a backup connection for meta-data requests
                    if (UsePowerShellForWinrm20MetaData)
                    {
                        // The backup is the session object itself, not its Connection; the
                        // backup-aware methods see a non-null BackupConnection and take their
                        // PowerShell branch.
                        wmiSession.BackupConnection = wmiSession;
                        wmiSession.BackupConnectionSet = true;
                        return;
                    }

                    // A second session is opened with the same address and credentials through
                    // whatever IWmiProvider the repository currently creates, and only its
                    // Connection is kept as the backup.
                    WmiSession backupSession = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IWmiProvider>().Connect(wmiSession.IPAddress, wmiSession.Credentials);
                    wmiSession.BackupConnection = backupSession.Connection;
                    wmiSession.BackupConnectionSet = true;
                }
            }
            finally
            {
                // Runs on every exit, including the early PowerShell return and every thrown
                // exception.
                DisposeOrUnlockClient(client, usingPrimaryClient);
            }
        }

        /// <summary>
        /// Reads the WinRM config resource and compares MaxEnvelopeSizekb and the Service
        /// EnumerationTimeoutms, MaxConnections and MaxConcurrentOperationsPerUser with fixed
        /// minimums. If any falls short, or the read fails, it Puts a config built from those
        /// minimums. Exceptions are logged, not rethrown, and the flag is returned as it stood at
        /// that moment.
        /// </summary>
        public bool ValidateConfiguration(WmiSession wmiSession)
        {
            bool isConfigCorrect = false;
            XDocument xDoc = null;

            // Minimum recommended settings
            int maxEnvelopeSizekb = 2000;
            bool auth = false;

            // The minimums: a 240000 ms enumeration timeout, 50 connections and 1500 operations
            // per user. For example, a server reporting MaxConnections 25 fails the check and
            // triggers the Put.
            Int32 enumerationTimeout = 240000;
            Int32 maxConnections = 50;
            Int32 maxConcurrentOperationsPerUser = 1500;

            bool usingPrimaryClient = true;
            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);
            try
            {

                // A non-zero code or a null document leaves isConfigCorrect false, so a config Put
                // follows.
                if (wsmanClient.Get("http://schemas.microsoft.com/wbem/wsman/1", null, "config", out xDoc, null, null, null) == 0 && xDoc != null)
                {
                    isConfigCorrect = true;

                    // MaxEnvelopeSizekb is read from the root's direct children; the other values
                    // are searched among the Service element's descendants.
                    var p1 = xDoc.Root.Elements().Where(e => e.Name.LocalName == "MaxEnvelopeSizekb");
                    if (p1 == null || Convert.ToUInt32(p1.First().Value) < maxEnvelopeSizekb)
                    {
                        logger.DebugFormat("ValidateConfiguration: failed scope({0}) MaxEnvelopeSizekb({1})", wmiSession.IPAddress.ToString(), p1.First().Value);
                        isConfigCorrect = false;
                    }

                    // Client Auth

                    var p2 = xDoc.Descendants().Where(e => { return e.Name.LocalName == "Client"; }).Descendants().Where(e => { return e.Name.LocalName == "Auth"; }).Descendants().Where(e => { return e.Name.LocalName == "Basic"; });

                    // Service Auth
                    var p3 = xDoc.Descendants().Where(e => { return e.Name.LocalName == "Service"; }).Descendants().Where(e => { return e.Name.LocalName == "Auth"; }).Descendants().Where(e => { return e.Name.LocalName == "Basic"; });
                    // Basic authentication is neither checked nor turned on; a rewrite keeps it on only where both sides already have it.
                    auth = Convert.ToBoolean(p2.First().Value) && Convert.ToBoolean(p3.First().Value);

                    var p4 = xDoc.Descendants().Where(e => { return e.Name.LocalName == "Service"; }).Descendants().Where(e => { return e.Name.LocalName == "EnumerationTimeoutms"; });
                    if (p4 == null || Convert.ToUInt32(p4.First().Value) < enumerationTimeout)
                    {
                        logger.DebugFormat("ValidateConfiguration: failed scope({0}) EnumerationTimeoutms({1})", wmiSession.IPAddress.ToString(), p4.First().Value);
                        isConfigCorrect = false;
                    }

                    var p5 = xDoc.Descendants().Where(e => { return e.Name.LocalName == "Service"; }).Descendants().Where(e => { return e.Name.LocalName == "MaxConnections"; });
                    if (p5 == null || Convert.ToUInt32(p5.First().Value) < maxConnections)
                    {
                        logger.DebugFormat("ValidateConfiguration: failed scope({0}) MaxConnections({1})", wmiSession.IPAddress.ToString(), p5.First().Value);
                        isConfigCorrect = false;
                    }

                    var p6 = xDoc.Descendants().Where(e => { return e.Name.LocalName == "Service"; }).Descendants().Where(e => { return e.Name.LocalName == "MaxConcurrentOperationsPerUser"; });
                    if (p6 == null || Convert.ToUInt32(p6.First().Value) < maxConcurrentOperationsPerUser)
                    {
                        logger.DebugFormat("ValidateConfiguration: failed scope({0}) MaxConcurrentOperationsPerUse({1})", wmiSession.IPAddress.ToString(), p6.First().Value);
                        isConfigCorrect = false;
                    }

                }

                // The Put body comes from the same constants used in the checks, plus the Basic
                // authentication flag read above.
                if (!isConfigCorrect)
                {
                    string parametersXml = new WinrmConfigInput(
                                                    maxEnvelopeSizekb,
                                                    auth,
                                                    enumerationTimeout,
                                                    maxConnections,
                                                    maxConcurrentOperationsPerUser).ToXml();

                    // A successful Put alone makes the method return true; the config is not read
                    // back afterwards.
                    if (wsmanClient.Put("http://schemas.microsoft.com/wbem/wsman/1", null, "config", out xDoc, parametersXml) == 0)
                    {
                        isConfigCorrect = true;
                    }
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("ValidateConfiguration: ex({0})", e);
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            return isConfigCorrect;
        }

        /// <summary>
        /// Chooses the client for one operation. With UseOneSession, the thread waits without limit
        /// for the primary client's lock. Otherwise, unless only dynamic sessions are configured,
        /// it waits up to 500 ms; on timeout, or in dynamic mode, it builds a temporary client and
        /// reports usingPrimaryClient false. Monitor is reentrant, so a nested call on a thread
        /// that already holds the primary client, such as the metadata update inside
        /// ExecuteWmiQuery, gets it again at once.
        /// </summary>
        private WSManClient CastOrCreateClient(WmiSession wmiSession, out bool usingPrimaryClient)
        {
            usingPrimaryClient = true;
            WSManClient wsmanClient;

            wsmanClient = GetPrimaryWSManClient(wmiSession);

            if (UseOneSession)
            {
                Monitor.Enter(wsmanClient);
                return wsmanClient;
            }

            if (!(UseOnlyDynamicSessions) && Monitor.TryEnter(wsmanClient, 500))
            {
                return wsmanClient;
            }
            else
            {
                // A temporary client is built from the session's address and credentials and is
                // not checked with Identify; DisposeOrUnlockClient disposes it afterwards.
                usingPrimaryClient = false;
                return CreateWSManClient(wmiSession);
            }
        }

        /// <summary>
        /// Returns the primary (first) WSManClient from within a wmiSession, it's necessary for there to be at least one
        /// WSManClient in the wmiSession's Connection.
        /// </summary>
        /// <param name="wmiSession"></param>
        /// <returns>the primary WSManClient in wmiSession.Connection</returns>
        private WSManClient GetPrimaryWSManClient(WmiSession wmiSession)
        {
            // Throws WmiException when the session's Connection is not a WSManClient, so a
            // WmiSession wrapping another connection type cannot be used here.
            WSManClient wsmanClient = wmiSession.Connection as WSManClient;
            if (wsmanClient == null)
            {
                throw new WmiException(wmiSession, "Could not cast connection to WSManClient");
            }
            return wsmanClient;
        }

        /// <summary>
        /// Creates a new WSManClient within a WmiSession. This WSManClient can be saved so that the same
        /// session can be accessed via subsequent calls if the connection has to stay opened, or it can be
        /// disposed within the using block it was created so the session is only used once.
        /// </summary>
        /// <param name="wmiSession"></param>
        /// <returns></returns>
        private WSManClient CreateWSManClient(WmiSession wmiSession)
        {
            // Builds a client the same way Connect does, but without IdentifyAndValidate. The
            // caller owns it and must dispose it, which DisposeOrUnlockClient does when the flag
            // is false.
            string domain = null;
            string password = null;

            if (wmiSession.Credentials != null)
            {
                domain = wmiSession.Credentials.GetFullyQualifiedUserName();
                password = wmiSession.Credentials.Password;
            }

            IPAddress ip;
            if (!IPAddress.TryParse(wmiSession.IPAddress, out ip))
            {
                throw new ArgumentException("CreateSession: ipaddress in wrong format");
            }
            return new WSManClient(ip, "Negotiate", domain, password);
        }

        private void DisposeOrUnlockClient(WSManClient wsmanClient, bool usingPrimaryClient)
        {
            // The flag must be the one returned by the matching CastOrCreateClient. Monitor.Exit
            // from a thread that does not hold the lock throws SynchronizationLockException, and
            // disposing the primary client would break the session for later calls.
            if (usingPrimaryClient)
            {
                Monitor.Exit(wsmanClient);
            }
            else
            {
                wsmanClient.Dispose();
            }
        }

        public bool TestWmiPort(string ipAddress)
        {
            IPAddress ip;
            bool rc = false;

            try
            {
                ip = IPAddress.Parse(ipAddress);
                // Probes TCP 5985, the default WinRM HTTP listener port. Any parse or scan
                // exception gives false.
                if (ScanPort(ip, 5985)) rc = true; else rc = false;
            }
            catch (Exception)
            {
                rc = false;
            }

            return rc;
        }

        #region IWmiProvider Members

        /// <summary>
        /// Takes the class name from the WQL text, sets the record limit and timeout on the
        /// borrowed client, makes sure the class metadata is cached for this address, optionally
        /// expands "*" into the non-excluded columns, then enumerates and converts the results into
        /// a DataSet. The borrowed client is released in the finally whatever the outcome.
        /// </summary>
        public override DataSet ExecuteWmiQuery(WmiSession wmiSession, WmiQuery wmiQuery)
        {
            bool usingPrimaryClient = true;

            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);

            string className;
            CimClassMetaData classMetaData;

            try
            {
                // Determine the ClassName 
                try
                {
                    // SelectQuery parses the WQL locally; a parse failure becomes
                    // InvalidQueryException carrying the original query.
                    SelectQuery selectQuery = new SelectQuery(wmiQuery.Query);
                    className = selectQuery.ClassName;
                }
                catch (Exception e)
                {
                    throw new InvalidQueryException(wmiSession, e) { Query = wmiQuery.Query };
                }

                // Set on whichever client was borrowed; when that is the primary client, the
                // values are written to the session's shared object.
                if (wmiQuery.MaxRecords != null)
                {
                    wsmanClient.MaxRecords = (int)wmiQuery.MaxRecords;
                }

                if (wmiQuery.Timeout != null)
                {
                    // TotalMilliseconds is cast to int, so the fraction is dropped; for example,
                    // 1.5 ms becomes 1.
                    wsmanClient.SessionTimeout = (int)wmiQuery.Timeout.Value.TotalMilliseconds;
                }

                // Locking on this instance makes the cache check and the update one step for all
                // threads using this provider, so two queries for the same missing class do not
                // both fetch its metadata.
                lock (this)
                {
                    // Update the CIM Cache if needed
                    CimMetaDataRepository cimRepository = CimMetaDataRepository.Instance;

                    // The cache is keyed by IP address and class name, so metadata fetched once
                    // for an address is reused by later queries.
                    if (!cimRepository.TryGetCimClassMetaData(wmiSession.IPAddress, className, out classMetaData))
                    {
                        UpdateCimMetaData(wmiSession, wsmanClient, wmiQuery.WmiNamespace, className);

                        // A second lookup after the update confirms that the metadata was stored;
                        // if it still cannot be found, the class is treated as absent on the
                        // target.
                        if (!cimRepository.TryGetCimClassMetaData(wmiSession.IPAddress, className, out classMetaData))
                        {
                            logger.ErrorFormat("ExecuteWmiQuery: Querying for an class ({0}) which isn't present on the target device ({1}).", className, wmiSession.IPAddress);
                            throw new InvalidClassException(wmiSession, null) { Query = wmiQuery.Query };
                        }
                    }
                }

                // Build a query string based on excluded columns. 
                // The order of columns from the wmiQuery.Query may be 
                // used, or we may build our own based on the class metadata
                // order of columns.
                string filterString = wmiQuery.Query;
                
                // Expansion happens only when columns are excluded and the query contains "*". For
                // example, with metadata properties Name, State and PathName and PathName
                // excluded, "select * from Win32_Service" becomes "select Name,State from
                // Win32_Service".
                if (wmiQuery.HasExcludedColumns())
                {
                    // Only use the classMetaData ordering of columns if the 
                    // wmiQuery.Query includes "*" otherwise trust the column 
                    // format in the query passed from the consumer of the web service.
                    if (wmiQuery.Query.Contains('*'))
                    {
                        var includedProperties = classMetaData.Properties.Keys
                            .Where(
                            propertyName =>
                                !wmiQuery.ShouldExcludeColumn(propertyName));

                        // builds a comma seperated list of properties
                        var columnFilter = string.Join(",", includedProperties.ToArray());

                        // string.Replace changes every "*" in the query text, not only the one in
                        // the column list.
                        filterString = filterString.Replace("*", columnFilter);
                        logger.Debug(filterString);
                    }
                }

                // Query for the CimObjects
                List<CimObject> cimObjects = QueryForCimObjects(
                    wmiSession, wsmanClient, wmiQuery.WmiNamespace, className, filterString);

                // Convert to a DataSet
                return ConvertCimObjectsToDataset(cimObjects, classMetaData);
            }
            finally
            {
                // Releases the client even when class parsing, the metadata update or the
                // enumeration throws.
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }
        }

        /// <summary>
        /// Handles only MSFT_MpScan.Start; any other class or method returns null without a remote
        /// call. With a backup connection and PowerShell mode off, the call goes to the backup
        /// provider and its result is returned; in every other case the scan is started through
        /// PowerShellProvider and null is returned.
        /// </summary>
        public override UInt32? ExecuteWmiMethod(WmiSession session, String wmiNamespace, String wmiClassName, String wmiMethodName)
        {
            uint? retval = null;

            // Defender Quick Scan is implemented locally as a Windows PowerShell invocation.
            if (wmiClassName == "MSFT_MpScan" && wmiMethodName == "Start")
            {
                // BackupConnection is set only for WinRM 2.0 stacks, so other targets always take
                // the PowerShell path here.
                if (session.BackupConnection != null)
                {
                    if (!UsePowerShellForWinrm20MetaData)
                    {
                        try
                        {
                            IWmiProvider provider = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IWmiProvider>();
                            if (provider == null)
                            {
                                throw new Exception("ExecuteWmiMethod: Backup DCOM Wmi Provider was not retrieved.");
                            }

                            // The backup session wraps only the stored connection object; it
                            // carries no address or credentials of its own.
                            WmiSession backupSession = new WmiSession(session.BackupConnection);
                            retval = provider.ExecuteWmiMethod(backupSession, wmiNamespace, wmiClassName, wmiMethodName);
                        }
                        catch (Exception ex)
                        {
                            logger.ErrorFormat("ExecuteWmiMethod: ex({0})", ex);
                            throw;
                        }

                        return retval;
                    }

                    PowerShellProvider.StartDefenderQuickScan(session);
                }
                else
                {
                    PowerShellProvider.StartDefenderQuickScan(session);
                }
            }
            return retval;
        }

        /// <summary>
        /// Never uses WinRM directly. The backup provider is used when a backup connection exists
        /// and PowerShell mode is off; otherwise PowerShellProvider supplies the TPM data. Backup
        /// errors are logged and rethrown.
        /// </summary>
        public override DataSet GetTpmAssets(WmiSession session)
        {
            DataSet result = null;
            if (session.BackupConnection != null)
            {
                try
                {
                    if (!UsePowerShellForWinrm20MetaData)
                    {
                        IWmiProvider provider = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IWmiProvider>();
                        if (provider == null)
                        {
                            throw new Exception("GetTpmAssets: Backup DCOM Wmi Provider was not retrieved.");
                        }

                        WmiSession backupSession = new WmiSession(session.BackupConnection);
                        result = provider.GetTpmAssets(backupSession);

                    }
                    else
                    {
                        return PowerShellProvider.GetTpmAssets(session);
                    }
                }
                catch (Exception ex)
                {
                    logger.ErrorFormat("GetTpmAssets: ex({0})", ex);
                    throw;
                }
            }
            else
            {
                return PowerShellProvider.GetTpmAssets(session);
            }

            return result;
        }

        /// <summary>
        /// With a backup connection, the mapping comes from the backup provider or
        /// PowerShellProvider. Otherwise one MetaDataEnumerate on root/cimv2 returns the class
        /// definitions, and each direct subclass of Win32_PerfFormattedData that has a DisplayName
        /// qualifier becomes a WmiClass listing its properties that carry a DisplayName qualifier.
        /// Errors are logged and rethrown.
        /// </summary>
        public WmiClassCache GetPerformanceCounterMappingData(WmiSession wmiSession)
        {
            UInt32 rc = 0;

            WmiClassCache perfClasses = new WmiClassCache();
            // Re use the connection from last time.
            if (wmiSession.BackupConnection != null)
            {
                try
                {
                    if (!UsePowerShellForWinrm20MetaData)
                    {
                        IWmiProvider provider = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IWmiProvider>();
                        if (provider == null)
                        {
                            throw new Exception("UpdateCimMetaData: Backup DCOM Wmi Provider was not retrieved.");
                        }

                        WmiSession backupSession = new WmiSession(wmiSession.BackupConnection);
                        perfClasses = provider.GetPerformanceCounterMappingData(backupSession);

                    }
                    else
                    {
                        perfClasses = PowerShellProvider.GetPerformanceCounterMappingData(wmiSession);
                    }
                }
                catch (Exception ex)
                {
                    logger.ErrorFormat("UpdateCimMetaData: ex({0})", ex);
                    throw;
                }
                return perfClasses;
            }
          
            bool usingPrimaryClient = true;

            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);
            try
            {
                List<XDocument> classDefinitions;
                // A non-zero code becomes a WSManException that carries the code and the client's
                // error message.
                rc = wsmanClient.MetaDataEnumerate("Win32_PerfFormattedData", out classDefinitions, true, "root/cimv2");

                if (rc != 0)
                {
                    throw new WSManException(wmiSession, "GetPerformanceCounterMappingData: failed")
                    {
                        WSManErrorCode = rc,
                        WSManErrorMessage = wsmanClient.WSManErrorMessage
                    };
                }

                foreach (XDocument xmlDocument in classDefinitions)
                {

                    // Only classes derived directly from Win32_PerfFormattedData
                    if (xmlDocument.Root.Attribute("SUPERCLASS").Value != "Win32_PerfFormattedData")
                    {
                        // Deeper subclasses are skipped, so only classes whose SUPERCLASS
                        // attribute is exactly Win32_PerfFormattedData are mapped.
                        continue;
                    }

                    foreach (XElement classLevelQualifier in xmlDocument.Root.Elements("QUALIFIER"))
                    {
                        // A class without a class-level DisplayName qualifier is left out
                        // entirely, along with all its properties.
                        if (classLevelQualifier.Attribute("NAME").Value == "DisplayName")
                        {
                            WmiClass perfClass = new WmiClass();
                            perfClass.DisplayName = classLevelQualifier.Value;
                            perfClass.ClassName = xmlDocument.Root.Attribute("NAME").Value;
                            perfClasses.WmiClasses.Add(perfClass);

                            // Only properties with their own DisplayName qualifier are listed; the
                            // others stay out of the mapping.
                            foreach (XElement cimProperty in xmlDocument.Root.Elements("PROPERTY"))
                            {
                                foreach (XElement propertyLevelQualifier in cimProperty.Elements("QUALIFIER"))
                                {
                                    if (propertyLevelQualifier.Attribute("NAME").Value == "DisplayName")
                                    {
                                        WmiProperty perfProperty = new WmiProperty();
                                        perfProperty.DisplayName = propertyLevelQualifier.Value;
                                        perfProperty.PropertyName = cimProperty.Attribute("NAME").Value;
                                        perfClass.Properties.Add(perfProperty);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("UpdateCimMetaData: ex({0})", e);
                throw;
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            return perfClasses;
        }

        public float GetPerformanceCounterValue(WmiSession session, string wmiPropertyName, string wmiClassName, string wmiInstanceName)
        {
            // Only the instance name is escaped; the property and class names go into the WQL as
            // given. For example, PercentProcessorTime, Win32_PerfFormattedData_PerfOS_Processor
            // and "_Total" give "Select PercentProcessorTime From
            // Win32_PerfFormattedData_PerfOS_Processor Where Name = '_Total'". A null namespace
            // resolves to root/cimv2.
            string filterString = "Select " + wmiPropertyName + " From " + wmiClassName + (string.IsNullOrEmpty(wmiInstanceName) ? "" : (" Where Name = '" + EscapeWqlString(wmiInstanceName) + "'"));
            List<CimObject> cookedClass = QueryForCimObjects(session, null, wmiClassName, filterString);

            foreach (CimObject perfClass in cookedClass)
            {
                // Only the first returned instance is read; its first value is converted to float.
                return Convert.ToSingle(perfClass.Properties[wmiPropertyName].GetFirstValue());
            }

            // Reached when the query returns no instances, for example when the named instance
            // does not exist.
            throw new CounterInstanceNotFoundException();
        }

        public float GetPerformanceCounterValueWithPowerShell(WmiSession session, string wmiPropertyName, string wmiClassName, string wmiInstanceName)
        {
            // A straight pass-through to PowerShellProvider; there is no WinRM path here.
            return PowerShellProvider.GetPerformanceCounterValue(session, wmiPropertyName, wmiClassName, wmiInstanceName);
        }


        /// <summary>
        /// Without a backup connection, it reads the formatted class metadata with qualifiers:
        /// AutoCook_RawClass from the class, and CookingType, Counter, PerfTimeStamp and
        /// PerfTimeFreq from the property. It then reads the raw class's counter property for its
        /// CIM type, CounterType and DefaultScale. A missing formatted class, property, raw class
        /// or AutoCook_RawClass qualifier raises WSManException.
        /// </summary>
        public WmiPerfFormattedQualifiers GetPerformanceCounterQualifiers(WmiSession session, string wmiPropertyName, string wmiClassName, string wmiInstanceName)
        {
            WmiPerfFormattedQualifiers perfFormattedQualifiers = new WmiPerfFormattedQualifiers();

            if (session.BackupConnection != null)
            {
                // Re use the connection from last time.
                try
                {
                    if (!UsePowerShellForWinrm20MetaData)
                    {
                        IWmiProvider provider = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IWmiProvider>();
                        if (provider == null)
                        {
                            throw new Exception("GetPerformanceCounterQualifiers: Backup DCOM Wmi Provider was not retrieved.");
                        }

                        WmiSession backupSession = new WmiSession(session.BackupConnection);
                        perfFormattedQualifiers = provider.GetPerformanceCounterQualifiers(backupSession, wmiPropertyName, wmiClassName, wmiInstanceName);
                    }
                    else
                    {
                        perfFormattedQualifiers = PowerShellProvider.GetPerformanceCounterQualifiers(session, wmiPropertyName, wmiClassName, wmiInstanceName);
                    }
                }
                catch (Exception ex)
                {
                    logger.ErrorFormat("GetPerformanceCounterQualifiers: ex({0})", ex);
                    throw;
                }
                return perfFormattedQualifiers;
            }

            // The public overload borrows and releases its own client for each metadata read.
            CimClassMetaData cookedClassMetaData = QueryForCimMetaData(session, null, wmiClassName, true);

            if (cookedClassMetaData != null)
            {
                if (cookedClassMetaData.Qualifiers.ContainsKey("AutoCook_RawClass"))
                {
                    perfFormattedQualifiers.AutoCookRawClassQualifier = cookedClassMetaData.Qualifiers["AutoCook_RawClass"];
                }

                CimPropertyMetaData counterProperty = cookedClassMetaData.Properties[wmiPropertyName];

                if (counterProperty != null)
                {

                    if (counterProperty.Qualifiers.ContainsKey("CookingType"))
                    {
                        perfFormattedQualifiers.CookingTypeQualifier = counterProperty.Qualifiers["CookingType"].ToString();
                    }

                    if (counterProperty.Qualifiers.ContainsKey("Counter"))
                    {
                        perfFormattedQualifiers.CounterQualifier = counterProperty.Qualifiers["Counter"].ToString();
                    }

                    if (counterProperty.Qualifiers.ContainsKey("PerfTimeStamp"))
                    {
                        perfFormattedQualifiers.PerfTimeStampQualifier = counterProperty.Qualifiers["PerfTimeStamp"].ToString();
                    }

                    // Both spellings are checked; when a property has both, the lower-case
                    // "Timestamp" value assigned here wins.
                    if (counterProperty.Qualifiers.ContainsKey("PerfTimestamp"))
                    {
                        perfFormattedQualifiers.PerfTimeStampQualifier = counterProperty.Qualifiers["PerfTimestamp"].ToString();
                    }

                    if (counterProperty.Qualifiers.ContainsKey("PerfTimeFreq"))
                    {
                        perfFormattedQualifiers.PerfTimeFreqQualifier = counterProperty.Qualifiers["PerfTimeFreq"].ToString();
                    }
                }
                else
                {
                    throw new WSManException(session, string.Format("The formatted class {0} does not have property {1}: IP {2}", wmiClassName, wmiPropertyName, session.IPAddress));
                }
            }
            else
            {
                throw new WSManException(session, string.Format("The formatted class qualifiers is null: IP {0}, WMI class {1}", session.IPAddress, wmiClassName));
            }

            // The raw class is required: without AutoCook_RawClass the method throws even though
            // the formatted qualifiers were found.
            if (!string.IsNullOrEmpty(perfFormattedQualifiers.AutoCookRawClassQualifier))
            {
                CimClassMetaData rawClassMetaData = QueryForCimMetaData(session, null, perfFormattedQualifiers.AutoCookRawClassQualifier, true);
                if (rawClassMetaData != null)
                {
                    // The raw property looked up is the one the Counter qualifier names, not the
                    // formatted property name.
                    CimPropertyMetaData counterProperty = rawClassMetaData.Properties[perfFormattedQualifiers.CounterQualifier];

                    perfFormattedQualifiers.CounterPropertyDataType = counterProperty.Type;

                    // Upper-case qualifier names are preferred; the lower-case spellings are used
                    // only when the upper-case ones are missing.
                    if (counterProperty.Qualifiers.ContainsKey("CounterType"))
                    {
                        perfFormattedQualifiers.CounterPropertyCounterTypeQualifier = counterProperty.Qualifiers["CounterType"].ToString();
                    }
                    else if (counterProperty.Qualifiers.ContainsKey("countertype"))
                    {
                        perfFormattedQualifiers.CounterPropertyCounterTypeQualifier = counterProperty.Qualifiers["countertype"].ToString();
                    }

                    if (counterProperty.Qualifiers.ContainsKey("DefaultScale"))
                    {
                        perfFormattedQualifiers.CounterPropertyDefaultScaleQualifier = Convert.ToInt32(counterProperty.Qualifiers["DefaultScale"]);
                    }
                    else if (counterProperty.Qualifiers.ContainsKey("defaultscale"))
                    {
                        perfFormattedQualifiers.CounterPropertyDefaultScaleQualifier = Convert.ToInt32(counterProperty.Qualifiers["defaultscale"]);
                    }
                }
                else
                {
                    throw new WSManException(session, string.Format("The raw class qualifiers is null: IP {0}, WMI class {1}", session.IPAddress, perfFormattedQualifiers.AutoCookRawClassQualifier));
                }
            }
            else
            {
                throw new WSManException(session, string.Format("The AutoCook_RawClass qualifier is null: IP {0}, WMI class {1}", session.IPAddress, wmiClassName));
            }

            return perfFormattedQualifiers;
        }

        /// <summary>
        /// Reads the first instance of the raw class named by AutoCook_RawClass and copies out the
        /// counter value, its "_Base" partner, the timestamp and frequency values named by the
        /// qualifiers, and the three timestamp properties named by the base class constants. An
        /// empty raw class name, or no matching instance, throws CounterInstanceNotFoundException.
        /// </summary>
        public WmiPerfRawValue GetPerformanceCounterRawValue(WmiSession session, WmiPerfFormattedQualifiers qualifiers, string wmiInstanceName)
        {
            if (!string.IsNullOrEmpty(qualifiers.AutoCookRawClassQualifier))
            {
                // The instance name is escaped the same way as in GetPerformanceCounterValue, so
                // both methods select the same instance.
                string filterString = "Select * From " + qualifiers.AutoCookRawClassQualifier + (string.IsNullOrEmpty(wmiInstanceName) ? "" : (" Where Name = '" + EscapeWqlString(wmiInstanceName) + "'"));

                List<CimObject> cookedClass = QueryForCimObjects(session, null, qualifiers.AutoCookRawClassQualifier, filterString);

                foreach (CimObject perfClass in cookedClass)
                {
                    WmiPerfRawValue wmiPerfRawValue = new WmiPerfRawValue();

                    foreach (CimProperty cimProperty in perfClass.Properties.Values)
                    {
                        // The counter type, scale and data type are copied from the qualifiers
                        // only when the counter property itself is present in the instance.
                        if (cimProperty.Name == qualifiers.CounterQualifier)
                        {
                            wmiPerfRawValue.CounterPropertyValue = Convert.ToUInt64(cimProperty.GetFirstValue());

                            wmiPerfRawValue.CounterPropertyCounterType = qualifiers.CounterPropertyCounterTypeQualifier;
                            wmiPerfRawValue.CounterPropertyDefaultScale = qualifiers.CounterPropertyDefaultScaleQualifier;
                            wmiPerfRawValue.CounterPropertyDataType = qualifiers.CounterPropertyDataType;
                        }

                        // For example, counter PercentProcessorTime also fills BasePropertyValue
                        // from PercentProcessorTime_Base when the raw class has it.
                        if (cimProperty.Name.Equals(qualifiers.CounterQualifier + "_Base"))
                        {
                            wmiPerfRawValue.BasePropertyValue = Convert.ToUInt64(cimProperty.GetFirstValue());
                        }

                        if (cimProperty.Name.Equals(qualifiers.PerfTimeStampQualifier))
                        {
                            wmiPerfRawValue.PerfTimeStampPropertyValue = Convert.ToUInt64(cimProperty.GetFirstValue());
                        }

                        if (cimProperty.Name.Equals(qualifiers.PerfTimeFreqQualifier))
                        {
                            wmiPerfRawValue.PerfTimeFreqPropertyValue = Convert.ToUInt64(cimProperty.GetFirstValue());
                        }

                        if (cimProperty.Name.Equals(BaseWmiProvider.RAW_TIMESTAMP_PROPERTYNAME))
                        {
                            wmiPerfRawValue.TimeStamp = Convert.ToUInt64(cimProperty.GetFirstValue());
                        }

                        if (cimProperty.Name.Equals(BaseWmiProvider.RAW_100NANO_TIMESTAMP_PROPERTYNAME))
                        {
                            wmiPerfRawValue.TimeStamp100nSec = Convert.ToUInt64(cimProperty.GetFirstValue());
                        }

                        if (cimProperty.Name.Equals(BaseWmiProvider.RAW_SYSTEM_FREQUENCY_PROPERTYNAME))
                        {
                            wmiPerfRawValue.SystemFrequency = Convert.ToUInt64(cimProperty.GetFirstValue());
                        }

                    }
                    // Returns after the first instance, so when several instances match, only one
                    // is read.
                    return wmiPerfRawValue;
                }
            }

            throw new CounterInstanceNotFoundException();
        }

        public List<string> GetPerformanceCounterInstances(WmiSession session, string wmiClassName)
        {
            List<string> instances = new List<string>();

            // The class name is inserted as given. Each instance adds one entry in enumeration
            // order: its first Name value, or an empty string when it has no Name property.
            string filterString = "Select Name From " + wmiClassName;
            List<CimObject> cookedClass = QueryForCimObjects(session, null, wmiClassName, filterString);

            foreach (CimObject perfClass in cookedClass)
            {
                if (!perfClass.Properties.ContainsKey("Name"))
                {
                    instances.Add(string.Empty);
                }
                else
                {
                    instances.Add(perfClass.Properties["Name"].GetFirstValue());
                }
            }

            return instances;
        }
        #endregion

        #region IAssetCollector Members

        public List<SoftwareAssetInformation> GetSoftwareAssets(WmiSession session)
        {
            // The collector singleton receives this provider and does its reads through it.
            return WSManSoftwareAssetCollector.Instance().GetSoftwareAssets(this, session);
        }

        public List<SupportAssistantInformation> GetSupportAssistantAssets(WmiSession session)
        {
            return WSManSupportAssistantCollector.Instance().GetSupportAssistantAssets(this, session);
        }

        public LastLoggedOnUser GetLastLoggedOnUser(WmiSession session, OSType osType)
        {
            bool isWinrm6 = IsWindows6(osType);
            LastLoggedOnUser loggedOnUser = new LastLoggedOnUser();

            // When no one has logged in the registry value will not be present.
            string regValue = GetSZRegistryValue(session, Microsoft.Win32.RegistryHive.LocalMachine, isWinrm6 ? LAST_LOGGED_ON_USER_REGKEY_VISTA2008 : LAST_LOGGED_ON_USER_REGKEY, isWinrm6 ? "LastLoggedOnUser" : "DefaultUserName");

            // These reads pass ignoreReturnCode as false, so a non-zero StdRegProv return code
            // throws WmiException instead of reaching this check.
            if (!string.IsNullOrEmpty(regValue))
            {
                loggedOnUser.UserName = regValue;
            }
            else
            {
                loggedOnUser = null;
            }

            /* Split the domain off the user name when it is part of it */
            if (loggedOnUser != null)
            {
                // Only the first two backslash-separated parts are used.
                string[] array = loggedOnUser.UserName.Split("\\".ToCharArray());
                if (array.Length > 1)
                {
                    loggedOnUser.Domain = array[0];
                    loggedOnUser.UserName = array[1];
                }
                else if (!isWinrm6)//win xp, domain information is not present
                {
                    //get the domain name and populate it if it is not null
                    loggedOnUser.Domain = GetSZRegistryValue(session, Microsoft.Win32.RegistryHive.LocalMachine, LAST_LOGGED_ON_USER_REGKEY, "DefaultDomainName");
                }
            }

            return loggedOnUser;
        }

        /// <summary>
        /// Reads the raw SMBIOS tables from the first MSSmBios_RawSMBiosTables instance in the WMI
        /// namespace and passes the bytes to SmBios.Parse. The ValidateConfiguration call before
        /// the query ignores its result, but it can still Put a WinRM config on the target.
        /// </summary>
        public SmBios GetSmBios(WmiSession session)
        {

            List<byte> smBiosData = new List<byte>();

            //Warm up the connection with get WinRM Config

            ValidateConfiguration(session);

            // "WMI" does not start with "root", so QueryForCimObjects turns it into root/WMI.
            List<CimObject> rs = QueryForCimObjects(session, "WMI", "MSSmBios_RawSMBiosTables", "SELECT * FROM MSSmBios_RawSMBiosTables");

            if (rs.Count > 0 && rs[0].Properties.ContainsKey("SMBiosData"))
            {
                foreach (String data in rs[0].Properties["SMBiosData"].GetValues())
                {
                    // Each array element comes back as decimal text for one byte, and
                    // Convert.ToByte throws for values above 255. With no instance or no
                    // SMBiosData, an empty array is passed to SmBios.Parse.
                    smBiosData.Add(Convert.ToByte(data));
                }
            }


            return SmBios.Parse(smBiosData.ToArray());
        }

        public ProductKey GetProductKey(WmiSession session)
        {

            // The product key provider receives this instance and reads through it.
            return new ProductKeyProvider().GetProductKeys(this, session);

        }

        #endregion

        #region Start Service

        /// <summary>
        /// Starts a service by name.
        /// </summary>
        public UInt32 StartService(WmiSession wmiSession, String serviceName)
        {
            // The transport code and, later, the method's ReturnValue are both kept in retCode;
            // the value returned is the latter when present.
            XDocument outDoc = null;
            UInt32 retCode = 0;

            // Built with the same doubled-brace pattern as the Hyper-V methods, so appending a
            // local name yields an expanded XName in the Win32_Service output namespace.
            string _NS = string.Format("{{{0}/{1}/{2}}}", "http://schemas.microsoft.com/wbem/wsman/1/wmi", "root/cimv2", "Win32_Service");
            string parametersXml = new Win32_Service_StartServiceInput().ToXml();

            bool usingPrimaryClient = true;
            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);

            try
            {
                // The Win32_Service instance is picked by its Name key; a non-zero transport code
                // becomes a WSManException.
                retCode = wsmanClient.Invoke(
                    "http://schemas.microsoft.com/wbem/wsman/1/wmi",
                    "root/cimv2",
                    "Win32_Service", out outDoc, "Name", serviceName, "StartService", parametersXml);

                if (retCode != 0)
                {
                    throw new WSManException(wmiSession, "InvokeCommand: failed")
                    {
                        WSManErrorCode = retCode,
                        WSManErrorMessage = wsmanClient.WSManErrorMessage,
                    };
                }
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            // The output document is read after the client has been released; it no longer depends
            // on the client. A missing ReturnValue leaves retCode at the transport code, 0.
            var ret = outDoc.Root.Element((XName)(_NS + "ReturnValue"));
            if (ret != null)
            {
                retCode = Convert.ToUInt32(ret.Value);
            }

            return retCode;
        }
        #endregion

        #region Terminate Process Methods

        /// <summary>
        /// Terminates every Win32_Process whose Name matches, one Terminate call per Handle, all on
        /// the same borrowed client. The result of each Terminate is ignored, so the method returns
        /// true even when some processes survived or none matched; only exceptions report failure.
        /// </summary>
        public bool TerminateProcessByName(WmiSession wmiSession, String processName)
        {
            bool usingPrimaryClient = true;
            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);

            try
            {
                // NOTE: Double quotes are used in the "Name" filter.  This is due to the fact that there is a limitation in a python script that 
                //      removes single quotes from commands sent to javascript scripts which are used to manage proxied hosts.
                String query = "Select Handle from Win32_Process where Name = \"" + EscapeWqlString(processName) + "\"";

                // The private overload takes the already borrowed client, so the query does not
                // borrow a second one.
                var rs = QueryForCimObjects(wmiSession, wsmanClient, "root/cimv2", "Win32_Process", query);
                foreach (var o in rs)
                {
                    // Passing wsmanClient directly keeps the terminations on the client locked
                    // above rather than borrowing again for each handle.
                    TerminateProcessByHandle(wsmanClient, o.Properties["Handle"].GetFirstValue());
                }
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            return true;
        }

        private bool TerminateProcessByHandle(WSManClient wsmanClient, String handle)
        {
            var parametersXml = new Win32_Process_TerminateInput().ToXml();
            XDocument outDoc = null;
            // The selector picks the process by its Handle key. True means only that the transport
            // code was 0; the Terminate method's own ReturnValue is not read.
            UInt32 retCode = wsmanClient.Invoke(
                "http://schemas.microsoft.com/wbem/wsman/1/wmi",
                "root/cimv2",
                "Win32_Process", out outDoc, "Handle", handle, "Terminate", parametersXml);

            return (retCode == 0);
        }
        #endregion

        #region Execute Process Methods

        /// <summary>
        /// Calls Win32_Process.Create with the command line and returns the ReturnValue output
        /// parameter. It returns UInt32.MaxValue when the transport call fails or the element is
        /// missing, and does not throw on a transport failure.
        /// </summary>
        public UInt32 ExecuteCommand(WmiSession wmiSession, String command)
        {
            String _NS = string.Format("{{{0}/{1}/{2}}}", "http://schemas.microsoft.com/wbem/wsman/1/wmi", "root/cimv2", "Win32_Process");

            uint processId = UInt32.MaxValue;

            var parametersXml = new Win32_Process_CreateInput(command).ToXml();

            XDocument outDoc = null;

            bool usingPrimaryClient = true;
            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);
            try
            {
                // The null selector makes this a call on the class itself rather than on an
                // instance.
                var retCode = wsmanClient.Invoke(
                    "http://schemas.microsoft.com/wbem/wsman/1/wmi",
                    "root/cimv2",
                    "Win32_Process", out outDoc, null, null, "Create", parametersXml);

                if (retCode != 0)
                {
                    return processId;
                }

                var ret = outDoc.Root.Element((XName)(_NS + "ReturnValue"));
                if (ret != null)
                {
                    processId = Convert.ToUInt32(ret.Value);
                }
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            return processId;
        }

        #endregion

        #region Native Code

        /// <summary>
        /// Reads the binary values of the given HKLM registry paths, skipping those that cannot be collected.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="paths"></param>
        /// <returns></returns>
        public Dictionary<string, object> GetRegistryValues(WmiSession session, List<string> paths)
        {
            // Reads HKLM binary values for a list of full paths and returns them keyed by the same
            // path strings. Each path is split at its last backslash, so "SOFTWARE\X\Data" gives
            // subkey "SOFTWARE\X" and value name "Data". Any failure for one path, such as a path
            // without a backslash, a registry error or a duplicate path in the list, is logged and
            // that path is skipped.
            Dictionary<string, object> values = new Dictionary<string, object>();

            foreach (string path in paths)
            {
                try
                {
                    var index = path.LastIndexOf('\\');
                    String subkey = path.Substring(0, index);
                    String name = path.Substring(index + 1, path.Length - index - 1);

                    // ignoreReturnCode false makes a non-zero StdRegProv return code throw, and
                    // the catch below turns that into a skipped path.
                    byte[] data = GetBinaryRegistryValue(session, RegistryHive.LocalMachine, subkey, name, false);
                    if (data != null)
                    {
                        values.Add(path, data);
                    }
                }
                catch (Exception)
                {
                    logger.Error("Could not collect " + path);
                }
            }

            return values;
        }

        /// <summary>
        /// Execute StdRegProv.GetDWORDValue() to retrieve a windows registry value as an unsigned 32-bit integer
        /// </summary>
        /// <param name="session"></param>
        /// <param name="hive"></param>
        /// <param name="path"></param>
        /// <param name="ignoreReturnCode"></param>
        /// <returns></returns>
        public UInt32? GetDWORDRegistryValue(WmiSession session, RegistryHive hive, String path, bool ignoreReturnCode = false)
        {
            // The three-argument call binds to this overload, which splits the path at its last
            // backslash before calling the subkey/value overload.
            String subkey, name;
            ExtractSubKeyAndName(path, out subkey, out name);
            return GetDWORDRegistryValue(session, hive, subkey, name, ignoreReturnCode);
        }

        /// <summary>
        /// Returns null when InvokeRegistryCommand gives anything but 0; a null code counts too,
        /// since null != 0 is true for Int32?. With ignoreReturnCode false, a failed read throws
        /// instead of reaching that check.
        /// </summary>
        public UInt32? GetDWORDRegistryValue(WmiSession session, RegistryHive hive, String subkey, string value, bool ignoreReturnCode = false)
        {
            UInt32? ret = null;

            String xmlQuery = new RegistryGetInput("GetDWORDValue", (uint)hive, subkey, value).ToXml();

            XDocument xdoc;
            Int32? ReturnCode = InvokeRegistryCommand(session, "GetDWORDValue", xmlQuery, out xdoc, ignoreReturnCode);

            if (ReturnCode != 0)
            {
                return ret;
            }

            // A missing uValue element gives null even when the call succeeded.
            var element = xdoc.Root.Element(StdRegProvNS + "uValue");
            if (element != null)
            {
                ret = Convert.ToUInt32(element.Value);
            }

            return ret;
        }

        public UInt64? GetQWORDRegistryValue(WmiSession session, RegistryHive hive, String path, bool ignoreReturnCode = false)
        {
            String subkey, name;
            ExtractSubKeyAndName(path, out subkey, out name);
            return GetQWORDRegistryValue(session, hive, subkey, name, ignoreReturnCode);
        }

        /// <summary>
        /// Same contract as the DWORD reader, with the uValue element converted to UInt64.
        /// </summary>
        public UInt64? GetQWORDRegistryValue(WmiSession session, RegistryHive hive, String subkey, string value, bool ignoreReturnCode = false)
        {
            UInt64? ret = null;

            String xmlQuery = new RegistryGetInput("GetQWORDValue", (uint)hive, subkey, value).ToXml();

            XDocument xdoc;
            Int32? ReturnCode = InvokeRegistryCommand(session, "GetQWORDValue", xmlQuery, out xdoc, ignoreReturnCode);

            if (ReturnCode != 0)
            {
                return ret;
            }

            var element = xdoc.Root.Element(StdRegProvNS + "uValue");
            if (element != null)
            {
                ret = Convert.ToUInt64(element.Value);
            }

            return ret;
        }

        public string GetSZRegistryValue(WmiSession session, RegistryHive hive, String path, bool ignoreReturnCode = false)
        {
            String subkey, name;
            ExtractSubKeyAndName(path, out subkey, out name);
            return GetSZRegistryValue(session, hive, subkey, name, ignoreReturnCode);
        }

        /// <summary>
        /// Reads uses GetStringValue and takes sValue as is; the contract is the same as the DWORD
        /// reader.
        /// </summary>
        public string GetSZRegistryValue(WmiSession session, RegistryHive hive, String subkey, string value, bool ignoreReturnCode = false)
        {
            string ret = null;

            String xmlQuery = new RegistryGetInput("GetStringValue", (uint)hive, subkey, value).ToXml();

            XDocument xdoc;
            Int32? ReturnCode = InvokeRegistryCommand(session, "GetStringValue", xmlQuery, out xdoc, ignoreReturnCode);

            if (ReturnCode != 0)
            {
                return ret;
            }

            var element = xdoc.Root.Element(StdRegProvNS + "sValue");
            if (element != null)
            {
                ret = element.Value;
            }

            return ret;
        }

        public string GetEXPAND_SZRegistryValue(WmiSession session, RegistryHive hive, String path, bool ignoreReturnCode = false)
        {
            String subkey, name;
            ExtractSubKeyAndName(path, out subkey, out name);
            return GetEXPAND_SZRegistryValue(session, hive, subkey, name, ignoreReturnCode);
        }

        /// <summary>
        /// Calls GetExpandedStringValue and takes sValue as returned by the target, with no local
        /// expansion.
        /// </summary>
        public string GetEXPAND_SZRegistryValue(WmiSession session, RegistryHive hive, String subkey, string value, bool ignoreReturnCode = false)
        {
            string ret = null;

            String xmlQuery = new RegistryGetInput("GetExpandedStringValue", (uint)hive, subkey, value).ToXml();

            XDocument xdoc;
            Int32? ReturnCode = InvokeRegistryCommand(session, "GetExpandedStringValue", xmlQuery, out xdoc, ignoreReturnCode);

            if (ReturnCode != 0)
            {
                return ret;
            }

            var element = xdoc.Root.Element(StdRegProvNS + "sValue");
            if (element != null)
            {
                ret = element.Value;
            }

            return ret;
        }

        public String[] GetMULTI_SZRegistryValue(WmiSession session, RegistryHive hive, String path, bool ignoreReturnCode = false)
        {
            String subkey, name;
            ExtractSubKeyAndName(path, out subkey, out name);
            return GetMULTI_SZRegistryValue(session, hive, subkey, name, ignoreReturnCode);
        }


        /// <summary>
        /// Each sValue descendant becomes one array element in document order; a successful call
        /// with no elements gives an empty array, while a failure gives null.
        /// </summary>
        public String[] GetMULTI_SZRegistryValue(WmiSession session, RegistryHive hive, String subkey, string value, bool ignoreReturnCode = false)
        {
            String xmlQuery = new RegistryGetInput("GetMultiStringValue", (uint)hive, subkey, value).ToXml();

            XDocument xdoc;
            Int32? ReturnCode = InvokeRegistryCommand(session, "GetMultiStringValue", xmlQuery, out xdoc, ignoreReturnCode);

            if (ReturnCode != 0)
            {
                return null;
            }

            return xdoc.Descendants(StdRegProvNS + "sValue").Select(element => element.Value).ToArray();
        }

        /// <summary>
        /// Writes a value to a specified key in StdRegProv that matches the kind of the value supplied, paths
        /// cannot exceed 255 characters but value names can be unlimited.  Value must be one of the following: 
        /// string, uint, ulong, int, or byte[] depending on kind.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="hive"></param>
        /// <param name="path"></param>
        /// <param name="value"></param>
        /// <param name="kind"></param>
        public void WriteRegistryValue(WmiSession session, RegistryHive hive, String path, Object value, RegistryValueKind kind)
        {
            // Maps the requested kind to a StdRegProv setter and checks the CLR type of the value;
            // any other combination throws ArgumentException before a remote call. It then creates
            // the subkey and writes the value, with each step borrowing its own client. Both steps
            // pass ignoreReturnCode false, so a non-zero StdRegProv code throws WmiException.
            object valueForItem;
            string itemToCall;
            switch (kind)
            {
                case Microsoft.Win32.RegistryValueKind.String:
                    // A Guid is written in its default ToString form, for example
                    // "d3b07384-d9a0-4c9e-8a53-3f1a0e6b2c11" with hyphens and no braces.
                    if (value is string || value is Guid)
                    {
                        itemToCall = "SetStringValue";
                        valueForItem = value.ToString();
                    }
                    else
                        throw new ArgumentException("Only values of type Guid or String are currently supported by WriteRegistryValue for RegistryValueKind.String");
                    break;
                case Microsoft.Win32.RegistryValueKind.ExpandString:
                    if (value is string || value is Guid)
                    {
                        itemToCall = "SetExpandedStringValue";
                        valueForItem = value.ToString();
                    }
                    else
                        throw new ArgumentException("Only values of type Guid or String are currently supported by WriteRegistryValue for RegistryValueKind.ExpandedString");
                    break;
                case Microsoft.Win32.RegistryValueKind.MultiString:
                    // MultiString accepts a single string or Guid and passes its text as the
                    // value.
                    if (value is string || value is Guid)
                    {
                        itemToCall = "SetMultiStringValue";
                        valueForItem = value.ToString();
                    }
                    else
                        throw new ArgumentException("Only values of type Guid or String are currently supported by WriteRegistryValue for RegistryValueKind.MultiString");
                    break;
                case Microsoft.Win32.RegistryValueKind.DWord:
                    // The unbox and rebox keep the original CLR type, so an int stays an int and a
                    // uint stays a uint in valueForItem.
                    if (value is uint || value is int)
                    {
                        itemToCall = "SetDWORDValue";
                        if (value is uint)
                            valueForItem = (uint)value;
                        else
                            valueForItem = (int)value;
                    }
                    else
                        throw new ArgumentException("Only values of type Int32 or UInt32 are supported by WriteRegistryValue for RegistryValueKind.DWord");
                    break;
                case Microsoft.Win32.RegistryValueKind.QWord:
                    if (value is ulong || value is long)
                    {
                        itemToCall = "SetQWORDValue";
                        if (value is ulong)
                            valueForItem = (ulong)value;
                        else
                            valueForItem = (long)value;
                    }
                    else
                        throw new ArgumentException("Only values of type Int64 or UInt64 are supported by WriteRegistryValue for RegistryValueKind.QWord");
                    break;
                case Microsoft.Win32.RegistryValueKind.Binary:
                    if (value is byte[])
                    {
                        itemToCall = "SetBinaryValue";
                        valueForItem = (byte[])value;
                    }
                    else
                        throw new ArgumentException("Only values of type byte[] are supported by WriteRegistryValue for RegistryValueKind.Binary");
                    break;
                default:
                    throw new ArgumentException("Unknown RegistryValueKind encountered. Expected values: String, ExpandedString, MultiString, DWord, QWord, Binary");
            }

            // The path is split at its last backslash; a path without one makes Substring throw
            // ArgumentOutOfRangeException after the type checks have passed.
            var index = path.LastIndexOf('\\');
            String name = path.Substring(index + 1, path.Length - index - 1);
            String subkey = path.Substring(0, index);

            // CreateKey runs first so the setter has a key to write into.
            String query = new RegistryEnumInput("CreateKey", (uint)hive, subkey).ToXml();
            XDocument xdoc;
            InvokeRegistryCommand(session, "CreateKey", query, out xdoc, false);

            query = new RegistrySetInput(itemToCall, (uint)hive, subkey, name, valueForItem, kind).ToXml();
            InvokeRegistryCommand(session, itemToCall, query, out xdoc, false);

        }

        public void CreateRegistryKey(WmiSession session, RegistryHive hive, String path)
        {
            var Method = "CreateKey";
            // The path is trimmed before it is sent.
            String query = new RegistryEnumInput(Method, (uint)hive, path.Trim()).ToXml();

            XDocument xdoc;
            /* The return code is checked in InvokeCommand, and an exception will be
             * thrown when a failure occurs.
             */
            InvokeRegistryCommand(session, Method, query, out xdoc, false);
        }

        public void DeleteRegistryKey(WmiSession session, RegistryHive hive, String path)
        {
            var Method = "DeleteKey";
            String query = new RegistryEnumInput(Method, (uint)hive, path.Trim()).ToXml();

            XDocument xdoc;
            /* The return code is checked in InvokeCommand, and an exception will be
             * thrown when a failure occurs.
             */
            InvokeRegistryCommand(session, Method, query, out xdoc, false);

        }

        public void DeleteRegistryKeyValue(WmiSession session, RegistryHive hive, String path, String value)
        {
            var Method = "DeleteValue";
            // Both the key path and the value name are trimmed before they are sent.
            String query = new RegistryGetInput(Method, (uint)hive, path.Trim(), value.Trim()).ToXml();

            XDocument xdoc;
            /* The return code is checked in InvokeCommand, and an exception will be
             * thrown when a failure occurs.
             */
            InvokeRegistryCommand(session, Method, query, out xdoc, false);

        }


        /// <summary>
        /// Lists subkey names from the sNames elements. A failure gives null only when
        /// ignoreReturnCode is true; otherwise it throws. A successful call with no sNames elements
        /// gives an empty array.
        /// </summary>
        public String[] EnumRegistryKeys(WmiSession session, RegistryHive hive, String path, bool ignoreReturnCode = false)
        {

            String query = new RegistryEnumInput("EnumKey", (uint)hive, path.Trim()).ToXml();

            XDocument xdoc;
            Int32? ReturnCode = InvokeRegistryCommand(session, "EnumKey", query, out xdoc, ignoreReturnCode);

            if (ReturnCode != 0)
            {
                return null;
            }

            return xdoc.Descendants(StdRegProvNS + "sNames").Select(element => element.Value).ToArray();
        }

        /// <summary>
        /// Same contract as EnumRegistryKeys, but lists value names under the key.
        /// </summary>
        public String[] EnumRegistryValues(WmiSession session, RegistryHive hive, String path, bool ignoreReturnCode = false)
        {
            String query = new RegistryEnumInput("EnumValues", (uint)hive, path.Trim()).ToXml();

            XDocument xdoc;
            Int32? ReturnCode = InvokeRegistryCommand(session, "EnumValues", query, out xdoc, ignoreReturnCode);

            if (ReturnCode != 0)
            {
                return null;
            }
            return xdoc.Descendants(StdRegProvNS + "sNames").Select(element => element.Value).ToArray();
        }

        public Dictionary<string, int> EnumRegistryValuesAndTypes(WmiSession session, RegistryHive hive, String path)
        {
            // This overload passes true, so a failed enumeration gives null rather than throwing.
            // A three-argument call binds here rather than to the optional-parameter overload.
            return EnumRegistryValuesAndTypes(session, hive, path, true);
        }

        public Dictionary<string, int> EnumRegistryValuesAndTypes(WmiSession session, RegistryHive hive, String path, bool ignoreReturnCode = false)
        {
            String query = new RegistryEnumInput("EnumValues", (uint)hive, path.Trim()).ToXml();

            XDocument xdoc;
            Int32? ReturnCode = InvokeRegistryCommand(session, "EnumValues", query, out xdoc, ignoreReturnCode);

            if (ReturnCode != 0)
            {
                return null;
            }
            string[] names = xdoc.Descendants(StdRegProvNS + "sNames").Select(element => element.Value).ToArray();
            int[] types = xdoc.Descendants(StdRegProvNS + "Types").Select(element => Convert.ToInt32(element.Value)).ToArray();
            // Names are paired with types by position, and a missing type defaults to 1. For
            // example, names [A, B, C] with types [1, 4] give {A: 1, B: 4, C: 1}. A repeated name
            // makes ToDictionary throw.
            return names.Select((k, i) => new { k, i }).ToDictionary(x => x.k, x => x.i < types.Length ? types[x.i] : 1);
        }

        public byte[] GetBinaryRegistryValue(WmiSession session, RegistryHive hive, String path)
        {
            String subkey, name;
            ExtractSubKeyAndName(path, out subkey, out name);
            // A three-argument call binds to this overload, which passes ignoreReturnCode as
            // false, rather than to the next one, whose flag is optional.
            return GetBinaryRegistryValue(session, hive, subkey, name, false);
        }

        public byte[] GetBinaryRegistryValue(WmiSession session, RegistryHive hive, String path, bool ignoreReturnCode = false)
        {
            String subkey, name;
            ExtractSubKeyAndName(path, out subkey, out name);
            return GetBinaryRegistryValue(session, hive, subkey, name, ignoreReturnCode);
        }

        /// <summary>
        /// Each uValue descendant becomes one byte, in order; values above 255 make Convert.ToByte
        /// throw.
        /// </summary>
        public byte[] GetBinaryRegistryValue(WmiSession session, RegistryHive hive, String subkey, string value, bool ignoreReturnCode = false)
        {
            byte[] ret = null;


            String xmlQuery = new RegistryGetInput("GetBinaryValue", (uint)hive, subkey, value).ToXml();

            XDocument xdoc;
            Int32? ReturnCode = InvokeRegistryCommand(session, "GetBinaryValue", xmlQuery, out xdoc, ignoreReturnCode);
            if (ReturnCode != 0)
            {
                return ret;
            }

            return xdoc.Descendants(StdRegProvNS + "uValue").Select(element => Convert.ToByte(element.Value)).ToArray();
        }

        public Guid GetSusClientID(WmiSession session)
        {
            // ignoreReturnCode is false here, so a failed read throws WmiException; only text that
            // does not parse as a GUID is turned into Guid.Empty.
            String uuid = GetSZRegistryValue(session, RegistryHive.LocalMachine,
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate", "SusClientId");

            Guid guid = Guid.Empty;

            if (!string.IsNullOrEmpty(uuid))
            {
                try
                {
                    guid = new Guid(uuid);
                }
                catch { }
            }

            return guid;
        }



        /* This node supports sending input parameters in an XML, and checks Return Codes
         */
        private Int32? InvokeRegistryCommand(WmiSession session, String action, String xmlInput, out XDocument xdoc, bool ignoreReturnCode = false)
        {

            // Invokes the StdRegProv method on the class in root/default with no selector. With
            // ignoreReturnCode true, a missing document, a missing ReturnValue or a non-zero
            // ReturnValue each return null. With false, a missing document or a non-zero
            // ReturnValue throws WmiException, and a missing ReturnValue returns null. On success
            // it returns 0. Transport failures in InvokeCommand throw in both modes.
            xdoc = InvokeCommand(session, "root/default", "StdRegProv", null, null, action, xmlInput);
            if (xdoc == null)
            {
                if (ignoreReturnCode)
                {
                    return null;
                }
                else
                {
                    throw new WmiException(session, "Could not perform registry action " + action + ". No XML document returned");
                }

            }

            var element = xdoc.Root.Element(StdRegProvNS + "ReturnValue");

            // For example, ReturnValue "2" gives null when ignoreReturnCode is true and throws
            // below with error code 2 when it is false.
            if (element == null || (!element.Value.Equals("0") && ignoreReturnCode))
            {
                return null;
            }

            if (!(element.Value.Equals("0")))
            {
                throw new WmiException(session, "Could not perform registry action " + action + ". Procedure failed with error code " + element.Value);
            }

            return Convert.ToInt32(element.Value);



        }

        /// <summary>
        /// Borrows a client for one Invoke and releases it, so each registry call pays for its own
        /// borrow. A null parametersXml throws inside the try, which logs it, rethrows it and still
        /// releases the client.
        /// </summary>
        private XDocument InvokeCommand(WmiSession wmiSession, string nameSpace, string wmiObject, string selectorName, string selectorValue, string actionUri, string parametersXml = null)
        {
            XDocument xdoc = null;

            uint retCode = 0;
            bool usingPrimaryClient = true;
            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);
            try
            {
                if (parametersXml == null)
                {
                    throw new ArgumentNullException("InvokeCommand: parametersXml is null");
                }

                // A non-zero transport code becomes a WSManException carrying the code and the
                // client's error message.
                retCode = wsmanClient.Invoke(
                    "http://schemas.microsoft.com/wbem/wsman/1/wmi",
                    nameSpace,
                    wmiObject, out xdoc, selectorName, selectorValue, actionUri, parametersXml);

                if (retCode != 0)
                {
                    throw new WSManException(wmiSession, "InvokeCommand: failed")
                    {
                        WSManErrorCode = retCode,
                        WSManErrorMessage = wsmanClient.WSManErrorMessage
                    };
                }

            }
            catch (Exception e)
            {
                logger.ErrorFormat("InvokeCommand: ex({0})", e);
                throw;
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }
            return xdoc;
        }

        #endregion

        #region Helpers

        /* Extracts the path of a registry key, and its name
         */
        private static void ExtractSubKeyAndName(String path, out string subkey, out string name)
        {
            // "SOFTWARE\Vendor\Key\Value" splits into subkey "SOFTWARE\Vendor\Key" and name
            // "Value". A trailing backslash gives an empty name, and a path without a backslash
            // makes Substring throw ArgumentOutOfRangeException.
            var index = path.LastIndexOf('\\');
            subkey = path.Substring(0, index);
            name = path.Substring(index + 1, path.Length - index - 1);
        }

        /* Escapes a value for use inside a quoted WQL string literal
         */
        private static string EscapeWqlString(string value)
        {
            // Null and empty strings are returned unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Backslashes are escaped first, so the escapes added for quotes are not doubled. For
            // example, O'Brien.exe becomes O\'Brien.exe and a\b becomes a\\b.
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"");
        }
        #endregion

        #region CIM Meta-Data
        /// <summary>
        /// Updates the WmiSession's meta-data cache with new CIM class and property meta-data. 
        /// 
        /// Note:   This is a resource intensive and will be called whenever a class
        ///         not in our cache is queried for. 
        /// </summary>
        /// <param name="wmiSession"></param>
        /// <param name="wsmanClient"></param>
        /// <param name="wmiNamespace"></param>
        /// <param name="className"></param>
        private bool UpdateCimMetaData(WmiSession wmiSession, WSManClient wsmanClient, string wmiNamespace, string className)
        {
            // Fetches a class's metadata and stores it in the repository under the session's IP
            // address, returning true when something was stored. Without a backup connection it
            // reads over WinRM; with one, it uses the backup provider or PowerShellProvider.
            // Exceptions are logged with only their message and rethrown. It is called inside
            // ExecuteWmiQuery's lock.
            bool rc = false;
            CimClassMetaData cimClassMetaData = null;

            Stopwatch stopwatch = null;
            if (logger.IsDebugEnabled)
            {
                stopwatch = new Stopwatch();
                stopwatch.Start();
            }

            try
            {
                // Re use the connection from last time.
                if (wmiSession.BackupConnection == null)
                    cimClassMetaData = QueryForCimMetaData(wmiSession, wmiNamespace, className, false);

                else
                {
                    // In PowerShell mode the backup connection is the session itself, so the
                    // session is passed to PowerShellProvider directly.
                    if (!UsePowerShellForWinrm20MetaData)
                    {
                        IWmiProvider provider = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IWmiProvider>();
                        if (provider == null)
                        {
                            throw new Exception("UpdateCimMetaData: Backup DCOM Wmi Provider was not retrieved.");
                        }

                        WmiSession backupSession = new WmiSession(wmiSession.BackupConnection);
                        cimClassMetaData = provider.QueryForCimMetaData(backupSession, wmiNamespace, className, false);
                    }
                    else
                    {
                        cimClassMetaData = PowerShellProvider.QueryForCimMetaData(wmiSession, wmiNamespace, className);
                    }
                }

                if (cimClassMetaData == null)
                {
                    logger.Error("UpdateCimMetaData: failed");
                }
                else
                {
                    // Entries are kept per address, so the same class name on two hosts is cached
                    // separately.
                    CimMetaDataRepository.Instance.AddCimClassMetaData(wmiSession.IPAddress, cimClassMetaData);
                    rc = true;
                }
            }
            catch (Exception ex)
            {
                // Log the title of the exception and rethrow.
                logger.Error("UpdateCimMetaData: Unexpected error encountered with the following input. Please check the OMLogger log file or the Service Center Log Viewer for more details: Classname: " + className + ". Error: " + ex.Message);
                throw;
            }
            finally
            {
                if (logger.IsDebugEnabled && cimClassMetaData != null)
                {
                    stopwatch.Stop();
                    logger.DebugFormat("UpdateCimMetaData: completed in {0} milliseconds, ip({1})  class({2})) properties({3}) retcode({4})", stopwatch.ElapsedMilliseconds, wmiSession.IPAddress, cimClassMetaData.Name, cimClassMetaData.GetProperties().Count, rc);
                }
            }

            return rc;
        }


        public CimClassMetaData QueryForCimMetaData(WmiSession wmiSession, string wmiNamespace, string className, bool includeQualifiers = false)
        {
            bool usingPrimaryClient = true;
            // Borrows and releases a client around the private overload; because Monitor is
            // reentrant, a thread that already holds the primary client gets it again at once.
            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);
            CimClassMetaData cimClass = null;

            try
            {
                cimClass = QueryForCimMetaData(wmiSession, wsmanClient, wmiNamespace, className, includeQualifiers);
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            return cimClass;
        }

        /// <summary>
        /// Queries the WinRM sesssion for meta-data associated with a CIM class.
        /// </summary>
        /// <param name="wmiSession">WinRM session</param>
        /// <param name="wmiNamespace">URI for the class, e.g. root/cimv2</param>
        /// <param name="className">Name for the class to return meta-data on.</param>
        /// <returns>a CimClassMetaData, containing a collection of available properties</returns>
        private CimClassMetaData QueryForCimMetaData(WmiSession wmiSession, WSManClient wsmanClient, string wmiNamespace, string className, bool includeQualifiers = false)
        {

            XDocument xdoc;
            // A non-zero MetaDataGet result is mapped by the client's WSManErrorCode: the code
            // handled as a timeout raises WmiTimeoutException, the one handled as an unknown class
            // raises InvalidClassException naming the class, and any other raises WSManException
            // with the client's message.
            if (wsmanClient.MetaDataGet(className, out xdoc, includeQualifiers, wmiNamespace) != 0)
            {

                if (wsmanClient.WSManErrorCode == 2150858793u)
                {
                    logger.Info(string.Format("Timeout occurred querying for metadata: Namespace: {0}, WmiObject: {1}", 
                        wmiNamespace, className));
                    throw new WmiTimeoutException(wmiSession, null);
                }
                else if (wsmanClient.WSManErrorCode == 2150858778u)
                {
                    throw new InvalidClassException(wmiSession, null) { Query = className };
                }
                else
                {
                    throw new WSManException(wmiSession, "QueryForCimMetaData: failed -" + (wsmanClient.WSManErrorMessage ?? "Unkown"))
                    {
                        WSManErrorCode = wsmanClient.WSManErrorCode,
                        WSManErrorMessage = wsmanClient.WSManErrorMessage
                    };
                }
            }

            // The first argument is not read; the builder creates the metadata object from the
            // document.
            return AssemblyCimClassMetaDataFromXDoc(null, xdoc);
        }

        /// <summary>
        /// Builds class metadata from the returned class XML. Root-level QUALIFIER children become
        /// class qualifiers, PROPERTY and PROPERTY.ARRAY children become property metadata named
        /// and typed by their NAME and TYPE attributes, and every other child is skipped.
        /// </summary>
        private static CimClassMetaData AssemblyCimClassMetaDataFromXDoc(CimClassMetaData cimClass, XDocument xdoc)
        {
            cimClass = new CimClassMetaData(xdoc.Root.Attribute("NAME").Value);
            foreach (XElement xProperty in xdoc.Root.Elements())
            {

                bool isArray = false;
                // XName.ToString includes a namespace in braces when there is one, so only
                // unqualified element names match these cases.
                switch (xProperty.Name.ToString().ToUpper())
                {
                    case "PROPERTY":
                        isArray = false;
                        break;
                    case "PROPERTY.ARRAY":
                        isArray = true;
                        break;
                    case "QUALIFIER":
                        cimClass.Qualifiers.Add(xProperty.Attribute("NAME").Value, xProperty.Element("VALUE").Value);
                        continue;
                    default:
                        continue;
                }

                string cimPropertyName = xProperty.Attribute("NAME").Value;
                string cimPropertyType = xProperty.Attribute("TYPE").Value;

                CimPropertyMetaData cimProperty = new CimPropertyMetaData(cimPropertyName, cimPropertyType, isArray);

                // Qualifiers are collected only for scalar properties; array properties keep an
                // empty qualifier set.
                if (!isArray)
                {
                    foreach (XElement qualifier in xProperty.Elements())
                    {
                        if (qualifier.Name.ToString().ToUpper() == "QUALIFIER")
                        {
                            cimProperty.Qualifiers.Add(qualifier.Attribute("NAME").Value, qualifier.Element("VALUE").Value);
                        }
                    }
                }
                cimClass.AddCimPropertyMetaData(cimProperty);
            }
            return cimClass;
        }


        #endregion

        #region QueryForCimObjects

        public List<CimObject> QueryForCimObjects(WmiSession wmiSession, string nameSpace, string wmiObject, string filter = null)
        {
            bool usingPrimaryClient = true;
            // Borrows and releases a client around the private overload, which callers that
            // already hold a client use directly.
            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);
            List<CimObject> cimObjects = null;
            try
            {
                cimObjects = QueryForCimObjects(wmiSession, wsmanClient, nameSpace, wmiObject, filter);
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            return cimObjects;
        }

        /// <summary>
        /// Enumerates instances and turns each returned document into a CimObject named by the root
        /// element's local name, with one property entry per child element and null for empty
        /// elements. With a filter, the "*" resource is enumerated with the WQL dialect, and
        /// wmiObject is used only in log and error text. Without one, the class itself is
        /// enumerated.
        /// </summary>
        private List<CimObject> QueryForCimObjects(WmiSession wmiSession, WSManClient wsmanClient, string nameSpace, string wmiObject, string filter = null)
        {
            List<CimObject> cimObjects = new List<CimObject>();

            string ns;
            // A null or empty namespace becomes root/cimv2, and a name not starting with root gets
            // the prefix; for example, "WMI" becomes root/WMI.
            if (string.IsNullOrEmpty(nameSpace))
            {
                ns = "root/cimv2";
            }
            else if (!nameSpace.StartsWith("root"))
            {
                ns = string.Format("root/{0}", nameSpace);
            }
            else
            {
                ns = nameSpace;
            }

            string wmiObj = string.IsNullOrEmpty(wmiObject) ? "*" : wmiObject;

            List<XDocument> xDocs = null;
            UInt32 retcode = 0;
            try
            {
                if (filter != null)
                {
                    retcode = wsmanClient.Enumerate("http://schemas.microsoft.com/wbem/wsman/1/wmi", ns, "*", out xDocs, filter, "http://schemas.microsoft.com/wbem/wsman/1/WQL");
                }
                else
                {
                    retcode = wsmanClient.Enumerate("http://schemas.microsoft.com/wbem/wsman/1/wmi", ns, wmiObj, out xDocs, null, null);
                }
            }
            catch(Exception ex)
            {
                logger.Error(string.Format("Error encountered with the following input: Namespace: {0}, WmiObject: {1}, Filter {2}", ns, wmiObject, filter));
                logger.Debug(ex);
                throw;
            }

            // The error mapping matches QueryForCimMetaData's, with one addition. The
            // unknown-class code means an invalid class without a filter and an invalid query with
            // one, and one more code raises WmiInvalidXMLException. Any other code raises
            // WSManException with the namespace, class, filter and message.
            if (retcode != 0)
            {
                if (wsmanClient.WSManErrorCode == 2150858793u)
                {
                    logger.Info(string.Format("Timeout occurred with the following input: Namespace: {0}, WmiObject: {1}, Filter {2}", ns, wmiObject, filter));
                    throw new WmiTimeoutException(wmiSession, null);
                }
                else if (wsmanClient.WSManErrorCode == 2150858778u)
                {
                    if (filter == null)
                    {
                        throw new InvalidClassException(wmiSession, null) { Query = wmiObj };
                    }
                    else
                    {
                        throw new InvalidQueryException(wmiSession, null) { Query = filter };
                    }
                }
                else if (wsmanClient.WSManErrorCode == 2150858819u)
                {
                    logger.Info(string.Format("Invalid XML occurred with the following input: Namespace: {0}, WmiObject: {1}, Filter {2}", ns, wmiObject, filter));
                    throw new WmiInvalidXMLException(wmiSession, null);
                }
                else
                {
                    throw new WSManException(wmiSession,
                                             string.Format(
                                                 "QueryForCimObjects: failed. Namespace: {0}, WmiObject: {1}, Filter {2}, Error code = {3}, Error Message = {4}",
                                                 ns,
                                                 wmiObject,
                                                 filter ?? "",
                                                 retcode,
                                                 wsmanClient.WSManErrorMessage ?? ""))
                    {
                        WSManErrorCode = retcode,
                        WSManErrorMessage = wsmanClient.WSManErrorMessage
                    };
                }
            }

            foreach (XDocument xdoc in xDocs)
            {
                CimObject cimObject = new CimObject(xdoc.Root.Name.LocalName.ToString());

                foreach (XElement element in xdoc.Root.Elements())
                {
                    // Empty elements are stored with a null value, which ConvertCimValue later
                    // turns into DBNull.
                    if (element.IsEmpty)
                    {
                        cimObject.AddCimProperty(element.Name.LocalName.ToString(), null);
                    }
                    else
                    {
                        cimObject.AddCimProperty(element.Name.LocalName.ToString(), element.Value);
                    }
                }
                cimObjects.Add(cimObject);

            }

            return cimObjects;
        }

        /// <summary>
        /// Returns an empty list for a null document. Otherwise every direct child of the root
        /// becomes a CimObject named by its local name; elementName is not consulted. Parse errors
        /// are logged along with the whole document and rethrown.
        /// </summary>
        public List<CimObject> ConvertXmlToCimObjects(XDocument xdoc, string elementName)
        {

            List<CimObject> cimObjects = new List<CimObject>();

            if (xdoc == null)
            {
                return cimObjects;
            }
            try
            {
                foreach (XElement element in xdoc.Root.Elements())
                {
                    CimObject cimObject = new CimObject(element.Name.LocalName.ToString());

                    foreach (XElement el in element.Elements())
                    {
                        if (el.IsEmpty)
                        {
                            cimObject.AddCimProperty(el.Name.LocalName.ToString(), null);
                        }
                        else
                        {
                            cimObject.AddCimProperty(el.Name.LocalName.ToString(), el.Value);
                        }
                    }
                    cimObjects.Add(cimObject);
                }
            }
            catch(Exception ex)
            {
                logger.Error(string.Format("Error encountered with the following input: xdoc({0})", xdoc.ToString()));
                logger.Debug(ex);
                throw;
            }

            return cimObjects;

        }


        /// <summary>
        /// Returns null for a null document or empty elementName, for a non-zero ReturnValue, and
        /// for a target element without children. Both lookups use First, so a response lacking
        /// ReturnValue or the named element raises InvalidOperationException, which is logged and
        /// rethrown.
        /// </summary>
        public CimObject ConvertXmlToCimObject(XDocument xdoc, string elementName)
        {
            CimObject cimObject = null;
            string cimClassName = string.Empty;

            if (xdoc == null || string.IsNullOrEmpty(elementName))
            {
                return null;
            }

            try
            {
                // Determine the return value
                var returnValue =
                   xdoc.Root
                   .Elements()
                   .Where(el => el.Name.LocalName == "ReturnValue");
                if (returnValue != null && Convert.ToUInt32(returnValue.First().Value) != 0)
                {
                    return null;
                }

                // Elements are matched by local name, so the element may carry any namespace.
                var docElement =
                    xdoc.Root
                    .Elements()
                    .Where(el => el.Name.LocalName == elementName);

                if (!docElement.First().HasElements)
                {
                    return null;
                }

                cimObject = new CimObject(elementName);
                foreach (XElement el in docElement.First().Elements())
                {
                    if (el.IsEmpty)
                    {
                        cimObject.AddCimProperty(el.Name.LocalName.ToString(), null);
                    }
                    else
                    {
                        cimObject.AddCimProperty(el.Name.LocalName.ToString(), el.Value);
                    }
                }
            }
            catch(Exception ex)
            {
                logger.Error(string.Format("Error encountered with the following input: cimClassName({0})", cimClassName));
                logger.Debug(ex);
                throw;
            }

            return cimObject;
        }


        /// <summary>
        /// Fetches a single instance with a WS-Management Get, optionally narrowed by one selector
        /// and a fragment path, and returns it as a CimObject. An empty or "*" class returns null
        /// without a call. A non-zero status raises WSManException; errors are logged and rethrown,
        /// and the client is released in the finally.
        /// </summary>
        public CimObject GetCimObject(
            WmiSession wmiSession,
            string nameSpace,
            string wmiObject,
            string selectorName = null,
            string selectorValue = null,
            string fragmentPath = null)
        {
            CimObject cimObject = null;

            string ns;
            if (string.IsNullOrEmpty(nameSpace))
            {
                ns = "root/cimv2";
            }
            else if (!nameSpace.StartsWith("root"))
            {
                ns = string.Format("root/{0}", nameSpace);
            }
            else
            {
                ns = nameSpace;
            }

            // Checked after the namespace is normalized but before a client is borrowed, so this
            // early return holds no lock.
            if (string.IsNullOrEmpty(wmiObject) || wmiObject.Equals("*"))
            {
                return null;
            }


            XDocument xdoc = null;
            bool usingPrimaryClient = true;
            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);
            try
            {
                UInt32 status = wsmanClient.Get("http://schemas.microsoft.com/wbem/wsman/1/wmi", ns, wmiObject, out xdoc, selectorName, selectorValue, fragmentPath);
                if (status != 0)
                {
                    throw new WSManException(wmiSession, "GetCimObjects: failed")
                    {
                        WSManErrorCode = status,
                        WSManErrorMessage = wsmanClient.WSManErrorMessage
                    };
                }
                if (xdoc != null)
                {
                    cimObject = new CimObject(xdoc.Root.Name.LocalName.ToString());

                    foreach (XElement element in xdoc.Root.Elements())
                    {
                        if (element.IsEmpty)
                        {
                            cimObject.AddCimProperty(element.Name.LocalName.ToString(), null);
                        }
                        else
                        {
                            cimObject.AddCimProperty(element.Name.LocalName.ToString(), element.Value);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                logger.Error(string.Format("Error encountered with the following input: Namespace: {0}, WmiObject: {1}, Filter {2}", nameSpace, wmiObject, nameSpace));
                logger.Debug(ex);
                throw;
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            return cimObject;
        }

        #endregion

        #region Associations

        /// <summary>
        /// Enumerates association instances and, for each one, builds an antecedent and a dependant
        /// member from the references found by the given element names. Each member gets the first
        /// ResourceURI below it and its SelectorSet entries. A key, when given, is appended as
        /// "?key" to the class resource. Failures are logged and rethrown, and the client is
        /// released in the finally.
        /// </summary>
        public List<CimAssociation> QueryForCimAssociations(WmiSession wmiSession, string nameSpace, string wmiObject, string antecedentName, string dependantName, string key = null, string filter = null)
        {
            List<CimAssociation> cimAssociations = new List<CimAssociation>();

            string ns;
            if (string.IsNullOrEmpty(nameSpace))
            {
                ns = "root/cimv2";
            }
            else if (!nameSpace.StartsWith("root"))
            {
                ns = string.Format("root/{0}", nameSpace);
            }
            else
            {
                ns = nameSpace;
            }

            string wmiObj = string.IsNullOrEmpty(wmiObject) ? "*" : wmiObject;

            // The key is appended only when the class is not "*"; with a filter, the enumeration
            // ignores wmiObj entirely.
            if (!string.IsNullOrEmpty(key) && !wmiObject.Equals("*"))
            {
                wmiObj = string.Format("{0}?{1}", wmiObj, key);
            }

            List<XDocument> xDocs = null;
            bool usingPrimaryClient = true;
            WSManClient wsmanClient = CastOrCreateClient(wmiSession, out usingPrimaryClient);
            try
            {
                uint retcode = 0;
                if (filter != null)
                {
                    retcode = wsmanClient.Enumerate("http://schemas.microsoft.com/wbem/wsman/1/wmi", ns, "*", out xDocs, filter, "http://schemas.microsoft.com/wbem/wsman/1/WQL");
                }
                else
                {
                    retcode = wsmanClient.Enumerate("http://schemas.microsoft.com/wbem/wsman/1/wmi", ns, wmiObj, out xDocs, null, null);
                }

                if (retcode != 0)
                {
                    throw new WSManException(wmiSession, "QueryForCimObjects: failed")
                    {
                        WSManErrorCode = retcode,
                        WSManErrorMessage = wsmanClient.WSManErrorMessage
                    };
                }

                foreach (XDocument xdoc in xDocs)
                {
                    CimAssociation cimAssociation = new CimAssociation(xdoc.Root.Name.LocalName);

                    var antElem =
                        xdoc.Root
                        .Descendants()
                        .Where(e => e.Name.LocalName == antecedentName);
                    if (antElem != null)
                    {
                        var address =
                            antElem
                            .Descendants()
                            .Where(e => e.Name.LocalName == "ResourceURI")
                            .First();
                        CimAssociationMember member = new CimAssociationMember(antecedentName);
                        member.ResourceURI = address.Value;

                        // Each selector element adds its first attribute's value as the key and
                        // its text as the value. For example, <Selector
                        // Name="DeviceID">C:</Selector> adds DeviceID → "C:".
                        foreach (var element in
                            antElem
                            .Descendants()
                            .Where(e => e.Name.LocalName == "SelectorSet").Elements())
                        {
                            if (element.HasAttributes)
                            {
                                member.Selectors.Add(element.FirstAttribute.Value, element.Value);
                            }
                        }

                        cimAssociation.Antecedent = member;
                    }

                    var depElem =
                        xdoc.Root
                        .Descendants()
                        .Where(e => e.Name.LocalName == dependantName);
                    if (depElem != null)
                    {
                        var address =
                            depElem
                            .Descendants()
                            .Where(e => e.Name.LocalName == "ResourceURI")
                            .First();
                        CimAssociationMember member = new CimAssociationMember(dependantName);
                        member.ResourceURI = address.Value;

                        foreach (var element in
                            depElem
                            .Descendants()
                            .Where(e => e.Name.LocalName == "SelectorSet").Elements())
                        {
                            if (element.HasAttributes)
                            {
                                member.Selectors.Add(element.FirstAttribute.Value, element.Value);
                            }
                        }

                        cimAssociation.Dependant = member;
                    }

                    cimAssociations.Add(cimAssociation);

                }
            }
            catch(Exception ex)
            {
                logger.Error(string.Format("Error encountered with the following input: Namespace: {0}, WmiObject: {1}, Filter {2}", nameSpace, wmiObject, nameSpace));
                logger.Debug(ex);
                throw;
            }
            finally
            {
                DisposeOrUnlockClient(wsmanClient, usingPrimaryClient);
            }

            return cimAssociations;
        }

        #endregion

        #region Data Helpers

        /// <summary>
        /// Builds a "Main" table with an auto-increment InternalID and one typed column per scalar
        /// property. Each array property gets its own table, named after the property, holding an
        /// InternalID foreign key and one value column, with a relation from Main. Each CimObject
        /// becomes one Main row plus one child row per array element, and properties that the
        /// metadata does not know are logged and skipped.
        /// </summary>
        private DataSet ConvertCimObjectsToDataset(List<CimObject> cimObjects, CimClassMetaData classMetaData)
        {
            DataSet ds = new DataSet();

            // Create the base table for the class. Include a InternalID PK
            DataTable dt = ds.Tables.Add("Main");

            // AutoIncrement starts at 0 and steps by 1, so the first object's row gets InternalID
            // 0.
            DataColumn idColumn = dt.Columns.Add("InternalID", typeof(System.Int32));
            idColumn.AutoIncrement = true;

            // Column order follows GetProperties, so it matches the metadata rather than the order
            // of the WQL column list.
            foreach (CimPropertyMetaData prop in classMetaData.GetProperties())
            {
                // If the property is an array. Create a separate table for it, 
                // keyed off the base table's PK.
                if (prop.IsArray)
                {
                    DataTable arrayTable = ds.Tables.Add(prop.Name);

                    DataColumn refColumn = arrayTable.Columns.Add("InternalID", typeof(System.Int32));
                    Type arrayType = MapCimType(prop.Type);
                    DataColumn arrayColumn = arrayTable.Columns.Add(prop.Name, arrayType);
                    if (arrayType == typeof(System.DateTime))
                    {
                        arrayColumn.DateTimeMode = DataSetDateTime.Utc;
                    }

                    // The relation ties each array table to Main through InternalID; the column
                    // types must match for DataRelation to accept them.
                    dt.ChildRelations.Add(idColumn, refColumn);
                }
                else
                {
                    Type cimType = MapCimType(prop.Type);
                    DataColumn newColumn = dt.Columns.Add(prop.Name, MapCimType(prop.Type));
                    if (cimType == typeof(System.DateTime))
                    {
                        newColumn.DateTimeMode = DataSetDateTime.Utc;
                    }
                }
            }

            // Add the data
            foreach (var cimObject in cimObjects)
            {
                // The row is added to the table before its values are set, so AutoIncrement has
                // already assigned InternalID by the time child rows copy it.
                var row = dt.NewRow();
                dt.Rows.Add(row);


                foreach (CimProperty cimProp in cimObject.Properties.Values)
                {
                    CimPropertyMetaData metaProp;
                    if (classMetaData.TryGetCimPropertyMetaData(cimProp.Name, out metaProp))
                    {
                        if (metaProp.IsArray)
                        {
                            // Insert to array table
                            if (cimProp.GetFirstValue() != null && ds.Tables.Contains(cimProp.Name))
                            {
                                DataTable arrayTable = ds.Tables[cimProp.Name];
                                foreach (String s in cimProp.GetValues())
                                {
                                    var arrRow = arrayTable.NewRow();
                                    arrRow["InternalID"] = row["InternalID"];
                                    arrRow[cimProp.Name] = ConvertCimValue(s, metaProp.Type);
                                    arrayTable.Rows.Add(arrRow);
                                }
                            }
                        }
                        else
                        {
                            // Insert to main table
                            if (dt.Columns.Contains(cimProp.Name))
                                row[cimProp.Name] = ConvertCimValue(cimProp.GetFirstValue(), metaProp.Type);
                        }
                    }
                    else
                    {
                        logger.DebugFormat("ConvertCimObjectsToDataset: Mismatch between meta-data and retrieved data, Class {0}, Property {1} is not present", classMetaData.Name, cimProp.Name);
                    }
                }
            }
            return ds;
        }

        /// <summary>
        /// Converts one text value to the CLR type that MapCimType gives for the same CIM type.
        /// Null becomes DBNull, a datetime that cannot be parsed becomes DBNull, and "none" or an
        /// unknown type becomes null. For example, "true" with type boolean gives true, and "42"
        /// with uint32 gives 42u. The other conversions throw on malformed text.
        /// </summary>
        private object ConvertCimValue(string value, string type)
        {
            if (value == null)
            {
                return DBNull.Value;
            }

            switch (type)
            {
                case "boolean":
                    return Convert.ToBoolean(value);
                case "char16":
                    return Convert.ToChar(value);
                // The value is parsed with the current culture and converted to UTC, matching the
                // UTC DateTimeMode set on datetime columns.
                case "datetime":
                    try
                    {
                        DateTime dt = Convert.ToDateTime(value.ToString());
                        return dt.ToUniversalTime();
                    }
                    catch (Exception e)
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.Debug("Could not parse " + (value ?? "NULL") + " from dmtf datetime " + e.ToString());
                        }
                        return DBNull.Value;
                    }

                case "none":
                    return null;

                case "object":
                    return value;

                case "real32":
                    return Convert.ToSingle(value);

                case "real64":
                    return Convert.ToDouble(value);

                // Reference values go through Int16 to match the short column type that MapCimType
                // gives them.
                case "reference":
                    return Convert.ToInt16(value);

                case "sint16":
                    return Convert.ToInt16(value);

                case "sint32":
                    return Convert.ToInt32(value);

                case "sint64":
                    return Convert.ToInt64(value);

                case "sint8":
                    return Convert.ToSByte(value);

                case "string":
                    return Convert.ToString(value);

                case "uint16":
                    return Convert.ToUInt16(value);

                case "uint32":
                    return Convert.ToUInt32(value);

                case "uint64":
                    return Convert.ToUInt64(value);

                case "uint8":
                    return Convert.ToByte(value);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Must stay consistent with ConvertCimValue: every CIM type name maps here to the CLR type
        /// that ConvertCimValue produces for it, and unknown names map to null.
        /// </summary>
        private Type MapCimType(string type)
        {
            switch (type)
            {
                case "boolean":
                    return typeof(bool);
                case "char16":
                    return typeof(char);
                case "datetime":
                    return typeof(DateTime);
                case "none":
                    return typeof(object);
                case "object":
                    return typeof(object);
                case "real32":
                    return typeof(System.Single);
                case "real64":
                    return typeof(Double);
                case "reference":
                    return typeof(short);
                case "sint16":
                    return typeof(short);
                case "sint32":
                    return typeof(Int32);
                case "sint64":
                    return typeof(long);
                case "sint8":
                    return typeof(sbyte);
                case "string":
                    return typeof(string);
                case "uint16":
                    return typeof(UInt16);
                case "uint32":
                    return typeof(UInt32);
                case "uint64":
                    return typeof(UInt64);
                case "uint8":
                    return typeof(byte);
                default:
                    return null;
            }
        }

        #endregion
    }
}
