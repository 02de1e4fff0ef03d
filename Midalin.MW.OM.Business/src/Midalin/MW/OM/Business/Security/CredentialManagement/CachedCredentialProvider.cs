/*
 * Keeps every credential set in memory as a map from object Guid to one credential per
 * authentication type. The constructor calls RebuildCache, and callers can call it again after the
 * stored sets change. A rebuild reads the database and builds a new dictionary outside the lock,
 * then swaps the reference under a write lock and raises OnCredentialsChanged. GetObjectCredential
 * reads the cache under the read lock, but GetWindowsCredentials reads it without taking the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LANRITOR.Security.CredentialManagement;
using LANRITOR.Security.CredentialManagement.DataModel;
using LANRITOR.DataAccess.Sql.Entities;
using LANRITOR.Security.Cryptography;
using Midalin.MW.OM.Business.Security.Cryptography;
using AuthenticationType = LANRITOR.Security.CredentialManagement.AuthenticationType;
using CredentialSet = LANRITOR.Security.CredentialManagement.DataModel.CredentialSet;

namespace Midalin.MW.OM.Business.Security.CredentialManagement
{
    public class CachedCredentialProvider : BaseCredentialProvider
    {
        private ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Replaced as a whole by RebuildCache and never changed in place; it stays null if the
        /// first rebuild cannot take the write lock.
        /// </summary>
        private Dictionary<Guid, Dictionary<AuthenticationType, Credential>> credentialCache;

        public CachedCredentialProvider() : base()
        {
            RebuildCache();
        }

        public override Dictionary<Guid, Dictionary<AuthenticationType, WindowsCredential>> GetWindowsCredentials()
        {
            // Returns null rather than an empty map when the cache is empty or no object has a
            // Windows credential. For example, with object A holding Windows and Ssh and object B
            // holding only Snmp, the result is {A: {Windows: credential}}.
            if (credentialCache != null && credentialCache.Count > 0)
            {
                if (credentialCache.Values.Any(d => d.ContainsKey(AuthenticationType.Windows)))
                {
                    return credentialCache
                        .Where(cc => cc.Value.ContainsKey(AuthenticationType.Windows))
                        .ToDictionary(cc => cc.Key, cc => cc.Value.Where(dic => dic.Key == AuthenticationType.Windows).ToDictionary(dic => dic.Key, dic => (WindowsCredential)dic.Value));
                }
            }

            return null;
        }

        public override TCredential GetObjectCredential<TCredential>(Guid objectGuid, AuthenticationType authentication)
        {
            cacheLock.EnterReadLock();
            try
            {
                Dictionary<AuthenticationType, Credential> objectCredentials;
                Credential credential;
                if (credentialCache != null && credentialCache.TryGetValue(objectGuid, out objectCredentials) && objectCredentials.TryGetValue(authentication, out credential))
                {
                    // The as cast returns null when the stored credential is not a TCredential,
                    // and GetDeviceCredential then falls back to the default.
                    return credential as TCredential;
                }
                return null;
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
        }

        public void RebuildCache()
        {
            Dictionary<Guid, Dictionary<AuthenticationType, Credential>> cache = new Dictionary<Guid, Dictionary<AuthenticationType, Credential>>();

            using (CredentialManagementEntities context = EntityDbContextManager.GetDbContext<CredentialManagementEntities>())
            {
                foreach (CredentialSet credentialSetDto in context.CredentialSets.Include("AuthenticationType").Include("CredentialAttributes").Include("CredentialSetObjectLinks").Include("CredentialSetObjectLinks.SecurableType").ToList())
                {
                    // Casts the database ID straight to the enum, so the IDs must line up with the
                    // enum values.
                    AuthenticationType authenticationType = (AuthenticationType)credentialSetDto.AuthenticationType.AuthenticationTypeID;
                    Credential credential = CredentialExtensions.FromDto(credentialSetDto.CredentialAttributes.ToList(), GetCredentialType(authenticationType), cryptoService);
                    
                    foreach (CredentialSetObjectLink credentialSetObjectLinkDto in credentialSetDto.CredentialSetObjectLinks)
                    {
                        Dictionary<AuthenticationType, Credential> objectCredentials;
                        if (!cache.TryGetValue(credentialSetObjectLinkDto.ObjectGuid, out objectCredentials))
                        {
                            objectCredentials = new Dictionary<AuthenticationType, Credential>();
                            cache.Add(credentialSetObjectLinkDto.ObjectGuid, objectCredentials);
                        }

                        // When several sets of the same type link to one object, the first one
                        // enumerated is kept and later ones are ignored.
                        if (!objectCredentials.ContainsKey(authenticationType))
                        {
                            objectCredentials.Add(authenticationType, credential);
                        }
                    }
                }
            }

            // If the write lock is not taken within 30 seconds, the newly built cache is discarded
            // and the old one stays in use, but the event below still fires.
            if (cacheLock.TryEnterWriteLock(TimeSpan.FromSeconds(30.0)))
            {
                try
                {
                    credentialCache = cache;
                }
                finally
                {
                    cacheLock.ExitWriteLock();
                }
            }

            // Handlers run on the thread that called RebuildCache.
            if (OnCredentialsChanged != null)
            {
                OnCredentialsChanged();
            }
        }

        public override event Action OnCredentialsChanged;
    }
}
