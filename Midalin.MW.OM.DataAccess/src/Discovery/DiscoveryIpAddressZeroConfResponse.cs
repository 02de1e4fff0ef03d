/*
 * Holds one discovered service at an address: three key strings, a port, and two child lists of IP
 * entries and property entries. The children repeat this object's Address, ServiceName and
 * HostName as their ParentTablePkMember properties. The factory method starts both lists empty, so
 * callers can add children right away. The parameterless constructor leaves the lists null.
 */
using System.Collections.Generic;
using System.Diagnostics;

using LANRITOR.Common.DbMetadata;
using LANRITOR.DataAccess.Sql;
using log4net;

namespace Midalin.MW.OM.DataAccess.Discovery
{
    [AllowsSelectStar]
    public class DiscoveryIpAddressZeroConfResponse
    {
        /// <summary>
        /// Unlike the factory, this leaves IPs and Properties null, so code using this constructor
        /// must assign both lists before adding to them.
        /// </summary>
        public DiscoveryIpAddressZeroConfResponse()
        {
        }

        /// <summary>
        /// Stores the arguments without checks and gives each new object its own pair of empty
        /// lists, so instances never share child collections.
        /// </summary>
        public static DiscoveryIpAddressZeroConfResponse CreateDiscoveryIpAddressZeroConfResponse(string address, string serviceName, string hostName, int port)
        {
            DiscoveryIpAddressZeroConfResponse discoveryIpAddressZeroConfResponse = new DiscoveryIpAddressZeroConfResponse();
            discoveryIpAddressZeroConfResponse.Address = address;
            discoveryIpAddressZeroConfResponse.ServiceName = serviceName;
            discoveryIpAddressZeroConfResponse.HostName = hostName;
            discoveryIpAddressZeroConfResponse.Port = port;
            discoveryIpAddressZeroConfResponse.IPs = new List<DiscoveryIpAddressZeroConfIp>();
            discoveryIpAddressZeroConfResponse.Properties = new List<DiscoveryIpAddressZeroConfProperty>();
            return discoveryIpAddressZeroConfResponse;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string address;
        /// <summary>
        /// Address is the only key part here that is also marked ParentTablePkMember; ServiceName
        /// and HostName carry only PkMember.
        /// </summary>
        [PkMember]
        [ParentTablePkMember]
        public string Address
        {
            get { return this.address; }
            set { this.address = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string serviceName;
        [PkMember]
        public string ServiceName
        {
            get { return this.serviceName; }
            set { this.serviceName = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string hostName;
        [PkMember]
        public string HostName
        {
            get { return this.hostName; }
            set { this.hostName = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int port;
        /// <summary>
        /// Not part of the key; it stays 0 when the object comes from the parameterless
        /// constructor.
        /// </summary>
        public int Port
        {
            get { return this.port; }
            set { this.port = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<DiscoveryIpAddressZeroConfIp> ips;
        /// <summary>
        /// Nothing here checks that each entry's Address, ServiceName and HostName equal this
        /// object's own values. The setter replaces the whole list and accepts null.
        /// </summary>
        public List<DiscoveryIpAddressZeroConfIp> IPs
        {
            get { return this.ips; }
            set { this.ips = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<DiscoveryIpAddressZeroConfProperty> properties;
        /// <summary>
        /// As with IPs, the entries' parent key values are not checked against this object, and the
        /// setter accepts any list, including null.
        /// </summary>
        public List<DiscoveryIpAddressZeroConfProperty> Properties
        {
            get { return this.properties; }
            set { this.properties = value; }
        }
    }

}
