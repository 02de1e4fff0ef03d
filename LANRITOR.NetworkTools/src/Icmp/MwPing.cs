using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

using log4net;

using LANRITOR.NetworkTools.Dns;



namespace LANRITOR.NetworkTools.Icmp
{
    /// <summary>
    /// Contains functions for a quick ping.
    /// </summary>
    public class MwPing
    {
        private String m_LastState = "down";
        private int m_LastRTT = -1;  // Last rount trip time for a ping, -1 is the initial value meaning no responses yet.
        private readonly static ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);





        public int LastRTT
        {
            get { return m_LastRTT; }
        }
        /// <summary>
        /// Constructor 
        /// </summary>
        public MwPing()
        {
        } // !MwPing
        
        /// <summary>
        /// Issue a ping 
        /// 
        /// <param name="HostName">
        /// Name of the host that is being interrogated for status.
        /// </param>
        /// <param name="timeout">
        /// Millisecond timeout, 3000 default
        /// </param>
        /// <returns>"up" or "down".</returns>
        /// </summary>
        public String PingHost(String HostName, int timeout)
        {
            try
            {
                IPHostEntry dnsAddress = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IDnsProvider>().GetHostEntry(HostName);
                if (dnsAddress.AddressList.Length != 0)
                {
                    String hostAddress = dnsAddress.AddressList[0].ToString();
                    return this.Ping(hostAddress, timeout);
                }
            }
            catch (SocketException ex)
            {
                if (ex.SocketErrorCode == SocketError.HostNotFound)
                    logger.Warn("EXCEPTION in NetworkTools.cs: DNS lookup failed for " + HostName);
                else
                    logger.Error("EXCEPTION in NetworkTools.cs " + ex.Message + "\n" + ex.StackTrace);
            }
            catch (Exception e)
            {
                logger.Error("EXCEPTION in NetworkTools.cs " + e.Message + "\n" + e.StackTrace);
            }

            return "down";
        }

        /// <summary>
        /// Issue a ping.
        /// 
        /// <param name="ipaddr">
        /// IP Address of the device that is going to be pinged.
        /// </param>
        /// <param name="timeout">
        /// Millisecond timeout, 3000 default
        /// </param>
        /// <returns>"up" or "down".</returns>
        /// </summary>
        public String Ping(String ipaddr, int timeout, int retries)
        {
            m_LastState = "down";
            m_LastRTT = -1;

            using (IcmpEcho icmpPing = new IcmpEcho(ipaddr, timeout))
            {
                if (retries != -1)
                { 
                    icmpPing.EchoAttempts = retries;
                }

                if (icmpPing.SendEcho())
                {
                    m_LastState = "up";
                    m_LastRTT = (int)icmpPing.Rtt;
                }
            }
            return m_LastState;
        }

        /// <summary>
        /// Issue a ping
        /// 
        /// <param name="ipaddr">
        /// IP Address of the device that is being interrogated for status.
        /// </param>
        /// <param name="timeout">
        /// Millisecond timeout, 3000 default
        /// </param>
        /// <returns>"up" or "down".</returns>
        /// </summary>
        public String Ping(String ipaddr, int timeout)
        {
            return this.Ping(ipaddr, timeout, -1);
        } // ! Ping()
    } // !MwPing
}
