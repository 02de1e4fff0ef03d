using System;
using RestSharp;

namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Handles communication with PatchServer API for MWUS tenant
    /// </summary>
    public interface ITenantRestClient : IRestClient
    {
        /// <summary>
        /// Sets the credentials.
        /// </summary>
        /// <param name="tenantGuid">The tenant GUID.</param>
        /// <param name="apiKey">The API key.</param>
        void SetCredentials(Guid tenantGuid, string apiKey);
    }
}
