using System;
using System.Runtime.InteropServices;

namespace Midalin.MW.Install.Business
{
    //https://msdn.microsoft.com/en-us/library/windows/desktop/aa366062(v=vs.85).aspx
    //http://stackoverflow.com/questions/31249155/asp-net-dns-name-given-localhost

    [StructLayout(LayoutKind.Sequential)]
    public struct IP_ADDRESS_STRING
    {
           [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Address;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IP_ADDR_STRING
    {
        public IntPtr Next;
        public IP_ADDRESS_STRING IpAddress;
        public IP_ADDRESS_STRING IpMask;

        public Int32 Context;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IP_ADAPTER_INFO
    {
        const int MAX_ADAPTER_DESCRIPTION_LENGTH = 128;
        const int MAX_ADAPTER_NAME_LENGTH = 256;
        const int MAX_ADAPTER_ADDRESS_LENGTH = 8;

        public IntPtr Next;
        public Int32 ComboIndex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ADAPTER_NAME_LENGTH + 4)]
        public string AdapterName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ADAPTER_DESCRIPTION_LENGTH + 4)]
        public string AdapterDescription;
        public UInt32 AddressLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_ADAPTER_ADDRESS_LENGTH)]
        public byte[] Address;
        public Int32 Index;
        public UInt32 Type;
        public UInt32 DhcpEnabled;
        public IntPtr CurrentIpAddress;
        public IP_ADDR_STRING IpAddressList;
        public IP_ADDR_STRING GatewayList;
        public IP_ADDR_STRING DhcpServer;
        public bool HaveWins;
        public IP_ADDR_STRING PrimaryWinsServer;
        public IP_ADDR_STRING SecondaryWinsServer;
        public Int64 LeaseObtained;
        public Int64 LeaseExpires;
    }

    // https://msdn.microsoft.com/en-us/library/windows/desktop/aa365461(v=vs.85).aspx
    public enum ServiceStart
    {
        Boot = 0,   //  Device driver started by the system loader.
        System = 1,     // Device driver started by the IoInitSystem function.
        Automatic = 2,  //  Service started automatically by the service control manager during system startup.
        Manual = 3,     //  Service started by the service control manager when a process calls the StartService function.
        Disabled = 4    //  Service cannot be started.
    }
}
