namespace LANRITOR.Common.WindowsEvent
{
    /// <summary>
    /// Severity of windows event when collected through WMI
    /// </summary>
    public enum WindowsEventWMISeverity : short
    {
        /// <summary>
        /// Values 1 to 5 differ in numbering from the MWWindowsEventNT6Level values, so the two are
        /// not interchangeable.
        /// </summary>
        Error = 1,
        Warning = 2,
        Info = 3,
        SecurityAuditSuccess = 4,
        SecurityAuditFailure = 5,

    }
}
