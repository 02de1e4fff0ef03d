/*
 * Relays HECI request messages that arrive over loopback TCP connections to a HeciWrapper and
 * writes each reply back to the sender. Start opens the listener, and every accepted client gets
 * its own 30000-byte buffer and an asynchronous read loop, while the listener re-arms for the next
 * connection. ReadEvent gathers bytes until one whole message is buffered, executes it, replies,
 * and then raises HeciMessageEvent. Stop closes the listener and every tracked client.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;

namespace ManageabilityStack
{
	public class HeciBridgeClass
	{
        UInt16 port;
        public HeciWrapper Heci;
        public delegate void HeciMessageHandler(HeciBridgeClass bridge, TcpClient client, byte[] buf, int buflen);
        public event HeciMessageHandler HeciMessageEvent;
        TcpListener tcpListener = null;
        ArrayList tcpClients = new ArrayList();

        public HeciBridgeClass(HeciWrapper heci, UInt16 port)
        {
            this.Heci = heci;
            this.port = port;
        }

        public bool Start()
        {
            // A second Start keeps the existing listener and reports success.
            if (this.tcpListener != null) return true;
            this.tcpListener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                tcpListener.Start();
                tcpListener.BeginAcceptTcpClient(new AsyncCallback(this.ListenerEvent), this);
            }
            catch (SocketException)
            {
                // Resetting to null after a failed bind lets a later Start try again.
                tcpListener = null;
                return false;
            }
            return true;
        }
        public void Stop()
        {
            if (this.tcpListener != null)
            {
                tcpListener.Stop();
                tcpListener = null;
            }
            foreach (TcpClient c in this.tcpClients) { c.Close(); }
            tcpClients.Clear();
        }
        class TcpClientState
        {
            public TcpClient client;
            public byte[] buf;
            public int read;
            public TcpClientState(TcpClient client, byte[] buf)
            {
                this.client = client;
                this.buf = buf;
                this.read = 0;
            }
        }
        void ListenerEvent(IAsyncResult r)
        {
            // Stop nulls the listener before a pending accept callback runs, so this check and the
            // ObjectDisposedException catch end the accept loop.
            if (this.tcpListener == null) return;
            TcpClient client;
            try
            {
                client = tcpListener.EndAcceptTcpClient(r);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            tcpClients.Add(client);
            byte[] buf = new byte[30000];
            client.GetStream().BeginRead(buf, 0, 30000, new AsyncCallback(this.ReadEvent), new TcpClientState(client, buf));
            tcpListener.BeginAcceptTcpClient(new AsyncCallback(this.ListenerEvent), this);
        }
        void ReadEvent(IAsyncResult r)
        {
            TcpClientState ss = (TcpClientState)r.AsyncState;
            if (ss == null) return;
            TcpClient c = ss.client;
            int bytesRead;
            try
            {
                bytesRead = c.GetStream().EndRead(r);
            }
            catch (InvalidOperationException)
            {
                c.Close();
                return;
            }
            catch (System.IO.IOException)
            {
                c.Close();
                return;
            }
            if (bytesRead == 0)
            {
                c.Close();
                return;
            }
            ss.read += bytesRead;
            // The expected length is taken from the head of the buffered data, so partial messages
            // simply wait for more reads.
            int expectedLen = HeciWrapper.GetHeciRequestMessageLength(ss.buf);
            if (ss.read >= expectedLen)
            {
                byte[] buf = new byte[expectedLen];
                Array.Copy(ss.buf, buf, expectedLen);
                // Bytes belonging to a following message move to the front; for example, 50 bytes
                // read with expectedLen 40 leaves 10 bytes at index 0 and read becomes 10.
                Array.Copy(ss.buf, expectedLen, ss.buf, 0, ss.read - expectedLen);
                ss.read -= expectedLen;
                byte[] resp = null;
                // A null reply from the HECI command closes the connection without answering.
                resp = Heci.ExecuteCommand(buf, 10000);
                if (resp == null)
                {
                    c.Close();
                    return;
                }
                try
                {
                    c.GetStream().Write(resp, 0, resp.Length);
                }
                catch (Exception)
                {
                    c.Close();
                }

                // The event fires after the reply write, including when that write failed and
                // closed the client.
                if (HeciMessageEvent != null) HeciMessageEvent(this, c, buf, expectedLen);
            }
            try
            {
                // The next read appends after any retained bytes, limited to the space left in the
                // 30000-byte buffer.
                c.GetStream().BeginRead(ss.buf, ss.read, 30000 - ss.read, new AsyncCallback(this.ReadEvent), ss);
            }
            catch (ObjectDisposedException)
            {
                c.Close();
            }
            catch (InvalidOperationException)
            {
                c.Close();
            }
            catch (System.IO.IOException)
            {
                c.Close();
            }
        }
    }
}
