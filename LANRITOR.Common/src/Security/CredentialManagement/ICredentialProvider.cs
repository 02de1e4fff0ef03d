using System;
using System.Collections.Generic;

namespace LANRITOR.Security.CredentialManagement
{
    public interface ICredentialProvider
    {
        TCredential GetObjectCredential<TCredential>(Guid objectGuid, AuthenticationType authentication) where TCredential : Credential;

        TCredential GetDeviceCredential<TCredential>(Guid deviceGuid, AuthenticationType authentication) where TCredential : Credential;

        TCredential GetDefaultCredential<TCredential>(AuthenticationType authentication) where TCredential : Credential;

        Dictionary<Guid, Dictionary<AuthenticationType, WindowsCredential>> GetWindowsCredentials();

        event Action OnCredentialsChanged;
    }
}
