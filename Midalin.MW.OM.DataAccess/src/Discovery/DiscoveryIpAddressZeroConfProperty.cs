/*
 * Holds one named property value reported for a discovered service, keyed by four strings and
 * built by a static factory method. Address, ServiceName and HostName carry ParentTablePkMember,
 * and they match the key properties of DiscoveryIpAddressZeroConfResponse, whose Properties list
 * holds objects of this type. PropertyName completes the key, and PropertyValue is the only
 * non-key data.
 */
using System.Diagnostics;

using LANRITOR.Common.DbMetadata;
using LANRITOR.DataAccess.Sql;
using log4net;

namespace Midalin.MW.OM.DataAccess.Discovery
{
    [AllowsSelectStar]
    public class DiscoveryIpAddressZeroConfProperty
    {
        /// <summary>
        /// Leaves all five properties null until they are assigned.
        /// </summary>
        public DiscoveryIpAddressZeroConfProperty()
        {
        }

        /// <summary>
        /// The parameter order differs from the order the properties are declared in: propertyName
        /// comes third and hostName fourth. Callers passing arguments by position must follow this
        /// signature. Values are stored without any checks.
        /// </summary>
        public static DiscoveryIpAddressZeroConfProperty CreateDiscoveryIpAddressZeroConfProperty(string address, string serviceName, string propertyName, string hostName, string propertyValue)
        {
            DiscoveryIpAddressZeroConfProperty discoveryIpAddressZeroConfProperty = new DiscoveryIpAddressZeroConfProperty();
            discoveryIpAddressZeroConfProperty.Address = address;
            discoveryIpAddressZeroConfProperty.ServiceName = serviceName;
            discoveryIpAddressZeroConfProperty.PropertyName = propertyName;
            discoveryIpAddressZeroConfProperty.HostName = hostName;
            discoveryIpAddressZeroConfProperty.PropertyValue = propertyValue;
            return discoveryIpAddressZeroConfProperty;
        }

        /// <summary>
        /// Hidden from debugger windows so only the property shows.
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
        private string propertyName;
        /// <summary>
        /// PropertyName is the only key part not marked as a parent key, so it alone tells apart
        /// entries that share the same address, service and host.
        /// </summary>
        [PkMember]
        public string PropertyName
        {
            get { return this.propertyName; }
            set { this.propertyName = value; }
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
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string propertyValue;
        /// <summary>
        /// Carries no key attribute, unlike every other property here.
        /// </summary>
        public string PropertyValue
        {
            get { return this.propertyValue; }
            set { this.propertyValue = value; }
        }
    }

}
