namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Represents API for diagnostics
    /// </summary>
    public interface IDiagsService
    {
        /// <summary>
        /// Returns true if windows service is running, elsewhere false.
        /// </summary>
        /// <returns></returns>
        bool IsServiceRunning();
    }
}
