/*
 * A REST client for tenant endpoints that takes its base URL from the config provider and signs in
 * with HTTP Basic, using the tenant GUID as user name and the API key as password. SetCredentials
 * replaces the authenticator, so requests run after that call use the new pair.
 */
using Midalin.Mwus.Client.Interfaces;
using RestSharp;
using RestSharp.Authenticators;
using System;

namespace Midalin.Mwus.Client.Services
{
    public class TenantRestClient : RestClientBase, ITenantRestClient
    {
        public TenantRestClient(ITenantConfigProvider configProvider)
            : base(configProvider.BaseUrl)
        {
            SetCredentials(configProvider.TenantGuid, configProvider.ApiKey);
        }

        /// <inheritdoc />
        public void SetCredentials(Guid tenantGuid, string apiKey)
        {
            var authenticator = new HttpBasicAuthenticator(tenantGuid.ToString(), apiKey);
            Authenticator = authenticator;
        }
    }
}
