using System;
using System.Net;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// The target group is not known to the tenant.
    /// </summary>
    [Serializable]
    public class TargetGroupNotFoundException : MwusApplicationException
    {
        public string TargetGroup { get; private set; }

        public TargetGroupNotFoundException(HttpStatusCode statusCode, WebApiError webApiError, string targetGroup)
            : base(statusCode, webApiError, $"Target group '{targetGroup}' not found.")
        {
            TargetGroup = targetGroup;
        }

        protected TargetGroupNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
