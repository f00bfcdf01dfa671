/*
 * Wraps an asphalt temperature calibration handler so that a finished calibration can be printed
 * or saved as a PDF report. It also keeps each range's span, offset, start and end temperatures
 * and dates in per-instrument registry keys. Most interface members forward to LocalHandler.
 * Perform records the stored span and offset before starting, Accept records the handler's new
 * span, offset, regression and point count, and AddReportScalars puts both sets into the report.
 * While printing is on, HandlerCalibrationStateChanged holds back the accepted state change, and
 * Accept raises it itself once the report has been generated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// Wraps a standard handler with the printing stuff.
    /// </summary>
    internal class TemperatureCalibrationWrapper : AsphaltCalibrationWrapper, IAsphaltTemperatureCalibration, Reports.IReportHandler
    {
        #region Fields

        /// <summary>
        /// Handler object that gets all of the requests and fulfills them.
        /// </summary>
        private IAsphaltTemperatureCalibration LocalHandler { get; set; }

        /// <summary>
        /// Span and offset that were stored before the run, captured in Perform. They are NaN when
        /// nothing valid was stored, and AddReportScalars reports them as the old values.
        /// </summary>
        private double OldSpan { get; set; }

        private double OldOffset { get; set; }

        /// <summary>
        /// New span and offset copied from the handler in Accept before it accepts.
        /// AddReportScalars reads these fields rather than the live handler.
        /// </summary>
        private double NewSpan { get; set; }

        private double NewOffset { get; set; }

        /// <summary>
        /// Correlation from the curve fit, captured in Accept. It is reported only when
        /// ReportNumberOfPoints is above two and the run is not a check.
        /// </summary>
        private double ReportRegression { get; set; }

        /// <summary>
        /// Point count captured in Accept. It drives the correlation rule in AddReportScalars: for
        /// example, 3 points shows the correlation, while 2 points blanks it.
        /// </summary>
        private int ReportNumberOfPoints { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// Forwarded straight to the handler, so reading or writing it throws if LocalHandler is
        /// null.
        /// </summary>
        public bool VerifyingTemperature
        {
            get
            {
                return LocalHandler.VerifyingTemperature;
            }
            set
            {
                LocalHandler.VerifyingTemperature = value;
            }
        }

        public bool CheckingTemperature
        {
            get
            {
                return LocalHandler.CheckingTemperature;
            }
        }

        /// <summary>
        /// The handler is passed both to the base class and to LocalHandler, so CalibrationHandler
        /// and LocalHandler refer to the same object.
        /// </summary>
        public TemperatureCalibrationWrapper(IAsphaltTemperatureCalibration calibrationHandler, AsphaltCalibrationType calibrationType)
            : base(calibrationHandler, calibrationType)
        {
            // Must be assigned first, because CopyThermistorParameters and the loading below all
            // write into LocalHandler.ScalarPool.
            LocalHandler = calibrationHandler;

            // Pushes the thermistor coefficients and kit flags from the application configuration
            // into the handler's scalars before any stored settings are applied.
            CopyThermistorParameters();

            // Load the previous settings
            SpanAndOffsetType rangeType = GetRangeTypeFromCalibrationType(calibrationType);
            // When LoadSpanAndOffset fails, the old-span and old-offset scalars keep whatever
            // values they already held.
            double span, offset;
            // Succeeds only if both values parse and, for the two temperature ranges, a
            // calibration date is also stored.
            if (LoadSpanAndOffset(LocalHandler.Instrument, rangeType, out span, out offset))
            {
                ((SuperValue)LocalHandler.ScalarPool[AsphaltScalarIds.AsphaltOldTemperatureSpan]).SetNumericValue(span);
                ((SuperValue)LocalHandler.ScalarPool[AsphaltScalarIds.AsphaltOldTemperatureOffset]).SetNumericValue(offset);
            }

            // Runs after the span and offset are loaded, so the range's previously saved handler
            // settings are applied last.
            ManualAsphaltTemperatureCalibrationHandler.LoadPreviousSettingsForRange(rangeType, LocalHandler);
        }

        #endregion

        #region IAsphaltTemperatureCalibration Members

        /// <summary>
        /// Forwarded result file; GetReportPage reads the same file through the handler's base type
        /// for the verify and check pages.
        /// </summary>
        public ResultsFileAr ResultsFile
        {
            get { return LocalHandler.ResultsFile; }
        }

        #endregion

        #region BaseCalibration Members

        /// <summary>
        /// The user is prompted only in the five listed sub-states; with no handler it is always
        /// false.
        /// </summary>
        public override bool DoPromptUser
        {
            get
            {
                return LocalHandler != null && (
                    LocalHandler.SubState == AsphaltTemperatureCalibrationSubState.RangeConfiguration ||
                    LocalHandler.SubState == AsphaltTemperatureCalibrationSubState.SystemConfiguration ||
                    LocalHandler.SubState == AsphaltTemperatureCalibrationSubState.CalibrationCheckComplete ||
                    LocalHandler.SubState == AsphaltTemperatureCalibrationSubState.Calibration ||
                    LocalHandler.SubState == AsphaltTemperatureCalibrationSubState.InstrumentCheck);
            }
        }

        /// <summary>
        /// Total number of minutes.
        /// </summary>
        public override int TotalTime
        {
            // Is zero unless a calibration is running and a handler exists; otherwise it is the
            // handler's TimeEstimate.
            get
            {
                // Unlike RemainingTime, this is gated on IsCalibrating, so the two can differ when
                // no calibration is running.
                return (IsCalibrating && CalibrationHandler != null) ? TimeEstimate : 0;
            }
        }

        /// <summary>
        /// Time remaining in seconds.
        /// </summary>
        public override int RemainingTime
        {
            // Worked examples with an estimate of 600: TimeTaken 250 gives 350, TimeTaken 700 is
            // clamped to 0, and TimeTaken 0 leaves 600.
            get
            {
                // We will return TotalTime if we have an error in our calculations.
                int totalTime = TimeEstimate;
                // Starting from the full estimate means a zero or negative estimate, or no time
                // taken yet, returns the estimate unchanged.
                int remainingTime = totalTime;
                if (totalTime > 0)
                {
                    int timeTaken = TimeTaken;
                    // A TimeTaken of zero or below is treated as "not started", and the full
                    // estimate is kept.
                    if (timeTaken > 0)
                    {
                        if (timeTaken <= totalTime)
                        {
                            remainingTime = totalTime - timeTaken;
                        }
                        else
                        {
                            remainingTime = 0;
                        }
                    }
                }
                return remainingTime;
            }
        }

        /// <summary>
        /// Stays false while Accept is completing, so the wrapper does not report idle during
        /// report generation even if the handler already is.
        /// </summary>
        public override bool IsIdle
        {
            get
            {
                return CalibrationHandler.IsIdle && !IsCompleting;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Get the default span value.
        /// </summary>
        public static double DefaultSpanValue
        {
            // Read from the scalar definition's default for the old-span scalar; see
            // GetDefaultScalarValue for the fallback to 0.
            get
            {
                return GetDefaultScalarValue(AsphaltScalarIds.AsphaltOldTemperatureSpan);
            }
        }

        /// <summary>
        /// Get the default offset value.
        /// </summary>
        public static double DefaultOffsetValue
        {
            get
            {
                return GetDefaultScalarValue(AsphaltScalarIds.AsphaltOldTemperatureOffset);
            }
        }

        /// <summary>
        /// Save the span and the offset to a location.
        /// </summary>
        /// <param name="instrumentAr">Instrument.</param>
        /// <param name="rangeType">Temperature range type.</param>
        /// <param name="span">Span value.</param>
        /// <param name="offset">Offset value.</param>
        /// <param name="minTemperature">min temperature in newValues.</param>
        /// <param name="maxTemperature">max temperature in newValues.</param>
        /// <param name="newValues">
        /// True if these are new values.
        /// False if we should preserve the existing start and end temperatures.
        /// </param>
        public static DateTime SaveSpanAndOffset(IInstrumentAr instrumentAr, SpanAndOffsetType rangeType, double span, double offset,
            double minTemperature = double.NaN, double maxTemperature = double.NaN, bool newValues = true)
        {
            // Captured once, so the returned value is the same timestamp that is written as the
            // calibration or verification date.
            var calculatedDate = DateTime.Now;

            try
            {
                // Zero-heat-flow values are not written here; for that type the method writes
                // nothing and still returns the current time.
                if (rangeType != SpanAndOffsetType.UhpZeroheatFlow)
                {
                    // The using covers the following if statement, which disposes the range key
                    // after writing. Values are written as invariant-culture strings so
                    // GetDoubleValue can parse them back regardless of the user's locale.
                    using (RegistryKey rangeKey = GetRangeKey(instrumentAr, rangeType))

                    if (rangeKey != null)
                    {
                        //Get the start and end temperatures
                        if (!double.IsNaN(minTemperature) && !double.IsNaN(maxTemperature))
                        {
                            // Start and end are written only when both are given. When either is
                            // NaN, the previously stored range is left untouched.
                            rangeKey.SetValue("StartTemperature", minTemperature.ToString(CultureInfo.InvariantCulture));
                            rangeKey.SetValue("EndTemperature", maxTemperature.ToString(CultureInfo.InvariantCulture));
                        }

                        //Save the span and offset values.
                        rangeKey.SetValue("Span", span.ToString(CultureInfo.InvariantCulture));
                        rangeKey.SetValue("Offset", offset.ToString(CultureInfo.InvariantCulture));
                        // newValues selects which date is stamped: true writes CalibrationDate and
                        // false writes VerificationDate. The other date is left as it was.
                        if (newValues)
                        {
                            rangeKey.SetValue("CalibrationDate", calculatedDate.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            rangeKey.SetValue("VerificationDate", calculatedDate.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed save returns DateTime.MinValue, which callers can tell apart from a
                // real timestamp.
                calculatedDate = DateTime.MinValue;

                // The failure is reported without a dialog, using a message that depends on
                // whether the target was the zero-heat-flow type or a numbered range.
                if (rangeType == SpanAndOffsetType.UhpZeroheatFlow)
                {
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34017, Properties.Resources.FailedSaveUhpSpanAndOffset, ex);
                }
                else
                {
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34012, String.Format(CultureInfo.CurrentCulture, Properties.Resources.FailedSaveTemperatureSpanAndOffset, GetRangeNumberFromRangeType(rangeType)), ex);
                }

            }

            return calculatedDate;
        }

        /// <summary>
        /// Load the span and the offset from a location.
        /// </summary>
        /// <param name="instrumentAr">Instrument.</param>
        /// <param name="rangeType">Temperature range type.</param>
        /// <param name="span">Span value.</param>
        /// <param name="offset">Offset value.</param>
        public static bool LoadSpanAndOffset(IInstrumentAr instrumentAr, SpanAndOffsetType rangeType, out double span, out double offset)
        {
            // NaN is the "not found" marker for both outputs; it stays in place if the key is
            // absent or a value fails to parse.
            span = offset = double.NaN;
            DateTime calculatedDate = DateTime.MinValue;

            try
            {
                // Zero-heat-flow values come from the instrument's own settings, not the registry.
                // If the instrument does not implement IArInstrumentSettings, both outputs stay
                // NaN.
                if (rangeType == SpanAndOffsetType.UhpZeroheatFlow)
                {
                    var instrumentSettings = instrumentAr as IArInstrumentSettings;
                    if (instrumentSettings != null)
                    {
                        calculatedDate = instrumentSettings.UhpZeroHeatFlowCalibrationDate;
                        span = instrumentSettings.UhpZeroHeatFlowGradientSpan;
                        offset = instrumentSettings.UhpZeroHeatFlowGradientOffset;
                    }
                }
                else
                {
                    // For the two ranges, the span, offset and calibration date are read from the
                    // same key that SaveSpanAndOffset writes.
                    using (RegistryKey rangeKey = GetRangeKey(instrumentAr, rangeType))

                    if (rangeKey != null)
                    {
                        //Get the span
                        span = GetDoubleValue("Span", rangeKey);
                        offset = GetDoubleValue("Offset", rangeKey);

                        //Get the calibration date
                        calculatedDate = LoadCalibrationDate(rangeKey);
                    }
                }
            }

            catch (Exception ex)
            {
                if (rangeType == SpanAndOffsetType.UhpZeroheatFlow)
                {
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34018, Properties.Resources.FailedLoadUhpSpanAndOffset, ex);
                }
                else
                {
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34013, String.Format(CultureInfo.CurrentCulture, Properties.Resources.FailedLoadTemperatureSpanAndOffset, GetRangeNumberFromRangeType(rangeType)), ex);
                }
            }

            // Example for range 1: Span "1.02" and Offset "-0.5" with an empty CalibrationDate
            // returns false. With a parseable date it returns true. Zero-heat-flow needs no date.
            return !double.IsNaN(span) && !double.IsNaN(offset) && (calculatedDate != DateTime.MinValue || rangeType == SpanAndOffsetType.UhpZeroheatFlow);
        }

        /// <summary>
        /// Load the temperature range from a location.
        /// </summary>
        /// <param name="instrumentAr">Instrument.</param>
        /// <param name="rangeType">Temperature range type.</param>
        /// <param name="minTemperature">min temperature in calibration range.</param>
        /// <param name="maxTemperature">max temperature in calibration range.</param>
        public static bool LoadTemperatureRange(IInstrumentAr instrumentAr, SpanAndOffsetType rangeType, out double minTemperature, out double maxTemperature)
        {
            // Both stay NaN unless the key exists and both strings parse; a cleared range holds
            // empty strings and so yields NaN.
            minTemperature = double.NaN;
            maxTemperature = double.NaN;

            try
            {

                // The key is looked up for any range type, including zero-heat-flow, whose key
                // name is UhpZeroHeatFlow.
                using (RegistryKey rangeKey = GetRangeKey(instrumentAr, rangeType))

                if (rangeKey != null)
                {
                    //Get the start and end temperatures
                    minTemperature = GetDoubleValue("StartTemperature", rangeKey);
                    maxTemperature = GetDoubleValue("EndTemperature", rangeKey);
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34014, String.Format(CultureInfo.CurrentCulture, Properties.Resources.FailedLoadTemperatureCalibrationRange, GetRangeNumberFromRangeType(rangeType)), ex);
            }
            // True only when both ends parse; one valid end alone counts as no stored range.
            return !double.IsNaN(minTemperature) && !double.IsNaN(maxTemperature);
        }

        /// <summary>
        /// Load the calibration date from a location.
        /// </summary>
        /// <param name="instrumentAr">Instrument.</param>
        /// <param name="rangeType">Temperature range type.</param>
        /// <param name="dateCalibrated">Date calibrated.</param>
        /// <returns>True if loading was successful.</returns>
        public static bool LoadCalibrationDate(IInstrumentAr instrumentAr, SpanAndOffsetType rangeType, out DateTime dateCalibrated)
        {
            // MinValue doubles as the "no date" marker and is what the return check tests against.
            dateCalibrated = DateTime.MinValue;

            try
            {
                using (RegistryKey rangeKey = GetRangeKey(instrumentAr, rangeType))
                if (rangeKey != null)
                {
                    dateCalibrated = LoadCalibrationDate(rangeKey);
                }
            }
            catch (Exception ex)
            {
                if (rangeType == SpanAndOffsetType.UhpZeroheatFlow)
                {
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34019, Properties.Resources.FailedLoadUhpCalibrationDate, ex);
                }
                else
                {
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34015, String.Format(CultureInfo.CurrentCulture, Properties.Resources.FailedLoadTemperatureCalibrationDate, GetRangeNumberFromRangeType(rangeType)), ex);
                }
            }

            // Exceptions are reported and swallowed, so a failure looks the same to the caller as
            // a missing date.
            return dateCalibrated != DateTime.MinValue;
        }

        /// <summary>
        /// Load the verification date from a location.
        /// </summary>
        /// <param name="instrumentAr">Instrument.</param>
        /// <param name="rangeType">Temperature range type.</param>
        /// <param name="dateCalibrated">Date calibrated.</param>
        /// <returns>True if loading was successful.</returns>
        public static bool LoadVerificationDate(IInstrumentAr instrumentAr, SpanAndOffsetType rangeType, out DateTime dateCalibrated)
        {
            // Same lookup as LoadCalibrationDate, but it reads the VerificationDate value that
            // SaveSpanAndOffset stamps when newValues is false.
            dateCalibrated = DateTime.MinValue;

            try
            {
                using (RegistryKey rangeKey = GetRangeKey(instrumentAr, rangeType))
                if (rangeKey != null)
                {
                    dateCalibrated = LoadVerificationDate(rangeKey);
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34015, String.Format(CultureInfo.CurrentCulture, Properties.Resources.FailedLoadTemperatureCalibrationDate, GetRangeNumberFromRangeType(rangeType)), ex);
            }

            return dateCalibrated != DateTime.MinValue;
        }

        /// <summary>
        /// Get the SpanAndOffsetType from the AsphaltCalibrationType.
        /// </summary>
        /// <param name="calibrationType">Calibration type.</param>
        /// <returns>Returns the SpanAndOffsetType.</returns>
        public static SpanAndOffsetType GetRangeTypeFromCalibrationType(AsphaltCalibrationType calibrationType)
        {
            // Maps a calibration type to the registry range it uses. Check and verify runs share
            // the key of the range they belong to.
            switch (calibrationType)
            {
                case AsphaltCalibrationType.UhpZeroHeatFlow:
                    return SpanAndOffsetType.UhpZeroheatFlow;
                case AsphaltCalibrationType.TemperatureRange2:
                case AsphaltCalibrationType.TemperatureCheckRange2:
                case AsphaltCalibrationType.TemperatureVerifyRange2:
                    return SpanAndOffsetType.TemperatureRange2;
                // Every type not listed above, including the range 1 check and verify types, falls
                // back to range 1.
                default:
                    return SpanAndOffsetType.TemperatureRange1;
            }
        }

        /// <summary>
        /// Get the range number from the SpanAndOffsetType.
        /// </summary>
        public static int GetRangeNumberFromRangeType(SpanAndOffsetType rangeType)
        {
            // Only TemperatureRange2 maps to 2; range 1 and zero-heat-flow both give 1.
            return rangeType == SpanAndOffsetType.TemperatureRange2 ? 2 : 1;
        }

        /// <summary>
        /// Get the range number from the calibration type.
        /// </summary>
        public static int GetRangeNumberFromCalibrationType(AsphaltCalibrationType calibrationType)
        {
            return GetRangeNumberFromRangeType(GetRangeTypeFromCalibrationType(calibrationType));
        }

        /// <summary>
        /// Get the if we are checking temperature.
        /// </summary>
        public static bool GetIsTemperatureCheckFromCalibrationType(AsphaltCalibrationType calibrationType)
        {
            // True only for the two check types; AddReportScalars uses it to leave the correlation
            // off check reports.
            return calibrationType == AsphaltCalibrationType.TemperatureCheckRange1 || calibrationType == AsphaltCalibrationType.TemperatureCheckRange2;
        }

        /// <summary>
        /// Get the if we are verifying temperature.
        /// </summary>
        public static bool GetIsTemperatureVerifyFromCalibrationType(AsphaltCalibrationType calibrationType)
        {
            return calibrationType == AsphaltCalibrationType.TemperatureVerifyRange1 || calibrationType == AsphaltCalibrationType.TemperatureVerifyRange2;
        }

        /// <summary>
        /// Read directly from the application configuration on every access, so it follows
        /// configuration changes without caching.
        /// </summary>
        public static bool UseAutoAsphaltCalibrationKit
        {
            get
            {
                return AsphaltApp.Instance.Configuration.GetConfigurationBooleanValue(AsphaltScalarIds.AsphaltUseAutoCalibrationKit);
            }
        }

        /// <summary>
        /// Format the temperature range.
        /// </summary>
        /// <param name="rangeType">The temperature range type.</param>
        /// <param name="instrument">The instrument.</param>
        /// <returns>Returns the formatted temperature range.</returns>
        public static string FormatTemperatureRange(SpanAndOffsetType rangeType, IInstrumentAr instrument)
        {
            // Returns an empty string when either end of the stored range is missing or
            // unparseable.
            double rangeStart;
            double rangeEnd;
            if (LoadTemperatureRange(instrument, rangeType, out rangeStart, out rangeEnd))
            {
                return FormatTemperatureRange(rangeStart, rangeEnd);
            }
            return string.Empty;
        }

        /// <summary>
        /// Format the temperature range.
        /// </summary>
        /// <param name="startTemperature">The start temperature.</param>
        /// <param name="endTemperature">The end temperature.</param>
        /// <returns>Formatted temperature range.</returns>
        public static string FormatTemperatureRange(double startTemperature, double endTemperature)
        {
            // Use values only for start temperature since it is assume the units is the same as end temperature and
            // we want to give them the value in the correct format.
            string startTempFormat = AsphaltVariableSupport.Instance.FormatValueOnly(startTemperature, AsphaltScalarIds.AsphaltTestTemperature);
            // Get the units from the value.
            string endTempFormat = AsphaltVariableSupport.Instance.FormatValueAndUnits(endTemperature, AsphaltScalarIds.AsphaltTestTemperature);
            // The start is formatted as value only and the end as value with units, giving "start
            // - end" with units shown once.
            return string.Format(CultureInfo.CurrentCulture, "{0} - {1}", startTempFormat, endTempFormat);
        }

        /// <summary>
        /// Save the user values to the instrument.
        /// </summary>
        /// <param name="instrumentAr">The instrument.</param>
        /// <param name="rangeType">The range type.</param>
        public void SaveUserValues(IInstrumentAr instrumentAr, SpanAndOffsetType rangeType)
        {
            // Without a handler or scalar pool the call does nothing, so neither the save nor the
            // ScalarsSaved event happens.
            if (LocalHandler != null && LocalHandler.ScalarPool != null)
            {
                // Assigning Span and Offset pushes the old-span and old-offset scalar values into
                // the handler before they are saved.
                Span = ((SuperValue)LocalHandler.ScalarPool[AsphaltScalarIds.AsphaltOldTemperatureSpan]).GetDouble();
                Offset = ((SuperValue)LocalHandler.ScalarPool[AsphaltScalarIds.AsphaltOldTemperatureOffset]).GetDouble();

                // The start and end temperatures come from the handler. newValues is left at its
                // default of true, so this stamps CalibrationDate.
                SaveSpanAndOffset(instrumentAr, rangeType, Span, Offset, StartTemperature, EndTemperature);
                // Raised only after the registry write is attempted; a failed save is reported but
                // does not stop the event.
                RaiseScalarsSavedEvent();
            }
        }

        /// <summary>
        /// Clear the calibration.
        /// </summary>
        /// <param name="instrumentAr">The instrument.</param>
        /// <param name="rangeType">The type.</param>
        /// <param name="scalarPool">The scalars to reset to their defaults.</param>
        public static void ClearCalibration(IInstrumentAr instrumentAr, SpanAndOffsetType rangeType, ScalarPool scalarPool)
        {
            // Clears by writing empty strings rather than deleting values. Every loader treats an
            // empty string as missing: the double values become NaN and the dates become MinValue.
            try
            {
                using (RegistryKey rangeKey = GetRangeKey(instrumentAr, rangeType))
                if (rangeKey != null)
                {
                    // VerificationDate is not among the values written here, so it keeps its
                    // stored value.
                    rangeKey.SetValue("StartTemperature", string.Empty);
                    rangeKey.SetValue("EndTemperature", string.Empty);
                    rangeKey.SetValue("Span", string.Empty);
                    rangeKey.SetValue("Offset", string.Empty);
                    rangeKey.SetValue("CalibrationDate", string.Empty);

                    // Set the scalar values to their defaults.
                    SetScalarValueToDefault(AsphaltScalarIds.AsphaltOldTemperatureSpan, scalarPool);
                    // The scalars are reset only when the key was opened, so if the key lookup
                    // fails they keep their current values.
                    SetScalarValueToDefault(AsphaltScalarIds.AsphaltOldTemperatureOffset, scalarPool);
                }
            }
            catch (Exception e)
            {
                if (rangeType == SpanAndOffsetType.UhpZeroheatFlow)
                {
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34020, Properties.Resources.FailedClearUhpCalibration, e);
                }
                else
                {
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34016, String.Format(CultureInfo.CurrentCulture, Properties.Resources.FailedClearTemperatureCalibration, GetRangeNumberFromRangeType(rangeType)), e);
                }
            }
        }

        /// <summary>
        /// Uses the definition's default value as stored; if the scalar has no definition, it falls
        /// back to 0.
        /// </summary>
        public static void SetScalarValueToDefault(Guid scalarId, ScalarPool scalarPool)
        {
            // This throws if scalarPool is null or the cast fails; the ClearCalibration catch
            // turns that into a notification.
            ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            if (scalarDefinition != null)
            {
                ((SuperValue)scalarPool[scalarId]).SetValue(scalarDefinition.DefaultValue);
            }
            else
            {
                ((SuperValue)scalarPool[scalarId]).SetNumericValue(0);
            }
        }

        /// <summary>
        /// Parses the definition's default string with invariant culture and NumberStyles.Any. For
        /// example, "1.0" gives 1.0, while an unparsable string or a missing definition gives 0.
        /// </summary>
        public static double GetDefaultScalarValue(Guid scalarId)
        {
            ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            double defaultValue;
            if (scalarDefinition != null && double.TryParse(scalarDefinition.DefaultValue, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out defaultValue))
            {
                return defaultValue;
            }

            return 0;
        }


        /// <summary>
        /// Instance form of ClearCalibration that resets the defaults in this handler's own scalar
        /// pool.
        /// </summary>
        public void ClearCalibration(IInstrumentAr instrumentAr, SpanAndOffsetType rangeType)
        {
            ClearCalibration(instrumentAr, rangeType, LocalHandler.ScalarPool);
        }

        /// <summary>
        /// Clears any earlier failure reason, records the stored span and offset for the report,
        /// prepares the temperature system and only then starts the handler.
        /// </summary>
        public override void Perform()
        {
            LocalFailReason = ActualCommsError.NoError;

            // Get the old values and save them so we can make sure and print them in the printout.
            double span, offset;
            // The load result is ignored; when nothing valid is stored, OldSpan and OldOffset
            // simply hold NaN or the partially read values.
            var rangeType = GetRangeTypeFromCalibrationType(CalibrationType);
            LoadSpanAndOffset(Instrument, rangeType, out span, out offset);
            OldSpan = span;
            OldOffset = offset;

            // If the temperature system fails to initialise, the handler is never started, and the
            // handler's settings are not saved for the range.
            if (InitializeTemperatureSystem().IsNoError)
            {
                IsCompleting = false;
                // The handler's current settings are saved for the range before the run starts, so
                // LoadPreviousSettingsForRange can restore them next time.
                ManualAsphaltTemperatureCalibrationHandler.SaveSettingsForRange(rangeType, LocalHandler);

                CalibrationHandler.Perform();
            }
        }

        /// <summary>
        /// Captures the report values, accepts through the handler, and when printing is on and the
        /// accept succeeded, generates the report and then raises the accepted state change that
        /// HandlerCalibrationStateChanged held back.
        /// </summary>
        public override void Accept()
        {
            try
            {

                // IsCompleting keeps IsIdle false while the accept and report run; IsPrintComplete
                // is reset so it is true only after a report is produced.
                IsCompleting = true;
                IsPrintComplete = false;

                // Save the report scalars before we end.
                ReportNumberOfPoints = LocalHandler.NumberOfPoints;
                // Read before CalibrationHandler.Accept, so the report reflects the values at the
                // moment of acceptance.
                NewSpan = LocalHandler.Span;
                NewOffset = LocalHandler.Offset;
                ReportRegression = LocalHandler.NewRegression;

                // If Accept throws, the finally block still clears IsCompleting and the exception
                // carries on to the caller.
                CalibrationHandler.Accept();
                // We need to print here.

                if ((CalibrationHandler.FailReason.IsNoError ) && DoPrint)
                {
                    // Runs on the calling thread, so the accepted state change below waits until
                    // GenerateReport returns.
                    GenerateReport();

                    IsPrintComplete = true;
                    IsCompleting = false;

                    // Raise the event like we are done waiting for the printing to complete.
                    base.HandlerCalibrationStateChanged(this, new CalibrationStateChangedEventArgs(CalibratingState.AbouttoAccept, CalibratingState.UnInitialized));
                }
            }
            finally
            {
                // Clears the flag on every path, including a failed accept or a report that
                // throws.
                IsCompleting = false;
            }
        }

        /// <summary>
        /// Forwards every state change except AbouttoAccept to UnInitialized while DoPrint is set.
        /// That one transition is swallowed, and Accept raises it with this as sender after the
        /// report.
        /// </summary>
        protected override void HandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // We don't want to bubble up the Accepted state change until we print the report.
            if (e.OldState == CalibratingState.AbouttoAccept && e.NewState == CalibratingState.UnInitialized && DoPrint)
            {
                // If Accept's FailReason is an error, Accept does not re-raise this transition, so
                // listeners do not receive it.
                return;
            }

            base.HandlerCalibrationStateChanged(sender, e);
        }

        public AsphaltTemperatureCalibrationSubState SubState
        {
            get
            {
                return LocalHandler.SubState;
            }
        }

        public IZeroGapHandler ZeroGapHandler
        {
            get
            {
                return LocalHandler.ZeroGapHandler;
            }
        }

        public bool DoPrintResults
        {
            get
            {
                return LocalHandler.DoPrintResults;
            }
            set
            {
                LocalHandler.DoPrintResults = value;
            }
        }

        public double StartTemperature
        {
            get
            {
                return LocalHandler.StartTemperature;
            }
        }

        public double EndTemperature
        {
            get
            {
                return LocalHandler.EndTemperature;
            }
        }

        /// <summary>
        /// The getter returns NaN when there is no handler or scalar pool. The setter needs only
        /// the handler and silently ignores the value without one.
        /// </summary>
        public double Span
        {
            get
            {
                return (LocalHandler != null && LocalHandler.ScalarPool != null) ? LocalHandler.Span : double.NaN;
            }
            set
            {
                if (LocalHandler != null)
                {
                    LocalHandler.Span = value;
                }

            }
        }

        public double Offset
        {
            get
            {
                return (LocalHandler != null && LocalHandler.ScalarPool != null) ? LocalHandler.Offset : double.NaN;
            }
            set
            {
                if (LocalHandler != null)
                {
                    LocalHandler.Offset = value;
                }
            }
        }

        /// <summary>
        /// For oscilatory temperature calibration, it is the correlation after the curve fit.
        /// </summary>
        public double NewRegression
        {
            get
            {
                return (LocalHandler != null && LocalHandler.ScalarPool != null) ? LocalHandler.NewRegression : double.NaN;
            }
        }

        /// <summary>
        /// Number of points.
        /// </summary>
        public int NumberOfPoints
        {
            get
            {
                // Returns 0 rather than throwing when the handler or scalar pool is missing, in
                // line with Span, Offset and NewRegression.
                return (LocalHandler != null && LocalHandler.ScalarPool != null) ? LocalHandler.NumberOfPoints : 0;
            }
        }

        public bool DoSetGapBeforeZeroGap
        {
            get
            {
                return LocalHandler.DoSetGapBeforeZeroGap;
            }
            set
            {
                LocalHandler.DoSetGapBeforeZeroGap = value;
            }
        }

        public bool DoAllowContinue
        {
            get
            {
                return LocalHandler.DoAllowContinue;
            }
        }

        public bool DoAllowYesNo
        {
            get
            {
                return LocalHandler.DoAllowYesNo;
            }
        }

        public bool DoSaveSettings
        {
            get
            {
                return LocalHandler.DoSaveSettings;
            }
        }

        public System.DateTime TimePointStarted
        {
            get
            {
                return LocalHandler.TimePointStarted;
            }
        }

        public double TimePerPoint
        {
            get
            {
                return LocalHandler.TimePerPoint;
            }
        }

        public bool CalibrationAccepted
        {
            get
            {
                return LocalHandler.CalibrationAccepted;
            }
        }

        public bool CalibrationRejected
        {
            get
            {
                return LocalHandler.CalibrationRejected;
            }
        }

        /// <summary>
        /// Unlike most forwarded members, this one tolerates a null handler and returns false.
        /// </summary>
        public bool CanRun
        {
            get
            {
                return LocalHandler != null && LocalHandler.CanRun;
            }
        }

        public void SetNotificationSettings(string notificationMessage, ushort notificationNumber)
        {
            LocalHandler.SetNotificationSettings(notificationMessage, notificationNumber);
        }

        /// <summary>
        /// Used as the estimate by both TotalTime and RemainingTime.
        /// </summary>
        public int TimeEstimate
        {
            get
            {
                return LocalHandler.TimeEstimate;
            }
        }

        public int TimeTaken
        {
            get
            {
                return LocalHandler.TimeTaken;
            }
        }

        #endregion

        #region IReportHandler Members

        /// <summary>
        /// How many pages we want to let the report class know about.
        /// </summary>
        /// <returns>How many pages.</returns>
        public int GetReportPageCount()
        {
            // The report is always a single page, and GetDoShowReportPage accepts only index 0.
            return 1;
        }

        /// <summary>
        /// Is this page important to the report?
        /// </summary>
        /// <param name="index">Index of desired page.</param>
        /// <param name="reportScalars">Scalars.</param>
        /// <returns>Should or shouldn't show.</returns>
        public bool GetDoShowReportPage(int index, ScalarHelper reportScalars)
        {
            return index == 0;
        }

        /// <summary>
        /// Get the report page to include into the report.
        /// </summary>
        /// <param name="index">Page index taken from GetDoShowPage.</param>
        /// <param name="pageIndex">Which page on continued index the request represents.</param>
        /// <param name="pageSize">Page size given by the report class.</param>
        /// <param name="reportScalars">Scalars used on any page we print.</param>
        /// <param name="dpiX">Printing dpi X.</param>
        /// <param name="dpiY">Printing dpi Y.</param>
        /// <param name="heading">The heading to use in the printout.</param>
        /// <param name="errorMessage">errors that should be reported to the user.</param>
        /// <returns>The panel that shall be put into the report.  If null, then no page is added.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Objects are pass into the report.")]
        public Panel GetReportPage(int index, int pageIndex, Size pageSize, ScalarHelper reportScalars, int dpiX, int dpiY, out string heading, out string errorMessage)
        {
            // Start with good values.
            errorMessage = String.Empty;

            //Get the report.
            Grid topLevel;
            // The flags are read through the handler's base type. If the handler is not of that
            // type, the plain calibration page is used.
            var calibrationHandlerBase = CalibrationHandler as AsphaltTemperatureCalibrationHandlerBase;
            // Verification is tested before checking, so a handler with both flags set produces
            // the verify page.
            if (calibrationHandlerBase != null && calibrationHandlerBase.VerifyingTemperature)
            {
                heading = Properties.Resources.TemperatureVerifyReportHeading;
                var reportPage = new Reports.TemperatureVerifyReportPage(calibrationHandlerBase.ResultsFile);
                // The grid is detached from the page's panel, because a WPF element can have only
                // one logical parent and the report must host it.
                topLevel = reportPage.TopLevel;

                //Removing the stuff we are going to report on.
                reportPage.TopLevelPanel.Children.Remove(topLevel);
            }
            else if (calibrationHandlerBase != null && calibrationHandlerBase.CheckingTemperature)
            {
                heading = Properties.Resources.TemperatureCheckReportHeading;
                var reportPage = new Reports.TemperatureCheckingReportPage(calibrationHandlerBase.ResultsFile);
                topLevel = reportPage.TopLevel;

                //Removing the stuff we are going to report on.
                reportPage.TopLevelPanel.Children.Remove(topLevel);
            }
            else
            {
                heading = Properties.Resources.TemperatureCalibrationReportHeading;
                // The plain calibration page is built without a results file, unlike the verify
                // and check pages.
                Reports.TemperatureReportPage reportPage = new Reports.TemperatureReportPage();
                topLevel = reportPage.TopLevel;

                //Removing the stuff we are going to report on.
                reportPage.TopLevelPanel.Children.Remove(topLevel);
            }

            // Always a detached grid from one of the three pages; this method never returns null.
            return topLevel;
        }

        /// <summary>
        /// How many pages we want to let the report class know about.
        /// </summary>
        /// <param name="index">Index of desired page.</param>
        /// <param name="reportScalars">Scalars.</param>
        /// <returns>How many pages.</returns>
        public int GetReportPageCount(int index, ScalarHelper reportScalars)
        {
            // Overload that ignores its arguments and reports one page, matching the parameterless
            // GetReportPageCount.
            return 1;
        }

        /// <summary>
        /// All writes happen inside one transaction on the report scalar pool. The range, dates,
        /// old and new span and offset, point count and correlation all come from fields captured
        /// in Perform and Accept or from the registry.
        /// </summary>
        public void AddReportScalars(ScalarHelper scalars, List<IResultsDoc> resultsFiles = null)
        {
            // Add the specific report scalars.
            using (Transaction.On(scalars.ScalarPool))
            {
                // Map the save scalars to the report scalars.

                scalars.SetString(AsphaltScalarIds.AsphaltTemperatureRangeCalibrated, FormatTemperatureRange(GetRangeTypeFromCalibrationType(CalibrationType), Instrument));
                // Empty string if no start and end temperatures are stored for the range.
                scalars.SetInt(AsphaltScalarIds.AsphaltTemperatureCount, ReportNumberOfPoints);


                DateTime calculatedDate;
                // The result flag is ignored; a missing or unreadable date leaves MinValue.
                LoadCalibrationDate(Instrument, GetRangeTypeFromCalibrationType(CalibrationType), out calculatedDate);
                // Stores the date as ticks in a double. The verification date has its own scalar,
                // which the verify report shows. A missing date is stored as the ticks of
                // DateTime.MinValue, that is 0.
                scalars.SetDouble(AsphaltScalarIds.AsphaltTemperatureRangeCalibrationDate, calculatedDate.Ticks);

                DateTime verificationDate;
                LoadVerificationDate(Instrument, GetRangeTypeFromCalibrationType(CalibrationType), out verificationDate);
                // Missing verification dates are also stored as 0 ticks, so the verify report can
                // tell an unverified range apart.
                scalars.SetDouble(AsphaltScalarIds.AsphaltTemperatureRangeVerificationDate, verificationDate.Ticks);

                // NaN here means nothing valid was stored before the run.
                scalars.SetDouble(AsphaltScalarIds.AsphaltOldTemperatureSpan, OldSpan);
                scalars.SetDouble(AsphaltScalarIds.AsphaltOldTemperatureOffset, OldOffset);

                scalars.SetDouble(AsphaltScalarIds.AsphaltNewTemperatureSpan, NewSpan);
                scalars.SetDouble(AsphaltScalarIds.AsphaltNewTemperatureOffset, NewOffset);

                // Correlation needs more than two points and is not shown for check runs. When it
                // is left off, both the prompt and the value are set to empty strings.
                if (ReportNumberOfPoints > 2 && !GetIsTemperatureCheckFromCalibrationType(CalibrationType))
                {
                    scalars.SetString(AsphaltScalarIds.AsphaltSpanOffsetCorrelationPrompt, Properties.Resources.CorrelationCoefficient);
                    scalars.SetString(AsphaltScalarIds.AsphaltSpanOffsetCorrelation, DoubleFormatter.Format(ReportRegression, DoubleFormatter.DoubleFormat.StandardNotation, 6, 3, CultureInfo.CurrentCulture, false));
                }
                else
                {
                    scalars.SetString(AsphaltScalarIds.AsphaltSpanOffsetCorrelationPrompt, String.Empty);
                    scalars.SetString(AsphaltScalarIds.AsphaltSpanOffsetCorrelation, String.Empty);
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads a registry value as a string and parses it with invariant culture. A missing
        /// value, empty string or bad text all give NaN.
        /// </summary>
        private static double GetDoubleValue([Localizable(false)] string valueName, RegistryKey rangeKey)
        {
            double returnValue;
            // The cast to string throws if the value was stored as a non-string type; that
            // exception goes to the caller's catch.
            if (!double.TryParse((string)rangeKey.GetValue(valueName),
                    System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out returnValue))
            {
                returnValue = double.NaN;
            }
            return returnValue;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "CalroVex.Utils.MainApp.App.Prefs.GetUserKey(System.String)", Justification = "This will not be localized.")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToString", Justification = "This will not be localized.")]
        private static string GetInstrumentKeyName(IInstrument instrumentAr)
        {
            // Instruments without a serial number all share the UnknownInstrument key, so their
            // calibrations overwrite each other.
            return !string.IsNullOrEmpty(instrumentAr.SerialNumber) ? instrumentAr.SerialNumber : "UnknownInstrument";
        }

        /// <summary>
        /// Returns the name of the range's key, which GetRangeKey puts after the temperature-system
        /// part.
        /// </summary>
        private static string GetRangeKeyName(SpanAndOffsetType rangeType)
        {
            if (rangeType == SpanAndOffsetType.UhpZeroheatFlow)
            {
                return "UhpZeroHeatFlow";
            }
            if (rangeType == SpanAndOffsetType.TemperatureRange2)
            {
                return "TemperatureRange2";
            }
            return "TemperatureRange1";
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "CalroVex.Utils.MainApp.App.Prefs.GetUserKey(System.String)", Justification = "This will not be localized.")]
        private static RegistryKey GetInstrumentKey(IInstrument instrumentAr)
        {
            // Returns a user-preferences key named after the instrument; GetRangeKey treats a null
            // result as no key.
            return App.Prefs.GetUserKey(GetInstrumentKeyName(instrumentAr));
        }

        /// <summary>
        /// Builds a key such as "&lt;temperature system&gt;-TemperatureRange2" under the instrument
        /// key and creates it if absent. The caller owns and disposes the returned key.
        /// </summary>
        private static RegistryKey GetRangeKey(IInstrument instrumentAr, SpanAndOffsetType rangeType)
        {
            // The instrument key is disposed once the subkey is opened; the returned range key is
            // a separate object and stays open.
            using (RegistryKey instrumentKey = GetInstrumentKey(instrumentAr))
            if (instrumentKey != null)
            {
                var instrumentControllers = instrumentAr as CalroVex.CommonComponents.InstrumentAR.Interfaces.IArInstrumentControllers;

                // Offline instruments, or those without the controllers interface, use "None".
                // Values saved offline therefore sit in a different key from those saved online.
                string subKey = instrumentAr.IsOnline && instrumentControllers != null
                    ? instrumentControllers.TemperatureControl.CurrentTemperatureSystem.ToString()
                    : "None";
                // CreateSubKey opens the key if it exists, so reading never fails just because
                // nothing was saved yet.
                return instrumentKey.CreateSubKey(subKey + "-" + GetRangeKeyName(rangeType));
            }
            // Returned when the preferences key is unavailable; every caller checks for null
            // before using the key.
            return null;
        }

        /// <summary>
        /// Parses the stored CalibrationDate with invariant culture to match SaveSpanAndOffset. The
        /// invariant default format keeps only whole seconds.
        /// </summary>
        private static DateTime LoadCalibrationDate(RegistryKey rangeKey)
        {
            DateTime calculatedDate = DateTime.MinValue;
            if (rangeKey != null)
            {
                //Get the calibration date
                string storedDate = (string)rangeKey.GetValue("CalibrationDate", string.Empty);
                // AssumeLocal treats the stored text as local time, matching DateTime.Now at save
                // time.
                DateTime parsedDate;
                // An empty string, as written by ClearCalibration, or unparseable text leaves the
                // result at MinValue.
                if (!string.IsNullOrEmpty(storedDate) &&
                    DateTime.TryParse(storedDate, CultureInfo.InvariantCulture,
                                      DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite |
                                      DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out parsedDate))
                {
                    calculatedDate = parsedDate;
                }
            }
            return calculatedDate;
        }
        /// <summary>
        /// Same parsing rules as LoadCalibrationDate, applied to the VerificationDate value.
        /// </summary>
        private static DateTime LoadVerificationDate(RegistryKey rangeKey)
        {
            DateTime calculatedDate = DateTime.MinValue;
            if (rangeKey != null)
            {
                //Get the verification date
                string storedDate = (string)rangeKey.GetValue("VerificationDate", string.Empty);
                DateTime parsedDate;
                if (!string.IsNullOrEmpty(storedDate) &&
                    DateTime.TryParse(storedDate, CultureInfo.InvariantCulture,
                                      DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite |
                                      DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out parsedDate))
                {
                    calculatedDate = parsedDate;
                }
            }
            return calculatedDate;
        }
        #endregion

        #region Report helpers.

        /// <summary>
        /// Copies three thermistor coefficients and two configuration flags from the configuration
        /// scalars into the handler's scalar pool.
        /// </summary>
        private void CopyThermistorParameters()
        {
            // Each copy is skipped if the configuration lacks that scalar, leaving the handler's
            // value unchanged.
            CopyConfigureParameter(AsphaltApp.Instance.Configuration.ConfigurationScalars, ARScalarIds.ARAutoAsphaltThermistorA0);
            CopyConfigureParameter(AsphaltApp.Instance.Configuration.ConfigurationScalars, ARScalarIds.ARAutoAsphaltThermistorA1);
            CopyConfigureParameter(AsphaltApp.Instance.Configuration.ConfigurationScalars, ARScalarIds.ARAutoAsphaltThermistorA2);
            CopyConfigureParameter(AsphaltApp.Instance.Configuration.ConfigurationScalars, AsphaltScalarIds.AsphaltUseCannonThermistor);
            CopyConfigureParameter(AsphaltApp.Instance.Configuration.ConfigurationScalars, AsphaltScalarIds.AsphaltUseAutoCalibrationKit);
        }

        /// <summary>
        /// Values are copied as doubles through SetNumericValue, flags included.
        /// </summary>
        private void CopyConfigureParameter(ScalarHelper sourceScalars, Guid scalarId)
        {
            // Source should always contain the scalar, but this is for defensive coding.
            if (sourceScalars.ContainsScalar(scalarId))
            {
                ((SuperValue)LocalHandler.ScalarPool[scalarId]).SetNumericValue(sourceScalars.GetDouble(scalarId));
            }
        }

        /// <summary>
        /// Prints, writes a PDF, or both, depending on configuration; when neither is enabled,
        /// nothing happens.
        /// </summary>
        private void GenerateReport()
        {
            // IsPrintComplete is still set by Accept even when this condition skips the report.
            if (AsphaltApp.Instance.Configuration.DoPrintReport || AsphaltApp.Instance.Configuration.DoGeneratePdf)
            {
                String pdfFileName = String.Empty;
                if (AsphaltApp.Instance.Configuration.DoGeneratePdf)
                {
                    // For example, an instrument named "X" with serial "123" on range 2 gives "X
                    // (123) - Temperature range 2" in the calibrations directory.
                    pdfFileName = Path.Combine(AsphaltActivities.GetCalibrationsDirectory(LocalHandler.Instrument), LocalHandler.Instrument.Name + " (" + LocalHandler.Instrument.SerialNumber + ") - Temperature range " + GetRangeNumberFromCalibrationType(CalibrationType));
                }

                // This wrapper is the report handler, so the report calls back into GetReportPage
                // and AddReportScalars. An empty file name is passed when only printing is
                // enabled.
                Reports.ReportPrint.Print(new Reports.ReportHelper { Handler = this }, AsphaltApp.Instance.Configuration.DoPrintReport, pdfFileName);
            }
        }

        #endregion


    }
}
