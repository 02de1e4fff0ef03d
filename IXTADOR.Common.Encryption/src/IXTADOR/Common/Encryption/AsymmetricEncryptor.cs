/*
 * Encrypts and decrypts short strings with an RSA key that a provider supplies as XML, read once
 * in the constructor; each call loads it into a temporary provider and clears that provider in
 * finally. Output is Base64, or in proxy mode UTF-16 input written as space-separated decimal
 * bytes. Input too long for one RSA block is only Base64-encoded, and Decrypt recognises that form
 * by its shape. Decrypt results are cached across all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using IXTADOR.Common.Encryption.Interfaces;

namespace IXTADOR.Common.Encryption
{
    public class AsymmetricEncryptor
    {
        private readonly string rsaKey;
        /// <summary>
        /// Shared by every instance and keyed only by input text, whatever key or proxy flag
        /// produced it; entries are never removed.
        /// </summary>
        private static readonly Dictionary<string, string> EncryptionCache = new Dictionary<string, string>();

        public AsymmetricEncryptor(IAsymmetricKeyProvider asymmetricKeyProvider)
        {
            this.rsaKey = asymmetricKeyProvider.GetKey();
        }

        public string Encrypt(string clearText)
        {
            return Encrypt(clearText, false, false);
        }

        public string Encrypt(string clearText, bool throwExceptionWhenError)
        {
            return Encrypt(clearText, throwExceptionWhenError, false);
        }

        /// <summary>
        /// Errors give an empty string, or are rethrown when throwExceptionWhenError is set; a null
        /// clearText fails in GetByteCount and takes this path.
        /// </summary>
        public string Encrypt(string clearText, bool throwExceptionWhenError, bool proxyEncryption)
        {
            RSACryptoServiceProvider provider = null;
            var encryptedText = string.Empty;

            try
            {
                // Example: a 60-character ASCII string is 60 UTF-8 bytes and gets RSA-encrypted,
                // but in proxy mode it is 120 UTF-16 bytes, over 117, so it takes the else branch.
                if ((proxyEncryption ? Encoding.Unicode.GetByteCount(clearText) : Encoding.UTF8.GetByteCount(clearText)) <= 117)
                {
                    provider = new RSACryptoServiceProvider(new CspParameters { Flags = CspProviderFlags.UseMachineKeyStore });
                    provider.FromXmlString(this.rsaKey);
                    var dataToEncrypt = proxyEncryption ? Encoding.Unicode.GetBytes(clearText) : Encoding.UTF8.GetBytes(clearText);
                    // false selects PKCS#1 v1.5 padding rather than OAEP.
                    var encryptedData = provider.Encrypt(dataToEncrypt, false);

                    if (proxyEncryption)
                    {
                        foreach (var encryptedByte in encryptedData)
                        {
                            // Bytes 7 and 200 give "7 200 " before the trailing space is trimmed.
                            encryptedText = string.Concat(encryptedText, encryptedByte, " ");
                        }

                        encryptedText = encryptedText.Trim();
                    }
                    else
                    {
                        encryptedText = Convert.ToBase64String(encryptedData);
                    }
                }
                else
                {
                    // This is UTF-8 Base64 even in proxy mode, so it has no spaces and Decrypt
                    // decodes it the same way.
                    encryptedText = Convert.ToBase64String(Encoding.UTF8.GetBytes(clearText));
                }
            }
            catch (Exception)
            {
                encryptedText = string.Empty;
                if (throwExceptionWhenError) throw;
            }
            finally
            {
                if (provider != null)
                {
                    try
                    {
                        provider.Clear();
                    }
                    catch (Exception)
                    {
                        if (throwExceptionWhenError) throw;
                    }
                }
            }

            return encryptedText;
        }

        public string Decrypt(string encryptedText)
        {
            return Decrypt(encryptedText, false, false);
        }

        public string Decrypt(string encryptedText, bool throwExceptionWhenError)
        {
            return Decrypt(encryptedText, throwExceptionWhenError, false);
        }

        public string Decrypt(string encryptedText, bool throwExceptionWhenError, bool proxyEncryption)
        {
            var clearText = string.Empty;
            RSACryptoServiceProvider provider = null;
            
            try
            {
                lock (EncryptionCache)
                {
                    if (EncryptionCache.ContainsKey(encryptedText))
                    {
                        return EncryptionCache[encryptedText];
                    }
                }

                // Decryption runs inside this lock, so concurrent calls from any instance are
                // serialised.
                lock (EncryptionCache)
                {
                    if (EncryptionCache.ContainsKey(encryptedText))
                    {
                        return EncryptionCache[encryptedText];
                    }

                    // Only proxy text containing a space, or other text of exactly 172 characters,
                    // is RSA-decrypted; anything else is decoded as Base64.
                    if (proxyEncryption ? encryptedText.Contains(" ") : encryptedText.Length == 172)
                    {
                        provider = new RSACryptoServiceProvider(new CspParameters { Flags = CspProviderFlags.UseMachineKeyStore });
                        provider.FromXmlString(this.rsaKey);
                        // A token that is not a number from 0 to 255 throws, and the general catch
                        // below handles it.
                        var encryptedBytes = proxyEncryption ? encryptedText.Split(' ').Select(x => Convert.ToByte(x)).ToArray() : Convert.FromBase64String(encryptedText);
                        var decryptedBytes = provider.Decrypt(encryptedBytes, false);
                        clearText = proxyEncryption ? Encoding.Unicode.GetString(decryptedBytes) : Encoding.UTF8.GetString(decryptedBytes);
                    }
                    else
                    {
                        clearText = Encoding.UTF8.GetString(Convert.FromBase64String(encryptedText));
                    }

                    // Reached only on success, so fallback results from the catch below are not
                    // cached.
                    EncryptionCache[encryptedText] = clearText;
                }
            }
            catch (CryptographicException cryptographicException)
            {
                // After an RSA failure, such as a wrong key, the input is retried as plain Base64
                // before giving up.
                try
                {
                    clearText = Encoding.UTF8.GetString(Convert.FromBase64String(encryptedText));
                }
                catch (Exception)
                {
                    if (throwExceptionWhenError)
                    {
                        throw cryptographicException;
                    }
                    clearText = string.Empty;
                }
            }
            catch (Exception)
            {
                if (throwExceptionWhenError) throw;
            }
            finally
            {
                if (provider != null)
                {
                    try
                    {
                        provider.Clear();
                    }
                    catch (Exception)
                    {
                        if (throwExceptionWhenError) throw;
                    }
                }
            }

            return clearText;
        }
    }
}
