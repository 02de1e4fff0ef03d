/*
 * WCF client proxy for the tech-side end of a relayed session, mirroring the host gateway. It
 * sends data and requests toward the OM side, receives data and responses, and closes the session
 * from the tech side. Calls go through the channel that WcfServiceProxy creates on first use.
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
    /// TechGatewayServiceClient description for SOAP.
    /// </summary>
    public class TechGatewayServiceClient : WcfServiceProxy<ITechGatewayV6>, ITechGatewayV6
    {
        /// <summary>
        /// Same relative path as the other remote-access clients.
        /// </summary>
        public override string ServiceName
        {
            get { return "RemoteControl/RemoteBridgeService.svc"; }
        }


        public TechGatewayServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }

        /// <summary>
        /// When logMessageSize is true, the base class raises MaxItemsInObjectGraph to
        /// Int32.MaxValue on every operation and adds UseSizeMessageBehavior. As a result, each
        /// message's serialized size is logged.
        /// </summary>
        public TechGatewayServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName, bool logMessageSize)
            : base(configProvider, endPointConfigurationName, logMessageSize)
        {
        }

        /// <summary>
        /// The service fills isClosed through the out parameter; the single-argument ReceiveFromOM
        /// overload omits it.
        /// </summary>
        public byte[][] ReceiveFromOM(Guid sessionGuid, out bool isClosed)
        {
            return this.Channel.ReceiveFromOM(sessionGuid, out isClosed);
        }

        public void SendToOM(Guid sesssionGuid, byte[] data)
        {
            this.Channel.SendToOM(sesssionGuid, data);
        }

        public void CloseFromTech(Guid sessionGuid, string reasonForClosing)
        {
            this.Channel.CloseFromTech(sessionGuid, reasonForClosing);
        }

        public SoapTransferMessage ReceiveResponseFromOM(Guid sessionGuid, Guid txGuid)
        {
            return this.Channel.ReceiveResponseFromOM(sessionGuid, txGuid);
        }

        public Guid SendRequestToOM(SoapTransferMessage message)
        {
            return this.Channel.SendRequestToOM(message);
        }

        public byte[][] ReceiveFromOM(Guid sessionGuid)
        {
            return this.Channel.ReceiveFromOM(sessionGuid);
        }

        public void CloseFromTech(Guid sessionGuid, TerminationReason terminationReasonCode, string terminationReason)
        {
            this.Channel.CloseFromTech(sessionGuid, terminationReasonCode, terminationReason);
        }        
    }
}
