/*
 * Tracks whether each asphalt calibration kind needs to be done again, and tells listeners when
 * that answer changes. The answers are cached in a 14-slot array that CheckCalibrationsRequired
 * refreshes. For each kind it reads the last calibration date, blanks the date when the calibrated
 * value it belongs to is NaN, and asks the configured time interval whether that date has expired.
 * The check runs at construction, from the idle scheduler, when a plate geometry changes a
 * calibration-date scalar, when any instrument settings scalar changes, and on ForceUpdate.
 * Callers read the cached flags through GetCalibrationState and GetAnyCalibrationsRequired, and
 * Dispose drops the subscriptions the constructor made.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Utils;

namespace CalroVex.Asphalt
{
    public class AsphaltCalibrateMonitor : IDisposable
    {
        /// <summary>
        /// Snapshot handed to callers; DateTime.MinValue in LastDate stands for "never calibrated"
        /// everywhere in the monitor.
        /// </summary>
        public class CalibrationState
        {

            public DateTime LastDate { get; set; }
            public bool CalibrationRequired { get; set; }

            /// <summary>
            /// True only for a calibration that exists and is due; a never-calibrated entry reports
            /// false here even when CalibrationRequired is set.
            /// </summary>
            public bool OutOfDate
            {
                get { return CalibrationRequired && LastDate != DateTime.MinValue; }
            }

            /// <summary>
            /// True whenever a date is present, whether or not that calibration is due.
            /// </summary>
            public bool IsCalibrated
            {
                get { return LastDate != DateTime.MinValue; }
            }

            [Localizable(false)]
            public override string ToString()
            {
                return "Caliibration date " + LastDate.ToString(CultureInfo.CurrentCulture) + " required " + CalibrationRequired;
            }
        }


        /// <summary>
        /// One required flag per calibration type, reached through GetArrayIndex; all start false,
        /// so the first check reports a change for every type it finds required.
        /// </summary>
        private readonly bool[] _calibrationsRequired = new bool[14];
        /// <summary>
        /// Holds the per-type intervals and the two action settings exposed below; an interval
        /// changed through SetCalibrationInterval only affects the flags at the next check.
        /// </summary>
        private readonly AsphaltCalibrationTimeIntervals _timeIntervals = new AsphaltCalibrationTimeIntervals();

        public AsphaltCalibrateMonitor()
        {
            // The flags are filled before anyone can subscribe to CalibrationStateChanged, so no
            // event reaches a caller for this first pass; read the state after construction
            // instead of waiting for the event.
            CheckCalibrationsRequired();
            // Registers OnIdle to rerun the check, with a five-minute TimeSpan; Dispose removes
            // the same handler.
            AsphaltApp.Instance.IdleScheduler.AddClientForIdleProcessing(0, new TimeSpan(0, 5, 0), OnIdle);

            // Only geometries that exist at this moment are subscribed; a plate that appears later
            // gets no listener here.
            var geometry8 = GetGeometry(0.008);
            if (geometry8 != null)
                geometry8.Events.OnChanged += GeometryScalarChanged;
            var geometry25 = GetGeometry(0.025);
            if (geometry25 != null)
                geometry25.Events.OnChanged += GeometryScalarChanged;

            // The scalar events subscribed here are removed in Dispose.
            var settings = InstrumentAr as IArInstrumentSettings;
            if (settings != null)
            {
                settings.InstrumentSettingsScalars.Events.OnChanged += InstrumentSettingsScalarChanged;
            }
        }

        /// <summary>
        /// Raised synchronously on whichever thread ran the check, at most once per pass however
        /// many flags flipped.
        /// </summary>
        public event EventHandler CalibrationStateChanged;

        /// <summary>
        /// Pass-throughs to the time interval settings; the monitor keeps no copy of its own.
        /// </summary>
        public CalibrationActions ActionOnNoCalibration
        {
            get { return _timeIntervals.ActionOnNoCalibration; }
            set { _timeIntervals.ActionOnNoCalibration = value; }
        }

        public CalibrationActions ActionOnOutOfDateCalibration
        {
            get { return _timeIntervals.ActionOnOutOfDateCalibration; }
            set { _timeIntervals.ActionOnOutOfDateCalibration = value; }
        }

        /// <summary>
        /// Resolves the instrument from the application on every read, and returns null when the
        /// application does not implement IHasInstrument.
        /// </summary>
        protected IInstrument Instrument
        {
            get
            {
                IHasInstrument app = MainApp.App as IHasInstrument;
                if (app == null)
                    return null;
                else
                    return app.Instrument;
            }
        }

        /// <summary>
        /// Reads the cached flags only; it does not rerun the checks.
        /// </summary>
        public bool AnyCalibrationsRequired
        {
            get
            {
                return _calibrationsRequired.Any(t => t);
            }
        }

        protected IInstrumentAr InstrumentAr
        {
            get { return Instrument as IInstrumentAr; }
        }

        /// <summary>
        /// Unlike the other instrument accessors, this passes the cast result to
        /// CheckParameter.ForAsFailure instead of quietly returning null.
        /// </summary>
        protected IArInstrumentControllers InstrumentControllers
        {
            get
            {
                var controllers = Instrument as IArInstrumentControllers;
                CheckParameter.ForAsFailure(controllers, "Instrument as IArInstrumentControllers");
                return controllers;
            }
        }

        /// <summary>
        /// Date of the last instrument inertia calibration, or MinValue when there are no AR
        /// settings or the inertia value is NaN.
        /// </summary>
        private DateTime InstrumentInertiaDateTime
        {
            get
            {
                DateTime lastCalibrated = DateTime.MinValue;
                var settings = InstrumentAr as IArInstrumentSettings;
                if (settings != null)
                {
                    lastCalibrated = FixCalibrationDate(settings.InstrumentInertiaCalibrationDate, GetCalibrationValue(AsphaltCalibrationType.InstrumentInertia));
                }
                return lastCalibrated;
            }
        }

        /// <summary>
        /// Same pattern as the inertia date, but the value comes from the UHP zero heat flow span
        /// and offset, so a missing or NaN span or offset blanks the date.
        /// </summary>
        private DateTime UhpZeroHeatFlowDateTime
        {
            get
            {
                DateTime lastCalibrated = DateTime.MinValue;
                var settings = InstrumentAr as IArInstrumentSettings;
                if (settings != null)
                {
                    lastCalibrated = FixCalibrationDate(settings.UhpZeroHeatFlowCalibrationDate, GetCalibrationValue(AsphaltCalibrationType.UhpZeroHeatFlow));
                }
                return lastCalibrated;
            }
        }

        /// <summary>
        /// The two Select types are groups, not array slots. They get no LastDate, so IsCalibrated
        /// and OutOfDate stay false, and CalibrationRequired is true when any of the three plate
        /// calibrations for that diameter is required.
        /// </summary>
        public CalibrationState GetCalibrationState(AsphaltCalibrationType calibrationType)
        {
            if (calibrationType == AsphaltCalibrationType.Plate8Select)
            {
                return new CalibrationState()
                {
                    CalibrationRequired = GetAnyCalibrationsRequired(new[] { AsphaltCalibrationType.Plate8Inertia, AsphaltCalibrationType.Plate8Friction, AsphaltCalibrationType.Plate8GapTemperatureCompensation})
                };
            }
            if (calibrationType == AsphaltCalibrationType.Plate25Select)
            {
                return new CalibrationState()
                {
                    CalibrationRequired = GetAnyCalibrationsRequired(new[] { AsphaltCalibrationType.Plate25Inertia, AsphaltCalibrationType.Plate25Friction, AsphaltCalibrationType.Plate25GapTemperatureCompensation})
                };
            }
            
            // Any other type must map to a slot or GetArrayIndex fails. The date is read fresh
            // while the flag comes from the last check, so the two can disagree until the next
            // pass.
            var index = GetArrayIndex(calibrationType);

            return new CalibrationState()
            {
                LastDate = GetLastCalibrationDate(calibrationType),
                CalibrationRequired = _calibrationsRequired[index],
            };
        }

        /// <summary>
        /// Stops at the first required type. An empty array returns false, and a type outside the
        /// slot range fails in GetArrayIndex.
        /// </summary>
        public bool GetAnyCalibrationsRequired(AsphaltCalibrationType[] calibrationTypes)
        {
            bool required = false;
            foreach (AsphaltCalibrationType calibrationType in calibrationTypes)
            {
                var index = GetArrayIndex(calibrationType);
                if (_calibrationsRequired[index])
                {
                    required = true;
                    break;
                }
            }

            return required;
        }

        /// <summary>
        /// Recomputes the flags at once and raises CalibrationStateChanged if any changed;
        /// exceptions from the check reach the caller.
        /// </summary>
        public void ForceUpdate()
        {
            CheckCalibrationsRequired();
        }

        /// <summary>
        /// Looks up by the interval calibration type, a different enum from the one that indexes
        /// the slots.
        /// </summary>
        internal CalibrationTimeInterval Find(AsphaltIntervalCalibrationType calibrationType)
        {
            return _timeIntervals.Find(calibrationType);
        }

        /// <summary>
        /// Detaches from the scheduler, geometry and instrument settings events so the monitor can be collected; the
        /// geometry is looked up again, so a geometry added since construction is not detached.
        /// </summary>
        public void Dispose()
        {
            AsphaltApp.Instance.IdleScheduler.RemoveClientForIdleProcessing(OnIdle);
            var geometry8 = GetGeometry(0.008);
            if (geometry8 != null)
                geometry8.Events.OnChanged -= GeometryScalarChanged;
            var geometry25 = GetGeometry(0.025);
            if (geometry25 != null)
                geometry25.Events.OnChanged -= GeometryScalarChanged;
            var settings = InstrumentAr as IArInstrumentSettings;
            if (settings != null)
                settings.InstrumentSettingsScalars.Events.OnChanged -= InstrumentSettingsScalarChanged;
        }

        private void OnIdle(object sender, EventArgs e)
        {
            CheckCalibrationsRequired();
        }

        /// <summary>
        /// Unlisted types, such as the two Select groups, return MinValue.
        /// </summary>
        private DateTime GetLastCalibrationDate(AsphaltCalibrationType calibrationType)
        {
            DateTime lastCalibrated = DateTime.MinValue;
            switch (calibrationType)
            {
                case AsphaltCalibrationType.InstrumentInertia:
                    lastCalibrated = InstrumentInertiaDateTime;
                    break;
                case AsphaltCalibrationType.Plate8Inertia:
                case AsphaltCalibrationType.Plate8Friction:
                case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
                    lastCalibrated = GetParallelPlateLastCalibrationDate(calibrationType, 0.008);
                    break;
                case AsphaltCalibrationType.Plate25Inertia:
                case AsphaltCalibrationType.Plate25Friction:
                case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
                    lastCalibrated = GetParallelPlateLastCalibrationDate(calibrationType, 0.025);
                    break;
                case AsphaltCalibrationType.UhpZeroHeatFlow:
                    lastCalibrated = UhpZeroHeatFlowDateTime;
                    break;
                case AsphaltCalibrationType.TemperatureRange1:
                case AsphaltCalibrationType.TemperatureRange2:
                    lastCalibrated = GetTemperatureDateTime(calibrationType);
                    break;

            }
            return lastCalibrated;
        }

        /// <summary>
        /// Reads the date for the chosen calibration kind together with the value it belongs to,
        /// then blanks the date when that value is NaN. A missing geometry or an unlisted type
        /// leaves the value NaN and so gives MinValue.
        /// </summary>
        private static DateTime GetParallelPlateLastCalibrationDate(AsphaltCalibrationType calibrationType, double diameter)
        {
            DateTime lastCalibrated = DateTime.MinValue;
            double value = double.NaN;
            var geometry = GetGeometry(diameter);
            if (geometry != null)
            {
                switch (calibrationType)
                {
                    case AsphaltCalibrationType.Plate8Inertia:
                    case AsphaltCalibrationType.Plate25Inertia:
                        lastCalibrated = GeometryArHelper.GetCalibrationDate(ArGeometryCalibrationState.Inertia, geometry);
                        value = geometry.Inertia;
                        break;

                    case AsphaltCalibrationType.Plate8Friction:
                    case AsphaltCalibrationType.Plate25Friction:
                        lastCalibrated = GeometryArHelper.GetCalibrationDate(ArGeometryCalibrationState.Friction, geometry);
                        value = GeometryArHelper.GetBearingFriction(geometry);
                        break;

                    case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
                    case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
                        lastCalibrated = GeometryArHelper.GetCalibrationDate(ArGeometryCalibrationState.GapTemperatureCompensation, geometry);
                        value = geometry.GapTemperatureCompensation;
                        break;
                }
            }
            return FixCalibrationDate(lastCalibrated, value);
        }

        /// <summary>
        /// Single refresh path for every flag: the constructor, OnIdle, ForceUpdate and both scalar
        /// handlers all come through here.
        /// </summary>
        private void CheckCalibrationsRequired()
        {
            try
            {
                // The non-short-circuit | makes every check run and update its slots; with ||, the
                // checks after the first change would be skipped and their flags would go stale.
                bool changed = CheckInstrumentInertia() |
                               CheckParallelPlate8() |
                               CheckParallelPlate25() |
                               CheckUhpZeroheatFlow() |
                               CheckTemperature();
                                
                // One event per pass, even when several flags changed.
                if (changed)
                    OnCalibrationStateChanged();
            }
            catch (Exception e)
            {
                // Out-of-memory is rethrown without a notification. Every other exception is
                // reported without a dialog and then rethrown, so it still reaches the idle
                // scheduler, the event source or the caller.
                if (e is OutOfMemoryException)
                    throw;
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Exception, 34030, CalroVex.Asphalt.Properties.Resources.FailedCalibrationCheck, e, false);
                throw;
            }
        }

        /// <summary>
        /// Uses the NaN-checked date, as do the plate checks below.
        /// </summary>
        private bool CheckInstrumentInertia()
        {
            return CheckCalibrationRequiredStateChanged(AsphaltCalibrationType.InstrumentInertia, InstrumentInertiaDateTime);
        }

        /// <summary>
        /// When the geometry is missing, its three slots keep their previous values and no change
        /// is reported.
        /// </summary>
        private bool CheckParallelPlate8()
        {
            bool calibrationChanged = false;
            var geometry = GetGeometry(0.008);
            if (geometry != null)
            {
                calibrationChanged |= CheckGeometryInertia(geometry, AsphaltCalibrationType.Plate8Inertia);
                calibrationChanged |= CheckGeometryFriction(geometry, AsphaltCalibrationType.Plate8Friction);
                calibrationChanged |= CheckGeometryGapTemperatureCompensation(geometry, AsphaltCalibrationType.Plate8GapTemperatureCompensation);
            }
            return calibrationChanged;
        }

        private bool CheckParallelPlate25()
        {
            bool calibrationChanged = false;
            var geometry = GetGeometry(0.025);
            if (geometry != null)
            {
                calibrationChanged |= CheckGeometryInertia(geometry, AsphaltCalibrationType.Plate25Inertia);
                calibrationChanged |= CheckGeometryFriction(geometry, AsphaltCalibrationType.Plate25Friction);
                calibrationChanged |= CheckGeometryGapTemperatureCompensation(geometry, AsphaltCalibrationType.Plate25GapTemperatureCompensation);
            }
            return calibrationChanged;
        }

        private bool CheckUhpZeroheatFlow()
        {
            return CheckCalibrationRequiredStateChanged(AsphaltCalibrationType.UhpZeroHeatFlow, UhpZeroHeatFlowDateTime);
        }

        private bool CheckTemperature()
        {
            // Both ranges are checked into separate locals first, so the second range is still
            // evaluated when the first one changed.
            bool calibrationChanged = CheckTemperature(AsphaltCalibrationType.TemperatureRange1);
            bool rangeCalibrationChanged = CheckTemperature(AsphaltCalibrationType.TemperatureRange2);
            return calibrationChanged || rangeCalibrationChanged;
        }

        private bool CheckTemperature(AsphaltCalibrationType calibrationType)
        {
            DateTime lastCalibrated = GetTemperatureDateTime(calibrationType);
            return CheckCalibrationRequiredStateChanged(calibrationType, lastCalibrated);
        }

        /// <summary>
        /// Loads the date for one temperature range and blanks it when that range's span or offset
        /// is missing or NaN; any type other than TemperatureRange1 reads the TemperatureRange2
        /// span and offset.
        /// </summary>
        private DateTime GetTemperatureDateTime(AsphaltCalibrationType calibrationType)
        {
            var rangeType = TemperatureCalibrationWrapper.GetRangeTypeFromCalibrationType(calibrationType);
            DateTime lastCalibrated;
            TemperatureCalibrationWrapper.LoadCalibrationDate(InstrumentAr, rangeType, out lastCalibrated);
            return FixCalibrationDate(lastCalibrated, GetSpanAndOffset(calibrationType == AsphaltCalibrationType.TemperatureRange1 ? SpanAndOffsetType.TemperatureRange1 : SpanAndOffsetType.TemperatureRange2));
        }

        /// <summary>
        /// The geometry argument only guards the call. The date is fetched again through
        /// GetLastCalibrationDate, which looks the geometry up by diameter.
        /// </summary>
        private bool CheckGeometryInertia(IGeometry geometry, AsphaltCalibrationType calibrationType)
        {
            bool calibrationChanged = false;
            if (geometry != null)
            {
                DateTime lastCalibrated = GetLastCalibrationDate(calibrationType);
                calibrationChanged = CheckCalibrationRequiredStateChanged(calibrationType, lastCalibrated);
            }
            return calibrationChanged;
        }

        /// <summary>
        /// Same shape as CheckGeometryInertia, for the friction slot.
        /// </summary>
        private bool CheckGeometryFriction(IGeometry geometry, AsphaltCalibrationType calibrationType)
        {
            bool calibrationChanged = false;
            if (geometry != null)
            {
                DateTime lastCalibrated = GetLastCalibrationDate(calibrationType);
                calibrationChanged = CheckCalibrationRequiredStateChanged(calibrationType, lastCalibrated);
            }
            return calibrationChanged;
        }

        /// <summary>
        /// Same shape as CheckGeometryInertia, for the gap temperature compensation slot.
        /// </summary>
        private bool CheckGeometryGapTemperatureCompensation(IGeometry geometry, AsphaltCalibrationType calibrationType)
        {
            bool calibrationChanged = false;
            if (geometry != null)
            {
                DateTime lastCalibrated = GetLastCalibrationDate(calibrationType);
                calibrationChanged = CheckCalibrationRequiredStateChanged(calibrationType, lastCalibrated);
            }
            return calibrationChanged;
        }

        /// <summary>
        /// Builds a new helper on every call and looks up a parallel-plate geometry by diameter;
        /// callers treat a null result as "no such plate".
        /// </summary>
        private static RheologyGeometry GetGeometry(double diameter)
        {
            var helper = new AsphaltGeometryHelper();
            return helper.GetGeometry("ParallelPlate", diameter);
        }

        /// <summary>
        /// Compares the newly computed required flag with the cached one, then stores it. With no
        /// interval configured, the type counts as required. Example: the slot is false and the
        /// interval says the calibration is due, so this returns true and sets the slot; the next
        /// pass with the same answer returns false.
        /// </summary>
        private bool CheckCalibrationRequiredStateChanged(AsphaltCalibrationType calibrationType, DateTime lastCalibrated)
        {
            var index = GetArrayIndex(calibrationType);
            var calibrationInterval = _timeIntervals.Find(calibrationType);
            bool required = (calibrationInterval == null) || calibrationInterval.GetCalibrationRequired(lastCalibrated);
            bool calibrationChanged = required != _calibrationsRequired[index];
            _calibrationsRequired[index] = required;
            return calibrationChanged;
        }

        /// <summary>
        /// NaN means the calibrated quantity is not available, so its stored date is ignored and
        /// the calibration reads as never done.
        /// </summary>
        private static DateTime FixCalibrationDate(DateTime lastCalibrated, double value)
        {
            if (double.IsNaN(value))
                lastCalibrated = DateTime.MinValue;
            return lastCalibrated;
        }

        private void OnCalibrationStateChanged()
        {
            if (CalibrationStateChanged != null)
            {
                CalibrationStateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shifts the enum value down by 3 so the 14 slots cover values 3 to 16. A type with value
        /// 3 lands in slot 0, and a value of 2 or 17 fails the range check.
        /// </summary>
        private int GetArrayIndex(AsphaltCalibrationType calibrationType)
        {
            int index = (int)calibrationType - 3;
            CheckParameter.ForOutOfRange(index, 0, _calibrationsRequired.Length - 1, "Invalid Asphalt calibration type");
            return index;
        }

        /// <summary>
        /// Reacts only to calibration-date scalars; the break limits a batch with several such
        /// changes to a single recheck.
        /// </summary>
        private void GeometryScalarChanged(object sender, MultipleEventArgs e)
        {
            var calibrationDateScalarIds = GeometryArHelper.GetCalibrationDateScalarIds();
            for (int i = 0; i < e.Count; i++)
            {
                ScalarChangedEventArgs eventArgs = e[i] as ScalarChangedEventArgs;
                // Entries that are not ScalarChangedEventArgs are skipped.
                if (eventArgs != null && calibrationDateScalarIds.Contains(eventArgs.ScalarId))
                {
                    CheckCalibrationsRequired();
                    break;
                }
            }
        }

        /// <summary>
        /// Any instrument settings change triggers a full recheck, with no filtering by scalar.
        /// </summary>
        private void InstrumentSettingsScalarChanged(object sender, MultipleEventArgs e)
        {
            CheckCalibrationsRequired();
        }

        #region CalibrationTimeInterval stuff

        /// <summary>
        /// Replaces the interval for the given type without refreshing the flags; call ForceUpdate
        /// or wait for the next check to see the effect.
        /// </summary>
        internal void SetCalibrationInterval(AsphaltIntervalCalibrationType intervalCalibrationType, CalibrationIntervalType intervalType, int count)
        {
            _timeIntervals.SetTimeInterval(intervalCalibrationType, new CalibrationTimeInterval(intervalType, count));
        }

        #endregion
        #region Calibration value related methods

        /// <summary>
        /// Maps each calibration type to the value that shows it was done, or NaN when the source
        /// is missing; unlisted types give NaN.
        /// </summary>
        private double GetCalibrationValue(AsphaltCalibrationType calibrationType)
        {
            double value = double.NaN;
            switch (calibrationType)
            {
                case AsphaltCalibrationType.InstrumentInertia:
                    value = GetInstrumentInertia();
                    break;
                case AsphaltCalibrationType.Plate8Inertia:
                    value = GetGeometryInertia(0.008);
                    break;
                case AsphaltCalibrationType.Plate8Friction:
                    value = GetGeometryFriction(0.008);
                    break;
                case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
                    value = GetGeometryGapTemperatureCompensation(0.008);
                    break;
                case AsphaltCalibrationType.Plate25Inertia:
                    value = GetGeometryInertia(0.025);
                    break;
                case AsphaltCalibrationType.Plate25Friction:
                    value = GetGeometryFriction(0.025);
                    break;
                case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
                    value = GetGeometryGapTemperatureCompensation(0.025);
                    break;
                case AsphaltCalibrationType.TemperatureRange1:
                    value = GetSpanAndOffset(SpanAndOffsetType.TemperatureRange1);
                    break;
                case AsphaltCalibrationType.TemperatureRange2:
                    value = GetSpanAndOffset(SpanAndOffsetType.TemperatureRange2);
                    break;
                case AsphaltCalibrationType.UhpZeroHeatFlow:
                    value = GetSpanAndOffset(SpanAndOffsetType.UhpZeroheatFlow);
                    break;
            }


            return value;
        }

        /// <summary>
        /// Returns 1 as a marker that span and offset both loaded and are numbers, and NaN
        /// otherwise; the numbers themselves are not passed on.
        /// </summary>
        private double GetSpanAndOffset(SpanAndOffsetType rangeType)
        {
            double value = double.NaN;
            double offset, span;
            if (TemperatureCalibrationWrapper.LoadSpanAndOffset(InstrumentAr, rangeType, out span, out offset))
            {
                value = double.IsNaN(offset) || double.IsNaN(span) ? double.NaN : 1;
            }
            return value;
        }

        /// <summary>
        /// Reads through Instrument rather than InstrumentAr; a missing settings interface gives
        /// NaN, which blanks the inertia date.
        /// </summary>
        private double GetInstrumentInertia()
        {
            var settings = Instrument as IArInstrumentSettings;
            if (settings == null)
                return double.NaN;
            return settings.InstrumentInertia;
        }

        private static double GetGeometryInertia(double diameter)
        {
            var geometry = GetGeometry(diameter);
            return geometry == null ? double.NaN : geometry.Inertia;
        }

        private static double GetGeometryFriction(double diameter)
        {
            var geometry = GetGeometry(diameter);
            return geometry == null ? double.NaN : GeometryArHelper.GetBearingFriction(geometry);
        }

        private static double GetGeometryGapTemperatureCompensation(double diameter)
        {
            var geometry = GetGeometry(diameter);
            return geometry == null ? double.NaN : geometry.GapTemperatureCompensation;
        }
        #endregion
    }
}
