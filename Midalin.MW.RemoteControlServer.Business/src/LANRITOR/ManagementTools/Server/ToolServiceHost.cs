/*
 * Hosts the WCF service implemented by WindowsServiceManagement on a caller-supplied binding and
 * port. Start builds a ServiceHost with a localhost HTTP base address, turns on HTTP GET metadata,
 * adds one endpoint whose address comes from the injected resolver, and then opens the host. Stop
 * closes that same host, so Start must run first.
 */
using LANRITOR.ManagementTools.Entities;
using LANRITOR.ManagementTools.Server.Common;
using LANRITOR.ManagementTools.Server.WindowsServices;
using log4net;
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace LANRITOR.ManagementTools.Server
{

    [Export(typeof(IToolServiceHost))]
    public class ToolServiceHost : IToolServiceHost
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        ServiceHost host;

        LANRITOR.ManagementTools.Server.Common.IServiceAddressResolver serviceLocator;

        [ImportingConstructor]
        public ToolServiceHost(LANRITOR.ManagementTools.Server.Common.IServiceAddressResolver serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void Start(System.ServiceModel.Channels.Binding binding, int port)
        {
            var httpBaseAddress = "http://localhost:" + port + "/IWindowsServiceManagementMetadata";

            // Create instance of ServiceHost
            host = new ServiceHost(typeof(WindowsServiceManagement), new Uri(httpBaseAddress));

            //Behaviours

            ServiceMetadataBehavior behaviour = host.Description.Behaviors.Find<ServiceMetadataBehavior>();

            // An existing metadata behavior is reused, so only a newly created one has to be added
            // below.
            if (behaviour == null)
            {
                behaviour = new ServiceMetadataBehavior();
            }

            behaviour.HttpGetEnabled = true;
            MetadataPolicy.UsePolicy15(behaviour);
            if (!host.Description.Behaviors.Contains(behaviour))
                host.Description.Behaviors.Add(behaviour);

            // The endpoint address comes from the resolver for the same port, not from the base
            // address.
            host.AddServiceEndpoint(typeof(LANRITOR.ManagementTools.Entities.IWindowsServiceManagement), binding, serviceLocator.GetEndpointAddress(typeof(LANRITOR.ManagementTools.Entities.IWindowsServiceManagement), port));

            //Start Service
            host.Open();
            logger.Info("Metadata Url: " + httpBaseAddress);
        }

        public void Stop()
        {
            // The host stays null until Start has run.
            this.host.Close();
        }
    }
}
