namespace LANRITOR.Common.WindowsEvent
{
    /// <summary>
    /// Values: 
    ///   0=AnyInMonitor, 
    ///     This means that Any event types that appear in this monitor will generate an alert. 
    ///     This is the typical setting for Monitors using the following event types:
    ///   1=Equal, 
    ///   2=NotEqual
    /// </summary>
    public enum WindowsEventOperatorOption : int
    {
        /// <summary>
        /// Zero is the default, so an unset operator matches any event in the monitor.
        /// </summary>
        AnyInMonitor = 0,
        Equal = 1,
        NotEqual = 2
    }
}
