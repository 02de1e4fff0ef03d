using System;
using System.Runtime.InteropServices;
using LANRITOR.ManagementTools.Server.ServiceInterfaces;

namespace LANRITOR.ManagementTools.Server.Services.UserGroupManagement
{
    /// <summary>
    /// Local groups (name and comment) through the NetApi32 local group functions. A failed call logs its
    /// NET_API_STATUS and throws AccountManagementFault.
    /// </summary>
    public class GroupManagement
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>Level 0 (LOCALGROUP_INFO_0) is the name alone, which begins this structure.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct LOCALGROUP_INFO_1
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lgrpi1_name;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lgrpi1_comment;
        }

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode)]
        internal static extern NET_API_STATUS NetLocalGroupEnum(string servername, UInt32 level, out IntPtr bufptr, Int32 prefmaxlen, out Int32 entriesread, out Int32 totalentries, IntPtr resumehandle);

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode)]
        internal static extern NET_API_STATUS NetLocalGroupGetInfo(string servername, string groupname, UInt32 level, out IntPtr bufptr);

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode)]
        internal static extern NET_API_STATUS NetLocalGroupSetInfo(string servername, string groupname, UInt32 level, ref LOCALGROUP_INFO_1 buf, out UInt32 parm_err);

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode)]
        internal static extern NET_API_STATUS NetLocalGroupAdd(string servername, UInt32 level, ref LOCALGROUP_INFO_1 buf, out UInt32 parm_err);

        public static GroupAccount[] GetAllLocalGroups(string serverName)
        {
            IntPtr pBuf;
            int entriesRead, totalEntries;
            Check(NetLocalGroupEnum(serverName, 1, out pBuf, -1, out entriesRead, out totalEntries, IntPtr.Zero), "GetAllLocalGroups - NetLocalGroupEnum: failed to get all groups");
            try
            {
                GroupAccount[] groups = new GroupAccount[entriesRead];
                int size = Marshal.SizeOf(typeof(LOCALGROUP_INFO_1));
                for (int i = 0; i < entriesRead; i++)
                {
                    groups[i] = ToGroup((LOCALGROUP_INFO_1)Marshal.PtrToStructure((IntPtr)((Int64)pBuf + i * size), typeof(LOCALGROUP_INFO_1)));
                }
                logger.InfoFormat("GetAllLocalGroups: {0} groups", entriesRead);
                return groups;
            }
            finally
            {
                DomainControllerLocator.NetApiBufferFree(pBuf);
            }
        }

        public static GroupAccount GetLocalGroupProperties(string groupName)
        {
            IntPtr pBuf;
            Check(NetLocalGroupGetInfo(null, groupName, 1, out pBuf), "GetLocalGroupProperties - NetLocalGroupGetInfo: failed to get " + groupName);
            try
            {
                return ToGroup((LOCALGROUP_INFO_1)Marshal.PtrToStructure(pBuf, typeof(LOCALGROUP_INFO_1)));
            }
            finally
            {
                DomainControllerLocator.NetApiBufferFree(pBuf);
            }
        }

        /// <summary>Sets the comment; at level 1 the name in the structure is not used.</summary>
        public static bool SetLocalGroupProperties(GroupAccount group)
        {
            UInt32 parm_err;
            LOCALGROUP_INFO_1 info = new LOCALGROUP_INFO_1 { lgrpi1_name = group.GroupName, lgrpi1_comment = group.Description };
            Check(NetLocalGroupSetInfo(null, group.GroupName, 1, ref info, out parm_err), "SetLocalGroupProperties - NetLocalGroupSetInfo: failed for " + group.GroupName);
            return true;
        }

        public static bool AddLocalGroup(GroupAccount group)
        {
            UInt32 parm_err;
            LOCALGROUP_INFO_1 info = new LOCALGROUP_INFO_1 { lgrpi1_name = group.GroupName, lgrpi1_comment = group.Description };
            Check(NetLocalGroupAdd(null, 1, ref info, out parm_err), "AddLocalGroup - NetLocalGroupAdd: failed to add " + group.GroupName);
            return true;
        }

        public static bool RenameLocalGroup(string oldname, string newname)
        {
            UInt32 parm_err;
            LOCALGROUP_INFO_1 info = new LOCALGROUP_INFO_1 { lgrpi1_name = newname };
            Check(NetLocalGroupSetInfo(null, oldname, 0, ref info, out parm_err), "RenameLocalGroup - NetLocalGroupSetInfo: failed to rename " + oldname + " to " + newname);
            return true;
        }

        private static GroupAccount ToGroup(LOCALGROUP_INFO_1 info)
        {
            return new GroupAccount { GroupName = info.lgrpi1_name, Description = info.lgrpi1_comment };
        }

        internal static void Check(NET_API_STATUS status, string message)
        {
            if (status != NET_API_STATUS.NERR_Success)
            {
                message += ": error(" + status + ")";
                logger.Error(message);
                throw new AccountManagementFault() { ErrorCode = (int)(uint)status, ErrorName = FormatUnmanagedMessages.NetApiStatusDescription((int)(uint)status), AdditionalDetails = message };
            }
        }
    }
}
