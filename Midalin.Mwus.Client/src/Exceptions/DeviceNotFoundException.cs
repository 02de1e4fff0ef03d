using System;
using System.Net;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// The device is not known to the tenant.
    /// </summary>
    [Serializable]
    public class DeviceNotFoundException : MwusApplicationException
    {
        public Guid DeviceGuid { get; private set; }

        public DeviceNotFoundException(HttpStatusCode statusCode, WebApiError webApiError, Guid deviceGuid)
            : base(statusCode, webApiError, $"Device {deviceGuid} not found.")
        {
            DeviceGuid = deviceGuid;
        }

        protected DeviceNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
