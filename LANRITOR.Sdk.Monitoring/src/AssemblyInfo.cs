using System.Reflection;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("Contoso Services Managed Workplace SDK - Monitoring")]
[assembly: AssemblyDescription("Contains the types that support the Managed Workplace SDK.")]
[assembly: AssemblyCompany("Contoso Services")]
[assembly: AssemblyProduct("Managed Workplace")]
[assembly: AssemblyCopyright("Copyright (C) 2023 Contoso Services")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("23.3.0.0")]
[assembly: AssemblyFileVersion("23.3.0.23")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("LANRITOR.PluginManagement.Monitoring.AddInSideAdapterV2")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Midalin.MW.OM.MWExpertSystem.Business")]
