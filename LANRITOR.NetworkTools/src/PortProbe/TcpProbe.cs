using System;
using System.Net.Sockets;

namespace LANRITOR.NetworkTools.PortProbe
{
    public enum PortAvailability
    {
        Unknown,
        Open,
        Closed
    }

    /// <summary>A TCP port and what a probe found it to be.</summary>
    public class PortInfo
    {
        public int Port { get; private set; }
        public PortAvailability Availability { get; set; }

        public PortInfo(int port)
        {
            Port = port;
            Availability = PortAvailability.Unknown;
        }
    }

    /// <summary>
    /// Tells whether a TCP port of a host accepts connections: Open when the connection is made
    /// within the time-out, Closed when it is refused or does not answer in time.
    /// </summary>
    public class TcpProbe
    {
        public PortInfo ProbePort(string ipAddress, PortInfo port, int timeoutMilliseconds)
        {
            PortInfo result = new PortInfo(port.Port) { Availability = PortAvailability.Closed };
            using (TcpClient client = new TcpClient())
            {
                try
                {
                    if (client.ConnectAsync(ipAddress, port.Port).Wait(timeoutMilliseconds) && client.Connected)
                        result.Availability = PortAvailability.Open;
                }
                catch (AggregateException)
                {
                }
                catch (SocketException)
                {
                }
            }
            return result;
        }
    }
}
