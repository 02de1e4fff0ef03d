using System;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Wraps information on a single collected SNMP counter value.
    /// </summary>
    [Serializable]
    public class CollectedSnmpCounter
    {
        internal string _oid;

        /// <summary>
        /// Returns the Oid of the collected SNMP counter.
        /// </summary>
        public string Oid
        {
            get
            {
                return this._oid;
            }
        }

        internal CollectedSnmpCounter()
        { }
    }
}
