using Midalin.Mwus.Client.Interfaces;
using System;

namespace Midalin.Mwus.Client.Services
{
    /// <summary>
    /// Base class for tenant services.
    /// </summary>
    public class TenantServiceBase : ServiceBase<ITenantRestClient>
    {
        /// <summary>
        /// A container of the tenant GUID.
        /// </summary>
        public ITenantGuidContainer TenantGuidContainer { get; private set; }

        /// <summary>
        /// The GUID of the tenant (the TenantGuidContainer's value).
        /// </summary>
        public Guid TenantGuid => TenantGuidContainer.TenantGuid;


        /// <summary>
        /// Creates a new tenant service instance.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="tenantGuidContainer">A container of the tenant GUID.</param>
        /// <param name="baseUrl">Optional: the url path after the base url of the client.</param>
        public TenantServiceBase(ITenantRestClient client, ITenantGuidContainer tenantGuidContainer, string baseUrl = "")
            : base(client, baseUrl)
        {
            TenantGuidContainer = tenantGuidContainer;
        }
    }
}
