/*
 * WCF client proxy that forwards a session's error reports, error lookups and termination-reason
 * lookups, each keyed by the session Guid, to the service channel built on first use.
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
    public class ErrorReportingServiceClient: WcfServiceProxy<IErrorReportingV6>, IErrorReportingV6
    {
        /// <summary>
        /// Shares its relative path with the bridge and gateway clients; the contract type decides
        /// which operations are called.
        /// </summary>
        public override string ServiceName
        {
            get { return "RemoteControl/RemoteBridgeService.svc"; }
        }


        /// <summary>
        /// No authentication header service is passed to the base class.
        /// </summary>
        public ErrorReportingServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }

        public void ReportError(Guid sessionGuid, SessionError sessionError)
        {
            this.Channel.ReportError(sessionGuid, sessionError);
        }

        public SessionError GetError(Guid sessionGuid)
        {
            return this.Channel.GetError(sessionGuid);
        }

        public TerminationReason GetTerminationReason(Guid sessionGuid)
        {
            return this.Channel.GetTerminationReason(sessionGuid);
        }

    }
}
