/*
 * Reports a WS-Management failure as an ApplicationException that can carry the WMI session in
 * use. No constructor fills Query, WSManErrorCode or WSManErrorMessage; they are set afterwards
 * through their setters.
 */
namespace LANRITOR.NetworkTools.WSMan {
    using System;

    public class WSManException : System.ApplicationException {
        public LANRITOR.NetworkTools.Wmi.WmiSession Session { get; set; }
        public string Query { get; set; }
        public uint WSManErrorCode { get; set; }
        public string WSManErrorMessage { get; set; }
        /// <summary>
        /// A null innerException gets a fixed default message; otherwise the inner exception's
        /// message becomes the outer message.
        /// </summary>
        public WSManException( LANRITOR.NetworkTools.Wmi.WmiSession session, Exception innerException )
            : base( innerException == null ? "A WSMan exception has occurred while attempting an invocation" : innerException.Message, innerException ) {
            this.Session = session;
        }
        public WSManException( LANRITOR.NetworkTools.Wmi.WmiSession session, string message )
            : base( message ) {
            this.Session = session;
        }
        public WSManException( string message )
            : base( message ) {
        }
    } // class WSManException
}
