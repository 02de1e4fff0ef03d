using System;

namespace LANRITOR.NetworkTools.Snmp
{
    /// <summary>
    /// The agent answered that the walked OID does not exist (NoSuchName).
    /// </summary>
    public class NoSuchSnmpObjectException : ApplicationException
    {
        public string Oid { get; set; }

        public NoSuchSnmpObjectException(Exception innerException)
            : base("No such SNMP object", innerException)
        {
        }
    }

    /// <summary>
    /// The agent did not answer, or answered with an error other than NoSuchName.
    /// </summary>
    public class NoSnmpResponseException : ApplicationException
    {
        public string Oid { get; set; }

        public NoSnmpResponseException(Exception innerException)
            : base("No SNMP response", innerException)
        {
        }
    }
}
