/*
 * Console entry point that dispatches on the first command-line argument to OM and DM install,
 * configure, registration, hotfix, upgrade, after-reboot and uninstall-notification routines, and
 * turns their results into exit code 0 or 1. Before dispatching it overrides the thread culture,
 * logs environment details and runs the MWMsiTool helper. An unknown verb or an unhandled
 * exception writes exit information to the registry through OMHelper.SaveExitInfoToRegstry. DM new
 * installs go through DMNewInstall, which runs silently when a parameter or a registry flag asks
 * for it and otherwise shows the install form. After a successful OM upgrade, the finally block
 * starts cleanup of expired patch revisions.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Midalin.MW.Install.Business;
using Midalin.MW.OMInstall.Business.UpgradeDatabase;
using LANRITOR.Common;
using LANRITOR.Common.OM;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using Microsoft.Win32;
using MWInstallManager.DMInstaller;
using MWInstallManager.OMInstall;
using MWInstallManager.RebootHandling;

namespace MWInstallManager
{
    static class Program
    {
        private const string RegPathOMInstall = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
        private const string XmlFileNameDMConfigureSettings = "DMConfigureSettings.xml";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [System.STAThread]
        static int Main(string[] args)
        {
            // This becomes the process exit code: 0 means success and 1 means failure. Branches
            // that do not assign it leave it at 0.
            int nExitInstall = 0;
            // Only the OMNewInstallUI and Upgrade branches set this. It is read in the finally
            // block to decide whether to run patch cleanup.
            bool isOMUpgrade = false;
            string strCommandName = "";
            // The version is read before the try so the start and end log lines can include it
            // even when the try fails.
            string strCurrentProductVersion = VersioningControl.GetCurrentRunningAssemblyFileVersion().ToString();

            try
            {
                SetupLog.Info("******************************************");
                LocalizationOverwriteSystemCulture.OverwriteSystemCulture();
                SetupLog.Info("CurrentCulture = " + Thread.CurrentThread.CurrentCulture.EnglishName);
                SetupLog.Info("OSVersion = " + Environment.OSVersion.Version.ToString());
                SetupLog.Info("OS ServicePack = " + Environment.OSVersion.ServicePack);
                SetupLog.Info("Current Usser Name = " + Environment.UserName);
                MWInstallResourceManager resourceManager = new MWInstallResourceManager();

                // LaunchMWMsiTool throws FileNotFoundException when the tool is absent. The run
                // then goes straight to the catch with exit code 1 before any verb is handled.
                LaunchMWMsiTool(); //Kill msiexec.exe by launching MWMsiTool

                // With no arguments at all, the else branch runs a manual DM new install.
                if (args.Length >= 1)
                {
                    string strArg1 = args[0];
                    strCommandName = strArg1;
                    SetupLog.Info("Begin of Managed Workplace Install Manager " + strCommandName + " - " + strCurrentProductVersion);
                    switch (strArg1)
                    {
                        case MWInstallManagerArg.OMNewInstallUI:
                            // Read before the UI runs. Because UI verbs leave the exit code at 0,
                            // patch cleanup follows whenever this reports an upgrade and nothing
                            // throws.
                            isOMUpgrade = OmInstallManager.IsOMUpgrade;
                            LaunchOMInstall.OMNewInstallUI();
                            break;
                        case MWInstallManagerArg.OMConfigurationUI:
                            LaunchOMInstall.OMConfigurationUI();
                            break;
                        case MWInstallManagerArg.OMRegistrationUI:
                            LaunchOMInstall.OMRegistrationUI();
                            break;
                        case MWInstallManagerArg.OMSilentNewInstall:
                            // Only some OM verbs return a status. The others leave the exit code
                            // at 0 whatever happens inside them.
                            nExitInstall = LaunchOMInstall.OMSilentNewInstall();
                            break;
                        case MWInstallManagerArg.OMSilentNewInstallForImage:
                            nExitInstall = LaunchOMInstall.OMSilentNewInstallNoConfigure();
                            break;
                        case MWInstallManagerArg.OMSilentConfigureForImage:
                            LaunchOMInstall.OMSilentNewInstallConfigure();
                            break;
                        case MWInstallManagerArg.OMSilentRegistration:
                            LaunchOMInstall.OMSilentRegistration();
                            break;
                        case MWInstallManagerArg.DMSilentRegistration:
                            LaunchOMInstall.DMSilentRegistration();
                            break;
                        case MWInstallManagerArg.DMInstallerRegistration:
                            nExitInstall = RegisterDM.DMInstallerRegistration() ? 0 : 1;
                            break;
                        case MWInstallManagerArg.DMInstallerRegistrationWithReportError:
                            // This verb expects at least three arguments: the verb, the error info
                            // in args[1] and an optional error-code name in args[2].
                            string strErrorInfo = args[1]; //OMA URI:Error Description
                            // With no code given, the code is chosen by a case-sensitive search
                            // for "reboot" in the error text. Example: "OMA URI:reboot required"
                            // maps to PendingReboot301_SubxProceedAndCoord, and any other text
                            // maps to UnknownDM501.
                            if (string.IsNullOrEmpty(args[2]))
                            {
                                SetupLog.Warn("InstallPackageErrorCode is not provided for DMInstallerRegistrationWithReportError");
                                if (strErrorInfo.Contains("reboot"))
                                {
                                    nExitInstall = RegisterDM.DMInstallerRegistration(strErrorInfo, InstallPackageErrorCode.PendingReboot301_SubxProceedAndCoord) ? 0 : 1;
                                }
                                else
                                {
                                    nExitInstall = RegisterDM.DMInstallerRegistration(strErrorInfo, InstallPackageErrorCode.UnknownDM501) ? 0 : 1;
                                }
                            }
                            else
                            {
                                InstallPackageErrorCode installErrorCode;
                                // Enum.TryParse accepts a member name or a numeric string. Text it
                                // cannot parse, such as "abc", falls back to UnknownDM501.
                                if (Enum.TryParse(args[2], out installErrorCode))
                                {
                                    nExitInstall = RegisterDM.DMInstallerRegistration(strErrorInfo, installErrorCode) ? 0 : 1;
                                }
                                else
                                {
                                    nExitInstall = RegisterDM.DMInstallerRegistration(strErrorInfo, InstallPackageErrorCode.UnknownDM501) ? 0 : 1;
                                }
                            }
                            break;
                        case MWInstallManagerArg.DMSilentConfigureForImage:
                            nExitInstall = DMSilentConfigureForImage()? 0 : 1;
                            break;
                        case MWInstallManagerArg.HandleDMHotfix:
                            nExitInstall = HandleDMHotfix.InstallHotfix() ? 0 : 1;
                            break;
                        case MWInstallManagerArg.HandleOMHotfix:
                            nExitInstall = HandleOMHotfix.InstallHotfix() ? 0 : 1;
                            break;
                        case MWInstallManagerArg.OMNewInstallAfterReboot:
                            LaunchOMInstall.OMNewInstallAfterReboot();
                            break;
                        case MWInstallManagerArg.Upgrade:
                            // The upgrade routine reports through its out parameter whether this
                            // counts as an OM upgrade for the cleanup in the finally block.
                            nExitInstall = UpgradeOm_Dm(resourceManager, out isOMUpgrade);
                            break;
                        case MWInstallManagerArg.RemoveMWInstallLauncherRebootPending:
                            nExitInstall = OMUpgradeRebootHandling.AfterReboot();
                            break;
                        case MWInstallManagerArg.DMManualInstallResultAfterReboot:
                            nExitInstall = DMNewManualInstallAfterReboot();
                            break;
                        case MWInstallManagerArg.MWInstallLauncherDMNewInstall:
                            // Reads the OM and device GUIDs from the registry instead of the
                            // command line.
                            DMSilentNewInstallLaunchedByMWInstallLauncher(resourceManager);
                            break;
                        // A literal verb that has no MWInstallManagerArg constant. It expects the
                        // OM GUID and device GUID as args[1] and args[2].
                        case "DMSilentNewInstall":
                            DMSilentNewInstall(resourceManager, args);
                            break;
                        case MWInstallManagerArg.DMNewInstall: //Launched by manual install 
                            nExitInstall = DMNewInstall(resourceManager);
                            break;
                        case MWInstallManagerArg.DMUninstall:
                            OMUninstallNotification.NotifySCAboutDMUninstall();
                            break;
                        case MWInstallManagerArg.OMUninstall:
                            OMUninstallNotification.NotifySCAboutOMUninstall();
                            OMUninstallNotification.NotifyExpertSystemAboutOMUninstall();
                            break;
                        default:
                            // An unknown verb records failure in the registry and exits with 1.
                            OMHelper.SaveExitInfoToRegstry("1", "Invalid command line parameter.", (int)InstallPackageErrorCode.Manager_InvalidCommandLineParameter);
                            SetupLog.Fatal("Invalid command line parameter.");
                            nExitInstall = 1;
                            break;
                    }
                }
                else
                {
                    // Used only in the closing log line.
                    strCommandName = "DM manual new install.";
                    nExitInstall = DMNewInstall(resourceManager);
                }
            }
            catch (Exception ex)
            {
                // An unexpected failure records Manager_UnexpectedInstallationError and the
                // exception text in the registry.
                OMHelper.SaveExitInfoToRegstry("1", ex.ToString(), (int)InstallPackageErrorCode.Manager_UnexpectedInstallationError);
                SetupLog.Fatal("Failed to launch Managed Workplace Install Manager. " + ex.ToString());
                nExitInstall = 1;
            }
            finally
            {
                // The finally block runs after the catch, so an exception that set exit code 1
                // also skips the cleanup.
                if ((nExitInstall == 0) && isOMUpgrade)
                {
                    DeleteAllExpiredPatchRevisions.Start(ConfigurationHelper.GetOMConnectionString(false));
                }

                // Logged on every path, including exceptions, with the final exit code.
                SetupLog.Info(string.Format("End of Managed Workplace Install Manager {0} - {1}. ExitCode={2}",
                                            strCommandName, strCurrentProductVersion, nExitInstall));
                SetupLog.Info("******************************************");
            }

            return nExitInstall;
        }

        /// <summary>
        /// MWInstallManager.exe DMSilentNewInstall OMGuid DeviceGuid
        /// </summary>
        /// <param name="resourceManager"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static int DMSilentNewInstall(MWInstallResourceManager resourceManager, string[] args)
        {
            int nExitInstall = 0;

            if (args.Length>1)
            {
                Guid omGuid = Guid.Empty;
                if (Guid.TryParse(args[1].ToString(), out omGuid))
                {
                    SetupLog.Info("OMGuid parameter provided - " + omGuid);
                    Guid deviceGuid = Guid.Empty;
                    if (Guid.TryParse(args[2].ToString(), out deviceGuid))
                    {
                        SetupLog.Info("DeviceGuid parameter provided - " + deviceGuid);
                        // Both parsed GUIDs are passed on, which makes DMNewInstall set them on
                        // the installer.
                        nExitInstall = DMNewInstall(resourceManager, true, omGuid, deviceGuid);
                    }
                    else
                    {
                        SetupLog.Fatal("Failed to parse DeviceGuid parameter provided - " + args[2].ToString().Trim());
                        nExitInstall = DMNewInstall(resourceManager, true); //Just DM installation without installing and configuring OM
                    }
                }
                else
                {
                    SetupLog.Fatal("Failed to parse OMGuid parameter provided - " + args[1].ToString().Trim());
                    nExitInstall = DMNewInstall(resourceManager, true); //Just DM installation without installing and configuring OM
                }
            }
            else
            {
                SetupLog.Warn("both OMGuid and DeviceGuid parameters are not provided.");
                nExitInstall = DMNewInstall(resourceManager, true); //Just DM installation without installing and configuring OM
            }

            return nExitInstall;
        }

        /// <summary>
        /// MWInstallManagerArg.MWInstallLauncherDMNewInstall:
        /// </summary>
        private static int DMSilentNewInstallLaunchedByMWInstallLauncher(MWInstallResourceManager resourceManager)
        {
            int nExitInstall = 0;
            Guid omGuid = Guid.Empty;
            string strOmGuid = Utils.ReadRegistryValue(RegPathOMInstall, "DmSilentNewInstallOMGuid");
            SetupLog.Info("OMGuid from registry DmSilentNewInstallOMGuid - " + strOmGuid);

            string strDeviceGuid = Utils.ReadRegistryValue(RegPathOMInstall, "DmSilentNewInstallDeviceGuid");
            SetupLog.Info("OMGuid from registry DmSilentNewInstallDeviceGuid - " + strDeviceGuid);

            // The value is trimmed before parsing, so surrounding whitespace in the registry value
            // does not cause the fallback.
            if (Guid.TryParse(strOmGuid.Trim(), out omGuid))
            {
                SetupLog.Info("OMGuid from registry DmSilentNewInstallOMGuid - " + omGuid);
                Guid deviceGuid = Guid.Empty;
                if (Guid.TryParse(strDeviceGuid.Trim(), out deviceGuid))
                {
                    SetupLog.Info("DeviceGuid from registry DmSilentNewInstallDeviceGuid - " + deviceGuid);
                    nExitInstall = DMNewInstall(resourceManager, true, omGuid, deviceGuid);
                }
                else
                {
                    SetupLog.Fatal("Failed to parse DeviceGuid from registry DmSilentNewInstallDeviceGuid.");
                    nExitInstall = DMNewInstall(resourceManager, true); //Just DM installation without installing and configuring OM
                }
            }
            else
            {
                SetupLog.Fatal("Failed to parse OMGuid from registry DmSilentNewInstallOMGuid.");
                nExitInstall = DMNewInstall(resourceManager, true); //Just DM installation without installing and configuring OM
            }

            return nExitInstall;
        }

        /// <summary>
        /// Upgrades using settings from MWSettingDBProvider and logs a localized success or failure
        /// message. Returns 1 only when InstallNow fails.
        /// </summary>
        private static int UpgradeOm_Dm(MWInstallResourceManager resourceManager, out bool isOMUpgrade)
        {
            int nExitInstall = 0;
            isOMUpgrade = false;

            Install OmDmInstall = new Install(new MWSettingDBProvider(), true, false);
            string strInfo = "";
            bool bSucceed = OmDmInstall.InstallNow();
            if (!bSucceed)
            {
                strInfo = resourceManager.GetString("IDS_FailedToInstall") + " " + OmDmInstall.MWProductName + ". ";
                SetupLog.Fatal(strInfo);
                SetupLog.Fatal("Failed to upgrade " + OmDmInstall.MWProductName);
                nExitInstall = 1;
            }
            else
            {
                strInfo = OmDmInstall.MWProductName + " " + resourceManager.GetString("IDS_InstallSuccessfully");
                SetupLog.Info(strInfo);
                SetupLog.Info("Upgrade succeeded.");
            }

            // Services are started whether the upgrade succeeded or failed.
            OmDmInstall.StartWindowsServices();
            // True whenever IsOML is false, regardless of the upgrade result. Main acts on it only
            // when the exit code is 0.
            isOMUpgrade = !OmDmInstall.IsOML;
            return nExitInstall;
        }

        /// <summary>
        /// Shows the DM install result form only when no .NET reboot is pending. Otherwise it does
        /// nothing. It returns 0 in both cases.
        /// </summary>
        private static int DMNewManualInstallAfterReboot()
        {
            int nExitInstall = 0;
            if (!MWInstallLauncher.IsRebootPendingFromDotNetInstallation()) //.NET reboot was done in MWInstallLauncher.exe 
            {
                string strCommandName = "ShowProgressBarAfterReboot";
                SetupLog.Info("Begin of Managed Workplace Install Manager - " + strCommandName);

                //Possibly called by DM silent install failed 3010. Delete the key so that OM log will not trigger auto upload while DM install is in progress.
                //Fixed installation hanging issue: Deadlock issue on upload trigger
                MWInstallLauncher.DeleteeRunKeyForShowDmManualInstallResultAfterReboot();
                Thread.Sleep(20000); //Give time for other setup app finish wticonscript to avoid quliflag issue - security\metaframe_presentation_server\healthagent
                // The flag must be set before Application.Run, which blocks until the form closes.
                InstallManagerMain form = new InstallManagerMain();
                form.ShowDMNewInstallResult = true;
                Application.Run(form);
            }
            return nExitInstall;
        }

        /// <summary>
        /// Runs a silent DM new install when requested by the caller or by the registry flag; otherwise shows the install UI.
        /// </summary>
        /// <param name="resourceManager"></param>
        /// <param name="isSilent"></param>
        /// <param name="omGuid"></param>
        /// <param name="deviceGuid"></param>
        /// <returns></returns>
        private static int DMNewInstall(MWInstallResourceManager resourceManager, bool isSilent = false, Guid? omGuid = null, Guid? deviceGuid = null)
        {
            int nExitInstall = 0;

            // The registry flag forces a silent install even when the caller passed isSilent
            // false.
            if (IsSilentNewInstall() || isSilent)
            {
                string strInfo = "";
                Install DmInstall = new Install(new MWSettingXMLProvider(CommonConst.XmlFileNameMWSetting), false, false);
                SetupLog.Info("Start silent " + DmInstall.MWProductName + " new install.");
                DmInstall.IsSilentNewInstall = true;

                // The GUIDs are applied only when both are supplied. One alone is ignored.
                if (deviceGuid.HasValue && omGuid.HasValue)
                {
                    DmInstall.OMGuid = omGuid.Value;
                    DmInstall.DeviceGuid = deviceGuid.Value;
                }

                if (!DmInstall.InstallNow())
                {
                    strInfo = resourceManager.GetString("IDS_FailedToInstall") + " " + DmInstall.MWProductName + ". ";
                    SetupLog.Fatal(DmInstall.FriendlyError);
                    // On failure the registry receives the installer's last error text and its
                    // error code as an int, and the exit code becomes 1.
                    OMHelper.SaveExitInfoToRegstry("1", DmInstall.LastInstallationError, (int)DmInstall.ErrorCode);
                    nExitInstall = 1;
                }
                else
                {
                    // On success the registry receives "0" and
                    // Manager_InstallationFinishedSuccessfully.
                    OMHelper.SaveExitInfoToRegstry("0", "Installation finished successfully.", (int)InstallPackageErrorCode.Manager_InstallationFinishedSuccessfully);
                    strInfo = DmInstall.MWProductName + " " + resourceManager.GetString("IDS_InstallSuccessfully");
                    SetupLog.Info(strInfo);
                }
            }
            else
            {
                Application.Run(new InstallManagerMain(new MWSettingXMLProvider(CommonConst.XmlFileNameMWSetting), true));
            }

            return nExitInstall;
        }

        /// <summary>
        /// Checks the non-redirected registry path first and falls back to SetupHelper's read. The
        /// value counts only if it equals "true" after lowercasing and trimming, so " TRUE "
        /// matches, while a missing or empty value does not.
        /// </summary>
        private static bool IsSilentNewInstall()
        {
            bool bIsSilentDMNewInstall = false;

            if (ReadRegistryValueWithoutRedirection(RegPathOMInstall, CommonConst.RegKeyDmSilentMode).ToLower().Trim() == "true")
            {
                bIsSilentDMNewInstall = true;
            }
            else if (SetupHelper.ReadRegistryValue(RegPathOMInstall, CommonConst.RegKeyDmSilentMode).ToLower().Trim() == "true")
            {
                bIsSilentDMNewInstall = true;
            }

            return bIsSilentDMNewInstall;
        }

        private static string ReadRegistryValueWithoutRedirection(String strRootKey, String strName)
        {
            string strValue = "";
            // The second argument opens the key with write access even though the method only
            // reads. The method returns "" when the key or the value is absent, and turns
            // non-string values into text with ToString.
            RegistryKey omKey = Registry.LocalMachine.OpenSubKey(strRootKey, true);
            if (omKey != null)
            {
                object regValue = omKey.GetValue(strName);
                if (regValue != null)
                {
                    strValue = regValue.ToString();
                }
                omKey.Close();
            }
            return strValue;
        }

        /// <summary>
        /// Runs MWMsiTool1.0.exe from the current directory with "-ik" through
        /// SetupHelper.StartHiddenPocess and returns that call's result, which Main does not use. A
        /// missing executable throws instead of returning.
        /// </summary>
        private static int LaunchMWMsiTool()
        {
            string strExePath = Path.Combine(Utils.GetCurrentDir(), "MWMsiTool1.0.exe");
            SetupLog.Info("MWMsiTool1.0.exe tool path - " + strExePath);
            if (File.Exists(strExePath))
            {
                string strCommandLine = "-ik";
                return SetupHelper.StartHiddenPocess(strExePath, strCommandLine, "");
            }
            else
            {
                throw new FileNotFoundException("LaunchMWMsiTool() Exception - File does not exist - " + strExePath);
            }
        }

        private static bool DMSilentConfigureForImage()
        {
            string strConfigureXMLPath = Path.Combine(SetupHelper.GetCurrentDir(), XmlFileNameDMConfigureSettings);
            // The configuration XML must sit in the current directory. Without it the method
            // returns false, which Main maps to exit code 1, and nothing is configured.
            if(File.Exists(strConfigureXMLPath) == false)
            {
                SetupLog.Fatal("The Device Manager Configuration file \"" + strConfigureXMLPath + "\" was not found. Please provide the file or run the PowerShell script SilentDMConfigure.ps1");
                return false;
            }
            
            ConfigureOML ConfigureOML = new ConfigureOML(new MWSettingXMLProvider(XmlFileNameDMConfigureSettings));
            // The result is logged either way and returned unchanged.
            bool bSucceed = ConfigureOML.SilentConfigureForImage();
            if (bSucceed)
            {
                SetupLog.Info("SilentNewInstallConfigure succeeded");
            }
            else
            {
                SetupLog.Info("SilentNewInstallConfigure failed");
            }

            return bSucceed;
        }
    }
}
