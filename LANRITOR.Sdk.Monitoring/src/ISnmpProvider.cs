using System.Data;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Provides functionality for querying SNMP for information about a device.
    /// </summary>
    public interface ISnmpProvider
    {        
        /// <summary>
        /// Executes the specified SNMP get-table query and returns the resulting
        /// column values as a <see cref="DataSet"/>.
        /// </summary>
        /// <param name="columnOids">A collection of column object identifiers
        /// values used to generate the SNMP get-table query.</param>
        /// <returns>
        /// The <see cref="DataSet"/> containing the returned values of the 
        /// queried column OIDs as a <see cref="DataTable"/>, named 
        /// "SnmpTableData".
        /// </returns>
        DataSet GetTable(params string[] columnOids);

        /// <summary>
        /// Executes the specified SNMP get query and returns the resulting
        /// values.
        /// </summary>
        /// <param name="oids">A collection of object identifiers used to 
        /// generate the SNMP query.</param>
        /// <returns>
        /// The <see cref="DataSet"/> containing the name to value pairs from
        /// the returned results.
        /// </returns>
        /// <remarks>
        /// This method uses the GetBulk PDU type for the SNMP get packet if
        /// GetBulk is supported by the device.  Otherwise, it uses the GetNext
        /// PDU type instead.
        /// </remarks>
        DataSet GetOids(params string[] oids);

        /// <summary>
        /// Indicates whether SNMP is enabled for the device.
        /// </summary>
        /// <returns>True f SNMP is enabled; otherwise, false.</returns>
        bool SnmpEnabled();

        /// <summary>
        /// Executes the specified SNMP get-table query and returns the resulting
        /// column values as a <see cref="DataSet"/>.
        /// </summary>
        /// <param name="device">The device to execute the method against.</param>
        /// <param name="columnOids">A collection of column object identifiers 
        /// values used to generate the SNMP get-table query.</param>
        /// <returns>
        /// The <see cref="DataSet"/> containing the returned values of the 
        /// queried column OIDs as a <see cref="DataTable"/>, named 
        /// "SnmpTableData".
        /// </returns>
        [System.Obsolete("Use GetTable(params string[])", true)]
        DataSet GetTable(Device device, string[] columnOids);

        /// <summary>
        /// Executes the specified SNMP get query and returns the resulting
        /// values.
        /// </summary>
        /// <param name="device">The device to execute the method against.</param>
        /// <param name="oids">A collection of object identifiers used to 
        /// generate the SNMP query.</param>
        /// <returns>
        /// The <see cref="DataSet"/> containing the name to value pairs from
        /// the returned results.
        /// </returns>
        /// <remarks>
        /// This method uses the GetBulk PDU type for the SNMP get packet if
        /// GetBulk is supported by the device.  Otherwise, it uses the GetNext
        /// PDU type instead.
        /// </remarks>
        [System.Obsolete("Use GetOids(params string[])", true)]
        DataSet GetOids(Device device, string[] oids);

        /// <summary>
        /// Indicates whether SNMP is enabled for the device.
        /// </summary>
        /// <param name="device">The device to check for.</param>
        /// <returns>True f SNMP is enabled; otherwise, false.</returns>
        [System.Obsolete("Use  SnmpEnabled()", true)]
        bool SnmpEnabled(Device device);
    }
}
