/*
 * Serves as the base for credential lookups keyed by an object Guid and an authentication type.
 * Subclasses supply GetObjectCredential and GetWindowsCredentials, and this class adds a
 * device-then-default fallback on top of them. The defaults are the credentials linked to the
 * customer Guid, which the constructor reads from the database. The constructor also creates a
 * CryptoService over the on-site key container, which subclasses use to decrypt stored attributes.
 */
using System;
using System.Collections.Generic;
using LANRITOR.Security.CredentialManagement;
using LANRITOR.Security.Cryptography;
using Midalin.MW.OM.Business.Security.Cryptography;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OM.Business.Security.CredentialManagement
{
    public abstract class BaseCredentialProvider : ICredentialProvider
    {
        protected const string ENTITY_MODEL_NAME = "CredentialManagementEntities";

        /// <summary>
        /// Customer Guid read once in the constructor; credentials linked to this Guid are the ones
        /// GetDefaultCredential returns.
        /// </summary>
        private Guid omGuid;
        protected CryptoService cryptoService;

        public BaseCredentialProvider()
        {
            cryptoService = new CryptoService(new OnsiteManagerKeyContainer());
            omGuid = new Guid(DataBaseUtil.GetCustomerGuid());
        }

        public abstract TCredential GetObjectCredential<TCredential>(Guid objectGuid, AuthenticationType authentication) where TCredential : Credential;
        public abstract Dictionary<Guid, Dictionary<AuthenticationType, WindowsCredential>> GetWindowsCredentials();

        /// <summary>
        /// Falls back to the default only when the device lookup returns null, so a device with its
        /// own credential of that type never sees the default.
        /// </summary>
        public TCredential GetDeviceCredential<TCredential>(Guid deviceGuid, AuthenticationType authentication) where TCredential : Credential
        {
            TCredential deviceCredential = GetObjectCredential<TCredential>(deviceGuid, authentication);

            if (deviceCredential != null)
            {
                return deviceCredential;
            }

            return GetDefaultCredential<TCredential>(authentication);
        }

        /// <summary>
        /// Returns null when the customer Guid has no credential of the requested type.
        /// </summary>
        public TCredential GetDefaultCredential<TCredential>(AuthenticationType authentication) where TCredential : Credential
        {
            TCredential defaultCredential = GetObjectCredential<TCredential>(omGuid, authentication);

            if (defaultCredential != null)
            {
                return defaultCredential;
            }

            return null;
        }

        /// <summary>
        /// Maps each authentication type to the concrete credential class that subclasses build
        /// from stored attributes; Undefined maps to the base Credential type.
        /// </summary>
        protected Type GetCredentialType(AuthenticationType authentication)
        {
            switch (authentication)
            {
                case AuthenticationType.Windows:
                    return typeof(WindowsCredential);
                case AuthenticationType.VMWare:
                    return typeof(VMWareCredential);
                case AuthenticationType.Ssh:
                    return typeof(SshCredential);
                case AuthenticationType.SnmpV3:
                    return typeof(SnmpV3Credential);
                case AuthenticationType.Snmp:
                    return typeof(SnmpCredential);
                case AuthenticationType.VncScreenShare:
                    return typeof(VncScreenShareCredential);
                case AuthenticationType.Undefined:
                    return typeof(Credential);
                default:
                    // Any enum value not listed here throws a plain Exception.
                    throw new Exception("No Credential type matches the given AuthenticationType.");
            }
        }

        /// <summary>
        /// Declared virtual so a derived class can supply its own event.
        /// </summary>
        public virtual event Action OnCredentialsChanged;
    }
}
