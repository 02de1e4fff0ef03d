/*
 * Holds one ticket's numeric status, severity, priority and category codes, along with its
 * assignee, title, problem, note and last-action text, and ties it to a site by SiteGuid.
 */
using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class NocTicket
    {
        [DataMember]
        public int TicketID { get; set; }
        [DataMember]
        public Int16 Status { get; set; }
        /// <summary>
        /// Reported and assigned severity are separate nullable values, so either can be absent
        /// without the other.
        /// </summary>
        [DataMember]
        public Int16? ReportedSeverity { get; set; }
        [DataMember]
        public Int16? AssignedSeverity { get; set; }
        [DataMember]
        public Int16 Priority { get; set; }
        /// <summary>
        /// Category is a nullable int, so a ticket can carry no category at all.
        /// </summary>
        [DataMember]
        public Int32? Category { get; set; }
        [DataMember]
        public String AssignedTo { get; set; }
        [DataMember]
        public String Title { get; set; }
        [DataMember]
        public String Problem { get; set; }
        [DataMember]
        public String Note { get; set; }
        [DataMember]
        public String LastAction { get; set; }
        /// <summary>
        /// The site is referenced by Guid here, not by an integer id.
        /// </summary>
        [DataMember]
        public Guid SiteGuid { get; set; }
    }
}
