using System;

namespace AddInView
{
    /// <summary>
    /// An interface to an event logger.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Log an error event.
        /// </summary>
        /// <param name="type">The source of the error.</param>
        /// <param name="error">the error.</param>
        void LogError(Type type, string error);

        /// <summary>
        /// Log a warning event.
        /// </summary>
        /// <param name="type">The source of the warning.</param>
        /// <param name="warning">the warning.</param>
        void LogWarning(Type type, string warning);

        /// <summary>
        /// Log an informative event.
        /// </summary>
        /// <param name="type">The source of the event.</param>
        /// <param name="info">the event.</param>
        void LogInfo(Type type, string info);

        /// <summary>
        /// Log a debug event.
        /// </summary>
        /// <param name="type">The source of the event.</param>
        /// <param name="debug">the event.</param>
        void LogDebug(Type type, string debug);
    }
}
