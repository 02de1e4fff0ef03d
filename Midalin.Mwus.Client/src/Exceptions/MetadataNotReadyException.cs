using System;
using System.Net;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// The web service has not finished loading its metadata.
    /// </summary>
    [Serializable]
    public class MetadataNotReadyException : MwusApplicationException
    {
        public MetadataNotReadyException(HttpStatusCode statusCode, WebApiError webApiError)
            : base(statusCode, webApiError, "Patch metadata is not ready.")
        {
        }

        protected MetadataNotReadyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
