/*
 * Package types numbered 1 to 9; Onsite_Manager and Device_Manager alias OM and OML, sharing their
 * values.
 */
namespace LANRITOR.Common.OMInstall
{
    public enum OMPackageType
    {
        OM = 1,

        OML = 2,

        OMHotFix = 3,

        OMLHotFix = 4,

        SA = 5,

        CC = 6,

        MacDM = 7,

        MacDMHotFix = 8,

        DiagnosticCollector = 9,

        Onsite_Manager = OM,

        Device_Manager = OML
    }
}
