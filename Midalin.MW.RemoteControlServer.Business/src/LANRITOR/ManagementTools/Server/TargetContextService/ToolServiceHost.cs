/*
 * Hosts TargetContextSvc over WCF. MEF constructs it with an address resolver. Start opens a
 * ServiceHost with one ITargetContext endpoint at the address resolved for the given binding and
 * port, and Stop closes that host. Stop depends on Start having run first, because the host is
 * only assigned there.
 */
using LANRITOR.ManagementTools.Server.Common;
using log4net;
using LANRITOR.ManagementTools.Entities;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace LANRITOR.ManagementTools.Server.TargetContextService
{
	[Export(typeof(IToolServiceHost))]
	public class ToolServiceHost : IToolServiceHost
	{
		private ServiceHost host;
		private IServiceAddressResolver serviceLocator;

		[ImportingConstructor]
		public ToolServiceHost(IServiceAddressResolver serviceLocator)
		{
			this.serviceLocator = serviceLocator;
		}

		public void Start(Binding binding, int port)
		{
			host = new ServiceHost(typeof(TargetContextSvc));
			host.AddServiceEndpoint(typeof(ITargetContext), binding, serviceLocator.GetEndpointAddress(typeof(ITargetContext), port));
			host.Open();
		}

		public void Stop()
		{
			host.Close();
		}
	}
}
