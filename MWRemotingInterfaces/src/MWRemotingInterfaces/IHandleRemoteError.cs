namespace MWRemotingInterfaces
{
    /// <summary>
    /// Interface for handling remote logging activity.
    /// </summary>
    public interface IHandleRemoteError
    {
        /// <summary>
        /// Handles a specified error entry.
        /// </summary>
        /// <param name="entry">Error entry to handle.</param>
        void HandleRemoteError(OMNetworkServiceError entry);
    }
}
