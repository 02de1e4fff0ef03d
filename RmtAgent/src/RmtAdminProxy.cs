/*
 * Adapts AdminProxy to a single fixed messaging URL given at construction. Four services (OM
 * commands, bridge, host gateway, error reporting) get a new client per call; each client receives
 * this object as its configuration provider and an endpoint name. The other four service getters
 * throw NotSupportedException. As a provider it reports the constructor's URL as the base address
 * and no client ID.
 */
using System;
using LANRITOR.Business.Administration.Client;
using LANRITOR.Business.Administration.Client.RemoteAccess;
using LANRITOR.Business.Administration.Client.Commands;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Business.Administration.Common.Communication;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.Business.Administration.Common.RemoteAccess;

namespace LANRITOR.ManagementTools.Server.Agent
{
    public class RmtAdminProxy : AdminProxy, IServiceConfigurationProvider
    {
        private string externalSCMessagingUrl;

        public RmtAdminProxy(string externalSCMessagingUrl)
        {
            this.externalSCMessagingUrl = externalSCMessagingUrl;
        }

        public override IOMCommandServiceV6 GetOMCommandService()
        {
            // Each call builds a fresh client; callers get no shared instance from this proxy.
            return new OMCommandServiceClient(this, "OMCommandEndpoint");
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

        public override ITechGatewayV6 GetTechGatewayService()
        {
            // Callers asking this proxy for the tech gateway, installer, transmission controller
            // or app-server service get NotSupportedException.
            throw new NotSupportedException();
        }

        public override IOMInstallerServiceV8 GetInstallerService()
        {
            throw new NotSupportedException();
        }

        public override ITransmissionControllerV6 GetTransmissionControllerService()
        {
            throw new NotSupportedException();
        }

        public override IAppServerCommunicationV6hf GetAppServerCommunicationService()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Nothing in this class raises the event, since the URL never changes after construction.
        /// </summary>
        public event UrlUpdatedHandler OnUrlUpdated;

        public string GetBaseServiceUrl()
        {
            return externalSCMessagingUrl;
        }

        public Guid? GetClientID()
        {
            // Returns null, so no client ID is supplied.
            return null;
        }

        /// <summary>
        /// Defaults to false; nothing in this class sets it.
        /// </summary>
        public bool AppendClientIDToUrl {  get; set; }
    }
}
