using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// A device as the host hands it to a service module: its identifier, DNS name and IP addresses.
    /// </summary>
    [Serializable]
    public class Device
    {
        internal DeviceIdentifier _ident;
        internal string _dnsName;
        internal List<IPAddress> _ipAddresses = new List<IPAddress>();

        public DeviceIdentifier Ident { get { return _ident; } }

        public string DnsName { get { return _dnsName; } }

        public ReadOnlyCollection<IPAddress> IPAddresses { get { return _ipAddresses.AsReadOnly(); } }

        internal Device(DeviceIdentifier ident)
        {
            _ident = ident;
        }
    }

    /// <summary>
    /// Contains a globally unique identifier for a device.
    /// </summary>
    [Serializable]
    public struct DeviceIdentifier
    {
        internal Guid guid;

        internal DeviceIdentifier(Guid guid)
        {
            this.guid = guid;
        }

        public static bool operator ==(DeviceIdentifier a, DeviceIdentifier b) { return a.guid == b.guid; }

        public static bool operator !=(DeviceIdentifier a, DeviceIdentifier b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is DeviceIdentifier && ((DeviceIdentifier)obj).guid == guid; }

        public override int GetHashCode() { return guid.GetHashCode(); }

        public override string ToString() { return guid.ToString(); }
    }
}
