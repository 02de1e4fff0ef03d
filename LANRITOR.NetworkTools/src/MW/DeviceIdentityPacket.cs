using System;
using System.Collections.Generic;

namespace LANRITOR.NetworkTools.MW
{
    /// <summary>
    /// The datagram of the own discovery on UDP 6996: an empty packet asks, a filled one answers.
    /// </summary>
    [Serializable]
    public class DeviceIdentityPacket
    {
        public Guid? DeviceGuid { get; set; }
        public List<string> IPAddresses { get; set; }
    }

    public delegate void DeviceIdentityQueryReceivedEventHandler(object sender, DeviceIdentityQueryReceivedEventArgs e);
}
