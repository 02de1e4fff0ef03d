namespace LANRITOR.Sdk.Monitoring.Diagnostics
{
    /// <summary>
    /// The severity levels of logged messages.
    /// </summary>
    public enum LogLevel
    {
        Error = 0,
        Warn = 1,
        Info = 2,
        Debug = 3,
        Trace = 4
    }
}
