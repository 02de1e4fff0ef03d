/*
 * Supplies a fresh ZeroConfDiscoveryProvider each time CreateProvider is called, with no shared
 * state between them.
 */
namespace LANRITOR.NetworkTools.ZeroConf
{
    public class ZeroConfDiscoveryProtocolProviderFactory : ProtocolProviderFactory<ZeroConfDiscoveryProvider>
    {
        public override ZeroConfDiscoveryProvider CreateProvider()
        {
            return new ZeroConfDiscoveryProvider();
        }
    }
}
