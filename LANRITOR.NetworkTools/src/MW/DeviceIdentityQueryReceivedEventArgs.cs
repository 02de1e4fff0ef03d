/*
 * Carries one DeviceIdentityPacket to handlers of a device identity query event.
 */
using System;

namespace LANRITOR.NetworkTools.MW
{
    public class DeviceIdentityQueryReceivedEventArgs : EventArgs
    {
        public DeviceIdentityPacket DeviceIdentityPacket { get; set; }



        public DeviceIdentityQueryReceivedEventArgs(DeviceIdentityPacket deviceIdentityPacket)
        {
            this.DeviceIdentityPacket = deviceIdentityPacket;
        }
    }
}
