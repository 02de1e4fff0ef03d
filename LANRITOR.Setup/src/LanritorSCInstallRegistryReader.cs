/*
 * Reads the Service Center install settings stored under LanritorRegistryHelper.SCInstallKey, one
 * registry value per property, through LanritorRegistryHelper.ReadRegistryValue, which returns an
 * empty string when the key or value is absent. Most properties read lazily and cache into a
 * backing field. String caches count as unset while null or empty, so a value that resolves to an
 * empty string is looked up and logged again on each access, while the bool? caches are filled
 * once. StartSCMonitor and SilentUpgrade have no cache and read the registry on every access.
 * IsUnitTest should be set before the first read, because cached values are kept when it changes.
 */
using System;
using System.Reflection;
using System.IO;

namespace LANRITOR.Setup
{
    public class LanritorSCInstallRegistryReader
    {
        /// <summary>
        /// Registry value names under installRootKey; each one is read by exactly one property.
        /// </summary>
        private readonly string LanritorInstallType_Key = @"LanritorInstallType";
        private readonly string MWDBExists_Key = @"MWDBExists";
        private readonly string IsHosted_Key = @"IsHosted";
        private readonly string DatabaseServerLocation_Key = @"DatabaseServerLocation";
        private readonly string PublicScUrl_Key = @"PUBLICSCURL";
        private readonly string PublicScmessagingUrl_Key = @"PUBLICSCMESSAGINGURL";
        private readonly string PublicMwusUrl_Key = @"PUBLICMWUSURL";
        private readonly string PublicVarAdminUrl_Key = @"PUBLICVARADMINURL";
        private readonly string SourceDir_Key = @"SourceDir";
        private readonly string VarAdminWebServerUrl_Key = @"VarAdminWebServerUrl";
        private readonly string Path_key = "Path";
        private readonly string WebServerUrl_key = "WebServerUrl";
        private readonly string SilentUpgrade_key = "SilentUpgrade";
        private readonly string StartSCMonitor_key = "StartSCMonitor";

        /// <summary>
        /// Lazy caches, null until their property is first read; StartSCMonitor and SilentUpgrade
        /// have none.
        /// </summary>
        private string installRootKey = null;
        private string lanritorInstallType = null;
        private string sourceDir = null;
        private string path = null;
        private bool? ishosted = null;
        private string webServerUrl = null;
        private string varAdminWebServerUrl = null;
        private bool? mwDbExists = null;
        private string databaseServerLocation = null;
        private string publicScUrl = null;
        private string publicScmessagingUrl = null;
        private string publicMsusUrl = null;
        private string publicVarAdminUrl = null;

        /// <summary>
        /// Default constructor
        /// </summary>
        public LanritorSCInstallRegistryReader()
        {
            // Every read goes to this key, tried first in its Wow6432Node form in a 64-bit
            // process.
            this.installRootKey = LanritorRegistryHelper.SCInstallKey; 
            this.IsUnitTest = false;
        }

        #region Public Properties

        /// <summary>
        /// Decides which default some missing values get (DatabaseServerLocation and the four
        /// public URLs) and whether a miss is logged at Info or Fatal; WebServerUrl and
        /// VarAdminWebServerUrl ignore it.
        /// </summary>
        public bool IsUnitTest 
        { 
            get;
            set;
        }

        public string LanritorInstallType
        {
            get
            {
                if (string.IsNullOrEmpty(lanritorInstallType))
                {
                    // Both branches store INSTALL, so a missing entry reads the same as a stored
                    // INSTALL; only the log level differs.
                    lanritorInstallType = LanritorRegistryHelper.ReadRegistryValue(installRootKey, LanritorInstallType_Key);
                    if (string.IsNullOrEmpty(lanritorInstallType))
                    {
                        if (this.IsUnitTest)
                        {
                            lanritorInstallType = "INSTALL";
                            SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", LanritorInstallType_Key, lanritorInstallType));
                        }
                        else
                        {
                            lanritorInstallType = ("INSTALL");
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", LanritorInstallType_Key, installRootKey));
                        }

                    }
                }
                return lanritorInstallType;
            }
        }

        /// <summary>
        /// The directory that setup SC.msi is running from.
        /// </summary>
        public string SourceDir
        {
            get
            {
                // A registry value is preferred; without one, the directory two levels above the
                // assembly directory is used in either mode, e.g. an assembly in C:\S\Tools\bin
                // gives C:\S.
                if (string.IsNullOrEmpty(sourceDir))
                {
                    sourceDir = LanritorRegistryHelper.ReadRegistryValue(installRootKey, SourceDir_Key);
                    if (string.IsNullOrEmpty(sourceDir))
                    {
                        //Get the assembly that was + is calling us
                        Assembly asm = Assembly.GetExecutingAssembly();
                        //e:\InCommon\Screenshots\TestArtifacts\OM_Install\Tools\bin
                        sourceDir = System.IO.Directory.GetParent(System.IO.Path.GetDirectoryName(asm.Location)).FullName;
                        //e:\InCommon\Screenshots\TestArtifacts\OM_Install\Tools
                        sourceDir = System.IO.Directory.GetParent(sourceDir).FullName; //e:\InCommon\Screenshots\TestArtifacts\OM_Install
                        if (this.IsUnitTest)
                        {
                            SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", SourceDir_Key, sourceDir));
                        }
                        else
                        {
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", SourceDir_Key, installRootKey));
                        }
                    }
                }
                return sourceDir;
            }
        }

        /// <summary>
        /// e.g. e:\program files (x86)\Level Platforms\Managed Workplace\ServiceCenter
        /// </summary>
        public string Path
        {
            get
            {
                // Same fallback as SourceDir, so when both registry values are missing the two
                // properties resolve to the same directory.
                if (string.IsNullOrEmpty(path))
                {
                    path = LanritorRegistryHelper.ReadRegistryValue(installRootKey, Path_key);
                    if (string.IsNullOrEmpty(path))
                    {
                        //Get the assembly that was + is calling us
                        Assembly asm = Assembly.GetExecutingAssembly();
                        //e:\InCommon\Screenshots\TestArtifacts\OM_Install\Tools\bin
                        path = System.IO.Directory.GetParent(System.IO.Path.GetDirectoryName(asm.Location)).FullName;
                        //e:\InCommon\Screenshots\TestArtifacts\OM_Install\Tools
                        path = System.IO.Directory.GetParent(path).FullName; //e:\InCommon\Screenshots\TestArtifacts\OM_Install
                        if (this.IsUnitTest)
                        {
                            SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", Path_key, path));
                        }
                        else
                        {
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", Path_key, installRootKey));
                        }
                    }
                }
                return path;
            }
        }

        public bool IsHosted
        {
            get
            {
                // Filled once; a missing value becomes false and that false is cached, so the
                // registry is not retried.
                if (!ishosted.HasValue)
                {
                    string strValue = LanritorRegistryHelper.ReadRegistryValue(installRootKey, IsHosted_Key);
                    if (string.IsNullOrEmpty(strValue))
                    {
                        if (this.IsUnitTest)
                        {
                            ishosted = false;
                            SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", IsHosted_Key, ishosted));
                        }
                        else
                        {
                            ishosted = false;
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", IsHosted_Key, installRootKey));
                        }
                        // Runs after either branch, so a missing IsHosted entry is logged twice,
                        // first at Info or Fatal and then at Warn, and the value stays false.
                        ishosted = false;
                        SetupLog.Warn(string.Format("{0} entry does not exist from {1}", IsHosted_Key, installRootKey));
                    }
                    else if (strValue.Equals("true", System.StringComparison.OrdinalIgnoreCase))
                    {
                        ishosted = true;                        
                    }
                    else
                    {
                        // Any text other than true in any letter case counts as not hosted.
                        ishosted = false;
                    }
                }
                return ishosted.Value;
            }
        }

        public string WebServerUrl
        {
            get
            {
                // No unit-test branch: a missing value becomes the empty string, which leaves the
                // cache unset, so each later access reads the registry and logs the Warn again.
                if (string.IsNullOrEmpty(webServerUrl))
                {
                    webServerUrl = LanritorRegistryHelper.ReadRegistryValue(installRootKey, WebServerUrl_key);
                    if (string.IsNullOrEmpty(webServerUrl))
                    {
                        webServerUrl = "";
                        SetupLog.Warn(string.Format("{0} entry does not exist from {1}", WebServerUrl_key, installRootKey));
                    }
                }
                return webServerUrl;
            }
        }

        public string VarAdminWebServerUrl
        {
            get
            {
                // Same pattern as WebServerUrl, but the miss is logged at Fatal on every access
                // while the value is absent.
                if (string.IsNullOrEmpty(varAdminWebServerUrl))
                {
                    varAdminWebServerUrl = LanritorRegistryHelper.ReadRegistryValue(installRootKey, VarAdminWebServerUrl_Key);
                    if (string.IsNullOrEmpty(varAdminWebServerUrl))
                    {
                        varAdminWebServerUrl = "";
                        SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", VarAdminWebServerUrl_Key, installRootKey));
                    }
                }
                return varAdminWebServerUrl;
            }
        }

        public bool MWDbExists
        {
            get
            {
                // Cached after the first read; true only for the text true in any letter case,
                // while missing or other text gives false.
                if (!mwDbExists.HasValue)
                {
                    string strValue = LanritorRegistryHelper.ReadRegistryValue(installRootKey, MWDBExists_Key);
                    if (string.IsNullOrEmpty(strValue))
                    {
                        if (this.IsUnitTest)
                        {
                            mwDbExists = false;
                            SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", MWDBExists_Key, mwDbExists));
                        }
                        else
                        {
                            mwDbExists = false;
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", MWDBExists_Key, installRootKey));
                        }
                    }
                    else if (strValue.Equals("true", System.StringComparison.OrdinalIgnoreCase))
                    {
                        mwDbExists = true;
                    }
                    else
                    {
                        mwDbExists = false;
                    }
                }
                return mwDbExists.Value;
            }
        }

        public string DatabaseServerLocation
        {
            get
            {
                // Under IsUnitTest a missing value becomes the local machine name and is cached;
                // otherwise it becomes empty, which leaves the cache unset so the next access
                // reads the registry again.
                if (string.IsNullOrEmpty(databaseServerLocation))
                {
                    databaseServerLocation = LanritorRegistryHelper.ReadRegistryValue(installRootKey, DatabaseServerLocation_Key);
                    if (string.IsNullOrEmpty(databaseServerLocation))
                    {
                        if (this.IsUnitTest)
                        {
                            databaseServerLocation = System.Environment.MachineName;
                            SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", DatabaseServerLocation_Key, databaseServerLocation));
                        }
                        else
                        {
                            databaseServerLocation = "";
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", DatabaseServerLocation_Key, installRootKey));
                        }
                    }
                }
                return databaseServerLocation;
            }
        }

        public string PublicScUrl
        {
            get
            {
                // The four public URL properties share one pattern: the registry value first; in
                // unit tests a fixed localhost URL, which is then cached; otherwise an empty
                // string that is read again and logged at Fatal on every access until the value
                // exists.
                if (string.IsNullOrEmpty(publicScUrl))
                {
                    publicScUrl = LanritorRegistryHelper.ReadRegistryValue(installRootKey, PublicScUrl_Key);
                    if (string.IsNullOrEmpty(publicScUrl))
                    {
                        if (this.IsUnitTest)
                        {
                            publicScUrl = "http://localhost/SC";
                            SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", PublicScUrl_Key, publicScUrl));
                        }
                        else
                        {
                            publicScUrl = "";
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", PublicScUrl_Key, installRootKey));
                        }
                    }
                }
                return publicScUrl;
            }
        }

        public string PublicScmessagingUrl
        {
            get
            {
                if (string.IsNullOrEmpty(publicScmessagingUrl))
                {
                    publicScmessagingUrl = LanritorRegistryHelper.ReadRegistryValue(installRootKey, PublicScmessagingUrl_Key);
                    if (string.IsNullOrEmpty(publicScmessagingUrl))
                    {
                        if (this.IsUnitTest)
                        {
                            publicScmessagingUrl = "http://localhost/SCMessaging";
                            SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", PublicScmessagingUrl_Key, publicScmessagingUrl));
                        }
                        else
                        {
                            publicScmessagingUrl = "";
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", PublicScmessagingUrl_Key, installRootKey));
                        }
                    }
                }
                return publicScmessagingUrl;
            }
        }

        public string PublicMsusUrl
        {
            get
            {
                if (string.IsNullOrEmpty(publicMsusUrl))
                {
                    // The property is named PublicMsusUrl but reads the value named by
                    // PublicMwusUrl_Key.
                    publicMsusUrl = LanritorRegistryHelper.ReadRegistryValue(installRootKey, PublicMwusUrl_Key);
                    if (string.IsNullOrEmpty(publicMsusUrl))
                    {
                        if (this.IsUnitTest)
                        {
                            publicMsusUrl = "http://localhost/MWUS";
                            SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", PublicMwusUrl_Key, publicMsusUrl));
                        }
                        else
                        {
                            publicMsusUrl = "";
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", PublicMwusUrl_Key, installRootKey));
                        }
                    }
                }
                return publicMsusUrl;
            }
        }

        public string PublicVarAdminUrl
        {
            get
            {
                if (string.IsNullOrEmpty(publicVarAdminUrl))
                {
                    publicVarAdminUrl = LanritorRegistryHelper.ReadRegistryValue(installRootKey, PublicVarAdminUrl_Key);
                    if (string.IsNullOrEmpty(publicVarAdminUrl))
                    {
                        if (this.IsUnitTest)
                        {
                            publicVarAdminUrl = "http://localhost/VarAdmin";
                            SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", PublicVarAdminUrl_Key, publicVarAdminUrl));
                        }
                        else
                        {
                            publicVarAdminUrl = "";
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", PublicVarAdminUrl_Key, installRootKey));
                        }
                    }
                }
                return publicVarAdminUrl;
            }
        }

        public bool StartSCMonitor
        {
            get
            {
                // Not cached, so each access reads the registry; a missing or empty value means
                // true.
                bool startMonitor = true;
                string strValue = LanritorRegistryHelper.ReadRegistryValue(installRootKey, StartSCMonitor_key);
                if (string.IsNullOrEmpty(strValue))
                {
                    startMonitor = true;
                }
                else
                {
                    // Convert.ToBoolean accepts only True or False in any case, with surrounding
                    // white space; other text such as 1 or yes throws FormatException, and this
                    // getter does not catch it.
                    startMonitor = System.Convert.ToBoolean(strValue);
                }
                return startMonitor;
            }
        }

        public bool SilentUpgrade
        {
            get 
            {                
                // Same uncached pattern as StartSCMonitor, but a missing value means false;
                // non-boolean text likewise throws FormatException.
                bool silentUpgrade = false;
                string strValue = LanritorRegistryHelper.ReadRegistryValue(installRootKey, SilentUpgrade_key);
                if (string.IsNullOrEmpty(strValue))
                {
                    silentUpgrade = false;
                }
                else
                {
                    silentUpgrade = System.Convert.ToBoolean(strValue);
                }
                return silentUpgrade;
            }
        }
        #endregion
    }
}
