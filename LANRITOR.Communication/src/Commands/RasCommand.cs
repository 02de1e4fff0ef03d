/*
 * Fast command describing a remote access session: session and device GUIDs, host IP and port,
 * remote service, custom parameters and a consent flag. The full constructor copies each argument
 * and hands the OM GUID and result flag to the base.
 */
using System;
using System.Runtime.Serialization;
using LANRITOR.RemoteAccess.Common;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class RasCommand : FastCommand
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

        /// <summary>
        /// Empty by default, so the parameterless constructor never leaves it null; the full
        /// constructor stores whatever it is given, null included.
        /// </summary>
        [DataMember]
        public string CustomParameters = string.Empty;

        [DataMember]
        public bool RequiresConsent;
        
        public RasCommand() { }

        public RasCommand(Guid sessionGuid, Guid deviceGuid, string hostIP, int hostPort, string remoteService,
            string customParameters, bool requiresConsent, Guid omGuid, bool hasResult) : base(omGuid, hasResult)
        {
            SessionGuid = sessionGuid;
            DeviceGuid = deviceGuid;
            HostIP = hostIP;
            HostPort = hostPort;
            RemoteService = remoteService;
            CustomParameters = customParameters;
            RequiresConsent = requiresConsent;
        }

        public override string ToString()
        {
            return string.Format("Session {0} using {1} to device {2}:{3}",
                               SessionGuid, RemoteService, HostIP, HostPort);
        }
    }
}
