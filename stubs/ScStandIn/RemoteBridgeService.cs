// Stand-in for the SC's remote-access gateway (RemoteControl/RemoteBridgeService.svc), part of the
// central-server stand-in: the host gateway that a site's agent polls (023's HostGatewayServiceClient)
// and the technician's gateway, on MWNetHttpBinding at http://127.0.0.1:<port+1>/scmessaging/. Each
// session relays through 017's own channels: SOAP requests of the technician wait in an
// HttpTransferChannel for the site, and the site's answers wait there for the technician; raw data
// goes through a linked pair of TransferChannels. A closed session answers the site's next poll with
// a SessionClosedFault. The technician's side listens on its own address, RemoteControl/TechGatewayService.svc:
// Mono's WCF serves one call at a time on an address, and the two sides wait on each other. It is not
// the SC's bridge (no session bookkeeping, no error reports).
using System;
using System.Collections.Generic;
using System.ServiceModel;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.Communication.Wcf;
using LANRITOR.RemoteAccess.Common;

namespace ScStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
    public class RemoteBridgeService : IHostGatewayV6, ITechGatewayV6
    {
        class Session
        {
            public readonly HttpTransferChannel Soap = new HttpTransferChannel();
            public readonly TransferChannel Site = new TransferChannel();
            public readonly TransferChannel Tech = new TransferChannel();
            public TerminationReason Reason;

            public Session()
            {
                Site.LinkedChannel = Tech;
                Tech.LinkedChannel = Site;
            }

            public void Close(TerminationReason reason, string text, string by)
            {
                Console.WriteLine("Session closed from " + by + ": " + reason + " " + text);
                Reason = reason;
                Soap.Close();
                Site.Close(reason);
                Tech.Close(reason);
            }
        }

        readonly Dictionary<Guid, Session> sessions = new Dictionary<Guid, Session>();

        public static void Start(int port)
        {
            RemoteBridgeService bridge = new RemoteBridgeService();
            string address = "http://127.0.0.1:" + (port + 1) + "/scmessaging/RemoteControl/";
            Open(bridge, typeof(IHostGatewayV6), address + "RemoteBridgeService.svc");
            Open(bridge, typeof(ITechGatewayV6), address + "TechGatewayService.svc");
        }

        static void Open(RemoteBridgeService bridge, Type contract, string address)
        {
            ServiceHost host = new ServiceHost(bridge);
            host.AddServiceEndpoint(contract, new MWNetHttpBinding { SecurityMode = NetHttpSecurityMode.None }, address);
            host.Open();
            Console.WriteLine("ScStandIn WCF service on " + address);
        }

        Session Get(Guid sessionGuid)
        {
            lock (sessions)
            {
                Session session;
                if (!sessions.TryGetValue(sessionGuid, out session))
                    sessions[sessionGuid] = session = new Session();
                return session;
            }
        }

        public SoapTransferMessage ReceiveRequestFromTech(Guid sessionGuid)
        {
            Session session = Get(sessionGuid);
            if (session.Soap.ChannelClosed)
                throw new FaultException<SessionClosedFault>(new SessionClosedFault(session.Reason), "The session is closed.");
            return session.Soap.GetRequest();
        }

        public void SendResponseToTech(Guid sessionGuid, Guid txGuid, byte[] response)
        {
            Get(sessionGuid).Soap.PostResponse(txGuid, response);
        }

        public Guid SendRequestToOM(SoapTransferMessage message)
        {
            return Get(message.SessionGuid).Soap.PostRequest(message);
        }

        public SoapTransferMessage ReceiveResponseFromOM(Guid sessionGuid, Guid txGuid)
        {
            return Get(sessionGuid).Soap.GetResponse(txGuid);
        }

        public byte[][] ReceiveFromTech(Guid sessionGuid, out bool isClosed)
        {
            TerminationReason reason;
            return Get(sessionGuid).Site.Receive(out isClosed, out reason);
        }

        public byte[][] ReceiveFromTech(Guid sessionGuid)
        {
            bool isClosed;
            return ReceiveFromTech(sessionGuid, out isClosed);
        }

        public void SendToTech(Guid sessionGuid, byte[] data)
        {
            Get(sessionGuid).Site.Send(data);
        }

        public byte[][] ReceiveFromOM(Guid sessionGuid, out bool isClosed)
        {
            TerminationReason reason;
            return Get(sessionGuid).Tech.Receive(out isClosed, out reason);
        }

        public byte[][] ReceiveFromOM(Guid sessionGuid)
        {
            bool isClosed;
            return ReceiveFromOM(sessionGuid, out isClosed);
        }

        public void SendToOM(Guid sessionGuid, byte[] data)
        {
            Get(sessionGuid).Tech.Send(data);
        }

        public void CloseFromSite(Guid sessionGuid, string reasonForClosing)
        {
            CloseFromSite(sessionGuid, TerminationReason.UnknownOrNoError, reasonForClosing);
        }

        public void CloseFromSite(Guid sessionGuid, TerminationReason terminationReasonCode, string terminationReason)
        {
            Get(sessionGuid).Close(terminationReasonCode, terminationReason, "site");
        }

        public void CloseFromTech(Guid sessionGuid, string reasonForClosing)
        {
            CloseFromTech(sessionGuid, TerminationReason.UnknownOrNoError, reasonForClosing);
        }

        public void CloseFromTech(Guid sessionGuid, TerminationReason terminationReasonCode, string terminationReason)
        {
            Get(sessionGuid).Close(terminationReasonCode, terminationReason, "technician");
        }
    }
}
