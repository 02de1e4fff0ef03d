using System;
using System.Collections.Generic;

namespace LANRITOR.Security.CredentialManagement
{
    /// <summary>
    /// A credential and the objects (customer or devices) it applies to.
    /// </summary>
    [Serializable]
    public class CredentialSet
    {
        public CredentialSet()
        {
            Devices = new List<Guid>();
        }

        public Guid CredentialSetGuid { get; set; }

        public AuthenticationType Authentication { get; set; }

        public Credential Credential { get; set; }

        public string Note { get; set; }

        public TargetScopeType TargetScope { get; set; }

        public Guid CustomerGuid { get; set; }

        public List<Guid> Devices { get; private set; }
    }
}
