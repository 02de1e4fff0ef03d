/*
 * Values run 1 to 4; Workstation and Server alias DMD and DMS.
 */
namespace LANRITOR.Common.OMInstall
{
    public enum OMLType
    {
        DMD=1,
        DMS,
        MacDM, Core,
        Workstation = DMD, Server = DMS
    }
}
