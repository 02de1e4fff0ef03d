/*
 * Client proxy for the remote-access bridge at RemoteControl/RemoteBridgeService.svc. It creates,
 * reads, updates, recreates and closes sessions and reports session events. Every member passes
 * its arguments to the lazily created channel and returns the result unchanged. Sessions are
 * identified by the Guid that CreateSession or ReCreateSession returns.
 */
using System;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.RemoteAccess.Common;

namespace LANRITOR.Business.Administration.Client.RemoteAccess
{
    public class BridgeServiceClient : WcfServiceProxy<IBridgeV6>, IBridgeV6
    {
        public override string ServiceName { get { return "RemoteControl/RemoteBridgeService.svc"; } }

        public BridgeServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }


        #region IBridge Members

        public bool IsOnline()
        {
            return Channel.IsOnline();
        }

        /// <summary>
        /// The returned Guid is the key that GetSession and both CloseSession overloads take.
        /// </summary>
        public Guid CreateSession(SessionBase session)
        {
            return Channel.CreateSession(session);
        }

        public SessionBase GetSession(Guid sessionGuid)
        {
            return Channel.GetSession(sessionGuid);
        }

        public void UpdateSession(SessionBase session)
        {
            Channel.UpdateSession(session);
        }

        /// <summary>
        /// This overload sends only a free-text reason. The overload below also sends a
        /// TerminationReason code.
        /// </summary>
        public void CloseSession(Guid sessionGuid, string reason)
        {
            Channel.CloseSession(sessionGuid, reason);
        }

        public void ReportSessionEvent(SessionEvent sessionEvent)
        {
            Channel.ReportSessionEvent(sessionEvent);
        }

        #endregion

        #region Members

        public void CloseSession(Guid sessionGuid, TerminationReason terminationReasonCode, string terminationReason)
        {
            Channel.CloseSession(sessionGuid, terminationReasonCode, terminationReason);
        }

        public Guid ReCreateSession(SessionBase session)
        {
            return Channel.ReCreateSession(session);
        }

        #endregion
    }
}
