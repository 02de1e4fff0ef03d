/*
 * Holds one performance counter sample: the device by numeric ID and GUID, the counter ID, the
 * sampled value and the time it was taken. PerformanceCounterDataCommandData turns a list of these
 * into rows using DeviceGuid, CounterID, SampleTimestamp and SampleValue. DeviceID and
 * PerformanceCounterInstanceList are not part of those rows.
 */
using System;
using System.Collections.Generic;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.PerformanceCounter
{
    [Serializable()]
    public class PerformanceCounterDataPoint
    {
        int deviceID;
        Guid deviceGuid;
        int counterID;
        float sampleValue;
        DateTime sampleTimestamp;

        public int DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        public Guid DeviceGuid
        {
            get { return deviceGuid; }
            set { deviceGuid = value; }
        }

        public int CounterID
        {
            get { return counterID; }
            set { counterID = value; }
        }

        public float SampleValue
        {
            get { return sampleValue; }
            set { sampleValue = value; }
        }

        public DateTime SampleTimestamp
        {
            get { return sampleTimestamp; }
            set { sampleTimestamp = value; }
        }

        public List<string> PerformanceCounterInstanceList { get; set; }

        public PerformanceCounterDataPoint()
        {
        }

    }
}
