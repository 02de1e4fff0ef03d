/*
 * Payload for a command that carries SNMP counter samples. The constructor starts the list empty,
 * and the auto-property can be replaced.
 */
using LANRITOR.Communication.Commands;
using System;
using System.Collections.Generic;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.SnmpCounter
{
    [Serializable()]
    public class SnmpCounterDataCommandData : CommandData
    {
        public List<SnmpCounterDataPoint> SnmpCounterDataPoints { get; set; }

        public SnmpCounterDataCommandData()
        {
            SnmpCounterDataPoints = new List<SnmpCounterDataPoint>();
        }
    }
}
