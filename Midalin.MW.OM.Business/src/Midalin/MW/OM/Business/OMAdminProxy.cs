/*
 * Hands out typed clients for remote administration services, each built from this proxy and a
 * named endpoint configuration. The command, installer and transmission-controller clients also
 * get the authentication header service passed to the constructor; the other four do not. The
 * proxy also exposes the base URL and client ID read from configuration, and SignalSCUrlChanged
 * tells subscribers about a new base URL.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using LANRITOR.Business.Administration.Common.Communication;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.Business.Administration.Client.Commands;
using LANRITOR.Business.Administration.Client.Install;
using LANRITOR.Business.Administration.Client.RemoteAccess;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Client.Communication;
using LANRITOR.Business.Administration.Client;
using LANRITOR.Common.Configuration;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OM.Business
{
    public class OMAdminProxy : AdminProxy, IServiceConfigurationProvider
    {

        /// <summary>
        /// Stays null when the parameterless constructor is used, so the three authenticated
        /// clients then receive null.
        /// </summary>
        private readonly LANRITOR.Security.Authentication.IAuthenticationHeaderService authenticationHeaderService;

        public OMAdminProxy()
        {
            AppendClientIDToUrl = true;
        }

        /// <summary>
        /// Chaining to this() makes this constructor set AppendClientIDToUrl to true as well.
        /// </summary>
        public OMAdminProxy(LANRITOR.Security.Authentication.IAuthenticationHeaderService authenticationHeaderService) : this()
        {
            this.authenticationHeaderService = authenticationHeaderService;
        }

        public override IOMCommandServiceV6 GetOMCommandService()
        {
            return new OMCommandServiceClient(this, "OMCommandEndpoint", authenticationHeaderService);
        }

        public override IOMInstallerServiceV8 GetInstallerService()
        {
            return new InstallerServiceClient(this, "InstallerEndpoint", authenticationHeaderService);
        }

        public override ITransmissionControllerV6 GetTransmissionControllerService()
        {
            return new TransmissionControllerServiceClient(this, "TransmissionControllerEndpoint", authenticationHeaderService);
        }

        public override IBridgeV6 GetBridgeService()
        {
            return new BridgeServiceClient(this, "BridgeEndpoint");
        }

        public override IHostGatewayV6 GetHostGatewayService()
        {
            return new HostGatewayServiceClient(this, "HostGatewayEndpoint");
        }

        public override IErrorReportingV6 GetErrorReportingService()
        {
            return new ErrorReportingServiceClient(this, "ErrorReportingEndpoint");
        }

        public override IAppServerCommunicationV6hf GetAppServerCommunicationService()
        {
            return new AppServerCommunicationServiceClient(this, "AppServerServiceEndpoint");            
        }
        public virtual string GetBaseServiceUrl()
        {
            string url = new Configurator().GetKey("MW/Primary", "ServiceCenterURL").ToLower();
            return url.EndsWith("scwebservices.asmx", StringComparison.Ordinal) ? url.Substring(0, url.Length - "scwebservices.asmx".Length) : url;
        }

        public virtual Guid? GetClientID()
        {
            // The Guid constructor throws if the stored value is not in a GUID format, so this
            // body never returns null despite the nullable type.
            return new System.Guid(OMCommonDataProvider.GetValueFromMWConfig("InstallationID"));
        }

        public event UrlUpdatedHandler OnUrlUpdated;
        public void SignalSCUrlChanged()
        {
            // Skips raising when nobody subscribed; the URL is read again from configuration at
            // signal time.
            if (OnUrlUpdated != null)
                OnUrlUpdated(this, new Uri(GetBaseServiceUrl()));
        }

        public bool AppendClientIDToUrl { get; set; }
    }
}
