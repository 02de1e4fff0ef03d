/*
 * Runs component steps during an upgrade. One method installs and configures the WSMan component;
 * the other downloads and installs the Gpmc component and records the outcome in public properties
 * for the caller to read. Both methods catch and log any exception instead of throwing, so callers
 * must check those properties or the log to learn of failures.
 */
using System;
using LANRITOR.Setup;
using MWInstallManager.OMInstall;
using Midalin.MW.Install.Business.Component;
using Midalin.MW.Install.Business;
using System.Diagnostics;
using LANRITOR.Common.OMInstall;
using MDPrep.Component;

namespace MWInstallManager
{
    public class UpgradeComponent
    {
        private string ProductVersionBeforeUpgrade { get; set; }
        private bool IsDM { get; set; }
        /// <summary>
        /// Only InstallGpmc sets this, and only to true; a new instance starts with false.
        /// </summary>
        public bool RequireRebootByGpmc { set; get; }
        public bool GpmcInstallFailed { set; get; }
        public string FriendlyError { get; set; }

        public UpgradeComponent(string productVersionBeforeUpgrade, bool isDM)
        {
            ProductVersionBeforeUpgrade = productVersionBeforeUpgrade;
            IsDM = isDM;
        }

        // Upgrade WSMan components
        public void HandleWSMan()
        {
            try
            {
                ComponentWSMan component = new ComponentWSMan();
                Process p = new Process();
                component.Install(p);
                // A failed Configure is logged as fatal, but the reboot check below still runs.
                if (!component.Configure())
                {
                    SetupLog.Fatal(component.GetLastError());
                }
                // When the component needs a reboot, the run-once key is set through
                // OMInstallHelper with false as its argument.
                if (component.RequireReboot())
                    OMInstallHelper.SetMWMDPrepRunOnceKey(false);
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("HandleWSMan() - Exception: " + ex.ToString());
            }

        }

        public void InstallGpmc(bool isSilentUpgrade)
        {
            try
            {
                bool bResult = false;
                ComponentGpmc component = new ComponentGpmc(MWComponent.CreatePreferenceProvider(), MWComponent.CreateSupportProvider());
                string strProductName = component.GetProductName();

                SetupLog.Info(strProductName + " is not installed. Downloading and installing...");
                if (component.Download())
                {
                    Process p = new Process();
                    component.Install(p);
                                        

                    bResult = component.IsInstallOK();
                    // A pending reboot is recorded even when IsInstallOK reports failure, so
                    // RequireRebootByGpmc and GpmcInstallFailed can both end up true.
                    if (component.RequireReboot())
                    {
                        RequireRebootByGpmc = true;
                        bResult = true;
                    }
                    if (!component.IsInstallOK())
                    {
                        GpmcInstallFailed = true;
                    }

                    // FriendlyError is overwritten with the component's last error after every
                    // install attempt, whether or not it succeeded; a failed download leaves it
                    // unchanged.
                    FriendlyError = component.GetLastError();
                }
                else
                {
                    SetupLog.Info("Failed to download " + strProductName + ". Please login to the machine and install it manually.");
                    bResult = false;
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("InstallGpmc() - Exception: " + ex.ToString());
            }
        }
    }
}
