using System;
using System.Collections.Generic;
using Midalin.Mwus.Client.DataModel;

namespace Midalin.Mwus.Client.Interfaces
{
    public interface ITenantService
    {
        /// <summary>
        /// Added new tenant for handling applicabilily and approvals.
        /// </summary>
        /// <param name="tenant"></param>
        Tenant AddTenant(TenantInfo tenant);

        /// <summary>
        /// Set environment guid to tenants.
        /// </summary>
        /// <param name="tenantGuids"></param>
        /// <param name="environmentGuid"></param>
        void SetEnvironmentGuid(List<Guid> tenantGuids, Guid environmentGuid);

        /// <summary>
        /// Delete given tenant.
        /// </summary>
        /// <param name="tenantGuid"></param>
        void DeleteTenant(Guid tenantGuid);

        /// <summary>
        /// Get provided tenant by Guid.
        /// </summary>
        /// <param name="tenantGuid"></param>
        /// <returns></returns>
        TenantInfo GetTenant(Guid tenantGuid);

        /// <summary>
        /// Get API key for given tenant Guid.
        /// </summary>
        /// <param name="tenantGuid"></param>
        /// <returns></returns>
        string GetTenantApiKey(Guid tenantGuid);

        /// <summary>
        /// Get guids of all tenants.
        /// </summary>
        /// <returns></returns>
        List<Guid> GetTenantGuids();

        /// <summary>
        /// Get guids of tenants for given environment.
        /// </summary>
        /// <param name="environmentGuid"></param>
        /// <returns></returns>
        List<Guid> GetTenantGuids(Guid environmentGuid);
    }
}
