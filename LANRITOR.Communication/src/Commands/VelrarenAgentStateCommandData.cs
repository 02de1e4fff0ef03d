/*
 * Reports an agent's state for a device as a raw Int32, with a last-contact time.
 */
using System;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class VelrarenAgentStateCommandData : CommandData
    {
        public Guid DeviceGuid { get; set; }
        public Int32 State { get; set; }
        /// <summary>
        /// Stays at DateTime.MinValue unless it is set.
        /// </summary>
        public DateTime LastContact { get; set; }
    }
}
