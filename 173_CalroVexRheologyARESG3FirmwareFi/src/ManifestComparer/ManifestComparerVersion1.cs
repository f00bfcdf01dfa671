/*
 * Checks that both manifests use format version 1 and target the AresG3 instrument, and returns an
 * error response for the first check that fails. Once both pass, it walks every value of the
 * FirmwareComponents enum and looks that component up in each manifest. It pairs the two versions
 * into a ComponentDelta whose status comes from CalculateUpdateStatus. The deltas are collected in
 * a working dictionary, turned into an immutable one and returned with both manifests inside a
 * ManifestDelta.
 */
using System;
using System.Collections.Generic;
using CalroVex.Rheology.ARES.Common.InstrumentAres;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestComparer;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;
using Version = CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models.Version;


namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestComparer
{
    /// <summary>
    /// Class ManifestComparerVersion1.
    /// </summary>
    public sealed class ManifestComparerVersion1 : IManifestComparer
    {
        /// <summary>
        /// A manifest whose Version differs from this is rejected with UnsupportedVersion before
        /// any component is examined.
        /// </summary>
        public const int SUPPORTED_VERSION = 1;
        public const INSTRUMENTID SUPPORTED_INSTRUMENT = INSTRUMENTID.AresG3;

        /// <summary>
        /// Compares the manifests.
        /// </summary>
        /// <param name="clientManifest">The client manifest.</param>
        /// <param name="serverManifest">The server manifest.</param>
        /// <returns>ManifestComparerResponse.</returns>
        public ManifestComparerResponse CompareManifests(Manifest clientManifest, Manifest serverManifest)
        {
            // Null manifests throw; every other problem is reported through the returned response
            // instead.
            if (clientManifest == null) throw new ArgumentNullException(nameof(clientManifest));
            if (serverManifest == null) throw new ArgumentNullException(nameof(serverManifest));

            // Validate the manifests individually.
            if (clientManifest.Version != SUPPORTED_VERSION)
            {
                // Checks run in a fixed order: client version, server version, client instrument,
                // then server instrument, so only the first failure is reported. For example, a
                // client manifest with version 2 gives the detail "clientManifest.Version: 2 must
                // be 1".
                return new ManifestComparerResponse(ManifestComparerErrors.UnsupportedVersion,
                    string.Format("{0}.{1}: {2} must be {3}",
                        nameof(clientManifest),
                        nameof(clientManifest.Version),
                        clientManifest.Version,
                        SUPPORTED_VERSION));
            }

            if (serverManifest.Version != SUPPORTED_VERSION)
            {
                return new ManifestComparerResponse(ManifestComparerErrors.UnsupportedVersion,
                    string.Format("{0}.{1}: {2} must be {3}",
                        nameof(serverManifest),
                        nameof(serverManifest.Version),
                        serverManifest.Version,
                        SUPPORTED_VERSION));
            }

            if (clientManifest.Instrument != SUPPORTED_INSTRUMENT)
            {
                return new ManifestComparerResponse(ManifestComparerErrors.UnsupportedInstrument,
                    string.Format("{0}.{1}: {2} must be {3}",
                        nameof(clientManifest),
                        nameof(clientManifest.Instrument),
                        clientManifest.Instrument,
                        SUPPORTED_INSTRUMENT));
            }

            if (serverManifest.Instrument != SUPPORTED_INSTRUMENT)
            {
                return new ManifestComparerResponse(ManifestComparerErrors.UnsupportedInstrument,
                    string.Format("{0}.{1}: {2} must be {3}",
                        nameof(serverManifest),
                        nameof(serverManifest.Instrument),
                        serverManifest.Instrument,
                        SUPPORTED_INSTRUMENT));
            }

            // Process the individual components.
            IDictionary<FirmwareComponents, ComponentDelta> workComponents = new Dictionary<FirmwareComponents, ComponentDelta>();

            // The loop runs over the enum rather than over either manifest's components, so every
            // known component gets a delta even when neither manifest lists it.
            foreach (FirmwareComponents fwc in Enum.GetValues(typeof(FirmwareComponents)))
            {
                // The TryGet result is ignored. A component absent from the manifest leaves
                // clientComponent null, the null-conditional turns that into a null version, and
                // CalculateUpdateStatus then reports it as missing.
                clientManifest.FirmwareComponents.TryGet(fwc, out FirmwareComponent clientComponent);
                Version clientVersion = clientComponent?.Version;

                serverManifest.FirmwareComponents.TryGet(fwc, out FirmwareComponent serverComponent);
                Version serverVersion = serverComponent?.Version;

                ComponentDelta componentDelta =
                    new ComponentDelta(fwc,
                    clientVersion,
                    serverVersion,
                    CalculateUpdateStatus(clientVersion, serverVersion),
                    clientComponent?.ForceLoad ?? false);

                workComponents.Add(fwc, componentDelta);
            }

            Immutable2.IImmutableDictionary<FirmwareComponents, ComponentDelta> componentDeltas = ImmutableDictionaryHelper.CreateImmutable(workComponents);

            return new ManifestComparerResponse(new ManifestDelta(clientManifest, serverManifest, componentDeltas));
        }

        /// <summary>
        /// Calculates the update status.
        /// </summary>
        /// <param name="clientVersion">The client version.</param>
        /// <param name="serverVersion">The server version.</param>
        /// <returns>Update status enum.</returns>
        public static UpdateStatus CalculateUpdateStatus(Version clientVersion, Version serverVersion)
        {
            // Both-null must be tested first, or the next line would report it as
            // ClientVersionMissing. The null checks also ensure CompareTo is never called on a
            // null client version.
            if (clientVersion == null && serverVersion == null) return UpdateStatus.ClientAndServerVersionMissing;
            if (clientVersion == null) return UpdateStatus.ClientVersionMissing;
            if (serverVersion == null) return UpdateStatus.ServerVersionMissing;

            // Only the sign of CompareTo is used: zero means equal, positive means the client is
            // newer, and negative means the server is newer.
            int isEqual = clientVersion.CompareTo(serverVersion);

            if (isEqual == 0) return UpdateStatus.ClientSeverVersionEqual;
            if (isEqual > 0) return UpdateStatus.ClientVersionNewer;
            return UpdateStatus.ServerVersionNewer;
        }
    }
}
