/*
 * Handles a touchscreen request to start geometry calibrations for a method. It checks the
 * arguments, loads the calibration schedule, the instrument, the method and the temperature of the
 * procedure's first step, and works out which calibrations are required. Any failure in that phase
 * is reported through TouchscreenLinkNotificationHandler and returned as an error response. The
 * calibration run is created as a deferred task, and a function that cancels it and returns that
 * task is written to the cancel channel. Only then is the run released, so the caller gets its
 * success response without waiting for calibration. When the run ends, it writes null to the same
 * channel.
 */
using Channels;
using Immutable2;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Trios.Bqr.TouchscreenLink.Shared;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Common.General;

namespace Trios.Bqr.TouchscreenLink.Handlers.StartCalibration
{
    /// <summary>
    /// Instances hold no per-request state. Each ActionAsync call builds its own triggers and run
    /// task, and only the shared cancel channel links one call to the next.
    /// </summary>
    public sealed class StartCalibrationRequestHandler : IStartCalibrationsRequestHandler
    {
        private readonly IInstrumentArFactory _instrumentArFactory;
        private readonly IMethodProvider _methodProvider;
        private readonly IProcedureProvider _procedureProvider;
        private readonly IGeometryCalibrationScheduleProvider _calibrationScheduleProvider;
        private readonly IGeometryCalibrationHandlerWrapper _bqrGeometryCalibrationWrapper;
        private readonly IStartRequiredCalibration _startRequiredCalibration;
        /// <summary>
        /// Holds the cancel function of the run in progress. ActionAsync writes one after creating
        /// a run, and the run writes null when it finishes.
        /// </summary>
        private readonly IChannel<Func<Task<GeometryCalibrationStatus>>> _cancelCurrentCalibrationChannel;
        private readonly ITouchscreenLink _touchscreenLink;
        private readonly IDcrLogger _dcrLogger;

        public StartCalibrationRequestHandler(IInstrumentArFactory instrumentArFactory,
            IMethodProvider methodProvider,
            IProcedureProvider procedureProvider,
            IGeometryCalibrationScheduleProvider calibrationScheduleProvider,
            IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper,
            IStartRequiredCalibration startRequiredCalibration,
            IChannel<Func<Task<GeometryCalibrationStatus>>> cancelCurrentCalibrationChannel,
            ITouchscreenLink touchscreenLink,
            int timeoutMs,
            IDcrLogger dcrLogger)
        {
            _instrumentArFactory = instrumentArFactory.ThrowIfNull(nameof(instrumentArFactory));
            _methodProvider = methodProvider.ThrowIfNull(nameof(methodProvider));
            _procedureProvider = procedureProvider.ThrowIfNull(nameof(procedureProvider));
            
            // Set only here. The methods below use their own timeoutMs parameter, not this
            // property.
            TimeoutMs = timeoutMs;
            _calibrationScheduleProvider = calibrationScheduleProvider.ThrowIfNull(nameof(calibrationScheduleProvider)); 
            _bqrGeometryCalibrationWrapper = bqrGeometryCalibrationWrapper.ThrowIfNull(nameof(bqrGeometryCalibrationWrapper));
            _startRequiredCalibration = startRequiredCalibration.ThrowIfNull(nameof(startRequiredCalibration));
            _touchscreenLink = touchscreenLink.ThrowIfNull(nameof(touchscreenLink));
            
            _cancelCurrentCalibrationChannel = cancelCurrentCalibrationChannel;

            _dcrLogger = dcrLogger;
        }

        public int TimeoutMs { get; private set; }

        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            _dcrLogger.Info(() => $"Entering {nameof(ActionAsync)}, {nameof(timeoutMs)}: {timeoutMs}, {nameof(arguments)}: {arguments}");

            StartCalibrationActionResponse calibrationResponse;
            // Starts as NaN and stays NaN when the procedure gives no temperature. For example, a
            // first-step temperature of 25.0 is passed to the run as 25.0.
            double zeroGapTargetTemperature = Double.NaN;
            // Declared outside the try so the run created after the catch blocks can use them.
            // Every path through the try either assigns both or returns.
            IInstrumentAr instrument;
            GeometryCalibrationStatus requiredGeometryCalibrations;

            try
            {
                // Any other argument type, including null, is answered with InvalidArgument before
                // any provider is called.
                if (arguments is not StartCalibrationArguments methodIdArgs)
                {
                    _dcrLogger.Info(() => $"Invalid arguments in {nameof(ActionAsync)}");
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.StartCalibration.ToString(), ErrorCodes.InvalidArgument, null, null);
                }

                var methodId = methodIdArgs.MethodId;

                var schedule = await _calibrationScheduleProvider.GetGeometryCalibrationScheduleAsync(timeoutMs, cancellationToken).ConfigureAwait(false);

                instrument = _instrumentArFactory.GetInstrumentAr();
                if (instrument == null)
                {
                    _dcrLogger.Info(() => $"Instrument creation failed in {nameof(ActionAsync)}");
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.StartCalibration.ToString(), ErrorCodes.InstrumentCreationFailedError, null, null);
                }

                // The abort flag and the last communication error are reset before the method
                // lookup. They are therefore cleared even when the request fails afterwards.
                instrument.UserAborted = false;

                _instrumentArFactory.Comms.ClearLastError();

                var method = await _methodProvider.GetMethodByIdAsync(methodId, cancellationToken).ConfigureAwait(false);
                if (method == null)
                {
                    _dcrLogger.Info(() => $"Method not found in {nameof(ActionAsync)}, Method Id: {methodId}");
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.StartCalibration.ToString(), ErrorCodes.MethodNotFound, $" Method Id: {methodId}", null);
                }

                var methodName = method.Name;

                // The temperature is looked up by the method's name, not its id. On failure, the
                // provider's own error details are sent back.
                var (okTemperature, temperature, errorCodeDetailsTemperature) = _procedureProvider.GetTemperatureFromFirstStepOfProcedure(methodName);
                if (okTemperature == false)
                {
                    _dcrLogger.Info(() => $"Failed to get temperature from procedure in {nameof(ActionAsync)}, Method Name: {methodName}");
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.StartCalibration.ToString(), errorCodeDetailsTemperature, $" Method Name: {methodName}", null);
                }

                if (!Double.IsNaN(temperature))
                {
                    zeroGapTargetTemperature = temperature;
                }

                var geometryCalibration = _bqrGeometryCalibrationWrapper.GetRequiredGeometryCalibrations(instrument, schedule);
                // The status starts as Processing. If the run throws, it reports Errored with this
                // same method id and calibration set.
                requiredGeometryCalibrations = new GeometryCalibrationStatus(methodId, CalibrationStatus.Processing, geometryCalibration);
            } 
            catch (DirectoryNotFoundException dirEx)
            {
                // The file-system exceptions are caught before the general one, so each maps to
                // its own error code. Anything else becomes UnExpectedException.
                _dcrLogger.Error(() => $"Directory not found in {nameof(ActionAsync)}: {dirEx}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.StartCalibration.ToString(), ErrorCodes.DirectoryAccessError, null, dirEx);
            }
            catch (FileNotFoundException fileEx)
            {
                _dcrLogger.Error(() => $"File not found in {nameof(ActionAsync)}: {fileEx}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.StartCalibration.ToString(), ErrorCodes.FileNotFound, null, fileEx);
            }
            catch (Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(ActionAsync)}: {ex}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.StartCalibration.ToString(), ErrorCodes.UnExpectedException, null, ex);
            }


            // These are two one-shot signals, neither completed yet. startCalibrationTrigger
            // releases the run once it is registered in the channel, and cancelTrigger asks the
            // running calibration to stop.
            var cancelTrigger = new TaskCompletionSource<EmptyType>();
            var startCalibrationTrigger = new TaskCompletionSource<EmptyType>();

            // The run is created now but blocks on startCalibrationTrigger at its first await.
            // Until the trigger fires below, nothing calibrates and its finally cannot write null
            // to the channel.
            var startCalibrationTask = StartCalibrationsAsync(instrument, requiredGeometryCalibrations, zeroGapTargetTemperature, timeoutMs, startCalibrationTrigger, cancelTrigger);   
            
            try
            {
                // Registers a function that, when invoked, signals cancellation and returns the
                // run's task, so the invoker can await the final status. CancellationToken.None
                // keeps the request token from aborting this write.
                await _cancelCurrentCalibrationChannel.WriteAsync(() => CancelCalibrationAndWaitAsync(cancelTrigger, startCalibrationTask, _dcrLogger), CancellationToken.None).ConfigureAwait(false);


                TouchscreenLinkNotificationHandler.NotifyDebug($" Channel for calibration is started.");
                calibrationResponse = new StartCalibrationActionResponse(new StartCalibrationActionModel(new StartCalibrationDTO(true)));

                _dcrLogger.Info(() => $"Calibration started successfully in {nameof(ActionAsync)}");

            }
            catch (Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(ActionAsync)}: {ex}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.StartCalibration.ToString(), ErrorCodes.UnExpectedException, null, ex);
            }


            // Releasing the run only after the channel write keeps the channel entries in order.
            // This run's cancel function goes in first and its null from the finally comes after
            // it, so a finished run leaves no function of its own behind.
            startCalibrationTrigger.TrySetResult(new EmptyType());

            _dcrLogger.Info(() => $"Exiting {nameof(ActionAsync)} with response: {calibrationResponse}");

            return calibrationResponse;

        }

        /// <summary>
        /// Completes cancelTrigger, which cancels the run's token through the continuation in
        /// StartCalibrationsAsync, then returns the run's task. Because TrySetResult does not throw
        /// once the trigger is complete, repeated calls are harmless.
        /// </summary>
        private static Task<GeometryCalibrationStatus> CancelCalibrationAndWaitAsync(TaskCompletionSource<EmptyType> cancelTrigger, Task<GeometryCalibrationStatus> startCalibrationTask, IDcrLogger dcrLogger)
        {
            dcrLogger.Info(() => $"Entering {nameof(CancelCalibrationAndWaitAsync)}");
            cancelTrigger.TrySetResult(new EmptyType());
            dcrLogger.Info(() => $"Exiting {nameof(CancelCalibrationAndWaitAsync)}");
            return startCalibrationTask;
        }

        /// <summary>
        /// Waits for the release signal, runs the required calibrations under a token tied to
        /// cancelTrigger, and returns their status. It returns null when the calibration step
        /// reports failure or throws. Exceptions from the calibration are logged, reported and sent
        /// to the touchscreen as an Errored status instead of propagating.
        /// </summary>
        private async Task<GeometryCalibrationStatus> StartCalibrationsAsync(IInstrumentAr instrument, GeometryCalibrationStatus requiredGeometryCalibrations, double zeroGapTargetTemperature, int timeoutMs, TaskCompletionSource<EmptyType> startCalibrationTrigger, TaskCompletionSource<EmptyType> cancelTrigger)
        {
            _dcrLogger.Info(() => $"Entering {nameof(StartCalibrationsAsync)}, {nameof(timeoutMs)}: {timeoutMs}");
            // This await sits before the try so that the finally, which clears the channel, only
            // runs after ActionAsync has written this run's cancel function.
            await startCalibrationTrigger.Task.ConfigureAwait(false);
            GeometryCalibrationStatus? result = null;
            try
            {

                using (var cts = new CancellationTokenSource())
                {
                    // ExecuteSynchronously runs cts.Cancel on the thread that completes
                    // cancelTrigger, so the token is cancelled before TrySetResult returns in
                    // CancelCalibrationAndWaitAsync. If cancelTrigger completes after the using
                    // block has disposed cts, the run has ended and Cancel's ObjectDisposedException
                    // is caught.
                    _ = cancelTrigger.Task.ContinueWith(_ => { try { cts.Cancel(); } catch (ObjectDisposedException) { } }, TaskContinuationOptions.ExecuteSynchronously);
                    _dcrLogger.Info(() => $"Returning Geometry calibration Status from {nameof(StartCalibrationsAsync)}");
                    result = await StartRequiredGeometryCalibrationAsync(instrument, _bqrGeometryCalibrationWrapper, _startRequiredCalibration, requiredGeometryCalibrations, zeroGapTargetTemperature, timeoutMs, cts.Token).ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(StartCalibrationsAsync)}: {ex}");
                TouchscreenLinkNotificationHandler.NotifyError(ErrorCodes.UnExpectedException, null, null, ex);

                // If the calibration call throws because its token was cancelled, that also ends
                // here and is reported as Errored. CancellationToken.None lets the notice go out
                // regardless of any cancellation.
                await _touchscreenLink.NotifyCalibrationStatusChangedAsync(new GeometryCalibrationStatus(requiredGeometryCalibrations.MethodId, CalibrationStatus.Errored, requiredGeometryCalibrations.GeometryCalibration), timeoutMs, CancellationToken.None).ConfigureAwait(false);
                result = null;
            }
            finally
            {
                // Runs whether the calibration succeeded, failed or threw, so the channel no
                // longer holds this run's cancel function.
                await _cancelCurrentCalibrationChannel.WriteAsync(null, CancellationToken.None).ConfigureAwait(false);
                _dcrLogger.Info(() => $"Exiting {nameof(StartCalibrationsAsync)}");
            }

            return result;
        }

        /// <summary>
        /// The body is empty, so calling this has no effect on a run started here. A run is stopped
        /// only by invoking the function written to the cancel channel.
        /// </summary>
        public void Cancel()
        {

        }

        public IDeserializeRequestArgumentResponse DeserializeArguments(IImmutableList<byte> buffer)
        {
            _dcrLogger.Info(() => $"Entering {nameof(DeserializeArguments)}, {nameof(buffer)}: {buffer}");
            // Parsing is left entirely to StartCalibrationArguments.Deserialize, and its result is
            // wrapped without checks. ActionAsync later rejects any argument that is not
            // StartCalibrationArguments.
            var arg = StartCalibrationArguments.Deserialize(buffer);
            IDeserializeRequestArgumentResponse response = new DeserializeRequestArgumentResponse(arg);
            _dcrLogger.Info(() => $"Exiting {nameof(DeserializeArguments)} with response: {response}");
            return response;
        }

        /// <summary>
        /// Passes the wrapper, instrument, required set, target temperature and token to the
        /// injected starter. When ok, it returns the starter's status; otherwise it reports the
        /// error and returns null.
        /// </summary>
        private async ValueTask<GeometryCalibrationStatus> StartRequiredGeometryCalibrationAsync(IInstrumentAr instrument, IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper, IStartRequiredCalibration startRequiredCalibration, GeometryCalibrationStatus requiredGeometryCalibrations, double zeroGapTargetTemperature, int timeoutMs, CancellationToken token)
        {
            _dcrLogger.Info(() => $"Entering {nameof(StartRequiredGeometryCalibrationAsync)}, {nameof(timeoutMs)}: {timeoutMs}");
            (bool ok, GeometryCalibrationStatus result, ErrorCodeDetails? errorCodeDetails) =
                     await startRequiredCalibration.StartCalibrationAsync(bqrGeometryCalibrationWrapper, instrument, requiredGeometryCalibrations,  
                        zeroGapTargetTemperature, timeoutMs, token).ConfigureAwait(false);

            if (ok)
            {
                _dcrLogger.Info(() => $"Calibration started successfully in {nameof(StartRequiredGeometryCalibrationAsync)}, result: {result}");
                return result;
            }

            // A failure without details is reported as UnExpectedException, so NotifyError always
            // receives a code.
            errorCodeDetails = errorCodeDetails ?? ErrorCodes.UnExpectedException;
            TouchscreenLinkNotificationHandler.NotifyError(errorCodeDetails, null, "StartRequiredGeometryCalibration", null);
            _dcrLogger.Error(() => $"Calibration failed in {nameof(StartRequiredGeometryCalibrationAsync)}, {nameof(errorCodeDetails)}: {errorCodeDetails}");
            // Null reaches StartCalibrationsAsync as its result and becomes the run task's value,
            // which is what the channel function hands back.
            return null;
        }
    }
}
