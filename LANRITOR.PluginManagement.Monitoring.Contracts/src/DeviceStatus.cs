/*
 * Gives a device's reachability, and because Down is zero it is the value of an unset field.
 */
namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    public enum DeviceStatus
    {
        Down = 0,
        Up = 1
    }
}
