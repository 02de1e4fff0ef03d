using System;
using System.Runtime.InteropServices;

namespace LANRITOR.ManagementTools.Server.WindowsServices
{
    /// <summary>The advapi32 LSA string that Win32Sec and LsaWrapper pass (lengths in bytes).</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct LSA_UNICODE_STRING
    {
        public UInt16 Length;
        public UInt16 MaximumLength;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Buffer;
    }

    /// <summary>The reserved object attributes of LsaOpenPolicy.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct LSA_OBJECT_ATTRIBUTES
    {
        public int Length;
        public IntPtr RootDirectory;
        public IntPtr ObjectName;
        public int Attributes;
        public IntPtr SecurityDescriptor;
        public IntPtr SecurityQualityOfService;
    }

    /// <summary>The kind of account a SID names (LookupAccountSid, LsaLookupNames2).</summary>
    internal enum SidNameUse
    {
        User = 1,
        Group,
        Domain,
        Alias,
        WellKnownGroup,
        DeletedAccount,
        Invalid,
        Unknown,
        Computer,
        Label
    }
}
