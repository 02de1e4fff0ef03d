/*
 * Reads the Onsite Manager install settings from the registry key named by
 * LanritorRegistryHelper.OMInstallKey, one value per property, through
 * LanritorRegistryHelper.ReadRegistryValue. Each property reads lazily on first access and caches
 * the result in a backing field. String fields count as unset while null or empty, so an empty
 * result is looked up again on the next access, while the bool? field is read only once. When a
 * value is missing, the property substitutes a default and logs it, at Info level when IsUnitTest
 * is set and at Fatal level otherwise. IsUnitTest should be set before the first access, because
 * values already cached are not recomputed when it changes.
 */
using System.Reflection;

namespace LANRITOR.Setup
{
    public class LanritorOMInstallRegistryReader
    {
        /// <summary>
        /// Registry value names read under installRootKey; SourceDir_Key is only used as a label in
        /// the ScriptSourceDirectory log message.
        /// </summary>
        private readonly string LanritorInstallType_Key = @"LanritorInstallType";
        private readonly string ConnectionString_Key = @"ConnectionString";
        private readonly string MWDBExists_Key = @"MWDBExists";
        private readonly string SourceDir_Key = @"SourceDir";
        private readonly string Path_key = "Path";

        /// <summary>
        /// Root key for every read, set once in the constructor; the fields after it are lazy
        /// caches that stay null until their property is first read.
        /// </summary>
        private string installRootKey = null;
        private string lanritorInstallType = null;
        private string connectionString = null;
        private bool? mwDbExists = null;
        private string scriptSourceDirectory = null;
        private string path  = null;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public LanritorOMInstallRegistryReader()
        {
            // ReadRegistryValue first tries the Wow6432Node form of this key in a 64-bit process,
            // then the key as given.
            this.installRootKey = LanritorRegistryHelper.OMInstallKey;
            this.IsUnitTest = false;
        }

        #region Public Properties

        /// <summary>
        /// Picks the log level used when a registry value is missing and, for
        /// ScriptSourceDirectory, which path is built; the substituted defaults are otherwise the
        /// same in both modes.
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
                    // ReadRegistryValue returns an empty string, not null, when the key or value
                    // is absent, which the IsNullOrEmpty check catches.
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
                            // Both branches fall back to INSTALL and differ only in log level, so
                            // callers cannot tell a missing entry from a stored INSTALL.
                            lanritorInstallType = ("INSTALL");
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", LanritorInstallType_Key, installRootKey));
                        }
                                                
                    }
                }
                return lanritorInstallType;
            }
        }

        public string ConnectionString
        {
            get
            {
                // A value assigned through the setter takes precedence, since the registry is read
                // only while the field is null or empty; assigning an empty string makes the next
                // get read the registry again.
                if (string.IsNullOrEmpty(connectionString))
                {
                    connectionString = LanritorRegistryHelper.ReadRegistryValue(installRootKey, ConnectionString_Key);
                    if (string.IsNullOrEmpty(connectionString))
                    {
                        if (this.IsUnitTest)
                        {
                            connectionString = @"Integrated Security=SSPI;Data Source=.\LPIMWOMExpress";
                            SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", ConnectionString_Key, connectionString));
                        }
                        else
                        {
                            connectionString = @"Integrated Security=SSPI;Data Source=.\LPIMWOMExpress";
                            SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", ConnectionString_Key, installRootKey));
                        }
                        
                    }
                }
                return connectionString;
            }
            set
            {
                connectionString = value;
            }
        }

        public bool MWDbExists
        {
            get
            {
                // The nullable field caches false as well as true, so the registry is read at most
                // once per instance.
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
                        // Any stored text other than true in any letter case, for example 1 or
                        // yes, yields false.
                        mwDbExists = false;
                    }
                }
                return mwDbExists.Value;
            }
        }

        public string ScriptSourceDirectory
        {
            get
            {
                // Not read from the registry; derived from the location of the executing assembly.
                if (string.IsNullOrEmpty(scriptSourceDirectory))
                {
                    //Get the assembly that was + is calling us
                    Assembly asm = Assembly.GetExecutingAssembly();

                    if (this.IsUnitTest)
                    {
                        // Unit-test layout is two levels above the assembly directory, e.g. an
                        // assembly in C:\T\Tools\bin gives C:\T.
                        string executingDir = System.IO.Path.GetDirectoryName(asm.Location); //e:\InCommon\Screenshots\TestArtifacts\OM_Install\Tools\bin
                        scriptSourceDirectory = System.IO.Directory.GetParent(executingDir).FullName; //e:\InCommon\Screenshots\TestArtifacts\OM_Install\Tools
                        scriptSourceDirectory = System.IO.Directory.GetParent(scriptSourceDirectory).FullName; //e:\InCommon\Screenshots\TestArtifacts\OM_Install
                        SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", SourceDir_Key, scriptSourceDirectory));
                    }
                    else
                    {
                        // Installed layout is the DBUpgrade folder beside the assembly; a missing
                        // folder is logged as Fatal, but the path is still cached and returned.
                        scriptSourceDirectory = System.IO.Path.GetDirectoryName(asm.Location);
                        scriptSourceDirectory = System.IO.Path.Combine(scriptSourceDirectory, "DBUpgrade");
                        if (string.IsNullOrEmpty(scriptSourceDirectory) || !System.IO.Directory.Exists(scriptSourceDirectory))
                        {
                            SetupLog.Fatal(string.Format("{0} does not exist.", scriptSourceDirectory));
                        }
                    }
                }
                return scriptSourceDirectory;
            }
        }

        /// <summary>
        /// e.g. e:\program files (x86)\Level Platforms\Managed Workplace\OnsiteManager
        /// </summary>
        public string Path
        {
            get
            {
                if (string.IsNullOrEmpty(path))
                {
                    // A registry value wins; otherwise the path falls back to two directories
                    // above the assembly directory in both modes, with only the log level
                    // differing.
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

        #endregion
    }
}
