/*
 * Supplies ProtocolProviderFactory with DefaultWmiProvider instances, constructing a new one on
 * each CreateProvider call.
 */
using LANRITOR.NetworkTools;
using LANRITOR.NetworkTools.Snmp;
using LANRITOR.Security.CredentialManagement;

namespace LANRITOR.NetworkTools.Wmi
{
    public class RawWmiProtocolProviderFactory : ProtocolProviderFactory<DefaultWmiProvider>
    {
        public override DefaultWmiProvider CreateProvider()
        {
            // Nothing is cached, so repeated calls never share a provider.
            return new DefaultWmiProvider();
        }
    }
}
