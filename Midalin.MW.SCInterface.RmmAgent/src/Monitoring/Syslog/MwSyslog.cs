/*
 * Pairs one syslog message with the sender's IP address text and the device's numeric ID, which
 * the constructor hands to MonitoringData. DeviceGuid is not set here, and both fields can be
 * replaced through their setters.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.Syslog
{
    [Serializable()]
    public class MwSyslog : MonitoringData
    {
        private string ipAddress;
        private Syslog syslog;

        public string IPAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                ipAddress = value;
            }
        }

        public Syslog Syslog
        {
            get
            {
                return syslog;
            }
            set
            {
                syslog = value;
            }
        }

        public MwSyslog(Syslog syslog, string ipAddress, int deviceID) : base(deviceID)
        {
            this.syslog = syslog;
            this.ipAddress = ipAddress;
        }
    }
}
