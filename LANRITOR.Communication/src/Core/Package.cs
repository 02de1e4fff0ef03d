/*
 * One stored unit of outgoing data: the payload bytes, the caller's reference GUID and a sequence
 * ID. TransmissionControllerClient creates it with sequence ID zero and sets the real value once
 * the package is stored.
 */
using System;

namespace LANRITOR.Communication.Core
{
    [Serializable]
    public class Package
    {
        private Guid m_referenceID;
        private int m_sequenceID;
        private byte[] m_data;

        public Guid ReferenceID
        {
            get { return m_referenceID; }
            set { m_referenceID = value; }
        }

        public int SequenceID
        {
            get { return m_sequenceID; }
            set { m_sequenceID = value; }
        }

        public byte[] Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        public Package(int sequenceID, Guid referenceID, byte[] data)
        {
            m_sequenceID = sequenceID;
            m_data = data;
            m_referenceID = referenceID;
        }
    }
}
