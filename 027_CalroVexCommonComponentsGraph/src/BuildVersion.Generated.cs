using System.Reflection;

[assembly: AssemblyVersion("6.1.0.641")]
[assembly: AssemblyFileVersion("6.1.0.641")]
[assembly: AssemblyInformationalVersion("6.1.0-dev")]
