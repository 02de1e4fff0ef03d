using System;
using System.Collections.Generic;
using LANRITOR.Security.CredentialManagement;
using LANRITOR.Security.CredentialManagement.DataModel;
using LANRITOR.DataAccess.Sql.Entities;
using LANRITOR.Security.Cryptography;
using LANRITOR.Business.Administration.Common.Configuration.Credentials;
using LANRITOR.Common.Communication;
using Midalin.MW.OM.Business.Security.Cryptography;
using AuthenticationType = LANRITOR.Security.CredentialManagement.AuthenticationType;

namespace Midalin.MW.OM.Business.Security.CredentialManagement
{
    public class DefaultCredentialProvider : BaseCredentialProvider
    {
        public DefaultCredentialProvider() : base()
        {
        }

        public override Dictionary<Guid, Dictionary<AuthenticationType, WindowsCredential>> GetWindowsCredentials()
        {
            return null;
        }
    }
}
