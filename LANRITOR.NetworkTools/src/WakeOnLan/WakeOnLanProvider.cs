/*
 * Wakes a machine by broadcasting a Wake-on-LAN magic packet from each of the given local
 * addresses. The packet is six 0xFF bytes followed by the MAC repeated sixteen times, 102 bytes
 * for a six-byte MAC. It is sent twice per address, each time through a fresh UDP socket bound to
 * that address.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Net.NetworkInformation;

namespace LANRITOR.NetworkTools.WakeOnLan
{
    public class WakeOnLanProvider : IWakeOnLanProvider
    {
        /// <summary>
        /// Where the magic packets go; the broadcast address unless a host points it elsewhere.
        /// </summary>
        public static IPAddress BroadcastAddress = IPAddress.Broadcast;

        static WakeOnLanProvider()
        {
        }

        public void WakeOnLan(byte[] macAddress, List<string> fromIPs)
        {
            List<byte> target = new List<byte>();
            for (int i = 0; i < 6; i++)
            {
                target.Add(0xFF);
            }
            for (int i = 0; i < 16; i++)
            {
                target.AddRange(macAddress);
            }

            for (int i = 1; i <= 2; i++)
            {

                foreach (string ip in fromIPs)
                {

                    // Port 0 lets the system pick the source port; an address string that does not
                    // parse throws.
                    using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Parse(ip), 0)))
                    {
                        client.Connect(BroadcastAddress, 13);
                        client.Send(target.ToArray(), target.Count);
                    }
                }
            }
        }
   
    }
}
