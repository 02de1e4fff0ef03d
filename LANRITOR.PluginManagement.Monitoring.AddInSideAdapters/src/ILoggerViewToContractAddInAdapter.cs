/*
 * Hands an add-in's logger to the host as a logger contract. Deriving from ContractBase lets the
 * instance be passed by reference across the AppDomain boundary. The typed Log methods pass their
 * source type straight to the view. The contract's level-based Log calls route to the view method
 * for each level. GetSourceView lets ILoggerAddInAdapter return the original view instead of
 * wrapping it again.
 */
namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using Contracts;
    using System;
    using System.AddIn.Pipeline;

    public class ILoggerViewToContractAddInAdapter : ContractBase, Contracts.ILogger
    {
        private AddInView.ILogger _view;

        public ILoggerViewToContractAddInAdapter(
            AddInView.ILogger view)
        {
            _view = view;
        }

        internal AddInView.ILogger GetSourceView()
        {
            return _view;
        }

        public virtual void LogError(
            Type type,
            string error)
        {
            _view.LogError(type, error);
        }

        public virtual void LogWarning(
            Type type,
            string warning)
        {
            _view.LogWarning(type, warning);
        }

        public virtual void LogInfo(
            Type type, 
            string info)
        {
            _view.LogInfo(type, info);
        }

        public virtual void LogDebug(
            Type type, 
            string debug)
        {
            _view.LogDebug(type, debug);
        }

        /// <summary>
        /// Trace has no view counterpart and is logged as Debug. Any level not listed is
        /// silently dropped. The Type passed is always null because the contract carries no source
        /// type.
        /// </summary>
        public void Log(Contracts.LogLevel level, string message)
        {
            switch (level)
            {
                case Contracts.LogLevel.Debug:
                    _view.LogDebug(null, message);
                    break;
                case Contracts.LogLevel.Error:
                    _view.LogError(null, message);
                    break;
                case Contracts.LogLevel.Info:
                    _view.LogInfo(null, message);
                    break;
                case Contracts.LogLevel.Trace:
                    _view.LogDebug(null, message);
                    break;
                case Contracts.LogLevel.Warn:
                    _view.LogWarning(null, message);
                    break;
            }
        }

        public void Log(Contracts.LogLevel level, string message, string exMessage, string stackTrace)
        {
            // The exception text and the stack trace are appended on new lines. For example,
            // Log(Error, "Failed", "Timeout", "at X") logs "Failed\nTimeout\nat X" through
            // LogError. A null part becomes an empty line.
            Log(level, message + $"\n{exMessage}\n{stackTrace}");
        }
    }
}
