/*
 * Holds what was learned about one discovered service: its name, domain, host, address, port, MAC,
 * address list, key-value properties and an optional transaction ID and TTL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;


namespace LANRITOR.NetworkTools.ZeroConf
{
    public class ZeroConfResult
    {
        /// <summary>
        /// Both collections start empty, so Ips and PropertyList return null only if a caller
        /// assigns null.
        /// </summary>
        private Dictionary<string, string> m_propertyList = new Dictionary<string, string>();
        private List<IPAddress> m_ips = new List<IPAddress>();
        public string Domain { get; set; }
        public string ServiceName { get; set; }
        public string HostName { get; set; }
        public string IPAddress { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// Nullable so a missing transaction ID or TTL can be told apart from zero.
        /// </summary>
        public int? Transaction { get; set; }
        public UInt32? TTL { get; set; }
        public string MacAddress { get; set; }

        public List<IPAddress> Ips
        {
            get { return m_ips; }
            set { m_ips = value; }
        }

        public Dictionary<string, string> PropertyList
        {
            get { return m_propertyList; }
            set { m_propertyList = value; }
        }

        /// <summary>
        /// Prints counts for the address list and properties rather than their contents, for
        /// example ips(2) properties(3).
        /// </summary>
        public override string ToString()
        {
            var ips = string.Empty;
            if (m_ips != null)
            {
                foreach (IPAddress ip in m_ips)
                {
                    ips = ips + " " + ip.ToString();
                }
            }
            return string.Format("address({0}) service({1}) host({2}) tid({3}) ips({4}) properties({5})",
                this.IPAddress, this.ServiceName, this.HostName, this.Transaction, this.Ips.Count, this.PropertyList.Count);
        }


    }
}
