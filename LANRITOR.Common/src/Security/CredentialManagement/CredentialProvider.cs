namespace LANRITOR.Security.CredentialManagement
{
    /// <summary>
    /// The provider of the process; the host sets it at start (the OM sets its cached provider).
    /// </summary>
    public static class CredentialProvider
    {
        public static ICredentialProvider Instance { get; set; }
    }
}
