using System;
using System.Threading;
using Midalin.MW.Install.Business;
using LANRITOR.Common;
using LANRITOR.Setup;
using System.IO;

namespace MWInstallManager
{
    /// <summary>
    /// Called by DM new manual install after reboot to disply DM new manual install result.
    /// </summary>
    public class ShowDMInstallResult
    {
        private const string RegPathOMInstall = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";

        private MWInstallResourceManager _resourceManager = new MWInstallResourceManager();

        public ShowDMInstallResult() { }

        /// <summary>
        /// If false is returned, strOutFriendlyError contains error message
        /// </summary>
        /// <param name="strOutFriendlyError"></param>
        /// <returns></returns>
        public bool Show(out string strOutFriendlyError)
        {
            bool bSucceeded = true;
            strOutFriendlyError = "";

            bool bIsTimeOut;
            WaitForMWInstallLauncherFinish(out bIsTimeOut); //Give some time for MWInstallLauncher.exe to exit if still running.

            if (IsMWExpertSystemServiceInstalled())
            {
                //Remove MWInstallLauncher if it timed out (wait for 10 minutes for MWInstallLauncher to exit)
                string strError;
                // MWInstallLauncher is removed only after the 10-minute wait has timed out. An
                // uninstall failure is a warning only.
                if (bIsTimeOut && !Uninstall.UninstallMWInstallLauncher(out strError))
                {
                    SetupLog.Warn("UninstallMWInstallLauncher() error: " + strError);
                }
            }
            else
            {
                strOutFriendlyError = GetDMInstallFriendlyError();
                bSucceeded = false;
            }

            if (bSucceeded)
            {
                //Launch OM, regist OM, start OM services
                string strArguments = "/l"; //Registered by silent DM new install - silent registration with the new OMId, skip the OMWelcome
                string strOMDesktopPath;
                strOMDesktopPath = LANRITOR.Common.Utils.GetOMInstallPath();
                strOMDesktopPath = Path.Combine(strOMDesktopPath, @"bin\OMDesktop.exe");
                Install.LaunchOMDesktop(strOMDesktopPath, strArguments);
            }

            return bSucceeded;
        }

        private bool IsMWExpertSystemServiceInstalled()
        {
            bool bIsInstalled = false;
            try
            {
                if (SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameMWExpertSystem))
                {
                    System.Version oldProductVersion = LANRITOR.Common.Utils.GetInstalledOMProductVersion();
                    //Get the  OML product version - CurrentRunningAssemblyFileVersion
                    System.Version currProductVersion = VersioningControl.GetCurrentRunningAssemblyFileVersion();
                    // The installed OM version must match this assembly's file version exactly.
                    // Any difference counts as not installed.
                    if (oldProductVersion == currProductVersion)
                    {
                        string strError;
                        bIsInstalled = SetupHelper.StartService(CommonConst.SerivceNameMWExpertSystem, out strError);
                        if (!bIsInstalled)
                        {
                            SetupLog.Warn("IsMWExpertSystemServiceInstalled() - StartService error: " + strError);
                        }
                    }
                    else
                    {
                        bIsInstalled = false;
                        SetupLog.Warn("IsMWExpertSystemServiceInstalled(): No" + Environment.NewLine + "Current OM version: " + oldProductVersion.ToString() + Environment.NewLine + "Expected OM version" + currProductVersion.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                bIsInstalled = false;
                SetupLog.Warn("IsMWExpertSystemServiceInstalled() exception: " + ex.ToString());
            }

            return bIsInstalled;
        }

        private void WaitForMWInstallLauncherFinish(out bool bIsTimeOut)
        {
            bIsTimeOut = false;
            try
            {
                // Waits 10 s up front so a launcher that is still starting up is seen. When it is
                // not running, this costs those 10 s.
                System.Threading.Thread.Sleep(10000); //Give 10 seconds for it to start

                System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(CommonConst.ProcessNameMWInstallLauncher);
                if (processes == null || processes.Length < 1)
                {
                    return;
                }

                //Wait for MWInstallLauncher to exit because MWInstallLauncher and Expert System scan and upload need to work exclusively (via a lock) outside of install.
                int retryCount = 0;
                // Here one instance already counts as running, unlike the msiexec wait. There are
                // at most 60 polls of 10 s each.
                while (processes != null && processes.Length >= 1 //Wait for MWInstallLauncher to exit
                       && retryCount++ < 60) //Wait for maximum 10 minutes
                {
                    Thread.Sleep(10000);
                    processes = System.Diagnostics.Process.GetProcessesByName(CommonConst.ProcessNameMWInstallLauncher);
                }

                processes = System.Diagnostics.Process.GetProcessesByName(CommonConst.ProcessNameMWInstallLauncher);
                if (processes != null && processes.Length >= 1) //Time out
                {
                    bIsTimeOut = true;
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("WaitForMWInstallLauncherFinish() exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// With no exit code, or exit code 0, the message falls back to the unknown-error text. A
        /// non-numeric exit code makes Convert.ToInt32 throw.
        /// </summary>
        private string GetDMInstallFriendlyError()
        {
            string strMsg = _resourceManager.GetString("IDS_UnknownError");
            string strExitCode = SetupHelper.ReadRegistryValue(RegPathOMInstall, CommonConst.RegKeyDmExitCode);
            if (!string.IsNullOrEmpty(strExitCode))
            {
                int nExitCode = Convert.ToInt32(strExitCode);
                if (nExitCode != 0)
                {
                    strExitCode = SetupHelper.ReadRegistryValue(RegPathOMInstall, CommonConst.RegKeyDmExitError);
                    if (!string.IsNullOrEmpty(strExitCode))
                    {
                        strMsg = strExitCode;
                    }
                }
            }
            strMsg = _resourceManager.GetString("IDS_FailedToInstall") + " Managed Workplace Device Manager - " + strMsg;
            return strMsg;
        }
    }
}
