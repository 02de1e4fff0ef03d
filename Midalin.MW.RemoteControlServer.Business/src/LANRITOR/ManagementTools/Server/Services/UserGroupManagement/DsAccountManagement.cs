using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using LANRITOR.ManagementTools.Server.ServiceInterfaces;

namespace LANRITOR.ManagementTools.Server.Services.UserGroupManagement
{
    /// <summary>
    /// Local group memberships, group deletion and password expiry on the local machine's account database through
    /// the NetApi32 functions. Each member is added or removed by its own call, so that one already in (or not in)
    /// the group leaves the others to be changed. A failed call logs its NET_API_STATUS and throws
    /// AccountManagementFault.
    /// </summary>
    public static class DsAccountManagement
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const int SidTypeUser = 1;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct LOCALGROUP_MEMBERS_INFO_2
        {
            public IntPtr lgrmi2_sid;
            public int lgrmi2_sidusage;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lgrmi2_domainandname;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct LOCALGROUP_MEMBERS_INFO_3
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lgrmi3_domainandname;
        }

        /// <summary>USER_INFO_3: the USER_INFO_2 fields, then these.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct USER_INFO_3
        {
            public USER_INFO_2 usri3_info2;
            public uint usri3_user_id;
            public uint usri3_primary_group_id;
            [MarshalAs(UnmanagedType.LPWStr)] public string usri3_profile;
            [MarshalAs(UnmanagedType.LPWStr)] public string usri3_home_dir_drive;
            public uint usri3_password_expired;
        }

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode)]
        internal static extern NET_API_STATUS NetLocalGroupAddMembers(string servername, string groupname, UInt32 level, LOCALGROUP_MEMBERS_INFO_3[] buf, UInt32 totalentries);

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode)]
        internal static extern NET_API_STATUS NetLocalGroupDelMembers(string servername, string groupname, UInt32 level, LOCALGROUP_MEMBERS_INFO_3[] buf, UInt32 totalentries);

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode)]
        internal static extern NET_API_STATUS NetLocalGroupSetMembers(string servername, string groupname, UInt32 level, LOCALGROUP_MEMBERS_INFO_3[] buf, UInt32 totalentries);

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode)]
        internal static extern NET_API_STATUS NetLocalGroupGetMembers(string servername, string localgroupname, UInt32 level, out IntPtr bufptr, Int32 prefmaxlen, out Int32 entriesread, out Int32 totalentries, IntPtr resumehandle);

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode)]
        internal static extern NET_API_STATUS NetLocalGroupDel(string servername, string groupname);

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode)]
        internal static extern NET_API_STATUS NetUserGetInfo(string servername, string username, UInt32 level, out IntPtr bufptr);

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode)]
        internal static extern NET_API_STATUS NetUserSetInfo(string servername, string username, UInt32 level, ref USER_INFO_3 buf, out UInt32 parm_err);

        /// <summary>Marks the password expired (the user must change it at the next logon) or not.</summary>
        public static void DsExpirePasswordNow(string userName, bool expire)
        {
            IntPtr pBuf;
            UInt32 parm_err;
            GroupManagement.Check(NetUserGetInfo(null, userName, 3, out pBuf), "DsExpirePasswordNow - NetUserGetInfo: failed for " + userName);
            try
            {
                USER_INFO_3 info = (USER_INFO_3)Marshal.PtrToStructure(pBuf, typeof(USER_INFO_3));
                info.usri3_password_expired = expire ? 1u : 0u;
                GroupManagement.Check(NetUserSetInfo(null, userName, 3, ref info, out parm_err), "DsExpirePasswordNow - NetUserSetInfo: failed for " + userName + " parm(" + parm_err + ")");
            }
            finally
            {
                DomainControllerLocator.NetApiBufferFree(pBuf);
            }
        }

        public static bool AddLocalUserToGroups(string userName, List<Member> groups)
        {
            foreach (Member group in groups)
            {
                ChangeMembers(group.Name, new[] { userName }, true);
            }
            return true;
        }

        public static bool DeleteLocalUserFromGroups(string userName, List<Member> groups)
        {
            foreach (Member group in groups)
            {
                ChangeMembers(group.Name, new[] { userName }, false);
            }
            return true;
        }

        /// <summary>The user is left in exactly the groups listed.</summary>
        public static bool SetLocalUserGroupMembers(string userName, List<Member> groups)
        {
            foreach (Member current in UserManagement.GetLocalUserGroupMembers(userName))
            {
                if (!groups.Any(g => string.Equals(g.Name, current.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    ChangeMembers(current.Name, new[] { userName }, false);
                }
            }
            return AddLocalUserToGroups(userName, groups);
        }

        public static bool DeleteLocalGroup(string groupName)
        {
            GroupManagement.Check(NetLocalGroupDel(null, groupName), "DeleteLocalGroup - NetLocalGroupDel: failed to delete " + groupName);
            logger.InfoFormat("DeleteLocalGroup: deleted {0}", groupName);
            return true;
        }

        public static bool AddMembersToLocalGroup(string groupName, List<Member> members)
        {
            return ChangeMembers(groupName, members.Select(m => m.Name), true);
        }

        public static bool DeleteMembersFromLocalGroup(string groupName, List<Member> members)
        {
            return ChangeMembers(groupName, members.Select(m => m.Name), false);
        }

        /// <summary>The group is left with exactly the members listed.</summary>
        public static bool SetLocalGroupMembers(string groupName, List<Member> members)
        {
            LOCALGROUP_MEMBERS_INFO_3[] names = members.Select(m => new LOCALGROUP_MEMBERS_INFO_3 { lgrmi3_domainandname = m.Name }).ToArray();
            GroupManagement.Check(NetLocalGroupSetMembers(null, groupName, 3, names, (uint)names.Length), "SetLocalGroupMembers - NetLocalGroupSetMembers: failed for " + groupName);
            logger.InfoFormat("SetLocalGroupMembers: {0} has {1} members", groupName, names.Length);
            return true;
        }

        /// <summary>The group's members by domain\name, with their SID and whether each is a user or a group.</summary>
        public static List<Member> GetLocalGroupMembers(string groupName)
        {
            IntPtr pBuf;
            int entriesRead, totalEntries;
            GroupManagement.Check(NetLocalGroupGetMembers(null, groupName, 2, out pBuf, -1, out entriesRead, out totalEntries, IntPtr.Zero), "GetLocalGroupMembers - NetLocalGroupGetMembers: failed for " + groupName);
            try
            {
                List<Member> members = new List<Member>();
                int size = Marshal.SizeOf(typeof(LOCALGROUP_MEMBERS_INFO_2));
                for (int i = 0; i < entriesRead; i++)
                {
                    LOCALGROUP_MEMBERS_INFO_2 info = (LOCALGROUP_MEMBERS_INFO_2)Marshal.PtrToStructure((IntPtr)((Int64)pBuf + i * size), typeof(LOCALGROUP_MEMBERS_INFO_2));
                    members.Add(new Member(info.lgrmi2_domainandname, null, info.lgrmi2_sidusage == SidTypeUser ? MemberType.User : MemberType.Group) { Sid = new SecurityIdentifier(info.lgrmi2_sid).Value });
                }
                return members;
            }
            finally
            {
                DomainControllerLocator.NetApiBufferFree(pBuf);
            }
        }

        /// <summary>The members of every local group, each once.</summary>
        public static List<Member> GetAllGroupMembers()
        {
            return GroupManagement.GetAllLocalGroups(null).SelectMany(g => GetLocalGroupMembers(g.GroupName)).GroupBy(m => m.Sid).Select(m => m.First()).ToList();
        }

        private static bool ChangeMembers(string groupName, IEnumerable<string> names, bool add)
        {
            foreach (string name in names)
            {
                LOCALGROUP_MEMBERS_INFO_3[] member = { new LOCALGROUP_MEMBERS_INFO_3 { lgrmi3_domainandname = name } };
                NET_API_STATUS status = add ? NetLocalGroupAddMembers(null, groupName, 3, member, 1) : NetLocalGroupDelMembers(null, groupName, 3, member, 1);
                if (status != (add ? NET_API_STATUS.ERROR_MEMBER_IN_ALIAS : NET_API_STATUS.ERROR_MEMBER_NOT_IN_ALIAS))
                {
                    GroupManagement.Check(status, (add ? "Add" : "Delete") + " member " + name + " of group " + groupName + ": failed");
                }
            }
            logger.InfoFormat("{0} members of group {1}", add ? "Added" : "Removed", groupName);
            return true;
        }
    }
}
