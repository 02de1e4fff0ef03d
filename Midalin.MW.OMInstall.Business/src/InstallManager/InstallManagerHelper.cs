/*
 * Static installer helpers and setting providers. The helpers read and reset the silent-install
 * flag in the registry, read values from the template info XML in the current directory, and get
 * the package version from a shared AssemblyInfo source file. They also read a hotfix title from
 * the hotfix's .config file. Most return an empty string instead of throwing when data is missing.
 * MWSettingDBProvider and MWSettingXMLProvider implement IMWSettingProvider over MWConfig and over
 * an MWSetting XML file. MWTemplateInfoProvider is the read-only XML lookup that
 * GetMWTemplateInforFromPackage uses.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.IO;
using Midalin.MW.Install.Business;
using LANRITOR.Setup;
using System.Xml;
using System.Text.RegularExpressions;
using LANRITOR.Common;
using LANRITOR.Common.OMInstall;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OMInstall.Business.InstallManager
{
    public class InstallManagerHelper
    {
        public InstallManagerHelper()
        { }

        /// <summary>
        /// Returns true when DmSilentMode reads "true", ignoring case and surrounding spaces,
        /// through either ReadRegistryValueWithoutRedirection or SetupHelper.ReadRegistryValue. The
        /// second read runs only when the first does not give "true".
        /// </summary>
        public static bool IsSilentNewInstall()
        {
            bool bIsSilentNewInstall = false;
            //HKEY_LOCAL_MACHINE\SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install\DmSilentMode
            string strDmSilentMode = ReadRegistryValueWithoutRedirection(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", CommonConst.RegKeyDmSilentMode);
            if (strDmSilentMode.ToLower().Trim() == "true" || SetupHelper.ReadRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", CommonConst.RegKeyDmSilentMode).ToLower().Trim() == "true")
            {
                bIsSilentNewInstall = true;
            }
            return bIsSilentNewInstall;
        }

        /// <summary>
        /// Returns the value as a string, or an empty string when the key or the value is missing.
        /// The key is opened for writing, so the caller needs write access to it.
        /// </summary>
        public static string ReadRegistryValueWithoutRedirection(string strRootKey, string strName)
        {
            string strRet = string.Empty;
            RegistryKey ServiceKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strRootKey, true);
            if (ServiceKey != null)
            {
                object objValue = ServiceKey.GetValue(strName);

                if (objValue != null)
                {
                    strRet = objValue.ToString();
                }
                ServiceKey.Close();
            }
            return strRet;
        }

        /// <summary>
        /// Creates the key if it does not exist, then writes the value.
        /// </summary>
        static void WriteRegistryValueWithoutRedirection(string strRootKey, string strName, object objValue, RegistryValueKind regKind)
        {
            RegistryKey ServiceKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strRootKey, true);
            if (ServiceKey == null)
                ServiceKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(strRootKey);

            ServiceKey.SetValue(strName, objValue, regKind);
            ServiceKey.Close();
        }

        /// <summary>
        /// Writes "false" instead of deleting the value, so IsSilentNewInstall then returns false
        /// for this key. Any error is ignored.
        /// </summary>
        public static void RemoveDMSilentNewInstallSettingFromTheRegistry()
        {
            //HKEY_LOCAL_MACHINE\SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install\DmSilentMode
            try
            {
                SetupHelper.WriteRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", CommonConst.RegKeyDmSilentMode, "false");
            }
            catch
            {}
        }

        /// <summary>
        /// Returns the value for strKey from MWTempalteInfo.xml in Utils.GetCurrentDir(), or an
        /// empty string when the file or the key is missing. A file that fails to deserialize
        /// throws to the caller.
        /// </summary>
        public static string GetMWTemplateInforFromPackage(string strKey)
        {
            string strMWTempalteXmlPath = Utils.GetCurrentDir();

            strMWTempalteXmlPath = Path.Combine(strMWTempalteXmlPath, CommonConst.XmlFileNameMWTempalteInfo);
            if (!File.Exists(strMWTempalteXmlPath))
            {
                SetupLog.Info(string.Format("File does not exist - {0}", strMWTempalteXmlPath));
                return string.Empty; 
            }

            MWTemplateInfoProvider srvMWSetting = new MWTemplateInfoProvider(strMWTempalteXmlPath);
            return srvMWSetting.GetValue(strKey);
        }


        /// <summary>
        /// Builds the path of an "unzip" folder under SetupHelper.GetCurrentDir(); the folder is
        /// not created here.
        /// </summary>
        public static string GetUnzipFolder()
        {
            string strRet = string.Empty;
            strRet = Path.Combine(SetupHelper.GetCurrentDir(), "unzip");
            return strRet;
        }

        /// <summary>
        /// Reads the version from Properties\AssemblyInfoShared.cs under the current directory, or
        /// uses SetupHelper.CurrentFileVersion when that file is absent. Any exception, including a
        /// file that cannot be parsed, gives an empty string.
        /// </summary>
        public static string GetPackageVersionFromMWVersionFile()
        {
            string strVersion = string.Empty;
            try
            {
                string strPropFileFolder = Path.Combine(Utils.GetCurrentDir(), "Properties");
                strPropFileFolder = Path.Combine(strPropFileFolder, "AssemblyInfoShared.cs");
                if (File.Exists(strPropFileFolder))
                {
                    strVersion = GetFileVersionFromAssemblyInfoFile(strPropFileFolder);
                }
                else
                {
                    strVersion = SetupHelper.CurrentFileVersion;
                    SetupLog.Warn("File does not exist " + strPropFileFolder);
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn("Failed to get file version. " + Environment.NewLine + ex.ToString());
                strVersion = string.Empty;
            }
            return strVersion;
        }

        public static string GetFileVersionFromAssemblyInfoFile(string strAssemblyFilePath)
        {
            File.SetAttributes(strAssemblyFilePath, FileAttributes.Normal);
            StreamReader sr = new StreamReader(strAssemblyFilePath);
            var lines = sr.ReadToEnd();
            sr.Close();

            // The pattern needs exactly one whitespace character after "assembly:" and four
            // numeric parts, so three-part versions and wildcard versions do not match.
            string strPattern = "\\[assembly:\\sAssemblyFileVersion\\(\"([0-9]+\\.[0-9]+\\.[0-9]+\\.[0-9]+)\"\\)\\]";
            Regex r = new Regex(strPattern, RegexOptions.None);

            Match m = r.Match(lines);
            string strAssemblyFileVersion = m.Value;
            strAssemblyFileVersion = strAssemblyFileVersion.Substring(strAssemblyFileVersion.LastIndexOf("(") + 1);
            strAssemblyFileVersion = strAssemblyFileVersion.Trim(new char[] { '"', ')', ']' });
            var version = new Version(strAssemblyFileVersion);
            return version.ToString();
        }

        /// <summary>
        /// Reads the "Title" appSettings value from the file named by the hotfix exe path plus
        /// ".config". A missing file, node or value attribute ends in the catch, and the method
        /// returns an empty string.
        /// </summary>
        public static string GetHotfixTitle(string strHotfixExeFileName)
        {
            string strHotfixTitle = string.Empty;
            string strConfigFileFolder = strHotfixExeFileName + ".config";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(strConfigFileFolder);
                string strNodeKey = "//configuration/appSettings/add[@key='Title']";
                XmlNode hotfixTitleNode = xmlDoc.SelectSingleNode(strNodeKey);
                strHotfixTitle = hotfixTitleNode.Attributes["value"].Value;
            }
            catch (Exception ex)
            {
                SetupLog.Warn("Failed to get hotfix title form. " + strConfigFileFolder + Environment.NewLine + ex.ToString());
            }
            return strHotfixTitle;
        }
    }

    /// <summary>
    /// IMWSettingProvider over MWConfig through OMCommonDataProvider. Reads and writes go straight
    /// through, with no caching.
    /// </summary>
    public class MWSettingDBProvider : IMWSettingProvider
    {
        public MWSettingDBProvider()
        { }

        public string GetValue(string strKey)
        {
            return OMCommonDataProvider.GetValueFromMWConfig(strKey);
        }

        public void SaveValue(string strKey, string strValue)
        {

            OMCommonDataProvider.SetValueInMWConfig(strKey, strValue);
        }

        /// <summary>
        /// Joins VersionNumber and BuildNumber with a dot; for example, "10.2" and "15" give
        /// "10.2.15".
        /// </summary>
        public string GetOMVersion()
        {
            string strVersion = OMCommonDataProvider.GetValueFromMWConfig("VersionNumber");
            string strBuildNumber = OMCommonDataProvider.GetValueFromMWConfig("BuildNumber");
            return strVersion + "." + strBuildNumber;
        }
    }

    /// <summary>
    /// IMWSettingProvider over an MWSetting XML file, which the constructor loads once and keeps in
    /// memory. A missing or invalid file makes the constructor throw.
    /// </summary>
    public class MWSettingXMLProvider : IMWSettingProvider
    {
        private MWSetting _MWSetting;
        private string _strMWSettingPath = string.Empty;

        public MWSettingXMLProvider(string strMWSettingXmlPath)
        {
            _strMWSettingPath = strMWSettingXmlPath;
            System.Xml.Serialization.XmlSerializer xmlMWSettingPath = new System.Xml.Serialization.XmlSerializer(typeof(MWSetting));
            using (System.Xml.XmlReader xmlMWSetting = System.Xml.XmlReader.Create(_strMWSettingPath))
            {
                _MWSetting = ((MWSetting)(xmlMWSettingPath.Deserialize(xmlMWSetting)));
            }
        }

        /// <summary>
        /// Returns the value of the first entry whose key matches exactly (case-sensitive), or an
        /// empty string when none matches.
        /// </summary>
        public string GetValue(string strKey)
        {
            string strRet = string.Empty;
            foreach (MWSettingEntry entry in _MWSetting.Entry)
            {
                if (entry.Key == strKey)
                {
                    strRet = entry.Value;
                    break;
                }
            }
            return strRet;
        }

        /// <summary>
        /// Updates only a key that already exists; an unknown key is ignored and nothing is
        /// written. On a match, the whole in-memory setting is serialized back over the file, so
        /// changes made to the file by others since construction are lost.
        /// </summary>
        public void SaveValue(string strKey, string strValue)
        {
            for (int nCount = 0; nCount < _MWSetting.Entry.Length; nCount++)
            {
                if (_MWSetting.Entry[nCount].Key == strKey)
                {
                    // The file is rewritten below with FileMode.Create, which truncates it, and
                    // with UTF8Encoding() without arguments, which writes no byte order mark.
                    _MWSetting.Entry[nCount].Value = strValue;
                    //now write to XML file
                    using (System.IO.FileStream fs = new FileStream(_strMWSettingPath, FileMode.Create))
                    using (TextWriter tw = new StreamWriter(fs, new System.Text.UTF8Encoding()))
                    {
                        System.Xml.Serialization.XmlSerializer xmlMWSettingPath =
                        new System.Xml.Serialization.XmlSerializer(typeof(MWSetting));
                        xmlMWSettingPath.Serialize(tw, _MWSetting);
                    }
                    break;
                }
            }
        }
    }


    /// <summary>
    /// Read-only version of MWSettingXMLProvider for MWTemplateInfo files; its constructor
    /// parameter holds the template info path.
    /// </summary>
    public class MWTemplateInfoProvider
    {
        private MWTemplateInfo _MWTemplateInfo;
        private string _strMWTemplateInfoPath = string.Empty;

        public MWTemplateInfoProvider(string strMWSettingXmlPath)
        {
            _strMWTemplateInfoPath = strMWSettingXmlPath;
            System.Xml.Serialization.XmlSerializer xmlMWSettingPath = new System.Xml.Serialization.XmlSerializer(typeof(MWTemplateInfo));
            using (System.Xml.XmlReader xmlMWSetting = System.Xml.XmlReader.Create(_strMWTemplateInfoPath))
            {
                _MWTemplateInfo = ((MWTemplateInfo)(xmlMWSettingPath.Deserialize(xmlMWSetting)));
            }
        }

        /// <summary>
        /// Returns the value of the first entry whose key matches exactly, or an empty string when
        /// none matches.
        /// </summary>
        public string GetValue(string strKey)
        {
            string strRet = string.Empty;
            foreach (MWTemplateInfoEntry entry in _MWTemplateInfo.Entry)
            {
                if (entry.Key == strKey)
                {
                    strRet = entry.Value;
                    break;
                }
            }
            return strRet;
        }
    }
}
