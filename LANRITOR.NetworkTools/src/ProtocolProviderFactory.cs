namespace LANRITOR.NetworkTools
{
    /// <summary>
    /// Abstract generic base class for IProtocolProviderFactory factories.
    /// </summary>
    /// <typeparam name="T">Supported protocol provider type.</typeparam>
    public abstract class ProtocolProviderFactory<T> : IProtocolProviderFactory
        where T : IProtocolProvider
    {
        public abstract T CreateProvider();

        IProtocolProvider IProtocolProviderFactory.CreateProvider()
        {
            return CreateProvider();
        }
    }
}
