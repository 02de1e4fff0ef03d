/*
 * Wraps one received SNMP trap together with the numeric ID of its device. The constructor passes
 * that ID to MonitoringData and does not set DeviceGuid.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.Snmp
{
    [Serializable()]
    public class MwSnmpTrap : MonitoringData
    {
        private SnmpTrapPdu snmpTrap;

        public SnmpTrapPdu SnmpTrap
        {
            get
            {
                return snmpTrap;
            }
            set
            {
                snmpTrap = value;
            }
        }

        public MwSnmpTrap(SnmpTrapPdu snmpTrap, int deviceID) : base(deviceID)
        {
            this.snmpTrap = snmpTrap;
        }
    }
}
