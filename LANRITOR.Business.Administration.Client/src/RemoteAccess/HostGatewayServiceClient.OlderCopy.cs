/*
 * Site-side client proxy that moves remote-access session data to and from the tech through
 * RemoteControl/RemoteBridgeService.svc. It offers two styles. SendToTech and ReceiveFromTech
 * carry raw byte chunks. ReceiveRequestFromTech and SendResponseToTech carry requests and
 * responses matched by a transaction Guid. Every member forwards to the lazily created channel.
 */
using System;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.RemoteAccess.Common;

namespace LANRITOR.Business.Administration.Client.RemoteAccess
{
    public class HostGatewayServiceClient : WcfServiceProxy<IHostGatewayV6>, IHostGatewayV6
    {
        public override string ServiceName { get { return "RemoteControl/RemoteBridgeService.svc"; } }

        public HostGatewayServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }


        #region IHostGateway Members

        /// <summary>
        /// Returns the byte arrays from the reply and sets isClosed from it, so a polling caller
        /// can tell when the session has closed.
        /// </summary>
        public byte[][] ReceiveFromTech(Guid sessionGuid, out bool isClosed)
        {
            return Channel.ReceiveFromTech(sessionGuid, out isClosed);
        }

        public void SendToTech(Guid sessionGuid, byte[] data)
        {
            Channel.SendToTech(sessionGuid, data);
        }

        public void CloseFromSite(Guid sessionGuid, string reasonForClosing)
        {
            Channel.CloseFromSite(sessionGuid, reasonForClosing);
        }

        #endregion

        #region Members

        public SoapTransferMessage ReceiveRequestFromTech(Guid sessionGuid)
        {
            return Channel.ReceiveRequestFromTech(sessionGuid);
        }

        /// <summary>
        /// txGuid links this response to a request. TechGatewayServiceClient.ReceiveResponseFromOM
        /// reads the response back by the same session and transaction Guids.
        /// </summary>
        public void SendResponseToTech(Guid sessionGuid, Guid txGuid, byte[] response)
        {
            Channel.SendResponseToTech(sessionGuid, txGuid, response);
        }

        public byte[][] ReceiveFromTech(Guid sessionGuid)
        {
            return Channel.ReceiveFromTech(sessionGuid);
        }

        public void CloseFromSite(Guid sessionGuid, TerminationReason terminationReasonCode, string terminationReason)
        {
            Channel.CloseFromSite(sessionGuid, terminationReasonCode, terminationReason);
        }

        #endregion    
    }
}
