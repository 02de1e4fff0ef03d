/*
 * Client proxy for reporting and reading remote-access session errors. It uses the same service
 * path, RemoteControl/RemoteBridgeService.svc, as the bridge and gateway clients, and each member
 * forwards to the lazily created channel.
 */
using LANRITOR.Business.Administration.Common.RemoteAccess;
using System;
using LANRITOR.RemoteAccess.Common;

namespace LANRITOR.Business.Administration.Client.RemoteAccess
{
    public class ErrorReportingServiceClient : WcfServiceProxy<IErrorReportingV6>, IErrorReportingV6
    {
        public override string ServiceName { get { return "RemoteControl/RemoteBridgeService.svc"; } }

        public ErrorReportingServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }


        #region IErrorReporting Members

        /// <summary>
        /// Errors are keyed by session Guid, and GetError and GetTerminationReason read them back
        /// by that same key.
        /// </summary>
        public void ReportError(Guid sessionGuid, SessionError sessionError)
        {
            Channel.ReportError(sessionGuid, sessionError);
        }

        public SessionError GetError(Guid sessionGuid)
        {
            return Channel.GetError(sessionGuid);
        }

        public LANRITOR.RemoteAccess.Common.TerminationReason GetTerminationReason(Guid sessionGuid)
        {
            return Channel.GetTerminationReason(sessionGuid);
        }

        #endregion
    }
}
