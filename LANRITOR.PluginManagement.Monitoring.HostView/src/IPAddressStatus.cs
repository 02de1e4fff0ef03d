/*
 * Per-address reachability; Down is 0, so an unset status reads as Down.
 */
namespace LANRITOR.PluginManagement.Monitoring.HostView
{
    public enum IPAddressStatus
    {
        Down,
        Up
    }
}
