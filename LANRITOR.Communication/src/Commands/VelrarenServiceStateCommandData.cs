/*
 * Reports a service's state on a device, with the state and reason code given as raw Int32 values.
 */
using System;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class VelrarenServiceStateCommandData : CommandData
    {
        public Guid DeviceGuid { get; set; }
        public Int32 ServiceID { get; set; }
        public Int32 State { get; set; }
        public Int32 ReasonCode { get; set; }
    }
}
