/*
 * Event arguments that report a session's status change together with a termination code and an
 * optional text reason.
 */
using System;

namespace LANRITOR.RemoteAccess.Common
{
    public class SessionEventArgs : EventArgs
    {
        public Guid SessionGuid { get; set; }
        public ConnectionStatus ConnectionStatus { get; set; }
        public TerminationReason TerminationReasonCode { get; set; }
        public string TerminationReason { get; set; }

        /// <summary>
        /// The shorter constructor passes string.Empty as the reason, so TerminationReason is never
        /// null when this overload is used.
        /// </summary>
        public SessionEventArgs(Guid sessionGuid, ConnectionStatus connectionStatus, TerminationReason terminationReasonCode)
            : this(sessionGuid, connectionStatus, terminationReasonCode, string.Empty)
        {}

        /// <summary>
        /// All four values are stored as given, with no check that the code and the text agree.
        /// </summary>
        public SessionEventArgs(Guid sessionGuid, ConnectionStatus connectionStatus, TerminationReason terminationReasonCode, string terminationReason)
        {
            SessionGuid = sessionGuid;
            ConnectionStatus = connectionStatus;
            TerminationReasonCode = terminationReasonCode;
            TerminationReason = terminationReason;
        }
    }
}
