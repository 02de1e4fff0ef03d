using System;

namespace Midalin.Mwus.Client.Interfaces
{
    public interface ITenantConfigProvider : IBaseUrlProvider
    {
        /// <summary>
        /// Guid of MWUS Tenant for which API will perform given action
        /// </summary>
        Guid TenantGuid { get; }

        /// <summary>
        /// API key - reponsible for authorization and is sent within each request via header
        /// </summary>
        string ApiKey { get; set; }
    }
}
