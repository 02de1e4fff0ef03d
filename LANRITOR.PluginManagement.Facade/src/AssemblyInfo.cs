using System;
using System.Reflection;
using System.Runtime.InteropServices;
using LANRITOR.PluginManagement.Facade;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("")]
[assembly: AssemblyCopyright("Copyright (C) 2023 Example Vendor")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Example Vendor")]
[assembly: AssemblyProduct("Managed Workplace")]
[assembly: AssemblyCulture("")]

[assembly: CLSCompliant(true)]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("2f216dfd-158f-49bc-90d5-822ac135f424")] 

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion(MWComponentInfo.MWComponentVersionMajor + 
                            "." + MWComponentInfo.MWComponentVersionMinor + 
                            "." + MWComponentInfo.MWComponentVersionPatch +
                            ".0")]
[assembly: AssemblyFileVersion(MWComponentInfo.MWComponentProductVersion)]
