using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// Represents a calibration scalar statically at compile time
    /// </summary>
    public class CalibrationScalarDefinition
    {
        /// <summary>
        /// Initializes a new statically typed instance of the CalibrationScalarDefinition class.
        /// </summary>
        /// <param name="scalarId">The id of the scalar being represented.</param>
        /// <param name="keyName">The keyName used in the registry store(usually this class&apos;s name)</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:URI-like parameters should not be strings",
            Justification = "This is a registry key. What were you thinking?")]
        public CalibrationScalarDefinition(Guid scalarId, [Localizable(false)] string keyName)
        {
            ScalarId = scalarId;
            KeyName = keyName;
        }

        /// <summary>
        /// Initializes an instance for a scalar that has no registry key, so it is never loaded or stored.
        /// </summary>
        /// <param name="scalarId">The id of the scalar being represented.</param>
        public CalibrationScalarDefinition(Guid scalarId)
            : this(scalarId, null)
        {
        }

        /// <summary>
        /// Gets the id of the scalar being represented.
        /// </summary>
        public Guid ScalarId { get; private set; }

        /// <summary>
        /// Gets the name part of the key used for registry based saves.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings",
            Justification = "This is a registry key. What were you thinking?")]
        public string KeyName { get; private set; }

        /// <summary>
        /// LoadSettings
        /// </summary>
        /// <param name="definitions">Pointer to a CalibrationScalarDefinition array</param>
        /// <param name="scalarPool">Pointer to ScalarPool</param>
        /// <param name="settingsKey">settingsKey</param>
        public static void LoadSettingsInteger(CalibrationScalarDefinition[] definitions, ScalarPool scalarPool, string settingsKey)
        {
            // A null definitions array is a no-op in all four helpers. A null entry inside the
            // array would throw on KeyName.
            if(definitions != null)
            {
                foreach(CalibrationScalarDefinition def in definitions)
                {
                    // A definition with a null or empty KeyName is never loaded or stored.
                    if(!string.IsNullOrEmpty(def.KeyName))
                    {
                        // The current pool value serves as the default when no user setting
                        // exists. The returned object is cast to int, so a stored value of another
                        // type throws.
                        scalarPool[def.ScalarId].SetNumericValue((int)MainApp.App.Prefs.GetUserSetting(settingsKey, def.KeyName, scalarPool[def.ScalarId].GetInt()));
                    }
                }
            }
        }

        /// <summary>
        /// LoadSettings
        /// </summary>
        /// <param name="definitions">Pointer to a CalibrationScalarDefinition array</param>
        /// <param name="scalarPool">Pointer to ScalarPool</param>
        /// <param name="settingsKey">settingsKey</param>
        public static void LoadSettingsDouble(CalibrationScalarDefinition[] definitions, ScalarPool scalarPool, string settingsKey)
        {
            if(definitions != null)
            {
                foreach(CalibrationScalarDefinition def in definitions)
                {
                    if(!string.IsNullOrEmpty(def.KeyName))
                    {
                        // Doubles are stored as invariant-culture strings, so a value saved under
                        // one locale reads back the same under another. The current value is the
                        // default.
                        string value = (string)MainApp.App.Prefs.GetUserSetting(
                            settingsKey, def.KeyName,
                            scalarPool[def.ScalarId].GetDouble().ToString(
                            CultureInfo.InvariantCulture));
                        scalarPool[def.ScalarId].SetValue(value);
                    }
                }
            }
        }

        /// <summary>
        /// StoreSettings
        /// </summary>
        /// <param name="definitions">Pointer to a CalibrationScalarDefinition array</param>
        /// <param name="scalarPool">Pointer to ScalarPool</param>
        /// <param name="settingsKey">settingsKey</param>
        public static void StoreSettingsInteger(CalibrationScalarDefinition[] definitions, ScalarPool scalarPool, string settingsKey)
        {
            if(definitions != null)
            {
                foreach(CalibrationScalarDefinition def in definitions)
                {
                    if(!string.IsNullOrEmpty(def.KeyName))
                    {
                        MainApp.App.Prefs.SetUserSetting(settingsKey, def.KeyName, scalarPool[def.ScalarId].GetInt());
                    }
                }
            }
        }

        /// <summary>
        /// StoreSettings
        /// </summary>
        /// <param name="definitions">Pointer to a CalibrationScalarDefinition array</param>
        /// <param name="scalarPool">Pointer to ScalarPool</param>
        /// <param name="settingsKey">settingsKey</param>
        public static void StoreSettingsDouble(CalibrationScalarDefinition[] definitions, ScalarPool scalarPool, string settingsKey)
        {
            if(definitions != null)
            {
                foreach(CalibrationScalarDefinition def in definitions)
                {
                    if(!string.IsNullOrEmpty(def.KeyName))
                    {
                        // The number is written with the invariant culture to match how
                        // LoadSettingsDouble reads it back.
                        MainApp.App.Prefs.SetUserSetting(settingsKey, def.KeyName, scalarPool[def.ScalarId].GetDouble().ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wraps up the information passed when a calibration state changes.
    /// </summary>
    public class CalibrationStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the CalibrationStateChangedEventArgs class.
        /// </summary>
        /// <param name="oldState">calibration Old State</param>
        /// <param name="newState">calibration New State</param>
        public CalibrationStateChangedEventArgs(CalibratingState oldState, CalibratingState newState)
        {
            NewState = newState;
            OldState = oldState;
        }

        /// <summary>
        /// Gets the new state of the calibration.
        /// </summary>
        public CalibratingState NewState { get; private set; }

        /// <summary>
        /// Gets the old state of the calibration.
        /// </summary>
        public CalibratingState OldState { get; private set; }
    }

    /// <summary>
    /// Implements the input side of the ComplianceCal algorithm.
    /// </summary>
    internal class ComplianceCalibrationHandler : CalibrationBase, IComplianceCal
    {
        private const string SettingsKey = "ComplianceCalibration";

        private static readonly Guid CalibrationTimeId = ARScalarIds.ARCalibrationTime;
        private static readonly Guid PreviousComplianceValueId = ARScalarIds.ARCompliancePreviousValue;
        private static readonly Guid NewComplianceValueId = ARScalarIds.ARComplianceNewValue;
        /// <summary>
        /// Both key names are null, so the Load and Store helpers skip these scalars and nothing
        /// from this handler is written to user preferences.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] DoubleScalars = 
                    new CalibrationScalarDefinition[]
                        {
                            new CalibrationScalarDefinition(PreviousComplianceValueId, null),
                            new CalibrationScalarDefinition(NewComplianceValueId, null),
                        };
        private ComplianceCalSubState _subState = ComplianceCalSubState.Idle;

        /// <summary>
        /// Initializes a new instance of the ComplianceCalibrationHandler class.
        /// </summary>
        /// <param name="instrument">IInstrumentAr access</param>
        /// <param name="geometry">geometry being used</param>
        public ComplianceCalibrationHandler(IInstrumentAr instrument, RheologyGeometry geometry)
            : base(instrument)
        {
            CheckParameter.ForNull(geometry, null);
            Geometry = geometry;
        }

        /// <summary>
        /// Gets or sets the particular Compliance calibration subState.
        /// </summary>
        /// <remarks>
        /// For <seealso cref="ComplianceCalibrationHandler"/> we have only one type of substate.
        /// </remarks>
        public ComplianceCalSubState SubState
        {
            get
            {
                return _subState;
            }

            set
            {
                // The state-changed event is raised only on a real change, so setting the same
                // substate twice does not notify listeners again.
                if(_subState != value)
                {
                    _subState = value;
                    OnCalibrationStateChanged(CalibratingState);
                }
            }
        }

        /// <summary>
        /// Compliance calibration does not require a ZeroGap;
        /// </summary>
        public virtual bool ZeroGapRequired
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the id the previous value.
        /// </summary>
        protected virtual Guid PreviousValueId
        {
            get { return PreviousComplianceValueId; }
        }

        /// <summary>
        /// Gets the id the new value.
        /// 
        /// After calibration this is new value is what will be transfered to the
        /// newly selected geometry.
        /// </summary>
        protected virtual Guid NewValueId
        {
            get { return NewComplianceValueId; }
        }

        /// <summary>
        /// Gets the calibration time.
        /// </summary>
        public override int CalibrationTime
        {
            // This value is also added to the pool as the CalibrationTimeId scalar in Initialize.
            get { return 15; }
        }

        /// <summary>
        /// Gets the registry read/write key used to save/load this calibration.
        /// </summary>
        public override string CalibrationSettingsKey
        {
            get { return ComplianceCalibrationHandler.SettingsKey; }
        }

        /// <summary>
        /// Gets or sets the new Compliance.
        /// </summary>
        public double NewValue
        {
            get { return ScalarPool[NewValueId].GetDouble(); }
            set { ScalarPool[NewValueId].SetNumericValue(value); }
        }

        /// <summary>
        /// Gets a state showing whether the geometry has a compliance calibration.
        /// </summary>
        public override CalibrationRequiredState CalibrationRequiredState
        {
            // This is computed on every read from the geometry's stored state, not from this
            // handler's scalars.
            get { return GeometryArHelper.GetIsCalibrated(ArGeometryCalibrationState.Compliance, Geometry, InstrumentLocal) ? CalibrationRequiredState.Done : CalibrationRequiredState.NotDone; }
        }

        /// <summary>
        /// Gets the calibration name.
        /// </summary>
        protected override string CalibrationName
        {
            // Don't do lazy instantiation of translatables on background threads - this is a bit of a hack
            get { return "Geometry compliance"; }
        }

        /// <summary>
        /// Gets the LocalizedIntCalibrationScalarDefinition
        /// </summary>
        protected override CalibrationScalarDefinition[] IntScalarDefinitions
        {
            // Returning null is allowed because the Load and Store helpers ignore a null array.
            get { return null; }
        }

        /// <summary>
        /// Gets the LocalizedDoubleCalibrationScalarDefinition
        /// </summary>
        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
        {
            get { return DoubleScalars; }
        }

        /// <summary>
        /// Gets or sets the geometry being calibrated.
        /// </summary>
        protected RheologyGeometry Geometry { get; set; }

        /// <summary>
        /// Gets the current (previous) compliance
        /// </summary>
        protected virtual double Compliance
        {
            get { return Geometry.Compliance; }
        }

        /// <summary>
        /// Ensures that all persisted (scalar) values are properly initialized.
        /// </summary>
        public override void Initialize()
        {
            // The scalars must be added and initialization finished before ReadInitial and the
            // SetValue below touch ScalarPool.
            AddScalars(DoubleScalarDefinitions);
            AddScalar(CalibrationTimeId, CalibrationTime);
            OnFinishInitializingScalars();

            ReadInitial();

            // This runs after ReadInitial, so the geometry's current compliance overrides any
            // value loaded for the previous-value scalar.
            ScalarPool[PreviousValueId].SetValue(Compliance);
        }

        /// <summary>
        /// Is called whenever the user accepts the current values during an auto-calibration.
        /// Completes the calibration if no failure was recorded.
        /// </summary>
        public override void Accept()
        {
            // Acceptance completes the calibration only when no failure was recorded. After a
            // failed run, calling Accept leaves the calibration in WaitingForAccept.
            if(FailReason.IsNoError)
            {
                OnCalibrationCompleted(ActualCommsError.NoError, CalibratingState.Idle);
            }
           
        }

        /// <summary>
        /// Called when a success calibration point is achieved.
        /// Stores the new compliance on the geometry and updates the scalar
        /// representing the previous value.
        /// </summary>
        /// <returns>Returns an ActualCommsError</returns>
        protected override ActualCommsError CalibrationComplete()
        {
            // The geometry and the previous value change only when new values are to be sent.
            // Otherwise base completion runs alone and the geometry keeps its old compliance.
            if(ShouldSendNewValuesToInstrument)
            {
                SetGeometryCompliance();
                // This re-reads Compliance after it has been written, so PreviousValueId now holds
                // the newly stored value.
                ScalarPool[PreviousValueId].SetValue(Compliance);
            }
            return base.CalibrationComplete();
        }

        /// <summary>
        /// Executes a Compliance calibration. An algorithm is followed where transitional
        /// <seealso cref="ComplianceCalibrationHandler"/> between states occur. The sub state should dictate
        /// what is actually going on.
        /// </summary>
        protected override void PerformCalibration()
        {
            ActualCommsError calibrationError = ActualCommsError.NoError;
            try
            {
                OnCalibrationStarted();

                SubState = ComplianceCalSubState.PerformCalibration;

                calibrationError = StartCalibration(CommsRequestFlags.ModeOscillation);
                // Each step runs only while CheckContinue approves the last error. A failed start
                // skips the measurement but still reaches the finally block.
                if(CheckContinue(calibrationError))
                {
                    ArStandaloneOscillationPoint calPoint = new ArStandaloneOscillationPoint(InstrumentLocal);
                    // This runs a single stress oscillation point. Index 0 below reads back the
                    // only point taken.
                    calibrationError = calPoint.DoStressOscillationPoint(.001, 1, 5, 5);
                    if(CheckContinue(calibrationError))
                    {
                        double torque = calPoint.GetOscillatoryTorque(0);
                        double displacement = calPoint.GetOscillatoryDisplacement(0);
                        // A zero torque would make the division meaningless, so in that case
                        // NewValue is left as it was and the previous result stays in place.
                        if(!DoubleRange.IsValueZero(torque))
                        {
                            // Compliance is displacement per unit torque. For example, a
                            // displacement of 0.002 at a torque of 4 gives 0.0005.
                            double compliance = displacement / torque;
                            NewValue = compliance;
                        }
                    }
                }
            }
            finally
            {
                // This runs even when a step above throws or fails, so the instrument always
                // leaves calibration mode. The end error and the calibration error are then
                // combined into FailReason before completion is reported.
                ActualCommsError errorError = ActualCommsError.NoError;
                errorError = EndCalibration(CommsRequestFlags.None);
                FailReason = UpdateFailReason(errorError, calibrationError);
                // SubState is reset before completion is reported, so listeners see Idle when the
                // completed state arrives.
                SubState = ComplianceCalSubState.Idle;
                // The calibration always completes into WaitingForAccept, whether it succeeded or
                // failed. The override below therefore holds back the geometry manager's
                // completion notice until the user accepts.
                OnCalibrationCompleted(FailReason, CalibratingState.WaitingForAccept);
            }
        }
        
        /// <summary>
        /// Called when calibration starts - notifies the geometry manager
        /// </summary>
        protected override void OnCalibrationStarted()
        {
            base.OnCalibrationStarted();
            // The manager is copied to a local before the null check, so the property is read
            // once.
            var manager = GeometryManager;
            manager?.OnCalibrationStarted(Geometry);
        }

        /// <summary>
        /// Called when calibration completes - notifies the geometry manager unless the calibration
        /// is waiting for the user to accept it
        /// </summary>
        /// <param name="failReason">An indication of the reason that calibration failed - can be an instrument reason or calibration failure reason
        /// </param>
        /// <param name="newState">new Calibration Base State</param>
        protected override void OnCalibrationCompleted(ActualCommsError failReason, CalibratingState newState)
        {
            base.OnCalibrationCompleted(failReason, newState);
            // This checks the state after the base call has applied newState, so only a completion
            // into a state other than WaitingForAccept reaches the geometry manager.
            if(CalibratingState != CalibratingState.WaitingForAccept)
            {
                var manager = GeometryManager;
                manager?.OnCalibrationCompleted(Geometry);
            }
        }

        /// <summary>
        /// Disconnect - not currently implemented
        /// </summary>
        protected override void Disconnect()
        {
        }

        /// <summary>
        /// Replaces the IRheologyGeometry implementation with the new compliance value.
        /// </summary>
        protected virtual void SetGeometryCompliance()
        {
            GeometryArHelper.SetCompliance(NewValue, Geometry, InstrumentLocal);
        }
    }
}
