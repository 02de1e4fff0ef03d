using System;
using System.Security.Cryptography;
using System.Text;

namespace LANRITOR.Security.Cryptography
{
    /// <summary>
    /// Encrypts and decrypts with the installation's keys: the symmetric key for stored values, the
    /// private key for what the server sends encrypted with the installation's public key.
    /// </summary>
    public class CryptoService
    {
        private readonly IKeyHierarchyContainer container;
        private readonly SymmetricCryptoProvider provider = new SymmetricCryptoProvider();
        private KeyHierarchy keyHierarchy;

        public CryptoService(IKeyHierarchyContainer container)
        {
            this.container = container;
        }

        private KeyHierarchy Keys
        {
            get
            {
                if (keyHierarchy == null)
                {
                    keyHierarchy = container.GetKeyHierarchy();
                    if (keyHierarchy == null)
                    {
                        throw new CryptographicException("No key hierarchy has been established.");
                    }
                }
                return keyHierarchy;
            }
        }

        public byte[] SymmetricEncrypt(byte[] plainBytes)
        {
            return provider.Encrypt(Keys.SymmetricKey.Key, Keys.SymmetricKey.IV, plainBytes);
        }

        public byte[] SymmetricDecrypt(byte[] encryptedBytes)
        {
            return provider.Decrypt(Keys.SymmetricKey.Key, Keys.SymmetricKey.IV, encryptedBytes);
        }

        /// <summary>
        /// Encrypts text with a new IV; both come back in base64.
        /// </summary>
        public string SymmetricEncrypt(string plainText, out string iv)
        {
            byte[] ivBytes = SymmetricKey.Generate().IV;
            iv = Convert.ToBase64String(ivBytes);
            return Convert.ToBase64String(provider.Encrypt(Keys.SymmetricKey.Key, ivBytes, Encoding.UTF8.GetBytes(plainText)));
        }

        public string SymmetricDecrypt(string encryptedText, string iv)
        {
            byte[] plainBytes = provider.Decrypt(Keys.SymmetricKey.Key, Convert.FromBase64String(iv), Convert.FromBase64String(encryptedText));
            return Encoding.UTF8.GetString(plainBytes);
        }

        public byte[] AsymmetricDecrypt(byte[] encryptedBytes)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportCspBlob(Keys.AsymmetricKeyPair.PublicPrivateKey);
                return rsa.Decrypt(encryptedBytes, true);
            }
        }
    }
}
