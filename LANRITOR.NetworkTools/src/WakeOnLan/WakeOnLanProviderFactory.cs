/*
 * Supplies a new WakeOnLanProvider instance each time CreateProvider is called.
 */
namespace LANRITOR.NetworkTools.WakeOnLan
{
    public class WakeOnLanProviderFactory: ProtocolProviderFactory<WakeOnLanProvider>
    {
        public override WakeOnLanProvider CreateProvider()
        {
            return new WakeOnLanProvider();
        }
    }
}
