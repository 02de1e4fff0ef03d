/*
 * Adapts the host's logging contract to the SDK ILogger interface, so add-in code logs through the
 * SDK while messages go to the contract. Each Log overload maps the SDK level to the contract
 * level of the same name and forwards the message. The exception overload sends the exception's
 * message and stack trace as strings rather than the exception object. A ContractHandle is kept
 * beside the contract so the contract's lifetime is tied to the adapter.
 */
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
        Contracts.ILogger _contract;
        private ContractHandle _handle;

        public LoggerAdapter(Contracts.ILogger contract)
        {
            this._contract = contract;
            // The ContractHandle acquires a lifetime token on the contract. Keeping it in a field
            // keeps the remote logger alive while this adapter is reachable.
            this._handle = new ContractHandle(contract);
        }
        internal Contracts.ILogger GetSourceContract()
        {
            return this._contract;
        }

        public void Log(LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel level, string message)
        {
            // A level outside the five cases matches no branch, so the message is dropped without
            // error.
            switch (level)
            {
                case LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel.Error: this._contract.Log(Contracts.LogLevel.Error, message); return;
                case LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel.Warn: this._contract.Log(Contracts.LogLevel.Warn, message); return;
                case LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel.Info: this._contract.Log(Contracts.LogLevel.Info, message); return;
                case LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel.Debug: this._contract.Log(Contracts.LogLevel.Debug, message); return;
                case LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel.Trace: this._contract.Log(Contracts.LogLevel.Trace, message); return;
            }
        }

        public void Log(LogLevel level, string message, Exception ex)
        {
            switch (level)
            {
                // Only the exception's Message and StackTrace strings cross the boundary. A null
                // ex throws NullReferenceException before anything is logged.
                case LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel.Error: this._contract.Log(Contracts.LogLevel.Error, message, ex.Message, ex.StackTrace); return;
                case LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel.Warn: this._contract.Log(Contracts.LogLevel.Warn, message, ex.Message, ex.StackTrace); return;
                case LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel.Info: this._contract.Log(Contracts.LogLevel.Info, message, ex.Message, ex.StackTrace); return;
                case LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel.Debug: this._contract.Log(Contracts.LogLevel.Debug, message, ex.Message, ex.StackTrace); return;
                case LANRITOR.Sdk.Monitoring.Diagnostics.LogLevel.Trace: this._contract.Log(Contracts.LogLevel.Trace, message, ex.Message, ex.StackTrace); return;
            }
        }
    }
}
