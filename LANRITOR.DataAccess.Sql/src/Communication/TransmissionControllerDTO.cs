/*
 * Holds six int IDs for one communication controller: its own ID, MaxPackageID, AckReceivedID,
 * AckProcessedID, ProcessedID and ReceivedID. Each one is a plain field behind a get/set property
 * with no checks, and any ID never set stays 0.
 */
namespace LANRITOR.DataAccess.Sql.Communication
{
    public class TransmissionControllerDTO
    {
        private int m_communicationControllerID;
        private int m_maxPackageID;
        private int m_ackReceivedID;
        private int m_ackProcessedID;
        private int m_processedID;
        private int m_receievedID;

        /// <summary>
        /// This is the only property name PackageDTO and this DTO share, so it is the value that
        /// links the two records.
        /// </summary>
        public int CommunicationControllerID
        {
            get { return m_communicationControllerID; }
            set { m_communicationControllerID = value; }
        }

        public int MaxPackageID
        {
            get { return m_maxPackageID; }
            set { m_maxPackageID = value; }
        }

        public int AckReceivedID
        {
            get { return m_ackReceivedID; }
            set { m_ackReceivedID = value; }
        }

        public int AckProcessedID
        {
            get { return m_ackProcessedID; }
            set { m_ackProcessedID = value; }
        }

        public int ProcessedID
        {
            get { return m_processedID; }
            set { m_processedID = value; }
        }

        public int ReceivedID
        {
            get { return m_receievedID; }
            set { m_receievedID = value; }
        }
    }
}
