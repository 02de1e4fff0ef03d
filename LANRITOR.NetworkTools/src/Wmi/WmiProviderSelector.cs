using LANRITOR.Common;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// Picks the WMI provider for a device's address: the one the providers configuration names for
    /// IWmiProvider, else the raw provider of this library's factory. The WS-Man provider is not built,
    /// so every address gets the same kind.
    /// </summary>
    public class WmiProviderSelector
    {
        private static readonly WmiProviderSelector instance = new WmiProviderSelector();

        public static WmiProviderSelector Instance()
        {
            return instance;
        }

        public IWmiProvider GetProvider(string ipAddress)
        {
            IWmiProvider provider = ProvidersManager.Current.GetProvider<IWmiProvider>();
            return provider ?? new RawWmiProtocolProviderFactory().CreateProvider();
        }
    }
}
