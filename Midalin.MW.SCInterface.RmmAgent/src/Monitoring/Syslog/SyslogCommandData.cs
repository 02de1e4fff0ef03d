/*
 * Payload for a command that carries MwSyslog items. The constructor starts the list empty so
 * messages can be added at once, and the setter replaces the list as given.
 */
using LANRITOR.Communication.Commands;
using System;
using System.Collections.Generic;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.Syslog
{
    [Serializable()]
    public class SyslogCommandData : CommandData
    {
        private List<MwSyslog> syslogs;

        public List<MwSyslog> Syslogs
        {
            get
            {
                return syslogs;
            }
            set
            {
                syslogs = value;
            }
        }

        public SyslogCommandData() : base()
        {
            syslogs = new List<MwSyslog>();
        }
    }
}
