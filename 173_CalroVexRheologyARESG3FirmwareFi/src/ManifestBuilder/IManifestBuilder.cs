namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestBuilder
{
    /// <summary>Defines the interface for a manifest builder.
    /// </summary>
    public interface IManifestBuilder
    {
        /// <summary>Builds a client manifest.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        ManifestBuilderResponse BuildClientManifest(Microsoft.Extensions.Configuration.IConfiguration configuration);
        /// <summary>Builds a server manifest.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        ManifestBuilderResponse BuildServerManifest(Microsoft.Extensions.Configuration.IConfiguration configuration);
    }
}
