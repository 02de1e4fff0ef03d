using System.Reflection;

// The setup's file version is the product version it installs (VersioningControl): the solution's
// product version, as 033's SolutionVersion and 046's MWComponentInfo give it.
[assembly: AssemblyTitle("MWInstallManager")]
[assembly: AssemblyVersion("23.3.0.20")]
[assembly: AssemblyFileVersion("23.3.0.20")]
