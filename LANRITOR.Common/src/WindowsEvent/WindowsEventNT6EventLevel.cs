namespace LANRITOR.Common.WindowsEvent
{
    public enum WindowsEventNT6EventLevel : short
    {
        /// <summary>
        /// 0	Show all	If this option is chosen, all New Events found will be reported.
        /// </summary>
        LogAlways,

        Critical,

        Error,

        Warning,

        Informational,

        Verbose
    }
}
