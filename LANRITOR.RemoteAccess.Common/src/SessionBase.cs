/*
 * Holds the serializable description of a remote-access session: its identifiers, the service and
 * endpoint it uses, client details, status, termination data and free-form settings. It is a data
 * contract with Session as a known subtype, so a Session can be sent where a SessionBase is
 * expected. The state is mostly plain properties over protected fields, which Session writes
 * directly when it closes. The one exception is the Service setter, which can also fill
 * ServiceName.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using log4net;

namespace LANRITOR.RemoteAccess.Common
{
    [Serializable]
    [KnownType(typeof(Session))]
    [DataContract(Namespace = "http://LANRITOR.RemoteAccess.Common/6.2/")]
    public class SessionBase
    {
        /// <summary>
        /// Unset until assigned, so a top-level session keeps Guid.Empty here.
        /// </summary>
        protected Guid parentSessionGuid;
        protected Guid sessionGuid;
        protected Guid webServerGuid;
        protected int varID;
        protected Guid omGuid;
        protected Guid deviceGuid;
        protected DateTime timeStarted;
        /// <summary>
        /// Nullable so that an open or untracked session has no end time. Session.Close sets it to
        /// the UTC close time or clears it to null, depending on SupportsTimeTracking.
        /// </summary>
        protected DateTime? timeEnded;
        protected int userID;
        protected bool sessionClosed;
        protected RemoteService service;
        protected string serviceName;
        protected string servicePath;
        protected string serviceParameters;
        protected string customParameters;
        protected int servicePort;
        protected string hostIPAddress;
        protected string clientDnsName;
        protected string clientIPAddress;
        /// <summary>
        /// Session.Close reads and writes this field directly, and it treats Disconnected as
        /// already closed.
        /// </summary>
        protected ConnectionStatus status;
        protected string terminationReason;
        protected bool requiresConsent;
        protected int timeOut;
        protected bool requiresSocket;
        /// <summary>
        /// This field is private, unlike the others, and has no initializer. It stays null until
        /// the Settings property is assigned.
        /// </summary>
        private Dictionary<string, string> settings;
        protected TerminationReason terminationReasonCode;
        /// <summary>
        /// Session.Close checks this to decide whether to stamp TimeEnded.
        /// </summary>
        protected bool supportsTimeTracking;

        /// <summary>
        /// These defaults apply only when the constructor runs. DataContractSerializer creates
        /// objects without calling it, so a deserialized session takes these two values from the
        /// serialized data.
        /// </summary>
        public SessionBase()
        {
            this.RequiresSocket = true;
            this.SupportsTimeTracking = true;
        }

        #region Public Properties
        [DataMember]
        public Guid ParentSessionGuid
        {
            get { return this.parentSessionGuid; }
            set { this.parentSessionGuid = value; }
        }

        [DataMember]
        public Guid SessionGuid
        {
            get { return this.sessionGuid; }
            set { this.sessionGuid = value; }
        }

        [DataMember]
        public Guid WebServerGuid
        {
            get { return this.webServerGuid; }
            set { this.webServerGuid = value; }
        }

        [DataMember]
        public int VarID
        {
            get { return this.varID; }
            set { this.varID = value; }
        }

        [DataMember]
        public Guid OMGuid
        {
            get { return omGuid; }
            set { omGuid = value; }
        }

        [DataMember]
        public Guid DeviceGuid
        {
            get { return deviceGuid; }
            set { deviceGuid = value; }
        }

        [DataMember]
        public DateTime TimeStarted
        {
            get { return timeStarted; }
            set { timeStarted = value; }
        }

        [DataMember]
        public DateTime? TimeEnded
        {
            get { return timeEnded; }
            set { timeEnded = value; }
        }

        [DataMember]
        public int UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        [DataMember]
        public bool SessionClosed
        {
            get { return sessionClosed; }
            set { sessionClosed = value; }
        }

        [DataMember]
        public RemoteService Service
        {
            get { return service; }
            set 
            { 
                // ServiceName is filled from the enum name only while it is null or empty. For
                // example, setting Service to a member named Vnc gives ServiceName "Vnc", but a
                // later Service change leaves that name in place. Because ServiceName is
                // serialized after Service by the default alphabetical member order, a
                // deserialized ServiceName overwrites the default.
                service = value;
                if(String.IsNullOrEmpty(serviceName))
                    serviceName = value.ToString();
            }
        }

        [DataMember]
        public string ServiceName
        {
            get { return serviceName; }
            set { serviceName = value; }
        }

        [DataMember]
        public string ServicePath
        {
            get { return servicePath; }
            set { servicePath = value; }
        }

        [DataMember]
        public string ServiceParameters
        {
            get { return serviceParameters; }
            set { serviceParameters = value; }
        }

        [DataMember]
        public string CustomParameters
        {
            get { return this.customParameters; }
            set { this.customParameters = value; }
        }

        [DataMember]
        public int ServicePort
        {
            get { return servicePort; }
            set { servicePort = value; }
        }

        [DataMember]
        public string HostIPAddress
        {
            get { return hostIPAddress; }
            set { hostIPAddress = value; }
        }

        [DataMember]
        public string ClientDnsName
        {
            get { return clientDnsName; }
            set { clientDnsName = value; }
        }

        [DataMember]
        public string ClientIPAddress
        {
            get { return clientIPAddress; }
            set { clientIPAddress = value; }
        }

        [DataMember]
        public ConnectionStatus Status
        {
            get { return status; }
            // Setting Status directly bypasses Session.Close. The channels are not closed, and no
            // termination data is recorded.
            set { status = value; }
        }

        [DataMember]
        public string TerminationReason
        {
            get { return terminationReason; }
            set { terminationReason = value; }
        }

        [DataMember]
        public bool RequiresConsent
        {
            get { return requiresConsent; }
            set { requiresConsent = value; }
        }

        [DataMember]
        public int TimeOut
        {
            get { return timeOut; }
            set { timeOut = value; }
        }

        [DataMember]
        public bool RequiresSocket
        {
            get { return requiresSocket;}
            set { requiresSocket = value; }
        }

        [DataMember]
        public bool SupportsTimeTracking
        {
            get { return this.supportsTimeTracking; }
    
            set { this.supportsTimeTracking = value; }
        }

        /// <summary>
        /// Serialized as a whole, and it may travel as null when never assigned.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> Settings
        {
            get { return this.settings; }
            set { this.settings = value; }
        }

        [DataMember]
        public TerminationReason TerminationReasonCode
        {
            get { return terminationReasonCode; }
            set { terminationReasonCode = value; }
        }

        #endregion
    }
}
