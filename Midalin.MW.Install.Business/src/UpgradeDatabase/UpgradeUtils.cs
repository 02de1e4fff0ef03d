using System;
using LANRITOR.Setup;

namespace Midalin.MW.Install.Business.UpgradeDatabase
{
    /// <summary>
    /// Version thresholds and checks that pick between the Main.sql upgrade and the legacy XML-path
    /// upgrade.
    /// </summary>
    public class UpgradeUtils
    {
        public static String InitialVersionUsingMainFile_SCMaster = "11.1.0.59";
        public static String InitialVersionUsingMainFile_SCData = "11.2.0.38";
        /// <summary>
        /// The OM and DM thresholds are far above real versions, so NeedToExecuteLegacyUpgrade is
        /// true for them.
        /// </summary>
        public static String InitialVersionUsingMainFile_MWData_Express = "99.0.0.0";
        public static String InitialVersionUsingMainFile_MWData_CE = "99.0.0.0";

        //1)If MainFileUpgradeEnabled returns true(current SC database, SCMaster and SCData.
        public static bool IsMainFileUpgradeEnabled(DBProductInitial productInitial)
        {
            bool isEnabled = false;
            switch (productInitial)
            {
                case DBProductInitial.SCMaster:
                    isEnabled = true;
                    break;
                case DBProductInitial.SCData:
                    isEnabled = true;
                    break;

                case DBProductInitial.OM:
                    isEnabled = false;
                    break;

                case DBProductInitial.DM:
                    isEnabled = false;
                    break;
            }
            return isEnabled;
        }

        //If DM or OM DB version >= InitialSupportedDBversion, we will use SupportedUpgradeVersion.xml to check version support
        //Otherwise, we use SupportedDBUpgradePath.xml file to decide if supported to upgrade from such version
        //Refer to UpgradeBase.GetMainFileSupportFromVersion()
        public static bool IsSupportedUpgradeVersion(DBProductInitial productInitial, Version existingDBVersion)
        {
            bool isSupportedUpgradeVersion = false;

            // Only SCMaster and SCData take this branch, and NeedToExecuteLegacyUpgrade is always
            // false for them, so they always use the Main.sql list.
            if (IsMainFileUpgradeEnabled(productInitial))
            {
                if (NeedToExecuteLegacyUpgrade(productInitial, existingDBVersion))
                {
                    isSupportedUpgradeVersion = IsSupportedUpgradeByLegacy(productInitial, existingDBVersion);
                }
                else
                {
                    isSupportedUpgradeVersion = IsSupportedUpgradeVersionMainFile(productInitial, existingDBVersion);
                }
            }
            else
            {
                // Always true here since main-file products were handled above; OM and DM go to
                // the legacy XML path.
                if (!productInitial.Equals(DBProductInitial.SCMaster) && !productInitial.Equals(DBProductInitial.SCData))
                {
                    isSupportedUpgradeVersion = IsSupportedUpgradeByLegacy(productInitial, existingDBVersion);
                }
            }
            return isSupportedUpgradeVersion;
        }

        //for DM, OM:
        //If existing database version is greater than and equal to InitialSupportedDBversion, we will use SupportedUpgradeVersion.xml to check version support as sql file name is Main.sql
        //Otherwise, we use SupportedDBUpgradePath.xml file to decide if supported to upgrade from such version as sql file name is not Main.sql
        public static bool NeedToExecuteLegacyUpgrade(DBProductInitial productInitial, Version existingDBVersion)
        {
            bool executeLegacyUpgrade = false;
            // SCMaster and SCData are never legacy here, whatever their version.
            switch (productInitial)
            {
                case DBProductInitial.OM:
                    executeLegacyUpgrade = (existingDBVersion < new System.Version(InitialVersionUsingMainFile_MWData_Express));
                    break;

                case DBProductInitial.DM:
                    executeLegacyUpgrade = (existingDBVersion < new System.Version(InitialVersionUsingMainFile_MWData_CE));
                    break;
            }

            return executeLegacyUpgrade;
        }

        private static bool IsSupportedUpgradeByLegacy(DBProductInitial productInitial, Version existingDBVersion)
        {
            bool isSupportedUpgradeVersion = false;
            UpgradePath path = new UpgradePath(productInitial);
            string upgradeXmlPath = path.GetDBUpgradeXmlPathForSQL(existingDBVersion.ToString());
            if (!String.IsNullOrEmpty(upgradeXmlPath))
            {
                isSupportedUpgradeVersion = true;
            }
            return isSupportedUpgradeVersion;
        }

        private static bool IsSupportedUpgradeVersionMainFile(DBProductInitial productInitial, Version existingDBVersion)
        {
            SupportedUpgradeVersion supportedUpgradeVersion = new SupportedUpgradeVersion(productInitial);
            return supportedUpgradeVersion.IsSupportedUpgradeVersion(existingDBVersion);
        }

        public static string GetOMDBUpgradeFolder()
        {
            // DBUpgrade sits under the running setup folder, for example
            // ...\MW.TaskServerExpress.Setup\DBUpgrade.
            string upgradeFolderName = SetupHelper.GetCurrentDir(); //Get install dir

            upgradeFolderName = System.IO.Path.Combine(upgradeFolderName, "DBUpgrade");
            return upgradeFolderName;
        }
    }
}
