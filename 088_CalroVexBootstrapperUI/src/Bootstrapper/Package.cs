/*
 * Plain data holder for a package's name, its version string and its current Burn package state,
 * with no behavior of its own.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace CalroVex.BootstrapperUI.Bootstrapper
{
    public sealed class Package
    {
        public string PackageName { get; set; }
        public PackageState PackageCurrentState { get; set; }
        public string Version { get; set; }
    }
}
