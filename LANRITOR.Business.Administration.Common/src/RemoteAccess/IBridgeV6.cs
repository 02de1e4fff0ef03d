using System;
using System.ServiceModel;
using LANRITOR.RemoteAccess.Common;

namespace LANRITOR.Business.Administration.Common.RemoteAccess
{
    /// <summary>
    /// The remote-access bridge's session bookkeeping (RemoteControl/RemoteBridgeService.svc).
    /// </summary>
    [ServiceContract]
    public interface IBridgeV6
    {
        [OperationContract]
        bool IsOnline();

        [OperationContract]
        Guid CreateSession(SessionBase session);

        [OperationContract]
        SessionBase GetSession(Guid sessionGuid);

        [OperationContract]
        void UpdateSession(SessionBase session);

        [OperationContract]
        void CloseSession(Guid sessionGuid, string reason);

        [OperationContract]
        void ReportSessionEvent(SessionEvent sessionEvent);

        [OperationContract(Name = "CloseSessionWithReasonCode")]
        void CloseSession(Guid sessionGuid, TerminationReason terminationReasonCode, string terminationReason);

        [OperationContract]
        Guid ReCreateSession(SessionBase session);
    }
}
