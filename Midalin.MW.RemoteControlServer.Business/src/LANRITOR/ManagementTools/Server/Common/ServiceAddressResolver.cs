using System;
using System.ComponentModel.Composition;
using System.Configuration;

namespace LANRITOR.ManagementTools.Server.Common
{
    public interface IServiceAddressResolver
    {
        int ServicesPort { get; }

        string GetEndpointAddress(Type contractType, int port);

        string GetEndpointAddress(string contractName, int port);
    }

    /// <summary>
    /// Tool services listen on http://localhost:{ServicesPort}/{contract name less a trailing "Service"}, the stem of
    /// each host's metadata address ({stem}Metadata or {stem}ServiceMetadata): Mono's HTTP transport serves a host's
    /// metadata through its endpoint's listener only where the endpoint's path begins the metadata's, else it opens a
    /// second listener on the port. The port comes from the appSetting "ServicesPort" (default 8733).
    /// </summary>
    [Export(typeof(IServiceAddressResolver))]
    public class ServiceAddressResolver : IServiceAddressResolver
    {
        private const int DefaultServicesPort = 8733;

        public int ServicesPort
        {
            get
            {
                int port;
                return int.TryParse(ConfigurationManager.AppSettings["ServicesPort"], out port) ? port : DefaultServicesPort;
            }
        }

        public string GetEndpointAddress(Type contractType, int port)
        {
            return GetEndpointAddress(contractType.Name, port);
        }

        public string GetEndpointAddress(string contractName, int port)
        {
            if (contractName.EndsWith("Service", StringComparison.Ordinal))
            {
                contractName = contractName.Substring(0, contractName.Length - "Service".Length);
            }
            return "http://localhost:" + port + "/" + contractName;
        }
    }
}
