/*
 * Performs reverse DNS lookups on Windows by calling DnsQuery_W with a PTR name built from a
 * dotted IPv4 string. The record structs mirror the native layout: a shared header of next
 * pointer, name, type, length, flags, TTL and reserved word, followed by type-specific data.
 * ReverseLookup follows pNext through the returned linked list, keeps host names from PTR records
 * that Uri.CheckHostName accepts, and frees the list with DnsRecordListFree after the walk.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using log4net;

namespace LANRITOR.NetworkTools.Dns
{
    public class DnsApi
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Carries only the header fields that TXTRecord and PTRRecord share.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DNSRecord
        {
            public IntPtr pNext;
            public IntPtr pName;
            public short wType;
            public short wDataLength;
            public int flags;
            public int dwTtl;
            public int dwReserved;
        }

        /// <summary>
        /// Bitmask flags for the options argument. ReverseLookup passes only
        /// DNS_QUERY_BYPASS_CACHE, so cached answers are not reused.
        /// </summary>
        private enum QueryOptions : int
        {
            DNS_QUERY_ACCEPT_TRUNCATED_RESPONSE = 0x00000001, /* NetBT only */
            DNS_QUERY_BYPASS_CACHE = 0x00000008,
            DNS_QUERY_DONT_RESET_TTL_VALUES = 0x00100000,
            DNS_QUERY_NO_HOSTS_FILE = 0x00000040,
            DNS_QUERY_NO_LOCAL_NAME = 0x00000020,
            DNS_QUERY_NO_NETBT = 0x00000080,
            DNS_QUERY_NO_RECURSION = 0x00000004,
            DNS_QUERY_NO_WIRE_QUERY = 0x00000010,
            DNS_QUERY_RESERVED = unchecked((int)0xff000000),
            DNS_QUERY_RETURN_MESSAGE = 0x00000200,
            DNS_QUERY_STANDARD = 0x00000000,
            DNS_QUERY_TREAT_AS_FQDN = 0x00001000  // Don't append suffix
            , DNS_QUERY_USE_TCP_ONLY = 0x00000002
            , DNS_QUERY_WIRE_ONLY = 0x00000100
        }

        /// <summary>
        /// Record type codes; each returned record's wType is compared against DNS_TYPE_PTR.
        /// </summary>
        private enum QueryTypes : short
        {
            DNS_TYPE_TEXT = 0x0010,
            DNS_TYPE_ALL = 0x00ff,
            DNS_TYPE_PTR = 0x0c
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct TXTRecord
        {
            public IntPtr pNext;
            public IntPtr pName;
            public short wType;
            public short wDataLength;
            public int flags;
            public int dwTtl;
            public int dwReserved;
            public int dwStringCount;
            public IntPtr pStringArray;
        }

        /// <summary>
        /// pNameHost points to the target host name of a PTR answer, read with
        /// Marshal.PtrToStringAuto.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PTRRecord
        {
            public IntPtr pNext;
            public IntPtr pName;
            public short wType;
            public short wDataLength;
            public int flags;
            public int dwTtl;
            public int dwReserved;
            public IntPtr pNameHost;
        }

        /// <summary>
        /// Returns 0 on success and hands back the head of the record list through ppQueryResults.
        /// aipServers and pReserved are passed as 0.
        /// </summary>
        [DllImport("dnsapi", EntryPoint = "DnsQuery_W", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
        private static extern int DnsQuery([MarshalAs(UnmanagedType.VBByRefStr)]ref String pszName, QueryTypes wType, QueryOptions options, int aipServers, ref IntPtr ppQueryResults, int pReserved);
        [DllImport("dnsapi", CharSet = CharSet.Auto, SetLastError = true)]
        static extern void DnsRecordListFree(IntPtr pRecordList, int FreeType);

        public static List<string> ReverseLookup(string ipAddress)
        {
            if (ipAddress == "127.0.0.1")
                return new List<string> { "localhost" };

            // Reverse the IP, since in-addr.arpa entries have the IP backwards.
            string[] IPParts = ipAddress.Split(".".ToCharArray());
            Array.Reverse(IPParts);
            string Ptr_IP = String.Join(".", IPParts) + ".IN-ADDR.ARPA";
            // Get the DNS records via a call to the Windows DnsQuery function.
            IntPtr QueryResultsSet = new IntPtr(); // RECORD ptr.
            IntPtr dnsRecordIndex;

            // The platform check runs before any native call, so non-NT systems get
            // NotSupportedException.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                throw new NotSupportedException();
            }

            PTRRecord Record;
            List<string> results = new List<string>();
            UnicodeEncoding Unicode = new UnicodeEncoding();
            int nDNSStatus = DnsQuery(ref Ptr_IP, QueryTypes.DNS_TYPE_PTR, QueryOptions.DNS_QUERY_BYPASS_CACHE, 0, ref QueryResultsSet, 0);

         
            if (nDNSStatus != 0)  throw new System.ComponentModel.Win32Exception(nDNSStatus);

            dnsRecordIndex = QueryResultsSet;

            // Each record is read as a PTRRecord to reach wType and pNext. Records of other types
            // are stepped over without using their data.
            while(!dnsRecordIndex.Equals(IntPtr.Zero)) 
            {

                Record = (PTRRecord)Marshal.PtrToStructure(dnsRecordIndex, typeof(PTRRecord));
                
                if (Record.wType == (short)QueryTypes.DNS_TYPE_PTR)
                {
                    string wName = Marshal.PtrToStringAuto(Record.pName);

                    string hostName = Marshal.PtrToStringAuto(Record.pNameHost);


                    // Names that Uri.CheckHostName classifies as Unknown are logged at debug level
                    // and dropped.
                    if (System.Uri.CheckHostName(hostName) == UriHostNameType.Unknown)
                    {
                        if (logger.IsDebugEnabled)
                            logger.Debug("Filtering out invalid Hostname: " + hostName + " for IP Address: " + ipAddress);
                    }
                    else
                    {
                        results.Add(hostName);
                    }
                }

                dnsRecordIndex = Record.pNext;
            }

            // The free starts from QueryResultsSet, the list head, because the walking pointer is
            // zero by this point.
            DnsRecordListFree(QueryResultsSet, 1);

            return results;       
        }
    }
}
