/*
 * Wraps a contract logger as a view logger. Each of the four view methods forwards its message to
 * the contract's single Log method at the matching level, and the Type argument is dropped because
 * Log takes none. The held ContractHandle keeps the contract alive while the adapter lives, and
 * GetSourceContract lets ILoggerAddInAdapter unwrap it.
 */
namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using Contracts;
    using System;
    using System.AddIn.Pipeline;

    public class ILoggerContractToViewAddInAdapter : AddInView.ILogger
    {
        private Contracts.ILogger _contract;
        private ContractHandle _handle;

        static ILoggerContractToViewAddInAdapter()
        {

        }

        public ILoggerContractToViewAddInAdapter(
            Contracts.ILogger contract)
        {
            _contract = contract;
            _handle = new ContractHandle(contract);
        }

        public void LogError(Type type, string error)
        {
            _contract.Log(Contracts.LogLevel.Error, error);
        }

        public void LogWarning(Type type, string warning)
        {
            _contract.Log(Contracts.LogLevel.Warn, warning);
        }

        public void LogInfo(Type type, string info)
        {
            _contract.Log(Contracts.LogLevel.Info, info);
        }

        public void LogDebug(Type type, string debug)
        {
            _contract.Log(Contracts.LogLevel.Debug, debug);
        }

        internal Contracts.ILogger GetSourceContract()
        {
            return _contract;
        }
    }
}
