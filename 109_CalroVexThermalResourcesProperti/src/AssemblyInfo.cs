using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing.Printing;




// Information about this assembly is defined by the following attributes.
// Change them to the values specific to your project.

[assembly: AssemblyTitle("CalroVex.Thermal.Common.ThermalResources")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("RETAIL")]
[assembly: AssemblyCompany("CalroVex")]
[assembly: AssemblyProduct("CalroVex.Thermal.Common.AppEngine")]
[assembly: AssemblyCopyright("Copyright (c) CalroVex - Northwind Holdings 2018")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// This sets the default COM visibility of types in the assembly to invisible.
// If you need to expose a type to COM, use [ComVisible(true)] on that type.
[assembly: ComVisible(false)]

// The assembly version has following format :
//
// Major.Minor.Build.Revision
//

[assembly: AssemblyVersion("6.1.0.641")]
