/*
 * WCF client proxy for the bridge contract, which creates, reads, updates, re-creates and closes
 * remote sessions and reports their events. Every method forwards straight to the lazily built
 * channel from WcfServiceProxy and returns the service's answer.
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
    /// <summary>
    /// BridgeServiceClient description for SOAP.
    /// </summary>
    public class BridgeServiceClient : WcfServiceProxy<IBridgeV6>, IBridgeV6
    {
        /// <summary>
        /// The error-reporting, host-gateway and tech-gateway clients use this same relative path;
        /// only the contract type differs.
        /// </summary>
        public override string ServiceName
        {
            get { return "RemoteControl/RemoteBridgeService.svc"; }
        }


        /// <summary>
        /// No authentication header service is passed, so the base class adds no authentication
        /// behavior to this endpoint.
        /// </summary>
        public BridgeServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }

        public bool IsOnline()
        {
            return this.Channel.IsOnline();
        }

        public Guid CreateSession(SessionBase session)
        {
            return this.Channel.CreateSession(session);
        }

        public SessionBase GetSession(Guid sessionGuid)
        {
            return this.Channel.GetSession(sessionGuid);
        }

        public void UpdateSession(SessionBase session)
        {
            this.Channel.UpdateSession(session);
        }

        public void CloseSession(Guid sessionGuid, string reason)
        {
            this.Channel.CloseSession(sessionGuid, reason);
        }

        public void ReportSessionEvent(SessionEvent sessionEvent)
        {
            this.Channel.ReportSessionEvent(sessionEvent);
        }

        /// <summary>
        /// This overload sends a TerminationReason code along with the text, whereas the other
        /// overload sends text only.
        /// </summary>
        public void CloseSession(Guid sessionGuid, TerminationReason terminationReasonCode, string terminationReason)
        {
            this.Channel.CloseSession(sessionGuid, terminationReasonCode, terminationReason);
        }

        public Guid ReCreateSession(SessionBase session)
        {
            return this.Channel.ReCreateSession(session);
        }        
    }
}
