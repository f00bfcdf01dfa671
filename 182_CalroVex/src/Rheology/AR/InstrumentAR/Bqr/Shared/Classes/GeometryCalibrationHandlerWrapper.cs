/*
 * Decides which geometry calibrations (inertia, friction, rotational mapping, zero gap) an
 * instrument needs and runs the first three through a per-call GeometryCalibrationHandler. Two
 * lookup tables drive the work. The instance table maps each calibration type to a check that
 * reads the schedule, the instrument's geometry-changed and calibration-performed flags, and a
 * calibration age in days. The static table maps each runnable type to a handler method. A
 * successful run sets the matching performed flag on the instrument, so the next check after a
 * geometry change no longer asks for that calibration on the flag path.
 */
using System;
using System.Collections.Generic;
using Immutable2;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CmdProxy;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    public sealed class GeometryCalibrationHandlerWrapper
        : IGeometryCalibrationHandlerWrapper
    {
        private readonly IRheoCalibrationProxy _calibrationProxy;

        /// <summary>
        /// Built once per instance. The checks are closures over this object, so they share the
        /// proxy and logger.
        /// </summary>
        private readonly IReadOnlyDictionary<CalibrationType, Func<IInstrumentAr, GeometrySchedulerModel, bool>> _calibrationChecks;
        private readonly IDcrLogger _dcrLogger;

        /// <summary>
        /// Inertia, friction and rotational mapping share the generic check with their own
        /// RheometerCalType and schedule. Zero gap has its own check, which also needs the saved
        /// record of last zero-gap calibrations.
        /// </summary>
        private IReadOnlyDictionary<CalibrationType, Func<IInstrumentAr, GeometrySchedulerModel, bool>> CreateCalibrationChecks()
        {
            return new Dictionary<CalibrationType, Func<IInstrumentAr, GeometrySchedulerModel, bool>>()
            {
                {
                    CalibrationType.Inertia,
                    new Func<IInstrumentAr, GeometrySchedulerModel, bool>((instr, sched) =>
                        CheckIfCalibrationIsRequired(instr, RheometerCalType.GEOM_INERTIA, sched.Inertia))
                },
                {
                    CalibrationType.Friction,
                    new Func<IInstrumentAr, GeometrySchedulerModel, bool>((instr, sched) =>
                        CheckIfCalibrationIsRequired(instr, RheometerCalType.GEOM_FRICTION, sched.Friction))
                },
                {
                    CalibrationType.RotationalMapping,
                    new Func<IInstrumentAr, GeometrySchedulerModel, bool>((instr, sched) =>
                        CheckIfCalibrationIsRequired(instr, RheometerCalType.GEOM_ROTMAP, sched.RotationalMapping))
                },
                {
                    CalibrationType.ZeroGap,
                    new Func<IInstrumentAr, GeometrySchedulerModel, bool>((instr, sched) =>
                        CheckIfZeroGapCalibrationIsRequired(instr, sched.ZeroGap, sched.ZeroGapLastCalibrationRecord))
                }
            };
        }

        public GeometryCalibrationHandlerWrapper(
            IRheoCalibrationProxy calibrationProxy,
            IDcrLogger dcrLogger)
        {
            _calibrationProxy = calibrationProxy;
            // The closures read _dcrLogger only when they are invoked, after construction has
            // finished, so assigning the logger after this line does not leave them with a null
            // logger.
            _calibrationChecks = CreateCalibrationChecks();
            _dcrLogger = dcrLogger;
        }

        /// <summary>
        /// Returns true as soon as any single check reports a calibration as required, and skips
        /// the checks after it. It returns false only when every check returns false.
        /// </summary>
        public bool CheckAllCalibrationStatus(IInstrumentAr instrument, GeometrySchedulerModel schedule)
        {
            _dcrLogger.Info(() => $"Checking all calibration statuses.");

            foreach (var func in _calibrationChecks.Values)
            {
                if (func(instrument, schedule))
                {
                    _dcrLogger.Info(() => $"All calibration check retuned true.");
                    return true;
                }
            }
            _dcrLogger.Info(() => $"All calibration checks return failed.");
            return false;
        }

        /// <summary>
        /// Runs every check, with no early exit, and lists each required type as a NotStarted
        /// GeometryCalibration. The list is empty when nothing is due.
        /// </summary>
        public IImmutableList<GeometryCalibration> GetRequiredGeometryCalibrations(IInstrumentAr instrument, GeometrySchedulerModel schedule)
        {
            _dcrLogger.Info(() => $"Getting required geometry calibrations.");

            // The transient collection's Add returns the updated collection, so the result is
            // assigned back on each iteration.
            var requiredCalibrations = ImmutableList<GeometryCalibration>.Empty.CreateTransientCollection();
            var status = string.Empty;

            foreach (var kvp in _calibrationChecks)
            {
                if (kvp.Value(instrument, schedule))
                {
                    _dcrLogger.Info(() => $"Calibration required for {kvp.Key}.");
                    requiredCalibrations = requiredCalibrations.Add(
                        new GeometryCalibration(kvp.Key, CalibrationStatus.NotStarted, status));
                }
            }

            // Converted back to an immutable list before it is returned, so callers cannot change
            // it.
            var persitentRequiredCalibrations = requiredCalibrations.CreatePersistentCollection();
            return persitentRequiredCalibrations;
        }

        /// <summary>
        /// A calibration is required when the schedule asks for recalibration on geometry change,
        /// the instrument's geometry-changed flag is set, and the matching performed flag is still
        /// false. Otherwise it is required when the date-based age has reached the scheduled
        /// interval.
        /// </summary>
        public bool CheckIfCalibrationIsRequired(
            IInstrumentAr instrument,
            RheometerCalType calType,
            CalibrationSchedule schedule)
        {
            _dcrLogger.Info(() => $"Checking if calibration is required for {calType}.");

            if (schedule.WhenGeometryIsChanged && instrument.GeometryChangedFlag)
            {
                bool changDone = false;
                // Any calType other than these three leaves changDone false and falls through to
                // the age test.
                switch (calType)
                {
                    case RheometerCalType.GEOM_INERTIA:
                        changDone = !instrument.GeometryInertiaCalibrationPerformedFlag;
                        break;
                    case RheometerCalType.GEOM_FRICTION:
                        changDone = !instrument.GeometryFrictionCalibrationPerformedFlag;
                        break;
                    case RheometerCalType.GEOM_ROTMAP:
                        changDone = !instrument.GeometryRotationalMappingCalibrationPerformedFlag;
                        break;
                }
                if (changDone)
                {
                    _dcrLogger.Info(() => $"Calibration {calType} required due to geometry change.");
                    return true;
                }
            }

            var calibrationAge = _calibrationProxy.GetCalibrationAgeBasedOnDate(calType, true);
            var calibrationSchedule = (Schedule)schedule.Schedule;
            // int.MaxValue means no age is known, so calibration is required even for
            // Schedule.Never. Otherwise the enum value is read as days. For example, with an
            // interval of 7 an age of 7 is required and an age of 6 is not. With Never, only the
            // missing-age case can return true.
            var isRequired = (calibrationAge == int.MaxValue) || ((calibrationSchedule != Schedule.Never) && calibrationAge >= (int)calibrationSchedule);

            _dcrLogger.Info(() => $"Calibration age: {calibrationAge}, Schedule: {calibrationSchedule}, Required: {isRequired}");
            return isRequired;
        }

        /// <summary>
        /// Stricter than the generic check. A geometry change alone is enough when the schedule
        /// asks for it, because zero gap has no performed flag to clear that case.
        /// </summary>
        public bool CheckIfZeroGapCalibrationIsRequired(
            IInstrumentAr instrument,
            CalibrationSchedule zeroGapSchedule,
            IImmutableDictionary<string, IImmutableDictionary<string, System.DateTime>> zeroGapLastCalibrationRecord)
        {
            _dcrLogger.Info(() => $"Checking if zero-gap calibration is required.");

            if (zeroGapSchedule.WhenGeometryIsChanged && instrument.GeometryChangedFlag)
            {
                _dcrLogger.Info(() => $"Zero-gap calibration required due to geometry change.");
                return true;
            }

            // A NaN instrument gap means no usable gap is known, so calibration is required
            // whatever the age.
            if (double.IsNaN(instrument.GapControl.CurrentGap.InstrumentGap))
            {
                _dcrLogger.Info(() => $"Zero-gap calibration required due to NaN gap.");
                return true;
            }

            var calibrationAge = GetLastZeroGapCalibrationAge(instrument, zeroGapLastCalibrationRecord, _dcrLogger);
            var calibrationSchedule = (Schedule)zeroGapSchedule.Schedule;
            var isRequired = (calibrationAge == int.MaxValue) || ((calibrationSchedule != Schedule.Never) && calibrationAge >= (int)calibrationSchedule);

            _dcrLogger.Info(() => $"Zero-gap calibration age: {calibrationAge}, Schedule: {calibrationSchedule}, Required: {isRequired}");
            return isRequired;
        }

        /// <summary>
        /// The result has three states. true means success. null means a pause, or a failure whose
        /// last error code is 30006 or 31008. false means failure, with error details that may be
        /// null. An unknown type returns false with UnKnownCalibration.
        /// </summary>
        public (bool? CalibrationResult, ErrorCodeDetails Error) RunCalibration(
            IInstrumentAr instrument,
            CalibrationType calType,
            object additionalParams = null)
        {
            _dcrLogger.Info(() => $"Running calibration for {calType}.");
            // ZeroGap has no entry in s_calibrationMethods, so requesting it takes the
            // unknown-type branch.
            if (s_calibrationMethods.TryGetValue(calType, out var calibrationMethod))
            {
                // A new handler is built for the given instrument on every run, so handlers keep
                // no state between runs.
                var calibrationResult = calibrationMethod(new GeometryCalibrationHandler(instrument), additionalParams);

                if (calibrationResult == true)
                {
                    _dcrLogger.Info(() => $"Calibration succeded for {calType}.");
                    // These flags are what CheckIfCalibrationIsRequired reads after a geometry
                    // change. Setting them makes a later check fall through to the age test.
                    if (calType == CalibrationType.Inertia)
                    {
                        instrument.SetGeometryInertiaCalibrationPerformedFlag(true);
                    }
                    if (calType == CalibrationType.Friction)
                    {
                        instrument.SetGeometryFrictionCalibrationPerformedFlag(true);
                    }
                    if (calType == CalibrationType.RotationalMapping)
                    {
                        instrument.SetGeometryRotationalMappingCalibrationPerformedFlag(true);
                    }
                    return (true, null);
                }
                else if (calibrationResult == false)
                {
                    _dcrLogger.Warning(() => $"Calibration failed for {calType}.");
                    // If the instrument is not an ArInstrument, or it has no Comms, the code is 0.
                    // Code 0 goes to HandleCalibrationFailure.
                    var lastErrorCode = (instrument as ArInstrument)?.Comms?.LastErrorCode ?? 0;
                    _dcrLogger.Warning(() => $"Last error Code {lastErrorCode}.");
                    if (lastErrorCode == 30006 || lastErrorCode == 31008)
                    {
                        _dcrLogger.Info(() => $"It was User Aborted!!!");
                        return (null, null);
                    }
                    else
                    {
                        var result = HandleCalibrationFailure(instrument);
                        return (result.isFailureDueToCommsError, result.errorCodeDetails);
                    }
                }
                else
                {
                    _dcrLogger.Info(() => $"Calibration paused for {calType}.");
                    return (null, null);
                }
            }
            else
            {
                _dcrLogger.Error(() => $"Unknown calibration type: {calType}.");
                return (false, ErrorCodes.UnKnownCalibration);
            }
        }

        /// <summary>
        /// Returns false as the first item in both branches. The details carry
        /// ErrorCodes.CommsError with the code and display text appended only when
        /// LastRunFailReason marks a real comms error. Otherwise they are null.
        /// </summary>
        private (bool isFailureDueToCommsError, ErrorCodeDetails errorCodeDetails) HandleCalibrationFailure(IInstrumentAr instrument)
        {
            try
            {
                _dcrLogger.Info(() => $"Entering Handle Calibration Failure");
                var actualCommsError = instrument.LastRunFailReason;
                _dcrLogger.Info(() => $"Last Run Fail Reason: {actualCommsError}");
                // Sends every field of the fail reason to the touchscreen debug channel before the
                // branch decision, so it is reported even when no error details are returned.
                TouchscreenLinkNotificationHandler.NotifyDebug(
                    " ActualCommsError: [instrument.LastRunFailReason] " + actualCommsError.ToString()
                    + " [actualCommsError.IsActualCommsError] "
                    + actualCommsError.IsActualCommsError.ToString() + " Calibration Fail Reason Code: " +
                    actualCommsError.ErrorCode.ToString()
                    + $"[actualCommsError.DisplayText]"
                    + actualCommsError.DisplayText + " [actualCommsError.IsUserAborted]" + actualCommsError.IsUserAborted.ToString());
                if (actualCommsError.IsActualCommsError)
                {
                    _dcrLogger.Warning(() => $"Entering Comms Error, {"ErrorCode"}: {"DisplayText"}: {actualCommsError.DisplayText}");
                    return (false, ErrorCodes.CommsError.AppendToErrorMessage(
                        string.Format("{0} {1}", actualCommsError.ErrorCode, actualCommsError.DisplayText)));
                }
                else
                {
                    _dcrLogger.Info(() => $"No Actual Comms Error");
                    return (false, null);
                }
            }
            finally
            {
                _dcrLogger.Info(() => $"Exiting");
            }
        }

        /// <summary>
        /// Maps each runnable calibration type to the handler method it calls. Inertia and friction
        /// ignore the extra parameters. Being static, the table is shared by all instances.
        /// </summary>
        private static readonly IReadOnlyDictionary<CalibrationType, Func<GeometryCalibrationHandler, object, bool?>>
            s_calibrationMethods = new Dictionary<CalibrationType, Func<GeometryCalibrationHandler, object, bool?>>()
            {
                {
                    CalibrationType.Inertia,
                    new Func<GeometryCalibrationHandler, object, bool?>((calHandler, _) => calHandler.RunRotationalInertia())
                },
                {
                    CalibrationType.Friction,
                    new Func<GeometryCalibrationHandler, object, bool?>((calHandler, _) => calHandler.RunFriction())
                },
                {
                    CalibrationType.RotationalMapping,
                    new Func<GeometryCalibrationHandler, object, bool?>((calHandler, additionalParams) =>
                    {
                        // The parameters must be a List<object> of exactly two items: a
                        // BearingMappingType followed by a boxed int. Anything else, including
                        // null, a swapped order or a long, returns false without running.
                        // RunCalibration then treats that as a failure and reads the last error
                        // code.
                        if (additionalParams is List<object> p
                            && p.Count == 2
                            && p[0] is BearingMappingType mappingType
                            && p[1] is int speedIdx)
                        {
                            return calHandler.RunRotationalMapping(mappingType, speedIdx);
                        }
                        else
                        {
                            return false;
                        }
                    })
                }
            };

        /// <summary>
        /// Looks up the date by geometry serial number first, then by instrument serial number. A
        /// miss at either level returns int.MaxValue, which the caller treats as required.
        /// </summary>
        private static int GetLastZeroGapCalibrationAge(IInstrumentAr instrument, IImmutableDictionary<string, IImmutableDictionary<string, System.DateTime>> zeroGapLastCalibrationRecord, IDcrLogger dcrLogger)
        {
            dcrLogger.Info(() => $"Getting last zero-gap calibration age.");
            var instrumentSerialNumber = instrument.SerialNumber;
            var geometrySerialNumber = instrument.GetCurrentGeometry().SerialNumber.ToString();

            if (zeroGapLastCalibrationRecord.TryGet(geometrySerialNumber, out var lastModFixTempCalibration)
                && lastModFixTempCalibration.TryGet(instrumentSerialNumber, out var calibrationStatus))
            {
                // Uses whole days between the two dates, ignoring time of day. For example, a
                // record at 23:59 three dates back gives 3. A stored date later than today gives a
                // negative age, which never reaches a positive interval.
                var age = (DateTime.UtcNow.Date - calibrationStatus.Date).Days;
                dcrLogger.Info(() => $"Last zero-gap calibration age: {age} days.");
                return age;
            }
            dcrLogger.Warning(() => $"Zero-gap calibration record not found.");
            return int.MaxValue;
        }
    }
}
