/*
 * Encrypts and decrypts bytes or strings with AES using a key and IV fetched from a provider at
 * construction. String overloads convert through UTF-8 and Base64 and funnel into EncryptToBytes
 * or DecryptToBytes. Those validate the key and IV on every call, build a fresh AES provider and
 * stream the data through a CryptoStream backed by a MemoryStream. The default CBC mode and PKCS7
 * padding apply, so ciphertext is always a multiple of 16 bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using IXTADOR.Common.Encryption.Interfaces;
using System.Text;

namespace IXTADOR.Common.Encryption
{
    public class SymmetricEncryptor
    {
        #region Properties

        private readonly byte[] key;
        private readonly byte[] iv;

        #endregion

        #region Constructors

        /// <summary>
        /// The key and IV are not checked here; null or empty values fail only when encrypting or
        /// decrypting.
        /// </summary>
        public SymmetricEncryptor(ISymmetricKeyProvider symmetricKeyProvider)
        {
            this.key = symmetricKeyProvider.GetKey().Key;
            this.iv = symmetricKeyProvider.GetKey().Iv;
        }
        #endregion

        #region Methods

        public string Encrypt(string plainText)
        {
            return Encrypt(Encoding.UTF8.GetBytes(plainText));
        }

        public string Encrypt(byte[] plainTextBytes)
        {
            return Convert.ToBase64String(EncryptToBytes(plainTextBytes));
        }

        public byte[] EncryptToBytes(string plainText)
        {
            return EncryptToBytes(Encoding.UTF8.GetBytes(plainText));
        }

        /// <summary>
        /// An empty array is accepted and encrypts to one 16-byte padding block; a 20-byte input
        /// gives 32 bytes.
        /// </summary>
        public byte[] EncryptToBytes(byte[] plainBytes)
        {
            if (plainBytes == null)
            {
                throw new ArgumentNullException("plainBytes");
            }
           
            if (key == null || key.Length == 0) throw new ArgumentNullException("key");
            if (iv == null || iv.Length == 0) throw new ArgumentNullException("iv");

            byte[] encrypted; // encrypted bytes to return

            using (var aes = new AesCryptoServiceProvider())
            {
                // A key length other than 16, 24 or 32 bytes makes this setter throw a
                // CryptographicException.
                aes.Key = key;
                aes.IV = iv;

                ICryptoTransform crEncryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    // Disposing the CryptoStream writes the final padded block, so ToArray must
                    // come after this using block or the output would be short.
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, crEncryptor, CryptoStreamMode.Write))
                    {
                        csEncrypt.Write(plainBytes, 0, plainBytes.Length); // Encrypt the data
                    }

                    encrypted = msEncrypt.ToArray(); // get the encrypted value
                }
            }

            return encrypted;
        }

        public string Decrypt(string cipherText)
        {
            return Decrypt(Convert.FromBase64String(cipherText));
        }

        public string Decrypt(byte[] cipherTextBytes)
        {
            return Encoding.UTF8.GetString(this.DecryptToBytes(cipherTextBytes));

        }

        public byte[] DecryptToBytes(string cipherText)
        {
            return DecryptToBytes(Convert.FromBase64String(cipherText));
        }

        /// <summary>
        /// A wrong key or IV, or corrupted data, usually surfaces as a CryptographicException from
        /// the padding check while reading.
        /// </summary>
        public byte[] DecryptToBytes(byte[] cipherBytes)
        {
            if (cipherBytes == null || cipherBytes.Length == 0)
            {
                throw new ArgumentNullException("cipherText");
            }
           
            if (key == null || key.Length == 0) throw new ArgumentNullException("key");
            if (iv == null || iv.Length == 0) throw new ArgumentNullException("iv");

            byte[] plainBytes = null;
            int decryptCount;

            using (var aes = new AesCryptoServiceProvider())
            {
                aes.Key = key;
                aes.IV = iv;

                ICryptoTransform ctDecryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream msDecrypt = new MemoryStream(cipherBytes))
                {
                    // Plaintext is never longer than the ciphertext once padding is removed, so a
                    // buffer of the cipher length always suffices.
                    plainBytes = new byte[cipherBytes.Length];

                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, ctDecryptor, CryptoStreamMode.Read))
                    {
                        decryptCount = 0;
                        int read;
                        while ((read = csDecrypt.Read(plainBytes, decryptCount, plainBytes.Length - decryptCount)) > 0)
                        {
                            decryptCount += read;
                        }
                    }
                }
            }

            // Example: 32 cipher bytes from a 20-byte message fill 20 bytes, and the buffer is
            // trimmed from 32 to 20.
            Array.Resize(ref plainBytes, decryptCount);
            return plainBytes;
        }

        #endregion

    }
}
