using System.IO;
using System.Security.Cryptography;

namespace LANRITOR.Security.Cryptography
{
    /// <summary>
    /// AES encryption of byte arrays with a given key and IV.
    /// </summary>
    public class SymmetricCryptoProvider
    {
        public byte[] Encrypt(byte[] key, byte[] iv, byte[] plainBytes)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform transform = aes.CreateEncryptor(key, iv))
            {
                return Transform(transform, plainBytes);
            }
        }

        public byte[] Decrypt(byte[] key, byte[] iv, byte[] encryptedBytes)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform transform = aes.CreateDecryptor(key, iv))
            {
                return Transform(transform, encryptedBytes);
            }
        }

        private static byte[] Transform(ICryptoTransform transform, byte[] input)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (CryptoStream stream = new CryptoStream(output, transform, CryptoStreamMode.Write))
                {
                    stream.Write(input, 0, input.Length);
                }
                return output.ToArray();
            }
        }
    }
}
