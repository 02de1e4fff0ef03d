using System;
using System.Net;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// The tenant config parameter is not defined.
    /// </summary>
    [Serializable]
    public class InvalidOrMissingTenantParamException : MwusApplicationException
    {
        public string ParamName { get; private set; }

        public InvalidOrMissingTenantParamException(HttpStatusCode statusCode, WebApiError webApiError, string paramName)
            : base(statusCode, webApiError, $"Tenant config parameter '{paramName}' is invalid or missing.")
        {
            ParamName = paramName;
        }

        protected InvalidOrMissingTenantParamException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
