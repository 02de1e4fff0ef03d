using System;

/// <summary>
/// Centralized component version, product version and package version info for all MW components
/// AssemblyInfo.cs will now use properties from here rather than hardcode MW version
/// </summary>
public static class MWComponentInfo
{
    // Do not change this. Company name for ALL MW release components.
    public const string MWCompanyName = "Northwind Partners";
    // Do not change this. Copyright notice for ALL MW release components.
    public const string MWLegalCopyright = "Copyright (C) 2019 Northwind Partners";
    // Do not change this. Always "Managed Workplace" for ALL MW release components.
    public const string MWProductName = "Managed Workplace";
    // Do not change this. This is a fixed id for internal use to identify this released component.
    // Pattern is MW.Install.$(root dir name)(unless proj name is different, then $(proj name))
    public const string MWComponentId  = "MW.Install.MWConfigUpdater";
    // Do not change this. This is a fixed id for internal use if released component requires a suffix and must remain id independent of versions.
    public const string MWComponentIdSuffix = "";
    // Do not change this. This is a fixed release description
    public const string MWComponentDescription = MWComponentId;
    // Do not change this. This is a field value to specify a component package type.
    // Currently available choices for field package component types "full_component_install" and "component_package-patch"
    public const string MWComponentPackageType = "";
    // Do not change this. For indicate component(s) is pre-release if MWComponentIsPrerelease is true
    public const string MWComponentPrereleaseSuffix = "rc";
    // Do not change this. 
    // TRUE for Nightly/TeamDev build
    // FALSE for formal release build or SP/CP build
    public const bool MWComponentIsPrerelease = false;
    // Do not change this. This is the MW Version Major portion.
    public const string MWComponentVersionMajor = "10";
    // Do not change this. This is the MW Version Minor portion.
    public const string MWComponentVersionMinor = "0";
    // Do not change this. This is the MW Version Patch level.
    public const string MWComponentVersionPatch = "0";
    // Do not change this. This is the 4th version number not to be confused with product version or package version. Revision is never part of Semantic Version
    // For Release build this must be set to the build tagname
    public const string MWComponentRevision = "10";

    // Do not change this. This is derived from the major, minor, build and revision quantities.
    public const string MWComponentProductVersion = "10.0.0.10"; 

    // Do not change this. This is derived from the major, minor and build quantities.
    // For nuget Nightly and Prerelease package versions supported by nuget,. see https://learn.microsoft.com/en-us/nuget/concepts/package-versioning 
    // e.g. <major>.<minor>.<revision>-<prerelease>+<metadata>
    // Nuget does not use 4 part version info.
    public const string MWComponentPackageVersion = "10.0.0"; 
}
