/*
 * Reads an existing RSA key pair from a named machine-level key container and returns it as XML
 * that includes the private parameters, so the encryptor can use it in both directions.
 */
using System.Security.Cryptography;
using IXTADOR.Common.Encryption.Interfaces;

namespace IXTADOR.Common.Encryption
{
    public class AsymKeyWindowsKeyStoreProvider : IAsymmetricKeyProvider
    {
        private const string keyContainerName = "MwRsaKey";

        public string GetKey()
        {
            return ExtractKeyFromWindowsKeyContainer(keyContainerName);
        }

        private string ExtractKeyFromWindowsKeyContainer(string containerName)
        {
            // UseExistingKey makes the constructor throw instead of creating the container when it
            // is absent.
            var cp = new CspParameters
            {
                KeyContainerName = containerName,
                Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseExistingKey
            };

            using (var provider = new RSACryptoServiceProvider(cp))
            {
                var privateKey = provider.ToXmlString(true);

                return privateKey;
            }
        }
    }
}
