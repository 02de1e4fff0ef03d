/*
 * TenantInfo holds a tenant's GUID, description and environment GUID; Tenant extends it with an
 * API key string.
 */
using System;
namespace Midalin.Mwus.Client.DataModel
{
    public class TenantInfo
    {
        public Guid Guid { get; set; }
        public string Description { get; set; }
        public Guid EnvironmentGuid { get; set; }
    }


    public class Tenant : TenantInfo
    {
        public string ApiKey { get; set; }
    }
}
