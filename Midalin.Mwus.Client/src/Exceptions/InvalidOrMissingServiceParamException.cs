using System;
using System.Net;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// The service config parameter is not defined.
    /// </summary>
    [Serializable]
    public class InvalidOrMissingServiceParamException : MwusApplicationException
    {
        public string ParamName { get; private set; }

        public InvalidOrMissingServiceParamException(HttpStatusCode statusCode, WebApiError webApiError, string paramName)
            : base(statusCode, webApiError, $"Service config parameter '{paramName}' is invalid or missing.")
        {
            ParamName = paramName;
        }

        protected InvalidOrMissingServiceParamException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
