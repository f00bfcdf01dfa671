using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestComparer
{
    /// <summary>Defines the interface for a manifest comparer.
    /// </summary>
    public interface IManifestComparer
    {
        /// <summary>Compares two manifests.
        /// </summary>
        /// <param name="clientManifest">The client manifest.</param>
        /// <param name="serverManifest">The server manifest.</param>
        ManifestComparerResponse CompareManifests(Manifest clientManifest, Manifest serverManifest);
    }
}
