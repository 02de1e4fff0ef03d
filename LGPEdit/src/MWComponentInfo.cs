/// <summary>
/// Build-time constants that describe the packaged executable: its identifier, description, package
/// type and version parts. The full product version joins major, minor, patch and revision, while
/// the package version leaves out the revision. A prerelease suffix is declared next to a
/// prerelease flag that is set to false.
/// </summary>
public static class MWComponentInfo
{
     public const string MWCompanyName = "Contoso Systems";
     public const string MWLegalCopyright = @"Copyright (C) 2019 Contoso Systems";
     public const string MWProductName = @"Managed Workplace";
     public const string MWComponentId = @"MW.OM.Patching.LocalGroupPolicyEditor";
     public const string MWComponentIdSuffix = @"";
     public const string MWComponentDescription = @"MW.OM.Patching.LocalGroupPolicyEditor";
     public const string MWComponentPackageType = @"exe";
     public const string MWComponentPrereleaseSuffix = @"rc";
     public const bool MWComponentIsPrerelease =  false;
     public const string MWComponentVersionMajor = @"1";
     public const string MWComponentVersionMinor = @"0";
     public const string MWComponentVersionPatch = @"0";
     public const string MWComponentRevision = @"4";
     public const string MWComponentProductVersion = @"1.0.0.4";
     public const string MWComponentPackageVersion = @"1.0.0";
}
