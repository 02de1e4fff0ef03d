/*
 * Holds the audit details of one remote access session: user, host IP, DNS name and port,
 * protocol, client IP and DNS name, start and end times, and a termination reason. It is a
 * serializable data holder with no logic; each property reads and writes its own backing field
 * without validation.
 */
using System;
using System.Net;

namespace LANRITOR.RemoteAccess
{
    [Serializable]
    public class AuditSessionRecord
    {
        #region fields

        private string m_username;
        private IPAddress m_hostip;
        private string m_hostDNS;
        private short m_hostPort;
        private string m_protocol;
        private IPAddress m_clientip;
        private string m_clientDNS;
        private DateTime m_timeStarted;
        private DateTime m_timeEnded;
        private string m_terminationReason;

        #endregion fields

        #region constructors

        /// <summary>
        /// Leaves every field at its default: null strings and addresses, port 0, and
        /// DateTime.MinValue for both times.
        /// </summary>
        public AuditSessionRecord()
        {
        }

        #endregion constructors

        #region properties

        public string Username
        {
            get { return m_username; }
            set { m_username = value; }
        }

        public IPAddress HostIp
        {
            get { return m_hostip; }
            set { m_hostip = value; }
        }

        public string HostDNS
        {
            get { return m_hostDNS; }
            set { m_hostDNS = value; }
        }

        /// <summary>
        /// HostPort is a signed short, so it holds values from -32768 to 32767.
        /// </summary>
        public short HostPort
        {
            get { return m_hostPort; }
            set { m_hostPort = value; }
        }

        public string Protocol
        {
            get { return m_protocol; }
            set { m_protocol = value; }
        }

        public IPAddress ClientIp
        {
            get { return m_clientip; }
            set { m_clientip = value; }
        }

        public string ClientDNS
        {
            get { return m_clientDNS; }
            set { m_clientDNS = value; }
        }

        public DateTime TimeStarted
        {
            get { return m_timeStarted; }
            set { m_timeStarted = value; }
        }

        public DateTime TimeEnded
        {
            get { return m_timeEnded; }
            set { m_timeEnded = value; }
        }

        public string TerminationReason
        {
            get { return m_terminationReason; }
            set { m_terminationReason = value; }
        }

        #endregion properties
    }
}
