/*
 * Checks a local firmware package against an instrument and pushes the parts that need changing.
 * GetManifestDeltaAsync fetches the client manifest, then the server manifest, then compares them
 * into a ManifestDelta. UpdateFirmwareAsync turns that delta into a list of client components
 * using a filter (ShouldUploadComponent by default). The list overload then connects a firmware
 * link, sends the client manifest as text, uploads and applies each component in a fixed order,
 * and finalizes. Every stage draws on one time budget, and most failures come back as error-coded
 * responses rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestComparer;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestFactory;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareTransport;
using static System.String;
using static CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.ManifestV1Constants;
using static CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models.Version;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager
{
    /// <summary>
    /// Holds only its injected dependencies and folder path between calls; the transport and link
    /// for an update are created and disposed within each call to the list-taking
    /// UpdateFirmwareAsync.
    /// </summary>
    public sealed class FirmwareManagerVersion1 : IFirmwareManager, IDisposable
    {
        /// <summary>
        /// SerializeManifest refuses any manifest whose Version differs from this, so only version
        /// 1 manifests can be uploaded.
        /// </summary>
        public const Int32 SUPPORTED_VERSION = 1;
        /// <summary>
        /// Used by both AppendLine helpers, so serialized manifests use a bare line feed as the
        /// line ending on every platform.
        /// </summary>
        public const Char NEW_LINE = '\n';

        /// <summary>
        /// SerializeManifest looks up each manifest component here to get the key written on that
        /// component's line in every section. For example, Core is written as "core_package = ..."
        /// under [versions], [files] and the other sections.
        /// </summary>
        public static readonly IImmutableDictionary<FirmwareComponents, String>
            COMPONENT_KEY_NAME_MAP = ImmutableDictionary<FirmwareComponents, String>
            .Create(new AssociativeEntry<FirmwareComponents, String>[]
            {
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.Core,
                    "core_package"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.Touchscreen,
                    "touchscreen"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicPersonality,
                    "dsPicPersonality"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicLowerPrtD, "D_LowerPRT"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicUpperPrtE, "E_UpperPRT"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicEnvEhpG, "G_EnvironmentEHP"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicFcoPrtH, "H_FcoPRT"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicGpibI,
                    "I_GPIBInterface"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicPowerCtrlQ,
                    "Q_PowerCtrl"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicSuperchargerCtrlR,
                    "R_SuperchargerCtrl"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicFcoPhaseFireCtrlS,
                    "S_FcoPhaseFireCtrl"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicExtBox0J, "J_ExtBox0"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicExtBox1K, "K_ExtBox1"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicExtBox2L, "L_ExtBox2"),
                new AssociativeEntry<FirmwareComponents, String>(FirmwareComponents.PicExtBox3M, "M_ExtBox3"),
            });

        /// <summary>
        /// Upload order used by SortFirmwareComponents: lower numbers are sent first. Core (1) goes
        /// first and PicPowerCtrlQ (15) goes last, even though PicPowerCtrlQ sits in the middle of
        /// the key-name map. Because the sort joins on this map, a component with no entry here is
        /// left out of the upload.
        /// </summary>
        public static readonly IImmutableDictionary<FirmwareComponents, UInt32>
            COMPONENT_SORT_ORDER_MAP = ImmutableDictionary<FirmwareComponents, UInt32>
            .Create(new AssociativeEntry<FirmwareComponents, UInt32>[]
            {
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.Core, 1),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.Touchscreen, 2),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicPersonality, 3),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicLowerPrtD, 4),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicUpperPrtE, 5),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicEnvEhpG, 6),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicFcoPrtH, 7),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicGpibI, 8),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicSuperchargerCtrlR, 9),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicFcoPhaseFireCtrlS, 10),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicExtBox0J, 11),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicExtBox1K, 12),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicExtBox2L, 13),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicExtBox3M, 14),
                new AssociativeEntry<FirmwareComponents, UInt32>(FirmwareComponents.PicPowerCtrlQ, 15),
            });

        /// <summary>
        /// Creates a fresh transport for each update run; the transport is disposed when that run
        /// ends.
        /// </summary>
        private readonly IFirmwareTransportFactory _firmwareTransportFactory;
        /// <summary>
        /// Connects a link over the transport; all manifest, component and finalize calls during an
        /// update go through that link.
        /// </summary>
        private readonly IFirmwareLinkFactory _firmwareLinkFactory;
        private readonly IManifestFactory _manifestFactory;
        private readonly IManifestComparer _manifestComparer;

        private readonly IFileProvider _fileProvider;
        /// <summary>
        /// Base folder that each component's File name is joined to when its firmware bytes are
        /// read.
        /// </summary>
        private readonly String _firmwareFolderPath;
        /// <summary>
        /// Each public async entry point creates its own helper from this factory to track the
        /// remaining time budget across its stages.
        /// </summary>
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;

        /// <summary>
        /// Set by Dispose(Boolean) so that repeated Dispose calls change nothing further.
        /// </summary>
        private Boolean _isDisposed;

        /// <summary>
        /// Raised directly for the manifest and finalize stages, with default(FirmwareComponents)
        /// as the component. The link's per-component progress is also relayed through this event.
        /// </summary>
        public event EventHandler<ComponentProgress> ComponentProgressUpdate;

        /// <summary>
        /// Every dependency, including the folder path, must be non-null or an
        /// ArgumentNullException is thrown. An empty folder path is accepted.
        /// </summary>
        public FirmwareManagerVersion1(IFirmwareTransportFactory firmwareTransportFactory,
            IFirmwareLinkFactory firmwareLinkFactory, IManifestFactory manifestFactory, IManifestComparer manifestComparer,
            IFileProvider fileProvider, String firmwareFolderPath, ITimeoutHelperFactory timeoutHelperFactory)
        {
            _firmwareTransportFactory = firmwareTransportFactory ?? throw new ArgumentNullException(nameof(firmwareTransportFactory));
            _firmwareLinkFactory = firmwareLinkFactory ?? throw new ArgumentNullException(nameof(firmwareLinkFactory));
            _manifestFactory = manifestFactory ?? throw new ArgumentNullException(nameof(manifestFactory));
            _manifestComparer = manifestComparer ?? throw new ArgumentNullException(nameof(manifestComparer));
            _fileProvider = fileProvider ?? throw new ArgumentNullException(nameof(fileProvider));
            _firmwareFolderPath = firmwareFolderPath ?? throw new ArgumentNullException(nameof(firmwareFolderPath));
            _timeoutHelperFactory = timeoutHelperFactory ?? throw new ArgumentNullException(nameof(timeoutHelperFactory));
        }

        /// <summary>
        /// Runs three stages in order: client manifest, server manifest, then comparison. Each
        /// failing stage maps to its own error code, with the stage's error text attached. Only
        /// TimeoutException and OperationCanceledException are converted to codes; any other
        /// exception propagates to the caller.
        /// </summary>
        public async Task<ManifestDeltaResponse> GetManifestDeltaAsync(Int32 timeoutMs,
            CancellationToken cancellationToken)
        {
            try
            {
                ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);
                // This check runs before each stage. Any TimeoutException or
                // OperationCanceledException raised during the stages is turned into a Timeout or
                // Cancelled response by the catch blocks at the end.
                AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                // Each request gets only what is left of the budget. For example, with 30000 ms
                // and 12000 ms spent on the client manifest, the server request gets about 18000
                // ms.
                ManifestFactoryResponse clientManifestResponse =
                    await _manifestFactory.GetClientManifestAsync(
                        timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);
                if (!clientManifestResponse.Ok)
                {
                    return new ManifestDeltaResponse(ManifestDeltaErrorCodes.ManifestFactoryClient,
                        clientManifestResponse.Error.ToString());
                }

                Manifest clientManifest = clientManifestResponse.Data;

                AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);
                ManifestFactoryResponse serverManifestResponse =
                    await _manifestFactory.GetServerManifestAsync(
                        timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);
                if (!serverManifestResponse.Ok)
                {
                    return new ManifestDeltaResponse(ManifestDeltaErrorCodes.ManifestFactoryServer,
                        serverManifestResponse.Error.ToString());
                }

                Manifest serverManifest = serverManifestResponse.Data;

                AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);
                // The comparison is synchronous and takes no budget argument; the time check just
                // above is the last chance to stop before it runs.
                ManifestComparerResponse manifestComparerResponse = _manifestComparer
                    .CompareManifests(clientManifest, serverManifest);
                if (!manifestComparerResponse.Ok)
                {
                    return new ManifestDeltaResponse(ManifestDeltaErrorCodes.ManifestCompare,
                        manifestComparerResponse.Error.ToString());
                }

                // On success the delta carries the comparer's data, which callers pass to
                // UpdateFirmwareAsync.
                return new ManifestDeltaResponse(manifestComparerResponse.Data);
            }
            catch (TimeoutException)
            {
                return new ManifestDeltaResponse(ManifestDeltaErrorCodes.Timeout);
            }
            catch (OperationCanceledException)
            {
                return new ManifestDeltaResponse(ManifestDeltaErrorCodes.Cancelled);
            }
        }

        /// <summary>
        /// Uses ShouldUploadComponent as the filter, so only components that are forced or newer on
        /// the client side, with both versions known, are sent.
        /// </summary>
        public Task<UpdateFirmwareResponse> UpdateFirmwareAsync(ManifestDelta manifestDelta, 
            Int32 timeoutMs, CancellationToken cancellationToken)
        {
            return UpdateFirmewareAsync(manifestDelta, ShouldUploadComponent, timeoutMs, cancellationToken);
        }

        /// <summary>
        /// Builds the list of components to send, then delegates to the list overload. This method
        /// is not async, so a null delta or a null filter throws straight to the caller instead of
        /// being returned as an error response. The timeout helper created here only measures the
        /// time spent building the list; the list overload creates its own helper from the
        /// remaining value.
        /// </summary>
        public Task<UpdateFirmwareResponse> UpdateFirmewareAsync(
            ManifestDelta manifestDelta, Func<ComponentDelta, Boolean> firmwareComponentNeedsToBeUploaded,
            Int32 timeoutMs, CancellationToken cancellationToken)
        {
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);
            Manifest clientManifest = manifestDelta.ClientManifest;

            List<FirmwareComponent> listOfComponentsToUpdate = new List<FirmwareComponent>();

            foreach (AssociativeEntry<FirmwareComponents, ComponentDelta> componentDeltasEntry in manifestDelta
                .ComponentDeltas)
            {
                // The filter sees the whole ComponentDelta, so a custom predicate can decide on
                // versions, force flags or update status.
                if (firmwareComponentNeedsToBeUploaded(componentDeltasEntry.Value))
                {
                    // The component id is taken from the delta value itself, not from the entry
                    // key.
                    FirmwareComponents firmwareComponentKey = componentDeltasEntry.Value.FirmwareComponent;
                    // The component sent is the client manifest's entry, so its File, Version and
                    // Checksum describe the local package, not the server.
                    FirmwareComponent firmwareComponent = clientManifest.FirmwareComponents.Get(firmwareComponentKey);
                    listOfComponentsToUpdate.Add(firmwareComponent);
                }
            }

            IImmutableList<FirmwareComponent> componentsToUpdate = ImmutableList<FirmwareComponent>
                .Create(listOfComponentsToUpdate);

            // This overload of GetRemainingTime takes no token, unlike the calls in the other
            // methods.
            return UpdateFirmwareAsync(clientManifest, componentsToUpdate, 
                timeoutHelper.GetRemainingTime(), cancellationToken);
        }

        /// <summary>
        /// Performs a full update over one connection: connect, upload the manifest, upload and
        /// apply each component in sorted order, then finalize. An empty list returns SUCCESS
        /// without creating a transport or sending the manifest. Any exception, including a timeout
        /// or cancellation, is caught by the outermost catch and returned with the Exception code.
        /// Unlike GetManifestDeltaAsync, this method has no separate Timeout or Cancelled codes.
        /// </summary>
        public async Task<UpdateFirmwareResponse> UpdateFirmwareAsync(Manifest clientManifest,
            IImmutableList<FirmwareComponent> componentsToUpdate, Int32 timeoutMs,
            CancellationToken cancellationToken)
        {
            try
            {
                // Created before the empty-list check, so the budget starts counting as soon as
                // the call begins.
                ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

                if (componentsToUpdate.Count == 0)
                {
                    return UpdateFirmwareResponse.SUCCESS;
                }
                MainAppNotify.NotifyNoDialogDebug($"UpdateFirmware component count: {componentsToUpdate.Count}");

                // The transport outlives the link: the nested using disposes the link first, then
                // the transport.
                using (IFirmwareTransport firmwareTransport = _firmwareTransportFactory.Create())
                {
                    FirmwareLinkDataResponse<IFirmwareLink> firmwareLinkResponse = 
                        await _firmwareLinkFactory.CreateAndConnectAsync(firmwareTransport,
                            timeoutHelper.GetRemainingTime(), cancellationToken).ConfigureAwait(false);
                    // If the connection fails, the method returns before subscribing to link
                    // events. The transport is still disposed by its using block.
                    if (!firmwareLinkResponse.Ok)
                    {
                        return new UpdateFirmwareResponse(UpdateFirmwareErrorCodes.Connecting,
                            firmwareLinkResponse.Error.ToString());
                    }

                    IFirmwareLink firmwareLink = firmwareLinkResponse.Data;
                    using (firmwareLink)
                    {
                        // Relays the link's component progress through this manager's event. The
                        // finally block below removes the handler on every path: success, an error
                        // return, or an exception.
                        firmwareLink.ComponentProgressUpdate += FirnmwareLinkComponentProgressUpdateHandler;

                        try
                        {
                            try
                            {
                                // Manifest-stage events concern no single component, so the
                                // default enum value fills the component slot.
                                ComponentProgressUpdate?.Invoke(this, new ComponentProgress(default(FirmwareComponents),
                                    ComponentProgressStatus.ManifestUploadInProgress));
                                (Boolean manifestUploadSuccess, String manifestUploadError) = await UploadManifestAsync(
                                    clientManifest, firmwareLink, null, timeoutHelper, cancellationToken).ConfigureAwait(false);

                                // UploadManifestAsync catches its own exceptions, so a failure
                                // normally arrives here as false plus a message rather than as an
                                // exception.
                                MainAppNotify.NotifyNoDialogDebug($" Upload ManifestResponse(): {manifestUploadSuccess}");
                                if (manifestUploadSuccess == false)
                                {
                                    ComponentProgressUpdate?.Invoke(this, new ComponentProgress(default(FirmwareComponents), 
                                        ComponentProgressStatus.ManifestUploadFailure));
                                    return new UpdateFirmwareResponse(UpdateFirmwareErrorCodes.UploadManifest,
                                        manifestUploadError);
                                }

                                ComponentProgressUpdate?.Invoke(this, new ComponentProgress(default(FirmwareComponents),
                                    ComponentProgressStatus.ManifestUploadSuccess));
                            }
                            catch (Exception)
                            {
                                ComponentProgressUpdate?.Invoke(this, new ComponentProgress(default(FirmwareComponents),
                                    ComponentProgressStatus.ManifestUploadFailure));
                                throw;
                            }

                            // Orders components by COMPONENT_SORT_ORDER_MAP. For example, a
                            // request for PicPowerCtrlQ, Core and Touchscreen is sent as Core,
                            // Touchscreen, PicPowerCtrlQ.
                            IImmutableList<FirmwareComponent> sortedComponentsToUpdate = SortFirmwareComponents(
                                componentsToUpdate, COMPONENT_SORT_ORDER_MAP);
                            // The first component that fails ends the run: later components are
                            // not sent and finalize is not called.
                            foreach (FirmwareComponent firmwareComponent in sortedComponentsToUpdate)
                            {
                                try
                                {
                                    var text = $" Upload Component: {firmwareComponent.File} version {firmwareComponent.Version}";
                                    MainAppNotify.NotifyNoDialogDebug(text);

                                    // Reads the component's file, uploads it and then tells the
                                    // link to apply it. Errors come back as a response object, not
                                    // as an exception.
                                    FirmwareLinkErrorResponse uploadResponse = await UploadComponentFirmwareAsync(
                                        firmwareComponent, _firmwareFolderPath, firmwareLink, _fileProvider, null,
                                        timeoutHelper, cancellationToken).ConfigureAwait(false);

                                    MainAppNotify.NotifyNoDialogDebug($"Upload response : {uploadResponse.Ok}");
                                    // A non-Ok response returns at once with the link's error
                                    // text. The ComponentAppliedFailure event in the catch below
                                    // is raised only when an exception escapes.
                                    if (!uploadResponse.Ok)
                                    {
                                        return new UpdateFirmwareResponse(
                                            UpdateFirmwareErrorCodes.UploadComponentFirmware,
                                            uploadResponse.Error.ToString());
                                    }
                                }
                                catch (Exception)
                                {
                                    ComponentProgressUpdate?.Invoke(this, new ComponentProgress(firmwareComponent.ComponentId,
                                        ComponentProgressStatus.ComponentAppliedFailure));
                                    throw;
                                }
                            }

                            // Finalize runs only after every sorted component has uploaded and
                            // applied successfully.
                            try
                            {
                                ComponentProgressUpdate?.Invoke(this, new ComponentProgress(default(FirmwareComponents),
                                    ComponentProgressStatus.Finalizing));
                                FirmwareLinkErrorResponse finalizeResponse = await firmwareLink.FinalizeFirmwareUpdateAsync(
                                    timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);
                                // A finalize failure raises FinalizeFailure and returns the
                                // FinalizeFirmwareUpdate code. The catch below raises the same
                                // status when finalize throws instead.
                                if (!finalizeResponse.Ok)
                                {
                                    ComponentProgressUpdate?.Invoke(this, new ComponentProgress(default(FirmwareComponents),
                                        ComponentProgressStatus.FinalizeFailure));
                                    return new UpdateFirmwareResponse(UpdateFirmwareErrorCodes.FinalizeFirmwareUpdate,
                                        finalizeResponse.Error.ToString());
                                }
                                ComponentProgressUpdate?.Invoke(this, new ComponentProgress(default(FirmwareComponents),
                                    ComponentProgressStatus.FinalizeSuccess));
                            }
                            catch
                            {
                                ComponentProgressUpdate?.Invoke(this, new ComponentProgress(default(FirmwareComponents),
                                    ComponentProgressStatus.FinalizeFailure));
                                throw;
                            }

                            // SUCCESS is returned only after finalize reports Ok; the finally
                            // block still unsubscribes before the method returns.
                            return UpdateFirmwareResponse.SUCCESS;
                        }
                        finally
                        {
                            firmwareLink.ComponentProgressUpdate -= FirnmwareLinkComponentProgressUpdateHandler;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                return new UpdateFirmwareResponse(UpdateFirmwareErrorCodes.Exception,
                    $"{exception}");
            }
        }

        /// <summary>
        /// In relationship to newer firmware components, older firmware components must be updated first. This orders
        /// the components to ensure the newer components are updated last.
        /// </summary>
        /// <param name="unsortedComponents">The (unsorted) components which need to be uploaded.</param>
        /// <param name="componentSortOrderMap">The associate map between a Firmware Component and the order to update.</param>
        public static IImmutableList<FirmwareComponent> SortFirmwareComponents(IImmutableList<FirmwareComponent> unsortedComponents,
            IImmutableDictionary<FirmwareComponents, UInt32> componentSortOrderMap)
        {
            // A null map throws; a null or empty component list is not an error and yields an
            // empty list.
            componentSortOrderMap = componentSortOrderMap ?? throw new ArgumentNullException(nameof(componentSortOrderMap));

            if (unsortedComponents == null || unsortedComponents.Count == 0)
            {
                return ImmutableList<FirmwareComponent>.Empty;
            }

            // Pairs each component with its rank through an inner join, then sorts by rank.
            // Components whose id is not a key in the map are dropped. Duplicate components in the
            // input each survive. OrderBy is stable, so components with equal ranks keep their
            // input order.
            return ImmutableList<FirmwareComponent>.Create(unsortedComponents.ToArray()
                .Join(componentSortOrderMap, component => component.ComponentId, sorter => sorter.Key,
                    (component, sorter) => (Component: component, Sorter: sorter.Value))
                .OrderBy(entry => entry.Sorter)
                .Select(entry => entry.Component));
        }

        /// <summary>
        /// Replaces the link as the sender with this manager, so subscribers always see the manager
        /// as the event source.
        /// </summary>
        private void FirnmwareLinkComponentProgressUpdateHandler(object sender, ComponentProgress componentProgress)
        {
            ComponentProgressUpdate?.Invoke(this, componentProgress);
        }

        /// <summary>
        /// Builds the INI-style text sent to the instrument. The header section comes first, then
        /// five sections (versions, files, sha1checksums, notes, forcereload), each with one "key =
        /// value" line per component in the dictionary's enumeration order. A blank line follows
        /// every section. For example, the output starts "[header]\ninstrument = ...\n...\nversion
        /// = 1\n\n[versions]\ncore_package = ...". Errors are returned in the tuple, not thrown.
        /// </summary>
        public static (Boolean Ok, String ManifestData, String SerializeError) SerializeManifest(Manifest manifest)
        {
            if (manifest == null)
            {
                return (false, Empty, $"manifest is null.");
            }

            if (manifest.Version != SUPPORTED_VERSION)
            {
                return (false, Empty,
                    $"{nameof(SerializeManifest)} only supports {nameof(Manifest)}s with {nameof(Manifest.Version)} == {SUPPORTED_VERSION}, " +
                    $"{nameof(manifest)}.{nameof(Manifest.Version)} == {manifest.Version}.");
            }

            // AppendLine returns the builder it was given, so the header line can start a new
            // builder in one expression.
            StringBuilder manifestBuilder = AppendLine(new StringBuilder(), SerializeSectionHeader("header"));
            AppendLine(manifestBuilder, SerializeKeyValue("instrument", manifest.Instrument.ToString()));
            // The date is written with the first accepted header format, in the invariant culture,
            // so the text does not vary with the machine's locale.
            AppendLine(manifestBuilder, SerializeKeyValue("releasedate",
                manifest.ReleaseDate.ToString(HEADER_RELEASE_DATE_FORMATS[0],
                    System.Globalization.CultureInfo.InvariantCulture)));
            // Boolean.ToString gives "True" or "False"; lowercasing writes "true" or "false".
            AppendLine(manifestBuilder, SerializeKeyValue("instrumentRebootRequired",
                manifest.InstrumentRebootRequired.ToString().ToLower()));
            AppendLine(manifestBuilder, SerializeKeyValue("version", manifest.Version.ToString()));
            // Ends the header section with a blank line before the component sections.
            AppendLine(manifestBuilder);

            // Each section gets its own builder so that one pass over the components can fill all
            // five sections at once. The sections are joined in a fixed order afterwards.
            StringBuilder componentVersionsSectionBuilder = AppendLine(new StringBuilder(),
                SerializeSectionHeader("versions"));
            StringBuilder componentFilesSectionBuilder = AppendLine(new StringBuilder(),
                SerializeSectionHeader("files"));
            StringBuilder componentChecksumsSectionBuilder = AppendLine(new StringBuilder(),
                SerializeSectionHeader("sha1checksums"));
            StringBuilder componentNotesSectionBuilder = AppendLine(new StringBuilder(),
                SerializeSectionHeader("notes"));
            StringBuilder componentForceReloadSectionBuilder = AppendLine(new StringBuilder(),
                SerializeSectionHeader("forcereload"));

            IImmutableDictionary<FirmwareComponents, FirmwareComponent> components = manifest.FirmwareComponents;
            foreach (AssociativeEntry<FirmwareComponents, FirmwareComponent> componentEntry in components)
            {
                // Looks up the key written on this component's line in every section.
                String componentKeyName = COMPONENT_KEY_NAME_MAP.Get(componentEntry.Key);

                FirmwareComponent component = componentEntry.Value;
                String componentValue = component.Version.ToString();
                AppendLine(componentVersionsSectionBuilder, SerializeKeyValue(componentKeyName, componentValue));

                componentValue = component.File;
                AppendLine(componentFilesSectionBuilder, SerializeKeyValue(componentKeyName, componentValue));

                // The configure.sh sed excpression for hex numbers requires a-f not A-F 
                componentValue = SerializeChecksum(component.Checksum);
                AppendLine(componentChecksumsSectionBuilder, SerializeKeyValue(componentKeyName, componentValue));

                componentValue = component.Notes;
                // A null Notes value is written as "key = " because SerializeKeyValue turns null
                // into an empty string.
                AppendLine(componentNotesSectionBuilder, SerializeKeyValue(componentKeyName, componentValue));

                // The force-load flag is written under the forcereload section as lowercase "true"
                // or "false".
                componentValue = component.ForceLoad.ToString().ToLower();
                AppendLine(componentForceReloadSectionBuilder, SerializeKeyValue(componentKeyName, componentValue));
            }

            // Each appended section already ends in a newline, so the added newline leaves a blank
            // line between sections.
            AppendLine(manifestBuilder, componentVersionsSectionBuilder.ToString());
            AppendLine(manifestBuilder, componentFilesSectionBuilder.ToString());
            AppendLine(manifestBuilder, componentChecksumsSectionBuilder.ToString());
            AppendLine(manifestBuilder, componentNotesSectionBuilder.ToString());
            AppendLine(manifestBuilder, componentForceReloadSectionBuilder.ToString());

            return (true, manifestBuilder.ToString(), Empty);
        }

        public static StringBuilder AppendLine(StringBuilder stringBuilder)
        {
            // Writes only the newline character and returns the same builder to allow chaining.
            return stringBuilder.AppendFormat("{0}", NEW_LINE);
        }

        public static StringBuilder AppendLine(StringBuilder stringBuilder, String text)
        {
            // Writes the text followed by a line feed. A null text gives just the line feed.
            return stringBuilder.AppendFormat("{0}{1}", text, NEW_LINE);
        }

        public static String SerializeSectionHeader(String sectionName)
        {
            // A null name yields "[]" rather than throwing.
            return Format(System.Globalization.CultureInfo.InvariantCulture, "[{0}]", sectionName ?? Empty);
        }

        public static String SerializeKeyValue(String key, String value)
        {
            // Produces "key = value" with one space on each side of the equals sign; null parts
            // become empty.
            return Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = {1}", key ?? Empty, value ?? Empty);
        }

        /// <summary>
        /// Writes two hex digits per byte and lowercases the result. For example, bytes 0x0A and
        /// 0xFF become "0aff". A null or empty list gives an empty string.
        /// </summary>
        public static String SerializeChecksum(IImmutableList<Byte> checksum)
        {
            if (checksum == null)
            {
                return Empty;
            }

            StringBuilder checksumValueString = new StringBuilder();
            foreach (Byte checksumValue in checksum)
            {
                checksumValueString.Append(checksumValue.ToString("X2", 
                    System.Globalization.CultureInfo.InvariantCulture));
            }
            return checksumValueString.ToString().ToLower();
        }

        /// <summary>
        /// Serializes the manifest, encodes it and sends it over the link. Every failure, including
        /// a thrown exception, comes back as (false, message). The updateStatus callback may be
        /// null; the manager passes null.
        /// </summary>
        public static async Task<(Boolean Ok, String Error)> UploadManifestAsync(Manifest clientManifest,
            IFirmwareLink firmwareLink, Action<String> updateStatus, ITimeoutHelper timeoutHelper, CancellationToken cancellationToken)
        {
            try
            {
                (Boolean serializeOk, String manifestData, String serializeError) = SerializeManifest(clientManifest);
                if (!serializeOk)
                {
                    // Serialization fails only for a null manifest or an unsupported version; that
                    // reason is wrapped in the message here.
                    return (false, $"Serializeing the Manifest returned the following error: '{serializeError}'.");
                }

                // Encoding.UTF8.GetBytes adds no byte-order mark, so the payload is exactly the
                // manifest text.
                IImmutableList<Byte> sendData = ImmutableList<Byte>.Create(Encoding.UTF8.GetBytes(manifestData));

                FirmwareLinkErrorResponse uploadManifestResponse =
                    await firmwareLink.UploadManifestAsync(sendData, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);
                // The link's error code and detail are folded into one message string.
                if (!uploadManifestResponse.Ok)
                {
                    updateStatus?.Invoke("Upload of Manifest file failed.");
                    return (false,
                        $"Error Code: {uploadManifestResponse.Error.Code}, " +
                        $"Message: '{uploadManifestResponse.Error.Detail}'.");
                }

                // ServerName is read only on success, for the status text.
                updateStatus?.Invoke($"Successfully uploaded the Client Manifest to the Server " +
                                     $"{firmwareLink.ServerName}");
                return (true, Empty);
            }
            catch (Exception exception)
            {
                return (false, $"{exception}");
            }
        }

        /// <summary>
        /// Resolves the component's file under the folder, reads it, uploads the bytes, and only
        /// then asks the link to apply the component. A read failure or any exception becomes a
        /// ProcessingError response; link errors are returned unchanged.
        /// </summary>
        public static async Task<FirmwareLinkErrorResponse> UploadComponentFirmwareAsync(FirmwareComponent firmwareComponent, 
            String firmwareFolderPath, IFirmwareLink firmwareLink, IFileProvider fileProvider, Action<String> updateStatus, 
            ITimeoutHelper timeoutHelper, CancellationToken cancellationToken)
        {
            try
            {
                String componentFirmwareFilePath = fileProvider.CreateFilePath(firmwareFolderPath,
                    firmwareComponent.File);
                await fileProvider.DoesFileExistAsync(componentFirmwareFilePath, timeoutHelper.GetRemainingTime(cancellationToken), 
                    cancellationToken).ConfigureAwait(false);
                (Boolean readOk, IImmutableList<Byte> firmwareData) =
                    await fileProvider.ReadAllBytesAsync(componentFirmwareFilePath, timeoutHelper.GetRemainingTime(cancellationToken), 
                        cancellationToken).ConfigureAwait(false);
                // The message names both the path and the component id.
                if (!readOk)
                {
                    return new FirmwareLinkErrorResponse(FirmwareLinkErrorCodes.ProcessingError,
                        $"An error occured reading the firmware file '{componentFirmwareFilePath}' for Component {firmwareComponent.ComponentId}");
                }

                FirmwareLinkErrorResponse uploadComponentResponse = await firmwareLink.UploadComponentFirmwareAsync(
                    firmwareComponent.ComponentId, firmwareData, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);

                // A failed upload skips the apply step, so a partly sent component is never
                // applied.
                if (!uploadComponentResponse.Ok)
                {
                   return uploadComponentResponse;
                }

                // Apply runs only after an Ok upload; its response becomes the method's result as
                // is.
                FirmwareLinkErrorResponse updateComponentResponse = await firmwareLink.UpdateComponentAsync(firmwareComponent.ComponentId,
                        timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false);
                return updateComponentResponse;
            }
            catch (Exception exception)
            {
                return new FirmwareLinkErrorResponse(FirmwareLinkErrorCodes.ProcessingError, $"{exception}");
            }
        }

        /// <summary>
        /// Checks in a fixed order. A null delta is rejected first. Next, if either side reports
        /// MISSING_VERSION the answer is false, even when ForceReload is set. Otherwise
        /// ForceReload, or a client version newer than the server's, returns true. For example,
        /// ForceReload true with a server version of MISSING_VERSION gives false, because the
        /// missing check comes first.
        /// </summary>
        public static Boolean ShouldUploadComponent(ComponentDelta componentDelta)
        {
            if (componentDelta == null)
            {
                return false;
            }

            if (componentDelta.ClientVersion == MISSING_VERSION ||  componentDelta.ServerVersion == MISSING_VERSION)
            {
                return false;
            }

            if (componentDelta.ForceReload)
            {
                return true;
            }

            if (componentDelta.UpdateStatus == UpdateStatus.ClientVersionNewer)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Marks the instance disposed; no resources are held between calls to release.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Follows the dispose pattern with a flag only, so a second call is harmless.
        /// </summary>
        private void Dispose(Boolean disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
            }
        }
    }
}
