using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Calibration Flags
    /// </summary>
    public interface ICalibrationBase : IActivityHandler, IHasScalars, IDisposable
    {
        /// <summary>
        /// Handlers implement IDisposable, so unsubscribe from this event and from the inherited
        /// ActivityStateChanged before disposing a handler.
        /// </summary>
        event EventHandler<CalibrationStateChangedEventArgs> CalibrationStateChanged;
        /// <summary> Gets the CalibrationRequired state </summary>
        /// <value> The calibration required state. </value>
        CalibrationRequiredState CalibrationRequiredState { get; }

        /// <summary> Text to display </summary>
        string BeforeCalibrationText { get; }
        /// <summary>
        /// Determines whether to display the warning message in the Geometry Dialog box
        /// </summary>
        int WhatToDisplay { get; }
        /// <summary> Gets the current calibrating state. </summary>
        CalibratingState CalibratingState { get; }

        /// <summary> Gets a value indicating whether this instance is calibrating. </summary>
        /// <value> <c>true</c> if this instance is calibrating; otherwise, <c>false</c>. </value>
        bool IsCalibrating { get; }

        /// <summary> Gets a value indicating whether this instance is completing calibration. </summary>
        /// <value> <c>true</c> if this instance is completing calibration; otherwise, <c>false</c>. </value>
        bool IsCompletingCalibration { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is reading initial data from the instrument.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is reading initial data; otherwise, <c>false</c>.
        /// </value>
        bool IsReadingInitialData { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is initial data read complete.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is initial data read is complete; otherwise, <c>false</c>.
        /// </value>
        bool IsInitialDataReadComplete { get; }

        /// <summary>
        /// Gets whether the calibration has actually been started
        /// </summary>
        bool CalibrationStarted { get; set; }
        
        /// <summary>
        /// CalibrationTime is an int with no stated unit; do not compare it with other time values
        /// without checking their units.
        /// </summary>
        int CalibrationTime { get; }

        /// <summary>
        /// Progress of ReadInitial shows in IsReadingInitialData and then in
        /// IsInitialDataReadComplete.
        /// </summary>
        void ReadInitial();
        
        /// <summary> Perform the accept action and continue the calibration if necessary. </summary>
        void Accept();

        /// <summary> Resets this instance. </summary>
        void Reset();
    }
}
