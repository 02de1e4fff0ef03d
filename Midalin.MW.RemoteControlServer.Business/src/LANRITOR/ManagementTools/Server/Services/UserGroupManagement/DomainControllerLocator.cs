/*
 * Decides whether the local machine is its domain's domain controller. It asks NetApi32's
 * DsGetDcName for a domain controller, copies the returned native structure into a managed struct
 * and compares the controller's host name with COMPUTERNAME. The native buffer is released with
 * NetApiBufferFree in a finally block, and any failure is logged and reported as false rather than
 * thrown.
 */
using log4net;
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace LANRITOR.ManagementTools.Server.Services.UserGroupManagement
{
    public static class DomainControllerLocator
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// P/Invoke signature with Unicode marshaling. On a zero return, the out pointer refers to
        /// a buffer allocated on the native side that must be handed back to NetApiBufferFree.
        /// </summary>
        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern Int32 DsGetDcName(
            [MarshalAs(UnmanagedType.LPTStr)]
                   string ComputerName,
            [MarshalAs(UnmanagedType.LPTStr)]
                   string DomainName,
            [In] Int32 DomainGuid,
            [MarshalAs(UnmanagedType.LPTStr)]
                   string SiteName,
            [MarshalAs(UnmanagedType.U4)]
                   DSGETDCNAME_FLAGS flags,
            out IntPtr pDOMAIN_CONTROLLER_INFO);

        [DllImport("Netapi32.dll", SetLastError = true)]
        internal static extern int NetApiBufferFree(IntPtr Buffer);

        /// <summary>
        /// Managed copy of the native result. With sequential layout, the field order and types
        /// must stay in step with the native structure, or every later field is read from the wrong
        /// offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DOMAIN_CONTROLLER_INFO
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string DomainControllerName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string DomainControllerAddress;
            public UInt32 DomainControllerAddressType;
            public Guid DomainGuid;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string DomainName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string DnsForestName;
            public UInt32 Flags;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string DcSiteName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string ClientSiteName;
        }

        /// <summary>
        /// These bit values go straight to the native call, so they must keep the native
        /// definitions; members may be OR-ed together, as isDomainController does.
        /// </summary>
        [Flags]
        public enum DSGETDCNAME_FLAGS : uint
        {
            DS_FORCE_REDISCOVERY = 0x00000001,
            DS_DIRECTORY_SERVICE_REQUIRED = 0x00000010,
            DS_DIRECTORY_SERVICE_PREFERRED = 0x00000020,
            DS_GC_SERVER_REQUIRED = 0x00000040,
            DS_PDC_REQUIRED = 0x00000080,
            DS_BACKGROUND_ONLY = 0x00000100,
            DS_IP_REQUIRED = 0x00000200,
            DS_KDC_REQUIRED = 0x00000400,
            DS_TIMESERV_REQUIRED = 0x00000800,
            DS_WRITABLE_REQUIRED = 0x00001000,
            DS_GOOD_TIMESERV_PREFERRED = 0x00002000,
            DS_AVOID_SELF = 0x00004000,
            DS_ONLY_LDAP_NEEDED = 0x00008000,
            DS_IS_FLAT_NAME = 0x00010000,
            DS_IS_DNS_NAME = 0x00020000,
            DS_RETURN_DNS_NAME = 0x40000000,
            DS_RETURN_FLAT_NAME = 0x80000000
        }


        /// <summary>
        /// Returns true only when the call succeeds and the located controller's host label equals
        /// this computer's name; every other path, including a nonzero result or an exception,
        /// leaves false.
        /// </summary>
        public static bool isDomainController()
        {
            var _DomainController = false;
            DOMAIN_CONTROLLER_INFO DomainControllerInfo;
            IntPtr domainControllerInfoPointer = IntPtr.Zero;
            // If COMPUTERNAME is unset this is null, and the case-insensitive Equals later returns
            // false for it.
            var _computerName = Environment.GetEnvironmentVariable("COMPUTERNAME");
            try
            {
                int result = DsGetDcName("", "", 0, "", DSGETDCNAME_FLAGS.DS_IS_DNS_NAME | DSGETDCNAME_FLAGS.DS_RETURN_FLAT_NAME, out domainControllerInfoPointer);
                // Zero is success; any other code skips the comparison but still reaches the
                // finally block.
                if(result==0)
                {
                    DomainControllerInfo = (DOMAIN_CONTROLLER_INFO)Marshal.PtrToStructure(domainControllerInfoPointer, typeof(DOMAIN_CONTROLLER_INFO));

                    if (logger.IsDebugEnabled)
                        logger.DebugFormat("isDomainController: dc({0}) ip({1}) domain({2})", DomainControllerInfo.DomainControllerName, DomainControllerInfo.DomainControllerAddress, DomainControllerInfo.DomainName);
                    // The DC's flat (NetBIOS) name comes back prefixed with two backslashes, which
                    // are stripped before comparing to COMPUTERNAME; only the host label before the
                    // first dot is compared, and it must match this computer's name exactly.
                    if (DomainControllerInfo.DomainControllerName.Replace(@"\\", "").Split('.')[0].Equals(_computerName, StringComparison.InvariantCultureIgnoreCase))
                        _DomainController = true;
            }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the exception is swallowed, so callers simply see
                // false.
                logger.Error(ex.Message);
            }
            finally
            {
                NetApiBufferFree(domainControllerInfoPointer);
            }

            if (logger.IsDebugEnabled)
                logger.DebugFormat("{0} dc({1})", _computerName, _DomainController);
            return _DomainController;
        }
    }
}
