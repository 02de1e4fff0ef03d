/*
 * Hosts ReBootService as a WCF service, exported through MEF as one IToolServiceHost. Start serves
 * metadata over HTTP GET under the IReBootServiceMetadata path on localhost at the given port. It
 * also adds the IReBootService endpoint at the address the injected resolver gives for that port.
 * Stop closes the host again.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using LANRITOR.ManagementTools.Server.Common;
using LANRITOR.ManagementTools.Server.ServiceInterfaces;
using log4net;

namespace LANRITOR.ManagementTools.Server.RebootService
{
	[Export(typeof(IToolServiceHost))]
	public class ToolServiceHost : IToolServiceHost
	{
		#region Fields

		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private ServiceHost host;
		private IServiceAddressResolver serviceLocator;

		#endregion Fields

		#region Constructors

		[ImportingConstructor]
		public ToolServiceHost(IServiceAddressResolver serviceLocator)
		{
			this.serviceLocator = serviceLocator;
		}

		#endregion Constructors

		#region IToolServiceHost Members

		public void Start(Binding binding, int port)
		{
			string metadataUrl = "http://localhost:" + port + "/IReBootServiceMetadata";
			host = new ServiceHost(typeof(ReBootService), new Uri[] { new Uri(metadataUrl) });

			// An existing ServiceMetadataBehavior is reused when present; otherwise a new one is
			// created and added, so only one ends up in the description.
			ServiceMetadataBehavior mBehave = host.Description.Behaviors.Find<ServiceMetadataBehavior>();

			if (mBehave == null)
			{
				mBehave = new ServiceMetadataBehavior();
			}

			mBehave.HttpGetEnabled = true;
			MetadataPolicy.UsePolicy15(mBehave);
			if (!host.Description.Behaviors.Contains(mBehave))
				host.Description.Behaviors.Add(mBehave);

			host.AddServiceEndpoint(typeof(IReBootService), binding, serviceLocator.GetEndpointAddress(typeof(IReBootService), port));

			host.Open();

			logger.Info($"Metadata Url: {metadataUrl}");
		}

		public void Stop()
		{
			// Requires a prior Start, because host is only assigned there.
			host.Close();
		}

		#endregion IToolServiceHost Members
	}
}
