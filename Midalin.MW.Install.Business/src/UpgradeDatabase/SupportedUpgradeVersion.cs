/*
 * Decides whether a database at a given version can be upgraded with the scripts in a product's
 * UpgradeTo folder by looking the version up in a product-specific XML file. UpgradeScriptRootPath
 * finds that folder once and caches it, SupportedUpgradeVersionXmlPath picks the XML file inside
 * it, and IsSupportedUpgradeVersion loads the file and searches for an upgrade element whose from
 * attribute equals the version. The product given to the constructor drives all three.
 */
using LANRITOR.Setup;
using System;
using System.IO;
using System.Xml;

namespace Midalin.MW.Install.Business.UpgradeDatabase
{
    public class SupportedUpgradeVersion
    {
        /// <summary>
        /// Name of the folder that holds the scripts and the XML file for every product.
        /// </summary>
        public static string UpgradeToRootName = "UpgradeTo";
        private DBProductInitial ProductInitial;
        /// <summary>
        /// Cache for UpgradeScriptRootPath; null or empty means it has not been worked out yet.
        /// </summary>
        private string upgradeScriptRootPath;
        public SupportedUpgradeVersion(DBProductInitial productInitial)
        {
            ProductInitial = productInitial;
        }

        public string SupportedUpgradeVersionXmlPath
        {
            get
            {
                // For a product not listed in the switch this running-directory value is returned
                // unchanged.
                string supportUpgradeVersionXmlFilePath = SetupHelper.GetCurrentDir(); //Running directory:  [MsiSetupRootFolder]\MW.Setup\ for SCMaster and SCData
                switch (ProductInitial)
                {
                    case DBProductInitial.SCMaster:
                        //- Running directory: [MsiSetupRootFolder]\MW.Setup\SCMaster\
                        //- SupportedUpgradeVersion.xml path: [MsiSetupRootFolder]\MW.Setup\SCMaster\UpgradeTo\SupportedUpgradeVersion.xml
                        supportUpgradeVersionXmlFilePath = Path.Combine(UpgradeScriptRootPath, "SupportedUpgradeVersion.xml");
                        break;
                    case DBProductInitial.SCData:
                        //- Running directory: [MsiSetupRootFolder]\MW.Setup\SCData\
                        //- SupportedUpgradeVersion.xml path: [MsiSetupRootFolder]\MW.Setup\SCData\UpgradeTo\SupportedUpgradeVersion.xml
                        supportUpgradeVersionXmlFilePath = Path.Combine(UpgradeScriptRootPath, "SupportedUpgradeVersion.xml");
                        break;

                    case DBProductInitial.OM:
                        //- Running directory: [MsiSetupRootFolder]\MW.TaskServerExpress.Setup\
                        //- SupportedUpgradeVersion.xml path: [MsiSetupRootFolder]\MW.TaskServerExpress.Setup\DBUpgrade\UpgradeTo\SupportedUpgradeVersion_Express.xml
                        supportUpgradeVersionXmlFilePath = Path.Combine(UpgradeScriptRootPath, "SupportedUpgradeVersion_Express.xml");
                        break;

                    case DBProductInitial.DM:
                        //- Running directory: [MsiSetupRootFolder]\MW.TaskServerCE.Setup\
                        //- SupportedUpgradeVersion.xml path: [MsiSetupRootFolder]\MW.TaskServerCE.Setup\DBUpgrade\UpgradeTo\SupportedUpgradeVersion_CE.xml
                        supportUpgradeVersionXmlFilePath = Path.Combine(UpgradeScriptRootPath, "SupportedUpgradeVersion_CE.xml");
                        break;
                }
                return supportUpgradeVersionXmlFilePath;
            }
        }

        //Path example: ...\SetupFiles\MW.Setup\SCMaster\UpgradeTo
        public string UpgradeScriptRootPath
        {
            get
            {
                // Worked out on first access only; later calls reuse the cached path even if
                // folders appear or vanish afterwards.
                if (String.IsNullOrEmpty(upgradeScriptRootPath))
                {
                    string dbUpgradeScriptFolder = string.Empty;
                    switch (ProductInitial)
                    {
                        case DBProductInitial.SCMaster:
                            //In SetupFiles folder, we should have MW.Setup folder for both SCMaster and SCData executables.                            
                            dbUpgradeScriptFolder = SetupHelper.GetCurrentDir();
                            upgradeScriptRootPath = Path.Combine(dbUpgradeScriptFolder, "SCMaster\\" + UpgradeToRootName);
                            // The fallback is used without checking that it exists. Example:
                            // running from MW.Setup\SCMaster, MW.Setup\SCMaster\SCMaster\UpgradeTo
                            // is missing, so ..\SCMaster\UpgradeTo resolves to
                            // MW.Setup\SCMaster\UpgradeTo.
                            if (!Directory.Exists(upgradeScriptRootPath))
                            {
                                upgradeScriptRootPath = Path.Combine(dbUpgradeScriptFolder, "..\\SCMaster\\" + UpgradeToRootName);
                            }
                            break;
                        case DBProductInitial.SCData:
                            dbUpgradeScriptFolder = SetupHelper.GetCurrentDir();
                            upgradeScriptRootPath = Path.Combine(dbUpgradeScriptFolder, "SCData\\" + UpgradeToRootName);
                            if (!Directory.Exists(upgradeScriptRootPath))
                            {
                                upgradeScriptRootPath = Path.Combine(dbUpgradeScriptFolder, "..\\SCData\\" + UpgradeToRootName);
                            }
                            break;

                        case DBProductInitial.OM:
                        case DBProductInitial.DM:
                            //running setup location: SetupFiles\MW.TaskServerExpress.Setup|MW.TaskServerCE.Setup\setup.exe
                            //main.sql file location: SetupFiles\MW.TaskServerExpress.Setup|MW.TaskServerCE.Setup\DBUpgrade\UpgradeTo\Main.sql
                            dbUpgradeScriptFolder = UpgradeUtils.GetOMDBUpgradeFolder();
                            // Both products resolve to <running directory>\DBUpgrade\UpgradeTo.
                            upgradeScriptRootPath = Path.Combine(dbUpgradeScriptFolder, UpgradeToRootName);
                            break;
                    }
                    SetupLog.Info("SupportedUpgradeVersion - UpgradeScriptRootPath: " + upgradeScriptRootPath);
                }
                return upgradeScriptRootPath;
            }
        }

        public bool IsSupportedUpgradeVersion(Version version)
        {
            bool isSupportedUpgradeVersion = false;
            XmlDocument doc = new XmlDocument();
            // A missing or malformed file throws here and is not caught, so callers see the
            // exception.
            doc.Load(SupportedUpgradeVersionXmlPath);
            string xmlnodePath = string.Format(@"//configuration/upgrade[@from=""{0}""]", version);
            XmlNode node = doc.SelectSingleNode(xmlnodePath);
            // Only the presence of a matching element matters; its other content is not read.
            if (node != null)
            {
                isSupportedUpgradeVersion = true;
            }
            return isSupportedUpgradeVersion;
        }
    }
}
