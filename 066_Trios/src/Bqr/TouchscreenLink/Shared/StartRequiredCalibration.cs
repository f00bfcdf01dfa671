/*
 * Runs a geometry's required calibrations one at a time for the touchscreen link and reports each
 * status change back to it. StartCalibrationAsync marks the whole set as processing and starts a
 * temperature-setting task in the background. It then walks the list and hands each pending entry
 * to RunCalibrationAsync, which picks one of three routes: a zero gap followed by head positioning
 * and a mapping run, a temperature-controlled zero gap that waits on the background task, or a
 * plain run through the wrapper. Each result is three-valued: true means completed, false means
 * errored with details, and null is handled like a cancellation. Status records are immutable, so
 * every change builds a new GeometryCalibrationStatus that the caller reassigns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using Trios.Bqr.Instrument;
using Trios.Bqr.TouchscreenLink.Handlers.ZeroGap;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    /// <summary>
    /// Provides a service to run a requested calibrations from TouchscreenLink.
    /// </summary>
    public sealed class StartRequiredCalibration : IStartRequiredCalibration
    {
        private readonly ITouchscreenLink _touchscreenLink;
        private readonly IInstrumentArFactory _instrumentArFactory;
        private readonly IBqrInstrument _bqrInstrument;
        /// <summary>
        /// Reset at the start of the temperature step, before the set-temperature request.
        /// </summary>
        private readonly ManualResetEvent _instrumentAtTemperatureEvt;
        private readonly IGeometryCalibrationScheduleProvider _calibrationScheduleProvider;
        private readonly IArGapControl _arGapControl;
        /// <summary>
        /// Gap in millimetres that the head is moved to after a successful parallel-plate or
        /// unknown-geometry zero gap, before the mapping calibration runs.
        /// </summary>
        private const double HeadPositionInMmBeforeRotationalMapping = 0.01;

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="touchscreenLink">Interface instance of the touchscreen link.</param>
        /// <param name="instrumentArFactory">InstrumentAR object instance that represents the communication interface to the instrument.</param>
        /// <exception cref="ArgumentNullException">Thrown when touchscreenLink, instrumentArFactory or bqrInstrument is null.</exception>
        public StartRequiredCalibration(ITouchscreenLink touchscreenLink, IInstrumentArFactory instrumentArFactory, IBqrInstrument bqrInstrument, IGeometryCalibrationScheduleProvider calibrationScheduleProvider, IArGapControl arGapControl)
        {
            _touchscreenLink = touchscreenLink.ThrowIfNull(nameof(touchscreenLink));
            _instrumentArFactory = instrumentArFactory.ThrowIfNull(nameof(instrumentArFactory));
            _bqrInstrument = bqrInstrument.ThrowIfNull(nameof(bqrInstrument));
            // These two are stored as passed. They are used only on the zero gap paths: the head
            // move and the calibration-date update.
            _calibrationScheduleProvider = calibrationScheduleProvider;
            _arGapControl = arGapControl;
            _instrumentAtTemperatureEvt = new ManualResetEvent(false);
        }

        /// <summary>
        /// Starts a set of geometry calibration
        /// </summary>
        /// <param name="bqrGeometryCalibrationWrapper">Bqr geometry wrapper interface</param>
        /// <param name="instrument">InstrumentAR object instance that represents the communication interface to the instrument.</param>
        /// <param name="requiredGeometryCalibrations">Required calibrations to run based of the geometry being inserted.</param>
        /// <param name="zeroGapTargetTemperature">Target temperature to run zero gap at.</param>
        /// <param name="timeoutMs">The timeout in milliseconds to wait for the calibration to start.</param>
        /// <param name="token">A cancellation token to abort a response.</param>
        /// <returns>Valuetuple which consists of the cancelled flag, the updated calibration status and the error details.</returns>
        public async ValueTask<(bool HasCancelled, GeometryCalibrationStatus Status, ErrorCodeDetails ErrorCode)> StartCalibrationAsync(IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper, IInstrumentAr instrument, GeometryCalibrationStatus requiredGeometryCalibrations, double zeroGapTargetTemperature, int timeoutMs, CancellationToken token)
        {
            // Monitoring is switched off on every return path except an exception thrown from a
            // notification call.
            _bqrInstrument.Temperature.DoMonitorTemperature = true;

            // Only the set-level status changes here; each entry keeps its own status, so entries
            // that arrive Completed are passed over in the loop.
            requiredGeometryCalibrations = ChangeAllCalibrationsStatus(requiredGeometryCalibrations, CalibrationStatus.Processing);

            // Create background task
            // This will be used later on in the code to set the instrument to the required temperature
            Task<bool?> waitForTemperatureTask = HandleZeroGapWaitForTemperatureAsync(requiredGeometryCalibrations.GeometryCalibration, zeroGapTargetTemperature, timeoutMs, token);

            // Check for user abort. 
            // Zero gap does not support user abort.
            if (token.IsCancellationRequested)
            {
                // The overload without a type turns only entries already in Processing into
                // Skipped. The whole set is then marked Skipped. This path sends no notification.
                requiredGeometryCalibrations = ChangeCalibrationStatus(requiredGeometryCalibrations, CalibrationStatus.Skipped);
                requiredGeometryCalibrations = ChangeAllCalibrationsStatus(requiredGeometryCalibrations, CalibrationStatus.Skipped);

                _bqrInstrument.Temperature.DoMonitorTemperature = false;

                return (true, requiredGeometryCalibrations, null);
            }

            // Run required calibrations.
            foreach (var calibration in requiredGeometryCalibrations.GeometryCalibration)
            {
                // Calibration already performed.
                if (calibration.Status == CalibrationStatus.Completed)
                {
                    // The foreach enumerates the list captured when the loop began, so this check
                    // sees statuses as they were at that point, not the reassigned copies built
                    // inside the loop.
                    continue;
                }

                var bqrCalibrationType = calibration.Type;
                // Every entry with a matching Type is changed, so duplicate types would all show
                // Processing together.
                requiredGeometryCalibrations = ChangeCalibrationStatus(requiredGeometryCalibrations, CalibrationStatus.Processing, bqrCalibrationType);

                // Notify the caller about the calibration state as running.
                await _touchscreenLink.NotifyCalibrationStatusChangedAsync(requiredGeometryCalibrations, timeoutMs, token).ConfigureAwait(false);

                // A null result covers an abort, a cancelled zero gap, a cancelled set-temperature
                // request, and the "no geometry" comms codes. All of these end the run as skipped
                // below.
                var (isCalibrated, errorCodeDetails) = await RunCalibrationAsync(instrument, calibration, requiredGeometryCalibrations, bqrGeometryCalibrationWrapper, waitForTemperatureTask, timeoutMs, token).ConfigureAwait(false);

                // Check for User/Operator abort.
                if (token.IsCancellationRequested || !isCalibrated.HasValue)
                {
                    // The current entry and the set become Skipped. Later entries keep their
                    // earlier statuses. HasCancelled is reported as true with no error details.
                    requiredGeometryCalibrations = ChangeCalibrationStatus(requiredGeometryCalibrations, CalibrationStatus.Skipped, bqrCalibrationType);
                    requiredGeometryCalibrations = ChangeAllCalibrationsStatus(requiredGeometryCalibrations, CalibrationStatus.Skipped);

                    await _touchscreenLink.NotifyCalibrationStatusChangedAsync(requiredGeometryCalibrations, timeoutMs, token).ConfigureAwait(false);

                    _bqrInstrument.Temperature.DoMonitorTemperature = false;

                    return (true, requiredGeometryCalibrations, null);
                }

                // Check if the geometry calibration status validation had passed or failed.
                if (isCalibrated == true)
                {
                    // Only this entry becomes Completed; the set-level status stays Processing
                    // until every entry has been handled.
                    requiredGeometryCalibrations = ChangeCalibrationStatus(requiredGeometryCalibrations, CalibrationStatus.Completed, bqrCalibrationType);
                    await _touchscreenLink.NotifyCalibrationStatusChangedAsync(requiredGeometryCalibrations, timeoutMs, token).ConfigureAwait(false);
                }
                else
                {
                    // The first failure stops the run, and the remaining entries are left as they
                    // were. If RunCalibrationAsync caught an exception, it has already sent its
                    // own Errored notification, so the touchscreen link receives two.
                    requiredGeometryCalibrations = ChangeCalibrationStatus(requiredGeometryCalibrations, CalibrationStatus.Errored, bqrCalibrationType);
                    requiredGeometryCalibrations = ChangeAllCalibrationsStatus(requiredGeometryCalibrations, CalibrationStatus.Errored);

                    await _touchscreenLink.NotifyCalibrationStatusChangedAsync(requiredGeometryCalibrations, timeoutMs, token).ConfigureAwait(false);

                    _bqrInstrument.Temperature.DoMonitorTemperature = false;

                    return (false, requiredGeometryCalibrations, errorCodeDetails);
                }
            }

            // Reached only when each entry was either already Completed or has just completed.
            requiredGeometryCalibrations = ChangeAllCalibrationsStatus(requiredGeometryCalibrations, CalibrationStatus.Completed);
            _bqrInstrument.Temperature.DoMonitorTemperature = false;
            await _touchscreenLink.NotifyCalibrationStatusChangedAsync(requiredGeometryCalibrations, timeoutMs, token).ConfigureAwait(false);
            // The geometry-changed flag is cleared only after a fully successful run; a cancelled
            // or failed run leaves it untouched.
            instrument.SetGeometryChangedFlag(false);
            return (true, requiredGeometryCalibrations, null);
        }

        #region Private Methods

        /// <summary>
        /// Maps one calibration entry to an instrument operation and returns (true, null), (false,
        /// details) or (null, null). Any exception is turned into a notified UnExpectedException
        /// failure.
        /// </summary>
        private async ValueTask<(bool? isCalibrated, ErrorCodeDetails ErrorCodeDetails)> RunCalibrationAsync(IInstrumentAr instrument, GeometryCalibration calibration, GeometryCalibrationStatus requiredGeometryCalibrations, IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper, Task<bool?> waitForTemperatureTask, int timeoutMs, CancellationToken token)
        {
            var bqrCalibrationType = calibration.Type;

            try
            {
                // While the registration is alive, cancelling the token sets UserAborted on the
                // instrument. If the token is already cancelled, the callback runs at once.
                // Disposing the registration at the end stops it from firing during later
                // calibrations.
                using (token.Register(() => instrument.UserAborted = true))
                {
                    switch (bqrCalibrationType)
                    {
                        // This case guard sends zero gap on parallel-plate or unknown geometry
                        // through an explicit zero gap and head move. Every other geometry falls
                        // through to the next ZeroGap case.
                        case CalibrationType.ZeroGap when instrument.GetCurrentGeometry().Type == GeometryType.ParallelPlate || instrument.GetCurrentGeometry().Type == GeometryType.Unknown:
                            {
                                // Uses the defaults here: no head raise after the zero gap and no
                                // calibration-date update.
                                var (okZeroGap, errorCodeDetailsZeroGap) = await PerformZeroGapCalibrationAsync(instrument, token).ConfigureAwait(false);

                                // Check if the Zero Gap operation was unsuccessful
                                if (okZeroGap == null)
                                {
                                    // The Zero Gap operation was canceled or did not be allowed to start by the caller
                                    return (okZeroGap, null);
                                }

                                // Check if Zero Gap operation was successful
                                if (okZeroGap == true)
                                {
                                    BearingMappingType bearingMappingType = BearingMappingType.NotSet;

                                    // move head to lower position (before rotational mapping)
                                    ActualCommsError actualCommsError = _arGapControl.SetGapAndWait(HeadPositionInMmBeforeRotationalMapping);
                                    if (actualCommsError.IsNoError)
                                    {
                                        // now start config mapping
                                        return bqrGeometryCalibrationWrapper.RunCalibration(instrument, bqrCalibrationType, new List<object> 
                                        { 
                                            bearingMappingType, 1 // always save after mapping
                                        });
                                    }
                                    else if (actualCommsError.IsOperatorAborted || actualCommsError.IsUserAborted)
                                    {
                                        // An operator or user abort reported by the gap move
                                        // becomes null, which the caller treats as a skip rather
                                        // than an error.
                                        return (null, null);
                                    }
                                    // comms error / could not set gap
                                    return (false, ErrorCodes.CommsError);
                                }
                                // The zero gap returned false, so its own error details are passed
                                // on unchanged.
                                return (false, errorCodeDetailsZeroGap);
                            }

                        // For other geometries, no separate zero gap is done from this class; the
                        // wrapper runs the calibration with mapping NotSet and the save flag of 1.
                        case CalibrationType.ZeroGap:
                            {
                                return bqrGeometryCalibrationWrapper.RunCalibration(instrument, bqrCalibrationType, new List<object> 
                                { 
                                    BearingMappingType.NotSet, // no mapping is done
                                    1 // always save
                                });
                            }

                        case CalibrationType.Temperature:
                            {
                                // Awaits the task started in StartCalibrationAsync, which may
                                // already be finished. If that task threw, the exception surfaces
                                // here and is handled by the catch below.
                                var isTemperatureSet = await waitForTemperatureTask.ConfigureAwait(false);

                                if (isTemperatureSet is null)
                                {
                                    return (null, null);
                                }

                                if (isTemperatureSet is false)
                                {
                                    return (false, ErrorCodes.UnableToSetTemperature);
                                }

                                // After the temperature is reached, the zero gap runs with the
                                // head raised afterwards, and the zero gap calibration date is
                                // recorded.
                                return await PerformZeroGapCalibrationAsync(instrument, token, ZeroGapRaiseHeadAction.RaiseHeadAfterZeroGap, true).ConfigureAwait(false);
                            }

                        default:
                            // All other calibration types go straight to the wrapper with no extra
                            // parameters.
                            return bqrGeometryCalibrationWrapper.RunCalibration(instrument, bqrCalibrationType, additionalParams: null);
                    }
                }
            }
            catch (Exception ex)
            {
                //Notify touchscreen link
                TouchscreenLinkNotificationHandler.NotifyError(ErrorCodes.UnExpectedException, null, null, ex);

                // This reassigns only the local parameter; the caller's copy does not change. The
                // caller then marks the entry and the set Errored itself when it sees false.
                requiredGeometryCalibrations = ChangeCalibrationStatus(requiredGeometryCalibrations, CalibrationStatus.Errored, bqrCalibrationType);

                await _touchscreenLink.NotifyCalibrationStatusChangedAsync(requiredGeometryCalibrations, timeoutMs, token).ConfigureAwait(false);

                return (false, ErrorCodes.UnExpectedException);
            }
        }

        private async ValueTask<(bool? isCalibrated, ErrorCodeDetails ErrorCodeDetails)> PerformZeroGapCalibrationAsync(IInstrumentAr instrument, CancellationToken token, ZeroGapRaiseHeadAction zeroGapRaiseHeadAction = ZeroGapRaiseHeadAction.None, bool isUpdatingCalibrationDateRequired = false)
        {
            // The zero gap timeout is fixed at 1,800,000 ms, which is 30 minutes, and does not
            // depend on the caller's timeoutMs.
            var zeroGapResponse = await _bqrInstrument.Geometry.ZeroGapAsync(zeroGapRaiseHeadAction, 1800000, token).ConfigureAwait(false);

            if (zeroGapResponse.Ok)
            {
                // An Ok response is still checked against the last comms error code; the codes
                // below turn the result into null, so the caller skips.
                switch (_instrumentArFactory.Comms.LastErrorCode)
                {
                    case 30006:
                    case 31008:
                        //No geometry or unknown one installed.
                        return (null, null);
                }

                if (isUpdatingCalibrationDateRequired)
                {
                    // The date is taken in UTC and keyed by the instrument serial and the current
                    // geometry serial. The update's own result becomes the calibration result, so
                    // a failed date update reports the calibration as failed.
                    var (isZeroGapCalibrationDateUpdated, errorCodeDetails) = _calibrationScheduleProvider.UpdateZeroGapLastCalibrationDate(DateTime.UtcNow, instrument.SerialNumber, instrument.GetCurrentGeometry().SerialNumber.ToString());
                    return (isZeroGapCalibrationDateUpdated, errorCodeDetails);
                }

                return (true, null);
            }

            // Only the Cancelled code maps to null; any other error becomes
            // ZeroGapCalibrationFailed, with the code and detail joined by a space.
            if (zeroGapResponse.Error.Code.Equals(ZeroGapErrorCodes.Cancelled))
            {
                return (null, null);
            }

            return (false, new ErrorCodeDetails(ErrorCodesEnum.ZeroGapCalibrationFailed, $"{zeroGapResponse.Error.Code} {zeroGapResponse.Error.Detail}"));
        }

        private async Task<bool?> HandleZeroGapWaitForTemperatureAsync(IImmutableList<GeometryCalibration> geometryCalibration, double zeroGapTargetTemperature, int timeoutMs, CancellationToken token)
        {
            // Sets a temperature only when the set contains a Temperature entry; otherwise it
            // returns true without touching the instrument.
            if (geometryCalibration.Any(x => x.Type.Equals(CalibrationType.Temperature)))
            {
                // NaN means no target was given, so the current temperature is held. For example,
                // at 25.0 °C the request is a set-point of 25.0.
                if (double.IsNaN(zeroGapTargetTemperature))
                {
                    zeroGapTargetTemperature = _bqrInstrument.Temperature.CurrentTemperature;
                }

                _instrumentAtTemperatureEvt.Reset();

                var setTemperatureResponse = await _bqrInstrument.Temperature.SetTemperatureAsync(zeroGapTargetTemperature, timeoutMs, token).ConfigureAwait(false);

                if (setTemperatureResponse.Ok)
                {
                    return true;
                }

                // A cancelled request becomes null, which is treated as an abort; any other error
                // becomes false, reported as UnableToSetTemperature.
                switch (setTemperatureResponse.Error.Code)
                {
                    case Trios.Bqr.Instrument.Temperature.ErrorCodes.SetTemperatureErrorCodes.Cancelled:
                        // Operator abort.
                        return null;
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces only the set-level status and reuses the same entry list.
        /// </summary>
        private static GeometryCalibrationStatus ChangeAllCalibrationsStatus(GeometryCalibrationStatus obj, CalibrationStatus status) => new(obj.MethodId, status, obj.GeometryCalibration);

        private static GeometryCalibrationStatus ChangeCalibrationStatus(GeometryCalibrationStatus obj, CalibrationStatus status, CalibrationType type)
        {
            // Rebuilds the list, replacing only the entries whose Type matches; the footer is kept
            // and the set-level status is left unchanged.
            var result = obj.GeometryCalibration.Select(x =>
            {
                if (x.Type.Equals(type))
                    return new GeometryCalibration(x.Type, status, x.Footer);
                else
                    return x;
            });

            return new GeometryCalibrationStatus(obj.MethodId, obj.Status, ImmutableList<GeometryCalibration>.Create(result));
        }

        private static GeometryCalibrationStatus ChangeCalibrationStatus(GeometryCalibrationStatus obj, CalibrationStatus status)
        {
            // Matches by current status instead of type: every entry in Processing gets the new
            // status. For example, Completed, Processing, Processing with Skipped gives Completed,
            // Skipped, Skipped.
            var result = obj.GeometryCalibration.Select(x =>
            {
                if (x.Status.Equals(CalibrationStatus.Processing))
                    return new GeometryCalibration(x.Type, status, x.Footer);
                else
                    return x;
            });

            return new GeometryCalibrationStatus(obj.MethodId, obj.Status, ImmutableList<GeometryCalibration>.Create(result));
        }

        /// <summary>
        /// The footer is received from the instrument only after the calibration has ended. In TouchscreenLink it needs to be sent after each new calibration.
        /// </summary>
        private static GeometryCalibrationStatus ChangeCalibrationFooter(GeometryCalibrationStatus obj, string footer, CalibrationType type)
        {
            // Only the footer of entries of the given type is replaced; each entry's status and
            // the set-level status are carried over.
            var result = obj.GeometryCalibration.Select(x =>
            {
                if (x.Type.Equals(type))
                    return new GeometryCalibration(x.Type, x.Status, footer);
                else
                    return x;
            });

            return new GeometryCalibrationStatus(obj.MethodId, obj.Status, ImmutableList<GeometryCalibration>.Create(result));
        }
        #endregion
    }
}
