/*
 * Read-only view of one aggregated SNMP counter sample with maximum, minimum, average and sample
 * time, shaped like the performance counter data point.
 */
using System;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Describes a SNMP counter data point
    /// </summary>
    [Serializable]
    public class SnmpCounterDataPoint
    {
        /// <summary>
        /// Set directly within this assembly after the internal constructor; because the class is
        /// [Serializable], these internal fields are what runtime serialization writes out.
        /// </summary>
        internal float _maximum;
        internal float _minimum;
        internal float _average;
        internal DateTime _sampleTimestamp;

        public float Maximum
        {
            get
            {
                return this._maximum;
            }
        }

        public float Minimum
        {
            get
            {
                return this._minimum;
            }
        }

        public float Average
        {
            get
            {
                return this._average;
            }
        }

        public DateTime SampleTimestamp
        {
            get
            {
                return this._sampleTimestamp;
            }
        }

        internal SnmpCounterDataPoint()
        {
        }
    }
}
