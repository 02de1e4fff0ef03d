using System;
using System.Security.Cryptography;
using System.Text;
using LANRITOR.Security.Cryptography;

namespace LANRITOR.Security.Authentication
{
    /// <summary>
    /// Signs the calls of this site: the user name is the site id, the password a UTC timestamp and
    /// the RSA signature of "siteId:timestamp" with the site's private key (the server holds the
    /// site's public key).
    /// </summary>
    public sealed class AuthenticationHeaderService : IAuthenticationHeaderService
    {
        private static readonly AuthenticationHeaderService instance = new AuthenticationHeaderService();

        private IKeyHierarchyContainer container;
        private string siteId;

        private AuthenticationHeaderService()
        {
        }

        public static AuthenticationHeaderService Instance
        {
            get { return instance; }
        }

        public void Initialize(IKeyHierarchyContainer keyHierarchyContainer, string siteIdentifier)
        {
            container = keyHierarchyContainer;
            siteId = siteIdentifier;
        }

        public (string, string) GenerateAuthHeader()
        {
            if (container == null)
            {
                return (null, null);
            }
            string timestamp = DateTime.UtcNow.Ticks.ToString();
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            using (SHA256 sha = SHA256.Create())
            {
                rsa.ImportCspBlob(container.GetKeyHierarchy().AsymmetricKeyPair.PublicPrivateKey);
                byte[] signature = rsa.SignData(Encoding.UTF8.GetBytes(siteId + ":" + timestamp), sha);
                return (siteId, timestamp + ":" + Convert.ToBase64String(signature));
            }
        }
    }
}
