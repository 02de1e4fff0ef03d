using System;

namespace Intel.Manageability
{
    /// <summary>
    /// Represents a system our SDK can communicate with
    /// </summary>
    public class ManagedSystem : ICloneable
    {
        /// <summary>
        /// Constant used for by <see cref="ManagedSystem.TransportMechanism"/> to
        /// indicate the system is accessed using WS-Management. This is the default.
        /// </summary>
        public const string TRANSPORT_WS_MAN = "ws-man";

        /// <summary>
        /// Constant used for by <see cref="ManagedSystem.TransportMechanism"/> to
        /// indicate the SOAP protocol should be used to access the node.
        /// </summary>
        public const string TRANSPORT_SOAP = "soap";

        /// <summary>
        /// May be null if a constructor was given null; Clone depends on it being set.
        /// </summary>
        private ConnectionInfo _connection;
        /// <summary>
        /// Expected to hold TRANSPORT_WS_MAN or TRANSPORT_SOAP, though any string is accepted.
        /// </summary>
        private string _transport;

        #region ICloneable Members

        /// <summary>
        /// Returns a new ManagedSystem that has its own copy of the connection details.
        /// </summary>
        public object Clone()
        {
            // Deep-copies the connection so the clone can be changed without affecting this
            // instance; ConnectionInfo must be non-null here or this call throws.
            ConnectionInfo ci = (ConnectionInfo)ConnectionInfo.Clone();
           
            // The transport string is shared rather than copied, which is fine because strings are
            // immutable.
            return new ManagedSystem(ci, TransportMechanism);
        }

        #endregion


        public ConnectionInfo ConnectionInfo
        {
            get { return _connection; }
            set { _connection = value; }
        }

        public string TransportMechanism
        {
            get { return _transport; }
            set { _transport = value; }
        }

        public ManagedSystem(ConnectionInfo info, string transport)
        {
            ConnectionInfo = info;
            TransportMechanism = transport;
        }

        /// <summary>
        /// Defaults the transport to WS-Management.
        /// </summary>
        public ManagedSystem(ConnectionInfo info)
        {
            ConnectionInfo = info;
            TransportMechanism = TRANSPORT_WS_MAN;
        }
    }
}
