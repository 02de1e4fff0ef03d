using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LANRITOR.Sdk.Data.DataAccess;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Contains device information such as the DNS name, IP
    /// addresses associated with it, as well as operational status.
    /// </summary>
    [Serializable]
    public class Device
    {  
        /// <summary>
        /// Contains the <see cref="DeviceIdentifier"/> for this device.
        /// </summary>
        internal DeviceIdentifier _ident;        
        
        /// <summary>
        /// Contains the device ID that is associated with this object.
        /// </summary>
        internal Guid _deviceGuid;

        /// <summary>
        /// Contains the IP address information associated with this device.
        /// </summary>
        internal List<IPAddressInfo> _IPAddressInfo;

        /// <summary>
        /// Contains the DNS names that are associated with this device.
        /// </summary>
        internal List<string> _dnsNames;

        /// <summary>
        /// Contains the <see cref="DeviceStatus"/> of this device.
        /// </summary>
        internal DeviceStatus _status;

        /// <summary>
        /// Contains a value indicating whether this device is managed or not.
        /// </summary>        
        internal bool _isManaged;

        /// <summary>
        /// Gets the <see cref="DeviceIdentifier"/> associated with this device.
        /// </summary>
        public DeviceIdentifier Ident
        {
            get
            {
                return _ident;
            }
        }

        /// <summary>
        /// Gets the IP address information associated with this device.
        /// </summary>
        public ReadOnlyCollection<IPAddressInfo> IPAddressInfo
        {
            get
            {
                return this._IPAddressInfo.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the DNS names associated with this device.
        /// </summary>
        public List<string> DnsNames
        {
            get
            {
                return _dnsNames;
            }
        }

        /// <summary>
        /// Gets the operation status associated with this device.
        /// </summary>
        public DeviceStatus Status
        {
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this device is actively
        /// managed by the system.
        /// </summary>
        public bool IsManaged
        {
            get
            {
                return _isManaged;
            }
        }

        /// <overloads>Compares an object instance for equality</overloads>
        /// <summary>
        /// Returns a value that indicates whether two <see cref="Device"/> 
        /// instances are equal.
        /// </summary>
        /// <param name="a">The left side parameter.</param>
        /// <param name="b">The right side parameter.</param>
        /// <returns>
        /// If each instance represents the same or null, returns true.
        /// Otherwise, returns false.
        /// </returns>
        public static bool operator ==(Device a, Device b)
        {
            // If both are null, or both are same instance, return true.
            if (Object.ReferenceEquals(a, b)) {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null)) {
                return false;
            }

            // Return true if the fields match:            
            return (a._deviceGuid == b._deviceGuid);
        }

        /// <summary>
        /// Returns a value that indicates whether two <see cref="Device"/> 
        /// instances are not equal.
        /// </summary>
        /// <param name="a">The left side parameter.</param>
        /// <param name="b">The right side parameter.</param>
        /// <returns>
        /// If the left and right each contain different objects, returns true. 
        /// If they are both references to the same object or null,
        /// returns false.
        /// </returns>
        public static bool operator !=(Device a, Device b)
        {
            return !(a == b);
        }

        /// <overloads>Compares this object for equality with another object</overloads>
        /// <summary>
        /// Checks whether the specified object contains the 
        /// same reference as this object.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns>
        /// If the two instances contain the same reference,
        /// or both contain null, returns true.
        /// Otherwise, returns false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // If parameter is null, return false.
            if (obj == null) {
                return false;
            }

            // If parameter cannot be cast to Device, return false.
            Device p = obj as Device;
            if ((object)p == null) {
                return false;
            }

            // Return true if the fields match:
            return (_deviceGuid == p._deviceGuid);
        }

        /// <summary>
        /// Checks whether the current <see cref="Device"/> matches the
        /// specified <see cref="Device"/>.
        /// </summary>
        /// <param name="d">The <see cref="Device"/> to compare this 
        /// instance to.</param>
        /// <returns>
        /// True if the two instances contain the same reference, 
        /// or both contain null. Otherwise, returns false.
        /// </returns>
        public bool Equals(Device d)
        {
            // If parameter is null, return false:
            if ((object)d == null) {
                return false;
            }

            // Return true if the objects have the same value:
            return (this._deviceGuid == d._deviceGuid);
        }

        /// <summary>
        /// Uses the 32-bit unsigned hash value of the underlying GUID
        /// to hash this object.
        /// </summary>
        /// <returns>The hash value for this <see cref="Device"/>.</returns>
        public override int GetHashCode()
        {
            return this._deviceGuid.GetHashCode();
        }

        /// <summary>
        /// Creates a uninitialized instance of the class with no field 
        /// values set.
        /// </summary>
        internal Device()
        {
            /* Internal to prevent API consumers from instantiating instances */
        }
    }

    /// <summary>
    /// Contains device information such as the device's GUID, DNS name,
    /// IP addresses associated with it, as well as operational status.
    /// </summary>
    [Serializable]
    [Obsolete("Use Device class")]
    public class DeviceInfo
    {
        private List<IPAddressInfo> ipAddresses;

        /// <summary>
        /// Gets the GUID associated with this device.
        /// </summary>
        internal Guid DeviceGuid { get; set; }

        internal DeviceInfo()
        {
            /* Internal to prevent API consumers from instantiating instances */
        }

        internal DeviceInfo(Guid deviceGuid)
        {
            DeviceGuid = deviceGuid;
            ipAddresses = new List<IPAddressInfo>();
        }

        internal List<IPAddressInfo> IPAddresses { set { ipAddresses = value; } }

        /// <summary>
        /// Gets the DNS name associated with the device.
        /// </summary>
        public string DnsName { get; internal set; }

        /// <summary>
        /// Gets the operational status of the device.
        /// </summary>
        public DeviceStatus Status { get; internal set; }

        /// <summary>
        /// Gets the list of IP address information associated with the device.
        /// </summary>
        /// <returns>The available IP address information.</returns>
        public List<IPAddressInfo> GetIPAddresses()
        {
            return new List<IPAddressInfo>(ipAddresses);
        }
    }

    /// <summary>
    /// Contains a globally unique identifier for a device.
    /// </summary>
    [Serializable]
    public struct DeviceIdentifier
    {
        internal Guid guid;

        /// <summary>
        /// Returns a value that indicates whether two 
        /// <see cref="DeviceIdentifier"/> instances are equal.
        /// </summary>
        /// <param name="a">The left side parameter.</param>
        /// <param name="b">The right side parameter.</param>
        /// <returns>
        /// If each instance represents the same or null,
        /// returns true.
        /// Otherwise, returns false.
        /// </returns>
        public static bool operator ==(DeviceIdentifier a, DeviceIdentifier b)
        {
            return (a.guid == b.guid);
        }

        /// <summary>
        /// Returns a value that indicates whether two 
        /// <see cref="DeviceIdentifier"/> instances are not equal.
        /// </summary>
        /// <param name="a">The left side parameter.</param>
        /// <param name="b">The right side parameter.</param>
        /// <returns>
        /// If the left and right each contain a different object, 
        /// returns true.
        /// If they are both refrences to the same object or null, 
        /// returns false.
        /// </returns>
        public static bool operator !=(DeviceIdentifier a, DeviceIdentifier b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // If parameter is null, return false.
            if (obj == null) {
                return false;
            }

            // If parameter cannot be cast to DeviceIdentifier, return false.
            var p = obj as DeviceIdentifier?;
            if (p == null) {
                return false;
            }

            // Return true if the fields match:
            return (p.Value.guid == guid);
        }

        /// <summary>
        /// Checks whether the current <see cref="DeviceIdentifier"/>
        /// matches the specified <see cref="DeviceIdentifier"/>.
        /// </summary>
        /// <param name="d">The <see cref="DeviceIdentifier"/> to 
        /// compare this instance to.</param>
        /// <returns>
        /// True if the two instances contain the same reference,
        /// or both contain null. Otherwise, returns false.
        /// </returns>
        public bool Equals(DeviceIdentifier d)
        {
            // If parameter is null, return false:
            if ((object)d == null) {
                return false;
            }

            // Return true if the objects have the same value:
            return (guid == d.guid);
        }

        /// <summary>
        /// Uses the 32-bit unsigned hash value of the underlying GUID
        /// to hash this object.
        /// </summary>
        /// <returns>The hash value for this <see cref="DeviceIdentifier"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return guid.GetHashCode();
        }

        /// <summary>
        /// Gets a string representation of the underlying GUID.
        /// </summary>
        /// <returns>The string representation of the GUID.</returns>
        public override string ToString()
        {
            return guid.ToString();
        }
    }

    /// <summary>
    /// Contains the IP address and operational status information for
    /// an IP address.
    /// </summary>
    [Serializable]
    public class IPAddressInfo
    {
        /// <summary>
        /// Contains the <see cref="_address"/> associated with this
        /// <see cref="IPAddressInfo"/>.
        /// </summary>
        internal string _address;

        /// <summary>
        /// Contains the <see cref="_macAddress"/> associated with this
        /// <see cref="IPAddressInfo"/>.
        /// </summary>
        internal string _macAddress;

        /// <summary>
        /// Contains the <see cref="_status"/> associated with this
        /// <see cref="IPAddressInfo"/>.
        /// </summary>
        internal IPAddressStatus _status;

        /// <summary>
        /// Gets the IP address associated with this
        /// <see cref="IPAddressInfo"/>.
        /// </summary>
        public string Address
        {
            get
            {
                return _address;
            }
        }

        /// <summary>
        /// Gets the MAC address associated with this
        /// <see cref="IPAddressInfo"/>.
        /// </summary>
        public string MacAddress
        {
            get
            {
                return _macAddress;
            }
        }

        /// <summary>
        /// Gets the status of the IP address associated with this
        /// <see cref="IPAddressInfo"/>.
        /// </summary>
        public IPAddressStatus Status
        {
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// Creates a default instance of the class.
        /// </summary>
        internal IPAddressInfo()
        {
        }
    }

    /// <summary>
    /// Contains VMware specific ConnectionInfo settings.
    /// </summary>
    public class VMwareConnectionInfo : ConnectionInfo
    {
        private string userName;
        private string password;

        /*
         * We don't actually need these right now.
         */
        private Version apiVersion;
        private List<string> ipAddresses;

        /// <summary>
        /// Gets the user name for the ConnectionInfo
        /// </summary>
        public string UserName
        {
            get
            {
                return userName;
            }
        }

        /// <summary>
        /// Gets the password for the ConnectionInfo
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }
        }
        
        /// <param name="userName">The username.</param>
        /// <param name="password">The password</param>
        public VMwareConnectionInfo(string userName, string password)
        {
            this.userName = userName;
            this.password = password;
        }
    }

    /// <summary>
    /// Contains virtualization specific info about a device
    /// </summary>
    [Serializable]
    public class DeviceVirtualizationInfo
    {
        private string name;
        private VirtualizationRole virtualizationRole;

        public string Name
        {
            get
            {
                return name;
            }
        }

        public VirtualizationRole VirtualizationRole
        {
            get
            {
                return virtualizationRole;
            }
        }
        internal DeviceVirtualizationInfo(string name, VirtualizationRole virtualizationRole)
        {
            this.name = name;
            this.virtualizationRole = virtualizationRole;
        }
    }
}
