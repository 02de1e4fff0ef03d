using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using LANRITOR.Common;
using LANRITOR.ExpertSystem.Factories;
using LANRITOR.NetworkTools;
using LANRITOR.NetworkTools.Arp;
using LANRITOR.NetworkTools.Dns;
using LANRITOR.NetworkTools.Icmp;
using LANRITOR.NetworkTools.MW;
using LANRITOR.NetworkTools.PortProbe;
using log4net;
using Midalin.MW.OM.DataAccess.Discovery;
using IcmpTools = LANRITOR.NetworkTools.Icmp.NetworkTools;

namespace LANRITOR.ExpertSystem.ActionManagers
{
    /// <summary>
    /// The discovery scan of the site's network. It scans the addresses of the stored network-scan
    /// settings (NetworkScanConfig), finds those that answer (ICMP sweep, TCP port probe, the
    /// agents' own discovery on UDP 6996), looks up their names (DNS) and MACs (ARP), and stores
    /// devices and addresses through the Discovery store; the DeviceFactory is then reloaded. A
    /// full scan looks up every answering address; a delta scan looks up only addresses not yet
    /// stored and refreshes the status of the others.
    /// </summary>
    public class ActionNwkScan : INetworkScanManager
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ActionNwkScan instance = new ActionNwkScan();
        private static readonly int[] ProbedPorts = { 22, 80, 135, 443, 445, 5985 };
        private static readonly int[] PrinterPorts = { 515, 631, 9100 };
        private const int TcpProtocol = 6;
        private int addressCount;
        private int addressesDone;

        private ActionNwkScan()
        {
            ProtocolProviderFactoryRepository.CurrentRepository.AddFactory(typeof(IIcmpProvider), new DefaultIcmpProtocolProviderFactory());
            ProtocolProviderFactoryRepository.CurrentRepository.AddFactory(typeof(IDnsProvider), new DefaultDnsProtocolProviderFactory());
            ProtocolProviderFactoryRepository.CurrentRepository.AddFactory(typeof(IArpProvider), new ArpProtocolProviderFactory());
        }

        public static ActionNwkScan Instance()
        {
            return instance;
        }

        public bool ScanForPrinters { get; set; }

        public bool IsScanningAllIps { get; private set; }

        public void ScanAllIpsAsync(bool fullScan)
        {
            lock (this)
            {
                if (IsScanningAllIps)
                    return;
                IsScanningAllIps = true;
            }
            logger.Info("ActionNwkScan: " + (fullScan ? "full" : "delta") + " scan started, printers " + ScanForPrinters);
            Thread scan = new Thread(() =>
            {
                try
                {
                    ScanAllIps(fullScan);
                }
                catch (Exception ex)
                {
                    logger.Error("ActionNwkScan: scan failed", ex);
                }
                finally
                {
                    IsScanningAllIps = false;
                }
            });
            scan.IsBackground = true;
            scan.Name = "ActionNwkScan";
            scan.Start();
        }

        #region INetworkScanManager

        public bool IsScanInProgress()
        {
            return IsScanningAllIps;
        }

        public void StartScann()
        {
            ScanAllIpsAsync(true);
        }

        public int GetPercentageComplete()
        {
            return addressCount == 0 ? (IsScanningAllIps ? 0 : 100) : addressesDone * 100 / addressCount;
        }

        public bool UpdateScanSettings(DataSet dsScanSettings)
        {
            new NetworkScanConfigDbProvider().SaveNetworkScanConfig(dsScanSettings.Tables[0]);
            return true;
        }

        public bool UpdateDeviceExclusionRules(DataTable dtDeviceExclusionRules)
        {
            new NetworkScanConfigDbProvider().SaveExclusionRules(dtDeviceExclusionRules);
            return true;
        }

        #endregion

        private static List<string> GetAddressesToScan(DataTable scanConfig)
        {
            List<string> included = new List<string>();
            HashSet<string> excluded = new HashSet<string>();
            foreach (DataRow row in scanConfig.Rows)
            {
                string first = (string)row["IPAddress1"];
                string second = row["IPAddress2"] as string;
                string scanType = (string)row["ScanType"];
                IEnumerable<string> addresses = scanType == "Single" ? new[] { first }
                    : scanType == "Subnet" ? IcmpTools.GetIPAddressListFromSubnet(first, second).Cast<string>()
                    : IcmpTools.GetIPAddressListFromRange(first, second).Cast<string>();
                if (Convert.ToBoolean(row["Exclude"]))
                    excluded.UnionWith(addresses);
                else
                    included.AddRange(addresses);
            }
            return included.Distinct().Where(a => !excluded.Contains(a)).ToList();
        }

        private static HashSet<string> GetLocalAddresses()
        {
            HashSet<string> local = new HashSet<string>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                foreach (UnicastIPAddressInformation unicast in adapter.GetIPProperties().UnicastAddresses)
                    local.Add(unicast.Address.ToString());
            return local;
        }

        /// <summary>
        /// One raw-socket ICMP sweep that also reads the ARP table; without a raw socket, MwPing
        /// asks one address at a time.
        /// </summary>
        private static HashSet<string> FindIcmpAnswers(List<string> ips, out Dictionary<string, ArpEntry> arpEntries)
        {
            HashSet<string> answered = new HashSet<string>();
            arpEntries = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IIcmpProvider>()
                .GetIcmpResponses(ips, true, response => { lock (answered) answered.Add(response.IPAddress); });
            if (arpEntries == null)
            {
                arpEntries = new Dictionary<string, ArpEntry>();
                MwPing ping = new MwPing();
                foreach (string ip in ips)
                {
                    if (ping.Ping(ip, 1000, 1) == "up")
                        answered.Add(ip);
                }
            }
            lock (answered)
            {
                return new HashSet<string>(answered);
            }
        }

        private static string GetMacAddress(IArpProvider arp, string ip)
        {
            try
            {
                return arp.GetMacAddress(ip);
            }
            catch (Exception ex)
            {
                // iphlpapi is a Windows library; elsewhere no MAC is read.
                logger.Debug("ActionNwkScan: no MAC for " + ip + ": " + ex.Message);
                return null;
            }
        }

        private void ScanAllIps(bool fullScan)
        {
            DateTime started = DateTime.Now;
            bool printers = ScanForPrinters;
            List<string> ips = GetAddressesToScan(new NetworkScanConfigDbProvider().GetNetworkScanConfig());
            addressesDone = 0;
            addressCount = ips.Count;

            Dictionary<string, ArpEntry> arpEntries;
            HashSet<string> icmpAnswers = FindIcmpAnswers(ips, out arpEntries);
            HashSet<string> localAddresses = GetLocalAddresses();
            IDnsProvider dns = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IDnsProvider>();
            IArpProvider arp = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IArpProvider>();
            IIcmpProvider icmp = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IIcmpProvider>();
            TcpProbe probe = new TcpProbe();
            Dictionary<string, Guid> deviceByMac = new Dictionary<string, Guid>();

            using (IDiscoveryDbProvider store = new DiscoveryAdoNetDbProvider())
            {
                Dictionary<string, DiscoveryIpAddress> known = store.GetDiscoveryIpAddresses().ToDictionary(a => a.Address);
                foreach (string ip in ips)
                {
                    DiscoveryIpAddress address;
                    bool isKnown = known.TryGetValue(ip, out address);
                    List<PortInfo> ports = ProbedPorts.Concat(printers ? PrinterPorts : new int[0])
                        .Select(port => probe.ProbePort(ip, new PortInfo(port), 300)).ToList();
                    bool answered = icmpAnswers.Contains(ip) || ports.Any(p => p.Availability == PortAvailability.Open);

                    if (!answered || (isKnown && !fullScan))
                    {
                        if (isKnown)
                        {
                            address.IcmpStatus = icmpAnswers.Contains(ip);
                            store.UpdateDiscoveryIpAddress(address);
                        }
                        addressesDone++;
                        continue;
                    }

                    ArpEntry arpEntry;
                    string mac = arpEntries.TryGetValue(ip, out arpEntry) ? arpEntry.MacAddress : GetMacAddress(arp, ip);
                    Guid? agentGuid = MwDiscoveryServer.Instance.GetDeviceGuid(ip);
                    List<string> names = new List<string>();
                    string dnsException = null;
                    try
                    {
                        IPHostEntry entry = dns.GetHostByAddress(ip);
                        names.AddRange(new[] { entry.HostName }.Concat(entry.Aliases).Where(n => n != ip).Distinct());
                    }
                    catch (Exception ex)
                    {
                        dnsException = ex.Message;
                    }

                    Guid deviceGuid;
                    string mergeAlgorithm;
                    if (isKnown)
                    {
                        deviceGuid = address.DeviceGuid;
                        mergeAlgorithm = null;
                    }
                    else if (agentGuid.HasValue)
                    {
                        deviceGuid = agentGuid.Value;
                        mergeAlgorithm = "MwDiscovery";
                    }
                    else if (mac != null && deviceByMac.TryGetValue(mac, out deviceGuid))
                    {
                        mergeAlgorithm = "MacAddress";
                    }
                    else
                    {
                        deviceGuid = Guid.NewGuid();
                        mergeAlgorithm = "IpAddress";
                    }
                    if (mac != null)
                        deviceByMac[mac] = deviceGuid;

                    DiscoveryDevice device = store.GetDiscoveryDeviceByDeviceGuid(deviceGuid);
                    bool isNewDevice = device == null;
                    if (isNewDevice)
                    {
                        device = DiscoveryDevice.CreateDiscoveryDevice(deviceGuid);
                        device.MergeAlgorithm = mergeAlgorithm;
                    }
                    if (names.Count > 0)
                        device.Name = names[0];
                    device.IsLocal = localAddresses.Contains(ip) || IPAddress.IsLoopback(IPAddress.Parse(ip));
                    if (ports.Any(p => PrinterPorts.Contains(p.Port) && p.Availability == PortAvailability.Open))
                        device.NetworkRole = "Printer";
                    if (isNewDevice)
                        store.InsertDiscoveryDevice(device);
                    else
                        store.UpdateDiscoveryDevice(device);

                    if (!isKnown)
                        address = DiscoveryIpAddress.CreateDiscoveryIpAddress(ip, device.IsLocal.Value, false, false, deviceGuid);
                    address.ArpMacAddress = mac;
                    address.ArpType = arpEntry == null ? null : arpEntry.Type.ToString();
                    address.DnsException = dnsException;
                    address.IcmpStatus = icmpAnswers.Contains(ip);
                    IcmpResponseWithHopCountAndLatency timing = icmpAnswers.Contains(ip) ? icmp.Ping(ip, 1000) : null;
                    if (timing != null)
                    {
                        address.IcmpHopCount = timing.HopCount;
                        address.IcmpMilliseconds = timing.Milliseconds;
                    }
                    address.MwDiscoveryDeviceGuid = agentGuid;
                    if (isKnown)
                        store.UpdateDiscoveryIpAddress(address);
                    else
                        store.InsertDiscoveryIpAddress(address);

                    store.SaveDiscoveryIpAddressDnsReverseLookupNames(ip, names.Select(n => DiscoveryIpAddressDnsReverseLookupName.CreateDiscoveryIpAddressDnsReverseLookupName(ip, n)).ToList());
                    store.SaveDiscoveryDevicePortInfoList(deviceGuid, ports.Select(p => DiscoveryDevicePortInfo.CreateDiscoveryDevicePortInfo(deviceGuid, p.Port, TcpProtocol, (int)p.Availability)).ToList());
                    addressesDone++;
                }

                DateTime ended = DateTime.Now;
                int runID = (store.GetMaxRunID() ?? 0) + 1;
                store.InsertDiscoveryScanResult(DiscoveryScanResult.CreateDiscoveryScanResult(runID, started, ended, (int)(ended - started).TotalSeconds));
                logger.Info("ActionNwkScan: run " + runID + " scanned " + ips.Count + " addresses, " + icmpAnswers.Count + " answered ICMP");
            }
            DeviceFactory.Instance().LoadDevices();
        }
    }
}
