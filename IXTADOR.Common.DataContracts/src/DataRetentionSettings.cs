/*
 * Carries three integer retention and threshold values as a data contract; no unit or range is
 * enforced here.
 */
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class DataRetentionSettings
    {
        [DataMember]
        public int DeviceDownThreshold { get; set; }

        [DataMember]
        public int DeviceDownThresholdDM { get; set; }

        [DataMember]
        public int  NumberOfDaysOfDataToKeep { get; set; }
    }
}
