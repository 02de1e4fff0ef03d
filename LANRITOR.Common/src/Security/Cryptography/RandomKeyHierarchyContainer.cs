using System;

namespace LANRITOR.Security.Cryptography
{
    /// <summary>
    /// Makes a new random key hierarchy in memory.
    /// </summary>
    public class RandomKeyHierarchyContainer : IKeyHierarchyContainer
    {
        private KeyHierarchy keyHierarchy;

        public KeyHierarchy GetKeyHierarchy()
        {
            return keyHierarchy;
        }

        public void EstablishHierarchy(Guid installationID)
        {
            KeyHierarchy hierarchy = new KeyHierarchy(false);
            hierarchy.MasterKey = SymmetricKey.Generate();
            hierarchy.SymmetricKey = SymmetricKey.Generate();
            hierarchy.AsymmetricKeyPair = AsymmetricKeyPair.Generate();
            keyHierarchy = hierarchy;
        }
    }
}
