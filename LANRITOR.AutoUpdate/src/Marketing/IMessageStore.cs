namespace LANRITOR.AutoUpdate.Marketing
{
    /// <summary>
    /// Interface definition for a MessageStore that keeps local 
    /// references for messages
    /// </summary>
    public interface IMessageStore
    {
        /// <summary>
        /// Used by most consumers to push messages to the store
        /// </summary>
        /// <param name="message">message to store</param>
        void PushMessage(MarketingMessage message);
    }
}
