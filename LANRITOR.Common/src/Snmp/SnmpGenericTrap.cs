/*
 * Generic trap codes 0 to 6, in the SNMPv1 generic-trap numbering order.
 */
namespace LANRITOR.Common.Snmp
{
    public enum SnmpGenericTrap
    {
        ColdStart = 0,
        WarmStart,
        LinkDown,
        LinkUp,
        AuthenticationFailure,
        EgpNeighbourLoss,
        EnterpriseSpecific
    }
}
