/*
 * Names the SNMPv1 generic trap types; declaration order gives each member the integer shown
 * beside it, so reordering changes values.
 */
namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.Snmp
{
    public enum GenericType
    {
        ColdStart,                // 0
        WarmStart,                // 1
        LinkDown,                 // 2
        LinkUp,                   // 3
        AuthenticationFailure,    // 4
        EgpNeighborLoss,          // 5
        EnterpriseSpecific,       // 6
    }
}
