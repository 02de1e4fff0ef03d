using System.Collections.Generic;
using System.Net;

namespace LANRITOR.NetworkTools.Dns
{
    public interface IDnsProvider : IProtocolProvider
    {
        IPHostEntry GetHostByAddress(string ipAddress);
        IPHostEntry GetHostEntry(string ipAddress);
        IPHostEntry GetHostByName(string hostName);
        List<string> GetHostNames(string ipAddress);
        IPAddress[] GetHostAddresses(string hostName);
    }
}
