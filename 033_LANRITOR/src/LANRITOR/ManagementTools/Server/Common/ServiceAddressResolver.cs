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
    /// Tool services listen on http://localhost:{ServicesPort}/{contract name}. The port comes from
    /// the appSetting "ServicesPort" (default 8733).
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
            return "http://localhost:" + port + "/" + contractName;
        }
    }
}
