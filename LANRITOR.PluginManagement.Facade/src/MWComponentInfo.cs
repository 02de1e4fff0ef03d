/// <summary>
/// These constants feed the assembly attributes, so they must be compile-time constants.
/// </summary>
public static class MWComponentInfo {
    public const string MWCompanyName =                    "Example Vendor";
    public const string MWLegalCopyright =                 "Copyright (C) 2023 Example Vendor";
    public const string MWProductName =                    "Managed Workplace";

    public const string MWComponentId =                    "MW.Common.PluginManagement.Facade";
    public const string MWComponentIdSuffix =              "";
    public const string MWComponentDescription =           "MW.Common.PluginManagement.Facade";
    public const string MWComponentPackageType =           "nupkg";

    public const string MWComponentPrereleaseSuffix =      "rc";
    public const bool   MWComponentIsPrerelease =          false;

    /// <summary>
    /// Major, minor and patch make up AssemblyVersion, with the revision fixed at 0, giving
    /// 23.3.0.0.
    /// </summary>
    public const string MWComponentVersionMajor =          "23";
    public const string MWComponentVersionMinor =          "3";
    public const string MWComponentVersionPatch =          "0";
    public const string MWComponentRevision =              "11";
  
    /// <summary>
    /// Keep this equal to major.minor.patch.revision, which here is 23.3.0.11.
    /// </summary>
    public const string MWComponentProductVersion =        "23.3.0.11";
    /// <summary>
    /// This is the prerelease form with the "rc" suffix and revision 11.
    /// </summary>
    public const string MWComponentPackageVersion =        "23.3.0-rc.11";
}
