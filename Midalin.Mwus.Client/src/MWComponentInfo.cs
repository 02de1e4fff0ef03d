/// <summary>
///  This class is handling the build id components
/// </summary>
public static class MWComponentInfo
{
    public const string MWCompanyName = "Contoso Software";
    public const string MWLegalCopyright = "Copyright (C) 2023 Contoso Software";
    public const string MWProductName = "Managed Workplace";
    public const string MWComponentId = "MW.PS.PatchServer.Client";
    public const string MWComponentIdSuffix = "";
    public const string MWComponentDescription = "MW.PS.PatchServer.Client";
    public const string MWComponentPackageType = "nupkg";

    public const string MWComponentPrereleaseSuffix = "rc";
    public const bool MWComponentIsPrerelease = false;

    /// <summary>
    /// The version parts are strings so that the const expressions below can join them at compile
    /// time.
    /// </summary>
    public const string MWComponentVersionMajor = "23";
    public const string MWComponentVersionMinor = "3";
    public const string MWComponentVersionPatch = "0";
    public const string MWComponentRevision = "258";

    /// <summary>
    /// Joins the parts with dots, so 23, 3, 0 and 258 give 23.3.0.258.
    /// </summary>
    public const string MWComponentProductVersion = MWComponentVersionMajor + "." + MWComponentVersionMinor + "." + MWComponentVersionPatch + "." + MWComponentRevision;
    /// <summary>
    /// Puts the prerelease suffix and revision after a hyphen, so the current values give
    /// 23.3.0-rc.258.
    /// </summary>
    public const string MWComponentPackageVersion = MWComponentVersionMajor + "." + MWComponentVersionMinor + "." + MWComponentVersionPatch + "-" + MWComponentPrereleaseSuffix + "." + MWComponentRevision;
}
