/*
 * Abstract base for subnet contracts, where each subnet carries a Guid, a tag and an exclusion
 * flag. Subclasses supply the Type name and the address count, and they can use the protected
 * range helper here to count the addresses between two IPv4 endpoints.
 */
using System;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;

using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public abstract class Subnet : ISubnet
    {
        [DataMember]
        public Guid SubnetGuid { get; set; }

        [DataMember]
        public string Tag { get; set; }

        [DataMember]
        public bool Excluded { get; set; }

        public abstract string Type { get; }

        public abstract long GetIpAddressCount();

        protected long GetIpAddressCountForRange(IPAddress startIpAddress, IPAddress endIpAddress)
        {
            var ipUints = new[] { startIpAddress, endIpAddress }.Select(x => x.ToString().Split('.').Select(Int64.Parse).Aggregate((c, d) => (c * 256) + d));

            return Math.Abs((ipUints.Aggregate((e, f) => e - f))) + 1;
        }
    }
}
