using System.Collections.Generic;
using System.Net;
using LANRITOR.Common;
using System.Net.NetworkInformation;

namespace LANRITOR.NetworkTools.Dns
{
    /// <summary>
    /// Thin wrappers over System.Net.Dns. Lookup failures reach the caller as exceptions.
    /// </summary>
    public class DefaultDnsProvider : IDnsProvider, IProtocolProvider
    {
   
        /// <summary>
        /// Same as GetHostEntry. An address string leads to a reverse lookup.
        /// </summary>
        public IPHostEntry GetHostByAddress(string ipAddress)
        {
            return System.Net.Dns.GetHostEntry(ipAddress);
        }

        public IPHostEntry GetHostEntry(string ipAddress)
        {
            return System.Net.Dns.GetHostEntry(ipAddress);
        }

        public IPHostEntry GetHostByName(string hostName)
        {
            return System.Net.Dns.GetHostEntry(hostName);
        }

        /// <summary>
        /// Runs PTR records only, through the Windows DNS API and not the .NET resolver. Only
        /// Windows is supported.
        /// </summary>
        public List<string> GetHostNames(string ipAddress )
        {
            return DnsApi.ReverseLookup(ipAddress);
        }

        /// <summary>
        /// Resolves a host name or IP address to an IPAddress instance.
        /// </summary>
        /// <param name="hostName">A host name or IP address to resolve.</param>
        /// <returns>An IPAddress representation of the supplied host.</returns>
        public IPAddress[] GetHostAddresses(string hostName)
        {
            // A string that is already an IP address comes back as that address without a DNS
            // query.
            return System.Net.Dns.GetHostAddresses(hostName);
        }
    }

    public class DefaultDnsProtocolProviderFactory : ProtocolProviderFactory<DefaultDnsProvider>
    {
        public override DefaultDnsProvider CreateProvider()
        {
            return new DefaultDnsProvider();
        }
    }
}
