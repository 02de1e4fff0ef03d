using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

using LANRITOR.Common;
using LANRITOR.Setup;
using LANRITOR.DataAccess.Sql;

using Microsoft.Win32;

using Midalin.MW.Install.Business.PreUpgrade;

namespace Midalin.MW.OMInstall.Business.PreUpgrade
{
    /// <summary>
    /// Edits the cached Windows Installer package of an installed product so its later uninstall
    /// runs with changed InstallExecuteSequence conditions.
    /// </summary>
    public class HandleCachedMsi
	{
        // Windows Installer API

        internal const uint ERROR_SUCCESS = 0;//Indicates successful completion of the requested operation.

        internal const uint MSIDBOPEN_READONLY = 0;//Uses read-only access. The database cannot be opened in direct mode if it has been built with a schema validation (transformable) catalog table. The contents of the database can be viewed and changed only through the engine functions.
        internal const uint MSIDBOPEN_TRANSACT = 1;//Uses read-write access; the database is persisted as a transacted storage object. The storage object must be opened in read-only and read/write modes.
        /// <summary>
        /// Direct mode writes changes straight into the cached package, so they take effect for the
        /// uninstall that reads it later.
        /// </summary>
        internal const uint MSIDBOPEN_DIRECT = 2;//Uses read-write access, but saves the database in its original format. Only use this mode when compatibility issues with previous versions of Windows Installer require the database to be written out in a non-transacted format.
        internal const uint MSIDBOPEN_CREATE = 3;//Creates a new read-write database as a transacted storage object; existing databases are overwritten.
        internal const uint MSIDBOPEN_CREATEDIRECT = 4;//Creates a new database in direct mode; existing databases are overwritten.

        #region DLLImports

        #region msiapi.dll
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiGetProductInfo(string product, string property, [Out] StringBuilder valueBuf, ref int len);
        #endregion

        #region msiquery.dll
        [DllImport("msi.dll", CharSet = CharSet.Unicode)] internal static extern uint MsiOpenDatabaseW([MarshalAs(UnmanagedType.LPWStr)] String szDatabasePath, UIntPtr szPersist, out UIntPtr phDatabase);
        [DllImport("msi.dll", CharSet = CharSet.Unicode)] internal static extern uint MsiDatabaseOpenViewW(UIntPtr hDatabase, [MarshalAs(UnmanagedType.LPWStr)] String szQuery, out UIntPtr phView);
        [DllImport("msi.dll", CharSet = CharSet.Unicode)] internal static extern uint MsiViewExecute(UIntPtr hView, UIntPtr hRecord);
        [DllImport("msi.dll", CharSet = CharSet.Unicode)] internal static extern uint MsiDatabaseCommit(UIntPtr hDatabase);
        [DllImport("msi.dll", CharSet = CharSet.Unicode)] internal static extern uint MsiCloseHandle(UIntPtr hSummaryInfo);
        #endregion
        #endregion

        #region Methods

        /// <summary>
        /// Get the OM cached MSI on local disk
        /// </summary>
        /// <param name="strProductCodeWithBraces"></param>
        /// <returns></returns>
        private string GetCatchedMSIPackagePath(string strProductCodeWithBraces)
        {
            StringBuilder strBPackage = new StringBuilder(512);
            // The buffer holds 512 characters, and len is in/out: MsiGetProductInfo writes back
            // the actual length, and a longer path makes the call fail.
            int iPackageLenght = 512;
            string strOMMSIFilePath = "";
            //Get MSI OM install package

            string strProperty = "LocalPackage";//OM 8.x

            // A nonzero result, whether the product is unknown or the buffer is too small, leaves
            // the path empty.
            if (MsiGetProductInfo(strProductCodeWithBraces, strProperty, strBPackage, ref iPackageLenght) == ERROR_SUCCESS)
            {
                strOMMSIFilePath = strBPackage.ToString();
                SetupLog.Info("Cached " + strProductCodeWithBraces + " package is located at " + strOMMSIFilePath);
            }
            else
            {
                SetupLog.Info("Could not find  product " + strProductCodeWithBraces);
            }

            return strOMMSIFilePath;
        }

        /// <summary>
        /// Change the OM 8.x MSI for it to uninstall OM services normally during silent uninstall
        /// 
        /// The OM default MSI does not stop OM services properly during silent uninstall
        /// </summary>
        /// <returns></returns>
        public bool ChangeUninstallOMServiceSequence(string strProductCodeWithBraces, out string strError)
        {
            bool bSucceeded = true;
            strError = "";

            try
            {
                string strMSIPackagePath = GetCatchedMSIPackagePath(strProductCodeWithBraces);
                UIntPtr hInstStoreSummary = UIntPtr.Zero;

                // A product that is not installed is not an error: there is nothing to patch, so
                // the method reports success.
                if (strMSIPackagePath.Length == 0)
                {
                    return bSucceeded;
                }

                if (!File.Exists(strMSIPackagePath))
                {
                    strError = "Could not find cached msi package on the target machine. " + Environment.NewLine + strMSIPackagePath + Environment.NewLine + "Please contact Northwind Software support.";
                    SetupLog.Info(strError);
                    bSucceeded = false;
                }
                else
                {
                    uint uiQueryResult = MsiOpenDatabaseW(strMSIPackagePath, (UIntPtr)MSIDBOPEN_DIRECT, out hInstStoreSummary);
                    if (uiQueryResult == ERROR_SUCCESS)
                    {

                        // Adding UPGRADEFROM62<>"true" keeps the service uninstall action from
                        // running when that property is set, and it runs only on a full removal
                        // that is not an upgrade or a patch.
                        string conditionValue = "REMOVE~=\"ALL\" AND (Not UPGRADINGPRODUCTCODE) AND (Not OLDPRODUCTS) AND (Not PATCH) AND UPGRADEFROM62<>\"true\"";
                        string propertyName1 = "UninstallOMServices";
                        // The condition value contains only double quotes, so wrapping it in
                        // single quotes gives a valid MSI SQL string literal.
                        string strQuery = string.Format("UPDATE InstallExecuteSequence SET Condition = '{0}' WHERE Action = '{1}'", conditionValue, propertyName1);


                        UIntPtr hView = UIntPtr.Zero;
                        // Results from opening the view, executing it, and committing are not
                        // checked; only the failure to open the database is logged.
                        MsiDatabaseOpenViewW(hInstStoreSummary, strQuery, out hView);
                        MsiViewExecute(hView, UIntPtr.Zero);
                        MsiDatabaseCommit(hInstStoreSummary);
                        MsiCloseHandle(hView);
                        MsiCloseHandle(hInstStoreSummary);

                    }
                    else
                    {
                        SetupLog.Warn("Failed to open MSI database " + strMSIPackagePath);
                        bSucceeded = false;
                    }

                    // The database is reopened for the second update because the first handle was
                    // closed after its commit.
                    uiQueryResult = MsiOpenDatabaseW(strMSIPackagePath, (UIntPtr)MSIDBOPEN_DIRECT, out hInstStoreSummary);
                    if (uiQueryResult == ERROR_SUCCESS)
                    {

                        // GetVariables_FromRegistry is also skipped when UPGRADEFROM62 is "true";
                        // with OLDPRODUCTS it needs UILevel 2, which is the no-UI level.
                        string conditionValue = "(PATCH OR REMOVE~=\"ALL\" OR UPGRADINGPRODUCTCODE OR (OLDPRODUCTS AND UILevel=2)) AND UPGRADEFROM62<>\"true\"";
                        string propertyName1 = "GetVariables_FromRegistry";
                        string strQuery = string.Format("UPDATE InstallExecuteSequence SET Condition = '{0}' WHERE Action = '{1}'", conditionValue, propertyName1);

                        UIntPtr hView = UIntPtr.Zero;
                        MsiDatabaseOpenViewW(hInstStoreSummary, strQuery, out hView);
                        MsiViewExecute(hView, UIntPtr.Zero);
                        MsiDatabaseCommit(hInstStoreSummary);
                        MsiCloseHandle(hView);
                        MsiCloseHandle(hInstStoreSummary);

                    }
                    else
                    {
                        SetupLog.Warn("Failed to open MSI database - 2 " + strMSIPackagePath); 
                        bSucceeded = false;
                    }

                }
            }
            catch (Exception Ex)
            {
                strError = "ChangeUninstallOMServiceConditionAndSequence() Exception:" + Environment.NewLine + Ex.Message + Environment.NewLine + "Please contact Northwind Software support.";
                SetupLog.Fatal(strError);
                bSucceeded = false;
            }


            return bSucceeded;
        }
        #endregion
    }
}
