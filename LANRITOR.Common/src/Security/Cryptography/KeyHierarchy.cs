using System.Security.Cryptography;

namespace LANRITOR.Security.Cryptography
{
    /// <summary>
    /// The keys of an installation. Chained (stored) form: the master key is protected by the machine
    /// (DPAPI), the symmetric key is encrypted with the master key and the private key with the
    /// symmetric key. Unwind turns the stored form back into usable keys; Chain does the reverse.
    /// </summary>
    public class KeyHierarchy
    {
        private readonly SymmetricCryptoProvider provider = new SymmetricCryptoProvider();

        public KeyHierarchy(bool isChained)
        {
            IsChained = isChained;
            MasterKey = new SymmetricKey();
            SymmetricKey = new SymmetricKey();
            AsymmetricKeyPair = new AsymmetricKeyPair();
        }

        public bool IsChained { get; private set; }

        public SymmetricKey MasterKey { get; set; }

        public SymmetricKey SymmetricKey { get; set; }

        public AsymmetricKeyPair AsymmetricKeyPair { get; set; }

        public void Chain()
        {
            if (IsChained)
            {
                return;
            }
            AsymmetricKeyPair.PublicPrivateKey = provider.Encrypt(SymmetricKey.Key, SymmetricKey.IV, AsymmetricKeyPair.PublicPrivateKey);
            SymmetricKey.Key = provider.Encrypt(MasterKey.Key, MasterKey.IV, SymmetricKey.Key);
            MasterKey.Key = ProtectedData.Protect(MasterKey.Key, MasterKey.IV, DataProtectionScope.LocalMachine);
            IsChained = true;
        }

        public void Unwind()
        {
            if (!IsChained)
            {
                return;
            }
            MasterKey.Key = ProtectedData.Unprotect(MasterKey.Key, MasterKey.IV, DataProtectionScope.LocalMachine);
            SymmetricKey.Key = provider.Decrypt(MasterKey.Key, MasterKey.IV, SymmetricKey.Key);
            AsymmetricKeyPair.PublicPrivateKey = provider.Decrypt(SymmetricKey.Key, SymmetricKey.IV, AsymmetricKeyPair.PublicPrivateKey);
            IsChained = false;
        }
    }
}
