/*
 * Checks manifest comparison and manifest building at version 1. MakeManifest and Component
 * assemble manifests in memory so CompareManifests can be called directly. ManifestFile feeds
 * ManifestBuilderVersion1 a configuration built from an in-memory key set, giving every required
 * component the same version, file name pattern, checksum and force-reload flag. The tests read
 * per-component results back through TryGet and check each response's Ok flag and error code.
 */
using System;
using System.Collections.Generic;
using CalroVex.Rheology.ARES.Common.InstrumentAres;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestBuilder;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestComparer;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;
using Microsoft.Extensions.Configuration;
using Xunit;
using Version = CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models.Version;

namespace CalroVex.Tests.Firmware
{
    public class ManifestComparerTests
    {
        /// <summary>
        /// Keys each component by its own ComponentId. Dictionary.Add throws on a repeated key, so
        /// a call may pass each component id at most once. Instrument, date and the false flag are
        /// fixed, so only the version number and the components differ between manifests.
        /// </summary>
        static Manifest MakeManifest(uint version, params FirmwareComponent[] components)
        {
            var dictionary = new Dictionary<FirmwareComponents, FirmwareComponent>();
            foreach (FirmwareComponent component in components) dictionary.Add(component.ComponentId, component);
            return new Manifest(INSTRUMENTID.AresG3, new DateTime(2020, 1, 1), false, version,
                ImmutableDictionaryHelper.CreateImmutable(dictionary));
        }

        /// <summary>
        /// Every component has major version 1 and differs only in its minor part, so Core 1.2 on
        /// the client against Core 1.3 on the server makes the server newer. The file name is the
        /// component id followed by .bin, and both null arguments are left empty.
        /// </summary>
        static FirmwareComponent Component(FirmwareComponents id, byte minor, bool forceLoad) =>
            new FirmwareComponent(id, new Version(1, minor, 0, 0), id + ".bin", null, forceLoad, null);

        [Fact]
        public void EachComponentGetsItsUpdateStatus()
        {
            Manifest client = MakeManifest(1, Component(FirmwareComponents.Core, 2, true));
            Manifest server = MakeManifest(1, Component(FirmwareComponents.Core, 3, false),
                Component(FirmwareComponents.Touchscreen, 0, false));

            ManifestComparerResponse response = new ManifestComparerVersion1().CompareManifests(client, server);

            Assert.True(response.Ok);
            // The client's Core is 1.2 with force-load set, and the server's is 1.3 without it.
            // The delta is expected to report the newer server version and still carry a force
            // reload, though only the client's copy sets the flag.
            response.Data.ComponentDeltas.TryGet(FirmwareComponents.Core, out ComponentDelta core);
            Assert.Equal(UpdateStatus.ServerVersionNewer, core.UpdateStatus);
            Assert.True(core.ForceReload);
            // Touchscreen is only in the server manifest, so it is expected to be reported as
            // missing on the client, without a force reload.
            response.Data.ComponentDeltas.TryGet(FirmwareComponents.Touchscreen, out ComponentDelta touchscreen);
            Assert.Equal(UpdateStatus.ClientVersionMissing, touchscreen.UpdateStatus);
            Assert.False(touchscreen.ForceReload);
        }

        [Fact]
        public void UnsupportedManifestVersionIsAnErrorResponse()
        {
            // Both manifests have no components. The client's manifest version is 2 against the
            // server's 1, and the version-1 comparer is expected to answer with an
            // UnsupportedVersion error instead of a result.
            ManifestComparerResponse response = new ManifestComparerVersion1().CompareManifests(MakeManifest(2), MakeManifest(1));

            Assert.False(response.Ok);
            Assert.Equal(ManifestComparerErrors.UnsupportedVersion, response.Error.Code);
        }
        /// <summary>
        /// Lays the manifest out as configuration sections named header, versions, files,
        /// sha1checksums and forcereload, with the component key after the colon. Only the checksum
        /// text differs between calls.
        /// </summary>
        static IConfiguration ManifestFile(string checksum)
        {
            var values = new Dictionary<string, string>
            {
                ["header:version"] = "1",
                ["header:instrument"] = "AresG3",
                ["header:releasedate"] = "2020-03-04",
                ["header:instrumentRebootRequired"] = "true",
            };
            foreach (string key in ManifestV1Constants.REQUIRED_COMPONENT_KEYS)
            {
                values["versions:" + key] = "1.2.3.4";
                values["files:" + key] = key + ".bin";
                values["sha1checksums:" + key] = checksum;
                values["forcereload:" + key] = "false";
            }
            return new ConfigurationBuilder().AddInMemoryCollection(values).Build();
        }

        [Fact]
        public void ManifestIsBuiltFromItsFileAndAClientChecksumMustHoldTwentyBytes()
        {
            // Forty hex characters decode to twenty bytes, the size of a SHA-1 digest, so this
            // build is expected to succeed with a twenty-byte checksum on Core.
            ManifestBuilderResponse built = ManifestBuilderVersion1.BuildManifest(ManifestFile(new string('a', 40)), true);

            Assert.True(built.Ok);
            Assert.Equal(new DateTime(2020, 3, 4), built.Data.ReleaseDate);
            built.Data.FirmwareComponents.TryGet(FirmwareComponents.Core, out FirmwareComponent core);
            Assert.Equal(new Version(1, 2, 3, 4), core.Version);
            Assert.Equal(20, core.Checksum.Count);

            // Thirty-eight characters give only nineteen bytes, so the whole build is expected to
            // fail with InvalidFormat rather than produce a manifest with a short checksum.
            ManifestBuilderResponse shortChecksum = ManifestBuilderVersion1.BuildManifest(ManifestFile(new string('a', 38)), true);
            Assert.False(shortChecksum.Ok);
            Assert.Equal(ManifestBuilderErrors.InvalidFormat, shortChecksum.Error.Code);
        }
    }
}
