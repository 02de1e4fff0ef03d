using System;

namespace LANRITOR.Sdk.Monitoring.Diagnostics
{
    /// <summary>
    /// Writes diagnostic messages on behalf of extension code.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs a message at the specified level.
        /// </summary>
        /// <param name="level">The severity of the message.</param>
        /// <param name="message">The message to log.</param>
        void Log(LogLevel level, string message);

        /// <summary>
        /// Logs a message and its related exception at the specified level.
        /// </summary>
        /// <param name="level">The severity of the message.</param>
        /// <param name="message">The message to log.</param>
        /// <param name="ex">The exception related to the message.</param>
        void Log(LogLevel level, string message, Exception ex);
    }
}
