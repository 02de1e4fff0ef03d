///<summary>
/// Defines structural components of the assembly version -
/// typically used in assembly linking.
/// </summary>
public static class MWComponentInfo
{
    public const string MWCompanyName = "Northwind Systems";
    public const string MWLegalCopyright = "Copyright (C) 2019 Northwind Systems";
    public const string MWProductName = "Managed Workplace";

    public const string MWComponentId = "MW.Common.Sdk";
    public const string MWComponentIdSuffix = "";
    public const string MWComponentDescription = "Contains the types that support the Managed Workplace SDK.";
    public const string MWComponentPackageType = "nupkg";
    /// <summary>
    /// Appended only when MWComponentIsPrerelease is true.
    /// </summary>
    public const string MWComponentPrereleaseSuffix = "rc"; //Used for a preview release only.
    public const bool MWComponentIsPrerelease = false;

    public const string MWComponentVersionMajor = "23"; //Main version
    public const string MWComponentVersionMinor = "3"; //Release version
    public const string MWComponentVersionPatch = "0"; //Patch version
    public const string MWComponentRevision = "20"; //Build number

    public const string MWComponentProductVersion = MWComponentVersionMajor + "." + MWComponentVersionMinor + "." + MWComponentVersionPatch + "." + MWComponentRevision;
    /// <summary>
    /// Gives "23.3.0" while MWComponentIsPrerelease is false, and "23.3.0-rc" when it is true.
    /// </summary>
    public const string MWComponentPackageVersion = MWComponentVersionMajor + "." + MWComponentVersionMinor + "." + MWComponentVersionPatch + (MWComponentIsPrerelease ? "-" + MWComponentPrereleaseSuffix : "");
}
