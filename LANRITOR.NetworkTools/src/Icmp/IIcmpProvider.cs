using System;
using System.Collections.Generic;
using LANRITOR.NetworkTools.Arp;

namespace LANRITOR.NetworkTools.Icmp
{
    public interface IIcmpProvider : IProtocolProvider
    {
        IcmpResponseWithHopCountAndLatency Ping(string ipAddress, int timeout);
        IcmpResponse GetIcmpResponse(string ipAddress, int timeout, int retries);
        List<IcmpResponse> GetIcmpResponses(List<string> ips);
        Dictionary<string, ArpEntry> GetIcmpResponses(List<string> ips, bool checkArp, Action<IcmpResponse> callBack);
        List<SubnetInformation> ThisMachineSubnets();
    }
}
