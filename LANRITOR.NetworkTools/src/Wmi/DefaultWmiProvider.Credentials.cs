using LANRITOR.Security.CredentialManagement;

namespace LANRITOR.NetworkTools.Wmi
{
    public partial class DefaultWmiProvider
    {
        /// <summary>
        /// Connects with the given account; WMI refuses credentials for this machine itself, so a
        /// local address connects as the current user.
        /// </summary>
        public WmiSession Connect(string ipAddress, WindowsCredential credentials)
        {
            WmiSession session = new WmiSession(null) { IPAddress = ipAddress };
            WmiSession connected = credentials == null || session.IsLocalIpAddress
                ? Connect(ipAddress, null, null)
                : Connect(ipAddress, credentials.GetFullyQualifiedUserName(), credentials.Password);
            connected.Credentials = credentials;
            return connected;
        }
    }
}
