/*
 * Holds one package as a mutable record (CommunicationControllerID, SequenceID, ReferenceID and a
 * byte payload), and no accessor validates anything.
 */
namespace LANRITOR.DataAccess.Sql.Communication
{
    using System;

    public class PackageDTO
    {
        private int m_communicationControllerID;
        private int m_sequenceID;
        private Guid m_referenceID;
        private byte[] m_data;

        public int CommunicationControllerID
        {
            get { return m_communicationControllerID; }
            set { m_communicationControllerID = value; }
        }

        public int SequenceID
        {
            get { return m_sequenceID; }
            set { m_sequenceID = value; }
        }

        public Guid ReferenceID
        {
            get { return m_referenceID; }
            set { m_referenceID = value; }
        }

        public byte[] Data
        {
            // The getter and setter hand over the array reference itself, so any holder who edits
            // the array changes what this DTO carries.
            get { return m_data; }
            set { m_data = value; }
        }
    }
}
