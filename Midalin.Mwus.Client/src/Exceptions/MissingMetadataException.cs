using System;
using System.Net;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// The web service holds no metadata for the request.
    /// </summary>
    [Serializable]
    public class MissingMetadataException : MwusApplicationException
    {
        public MissingMetadataException(HttpStatusCode statusCode, WebApiError webApiError)
            : base(statusCode, webApiError, "Patch metadata is missing.")
        {
        }

        protected MissingMetadataException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
