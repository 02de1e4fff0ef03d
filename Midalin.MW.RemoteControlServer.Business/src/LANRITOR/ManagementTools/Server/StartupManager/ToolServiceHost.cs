/*
 * Exported through MEF as the IToolServiceHost, it hosts the StartupManager WCF service. Start
 * opens a ServiceHost whose localhost base address serves metadata over HTTP GET and whose
 * IStartupManager endpoint address comes from the injected resolver. Stop closes that host, so
 * Start must run first because host is only set there.
 */
using System.Reflection;
using LANRITOR.ManagementTools.Entities;
using log4net;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using LANRITOR.ManagementTools.Server.Common;
using System.ComponentModel.Composition;
using System.ServiceModel.Description;

namespace LANRITOR.ManagementTools.Server.StartupManager
{
    [Export(typeof(IToolServiceHost))]
    public class ToolServiceHost:IToolServiceHost
    {
        ServiceHost host;
        private IServiceAddressResolver serviceLocator;

        [ImportingConstructor]
        public ToolServiceHost(IServiceAddressResolver serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void Start(System.ServiceModel.Channels.Binding binding,int port)
        {
            string uri = string.Format("http://localhost:{0}/IStartupManagerMetadata",port);
            host = new ServiceHost(typeof (StartupManager), new Uri(uri));
            ServiceMetadataBehavior smb = host.Description.Behaviors.Find<ServiceMetadataBehavior>();

            // Reuses a metadata behavior already in the description, or else creates one that is
            // added below.
            if (smb == null)
            {
                smb = new ServiceMetadataBehavior();
            }

            //to expose metadata over HTTP GET...
            smb.HttpGetEnabled = true;
            MetadataPolicy.UsePolicy15(smb);
            // The check keeps an existing behavior from being added a second time to the
            // type-keyed collection.
            if (!host.Description.Behaviors.Contains(smb))
                host.Description.Behaviors.Add(smb);

            //Add a service endpoint
            host.AddServiceEndpoint(typeof(IStartupManager), binding, serviceLocator.GetEndpointAddress(typeof(IStartupManager), port));

            host.Open();
            logger.Info("Metadata Url: " + uri);
        }

        public void Stop()
        {
            host.Close();
        }
    }
}
