/*
 * Plain enum with default values numbered by declaration order, from 0 for kDotNet up to 19 for
 * kNone. Reordering members changes their numbers.
 */
namespace Midalin.MW.Install.Business
{
    public enum ECurrentInstall
    {
        kDotNet,
        kWSUS,
        kWSUSPost,
        kIIS,
        kOM,
        kOMRegister,
        kSCStandard,
        kSCHosted,
        kSCReports,
        kSCRegister,
        kSQLObjectCollection,
        kWindowsInstaller,
        kSQL,
        kSQLStudio,
        kPowerShell,
        kDotNet35Wsus,
        kDotNet35Studio,
        kNetCoreModule,
        kVCRedist,
        kNone
    }
}
