/*
 * Payload for a command that carries MwSnmpTrap items, each pairing a trap with its device ID. The
 * constructor starts the list empty, and the setter replaces it as given.
 */
using LANRITOR.Communication.Commands;
using System;
using System.Collections.Generic;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.Snmp
{
    [Serializable()]
    public class SnmpTrapCommandData : CommandData
    {
        private List<MwSnmpTrap> snmpTraps;

        public List<MwSnmpTrap> SnmpTraps
        {
            get
            {
                return snmpTraps;
            }
            set
            {
                snmpTraps = value;
            }
        }

        public SnmpTrapCommandData() : base()
        {
            snmpTraps = new List<MwSnmpTrap>();
        }
    }
}
