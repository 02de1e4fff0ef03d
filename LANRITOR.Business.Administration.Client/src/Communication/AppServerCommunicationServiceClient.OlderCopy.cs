using LANRITOR.Business.Administration.Common.Communication;

namespace LANRITOR.Business.Administration.Client.Communication
{
	/// <summary>
	/// Client that tells the server's web instances about package changes; the calls take no
	/// arguments.
	/// </summary>
	public class AppServerCommunicationServiceClient : WcfServiceProxy<IAppServerCommunicationV6hf>, IAppServerCommunicationV6hf
	{
		public override string ServiceName { get { return "AppServerCommunication.svc"; } }

		public AppServerCommunicationServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName) : base(configProvider, endPointConfigurationName) { }

		#region Members
		/// <summary>
		/// Notifies the web instances that the CC packages have changed.
		/// </summary>
		public void NotifyWebInstanceCCPackagesChanged()
		{
			Channel.NotifyWebInstanceCCPackagesChanged();
		}

		/// <summary>
		/// Notifies the web instances that the MacDM package has changed.
		/// </summary>
		public void NotifyWebInstanceMacDMPackageChanged()
		{
			Channel.NotifyWebInstanceMacDMPackageChanged();
		}

		/// <summary>
		/// Notifies the service that the diagnostic collector package has changed.
		/// </summary>
		public void NotifyDiagnosticCollectorPackageChanged()
		{
			Channel.NotifyDiagnosticCollectorPackageChanged();
		}

		#endregion
	}
}
