/*
 * One SNMP counter sample for a device, naming the MIB entry by ID, name and OID, with its sample
 * time. The value has a text field and a nullable double field, next to the IsNumberic flag.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.SnmpCounter
{
    [Serializable()]
    public class SnmpCounterDataPoint
    {
        public int DeviceID { get; set; }
        public Guid DeviceGuid { get; set; }
        public int SnmpMibID { get; set; }
        public string SnmpMibName { get; set; }
        public DateTime SampleTimeststamp { get; set; }
        public string SnmpMibOID { get; set; }
        public string SampleValueText { get; set; }
        public double? SampleValueNumeric { get; set; }
        public bool IsNumberic { get; set; }

        public SnmpCounterDataPoint()
        {

        }
    }
}
