/*
 * Gives the generic provider factory a new WSManWmiProvider on every CreateProvider call, so
 * providers are never shared.
 */
namespace LANRITOR.NetworkTools.WSMan {
    public class WSManWmiProtocolProviderFactory : ProtocolProviderFactory<WSManWmiProvider> {
        public override WSManWmiProvider CreateProvider() {
            return new WSManWmiProvider();
        }
    } // class WSManWmiProtocolProviderFactory
} // namespace LANRITOR.NetworkTools.WSMan
