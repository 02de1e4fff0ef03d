using System.Collections.Generic;

namespace LANRITOR.NetworkTools.WakeOnLan
{
    public interface IWakeOnLanProvider : IProtocolProvider
    {
        void WakeOnLan(byte[] macAddress, List<string> fromIPs);
    }
}
