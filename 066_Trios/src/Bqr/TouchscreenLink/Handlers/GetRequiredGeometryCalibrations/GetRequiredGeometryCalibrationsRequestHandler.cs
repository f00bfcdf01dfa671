/*
 * Answers a request for the geometry calibrations still required. It loads the calibration
 * schedule and hands it, together with the instrument from the factory, to the calibration
 * wrapper. The result comes back as a GeometryCalibrationStatus marked Completed for the requested
 * method id. ActionAsync runs the private helper under a token linked to both the caller's token
 * and the Cancel trigger. It maps a false result or any exception to an error response via
 * TouchscreenLinkNotificationHandler. Every step is logged, with an exit entry written on every
 * path.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetRequiredGeometryCalibrations
{
    #region Using Directives

    #endregion

    /// <summary>
    /// Handles client request to get required geometry calibrations.
    /// </summary>
    public sealed class GetRequiredGeometryCalibrationsRequestHandler : IGetRequiredGeometryCalibrationsRequestHandler
    {
        #region Fields

        private readonly IInstrumentArFactory _instrumentArFactory;
        private readonly IGeometryCalibrationScheduleProvider _calibrationScheduleProvider;
        private IGeometryCalibrationHandlerWrapper _bqrGeometryCalibrationWrapper;
        /// <summary>
        /// Shared across calls: each ActionAsync replaces it, so Cancel only affects the latest
        /// call. It stays null until the first call.
        /// </summary>
        private TaskCompletionSource<EmptyType> _cancelTrigger;
        private readonly IDcrLogger _dcrLogger;

        #endregion

        #region Constructors

        public GetRequiredGeometryCalibrationsRequestHandler(
            IInstrumentArFactory instrumentArFactory,
            IGeometryCalibrationScheduleProvider calibrationScheduleProvider,
            IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper,
            int timeoutMs,
            IDcrLogger dcrLogger)
        {
            // Each dependency goes through ThrowIfNull before being stored. timeoutMs is stored as
            // given, with no range check.
            _instrumentArFactory = instrumentArFactory.ThrowIfNull(nameof(instrumentArFactory));
            _calibrationScheduleProvider = calibrationScheduleProvider.ThrowIfNull(nameof(calibrationScheduleProvider));
            _bqrGeometryCalibrationWrapper = bqrGeometryCalibrationWrapper.ThrowIfNull(nameof(bqrGeometryCalibrationWrapper));
            _dcrLogger = dcrLogger.ThrowIfNull(nameof(dcrLogger));
            TimeoutMs = timeoutMs;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Keeps the constructor value. ActionAsync and the helper work from the timeoutMs
        /// parameter instead.
        /// </summary>
        public int TimeoutMs { get; private set; }

        #endregion

        #region Public Methods

        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                _dcrLogger.Info(() => $"Entering ActionAsync, {nameof(arguments)}: <tbd>, {nameof(timeoutMs)}: {timeoutMs}");
                _cancelTrigger = new TaskCompletionSource<EmptyType>();
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(new[] { cancellationToken }))
                {
                    // Completing the trigger cancels the linked source, so Cancel() reaches awaits
                    // that only see cts.Token. The continuation is never awaited. If it runs after
                    // the using block, the disposed source's ObjectDisposedException is caught.
                    _cancelTrigger.Task.ContinueWith(_ => { try { cts.Cancel(); } catch (ObjectDisposedException) { } });
                    _dcrLogger.Info(() => $"Calling GetRequiredGeometryCalibrationsAsync.");
                    // If arguments is null or of another type, the method id falls back to
                    // Guid.Empty, and that id is echoed in the returned status. Only the linked
                    // token is passed on, so either the caller's token or Cancel() can stop the
                    // schedule fetch.
                    var (ok, result, errorCodeDetails) = await GetRequiredGeometryCalibrationsAsync(
                        (arguments as GetRequiredGeometryCalibrationsArguments)?.MethodId ?? default,
                        _instrumentArFactory,
                        _calibrationScheduleProvider,
                        _bqrGeometryCalibrationWrapper,
                        timeoutMs,
                        cts.Token).ConfigureAwait(false);

                    // On a false result, the helper's error details are forwarded as they are,
                    // instead of one of the fixed codes used by the catch blocks.
                    if (!ok)
                    {
                        _dcrLogger.Error(() => $"Error in GetRequiredGeometryCalibrationsAsync: {errorCodeDetails}");
                        return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                            RequestCommands.GetRequiredGeometryCalibrations.ToString(),
                            errorCodeDetails);
                    }

                    _dcrLogger.Info(() => $"Successfully completed GetRequiredGeometryCalibrationsAsync.");
                    return new GetRequiredGeometryCalibrationsActionResponse(
                        new GetRequiredGeometryCalibrationsActionModel(result));
                }
            }
            catch (FileNotFoundException fileEx)
            {
                _dcrLogger.Error(() => $"File not found: {fileEx.Message}");
                // A missing file anywhere in the helper, including in the schedule provider, is
                // reported as FileNotFound with the original exception attached.
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    RequestCommands.GetRequiredGeometryCalibrations.ToString(), 
                    ErrorCodes.FileNotFound, 
                    null, 
                    fileEx);
            }
            catch (Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception: {ex.Message}");
                // Everything else lands here, including any OperationCanceledException raised when
                // the linked token fires, so a cancelled request is reported as
                // UnExpectedException.
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    RequestCommands.GetRequiredGeometryCalibrations.ToString(), 
                    ErrorCodes.UnExpectedException, 
                    null, 
                    ex);
            }
            finally
            {
                // Runs on every path after the return value is chosen, so each entry log is paired
                // with an exit log.
                _dcrLogger.Info(() => $"Exiting ActionAsync");
            }
        }

        public void Cancel()
        {
            _dcrLogger.Info(() => $"Cancel method called.");
            // The null-conditional makes Cancel before the first ActionAsync do nothing.
            // TrySetResult lets repeated calls pass without throwing.
            _cancelTrigger?.TrySetResult(default);
        }

        public IDeserializeRequestArgumentResponse DeserializeArguments(IImmutableList<byte> buffer)
        {
            _dcrLogger.Info(() => $"Deserializing arguments.");
            // An exception from Deserialize is not caught here and reaches the caller.
            var arguments = GetRequiredGeometryCalibrationsArguments.Deserialize(buffer);
            _dcrLogger.Info(() => $"Deserialized arguments: {arguments}");
            return new DeserializeRequestArgumentResponse(arguments);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// In this body every normal return is (true, status, default). Failures surface as
        /// exceptions that propagate to ActionAsync's catch blocks.
        /// </summary>
        private async ValueTask<(bool, GeometryCalibrationStatus, ErrorCodeDetails)> GetRequiredGeometryCalibrationsAsync(
            Guid methodId,
            IInstrumentArFactory instrumentFactory,
            IGeometryCalibrationScheduleProvider calibrationScheduleProvider,
            IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper,
            int timeoutMs,
            CancellationToken token)
        {
            _dcrLogger.Info(() => $"Starting GetRequiredGeometryCalibrationsAsync method. {nameof(timeoutMs)}: {timeoutMs}");
            // The token reaches only this call. Once the schedule is back, cancelling no longer
            // stops the synchronous wrapper call below.
            var schedule = await calibrationScheduleProvider.GetGeometryCalibrationScheduleAsync(timeoutMs, token).ConfigureAwait(false);
            _dcrLogger.Info(() => $"Received schedule: {schedule}");

            // The instrument is fetched from the factory on each request, not cached.
            var geometryCalibration = bqrGeometryCalibrationWrapper.GetRequiredGeometryCalibrations(instrumentFactory.GetInstrumentAr(), schedule);
            // Count is read with ?., so a null result logs an empty count instead of throwing. The
            // null is still passed into the status.
            _dcrLogger.Info(() => $"Completed GetRequiredGeometryCalibrationsAsync method. Total calibration required for geometry: {geometryCalibration?.Count}");
            TouchscreenLinkNotificationHandler.NotifyDebug($"Total calibration required for geometry: {geometryCalibration?.Count}");
            // The status is always Completed here, and the method id is carried through unchanged.
            return (true, new GeometryCalibrationStatus(methodId, CalibrationStatus.Completed, geometryCalibration), default);
        }

        #endregion
    }
}
