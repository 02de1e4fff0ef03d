using System;
using System.Runtime.Serialization;

namespace LANRITOR.RemoteAccess.Common
{
    // SessionClosedException is the exception that gets thrown when the remote 
    // endpoint terminates a session (when the remote user invokes Close
    // on the session for instance) and the local transfer channel blocks
    // for a certain amount of time while trying to read data from the channel.
    //
    // See TransferChannel for how this exception is thrown
    
    //Description: 
    // This file defines the SessionClosedException
    // SessionClosedExceptions are thrown to alert the listener that the remote endpoint has terminated the session
    //

    [Serializable]
    [DataContract]
    public class SessionClosedFault
    {
        /// <summary>
        /// Fault contract carrying the reason a session ended, so a service caller can receive it
        /// as a typed fault.
        /// </summary>
        [DataMember]
        public TerminationReason TerminationReason { get; set; }
        public SessionClosedFault(TerminationReason terminationReason)
        {
            this.TerminationReason = terminationReason;
        }
    }
    /// <summary>
    /// Carries the numeric TerminationReason alongside a readable message, so handlers can branch
    /// on the code.
    /// </summary>
    public class SessionClosedException : Exception
    {
        public TerminationReason TerminationReason { get; set; }

        public SessionClosedException(TerminationReason terminationReason, string message) : base(message)
        {
            this.TerminationReason = terminationReason;
        }
    }
}
