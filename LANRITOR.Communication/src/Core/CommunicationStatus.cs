/*
 * Carries the peer's last received and last processed package sequence IDs as a serializable
 * value. The send loop compares the two to judge whether the peer has caught up.
 */
using System;

namespace LANRITOR.Communication.Core
{
    [Serializable]
    public class CommunicationStatus
    {
        private int m_processedID;
        private int m_receievedID;

        public int ProcessedID
        {
            get { return m_processedID; }
            set { this.m_processedID = value; }
        }

        public int ReceivedID
        {
            get { return m_receievedID; }
            set { this.m_receievedID = value; }
        }

        public CommunicationStatus()
        {
        }

        /// <summary>
        /// Arguments come in the order received first, processed second.
        /// </summary>
        public CommunicationStatus(int receivedID, int processedID)
        {
            this.m_processedID = processedID;
            this.m_receievedID = receivedID;
        }
    }
}
