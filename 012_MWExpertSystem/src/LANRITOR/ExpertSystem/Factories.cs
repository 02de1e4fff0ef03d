using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using LANRITOR.ExpertSystem.ActionManagers;

namespace LANRITOR.ExpertSystem.Factories
{
    /// <summary>
    /// Creates the engine's action managers when the Manager starts and tells the service once
    /// they are loaded.
    /// </summary>
    public class ActionManagerFactory
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ActionManagerFactory instance = new ActionManagerFactory();

        public event EventHandler ActionManagersLoaded;

        public static ActionManagerFactory Instance()
        {
            return instance;
        }

        public void LoadActionManagers()
        {
            ActionNwkScan.Instance();
            ActionSCCommands.Instance();
            logger.Info("Action managers loaded");
            EventHandler handler = ActionManagersLoaded;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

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

    public class DeviceFactory
    {
        private static readonly DeviceFactory instance = new DeviceFactory();
        private readonly List<Device> devices = new List<Device>();

        public static DeviceFactory Instance()
        {
            return instance;
        }

        public List<Device> GetDevices()
        {
            lock (devices)
            {
                return new List<Device>(devices);
            }
        }
    }
}
