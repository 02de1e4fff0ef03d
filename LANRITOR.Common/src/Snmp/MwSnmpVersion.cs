/*
 * SNMP version codes; zero marks no SNMP, 1 to 3 follow versions.
 */
namespace LANRITOR.Common.Snmp
{
    public enum MwSnmpVersion : int
    {
        NotSnmpEnabled = 0,
        SnmpVersion1 = 1,
        SnmpVersion2c = 2,
        SnmpVersion3 = 3
    }
}
