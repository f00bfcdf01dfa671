using System;
using System.Collections.Generic;
using CalroVex.Rheology.ARES.Common.InstrumentAres;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestComparer;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;
using Xunit;
using Version = CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models.Version;

namespace CalroVex.Tests.Firmware
{
    public class ManifestComparerTests
    {
        static Manifest MakeManifest(uint version, params FirmwareComponent[] components)
        {
            var dictionary = new Dictionary<FirmwareComponents, FirmwareComponent>();
            foreach (FirmwareComponent component in components) dictionary.Add(component.ComponentId, component);
            return new Manifest(INSTRUMENTID.AresG3, new DateTime(2020, 1, 1), false, version,
                ImmutableDictionaryHelper.CreateImmutable(dictionary));
        }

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
            response.Data.ComponentDeltas.TryGet(FirmwareComponents.Core, out ComponentDelta core);
            Assert.Equal(UpdateStatus.ServerVersionNewer, core.UpdateStatus);
            Assert.True(core.ForceReload);
            response.Data.ComponentDeltas.TryGet(FirmwareComponents.Touchscreen, out ComponentDelta touchscreen);
            Assert.Equal(UpdateStatus.ClientVersionMissing, touchscreen.UpdateStatus);
            Assert.False(touchscreen.ForceReload);
        }

        [Fact]
        public void UnsupportedManifestVersionIsAnErrorResponse()
        {
            ManifestComparerResponse response = new ManifestComparerVersion1().CompareManifests(MakeManifest(2), MakeManifest(1));

            Assert.False(response.Ok);
            Assert.Equal(ManifestComparerErrors.UnsupportedVersion, response.Error.Code);
        }
    }
}
