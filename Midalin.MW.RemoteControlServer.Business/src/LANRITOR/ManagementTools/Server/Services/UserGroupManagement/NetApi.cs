using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace LANRITOR.ManagementTools.Server.Services.UserGroupManagement
{
    /// <summary>
    /// Status codes the NetApi32 account functions return (0 is success; the NERR_* codes start at 2100).
    /// </summary>
    public enum NET_API_STATUS : uint
    {
        NERR_Success = 0,
        ERROR_ACCESS_DENIED = 5,
        ERROR_INVALID_PARAMETER = 87,
        ERROR_INVALID_NAME = 123,
        ERROR_NO_SUCH_ALIAS = 1376,
        ERROR_MEMBER_NOT_IN_ALIAS = 1377,
        ERROR_MEMBER_IN_ALIAS = 1378,
        ERROR_ALIAS_EXISTS = 1379,
        NERR_GroupNotFound = 2220,
        NERR_UserNotFound = 2221,
        NERR_GroupExists = 2223,
        NERR_UserExists = 2224,
        NERR_PasswordTooShort = 2245
    }

    /// <summary>usri*_flags bits of the user account.</summary>
    [Flags]
    public enum UserAccountFlags : uint
    {
        UF_SCRIPT = 0x0001,
        UF_ACCOUNTDISABLED = 0x0002,
        UF_LOCKOUT = 0x0010,
        UF_PASSWD_NOTREQD = 0x0020,
        UF_PASSWD_CANT_CHANGE = 0x0040,
        UF_DONT_EXPIRE_PASSWD = 0x10000,
        UF_PASSWORD_EXPIRED = 0x800000
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct USER_INFO_0
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Username;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct USER_INFO_2
    {
        [MarshalAs(UnmanagedType.LPWStr)] public string usri2_name;
        [MarshalAs(UnmanagedType.LPWStr)] public string usri2_password;
        public int usri2_password_age;
        public int usri2_priv;
        [MarshalAs(UnmanagedType.LPWStr)] public string usri2_home_dir;
        [MarshalAs(UnmanagedType.LPWStr)] public string usri2_comment;
        public uint usri2_flags;
        [MarshalAs(UnmanagedType.LPWStr)] public string usri2_script_path;
        public uint usri2_auth_flags;
        [MarshalAs(UnmanagedType.LPWStr)] public string usri2_full_name;
        [MarshalAs(UnmanagedType.LPWStr)] public string usri2_usr_comment;
        [MarshalAs(UnmanagedType.LPWStr)] public string usri2_parms;
        [MarshalAs(UnmanagedType.LPWStr)] public string usri2_workstations;
        public uint usri2_last_logon;
        public uint usri2_last_logoff;
        public uint usri2_acct_expires;
        public int usri2_max_storage;
        public int usri2_units_per_week;
        public IntPtr usri2_logon_hours;
        public int usri2_bad_pw_count;
        public int usri2_num_logons;
        [MarshalAs(UnmanagedType.LPWStr)] public string usri2_logon_server;
        public uint usri2_country_code;
        public uint usri2_code_page;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct USER_INFO_1003
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string usri1003_password;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct GROUP_USERS_INFO_0
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string grui0_name;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct LOCALGROUP_USERS_INFO_0
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lgrui0_name;
    }

    /// <summary>
    /// The text Windows holds for a status code: network (NERR_*) codes from netmsg.dll, the others as system errors.
    /// </summary>
    public static class FormatUnmanagedMessages
    {
        private const int NERR_BASE = 2100;
        private const int MAX_NERR = NERR_BASE + 899;
        private const uint LOAD_LIBRARY_AS_DATAFILE = 0x0002;
        private const uint FORMAT_MESSAGE_IGNORE_INSERTS = 0x0200;
        private const uint FORMAT_MESSAGE_FROM_HMODULE = 0x0800;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibraryEx(string fileName, IntPtr file, uint flags);

        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr module);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int FormatMessage(uint flags, IntPtr source, int messageId, int languageId, StringBuilder buffer, int size, IntPtr arguments);

        public static string NetApiStatusDescription(int status)
        {
            if (status >= NERR_BASE && status <= MAX_NERR)
            {
                IntPtr netmsg = LoadLibraryEx("netmsg.dll", IntPtr.Zero, LOAD_LIBRARY_AS_DATAFILE);
                if (netmsg != IntPtr.Zero)
                {
                    try
                    {
                        StringBuilder text = new StringBuilder(1024);
                        if (FormatMessage(FORMAT_MESSAGE_FROM_HMODULE | FORMAT_MESSAGE_IGNORE_INSERTS, netmsg, status, 0, text, text.Capacity, IntPtr.Zero) > 0)
                        {
                            return text.ToString().Trim();
                        }
                    }
                    finally
                    {
                        FreeLibrary(netmsg);
                    }
                }
            }
            return new Win32Exception(status).Message;
        }
    }
}
