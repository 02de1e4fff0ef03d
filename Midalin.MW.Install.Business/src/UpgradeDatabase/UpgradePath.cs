/*
 * Finds the legacy upgrade script file for an existing database version of the OM or DM product.
 * The constructor loads SupportedDBUpgradePath_OM_Express.xml or SupportedDBUpgradePath_OM_CE.xml
 * from the running directory; GetDBUpgradeXmlPathForSQL then looks for a configuration/MWData/add
 * element whose key equals the version and returns its value joined to the DBUpgrade folder. An
 * empty string means no upgrade path was found.
 */
using LANRITOR.Setup;
using System;
using System.IO;
using System.Transactions;
using System.Xml;

namespace Midalin.MW.Install.Business.UpgradeDatabase
{
    /// <summary>
    /// ManageTool type file and it provides db manage tools to work with XML file
    /// </summary>
    public class UpgradePath
    {
        #region Variables
        private XmlDocument m_doc;
        /// <summary>
        /// Overwritten by the constructor; read only to choose between the DM and OM lookups.
        /// </summary>
        private DBProductInitial m_product = DBProductInitial.OM;

        #endregion

        #region Methods

        public UpgradePath(DBProductInitial productInitial)
        {

            try
            {
                m_product = productInitial;
                m_doc = new XmlDocument();
                string fileFullPath = SetupHelper.GetCurrentDir();

                // For any other product the path stays a folder, so Load below throws and the
                // catch logs it.
                switch (productInitial)
                {
                    case DBProductInitial.OM:
                        fileFullPath = Path.Combine(fileFullPath, "SupportedDBUpgradePath_OM_Express.xml");
                        break;

                    case DBProductInitial.DM:
                        fileFullPath = Path.Combine(fileFullPath, "SupportedDBUpgradePath_OM_CE.xml");
                        break;
                }
                // m_doc is created before Load, so a failed load leaves an empty document rather
                // than null and later lookups simply find no node.
                m_doc.Load(fileFullPath);
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("Failed to load SupportedDBUpgradePath.xml file. " + ex.ToString());
            }
        }

        public string GetDBUpgradeXmlPathForSQL(string dbVersion)
        {
            if (m_doc != null)
            {
                // Both branches search the same MWData element; they differ only in logging.
                if (m_product == DBProductInitial.DM)
                {
                    return GetDBUpgradeXmlPathForDM(dbVersion, "MWData");
                }
                else
                {
                    return GetDBUpgradeXmlPathForOM(dbVersion, "MWData");
                }
            }
            else
            {
                return string.Empty;
            }

        }

        private string GetDBUpgradeXmlPathForOM(string dbVersion, string dbNameInXml)
        {
            string xmlFilePath = "";
            try
            {
                string xpath = string.Format(@"//configuration/{0}/add[@key=""{1}""]", dbNameInXml, dbVersion);
                XmlNode node = m_doc.SelectSingleNode(xpath);
                if (node != null)
                {
                    // An entry without a value attribute throws here, and the catch returns an
                    // empty string.
                    xmlFilePath = node.Attributes["value"].Value;
                    String strLoc = UpgradeUtils.GetOMDBUpgradeFolder();
                    xmlFilePath = Path.Combine(strLoc, xmlFilePath.Trim());
                }
                else
                {
                    // A missing entry is expected when the database already matches the running
                    // assembly's file version, so that case is logged as info rather than fatal;
                    // either way the result is empty. A version string that is not a valid Version
                    // throws and is caught.
                    if (new Version(dbVersion).Equals(VersioningControl.GetCurrentRunningAssemblyFileVersion()))
                    {
                        SetupLog.Info("OM Migration -Existing OM Database version is " + dbVersion.ToString());
                    }
                    else
                    {
                        SetupLog.Fatal("GetDBUpgradeXmlPathForOM() - Could not find XML upgrade path for " + dbNameInXml + " with DB version " + dbVersion);
                    }
                    xmlFilePath = "";
                }
            }
            catch (Exception ex1)
            {
                SetupLog.Fatal("GetDBUpgradeXmlPathForOM() Exception -Could not find XML upgrade path for " + dbNameInXml + " with DB version " + dbVersion + Environment.NewLine + ex1.ToString());
                xmlFilePath = "";
            }

            return xmlFilePath;
        }

        private string GetDBUpgradeXmlPathForDM(string dbVersion, string dbNameInXml)
        {
            string xmlFilePath = "";
            try
            {

                string xpath = string.Format(@"//configuration/{0}/add[@key=""{1}""]", dbNameInXml, dbVersion);

                XmlNode node = m_doc.SelectSingleNode(xpath);
                if (node != null)
                {
                    xmlFilePath = node.Attributes["value"].Value;
                    String strLoc = UpgradeUtils.GetOMDBUpgradeFolder();
                    xmlFilePath = Path.Combine(strLoc, xmlFilePath.Trim());
                    // Unlike the OM lookup, the DM one logs the chosen file and has no
                    // current-version case, so every missing entry is logged as fatal.
                    SetupLog.Info(dbNameInXml + " DM DB upgrade is using file " + xmlFilePath);
                }
                else
                {
                    SetupLog.Fatal("GetDBUpgradeXmlPathForDM() - Could not find XML upgrade path for " + dbNameInXml + " with DB version " + dbVersion);
                    xmlFilePath = "";
                }
            }
            catch (Exception ex1)
            {
                SetupLog.Fatal("GetDBUpgradeXmlPathForDM() - Could not find XML upgrade path for " + dbNameInXml + " with DB version " + dbVersion + Environment.NewLine + ex1.ToString());
                xmlFilePath = "";
            }
            return xmlFilePath;
        }

        #endregion
    }
}
