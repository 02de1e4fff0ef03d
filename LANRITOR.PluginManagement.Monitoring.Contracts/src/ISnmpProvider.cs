/*
 * Gives SNMP reads per device GUID, where GetTable and GetOids take OID lists and wrap their
 * results in MwDataSet, and SnmpEnabled answers yes or no.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;

namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    public interface ISnmpProvider : IContract
    {
        MwDataSet GetTable(Guid deviceGuid, String[] oids);
        MwDataSet GetOids(Guid deviceGuid, String[] oids);
        Boolean SnmpEnabled(Guid deviceGuid);
    }
}
