using System;
using System.Net;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// The web service refused the credentials.
    /// </summary>
    [Serializable]
    public class MwusAuthorizationException : MwusApplicationException
    {
        public MwusAuthorizationException(HttpStatusCode statusCode, WebApiError webApiError, string message)
            : base(statusCode, webApiError, message)
        {
        }

        protected MwusAuthorizationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
