using System.AddIn.Pipeline;
using System.AddIn.Contract;
using LANRITOR.PluginManagement.Monitoring.Contracts;

namespace LANRITOR.PluginManagement.Monitoring.HostSideAdapters
{
    /// <summary>
    /// Contract-side logger that forwards plug-in log calls to the host logger, translating the
    /// level enum.
    /// </summary>
    public class LoggerAdapter : ContractBase, ILogger
    {
        private HostView.ILogger _view;

        public LoggerAdapter(HostView.ILogger view)
        {
            this._view = view;
        }

        internal HostView.ILogger GetSourceView() 
        {
            return _view; 
        }

        public void Log(LogLevel level, string message)
        {
            // Only the five listed levels are forwarded; any other value is dropped silently
            // without logging.
            switch (level)
            {
                case LogLevel.NODE:
                    this._view.Log(HostView.LogLevel.NODE, message);
                    break;
                case LogLevel.INFO:
                    this._view.Log(HostView.LogLevel.INFO, message);
                    break;
                case LogLevel.ERROR:
                    this._view.Log(HostView.LogLevel.ERROR, message);
                    break;
                case LogLevel.CRITICAL:
                    this._view.Log(HostView.LogLevel.CRITICAL, message);
                    break;
                case LogLevel.DEBUG:
                    this._view.Log(HostView.LogLevel.DEBUG, message);
                    break;
            }
        }

        /// <summary>
        /// Same level mapping as the two-argument overload, carrying the exception message and
        /// stack trace as separate strings.
        /// </summary>
        public void Log(LogLevel level, string message, string exMessage, string stackTrace)
        {
            switch (level)
            {
                case LogLevel.NODE:
                    this._view.Log(HostView.LogLevel.NODE, message, exMessage, stackTrace);
                    break;
                case LogLevel.INFO:
                    this._view.Log(HostView.LogLevel.INFO, message, exMessage, stackTrace);
                    break;
                case LogLevel.ERROR:
                    this._view.Log(HostView.LogLevel.ERROR, message, exMessage, stackTrace);
                    break;
                case LogLevel.CRITICAL:
                    this._view.Log(HostView.LogLevel.CRITICAL, message, exMessage, stackTrace);
                    break;
                case LogLevel.DEBUG:
                    this._view.Log(HostView.LogLevel.DEBUG, message, exMessage, stackTrace);
                    break;
            }
        }
    }
}
