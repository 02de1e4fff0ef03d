using System.Collections.Generic;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Provides methods to retrieve virtualization info for the device, and manage virtualization connections.
    /// </summary>
    public interface IVirtualizationProvider
    {
        /// <summary>
        /// Gets a read-only list of required connection properties (<see cref="VirtualizationConnectionProperties"/>) needed to 
        /// perform virtualization related monitoring operations.  Use this method at design time to create UI elements.
        /// </summary>
        /// <returns></returns>
        Dictionary<string, object> GetConnectionProperties();

        /// <summary>
        /// Gets the Virtualization role and name of the current device.  If the device isn't a virtualization guest or host, then Node will be returned.
        /// </summary>
        /// <returns></returns>
        DeviceVirtualizationInfo GetVirtualizationInfo();

        /// <summary>
        /// Attempts to connect to the current device as either a virtualization host or guest.
        /// </summary>
        /// <returns></returns>
        ConnectionInfo GetConnectionInfo();
    }
}
