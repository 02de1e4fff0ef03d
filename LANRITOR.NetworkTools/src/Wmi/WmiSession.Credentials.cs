using LANRITOR.Security.CredentialManagement;

namespace LANRITOR.NetworkTools.Wmi
{
    public partial class WmiSession
    {
        /// <summary>The credentials the session was opened with; null for the current user.</summary>
        public WindowsCredential Credentials { get; set; }
    }
}
