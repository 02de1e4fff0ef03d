/*
 * Describes one remote-service connection for a session: the target host and port, the session and
 * device identifiers, the service name, free-form parameters and whether consent is required
 * first. Only the fields marked as data members are serialized.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.RemoteAccess.Common
{
    [DataContract]
    public class ConnectionRequest
    {
        [DataMember]
        public string HostIP;

        [DataMember]
        public int HostPort;

        [DataMember]
        public Guid SessionGuid;

        [DataMember]
        public Guid DeviceGuid;

        [DataMember]
        public string RemoteService;

        [DataMember]
        public bool RequiresConsent;

        [DataMember]
        public string CustomParameters = String.Empty;

        public ConnectionRequest(Guid sessionGuid, Guid deviceGuid, string hostIP, int hostPort, string remoteService, String customParameters, bool requiresConsent)
        {
            SessionGuid = sessionGuid;
            DeviceGuid = deviceGuid;
            HostIP = hostIP;
            HostPort = hostPort;
            RemoteService = remoteService;
            CustomParameters = customParameters;
            this.RequiresConsent = requiresConsent;
        }

        public override string ToString()
        {
            // The device Guid is left out of the summary. For example, service "VNC" to host
            // "hostA" on port 5900 gives "Session <guid> using VNC to device hostA:5900".
            return String.Format("Session {0} using {1} to device {2}:{3}", SessionGuid, RemoteService,
                                 this.HostIP, this.HostPort);
        }
    }
}
