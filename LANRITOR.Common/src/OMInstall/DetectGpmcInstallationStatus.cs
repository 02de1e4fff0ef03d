/*
 * Decides whether GPMC is reported as installed by probing HKLM registry keys chosen by OS kind
 * and version. IsGpmcOK asks OSVersionHelper whether the machine is a workstation, then picks one
 * of four private checks, two for workstations and two for servers. Each check opens keys
 * read-only and treats a missing key or value as not installed. Calls share no state.
 */
using Microsoft.Win32;
using System;

namespace LANRITOR.Common.OMInstall
{
    public class DetectGpmcInstallationStatus
    {
        /// <summary>
        /// A workstation whose version starts with 6.1 uses the package keys; any other workstation
        /// uses the snap-in key. A server above version 10.0 uses the optional-feature key; other
        /// servers use the server-manager key. errDescription is discarded, so only the boolean
        /// from IsWorkStation steers the choice.
        /// </summary>
        public static bool IsGpmcOK()
        {
            string errDescription;
            if (OSVersionHelper.IsWorkStation(out errDescription))
            {
                if (IsWindows7())
                {
                    return IsGpmcEnabledOnWind7();
                }
                else
                {
                    return IsGpmcEnabledOnWin8_OrAbove();
                }
            }
            else
            {
                if (IsWindows2016OrAbove())
                {
                    return IsGpmcEnabledOn2016_OrAbove();
                }
                else
                {
                    return IsGpmcEnabledOnPre2016();
                }
            }
        }

        /// <summary>
        /// Two sources are tried in order. First, the server-component cache entry counts if its
        /// InstallState equals "1". Otherwise, the mere presence of an MMC snap-in key counts.
        /// Values are compared through ToString, so a DWORD 1 and a string "1" both match.
        /// </summary>
        private static bool IsGpmcEnabledOnPre2016()
        {
            bool retVal = false;
            string keyPath = @"SOFTWARE\Microsoft\ServerManager\ServicingStorage\ServerComponentCache\GPMC";

            RegistryKey regKey = null;
            regKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
            if (regKey != null)
            {
                Object valueObj = regKey.GetValue("InstallState");
                if (valueObj != null)
                {
                    if (valueObj.ToString() == "1")
                    {
                        retVal = true;
                    }
                }
                regKey.Close();
            }

            if (!retVal)
            {
                keyPath = @"SOFTWARE\Microsoft\MMC\SnapIns\{BEE07A6A-EC9F-4659-B8C9-0B1937907C83}";

                regKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
                if (regKey != null)
                {
                    retVal = true;
                    regKey.Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Only the Selection value under the optional-feature notification key counts; a present
        /// key with any other value returns false.
        /// </summary>
        private static bool IsGpmcEnabledOn2016_OrAbove()
        {
            bool retVal = false;
            string keyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing\Notifications\OptionalFeatures\Microsoft-Windows-GroupPolicy-ServerAdminTools-Update";

            RegistryKey regKey = null;
            regKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
            if (regKey != null)
            {
                Object valueObj = regKey.GetValue("Selection");
                if (valueObj != null)
                {
                    if (valueObj.ToString() == "1")
                    {
                        retVal = true;
                    }
                }
                regKey.Close();
            }

            return retVal;
        }

        /// <summary>
        /// The x86 package key is read first, and the amd64 one only when that gives false. So a
        /// "1" under either architecture's key yields true.
        /// </summary>
        private static bool IsGpmcEnabledOnWind7()
        {
            bool retVal = false;
            string keyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing\Packages\Microsoft-Windows-RemoteServerAdministrationTools-Package~31bf3856ad364e35~x86~~6.1.7601.17514\Updates";

            RegistryKey regKey = null;
            regKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
            if (regKey != null)
            {
                Object valueObj = regKey.GetValue("RemoteServerAdministrationTools-Features-GP");
                if (valueObj != null)
                {
                    if (valueObj.ToString() == "1")
                    {
                        retVal = true;
                    }
                }
                regKey.Close();
            }

            if (!retVal)
            {
                keyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing\Packages\Microsoft-Windows-RemoteServerAdministrationTools-Package~31bf3856ad364e35~amd64~~6.1.7601.17514\Updates";
                regKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
                if (regKey != null)
                {
                    Object valueObj = regKey.GetValue("RemoteServerAdministrationTools-Features-GP");
                    if (valueObj != null)
                    {
                        if (valueObj.ToString() == "1")
                        {
                            retVal = true;
                        }
                    }
                    regKey.Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// The presence of the snap-in key alone counts as installed; none of its values are read.
        /// </summary>
        private static bool IsGpmcEnabledOnWin8_OrAbove()
        {
            bool retVal = false;
            string keyPath = @"SOFTWARE\Microsoft\MMC\SnapIns\{E12BBB5D-D59D-4E61-947A-301D25AE8C23}";

            RegistryKey regKey = null;
            regKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
            if (regKey != null)
            {
                retVal = true;
                regKey.Close();
            }

            return retVal;
        }

        /// <summary>
        /// Version.ToString joins the parts with dots, e.g. 6.1.7601.65536 begins with "6.1", and
        /// the workstation test is repeated here.
        /// </summary>
        private static bool IsWindows7()
        {
            bool retVal = false;

            string OSVersion = System.Environment.OSVersion.Version.ToString();
            if (OSVersion.StartsWith("6.1"))
            {
                string errDescription;
                retVal = OSVersionHelper.IsWorkStation(out errDescription) == true;
            }
            return retVal;
        }

        private static bool IsWindows10()
        {
            bool retVal = false;

            string OSVersion = System.Environment.OSVersion.Version.ToString();
            if (OSVersion.StartsWith("10.0"))
            {
                string errDescription;
                retVal = OSVersionHelper.IsWorkStation(out errDescription) == true;
            }
            return retVal;
        }

        /// <summary>
        /// new Version("10.0") has undefined build and revision, which compare lower than any
        /// defined part. So a server reporting 10.0.14393 counts as greater and qualifies, while
        /// 6.3.9600 does not and falls to the pre-2016 check.
        /// </summary>
        private static bool IsWindows2016OrAbove()
        {
            bool retVal = false;
            Version version = System.Environment.OSVersion.Version;
            string errDescription;
            if ((version > new Version("10.0")) && (OSVersionHelper.IsWorkStation(out errDescription) == false))
            {
                retVal = true;
            }

            return retVal;
        }

    }
}
