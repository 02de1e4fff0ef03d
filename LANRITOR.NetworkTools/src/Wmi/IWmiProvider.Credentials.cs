using LANRITOR.Security.CredentialManagement;

namespace LANRITOR.NetworkTools.Wmi
{
    public partial interface IWmiProvider
    {
        WmiSession Connect(string ipAddress, WindowsCredential credentials);
    }
}
