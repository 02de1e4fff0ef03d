/*
 * Tech-side counterpart of HostGatewayServiceClient, on the same service path. SendToOM and
 * ReceiveFromOM carry raw byte chunks. SendRequestToOM and ReceiveResponseFromOM carry requests
 * and responses matched by a transaction Guid. Each member forwards to the lazily created channel.
 */
using System;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.RemoteAccess.Common;

namespace LANRITOR.Business.Administration.Client.RemoteAccess
{
    public class TechGatewayServiceClient : WcfServiceProxy<ITechGatewayV6>, ITechGatewayV6
    {
        public override string ServiceName { get { return "RemoteControl/RemoteBridgeService.svc"; } }

        public TechGatewayServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }

		/// <summary>
		/// Passes logMessageSize to the base class. When it is true, the first channel build raises
		/// every operation's MaxItemsInObjectGraph and adds the message-size logging behavior.
		/// </summary>
		public TechGatewayServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName, bool logMessageSize)
			: base(configProvider, endPointConfigurationName, logMessageSize)
		{
		}

        #region ITechGateway Members

        /// <summary>
        /// isClosed is set from the reply, so a polling caller can stop once the session has ended.
        /// </summary>
        public byte[][] ReceiveFromOM(Guid sessionGuid, out bool isClosed)
        {
            return Channel.ReceiveFromOM(sessionGuid, out isClosed);
        }

        public void SendToOM(Guid sesssionGuid, byte[] data)
        {
            Channel.SendToOM(sesssionGuid, data);
        }

        public void CloseFromTech(Guid sessionGuid, string reasonForClosing)
        {
            Channel.CloseFromTech(sessionGuid, reasonForClosing);
        }

        #endregion

        #region Members

        public SoapTransferMessage ReceiveResponseFromOM(Guid sessionGuid, Guid txGuid)
        {
            return Channel.ReceiveResponseFromOM(sessionGuid, txGuid);
        }

        /// <summary>
        /// The returned Guid is the transaction key to pass as txGuid to ReceiveResponseFromOM.
        /// </summary>
        public Guid SendRequestToOM(SoapTransferMessage message)
        {
            return Channel.SendRequestToOM(message);
        }

        public byte[][] ReceiveFromOM(Guid sessionGuid)
        {
            return Channel.ReceiveFromOM(sessionGuid);
        }

        public void CloseFromTech(Guid sessionGuid, TerminationReason terminationReasonCode, string terminationReason)
        {
            Channel.CloseFromTech(sessionGuid, terminationReasonCode, terminationReason);
        }

        #endregion    
    }
}
