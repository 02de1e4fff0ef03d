using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Wraps information on a single SNMP trap message.
    /// </summary>
    [Serializable]
    public class SnmpTrap
    {
        internal GenericTrapType _genericTrapType;
        internal string _oid;
        internal long _uptime;
        internal DateTime _timestamp;
        internal List<SnmpTrapVariableBinding> _variableBindings;

        /// <summary>
        /// Defines the type of Generic Trap
        /// </summary>
        public GenericTrapType GenericTrapType
        {
            get
            {
                return this._genericTrapType;
            }
        }

        /// <summary>
        /// Returns the Oid of the Enterprise that generated the SNMP Trap.
        /// </summary>
        public string Oid
        {
            get
            {
                return this._oid;
            }
        }

        /// <summary>
        /// The number of hundredths of seconds since the SNMP service started
        /// </summary>
        public long Uptime
        {
            get
            {
                return this._uptime;
            }
        }

        /// <summary>
        /// The date and time when the SNMP trap was received
        /// </summary>
        public DateTime Timestamp
        {
            get
            {
                return this._timestamp;
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<SnmpTrapVariableBinding> VariableBindings
        {
            get
            {
                return this._variableBindings.AsReadOnly();
            }
        }

        internal SnmpTrap()
        {
            this._variableBindings = new List<SnmpTrapVariableBinding>();
        }
    }
}
