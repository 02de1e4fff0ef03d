using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using LANRITOR.NetworkTools;
using LANRITOR.NetworkTools.Dns;


namespace LANRITOR.NetworkTools.Icmp
{
    #region Network Tools
    /// <summary>
    /// Repository of network utility functions.
    /// </summary>
    public class NetworkTools
    {
        // Member Variables
        private MwPing m_Ping;

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkTools()
        {
            m_Ping = new MwPing();
        }
        /// <summary>
        /// Return the ping module.
        /// </summary>
        public MwPing PingObj
        {
            get { return m_Ping; }
        }

        public String IPUpDownStatus(String IPAddress)
        {
            return m_Ping.Ping( IPAddress, 3000, -1);  
        }

        public String IPUpDownStatus(String IPAddress, int timeout, int retries)
        {
            return m_Ping.Ping( IPAddress, timeout, retries);  
        }
        /// <summary>
        /// Convert a string to a GUID built from its hash code.
        /// </summary>
        public static Guid GetGuidFromString(String s)
        {
            if(s == null || s == String.Empty)
            { return Guid.Empty; }

            Byte[] b = new Byte[16];
            String code = s.GetHashCode().ToString();
                    
            for( int i=0; i<s.Length && i<code.Length && i<b.Length; i++ )
            {
                        b[i] = System.Convert.ToByte( code[i] );
            }
            

            return new Guid( b );
        } // !GetGuidFromString
        
        /// <summary>
        /// Get a list of IP address within a network range
        /// </summary>
        /// <param name="startIP">Staring IP address</param>
        /// <param name="endIP">Ending IP address</param>
        /// <returns></returns>
        public static ArrayList GetIPAddressListFromRange(String startIP, String endIP)
        {
            startIP = startIP.Trim();

            IPAddress tmpStartIPAddress;
            if (!IPAddress.TryParse(startIP, out tmpStartIPAddress))
            {
                throw new Exception("Cannot parse start IP address");
            }            
            
            endIP = endIP.Trim();

            IPAddress tmpEndIPAddress;
            if (!IPAddress.TryParse(endIP, out tmpEndIPAddress))
            {
                throw new Exception("Cannot parse end IP address");
            } 
            
            
            ArrayList ipl = new ArrayList();



            byte[] tmpStartBytes = tmpStartIPAddress.GetAddressBytes();
            Array.Reverse(tmpStartBytes, 0, tmpStartBytes.Length);

            uint tmpStartInt = BitConverter.ToUInt32(tmpStartBytes, 0);


            byte[] tmpEndBytes = tmpEndIPAddress.GetAddressBytes();
            Array.Reverse(tmpEndBytes, 0, tmpEndBytes.Length);



            uint tmpEndInt = BitConverter.ToUInt32(tmpEndBytes, 0);



            for (long i = tmpStartInt; i <= tmpEndInt; i++)
            {
                byte[] tmpIPBytes = BitConverter.GetBytes((uint)i);
                Array.Reverse(tmpIPBytes, 0, tmpIPBytes.Length);



                IPAddress tmpIPAddress = new IPAddress(tmpIPBytes);
                ipl.Add(tmpIPAddress.ToString());
            }

                return ipl;



        }

        /// <summary>
        /// Get a list of IP address within a network subnet
        /// </summary>
        /// <param name="subnet">Subnet IP address</param>
        /// <param name="subnetMask">Subnet mask</param>
        /// <returns></returns>
        public static ArrayList GetIPAddressListFromSubnet(String subnet, String subnetMask)
        {
            subnet = subnet.Trim();

            IPAddress tmpSubnetIPAddress;
            if (!IPAddress.TryParse(subnet, out tmpSubnetIPAddress))
            {
                throw new Exception("Cannot parse subnet address");
            }

            subnetMask = subnetMask.Trim();

            IPAddress tmpSubnetMaskIPAddress;
            if (!IPAddress.TryParse(subnetMask, out tmpSubnetMaskIPAddress))
            {
                throw new Exception("Cannot parse subnet mask address");
            }


            ArrayList ipl = new ArrayList();



            byte[] tmpSubnetBytes = tmpSubnetIPAddress.GetAddressBytes();
            Array.Reverse(tmpSubnetBytes, 0, tmpSubnetBytes.Length);



            int tmpSubnetInt = BitConverter.ToInt32(tmpSubnetBytes, 0);



            byte[] tmpSubnetMaskBytes = tmpSubnetMaskIPAddress.GetAddressBytes();
            Array.Reverse(tmpSubnetMaskBytes, 0, tmpSubnetMaskBytes.Length);



            int tmpSubnetMaskInt = BitConverter.ToInt32(tmpSubnetMaskBytes, 0);



            int tmpStartInt = (tmpSubnetInt & tmpSubnetMaskInt) + (~tmpSubnetMaskInt);
            int tmpEndInt = (tmpSubnetInt & tmpSubnetMaskInt) + 1;



            for (int i = tmpEndInt; i < tmpStartInt; i++)
            {
                byte[] tmpIPBytes = BitConverter.GetBytes(i);
                Array.Reverse(tmpIPBytes, 0, tmpIPBytes.Length);



                IPAddress tmpIPAddress = new IPAddress(tmpIPBytes);
                ipl.Add(tmpIPAddress.ToString());
            }



            return ipl;
        }
        /// <summary>
        /// Get the MAC address of a device with the Address Resolution Protocol (ARP)
        /// </summary>
        /// <param name="destIP"></param>
        /// <param name="MAC"></param>
        /// <returns></returns>
        public static Boolean GetMAC_ARP(string destIP, ref string MAC)
        {
            byte[] macAddr = new byte[6];
            int macAddrLen = 6;



            int destAddr = BitConverter.ToInt32(IPAddress.Parse(destIP).GetAddressBytes(), 0);



            // send arp protocol
            int res = SendARP(destAddr, 0, ref macAddr[0], ref macAddrLen);



            // reinitialize mac
            MAC = string.Empty;
            if ((res != 0) || (BitConverter.ToInt32(macAddr, 0) == 0))
            {
                return false;
            }



            // build mac string
            for (int i = 0; i < macAddr.Length; i++)
            {
                if (!string.IsNullOrEmpty(MAC))
                {
                    MAC += ":";
                }
                MAC += string.Format("{0:X2}", macAddr[i]);
            }



            return true; // success
        }
        /// <summary>
        /// Send the Address Resolution Protocol (ARP) package to the selected IP address to retrieve the MAC address, composing the GUID value from the MAC address
        /// </summary>
        /// <param name="destIP"></param>
        /// <returns>Device Guid</returns>
        public static Guid GetGuidWithARP(string destIP)
        {
            String m_ARPPkt = string.Empty;

            GetMAC_ARP(destIP, ref m_ARPPkt);
            return GetGuidFromString( m_ARPPkt );
        }



        [DllImport("Iphlpapi.dll")]
        private static extern int SendARP(int dest, int host, ref byte mac, ref int len);



        public void Dispose()
        {
        }
    } // !NetworkTools   
    #endregion // !NetworkTools
}
