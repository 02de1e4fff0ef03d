/*
 * Static helpers for the FSS install step: checking whether its Windows Installer feature is
 * present, comparing the installed FSS version with the one packaged beside this assembly, and
 * downloading a hosting bundle. IsFSSUpgraded combines GetInstalledFSSProductVersion, which reads
 * a registry value, with GetThisFSSVersion, which reads the packaged MSI. Both return null instead
 * of a version when the registry value, folder or MSI file is missing. IsFSSInstalled reads the
 * product code from the same registry key and asks Windows Installer for the feature state.
 * DownloadWindowsHostingBundle gets primary and fallback URLs from the portal redirect service and
 * mostly reports failures through SetupLog, so callers must check for the file afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using LANRITOR.AutoUpdate.Configuration;
using LANRITOR.Common;
using LANRITOR.Common.Msi;
using LANRITOR.Common.Msi.Enums;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using LANRITOR.Setup.WcfProxy;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;


namespace Midalin.MW.Install.Business.AFP

{
    public class AFPUtils
    {
        #region Constants
        public const String AFP_COMPONENT_NAME = "Managed Workplace File Storage Service";
        public const String AFP_ROOT_KEY = @"SOFTWARE\Obsavio MSP\Managed Workplace\MW.FileStorageService";
        public const String AFP_PRODUCT_VERSION_KEY = "MWProductVersion";
        /// <summary>
        /// Used both as the Windows Installer feature name queried in IsFSSInstalled and as the
        /// folder name GetThisFSSVersion looks for.
        /// </summary>
        public const String AFP_FEATURE_NAME = "FileStorageService";

        #endregion Constants

        /// <summary>
        /// Returns true only when the FSS registry key exists, holds a non-empty ProductCode, and
        /// Windows Installer reports that product's FileStorageService feature as installed. Each
        /// earlier miss returns false without querying Windows Installer.
        /// </summary>
        public static bool IsFSSInstalled()
        {
            RegistryKey installProduct = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(AFP_ROOT_KEY));
            if (installProduct == null)
            {
                return false;
            }
            // The key is opened only to test that it exists; the value itself is read afterwards
            // through Utils.ReadRegistryValue.
            installProduct.Close();

            string productCode = Utils.ReadRegistryValue(Utils.RegistryRedirectionFor64bitMode(AFP_ROOT_KEY), "ProductCode");

            if (String.IsNullOrEmpty(productCode))
            {
                return false;
            }

            // Braces are stripped and then added back, so a stored code with or without them
            // reaches the query in one form: both {ABC} and ABC become {ABC}.
            productCode = productCode.Replace("{", "").Replace("}", "");

            INSTALLSTATE state = MsiUtils.MsiQueryFeatureState("{" + productCode + "}", AFP_FEATURE_NAME);

            // Default and local count as installed; any other state, such as absent or advertised,
            // gives false.
            return state == INSTALLSTATE.INSTALLSTATE_DEFAULT || state == INSTALLSTATE.INSTALLSTATE_LOCAL;
        }

        /// <summary>
        /// Returns true when the installed version is at least the packaged one, or when no
        /// packaged version is found. Example: installed 5.2.0 against packaged 5.1.0 compares to 1
        /// and gives true; no installed version gives -1 and false, unless the packaged version is
        /// also missing.
        /// </summary>
        public static bool IsFSSUpgraded()
        {
            bool isUpgraded = false;
            // Get installed version of FSS
            Version installedProductVersion = GetInstalledFSSProductVersion();
            // Get version of FSS installer that we are running
            Version thisInstallerVersion = GetThisFSSVersion();

            // Version.CompareTo returns a positive number for a null argument, so a found
            // installed version with no packaged one also counts as upgraded.
            int comparison = installedProductVersion == null ? -1 : installedProductVersion.CompareTo(thisInstallerVersion);
            if (thisInstallerVersion == null || comparison >= 0)
                isUpgraded = true;

            return isUpgraded;
        }

        /// <summary>
        /// Retrieves the product version of the version of FSS installed on this machine and returns it.
        /// </summary>
        public static Version GetInstalledFSSProductVersion()
        {
            // The value read here is parsed as a dotted version; a string not in that form makes
            // new Version throw rather than return null.
            string guid = Utils.ReadRegistryValue(AFP_ROOT_KEY, AFP_PRODUCT_VERSION_KEY);
            if (!String.IsNullOrEmpty(guid))
            {
                SetupLog.Info("Found FSS version " + guid + " is installed");
                return new Version(guid);
            }
            return null;
        }

        /// <summary>
        /// Retrieves the product version of FSS that the currently running code is associated with.
        /// 
        /// It looks for the installer MSI in the "FileStorageService" directory beside the directory of the
        /// executing assembly.  It opens the MSI database and retrieves the ProductVersion from the
        /// Property table.
        /// </summary>
        public static Version GetThisFSSVersion()
        {
            Assembly asm = Assembly.GetExecutingAssembly();

            string strLocation = asm.Location;
            strLocation = Path.GetDirectoryName(strLocation);
            DirectoryInfo info = Directory.GetParent(strLocation);
            // Example: an assembly in X\bin gives the folder X\FileStorageService.
            string fssPath = Path.Combine(info.FullName, AFP_FEATURE_NAME);
            if (Directory.Exists(fssPath))
            {
                string installerMsiPath = Path.Combine(fssPath, "MW.FileStorageService.WindowsInstaller.msi");
                if (File.Exists(installerMsiPath))
                {
                    string query = "SELECT Value FROM Property WHERE Property.Property = 'ProductVersion'";

                    // Opened read-only so the packaged MSI is never written to.
                    using (Database database = new Database(installerMsiPath, DatabaseOpenMode.ReadOnly))
                    {

                        using (View view = database.OpenView(query))
                        {
                            view.Execute();

                            using (Record record = view.Fetch())
                            {
                                // Windows Installer record fields are 1-based, so index 1 is the
                                // single selected Value column.
                                string version = record[1].ToString();

                                SetupLog.Info("Found ProductVersion " + version + " in MSI " + installerMsiPath);
                                // Returning inside the using blocks still disposes the record,
                                // view and database.
                                return new Version(version);

                            }
                        }
                    }
                }
                else
                {
                    SetupLog.Warn("FSS installer MSI file does not exist at " + installerMsiPath);
                }
            }
            else
            {
                SetupLog.Warn("FSS root directory does not exist at " + fssPath);
            }

            return null;
        }

        /// <summary>
        /// Looks up the download location for key DotNetHostingBundle6, then downloads to
        /// packageFilePath from the primary URL. If no file exists afterwards, it tries the
        /// fallback URL. Failures are logged rather than thrown, except those from the fallback
        /// download itself.
        /// </summary>
        public static void DownloadWindowsHostingBundle(string packageFilePath, string portalServiceUrl)
        {
            string pServiceUrl = portalServiceUrl;
            SetupPortalAdminProxy proxy = null;
            IRedirectService redirectService = null;
            RedirectLocation bundleLocation = null;

            SetupLog.Info("Begin downloading Windows Hosting Bundle to " + packageFilePath);
            try
            {
                proxy = new SetupPortalAdminProxy(pServiceUrl);
                redirectService = proxy.GetRedirectService();
                bundleLocation = redirectService.GetRedirectLocation("DotNetHostingBundle6");
            }
            catch (Exception x)
            {
                SetupLog.Warn(string.Format("Failed to get {0} download URL from redirect service url {1}, error: {2}", "Windows Hosting Bundle", pServiceUrl, x));

                // Waits one minute before a single second attempt. If that attempt also fails, the
                // method returns without downloading anything.
                System.Threading.Thread.Sleep(60000);

                // and retry
                SetupLog.Warn("Retry to get download URL from redirect service");
                try
                {
                    proxy = new SetupPortalAdminProxy(pServiceUrl);
                    redirectService = proxy.GetRedirectService();
                    bundleLocation = redirectService.GetRedirectLocation("DotNetHostingBundle6");
                }
                catch (Exception ex)
                {
                    SetupLog.Fatal(string.Format("Retry attempt failed to get {0} download URL from redirect service {1}, error: {2} ", "Windows Hosting Bundle", pServiceUrl, ex));
                    return;
                }
            }

            // Reached only after one of the two lookups succeeded.
            string primaryUrl = bundleLocation.PrimaryUrl;
            string fallbackUrl = bundleLocation.FallbackUrl;

            /* **********  Download of Windows Hosting Bundle ********** */
            try
            {
                if (!string.IsNullOrEmpty(primaryUrl))
                {
                    SetupLog.Info("Downloading Windows Hosting Bundle from " + primaryUrl);

                    WebDownload down = new WebDownload(18000000);
                    down.DownloadFile(primaryUrl, packageFilePath);
                    System.Threading.Thread.Sleep(5000);

                    SetupLog.Info("Download of Windows Hosting Bundle succeeded");
                }
                else
                {
                    SetupLog.Fatal("Empty primary download URL defined in redirect table for Windows Hosting Bundle");
                }
            }
            catch (Exception ex)
            {
                // A primary failure is only logged, so the fallback step below still runs.
                SetupLog.Fatal(string.Format("Failed to download {0} Exception: {1}", "Windows Hosting Bundle", ex));
            }


            // retry from secondary
            if (!File.Exists(packageFilePath))
            {
                // The fallback is used only when no file exists at packageFilePath after the
                // primary step, whether that step threw or had an empty URL.
                if (!string.IsNullOrEmpty(fallbackUrl))
                {
                    SetupLog.Info("Retry downloading Windows Hosting Bundle from " + fallbackUrl);

                    WebDownload down = new WebDownload(18000000);
                    // This call is outside any try block, so its exceptions reach the caller.
                    down.DownloadFile(fallbackUrl, packageFilePath);
                    System.Threading.Thread.Sleep(5000);

                    SetupLog.Info("Download of Windows Hosting Bundle succeeded");
                }
                else
                {
                    SetupLog.Fatal("Empty fallback download URL defined in redirect table for Windows Hosting Bundle");
                }
            }

            // final check if the bundle was downloaded or not
            if (!File.Exists(packageFilePath))
            {
                // Only logs; callers learn of the failure by checking whether packageFilePath
                // exists.
                SetupLog.Fatal("Failed to download Windows Hosting Bundle from redirect service");
            }
        }
    }
}
