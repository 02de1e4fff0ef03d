/*
 * Delegate for a finished data exchange; it carries the socket as well.
 */
using System.Net.Sockets;

namespace LANRITOR.RemoteAccess.Common
{
    public delegate void DataExchangeEndedHandler(object sender, SessionEventArgs e, Socket socket);
}
