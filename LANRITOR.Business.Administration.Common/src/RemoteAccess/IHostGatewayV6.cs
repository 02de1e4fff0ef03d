using System;
using System.ServiceModel;
using LANRITOR.RemoteAccess.Common;

namespace LANRITOR.Business.Administration.Common.RemoteAccess
{
    /// <summary>
    /// The site's end of a remote-access session relayed through the bridge.
    /// </summary>
    [ServiceContract]
    public interface IHostGatewayV6
    {
        [OperationContract]
        byte[][] ReceiveFromTech(Guid sessionGuid, out bool isClosed);

        [OperationContract]
        void SendToTech(Guid sessionGuid, byte[] data);

        [OperationContract]
        void CloseFromSite(Guid sessionGuid, string reasonForClosing);

        [OperationContract]
        SoapTransferMessage ReceiveRequestFromTech(Guid sessionGuid);

        [OperationContract]
        void SendResponseToTech(Guid sessionGuid, Guid txGuid, byte[] response);

        [OperationContract(Name = "ReceiveFromTechOnly")]
        byte[][] ReceiveFromTech(Guid sessionGuid);

        [OperationContract(Name = "CloseFromSiteWithReasonCode")]
        void CloseFromSite(Guid sessionGuid, TerminationReason terminationReasonCode, string terminationReason);
    }
}
