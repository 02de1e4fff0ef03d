/*
 * Gives the status of one IP address, and Down is zero, so it is the default.
 */
namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    public enum IPAddressStatus
    {
        Down = 0,
        Up = 1
    }
}
