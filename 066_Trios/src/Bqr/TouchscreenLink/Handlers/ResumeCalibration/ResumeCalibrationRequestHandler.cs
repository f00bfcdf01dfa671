/*
 * Handles a touchscreen request to resume the geometry calibrations a method still needs.
 * ActionAsync first checks the arguments, loads the method, and reads the zero-gap target
 * temperature from the first step of the method's procedure. It then creates the background
 * calibration task, which waits on a trigger. Next it publishes a cancel delegate on the shared
 * channel, and only after that does it release the trigger and return an immediate success
 * response. The background task reports failures to the touchscreen, and on every exit it writes
 * null to the same channel.
 */
using Channels;
using System;
using System.Threading.Tasks;
using System.Threading;
using Trios.Bqr.TouchscreenLink.Shared;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Common.General;

namespace Trios.Bqr.TouchscreenLink.Handlers.ResumeCalibration
{
    /// <summary>
    /// Request handler for resuming the required geometry calibrations
    /// </summary>
    public class ResumeCalibrationRequestHandler : CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces.IResumeCalibrationsRequestHandler
    {
        #region fields
        private readonly IInstrumentArFactory _instrumentArFactory;
        private readonly IMethodProvider _methodProvider;
        private readonly IProcedureProvider _procedureProvider;
        private readonly IGeometryCalibrationHandlerWrapper _bqrGeometryCalibrationWrapper;
        private readonly IStartRequiredCalibration _startRequiredCalibration;
        /// <summary>
        /// Shared with other handlers. It receives a delegate that cancels the running calibration
        /// and returns that calibration's task, and it receives null once that calibration
        /// finishes.
        /// </summary>
        private readonly IChannel<Func<Task<GeometryCalibrationStatus>>> _cancelCurrentCalibrationChannel;
        private readonly CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces.ITouchscreenLink _touchscreenLink;
        private readonly IDcrLogger _dcrLogger;
        #endregion

        #region constructor

        /// <summary>
        /// Five dependencies are null-checked. The cancel channel and the logger are stored without
        /// a check.
        /// </summary>
        public ResumeCalibrationRequestHandler( 
            IInstrumentArFactory instrumentArFactory, IMethodProvider methodProvider, IProcedureProvider procedureProvider,
            IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper, IStartRequiredCalibration startRequiredCalibration,
            IChannel<Func<Task<GeometryCalibrationStatus>>> cancelCurrentCalibrationChannel,
            CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces.ITouchscreenLink touchscreenLink,
            int timeoutMs, IDcrLogger dcrLogger)
        {

            _instrumentArFactory = instrumentArFactory.ThrowIfNull(nameof(instrumentArFactory));
            _methodProvider = methodProvider.ThrowIfNull(nameof(methodProvider));
            _procedureProvider = procedureProvider.ThrowIfNull(nameof(procedureProvider));
            // ActionAsync and the calibration methods use the timeoutMs passed to each call, not
            // this stored value.
            TimeoutMs = timeoutMs;
            _bqrGeometryCalibrationWrapper = bqrGeometryCalibrationWrapper.ThrowIfNull(nameof(bqrGeometryCalibrationWrapper));
            _startRequiredCalibration = startRequiredCalibration.ThrowIfNull(nameof(startRequiredCalibration));
            _touchscreenLink = touchscreenLink.ThrowIfNull(nameof(touchscreenLink));
            _cancelCurrentCalibrationChannel = cancelCurrentCalibrationChannel;
            _dcrLogger = dcrLogger;
        }

        #endregion

        #region public members
        /// <summary>
        /// timeout in milliseconds
        /// </summary>
        public int TimeoutMs { get; private set; }

        /// <summary>
        /// Starts resuming the required geometry calibrations
        /// </summary>
        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            ResumeCalibrationActionResponse calibrationResponse;
            // Stays NaN unless the procedure's first step gives a number. For example, 25.0 from
            // the step becomes 25.0, while NaN from the step leaves it NaN. Either way it is
            // passed on to StartCalibrationAsync.
            double zeroGapTargetTemperature = double.NaN;
            GeometryCalibrationStatus requiredGeometryCalibrations;
            IInstrumentAr instrument;

            // This try covers only argument checks and lookups. Every failure path returns, so
            // instrument and requiredGeometryCalibrations are always assigned once control reaches
            // the code after the catches.
            try
            {
                _dcrLogger.Info(() => $"Entering {nameof(ActionAsync)}, {nameof(timeoutMs)}: {timeoutMs}, {nameof(arguments)}: {arguments}");

                if (arguments is not GeometryCalibrationStatus requiredCalibrations)
                {
                    _dcrLogger.Error(() => $"Invalid arguments in {nameof(ActionAsync)}");
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.Unknown.ToString(), ErrorCodes.InvalidArgument);
                }

                requiredGeometryCalibrations = requiredCalibrations;
                var methodId = requiredGeometryCalibrations.MethodId;
                instrument = _instrumentArFactory.GetInstrumentAr();
                // Clears any earlier user abort so that a stale flag cannot stop this resumed
                // calibration.
                instrument.UserAborted = false;

                _instrumentArFactory.Comms.ClearLastError();

                var method = await _methodProvider.GetMethodByIdAsync(methodId, cancellationToken).ConfigureAwait(false);
                
                if (method == null)
                {
                    _dcrLogger.Error(() => $"Method not found in {nameof(ActionAsync)}, Method Id: {methodId}");
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.Unknown.ToString(), ErrorCodes.MethodNotFound, $" Method Id: {methodId}");
                }

                // The procedure is looked up by the method's name, not by its id.
                var methodName = method.Name;

                (bool okTemperature, double temperature, ErrorCodeDetails? errorCodeDetailsTemperature) =
                    _procedureProvider.GetTemperatureFromFirstStepOfProcedure(methodName);

                if (!okTemperature)
                {
                    _dcrLogger.Error(() => $"Failed to get temperature from procedure in {nameof(ActionAsync)}, Method Name: {methodName}");
                    // Passes through the error details the procedure provider returned, with the
                    // method name appended.
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                         RequestCommands.Unknown.ToString(),
                         errorCodeDetailsTemperature,
                         " Method Name: " + methodName);
                }

                if (!Double.IsNaN(temperature))
                {
                    zeroGapTargetTemperature = temperature;
                }
            }
            catch (System.IO.DirectoryNotFoundException dirEx)
            {
                _dcrLogger.Error(() => $"Directory not found in {nameof(ActionAsync)}: {dirEx}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.Unknown.ToString(), ErrorCodes.DirectoryAccessError, exception: dirEx);
            }
            catch (System.IO.FileNotFoundException fileEx)
            {
                _dcrLogger.Error(() => $"File not found in {nameof(ActionAsync)}: {fileEx}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.Unknown.ToString(), ErrorCodes.FileNotFound, exception: fileEx);
            }
            catch (Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(ActionAsync)}: {ex}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.Unknown.ToString(), ErrorCodes.UnExpectedException, exception: ex);
            }

            // cancelTrigger starts cancellation of the running calibration.
            // resumeCalibrationTrigger holds back the calibration work until the cancel delegate
            // has been written to the channel.
            var cancelTrigger = new TaskCompletionSource<EmptyType>();
            var resumeCalibrationTrigger = new TaskCompletionSource<EmptyType>();
            // Calling the async method runs it only up to its await on resumeCalibrationTrigger.
            // It logs entry and suspends without doing any calibration work yet.
            var resumeCalibrationTask = ResumeCalibrationsAsync(instrument, requiredGeometryCalibrations, zeroGapTargetTemperature, timeoutMs, resumeCalibrationTrigger, cancelTrigger); 

            try
            {
                // Publishes how to cancel this calibration before it starts.
                // CancellationToken.None keeps the request's token from interrupting the write.
                await _cancelCurrentCalibrationChannel.WriteAsync(
                    () => CancelCalibrationAndWaitAsync(cancelTrigger, resumeCalibrationTask, _dcrLogger),
                    CancellationToken.None).ConfigureAwait(false);

                TouchscreenLinkNotificationHandler.NotifyDebug(" Channel for calibration is started.");

                calibrationResponse = new ResumeCalibrationActionResponse(new ResumeCalibrationActionModel(new ResumeCalibrationDTO(true)));
                _dcrLogger.Info(() => $"Calibration resumed successfully in {nameof(ActionAsync)}");
            }
            catch (Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(ActionAsync)}: {ex}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.Unknown.ToString(), ErrorCodes.UnExpectedException, exception: ex);
            }
            
            // Released only after the channel write succeeded and the response was built, so the
            // calibration runs in the background after ActionAsync returns. TrySetResult does
            // nothing if the task is already completed.
            resumeCalibrationTrigger.TrySetResult(default);
            _dcrLogger.Info(() => $"Exiting {nameof(ActionAsync)} with response: {calibrationResponse}");
            return calibrationResponse;
        }

        async Task<GeometryCalibrationStatus> ResumeCalibrationsAsync(IInstrumentAr instrument, GeometryCalibrationStatus requiredGeometryCalibrations, double zerogapTargetTemperature, int timeoutMs,
            TaskCompletionSource<EmptyType> resumeCalibrationTrigger, TaskCompletionSource<EmptyType> cancelTrigger)
        {
            _dcrLogger.Info(() => $"Entering {nameof(ResumeCalibrationsAsync)}, {nameof(timeoutMs)}: {timeoutMs}");

            // Waits for ActionAsync to release it, so no calibration work starts before the cancel
            // delegate is in the channel.
            await resumeCalibrationTrigger.Task.ConfigureAwait(false);
            GeometryCalibrationStatus? result = null;
            try
            {
                try
                {
                    using var cts = new CancellationTokenSource();
                    using var cancelLink = new CancellationTokenSource();
                    // When cancelTrigger completes, this continuation cancels cts and so the token
                    // given to the calibration. ObjectDisposedException is swallowed in case cts
                    // has already been disposed when the continuation runs. The continuation
                    // itself is not awaited.
                    cancelTrigger.Task.ContinueWith(_ => { try { cts.Cancel(); } catch (ObjectDisposedException) { } },
                        cancelLink.Token, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);

                    _dcrLogger.Info(() => $"Returning Geometry Calibration Status from {nameof(ResumeCalibrationsAsync)}");
                   
                    try
                    {
                        result = await ResumeRequiredGeometryCalibrationAsync(instrument, _bqrGeometryCalibrationWrapper, _startRequiredCalibration,
                            requiredGeometryCalibrations, zerogapTargetTemperature, timeoutMs, cts.Token).ConfigureAwait(false);
                    }
                    finally
                    {
                        // Cancels the continuation's registration once the calibration ends,
                        // whether it succeeded or threw. A cancel request that arrives after this
                        // no longer touches cts.
                        cancelLink.Cancel();
                    }
                }
                catch (Exception ex)
                {
                    _dcrLogger.Error(() => $"Unexpected exception in {nameof(ResumeCalibrationsAsync)}: {ex}");
                    TouchscreenLinkNotificationHandler.NotifyError(ErrorCodes.UnExpectedException, exception: ex);

                    // After an exception, tells the touchscreen that the method has no valid
                    // calibration, keeping the original MethodId and GeometryCalibration.
                    // CancellationToken.None makes sure this notice is always attempted.
                    await _touchscreenLink.NotifyCalibrationStatusChangedAsync(
                       new GeometryCalibrationStatus(requiredGeometryCalibrations.MethodId, CalibrationStatus.NoValidCalibration, requiredGeometryCalibrations.GeometryCalibration),
                       timeoutMs,
                       CancellationToken.None).ConfigureAwait(false);
                }
            }
            finally
            {
                // Runs on success, failure and exception alike. It follows the cancel delegate on
                // the channel with null once this calibration has ended.
                await _cancelCurrentCalibrationChannel.WriteAsync(null, CancellationToken.None).ConfigureAwait(false);
                _dcrLogger.Info(() => $"Exiting {nameof(ResumeCalibrationsAsync)}");
            }
            // Null when the calibration failed or threw. It becomes the result of the task that
            // CancelCalibrationAndWaitAsync hands back.
            return result;
        }

        async ValueTask<GeometryCalibrationStatus?> ResumeRequiredGeometryCalibrationAsync(IInstrumentAr instrument, IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper,
             IStartRequiredCalibration startRequiredCalibration, GeometryCalibrationStatus requiredGeometryCalibrations, double zeroGapTargetTemperature, int timeoutMs, CancellationToken token)
        {
            _dcrLogger.Info(() => $"Entering {nameof(ResumeRequiredGeometryCalibrationAsync)}, {nameof(timeoutMs)}: {timeoutMs}");

            // Returns a success flag, the resulting status, and optional error details. The token
            // here is cts.Token, so a cancel request reaches the running calibration through this
            // call.
            var (ok, result, errorCodeDetails) = await startRequiredCalibration.StartCalibrationAsync(bqrGeometryCalibrationWrapper, instrument,
                                             requiredGeometryCalibrations, zeroGapTargetTemperature,
                                             timeoutMs,
                                             token).ConfigureAwait(false);

            if (ok)
            {
                _dcrLogger.Info(() => $"Calibration resumed successfully in {nameof(ResumeRequiredGeometryCalibrationAsync)}, result: {result}");
                return result;
            }

            // If the failure came without details, it is reported as an unexpected exception.
            errorCodeDetails = errorCodeDetails ?? ErrorCodes.UnExpectedException;
            TouchscreenLinkNotificationHandler.NotifyError(errorCodeDetails, commandName: "ResumeRequiredGeometryCalibration");
            _dcrLogger.Error(() => $"Calibration failed in {nameof(ResumeRequiredGeometryCalibrationAsync)}, errorCodeDetails: {errorCodeDetails}");

            // Null signals failure to ResumeCalibrationsAsync. The error has already been reported
            // to the touchscreen by this point.
            return null;
        }

        /// <summary>
        /// This is the body of the delegate written to the channel. It completes cancelTrigger and
        /// hands back the calibration task, so whoever calls the delegate can await the final
        /// status, or null. Calling it again is harmless because TrySetResult ignores an
        /// already-completed source.
        /// </summary>
        static Task<GeometryCalibrationStatus> CancelCalibrationAndWaitAsync(TaskCompletionSource<EmptyType> cancelTrigger, Task<GeometryCalibrationStatus> resumeCalibrationTask, IDcrLogger dcrLogger)
        {
            dcrLogger.Info(() => $"Entering {nameof(CancelCalibrationAndWaitAsync)}");
            cancelTrigger.TrySetResult(default);
            dcrLogger.Info(() => $"Exiting {nameof(CancelCalibrationAndWaitAsync)}");
            return resumeCalibrationTask;
        }

        public void Cancel()
        {
           
        }

        /// <summary>
        /// deserialize arguments by given buffer stream
        /// </summary>
        /// <param name="buffer">buffer stream</param>
        public IDeserializeRequestArgumentResponse DeserializeArguments(IImmutableList<byte> buffer)
        {
            _dcrLogger.Info(() => $"Entering {nameof(DeserializeArguments)}, {nameof(buffer)}: {buffer}");
            // Parses the raw request bytes into the GeometryCalibrationStatus that ActionAsync
            // expects as its arguments.
            var geometryCalibrationStatus = GeometryCalibrationStatus.Deserialize(buffer);
            var response = new DeserializeRequestArgumentResponse(geometryCalibrationStatus);
            _dcrLogger.Info(() => $"Exiting {nameof(DeserializeArguments)} with response: {response}");
            return response;
        }
        #endregion
    }
}
