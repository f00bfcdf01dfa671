/*
 * Describes an asphalt temperature calibration that keeps results, exposing its sub-state, zero
 * gap handler, start and end temperatures, span and offset, timing figures and flags for user
 * decisions.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IAsphaltTemperatureCalibration : ICalibrationWithResults
    {
        AsphaltTemperatureCalibrationSubState SubState { get; }
        IZeroGapHandler ZeroGapHandler { get; }
        bool DoPrintResults { get; set; }
        double StartTemperature { get; }
        double EndTemperature { get; }
        /// <summary>
        /// Span and Offset can be set, while NewRegression and NumberOfPoints are read-only.
        /// </summary>
        double Span { get; set; }
        double Offset { get; set; }
        double NewRegression { get; }
        int NumberOfPoints { get; }
        bool DoAllowContinue { get; }
        bool DoAllowYesNo { get; }
        bool DoSaveSettings { get; }
        DateTime TimePointStarted { get; }
        double TimePerPoint { get; }
        bool CalibrationAccepted { get; }
        bool CalibrationRejected { get; }
        bool CanRun { get; }
        bool DoSetGapBeforeZeroGap { get; set;}
        /// <summary>
        /// The notification message and its number are set together in one call.
        /// </summary>
        void SetNotificationSettings(string notificationMessage, ushort notificationNumber);
        /// <summary>
        /// TimeEstimate and TimeTaken are ints, unlike TimePerPoint, which is a double.
        /// </summary>
        int TimeEstimate { get; }
        int TimeTaken { get; }
        bool VerifyingTemperature { get; set; }
        bool CheckingTemperature { get; }
    }
}
