/*
 * Lists the deployment states of a SentinelOne agent; NotInstalled is -1, so the default value 0
 * names no member.
 */
namespace IXTADOR.Common.Common
{
    public enum S1DeploymentStatus
    {
        NotInstalled        = -1,
        InstallPending      =  1,
        Installing          =  2,
        Installed           =  3,
        Failed              =  4,
        RebootPending       =  5,
        UnInstallPending    =  6,
    }
}
