#region

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using LANRITOR.Common;
using LANRITOR.Setup;
using Microsoft.Win32;

#endregion

namespace Midalin.MW.Install.Business
{
    /// <summary>
    /// Checks of the Windows version and of the components an Onsite Manager needs (SQL Express and its
    /// tools, Windows Installer, PowerShell, WinRM, the VC++ 2005 runtime), read from the registry and
    /// the files their installers leave.
    /// </summary>
    public class RequiredComponentsCommon
    {
        public const string OMDefaultSQLInstanceName = "MWLPIOMEXPRESS";

        // SQL Server 2008 R2, the oldest SQL Express an Onsite Manager database runs on.
        private static readonly Version MinimumSQLExpressVersion = new Version("10.50");

        private const string SqlServerKey = @"SOFTWARE\Microsoft\Microsoft SQL Server";

        #region SQL Express

        /// <summary>
        /// True when an instance named MWLPIOMEXPRESS is registered; instanceNameMatch tells whether
        /// its service MSSQL$MWLPIOMEXPRESS exists.
        /// </summary>
        public static bool IsSQLExpressInstalled(out bool instanceNameMatch)
        {
            instanceNameMatch = false;
            string instanceId = GetOMInstanceId();
            if (instanceId == null)
            {
                return false;
            }

            instanceNameMatch = SetupHelper.DoesWindowServiceExist("MSSQL$" + OMDefaultSQLInstanceName);
            return true;
        }

        /// <summary>
        ///     Determines if the SQL Server version of the Onsite Manager's instance is supported; true when
        ///     there is no such instance.
        /// </summary>
        public static bool IsSQLExpressVersionOK()
        {
            string instanceId = GetOMInstanceId();
            if (instanceId == null)
            {
                return true;
            }

            using (RegistryKey setupKey = Registry.LocalMachine.OpenSubKey(SqlServerKey + @"\" + instanceId + @"\Setup"))
            {
                object version = setupKey == null ? null : setupKey.GetValue("Version");
                if (version == null)
                {
                    SetupLog.Warn("No SQL Server version found for instance " + instanceId);
                    return false;
                }

                SetupLog.Info(string.Format("SQL Server instance {0} version: {1}", instanceId, version));
                return new Version(version.ToString()) >= MinimumSQLExpressVersion;
            }
        }

        /// <summary>
        ///     Determines if SQL Server Management Studio is installed, by the SSMS features SQL Server setup
        ///     records or the stand-alone Management Studio's key.
        /// </summary>
        public static bool IsSQLExpressManagementStudioOK()
        {
            foreach (string root in new[] { SqlServerKey, Utils.RegistryRedirectionFor64bitMode(SqlServerKey) })
            {
                using (RegistryKey sqlKey = Registry.LocalMachine.OpenSubKey(root))
                {
                    if (sqlKey == null)
                    {
                        continue;
                    }

                    foreach (string version in sqlKey.GetSubKeyNames())
                    {
                        if (Registry.LocalMachine.OpenSubKey(root + @"\" + version + @"\Tools\Setup\SQL_SSMS_Adv") != null
                            || Registry.LocalMachine.OpenSubKey(root + @"\" + version + @"\Tools\Setup\SQL_SSMS") != null)
                        {
                            return true;
                        }
                    }
                }

                if (Registry.LocalMachine.OpenSubKey(root + " Management Studio") != null)
                {
                    return true;
                }
            }

            return false;
        }

        // The instance ID (e.g. MSSQL15.MWLPIOMEXPRESS) under which SQL Server keeps the instance's keys.
        private static string GetOMInstanceId()
        {
            using (RegistryKey namesKey = Registry.LocalMachine.OpenSubKey(SqlServerKey + @"\Instance Names\SQL"))
            {
                if (namesKey != null)
                {
                    foreach (string name in namesKey.GetValueNames())
                    {
                        if (name.Equals(OMDefaultSQLInstanceName, StringComparison.OrdinalIgnoreCase))
                        {
                            return Convert.ToString(namesKey.GetValue(name));
                        }
                    }
                }
            }

            return null;
        }
        #endregion

        #region other components

        /// <summary>
        ///     Windows Installer 4.5 or later (msi.dll's version), which SQL Express setup needs.
        /// </summary>
        public static bool IsWindowsInstallerOK()
        {
            string msiDll = Path.Combine(Environment.SystemDirectory, "msi.dll");
            if (!File.Exists(msiDll))
            {
                return false;
            }

            FileVersionInfo info = FileVersionInfo.GetVersionInfo(msiDll);
            return new Version(info.FileMajorPart, info.FileMinorPart) >= new Version(4, 5);
        }

        /// <summary>
        ///     PowerShell of the given major version or later, as its engines register it.
        /// </summary>
        public static bool IsPowerShell_OK(string version)
        {
            int required = Convert.ToInt32(version);
            foreach (string engine in new[] { "3", "1" })
            {
                string installed = Utils.ReadRegistryValue(@"SOFTWARE\Microsoft\PowerShell\" + engine + @"\PowerShellEngine", "PowerShellVersion");
                Version installedVersion;
                if (Version.TryParse(installed, out installedVersion) && installedVersion.Major >= required)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsWSMan20OK()
        {
            Version stack = GetWSManStackVersion();
            return stack != null && stack.Major == 2;
        }

        public static bool IsWSMan30OK()
        {
            Version stack = GetWSManStackVersion();
            return stack != null && stack.Major >= 3;
        }

        private static Version GetWSManStackVersion()
        {
            Version stack;
            return Version.TryParse(Utils.ReadRegistryValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WSMAN", "StackVersion"), out stack) ? stack : null;
        }

        /// <summary>
        ///     Determines if .NET Framework 4.6 or later is installed (its release key, 393295 or higher).
        /// </summary>
        public static bool IsDotNetFramework46OK()
        {
            string release = Utils.ReadRegistryValue(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", "Release");
            int releaseNumber;
            return int.TryParse(release, out releaseNumber) && releaseNumber >= 393295;
        }

        /// <summary>
        ///     The Visual C++ 2005 SP1 runtime (8.0.50727.762 or later) of the process's architecture, as
        ///     the side-by-side store holds it.
        /// </summary>
        public static bool IsCV2005SP1RedistributablesInstalled()
        {
            string winSxS = Path.Combine(Environment.GetEnvironmentVariable("windir") ?? "", "WinSxS");
            if (!Directory.Exists(winSxS))
            {
                return false;
            }

            string pattern = (Utils.Is64BitMode() ? "amd64" : "x86") + "_microsoft.vc80.crt_*";
            foreach (string folder in Directory.GetDirectories(winSxS, pattern))
            {
                string[] parts = Path.GetFileName(folder).Split('_');
                Version version;
                if (parts.Length > 3 && Version.TryParse(parts[3], out version) && version >= new Version("8.0.50727.762"))
                {
                    return true;
                }
            }

            return false;
        }

        public static void InstallVC2005SP1RedistributablesSilently(string path)
        {
            SetupHelper.StartHiddenPocess(path, "/q:a /c:\"msiexec /i vcredist.msi /qn\"", Path.GetDirectoryName(path));
        }

        /// <summary>
        ///     Whether the SC locator service answers at all (an error status is an answer too).
        /// </summary>
        public static bool IsInternetConnectionOK()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SCLocatorHelper.GetSCLocatorURL());
                request.Timeout = 30000;
                using (request.GetResponse())
                {
                }
                return true;
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    ex.Response.Close();
                    return true;
                }
                SetupLog.Warn("IsInternetConnectionOK(): " + ex.Message);
                return false;
            }
        }
        #endregion

        #region Windows versions
        public static bool IsWindowsXP()
        {
            return IsWindowsVersion(5, 1);
        }

        public static bool IsWindows2003()
        {
            return IsWindowsVersion(5, 2);
        }

        public static bool IsWindows2008OrVista()
        {
            return IsWindowsVersion(6, 0);
        }

        /// <summary>
        /// Windows Server 2008 or 2008 R2; osEditionName gets the product name.
        /// </summary>
        public static bool IsWindows2008(out string osEditionName)
        {
            osEditionName = Utils.ReadRegistryValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName");
            string errorMessage;
            return (IsWindowsVersion(6, 0) || IsWindowsVersion(6, 1)) && !OSVersionHelper.IsWorkStation(out errorMessage);
        }

        public static bool IsWindows7()
        {
            return IsWindowsVersion(6, 1) && IsWorkStation();
        }

        public static bool IsWindows8()
        {
            return IsWindowsVersion(6, 2) && IsWorkStation();
        }

        public static bool IsWindows81()
        {
            return IsWindowsVersion(6, 3) && IsWorkStation();
        }

        public static bool IsWindows10()
        {
            return IsWindowsVersion(10, 0) && IsWorkStation();
        }

        public static bool IsOSVersionAbove6()
        {
            return IsWindowsAtLeast(6, 0);
        }

        public static bool IsOSVersionAbove61()
        {
            return IsWindowsAtLeast(6, 1);
        }

        public static bool IsOSVersionAbove62()
        {
            return IsWindowsAtLeast(6, 2);
        }

        /// <summary>
        /// Windows Management Framework 3.0 installs on Windows 7 / 2008 R2 SP1 and 2008 SP2, and comes
        /// with Windows 8 / 2012 and later.
        /// </summary>
        public static bool IsOSReadyForInstallingWSMan30()
        {
            int servicePack = Environment.OSVersion.Version.Major == 6 ? GetServicePack() : 0;
            return IsWindowsAtLeast(6, 2) || (IsWindowsVersion(6, 1) && servicePack >= 1) || (IsWindowsVersion(6, 0) && servicePack >= 2);
        }

        /// <summary>
        /// Windows Management Framework 2.0 installs on Windows XP, 2003 and later.
        /// </summary>
        public static bool IsOSReadyForInstallingWSMan20()
        {
            return IsWindowsAtLeast(5, 1);
        }

        private static bool IsWorkStation()
        {
            string errorMessage;
            return OSVersionHelper.IsWorkStation(out errorMessage);
        }

        private static bool IsWindowsVersion(int major, int minor)
        {
            Version version = Environment.OSVersion.Version;
            return Environment.OSVersion.Platform == PlatformID.Win32NT && version.Major == major && version.Minor == minor;
        }

        private static bool IsWindowsAtLeast(int major, int minor)
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(major, minor);
        }

        private static int GetServicePack()
        {
            string servicePack = Environment.OSVersion.ServicePack ?? "";
            int number;
            return int.TryParse(servicePack.Replace("Service Pack", "").Trim(), out number) ? number : 0;
        }
        #endregion
    }
}
