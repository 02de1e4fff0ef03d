/*
 * Manages local Windows user accounts and their local group memberships through NetApi32, always
 * against the local machine because every server name passed is null. Read methods receive a
 * buffer allocated by the API, copy USER_INFO_2 or group-name records out of it, turn six account
 * flag bits into UserAccount booleans, and then release the buffer with NetApiBufferFree. Write
 * methods fill a USER_INFO structure whose type must match the numeric level passed with it. Every
 * failing NET_API_STATUS is logged and rethrown as an AccountManagementFault carrying the code,
 * its description and the message. Adding a user or changing its properties also calls
 * DsAccountManagement to expire the password, and adding a user also joins it to the "Users"
 * group.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.InteropServices;

using log4net;

using LANRITOR.ManagementTools;
using LANRITOR.ManagementTools.Server.Services.UserGroupManagement;
using LANRITOR.ManagementTools.Server.ServiceInterfaces;

namespace LANRITOR.ManagementTools.Server.Services.UserGroupManagement
{
    /// <summary>
    /// Holds no state apart from the logger, so every method is static and independent; the Net*
    /// imports below are the only way the methods reach the account database.
    /// </summary>
    public class UserManagement
    {
        /// <summary>
        /// One logger for the class, named after its declaring type, so all messages from these
        /// methods share one category.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Group that AddLocalUser puts every new account into.
        /// </summary>
        private const string DefaultGroup = "Users";
        private const string RemoteGroup = "Remote Desktop Users";
        private const Int32 PWLEN = 256;
        private const Int32 LM20_PWLEN = 14;
        /// <summary>
        /// Privilege levels for usri2_priv; AddLocalUser writes USER_PRIV_USER into the new
        /// account.
        /// </summary>
        private const int USER_PRIV_GUEST = 0;
        private const int USER_PRIV_USER = 1;
        private const int USER_PRIV_ADMIN = 2;

        #region DIIImports

        /// <summary>
        /// Enumerates accounts into one API-allocated buffer that must be released with
        /// NetApiBufferFree; the level passed decides the record type, and GetAllLocalUsers reads
        /// the records as USER_INFO_2.
        /// </summary>
        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern NET_API_STATUS NetUserEnum(
            [MarshalAs(UnmanagedType.LPWStr)] string serverName, //server name (can be null)
            uint level, //level must be 2
	        Int32 filter, // filtering flags to filter the enumeraitons
	        out IntPtr Buf, //out buffer
	        Int32 prefMaxlen, // max no. of bytes to be returned
            out Int32 entriesRead, // output
            out Int32 totalEntries, // output
            out IntPtr resumeHandle);


        /// <summary>
        /// Creates an account from a USER_INFO_2 record; on failure parm_err identifies the
        /// offending field, which AddLocalUser puts into its error message.
        /// </summary>
        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern NET_API_STATUS NetUserAdd(
            [MarshalAs(UnmanagedType.LPWStr)] string servername,
            UInt32 level,
	        ref USER_INFO_2 userInfo,
            out UInt32 parm_err);


        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern NET_API_STATUS NetUserDel(
            [MarshalAs(UnmanagedType.LPWStr)] string servername,
            [MarshalAs(UnmanagedType.LPWStr)] string username);


        /// <summary>
        /// Changes a password only when the old password is supplied, unlike the level 1003
        /// NetUserSetInfo call used by SetLocalPassword.
        /// </summary>
        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern NET_API_STATUS NetUserChangePassword(
            [MarshalAs(UnmanagedType.LPWStr)] string domainname,
            [MarshalAs(UnmanagedType.LPWStr)] string username,
            [MarshalAs(UnmanagedType.LPWStr)] string oldpassword,
            [MarshalAs(UnmanagedType.LPWStr)] string newpassword);


        /// <summary>
        /// Returns one account's record in an API-allocated buffer that the caller must free; level
        /// 2 yields a USER_INFO_2.
        /// </summary>
        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern NET_API_STATUS NetUserGetInfo(
              [MarshalAs(UnmanagedType.LPWStr)] String ServerName,
              [MarshalAs(UnmanagedType.LPWStr)] String UserName,
              UInt32 level,
              out IntPtr BufPtr);


        /// <summary>
        /// Three NetUserSetInfo overloads differ only in the structure passed by ref, and the level
        /// argument must agree with it: 0 for USER_INFO_0 (rename), 2 for USER_INFO_2 (properties),
        /// 1003 for USER_INFO_1003 (password).
        /// </summary>
        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern NET_API_STATUS NetUserSetInfo(
            [MarshalAs(UnmanagedType.LPWStr)] string servername,
            [MarshalAs(UnmanagedType.LPWStr)] string username,
            UInt32 level,
	        ref USER_INFO_0 userInfo, //UserInfo0,
	        out UInt32 parm_err);
 

        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern NET_API_STATUS NetUserSetInfo(
            [MarshalAs(UnmanagedType.LPWStr)] string servername,
            [MarshalAs(UnmanagedType.LPWStr)] string username,
            UInt32 level,
	        ref USER_INFO_2 userInfo, //UserInfo (level 2),
	        out UInt32 parm_err);


        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern NET_API_STATUS NetUserSetInfo(
            [MarshalAs(UnmanagedType.LPWStr)] string servername,
            [MarshalAs(UnmanagedType.LPWStr)] string username,
            UInt32 level,
	        ref USER_INFO_1003 userInfo, //UserInfo (level 1003),
	        out UInt32 parm_err);


        /// <summary>
        /// Lists the local groups a user belongs to in an API-allocated buffer of
        /// LOCALGROUP_USERS_INFO_0 records when level is 0.
        /// </summary>
        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern NET_API_STATUS NetUserGetLocalGroups(
            [MarshalAs(UnmanagedType.LPWStr)] string servername, //server name (can be null)
            [MarshalAs(UnmanagedType.LPWStr)] string username, //the username we are looking for
            uint level, //must be 0
            uint flags, //must be 0
            out IntPtr Buf, //out buffer
            Int32 prefMaxlen, // max no. of bytes to be returned
            out Int32 entriesRead,//amount of entries actually read
            out Int32 totalEntries); // total entries there are in all                  
                                    
        /// <summary>
        /// Releases buffers handed out by NetUserEnum, NetUserGetInfo and NetUserGetLocalGroups;
        /// its return value is not checked anywhere here.
        /// </summary>
        [DllImport("NetApi32.dll", SetLastError = true)]
        internal static extern int NetApiBufferFree(IntPtr Buffer);

        /// <summary>
        /// The string array is marshalled as an array of wide-string pointers, so at level 3 each
        /// element is simply an account name and totalentries must equal the array length.
        /// </summary>
        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern NET_API_STATUS NetLocalGroupAddMembers(
            [MarshalAs(UnmanagedType.LPWStr)] string servername, //server name (can be null)
            [MarshalAs(UnmanagedType.LPWStr)] string groupname, //the local group to add to
            UInt32 level, //3: LOCALGROUP_MEMBERS_INFO_3
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] buf, //member names
            UInt32 totalentries);

        /// <summary>
        /// Replaces a user's global group list with the groups in the buffer.
        /// </summary>
        [DllImport("NetApi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern NET_API_STATUS NetUserSetGroups(
            [MarshalAs(UnmanagedType.LPWStr)] string servername, //server name (can be null)
            [MarshalAs(UnmanagedType.LPWStr)] string username, //the username we are looking for
            UInt32 level, //must be 0
	        ref GROUP_USERS_INFO_0 groupInfo,//Buffer of group the user is going to belong to
            UInt32 num_entries);// amount of groupnames entried in pbuf (which is 1)

        #endregion DIIImports

        #region Functions

        /// <summary>
        /// Get all local normal user accounts
        /// </summary>
        /// <returns></returns>
        public static UserAccount[] GetAllLocalUsers()
        {
            // Filled by NetUserEnum; it points at a contiguous array of USER_INFO_2 records owned
            // by the API until NetApiBufferFree.
            IntPtr pBuf = System.IntPtr.Zero;
            UInt32 level = 2;
            Int32 filter = 2;   // normal user accounts
            // -1 asks the API to allocate as much as it needs, so all accounts come back in a
            // single call and the resume handle is not used for further calls.
            Int32 prefMaxLen = -1;
            Int32 entriesRead = 0;
            Int32 totalEntries = 0;
            IntPtr resume_handle = System.IntPtr.Zero;

            string serverName = null;
            
            NET_API_STATUS retVal = NET_API_STATUS.NERR_Success;

            retVal = NetUserEnum(serverName, level, filter, out pBuf, prefMaxLen, out entriesRead, out totalEntries, out resume_handle);
            // On failure nothing has been copied out, and the fault carries the raw status code
            // together with its text description.
            if ((UInt32)retVal != (UInt32)NET_API_STATUS.NERR_Success)
            {
                string message = String.Format("GetAllLocalUsers - NetUserGetInfo: failed to get all users: error({0:x})", retVal.ToString());
                logger.Error(message);
                // Casting through uint to int keeps the status bit pattern unchanged when storing
                // it in the int ErrorCode.
                throw new AccountManagementFault() { ErrorCode = (int)(uint)retVal, ErrorName = FormatUnmanagedMessages.NetApiStatusDescription((int)(uint)retVal), AdditionalDetails = message};
            }

            logger.InfoFormat("GetAllLocalUsers: {0} users", entriesRead);

            // The array length is taken from totalEntries, and the loop below reads exactly that
            // many records, so an empty enumeration gives an empty array.
            UserAccount[] localUsers = new UserAccount[totalEntries];

            IntPtr userEntry = pBuf;
            for (int i = 0; i < totalEntries; i++)
            {
                // Copies the record at the current address into a managed USER_INFO_2; the names
                // and flags below come from that copy.
                USER_INFO_2 userInfo = (USER_INFO_2)Marshal.PtrToStructure(userEntry, typeof(USER_INFO_2));

                localUsers[i] = new UserAccount();
                localUsers[i].UserName = userInfo.usri2_name;
                localUsers[i].FullName = userInfo.usri2_full_name;
                localUsers[i].Description =  userInfo.usri2_comment;

                // Only six bits of usri2_flags are mapped; a bit that is clear leaves the property
                // at whatever the new UserAccount already holds, since the code only ever sets
                // these to true.
                UserAccountFlags flags = (UserAccountFlags)userInfo.usri2_flags;

                if ((flags & UserAccountFlags.UF_ACCOUNTDISABLED) != 0)
                {
                    localUsers[i].AccountDisabled = true;
                }
                if ((flags & UserAccountFlags.UF_LOCKOUT) != 0)
                {
                    localUsers[i].AccountLockout = true;
                }
                if ((flags & UserAccountFlags.UF_PASSWD_NOTREQD) != 0)
                {
                    localUsers[i].PasswordNotrequired = true;
                }
                if ((flags & UserAccountFlags.UF_PASSWD_CANT_CHANGE) != 0)
                {
                    localUsers[i].PasswordCantChange = true;
                }
                if ((flags & UserAccountFlags.UF_PASSWORD_EXPIRED) != 0)
                {
                    localUsers[i].PasswordExpired = true; 
                }
                if ((flags & UserAccountFlags.UF_DONT_EXPIRE_PASSWD) != 0)
                { 
                    localUsers[i].NeverExpirePassword = true;
                }


                // Advances to the next record by adding the structure size to the address; the
                // pointer is cast to a 64-bit or 32-bit integer to match the process's pointer
                // width. For example, with three records they sit at pBuf, pBuf + size and pBuf +
                // 2 × size.
                if (IntPtr.Size == 8)
                {
                    userEntry = (IntPtr)((Int64)userEntry + Marshal.SizeOf(typeof(USER_INFO_2)));
                }
                else
                {
                    userEntry = (IntPtr)((Int32)userEntry + Marshal.SizeOf(typeof(USER_INFO_2)));
                }
            }
            // Freed only after the loop, because every iteration reads from this buffer.
            NetApiBufferFree(pBuf);
            return localUsers;
        }

        /// <summary>
        /// Get the properties of a local user
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public static UserAccount GetLocalUserProperties(string username)
        {
            IntPtr infoIntPtr = IntPtr.Zero;

            UInt32 level = 2;
 
            string serverName = null;
            NET_API_STATUS retVal = NET_API_STATUS.NERR_Success;

            // Looks the account up by name on the local machine; an unknown name makes the call
            // fail and ends in the exception below.
            retVal = NetUserGetInfo(serverName, username, level, out infoIntPtr);
            // Zero is NERR_Success, the same test the other methods write against the enum value.
            if ((UInt32)retVal != 0)
            {
                // failure
                string message = String.Format("GetLocalUserProperties - NetUserGetInfo: failed to get {0} properties: error({1:x})", username, retVal.ToString());
                logger.Error(message);
                throw new AccountManagementFault() { ErrorCode = (int)(uint)retVal, ErrorName = FormatUnmanagedMessages.NetApiStatusDescription((int)(uint)retVal), AdditionalDetails = message};
            }


            logger.InfoFormat("GetLocalUserProperties: succeeded for {0}", username);

            UserAccount user = new UserAccount();

            USER_INFO_2 userInfo = (USER_INFO_2)Marshal.PtrToStructure(infoIntPtr, typeof(USER_INFO_2));
            // The buffer is released straight after the structure is copied, so everything
            // afterwards reads only the managed userInfo.
            NetApiBufferFree(infoIntPtr);

            user.UserName = userInfo.usri2_name;
            user.FullName = userInfo.usri2_full_name;
            user.Description = userInfo.usri2_comment;

            UserAccountFlags flags = (UserAccountFlags)userInfo.usri2_flags;

            if ((flags & UserAccountFlags.UF_ACCOUNTDISABLED) != 0)
            {
                user.AccountDisabled = true;
            }
            if ((flags & UserAccountFlags.UF_LOCKOUT) != 0)
            {
                user.AccountLockout = true;
            }
            if ((flags & UserAccountFlags.UF_PASSWD_NOTREQD) != 0)
            {
                user.PasswordNotrequired = true;
            }
            if ((flags & UserAccountFlags.UF_PASSWD_CANT_CHANGE) != 0)
            {
                user.PasswordCantChange = true;
            }
            if ((flags & UserAccountFlags.UF_PASSWORD_EXPIRED) != 0)
            {
                user.PasswordExpired = true;
            }
            if ((flags & UserAccountFlags.UF_DONT_EXPIRE_PASSWD) != 0)
            {
                user.NeverExpirePassword = true;
            }

            // Dumps every mapped field, but only when debug logging is enabled, so the extra
            // formatting cost is paid only when it can be seen.
            if (logger.IsDebugEnabled)
            {
                logger.InfoFormat("GetLocalUserProperties: user({0}) fullnamer({1}) comment({2})", user.UserName, user.FullName, user.Description);
                logger.InfoFormat("\tAccountDisabled({0}) Lockout({1}) PasswordNotrequired({2})", user.AccountDisabled, user.AccountLockout ,user.PasswordNotrequired);
                logger.InfoFormat("\tPasswordCantChange({0}) PasswordExpired({1}) DontExpirePassword({2})", user.PasswordCantChange, user.PasswordExpired, user.NeverExpirePassword);

            }
            return user;
        }

        /// <summary>
        /// Set the properties of a local user
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static bool SetLocalUserProperties(UserAccount user)
        {
            bool retVal = false;

            IntPtr infoIntPtr = System.IntPtr.Zero;

            UInt32 level = 2;
            UInt32 parm_err = 0;
            
            string serverName = null;

            NET_API_STATUS apiRetVal = NET_API_STATUS.NERR_Success;

            // The current level 2 record is fetched first so that fields UserAccount does not
            // model are written back with the values the account already has; only the full name,
            // comment and flags are replaced below.
            apiRetVal = NetUserGetInfo(serverName, user.UserName, level, out infoIntPtr);
            if ((UInt32)apiRetVal != (UInt32)NET_API_STATUS.NERR_Success)
            {
                string message = String.Format("SetLocalUserProperties - NetUserGetInfo: failed to get all users: error({0:x})", apiRetVal.ToString());
                logger.Error(message);
                throw new AccountManagementFault() { ErrorCode = (int)(uint)apiRetVal, ErrorName = FormatUnmanagedMessages.NetApiStatusDescription((int)(uint)apiRetVal), AdditionalDetails = message};
            }

            logger.InfoFormat("SetLocalUserProperties: got current properties for {0}", user.UserName);

            // get updated set of flags set
            USER_INFO_2 userInfo = (USER_INFO_2)Marshal.PtrToStructure(infoIntPtr, typeof(USER_INFO_2));

            // A null FullName or Description from the caller is written through as it is,
            // replacing the current value.
            userInfo.usri2_full_name = user.FullName;
            userInfo.usri2_comment = user.Description;

            // The six modelled bits are cleared from the current usri2_flags and set again from
            // the user, with UF_SCRIPT added. Any other bit already set on the account is kept
            // when it is saved.
            UserAccountFlags flags = ((UserAccountFlags)userInfo.usri2_flags & ~(UserAccountFlags.UF_ACCOUNTDISABLED | UserAccountFlags.UF_LOCKOUT | UserAccountFlags.UF_PASSWD_NOTREQD | UserAccountFlags.UF_PASSWD_CANT_CHANGE | UserAccountFlags.UF_PASSWORD_EXPIRED | UserAccountFlags.UF_DONT_EXPIRE_PASSWD)) | UserAccountFlags.UF_SCRIPT;

            if (user.AccountDisabled)
            {
                flags |= UserAccountFlags.UF_ACCOUNTDISABLED;
            }
            if (user.AccountLockout)
            {
                flags |= UserAccountFlags.UF_LOCKOUT;
            }
            if (user.PasswordNotrequired)
            {
                flags |= UserAccountFlags.UF_PASSWD_NOTREQD;
            }
            if (user.PasswordCantChange)
            {
                flags |= UserAccountFlags.UF_PASSWD_CANT_CHANGE;
            }
            if (user.PasswordExpired)
            {
                flags |= UserAccountFlags.UF_PASSWORD_EXPIRED;
            }
            if (user.NeverExpirePassword)
            {
                flags |= UserAccountFlags.UF_DONT_EXPIRE_PASSWD;
            }
            // Example: a current value of UF_SCRIPT | UF_ACCOUNTDISABLED with AccountDisabled
            // false and NeverExpirePassword true is saved as UF_SCRIPT | UF_DONT_EXPIRE_PASSWD.
            userInfo.usri2_flags = (UInt32)flags;

            // parm_err names the field the API rejected and is included in the error message
            // below.
            apiRetVal = NetUserSetInfo(null, user.UserName, level, ref userInfo, out parm_err);
            // The buffer is freed before the status check, so it is released on both the success
            // path and the failure path.
            NetApiBufferFree(infoIntPtr);
            if ((UInt32)apiRetVal != (UInt32)NET_API_STATUS.NERR_Success)
            {
                string message = String.Format("SetLocalUserProperties - failed to set properties for {0} error({1:x}) parm({2})", user.UserName, apiRetVal.ToString(), parm_err);
                logger.Error(message);
                throw new AccountManagementFault() { ErrorCode = (int)(uint)apiRetVal, ErrorName = FormatUnmanagedMessages.NetApiStatusDescription((int)(uint)apiRetVal), AdditionalDetails = message};
            }
            logger.InfoFormat("SetLocalUserProperties: succeed for {0} ", user.UserName);
            // Returns true on success; every failure throws instead of returning false.
            retVal = true;

            // use local directory to expire password
            DsAccountManagement.DsExpirePasswordNow(user.UserName, user.PasswordExpired);

            return retVal;
        }
 


        /// <summary>
        /// Add a local user defined as TYPICAL_USER for LAN environment
        /// </summary>
        public static bool AddLocalUser(UserAccount user)
        {
            // Returns true once the account exists; any NetUserAdd failure throws, so false is
            // never returned.
            bool retVal = false;

            UInt32 level = 2;
            UInt32 parm_err = 0;
            USER_INFO_2 userInfo = new USER_INFO_2();

            userInfo.usri2_name = user.UserName;
            // The plain-text password goes into the record; it is needed here because NetUserAdd
            // sets the initial password from it.
            userInfo.usri2_password = user.Password;
            userInfo.usri2_password_age = -1;
            // Every account created here gets ordinary user privilege, whatever the caller's
            // UserAccount holds.
            userInfo.usri2_priv = USER_PRIV_USER;   // LAN type user
            userInfo.usri2_home_dir = null;
            userInfo.usri2_comment = user.Description;

            // Starts from UF_SCRIPT because the level 2 add and set calls require that bit; the
            // six caller-controlled bits are then added on top, as in SetLocalUserProperties.
            UserAccountFlags flags = UserAccountFlags.UF_SCRIPT;

            if (user.AccountDisabled)
            {
                flags |= UserAccountFlags.UF_ACCOUNTDISABLED;
            }
            if (user.AccountLockout)
            {
                flags |= UserAccountFlags.UF_LOCKOUT;
            }
            if (user.PasswordNotrequired)
            {
                flags |= UserAccountFlags.UF_PASSWD_NOTREQD;
            }
            if (user.PasswordCantChange)
            {
                flags |= UserAccountFlags.UF_PASSWD_CANT_CHANGE;
            }
            if (user.PasswordExpired)
            {
                flags |= UserAccountFlags.UF_PASSWORD_EXPIRED;
            }
            if (user.NeverExpirePassword)
            {
                flags |= UserAccountFlags.UF_DONT_EXPIRE_PASSWD;
            }
            
            userInfo.usri2_flags = (UInt32)flags;
            userInfo.usri2_script_path = "";
            userInfo.usri2_auth_flags = 0;
            userInfo.usri2_full_name = user.FullName;
            userInfo.usri2_usr_comment = null;
            userInfo.usri2_parms = null;
            userInfo.usri2_workstations = null;
            userInfo.usri2_last_logon = 0;
            userInfo.usri2_last_logoff = 0;
            userInfo.usri2_acct_expires = UInt32.MaxValue;   // account never expires
            userInfo.usri2_max_storage = -1;
            userInfo.usri2_units_per_week = -1;
            userInfo.usri2_logon_hours = System.IntPtr.Zero;
            userInfo.usri2_bad_pw_count = -1;
            userInfo.usri2_num_logons = -1;
            userInfo.usri2_logon_server = "";

            NET_API_STATUS apiRetVal = NET_API_STATUS.NERR_Success;

            // The account is created on the local machine; if it fails (for example, an existing
            // name), no group membership or password change follows.
            apiRetVal = NetUserAdd(null, level, ref userInfo, out parm_err);
            if ((UInt32)apiRetVal != 0)
            {
                string message = String.Format("AddUser - NetUserAdd: failed to add {0} error({1:x}) param({2})", user.UserName, apiRetVal.ToString(), parm_err);
                logger.Error(message);
                throw new AccountManagementFault() { ErrorCode = (int)(uint)apiRetVal, ErrorName = FormatUnmanagedMessages.NetApiStatusDescription((int)(uint)apiRetVal), AdditionalDetails = message};
            }

            logger.InfoFormat("AddUser: succeeded adding {0}", user.UserName);
            retVal = true;

            // use local directory to expire password
            DsAccountManagement.DsExpirePasswordNow(user.UserName, user.PasswordExpired);

            // to add to a group must add user via local directory (DS) it works better there than with NetLocalGroupAddMembers
            List<Member> groupMembers = new List<Member>();
            // The new account is joined only to the "Users" group; the null second argument and
            // MemberType.Group match how GetLocalUserGroupMembers builds its group entries.
            Member member = new Member(DefaultGroup, (string)null, MemberType.Group);
            
            groupMembers.Add(member);

            DsAccountManagement.AddLocalUserToGroups(user.UserName, groupMembers);

            return retVal;
        }


        /// <summary>
        /// Renames through level 0, whose only field is the new name; the account keeps its other
        /// settings, and later calls must use newname.
        /// </summary>
        public static bool RenameLocalUser(string oldname, string newname)
        {

            bool retVal = false;

            UInt32 level = 0;
            UInt32 parm_err = 0;
            USER_INFO_0 userInfo = new USER_INFO_0();

            // The old name selects the account through the username argument, and the new name
            // travels in the structure.
            userInfo.Username = newname;

            NET_API_STATUS apiRetVal = NET_API_STATUS.NERR_Success;

            apiRetVal = NetUserSetInfo(null, oldname, level, ref userInfo, out parm_err);
            if ((UInt32)apiRetVal != (UInt32)NET_API_STATUS.NERR_Success)
            {
                string message = String.Format("RenameUser: failed to rename {0} error({1:x}) param({2})", oldname, apiRetVal.ToString(), parm_err);
                logger.Error(message);
                throw new AccountManagementFault() { ErrorCode = (int)(uint)apiRetVal, ErrorName = FormatUnmanagedMessages.NetApiStatusDescription((int)(uint)apiRetVal), AdditionalDetails = message};
            }
            logger.InfoFormat("RenameUser: succeeded change username {0} to {1}", oldname, newname);
            retVal = true;
            return retVal;
        }

        /// <summary>
        /// Deletes the named account from the local machine; returns true on success and throws an
        /// AccountManagementFault on any non-zero status.
        /// </summary>
        public static bool DeleteLocalUser(string username)
        {


            bool retVal = false;

            NET_API_STATUS apiRetVal = NET_API_STATUS.NERR_Success;

            apiRetVal = NetUserDel(null, username);
            if ((UInt32)apiRetVal != 0)
            {
                // failure
                string message = String.Format("DeleteUser - failed to add {0} error({1:x})", username, apiRetVal.ToString());
                logger.Error(message);
                throw new AccountManagementFault() { ErrorCode = (int)(uint)apiRetVal, ErrorName = FormatUnmanagedMessages.NetApiStatusDescription((int)(uint)apiRetVal), AdditionalDetails = message};
            }

            logger.InfoFormat("DeleteUser: succeeded for {0}", username);
            retVal = true;

            return retVal;

        }


        /// <summary>
        /// Level 1003 sets the password without needing the old one, unlike NetUserChangePassword.
        /// </summary>
        public static bool SetLocalPassword(string username, string password)
        {
            bool retVal = false;


            UInt32 level = 1003;    // update password
            UInt32 parm_err = 0;
            string serverName = null;
            USER_INFO_1003 userInfo = new USER_INFO_1003();
            userInfo.usri1003_password = password;
            
            NET_API_STATUS apiRetVal = NET_API_STATUS.NERR_Success;

            apiRetVal = NetUserSetInfo(serverName, username, level, ref userInfo, out parm_err);
            if ((UInt32)apiRetVal != 0)
            {
                // failure
                string message = String.Format("SetPassword - failed to set password for {0}: error({1:x}) lasterror({2})", username, apiRetVal.ToString(), Marshal.GetLastWin32Error());
                logger.Error(message);
                throw new AccountManagementFault() { ErrorCode = (int)(uint)apiRetVal, ErrorName = FormatUnmanagedMessages.NetApiStatusDescription((int)(uint)apiRetVal), AdditionalDetails = message};
            }

            logger.InfoFormat("SetPassword: succeeded for {0}", username);
            retVal = true;

            return retVal;
        }


        /// <summary>
        /// Returns one Member per local group the user belongs to; a user with no groups gives an
        /// empty list.
        /// </summary>
        public static List<Member> GetLocalUserGroupMembers(string userName)
        {

            IntPtr pBuf = IntPtr.Zero;
            UInt32 level = 0;
            int prefLength = -1;
            int entriesRead = 0;
            int totalEntries = 0;
            IntPtr resume_handle = IntPtr.Zero;

            string serverName = null;

            NET_API_STATUS retVal = NET_API_STATUS.NERR_Success;

            // Getting the buffer
            retVal = NetUserGetLocalGroups(serverName, userName, level, 0, out pBuf, prefLength, out entriesRead, out totalEntries);
            if ((UInt32)retVal != (UInt32)NET_API_STATUS.NERR_Success)
            {
                string message = String.Format("GetLocalUserGroupMembers -failed {0} error({1:x})", userName,retVal.ToString());
                logger.Error(message);
                throw new AccountManagementFault() { ErrorCode = (int)(uint)retVal, ErrorName = FormatUnmanagedMessages.NetApiStatusDescription((int)(uint)retVal), AdditionalDetails = message};
            }

            logger.InfoFormat("GetLocalUserGroupMembers: user({0}) has {1} members", userName, entriesRead);

            List<Member> localUser = new List<Member>();

            IntPtr itemEntryPtr = pBuf;
            for (int i = 0; i < totalEntries; i++)
            {
                LOCALGROUP_USERS_INFO_0 groupInfo = (LOCALGROUP_USERS_INFO_0)Marshal.PtrToStructure(itemEntryPtr, typeof(LOCALGROUP_USERS_INFO_0));

                // Only the group name is known from a level 0 record, so the display name is null
                // and the type is always Group.
                Member member = new Member(groupInfo.lgrui0_name, (string)null, MemberType.Group);

                localUser.Add(member);

                if (logger.IsDebugEnabled)
                {
                    logger.InfoFormat("group({0}) display({1}) sid({2}), type({3})", member.Name, member.DisplayName, member.Sid, member.Mtype);
                }

                // Steps to the next LOCALGROUP_USERS_INFO_0 record by adding its size to a 64-bit
                // view of the address.
                itemEntryPtr = (IntPtr)((Int64)itemEntryPtr + Marshal.SizeOf(typeof(LOCALGROUP_USERS_INFO_0)));

            }

            // Freed once, after all records have been read out of it.
            NetApiBufferFree(pBuf);
            return localUser;
        }

        /// <summary>
        /// Adds the user to each group in list order; the first failing group throws, and groups
        /// added before it stay added. An empty list adds nothing and still returns true.
        /// </summary>
        public static bool AddLocalUserToGroups(string userName, List<Member> members)
        {

            bool retVal = false;

            foreach (Member member in members)
            {
                // each group is added to the user's existing local group memberships
                AddLocalUserToGroup(userName, member.Name);
            }

            retVal = true;
            return retVal;
        }

        /// <summary>
        /// Adds one user to one local group by name through NetLocalGroupAddMembers at level 3,
        /// where members are given by account name.
        /// </summary>
        public static bool AddLocalUserToGroup(string userName, string groupName)
        {
            bool retVal = false;

            UInt32 level = 3;    // LOCALGROUP_MEMBERS_INFO_3
            // Exactly one member name is passed, so num_entries must stay 1 to match the
            // single entry sent.
            UInt32 num_entries = 1;
            string serverName = null;
            GROUP_USERS_INFO_0 groupInfo = new GROUP_USERS_INFO_0();
            groupInfo.grui0_name = groupName;
            

            NET_API_STATUS apiRetVal = NET_API_STATUS.NERR_Success;

            // The user name is wrapped in a one-element array, matching num_entries; a failure
            // such as an existing membership throws below.
            apiRetVal = NetLocalGroupAddMembers(serverName, groupName, level, new string[] { userName }, num_entries);
            if ((UInt32)apiRetVal != (UInt32)NET_API_STATUS.NERR_Success)
            {
                // failure
                string message = String.Format("AddUserToLocalGroup: failed to add user {0} to group {1} error({2:x})", userName, groupName, apiRetVal.ToString());
                logger.Error(message);
                throw new AccountManagementFault() { ErrorCode = (int)(uint)apiRetVal, ErrorName = FormatUnmanagedMessages.NetApiStatusDescription((int)(uint)apiRetVal), AdditionalDetails = message};
            }

            logger.InfoFormat("AddUserToLocalGroup: succeeded adding user {0} to group {1}", userName, groupName);
            retVal = true;
            return retVal;
        }

        #endregion Functions

    }
}
