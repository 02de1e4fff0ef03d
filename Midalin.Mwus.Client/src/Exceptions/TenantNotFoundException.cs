using System;
using System.Net;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// The tenant is not known to the web service.
    /// </summary>
    [Serializable]
    public class TenantNotFoundException : MwusApplicationException
    {
        public Guid TenantGuid { get; private set; }

        public TenantNotFoundException(HttpStatusCode statusCode, WebApiError webApiError, Guid tenantGuid)
            : base(statusCode, webApiError, $"Tenant {tenantGuid} not found.")
        {
            TenantGuid = tenantGuid;
        }

        protected TenantNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
