using System.Reflection;

namespace CalroVex.Utils
{
    /// <summary>
    /// The program's build version, as the assembly's file version gives it.
    /// </summary>
    public static class TRIOSVersionNumber
    {
        public new static string ToString()
        {
            var attribute = typeof(TRIOSVersionNumber).Assembly.GetCustomAttribute<AssemblyFileVersionAttribute>();
            return attribute != null ? attribute.Version : typeof(TRIOSVersionNumber).Assembly.GetName().Version.ToString();
        }
    }

    /// <summary>
    /// The version of the installed product, as the assembly's informational version gives it;
    /// the build version when the assembly has none.
    /// </summary>
    public static class TRIOSInstallerVersionNumber
    {
        public new static string ToString()
        {
            var attribute = typeof(TRIOSInstallerVersionNumber).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            return attribute != null ? attribute.InformationalVersion : TRIOSVersionNumber.ToString();
        }
    }
}
