/*
 * Records one timestamped event for a session as a serializable data contract with free-text event
 * data.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.RemoteAccess.Common
{
    [Serializable]
    [DataContract]
    public class SessionEvent
    {
        [DataMember]
        public Guid SessionGuid { get; set; }
        [DataMember]
        public String EventData { get; set; }
        [DataMember]
        public DateTime TimeOfEvent { get; set; }
    }
}
