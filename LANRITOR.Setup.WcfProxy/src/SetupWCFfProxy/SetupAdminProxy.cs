/*
 * Acts as setup's service proxy against a messaging server and as the configuration provider its
 * clients are built with. The constructor turns the server URL into a base ending in '/' and tries
 * to switch to TLS 1.2. It stores the base only after that attempt. The installer and app-server
 * clients each get this proxy and a named endpoint, and GetBaseServiceUrl returns the stored base.
 */
using LANRITOR.AutoUpdate;
using LANRITOR.Business.Administration.Client;
using LANRITOR.Business.Administration.Client.Communication;
using LANRITOR.Business.Administration.Client.Install;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Communication;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Setup;
using LANRITOR.Common;
using System;
using System.Net;

namespace LANRITOR.SetupWCFfProxy
{
	/// <summary>
	/// Implements sevice proxy methods using remote WebServices.
	/// </summary>
	public class SetupAdminProxy : AdminProxy, IServiceConfigurationProvider
	{
		/// <summary>
		/// Base URL ending in '/', assigned as the constructor's last step.
		/// </summary>
		string externalSCMessagingUrl;

		public SetupAdminProxy(string externalSCMessagingUrl)
		{
			if (externalSCMessagingUrl.ToLower().EndsWith(@"/scwebservices.asmx"))
			{
				externalSCMessagingUrl = externalSCMessagingUrl.ToLower().TrimEnd("scwebservices.asmx".ToCharArray());
			}
			else if (!externalSCMessagingUrl.EndsWith(@"/"))
			{
				// Any other URL keeps its case and only gains a trailing slash.
				externalSCMessagingUrl += "/";
			}

			// A failed protocol switch is only logged, and the system default protocol stays in
			// use. A malformed URL that makes the Uri constructor throw is caught and logged the
			// same way, so construction still completes.
			try
			{
				WebTools webTools = new WebTools();
				if (!webTools.TrySetSecurityProtocolForScMessaging(new Uri(externalSCMessagingUrl), SecurityProtocolType.Tls12))
				{
					SetupLog.Warn(string.Format("SetupAdminProxy(). Unable to set the security protocol {0}.  Error: {1}", SecurityProtocolType.Tls12, webTools.ErrorMessage));
					SetupLog.Warn(string.Format("SetupAdminProxy(). System default security protocol \"{0}\" will be used.", ServicePointManager.SecurityProtocol));
				}
			}
			catch (Exception ex)
			{
				SetupLog.Warn("SetupAdminProxy().  Exception: " + ex.ToString());
			}

			this.externalSCMessagingUrl = externalSCMessagingUrl;
		}

		#region IClientServices members

		public override IOMCommandServiceV6 GetOMCommandService()
		{
			throw new NotImplementedException();
		}

		public override IBridgeV6 GetBridgeService()
		{
			throw new NotImplementedException();
		}

		public override ITechGatewayV6 GetTechGatewayService()
		{
			throw new NotImplementedException();
		}

		public override IErrorReportingV6 GetErrorReportingService()
		{
			throw new NotImplementedException();
		}

		#endregion IClientServices members

		#region ISetupServices Members

		public override IOMInstallerServiceV8 GetInstallerService()
		{
			return new InstallerServiceClient(this, "InstallerEndpoint");
		}

		public override ITransmissionControllerV6 GetTransmissionControllerService()
		{
			throw new NotImplementedException();
		}

		public override IHostGatewayV6 GetHostGatewayService()
		{
			throw new NotImplementedException();
		}

		public override IAppServerCommunicationV6hf GetAppServerCommunicationService()
		{
			return new AppServerCommunicationServiceClient(this, "AppServerServiceEndpoint");
		}

		#endregion

		#region IServiceConfigurationProvider Members

		public event UrlUpdatedHandler OnUrlUpdated;

		public string GetBaseServiceUrl()
		{
			return this.externalSCMessagingUrl;
		}

		public Guid? GetClientID()
		{
			// Always null for this provider.
			return null;
		}

		public bool AppendClientIDToUrl { get; set; }

		#endregion
	}
}
