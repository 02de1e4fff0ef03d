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
            // The contract and host view list the same levels at the same values, so the level maps by value.
            this._view.Log((HostView.LogLevel)(int)level, message);
        }

        /// <summary>
        /// Same level mapping as the two-argument overload, carrying the exception message and
        /// stack trace as separate strings.
        /// </summary>
        public void Log(LogLevel level, string message, string exMessage, string stackTrace)
        {
            this._view.Log((HostView.LogLevel)(int)level, message, exMessage, stackTrace);
        }
    }
}
