using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using LANRITOR.ManagementTools.Server.ServiceInterfaces;

namespace LANRITOR.ManagementTools.Server.Services.RebootManager
{
    /// <summary>
    /// Shuts down or restarts the local machine through advapi32 (InitiateSystemShutdownEx, with the shutdown
    /// privilege enabled on the process token) and reads and sets the safe-boot setting of the current boot entry
    /// through bcdedit. A failed call throws ReBootManagementFault.
    /// </summary>
    public static class RebootManager
    {
        private const uint TOKEN_ADJUST_PRIVILEGES = 0x0020;
        private const uint TOKEN_QUERY = 0x0008;
        private const uint SE_PRIVILEGE_ENABLED = 0x00000002;

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct TOKEN_PRIVILEGES
        {
            public uint PrivilegeCount;
            public long Luid;
            public uint Attributes;
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string systemName, string name, out long luid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAllPrivileges, ref TOKEN_PRIVILEGES newState, uint bufferLength, IntPtr previousState, IntPtr returnLength);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool InitiateSystemShutdownEx(string machineName, string message, uint timeout, bool forceAppsClosed, bool rebootAfterShutdown, ShutdownReason reason);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        public static bool Shutdown(string shutdownMessage, uint timeout, bool forceAppsClosed, bool rebootAfterShutdown, ShutdownReason reason)
        {
            IntPtr token;
            if (!OpenProcessToken(Process.GetCurrentProcess().Handle, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, out token))
            {
                throw LastError("OpenProcessToken");
            }
            try
            {
                TOKEN_PRIVILEGES privileges = new TOKEN_PRIVILEGES { PrivilegeCount = 1, Attributes = SE_PRIVILEGE_ENABLED };
                if (!LookupPrivilegeValue(null, "SeShutdownPrivilege", out privileges.Luid) || !AdjustTokenPrivileges(token, false, ref privileges, 0, IntPtr.Zero, IntPtr.Zero))
                {
                    throw LastError("AdjustTokenPrivileges");
                }
            }
            finally
            {
                CloseHandle(token);
            }
            if (!InitiateSystemShutdownEx(null, shutdownMessage, timeout, forceAppsClosed, rebootAfterShutdown, reason))
            {
                throw LastError("InitiateSystemShutdownEx");
            }
            return true;
        }

        public static SafeBootOption GetSafeMode()
        {
            string entry = Bcdedit("/enum {current}");
            Match safeboot = Regex.Match(entry, @"^safeboot\s+(\w+)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            if (!safeboot.Success)
            {
                return SafeBootOption.None;
            }
            if (Regex.IsMatch(entry, @"^safebootalternateshell\s+yes", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                return SafeBootOption.SafemodeAlternateShell;
            }
            switch (safeboot.Groups[1].Value.ToLowerInvariant())
            {
                case "network": return SafeBootOption.SafemodeNetwork;
                case "dsrepair": return SafeBootOption.SafemodeDsRepair;
                default: return SafeBootOption.SafemodeMinimal;
            }
        }

        public static bool SetSafeMode(SafeBootOption option)
        {
            if (option == SafeBootOption.None)
            {
                return UnsetSafeMode();
            }
            Bcdedit("/set {current} safeboot " + (option == SafeBootOption.SafemodeNetwork ? "network" : option == SafeBootOption.SafemodeDsRepair ? "dsrepair" : "minimal"));
            if (option == SafeBootOption.SafemodeAlternateShell)
            {
                Bcdedit("/set {current} safebootalternateshell yes");
            }
            return true;
        }

        public static bool UnsetSafeMode()
        {
            SafeBootOption current = GetSafeMode();
            if (current != SafeBootOption.None)
            {
                Bcdedit("/deletevalue {current} safeboot");
            }
            if (current == SafeBootOption.SafemodeAlternateShell)
            {
                Bcdedit("/deletevalue {current} safebootalternateshell");
            }
            return true;
        }

        private static ReBootManagementFault LastError(string call)
        {
            int code = Marshal.GetLastWin32Error();
            return new ReBootManagementFault { ErrorCode = code, ErrorName = call + ": " + new Win32Exception(code).Message };
        }

        /// <summary>Runs bcdedit with the arguments and returns its output; a non-zero exit is a fault.</summary>
        private static string Bcdedit(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("bcdedit.exe", arguments) { UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process bcdedit = Process.Start(start))
            {
                string output = bcdedit.StandardOutput.ReadToEnd() + bcdedit.StandardError.ReadToEnd();
                bcdedit.WaitForExit();
                if (bcdedit.ExitCode != 0)
                {
                    throw new ReBootManagementFault { ErrorCode = bcdedit.ExitCode, ErrorName = "bcdedit " + arguments + ": " + output.Trim() };
                }
                return output;
            }
        }
    }
}
