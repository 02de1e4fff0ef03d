/*
 * Log severities numbered from Error at 0 to Trace at 4.
 */
namespace LANRITOR.Sdk.Diagnostics
{
  public enum LogLevel
  {
    Error,
    Warning,
    Info,
    Debug,
    Trace
  }
}
