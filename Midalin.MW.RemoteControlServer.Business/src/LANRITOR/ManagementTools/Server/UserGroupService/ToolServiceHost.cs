/*
 * Hosts UserGroupService as a WCF service. The MEF container builds this host with an address
 * resolver, Start opens a ServiceHost on the given binding and port and publishes metadata over
 * HTTP GET, and Stop closes it. Start must run before Stop, because host is only assigned in
 * Start.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using log4net;
using LANRITOR.ManagementTools.Server.Common;
using LANRITOR.ManagementTools.Server.ServiceInterfaces;

namespace LANRITOR.ManagementTools.Server.UserGroupService
{
    [Export(typeof(IToolServiceHost))]
    public class ToolServiceHost : IToolServiceHost
    {
        private ServiceHost host;
        private IServiceAddressResolver serviceLocator;
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// MEF calls this constructor and supplies the resolver, which is used only when Start adds
        /// the service endpoint.
        /// </summary>
        [ImportingConstructor]
        public ToolServiceHost(IServiceAddressResolver serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void Start(Binding binding, int port)
        {
            string serviceMetadataBaseAddress = "http://localhost:" + port + "/IUserGroupServiceMetadata";
            host = new ServiceHost(
                    typeof(UserGroupService),
                    new Uri[] { new Uri(serviceMetadataBaseAddress) });
            // Reuses an existing metadata behavior if there is one, and adds it only when it is
            // not already present.
            ServiceMetadataBehavior smb = host.Description.Behaviors.Find<ServiceMetadataBehavior>();
            if (smb == null) {
                smb = new ServiceMetadataBehavior();
            }
            smb.HttpGetEnabled = true;
            MetadataPolicy.UsePolicy15(smb);
            if (!host.Description.Behaviors.Contains(smb))
                host.Description.Behaviors.Add(smb);

            // The endpoint address comes from the resolver for the same port and is separate from
            // the metadata base address.
            host.AddServiceEndpoint(
                typeof(IUserGroupService),
                binding,
                serviceLocator.GetEndpointAddress(typeof(IUserGroupService), port));

            // Open has to come after every behavior and endpoint is added, because WCF does not
            // accept changes to the description once the host is open.
            host.Open();
            logger.Info("Metadata Url: " + serviceMetadataBaseAddress);
        }

        public void Stop()
        {
            host.Close();
        }
    }
}
