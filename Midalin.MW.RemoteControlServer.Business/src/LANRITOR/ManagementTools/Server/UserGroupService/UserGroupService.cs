/*
 * Exposes local user and group administration as a single-instance WCF service whose operations
 * report failure through result objects rather than by throwing. Every operation except IsOnline
 * logs the call and then checks a domain-controller flag that is computed once, when the instance
 * is built. If the flag is set, the operation returns a failed result with a fixed message.
 * Otherwise it forwards its arguments to UserManagement, GroupManagement or DsAccountManagement.
 * Exceptions from those back ends are logged and become Succeeded = false plus an error text: a
 * fault's ErrorName where the method catches AccountManagementFault, or the exception's Message
 * otherwise. The only state is static (the logger, the flag and the singleton), and it depends on
 * its declaration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;

using log4net;
using LANRITOR.ManagementTools.Server.Common;
using LANRITOR.ManagementTools.Server.ServiceInterfaces;
using LANRITOR.ManagementTools.Server.Services.UserGroupManagement;

namespace LANRITOR.ManagementTools.Server.UserGroupService
{
    // Service class which implements the service contract.
    [System.ServiceModel.ServiceBehaviorAttribute(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Single, IncludeExceptionDetailInFaults = true)]

    public class UserGroupService : IUserGroupService
    {
        /// <summary>
        /// The constructor is private, so outside this class the only instance is the one the
        /// remoteShellService initializer creates and Instance returns. With
        /// InstanceContextMode.Single and ConcurrencyMode.Single, that one object serves every
        /// call, one call at a time.
        /// </summary>
        private UserGroupService()
        {
            // The constructor runs on whichever thread first touches the type. On .NET Framework a
            // thread's name can be set only once, so the name is assigned only when it is still
            // empty. This keeps an existing name and avoids an InvalidOperationException.
            if (String.IsNullOrEmpty(Thread.CurrentThread.Name))
                Thread.CurrentThread.Name = "UserGroupService";

            // The IsDebugEnabled guard skips formatting when debug logging is off. The same guard
            // comes before every debug line in this class.
            if (logger.IsDebugEnabled)
                logger.DebugFormat("UserGroupService: ctor tid({0})", Thread.CurrentThread.ManagedThreadId);

            // Initialize runs between the two log lines so that the second line can report the
            // flag it has just detected.
            Initialize();

            if (logger.IsDebugEnabled)
                logger.DebugFormat("UserGroupService: ctor tid({0}), dc({1}) ",
                          Thread.CurrentThread.ManagedThreadId, serviceDenied);
        }

        /// <summary>
        /// Returns the singleton built during static initialization. Nothing in this class
        /// reassigns the field, so every caller gets the same object.
        /// </summary>
        public static UserGroupService Instance
        {
            get { return remoteShellService; }
        }

        /// <summary>
        /// serviceDenied is set here and nowhere else, once per type initialization. A later change
        /// in the machine's domain-controller role is not picked up by the loaded type.
        /// </summary>
        void Initialize()
        {
            // When the locator reports a domain controller, every management operation below
            // returns serviceDeniedMessage before it reaches any account back end.
            serviceDenied = DomainControllerLocator.isDomainController();
        }


        /// <summary>
        /// This is the only operation with no serviceDenied check. It always returns true, so a
        /// client can confirm that the service answers even on a domain controller, where every
        /// other operation fails.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public bool IsOnline()
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("IsOnline");

            return true;
        }

        /// <summary>
        /// Shared shape of every operation below: a debug log, an empty result, early rejection
        /// when serviceDenied is set, then the back-end call inside try. On success only the
        /// returned list is stored and Succeeded is not assigned here, so its value is whatever the
        /// result type starts with.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementUsersResult GetAllLocalUsers()
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("GetAllLocalUsers: tid({0})",
                    Thread.CurrentThread.ManagedThreadId);

            var result = new AccountManagementUsersResult();
            // The denied path logs at Error level with no guard and returns before the try, so no
            // back end is called.
            if (serviceDenied)
            {
                logger.Error("GetAllLocalUsers: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }
            try
            {
                result.UserAccounts = UserManagement.GetAllLocalUsers();
            }
            catch (AccountManagementFault faultException)
            {
                // AccountManagementFault has to be caught before Exception, because C# rejects a
                // catch for a derived type placed after a catch for its base. The log records
                // ErrorCode and ErrorName, but only ErrorName reaches the client.
                logger.ErrorFormat("GetAllLocalUsers: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                // The {0} placeholder formats the whole exception through ToString, so the log
                // gets the type and stack trace, while the client gets only Message.
                logger.ErrorFormat("GetAllLocalUsers: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            // Every path, including both failure paths, ends in a returned result rather than a
            // thrown exception.
            return result;
        }

        /// <summary>
        /// The Boolean from UserManagement.AddLocalUser becomes Succeeded directly. A false return
        /// without an exception therefore gives a failed result with no error text set at this
        /// layer.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult AddLocalUser(UserAccount user)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("AddLocalUser: tid({0}) user({1})",
                    Thread.CurrentThread.ManagedThreadId, user);

            var result = new AccountManagementResult();
            if (serviceDenied)
            {
                logger.Error("AddLocalUser: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }
            try
            {
                result.Succeeded = UserManagement.AddLocalUser(user);
            }

            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("AddLocalUser: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("AddLocalUser: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Same shape as AddLocalUser but keyed only by name. A false return from
        /// UserManagement.DeleteLocalUser passes through as Succeeded with no error message.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult DeleteLocalUser(string userName)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("DeleteLocalUser: tid({0}) user({1})",
                    Thread.CurrentThread.ManagedThreadId, userName);

            var result = new AccountManagementResult();
            if (serviceDenied)
            {
                logger.Error("DeleteLocalUser: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }
            try
            {
                result.Succeeded = UserManagement.DeleteLocalUser(userName);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("DeleteLocalUser: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("DeleteLocalUser: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Both names go unchanged to the log and to UserManagement.RenameLocalUser. This layer
        /// does no check for empty, null or equal names.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult RenameLocalUser(string oldname, string newname)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("RenameLocalUser: tid({0}) old({1}) new({2})",
                    Thread.CurrentThread.ManagedThreadId, oldname, newname);

            var result = new AccountManagementResult();
            if (serviceDenied)
            {
                logger.Error("RenameLocalUser: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }

            try
            {
                result.Succeeded = UserManagement.RenameLocalUser(oldname, newname);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("RenameLocalUser: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("RenameLocalUser: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// The debug line records only the user name. The password goes straight to
        /// UserManagement.SetLocalPassword and is not part of any log format string here.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult SetLocalPassword(string username, string password)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("SetLocalPassword: tid({0}) user({1})",
                    Thread.CurrentThread.ManagedThreadId, username);

            var result = new AccountManagementResult();
            if (serviceDenied)
            {
                logger.Error("SetLocalPassword: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }
            try
            {
                result.Succeeded = UserManagement.SetLocalPassword(username, password);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("SetLocalPassword: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("SetLocalPassword: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// On success the account is placed in UserAccount. On either failure path that property is
        /// left unassigned and Succeeded is false, so callers should check Succeeded first.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementUserResult GetLocalUserProperties(string username)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("GetLocalUserProperties: tid({0}) user({1})",
                    Thread.CurrentThread.ManagedThreadId, username);

            var result = new AccountManagementUserResult();
            if (serviceDenied)
            {
                logger.Error("GetLocalUserProperties: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }

            try
            {
                result.UserAccount = UserManagement.GetLocalUserProperties(username);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("GetLocalUserProperties: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetLocalUserProperties: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Writes the supplied UserAccount through UserManagement, and its Boolean result becomes
        /// Succeeded.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult SetLocalUserProperties(UserAccount user)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("SetLocalUserProperties: tid({0}) user({1})",
                    Thread.CurrentThread.ManagedThreadId, user);

            var result = new AccountManagementResult();

            if (serviceDenied)
            {
                logger.Error("SetLocalUserProperties: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }
            try
            {
                result.Succeeded = UserManagement.SetLocalUserProperties(user);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("SetLocalUserProperties: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("SetLocalUserProperties: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Reads one user's group memberships through UserManagement, whereas the setter and the
        /// add/remove operations for the same memberships go to DsAccountManagement.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementMembersResult GetLocalUserGroupMembers(string userName)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("GetLocalUserGroupMembers: tid({0}) user({1})",
                    Thread.CurrentThread.ManagedThreadId, userName);

            var result = new AccountManagementMembersResult();

            if (serviceDenied)
            {
                logger.Error("GetLocalUserGroupMembers: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }
            try
            {
                result.Members = UserManagement.GetLocalUserGroupMembers(userName);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("GetLocalUserGroupMembers: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetLocalUserGroupMembers: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// The members list is forwarded to DsAccountManagement as given. How an empty or null list
        /// is treated is decided by that back end, not here.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult SetLocalUserGroupMembers(string userName, List<Member> members)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("SetLocalUserGroupMembers: tid({0}), user({1})",
                   Thread.CurrentThread.ManagedThreadId, userName);

            var result = new AccountManagementResult();

            if (serviceDenied)
            {
                logger.Error("SetLocalUserGroupMembers: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }
            try
            {
                result.Succeeded = DsAccountManagement.SetLocalUserGroupMembers(userName, members);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("SetLocalUserGroupMembers: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("SetLocalUserGroupMembers: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// This method has no AccountManagementFault catch, so a fault thrown here goes to the
        /// general handler. The client then receives the fault's Message instead of its ErrorName.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult AddLocalUserToGroups(string userName, List<Member> members)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("AddLocalUserToGroups: tid({0}) user({1})",
                   Thread.CurrentThread.ManagedThreadId, userName);

            var result = new AccountManagementResult();

            if (serviceDenied)
            {
                logger.Error("AddLocalUserToGroups: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }

            try
            {
                result.Succeeded = DsAccountManagement.AddLocalUserToGroups(userName, members);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("AddLocalUserToGroups: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Like AddLocalUserToGroups, this method has a single general catch. Its failure log names
        /// the user and includes the full exception, and the client gets the exception's Message.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult DeleteLocalUserFromGroups(string userName, List<Member> members)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("DeleteLocalUserFromGroups: tid({0}) user({1})",
                    Thread.CurrentThread.ManagedThreadId, userName);

            var result = new AccountManagementResult();
            if (serviceDenied)
            {
                logger.Error("GetAllLocalUsers: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }

            try
            {
                result.Succeeded = DsAccountManagement.DeleteLocalUserFromGroups(userName, members);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("DeleteLocalUserfromGroups: failed to remove user({0}) from grous error({1}))",
                    userName, e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Creates the group through GroupManagement with both catch levels, so faults come back to
        /// the client as ErrorName.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult AddLocalGroup(GroupAccount group)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("AddLocalGroup: tid({0}) group({1})",
                    Thread.CurrentThread.ManagedThreadId, group);

            var result = new AccountManagementResult();
            if (serviceDenied)
            {
                logger.Error("AddLocalGroup: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }

            try
            {
                result.Succeeded = GroupManagement.AddLocalGroup(group);
            }

            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("AddLocalGroup: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("AddLocalGroup: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// The only operation that rewrites error text. It goes to DsAccountManagement with a
        /// general catch only, logs just the exception's Message without the stack trace, and
        /// passes that Message through StripHrsult before returning it.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult DeleteLocalGroup(string groupname)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("DeleteLocalGroup: tid({0}) group({1})",
                    Thread.CurrentThread.ManagedThreadId, groupname);

            var result = new AccountManagementResult();

            if (serviceDenied)
            {
                logger.Error("DeleteLocalGroup: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }

            try
            {
                result.Succeeded = DsAccountManagement.DeleteLocalGroup(groupname);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("DeleteLocalGroup: failed group({0}) ex({1})",
                    groupname, e.Message);
                result.Succeeded = false;
                // Only the text sent to the client is shortened. The log line above keeps the
                // unmodified Message, HRESULT note included.
                result.SetError(StripHrsult(e.Message));
            }
            return result;
        }

        /// <summary>
        /// Renames through GroupManagement with both catch levels. No name validation happens at
        /// this layer.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult RenameLocalGroup(string oldname, string newname)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("RenameLocalGroup: tid({0}) old({1}) new({2})",
                    Thread.CurrentThread.ManagedThreadId, oldname, newname);

            var result = new AccountManagementResult();
            if (serviceDenied)
            {
                logger.Error("RenameLocalGroup: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }

            try
            {
                result.Succeeded = GroupManagement.RenameLocalGroup(oldname, newname);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("RenameLocalGroup: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("RenameLocalGroup: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Goes to DsAccountManagement with a general catch only, so every failure, faults
        /// included, is reported by Message. The log names the group and includes the full
        /// exception.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult AddMembersToLocalGroup(string groupName, List<Member> members)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("AddMembersToLocalGroup: tid({0}) group({1})",
                    Thread.CurrentThread.ManagedThreadId, groupName);

            var result = new AccountManagementResult();
            if (serviceDenied)
            {
                logger.Error("AddMembersToLocalGroup: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }

            try
            {
                result.Succeeded = DsAccountManagement.AddMembersToLocalGroup(groupName, members);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("AddMembersToLocalGroup: failed to add members to group({0}) error({1}))",
                    groupName, e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Mirrors AddMembersToLocalGroup: same back end, a single general catch, and the group
        /// name plus the full exception in the failure log.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult DeleteMembersFromLocalGroup(string groupName, List<Member> members)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("DeleteMembersFromLocalGroup: tid({0}) group({1})",
                    Thread.CurrentThread.ManagedThreadId, groupName);

            var result = new AccountManagementResult();
            if (serviceDenied)
            {
                logger.Error("DeleteMembersFromLocalGroup: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }

            try
            {
                result.Succeeded = DsAccountManagement.DeleteMembersFromLocalGroup(groupName, members);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("DeleteMembersFromLocalGroup: failed to remove members from group({0}) error({1}))",
                    groupName, e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// The three catches run from most to least specific: COMException, then
        /// AccountManagementFault, then Exception. COM errors from the member lookup get their own
        /// message handling ahead of the general one.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementMembersResult GetLocalGroupMembers(string groupName)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("GetLocalGroupMembers: tid({0}) group({1})",
                    Thread.CurrentThread.ManagedThreadId, groupName);

            var result = new AccountManagementMembersResult();

            if (serviceDenied)
            {
                logger.Error("GetLocalGroupMembers: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }

            try
            {
                result.Members = DsAccountManagement.GetLocalGroupMembers(groupName);
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                string msg = comException.Message;
                logger.ErrorFormat("GetLocalUserGroupMembers COMException: code({0}) error({1})", comException.ErrorCode, comException.Message);
                // COMException.ErrorCode is a signed int, so the HRESULT is compared in its
                // negative signed form, with the hex form given in the trailing comment. Only this
                // code is replaced by the fixed external-domain text; any other COM error passes
                // its own Message to the client.
                if (comException.ErrorCode == -2147024843) // 0x80070245
                    msg = "Groups members may belong to external domain, not supported.";
                result.Succeeded = false;
                result.SetError(msg);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("GetLocalUserGroupMembers: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetLocalUserGroupMembers: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Replaces a group's membership through DsAccountManagement. This is the one
        /// DsAccountManagement call besides GetLocalGroupMembers and GetAllGroupMembers that also
        /// catches AccountManagementFault, whose failures are returned as ErrorName.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult SetLocalGroupMembers(string groupName, List<Member> members)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("SetLocalGroupMembers: tid({0}) group({1})",
                   Thread.CurrentThread.ManagedThreadId, groupName);

            var result = new AccountManagementResult();

            if (serviceDenied)
            {
                logger.Error("SetLocalGroupMembers: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }
            try
            {
                result.Succeeded = DsAccountManagement.SetLocalGroupMembers(groupName, members);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("SetLocalGroupMembers: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("SetLocalGroupMembers: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// On success the group is placed in GroupAccount. On failure that property stays
        /// unassigned and the error text explains why.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementGroupResult GetLocalGroupProperties(string groupName)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("GetLocalGroupProperties: tid({0}) group({1})",
                   Thread.CurrentThread.ManagedThreadId, groupName);

            var result = new AccountManagementGroupResult();
            if (serviceDenied)
            {
                logger.Error("GetLocalGroupProperties: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }

            try
            {
                result.GroupAccount = GroupManagement.GetLocalGroupProperties(groupName);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("GetLocalGroupProperties: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetLocalGroupProperties: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Writes the supplied GroupAccount through GroupManagement, with both catch levels, and
        /// its Boolean result becomes Succeeded.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementResult SetLocalGroupProperties(GroupAccount group)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("SetLocalGroupProperties: tid({0}) group({1})",
                   Thread.CurrentThread.ManagedThreadId, group.GroupName);

            var result = new AccountManagementResult();
            if (serviceDenied)
            {
                logger.Error("SetLocalGroupProperties: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }
            try
            {
                result.Succeeded = GroupManagement.SetLocalGroupProperties(group);
            }

            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("SetLocalGroupProperties: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("SetLocalGroupProperties: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Lists groups through GroupManagement with null as the only argument, and stores the
        /// returned collection in GroupAccounts.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementGroupsResult GetAllLocalGroups()
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("GetAllLocalGroups: tid({0})",
                   Thread.CurrentThread.ManagedThreadId);

            var result = new AccountManagementGroupsResult();
            if (serviceDenied)
            {
                logger.Error("GetAllLocalGroups: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }
            try
            {
                result.GroupAccounts = GroupManagement.GetAllLocalGroups(null);
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("GetAllLocalGroups: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetAllLocalGroups: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Takes no arguments and returns the DsAccountManagement member listing in Members. Faults
        /// are returned as ErrorName and other exceptions as Message.
        /// </summary>
        [CurrentUserPrincipalPermissionAttribute(SecurityAction.Demand)]
        public AccountManagementMembersResult GetAllGroupMembers()
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("GetAllGroupMembers: tid({0})",
                   Thread.CurrentThread.ManagedThreadId);

            var result = new AccountManagementMembersResult();

            if (serviceDenied)
            {
                logger.Error("GetAllGroupMembers: service denied");
                result.Succeeded = false;
                result.SetError(serviceDeniedMessage);
                return result;
            }
            try
            {
                result.Members = DsAccountManagement.GetAllGroupMembers();
            }
            catch (AccountManagementFault faultException)
            {
                logger.ErrorFormat("GetAllGroupMembers: code({0}) error({1})", faultException.ErrorCode, faultException.ErrorName);
                result.Succeeded = false;
                result.SetError(faultException.ErrorName);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("GetAllGroupMembers: ex({0})", e);
                result.Succeeded = false;
                result.SetError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Returns message unchanged when the marker is absent. Otherwise it keeps the text before
        /// the marker minus one more character, which drops the separating space. Example: in
        /// "Access denied. (Exception from HRESULT: ...)" the marker starts at index 15, so
        /// Substring(0, 14) yields "Access denied.".
        /// </summary>
        String StripHrsult(string message)
        {
            int index = 0;
            index = message.IndexOf("(Exception from HRESULT");
            if (index >= 0)
                return message.Substring(0, index - 1);
            return message;
        }

        /// <summary>
        /// The logger is named after the declaring type, found by reflection. It must be
        /// initialized before remoteShellService, because that field's initializer runs the
        /// constructor, which logs.
        /// </summary>
        static readonly ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static field initializers run in textual order, so this false is stored before the
        /// constructor below sets the detected value. Declared after remoteShellService, it would
        /// overwrite that value with false.
        /// </summary>
        static bool serviceDenied = false;
        /// <summary>
        /// This is the last static initializer, so it runs after logger and serviceDenied exist.
        /// The volatile modifier keeps reads of the reference from being cached across threads.
        /// </summary>
        static volatile UserGroupService remoteShellService = new UserGroupService();

        /// <summary>
        /// As a const it needs no initialization order. Every denied operation returns this exact
        /// text as its error.
        /// </summary>
        private const string serviceDeniedMessage = "This tool is not supported on Domain Controller";
    }
}
