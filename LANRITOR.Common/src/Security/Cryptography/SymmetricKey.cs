using System;
using System.Security.Cryptography;

namespace LANRITOR.Security.Cryptography
{
    /// <summary>
    /// An AES key and its initialization vector.
    /// </summary>
    [Serializable]
    public class SymmetricKey
    {
        public byte[] Key { get; set; }

        public byte[] IV { get; set; }

        public static SymmetricKey Generate()
        {
            using (Aes aes = Aes.Create())
            {
                aes.GenerateKey();
                aes.GenerateIV();
                return new SymmetricKey { Key = aes.Key, IV = aes.IV };
            }
        }
    }

    /// <summary>
    /// An RSA key pair as CSP blobs: the public key, and the public and private key together.
    /// </summary>
    [Serializable]
    public class AsymmetricKeyPair
    {
        public byte[] PublicKey { get; set; }

        public byte[] PublicPrivateKey { get; set; }

        public static AsymmetricKeyPair Generate()
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048))
            {
                return new AsymmetricKeyPair { PublicKey = rsa.ExportCspBlob(false), PublicPrivateKey = rsa.ExportCspBlob(true) };
            }
        }
    }
}
