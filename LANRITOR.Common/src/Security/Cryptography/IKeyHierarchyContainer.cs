using System;

namespace LANRITOR.Security.Cryptography
{
    /// <summary>
    /// Holds the key hierarchy of an installation: creates it once, then hands it out unwound.
    /// </summary>
    public interface IKeyHierarchyContainer
    {
        KeyHierarchy GetKeyHierarchy();

        void EstablishHierarchy(Guid installationID);
    }
}
