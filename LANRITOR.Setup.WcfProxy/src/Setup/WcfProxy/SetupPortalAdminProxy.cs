/*
 * Supplies setup with portal service configuration. The constructor makes the portal URL end in a
 * slash, and GetBaseServiceUrl hands that URL back. GetRedirectService builds a redirect client
 * bound to this provider.
 */
using LANRITOR.AutoUpdate.Configuration;
using LANRITOR.AutoUpdate.Marketing;
using LANRITOR.Business.Administration.Client;
using LANRITOR.Business.Administration.Client.AutoUpdate;
using System;

namespace LANRITOR.Setup.WcfProxy
{
    public class SetupPortalAdminProxy : IServiceConfigurationProvider
    {
        /// <summary>
        /// Portal base URL, ending in '/' once the constructor returns.
        /// </summary>
        string lanritorPortalExternalUrl;

        public SetupPortalAdminProxy(string lanritorPortalUrl)
        {
            this.lanritorPortalExternalUrl = lanritorPortalUrl;
            if (!this.lanritorPortalExternalUrl.EndsWith("/"))
            {
                this.lanritorPortalExternalUrl += "/";
            }
        }

        #region IServiceConfigurationProvider Members

        public IMarketingService GetMarketingService()
        {
            throw new NotImplementedException();
        }

        public LANRITOR.AutoUpdate.IUpdateService GetUpdateService()
        {
            throw new NotImplementedException();
        }

        public LANRITOR.AutoUpdate.Configuration.IRedirectService GetRedirectService()
        {
            // Each call creates a new client, handing it this provider and the endpoint name.
            return new RedirectServiceClient(this, "RedirectEndpoint");
        }

        public event UrlUpdatedHandler OnUrlUpdated;

        public string GetBaseServiceUrl()
        {
            return this.lanritorPortalExternalUrl;
        }

        public bool AppendClientIDToUrl
        {
            get
            {
                // Reading always yields false.
                return false;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        public Guid? GetClientID()
        {
            throw new System.NotImplementedException();
        }
    }
}
