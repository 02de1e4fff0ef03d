using System.Collections.Generic;

namespace Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance
{
    /// <summary>
    /// Represents a singleton holding onto device states
    /// </summary>
    class DeviceStateManager
    {
        private static object lockObj = new object();
        private static Dictionary<string, MsraDeviceState> deviceStates = new Dictionary<string, MsraDeviceState>();

        internal static Dictionary<string, MsraDeviceState> DeviceStates
        {
            get
            {
                lock (lockObj)
                {
                    return deviceStates;
                }
            }
        }
    }
}
