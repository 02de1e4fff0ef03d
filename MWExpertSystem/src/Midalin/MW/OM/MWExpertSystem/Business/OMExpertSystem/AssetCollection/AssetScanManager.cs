using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using LANRITOR.Common;
using LANRITOR.Common.Snmp;
using LANRITOR.ExpertSystem.Factories;
using LANRITOR.NetworkTools.RemoteCommand;
using LANRITOR.NetworkTools.Snmp;
using LANRITOR.NetworkTools.Wmi;
using log4net;
using Midalin.MW.OM.DataAccess.Discovery;
using NetToolWorks.Snmp;

namespace Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.AssetCollection
{
    /// <summary>
    /// The asset scan of the managed devices: for each device that is up, at its best IP, what
    /// SNMP (the system group and the interfaces' MACs, with the site's communities), SSH (with
    /// the site's SSH credentials) and WMI (where its port answers) can read, stored through the
    /// Discovery store.
    /// </summary>
    public class AssetScanManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(AssetScanManager));

        public static readonly AssetScanManager Instance = new AssetScanManager();

        private const string SystemGroupOid = "1.3.6.1.2.1.1";
        private const string SysDescrOid = "1.3.6.1.2.1.1.1.0";
        private const string SysNameOid = "1.3.6.1.2.1.1.5.0";
        private const string IfPhysAddressOid = "1.3.6.1.2.1.2.2.1.6";
        private const string SshInventoryCommand = "uname -n; uname -sr; cat /proc/uptime; cat /sys/class/net/*/address";

        public void StartScanOfAllDevices()
        {
            logger.Info("Asset scan of all managed devices started");
            NetworkScanConfigDbProvider settings = new NetworkScanConfigDbProvider();
            List<AuthenticationCredentials> communities = settings.GetSiteCredentials("SNMP");
            List<AuthenticationCredentials> sshCredentials = settings.GetSiteCredentials("SSH");
            using (IDiscoveryDbProvider store = new DiscoveryAdoNetDbProvider())
            {
                foreach (Device device in DeviceFactory.Instance().GetDevices().Where(d => d.IsUp))
                {
                    string ip = device.GetBestIP().IPString;
                    CollectSnmp(store, device.DeviceGuid, ip, communities);
                    CollectSsh(store, device.DeviceGuid, ip, sshCredentials);
                    CollectWmi(store, device.DeviceGuid, ip);
                }
            }
            logger.Info("Asset scan of all managed devices done");
        }

        private static string Text(object value)
        {
            byte[] bytes = value as byte[];
            return bytes == null ? Convert.ToString(value, CultureInfo.InvariantCulture) : Encoding.ASCII.GetString(bytes);
        }

        private static void CollectSnmp(IDiscoveryDbProvider store, Guid deviceGuid, string ip, List<AuthenticationCredentials> communities)
        {
            foreach (AuthenticationCredentials community in communities)
            {
                try
                {
                    using (SnmpManager manager = SnmpManagerFactory.Instance().CreateSNMPManager(MwSnmpVersion.SnmpVersion2c, new SNMPAuthenticationOptions12c { Community = community.UserName }))
                    {
                        DiscoveryDeviceSnmpData data = DiscoveryDeviceSnmpData.CreateDiscoveryDeviceSnmpData(deviceGuid);
                        foreach (SnmpVariable variable in manager.GetTableOIDs(ip, new[] { SystemGroupOid })[SystemGroupOid])
                        {
                            string value = Text(variable.Value);
                            data.Oids.Add(DiscoveryDeviceSnmpOid.CreateDiscoveryDeviceSnmpOid(deviceGuid, variable.ObjectIdentifier, value));
                            if (variable.ObjectIdentifier == SysDescrOid)
                                data.SysDescr = value;
                            else if (variable.ObjectIdentifier == SysNameOid)
                                data.SysName = value;
                        }
                        try
                        {
                            foreach (SnmpVariable variable in manager.GetTableOIDs(ip, new[] { IfPhysAddressOid })[IfPhysAddressOid])
                            {
                                byte[] mac = variable.Value as byte[];
                                if (mac != null && mac.Length == 6 && mac.Any(b => b != 0))
                                    data.NetworkAdapters.Add(DiscoveryDeviceSnmpNetworkAdapter.CreateDiscoveryDeviceSnmpNetworkAdapter(deviceGuid, Utils.GetHexString(mac)));
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Debug("Asset scan: no SNMP interfaces at " + ip + ": " + ex.Message);
                        }
                        data.NetworkAdapters = data.NetworkAdapters.GroupBy(a => a.MacAddress).Select(g => g.First()).ToList();
                        store.SaveDiscoveryDeviceSnmpData(data);
                        logger.Info("Asset scan: SNMP system group of " + ip + " stored (" + data.SysName + ")");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    logger.Info("Asset scan: SNMP at " + ip + " did not answer the community: " + ex.Message);
                }
            }
        }

        private static void CollectSsh(IDiscoveryDbProvider store, Guid deviceGuid, string ip, List<AuthenticationCredentials> credentials)
        {
            foreach (AuthenticationCredentials credential in credentials)
            {
                try
                {
                    string stdOut, stdErr;
                    int retCode;
                    new RemoteCommandProviderFactory().CreateProvider().ExecuteCommand(ip, credential.UserName, Utils.AsymmetricDecryptStringAndLogErrors(credential.Password),
                        SshInventoryCommand, out stdOut, out stdErr, out retCode);
                    string[] lines = stdOut.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();
                    DiscoveryDeviceSshData data = DiscoveryDeviceSshData.CreateDiscoveryDeviceSshData(deviceGuid);
                    data.MachineName = lines[0];
                    data.OSString = lines[1];
                    data.LastBootTime = DateTime.Now.AddSeconds(-double.Parse(lines[2].Split(' ')[0], CultureInfo.InvariantCulture));
                    foreach (string mac in lines.Skip(3).Select(m => m.ToUpperInvariant()).Where(m => m != "00:00:00:00:00:00").Distinct())
                        data.NetworkAdapters.Add(DiscoveryDeviceSshNetworkAdapter.CreateDiscoveryDeviceSshNetworkAdapter(deviceGuid, mac));
                    store.SaveDiscoveryDeviceSshData(data);
                    logger.Info("Asset scan: SSH data of " + ip + " stored (" + data.MachineName + ")");
                    return;
                }
                catch (Exception ex)
                {
                    logger.Info("Asset scan: SSH at " + ip + " as " + credential.UserName + " failed: " + ex.Message);
                }
            }
        }

        private static void CollectWmi(IDiscoveryDbProvider store, Guid deviceGuid, string ip)
        {
            DefaultWmiProvider wmi = new RawWmiProtocolProviderFactory().CreateProvider();
            if (!wmi.TestWmiPort(ip))
            {
                logger.Info("Asset scan: no WMI port at " + ip);
                return;
            }
            try
            {
                using (WmiSession session = wmi.Connect(ip))
                {
                    DataRow system = wmi.ExecuteWmiQuery(session, new WmiQuery("SELECT Name, Manufacturer, Model, Domain, DomainRole FROM Win32_ComputerSystem")).Tables[0].Rows[0];
                    DataRow os = wmi.ExecuteWmiQuery(session, new WmiQuery("SELECT Caption, Version FROM Win32_OperatingSystem")).Tables[0].Rows[0];
                    DiscoveryDeviceWmiData data = DiscoveryDeviceWmiData.CreateDiscoveryDeviceWmiData(deviceGuid, true, false);
                    data.MachineName = system["Name"] as string;
                    data.Manufacturer = system["Manufacturer"] as string;
                    data.Model = system["Model"] as string;
                    data.Domain = system["Domain"] as string;
                    data.DomainRole = Convert.ToByte(system["DomainRole"]);
                    data.OperatingSystemName = os["Caption"] as string;
                    data.OperatingSystemVersion = os["Version"] as string;
                    store.SaveDiscoveryDeviceWmiData(data);
                    logger.Info("Asset scan: WMI data of " + ip + " stored (" + data.MachineName + ")");
                }
            }
            catch (Exception ex)
            {
                logger.Info("Asset scan: WMI at " + ip + " failed: " + ex.Message);
            }
        }
    }
}
