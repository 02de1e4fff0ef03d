using System.Runtime.InteropServices;

namespace LANRITOR.NetworkTools.Arp
{
    /// <summary>
    /// The entry types of the IP Helper ARP table (dwType of MIB_IPNETROW).
    /// </summary>
    public enum ArpType
    {
        Other = 1,
        Invalid = 2,
        Dynamic = 3,
        Static = 4
    }

    /// <summary>
    /// One row of the table that iphlpapi GetIpNetTable returns.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MIB_IPNETROW
    {
        public int dwIndex;
        public int dwPhysAddrLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] bMac;
        public int dwAddr;
        public int dwType;
    }
}
