using System;
using System.ServiceModel;
using LANRITOR.RemoteAccess.Common;

namespace LANRITOR.Business.Administration.Common.RemoteAccess
{
    /// <summary>
    /// The technician's end of a remote-access session relayed through the bridge.
    /// </summary>
    [ServiceContract]
    public interface ITechGatewayV6
    {
        [OperationContract]
        byte[][] ReceiveFromOM(Guid sessionGuid, out bool isClosed);

        [OperationContract]
        void SendToOM(Guid sesssionGuid, byte[] data);

        [OperationContract]
        void CloseFromTech(Guid sessionGuid, string reasonForClosing);

        [OperationContract]
        SoapTransferMessage ReceiveResponseFromOM(Guid sessionGuid, Guid txGuid);

        [OperationContract]
        Guid SendRequestToOM(SoapTransferMessage message);

        [OperationContract(Name = "ReceiveFromOMOnly")]
        byte[][] ReceiveFromOM(Guid sessionGuid);

        [OperationContract(Name = "CloseFromTechWithReasonCode")]
        void CloseFromTech(Guid sessionGuid, TerminationReason terminationReasonCode, string terminationReason);
    }
}
