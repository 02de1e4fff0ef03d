/// <summary>
/// Holds constant metadata describing this component: identity, description, package type and
/// version parts. The combined product version string joins major, minor, patch and revision with
/// dots, and the package version joins the first three; both are written out separately and must be
/// kept in step.
/// </summary>
public static class MWComponentInfo
{
    public const string MWCompanyName = "Northwind Systems";
    public const string MWLegalCopyright = "Copyright (C) 2019 Northwind Systems";
	public const string MWProductName = "Managed Workplace";
    public const string MWComponentId = "IXTADOR.Common.Encryption";
	public const string MWComponentIdSuffix = "";
	public const string MWComponentDescription = "IXTADOR.Common.Encryption";
    public const string MWComponentPackageType = "nupkg";
    public const string MWComponentPrereleaseSuffix = "rc";
    public const bool MWComponentIsPrerelease = false;
    public const string MWComponentVersionMajor = "1";
    public const string MWComponentVersionMinor = "0";
    public const string MWComponentVersionPatch = "0";
    public const string MWComponentRevision = "10";
    public const string MWComponentProductVersion = "1.0.0.10";
    public const string MWComponentPackageVersion = "1.0.0";
}
