/*
 * Read-only holder of the tenant Guid that TenantServiceConfig registers as a single container
 * instance.
 */
using System;

namespace Midalin.Mwus.Client.Interfaces
{
    public interface ITenantGuidContainer
    {
        Guid TenantGuid { get; }
    }
}
