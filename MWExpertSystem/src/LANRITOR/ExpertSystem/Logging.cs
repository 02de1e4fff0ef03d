using System;
using System.Diagnostics;
using log4net;
using LANRITOR.Common;

namespace LANRITOR.ExpertSystem.ManagerNS
{
    /// <summary>
    /// The service's error log. It is the process-wide MWLogger, so MWLogger.Write calls from any
    /// part reach the listeners the service adds to Instance.Listeners.
    /// </summary>
    public class OMLogger : MWLogger
    {
        public static readonly OMLogger Instance = new OMLogger();

        static OMLogger()
        {
            MWLogger.Logger = Instance;
        }

        public static void Write(MWErrorCode code, Exception exception)
        {
            Instance.WriteLog(code, exception, "");
        }
    }

    /// <summary>
    /// Error codes the service writes itself, on top of MWErrorCode.
    /// </summary>
    public enum Error
    {
        LogUnhandledException = (int)MWErrorCode.UnhandledException
    }

    /// <summary>
    /// The switch that the trace-level custom commands set; it decides which log entries reach
    /// the trace listeners.
    /// </summary>
    public static class MwDiagnostics
    {
        public static readonly TraceSwitch TraceLevelGlobal = new TraceSwitch("TraceLevelGlobal", "Managed Workplace trace level", "Error");
    }

    /// <summary>
    /// Hands each log entry to System.Diagnostics.Trace while the global trace level lets errors
    /// through.
    /// </summary>
    public class MwLogEntryTraceListener : IMWLogEntryListener
    {
        public void Write(MWLogEntry entry)
        {
            if (MwDiagnostics.TraceLevelGlobal.TraceError)
            {
                Trace.WriteLine(entry.ToString(), "MWLogEntry");
            }
        }
    }

    /// <summary>
    /// Passes System.Diagnostics.Trace output on to log4net (logger "Trace").
    /// </summary>
    public class Log4NetTraceListener : TraceListener
    {
        private static readonly ILog logger = LogManager.GetLogger("Trace");

        public override void Write(string message)
        {
            logger.Info(message);
        }

        public override void WriteLine(string message)
        {
            logger.Info(message);
        }
    }
}
