using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using LANRITOR.Common;
using System.IO;
using SetupLog = LANRITOR.Setup.SetupLog;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using System.Configuration;

namespace Midalin.MW.Install.Business.Mwus
{
    public class MwusUtils
    {
        /// <summary>
        /// The Path, ProductCode and product-version values are all read under this key.
        /// IsMwusInstalled passes it through Utils.RegistryRedirectionFor64bitMode first. The other
        /// readers and SaveMwusProductVersionToRegistry use it unchanged.
        /// </summary>
        public const string MwusInstallKey = @"SOFTWARE\MIDALIN\Managed Workplace\Update Service\Install";
        /// <summary>
        /// Mwus folder under mwus setup installation path
        /// </summary>
        public static string MwusPatchedDllFolder = @"Mwus\PatchedDll";
        public static string MwusPatchedOtherFileFolder = @"Mwus\PatchedOtherFile";
        public static string MwusPatchedSqlScriptFolder = @"Mwus\PatchedSqlScript";
        public static string MwusHotfixBackupFolder = @"MwusHotFixBackup";
        public static string MwusPatchedOtherFileXmlFileName = @"PatchedOtherFile.xml";
        public const string MwusProductName = "Obsavio RMM Update Service";
        public const string MwusProductVersionKey = "MwusProductVersion";
        public const string MwusProductVersionBeforeUpgradeKey = "MwusProductVersionBeforeUpgrade";
        public static string MwusDBName = "MWUS";
        public const string MwusPool = "MwusPool";
        public static string RestartMwusPoolSetting = "RestartMwusPool";

        /// <summary>
        /// Get MWUS installed folder from registry
        /// </summary>
        /// <returns></returns>
        public static string GetMwusInstallPath()
        {
            //SOFTWARE\MIDALIN\Managed Workplace\Update Service\Install
            return LANRITOR.Common.Utils.ReadRegistryValue(MwusInstallKey, "Path");
        }

        /// <summary>
        /// Get installed Mwus product version
        /// </summary>
        /// <returns></returns>
        public static Version GetInstalledMwusProductVersion()
        {
            // Returns null when the value is missing or empty. A non-empty value that is not a
            // valid version string throws from the Version constructor.
            string rv = LANRITOR.Common.Utils.ReadRegistryValue(MwusInstallKey, MwusProductVersionKey);
            if (!String.IsNullOrEmpty(rv))
            {
                return new Version(rv);
            }
            return null;
        }

        /// <summary>
        /// Is MWUS installed
        /// </summary>
        /// <returns></returns>
        public static bool IsMwusInstalled()
        {
            // Installation is judged only by a non-empty ProductCode value, and the install path
            // and version values are not consulted.
            bool installed = false;
            //SOFTWARE\MIDALIN\Managed Workplace\Update Service\Install
            string maccode = LANRITOR.Common.Utils.ReadRegistryValue(Utils.RegistryRedirectionFor64bitMode(MwusInstallKey), "ProductCode");
            if (!String.IsNullOrEmpty(maccode))
            {
                installed = true;
            }
            return installed;
        }

        /// <summary>
        /// Is MWUS upgraded
        /// </summary>
        /// <returns></returns>
        public static bool IsMwusUpgraded()
        {
            // Version's == operator compares by value and handles null. The result is true when
            // the registry version equals the DLL version, and also whenever the DLL version
            // cannot be found. A missing registry value alongside a found DLL gives false.
            bool withHotfix = false;
            Version mwusProductVersion = GetInstalledMwusProductVersion();
            Version mwusCurrentProductVersion = GetThisMwusVersion();
            if (mwusCurrentProductVersion == null || mwusProductVersion == mwusCurrentProductVersion)
            {
                withHotfix = true;
                
            }

            return withHotfix;
        }

        /// <summary>
        /// Get this MWUS (which has to be the same as GetInstalled version even during upgrade) funcional component version
        /// </summary>
        /// <returns></returns>
        public static Version GetThisMwusVersion()
        {
            Version mwusVersion = null;

            // Looks for a Mwus folder beside the folder that holds the executing assembly. For
            // example, an assembly in X\Bin leads to X\Mwus\Midalin.Mwus.Helper.dll. Returns null
            // if either the folder or the DLL is absent. A DLL whose FileVersion is not a valid
            // version string throws.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string strMwInstMgrPath = executingAssembly.Location;
            strMwInstMgrPath = Path.GetDirectoryName(strMwInstMgrPath);
            DirectoryInfo di = Directory.GetParent(strMwInstMgrPath);
            strMwInstMgrPath = Path.Combine(di.FullName, @"Mwus");
            if (Directory.Exists(strMwInstMgrPath))
            {
                string mwusHelperDllFilePath = Path.Combine(strMwInstMgrPath, @"Midalin.Mwus.Helper.dll");
                if (File.Exists(mwusHelperDllFilePath))
                {
                    mwusVersion = new Version(FileVersionInfo.GetVersionInfo(mwusHelperDllFilePath).FileVersion);
                }
                else
                {
                    return null;
                }
                
            }
            else
            {
                return null;
            }

            return mwusVersion;
        }



        /// <summary>
        /// Save MWUS product version to registry. This product version should 
        /// equal to the GetThisMwusVersion but sometimes the GetThisMwusVersion()
        /// may not be working
        /// </summary>
        public static bool SaveMwusProductVersionToRegistry(Version currentProductVersion)
        {
            bool successful = false;
            // The version is stored in its ToString form, for example 4.0.10.209. This is the
            // string that GetInstalledMwusProductVersion and GetMwusProductVersionFromRegistry
            // read back.
            if (!string.IsNullOrEmpty(currentProductVersion.ToString()))
            {
                LANRITOR.Common.Utils.WriteRegistryValue(MwusInstallKey, MwusProductVersionKey, currentProductVersion.ToString());
                SetupLog.Info(string.Format("Saved MWUS product version {0} to {1} under {2}", currentProductVersion, MwusProductVersionKey.ToString(), MwusInstallKey));
                successful = true;
            }
            else
            {
                successful = false;
                SetupLog.Fatal(string.Format("Failed to saved MWUS product version to registry because the version  is empty."));

            }
            return successful;
        }


        /// <summary>
        /// Returns the raw registry string, which may be null or empty, and logs it. Unlike
        /// GetInstalledMwusProductVersion, it does not parse the value.
        /// </summary>
        public static string GetMwusProductVersionFromRegistry()
        {
            //try getting the Mwus product version stored by MWS from registry
            string strVersion = LANRITOR.Common.Utils.ReadRegistryValue(MwusInstallKey, MwusProductVersionKey);
            SetupLog.Info("Current MWUS product version " + strVersion + " from " + MwusInstallKey);
            return strVersion;
        }

        /// <summary>
        /// Get correct mwus db connection string before it was upgraded
        /// </summary>
        /// <returns>connection string</returns>
        public static string GetMwusConnectionStringForUpgrade()
        {
            string mwusConnString = string.Empty;
            string mwusCurrentVersion = GetMwusProductVersionFromRegistry();
            if (!string.IsNullOrEmpty(mwusCurrentVersion))
            {
                if (new Version(mwusCurrentVersion) < new Version(4, 0, 10, 209))
                {
                    mwusConnString = GetMwusConnectionStringFromWebConfig();
                }
                else
                {
                    mwusConnString = GetMwusConnectionStringFromFile();
                }
            }
            else
            {
                SetupLog.Fatal("Failed to find MWUS version from MWUS install registry.");
            }
            return mwusConnString;
        }


        public static string GetMwusConnectionStringFromWebConfig()
        {
            string mwusConnString = string.Empty;
            string mwusInstallPath = LANRITOR.Common.Utils.ReadRegistryValue(MwusInstallKey, "Path");
            // Loading throws if Web.config cannot be found at the registered Path. If there is no
            // MwusDatabaseConnection entry, the result stays empty.
            mwusInstallPath = Path.Combine(mwusInstallPath, "Web.config");
            XmlDocument doc = new XmlDocument();
            doc.Load(mwusInstallPath);
            string xpath = string.Format(@"//configuration/connectionStrings/add[@name ='MwusDatabaseConnection']");
            XmlNode node = doc.SelectSingleNode(xpath);
            if (node != null)
            {
                mwusConnString = node.Attributes["connectionString"].Value;
                // A value containing "data source=" in any letter case is treated as plain text.
                // Anything else is passed to AsymmetricDecryptStringAndLogErrors.
                if (!mwusConnString.ToLower().Contains("data source="))
                {
                    mwusConnString = Utils.AsymmetricDecryptStringAndLogErrors(mwusConnString);
                }
            }
            return mwusConnString;
        }

        public static string GetMwusConnectionStringFromFile()
        {

            String fp = Environment.GetEnvironmentVariable("PROGRAMDATA");

            // Currently, The ProgramData folder is hidden and only for system usage, so we can't use ConfigurationManager.
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            // The file path of new version is C:\ProgramData\JalteRen\UpdateService\ConnectionStrings.config
            fileMap.ExeConfigFilename = fp + @"\ObsavioMSP\UpdateService\ConnectionStrings.config";

            // OpenMappedExeConfiguration reads an arbitrary file as a configuration. If the file
            // has no "UpdateService" entry, the indexer returns null and reading ConnectionString
            // throws.
            System.Configuration.Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
            string mwusConnString = config.ConnectionStrings.ConnectionStrings["UpdateService"].ConnectionString;
            if (!mwusConnString.ToLower().Contains("data source="))
            {
                mwusConnString = Utils.AsymmetricDecryptStringAndLogErrors(mwusConnString);
            }

            return mwusConnString;

        }

    }
}
