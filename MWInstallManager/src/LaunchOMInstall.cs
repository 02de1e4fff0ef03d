/*
 * Provides the static entry points for the Onsite Manager installer modes: new install,
 * configuration and registration with a UI; silent registration for OM and DM; silent install with
 * or without configuration; configure-only; and a registration step that runs after a reboot. UI
 * modes build an OmInstallManager of the matching type and pass it to App.Run, while silent modes
 * call the manager directly and record failures through SetupLog. The post-reboot step works with
 * earlier runs through registry values under the Onsite Manager Install key: a stored boot time, a
 * reboot-pending marker and a second-attempt flag. It compares the stored boot time with WMI's
 * LastBootUpTime to tell whether a reboot really happened. Upgrades first check SQL Express and
 * then .NET, showing a message box and stopping on failure.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using Midalin.MW.Install.Business;
using LANRITOR.Setup;
using LANRITOR.Common.OMInstall;
using MWInstallManager.OMInstall;
using MWInstallManager.DMInstaller;
using MWInstallManager.OMInstallUI;
using Microsoft.Win32;
using LANRITOR.Common;

namespace MWInstallManager
{
    internal class LaunchOMInstall
    {
        /// <summary>
        /// Launch the main UI for OM installation
        /// </summary>
        /// <returns></returns>
        private static void LaunchUI(OmInstallManager omInstallManager)
        {
            OMInstallUI.OMInstallUI uiInstallManager = new OMInstallUI.OMInstallUI(omInstallManager);
            new MWInstallManager.OMInstallUI.App().Run(uiInstallManager);
        }

        /// <summary>
        /// Launch Onsite Manager New Installation UI
        /// </summary>
        /// <returns></returns>
        public static int OMNewInstallUI()
        {
            // Returns 0 once the UI has run; only a failed upgrade pre-check returns -1.
            int iExitCode=0;

            OMInstallManagerType installType = OMInstallManagerType.OMNewInstall;
            // Only upgrades need the SQL Express and .NET checks; each check shows its own message
            // box, so a -1 return needs no further reporting here.
            if (OmInstallManager.IsOMUpgrade)
            {
                installType = OMInstallManagerType.OMManualUpgrade;

                // SQL Express is checked first, so an unsupported database stops the upgrade
                // before any .NET download or install begins.
                if (!CheckSqlExpressVersion())
                    return -1;

                if (!HandleDotNetManualInstallation())
                    return -1;
            }

            OmInstallManager omInstallManager = new OmInstallManager(installType);
            LaunchUI(omInstallManager);

            return iExitCode;
        }

        /// <summary>
        /// Launch Onsite Manager configuration UI
        /// </summary>
        /// <returns></returns>
        public static int OMConfigurationUI()
        {
            int iExitCode = 0;

            OmInstallManager omInstallManager = new OmInstallManager(OMInstallManagerType.OMConfiguration);
            LaunchUI(omInstallManager);
            return iExitCode;
        }

        /// <summary>
        /// Launch Onsite Manager Registration UI
        /// </summary>
        /// <returns></returns>
        public static int OMRegistrationUI()
        {
            int iExitCode = 0;

            OmInstallManager omInstallManager = new OmInstallManager(OMInstallManagerType.OMRegistration);
            LaunchUI(omInstallManager);
            return iExitCode;
        }

        /// <summary>
        /// Launch Onsite Manager Silent Registration (no UI)
        /// </summary>
        /// <returns></returns>
        public static int OMSilentRegistration()
        {
            // Returns 0 whatever SilentRegisterOM reports.
            int iExitCode = 0;

            OmInstallManager omInstallManager = new OmInstallManager(OMInstallManagerType.OMRegistration);
            omInstallManager.IsOMSilentRegistration = true;
            omInstallManager.SilentRegisterOM(false);

            return iExitCode;
        }

        /// <summary>
        /// Launch Device Manager Silent Registration (no UI)
        /// </summary>
        /// <returns></returns>
        public static void DMSilentRegistration()
        {
            RegisterDM registerDM = new RegisterDM();
            registerDM.SilentRegister();
        }

        /// <summary>
        /// Run once after reboot and register OM.
        /// GUID key in the registry is used to pass parameters into this method.
        /// </summary>
        /// <returns></returns>
        public static int OMNewInstallAfterReboot()
        {
            int iExitCode = 0;

            bool bRebootByOMSiteFlag = false;

            // Opened writable because values under this key are deleted and set below.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install"), true);

            object objWMILastBootUpTime;

            // The registry value name is also used as the WMI property name below; the stored
            // value is the boot time in ticks recorded before the reboot.
            objWMILastBootUpTime = regKey.GetValue(OMInstallHelper.KeyLastBootUpTime);
            // With no stored boot time there is no reboot to finish; any leftover reboot-pending
            // marker is removed and 1 is returned.
            if (objWMILastBootUpTime == null)
            {
                object objFinishedEntry = regKey.GetValue(CommonConst.OMNewInstallUI_RebootPending);
                if (objFinishedEntry != null)
                {
                    regKey.DeleteValue(CommonConst.OMNewInstallUI_RebootPending);
                    SetupLog.Info("OMNewInstallAfterReboot() - dirty environment - removed OMNewInstallUI_RebootPending key");
                }
                regKey.Close();
                return 1;
            }

            // Example: T is stored before the restart; after a real reboot WMI's LastBootUpTime is
            // later than T, so registration goes ahead; if WMI still reports the old boot, its
            // ticks are not greater than T and registration is deferred.
            long ticksLastBootUpTime = Convert.ToInt64(objWMILastBootUpTime);
            string strQuery = "SELECT LastBootUpTime FROM Win32_OperatingSystem WHERE Primary='true'";
            using (ManagementObjectSearcher query = new ManagementObjectSearcher(@"root\CIMV2", strQuery))
            using (ManagementObjectCollection results = query.Get())
            {
                // Only the first primary operating-system instance is examined; the loop breaks
                // after it.
                foreach (ManagementObject obj in results)
                {
                    // WMI returns a DMTF datetime string, which is converted to DateTime so that
                    // its Ticks can be compared with the stored Int64.
                    DateTime dateTime = ManagementDateTimeConverter.ToDateTime(obj.Properties[OMInstallHelper.KeyLastBootUpTime].Value.ToString());
                    long ticks = dateTime.Ticks;
                    if (ticks > ticksLastBootUpTime)
                    {
                        bRebootByOMSiteFlag = true;
                    }
                    break;
                }
            }

            // The reboot-pending marker, the stored boot time and the second-attempt flag are
            // cleared before registering.
            if (bRebootByOMSiteFlag)
            {
                object objFinishedEntry = regKey.GetValue(CommonConst.OMNewInstallUI_RebootPending);
                if (objFinishedEntry != null)
                {
                    regKey.DeleteValue(CommonConst.OMNewInstallUI_RebootPending);
                    SetupLog.Info("OMNewInstallAfterReboot() - removed OMNewInstallUI_RebootPending key");
                }

                if (objWMILastBootUpTime != null)
                {
                    regKey.DeleteValue(OMInstallHelper.KeyLastBootUpTime);
                    SetupLog.Info("OMNewInstallAfterReboot() - removed KeyLastBootUpTime key");
                }

                object objSecondTimeFlag = regKey.GetValue(CommonConst.SecondTimeToSetRunOnceKey);
                if (objSecondTimeFlag != null)
                {
                    regKey.DeleteValue(CommonConst.SecondTimeToSetRunOnceKey);
                    SetupLog.Info("OMNewInstallAfterReboot() - removed SecondTimeToSetRunOnceKey key");
                }

                // Blocks this thread for a full minute after boot before the first registration
                // attempt.
                Thread.Sleep(60000); //wait a minute to register after reboot.

                OmInstallManager omInstallManager = new OmInstallManager(OMInstallManagerType.OMRegistration);
                bool bReboot = omInstallManager.SilentRegisterOM(false);

                // A false result leads to retries: one after 30 seconds, then one more after a
                // further 60 seconds; the last result is not checked, and the method returns 0 in
                // every case.
                if (!bReboot)  // by pass reboot now, and retry later
                {
                    Thread.Sleep(1 * 30 * 1000);  //wait 30 seconds and try again

                    bReboot = omInstallManager.SilentRegisterOM(false);
                    if (!bReboot)  // try again after 1 minutes
                    {
                        Thread.Sleep(1 * 60 * 1000);
                        omInstallManager.SilentRegisterOM(false);
                    }
                }
            }
            else  // WMI LastBootUpTime is still not updated. try again
            {
                // On the first deferral the RunOnce entry is set again and "2" is recorded, so the
                // next run can tell it is the second attempt; on a second deferral the flag is
                // removed and no further RunOnce entry is set.
                object objSecondTimeFlag = regKey.GetValue(CommonConst.SecondTimeToSetRunOnceKey);
                if (objSecondTimeFlag == null)
                {
                    RegisterOM.SetRunOnceKey_OMNewInstallAfterReboot();
                    regKey.SetValue(CommonConst.SecondTimeToSetRunOnceKey, "2");
                }
                else
                {
                    regKey.DeleteValue(CommonConst.SecondTimeToSetRunOnceKey);
                    SetupLog.Info("OMNewInstallAfterReboot() - removed SecondTimeToSetRunOnceKey key");
                }
            }

            regKey.Close();

            return iExitCode;
        }

        /// <summary>
        /// Silent Onsite Manager Installation (no UI)
        /// </summary>
        /// <returns></returns>
        public static int OMSilentNewInstall()
        {
            // Both public silent-install entry points share the private overload; the flag is
            // passed on to Install.
            return OMSilentNewInstall(true);
        }

        /// <summary>
        /// Onsite Manager silent installation no configure
        /// </summary>
        /// <returns></returns>
        public static int OMSilentNewInstallNoConfigure()
        {
            return OMSilentNewInstall(false);
        }

        /// <summary>
        /// Returns 1 when fatal validation fails or existing data blocks the install; otherwise it
        /// runs Install and returns 0.
        /// </summary>
        private static int OMSilentNewInstall(bool configure)
        {
            int iExitCode = 0;

            OmInstallManager omInstallManager = new OmInstallManager(OMInstallManagerType.OMNewInstall);
            // Set before validation, so the checks below run for a silent install.
            omInstallManager.IsSilentOMNewInstall = true;

            OmInstallManager.DelayRebootPending();

            string strError;
            // Fatal validation problems stop the install with exit code 1; a failed warning check
            // is only logged, and the install continues.
            bool bOK = omInstallManager.OnStartupValidationFatal(out strError);
            if (bOK)
            {
                string warning;
                bOK = omInstallManager.OnStartupValidationWarning(out warning);
                if (!bOK)
                {
                    SetupLog.Warn(warning);
                }

                // A true result here means existing data blocks the install; the returned text is
                // logged as fatal, and Install is not called.
                if (omInstallManager.OnStartupHandleExistingMWDataDB(out warning))
                {
                    SetupLog.Fatal(warning);
                    iExitCode = 1;
                }
                else
                {
                    omInstallManager.Install(configure);
                }
            }
            else
            {
                SetupLog.Fatal(strError);
                iExitCode = 1;
            }

            return iExitCode;
        }

        /// <summary>
        /// OM silent installation configure.
        /// </summary>
        /// <returns></returns>
        public static int OMSilentNewInstallConfigure()
        {
            // Configures and registers without installing, and returns 0 whatever happens.
            int iExitCode = 0;

            OmInstallManager omInstallManager = new OmInstallManager(OMInstallManagerType.OMNewInstall);
            omInstallManager.IsSilentOMNewInstall = true;
            omInstallManager.ConfigureAndRegisterOM();

            return iExitCode;
        }

        /// <summary>
        /// Makes sure the .NET version the OM needs is present before an upgrade, downloading and
        /// running the 4.8 component installer when it is not. Returns true only if the version
        /// check passes afterwards and no reboot is pending. A message box appears only when an
        /// install was attempted.
        /// </summary>
        private static bool HandleDotNetManualInstallation()
        {
            bool bInstalled = false;
            MWInstallResourceManager resourceManager = new MWInstallResourceManager();

            string strError = string.Empty;
            // When the version is already good, returns true without downloading or showing a
            // message box.
            if (CheckDotNetVersion.IsDotNet4OKForOM())
            {
                SetupLog.Info(string.Format("{0} is already installed.", ".NET Framework 4.6"));

                bInstalled = true;
            }
            else
            {
                MWInstallManager.OMInstall.ComponentDotNet48 componentDotNet48 = new MWInstallManager.OMInstall.ComponentDotNet48(Midalin.MW.Install.Business.Component.MWComponent.CreatePreferenceProvider(), Midalin.MW.Install.Business.Component.MWComponent.CreateSupportProvider());
                componentDotNet48.SilentInstall = false;
                string productName = componentDotNet48.GetProductName();
                SetupLog.Info(string.Format("{0} is not installed. Downloading and installing...", productName));

                if (componentDotNet48.Download())
                {
                    Process process = new Process();

                    SetupLog.Info("Installing " + productName);
                    componentDotNet48.Install(process);

                    // A pending reboot counts as failure, so the upgrade stops; the user has to
                    // reboot and start the upgrade again.
                    if (componentDotNet48.RequireReboot())
                    {
                        strError = string.Format(resourceManager.GetString("IDS_RequiresReboot"), productName);

                        SetupLog.Info(".NET 4.6 installation requires a reboot. Please reboot the machine and restart the installation process.");
                        bInstalled = false;
                    }
                    else
                    {
                        // The version is checked again instead of relying on the installer
                        // finishing, and only this check decides success.
                        bInstalled = CheckDotNetVersion.IsDotNet4OKForOM();
                        if (bInstalled)
                            SetupLog.Info(string.Format("{0} installation succeeded.", productName));
                        else
                        {
                            strError = componentDotNet48.GetLastError();
                            SetupLog.Info(string.Format("{0} installation failed. Please check DotNet48SetupLog.html.", productName));
                        }
                    }

                    // The process object exists only on the download path, so it is disposed here,
                    // after install and checks finish.
                    process.Dispose();
                }
                else
                {
                    strError = string.Format("{0} {1}", resourceManager.GetString("IDS_FailedToDownload"), productName);
                    SetupLog.Info(string.Format("Failed to download {0}. Please download and install it manually.", productName));
                    bInstalled = false;
                }
                
                if (bInstalled)
                {
                    MessageBox.Show(productName + " " + resourceManager.GetString("IDS_InstallSuccessfully"), "Contoso RMM Onsite Manager Upgrade");
                }
                else
                {
                    MessageBox.Show(strError, "Contoso RMM Onsite Manager Upgrade");
                }
            }

            return bInstalled;
        }

        private static bool CheckSqlExpressVersion()
        {
            // On failure the message box gives the knowledge base article title followed by the
            // portal address, and the caller then aborts the upgrade with -1.
            bool bOK = RequiredComponentsCommon.IsSQLExpressVersionOK();

            if (!bOK)
            {
                MWInstallResourceManager resourceManager = new MWInstallResourceManager();
                string strMsg = string.Format(resourceManager.GetString("IDS_CheckKBMigrateOMFromPortal"), OmInstallManager.KBTitileMigrateOM) + " " + OmInstallManager.PortalURL;

                SetupLog.Fatal("The Onsite Manager installer has detected a version of SQL Express that is not supported. Please check the Knowledge Base article \"" + OmInstallManager.KBTitileMigrateOM + "\" in Partner Portal.");
                MessageBox.Show(strMsg, "Contoso RMM Onsite Manager Upgrade");
            }

            return bOK;
        }
    }
}
