using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// A ticket summary. No property is marked DataMember, so none of them are serialized under the
    /// data contract.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Ticket
    {
        // Ticket ID
        public int TicketId { get; set; }

        //Ticket title
        public string Title { get; set; }

        //Ticket status
        public short Status { get; set; }

        //Ticket priority
        public short Priority { get; set; }

        //Ticket serverity
        public short Severity { get; set; }

        //Ticket assignee
        public string AssignedTo { get; set; }

        //Latest note
        public string LastNotes { get; set; }

        //Latest comment
        public string Comment { get; set; }

        //Time in agent that ticket get added
        public DateTime ActionTime { get; set; }
    }
}
