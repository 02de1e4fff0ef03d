/*
 * Holds one static map, shared by every generator and cleanup call, from device IP address to the
 * MsraDeviceState recorded while generating an invitation.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance
{
    /// <summary>
    /// Represents a singleton holding onto device states
    /// </summary>
    class DeviceStateManager
    {
        private static object lockObj = new object();
        private static IDictionary<string, MsraDeviceState> deviceStates = new ConcurrentDictionary<string, MsraDeviceState>();

        internal static IDictionary<string, MsraDeviceState> DeviceStates
        {
            get
            {
                // The lock covers only handing out the reference. Concurrent reads and writes rely
                // on the ConcurrentDictionary itself.
                lock (lockObj)
                {
                    return deviceStates;
                }
            }
        }
    }
}
