namespace LANRITOR.NetworkTools.WNet
{
    public interface IWNetProvider : IProtocolProvider
    {
        bool IsAdminShareAvailable(string ipAddress, LANRITOR.Security.CredentialManagement.WindowsCredential credentials, ref int errorCode);
    }
}
