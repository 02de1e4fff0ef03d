/// <summary>
/// Holds compile-time constants that describe this library's product, component and package
/// identity.
/// </summary>
public static class MWComponentInfo
{
    public const string MWCompanyName = "Northwind Software";
    public const string MWLegalCopyright = "Copyright (C) 2019 Northwind Software";
    public const string MWProductName = "Managed Workplace";
    public const string MWComponentId = "MW.Common.AutoUpdate";
    public const string MWComponentDescription = "Provides classes and interfaces to interact with the Update Center Server to receive component and product updates, as well as keeping users informed with MW Wire messages.";
    public const string MWComponentPackageType = "nupkg";
    public const string MWComponentPrereleaseSuffix = "rc";
    public const bool MWComponentIsPrerelease = false;
    public const string MWComponentVersionMajor = "12";
    public const string MWComponentVersionMinor = "0";
    public const string MWComponentVersionPatch = "0";
    public const string MWComponentRevision = "6";
    public const string MWComponentProductVersion = "12.0.0.6";
    public const string MWComponentPackageVersion = "12.0.0";
}
