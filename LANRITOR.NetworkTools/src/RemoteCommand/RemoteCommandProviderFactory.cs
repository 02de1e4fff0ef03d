/*
 * Supplies the SSH implementation for remote commands by returning a new SSHRemoteCommandProvider
 * on each call.
 */
using LANRITOR.NetworkTools;
using log4net;

namespace LANRITOR.NetworkTools.RemoteCommand
{
    public class RemoteCommandProviderFactory : ProtocolProviderFactory<SSHRemoteCommandProvider>
    {
        public override SSHRemoteCommandProvider CreateProvider()
        {
            return new SSHRemoteCommandProvider();
        }
    }
}
