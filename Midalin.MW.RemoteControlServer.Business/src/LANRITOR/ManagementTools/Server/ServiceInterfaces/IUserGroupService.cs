using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using LANRITOR.ManagementTools.Entities;

namespace LANRITOR.ManagementTools.Server.ServiceInterfaces
{
    /// <summary>
    /// Local users, local groups and their memberships on the target machine.
    /// </summary>
    [ServiceContract]
    public interface IUserGroupService
    {
        [OperationContract]
        bool IsOnline();

        [OperationContract]
        AccountManagementUsersResult GetAllLocalUsers();

        [OperationContract]
        AccountManagementResult AddLocalUser(UserAccount user);

        [OperationContract]
        AccountManagementResult DeleteLocalUser(string userName);

        [OperationContract]
        AccountManagementResult RenameLocalUser(string oldname, string newname);

        [OperationContract]
        AccountManagementResult SetLocalPassword(string username, string password);

        [OperationContract]
        AccountManagementUserResult GetLocalUserProperties(string username);

        [OperationContract]
        AccountManagementResult SetLocalUserProperties(UserAccount user);

        [OperationContract]
        AccountManagementMembersResult GetLocalUserGroupMembers(string userName);

        [OperationContract]
        AccountManagementResult SetLocalUserGroupMembers(string userName, List<Member> members);

        [OperationContract]
        AccountManagementResult AddLocalUserToGroups(string userName, List<Member> members);

        [OperationContract]
        AccountManagementResult DeleteLocalUserFromGroups(string userName, List<Member> members);

        [OperationContract]
        AccountManagementResult AddLocalGroup(GroupAccount group);

        [OperationContract]
        AccountManagementResult DeleteLocalGroup(string groupname);

        [OperationContract]
        AccountManagementResult RenameLocalGroup(string oldname, string newname);

        [OperationContract]
        AccountManagementResult AddMembersToLocalGroup(string groupName, List<Member> members);

        [OperationContract]
        AccountManagementResult DeleteMembersFromLocalGroup(string groupName, List<Member> members);

        [OperationContract]
        AccountManagementMembersResult GetLocalGroupMembers(string groupName);

        [OperationContract]
        AccountManagementResult SetLocalGroupMembers(string groupName, List<Member> members);

        [OperationContract]
        AccountManagementGroupResult GetLocalGroupProperties(string groupName);

        [OperationContract]
        AccountManagementResult SetLocalGroupProperties(GroupAccount group);

        [OperationContract]
        AccountManagementGroupsResult GetAllLocalGroups();

        [OperationContract]
        AccountManagementMembersResult GetAllGroupMembers();
    }

    /// <summary>
    /// Succeeds unless an error is set: the service sets only the error, or the value read, on the result.
    /// </summary>
    [DataContract]
    public class AccountManagementResult : OperationResult
    {
        public AccountManagementResult()
        {
            Succeeded = true;
        }
    }

    [DataContract]
    public class AccountManagementUsersResult : AccountManagementResult
    {
        [DataMember]
        public UserAccount[] UserAccounts { get; set; }
    }

    [DataContract]
    public class AccountManagementUserResult : AccountManagementResult
    {
        [DataMember]
        public UserAccount UserAccount { get; set; }
    }

    [DataContract]
    public class AccountManagementMembersResult : AccountManagementResult
    {
        [DataMember]
        public List<Member> Members { get; set; }
    }

    [DataContract]
    public class AccountManagementGroupResult : AccountManagementResult
    {
        [DataMember]
        public GroupAccount GroupAccount { get; set; }
    }

    [DataContract]
    public class AccountManagementGroupsResult : AccountManagementResult
    {
        [DataMember]
        public GroupAccount[] GroupAccounts { get; set; }
    }

    [DataContract]
    public class UserAccount
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>Only sent to add a user.</summary>
        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public bool AccountDisabled { get; set; }

        [DataMember]
        public bool AccountLockout { get; set; }

        [DataMember]
        public bool PasswordNotrequired { get; set; }

        [DataMember]
        public bool PasswordCantChange { get; set; }

        [DataMember]
        public bool PasswordExpired { get; set; }

        [DataMember]
        public bool NeverExpirePassword { get; set; }
    }

    [DataContract]
    public class GroupAccount
    {
        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public string Description { get; set; }
    }

    public enum MemberType
    {
        User,
        Group
    }

    /// <summary>
    /// A user or group as member of a group, or a group the user belongs to.
    /// </summary>
    [DataContract]
    public class Member
    {
        public Member(string name, string displayName, MemberType mtype)
        {
            Name = name;
            DisplayName = displayName;
            Mtype = mtype;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Sid { get; set; }

        [DataMember]
        public MemberType Mtype { get; set; }
    }

    /// <summary>
    /// A failed account call: its NET_API_STATUS, the status text and what was asked.
    /// </summary>
    [Serializable]
    public class AccountManagementFault : Exception
    {
        public int ErrorCode { get; set; }

        public string ErrorName { get; set; }

        public string AdditionalDetails { get; set; }

        public override string Message
        {
            get { return AdditionalDetails ?? ErrorName; }
        }
    }
}
