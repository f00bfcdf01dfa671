// Compiled at run time, with the experiment classes, by iiAccessor.CompileInstrumentClasses into the
// instrument's interface assembly (not part of the main build; embedded as
// CalroVex.Thermal.Discovery.ThermalGeneral.RuntimeAssemblyInfo.cs).
using System.Reflection;

[assembly: AssemblyTitle("Discovery thermal instrument interface classes")]
[assembly: AssemblyVersion("1.0.0.0")]
