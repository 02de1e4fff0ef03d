/*
 * Static helpers used around installation, in three groups. The first is a set of registry edits
 * to Internet Explorer settings driven by ConfigureIEForWatiN. The second is an
 * upgrade-availability test. The third is a run-once mechanism for MDPrep.exe tied to the
 * machine's boot time. The MDPrep helpers share state through one Install registry key:
 * SetMWMDPrepRunOnceKey records the boot time and a command line there, DoesMDPrepRunKeyExist
 * tests for that command value, and LaunchMDPrep starts MDPrep.exe only when WMI reports a boot
 * later than the stored one.
 */
using System;
using IXTADOR.Common.Common;
using System.Security.Cryptography;

using Microsoft.Win32;
using System.Management;
using System.Diagnostics;
using System.IO;

namespace LANRITOR.Common.OMInstall
{
    public class OMInstallHelper
    {
        /// <summary>
        /// Registry value name under the Install key holding the quoted MDPrep command line.
        /// SetMWMDPrepRunOnceKey writes or deletes it, and DoesMDPrepRunKeyExist tests it.
        /// </summary>
        private static string KeyMDPrepRunOnce = "MDPrepRunOnce";
        /// <summary>
        /// Serves both as the registry value name for the stored boot time and as the WMI property
        /// name read from Win32_OperatingSystem.
        /// </summary>
        public static string KeyLastBootUpTime = "LastBootUpTime";
        /// <summary>
        /// HasUpgradeAvailable returns false for any installed version below this one.
        /// </summary>
        public static Version startOfOMUpgradeSupportVersion = new Version("7.0");

        /// <summary>
        /// Steps run in order: the IE8-only cookie and first-run changes, then zone values,
        /// redirect warning and elevation policy for every IE version. The first exception stops
        /// the remaining steps and is returned as text in strOutError, which stays empty on
        /// success; nothing is thrown.
        /// </summary>
        public static void ConfigureIEForWatiN(out string strOutError)
        {
            strOutError = "";
            try
            {
                if (IsIE8())
                {
                    SetAllowCookiesForIE8ForCurrentUser();
                    DisableIE8WelcomeWizardForAllUsers();
                }
                SetAllowOthersForCurrentUser();
                RemoveWarnOnHTTPSToHTTPRedirectForCurrentUser();
                SetIEPolicy();
            }
            catch (System.Exception e)
            {
                strOutError = e.ToString();
                return;
            }

        }

        /// <summary>
        /// Requires an IE Version value whose major part is 6 to 9, and an App Paths entry for
        /// IEXPLORE.EXE. For example, "8.0.7601.17514" passes when that entry exists, while
        /// "10.0.9200.16384" fails on the major part.
        /// </summary>
        public static bool IsIEOKForWatiN()
        {
            bool retVal = false;
            try
            {
                RegistryKey IE = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer");
                if (IE != null)
                {
                    string strVersion = (string)(IE.GetValue(@"Version"));
                    if (strVersion != null)
                    {
                        Version v = new Version(strVersion);
                        if (v.Major >= 6 && v.Major <= 9)
                        {
                            string keyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\IEXPLORE.EXE";
                            RegistryKey ieRootKey = Registry.LocalMachine.OpenSubKey(keyPath);

                            if (ieRootKey == null)
                                retVal = false;
                            else
                            {
                                retVal = true;
                                ieRootKey.Close();
                            }
                        }
                    }

                    IE.Close();
                }
                else
                    retVal = false;
            }
            catch
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// True when the major part of the IE Version value is 8; a missing key or Version value
        /// gives false.
        /// </summary>
        private static bool IsIE8()
        {
            bool retVal = false;
            try
            {
                RegistryKey IE = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer");
                if (IE != null)
                {
                    string strVersion = (string)(IE.GetValue(@"Version"));
                    if (strVersion != null)
                    {
                        Version v = new Version(strVersion);
                        if (v.Major == 8)
                        {
                            retVal = true;
                        }
                    }

                    IE.Close();
                }
                else
                    retVal = false;
            }
            catch
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Opens CurrentVersion for writing and creates Internet Settings under it if absent, then
        /// sets AllowCookies to DWORD 1. If CurrentVersion itself cannot be opened, nothing is
        /// written.
        /// </summary>
        private static void SetAllowCookiesForIE8ForCurrentUser()
        {
            string key1 = @"Software\Microsoft\Windows\CurrentVersion";
            RegistryKey currentVersion = Registry.CurrentUser.OpenSubKey(key1, true);
            if (currentVersion != null)
            {
                string key2 = key1 + @"\Internet Settings";
                RegistryKey subkey = Registry.CurrentUser.OpenSubKey(key2, true);

                if (subkey == null)
                {
                    subkey = currentVersion.CreateSubKey("Internet Settings");
                }

                string name = "AllowCookies";

                subkey.SetValue(name, 1, RegistryValueKind.DWord);
                subkey.Close();
                currentVersion.Close();
            }
        }

        /// <summary>
        /// Uses the same open-or-create pattern as SetAllowCookiesForIE8ForCurrentUser, setting
        /// WarnOnHTTPSToHTTPRedirect to DWORD 0 for the current user.
        /// </summary>
        private static void RemoveWarnOnHTTPSToHTTPRedirectForCurrentUser()
        {
            string key1 = @"Software\Microsoft\Windows\CurrentVersion";
            RegistryKey currentVersion = Registry.CurrentUser.OpenSubKey(key1, true);
            if (currentVersion != null)
            {
                string key2 = key1 + @"\Internet Settings";
                RegistryKey subkey = Registry.CurrentUser.OpenSubKey(key2, true);

                if (subkey == null)
                {
                    subkey = currentVersion.CreateSubKey("Internet Settings");
                }

                string name = "WarnOnHTTPSToHTTPRedirect";
                subkey.SetValue(name, 0, RegistryValueKind.DWord);
                subkey.Close();
                currentVersion.Close();
            }
        }

        /// <summary>
        /// Writes three DWORD action values into zone 3 of the current user's Internet Settings.
        /// Unlike the cookie and redirect setters, it does not create the key, so nothing changes
        /// when the key is absent.
        /// </summary>
        public static void SetAllowOthersForCurrentUser()
        {
            //ensure the "Activex controls" are enabled in the Internet Zone
            string key1 = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Zones\3";
            RegistryKey currentVersion = Registry.CurrentUser.OpenSubKey(key1, true);
            if (currentVersion != null)
            {
                currentVersion.SetValue("1200", 0, RegistryValueKind.DWord);
                currentVersion.SetValue("1201", 3, RegistryValueKind.DWord);
                currentVersion.SetValue("1400", 0, RegistryValueKind.DWord);

                currentVersion.Close();
            }
        }

        /// <summary>
        /// Writes a single DWORD into zone 3 for the current user, and only when that zone key
        /// already exists.
        /// </summary>
        public static void SetIEPrivacySettingsForCurrentUser()
        {
            string key1 = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Zones\3";
            RegistryKey currentVersion = Registry.CurrentUser.OpenSubKey(key1, true);
            if (currentVersion != null)
            {
                currentVersion.SetValue("1A10", 1, RegistryValueKind.DWord);
                currentVersion.Close();
            }
        }

        /// <summary>
        /// This writes to the machine-wide policy hive, so it needs write access
        /// to HKLM.
        /// </summary>
        private static void DisableIE8WelcomeWizardForAllUsers()
        {
            string key1 = @"Software\Policies\Microsoft";
            string key2 = key1 + @"\Internet Explorer";
            string key3 = key2 + @"\Main";

            // Nothing is written unless Policies\Microsoft opens. Past that check, the Internet
            // Explorer and Main keys are opened or created, so both subkey and subkey1 are
            // non-null when SetValue runs.
            RegistryKey currentVersion = Registry.LocalMachine.OpenSubKey(key1, true);
            RegistryKey subkey = null;

            if (currentVersion != null)
            {
                RegistryKey subkey1 = Registry.LocalMachine.OpenSubKey(key2, true);

                if (subkey1 == null)
                {
                    subkey1 = currentVersion.CreateSubKey("Internet Explorer");
                    subkey = subkey1.CreateSubKey("Main");
                }
                else
                {
                    subkey = Registry.LocalMachine.OpenSubKey(key3, true);
                    if (subkey == null)
                    {
                        subkey = subkey1.CreateSubKey("Main");
                    }
                }

                string name = "DisableFirstRunCustomize";

                // The policy value goes under Main as DWORD 1.
                subkey.SetValue(name, 1, RegistryValueKind.DWord);
                subkey.Close();
                subkey1.Close();
                currentVersion.Close();
            }
        }

        /// <summary>
        /// Registers the Bin folder under the registry-read install path, with a fixed executable
        /// name, under a fixed GUID subkey of the HKLM ElevationPolicy key. The GUID subkey is
        /// created when missing, but the ElevationPolicy parent must already exist or nothing is
        /// written.
        /// </summary>
        private static void SetIEPolicy()
        {
            string InstallPath = Utils.ReadRegistryValue("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install", "Path");
            InstallPath = Path.Combine(InstallPath, "Bin");

            //Set individual SubKey setting
            string keyPath = @"SOFTWARE\Microsoft\Internet Explorer\Low Rights\ElevationPolicy";
            RegistryKey keyElevationPolicy = Registry.LocalMachine.OpenSubKey(keyPath, true);

            if (keyElevationPolicy != null)
            {
                string keyChildPath = @"SOFTWARE\Microsoft\Internet Explorer\Low Rights\ElevationPolicy\{7B2471C7-18A4-428F-9F7C-9EF27E519109}";

                RegistryKey keyChildPolicy = Registry.LocalMachine.OpenSubKey(keyChildPath, true);

                if (keyChildPolicy == null)
                {
                    keyChildPolicy = keyElevationPolicy.CreateSubKey("{7B2471C7-18A4-428F-9F7C-9EF27E519109}");
                }

                keyChildPolicy.SetValue("AppName", "MWExpertSystem.exe", RegistryValueKind.String);
                keyChildPolicy.SetValue("Policy", 3, RegistryValueKind.DWord);
                keyChildPolicy.SetValue("AppPath", InstallPath, RegistryValueKind.String);

                keyChildPolicy.Close();
                keyElevationPolicy.Close();
            }
        }

        /// <summary>
        /// Needs an OM or LA site, a current version of at least 7.0, and a latest package or
        /// hotfix version strictly above the current one. Example: current 7.2 with package 7.2 and
        /// hotfix 7.2.1 gives true, because the hotfix is higher. Current 6.9 gives false whatever
        /// is available. Any exception is turned into false.
        /// </summary>
        public static bool HasUpgradeAvailable(SiteType siteType, Version latestPackageVerison, Version latestHFVersion,
            Version currentOMVersion, Version oldestSupportedOMVersion)
        {
            bool retVal = false;
            try
            {
                if (siteType == SiteType.OM || siteType == SiteType.LA)
                {
                    if (currentOMVersion >= OMInstallHelper.startOfOMUpgradeSupportVersion)
                    {
                        if (latestPackageVerison > currentOMVersion ||
                            latestHFVersion > currentOMVersion)
                        {
                            retVal = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// True when the MDPrepRunOnce value exists under the Install key, whatever its content.
        /// The key path goes through the same 64-bit redirection helper the writer uses.
        /// </summary>
        public static bool DoesMDPrepRunKeyExist()
        {
            bool retVal = false;

            string keyPath = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(keyPath), false);
            if (regKey != null)
            {
                Object valueObj = regKey.GetValue(KeyMDPrepRunOnce);
                if (valueObj != null)
                {
                    retVal = true;
                }

                regKey.Close();
            }

            return retVal;
        }
    
        /// <summary>
        /// Returns true only when it started MDPrep.exe. A missing or empty stored boot time
        /// returns false at once. Otherwise, a WMI boot time later than the stored tick count means
        /// the machine booted since SaveLastBootUpTime ran. Any exception yields false.
        /// </summary>
        public static bool LaunchMDPrep()
        {
            bool retVal = false;
            try
            {
                bool bAfterBootUp = false;

                string lastBootUpTimeStr =Utils.ReadRegistryValue(Utils.RegistryRedirectionFor64bitMode(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install"), KeyLastBootUpTime);

                if (string.IsNullOrEmpty(lastBootUpTimeStr)) 
                {
                    return retVal;
                }
                // Non-numeric text makes Convert.ToInt64 throw, which the outer catch turns into
                // false.
                long lastBootUpTime = Convert.ToInt64(lastBootUpTimeStr);

                ManagementObjectSearcher objSvr = new ManagementObjectSearcher("root\\CIMV2", "SELECT LastBootUpTime FROM Win32_OperatingSystem WHERE Primary='true'");

                foreach (ManagementObject objOS in objSvr.Get())
                {
                    DateTime currentLastBootUpTime = ManagementDateTimeConverter.ToDateTime(objOS.Properties[KeyLastBootUpTime].Value.ToString());
                    long currentLastBootUpTimeLong = currentLastBootUpTime.Ticks;
                    // Example: stored 100 and current 100 ticks means the same boot as recorded,
                    // so there is no launch; current 150 sets bAfterBootUp.
                    if (currentLastBootUpTimeLong <= lastBootUpTime) 
                    {
                        //obviously the server had not rebooted.
                        break;
                    }
                    bAfterBootUp = true;
                    //Just take the first one
                    break;
                }

                if (bAfterBootUp)
                {
                    //Right after boot up. it can be after reboot of a server reboot or win7 fast-start up
                    string mdprep = Utils.GetOMInstallPath();
                    mdprep = Path.Combine(mdprep, @"bin\MDPrep.exe");

                    // MDPrep is started here with the argument Hidden, while the command stored by
                    // SetMWMDPrepRunOnceKey passes Silent.
                    string arguments = "Hidden";
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.FileName = mdprep;
                    processInfo.Arguments = arguments;
                    processInfo.CreateNoWindow = true;
                    processInfo.UseShellExecute = false;
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    Process procExtract = new Process();
                    procExtract.StartInfo = processInfo;
                    procExtract.Start();
                    // Close releases this Process object's resources without waiting for or ending
                    // MDPrep, so its exit code is never read.
                    procExtract.Close();

                    retVal = true;
                }
            }
            catch
            {

            }
            return retVal;
        }

        /// <summary>
        /// With delete false, it saves the boot time, then stores
        /// "\"&lt;install&gt;\bin\MDPrep.exe\" Silent" as MDPrepRunOnce. With delete true, the boot
        /// time is still saved and the value is removed only if present. Every exception is caught
        /// here and not reported, including one from a missing Install key.
        /// </summary>
        public static void SetMWMDPrepRunOnceKey(bool delete=false)
        {
            
            try
            {
                // Saving first makes a later LaunchMDPrep compare against the current boot rather
                // than an older one.
                SaveLastBootUpTime();

                string mdprep = Utils.GetOMInstallPath();
                mdprep = Path.Combine(mdprep, @"bin\MDPrep.exe");

                string args = "Silent";

                // Quoting the path keeps an install path with spaces as one command token before
                // the argument.
                string strMDPrep = "\"" + mdprep + "\" " + args;

                string keyPath = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(keyPath), true);
                if (regKey != null)
                {
                    if (delete)
                    {
                        Object valueObj = regKey.GetValue(KeyMDPrepRunOnce);
                        if (valueObj != null)
                        {
                            regKey.DeleteValue(KeyMDPrepRunOnce);
                        }
                    }
                    else
                    {
                        regKey.SetValue(KeyMDPrepRunOnce, strMDPrep);
                    }
                    regKey.Close();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Stores the first WMI-reported LastBootUpTime, converted to a DateTime, as a decimal
        /// tick-count string under the Install key. Exceptions reach the caller.
        /// </summary>
        public static void SaveLastBootUpTime()
        {
            ManagementObjectSearcher objSvr = new ManagementObjectSearcher("root\\CIMV2", "SELECT LastBootUpTime FROM Win32_OperatingSystem WHERE Primary='true'");

            foreach (ManagementObject objOS in objSvr.Get())
            {
                DateTime currentLastBootUpTime = ManagementDateTimeConverter.ToDateTime(objOS.Properties[KeyLastBootUpTime].Value.ToString());
                Utils.WriteRegistryValue(Utils.RegistryRedirectionFor64bitMode(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install"),
                    KeyLastBootUpTime, currentLastBootUpTime.Ticks.ToString());
                //Just take the first one
                break;
            }
        }
    }
}
