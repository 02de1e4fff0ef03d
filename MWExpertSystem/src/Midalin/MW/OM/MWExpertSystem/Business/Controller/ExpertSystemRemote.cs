using System;
using LANRITOR.Common;
using LANRITOR.Common.Configuration;
using LANRITOR.ExpertSystem.ManagerNS;
using LANRITOR.RemoteAccess;
using log4net;
using MWRemotingInterfaces;

namespace Midalin.MW.OM.MWExpertSystem.Business.Controller
{
    /// <summary>
    /// The service's .NET remoting object "ExpertSystemRemote" on the configured MW/General
    /// RemotingPort: it takes the errors other processes write through RemoteOMLogger into the
    /// service's error log, and the audit records of remote sessions (AuditSessionLogger).
    /// </summary>
    public class ExpertSystemRemote : MarshalByRefObject, IHandleRemoteError, IAuditSessionForwarder
    {
        public const string ObjectName = "ExpertSystemRemote";

        private static readonly ILog logger = LogManager.GetLogger(typeof(ExpertSystemRemote));
        private static readonly ILog auditLogger = LogManager.GetLogger("AuditSession");
        private static readonly RemotingManager remoting = new RemotingManager();

        public static bool Start()
        {
            string port = new Configurator().GetKey("MW/General", "RemotingPort");
            if (string.IsNullOrEmpty(port))
            {
                logger.Warn("No MW/General RemotingPort configured; ExpertSystemRemote not started");
                return false;
            }
            string result;
            bool started = remoting.StartRemoting(typeof(ExpertSystemRemote), ObjectName, Convert.ToInt32(port), out result);
            logger.InfoFormat("ExpertSystemRemote on {0}: {1}", remoting.ObjectUri, result);
            return started;
        }

        public static void Stop()
        {
            remoting.StopRemoting();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void HandleRemoteError(OMNetworkServiceError error)
        {
            MWLogEntry entry = new MWLogEntry(error.ErrorCode, error.Details);
            entry.TimeOfEntry = error.TimeOfEntry;
            entry.Application = error.Application;
            entry.Process = error.Process;
            if (error.Parameters != null)
            {
                foreach (MWLogEntryParameter parameter in error.Parameters)
                {
                    entry.AddParameter(parameter);
                }
            }
            OMLogger.Instance.WriteLog(entry);
        }

        public void ForwardAuditRecord(AuditSessionRecord record)
        {
            auditLogger.InfoFormat("{0} {1} {2}:{3} ({4}) from {5} ({6}) {7} - {8}: {9}", record.Protocol, record.Username,
                record.HostIp, record.HostPort, record.HostDNS, record.ClientIp, record.ClientDNS,
                record.TimeStarted, record.TimeEnded, record.TerminationReason);
        }
    }
}
