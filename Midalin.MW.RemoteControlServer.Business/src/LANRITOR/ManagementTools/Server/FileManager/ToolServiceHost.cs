/*
 * Hosts the FileManager WCF service. Start creates a ServiceHost whose HTTP base address on the
 * given port serves metadata, enables HTTP GET metadata publishing, and adds an IFileManager
 * endpoint at the address the injected resolver returns for that port before opening the host.
 * Stop closes that same host, so it relies on Start having run first. MEF exports the class as
 * IToolServiceHost and supplies the resolver through the importing constructor.
 */
using LANRITOR.ManagementTools.Server.Common;
using System;
using System.Linq;
using System.Reflection;
using log4net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ComponentModel.Composition;
using System.ServiceModel.Description;
using LANRITOR.ManagementTools.Entities;

namespace LANRITOR.ManagementTools.Server.FileManager
{
    //we need these for  [ImportingConstructor]
    [Export(typeof(IToolServiceHost))]
    public class ToolServiceHost : IToolServiceHost
    {
        ServiceHost host;
        IServiceAddressResolver serviceLocator;

        [ImportingConstructor]
        public ToolServiceHost(IServiceAddressResolver serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public void Start(Binding binding, int port)
        {
            var mexAddress = string.Concat("http://localhost:", port, "/", "IFileManagerMetadata");
            host = new ServiceHost(typeof(FileManager), new Uri(mexAddress));

            // An existing metadata behavior is reused so that only one instance of that behavior
            // type ends up in the collection.
            var smb = host.Description.Behaviors.Find<ServiceMetadataBehavior>();
            if (smb == null)
            {
                smb = new ServiceMetadataBehavior();
            }

            smb.HttpGetEnabled = true;
            MetadataPolicy.UsePolicy15(smb);
            if (!host.Description.Behaviors.Contains(smb))
                host.Description.Behaviors.Add(smb);

            host.AddServiceEndpoint(typeof(IFileManager), binding, 
                serviceLocator.GetEndpointAddress(typeof(IFileManager), port));
            host.Open();
            // The URL is logged only after Open has succeeded.
            logger.Info("Metadata Url: " + mexAddress);
        }

        public void Stop()
        {
            host.Close();
        }
    }
}
