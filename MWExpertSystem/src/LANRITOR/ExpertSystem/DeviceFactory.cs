using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using Midalin.MW.OM.DataAccess.Discovery;

namespace LANRITOR.ExpertSystem.Factories
{
    /// <summary>
    /// A managed device as the engine knows it; discovery fills the DeviceFactory.
    /// </summary>
    public class Device
    {
        public Guid DeviceGuid { get; set; }
        public int DeviceID { get; set; }
        public bool IsUp { get; set; }
        public DeviceIP BestIP { get; set; }

        public DeviceIP GetBestIP()
        {
            return BestIP;
        }
    }

    public class DeviceIP
    {
        public string IPString { get; set; }
    }

    /// <summary>
    /// The devices the network scan stored (035's Discovery store): a device is up while one of
    /// its addresses answered the last scan, and its best IP is an answering address, the fastest
    /// first.
    /// </summary>
    public class DeviceFactory
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly DeviceFactory instance = new DeviceFactory();
        private readonly List<Device> devices = new List<Device>();
        private bool loaded;

        public static DeviceFactory Instance()
        {
            return instance;
        }

        public List<Device> GetDevices()
        {
            if (!loaded)
            {
                LoadDevices();
            }
            lock (devices)
            {
                return new List<Device>(devices);
            }
        }

        /// <summary>
        /// Reads the devices and their addresses from the Discovery store again.
        /// </summary>
        public void LoadDevices()
        {
            List<Device> read = new List<Device>();
            using (IDiscoveryDbProvider store = new DiscoveryAdoNetDbProvider())
            {
                ILookup<Guid, DiscoveryIpAddress> addresses = store.GetDiscoveryIpAddresses().ToLookup(a => a.DeviceGuid);
                foreach (DiscoveryDevice discoveryDevice in store.GetDiscoveryDevices())
                {
                    DiscoveryIpAddress best = addresses[discoveryDevice.DeviceGuid]
                        .OrderByDescending(a => a.IcmpStatus == true).ThenBy(a => a.IcmpMilliseconds ?? int.MaxValue).FirstOrDefault();
                    read.Add(new Device
                    {
                        DeviceGuid = discoveryDevice.DeviceGuid,
                        IsUp = best != null && best.IcmpStatus == true,
                        BestIP = new DeviceIP { IPString = best == null ? null : best.Address }
                    });
                }
            }
            lock (devices)
            {
                devices.Clear();
                devices.AddRange(read);
                loaded = true;
            }
            logger.Info("DeviceFactory: " + read.Count + " devices loaded");
        }
    }
}
