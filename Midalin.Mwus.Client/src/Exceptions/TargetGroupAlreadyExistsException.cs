using System;
using System.Net;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// A target group of this name or GUID already exists.
    /// </summary>
    [Serializable]
    public class TargetGroupAlreadyExistsException : MwusApplicationException
    {
        public string TargetGroup { get; private set; }

        public TargetGroupAlreadyExistsException(HttpStatusCode statusCode, WebApiError webApiError, string targetGroup)
            : base(statusCode, webApiError, $"Target group '{targetGroup}' already exists.")
        {
            TargetGroup = targetGroup;
        }

        protected TargetGroupAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
