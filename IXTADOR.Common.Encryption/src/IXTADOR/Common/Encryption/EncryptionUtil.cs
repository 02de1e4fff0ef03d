/*
 * Exposes a static facade over one lazily created RSA encryptor whose key comes from the machine
 * key container; every public method initialises it first, then forwards its arguments unchanged.
 */
using IXTADOR.Common.Encryption.Interfaces;

namespace IXTADOR.Common.Encryption
{
    public static class EncryptionUtil
    {
        /// <summary>
        /// Created on first use and kept for the process, so the key is read from the container
        /// only once.
        /// </summary>
        private static AsymmetricEncryptor rsaEncryptor;

        private static void Initialize()
        {
            if (rsaEncryptor == null) 
                rsaEncryptor = new AsymmetricEncryptor(new AsymKeyWindowsKeyStoreProvider());
        }

        public static string AsymmetricEncryptString(string clearText)
        {
            Initialize();
            return rsaEncryptor.Encrypt(clearText);
        }

        public static string AsymmetricEncryptString(string clearText, bool throwExceptionWhenError)
        {
            Initialize();
            return rsaEncryptor.Encrypt(clearText, throwExceptionWhenError);
        }

        /// <summary>
        /// addSpaceBetweenBytes selects the encryptor's proxy mode: UTF-16 input with
        /// space-separated decimal output.
        /// </summary>
        public static string AsymmetricEncryptString(string clearText, bool throwExceptionWhenError, bool addSpaceBetweenBytes)
        {
            Initialize();
            return rsaEncryptor.Encrypt(clearText, throwExceptionWhenError, addSpaceBetweenBytes);
        }

        public static string AsymmetricDecryptString(string encryptedText)
        {
            Initialize();
            return rsaEncryptor.Decrypt(encryptedText);
        }

        public static string AsymmetricDecryptString(string encryptedText, bool throwExceptionWhenError)
        {
            Initialize();
            return rsaEncryptor.Decrypt(encryptedText, throwExceptionWhenError);
        }

        /// <summary>
        /// parseSpaceBetweenBytes must match the flag used to encrypt, or the text is read in the
        /// wrong format.
        /// </summary>
        public static string AsymmetricDecryptString(string encryptedText, bool throwExceptionWhenError, bool parseSpaceBetweenBytes)
        {
            Initialize();
            return rsaEncryptor.Decrypt(encryptedText, throwExceptionWhenError, parseSpaceBetweenBytes);
        }
    }
}
