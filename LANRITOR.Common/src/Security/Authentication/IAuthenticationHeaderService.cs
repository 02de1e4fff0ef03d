namespace LANRITOR.Security.Authentication
{
    /// <summary>
    /// Gives the user name and password that a WCF client sends in its "AuthHeader" message header.
    /// </summary>
    public interface IAuthenticationHeaderService
    {
        (string, string) GenerateAuthHeader();
    }
}
