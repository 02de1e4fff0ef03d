/*
 * Holds a tenant GUID that only its constructor sets; TenantServiceBase reads it on every
 * TenantGuid access.
 */
using Midalin.Mwus.Client.Interfaces;
using System;

namespace Midalin.Mwus.Client.Services
{
    public class TenantGuidContainer : ITenantGuidContainer
    {
        public Guid TenantGuid { get; private set; }

        public TenantGuidContainer(Guid tenantGuid)
        {
            TenantGuid = tenantGuid;
        }
    }
}
