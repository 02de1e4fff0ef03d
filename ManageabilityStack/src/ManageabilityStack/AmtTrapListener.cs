/*
 * Listens on UDP port 162 over IPv4 and, where the OS supports it, IPv6. Each datagram is decoded
 * both as an AmtAlert and as a BER sequence. A readable dump of the alert is logged, and
 * subscribers are notified through two events. Start and Stop are reference counted around the
 * shared static instance. Only the first Start opens sockets and only the matching last Stop
 * closes them. Each receive callback re-arms BeginReceive on the same client. The loop ends when
 * closing the client makes EndReceive throw ObjectDisposedException. DebugInject raises the same
 * events without any network traffic.
 */
using System;
using System.Net.Sockets;
using System.Net;

// ---------------------------------------
// INTERNAL AMT ALERT PARSER
//
// ---------------------------------------

namespace ManageabilityStack
{
    public class AmtTrapListener
    {
        public delegate void AmtNetworkEventHandler(System.Net.IPEndPoint endpoint, AmtAlert alert);
        /// <summary>
        /// A shared instance so several users can Start and Stop one pair of sockets; the public
        /// constructor still allows separate instances.
        /// </summary>
        public static AmtTrapListener TrapListener = new AmtTrapListener();

        /// <summary>
        /// Raised from ReceiveSink, on the thread that completes the asynchronous receive rather
        /// than on the caller of Start.
        /// </summary>
        public event AmtNetworkEventHandler AmtNetworkEvent;
        public delegate void AmtNetworkEventDebugHandler(AmtAlert alert, String debug1, String debug2);
        /// <summary>
        /// Receives the alert, the BER decoder's summary string and the full text dump, and fires
        /// before AmtNetworkEvent.
        /// </summary>
        public event AmtNetworkEventDebugHandler AmtNetworkDebugEvent;

        UdpClient udpClient;
        UdpClient udpIpv6Client;

        /// <summary>
        /// Counts Start calls minus Stop calls; sockets exist only while it is at least 1.
        /// </summary>
        int refcount = 0;

        public AmtTrapListener()
        {
        }

        public bool Start()
        {
            // Later callers only increment the count and return true without opening anything.
            if ((++refcount) == 1)
            {
                // Setup IPv4
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Address reuse with non-exclusive use lets other listeners on the same machine
                // share port 162; both options must be set before Bind.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ExclusiveAddressUse, false);
                try
                {
                    // If the bind fails, the count is reset to 0 so a later Start tries again, and
                    // false is returned to this caller.
                    socket.Bind(new IPEndPoint(IPAddress.Any, 162));
                }
                catch (SocketException)
                {
                    socket.Close();
                    refcount = 0;
                    udpClient = null;
                    return false;
                }
                // The client wraps the configured socket and is passed as the async state, so
                // ReceiveSink knows which of the two sockets completed.
                udpClient = new UdpClient();
                udpClient.Client = socket;
                udpClient.BeginReceive(new AsyncCallback(ReceiveSink), udpClient);


                // Setup IPv6
                if (Socket.OSSupportsIPv6)
                {
                    socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Dgram, ProtocolType.Udp);
                    socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ExclusiveAddressUse, false);
                    try
                    {
                        socket.Bind(new IPEndPoint(IPAddress.IPv6Any, 162));
                    }
                    catch (SocketException Error)
                    {
                        // An IPv6 bind failure is only a warning: IPv4 reception keeps running and
                        // Start still reports success.
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Warning, "Exception while listening for IPv6 alerts", "EXCEPTION: " + Error.Message + " (type " + Error.GetType() + ")." + "\n\nEXCEPTION STACK: " + Error.StackTrace);
                        socket.Close();
                        udpIpv6Client = null;
                        return true;
                    }
                    udpIpv6Client = new UdpClient(AddressFamily.InterNetworkV6);
                    udpIpv6Client.Client = socket;
                    udpIpv6Client.BeginReceive(new AsyncCallback(ReceiveSink), udpIpv6Client);
                }
                
            }
            return true;
        }

        public void Stop()
        {
            // The count drops on every call, so Stop must be paired with a Start that returned
            // true. Closing the clients ends each pending receive with ObjectDisposedException.
            if ((--refcount) == 0)
            {
                udpClient.Close();
                udpClient = null;
                if (udpIpv6Client != null) { udpIpv6Client.Close(); udpIpv6Client = null; }
            }
        }

        private void ReceiveSink(IAsyncResult result)
        {
            // The client is taken from the async state, not the field, so IPv4 and IPv6 callbacks
            // each re-arm their own socket.
            UdpClient udpClient = result.AsyncState as UdpClient;
            if (udpClient == null) return;
            
            IPEndPoint endpoint = null;
            byte[] callback;
            try
            {
                callback = udpClient.EndReceive(result, ref endpoint);
            }
            catch (ObjectDisposedException)
            {
                // Done
                return;
            }

            // Parse the Alert
            AmtAlert alert = null;
            BerSEQUENCE berdecode = null;
            try
            {
                // Any exception from either decoder drops the datagram. The socket is re-armed
                // before returning; without that, this socket would stop receiving.
                alert = AmtAlert.DecodeAlert(callback, 0, callback.Length);
                berdecode = BerSEQUENCE.DecodeBER(callback, 0, callback.Length);
            }
            catch(Exception ex)
            {
                AmtDebugForm.LogException(this, ex);
                udpClient.BeginReceive(new AsyncCallback(ReceiveSink), udpClient);
                return;
            }

            // Parse the Alert
            if (alert != null)
            {
                // The dump is built only for decoded alerts and is passed to the debug event and
                // the debug log.
                String dataString = "";
                dataString += "-- ALERT --\r\n";
                dataString += "Received Time: " + alert.ReceivedTime.ToString() + "\r\n";
                if (alert.Community != null) dataString += "Trap Community: " + alert.Community + "\r\n";
                dataString += "Platform GUID: " + alert.PlatformGuid.ToString() + "\r\n";
                dataString += "Sequence Number: " + alert.SequenceNumber.ToString() + "\r\n";
                if (alert.TrapSource != null) dataString += "Trap Source: " + alert.TrapSource.ToString() + "\r\n";
                dataString += "Trap Version: " + alert.TrapVersion.ToString() + "\r\n";
                dataString += "Time Stamp 1: " + alert.TimeStamp.ToString() + "\r\n";
                dataString += "Time Stamp 2: " + alert.TimeStamp2.ToString() + "\r\n";
                dataString += "UTC Offset: " + alert.UtcOffset.ToString() + "\r\n";
                if (alert.amtEvent != null)
                {
                    dataString += "\r\n-- EVENT INFORMATION --\r\n";
                    dataString += "Device Address: " + alert.amtEvent.DeviceAddress.ToString() + "\r\n";
                    dataString += "Entity Type: " + alert.amtEvent.EntityTypeStr + "\r\n";
                    dataString += "Event Offset: " + alert.amtEvent.EventOffsetStr + "\r\n";
                    dataString += "Event Sensor Type: " + alert.amtEvent.EventSensorTypeStr + "\r\n";
                    dataString += "Event Severity: " + alert.amtEvent.EventSeverityStr + "\r\n";
                    dataString += "Event Source: " + alert.amtEvent.EventSourceStr + "\r\n";
                    dataString += "Event Type: " + alert.amtEvent.EventTypesStr + "\r\n";
                    dataString += "Event Data: " + alert.amtEvent.EventDataStr.ToString() + "\r\n";
                }
                // Exceptions from the BER dump or from event handlers are logged and not
                // propagated, so a failing subscriber does not stop the receive loop.
                try
                {
                    dataString += "\r\n-- BER DECODER --\r\n\r\n" + berdecode.GetDebugString();

                    if (AmtNetworkDebugEvent != null) AmtNetworkDebugEvent(alert, berdecode.ToString(), dataString);

                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.ThreadMonitor, "Received Event Trap from " + endpoint.ToString() + ". Trap is " + callback.Length + " bytes long: " + berdecode.ToString());

                    if ((alert != null) && (AmtNetworkEvent != null)) AmtNetworkEvent(endpoint, alert);
                }
                catch (Exception ex)
                {
                    AmtDebugForm.LogException(this, ex);
                }
            }
            else
            {
                // DecodeAlert returned null, so only the raw bytes are logged as hex, and no event
                // is raised.
                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Event, "Unparsable alert from: " + endpoint.ToString() + ", HEX: " + Utils.BytesToHex(callback));
            }
            // Re-arming here keeps one receive outstanding per socket after every handled
            // datagram.
            udpClient.BeginReceive(new AsyncCallback(ReceiveSink), udpClient);
        }

        /// <summary>
        /// Raises both events synchronously on the caller's thread. The endpoint is built from
        /// alert.TrapSource with port 0, so the alert needs a non-null TrapSource whenever an
        /// AmtNetworkEvent handler is attached.
        /// </summary>
        public void DebugInject(AmtAlert alert, String s1, String s2)
        {
            if (AmtNetworkDebugEvent != null) AmtNetworkDebugEvent(alert, s1, s2);
            if ((alert != null) && (AmtNetworkEvent != null)) AmtNetworkEvent(new IPEndPoint(alert.TrapSource, 0), alert);
        }
    }
}
