using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// Command for one device. The settings object is kept by reference.
    /// </summary>
    [Serializable]
    public class AMTSetTCPIPSettingsOnTargetDevice : CommandData
    {
        private int deviceID;
        public int DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        private TCPIPSettingsForAMTDevice tcpipSettings;
        public TCPIPSettingsForAMTDevice TCPIPSettings
        {
            get { return tcpipSettings; }
            set { tcpipSettings = value; }
        }

        public AMTSetTCPIPSettingsOnTargetDevice(int deviceid, TCPIPSettingsForAMTDevice tcpipsettings)
        {
            this.DeviceID = deviceid;
            this.TCPIPSettings = tcpipsettings;
        }
        public AMTSetTCPIPSettingsOnTargetDevice()
        { }
    }

    /// <summary>
    /// Addresses are kept as unvalidated strings.
    /// </summary>
    [Serializable]
    public class TCPIPSettingsForAMTDevice
    {
        private bool dhcpEnabed;
        public bool DHCPEnabled
        {
            get { return dhcpEnabed; }
            set { dhcpEnabed = value; }
        }

        private string localIPAddress;
        public string LocalIPAddress
        {
            get { return localIPAddress; }
            set { localIPAddress = value; }
        }

        private string subnetMask;
        public string SubnetMask
        {
            get { return subnetMask; }
            set { subnetMask = value; }
        }

        private string defaultGateway;
        public string DefaultGateway
        {
            get { return defaultGateway; }
            set { defaultGateway = value; }
        }

        private string primaryDNS;
        public string PrimaryDNS
        {
            get { return primaryDNS; }
            set { primaryDNS = value; }
        }

        private string secondaryDNS;
        public string SecondaryDNS
        {
            get { return secondaryDNS; }
            set { secondaryDNS = value; }
        }

        private string domainName;
        public string DomainName
        {
            get { return domainName; }
            set { domainName = value; }
        }

        public TCPIPSettingsForAMTDevice()
        { }
    }

    /// <summary>
    /// The constructors always create a fresh list, so it is never null unless a caller sets it. A
    /// null argument throws.
    /// </summary>
    [Serializable]
    public class AllInterfaceDescriptorsForDevice
    {
        private List<InterfaceDecriptorForNIC> allInterfaceDescriptors;
        public List<InterfaceDecriptorForNIC> AllInterfaceDescriptors
        {
            get { return allInterfaceDescriptors; }
            set { allInterfaceDescriptors = value; }
        }

        public AllInterfaceDescriptorsForDevice()
        {
            allInterfaceDescriptors = new List<InterfaceDecriptorForNIC>();            
        }

        public AllInterfaceDescriptorsForDevice(List<InterfaceDecriptorForNIC> interfaceList)
        {
            allInterfaceDescriptors = new List<InterfaceDecriptorForNIC>();
            foreach (InterfaceDecriptorForNIC interfaceDescriptorItem in interfaceList)
            {
                this.allInterfaceDescriptors.Add(interfaceDescriptorItem);
            }            
        }

    }
}
