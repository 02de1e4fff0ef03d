/*
 * Builds SQLite connections and connection strings from a JSON file whose top-level keys map to
 * database paths. The caller can pass the JSON file path, or it is read from a registry value
 * under HKEY_LOCAL_MACHINE, with a fixed path under the common application data folder used when
 * that value is absent. In a 64-bit process, registry keys under SOFTWARE are rewritten to the
 * Wow6432Node view before lookup. The GetConnection overloads log exceptions and return null,
 * while the GetConnectionString overloads let them reach the caller.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Data.SQLite;
using log4net;

namespace IXTADOR.Common.SQLiteDB.DAL
{
    public static class ASMMetadataDbConnectionProvider
    {
        #region private fields
        /// <summary>
        /// The logger is named after the declaring type found through reflection, so entries are
        /// grouped under this class.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Used when the registry value is missing or empty.
        /// </summary>
        private static readonly String SQLITE_CONFIG_FILE_DEFAULT = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Contoso Software\\Managed Workplace\\NanoserviceHost\\configFiles\\IvantiSQLiteDbConnectionString.json");
        private static readonly String SQLITE_CONFIG_FILE_LOCATION_REG_KEY = "SOFTWARE\\Contoso Software\\Managed Workplace\\MW.ASM.NanoserviceHost\\MW.ASM.IVNT.Metadata.UpdateOrchestrator";
        private static readonly String SQLITE_CONFIG_FILE_LOCATION_REG_NAME = "configLocation";
        #endregion

        #region Public Methods
        //for building connection object using default config file path
        public static SQLiteConnection GetConnection(bool readOnly, string configKey)
        {
            SQLiteConnection conn = null;
            try
            {
                // The registry lookup runs outside the inner overload's try block, so registry
                // failures are caught and logged here, and null is returned.
                conn = GetConnection(readOnly, ReadSqliteConfigFilePath(), configKey);
            }
            catch (Exception ex)
            {
                logger.Error("Exception when getting ASM Metadata DB connection for " + configKey + " based on registry", ex);
            }
            return conn;
        }

        public static SQLiteConnection GetConnection(bool readOnly, string configJSONPath, string configKey)
        {
            SQLiteConnection sqliteConn = null;
            try
            {
                // A null or empty path, or a key whose value is empty, gives null with no
                // connection. A key missing from the JSON makes the dictionary indexer throw,
                // which is logged below and also gives null.
                if (!String.IsNullOrEmpty(ParseJSONConfiguration(configJSONPath, configKey)))
                {
                    // For example, the value C:\db\meta.db with readOnly true gives "Data
                    // Source=C:\db\meta.db;Read Only=True". The connection is returned unopened,
                    // and the caller opens and disposes it.
                    sqliteConn = new SQLiteConnection("Data Source=" + ParseJSONConfiguration(configJSONPath, configKey) + (readOnly ? ";Read Only=True" : ""));
                }
            }
            catch (Exception ex)
            {
                logger.Error("Exception when creating ASM Metadata DB connection for " + configKey, ex);
            }
            return sqliteConn;
        }

        /// <summary>
        /// A missing file, invalid JSON or absent key throws to the caller, because this overload
        /// has no exception handling.
        /// </summary>
        public static string GetConnectionString(string configKey)
        {
            return ParseJSONConfiguration(ReadSqliteConfigFilePath(), configKey);
        }

        public static string GetConnectionString(string configJSONPath, string configKey)
        {
            return ParseJSONConfiguration(configJSONPath, configKey);
        }
        #endregion

        #region helpers
        /// <summary>
        /// The file must hold one flat JSON object whose values deserialize as strings. An empty
        /// path returns null without reading any file.
        /// </summary>
        private static string ParseJSONConfiguration(string configJSONPath, String configKey)
        {
            if (!String.IsNullOrEmpty(configJSONPath))
            {
                Dictionary<string, string> jsonConfig = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(configJSONPath));
                return jsonConfig[configKey];
            }
            return null;

        }

        private static string ReadSqliteConfigFilePath()
        {
            // ReadRegistryValue returns an empty string when either the key or the value is
            // absent, and this triggers the default.
            string configFilePath = ReadRegistryValue(SQLITE_CONFIG_FILE_LOCATION_REG_KEY, SQLITE_CONFIG_FILE_LOCATION_REG_NAME);
            if (String.IsNullOrEmpty(configFilePath))
            {
                configFilePath = SQLITE_CONFIG_FILE_DEFAULT;
            }
            return configFilePath;
        }

        private static String ReadRegistryValue(String strRootKey, String strName)
        {
            String strValue = "";
            RegistryKey registryKey;

            // The key is opened without write access, after 64-bit view redirection.
            registryKey = Registry.LocalMachine.OpenSubKey(RegistryRedirectionFor64bitMode(strRootKey), false);
            if (registryKey != null)
            {
                Object objVal = registryKey.GetValue(strName);                 // 'value=nothing' if key doesn't exist
                if (objVal != null) strValue = objVal.ToString();
                registryKey.Close();
            }
            return strValue;
        }

        private static String RegistryRedirectionFor64bitMode(String strKey)
        {
            // A pointer size of 8 bytes means the process is 64-bit.
            if (IntPtr.Size == 8)
            {
                String strMWSoftwareKey = "SOFTWARE\\";
                // If running as a 64-bit process, point to the 32-bit registry view for keys under 'SOFTWARE\\'
                if (strKey.ToUpper().IndexOf(strMWSoftwareKey) == 0  // If key starts with 'SOFTWARE\\'
                        && (strKey.ToUpper().IndexOf("WOW6432NODE") < 0))  // and key doesn't contain 'WOW6432Node'
                {
                    // For example, SOFTWARE\A\B becomes SOFTWARE\Wow6432Node\A\B. The match uses
                    // upper case, so a lower-case software prefix is also rewritten; the registry
                    // ignores case.
                    strKey = strMWSoftwareKey + "Wow6432Node" + '\\' + strKey.Substring(strMWSoftwareKey.Length);  // insert 'WOW6432Node' in registry key
                }
            }
            return strKey;
        }
        #endregion
    }
}
