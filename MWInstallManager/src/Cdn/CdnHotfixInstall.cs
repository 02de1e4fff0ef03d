using LANRITOR.Setup;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.OMHotfix;
using System.IO;

namespace MWInstallManager.Cdn
{
    /// <summary>
    /// Installs the CDN's hotfix: downloads and unpacks its package, then runs the hotfix program
    /// in it silently, as a hotfix found in the install package is run. HotfixExitCode is the
    /// program's exit code (EHotfixExitCode); UnexpectedError when it could not be run.
    /// </summary>
    public class CdnHotfixInstall
    {
        readonly CdnPackageProviderHotfix provider;

        public CdnHotfixInstall(CdnPackageProviderHotfix provider)
        {
            this.provider = provider;
            HotfixExitCode = (int)EHotfixExitCode.UnexpectedError;
        }

        public int HotfixExitCode { get; private set; }

        public bool InstallCdnHotfix()
        {
            string strPackage;
            string strOutError;
            if (!provider.DownloadSecondaryPackage(out strPackage, out strOutError))
            {
                SetupLog.Fatal(strOutError);
                return false;
            }

            string hotfixDir = Path.Combine(Unzip.GetUnzipFolder(), "CdnHotfix");
            SetupHelper.CleanFolder(hotfixDir);
            Unzip.Unzip_7z(strPackage, hotfixDir);
            string hotfixExe = Path.Combine(hotfixDir, provider.HotfixExeFileName);
            if (!File.Exists(hotfixExe))
            {
                SetupLog.Fatal("The CDN hotfix package " + strPackage + " holds no " + provider.HotfixExeFileName);
                return false;
            }

            SetupHelper.WriteRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", "SilentHotfix", "true");
            int nExitCode = SetupHelper.StartHiddenPocess(hotfixExe, "", hotfixDir);
            HotfixExitCode = nExitCode == -1 ? (int)EHotfixExitCode.UnexpectedError : nExitCode;
            SetupLog.Info("CDN hotfix exit code: " + HotfixExitCode);
            return HotfixExitCode == (int)EHotfixExitCode.Succeeded;
        }
    }
}
