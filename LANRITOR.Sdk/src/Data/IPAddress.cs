using System;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Wraps information on a single Network IP Address.
    /// </summary>
    [Serializable]
    public class IPAddress
    {
        /// <summary>
        /// Status of an IP Address.
        /// </summary>
        public enum IPAddressStatus
        {
            Down = 0,
            Up = 1
        }

        internal string _address;
        internal string _name;
        internal string _macAddress;
        internal IPAddressStatus _status;

        /// <summary>
        /// Returns the human-readable IP Address string.
        /// </summary>
        public string Address
        {
            get
            {
                return this._address;
            }
        }

        /// <summary>
        /// Returns the name of the network adapter, or null if it is unknown.
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }
        }

        /// <summary>
        /// Returns the MAC address of the network adapter, or null if it is unknown.
        /// </summary>
        public string MacAddress
        {
            get
            {
                return this._macAddress;
            }
        }

        /// <summary>
        /// Statuses of the IP Address.
        /// </summary>
        public IPAddressStatus Status
        {
            get
            {
                return this._status;
            }
        }

        internal IPAddress()
        {
        }
    }
}
