using System;
using System.Net;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// A tenant with this GUID already exists.
    /// </summary>
    [Serializable]
    public class TenantAlreadyExistsException : MwusApplicationException
    {
        public Guid TenantGuid { get; private set; }

        public TenantAlreadyExistsException(HttpStatusCode statusCode, WebApiError webApiError, Guid tenantGuid)
            : base(statusCode, webApiError, $"Tenant {tenantGuid} already exists.")
        {
            TenantGuid = tenantGuid;
        }

        protected TenantAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
