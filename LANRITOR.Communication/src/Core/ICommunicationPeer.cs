namespace LANRITOR.Communication.Core
{
    /// <summary>
    /// Interface of the peer that obtains the data to transmit from the transmission controller.
    /// </summary>
    public interface ICommunicationPeer
    {
        /// <summary>
        /// Posts data (packages) to the intended communication peer.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        CommunicationStatus PostData(byte[] data);

        /// <summary>
        /// Checks the status of a communication peer.
        /// </summary>
        /// <returns></returns>
        CommunicationStatus CheckStatus();
    }
}
