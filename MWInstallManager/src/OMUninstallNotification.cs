using System;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Setup;
using Midalin.MW.Install.Business;
using Midalin.MW.OM.DataAccess;

namespace MWInstallManager
{
    /// <summary>
    /// Run by the uninstall: tells the Service Center that this site goes away (the site id is
    /// MWConfig InstallationID, the Service Center the one in MWExpertSystem.exe.config), and tells
    /// the local MWExpertSystem service to revert the Windows Update settings it made. Every failure
    /// is logged as a warning and swallowed, so the uninstall goes on.
    /// </summary>
    public static class OMUninstallNotification
    {
        public static void NotifySCAboutDMUninstall()
        {
            try
            {
                Guid siteGuid = InitConnectionAndGetSiteGuid(true);
                GetInstallerService().ReportOMLUninstall(siteGuid);
                SetupLog.Info("Notified Service Center about the Device Manager uninstall - " + siteGuid);
            }
            catch (Exception ex)
            {
                SetupLog.Warn("Exception occurred during sending Device Manager Uninstall to SC. Exception: " + ex.ToString());
            }
        }

        public static void NotifySCAboutOMUninstall()
        {
            try
            {
                Guid siteGuid = InitConnectionAndGetSiteGuid(false);
                GetInstallerService().ReportOMUninstall(siteGuid);
                SetupLog.Info("Notified Service Center about the Onsite Manager uninstall - " + siteGuid);
            }
            catch (Exception ex)
            {
                SetupLog.Warn("Exception occurred during sending Onsite Manager Uninstall to SC. Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// The service's custom command 206 (RevertWindowsUpdateSettings), while it runs.
        /// </summary>
        public static void NotifyExpertSystemAboutOMUninstall()
        {
            try
            {
                if (SetupHelper.IsServiceStarted(CommonConst.SerivceNameMWExpertSystem))
                {
                    SetupHelper.StartHiddenPocess("SC.exe", "control " + CommonConst.SerivceNameMWExpertSystem + " 206", "");
                    SetupLog.Info("Launched SC.exe control MWExpertSystem 206");
                }
                else
                {
                    SetupLog.Info("MWExpertSystem is not running; its Windows Update settings are not reverted.");
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn("Exception occurred during notifying MWExpertSystem about the uninstall. Exception: " + ex.ToString());
            }
        }

        private static Guid InitConnectionAndGetSiteGuid(bool isDM)
        {
            OMInstall.ConfigureOM.InitConnectionString(isDM);
            return new Guid(OMCommonDataProvider.GetValueFromMWConfig("InstallationID"));
        }

        private static IOMInstallerServiceV6 GetInstallerService()
        {
            AdminProxy.CurrentAdminProxy = new Midalin.MW.OM.Business.OMAdminProxy();
            return AdminProxy.CurrentAdminProxy.GetInstallerService();
        }
    }
}
