using System;
using LANRITOR.Sdk.Monitoring.Diagnostics;
using System.AddIn.Pipeline;


namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapterV2
{
	/// <summary>
	/// Handles marchalling of data between the SDK view and the interending contract.
	/// </summary>
    public class LoggerAdapter : LANRITOR.Sdk.Monitoring.Diagnostics.ILogger
    {
        /// <summary>
        /// Host logger that receives every log call from the add-in.
        /// </summary>
        Contracts.ILogger _contract;
        private ContractHandle _handle;

        public LoggerAdapter(Contracts.ILogger contract)
        {
            this._contract = contract;
            this._handle = new ContractHandle(contract);
        }
        internal Contracts.ILogger GetSourceContract()
        {
            return this._contract;
        }

        public void Log(LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel level, string message)
        {
            // The SDK and the contract list the same levels at the same values, so the level maps by value.
            this._contract.Log((Contracts.LogLevel)(int)level, message);
        }

        /// <summary>
        /// The exception is flattened to its message and stack trace as strings before crossing the
        /// boundary. A null ex throws NullReferenceException.
        /// </summary>
        public void Log(LogLevel level, string message, Exception ex)
        {
            this._contract.Log((Contracts.LogLevel)(int)level, message, ex.Message, ex.StackTrace);
        }
    }
}
