/*
 * Plain result types: a subnet as a mask and network address with the first octet most
 * significant, the address that answered an echo, and a hop count with round-trip milliseconds.
 */
using System;

namespace LANRITOR.NetworkTools.Icmp
{
    public class SubnetInformation
    {
        public SubnetInformation(uint subnetMask, uint subnetAddress)
        {
            SubnetMask = subnetMask;
            SubnetAddress = subnetAddress;
        }

        public uint SubnetAddress { get; set; }

        public uint SubnetMask { get; set; }
    }

    [Serializable]
    public class IcmpResponse
    {
        public string IPAddress { get; set; }
    }

    [Serializable]
    public class IcmpResponseWithHopCountAndLatency
    {
        public int Milliseconds { get; set; }

        public int HopCount { get; set; }
    }
}
