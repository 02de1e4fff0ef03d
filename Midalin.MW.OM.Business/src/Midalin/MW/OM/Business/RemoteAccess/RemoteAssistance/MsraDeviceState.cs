using System.Collections.Generic;

namespace Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance
{
    /// <summary>
    /// Represents the state of a device (its IP address) before and
    /// after a Remote Assistance session has been created.
    /// </summary>
    public class MsraDeviceState
    {
        private string ipAddress;
        public bool HasFirewallChanges;
        public string FirewallScriptName;
        private List<MsraRegistryEntry> registryState;

        /// <summary>
        /// Constructs an MsraDeviceState object.
        /// </summary>
        /// <param name="ipAddress">The IP address of the device being queried.</param>
        public MsraDeviceState(string ipAddress)
        {
            this.ipAddress = ipAddress;
            registryState = new List<MsraRegistryEntry>();
        }

        /// <summary>
        /// Gets the IP address of the device with which this state belongs.
        /// </summary>
        public string IPAddress
        {
            get
            {
                return ipAddress;
            }
        }

        /// <summary>
        /// Gets/sets the list of pre-existing registry entries on the subject device.
        /// </summary>
        public List<MsraRegistryEntry> RegistryState
        {
            get
            {
                return registryState;
            }
            set
            {
                registryState = value;
            }
        }
    }

    /// <summary>
    /// Represents a pre-existing registry entry previously on a device, and what it
    /// should have been set to.
    /// </summary>
    public class MsraRegistryEntry
    {
        public uint Value;
        public string Key;
        public string Path;
        public bool Changed;
    }
}
