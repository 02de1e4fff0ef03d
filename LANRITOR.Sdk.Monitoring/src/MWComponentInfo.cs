/// <summary>
/// This class contains metadata directly from the SolutionInfo.cs,
/// via the SdkLibrary.nuspec file, to populate the built .nupkg file 
/// so that it is signed and has component information, as to whether 
/// it is a released version or not.
/// </summary>
public static class MWComponentInfo
{
    /// <summary>
    /// Gets the company name that is associated with the current component.
    /// </summary>
    public const string MWCompanyName = "Contoso Services";

    /// <summary>
    /// Gets the copyright information that is applied to the current 
    /// component.
    /// </summary>
    public const string MWLegalCopyright = "Copyright (C) 2023 Contoso Services";

    /// <summary>
    /// Gets the name of the product that this component is associated with,
    /// as would be seen in the Assembly's details, or NuGet Package Manager.
    /// </summary>
    public const string MWProductName = "Managed Workplace";

    /// <summary>
    /// Gets the ID portion of the component that is being used.
    /// </summary>
    public const string MWComponentId = "MW.Common.Sdk.Monitoring";

    /// <summary>
    /// Gets the ID portion of the package of the current component.
    /// </summary>
    public const string MWComponentIdSuffix = "";

    /// <summary>
    /// Gets the description of the current component.
    /// </summary>
    public const string MWComponentDescription = "Contains the types that support the Managed Workplace SDK.";

    /// <summary>
    /// Gets the package type of the component.  If nuspec, then 
    /// the component is actually a project based package type.
    /// If it is nupkg, it is a binary nuget type.
    /// </summary>
    public const string MWComponentPackageType = "nupkg";

    /// <summary>
    /// Gets the prerelease suffix for the component, relevant to 
    /// the values of <see cref="MWComponentIsPrerelease"/>. 
    /// </summary>
    public const string MWComponentPrereleaseSuffix = "rc";

    /// <summary>
    /// Gets a value indicating whether this build is considered part 
    /// of a prerelease version or not.
    /// </summary>
    public const bool MWComponentIsPrerelease = false;

    /// <summary>
    /// Gets the major portion of the component's version number.
    /// </summary>
    public const string MWComponentVersionMajor = "23";

    /// <summary>
    /// Gets the minor portion of the component's version number.
    /// </summary>
    public const string MWComponentVersionMinor = "3";

    /// <summary>
    /// Gets the patch portion of the component's version number.
    /// </summary>
    public const string MWComponentVersionPatch = "0";

    /// <summary>
    /// Gets the Revision portion of the component's version number,
    /// which is also the nuget build number.
    /// </summary>
    public const string MWComponentRevision = "23";

    /// <summary>
    /// Gets the component version number.
    /// </summary>
    public const string MWComponentProductVersion = "23.3.0.23";

    /// <summary>
    /// Gets the package version ID of the package defined by this component.
    /// </summary>
    public const string MWComponentPackageVersion = "23.3.0-rc.23";
}
