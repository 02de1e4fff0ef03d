/*
 * NewInstall is 1 and Upgrade 2, so zero, the default, matches neither.
 */
namespace LANRITOR.Common.OMInstall{
    public enum InstallType
    {
        NewInstall=1,
        Upgrade
    }
}
