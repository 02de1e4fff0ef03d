/*
 * Defines the logging contract passed to add-ins, with levels numbered from Error (0) to Trace
 * (4).
 */
using System;
using System.AddIn.Pipeline;
using System.AddIn.Contract;

namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    public enum LogLevel
    {
        Error = 0,
        Warn = 1,
        Info = 2,
        Debug = 3,
        Trace = 4
    }

    public interface ILogger : IContract
    {
        void Log(LogLevel level, String message);

        /// <summary>
        /// Exception details travel as plain strings, not as an Exception object.
        /// </summary>
        void Log(LogLevel level, String message, String exMessage, String stackTrace);
    }
}
