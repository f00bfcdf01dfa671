/*
 * Keeps one time interval per asphalt calibration kind, plus two actions for missing or
 * out-of-date calibrations, and stores all of them as user settings under one category.
 * Construction calls Load. Load first restores the built-in defaults and then overlays every
 * stored text entry that parses, so a missing or malformed entry keeps its default. Intervals are
 * stored as "IntervalType,Number" text under the calibration type's name, and actions are stored
 * as enum names. SetTimeInterval and the two action setters write back at once. Find accepts an
 * asphalt calibration type and maps it through ConvertToInterval, so the plate 8 and plate 25
 * variants share one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Utils;

namespace CalroVex.Asphalt
{
    internal class AsphaltCalibrationTimeIntervals
    {
        private const string CategoryName = "CalibrationTimeIntervals";
        /// <summary>
        /// Default periods in days or months; which unit applies is set by the
        /// CalibrationIntervalType paired with each one in ResetToDefaults.
        /// </summary>
        private const int DefaultInstrumentInertiaIntervalDays = 30;
        private const int DefaultGeometryFrictionIntervalDays = 90;
        private const int DefaultUhpZeroHeatFlowIntervalMonths = 6;
        private const int DefaultAutoAsphaltIntervalMonths = 6;
        /// <summary>
        /// Both actions default to Warn; LoadActions uses Warn as its fallback too, so the two
        /// places must be kept in step.
        /// </summary>
        private const CalibrationActions DefaultActionOnNoCalibration = CalibrationActions.Warn;
        private const CalibrationActions DefaultActionOnOutOfDateCalibration = CalibrationActions.Warn;

        private const string ActionOnNoCalibrationKeyName = "ActionOnNoCalibration";
        private const string ActionOnOutOfDateCalibrationKeyName = "ActionOnOutOfDateCalibration";

        /// <summary>
        /// Replaced wholesale by ResetToDefaults; Find returns the first entry for a type, so later
        /// entries of the same type are never seen.
        /// </summary>
        private List<AsphaltCalibrationTimeInterval> _timeIntervals;
        private CalibrationActions _actionOnNoCalibration;
        private CalibrationActions _actionOnOutOfDateCalibration;

        public AsphaltCalibrationTimeIntervals()
        {
            Load();
        }

        /// <summary>
        /// Returns null instead of throwing for an out-of-range index, e.g. index 7 with the seven
        /// default entries.
        /// </summary>
        public AsphaltCalibrationTimeInterval this[int index]
        {
            get
            {
                return (index >= 0 && index < _timeIntervals.Count) ? _timeIntervals[index] : null;
            }
        }

        /// <summary>
        /// Setting either action persists both actions immediately through SaveActions.
        /// </summary>
        public CalibrationActions ActionOnNoCalibration
        {
            get { return _actionOnNoCalibration; }
            set
            {
                _actionOnNoCalibration = value;
                SaveActions();
            }
        }

        public CalibrationActions ActionOnOutOfDateCalibration
        {
            get { return _actionOnOutOfDateCalibration; }
            set
            {
                _actionOnOutOfDateCalibration = value;
                SaveActions();
            }
        }

        public void Load()
        {
            // Resetting first means every type outside the stored settings keeps its default, and
            // both actions fall back to Warn.
            ResetToDefaults();

            IPreferences p = MainApp.App.Prefs;
            // Steps through every integer enum value from InstrumentInertia to
            // AsphaltTemperatureRange2, using each value's ToString as the setting key.
            for (var intervalType = AsphaltIntervalCalibrationType.InstrumentInertia; (int)intervalType <= (int)AsphaltIntervalCalibrationType.AsphaltTemperatureRange2; intervalType += 1)
            {
                var textEntry = (string)p.GetUserSetting(CategoryName, intervalType.ToString(), string.Empty);
                if (!string.IsNullOrEmpty(textEntry))
                {
                    LoadTimeInterval(textEntry, intervalType);
                }
                else if (intervalType == AsphaltIntervalCalibrationType.AsphaltTemperatureRange1 || intervalType == AsphaltIntervalCalibrationType.AsphaltTemperatureRange2)
                {
                    // possibly these calibrations were stored in the unified entry
                    textEntry = (string)p.GetUserSetting(CategoryName, "AsphaltTemperature", string.Empty);
                    // A single shared entry, when present, is applied to both temperature ranges,
                    // because each range reaches this branch on its own pass through the loop.
                    if (!string.IsNullOrEmpty(textEntry))
                    {
                        LoadTimeInterval(textEntry, intervalType);
                    }
                }
            }
            LoadActions();
        }

        /// <summary>
        /// Parses text such as "Months,6" into Months and 6; text with no comma, a type name that
        /// does not match case-sensitively, or a non-integer count is ignored, leaving the current
        /// value.
        /// </summary>
        private void LoadTimeInterval(string entryText, AsphaltIntervalCalibrationType intervalCalibrationType)
        {
            var entryParts = entryText.Split(',');
            if (entryParts.Length > 1 && Enum.TryParse(entryParts[0], false, out CalibrationIntervalType intervalType))
            {
                if (int.TryParse(entryParts[1], out var numberOfDaysOrMonths))
                {
                    var existingInterval = Find(intervalCalibrationType);
                    if (existingInterval != null)
                    {
                        // Counts below 1 are raised to 1, e.g. "Days,0" becomes one day; only this
                        // update path clamps, and the add path below keeps the parsed number.
                        if (numberOfDaysOrMonths < 1)
                            numberOfDaysOrMonths = 1;

                        existingInterval.IntervalType = intervalType;
                        existingInterval.NumberOfDaysOrMonths = numberOfDaysOrMonths;
                    }
                    else
                    {
                        // Reached only when Find returns nothing for the type; after
                        // ResetToDefaults this cannot happen for the seven default types.
                        _timeIntervals.Add(new AsphaltCalibrationTimeInterval(intervalCalibrationType, intervalType, numberOfDaysOrMonths));
                    }
                }
            }
        }

        /// <summary>
        /// Writes each definition under its own type name, e.g. "Days,30" under InstrumentInertia,
        /// so the temperature ranges are saved separately and never under the shared key that Load
        /// falls back to.
        /// </summary>
        public void Save()
        {
            IPreferences p = MainApp.App.Prefs;
            foreach (var definition in _timeIntervals)
            {
                var valueToSave = definition.TimeInterval.IntervalType.ToString() + "," + definition.TimeInterval.NumberOfDaysOrMonths.ToString();
                p.SetUserSetting(CategoryName, definition.CalibrationType.ToString(), valueToSave);
            }
            SaveActions();
        }

        /// <summary>
        /// Changes memory only; callers must call Save for the defaults to reach the stored
        /// settings.
        /// </summary>
        public void ResetToDefaults()
        {
            _timeIntervals = new List<AsphaltCalibrationTimeInterval>
            {
                new AsphaltCalibrationTimeInterval(AsphaltIntervalCalibrationType.InstrumentInertia, CalibrationIntervalType.Days, DefaultInstrumentInertiaIntervalDays),
                new AsphaltCalibrationTimeInterval(AsphaltIntervalCalibrationType.GeometryInertia, CalibrationIntervalType.Once, 0),
                new AsphaltCalibrationTimeInterval(AsphaltIntervalCalibrationType.GeometryFriction, CalibrationIntervalType.Days, DefaultGeometryFrictionIntervalDays),
                new AsphaltCalibrationTimeInterval(AsphaltIntervalCalibrationType.GeometryGapTemperatureCompensation, CalibrationIntervalType.Once, 0),
                new AsphaltCalibrationTimeInterval(AsphaltIntervalCalibrationType.UhpZeroHeatFlow, CalibrationIntervalType.Months, DefaultUhpZeroHeatFlowIntervalMonths),
                new AsphaltCalibrationTimeInterval(AsphaltIntervalCalibrationType.AsphaltTemperatureRange1, CalibrationIntervalType.Months, DefaultAutoAsphaltIntervalMonths),
                new AsphaltCalibrationTimeInterval(AsphaltIntervalCalibrationType.AsphaltTemperatureRange2, CalibrationIntervalType.Months, DefaultAutoAsphaltIntervalMonths),
            };
            _actionOnNoCalibration = DefaultActionOnNoCalibration;
            _actionOnOutOfDateCalibration = DefaultActionOnOutOfDateCalibration;
        }

        /// <summary>
        /// Replaces the interval of an existing entry, or appends a new one, then saves every
        /// interval and both actions.
        /// </summary>
        public void SetTimeInterval(AsphaltIntervalCalibrationType calibrationType, CalibrationTimeInterval timeInterval)
        {
            int index = IndexOf(calibrationType);
            if (index >= 0)
                _timeIntervals[index].TimeInterval = timeInterval;
            else
                _timeIntervals.Add(new AsphaltCalibrationTimeInterval(calibrationType, timeInterval));

            Save();
        }

        public CalibrationTimeInterval Find(AsphaltIntervalCalibrationType calibrationType)
        {
            // Returns the first matching interval, or the type's default value when no entry has
            // this calibration type.
            return _timeIntervals.Where(definition => definition.CalibrationType == calibrationType).Select(definition => definition.TimeInterval).FirstOrDefault();
        }

        public CalibrationTimeInterval Find(AsphaltCalibrationType calibrationType)
        {
            // Types that ConvertToInterval maps to Unknown match no default entry, so they get no
            // interval.
            return Find(ConvertToInterval(calibrationType));
        }

        /// <summary>
        /// Linear scan that returns the first matching position, or -1 when the type is absent.
        /// </summary>
        private int IndexOf(AsphaltIntervalCalibrationType calibrationType)
        {
            int index = -1;
            for (int i = 0; i < _timeIntervals.Count; i++)
            {
                if (_timeIntervals[i].CalibrationType == calibrationType)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Folds plate-specific calibration types onto shared geometry interval types; any case not
        /// listed stays Unknown.
        /// </summary>
        private static AsphaltIntervalCalibrationType ConvertToInterval(AsphaltCalibrationType calibrationType)
        {
            var intervalCalibrationType = AsphaltIntervalCalibrationType.Unknown;
            switch (calibrationType)
            {
                case AsphaltCalibrationType.InstrumentInertia:
                    intervalCalibrationType = AsphaltIntervalCalibrationType.InstrumentInertia;
                    break;
                case AsphaltCalibrationType.Plate8Inertia:
                case AsphaltCalibrationType.Plate25Inertia:
                    intervalCalibrationType = AsphaltIntervalCalibrationType.GeometryInertia;
                    break;
                case AsphaltCalibrationType.Plate8Friction:
                case AsphaltCalibrationType.Plate25Friction:
                    intervalCalibrationType = AsphaltIntervalCalibrationType.GeometryFriction;
                    break;
                case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
                case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
                    intervalCalibrationType = AsphaltIntervalCalibrationType.GeometryGapTemperatureCompensation;
                    break;
                case AsphaltCalibrationType.UhpZeroHeatFlow:
                    intervalCalibrationType = AsphaltIntervalCalibrationType.UhpZeroHeatFlow;
                    break;
                case AsphaltCalibrationType.TemperatureRange1:
                    intervalCalibrationType = AsphaltIntervalCalibrationType.AsphaltTemperatureRange1;
                    break;
                case AsphaltCalibrationType.TemperatureRange2:
                    intervalCalibrationType = AsphaltIntervalCalibrationType.AsphaltTemperatureRange2;
                    break;
            }
            return intervalCalibrationType;
        }

        private void LoadActions()
        {
            _actionOnNoCalibration = LoadAction(ActionOnNoCalibrationKeyName, CalibrationActions.Warn);
            _actionOnOutOfDateCalibration = LoadAction(ActionOnOutOfDateCalibrationKeyName, CalibrationActions.Warn);
        }

        /// <summary>
        /// The parse is case-sensitive, and an empty or unparsable entry yields defaultValue.
        /// </summary>
        private static CalibrationActions LoadAction(string subKeyName, CalibrationActions defaultValue)
        {
            IPreferences p = MainApp.App.Prefs;
            var action = defaultValue;
            var textEntry = (string)p.GetUserSetting(CategoryName, subKeyName, string.Empty);
            if (!string.IsNullOrEmpty(textEntry) && Enum.TryParse(textEntry, false, out CalibrationActions outAction))
            {
                action = outAction;
            }
            return action;
        }

        /// <summary>
        /// Always writes both actions, even when only one of them changed.
        /// </summary>
        public void SaveActions()
        {
            IPreferences p = MainApp.App.Prefs;
            p.SetUserSetting(CategoryName, ActionOnNoCalibrationKeyName, _actionOnNoCalibration.ToString());
            p.SetUserSetting(CategoryName, ActionOnOutOfDateCalibrationKeyName, _actionOnOutOfDateCalibration.ToString());
        }
    }
}
