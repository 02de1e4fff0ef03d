namespace LANRITOR.Common
{
    /// <summary>
    /// Error codes written with each MWLogEntry.
    /// </summary>
    public enum MWErrorCode
    {
        UnhandledException = 0,
        E10006 = 10006,
        E10142 = 10142,
        ManagedWmiTimeout = 20001,
        DBOpCustom = 20002
    }
}
