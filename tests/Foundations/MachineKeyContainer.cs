using System;
using System.Security.Cryptography;

namespace LANRITOR.Tests
{
    /// <summary>
    /// The installed machine's state for 020's EncryptionUtil: an installer step creates the RSA key
    /// container MwRsaKey in the machine key store. A random key, one for the whole test run (as a
    /// machine has one, and EncryptionUtil keeps the first it reads), is put there for the test and the
    /// container deleted again on Dispose.
    /// </summary>
    internal sealed class MachineKeyContainer : IDisposable
    {
        private static readonly string keyPair = new RSACryptoServiceProvider().ToXmlString(true);
        private readonly RSACryptoServiceProvider key = new RSACryptoServiceProvider(
            new CspParameters { KeyContainerName = "MwRsaKey", Flags = CspProviderFlags.UseMachineKeyStore });

        public MachineKeyContainer()
        {
            key.FromXmlString(keyPair);
            key.PersistKeyInCsp = true;
        }

        public void Dispose()
        {
            key.PersistKeyInCsp = false;
            key.Clear();
        }
    }
}
