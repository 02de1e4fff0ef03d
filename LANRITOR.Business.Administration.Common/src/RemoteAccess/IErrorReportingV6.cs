using System;
using System.ServiceModel;
using LANRITOR.RemoteAccess.Common;

namespace LANRITOR.Business.Administration.Common.RemoteAccess
{
    /// <summary>
    /// Errors of a remote-access session, kept by the bridge for the other end to read.
    /// </summary>
    [ServiceContract]
    public interface IErrorReportingV6
    {
        [OperationContract]
        void ReportError(Guid sessionGuid, SessionError sessionError);

        [OperationContract]
        SessionError GetError(Guid sessionGuid);

        [OperationContract]
        TerminationReason GetTerminationReason(Guid sessionGuid);
    }
}
