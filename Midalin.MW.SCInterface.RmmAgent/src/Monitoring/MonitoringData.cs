/*
 * Base for monitoring records that identify their device by numeric ID and GUID. The one-argument
 * constructor sets only the ID.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring
{
    [Serializable]
    public class MonitoringData
    {
        public int DeviceID { get; set; }
        public Guid DeviceGuid { get; set; }

        public MonitoringData()
        {

        }

        public MonitoringData(int deviceID)
        {
            DeviceID = deviceID;
        }
    }
}
