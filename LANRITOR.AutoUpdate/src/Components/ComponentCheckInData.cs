/*
 * Extends the shared check-in payload with an install date and a last check-in date that may be
 * null.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate.Components
{
    [DataContract]
    public class ComponentCheckInData : UpdateCheckInData
    {
        [DataMember]
        public DateTime? LastCheckInDate { get; set; }

        [DataMember]
        public DateTime InstallDate { get; set; }
    }
}
