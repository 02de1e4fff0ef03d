namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Provides configuration parameters for ConsoleApi
    /// </summary>
    public interface IConsoleConfigProvider : IBaseUrlProvider
    {
    }
}
