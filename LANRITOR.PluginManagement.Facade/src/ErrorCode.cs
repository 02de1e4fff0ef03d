/*
 * Error codes for IApplicationContext.LogErrorCode; each value equals its name's digits.
 */
namespace LANRITOR.PluginManagement.Facade
{
    public enum ErrorCode{
        E10213=10213,
        E10214=10214
    }
}
