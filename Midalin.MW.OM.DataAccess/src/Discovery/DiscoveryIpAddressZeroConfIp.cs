/*
 * Holds one IP address entry for a discovered service, as four string properties filled in by a
 * static factory method. Every property carries PkMember. Address, ServiceName and HostName also
 * carry ParentTablePkMember, and they match the three PkMember properties of
 * DiscoveryIpAddressZeroConfResponse, whose IPs list holds objects of this type.
 */
using System.Diagnostics;

using LANRITOR.Common.DbMetadata;
using LANRITOR.DataAccess.Sql;
using log4net;

namespace Midalin.MW.OM.DataAccess.Discovery
{
    [AllowsSelectStar]
    public class DiscoveryIpAddressZeroConfIp
    {
        /// <summary>
        /// Leaves every property null until it is assigned.
        /// </summary>
        public DiscoveryIpAddressZeroConfIp()
        {
        }

        /// <summary>
        /// Copies each argument into its matching property without checking it, so null or empty
        /// strings are stored as given.
        /// </summary>
        public static DiscoveryIpAddressZeroConfIp CreateDiscoveryIpAddressZeroConfIp(string address, string serviceName, string ip, string hostName)
        {
            DiscoveryIpAddressZeroConfIp discoveryIpAddressZeroConfIp = new DiscoveryIpAddressZeroConfIp();
            discoveryIpAddressZeroConfIp.Address = address;
            discoveryIpAddressZeroConfIp.ServiceName = serviceName;
            discoveryIpAddressZeroConfIp.Ip = ip;
            discoveryIpAddressZeroConfIp.HostName = hostName;
            return discoveryIpAddressZeroConfIp;
        }

        /// <summary>
        /// DebuggerBrowsable Never hides the backing field in debugger windows, so only the
        /// property is shown.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string address;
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
        [ParentTablePkMember]
        public string ServiceName
        {
            get { return this.serviceName; }
            set { this.serviceName = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string ip;
        /// <summary>
        /// Ip is the only key part without ParentTablePkMember, so it is the one part not shared
        /// with the parent response.
        /// </summary>
        [PkMember]
        public string Ip
        {
            get { return this.ip; }
            set { this.ip = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string hostName;
        [PkMember]
        [ParentTablePkMember]
        public string HostName
        {
            get { return this.hostName; }
            set { this.hostName = value; }
        }
    }

}
