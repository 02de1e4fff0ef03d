namespace LANRITOR.NetworkTools
{
    /// <summary>
    /// Marker for every protocol provider that ProtocolProviderFactoryRepository hands out.
    /// </summary>
    public interface IProtocolProvider
    {
    }

    public interface IProtocolProviderFactory
    {
        IProtocolProvider CreateProvider();
    }

    public interface IProtocolsServiceProvider
    {
    }

    public enum ProtocolState
    {
        Unknown,
        Down,
        Up
    }
}
