using System;
using LANRITOR.Common;
using LANRITOR.Common.Configuration;

namespace MWRemotingInterfaces
{
    /// <summary>
    /// Marked serializable so .NET Remoting can copy the entry by value to the error handler
    /// process.
    /// </summary>
    [Serializable()]
    public struct OMNetworkServiceError
    {
        
        private DateTime timeOfEntry;
        /// <summary>
        /// Time of entry
        /// </summary>
        public DateTime TimeOfEntry { get { return timeOfEntry; } set { timeOfEntry = value; } }

        private MWErrorCode errorCode;
        /// <summary>
        /// Error code
        /// </summary>
        public MWErrorCode ErrorCode { get { return errorCode; } set { errorCode = value; } }

        private string process;
        /// <summary>
        /// Process producing error
        /// </summary>
        public string Process { get { return process; } set { process = value; } }

        private string details;
        /// <summary>
        /// Error details
        /// </summary>
        public string Details { get { return details; } set { details = value; } }

        private MWApplication application;
        /// <summary>
        /// Application producing error
        /// </summary>
        public MWApplication Application { get { return application; } set { application = value; } }

        /// <summary>
        /// Public field, unlike the other members; it travels with the struct, so each parameter
        /// type must be serializable too.
        /// </summary>
        public MWLogEntryParameter[] Parameters;
    }
}
