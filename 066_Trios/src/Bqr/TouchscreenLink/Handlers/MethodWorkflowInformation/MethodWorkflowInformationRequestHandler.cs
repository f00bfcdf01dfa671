/*
 * Answers a touchscreen request for workflow information about a stored method. It loads the
 * method by id, checks the attached geometry against the method's geometry, asks whether geometry
 * calibrations are due, and decides whether to show a high-temperature warning. ActionAsync wraps
 * GetMethodWorkflowInformation and turns a failed result or a thrown exception into an error
 * notification. The private helpers each return an (ok, value, error) tuple, and the caller checks
 * these in turn. Cancel completes a per-call TaskCompletionSource, which cancels the running
 * call's linked token.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Trios.Bqr.TouchscreenLink.Shared;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using CalroVex.Rheology.Common.RheologyGeneral;
using Immutable2;

// ReSharper disable once CheckNamespace
namespace Trios.Bqr.TouchscreenLink.Handlers.MethodWorkflowInformation
{
    /// <summary>Handles the method meta lookup request.</summary>
    public sealed class MethodWorkflowInformationRequestHandler : IMethodWorkflowInformationRequestHandler
    {
        /// <summary>Maximum safe temperature in degrees Celsius.</summary>
        private const double MaximumSafeTemperatureInCelsius = 44;

        private readonly IInstrumentArFactory _instrumentArFactory;
        private readonly IMethodProvider _methodProvider;
        private readonly IProcedureProvider _procedureProvider;
        private readonly IGeometryCalibrationScheduleProvider _calibrationScheduleProvider;
        private readonly IWarningOptionsProviderFromFile _warningOptionsProvider;
        private IGeometryCalibrationHandlerWrapper _bqrGeometryCalibrationWrapper;
        /// <summary>
        /// Replaced at the start of every ActionAsync call. Cancel completes it, and the
        /// continuation registered in ActionAsync then cancels that call's linked token source.
        /// Because this is a single field, Cancel reaches only the most recently started call.
        /// </summary>
        private TaskCompletionSource<EmptyType> _cancelTrigger;
        private readonly IDcrLogger _dcrLogger;

        /// <summary> Initializes a new instance of the <see cref="MethodWorkflowInformationRequestHandler"/> class.</summary>
        /// <param name="instrumentArFactory">The instrument factory.</param>
        /// <param name="methodProvider">The method provider.</param>
        /// <param name="procedureProvider">The procedure Provider.</param>
        /// <param name="calibrationScheduleProvider">The calibration schedule provider.</param>
        /// <param name="warningOptionsProvider">The provider for checking if the initial temperature warning should be checked.</param>
        /// <param name="bqrGeometryCalibrationWrapper">BqrGeometryCalibrationHandlerWrapper to check if instrument needs calibration.</param>
        /// <param name="timeoutMs">The timeout in milliseconds.</param>
        /// <param name="dcrLogger">Logger for logging messages</param>
        public MethodWorkflowInformationRequestHandler(IInstrumentArFactory instrumentArFactory, IMethodProvider methodProvider,
            IProcedureProvider procedureProvider, IGeometryCalibrationScheduleProvider calibrationScheduleProvider, IWarningOptionsProviderFromFile warningOptionsProvider,
            IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper, int timeoutMs, IDcrLogger dcrLogger)
        {
            // Every dependency except dcrLogger goes through ThrowIfNull. dcrLogger is stored
            // exactly as passed.
            _instrumentArFactory = instrumentArFactory.ThrowIfNull(nameof(instrumentArFactory));
            _methodProvider = methodProvider.ThrowIfNull(nameof(methodProvider));
            _procedureProvider = procedureProvider.ThrowIfNull(nameof(procedureProvider));
            _calibrationScheduleProvider = calibrationScheduleProvider.ThrowIfNull(nameof(calibrationScheduleProvider));
            _warningOptionsProvider = warningOptionsProvider.ThrowIfNull(nameof(warningOptionsProvider));
            _bqrGeometryCalibrationWrapper = bqrGeometryCalibrationWrapper.ThrowIfNull(nameof(bqrGeometryCalibrationWrapper));
            // Exposed as the TimeoutMs property. ActionAsync uses its own timeoutMs argument, not
            // this stored value.
            TimeoutMs = timeoutMs;
            _dcrLogger = dcrLogger;
        }

        /// <summary>Gets the completed action timeout in milliseconds.</summary>
        public int TimeoutMs { get; private set; }

        /// <summary> Performs the action of obtaining meta information about a method.</summary>
        /// <param name="arguments">The command arguments for the requested action.</param>
        /// <param name="timeoutMs">An optional timeout for the action handler's completion.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The object that listeners are expecting as the result of the action.  This object may be <c>null</c>.</returns>
        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs,
            CancellationToken cancellationToken)
        {
            try
            {
                _dcrLogger.Info(() => $"Entering {nameof(ActionAsync)}, {nameof(arguments)}: {arguments}, {nameof(timeoutMs)}: {timeoutMs}");
                // Created before the argument check so that a Cancel arriving at any point during
                // this call targets this call's trigger.
                _cancelTrigger = new TaskCompletionSource<EmptyType>();
                // A null argument or any other argument type fails the pattern match and is
                // answered with InvalidArgument before any provider is touched.
                if (!(arguments is MethodWorkflowInformationArguments methodIdArgs))
                {
                    _dcrLogger.Error(() => $"Invalid arguments provided in {nameof(ActionAsync)}");
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                        RequestCommands.GetMethodWorkflowInformation.ToString(),
                        ErrorCodes.InvalidArgument);
                }

                // The linked source cancels when either the caller's token or Cancel fires. It is
                // disposed when ActionAsync returns.
                using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                var methodId = methodIdArgs.MethodId;
                // The continuation can run after the using block has disposed cts, for example
                // when Cancel is called after this call has returned. Catching
                // ObjectDisposedException keeps that late cancel from faulting the continuation.
                _cancelTrigger.Task.ContinueWith(_ => { try { cts.Cancel(); } catch (ObjectDisposedException) { } });

                _dcrLogger.Info(() => $"Fetching method workflow information for Method Id: {methodId}");
                // The tuple's ok flag decides the reply. errorCodeDetails is only meaningful when
                // ok is false, and result is null in that case.
                var (ok, result, errorCodeDetails) = await GetMethodWorkflowInformation(_instrumentArFactory,
                        _methodProvider, _procedureProvider, _calibrationScheduleProvider, _warningOptionsProvider, methodId,
                        _bqrGeometryCalibrationWrapper, timeoutMs, cts.Token)
                    .ConfigureAwait(false);
                // ok is false only when the method is missing or the calibration or temperature
                // check fails. A wrong or missing geometry still counts as ok.
                if (!ok)
                {
                    _dcrLogger.Error(() => $"Failed to get method workflow information for Method Id: {methodId}, Error: {errorCodeDetails}");
                    // The method id is appended as extra text so the touchscreen error identifies
                    // which method failed.
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                        RequestCommands.GetMethodWorkflowInformation.ToString(),
                        errorCodeDetails,
                        $" Method Id: {methodId}");
                }

                _dcrLogger.Info(() => $"Exiting {nameof(ActionAsync)} with response {result}");
                // The DTO built by CreateGetMethodWorkflowInformationResult is wrapped into the
                // response model on success.
                return new MethodWorkflowInformationActionResponse(new
                    MethodWorkflowInformationActionModel(result));
            }
            catch (DirectoryNotFoundException dirEx)
            {
                // Both this catch and the FileNotFoundException catch handle IOException
                // subclasses. They must stay ahead of the general catch, or their specific error
                // codes would never be reported.
                _dcrLogger.Error(() => $"Directory not found in {nameof(ActionAsync)}: {dirEx}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    RequestCommands.GetMethodWorkflowInformation.ToString(),
                    ErrorCodes.DirectoryAccessError,
                    exception: dirEx);
            }
            catch (FileNotFoundException fileEx)
            {
                _dcrLogger.Error(() => $"File not found in {nameof(ActionAsync)}: {fileEx}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    RequestCommands.GetMethodWorkflowInformation.ToString(),
                    ErrorCodes.FileNotFound,
                    exception: fileEx);
            }
            catch (Exception ex)
            {
                // Any other exception lands here. That includes an OperationCanceledException
                // thrown by a provider that observes the linked token, which is reported as
                // UnExpectedException.
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(ActionAsync)}: {ex}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    RequestCommands.GetMethodWorkflowInformation.ToString(),
                    ErrorCodes.UnExpectedException,
                    exception: ex);
            }
            finally
            {
                // Runs on every path. On success it follows the earlier "Exiting ... with
                // response" entry, so that path logs an exit twice.
                _dcrLogger.Info(() => $"Exiting {nameof(ActionAsync)}");
            }
        }

        /// <summary>Cancels the running action.</summary>
        public void Cancel()
        {
            // Before the first ActionAsync call there is no trigger, so this does nothing.
            // TrySetResult lets repeated Cancel calls pass without throwing.
            _cancelTrigger?.TrySetResult(default(EmptyType));
        }

        /// <summary>Deserializes the request arguments from the received buffer.</summary>
        /// <param name="buffer">The received bytes.</param>
        /// <returns>The response holding the deserialized arguments.</returns>
        public IDeserializeRequestArgumentResponse DeserializeArguments(IImmutableList<byte> buffer)
        {
            _dcrLogger.Info(() => $"Entering {nameof(DeserializeArguments)}, {nameof(buffer)}: {FormatHelper.ToHex(buffer, 100)}");
            // Exceptions thrown during deserialization are not caught here and reach the caller.
            var methodIdArgs = MethodWorkflowInformationArguments.Deserialize(buffer);
            var response = new DeserializeRequestArgumentResponse(methodIdArgs);
            _dcrLogger.Info(() => $"Exiting {nameof(DeserializeArguments)} with response: {response}");
            return response;
        }

        /*
         * Returns if overall calculation was successful, Method Workflow Info Structure
         */
        private async ValueTask<(
            bool ok,
            MethodWorkflowInformationDTO informationDTO,
            ErrorCodeDetails errorCodeDetails
            )> GetMethodWorkflowInformation(
                IInstrumentArFactory instrument,
            IMethodProvider methodProvider,
            IProcedureProvider procedureProvider,
            IGeometryCalibrationScheduleProvider calibrationScheduleProvider,
            IWarningOptionsProviderFromFile warningOptionsProvider,
            Guid methodId,
            IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper,
            int timeoutMs,
            CancellationToken cancellationToken)
        {
            _dcrLogger.Info(() => $"Entering {nameof(GetMethodWorkflowInformation)}, {nameof(methodId)}: {methodId}, {nameof(timeoutMs)}: {timeoutMs}");
            // Get Method from its Id
            var method = await methodProvider.GetMethodByIdAsync(methodId, cancellationToken).ConfigureAwait(false);
            // A missing method is the only case in this method that returns ok false before any
            // instrument query.
            if (method == null)
            {
                _dcrLogger.Error(() => $"Method not found: {methodId}");
                return (false, null, ErrorCodes.MethodNotFound);
            }

            // Tells the touchscreen which method was picked before any geometry checks run.
            TouchscreenLinkNotificationHandler.NotifyInformation($" Selected Method: {method.Name}");

            // Return Method validation information
            var geometry = method.Geometry;

            // Get a Copy of current Instrument Geometry
            var rheologyGeometry = instrument.GetActiveGeometryUsingSmartSwap();
            // A missing active geometry is not treated as an error. The result is ok, with the
            // geometry marked incorrect, and the calibration and temperature checks are skipped.
            if (rheologyGeometry == null)
            {
                _dcrLogger.Info(() => $"No active geometry found for method: {method.Name}");
                TouchscreenLinkNotificationHandler.NotifyWarning(ErrorCodes.NoActiveGeometryFound.ErrorMessage);
                return CreateGetMethodWorkflowInformationResult(false, geometry, false, false);
            }

            // Only isCorrectGeometry is read from this tuple. ValidateGeometry always returns ok
            // true and a null error.
            var (
            okGeometry,
            isCorrectGeometry,
            errorCodeDetailsGeometry
            ) = ValidateGeometry(rheologyGeometry, method, timeoutMs, cancellationToken);

            // A wrong geometry also ends the workflow early with ok true, reporting no calibration
            // need and no temperature warning.
            if (!isCorrectGeometry)
            {
                _dcrLogger.Info(() => $"Incorrect geometry attached for method: {method.Name}");
                return CreateGetMethodWorkflowInformationResult(isCorrectGeometry, geometry, false, false);
            }

            var (
                okCalibration, 
                needsCalibration,
                errorCodeDetailsCalibration
                ) = await RequiredGeometryCalibrationsAsync(instrument, calibrationScheduleProvider, bqrGeometryCalibrationWrapper, timeoutMs, cancellationToken).ConfigureAwait(false);

            // A failed calibration check returns a null DTO together with the calibration error.
            if (!okCalibration)
            {
                _dcrLogger.Error(() => $"Calibration check failed for method: {method.Name}");
                return (okCalibration, null, errorCodeDetailsCalibration);
            }

            bool displayHighTemperatureWarning;
            var currentTemp = instrument.CurrentTemperature();
            // The live temperature takes precedence. For example, a reading of 44.0 sets the
            // warning here, while 43.9 or a null reading falls through to the file option and the
            // method's procedure.
            if (currentTemp != null && currentTemp >= MaximumSafeTemperatureInCelsius) {
                _dcrLogger.Info(() => $"Current Instrument Temperature is high.");
                displayHighTemperatureWarning = true;
            } else if (warningOptionsProvider.CheckDisplayInitialTemperatureWarningFromFile())
            {
                // The method's procedure is checked against the same 44 °C limit, but only when
                // the file option enables the initial temperature warning.
                var (
                    okTemperature,
                    isHighTemperature,
                    errorCodeDetailsTemperature
                    ) = procedureProvider.CheckMethodForHighTemperature(method.Name,
                    MaximumSafeTemperatureInCelsius);

                // A failed procedure check aborts the request with its own error, even though
                // geometry and calibration already passed.
                if (!okTemperature)
                {
                    _dcrLogger.Error(() => $"Temperature check failed for method: {method.Name}");
                    return (okTemperature, null, errorCodeDetailsTemperature);
                }
                displayHighTemperatureWarning = isHighTemperature;
            }
            else {
                // The option is off and the live temperature is below the limit or unknown, so no
                // warning is shown.
                displayHighTemperatureWarning = false;
            }

            _dcrLogger.Info(() => $"Exiting {nameof(GetMethodWorkflowInformation)} with result.");
            // method.Geometry is the same dictionary as the earlier geometry variable. The flags
            // gathered above are packed into the DTO.
            return CreateGetMethodWorkflowInformationResult(isCorrectGeometry, method.Geometry, needsCalibration, displayHighTemperatureWarning);
        }

        /*
         * Returns a GetMethodWorkflowInformationResult structure for if the overall function was successful along with the Method Workflow Information Structure
         */
        private (
            bool ok,
            MethodWorkflowInformationDTO informationDTO,
            ErrorCodeDetails errorCodeDetails
            ) CreateGetMethodWorkflowInformationResult(
                bool isCorrectGeometryAttachedToInstrument,
                IImmutableDictionary<GeometryValidationItem, string> geometry,
                bool needsCalibration,
                bool isHighTemperature) {

            // The gaps come from the geometry manager's SelectedGeometry, not from the geometry
            // that was validated. A null manager or a null selection fails both type tests and
            // yields NaN values.
            IGeometry geometryUsed = _instrumentArFactory.GetArGeometryManager()?.SelectedGeometry;
            double gap, backOff, trimGap;
            if (geometryUsed is IHasGaps hasGaps)
            {
                gap = hasGaps.Gap;
                backOff = hasGaps.BackoffDistance;
            }
            else
            {
                // NaN marks values the selected geometry does not provide and passes through the
                // scaling below unchanged.
                gap = backOff = double.NaN;
            }

            // Trim gap is reported as the trim gap plus the gap. For example, a gap of 0.001 and a
            // trim gap of 0.00005 give 0.00105. A geometry with a trim gap but no gaps gives NaN,
            // because gap is NaN.
            trimGap = geometryUsed is IRequiresTrimGap hasTrimGaps ? hasTrimGaps.TrimGap + gap : double.NaN;


            // Always returns ok true with a null error. Dividing by 1e-6 multiplies each value by
            // a million, so 0.001 becomes 1000 and 0.00105 becomes 1050.
            return (true, new MethodWorkflowInformationDTO(
                new GeometryInformationDTO(
                    isCorrectGeometryAttachedToInstrument,
                    geometry,
                    BqrMethodWorkflowTemplates.GetGeometryImage(geometry),
                    gap / 1e-6,
                    trimGap / 1e-6,
                    backOff / 1e-6
                ), needsCalibration, isHighTemperature), null);
        }

        /*
         * Evaluates if required geometry calibrations are needed.
         */
        private async ValueTask<(
            bool ok,
            bool needsCalibration,
            ErrorCodeDetails errorCodeDetails
            )> RequiredGeometryCalibrationsAsync(
                IInstrumentArFactory instrumentFactory,
                IGeometryCalibrationScheduleProvider calibrationScheduleProvider,
                IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper,
                int timeoutMs,
                CancellationToken token)
        {
            // There is no catch here. Exceptions from the schedule provider or the wrapper
            // propagate to ActionAsync's handlers, and the finally block only logs the exit.
            try
            {
                _dcrLogger.Info(() => $"Entering {nameof(RequiredGeometryCalibrationsAsync)}, {nameof(timeoutMs)}: {timeoutMs}");
                // get the calibration schedule
                var schedule = await calibrationScheduleProvider.GetGeometryCalibrationScheduleAsync(timeoutMs, token).ConfigureAwait(false);
                // Without a schedule nothing can be due, so the check succeeds and reports that no
                // calibration is needed.
                if (schedule == null)
                {
                    _dcrLogger.Info(() => $"No calibration schedule found.");
                    return (true, false, null);
                }

                // The wrapper compares the instrument obtained from the factory against the
                // schedule and yields a single flag covering all calibrations.
                bool isCalibrationNeeded = bqrGeometryCalibrationWrapper.CheckAllCalibrationStatus(instrumentFactory.GetInstrumentAr(), schedule);
                _dcrLogger.Info(() => $"Calibration needed: {isCalibrationNeeded}");
                // ok is true on every path that returns normally. A failure can only reach the
                // caller as an exception.
                return (true, isCalibrationNeeded, null);
            }
            finally
            {
                _dcrLogger.Info(() => $"Exiting {nameof(RequiredGeometryCalibrationsAsync)}");
            }
        }

        /*
         * Validates the geometry against the method's required geometry.
         */
        private (
            bool ok,
            bool isCorrectGeometry,
            ErrorCodeDetails errorCodeDetails
            ) ValidateGeometry(IRheologyGeometry rheologyGeometry, BqrMethodModel method, int timeoutMs,
                CancellationToken token)
        {
            _dcrLogger.Info(() => $"Entering {nameof(ValidateGeometry)}, {nameof(method)}: {method.Name}");
            // Validate returns whether the attached geometry matches the method's geometry
            // dictionary. When it does not, it supplies the reason through failReason.
            var isCorrectGeometry = BqrMethodGeometryValidation.Validate(rheologyGeometry, method.Geometry,
                out var failReason);

            if (!isCorrectGeometry)
            {
                _dcrLogger.Info(() => $"Geometry validation failed for method: {method.Name}, Reason: {failReason}");
                // The failure reason goes to the touchscreen as information, not as a warning or
                // error, because a mismatch does not fail the request.
                TouchscreenLinkNotificationHandler.NotifyInformation(
                    $"Geometry Validation failed because of reason: {failReason}");
            }

            _dcrLogger.Info(() => $"Exiting {nameof(ValidateGeometry)} with result: {isCorrectGeometry}");
            // ok is always true and the error is always null here. Only the match result varies.
            return (true, isCorrectGeometry, null);
        }
    }
}
