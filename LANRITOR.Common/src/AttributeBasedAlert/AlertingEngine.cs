/*
 * Byte-backed alerting engines numbered 1 and 2; zero, the default, matches neither.
 */
namespace LANRITOR.Common.AttributeBasedAlert
{
    public enum AlertingEngine : byte
    {
        OM = 1,

        SC = 2
    }
}
