/*
 * Speaks a request/reply protocol over an IFirmwareTransport to upload a manifest and
 * per-component firmware images, have the device apply a component, and finalize the update.
 * Connect, disconnect and the upload, update and finalize operations each create one timeout
 * helper from the ITimeoutHelperFactory and wait for the single-slot _lockSemaphore within its
 * remaining time. Inside the lock the upload, update and finalize steps run through SafeRun, so
 * every write and read draws on one shared remaining-time budget. A step writes a request as
 * newline-terminated JSON, may stream a payload in BUFFER_SIZE chunks, then reads a binary reply
 * of status, payload size, checksum and payload, and checks that checksum with the
 * IChecksumCalculator. Results come back as FirmwareLinkErrorResponse values, component uploads
 * and updates also report through the ComponentProgressUpdate event, and nothing here forces an
 * order between the upload, update and finalize calls beyond requiring a connected transport.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General;
using CalroVex.Common.Response;
using CalroVex.Common.General;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareTransport;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink.Models;
using Newtonsoft.Json;
using Immutable2;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink
{
    /// <summary>
    /// This class implements version 1 of the Firmware Link API, used for communicating to the Firmware Link.
    /// </summary>
    public sealed class FirmwareLinkVersion1 : IFirmwareLink, IDisposable
    {
        /// <summary>
        /// Maps each FirmwareComponents value that may be uploaded or applied to the numeric
        /// component ID put in requests; the Create arguments alternate key, value. A component
        /// missing from this map is rejected with UnknownComponent before the lock is taken or any
        /// I/O happens. The IDs referenced are const fields, fixed at compile time, so the map is
        /// filled correctly even though they are declared below it. MANIFEST_COMPONENT_ID has no
        /// entry here and is used only by UploadManifestAsync.
        /// </summary>
        public static readonly IImmutableDictionary<FirmwareComponents, uint> FIRMWARE_COMPONENT_TO_ID_MAP = ImmutableDictionary<FirmwareComponents, uint>.Create(
            FirmwareComponents.Core,                   CORE_COMPONENT_ID,
            FirmwareComponents.Touchscreen,            TOUCHSCREEN_COMPONENT_ID,
            FirmwareComponents.PicPersonality,         PIC_PERSONALITY_COMPONENT_ID,
            FirmwareComponents.PicLowerPrtD,           PIC_LOWER_PRT_D_COMPONENT_ID,
            FirmwareComponents.PicUpperPrtE,           PIC_UPPER_PRT_E_COMPONENT_ID,
            FirmwareComponents.PicEnvEhpG,           PIC_ENV_EH_PRT_G_COMPONENT_ID,
            FirmwareComponents.PicFcoPrtH,             PIC_FCO_PRT_H_COMPONENT_ID,
            FirmwareComponents.PicGpibI,               PIC_GPIBI_COMPONENT_ID,
            FirmwareComponents.PicPowerCtrlQ,          PIC_POWER_CTRL_Q_COMPONENT_ID,
            FirmwareComponents.PicSuperchargerCtrlR,   PIC_SUPER_CHARGER_CTRL_R_COMPONENT_ID,
            FirmwareComponents.PicFcoPhaseFireCtrlS,   PIC_FCO_PHASE_FIRE_CTRL_S_COMPONENT_ID,
            FirmwareComponents.PicExtBox0J,       PIC_EXTERNAL_BOX_0J_COMPONENT_ID,
            FirmwareComponents.PicExtBox1K,       PIC_EXTERNAL_BOX_1K_COMPONENT_ID,
            FirmwareComponents.PicExtBox2L,       PIC_EXTERNAL_BOX_2L_COMPONENT_ID,
            FirmwareComponents.PicExtBox3M,       PIC_EXTERNAL_BOX_3M_COMPONENT_ID
        );

        /// <summary>
        /// Gives names to the negative status codes a reply can start with, for the detail text
        /// built in GetResponseAsync. The lookup is exact, so
        /// REQUEST_RESPONSE_PROG_FAILURE_BASE_STATUS_CODE matches only -100 and a reply of -101
        /// gets the unknown-status detail instead. The success code 1 has no entry because
        /// GetResponseAsync handles it before any lookup.
        /// </summary>
        public static readonly IImmutableDictionary<int, RequestResponseErrorCodes> REQUEST_RESPONSE_ERROR_CODE_MAP = ImmutableDictionary<int, RequestResponseErrorCodes>.Create(
            REQUEST_RESPONSE_MALFORMED_REQUEST_STATUS_CODE,            RequestResponseErrorCodes.MalformedRequestError,
            REQUEST_RESPONSE_BAD_OPCODE_STATUS_CODE,                   RequestResponseErrorCodes.BadOpcodeError,
            REQUEST_RESPONSE_BAD_UPLOAD_SIZE_STATUS_CODE,              RequestResponseErrorCodes.BadUploadSizeError,
            REQUEST_RESPONSE_BAD_COMPONENT_ID_STATUS_CODE,             RequestResponseErrorCodes.BadComponentIdError,
            REQUEST_RESPONSE_UPLOAD_FAILED_STATUS_CODE,                RequestResponseErrorCodes.UploadFailedError,
            REQUEST_RESPONSE_BAD_ARCHIVE_STATUS_CODE,                  RequestResponseErrorCodes.BadArchiveError,
            REQUEST_RESPONSE_MISSING_FILE_STATUS_CODE,                 RequestResponseErrorCodes.MissingFileError,
            REQUEST_RESPONSE_BAD_HASH_STATUS_CODE,                     RequestResponseErrorCodes.BadHashError,
            REQUEST_RESPONSE_UPDATE_FAILURE_STATUS_CODE,               RequestResponseErrorCodes.UpdateFailureError,
            REQUEST_RESPONSE_MISSING_MANIFEST_STATUS_CODE,             RequestResponseErrorCodes.MissingManifest,
            REQUEST_RESPONSE_BAD_MANIFEST_STATUS_CODE,                 RequestResponseErrorCodes.BadManifest,
            REQUEST_RESPONSE_PROG_FAILURE_BASE_STATUS_CODE,            RequestResponseErrorCodes.ProgFailureBase
        );


        /// <summary>
        /// Milliseconds the IsConnected getter waits for the lock; every other operation takes its
        /// timeout from the caller.
        /// </summary>
        public const int DEFAULT_TIMEOUT = 1000;

        /// <summary>
        /// Length of the checksum field in a reply that carries a payload; GetResponseAsync reads
        /// exactly this many bytes, and ChecksumsEqual then needs the calculated checksum to have
        /// the same length to match.
        /// </summary>
        public const int CHECKSUM_SIZE_IN_BYTES = 20;

        /// <summary>
        /// Appended by SerializeRequest after each JSON request, marking where one request ends in
        /// the byte stream.
        /// </summary>
        public const string END_OF_JSON_SYMBOL = "\n";

        /// <summary>
        /// Largest slice SendPayloadAsync hands to one transport write, and so also the step
        /// between in-progress events during a component upload.
        /// </summary>
        public const int BUFFER_SIZE = 65536;
        
        /// <summary>
        /// Component ID sent only by the manifest upload; it has no FirmwareComponents entry, so
        /// UploadComponentFirmwareAsync and UpdateComponentAsync cannot reach it.
        /// </summary>
        public const uint MANIFEST_COMPONENT_ID = 0x00;
        public const uint CORE_COMPONENT_ID = 0x01;
        public const uint TOUCHSCREEN_COMPONENT_ID = 0x05;
        public const uint PIC_PERSONALITY_COMPONENT_ID = 0x14;
        public const uint PIC_LOWER_PRT_D_COMPONENT_ID = 0x15;
        public const uint PIC_UPPER_PRT_E_COMPONENT_ID = 0x16;
        public const uint PIC_ENV_EH_PRT_G_COMPONENT_ID = 0x17;
        public const uint PIC_FCO_PRT_H_COMPONENT_ID = 0x18;
        public const uint PIC_GPIBI_COMPONENT_ID = 0x19;
        public const uint PIC_POWER_CTRL_Q_COMPONENT_ID = 0x1A;
        public const uint PIC_SUPER_CHARGER_CTRL_R_COMPONENT_ID = 0x1B;
        public const uint PIC_FCO_PHASE_FIRE_CTRL_S_COMPONENT_ID = 0x1C;
        public const uint PIC_EXTERNAL_BOX_0J_COMPONENT_ID = 0x1D;
        public const uint PIC_EXTERNAL_BOX_1K_COMPONENT_ID = 0x1E;
        public const uint PIC_EXTERNAL_BOX_2L_COMPONENT_ID = 0x1F;
        public const uint PIC_EXTERNAL_BOX_3M_COMPONENT_ID = 0x20;

        public const uint MANIFEST_SUPPORT_FILE_ID = 0x00;
        public const uint RSA_TARTDB_UPDATE_SUPPORT_FILE_ID = 0x01;
        public const uint ARES_TARTDB_UPDATE_SUPPORT_FILE_ID = 0x02;

        /// <summary>
        /// Value of the first four bytes of a reply that succeeded; only then does the reply go on
        /// to a size, a checksum and a payload. Any other value ends the reply at the status, and
        /// the negative values below have names in REQUEST_RESPONSE_ERROR_CODE_MAP.
        /// </summary>
        public const int REQUEST_RESPONSE_SUCCESS_STATUS_CODE = 0x01;
        public const int REQUEST_RESPONSE_MALFORMED_REQUEST_STATUS_CODE = -1;
        public const int REQUEST_RESPONSE_BAD_OPCODE_STATUS_CODE = -2;
        public const int REQUEST_RESPONSE_BAD_UPLOAD_SIZE_STATUS_CODE = -3;
        public const int REQUEST_RESPONSE_BAD_COMPONENT_ID_STATUS_CODE = -4;
        public const int REQUEST_RESPONSE_UPLOAD_FAILED_STATUS_CODE = -5;
        public const int REQUEST_RESPONSE_BAD_ARCHIVE_STATUS_CODE = -6;
        public const int REQUEST_RESPONSE_MISSING_FILE_STATUS_CODE = -7;
        public const int REQUEST_RESPONSE_BAD_HASH_STATUS_CODE = -8;
        public const int REQUEST_RESPONSE_UPDATE_FAILURE_STATUS_CODE = -9;
        public const int REQUEST_RESPONSE_MISSING_MANIFEST_STATUS_CODE = -10;
        public const int REQUEST_RESPONSE_BAD_MANIFEST_STATUS_CODE = -11;
        public const int REQUEST_RESPONSE_PROG_FAILURE_BASE_STATUS_CODE = -100;

        /// <summary>
        /// Owned by this instance: Dispose disposes it, and IsConnectedUnsafe reads its connection
        /// state.
        /// </summary>
        private readonly IFirmwareTransport _firmwareTransport;
        /// <summary>
        /// Computes the checksum sent with the manifest request and recomputes the checksum of each
        /// reply payload in GetResponseAsync.
        /// </summary>
        private readonly IChecksumCalculator _checksumCalculator;
        /// <summary>
        /// Creates one ITimeoutHelper per operation; its remaining time goes to the lock wait and
        /// to every transport call of that operation.
        /// </summary>
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;
        /// <summary>
        /// Single-slot lock that serializes connect, disconnect, uploads, updates and finalize on
        /// this instance, so one operation's request, payload and reply bytes are not interleaved
        /// with another's on the transport.
        /// </summary>
        private readonly SemaphoreSlim _lockSemaphore;
        
        #region - Events -

        /// <summary>
        /// Invoked synchronously for component uploads and updates, both before the lock is taken
        /// and while it is held during a payload; time spent in a handler counts against the
        /// running operation's timeout.
        /// </summary>
        public event EventHandler<ComponentProgress>? ComponentProgressUpdate;

        #endregion

        #region - Difficult Properties -

        /// <summary>
        /// Read straight from the transport, without taking the lock.
        /// </summary>
        public string ServerName => _firmwareTransport.ServerName;
        

        #endregion

        #region - Constructors -

        /// <summary>
        /// All three dependencies are required, and a null one throws ArgumentNullException. The
        /// lock starts free with a maximum count of one.
        /// </summary>
        public FirmwareLinkVersion1(IFirmwareTransport firmwareTransport, IChecksumCalculator checksumCalculator, ITimeoutHelperFactory timeoutHelperFactory)
        {
            _firmwareTransport = firmwareTransport ?? throw new ArgumentNullException(nameof(firmwareTransport));
            _checksumCalculator = checksumCalculator ?? throw new ArgumentNullException(nameof(checksumCalculator));
            _timeoutHelperFactory = timeoutHelperFactory ?? throw new ArgumentNullException(nameof(timeoutHelperFactory));
            _lockSemaphore = new SemaphoreSlim(1, 1);
        }

        #endregion

        #region - Public Methods - 

        /// <summary>
        /// Reports the transport's connection state, first waiting up to DEFAULT_TIMEOUT (1000 ms)
        /// for a running operation to release the lock.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                bool acquired = false;
                try
                {
                    // The state is read whether or not the lock was obtained within
                    // DEFAULT_TIMEOUT.
                    acquired = _lockSemaphore.Wait(DEFAULT_TIMEOUT);
                    return IsConnectedUnsafe;
                }
                finally
                {
                    // Only a lock this getter acquired is released; releasing one it did not take
                    // would push the SemaphoreSlim count past its maximum of one and throw.
                    if (acquired)
                    {
                        _lockSemaphore.Release();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the transport under the lock. Returns Timeout if the lock is not free in time,
        /// AlreadyConnected when the transport already reports a connection, the transport's
        /// failure wrapped as TransportError, or SUCCESS. A cancelled wait or any other exception
        /// becomes an Exception response carrying the exception text.
        /// </summary>
        public async Task<FirmwareLinkErrorResponse> ConnectAsync(int timeoutMS, CancellationToken cancellationToken)
        {
            try
            {
                ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);
                // The timeout helper is created before waiting, so the wait gets the time left out
                // of timeoutMS.
                if (!await _lockSemaphore.WaitAsync(timeoutHelper.GetRemainingTime(), cancellationToken).ConfigureAwait(false))
                {
                    return new FirmwareLinkErrorResponse(
                        FirmwareLinkErrorCodes.Timeout,
                        detail: $"Could not acquire the lock {nameof(_lockSemaphore)} in {timeoutMS} ms.");
                }
                // This try starts only after the wait succeeded, so its finally releases a lock
                // this call holds; a timed-out or cancelled wait never reaches it.
                try
                {
                    // An open transport is reported as AlreadyConnected instead of being connected
                    // again.
                    if (IsConnectedUnsafe)
                    {
                        return new FirmwareLinkErrorResponse(FirmwareLinkErrorCodes.AlreadyConnected);
                    }
                    // The transport receives the original timeoutMS, so time spent waiting for the
                    // lock is not taken off it.
                    FirmwareTransportErrorResponse response =
                        await _firmwareTransport.ConnectAsync(timeoutMS, cancellationToken).ConfigureAwait(false);
                    if (!response.Ok)
                    {
                        return BuildTransportError(response);
                    }
                    return FirmwareLinkErrorResponse.SUCCESS;
                }
                finally
                {
                    _lockSemaphore.Release();
                }
            }
            catch (Exception exception)
            {
                return new FirmwareLinkErrorResponse(FirmwareLinkErrorCodes.Exception, 
                    detail: $"{exception}");
            }
        }

        /// <summary>
        /// Mirrors ConnectAsync: returns NotConnected when the transport reports no connection,
        /// otherwise closes it under the lock, with the same Timeout, TransportError and Exception
        /// outcomes.
        /// </summary>
        public async Task<FirmwareLinkErrorResponse> DisconnectAsync(int timeoutMS, CancellationToken cancellationToken)
        {
            try
            {
                ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);
                if (!await _lockSemaphore.WaitAsync(timeoutHelper.GetRemainingTime(), cancellationToken).ConfigureAwait(false))
                {
                    return new FirmwareLinkErrorResponse(
                        FirmwareLinkErrorCodes.Timeout,
                        detail: $"Could not acquire the lock {nameof(_lockSemaphore)} in {timeoutMS} ms.");
                }
                try
                {
                    if (!IsConnectedUnsafe)
                    {
                        return new FirmwareLinkErrorResponse(FirmwareLinkErrorCodes.NotConnected);
                    }
                    // As in ConnectAsync, the full timeoutMS is passed on instead of the time that
                    // remains.
                    FirmwareTransportErrorResponse response =
                        await _firmwareTransport.DisconnectAsync(timeoutMS, cancellationToken).ConfigureAwait(false);
                    if (!response.Ok)
                    {
                        return BuildTransportError(response);
                    }
                    return FirmwareLinkErrorResponse.SUCCESS;
                }
                finally
                {
                    _lockSemaphore.Release();
                }
            }
            catch (Exception exception)
            {
                return new FirmwareLinkErrorResponse(FirmwareLinkErrorCodes.Exception,
                    detail: $"{exception}");
            }
        }

        /// <summary>
        /// Sends the manifest as one exchange: a request holding MANIFEST_COMPONENT_ID, the byte
        /// count and the manifest's checksum, then the manifest bytes, then a reply that must be a
        /// success with no payload size, checksum or payload. No progress events are raised for the
        /// manifest.
        /// </summary>
        public async Task<FirmwareLinkErrorResponse> UploadManifestAsync(IImmutableList<byte> manifestBytes, int timeoutMs, CancellationToken cancellationToken)
        {
            // Checked before SafeRun, so whatever this raises reaches the caller as an exception
            // instead of an Exception response.
            TimeoutHelper.ThrowIfInvalid(timeoutMs, nameof(timeoutMs));

            return await SafeRun(function: timeoutHelper => SafeFunctionInner(timeoutHelper),
                timeoutHelperFactory: _timeoutHelperFactory,
                lockSemaphore: _lockSemaphore,
                isConnected: () => IsConnectedUnsafe,
                timeoutMs: timeoutMs,
                cancellationToken: cancellationToken).ConfigureAwait(false);

            // Runs inside SafeRun with the lock held and the connection confirmed; every step
            // below shares the one timeoutHelper.
            async Task<FirmwareLinkErrorResponse> SafeFunctionInner(ITimeoutHelper timeoutHelper)
            {
                // The count is held as a long and checked against int.MaxValue before the (uint)
                // cast in the request.
                long count = manifestBytes.Count;
                if (count > int.MaxValue)
                {
                    return new FirmwareLinkErrorResponse(
                        FirmwareLinkErrorCodes.PayloadTooLarge,
                        detail: $"Received a payload size of {count} but the maximum allowed is {int.MaxValue}");
                }

                // Computed over the whole manifest and sent in the request, ahead of the manifest
                // bytes.
                IImmutableList<byte> checksum = _checksumCalculator.CalculateChecksum(manifestBytes);

                UploadComponentWithChecksumRequest requestForManifest = new(MANIFEST_COMPONENT_ID, (uint)count, checksum);
                FirmwareLinkErrorResponse errorResponse = await SendRequestAsync(_firmwareTransport, requestForManifest, timeoutHelper, cancellationToken).ConfigureAwait(false);
                if (!errorResponse.Ok)
                {
                    return errorResponse;
                }

                // The no-op callback means the manifest upload raises no progress events.
                errorResponse = await SendPayloadAsync(_firmwareTransport, manifestBytes, (_, _) => { },
                    timeoutHelper, cancellationToken).ConfigureAwait(false);
                if (!errorResponse.Ok)
                {
                    return errorResponse;
                }

                // A non-success status, a failed read or a checksum mismatch in the reply all
                // arrive here and are returned as RequestResponseError, with the inner code and
                // detail folded into the text.
                FirmwareLinkDataResponse<RequestResponse> response = await GetResponseAsync(_firmwareTransport, _checksumCalculator, timeoutHelper, cancellationToken).ConfigureAwait(false);
                if (!response.Ok)
                {
                    return new FirmwareLinkErrorResponse(
                        FirmwareLinkErrorCodes.RequestResponseError,
                        detail: $"{nameof(response.Error.Code)}: {response.Error.Code}, " +
                                    $"Detail: \"{response.Error.Detail}\".");
                }

                RequestResponse requestResponse = response.Data;

                // These checks match ValidateNoResponse but test the checksum before the payload,
                // so when both are present the checksum is what the detail reports.
                if (requestResponse.PayloadSize > 0)
                {
                    return new FirmwareLinkErrorResponse(
                        FirmwareLinkErrorCodes.RequestResponseError,
                        detail: $"Received a {nameof(requestResponse.PayloadSize)} of {requestResponse.PayloadSize}, " + 
                                $"but was expecting a {nameof(requestResponse.PayloadSize)} of 0.");
                }

                if (requestResponse.Checksum != ImmutableList<byte>.Empty)
                {
                    return new FirmwareLinkErrorResponse(
                        FirmwareLinkErrorCodes.RequestResponseError,
                        detail: $"Received a Checksum of {FormatChecksum(requestResponse.Checksum)}, " +
                                $"but was expecting an empty Checksum.");
                }

                if (requestResponse.Payload != ImmutableList<byte>.Empty)
                {
                    return new FirmwareLinkErrorResponse(
                        FirmwareLinkErrorCodes.RequestResponseError,
                        detail: $"Received a {nameof(RequestResponse.Payload)} of {requestResponse.Payload.Count} bytes, " +
                                $"but was expecting an empty {nameof(RequestResponse.Payload)}.");
                }

                return FirmwareLinkErrorResponse.SUCCESS;
            }
        }

        /// <summary>
        /// Uploads one component image: a request with the component ID and byte count, the bytes
        /// in BUFFER_SIZE chunks with an in-progress event after each chunk, then a reply that must
        /// carry nothing. Once the locked work starts, each exit raises ComponentUploadFailure, or
        /// ComponentUploadSuccess on success. A lock timeout, NotConnected result or rejected
        /// timeoutMs returns without another event after the first in-progress one.
        /// </summary>
        public async Task<FirmwareLinkErrorResponse> UploadComponentFirmwareAsync(FirmwareComponents firmwareComponent, IImmutableList<byte> componentFirmwareBytes, int timeoutMs, CancellationToken cancellationToken)
        {
            // Raised before any check; a null image counts as 0 bytes, and the two int arguments
            // select the int overload.
            UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentUploadInProgress, 0, componentFirmwareBytes?.Count ?? 0);

            // An unmapped component fails before the lock is taken, with a failure event of 0 out
            // of the image size.
            if (!FIRMWARE_COMPONENT_TO_ID_MAP.TryGet(firmwareComponent, out uint componentId))
            {
                UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentUploadFailure, 0u, (long)(componentFirmwareBytes?.Count ?? 0));
                return new FirmwareLinkErrorResponse(
                    FirmwareLinkErrorCodes.UnknownComponent,
                    detail: $"Received unknown {nameof(firmwareComponent)} value of \"{firmwareComponent}\".");
            }

            // Reached only for known components, so an unknown component with a bad timeout
            // reports UnknownComponent rather than raising here.
            TimeoutHelper.ThrowIfInvalid(timeoutMs, nameof(timeoutMs));

            return await SafeRun(function: timeoutHelper => SafeFunctionInner(timeoutHelper), 
                timeoutHelperFactory: _timeoutHelperFactory,
                lockSemaphore: _lockSemaphore,
                isConnected: () => IsConnectedUnsafe,
                timeoutMs: timeoutMs, 
                cancellationToken: cancellationToken).ConfigureAwait(false);

            async Task<FirmwareLinkErrorResponse> SafeFunctionInner(ITimeoutHelper timeoutHelper)
            {
                // Counts above int.MaxValue are refused, with a failure event, before the (uint)
                // cast in the request.
                long countAsLong = componentFirmwareBytes.Count;
                if (countAsLong > int.MaxValue)
                {
                    UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentUploadFailure, 0u, countAsLong);
                    return new FirmwareLinkErrorResponse(
                        FirmwareLinkErrorCodes.PayloadTooLarge,
                        detail: $"Received a payload size of {countAsLong} but the maximum allowed is {int.MaxValue}");
                }

                // Unlike the manifest request, this request carries no checksum of the image.
                UploadComponentFirmwareRequest requestForPayload = new(componentId, (uint)countAsLong);
                FirmwareLinkErrorResponse errorResponse = await SendRequestAsync(_firmwareTransport,
                    requestForPayload, timeoutHelper, cancellationToken).ConfigureAwait(false);
                if (!errorResponse.Ok)
                {
                    UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentUploadFailure, 0u, countAsLong);
                    return errorResponse;
                }

                // Exceptions from here on first raise a failure event and are then rethrown, so
                // SafeRun turns them into an Exception response.
                try
                {
                    // Example: a 150000-byte image is written as 65536, 65536 and 18928 bytes,
                    // raising in-progress events of 65536/150000, 131072/150000 and 150000/150000.
                    errorResponse = await SendPayloadAsync(_firmwareTransport, componentFirmwareBytes,
                        (currentIndex, maxIndex) =>
                        {
                            UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentUploadInProgress,
                                currentProgress: currentIndex, maxProgress: maxIndex);
                        }, timeoutHelper, cancellationToken).ConfigureAwait(false);

                    if (!errorResponse.Ok)
                    {
                        UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentUploadFailure, 0u, countAsLong);
                        return errorResponse;
                    }

                    FirmwareLinkDataResponse<RequestResponse> response = await GetResponseAsync(_firmwareTransport, _checksumCalculator, timeoutHelper, cancellationToken).ConfigureAwait(false);

                    if (!response.Ok)
                    {
                        UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentUploadFailure, 0u, countAsLong);
                        return new FirmwareLinkErrorResponse(
                            FirmwareLinkErrorCodes.RequestResponseError,
                            detail: $"{nameof(response.Error.Code)}: {response.Error.Code}, " +
                                    $"Detail: \"{response.Error.Detail}\".");
                    }

                    // Any payload size, payload or checksum in the reply is treated as a failed
                    // upload.
                    FirmwareLinkErrorResponse finalErrorResponse = ValidateNoResponse(response.Data);
                    if (!finalErrorResponse.Ok)
                    {
                        UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentUploadFailure, 0u, countAsLong);
                    }
                    else
                    {
                        // On success both current and maximum progress are set to the image size;
                        // the two long arguments select the long overload.
                        UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentUploadSuccess, countAsLong, countAsLong);
                    }

                    return finalErrorResponse;
                }
                catch (Exception)
                {
                    UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentUploadFailure, 0u, countAsLong);
                    throw;
                }
            }
        }

        /// <summary>
        /// The three overloads differ only in argument types, and C# picks one from each call
        /// site's arguments. This one clamps both long values into the uint range used by
        /// ComponentProgress through LongToUint.
        /// </summary>
        private void UpdateComponentProgress(FirmwareComponents firmwareComponentId, ComponentProgressStatus status, long currentProgress, long maxProgress)
        {
            ComponentProgressUpdate?.Invoke(this, new ComponentProgress(firmwareComponentId, status, LongToUint(currentProgress), LongToUint(maxProgress)));
        }

        /// <summary>
        /// Picked where current progress is the literal 0u and the maximum is the long byte count.
        /// </summary>
        private void UpdateComponentProgress(FirmwareComponents firmwareComponentId, ComponentProgressStatus status, uint currentProgress, long maxProgress)
        {
            ComponentProgressUpdate?.Invoke(this, new ComponentProgress(firmwareComponentId, status, currentProgress, LongToUint(maxProgress)));
        }

        /// <summary>
        /// Picked for int arguments, such as the first upload event and every apply event; negative
        /// values become 0.
        /// </summary>
        private void UpdateComponentProgress(FirmwareComponents firmwareComponentId, ComponentProgressStatus status, int currentProgress, int maxProgress)
        {
            ComponentProgressUpdate?.Invoke(this, new ComponentProgress(firmwareComponentId, status, IntToUint(currentProgress), IntToUint(maxProgress)));
        }

        /// <summary>
        /// Example: -5 gives 0, 42 gives 42 and 5000000000 gives 4294967295.
        /// </summary>
        public static uint LongToUint(long value)
        {
            // Check for negative values and clamp to zero
            if (value < 0)
            {
                return 0;
            }
            // Check for values greater than `uint.MaxValue` and clamp to `uint.MaxValue`
            else if (value > uint.MaxValue)
            {
                return uint.MaxValue;
            }
            else
            {
                return (uint)value; // Perform the cast safely because value is within the valid range
            }
        }

        /// <summary>
        /// Example: -1 gives 0 and 7 gives 7; every non-negative int fits in a uint, so no upper
        /// clamp is needed.
        /// </summary>
        public static uint IntToUint(int value)
        {
            return (value < 0) ? 0 : (uint)value;
        }

        /// <summary>
        /// Asks the device to apply a component: sends its ID, then reads a reply that must be an
        /// empty success. ComponentApplyingInProgress is raised before any check, and
        /// ComponentAppliedSuccess or ComponentAppliedFailure when the locked work ends; every
        /// event carries 0 for both progress values.
        /// </summary>
        public async Task<FirmwareLinkErrorResponse> UpdateComponentAsync(FirmwareComponents firmwareComponent, int timeoutMs, CancellationToken cancellationToken)
        {
            UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentApplyingInProgress, 0, 0);

            // Unknown components fail here, before the lock is taken and before timeoutMs is
            // checked.
            if (!FIRMWARE_COMPONENT_TO_ID_MAP.TryGet(firmwareComponent, out uint componentId))
            {
                UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentAppliedFailure, 0, 0);
                return new FirmwareLinkErrorResponse(
                    FirmwareLinkErrorCodes.UnknownComponent,
                    detail: $"Received unknown {nameof(firmwareComponent)} value of \"{firmwareComponent}\".");
            }

            TimeoutHelper.ThrowIfInvalid(timeoutMs, nameof(timeoutMs));

            return await SafeRun(function: timeoutHelper => SafeFunctionInner(timeoutHelper),
                timeoutHelperFactory: _timeoutHelperFactory,
                lockSemaphore: _lockSemaphore,
                isConnected: () => IsConnectedUnsafe,
                timeoutMs: timeoutMs,
                cancellationToken: cancellationToken).ConfigureAwait(false);

            async Task<FirmwareLinkErrorResponse> SafeFunctionInner(ITimeoutHelper timeoutHelper)
            {
                // Carries only the component ID; no bytes follow this request.
                UpdateComponentRequest request = new(componentId);
                FirmwareLinkErrorResponse errorResponse = await SendRequestAsync(_firmwareTransport, request, timeoutHelper, cancellationToken).ConfigureAwait(false);
                if (!errorResponse.Ok)
                {
                    UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentAppliedFailure, 0, 0);
                    return errorResponse;
                }

                FirmwareLinkDataResponse<RequestResponse> response = await GetResponseAsync(_firmwareTransport, _checksumCalculator, timeoutHelper, cancellationToken).ConfigureAwait(false);
                if (!response.Ok)
                {
                    UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentAppliedFailure, 0, 0);
                    return new FirmwareLinkErrorResponse(
                        FirmwareLinkErrorCodes.RequestResponseError,
                        detail: $"{nameof(response.Error.Code)}: {response.Error.Code}, " +
                                $"Detail: \"{response.Error.Detail}\".");
                }

                FirmwareLinkErrorResponse finalErrorResponse = ValidateNoResponse(response.Data);
                if (!finalErrorResponse.Ok)
                {
                    UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentAppliedFailure, 0, 0);
                }
                else
                {
                    UpdateComponentProgress(firmwareComponent, ComponentProgressStatus.ComponentAppliedSuccess, 0, 0);
                }

                return finalErrorResponse;
            }
        }

        /// <summary>
        /// Sends the finalize request and expects an empty success reply; no progress events are
        /// raised.
        /// </summary>
        public async Task<FirmwareLinkErrorResponse> FinalizeFirmwareUpdateAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            TimeoutHelper.ThrowIfInvalid(timeoutMs, nameof(timeoutMs));

            return await SafeRun(function: timeoutHelper => SafeFunctionInner(timeoutHelper),
                timeoutHelperFactory: _timeoutHelperFactory,
                lockSemaphore: _lockSemaphore,
                isConnected: () => IsConnectedUnsafe,
                timeoutMs: timeoutMs,
                cancellationToken: cancellationToken).ConfigureAwait(false);

            async Task<FirmwareLinkErrorResponse> SafeFunctionInner(ITimeoutHelper timeoutHelper)
            {
                FinalizeFirmwareUpdateRequest request = new();

                FirmwareLinkErrorResponse errorResponse = await SendRequestAsync(_firmwareTransport, request, timeoutHelper, cancellationToken).ConfigureAwait(false);
                if (!errorResponse.Ok)
                {
                    return errorResponse;
                }

                FirmwareLinkDataResponse<RequestResponse> response = await GetResponseAsync(_firmwareTransport, _checksumCalculator, timeoutHelper, cancellationToken).ConfigureAwait(false);

                if (!response.Ok)
                {
                    return new FirmwareLinkErrorResponse(
                        FirmwareLinkErrorCodes.RequestResponseError,
                        detail: $"{nameof(response.Error.Code)}: {response.Error.Code}, " +
                                $"Detail: \"{response.Error.Detail}\".");
                }

                // Any payload size, payload or checksum in the reply counts as a failure.
                return ValidateNoResponse(response.Data);
            }
        }

        #endregion

        #region - Private Methods -

        /// <summary>
        /// Lock-free read of the transport's state; the methods calling it hold _lockSemaphore,
        /// apart from the IsConnected getter when its wait times out. A null transport counts as
        /// disconnected.
        /// </summary>
        private bool IsConnectedUnsafe => _firmwareTransport?.IsConnected ?? false;

        /// <summary>
        /// Byte-by-byte comparison: lists of different lengths are unequal, and two empty lists are
        /// equal.
        /// </summary>
        private static bool ChecksumsEqual(IImmutableList<byte> first, IImmutableList<byte> second)
        {
            if (first.Count != second.Count)
            {
                return false;
            }
            for (int i = 0; i < first.Count; i++)
            {
                if (first[i] != second[i])
                {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Renders bytes as a bracketed, comma-separated hex list for error details; for example,
        /// bytes 10 and 255 become "[0x0A,0xFF]". Null or empty input gives an empty string rather
        /// than "[]".
        /// </summary>
        public static string FormatChecksum(IImmutableList<byte>? checksum)
        {
            if (checksum == null || checksum.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder stringBuilder = new("[");
            bool first = true;

            foreach (byte checksumByte in checksum)
            {
                // The first flag leaves out the comma before the first byte.
                stringBuilder.Append($"{(first ? "" : ",")}0x{checksumByte:X2}");
                first = false;
            }

            stringBuilder.Append("]");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Shared wrapper for the locked operations: creates the timeout helper, waits for the lock
        /// within its time, returns NotConnected if isConnected reports false, calls
        /// AsyncHelper.CheckTimeAndCancel, then awaits function with the same helper. The lock is
        /// released on every path once acquired, and any exception, including a cancelled wait or
        /// one thrown by function, becomes an Exception response carrying the exception text.
        /// </summary>
        public static async Task<FirmwareLinkErrorResponse> SafeRun(Func<ITimeoutHelper, Task<FirmwareLinkErrorResponse>> function, ITimeoutHelperFactory timeoutHelperFactory, SemaphoreSlim lockSemaphore, Func<bool> isConnected, int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                ITimeoutHelper timeoutHelper = timeoutHelperFactory.CreateNew(timeoutMs);
                // Timing out here returns Timeout without running function or releasing anything.
                if (!await lockSemaphore.WaitAsync(timeoutHelper.GetRemainingTime(), cancellationToken).ConfigureAwait(false))
                {
                    return new FirmwareLinkErrorResponse(
                        FirmwareLinkErrorCodes.Timeout,
                        detail: $"Could not acquire the lock {nameof(lockSemaphore)} in {timeoutMs} ms.");
                }
                try
                {
                    // Checked under the lock, so Connect and Disconnect on this instance cannot
                    // change the state between this check and the work.
                    if (!isConnected())
                    {
                        return new FirmwareLinkErrorResponse(FirmwareLinkErrorCodes.NotConnected);
                    }
                    AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);
                    return await function(timeoutHelper).ConfigureAwait(false);
                }
                finally
                {
                    lockSemaphore.Release();
                }
            }
            catch (Exception exception)
            {
                return new FirmwareLinkErrorResponse(FirmwareLinkErrorCodes.Exception, 
                    detail: $"{exception}");
            }
        }

        /// <summary>
        /// Serializes the request with JsonConvert's default settings and appends
        /// END_OF_JSON_SYMBOL; SendRequestAsync then encodes the result as UTF-8.
        /// </summary>
        public static string SerializeRequest(RequestBase request)
        {
            string serializedRequest = JsonConvert.SerializeObject(request) + END_OF_JSON_SYMBOL;
            return serializedRequest;
        }

        /// <summary>
        /// Accepts a reply only when it carried nothing: a PayloadSize above 0, a Payload other
        /// than ImmutableList&lt;byte&gt;.Empty or a Checksum other than
        /// ImmutableList&lt;byte&gt;.Empty each give RequestResponseError, tested in that order.
        /// </summary>
        public static FirmwareLinkErrorResponse ValidateNoResponse(RequestResponse requestResponse)
        {
            if (requestResponse.PayloadSize > 0)
            {
                return new FirmwareLinkErrorResponse(
                    FirmwareLinkErrorCodes.RequestResponseError,
                    detail: $"Received a {nameof(requestResponse.PayloadSize)} of {requestResponse.PayloadSize}, " + 
                            $"but was expecting a {nameof(requestResponse.PayloadSize)} of 0.");
            }

            if (requestResponse.Payload != ImmutableList<byte>.Empty)
            {
                return new FirmwareLinkErrorResponse(
                    FirmwareLinkErrorCodes.RequestResponseError,
                    detail: $"Received a {nameof(requestResponse.Payload)} of {requestResponse.Payload.Count} bytes, " +
                            $"but was expecting an empty {nameof(requestResponse.Payload)}.");
            }

            if (requestResponse.Checksum != ImmutableList<byte>.Empty)
            {
                return new FirmwareLinkErrorResponse(
                    FirmwareLinkErrorCodes.RequestResponseError,
                    detail: $"Received a Checksum of {FormatChecksum(requestResponse.Checksum)}, " +
                            $"but was expecting an empty Checksum.");
            }

            return FirmwareLinkErrorResponse.SUCCESS;
        }

        /// <summary>
        /// Writes one serialized request in a single transport call within the remaining time; a
        /// transport failure becomes TransportError and an exception becomes Exception. Nothing is
        /// read here, and the reply is read separately by GetResponseAsync.
        /// </summary>
        public static async Task<FirmwareLinkErrorResponse> SendRequestAsync(IFirmwareTransport firmwareTransport, RequestBase request, ITimeoutHelper timeoutHelper, CancellationToken cancellationToken)
        {
            try
            {
                string serializedRequest = SerializeRequest(request);
                IImmutableList<byte> serializedRequestBytes = ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(serializedRequest));

                FirmwareTransportErrorResponse response = await firmwareTransport.WriteAsync(serializedRequestBytes, timeoutHelper.GetRemainingTime(), cancellationToken).ConfigureAwait(false);
                if (!response.Ok)
                {
                    return BuildTransportError(response);
                }

                return FirmwareLinkErrorResponse.SUCCESS;
            }
            catch (Exception exception)
            {
                return new FirmwareLinkErrorResponse(FirmwareLinkErrorCodes.Exception, 
                    detail: $"{exception}");
            }
        }

        /// <summary>
        /// Streams payload in order, at most BUFFER_SIZE bytes per write, calling updateProgress
        /// after each successful write with the bytes sent so far and the total. An empty payload
        /// makes no writes or progress calls and returns SUCCESS. The first failed write stops the
        /// loop, so later slices are not sent.
        /// </summary>
        public static async Task<FirmwareLinkErrorResponse> SendPayloadAsync(IFirmwareTransport firmwareTransport, IImmutableList<byte> payload, Action<int, int> updateProgress, ITimeoutHelper timeoutHelper, CancellationToken cancellationToken)
        {
            try
            {
                int currentIndex = 0;
                for (currentIndex = 0; currentIndex < payload.Count;)
                {
                    // The last slice takes whatever is left, so the slices add up to exactly
                    // payload.Count.
                    int count = Math.Min(BUFFER_SIZE, payload.Count - currentIndex);
                    IImmutableList<byte> sliceToSend = payload.Slice(currentIndex, count);
                    // Each write gets only what is left of the shared timeout, so the whole
                    // payload, not each slice, has to fit in it.
                    FirmwareTransportErrorResponse response = await firmwareTransport.WriteAsync(sliceToSend, timeoutHelper.GetRemainingTime(), cancellationToken).ConfigureAwait(false);
                    if (!response.Ok)
                    {
                        return BuildTransportError(response);
                    }
                    // Advancing by the slice's own count keeps currentIndex equal to the bytes
                    // written so far.
                    currentIndex += sliceToSend.Count;
                    updateProgress(currentIndex, payload.Count);
                }
                return FirmwareLinkErrorResponse.SUCCESS;
            }
            catch (Exception exception)
            {
                return new FirmwareLinkErrorResponse(FirmwareLinkErrorCodes.Exception,
                    detail: $"{exception}");
            }
        }

        /// <summary>
        /// Reads one reply in fixed order: a 4-byte status and, only on success, a 4-byte payload
        /// size, a CHECKSUM_SIZE_IN_BYTES checksum and that many payload bytes. A non-success
        /// status returns a RequestResponse holding that status together with the error. A zero
        /// size returns success without reading further, and a payload whose recomputed checksum
        /// differs returns ChecksumMismatch along with the received data. Read failures return
        /// TransportError, and exceptions return Exception.
        /// </summary>
        public static async Task<FirmwareLinkDataResponse<RequestResponse>> GetResponseAsync(IFirmwareTransport firmwareTransport, IChecksumCalculator checksumCalculator, ITimeoutHelper timeoutHelper, CancellationToken cancellationToken)
        {
            try
            {
                FirmwareTransportDataResponse<IImmutableList<byte>> statusCodeDataResponse =
                    await firmwareTransport.ReadAsync(
                        numberOfBytesToRead: sizeof(int),
                        timeoutMs: timeoutHelper.GetRemainingTime(),
                        cancellationToken: cancellationToken).ConfigureAwait(false);

                if (!statusCodeDataResponse.Ok)
                {
                    return new FirmwareLinkDataResponse<RequestResponse>(
                        FirmwareLinkErrorCodes.TransportError,
                        detail: FormatLinkError(statusCodeDataResponse.Error));
                }

                var bytes = statusCodeDataResponse.Data;
                // Integers are decoded by BitConverter in the host's byte order. This indexing
                // needs at least four bytes from the read; any exception it raises is caught
                // below.
                int statusCode = BitConverter.ToInt32(new[] { bytes[0], bytes[1], bytes[2], bytes[3] }, 0);

                // Example: a status of -8 returns RequestResponseError with detail "BadHashError",
                // while an unlisted status such as -42 returns the unknown-status text; no further
                // bytes are read in either case.
                if (statusCode != REQUEST_RESPONSE_SUCCESS_STATUS_CODE)
                {
                    var requestResponse = new RequestResponse(
                        statusCode: statusCode,
                        payloadSize: 0,
                        checksum: ImmutableList<byte>.Empty,
                        payload: ImmutableList<byte>.Empty
                    );

                    if (REQUEST_RESPONSE_ERROR_CODE_MAP.TryGet(statusCode, out RequestResponseErrorCodes firmwareLinkErrorResponse))
                    {
                        return new FirmwareLinkDataResponse<RequestResponse>(
                            requestResponse,
                            error: FirmwareLinkErrorCodes.RequestResponseError,
                            detail: firmwareLinkErrorResponse.ToString());
                    }

                    return new FirmwareLinkDataResponse<RequestResponse>(
                        requestResponse,
                        error: FirmwareLinkErrorCodes.RequestResponseError,
                        detail: $"Received an unknown status code {statusCode}");
                }

                FirmwareTransportDataResponse<IImmutableList<byte>> payloadSizeDataResponse = 
                    await firmwareTransport.ReadAsync(
                        numberOfBytesToRead: sizeof(uint),
                        timeoutMs: timeoutHelper.GetRemainingTime(),
                        cancellationToken: cancellationToken).ConfigureAwait(false);

                if (!payloadSizeDataResponse.Ok)
                {
                    return new FirmwareLinkDataResponse<RequestResponse>(
                        FirmwareLinkErrorCodes.TransportError,
                        detail: FormatLinkError(payloadSizeDataResponse.Error));
                }

                bytes = payloadSizeDataResponse.Data;
                // Read as unsigned, so the size is never negative; it is checked below against
                // int.MaxValue.
                uint payloadSize = BitConverter.ToUInt32(new[] { bytes[0], bytes[1], bytes[2], bytes[3] }, 0);

                // A zero size ends the reply: checksum and payload are not read, and the empty
                // lists are what ValidateNoResponse accepts.
                if (payloadSize == 0)
                {
                    return new FirmwareLinkDataResponse<RequestResponse>(new RequestResponse(
                            statusCode: statusCode,
                            payloadSize: payloadSize,
                            checksum: ImmutableList<byte>.Empty,
                            payload: ImmutableList<byte>.Empty));
                }

                // Sizes above int.MaxValue are refused before the (int) cast used to read the
                // payload, and the received status and size are returned with the error.
                if (payloadSize > int.MaxValue)
                {
                    return new FirmwareLinkDataResponse<RequestResponse>(
                        new RequestResponse(
                            statusCode: statusCode,
                            payloadSize: payloadSize,
                            checksum: ImmutableList<byte>.Empty,
                            payload: ImmutableList<byte>.Empty),
                        error: FirmwareLinkErrorCodes.PayloadTooLarge,
                        detail: $"Received a payload size of {payloadSize} but the maximum allowed is {int.MaxValue}");
                }

                FirmwareTransportDataResponse<IImmutableList<byte>> checksumDataResponse =
                    await firmwareTransport.ReadAsync(
                        numberOfBytesToRead: CHECKSUM_SIZE_IN_BYTES,
                        timeoutMs: timeoutHelper.GetRemainingTime(),
                        cancellationToken: cancellationToken).ConfigureAwait(false);

                if (!checksumDataResponse.Ok)
                {
                    return new FirmwareLinkDataResponse<RequestResponse>(
                        FirmwareLinkErrorCodes.TransportError,
                        detail: FormatLinkError(checksumDataResponse.Error));
                }

                IImmutableList<byte> checksum = checksumDataResponse.Data;

                FirmwareTransportDataResponse<IImmutableList<byte>> payloadDataResponse = 
                    await firmwareTransport.ReadAsync(
                        (int)payloadSize,
                        timeoutHelper.GetRemainingTime(),
                        cancellationToken: cancellationToken).ConfigureAwait(false);

                if (!payloadDataResponse.Ok)
                {
                    return new FirmwareLinkDataResponse<RequestResponse>(
                        FirmwareLinkErrorCodes.TransportError,
                        detail: FormatLinkError(payloadDataResponse.Error));
                }

                IImmutableList<byte> payload = payloadDataResponse.Data;
                // Recomputed over the payload as received and compared with the checksum read
                // before it; a difference returns both the received data and both checksums in the
                // detail.
                IImmutableList<byte> calculatedChecksum = checksumCalculator.CalculateChecksum(payload);

                if (!ChecksumsEqual(calculatedChecksum, checksum))
                {
                    return new FirmwareLinkDataResponse<RequestResponse>(
                        new RequestResponse(
                            statusCode: statusCode,
                            payloadSize: payloadSize,
                            checksum: checksum,
                            payload: payload),
                        error: FirmwareLinkErrorCodes.ChecksumMismatch,
                        detail:
                            $"Received a checksum from the server that does not match the calculated checksum for the payload. " +
                            $"Transmitted checksum: {FormatHelper.ToHex(checksum, 100)}. " +
                            $"Calculated checksum: {FormatHelper.ToHex(calculatedChecksum, 100)}");
                }
                return new FirmwareLinkDataResponse<RequestResponse>(
                    new RequestResponse(
                        statusCode: statusCode,
                        payloadSize: payloadSize,
                        checksum: checksum,
                        payload: payload));
            }
            catch (Exception exception)
            {
                return new FirmwareLinkDataResponse<RequestResponse>(FirmwareLinkErrorCodes.Exception,
                    detail: $"{exception}");
            }
        }

        #endregion

        #region - Public Static Methods -

        /// <summary>
        /// Wraps a failed transport response as TransportError; the overload below formats the
        /// detail.
        /// </summary>
        public static FirmwareLinkErrorResponse BuildTransportError(FirmwareTransportErrorResponse transportResponse)
        {
            return BuildTransportError(transportResponse.Error);
        }

        /// <summary>
        /// Used directly where a transport error is at hand without its response.
        /// </summary>
        public static FirmwareLinkErrorResponse BuildTransportError(DetailedError<FirmwareTransportErrorCodes, string> error)
        {
            return new FirmwareLinkErrorResponse(FirmwareLinkErrorCodes.TransportError, 
                detail: FormatLinkError(error));
        }

        /// <summary>
        /// Builds Code: X, Detail: "Y". text; a null error gives &lt;null&gt; for both parts, and a
        /// null Detail gives &lt;null&gt; for the detail alone.
        /// </summary>
        public static string FormatLinkError(DetailedError<FirmwareTransportErrorCodes, string> error)
        {
            return $"Code: {(error != null ? error.Code.ToString() : "<null>")}, " +
                $"Detail: \"{error?.Detail ?? "<null>"}\".";
        }

        #endregion

        #region - IDisposable -

        /// <summary>
        /// Guards Dispose(bool) so the transport is disposed at most once, however many times
        /// Dispose is called.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Disposes the owned transport; later calls do nothing because of _isDisposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only Dispose() calls this, always with disposing set to true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
                if (disposing)
                {
                    _firmwareTransport.Dispose();
                }
            }
        }

        #endregion
    }
}
