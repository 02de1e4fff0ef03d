namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Provides configuration parameters for DiagsApi
    /// </summary>
    public interface IDiagsConfigProvider : IBaseUrlProvider
    {
    }
}
