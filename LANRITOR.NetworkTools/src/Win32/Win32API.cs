/*
 * Gathers Win32 declarations and two helpers built on them: one reads a Terminal Services session
 * property from a host, the other enables the backup and restore privileges on the running
 * process. QueryWTSSessionInformation opens the server through OpenServer, queries into a native
 * buffer, copies it to a string, frees the buffer and closes the server handle in a finally block.
 * Errors in both helpers are logged with the last Win32 error code rather than thrown.
 */
using System;
using System.Runtime.InteropServices;
using log4net;
using System.Reflection;

namespace LANRITOR.NetworkTools.Win32
{
    public class Win32API
    {
        /// <summary>
        /// Two 32-bit halves of a locally unique identifier, filled by LookupPrivilegeValue; the
        /// sequential layout matches the native struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LUID
        {
            public int LowPart;
            public int HighPart;
        }

        /// <summary>
        /// The field order here follows the native layout, where the count comes first and is
        /// followed by the LUID and its attributes. Reordering the fields changes what the native
        /// call reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TOKEN_PRIVILEGES
        {
            public int PrivilegeCount;
            public LUID Luid;
            public int Attributes;
        }

        public const uint HKEY_USERS = 2147483651;
        
        /// <summary>
        /// OR-ed together into the access mask when the process token is opened.
        /// </summary>
        public const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
        public const int TOKEN_QUERY = 0x00000008;      
        public const int SE_PRIVILEGE_ENABLED = 0x00000002;

        /// <summary>
        /// Privilege names resolved to LUIDs by LookupPrivilegeValue; RegLoadKey and RegUnLoadKey
        /// require both enabled on the caller's token.
        /// </summary>
        public const string SE_RESTORE_NAME = "SeRestorePrivilege";
        public const string SE_BACKUP_NAME = "SeBackupPrivilege";

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Values follow declaration order from 0 and must match the native enumeration, so members
        /// cannot be reordered or removed.
        /// </summary>
        public enum WTS_INFO_CLASS
        {
            WTSInitialProgram,
            WTSApplicationName,
            WTSWorkingDirectory,
            WTSOEMId,
            WTSSessionId,
            WTSUserName,
            WTSWinStationName,
            WTSDomainName,
            WTSConnectState,
            WTSClientBuildNumber,
            WTSClientName,
            WTSClientDirectory,
            WTSClientProductId,
            WTSClientHardwareId,
            WTSClientAddress,
            WTSClientDisplay,
            WTSClientProtocolType
        };

        /// <summary>
        /// No CharSet is given, so the name is marshalled as ANSI and the runtime binds the ANSI
        /// entry point.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern IntPtr WTSOpenServer([MarshalAs(UnmanagedType.LPStr)] String pServerName);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern void WTSCloseServer(IntPtr hServer);

        /// <summary>
        /// Public overload that marshals the result straight to a string; the private overload
        /// below returns the raw buffer so it can be freed with WTSFreeMemory.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern Int32 WTSQuerySessionInformation(IntPtr hServer, int SessionId, WTS_INFO_CLASS WTSInfoClass, [MarshalAs(UnmanagedType.LPStr)] out string ppBuffer, out int BytesReturned);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern Int32 WTSQuerySessionInformation(IntPtr hServer, int SessionId, WTS_INFO_CLASS WTSInfoClass, out IntPtr ppBuffer, out int BytesReturned);

        [DllImport("wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr pMemory);
        
        [DllImport("advapi32.dll", SetLastError=true)]
        public static extern long RegLoadKey(uint hKey, string lpSubKey, string lpFile);

        [DllImport("advapi32.dll", SetLastError=true)]
        public static extern long RegUnLoadKey(uint hKey,string lpSubKey);

        /// <summary>
        /// These public overloads take handles as int; GrantBackupAndRestorePrivileges uses the
        /// private IntPtr overloads below instead.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto,SetLastError=true)]
        public static extern bool OpenProcessToken(int ProcessHandle,int DesiredAccess,ref int tokenhandle);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto,SetLastError=true)]
        public static extern int GetCurrentProcess();

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError=true)]
        public static extern bool LookupPrivilegeValue(string lpsystemname, string lpname, [MarshalAs(UnmanagedType.Struct)] ref LUID lpLuid);

        [DllImport("advapi32.dll",CharSet = CharSet.Auto,SetLastError=true)]
        public static extern bool AdjustTokenPrivileges(int tokenHandle,bool disablePrivileges,ref TOKEN_PRIVILEGES newstate,int bufferlength,int previousState,int returnlength);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr ProcessHandle, int DesiredAccess, out IntPtr tokenhandle);

        /// <summary>
        /// Mapped by EntryPoint to GetCurrentProcess so it can return an IntPtr next to the public
        /// int version; the result is a pseudo-handle that needs no closing.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
        private static extern IntPtr GetCurrentProcessHandle();

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disablePrivileges, ref TOKEN_PRIVILEGES newstate, int bufferlength, IntPtr previousState, IntPtr returnlength);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Returns the requested property as text, or an empty string when the server cannot be
        /// opened, the query fails or an exception occurs. Example: WTSUserName for a session gives
        /// that session's user name.
        /// </summary>
        public static string QueryWTSSessionInformation(string hostName, int sessionID, Win32API.WTS_INFO_CLASS wtsInfo)
        {
            string ret = "";
            IntPtr tokenServer = OpenServer(hostName);
            if (tokenServer != IntPtr.Zero)
            {
                try
                {
                    int returnLen;
                    IntPtr buffer;
                    // A zero result means failure; the error is read right away, before another
                    // call can overwrite it.
                    Int32 result = WTSQuerySessionInformation(tokenServer, sessionID, wtsInfo, out buffer, out returnLen);
                    if (result == 0)
                    {
                        int errorCode = Marshal.GetLastWin32Error();
                        logger.Error("QueryWTSSessionInformation - WTSQuerySessionInformation - Error code: " + errorCode);
                    }
                    else
                    {
                        // The buffer is read as ANSI to match the entry point bound here;
                        // PtrToStringAnsi makes a managed copy, so the native buffer can be freed
                        // straight after.
                        ret = Marshal.PtrToStringAnsi(buffer);
                        WTSFreeMemory(buffer);
                    }
                }
                catch (Exception error)
                {
                    logger.Error("QueryWTSSessionInformation - WTSQuerySessionInformation - Exception: ",error);
                    
                    
                }
                finally
                {
                    CloseServer(tokenServer);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns IntPtr.Zero on failure after logging; callers check for zero and pass any other
        /// handle to CloseServer.
        /// </summary>
        public static IntPtr OpenServer(String serverName)
        {
            IntPtr pServer = IntPtr.Zero;
            try
            {
                pServer = WTSOpenServer(serverName);
                if (pServer == IntPtr.Zero)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    logger.Error("OpenServer - Error code: " + errorCode);
                }
            }
            catch (Exception error)
            {
                logger.Error("OpenServer - Exception: ",error);
            }
            return pServer;
        }

        /// <summary>
        /// Exceptions are logged, not thrown, so it can run in a finally block.
        /// </summary>
        public static void CloseServer(IntPtr serverHandle)
        {
            try
            {
                WTSCloseServer(serverHandle);
            }
            catch (Exception error)
            {
                logger.Error("CloseServer - Exception: ",error);
            }
        }

        /// <summary>
        /// Enables the restore and backup privileges on this process's token, one privilege per
        /// call. Returns false and logs the last Win32 error if any step fails. The token handle is
        /// closed before returning.
        /// </summary>
        public static bool GrantBackupAndRestorePrivileges()
        {
            bool ret = false;
            IntPtr hToken = IntPtr.Zero;
            // A failure here skips every later step, and there is no handle to close.
            if (OpenProcessToken(GetCurrentProcessHandle(), Win32API.TOKEN_ADJUST_PRIVILEGES | Win32API.TOKEN_QUERY, out hToken))
            {
                LUID luidBackup = new LUID();
                LUID luidRestore = new LUID();
                // Restore is looked up first; if either lookup fails, neither privilege is
                // changed.
                if (LookupPrivilegeValue(null, Win32API.SE_RESTORE_NAME, ref luidRestore) &&
                    LookupPrivilegeValue(null, Win32API.SE_BACKUP_NAME, ref luidBackup))
                {
                    TOKEN_PRIVILEGES tokenPrivilegesRestore = new TOKEN_PRIVILEGES();
                    // Each struct holds exactly one privilege, matching PrivilegeCount 1 and the
                    // single LUID field, which is why two separate adjust calls are made.
                    tokenPrivilegesRestore.PrivilegeCount = 1;
                    tokenPrivilegesRestore.Attributes = Win32API.SE_PRIVILEGE_ENABLED;
                    tokenPrivilegesRestore.Luid = luidRestore;

                    TOKEN_PRIVILEGES tokenPrivilegesBackup = new TOKEN_PRIVILEGES();
                    tokenPrivilegesBackup.PrivilegeCount = 1;
                    tokenPrivilegesBackup.Attributes = Win32API.SE_PRIVILEGE_ENABLED;
                    tokenPrivilegesBackup.Luid = luidBackup;
                    

                    Int32 tokenPrivilegesCount = Marshal.SizeOf(typeof(TOKEN_PRIVILEGES));

                    // A zero buffer length and null pointers mean the previous state is not
                    // returned. The calls short-circuit: if enabling restore fails the backup call
                    // is not made, and restore stays enabled if the backup call then fails.
                    if (AdjustTokenPrivileges(hToken, false, ref tokenPrivilegesRestore, 0, IntPtr.Zero, IntPtr.Zero) 
                        && AdjustTokenPrivileges(hToken, false, ref tokenPrivilegesBackup, 0, IntPtr.Zero, IntPtr.Zero) )
                    {
                        ret = true;
                    }
                    else
                    {
                        int errorCode = Marshal.GetLastWin32Error();
                        logger.Error("GrantPrivileges - AdjustTokenPrivileges - Error: " + errorCode);
                    }
                }
                else
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    logger.Error("GrantPrivileges - LookupPrivilegeValue - Error: " + errorCode);
                }
                CloseHandle(hToken);
            }
            else
            {
                int errorCode = Marshal.GetLastWin32Error();
                logger.Error("GrantPrivileges - OpenProcessToken - Error: " + errorCode);
            }

            return ret;
        }
    }
}
