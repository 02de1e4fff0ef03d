using System;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Information on a single SNMP Trap Variable Binding
    /// </summary>
    [Serializable]
    public class SnmpTrapVariableBinding
    {
        internal string _oid;
        internal string _value;

        /// <summary>
        /// Returns the Oid of the variable.
        /// </summary>
        public string Oid
        {
            get
            {
                return this._oid;
            }
        }

        /// <summary>
        /// Returns the value of the binding
        /// </summary>
        public string Value
        {
            get
            {
                return this._value;
            }
        }

        internal SnmpTrapVariableBinding()
        {
        }
    }
}
