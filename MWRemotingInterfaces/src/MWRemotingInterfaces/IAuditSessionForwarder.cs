using LANRITOR.RemoteAccess;

namespace MWRemotingInterfaces
{
    /// <summary>
    /// Interface for forwarding an audited session record.
    /// </summary>
    public interface IAuditSessionForwarder
    {
        /// <summary>
        /// Forwards an audit session record to a specified endpoint.
        /// </summary>
        /// <param name="record">Audit session record to forward.</param>
        void ForwardAuditRecord(AuditSessionRecord record);
    }
}
