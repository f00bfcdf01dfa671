/*
 * Runs a gap temperature compensation calibration for one geometry: it measures how the gap
 * changes with temperature, fits a straight line of gap against temperature and offers the slope
 * as the new compensation value. Perform checks the settings and resets progress before handing
 * over to the base class. PerformCalibration saves the instrument's current state and switches
 * compensation off. It then takes one of two paths: a continuous temperature ramp under normal
 * force control when the instrument has a normal force transducer, or a stepped series of zero-gap
 * readings when it does not. CalculateResults fits the collected points, and the finally block
 * restores the instrument. Settings, progress and results live in the base class's scalar pool,
 * while SubState and the WhatToDisplay bit mask tell the user interface what to show.
 */
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.ApplicationSupport;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR.Conditioning;
    using CalroVex.CommonComponents.InstrumentAR.Flow;
    using CalroVex.CommonComponents.InstrumentAR.Geometries;
    using CalroVex.CommonComponents.InstrumentAR.Interfaces;
    using CalroVex.CommonComponents.InstrumentAR.Properties;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.RheologyGeneral.Geometries;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.InstrumentARComms;
    using CalroVex.Utils;

    using static CalibrationBase;

    /// <summary>
    /// The procedure handler that performs a gap temperature compensation on an AR instrument
    /// </summary>
    internal class GapTemperatureCompensationCalibrationHandler : CalibrationBase,
                                                                  IGapTemperatureCompensation
    {
        #region Constants

        private const string SettingsKey = "ARGapTemperatureCompensationCalibration";
        
        #region Scalar Constants

        /// <summary>
        /// Scalar holding the estimated run time; UpdateTimeEstimate writes it each time any scalar
        /// changes.
        /// </summary>
        private static readonly Guid CalibrationTimeId = ARScalarIds.ARCalibrationTime;
        private static readonly Guid StartTemperatureId = RheologyScalarIds.ProcedureTemperature;
        private static readonly Guid EndTemperatureId = RheologyScalarIds.ProcedureEndTemperature;
        private static readonly Guid TemperatureRampRateId = RheologyScalarIds.ProcedureTemperatureRampRate;
        private static readonly Guid NumberOfPointsId = RheologyScalarIds.ProcedureNumberOfPoints;
        private static readonly Guid EquilibrationTimeId = RheologyScalarIds.ProcedureEquilibrationTime;
        private static readonly Guid BackoffDistanceId = RheologyScalarIds.BackoffDistance;
        /// <summary>
        /// Progress scalar with two slots (Count is set to 2 in the constructor): index 0 is the
        /// current value (a point index or elapsed seconds) and index 1 is the total it is measured
        /// against.
        /// </summary>
        private static readonly Guid ProgressId = ARScalarIds.ARCalibrationProgress;
        /// <summary>
        /// Loaded from the geometry in ReadInitialData and overwritten with NewValue in
        /// CalibrationComplete once new values are sent to the instrument.
        /// </summary>
        private static readonly Guid PreviousValueId = ARScalarIds.ARGapTemperatureCompensationPreviousValue;
        private static readonly Guid NewValueId = ARScalarIds.ARGapTemperatureCompensationNewValue;
        /// <summary>
        /// Receives the regression figure of the straight-line fit, alongside NewValueId, which
        /// receives the slope.
        /// </summary>
        private static readonly Guid NewRegressionId = ARScalarIds.ARRegressionNewValue;

        /// <summary>
        /// Information about the double scalars this handler uses
        /// </summary>
        private static readonly CalibrationScalarDefinition[] DoubleScalars =
        {
            new CalibrationScalarDefinition(StartTemperatureId, "StartTemperature"),
            new CalibrationScalarDefinition(EndTemperatureId, "EndTemperature"),
            new CalibrationScalarDefinition(TemperatureRampRateId, "TemperatureRampRate"),
            new CalibrationScalarDefinition(NumberOfPointsId, "NumberOfPoints"),
            new CalibrationScalarDefinition(EquilibrationTimeId, "EquilibrationTime"),
            new CalibrationScalarDefinition(BackoffDistanceId, "BackoffDistance"),
        };

        /// <summary>
        /// Information about the double scalars this handler uses
        /// </summary>
        private static readonly CalibrationScalarDefinition[] DoubleScalarsAcrylic =
        {
            new CalibrationScalarDefinition(StartTemperatureId, "StartTemperatureAcrylic"),
            new CalibrationScalarDefinition(EndTemperatureId, "EndTemperatureAcrylic"),
            new CalibrationScalarDefinition(TemperatureRampRateId, "TemperatureRampRateAcrylic"),
            new CalibrationScalarDefinition(NumberOfPointsId, "NumberOfPointsAcrylic"),
            new CalibrationScalarDefinition(EquilibrationTimeId, "EquilibrationTimeAcrylic"),
            new CalibrationScalarDefinition(BackoffDistanceId, "BackoffDistance"),
        };

        /// <summary>
        /// Settings validated by CheckParameters when the instrument has a normal force transducer.
        /// The ramp method uses a ramp rate and no point count, so only these three are checked.
        /// </summary>
        private static readonly Guid[] ParametersWithNormalForce =
        {
            StartTemperatureId,
            EndTemperatureId,
            TemperatureRampRateId,
        };

        /// <summary>
        /// Settings validated for the stepped method without a transducer: the point count, the
        /// wait per point and the backoff gap replace the ramp rate.
        /// </summary>
        private static readonly Guid[] ParametersWithoutNormalForce =
        {
            StartTemperatureId,
            EndTemperatureId,
            NumberOfPointsId,
            EquilibrationTimeId,
            BackoffDistanceId,
        };

        #endregion

        /// <summary>
        /// Default start temperature for non-acrylic geometries; the finally block of
        /// PerformCalibration also sets the instrument back to this temperature after every run.
        /// </summary>
        private const double DefaultStartTemperature = 25.0;
        private const double DefaultEndTemperature = 80.0;
        /// <summary>
        /// Used as both the start and the end default for acrylic geometries, and also passed as
        /// the seconds-per-sample of the ramp step in PerformTemperatureRamp.
        /// </summary>
        private const double DefaultAcrylicStartTemperature = 10.0;
        private const double DefaultTemperatureRampRate = 1.0;
        private const double DefaultEquilibrationTime = 300.0;                  // 5 minutes
        private const double DefaultEquilibrationTimeNoNormalForce = 60.0;      // 1 minute between each sample
        private const double DefaultBackoffDistance = 100E-6;                   // in meters
        /// <summary>
        /// Used by the stepped method; with the defaults 25 to 80 the seven points fall about 9.17
        /// degrees apart.
        /// </summary>
        private const int DefaultNumberOfPoints = 7;                            // number of samples
        /// <summary>
        /// Smallest allowed distance between start and end temperature, enforced by
        /// CheckTemperatureRange. UpdateTimeEstimate also adds it to each point's wait as an
        /// allowance.
        /// </summary>
        private const double MinTemperatureRange = 30.0;
        #endregion

        #region Fields
        /// <summary>
        /// Changed only through SetSubState, so that any change raises OnCalibrationStateChanged.
        /// </summary>
        private GapTemperatureCompensationSubState _subState;
        /// <summary>
        /// -1 before the first point of a run, so that TimeTaken reports 0 until a point has begun.
        /// </summary>
        private int _currentPointIndex;
        private DateTime _timeStartCounting;      // The UTC time when counting of the equilibration time started
        private double _timeTakenToCurrentPoint;  // The number of seconds of EquilibrationTime taken since the start of the first point
        /// <summary>
        /// Seconds credited for the point in progress: 0 while its temperature is still settling,
        /// and the full EquilibrationTime once its wait has finished.
        /// </summary>
        private double _timeTakenCurrentPoint;
        /// <summary>
        /// True while the temperature is inside tolerance, as reported to
        /// TemperatureSetStateChanged; only then does TimeTaken add live elapsed time.
        /// </summary>
        private bool _countingTime;
        #endregion

        #region Setters/Getters
        private int CurrentPointIndex
        {
            get { return _currentPointIndex; }
            set { _currentPointIndex = value; }
        }
        private DateTime TimeStartCounting
        {
            get { return _timeStartCounting; }
            set { _timeStartCounting = value; }
        }
        private double TimeTakenToCurrentPoint
        {
            get { return _timeTakenToCurrentPoint; }
            set { _timeTakenToCurrentPoint = value; }
        }
        private double TimeTakenCurrentPoint
        {
            get { return _timeTakenCurrentPoint; }
            set { _timeTakenCurrentPoint = value; }
        }
        private bool CountingTime
        {
            get { return _countingTime; }
            set { _countingTime = value; }
        }

        #endregion

        #region Constructors And Destructors
        /// <summary>
        /// The geometry must be stored before any scalars are added, because DoubleScalarsToUse
        /// reads IsAcrylicGeometry from it to choose the acrylic or the standard set of settings.
        /// </summary>
        public GapTemperatureCompensationCalibrationHandler(IInstrumentAr instrument, RheologyGeometry geometry) : base(instrument)
        {
            CheckParameter.ForNull(geometry, null);
            Geometry = geometry;

            AddScalars(DoubleScalarsToUse);
            AddScalar(CalibrationTimeId, LocalCalibrationTime);
            AddScalar(ProgressId);
            // Gives the progress scalar its two slots, current and total, which Perform and the
            // data collection methods fill.
            ScalarPool[ProgressId].Count = 2;
            // Defaults are written before OnFinishInitializingScalars and before the time
            // estimate, so that the estimate is worked out from real settings.
            SetDefaults();
            OnFinishInitializingScalars();
            UpdateTimeEstimate();
            // The zero-gap handler has to exist before any run, because the ZeroGap calls and
            // CancelCalibration rely on ZeroGapHandler.
            CreateZeroGapHandler();
            // Reads the geometry's current compensation into PreviousValueId through
            // ReadInitialData.
            ReadInitial();

            SetShowInitialSettings();
        }
        #endregion

        #region Methods

        #region IGapTemperatureCompensation Members
        /// <inheritdoc />
        public override string CalibrationSettingsKey
        {
            get { return SettingsKey; }
        }

        /// <inheritdoc />
        public ResultsFileAr ResultsFile { get; set; }

        /// <inheritdoc />
        public GapTemperatureCompensationSubState SubState => _subState;

        /// <inheritdoc />
        public bool ResetTimeStartedAfterZeroGap { get; set; }

        /// <inheritdoc />
        public int NominalTimeForZeroGap { get; set; }

        /// <inheritdoc />
        public int StatusTimeTaken
        {
            // Shares slot 0 of the progress scalar with the point index written by the stepped
            // method.
            get { return ScalarPool[ProgressId].GetInt(0); }
            set { ScalarPool[ProgressId].SetValue(0, value); }
        }

        /// <inheritdoc />
        public bool AllowMultipleCalibrations { get; set; }
        #endregion

        #region ICalibrationBase Members
        /// <inheritdoc />
        public override InstrumentGeneral.CalibrationRequiredState CalibrationRequiredState
        {
            get
            {
                // Done only when the helper reports that this geometry's gap temperature
                // compensation is calibrated on this instrument; in every other case a calibration
                // is required.
                if (GeometryArHelper.GetIsCalibrated(ArGeometryCalibrationState.GapTemperatureCompensation, Geometry, InstrumentLocal))
                {
                    return InstrumentGeneral.CalibrationRequiredState.Done;
                }
                return InstrumentGeneral.CalibrationRequiredState.Required;
            }
        }

        /// <inheritdoc />
        protected override string CalibrationName => ExceptionResources.GapTemperatureCompensationCalibrationHandler_CalibrationName_Geometry_gap_temperature_compensation;

        /// <inheritdoc />
        protected override CalibrationScalarDefinition[] IntScalarDefinitions => null;

        /// <inheritdoc />
        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions => DoubleScalarsToUse;

        /// <summary>
        /// Acrylic geometries keep their settings under separate names, except BackoffDistance,
        /// which both sets share.
        /// </summary>
        protected CalibrationScalarDefinition[] DoubleScalarsToUse => IsAcrylicGeometry ? DoubleScalarsAcrylic : DoubleScalars;

        /// <inheritdoc />
        protected override void CancelCalibration()
        {
            //Set the DisplayState back to what it was initially
            SetShowInitialSettings();

            // A zero-gap operation in progress has its own handler, which must be cancelled
            // directly, before the base cancellation runs.
            if (IsCalibrating && SubState == GapTemperatureCompensationSubState.ZeroGap && ZeroGapHandler != null)
            {
                ZeroGapHandler.Cancel();
            }

            base.CancelCalibration();
        }
        #endregion

        #region ICalibrationWithResults Members
        /// <inheritdoc />
        public override void Perform()
        {
            // Perform has two roles. When idle it starts a run. During a run it instead confirms
            // that the user has finished moving the head during zero gapping.
            if (!IsCalibrating)
            {
                // Shows a warning and returns false when a setting is invalid or the temperature
                // range is below MinTemperatureRange, so no run starts.
                if (CheckParameters())
                {
                    StatusTimeTaken = 0;
                    // Clears the progress total; the chosen method sets it later to the number of
                    // points or to the number of ramp seconds.
                    ScalarPool[ProgressId].SetValue(1, 0);
                    // MinValue marks that equilibration counting has not started, which TimeTaken
                    // checks before it adds any live time.
                    TimeStartCounting = DateTime.MinValue;//UTC
                    // -1 keeps TimeTaken at 0 until the first point begins.
                    CurrentPointIndex = -1;
                    TimeTakenToCurrentPoint = 0.0;
                    TimeTakenCurrentPoint = 0.0;
                    base.Perform();
                }
            }
            else
            {
                // A second Perform while the zero-gap handler waits in UserMovement tells it that
                // the movement is complete; in any other state the call does nothing.
                if (SubState == GapTemperatureCompensationSubState.ZeroGap &&
                    ZeroGapHandler != null &&
                    ZeroGapHandler.GapState == GapStatus.UserMovement)
                {
                    ZeroGapHandler.UserMovementComplete();
                }
            }
        }
                
        /// <inheritdoc />
        public override void Accept()
        {
            // Accept does nothing after a failed run; the display stays as the failure left it.
            if (FailReason.IsNoError)
            {
                //If accepted, immediately set the display to show the initial settings
                SetShowInitialSettings();
                // Idle rather than WaitingForAccept, so OnCalibrationCompleted now also notifies
                // the geometry manager.
                OnCalibrationCompleted(ActualCommsError.NoError, InstrumentAR.CalibratingState.Idle);
            }
        }
        #endregion
        
        #region CalibrationBase Members
        /// <inheritdoc />
        protected override void OnScalarChanged(ScalarBucket bucket, Guid scalarId, int index)
        {
            base.OnScalarChanged(bucket, scalarId, index);
            // Any change to the settings refreshes the run time estimate shown to the user.
            UpdateTimeEstimate();
        }

        /// <inheritdoc />
        protected override ActualCommsError CalibrationComplete()
        {
            // The slope is written to the geometry only when the base class reports that new
            // values should be sent. PreviousValueId then mirrors the value just written.
            if (ShouldSendNewValuesToInstrument)
            {
                GeometryArHelper.SetGapTemperatureCompensation(NewValue, Geometry, InstrumentLocal, true);
                ScalarPool[PreviousValueId].SetValue(NewValue);
            }

            return base.CalibrationComplete();
        }

        /// <inheritdoc />
        protected override void ReadInitialData()
        {
            try
            {
                IsReadingInitialData = true;
                // The geometry's stored compensation is scaled by 1E-06 for the scalar.
                // IsReadingInitialData is set around the write and cleared in finally, even if the
                // read throws.
                ScalarPool[PreviousValueId].SetNumericValue(Geometry.GapTemperatureCompensation * 1E-06);
            }
            finally
            {
                IsReadingInitialData = false;
            }
        }

        /// <inheritdoc />
        protected override void PerformCalibration()
        {
            // The three previous values start at safe defaults and are restored in the finally
            // block, so they must exist even if the reads fail.
            var failReason = ActualCommsError.NoError;
            var previousBearingMode = BearingMode.Unknown;
            var previousGapTemperatureCompensation = false;
            var previousGapTemperatureCompensationValue = 0.0;

            try
            {
                // Settings are saved first, so the values used for this run are kept whatever its
                // outcome.
                SaveSettings();

                //Set up the results class
                if (ResultsFile != null)
                {
                    // The handler is removed before the old file is disposed, so the disposed file
                    // no longer calls ResultsFileChanged.
                    ResultsFile.Events.OnChanged -= ResultsFileChanged;
                    ResultsFile.Dispose();
                }
                // Each run gets a new results file, so points from an earlier run never reach the
                // fit.
                ResultsFile = new ResultsFileAr(true, string.Empty);
                //Clone geometry onto our temporary file
                var geometry = InstrumentLocal.CurrentGeometry;

                if (geometry != null)
                {
                    // A clone of the instrument's current geometry is attached, so the temporary
                    // file does not share the geometry object with the instrument.
                    ResultsFile.SetGeometry(geometry.Clone() as IGeometry);
                }

                ResultsFile.Events.OnChanged += ResultsFileChanged;

                // Display value 0 clears all display bits before the run begins.
                SetSubState(GapTemperatureCompensationSubState.Idle, 0);
                OnCalibrationStarted();
                //Monitor the temperature throughout
                StartMonitorTemperature();
                //Read from the instrument the current state
                failReason = InstrumentLocal.GapControlBackground.ReadGapTemperatureCompensationEnabled(CommsRequestFlags.PreventForceLock, out previousGapTemperatureCompensation);
                // These reads record the current compensation setting and value and the bearing
                // mode, so that the finally block can put them back.
                failReason = InstrumentLocal.GapControlBackground.ReadGapTemperatureCompensation(CommsRequestFlags.PreventForceLock, out previousGapTemperatureCompensationValue);
                failReason = InstrumentLocal.MotorControlInternal.ReadBearingMode(out previousBearingMode);

                //First init to be in a known state;
                if (CheckContinue(failReason))
                {
                    // INIT puts the instrument in a known state before compensation is changed.
                    failReason = InstrumentLocal.SendCommsRequest("INIT", CommsRequestFlags.PreventForceLock);
                }
                //Turn off the parameter
                if (CheckContinue(failReason))
                {
                    // Compensation is switched off and its value set to 0.0, so that the gap
                    // changes recorded during the run are not adjusted by any earlier value.
                    failReason = InstrumentLocal.GapControlBackground.SendGapTemperatureCompensationEnabled(false, CommsRequestFlags.PreventForceLock);
                }

                if (CheckContinue(failReason))
                {
                    failReason = InstrumentLocal.GapControlBackground.SendGapTemperatureCompensation(0.0, CommsRequestFlags.PreventForceLock);
                }

                // Percentages of the temperature range that CalculateResults drops at each end.
                // Both stay 0 for the stepped method, so all its points are fitted.
                int timeBetweenSamples = 0;
                int totalTimeBetweenSamples = 0;

                if (CheckContinue(failReason))
                {
                    if (InstrumentLocal.HasNormalForceTransducer)
                    {
                        failReason = PerformCalibrationWithNormalForce();
                        // For the ramp, 20 percent is trimmed from each end. With 25 to 80, only
                        // points from 36 to 69 are fitted.
                        timeBetweenSamples = 20;
                        totalTimeBetweenSamples = 20;
                    }
                    else
                    {
                        failReason = PerformCalibrationWithoutNormalForce();
                    }
                }

                //Must have some data for our calcultions to proceed correctly
                if (CheckContinue(failReason) && ResultsFile[0].Matrix.PointCount > 0)
                {
                    // CalculateResults only runs when points were recorded; when the run ends with
                    // none, failReason keeps its value and NewValue is left unchanged.
                    failReason = CalculateResults(timeBetweenSamples, totalTimeBetweenSamples); 
                }
            }
            finally
            {
                // Restoration is attempted only if no actual comms error happened. Each later
                // restore step also stops once one of these steps reports a comms error.
                if (!failReason.IsActualCommsError)
                {
                    InstrumentLocal.UserAborted = false;
                    failReason = UpdateFailReason(InstrumentLocal.InstrumentUnlock(CommsRequestFlags.PreventForceLock), failReason);
                    failReason = UpdateFailReason(InstrumentLocal.SendCommsRequest("INIT", CommsRequestFlags.PreventForceLock), failReason);
                    // Sets the instrument back to the 25 degree default, whatever the run's start
                    // temperature was.
                    failReason = UpdateFailReason(InstrumentLocal.SetTemperature(DefaultStartTemperature), failReason);

                    if (InstrumentLocal.HasNormalForceTransducer && !failReason.IsActualCommsError)
                    {
                        // Only the normal force method used gap monitoring through
                        // ControlNormalForce, so only it switches that off here.
                        failReason = UpdateFailReason(InstrumentLocal.GapControlBackground.SendGapMonitorOff(GapMonitorOffSetting.SwitchOff), failReason);
                    }
                    if (!failReason.IsActualCommsError)
                    {
                        // The bearing mode read before the run is restored here, since the normal
                        // force method changed it to Stiff.
                        failReason = UpdateFailReason(InstrumentLocal.MotorControlInternal.SendBearingMode(previousBearingMode, CommsRequestFlags.PreventForceLock), failReason);
                    }
                    if (!failReason.IsActualCommsError)
                    {
                        // The compensation setting and value that were read at the start are sent
                        // back. The calibrated value itself is only written later, by
                        // CalibrationComplete.
                        failReason = UpdateFailReason(InstrumentLocal.GapControlBackground.SendGapTemperatureCompensationEnabled(previousGapTemperatureCompensation, CommsRequestFlags.PreventForceLock), failReason);
                    }
                    if (!failReason.IsActualCommsError)
                    {
                        failReason = UpdateFailReason(InstrumentLocal.GapControlBackground.SendGapTemperatureCompensation(previousGapTemperatureCompensationValue, CommsRequestFlags.PreventForceLock), failReason);
                    }
                }

                StopMonitorTemperature();
                // A finished run always waits for the user to accept. The geometry manager is not
                // yet told, because OnCalibrationCompleted skips it for WaitingForAccept.
                OnCalibrationCompleted(failReason, InstrumentAR.CalibratingState.WaitingForAccept);
                var whatToDisplay = 0;

                if (failReason.IsNoError)
                {
                    // whatToDisplay starts at 0, so this sets it to 144, bits 128 and 16. A failed
                    // run goes back to the initial settings display, value 3.
                    whatToDisplay |= 128 + 16;
                }
                else
                {
                    whatToDisplay = InitialSettings;
                }

                SetSubState(GapTemperatureCompensationSubState.Idle, whatToDisplay);
            }
        }

        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Display bits 1 and 2, value 3, are the view shown before a run and after Accept or
        /// cancel.
        /// </summary>
        private const int InitialSettings = 0 + 1 + 2;

        #region Scalar Properties

        /// <summary>
        /// The starting temperature
        /// </summary>
        private double StartTemperature
        {
            get { return ScalarPool[StartTemperatureId].GetDouble(); }
            set { ScalarPool[StartTemperatureId].SetNumericValue(value); }
        }

        /// <summary>
        /// The end temperature
        /// </summary>
        private double EndTemperature
        {
            get { return ScalarPool[EndTemperatureId].GetDouble(); }
            set { ScalarPool[EndTemperatureId].SetNumericValue(value); }
        }

        /// <summary>
        /// The temperature ramp rate in C/Min
        /// </summary>
        private double TemperatureRampRate
        {
            get { return ScalarPool[TemperatureRampRateId].GetDouble(); }
            set { ScalarPool[TemperatureRampRateId].SetNumericValue(value); }
        }
        
        /// <summary>
        /// The number of points to use for the calibration
        /// </summary>
        private int NumberOfPoints
        {
            get { return ScalarPool[NumberOfPointsId].GetInt(); }
            set { ScalarPool[NumberOfPointsId].SetNumericValue(value); }
        }
        
        /// <summary>
        /// The amount of time to wait between each sample in seconds
        /// </summary>
        private double EquilibrationTime
        {
            get { return ScalarPool[EquilibrationTimeId].GetDouble(); }
            set { ScalarPool[EquilibrationTimeId].SetNumericValue(value); }
        }

        /// <summary>
        /// The amount to move back when trying to zero the gap
        /// </summary>
        private double BackoffDistance
        {
            get { return ScalarPool[BackoffDistanceId].GetDouble(); }
            set { ScalarPool[BackoffDistanceId].SetNumericValue(value); }
        }

        /// <summary>
        /// The new gap temperature compensation value
        /// </summary>
        private double NewValue
        {
            get { return ScalarPool[NewValueId].GetDouble(); }
            set { ScalarPool[NewValueId].SetNumericValue(value); }
        }

        #endregion

        #region Setters/Getters

        /// <summary>
        /// The geometry to calibrate for
        /// </summary>
        public RheologyGeometry Geometry { get; private set; }

        /// <summary>
        /// Gets if the geometry is an acrylic geometry or not
        /// </summary>
        private bool IsAcrylicGeometry => GeometryArHelper.GetGeometryMaterial(Geometry) == GeometryArHelper.GeometryMaterial.Acrylic;

        /// <summary>
        /// The ramp step to use to ramp the temperature for the calibration
        /// </summary>
        private FlowTemperatureRampStep FlowStep { get; set; }

        /// <inheritdoc/>
        public virtual int TimeEstimate
        {
            get
            {
                if (SubState != GapTemperatureCompensationSubState.Idle)
                {
                    // For example, 7 points at 60 seconds each give 420 seconds; the estimate is 0
                    // while the handler is idle.
                    return (int)Math.Ceiling(NumberOfPoints * EquilibrationTime);
                }

                return 0;
            }
        }

        /// <inheritdoc/>
        public virtual int TimeTaken
        {
            get
            {
                if (SubState != GapTemperatureCompensationSubState.Idle)
                {
                    if (CurrentPointIndex >= 0)
                    {
                        // Completed points count in full at EquilibrationTime each. For example,
                        // at point 2 with 60 second waits, TimeTakenToCurrentPoint is 120.
                        var timeTaken = TimeTakenToCurrentPoint + TimeTakenCurrentPoint;
                        if (TimeStartCounting != DateTime.MinValue)
                        {
                            //If we are waiting for the temperature that should be included, as we are counting down the equilibration time.
                            //Otherwise we are doing other things and should not count that time
                            if (SubState == GapTemperatureCompensationSubState.SetTemperature)
                            {
                                // Live time is added only while the temperature is in tolerance.
                                // After 15 seconds in tolerance at point 2, the value above
                                // becomes 135.
                                if (CountingTime)
                                    timeTaken += DateTime.UtcNow.Subtract(TimeStartCounting).TotalSeconds;
                            }
                        }

                        // The total is truncated toward zero when cast to an integer.
                        return (int)timeTaken;
                    }
                }

                return 0;
            }
        }
        #endregion
        #endregion
        #region IHasTemperatureCheck Members

        public bool CheckMaxTemperature()
        {
            // The highest temperature used, whichever of start or end it is, is the one checked
            // against the instrument limit.
            var maxTemp = Math.Max(StartTemperature, EndTemperature);
            return CheckMaxTemperature(maxTemp, Resources.GapTemperatureCompensationTitle);
        }
        #endregion

        #region Static Gen 2 Methods
        public static ActualCommsError GetInvalidGapTemperatureCompensationValueReason(double value)
        {
            // Builds the out-of-range error for a compensation value from the variable's allowed
            // range, with code 32030.
            return GetInvalidValueReason(value, RheologyVariableConstants.GapTemperatureCompensation, Resources.GapTemperatureCompensationValueOutOfRange, 32030);
        }
        #endregion

        #region Private Non-Custom Methods
        private CalroVex.InstrumentARComms.ActualCommsError PerformCalibrationWithNormalForce()
        {
            //We require the bearing system to be harder in order to properly calculate the normal force so set a stiff bearing mode first
            var failReason = InstrumentLocal.MotorControlInternal.SendBearingMode(BearingMode.Stiff, CommsRequestFlags.PreventForceLock);
            if (CheckContinue(failReason))
            {
                // Bit 4 is set in the display mask only while zero gapping runs, and cleared again
                // right after it.
                SetSubState(GapTemperatureCompensationSubState.ZeroGap, WhatToDisplay | 4);
                // The gap is zeroed once, at the start temperature, before the instrument is
                // locked and normal force control begins.
                failReason = ZeroGap(true, StartTemperature, true, null);
                ResetTimeStartedAfterZeroGapIfRequired();
                SetSubState(GapTemperatureCompensationSubState.ZeroGap, WhatToDisplay & ~4);
            }

            if (CheckContinue(failReason))
            {
                //Lock the instrument for the rest of the calibration
                failReason = InstrumentLocal.InstrumentLock(CommsRequestFlags.PreventForceLock);
            }
            // Compression control has to be active before the temperature work, so that the gap
            // can follow the sample as it expands.
            if (CheckContinue(failReason))
            {
                //Get the Normal force instrument ready
                failReason = ControlNormalForce();
            }

            //Set the temperature to start and wait for the instrument to get there
            if (CheckContinue(failReason))
            {
                // Bit 64 is shown while the instrument is brought to the start temperature and
                // soaked there for DefaultEquilibrationTime.
                SetSubState(GapTemperatureCompensationSubState.SetTemperature, WhatToDisplay | 64);
                failReason = SetTemperatureAndWait();
                SetSubState(GapTemperatureCompensationSubState.SetTemperature, WhatToDisplay & ~64);
            }

            //Perfom the temperature ramp
            if (CheckContinue(failReason))
            {
                // The ramp writes its data points straight into ResultsFile through the flow step.
                failReason = PerformTemperatureRamp();
            }
            return failReason;
        }

        private ActualCommsError PerformCalibrationWithoutNormalForce()
        {
            // The stepped method builds its own zone with gap and temperature columns; the ramp's
            // data comes from the flow step instead.
            ResultsFile.AddZone();
            var resultsMatrix = ResultsFile[0].Matrix;
            resultsMatrix.AddVariable(VariableConstants.Gap);
            resultsMatrix.AddVariable(VariableConstants.Temperature);

            // The head is first moved out to BackoffDistance, so it is off the plate while the
            // first temperature is reached.
            var failReason = InstrumentLocal.GapControlBackground.SendGap(BackoffDistance, CommsRequestFlags.PreventForceLock);
            if (CheckContinue(failReason))
            {
                SetSubState(GapTemperatureCompensationSubState.PerformTemperatureRamp, 8 + 16);
                // Progress total is the point count; slot 0 is set to each point index in the loop
                // below.
                ScalarPool[ProgressId].SetValue(1, NumberOfPoints);
                var tempValue = StartTemperature;
                // Evenly spaced temperatures from start to end inclusive. For example, (80 - 25) /
                // (7 - 1) is about 9.17 degrees per step.
                var temperatureStep = (EndTemperature - StartTemperature) / (NumberOfPoints - 1);

                // The loop also stops at the first failed step, so later points are skipped.
                for (var pointIndex = 0; pointIndex < NumberOfPoints && CheckContinue(failReason); pointIndex++)
                {
                    CurrentPointIndex = pointIndex;
                    TimeTakenCurrentPoint = 0.0;
                    ScalarPool[ProgressId].SetValue(0, pointIndex);
                    SetSubState(GapTemperatureCompensationSubState.SetTemperature, WhatToDisplay | 64);
                    // The time is recorded here as well as in TemperatureSetStateChanged, which
                    // restarts it when tolerance is reached.
                    TimeStartCounting = DateTime.UtcNow;
                    failReason = SetTemperatureAndWait(tempValue);
                    SetSubState(GapTemperatureCompensationSubState.SetTemperature, WhatToDisplay & ~64);
                    // Once the wait ends, the point counts as one full EquilibrationTime, however
                    // long the temperature took to settle.
                    TimeTakenCurrentPoint = EquilibrationTime;

                    if (CheckContinue(failReason))
                    {
                        SetSubState(GapTemperatureCompensationSubState.ZeroGap, WhatToDisplay | 4);
                        // The gap is zeroed at the current temperature, and the encoder position
                        // is then read as the gap for this point.
                        failReason = ZeroGap(false, 0.0, false, null);
                        ResetTimeStartedAfterZeroGapIfRequired();
                        SetSubState(GapTemperatureCompensationSubState.ZeroGap, WhatToDisplay & ~4);
                        SetSubState(GapTemperatureCompensationSubState.PerformTemperatureRamp, WhatToDisplay);
                        // NaN stays only if the read fails, and in that case no point is stored.
                        double positionValue = double.NaN;
                        if (CheckContinue(failReason))
                        {
                            var gapReply = ReadEncoderPosition();
                            failReason = gapReply.CommsError;
                            positionValue = gapReply.Value;
                        }
                        if (CheckContinue(failReason))
                        {
                            // The point is added and filled inside a transaction on the results
                            // file. pointIndex is the row only while all earlier points were
                            // stored, which the loop's exit on failure ensures.
                            using (var t = Transaction.On(ResultsFile))
                            {
                                resultsMatrix.AddPoint();
                                resultsMatrix.SetValue(VariableConstants.Gap, pointIndex, positionValue);
                                resultsMatrix.SetValue(VariableConstants.Temperature, pointIndex, tempValue);
                            }
                        }
                    }

                    tempValue += temperatureStep;
                    // The cumulative time advances even when a point fails, but the loop then
                    // ends.
                    TimeTakenToCurrentPoint += EquilibrationTime;
                }
            }
            return failReason;
        }

        private ActualCommsError SetTemperatureAndWait(double temperature)
        {
            // Waits at the given temperature for EquilibrationTime, using the instrument's
            // tolerance setting for when the temperature counts as reached.
            return SetTemperatureAndWait(temperature, EquilibrationTime, InstrumentLocal.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitTolerance, true);
        }
        private CommsReply<double> ReadEncoderPosition()
        {
            var request = new CommsValueRequest("AGENCPOS", CommsRequestFlags.PreventForceLock, (ArInstrumentBase)InstrumentLocal);
            var result = request.Request();

            if (result.IsNoError)
            {
                // On success the raw encoder value is scaled by 1E-06. On failure the request's
                // own reply is returned, carrying its error.
                var reply = new CommsReply<double>(request.DoubleValue * 1.0E-06, result);
                return reply;
            }

            return request.GetDoubleReply();
        }
        
        private ActualCommsError PerformTemperatureRamp()
        {
            var procedure = InstrumentLocal.ProcedureFactory.CreateProcedure(Instrument.InstrumentType, ProcedureType.Flow, FlowRampType.TemperatureRamp, true);
            // Torque is held at 1.0E-7 and the step does not wait for temperature, so sampling
            // runs through the whole ramp at the given rate.
            var step = new FlowTemperatureRampStep(procedure, InstrumentLocal)
            {
                StartTemperature = StartTemperature,
                EndTemperature = EndTemperature,
                DoWaitForTemperature = false,
                RampTimeType = InstrumentAR.CommonStep.TemperatureRampType.RampRate,
                TemperatureRampRate = TemperatureRampRate,
                Torque = 1.0E-7,
                Controlling = ControlledFlowVariable.Torque,
                IgnoreVelocityTooLow = true,
                ArSamplingRateType = InstrumentAR.CommonStep.ArSamplingRateType.SecondsPerSample,
                ArSecondsPerSample = DefaultAcrylicStartTemperature,
                ResultsFile = ResultsFile,
            };
            
            // FlowStep is set only while the ramp runs, so that OnIdleTick can see when data
            // collection begins.
            FlowStep = step;
            ActualCommsError result;

            try
            {
                //Add our temperature idle processor to update the time taken
                MainApp.App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 5), OnIdleTick);
                // Total is the ramp length in seconds. For example, |80 - 25| * 60 / 1 degree per
                // minute gives 3300.
                ScalarPool[ProgressId].SetValue(1, Math.Abs(EndTemperature - StartTemperature) * DefaultEquilibrationTimeNoNormalForce / TemperatureRampRate);
                step.Perform();
            }
            finally
            {
                // The finally block clears the step and removes the idle client even if the ramp
                // throws. The step's error is read before the step is disposed.
                FlowStep = null;
                //No need to take any more idle time on our temperature, stop it
                MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);
            }
            result = step.StepCommsError;
            step.Dispose();

            return result;
        }

        private ActualCommsError ControlNormalForce()
        {
            // Compression mode with the numeric targets passed as given; these options also set an
            // initial value and return the head to its window.
            return InstrumentLocal.GapControlBackground.SendNormalForceControl(AutoTensionMode.SetNewForce, TensionOrCompression.Compression, 5, 0.200, 0.01, 0.01, ControlNormalForceOptions.SetInitialValue | ControlNormalForceOptions.ReturnToWindow, CommsRequestFlags.PreventForceLock);
        }

        private ActualCommsError SetTemperatureAndWait()
        {
            var procedure = InstrumentLocal.ProcedureFactory.CreateProcedure(Instrument.InstrumentType, ProcedureType.Conditioning, ConditioningCntrlType.Sample, true);
            
            // Sets and waits for the start temperature with a soak of DefaultEquilibrationTime
            // (300 seconds). The user cannot override it, and no preshear or normal force wait is
            // done.
            var step = new ConditioningSampleStep(procedure, InstrumentLocal)
            {
                Temperature = StartTemperature,
                DoWaitForTemperature = true,
                DoSetTemperature = true,
                TemperatureSoakTime = DefaultEquilibrationTime,
                TemperatureOverrideAllowed = InstrumentAR.CommonStep.AllowUserOverride.No,
                DoPerformEquilibration = false,
                DoPerformPreshear = false,
                DoPerformWaitForNormalForce = false,
            };
            step.Perform();
            return step.StepCommsError;
        }
        #region Calculate Results

        private ActualCommsError CalculateResults(int ignorePercentAtStart, int ignorePercentAtEnd)
        {
            var failReason = ActualCommsError.NoError;
            var fit = new InstrumentAR.CommonStep.RollingStraightLineFit();
            var zone = ResultsFile[0];
            var pointCount = zone.Matrix.PointCount;
            // Trims the range by the given percentages at each end. Start 25, end 80, 20 percent
            // each gives min 25 + 11 = 36 and max 80 - 11 = 69.
            var totalTemperatureDifference = Math.Abs(EndTemperature - StartTemperature);
            var min = Math.Min(StartTemperature, EndTemperature);
            var max = Math.Max(StartTemperature, EndTemperature);

            min += totalTemperatureDifference * ignorePercentAtStart / 100.0;
            max -= totalTemperatureDifference * ignorePercentAtEnd / 100.0;

            for (int pointIndex = 0; pointIndex < pointCount; pointIndex++)
            {
                //Need just the temperature and gap for all points in the range
                var temperature = zone.Matrix.GetDouble(VariableConstants.Temperature, pointIndex);
                // Points are fitted with temperature as x and gap as y, so the slope is the change
                // in gap per degree.
                if (DoubleRange.ValueGreaterThanOrEqual(temperature, min) && DoubleRange.ValueLessThanOrEqual(temperature, max))
                {
                    var gap = zone.Matrix.GetDouble(VariableConstants.Gap, pointIndex);
                    fit.AddPoint(temperature, gap);
                }
            }
            var slope = fit.Slope;
            var regression = fit.Regression;
            var scalarRange = InstrumentLocal.GetScalarRange(RheologyScalarIds.GapTemperatureCompensation);

            // When the instrument reports no valid range, NewValue is left unchanged and NoError
            // is returned.
            if (scalarRange.Valid)
            {
                NewValue = slope;
                ScalarPool[NewRegressionId].SetNumericValue(regression);

                // The slope is kept as NewValue even when it falls outside the range; the error
                // stops the run from being reported as a success.
                if (!DoubleRange.ValueGreaterThanOrEqual(slope, scalarRange.Min) || !DoubleRange.ValueLessThanOrEqual(slope, scalarRange.Max))
                {
                    failReason = GetInvalidGapTemperatureCompensationValueReason(NewValue);
                }
            }

            return failReason;
        }
        #endregion

        private void SetDefaults()
        {
            if (IsAcrylicGeometry)
            {
                // Acrylic geometries start and end at DefaultAcrylicStartTemperature.
                StartTemperature = DefaultAcrylicStartTemperature;
                EndTemperature = DefaultAcrylicStartTemperature;
            }
            else
            {
                StartTemperature = DefaultStartTemperature;
                EndTemperature = DefaultEndTemperature;
            }
            TemperatureRampRate = DefaultTemperatureRampRate;
            NumberOfPoints = DefaultNumberOfPoints;
            BackoffDistance = DefaultBackoffDistance;
            // Equilibration defaults to the 60 second value used between samples of the stepped
            // method.
            EquilibrationTime = DefaultEquilibrationTimeNoNormalForce;
        }

        private void UpdateTimeEstimate()
        {
            double multiple;
            if (InstrumentLocal.HasNormalForceTransducer)
            {
                // For the ramp, the estimate in minutes is 5 plus ramp length over rate. With 25
                // to 80 at 1 degree per minute that gives 60, and the scalar gets 3600 seconds.
                multiple = 5.0 + Math.Abs((EndTemperature - StartTemperature) / TemperatureRampRate);
            }
            else
            {
                // For the stepped method each point allows its wait plus 30. With defaults, (60 +
                // 30) * 7 = 630 and 630 / 60 gives 10.5 minutes.
                var totalTimeEstimate = (EquilibrationTime + MinTemperatureRange) * NumberOfPoints;
                multiple = totalTimeEstimate / DefaultEquilibrationTimeNoNormalForce;
                //More than whole of the equilibration time use is left over, take the next equilibrate time
                if (multiple * DefaultEquilibrationTimeNoNormalForce < totalTimeEstimate)
                {
                    // For 630 / 60 = 10.5 the product is 630 again, so no extra minute is added
                    // here.
                    multiple += 1.0;
                }
            }

            ScalarPool[CalibrationTimeId].SetValue(Math.Ceiling(multiple * DefaultEquilibrationTimeNoNormalForce));
            // This figure rounds up whole minutes and adds the nominal zero-gap seconds. For
            // example, 10.5 becomes 11 * 60 = 660 plus NominalTimeForZeroGap.
            LocalCalibrationTime = ((int)Math.Ceiling(multiple) * 60) + NominalTimeForZeroGap;
        }

        private void ResultsFileChanged(object sender, MultipleEventArgs e)
        {
            // File change events may come from another thread; processing is sent to the UI thread
            // asynchronously when that is needed.
            if (MainApp.App.InvokeRequiredForUI)
                MainApp.App.BeginInvokeForUI(new ProcessDocumentChangedCallback(ProcessDocumentChanged), sender, e);
            else
                ProcessDocumentChanged(sender, e);
        }
        
        private delegate void ProcessDocumentChangedCallback(object sender, MultipleEventArgs e);

        private void ProcessDocumentChanged(object sender, MultipleEventArgs e)
        {
            foreach (var eventArgs in e)
            {
                // Only this event type changes the display. It moves to the ramp substate with
                // bits 8 and 16 added.
                if (eventArgs.Type == 8192)
                {
                    using (var t = Transaction.On(ResultsFile))
                    {
                        SetSubState(GapTemperatureCompensationSubState.PerformTemperatureRamp, WhatToDisplay | 8 | 16);
                    }
                }
            }
        }

        protected override void OnCalibrationStarted()
        {
            // The base notification runs first, then the geometry manager, if there is one, is
            // told this geometry has started calibrating.
            base.OnCalibrationStarted();

            var geometryManager = GeometryManager;
            if (geometryManager != null)
            {
                geometryManager.OnCalibrationStarted(Geometry);
            }
        }

        protected override void OnCalibrationCompleted(ActualCommsError failReason, CalibratingState newState)
        {
            base.OnCalibrationCompleted(failReason, newState);

            // The state is read after the base call. A run left waiting for accept does not yet
            // notify the geometry manager, which is told only once the calibration moves on.
            if (CalibratingState != InstrumentAR.CalibratingState.WaitingForAccept)
            {
                var geometryManager = GeometryManager;
                if (geometryManager != null)
                {
                    geometryManager.OnCalibrationCompleted(Geometry);
                }
            }
        }

        private void OnIdleTick(object sender, EventArgs e)
        {
            //Keep the time taken unit up to date while collecting data
            if (CalibratingState == InstrumentAR.CalibratingState.Calibrating &&
                FlowStep != null)
            {
                // Slot 0 of progress is set to the seconds since the step began, but only once
                // data is being collected.
                if (FlowStep.DataCollectionStarted)
                {
                    //Keep the step underway time up to date once data collection has started
                    StatusTimeTaken = (int)(DateTime.UtcNow - FlowStep.StepStartTime).TotalSeconds;
                }
            }
        }

        /// <inheritdoc/>
        protected override void TemperatureSetStateChanged(object sender, TemperatureSetStateChangedEventArgs e)
        {
            // Equilibration counting applies only while waiting in the SetTemperature substate;
            // other temperature events pass straight to the base class.
            if (SubState == GapTemperatureCompensationSubState.SetTemperature)
            {
                // Each entry into tolerance restarts the count. A return to waiting stops it, so
                // only the latest in-tolerance stretch is counted live.
                if (e.State == TemperatureSetState.InTolerance)
                {
                    TimeStartCounting = DateTime.UtcNow; //UTC
                    CountingTime = true;
                }
                else
                {
                    if (e.State == TemperatureSetState.WaitingForTemperature)
                        CountingTime = false;
                }
            }
            base.TemperatureSetStateChanged(sender, e);
        }

        protected override void Dispose(bool isDisposing)
        {
            // The results file belongs to this handler and is disposed only on explicit disposal.
            if (isDisposing)
            {
                if (ResultsFile != null)
                {
                    ResultsFile.Dispose();
                }
            }

            base.Dispose(isDisposing);
        }

        protected override void Disconnect()
        {
            // Removes the idle client so that OnIdleTick stops firing once disconnected.
            MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);
        }

        private bool CheckParameters()
        {
            // The list checked depends on the method the instrument will use, so settings of the
            // other method do not stop a run.
            var result = CheckParameters(InstrumentLocal.HasNormalForceTransducer ? ParametersWithNormalForce : ParametersWithoutNormalForce);
            if (!result)
            {
                TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.GapTemperatureCompensationTitle, Resources.GapTemperatureCompensationInvalidParameters, MessageBoxIcon.Warning);
            }
            else
            {
                // The range check runs only after the parameters are valid, so at most one warning
                // is shown.
                result = CheckTemperatureRange();
            }
            return result;
        }

        private bool CheckTemperatureRange()
        {
            var result = true;
            //We need at least 30C of a range to be able to perform this calibration, otherwise the gap temperature
            //term is too small for us to reliably detect it
            if (Math.Abs(StartTemperature - EndTemperature) < MinTemperatureRange)
            {

                //Create the message that tells the user they must specify a greater range to perform the calibration
                var variablePreferences = ApplicationHelper.VariablePreferences;
                // The warning formats the 30 degree minimum in the user's temperature units.
                var temperatureVariable = ApplicationHelper.VariablesHandler.GetVariable(VariableConstants.Temperature);
                var minTemperatureStr = temperatureVariable.FormatWithoutConvert(MinTemperatureRange, variablePreferences, null, false, 0, false);
                var units = temperatureVariable.GetCurrentUnits(variablePreferences, null);

                var message = string.Format(CultureInfo.CurrentCulture, Resources.GapTemperatureCompensationFixTemperatureRange, minTemperatureStr, units);
                TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.GapTemperatureCompensationTitle, message, MessageBoxIcon.Warning);
                result = false;
            }
            return result;
        }

        private void SetSubState(GapTemperatureCompensationSubState newSubState, int newWhatToDisplay)
        {
            // A notification is raised only when the substate or the display mask actually
            // changes; repeated identical calls are silent.
            var invoke = newSubState != _subState || WhatToDisplay != newWhatToDisplay;
            _subState = newSubState;
            WhatToDisplay = newWhatToDisplay;

            if (invoke)
            {
                //This sets the initial display each time a new subsubstate is entered and invoke the changed method
                OnCalibrationStateChanged(CalibratingState);
            }
        }

        private void SetShowInitialSettings()
        {
            // Sets the display directly, without raising a state change.
            WhatToDisplay = InitialSettings;
        }

        private void ResetTimeStartedAfterZeroGapIfRequired()
        {
            if (ResetTimeStartedAfterZeroGap)
            {
                // Moves the recorded start back by NominalTimeForZeroGap seconds. With 120, the
                // elapsed time shows 2 minutes right after zero gapping, however long it took.
                TimeStarted = DateTime.UtcNow.Subtract(new TimeSpan(0, 0, 0, NominalTimeForZeroGap));
            }
        }
        #endregion
    }
}
