/*
 * WCF client proxy for the site-side end of a relayed session. It sends data and responses toward
 * the tech side, receives data or requests from it, and closes the session from the site. Each
 * method forwards to the channel that WcfServiceProxy builds on first use.
 */
#region Using directives

using System;

using LANRITOR.Common;
using LANRITOR.RemoteAccess.Common;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.Business.Administration.Client;

#endregion

namespace LANRITOR.Business.Administration.Client.RemoteAccess
{
	/// <summary>
	/// HostGatewayServiceClient description for SOAP.
	/// </summary>
    public class HostGatewayServiceClient : WcfServiceProxy<IHostGatewayV6>, IHostGatewayV6
    {
        /// <summary>
        /// Same relative path as the bridge, error-reporting and tech-gateway clients.
        /// </summary>
        public override string ServiceName
        {
            get { return "RemoteControl/RemoteBridgeService.svc"; }
        }

        /// <summary>
        /// No authentication header service is passed, so no authentication behavior is added.
        /// </summary>
        public HostGatewayServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }

        /// <summary>
        /// The service fills isClosed through the out parameter; the other ReceiveFromTech overload
        /// omits it.
        /// </summary>
        public byte[][] ReceiveFromTech(Guid sessionGuid, out bool isClosed)
        {
            return this.Channel.ReceiveFromTech(sessionGuid, out isClosed);
        }

        public void SendToTech(Guid sessionGuid, byte[] data)
        {
            this.Channel.SendToTech(sessionGuid, data);
        }

        public void CloseFromSite(Guid sessionGuid, string reasonForClosing)
        {
            this.Channel.CloseFromSite(sessionGuid, reasonForClosing);
        }

        public SoapTransferMessage ReceiveRequestFromTech(Guid sessionGuid)
        {
            return this.Channel.ReceiveRequestFromTech(sessionGuid);
        }

        public void SendResponseToTech(Guid sessionGuid, Guid txGuid, byte[] response)
        {
            this.Channel.SendResponseToTech(sessionGuid, txGuid, response);
        }

        public byte[][] ReceiveFromTech(Guid sessionGuid)
        {
            return this.Channel.ReceiveFromTech(sessionGuid);
        }

        public void CloseFromSite(Guid sessionGuid, TerminationReason terminationReasonCode, string terminationReason)
        {
            this.Channel.CloseFromSite(sessionGuid, terminationReasonCode, terminationReason);
        }        
    }
}
