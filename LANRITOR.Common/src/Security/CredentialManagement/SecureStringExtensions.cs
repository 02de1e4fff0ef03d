using System.Security;

namespace LANRITOR.Security.CredentialManagement
{
    public static class SecureStringExtensions
    {
        public static SecureString ConvertToSecureString(this string value)
        {
            SecureString secure = new SecureString();
            if (value != null)
            {
                foreach (char c in value)
                {
                    secure.AppendChar(c);
                }
            }
            secure.MakeReadOnly();
            return secure;
        }
    }
}
