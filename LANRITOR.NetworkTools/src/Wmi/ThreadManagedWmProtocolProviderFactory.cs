/*
 * Supplies ProtocolProviderFactory with ThreadManagedWmiProvider instances, constructing a new one
 * on each CreateProvider call.
 */
using LANRITOR.NetworkTools;
using LANRITOR.NetworkTools.Snmp;
using LANRITOR.Security.CredentialManagement;

namespace LANRITOR.NetworkTools.Wmi
{
    public class ThreadManagedWmProtocolProviderFactory : ProtocolProviderFactory<ThreadManagedWmiProvider>
    {
        public override ThreadManagedWmiProvider CreateProvider()
        {
            // The factory keeps no state, so every call yields a distinct provider.
            return new ThreadManagedWmiProvider();
        }
    }
}
