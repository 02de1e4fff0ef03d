/*
 * Reads a credential from the database on each lookup instead of caching it, using the base class
 * for the fallback to the default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRITOR.Security.CredentialManagement;
using LANRITOR.Security.CredentialManagement.DataModel;
using LANRITOR.DataAccess.Sql.Entities;
using LANRITOR.Security.Cryptography;
using Midalin.MW.OM.Business.Security.Cryptography;
using AuthenticationType = LANRITOR.Security.CredentialManagement.AuthenticationType;
using CredentialSet = LANRITOR.Security.CredentialManagement.DataModel.CredentialSet;

namespace Midalin.MW.OM.Business.Security.CredentialManagement
{
    public class DefaultCredentialProvider : BaseCredentialProvider
    {
        public DefaultCredentialProvider() : base()
        {
        }

        public override TCredential GetObjectCredential<TCredential>(Guid objectGuid, AuthenticationType authentication)
        {
            using (CredentialManagementEntities context = EntityDbContextManager.GetDbContext<CredentialManagementEntities>())
            {
                // The authentication-type filter runs in the query, and AsEnumerable moves the
                // object-link match into memory; the first matching set wins.
                CredentialSet credentialSetDto = context.CredentialSets.Include("CredentialAttributes").Include("CredentialSetObjectLinks")
                    .Where(cs => cs.AuthenticationTypeID == (int)authentication).AsEnumerable()
                    .FirstOrDefault(cs => cs.CredentialSetObjectLinks.Any(l => l.ObjectGuid == objectGuid));
                // The direct cast throws when the built credential is not a TCredential, whereas
                // the cached provider returns null in that case.
                return credentialSetDto == null ? null : (TCredential)CredentialExtensions.FromDto(credentialSetDto.CredentialAttributes.ToList(), GetCredentialType(authentication), cryptoService);
            }
        }

        public override Dictionary<Guid, Dictionary<AuthenticationType, WindowsCredential>> GetWindowsCredentials()
        {
            // This provider builds no Windows map and always returns null.
            return null;
        }
    }
}
