/*
 * Hands out a new DefaultWNetProvider on each call to CreateProvider.
 */
namespace LANRITOR.NetworkTools.WNet
{
    public class WNetProviderFactory: IProtocolProviderFactory
    {
        public IProtocolProvider CreateProvider()
        {
            return new DefaultWNetProvider();
        }
    }
}
