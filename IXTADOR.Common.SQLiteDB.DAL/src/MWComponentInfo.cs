/// <summary>
/// Compile-time constants that give this component's company, product and component identity,
/// package type, prerelease settings and version parts. The product version string joins the major,
/// minor, patch and revision parts, and the package version uses the first three. Because they are
/// const, referencing assemblies copy the values when they compile.
/// </summary>
public static class MWComponentInfo
{
    public const string MWCompanyName = "Contoso Software";
    public const string MWLegalCopyright = "Copyright (C) 2023 Contoso Software";
    public const string MWProductName = "Managed Workplace";

    public const string MWComponentId = "MW.Common.SQLiteDB.DAL";
    public const string MWComponentIdSuffix = "";
    public const string MWComponentDescription = "MW.Common.SQLiteDB.DAL";

    public const string MWComponentPackageType = "nupkg";
    public const string MWComponentPrereleaseSuffix = "rc";
    public const bool MWComponentIsPrerelease = false;
    public const string MWComponentVersionMajor = "2";
    public const string MWComponentVersionMinor = "0";
    public const string MWComponentVersionPatch = "2";
    public const string MWComponentRevision = "24";

    public const string MWComponentProductVersion = "2.0.2.24";
    public const string MWComponentPackageVersion = "2.0.2";
}
