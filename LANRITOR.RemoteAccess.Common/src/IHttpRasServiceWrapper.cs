/*
 * Contract the socket exchanger uses to send, receive and close session data.
 */
using System.Net.Sockets;
using LANRITOR.RemoteAccess.Common;

namespace LANRITOR.RemoteAccess.Common
{
    public interface IHttpRasServiceWrapper 
    {
        byte[][] Receive();
        void Send(byte[] bytes);
        void Close();
    }
}
