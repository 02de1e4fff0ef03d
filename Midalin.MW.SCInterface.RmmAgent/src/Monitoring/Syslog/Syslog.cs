/*
 * Holds one syslog message: facility and severity numbers, the message text and the UTC time the
 * object was built. All four are set only by the constructor and exposed read-only. A null message
 * becomes an empty string, so Message never returns null.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.Syslog
{
    [Serializable()]
    public class Syslog
    {
        int _facility;
        int _severity;
        string _msg = "";
        DateTime _recvtime;

        public Syslog(int facility, int severity, string msg)
        {
            this._facility = facility;
            this._severity = severity;
            this._msg = msg ?? "";
            this._recvtime = DateTime.UtcNow;
        }

        public int Facility
        {
            get { return _facility; }
        }

        public int Severity
        {
            get { return _severity; }
        }

        public string Message
        {
            get { return _msg; }
        }

        public DateTime ReceivedTime
        {
            get { return _recvtime; }
        }

    }

}
