/*
 * Int-backed event collection methods: Legacy 0, the default, WMI 1, DotNet 2.
 */
namespace LANRITOR.Common.WindowsEvent
{
    public enum MWWindowsEventCollectionMethod : int
    {
        Legacy = 0,
        WMI = 1,
        DotNet = 2
    }
}
