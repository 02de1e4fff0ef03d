/*
 * Resolves IPv4 addresses to MAC addresses and reads the machine's IPv4 neighbor table through
 * Windows IP Helper calls. GetMacAddress sends one ARP request through SendARP and formats the six
 * returned bytes with Utils.GetHexString. GetLocalArpTable sizes, fills and walks an unmanaged
 * table, turning each usable row into an ArpEntry. The factory hands out a new ArpProvider on each
 * call, and ArpEntry is the serializable result row holding the address, the MAC text and the
 * entry type.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;
using log4net;
using System.ComponentModel;
using System.Collections.Generic;
using LANRITOR.Common;

namespace LANRITOR.NetworkTools.Arp
{
    public class ArpProvider : IArpProvider, IProtocolProvider
    {
        #region Fields and Constructors
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        const int ERROR_INSUFFICIENT_BUFFER = 122;
        #endregion

        #region ARP
        /// <summary>
        /// A class which handles resolving IPv4 addresses
        /// into MAC addresses.
        /// </summary>
        /// <remarks>
        /// http://msdn.microsoft.com/en-us/library/aa365919(VS.85).aspx
        /// ms-help://MS.MSDNQTR.v90.en/IPHLPAPI/html/iphlpapi_sendarp.htm
        /// </remarks>
        [DllImport("Iphlpapi.dll", EntryPoint = "SendARP")]
        internal static extern int SendArp(Int32 destIpAddress, Int32 srcIpAddress, byte[] macAddress, ref Int32 macAddressLength);


        #endregion

        public string GetMacAddress(string ipAddressString)
        {
          
            if (ipAddressString == "127.0.0.1")
                return null;

            IPAddress ipAddress = IPAddress.Parse(ipAddressString);
            if (ipAddress.AddressFamily != AddressFamily.InterNetwork)
            {
                throw new System.ArgumentException("GetMacAddress only supports IPv4 addresses");
            }

            Int32 ipAddressAsInt = ConvertIPToInt32(ipAddress);

            // Need to set up memory and information for the DLL call.
            byte[] macAddress = new byte[6];       // Cache for return code
            int length = macAddress.Length;     // SendArp wants an int for length

            // length goes in as the six-byte size of macAddress and is passed by reference.
            int status = SendArp(ipAddressAsInt, 0, macAddress, ref length);

            if (status == 0)
                return Utils.GetHexString(macAddress);
            else
                return null;
        }

        /// <summary>
        /// Reads the network-order address bytes as an Int32 in host endianness, so the first octet
        /// stays first in memory.
        /// </summary>
        private Int32 ConvertIPToInt32(IPAddress apAddress)
        {
            return BitConverter.ToInt32(apAddress.GetAddressBytes(), 0);
        }

        /// <summary>
        /// http://pinvoke.net/default.aspx/iphlpapi/GetIpNetTable.html
        /// </summary>
        [DllImport("iphlpapi.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern int GetIpNetTable(
           IntPtr pIpNetTable,
           [MarshalAs(UnmanagedType.U4)] ref int pdwSize,
           bool bOrder);

        /// <summary>
        /// http://www.pinvoke.net/default.aspx/iphlpapi/GetIpNetTable.html
        /// </summary>
        public List<ArpEntry> GetLocalArpTable()
        {
            if (logger.IsDebugEnabled)
                logger.Debug("Starting retrieval of local Arp table");

            List<ArpEntry> arpEntries = new List<ArpEntry>();
            int bytesNeeded = 0;

            // This first call passes no buffer and only learns the required size in bytesNeeded.
            // Any status other than ERROR_INSUFFICIENT_BUFFER is thrown as a Win32Exception.
            int result = GetIpNetTable(IntPtr.Zero, ref bytesNeeded, false);

            if (result != ERROR_INSUFFICIENT_BUFFER)
            {
                throw new Win32Exception(result);
            }

            IntPtr buffer = IntPtr.Zero;

            try
            {
                // Doubling the reported size leaves room for rows added between the sizing call
                // and the real call.
                bytesNeeded = 2 * bytesNeeded;
                buffer = Marshal.AllocCoTaskMem(bytesNeeded);

                result = GetIpNetTable(buffer, ref bytesNeeded, false);

                if (result != 0)
                {
                    logger.Error("Not able to retrieve Arp table. Using a buffer of " + bytesNeeded + " bytes");
                    throw new Win32Exception(result);
                }

                // The buffer starts with a 32-bit row count followed by that many MIB_IPNETROW
                // records back to back. Row index therefore starts at the count's size plus index
                // times the struct size.
                int entries = Marshal.ReadInt32(buffer);

                IntPtr currentBuffer = new IntPtr(buffer.ToInt64() + Marshal.SizeOf(typeof(int)));
                MIB_IPNETROW[] table = new MIB_IPNETROW[entries];

                for (int index = 0; index < entries; index++)
                {
                    table[index] = (MIB_IPNETROW)Marshal.PtrToStructure(new IntPtr(currentBuffer.ToInt64() + (index * Marshal.SizeOf(typeof(MIB_IPNETROW)))), typeof(MIB_IPNETROW));

                    byte[] physAddr = new byte[6];
                    Array.Copy(table[index].bMac, physAddr, 6);
                    // Rows with an all-zero MAC are skipped, as are rows whose dwType is 2. The
                    // remaining dwType values are cast directly to ArpType.
                    if (physAddr[0] != 0 || physAddr[1] != 0 || physAddr[2] != 0 || physAddr[3] != 0 || physAddr[4] != 0 || physAddr[5] != 0)
                    {
                        if (table[index].dwType != 2)
                        {
                            // dwAddr holds the address bytes in network order, so GetBytes undoes
                            // the earlier packing and IPAddress rebuilds the dotted text.
                            IPAddress ip = new IPAddress(BitConverter.GetBytes(table[index].dwAddr));
                            string mac = Utils.GetHexString(physAddr);

                            ArpEntry entry = new ArpEntry(ip.ToString(), mac.ToString(), (ArpType)table[index].dwType);

                            arpEntries.Add(entry);
                            
                        }

                    }
                }
            }
            finally
            {
                // Release the memory in the buffer  
                Marshal.FreeCoTaskMem(buffer);
            }

            if (logger.IsDebugEnabled)
                logger.Debug("Completed retrieval of local Arp table");

            return arpEntries;
        }
    }

    public class ArpProtocolProviderFactory : ProtocolProviderFactory<ArpProvider>
    {
        /// <summary>
        /// Each call returns a new, independent ArpProvider.
        /// </summary>
        public override ArpProvider CreateProvider()
        {
            return new ArpProvider();
        }
    }

    /// <summary>
    /// The single-argument constructor leaves MacAddress null and Type at its default value.
    /// </summary>
    [Serializable]
    public class ArpEntry
    {
        public string IPAddress { get; set; }
        public string MacAddress { get; set; }
        public ArpType Type { get; set; }

        public ArpEntry(string ip)
        {
            IPAddress = ip;
        }

        public ArpEntry(string ip, string mac, ArpType type)
        {
            IPAddress = ip;
            MacAddress = mac;
            Type = type;
        }

        public override string ToString()
        {
            // Produces one tab-separated line of address, MAC text and the lowercased type name.
            return String.Format("{0}\t{1}\t{2}", IPAddress, MacAddress, Type.ToString().ToLower());
        }
    }
}
