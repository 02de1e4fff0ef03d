/*
 * Reads the local machine's network adapters through the Win32 GetAdaptersInfo call, and either
 * counts them or copies each adapter's index, description and name into a DataTable. Both public
 * methods follow the same sequence: allocate an unmanaged buffer sized for one IP_ADAPTER_INFO,
 * call the API, and on buffer overflow grow the buffer to the size the API reports and call once
 * more. They then walk the returned chain through each entry's Next pointer and free the buffer. A
 * non-zero final return frees the buffer and throws InvalidOperationException carrying that code.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;

namespace Midalin.MW.Install.Business
{
    public class NetworkAdapterInfo
    {
        /// <summary>
        /// These three names serve both as the table's column names and as the keys used to fill
        /// each row, so callers can read rows with the same constants.
        /// </summary>
        public static string AdapterInterfaceIndex = "InterfaceIndex";
        public static string AdapterDescription = "Description";
        public static string AdapterName = "AdapterName";

        /// <summary>
        /// GetAdaptersInfo returns this code when the buffer is too small, and it also writes the
        /// needed size into the length argument.
        /// </summary>
        private const Int32 ERROR_BUFFER_OVERFLOW = 111;
        private const Int32 MIB_IF_TYPE_OTHER = 1;
        private const Int32 MIB_IF_TYPE_ETHERNET = 6;
        private const Int32 MIB_IF_TYPE_TOKENRING = 9;
        private const Int32 MIB_IF_TYPE_FDDI = 15;
        private const Int32 MIB_IF_TYPE_PPP = 23;
        private const Int32 MIB_IF_TYPE_LOOPBACK = 24;
        private const Int32 MIB_IF_TYPE_SLIP = 28;

        /// <summary>
        /// Fills the caller's buffer with a chain of IP_ADAPTER_INFO records and reports the
        /// required size through pBufOutLen. A return of 0 means success.
        /// </summary>
        [DllImport("iphlpapi.dll", CharSet = CharSet.Ansi)]
        public static extern int GetAdaptersInfo(IntPtr pAdapterInfo, ref Int64 pBufOutLen);
        
        public static Int32 GetAdaptersCount()
        {
            Int32 count = 0;
            // The first guess holds a single record, so on a machine with several adapters the
            // first call usually returns 111 and the retry below does the real work.
            Int64 len = Marshal.SizeOf(typeof(IP_ADAPTER_INFO));

            IntPtr pArray = Marshal.AllocHGlobal(new IntPtr(len));
            int ret = GetAdaptersInfo(pArray, ref len);

            // Only one retry is made. If the needed size grows again between the two calls, the
            // second return is non-zero and the method throws.
            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                // Reallocate memory from the returned value
                pArray = Marshal.ReAllocHGlobal(pArray, new IntPtr(len));

                // Call GetAdaptersInfo() again
                ret = GetAdaptersInfo(pArray, ref len);
            }

            if (ret == 0)
            {
                // Parsing/iterating the adapter info struct array
                IntPtr pEntry = pArray;
                // The do-while reads the first record before testing anything, so a zero return is
                // taken to mean at least one entry. The whole walk reads from pArray, so it must
                // finish before the buffer is freed.
                do
                {
                    count++;
                    IP_ADAPTER_INFO entry = (IP_ADAPTER_INFO)Marshal.PtrToStructure(pEntry, typeof(IP_ADAPTER_INFO));
                    pEntry = entry.Next;
                }
                while (pEntry != IntPtr.Zero);

                // Freeing allocated memory associated with parameter
                Marshal.FreeHGlobal(pArray);
            }
            else
            {
                // The buffer is released before the throw, so a failed call does not leak it.
                Marshal.FreeHGlobal(pArray);
                throw new InvalidOperationException("GetAdaptersCount() failed: " + ret);
            }

            return count;
        }

        public static DataTable GetAdapterTable()
        {
            DataTable adapterInfoTable = new DataTable();
            // Columns added by name alone get the string type, which is why the index is stored as
            // text.
            adapterInfoTable.Columns.Add(AdapterInterfaceIndex);
            adapterInfoTable.Columns.Add(AdapterDescription);
            adapterInfoTable.Columns.Add(AdapterName);

            Int64 len = Marshal.SizeOf(typeof(IP_ADAPTER_INFO));

            IntPtr pArray = Marshal.AllocHGlobal(new IntPtr(len));
            int ret = GetAdaptersInfo(pArray, ref len);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                // Reallocate memory from the returned value
                pArray = Marshal.ReAllocHGlobal(pArray, new IntPtr(len));

                // Call GetAdaptersInfo() again
                ret = GetAdaptersInfo(pArray, ref len);
            }

            if (ret == 0)
            {
                // Parsing/iterating the adapter info struct array
                IntPtr pEntry = pArray;
                do
                {
                    IP_ADAPTER_INFO entry = (IP_ADAPTER_INFO)Marshal.PtrToStructure(pEntry, typeof(IP_ADAPTER_INFO));

                    DataRow newRow = adapterInfoTable.NewRow();
                    newRow[AdapterInterfaceIndex] = entry.Index.ToString();
                    newRow[AdapterDescription] = entry.AdapterDescription;
                    newRow[AdapterName] = entry.AdapterName;
                    adapterInfoTable.Rows.Add(newRow);

                    // Next is zero on the last record, which ends the loop. Rows therefore appear
                    // in the order of the API's chain.
                    pEntry = entry.Next;
                }
                while (pEntry != IntPtr.Zero);

                // Freeing allocated memory associated with parameter
                Marshal.FreeHGlobal(pArray);
            }
            else
            {
                Marshal.FreeHGlobal(pArray);
                throw new InvalidOperationException("GetAdapterTable() failed: " + ret);
            }

            return adapterInfoTable;
        }
    }
}
