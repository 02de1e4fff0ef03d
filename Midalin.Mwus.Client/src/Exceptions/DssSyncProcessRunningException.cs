using System;
using System.Net;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// The synchronization with the upstream server is running.
    /// </summary>
    [Serializable]
    public class DssSyncProcessRunningException : MwusApplicationException
    {
        public DssSyncProcessRunningException(HttpStatusCode statusCode, WebApiError webApiError)
            : base(statusCode, webApiError, "A synchronization process is currently running.")
        {
        }

        protected DssSyncProcessRunningException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
