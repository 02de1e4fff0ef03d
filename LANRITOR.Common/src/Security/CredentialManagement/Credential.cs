using System;

namespace LANRITOR.Security.CredentialManagement
{
    /// <summary>
    /// Base of all credentials; each public property maps to a credential attribute of the same name.
    /// </summary>
    [Serializable]
    public class Credential
    {
        public Guid CredentialGuid { get; set; }
    }

    [Serializable]
    public class WindowsCredential : Credential
    {
        public string Domain { get; set; }

        public string UserName { get; set; }

        [SensitiveData]
        public string Password { get; set; }

        /// <summary>
        /// DOMAIN\user, or the user name alone when no domain is set (or it is already qualified).
        /// </summary>
        public string GetFullyQualifiedUserName()
        {
            if (string.IsNullOrEmpty(Domain) || (UserName != null && (UserName.Contains("\\") || UserName.Contains("@"))))
            {
                return UserName;
            }
            return Domain + "\\" + UserName;
        }
    }

    [Serializable]
    public class SnmpCredential : Credential
    {
        public string CommunityString { get; set; }
    }

    [Serializable]
    public class SnmpV3Credential : Credential
    {
        public string UserName { get; set; }

        [SensitiveData]
        public string AuthenticationPassword { get; set; }

        [SensitiveData]
        public string PrivacyPassword { get; set; }
    }

    [Serializable]
    public class SshCredential : Credential
    {
        public string UserName { get; set; }

        [SensitiveData]
        public string Password { get; set; }
    }

    [Serializable]
    public class VMWareCredential : Credential
    {
        public string UserName { get; set; }

        [SensitiveData]
        public string Password { get; set; }
    }

    [Serializable]
    public class VncScreenShareCredential : Credential
    {
        [SensitiveData]
        public string Password { get; set; }
    }
}
