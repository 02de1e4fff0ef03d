using System.Collections.Generic;

namespace LANRITOR.NetworkTools.Arp
{
    public interface IArpProvider : IProtocolProvider
    {
        string GetMacAddress(string ipAddressString);
        List<ArpEntry> GetLocalArpTable();
    }
}
