/*
 * Wraps a host-side logger so it can be handed across the add-in boundary as the ILogger contract.
 * Each call picks the host log level with the same name as the contract level and forwards the
 * message, and any exception text, to the wrapped view.
 */
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using LANRITOR.PluginManagement.Monitoring.Contracts;

namespace LANRITOR.PluginManagement.Monitoring.HostSideAdapters
{
    /// <summary>
    /// Deriving from ContractBase lets the add-in pipeline manage this object's lifetime as a
    /// contract, while the host view it wraps stays on the host side.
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
            // Levels are matched by name rather than cast by number, so the two enums need not
            // share numeric values; a level not listed here is dropped without logging anything.
            switch (level)
            {
                case LogLevel.Trace:
                    this._view.Log(HostView.LogLevel.Trace, message);
                    break;
                case LogLevel.Info:
                    this._view.Log(HostView.LogLevel.Info, message);
                    break;
                case LogLevel.Error:
                    this._view.Log(HostView.LogLevel.Error, message);
                    break;
                case LogLevel.Warn:
                    this._view.Log(HostView.LogLevel.Warn, message);
                    break;
                case LogLevel.Debug:
                    this._view.Log(HostView.LogLevel.Debug, message);
                    break;
            }
        }

        public void Log(LogLevel level, string message, string exMessage, string stackTrace)
        {
            // Same name-by-name mapping as the shorter overload; the exception arrives as two
            // plain strings, so no exception object has to cross the boundary.
            switch (level)
            {
                case LogLevel.Trace:
                    this._view.Log(HostView.LogLevel.Trace, message, exMessage, stackTrace);
                    break;
                case LogLevel.Info:
                    this._view.Log(HostView.LogLevel.Info, message, exMessage, stackTrace);
                    break;
                case LogLevel.Error:
                    this._view.Log(HostView.LogLevel.Error, message, exMessage, stackTrace);
                    break;
                case LogLevel.Warn:
                    this._view.Log(HostView.LogLevel.Warn, message, exMessage, stackTrace);
                    break;
                case LogLevel.Debug:
                    this._view.Log(HostView.LogLevel.Debug, message, exMessage, stackTrace);
                    break;
            }
        }
    }
}
