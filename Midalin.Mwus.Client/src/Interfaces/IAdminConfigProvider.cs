namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Provides configuration parameters for AdminApi
    /// </summary>
    public interface IAdminConfigProvider : IBaseUrlProvider
    {
        string ApiKey { get; }
    }
}
