/*
 * Fixed file and directory names for installer packages: primary and secondary archives, setup
 * MSIs, hotfix executables and extra tool zips. Several archive names are built from their
 * directory names, so renaming a directory field also renames its archive.
 */
namespace LANRITOR.Common.OMInstall
{
    public class OMPackageNameString
    {
        //Primary
        public static string InstallManagerPrimaryFileName = "MWSetupPrimary.7z";

        //Secondary directory
        public static string OML_SecondaryDir = "OMLSetup";
        public static string OML_HFSecondaryDir = "OMLHotfix";
        public static string OM_SecondaryDir = "OMSetup";
        public static string OM_HFSecondaryDir = "OMHotfix";
        public static string SA_SecondaryDir = "SASetup";
        public static string CC_SecondaryDir = "CCSetup";

        /// <summary>
        /// Each archive name is its directory name plus an extension, e.g. OMLSetup becomes
        /// OMLSetup.7z. Static initializers run in text order, so the directory fields must stay
        /// above these lines or their null values would yield just ".7z".
        /// </summary>
        public static string OML_SecondaryFileName_7z = OML_SecondaryDir + ".7z";
        public static string OML_HFSecondaryFileName_7z = OML_HFSecondaryDir + ".7z";
        public static string OM_SecondaryFileName_7z = OM_SecondaryDir + ".7z";
        public static string OM_HFSecondaryFileName_7z = OM_HFSecondaryDir + ".7z";
        public static string SA_SecondaryFileName_zip = SA_SecondaryDir + ".zip";

        public static string VelrarenAgent_SecondaryFileName_7z_Name = "VelrarenBusinessAgent.7z";

        public static string OML_Setup_MSI_Name = "OMLSetup.msi";
        /// <summary>
        /// The OML, OM and MacDM hotfix executable fields all hold OMHotfix.exe.
        /// </summary>
        public static string OML_Hotfix_EXE_Name = "OMHotfix.exe";
        public static string OM_Setup_MSI_Name = "Obsavio RMM Onsite Manager.msi";
        public static string OM_Hotfix_EXE_Name = "OMHotfix.exe";
        public static string SASetup_MSI_Name = "MWSupportAssistant.msi";
        /// <summary>
        /// Aliases the secondary archive name, so this setup file name is the .7z archive itself
        /// rather than an MSI.
        /// </summary>
        public static string VelrarenAgentSetup_7z_Name = VelrarenAgent_SecondaryFileName_7z_Name;

        public static string MacDM_PrimaryDir = "MacDMSetup";
        public static string MacDMSetup_Package_Name = "MacDMSetup.pkg";
        public static string MacDM_PrimaryFileName_zip = MacDM_PrimaryDir + ".zip";


        public static string MacDM_HFPrimaryDir = "MacDMHotfix";
        public static string MacDM_Hotfix_EXE_Name = "OMHotfix.exe";
        /// <summary>
        /// Unlike the secondary archives, this zip name and the diagnostic collector zip name are
        /// literals rather than derived from their directory fields.
        /// </summary>
        public static string MacDM_HFPrimaryFileName_zip = "MacDM_Hotfix_PrimaryInstaller.zip";

        public static string DiagnosticCollector_PrimaryDir = "DiagnosticCollector";
        public static string DiagnosticCollector_Exe_Name = "MWDiagnosticCollector.exe";
        public static string DiagnosticCollector_PrimaryFileName_zip = "MWDiagnosticCollector.zip";
    }
}
