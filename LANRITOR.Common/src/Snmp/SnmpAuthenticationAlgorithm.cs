/*
 * Authentication hash choices with implicit values: MD5 is 0, SHA is 1.
 */
namespace LANRITOR.Common.Snmp
{
    public enum SnmpAuthenticationAlgorithm
    {
        MD5,
        SHA
    }
}
