using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.InstrumentAR.TemperatureSystems;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// The main app class for the UHP zero heat flow calibration
    /// </summary>
    class UhpZeroHeatFlowCalibrationHandler : InstrumentCalibrationBase, IUhpZeroHeatFlowCalibration
    {
        #region Class #region Constants / Statics

        // ReSharper disable InconsistentNaming
        private const string SettingsKey = "ARUHPZeroHeatFlow";

        private static readonly Guid StartTemperatureId = ARScalarIds.ARUHPStartTemperature;
        private static readonly Guid EndTemperatureId = ARScalarIds.ARUHPEndTemperature;
        private static readonly Guid NumberOfPointsId = ARScalarIds.ARUHPNumberOfPoints;
        private static readonly Guid InitialEquilibrationTimeId = ARScalarIds.ARUHPInitialEquilibrationTime;
        private static readonly Guid AdjustEquilibrationTimeId = ARScalarIds.ARUHPAdjustEquilibrationTime;
        private static readonly Guid AverageTimeId = ARScalarIds.ARUHPAverageTime;
        private static readonly Guid AverageStableToleranceId = ARScalarIds.ARUHPAverageStableTolerance;
        private static readonly Guid GradientZeroToleranceId = ARScalarIds.ARUHPGradientZeroTolerance;
        private static readonly Guid GradientScaleFactorId = ARScalarIds.ARUHPGradientScaleFactor;
        private static readonly Guid GradientSpanId = ARScalarIds.UHPGradientCalibrationSpan;
        private static readonly Guid GradientOffsetId = ARScalarIds.UHPGradientCalibrationOffset;

        private static readonly Guid ProgressId = ScalarIds.StatusPointNumber;
        private static readonly Guid RegressionId = ARScalarIds.ARRegressionNewValue;
        private static readonly Guid AverageErrorId = ARScalarIds.ARUHPAverageError;
        private static readonly Guid PeakErrorId = ARScalarIds.ARUHPPeakError;

        private static readonly CalibrationScalarDefinition[] DoubleScalars =
            {
                new CalibrationScalarDefinition(StartTemperatureId, "StartTemperature"),
                new CalibrationScalarDefinition(EndTemperatureId, "EndTemperature"),
                new CalibrationScalarDefinition(NumberOfPointsId, "NumberOfPoints"),
                new CalibrationScalarDefinition(InitialEquilibrationTimeId, "InitialEquilibrationTime"),
                new CalibrationScalarDefinition(AdjustEquilibrationTimeId, "AdjustEquilibrationTime"),
                new CalibrationScalarDefinition(AverageTimeId, "AverageTime"),
                new CalibrationScalarDefinition(AverageStableToleranceId, "AverageStableTolerance"),
                new CalibrationScalarDefinition(GradientZeroToleranceId, "GradientZeroTolerance"),
                new CalibrationScalarDefinition(GradientScaleFactorId, "GradientScaleFactor"), 
                new CalibrationScalarDefinition(GradientSpanId, null), 
                new CalibrationScalarDefinition(GradientOffsetId, null)
            };

        // The error codes for which the calibration is still shown as completed with the results
        private static readonly List<ushort> FailureCodes = new List<ushort>
            {
                (ushort)ArCommsErrorCode.UhpGradientOffsetValueOutOfRange,
                (ushort)ArCommsErrorCode.UhpGradientSpanAndOffsetValueOutOfRange,
                (ushort)ArCommsErrorCode.UhpGradientSpanValueOutOfRange,
                (ushort)ArCommsErrorCode.UHPGradientOffsetTooLarge
            };

        // ReSharper restore InconsistentNaming

        // The time it takes for the electronics to warm up before reading the UHP zero point
        private const double ElectronicsWarmUpTime = 60.0; // seconds

        // The number of points to read for the zero value reading
        private const int ZeroValueNumberOfPoints = 10;

        // The graph of min Temperature vs UHP adjustment is used to work out the scale factor and the offset
        // To get a good fit we set the gradient span to zero and the offset to zero to start.
        // If the offset gets greater than 20 it is likely the show gradient test failed so we abort
        private const double MaxGradientOffset = 20.0;

        private UhpZeroHeatFlowSubState _subState;

        // We keep a copy of the original settings that we change so that we can reset them after the calibration
        private bool _originalGapTemperatureCompensationEnabled;
        private int _originalUhpModellingEnabled;
        private bool _originalUhpModellingRead;
        private TemperatureSystemSettings _originalTemperatureSettings;
        private readonly WaitForUser _waitForUser = new WaitForUser();

        /// <summary>The zero value read from the UHP before the calibration points</summary>
        private double _zeroValue;

        /// <summary>The original bearing mode setting</summary>
        private BearingMode _originalBearingMode = BearingMode.Unknown;
        /// <summary>The original gradient span, this is sent back at the end of the calibration</summary>
        private double _originalGradientSpan = double.NaN;

        /// <summary>The original gradient offset, this is sent back at the end of the calibration</summary>
        private double _originalGradientOffset = double.NaN;

        // When doing the calibration we take values at regular points over the temperature range. For each point
        // a time estimate is used which is calculated from the times it previously took to reach temp and do the 
        // calibration, with an adjustment factor each time we have to adjust the zero point.
        private List<double> PointTimeEstimates { get; set; }
        // The index used for which time estimate to add to the times so far.
        private int CurrentPointIndex { get; set; }
        // We count the time for each point, this is the date when the time started
        private DateTime TimeStartCounting { get; set; }

        // True if we are waiting for temperature, false if we have temperature and are counting the stable time
        private bool SettingTemperature { get; set; }

        // The total time taken up to and including all points reached before the current point, i.e not including the current point
        private double TimeTakenToCurrentPoint { get; set; }

        // The time taken so far for the current point
        private double TimeTakenCurrentPoint { get; set; }
        // True if we are in the process of counting the stable time
        private bool CountingTime { get; set; }

        #endregion Class #region Constants / Statics

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrument">The instrument to calibrate</param>
        public UhpZeroHeatFlowCalibrationHandler(IInstrumentAr instrument) : base(instrument)
        {
            AddScalars(DoubleScalars);
            AddScalar(ProgressId);
            ((ValueList)ScalarPool[ProgressId]).Count = 2;
            CreateZeroGapHandler();
            SetShowInitialSettings();
        }

        #region Class #region Properties

        /// <summary>
        /// Return the substate of the routine
        /// </summary>
        public UhpZeroHeatFlowSubState SubState
        {
            get { return _subState; }
        }

        /// <summary>
        /// The start temperature of the calibration
        /// </summary>
        public double StartTemperature
        {
            get { return ((SuperValue)ScalarPool[StartTemperatureId]).GetDouble(); } 
            protected set { ((SuperValue)ScalarPool[StartTemperatureId]).SetNumericValue(value); }
        }

        /// <summary>
        /// The end temperature of the calibration
        /// </summary>
        public double EndTemperature
        {
            get { return ((SuperValue)ScalarPool[EndTemperatureId]).GetDouble(); }
            protected set { ((SuperValue)ScalarPool[EndTemperatureId]).SetNumericValue(value); }
        }

        /// <summary>
        /// The calculated UHP gradient span
        /// </summary>
        public double GradientSpan
        {
            get { return ((SuperValue)ScalarPool[GradientSpanId]).GetDouble(); }
            protected set { ((SuperValue)ScalarPool[GradientSpanId]).SetNumericValue(value); }
        }
        
        /// <summary>
        /// The UHP offset
        /// </summary>
        public double GradientOffset
        {
            get { return ((SuperValue)ScalarPool[GradientOffsetId]).GetDouble(); } 
            protected set { ((SuperValue)ScalarPool[GradientOffsetId]).SetNumericValue(value); }
        }

        /// <summary>
        /// The regression value
        /// </summary>
        public double Regression
        {
            get { return ((SuperValue)ScalarPool[RegressionId]).GetDouble(); }
            protected set { ((SuperValue)ScalarPool[RegressionId]).SetNumericValue(value); }
        }

        /// <summary>
        /// Number of points on the calibration
        /// </summary>
        public int NumberOfPoints
        {
            get { return ((SuperValue)ScalarPool[NumberOfPointsId]).GetInt(); }
            protected set { ((SuperValue)ScalarPool[NumberOfPointsId]).SetNumericValue(value); }
        } 

        /// <summary>
        /// Do a gap zeroing before doing the ZeroGap method. Note this replaces the existing ZeroGap flag and DoSetGapBeforeZeroGap.
        /// </summary>
        public bool DoSetGapBeforeZeroGap {get;set;}


        /// <summary>The name of the calibration</summary>
        protected override string CalibrationName
        {
            get { return ExceptionResources.UhpZeroHeatFlowCalibrationHandler_CalibrationName_UHP_zero_heat_flow; }
        }

        /// <summary>
        /// The name of the output file
        /// </summary>
        protected virtual string OutputFileName
        {
            get { return "UHPCalibration.txt"; }
        }

        protected double InitialEquilibrationTime
        { 
            get { return ((SuperValue)ScalarPool[InitialEquilibrationTimeId]).GetDouble(); } 
            set { ((SuperValue)ScalarPool[InitialEquilibrationTimeId]).SetNumericValue(value);} 
        }

        protected double AdjustEquilibrationTime
        {
            get { return ((SuperValue)ScalarPool[AdjustEquilibrationTimeId]).GetDouble(); }
            set { ((SuperValue)ScalarPool[AdjustEquilibrationTimeId]).SetNumericValue(value); }
        }

        protected double AverageTime
        {
            get { return ((SuperValue)ScalarPool[AverageTimeId]).GetDouble(); }
            set { ((SuperValue)ScalarPool[AverageTimeId]).SetNumericValue(value); }
        }

        protected double AverageStableTolerance
        {
            get { return ((SuperValue)ScalarPool[AverageStableToleranceId]).GetDouble(); }
            set { ((SuperValue)ScalarPool[AverageStableToleranceId]).SetNumericValue(value); }
        }
        
        protected double GradientZeroTolerance
        {
            get { return ((SuperValue)ScalarPool[GradientZeroToleranceId]).GetDouble(); }
            set { ((SuperValue)ScalarPool[GradientZeroToleranceId]).SetNumericValue(value); }
        }

        protected double GradientScaleFactor
        {
            get { return ((SuperValue)ScalarPool[GradientScaleFactorId]).GetDouble(); }
            set { ((SuperValue)ScalarPool[GradientScaleFactorId]).SetNumericValue(value); }
        }

        protected double AverageError
        {
            get { return ((SuperValue)ScalarPool[AverageErrorId]).GetDouble(); }
            set { ((SuperValue)ScalarPool[AverageErrorId]).SetNumericValue(value); }
        }

        protected double PeakError
        {
            get { return ((SuperValue)ScalarPool[PeakErrorId]).GetDouble(); }
            set { ((SuperValue)ScalarPool[PeakErrorId]).SetNumericValue(value); }
        }

        /// <summary>
        /// Return the list of the scalars for the INT16 types
        /// </summary>
        protected override CalibrationScalarDefinition[] IntScalarDefinitions { get { return null; } }

        /// <summary>
        /// And returns the list of scalars for the double values
        /// </summary>
        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions { get { return DoubleScalars; } }

        /// <summary>
        /// The settings key used by the CalibrationBase class
        /// </summary>
        public override string CalibrationSettingsKey
        {
            get { return SettingsKey; }
        }
        /// <summary>Gets the results file used for testing.</summary>
        public ResultsFileAr ResultsFile { get; set; }

        /// <summary>
        /// The time taken to perform the ZeroGap
        /// </summary>
        public int StatusTimeTaken
        {
            get { return ((ValueList)ScalarPool[ProgressId]).GetInt(0); }
            set { ((ValueList)ScalarPool[ProgressId]).SetValue(0, value); }
        }

        /// <summary>
        /// The calibration required state comes from the electronics board so it is hard-coded to be un-determined here
        /// </summary>
        public override CalibrationRequiredState CalibrationRequiredState
        {
            get { return CalibrationRequiredState.None; }
        }

        // We save the time when the electronics was connected, we need to wait for a short while to let the
        // electronics warm up before we get a good zero value.
        private DateTime TimeElectronicsConnected { get; set; }

        /// <summary>
        /// Get the document type
        /// </summary>
        public override ArInstrumentDocumentType DocumentType { get { return ArInstrumentDocumentType.TemperatureSystemCalibrations; } }

        /// <summary>
        /// The distance to raise the head while doing the initial zeroing. It is a property so the more recent instruments
        /// can set it to something smaller appropriate for
        /// </summary>
        protected virtual double RaiseHeadDistance { get { return 0.0025; } }
        
        /// <summary>
        /// This is true if we changed the span or offset during the calibration
        /// </summary>
        private bool GradientSettingsModified { get; set; }
        
        /// <summary>
        /// User pressed the cancel button
        /// </summary>
        private bool HasUserAborted { get; set; }
        #endregion Class #region Properties

        #region CalibrationBase ConfigSettingBase virtuals

        /// <summary>
        /// Initialization method
        /// </summary>
        public override void Initialize()
        {
            OnFinishInitializingScalars();
            base.Initialize();
        }

        /// <summary>
        /// Perform the ZeroGap command, perform calls this
        /// after calling OnCalibrationStarted
        /// </summary>
        public override void Perform()
        {
            // While calibrating, the same action continues: it completes the user movement during
            // zero gap, or otherwise releases the wait for the user.
            if (IsCalibrating)
            {
                if (SubState == UhpZeroHeatFlowSubState.ZeroGap)
                {
                    if (ZeroGapHandler != null && ZeroGapHandler.GapState == GapStatus.UserMovement)
                    {
                        ZeroGapHandler.UserMovementComplete();
                    }
                }
                else
                {
                    _waitForUser.Continue();
                }
            }
            else if (CheckParameters())
            {
                StatusTimeTaken = 0;
                ((ValueList)ScalarPool[ProgressId]).SetValue(1, 0);
                TimeElectronicsConnected = DateTime.UtcNow;

                // We estimate the time taken for each point 
                PointTimeEstimates = new List<double>();
                // The base estimate per point is one initial equilibration plus two average
                // windows, because stability needs at least two windows. Worked number: 120 s + 2
                // × 30 s gives 180 s per point.
                for (int i = 0; i < NumberOfPoints; i++)
                {
                    PointTimeEstimates.Add(InitialEquilibrationTime + (AverageTime * 2.0));
                }

                // The date should not be changed while we are counting so we can do this without a lock
                TimeStartCounting = DateTime.MinValue;
                // An index of -1 makes TimeTaken return 0 until the first point begins.
                CurrentPointIndex = -1;
                TimeTakenToCurrentPoint = 0.0;
                TimeTakenCurrentPoint = 0.0;

                base.Perform();
            }
        }

        #endregion CalibrationBase ConfigSettingBase virtuals

        #region CalibrationBase Virtual Methods

        private static bool CheckParameters()
        {
            // There are no parameters to check on this calibration, the values are sanity checked
            // when they are entered.
            return true;
        }

        /// <summary>
        /// Perform the calibration routine
        /// </summary>
        protected override void PerformCalibration()
        {
            ActualCommsError failReason = ActualCommsError.NoError;

            try
            {
                // Save all the settings
                SaveSettings();

                // Create an empty results file object to work on
                CreateResults();

                SetSubState(UhpZeroHeatFlowSubState.Idle, 0);
                OnCalibrationStarted();

                // Start the temperature monitoring
                StartMonitorTemperature();

                // Remember the existing instrument settings
                failReason = RememberInstrumentSettings();

                if (CheckContinue(failReason))
                {
                    // Perform the initial zeroing (the ZeroGap function)
                    failReason = PerformInitialZeroing();
                }

                // Now tell the user to install the probe
                if (CheckContinue(failReason))
                {
                    SetSubState(UhpZeroHeatFlowSubState.InsertProbe, 256);
               
                    failReason = WaitToContinue();
                }

                // Perform the UHP zero heat flow calibration, this measures the zero point heat flow
                // at all temperature points
                if (CheckContinue(failReason))
                {
                    failReason = PerformZeroHeatFlowCalibration();
                }

                // Calculate the UHP results
                if (CheckContinue(failReason))
                {
                    failReason = CalculateResults();
                }
            }
            catch (NullReferenceException)
            {
                // This could occur if the instrument was disposed
                failReason = ActualCommsError.UserAbort;
            }
            finally
            {
                // This is captured before InstrumentLocal.UserAborted is cleared in
                // ReinstateInstrumentSettings. CalibrationComplete reads it later to skip sending
                // span and offset after an abort.
                HasUserAborted = failReason.IsUserAborted || Instrument.UserAborted;
                ShowStatus(string.Empty);
                CalibratingState = CalibratingState.ReinstatingInstrument;
                // This runs in the finally block, so settings are restored after an error, an
                // abort or a NullReferenceException. It must come before the completion dialog and
                // before FailReason is set.
                failReason = ReinstateInstrumentSettings(failReason);

                // Set the state to make the calibration completed dialog appear
                OnCalibrationCompletedIdleForAbort(failReason, CalibratingState.WaitingForAccept);

                int whatToDisplay = 0;

                // The completed view with Stop and Save is shown on success and also for the
                // range-failure codes in FailureCodes. Any other error goes back to the initial
                // button set.
                if (failReason.IsNoError || FailureCodes.Contains(failReason.ErrorCode))
                {
                    whatToDisplay = (int)(UhpZeroHeatFlowWhatToDisplay.ShowStop | UhpZeroHeatFlowWhatToDisplay.ShowSave);
                }
                else
                {
                    whatToDisplay = (int)InitialSettings;
                }

                StopMonitorTemperature();
                SetSubState(UhpZeroHeatFlowSubState.Idle, whatToDisplay);

                FailReason = failReason;
            }
        }

        /// <summary>
        /// Create an empty results file to put the data into
        /// </summary>
        protected void CreateResults()
        {
            ResultsFile = new ResultsFileAr(true, string.Empty);

            // We copy the geometry so that we can use it when following the tool from the instrument
            ICloneable geometryInstrument = InstrumentLocal.CurrentGeometry;
            if (geometryInstrument != null)
            {
                ResultsFile.SetGeometry(geometryInstrument.Clone() as IGeometry);
            }
            AddCalibrationZones();
        }

        /// <summary>Adds the calibration zones.</summary>
        protected virtual void AddCalibrationZones()
        {
            CheckParameter.ForNull(ResultsFile, null);
            AddZone(ExceptionResources.UhpZeroHeatFlowCalibrationHandler_AddCalibrationZones_Calibration);
        }

        /// <summary>
        /// Adds a zone to the results.
        /// The zone added is the UHP calibration style, it contains variables for Temperature, UHP Adjustment and UHP line fit.
        /// </summary>
        /// <param name="name">The name of the zone to add</param>
        /// <returns>The results CalibrationZone added to the results.</returns>
        protected IResultsZone AddZone(string name)
        {
            CheckParameter.ForNull(ResultsFile, null);

            IResultsZone resultsZone = ResultsFile.AddZone();
            resultsZone.Name = name;
            resultsZone.Matrix.AddVariable(VariableConstants.Temperature);
            resultsZone.Matrix.AddVariable(ARVariableConstants.UHPAdjustmentTemperature);
            resultsZone.Matrix.AddVariable(ARVariableConstants.UHPLineFit);
            return resultsZone;
        }

        /// <summary>
        /// Remember the instrument settings that we are going to change
        /// </summary>
        private ActualCommsError RememberInstrumentSettings()
        {
       
            // This code logic should show up in the log file
            ActualCommsError failReason = InstrumentLocal.ReadCnfValue(ConfigurationParameterConstant.ConfigUHPModellingEnabled, CommsRequestFlags.Sync, out _originalUhpModellingEnabled);
            _originalUhpModellingRead = failReason.IsNoError;
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.MotorControlInternal.ReadBearingMode(out _originalBearingMode);
            }
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.InstrumentOptionsInternal.ReadTemperatureCalibrationValues(InstrumentLocal.TemperatureControlInternal.CurrentTemperatureSystem, out _originalTemperatureSettings);
            }
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.GapControlBackground.ReadGapTemperatureCompensationEnabled(CommsRequestFlags.Sync, out _originalGapTemperatureCompensationEnabled);
            }
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.ReadPrmValue(ParameterConstant.PrmGradientSpan, CommsRequestFlags.Sync, out _originalGradientSpan);
            }
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.ReadPrmValue(ParameterConstant.PrmGradientOffset, CommsRequestFlags.Sync, out _originalGradientOffset);
            }
            return failReason;
        }

        /// <summary>
        /// Reinstate the instrument settings which have been changed for the calibration.
        /// </summary>
        /// <param name="failReason">The reason for the fail.</param>
        /// <returns>The ActualCommsError for the current operation.</returns>
        private ActualCommsError ReinstateInstrumentSettings(ActualCommsError failReason)
        {
            // Make sure we are not aborted
            InstrumentLocal.UserAborted = false;

            // The temperature, compensation, idle and raise-head steps are skipped after a real
            // comms error. The offset-too-large error does not count as one, so they still run
            // after it.
            if (!IsActualCommsError(failReason))
            {
                failReason = UpdateFailReason(InstrumentLocal.InstrumentOptionsInternal.SendTemperatureCalibrationValues(_originalTemperatureSettings), failReason);
            }
            if (!IsActualCommsError(failReason))
            {
                failReason = UpdateFailReason(InstrumentLocal.GapControlBackground.SendGapTemperatureCompensationEnabled(_originalGapTemperatureCompensationEnabled, CommsRequestFlags.Sync), failReason);
            }
            if (!IsActualCommsError(failReason))
            {
                failReason = UpdateFailReason(InstrumentLocal.TemperatureControlInternal.SetTemperatureSystemIdle(), failReason);
            }
            if (!IsActualCommsError(failReason))
            {
                failReason = RaiseHead(failReason);
            }

            // The bearing mode, modelling mode and gradient values are restored even after a comms
            // error. UpdateFailReason gets the result of each send, and each send starts from
            // NoError.
            if (_originalBearingMode != BearingMode.Unknown)
            {
                failReason = UpdateFailReason(InstrumentLocal.MotorControlInternal.SendBearingMode(_originalBearingMode, CommsRequestFlags.Sync), failReason);
            }
            // The modelling mode is only sent back if it was read successfully.
            if (_originalUhpModellingRead)
            {
                failReason = UpdateFailReason(SendModellingMode((UhpModellingMode)_originalUhpModellingEnabled, ActualCommsError.NoError), failReason);
            }

            if (GradientSettingsModified)
            { 
                // We always want to reset the gradient back even if there was an error

                failReason = UpdateFailReason(SendGradientOffset(double.IsNaN(_originalGradientOffset)? 0.0: _originalGradientOffset, ActualCommsError.NoError, CommsRequestFlags.Sync), failReason);
                // Offset is restored before span, the same order as ResetGradientSpanAndOffset.
                failReason = UpdateFailReason(SendGradientSpan(double.IsNaN(_originalGradientSpan)? 0.0: _originalGradientSpan, ActualCommsError.NoError, CommsRequestFlags.Sync), failReason);
            }

            return failReason;
        }

        /// <summary>
        /// Checks to see if the actual comms error should override.
        /// </summary>
        /// <param name="failReason">The reason for the fail.</param>
        /// <returns>The value of the actual comms error</returns>
        private static bool IsActualCommsError (ActualCommsError failReason)
        {
            // The offset-too-large code is excluded here so that a too-large offset still restores
            // the temperature and gap settings.
            return failReason.IsActualCommsError &&
                                            failReason.ErrorCode != (uint)ArCommsErrorCode.UHPGradientOffsetTooLarge;
        }

        /// <summary>
        /// Raises the head for the zero and temperature offset methods.
        /// </summary>
        /// <param name="failReason">The failing reason.</param>
        /// <returns>The ActualCommsError for the current operation.</returns>
        protected ActualCommsError RaiseHead(ActualCommsError failReason)
        {
            double raiseHeadDistance;
            CommsReply<GapValue> gapReply = InstrumentLocal.GapControlBackground.ReadGap(CommsRequestFlags.Async);
            // If the gap cannot be read, or is not valid, a fixed 0.005 is used. Otherwise the
            // head goes 0.001 above the current gap.
            if (!gapReply.IsNoError || !gapReply.Value.IsGapValid)
            {
                raiseHeadDistance = 0.005; // Swag
            }
            else
            {
                raiseHeadDistance = gapReply.Value.InstrumentGap + 0.001;
            }
            // This sends asynchronously, so the head may still be moving when the method returns.
            failReason = UpdateFailReason(InstrumentLocal.SendGap(raiseHeadDistance, CommsRequestFlags.Async/*Test Harness can't do Sync*/), failReason);
            return failReason;
        }
         
        /// <summary>
        /// Do the initial zeroing for the calibration. The zero gap will set the temperature profile
        /// to the temperature start temperature value.
        /// </summary>
        private ActualCommsError PerformInitialZeroing()
        {
            int whatToDisplaySaved = WhatToDisplay;
            // WhatToDisplay is saved first so that the substate set after SetGapBeforeZeroGap can
            // restore the buttons from before zeroing with Abort added.
            SetSubState(UhpZeroHeatFlowSubState.ZeroGap, WhatToDisplay | (int)UhpZeroHeatFlowWhatToDisplay.ShowAbort);

            ShowStatus(Properties.Resources.ZeroingGap);

            ActualCommsError failReason = ActualCommsError.NoError;
            
            // This is now not used by any calibrations (was added to the UHP calibration, but removed from 90) but 
            // can be added to other calibrations if needed.
            if (DoSetGapBeforeZeroGap)
            {
                failReason = SetGapBeforeZeroGap();

                SetSubState(UhpZeroHeatFlowSubState.ZeroGap, whatToDisplaySaved | (int)UhpZeroHeatFlowWhatToDisplay.ShowAbort);
            }
            if (CheckContinue(failReason))
            {
                // The zero gap also brings the temperature to StartTemperature, so the first point
                // starts already near its set temperature.
                failReason = ZeroGap(true, StartTemperature, true);
            }

            // The substate changes even when zeroing failed, so the Abort button is removed before
            // the checks below.
            SetSubState(UhpZeroHeatFlowSubState.ReadingInitialValues, (WhatToDisplay & ~(int)UhpZeroHeatFlowWhatToDisplay.ShowAbort) | (int)UhpZeroHeatFlowWhatToDisplay.ShowContinue); // Reading initial zero value.
            if (CheckContinue(failReason))
            {
                // This raises the head by the virtual RaiseHeadDistance, 0.0025 by default, before
                // stiff bearing mode is set and the zero value is read.
                failReason = InstrumentLocal.GapControlBackground.SendGap(RaiseHeadDistance, CommsRequestFlags.Sync);
            }
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.MotorControlInternal.SendBearingMode(BearingMode.Stiff, CommsRequestFlags.Sync);
            }

            // Instruments for which IsDhrInstrument is true skip the wait and the zero read. They
            // use a zero of 0.0, so raw READ USER values go straight into the gradient formula.
            if (!Instrument.IsDhrInstrument)
            {
                ShowStatus(Resources.ReadUHPZeroValue);

                if (CheckContinue(failReason))
                {
                    // The elapsed time is cast to whole seconds, so up to just under 1 s more is
                    // waited than strictly needed. TimeElectronicsConnected is set in Perform when
                    // the run starts, so the gap zeroing that runs first usually uses up part of
                    // the 60 s.
                    int difference = (int)(DateTime.UtcNow - TimeElectronicsConnected).TotalSeconds;
                    if (difference < ElectronicsWarmUpTime)
                    {
                        failReason = WaitForTime(ElectronicsWarmUpTime - difference, failReason);
                    }
                }

                if (CheckContinue(failReason))
                {
                    failReason = ReadZeroValue();
                }
            }
            else
            {
                _zeroValue = 0.0;
            }
            
            return failReason;
        }

        /// <summary>
        /// Do a gap zeroing. This is no longer used because it is doubling up with the ZeroGap in the zeroing but can
        /// be re-instated if needed.
        /// </summary>
        private ActualCommsError SetGapBeforeZeroGap()
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            CommsReply<GapValue> reply = InstrumentLocal.GapControlBackground.ReadGap();
            if (reply.IsNoError)
            {
                if (reply.Value.IsGapValid)
                {
                    SendGapParameters sendParameters = new SendGapParameters(0.001) 
                                                                { 
                                                                    AllowOverrideWaitForGap = false, 
                                                                    WaitForGap = true // Waits for the GapPositionState back to I (Idle).
                                                                };
                    // WaitForGap makes this block until the gap move is idle. sendParameters is
                    // passed by ref and carries the result back.
                    InstrumentLocal.GapControlBackground.SendGapAndWait(ref sendParameters);

                    failReason = sendParameters.FailReason;
                }
                else
                {
                    SetSubState(UhpZeroHeatFlowSubState.SetGapBeforeZeroGap, WhatToDisplay & ~(int)UhpZeroHeatFlowWhatToDisplay.ShowAbort);
                    // An invalid gap waits for the user. The result of that wait is passed back
                    // from this method.
                    failReason = WaitToContinue();
                }
            }
            else
            {
                failReason = reply.CommsError;
            }

            return failReason;
        }

        /// <summary>
        /// Perform the zero heat flow at all the points of the calibration.
        /// </summary>
        protected virtual ActualCommsError PerformZeroHeatFlowCalibration()
        {
            return PerformZeroHeatFlowCalibration(UhpZeroHeatFlowSubState.Calibrating, ResultsFile[0].Matrix, -1.0, 0, NumberOfPoints);
        }

        /// <summary>
        /// Perform the zero heat flow calibration at all the temperatures by going to each temperature and taking readings.
        /// </summary>
        /// <param name="matrix">Results matrix to store results in</param>
        /// <param name="newSubState">This is the new sub state value</param>
        /// <param name="adjustFactor">Multiplier for the span</param>
        /// <param name="pointOffset">The point index offset, this is greater than zero for the lower calibration section</param>
        /// <param name="totalNumberOfPoints">Progress indicator for progress scale</param>
        protected ActualCommsError PerformZeroHeatFlowCalibration(UhpZeroHeatFlowSubState newSubState, ResultsMatrix matrix, double adjustFactor, int pointOffset, int totalNumberOfPoints)
        {
            ShowStatus(string.Empty);
            SetSubState(newSubState, (int)(UhpZeroHeatFlowWhatToDisplay.ShowStop
                | UhpZeroHeatFlowWhatToDisplay.ShowSem | UhpZeroHeatFlowWhatToDisplay.ShowGap));

            ((ValueList)ScalarPool[ProgressId]).SetValue(1, totalNumberOfPoints);
            ActualCommsError failReason = ActualCommsError.NoError;

            // This is set before any send so that ReinstateInstrumentSettings always restores span
            // and offset, even if the reset below fails partway.
            GradientSettingsModified = true;
            // Span and offset are zeroed before any point is measured so that each recorded offset
            // is measured from a zero baseline. The line fit in CalculateResults depends on that.
            failReason = ResetGradientSpanAndOffset(failReason);
            failReason = SendModellingMode(UhpModellingMode.ModellingOff, failReason);

            failReason = InitializeZeroHeatFlowCalibration(failReason);

            if (CheckContinue(failReason))
            {
                // Figure out the increment to take for the points
                double difference = (EndTemperature - StartTemperature) / (NumberOfPoints - 1);
                for (int pointIndex = 0; pointIndex < NumberOfPoints && CheckContinue(failReason); ++pointIndex)
                {
                    CurrentPointIndex = pointIndex;
                    TimeTakenCurrentPoint = 0.0;

                    using (Transaction.On(ScalarPool))
                    {
                        // The progress indicator in percent
                        ((ValueList) ScalarPool[ProgressId]).SetValue(0, (pointIndex + pointOffset));

                        // Show the status
                        ShowStatus(Resources.SettingTemperaturePoint, pointIndex + pointOffset, NumberOfPoints);
                    }

                    // Calculate the new temperature to set
                    double temp = StartTemperature + (pointIndex * difference);

                    // While SettingTemperature is true, TimeTaken adds elapsed time only after
                    // TemperatureSetStateChanged reports InTolerance and sets CountingTime.
                    SettingTemperature = true;
                    // Now set the temperature and wait until we are in tolerance and the temperature has stayed
                    // there for the initial equilibrium time
                    TimeStartCounting = DateTime.UtcNow;
                    
                    NotifyDebug(string.Format("UHP point {0} set temperature {1:G4}", pointIndex, temp));
                    failReason = SetTemperatureAndWait(temp);

                    SettingTemperature = false;
                    // From here the time for this point counts as InitialEquilibrationTime plus
                    // the elapsed time since TimeStartCounting. GradientZeroLoop resets that start
                    // time right away.
                    TimeTakenCurrentPoint = InitialEquilibrationTime;

                    if (CheckContinue(failReason))
                    {
                        // Show reading data
                        ShowStatus(Resources.ReadingData, pointIndex + pointOffset, NumberOfPoints);

                        // Now do the gap zero loop
                        NotifyDebug(string.Format("UHP point {0} gradient zero loop", pointIndex));
                        failReason = GradientZeroLoop(temp, matrix, adjustFactor);
                    }

                    // Now we have reached the temperature and all is well, record the time we took to get here which will be used
                    // to estimate how long it will take to reach the next point
                    TimeTakenToCurrentPoint += PointTimeEstimates[CurrentPointIndex];
                }
            }
            return failReason;
        }

        /// <summary>
        /// Show the status
        /// </summary>
        /// <param name="text">The text to show</param>
        /// <param name="pointIndex">The index in the array</param>
        /// <param name="pointCount">The number of points</param>
        private void ShowStatus(string text, int pointIndex, int pointCount)
        {
            ShowStatus(string.Format(CultureInfo.CurrentCulture, text, pointIndex + 1, pointCount));
        }

        /// <summary>
        /// Reset the gradient span  and offsets to zero
        /// </summary>
        /// <param name="failReason">The reason for the fail.</param>
        /// <returns>The ActualCommsError for the current operation.</returns>
        private ActualCommsError ResetGradientSpanAndOffset(ActualCommsError failReason)
        {
            failReason = SendGradientOffset(0.0, failReason, CommsRequestFlags.Sync);
            failReason = SendGradientSpan(0.0, failReason, CommsRequestFlags.Sync);
            return failReason;
        }

        /// <summary>
        /// Virtual to allow the derived classes to add other routines
        /// </summary>
        /// <param name="failReason">The fail reason.</param>
        /// <returns>The ActualCommsError for the current operation</returns>
        protected virtual ActualCommsError InitializeZeroHeatFlowCalibration(ActualCommsError failReason)
        {
            if (CheckContinue(failReason))
            { 
                // We do a temperature adjust in the loop, so we need to do these before we start the loop
                if (InstrumentLocal.HasNormalForceTransducer)
                {
                    // Normal force control is started before the compensation values are sent. If
                    // it fails, nothing is sent and the error is passed on.
                    failReason = ControlNormalForce();

                    // Need to clear the gap temperature compensation, in 5.0 it could be anything (eg this calibration gets
                    // re-done over a temperature range that has made it go negative)
                    if (CheckContinue(failReason))
                    {
                        failReason = SendTemperatureCalibrationValues(0.0, 1.0, 0.0, failReason);
                    }
                }
                else
                {
                    // Without a normal force transducer, the gap temperature compensation is set
                    // to a fixed 2.7E-6 instead of 0.0. The offset 0.0 and span 1.0 are the same
                    // in both branches.
                    failReason = SendTemperatureCalibrationValues(0.0, 1.0, 2.7E-6, failReason);
                }
            }
            return failReason;
        }

        /// <summary>
        /// Do the gradient zero loop for a point, set the adjust temperature and check the reading
        /// </summary>
        /// <param name="temperature">The temperature, this is NOT the actual set temperature but the expected
        ///                           temperature from the interpolation between the start and the end temperature
        /// </param>
        /// <param name="matrix">The matrix to put results in</param>
        /// <param name="adjustFactor">Multiplier for the span</param>
        private ActualCommsError GradientZeroLoop(double temperature, ResultsMatrix matrix, double adjustFactor)
        {
            ActualCommsError failReason;
            double averageMeasuredGradient;

            // The accumulated gradient offset for this point
            double gradientOffset = 0.0;
            TimeStartCounting = DateTime.UtcNow;
            
            // And if not within the tolerance then we set the adjust temperature and repeat
            do
            {
                failReason = PerformGradientStableLoop(out averageMeasuredGradient);

                if (CheckContinue(failReason))
                {
                    NotifyDebug(string.Format("AFter stable loop ave {0} tolerance {1:G6}", averageMeasuredGradient,
                        GradientZeroTolerance));
                    // check for averageMeasuredGradient
                    if (Math.Abs(averageMeasuredGradient) > GradientZeroTolerance)
                    {
                        // adjustFactor is -1.0 for the main run, so the offset moves against the
                        // measured gradient. Worked number: an average of 0.4 with
                        // GradientScaleFactor 2 moves the offset by -0.8 each pass. The offset
                        // carries over passes within one point and restarts at 0.0 for every new
                        // point.
                        gradientOffset += adjustFactor * averageMeasuredGradient * GradientScaleFactor;

                        failReason = SendGradientOffset(gradientOffset, failReason, CommsRequestFlags.Sync);

                        NotifyDebug(string.Format("New grad offset {0} adjust {1} scale factor {2}", gradientOffset,
                            adjustFactor, GradientScaleFactor));
                        if (CheckContinue(failReason))
                        {
                            // Only the positive bound is checked. A negative offset of any size
                            // never trips UHPGradientOffsetTooLarge, and the loop keeps adjusting
                            // for as long as the gradient stays outside tolerance.
                            if (gradientOffset > MaxGradientOffset)
                            {
                                // This error is in FailureCodes and is skipped by
                                // IsActualCommsError. The run still ends with the completed view,
                                // and the later reinstating steps still run.
                                failReason = GetInvalidGradientOffsetReason();
                            }
                            else
                            {
                                if (PointTimeEstimates != null && CurrentPointIndex < PointTimeEstimates.Count)
                                {
                                    // Each adjustment adds one equilibration time plus two average
                                    // windows to this point's estimate. That mirrors the wait just
                                    // below and the two or more stability windows that follow it.
                                    PointTimeEstimates[CurrentPointIndex] += AdjustEquilibrationTime +
                                                                             (AverageTime*2.0);
                                }

                                // Reset the timer
                                failReason = WaitForTime(AdjustEquilibrationTime, failReason);
                            }
                        }
                    }
                    else
                    {
                        // All OK, record the result
                        using (Transaction.On(ResultsFile))
                        {
                            int numberOfPoints = matrix.PointCount;
                            matrix.AddPoint();
                            // numberOfPoints is read before AddPoint, so it is the index of the
                            // new row. A point is recorded only after it converges, so a failed
                            // point leaves the matrix shorter than NumberOfPoints.
                            matrix.SetValue(VariableConstants.Temperature, numberOfPoints, temperature);
                            matrix.SetValue(ARVariableConstants.UHPAdjustmentTemperature, numberOfPoints, gradientOffset);
                            NotifyDebug(string.Format("add point temperature {0} gradient offset {1}", temperature,
                                gradientOffset));
                        }
                    }
                }
            } while (Math.Abs(averageMeasuredGradient) > GradientZeroTolerance && CheckContinue(failReason));

            return failReason;
        }

        /// <summary>
        /// Perform the average stable loop and count the average error
        /// until the average is within the tolerance, (AverageStableTolerance)
        /// </summary>
        private ActualCommsError PerformGradientStableLoop(out double averageMeasuredGradient)
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            double lastAverageMeasuredGradient = 0.0;
            bool firstTime = true;
            bool isInTolerance = false;
            int count = 0;

            averageMeasuredGradient = 0.0;

            do
            {
                double sumTempDiff;
                long pointCount = ReadDataForAverageTime(ref failReason,out sumTempDiff);

                if (CheckContinue(failReason))
                {
                    Trace.WriteLine("Sum " + sumTempDiff.ToString() + " point count " + pointCount.ToString());
                    // pointCount is at least 1 whenever failReason is clear, because the read loop
                    // always runs once and only counts a successful read. A NaN read that slipped
                    // through the check above still turns the average into NaN.
                    averageMeasuredGradient = sumTempDiff / pointCount;
                    Trace.WriteLine("Ave grad " + averageMeasuredGradient.ToString());

                    NotifyDebug(string.Format("Data read time {0} sum {1} points {2} average {3}", AverageTime, sumTempDiff, pointCount, averageMeasuredGradient));
                   
                    if (firstTime)
                    {
                        firstTime = false;
                        lastAverageMeasuredGradient = averageMeasuredGradient;
                    }
                    else
                    {
                        Trace.WriteLine("Last " + lastAverageMeasuredGradient.ToString() + " diff " + Math.Abs(lastAverageMeasuredGradient - averageMeasuredGradient).ToString());
                        // Stability means two back-to-back window averages differ by less than
                        // AverageStableTolerance. At least two windows are therefore always read,
                        // and a tolerance of zero or less never passes.
                        if (Math.Abs(lastAverageMeasuredGradient - averageMeasuredGradient) < AverageStableTolerance)
                        {
                            Trace.WriteLine("In tolerance");
                            isInTolerance = true;
                        }
                        else
                        {
                            NotifyDebug(string.Format("Out of tolerance {0}", AverageStableTolerance));
                            lastAverageMeasuredGradient = averageMeasuredGradient;
                        }
                    }

                }

                // If it did not get in the tolerance last time because it took too long, then we add another averageTime to the
                // estimate to try and help it next time
                if (!isInTolerance)
                {
                    // We make sure 2 read averages have been done before we do this, this way it only adds
                    // 3 x averageTime if it took 3.x averageTime for the first attempt, there seems to be a bigger
                    // difference the first time
                    ++count;
                    // Extra time goes into the estimate only from the third unstable window
                    // onward. The first two windows are already part of the AverageTime * 2.0 in
                    // the base estimate set in Perform.
                    if (count > 2)
                    {
                        if (PointTimeEstimates != null && CurrentPointIndex < PointTimeEstimates.Count)
                        {
                            PointTimeEstimates[CurrentPointIndex] += AverageTime;
                        }
                    }
                }
            } while (!isInTolerance && CheckContinue(failReason));

            return failReason;
        }

        /// <summary>
        /// Read all the available data for the average time and return the sum of the differences in error
        /// measured from 0.
        /// </summary>
        private long ReadDataForAverageTime(ref ActualCommsError failReason, out double sum)
        {
            DateTime startTime = DateTime.UtcNow;

            int time = 0; // Initialize locally to keep VS2010 compiler happy
            long pointCount = 0;

            sum = 0.0;

            do
            {
                // There is no wait before the first read, only between reads, so one window holds
                // about AverageTime / 0.5 + 1 samples.
                if (pointCount > 0)
                { 
                    failReason = WaitForTime(0.5, failReason);
                }

                if (CheckContinue(failReason))
                { 
                    double value;
                    failReason = ReadUserValue(out value);

                    // This tests the FailReason property, not the local failReason just returned
                    // by ReadUserValue. A failed read leaves value as NaN, and if the property
                    // still reports no error the NaN goes into sum and the average for the whole
                    // window becomes NaN.
                    if (CheckContinue(FailReason))
                    {
                        // 5V range, calibration accuracy with max uncertainty chosen is +/- 2.8uV/Volt, 32768 is 16 bit
                        double difference = (((value - _zeroValue) / 32768.0) * 10.0 / 5001.0) / 2.8E-5;
                        sum += difference;
                        pointCount++;

                        DateTime currentTime = DateTime.UtcNow;
                        // Whole seconds are truncated on both sides, so a 10.9 s AverageTime runs
                        // for 10 s. Any AverageTime below 1 s gives time 0 after the first read,
                        // so only one sample is taken.
                        time = (int)AverageTime - (int)((currentTime - startTime).TotalSeconds);
                    }
                }

            } while (time > 0 && CheckContinue(failReason));

            return pointCount;
        }

        /// <summary>
        /// Read the zero value of the UHP
        /// </summary>
        private ActualCommsError ReadZeroValue()
        {
            ActualCommsError failReason = ActualCommsError.NoError;

            double sum = 0.0;
            for (int i = 0; i < ZeroValueNumberOfPoints && CheckContinue(failReason); i ++)
            {
                double value;
                failReason = ReadUserValue(out value);

                if (CheckContinue(failReason))
                {
                    sum += value;

                    // Wait a short time before reading the next value, needed to get average zero value
                    failReason = WaitForTime(0.5, failReason);
                }
            }

            if (CheckContinue(failReason))
            {
                // This divides by the literal 10.0, not by ZeroValueNumberOfPoints. It matches
                // only while that constant stays 10 and every read succeeded, and a failed read
                // stops the loop, so the result is only set then.
                _zeroValue = sum / 10.0;
                Trace.WriteLine("Zero value is " + _zeroValue.ToString());
            }
            return failReason;
        }

        /// <summary>
        /// Send the gradient offset
        /// </summary>
        /// <param name="value">The value to send.</param>
        /// <param name="failReason">The reason for the fail.</param>
        /// <param name="requestFlags">The flags to control the send.</param>
        /// <returns>The ActualCommsError for the current operation.</returns>
        private ActualCommsError SendGradientOffset(double value, ActualCommsError failReason, CommsRequestFlags requestFlags)
        {
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.SendNewPrmValue(ParameterConstant.PrmGradientOffset, value, requestFlags);
            }
            return failReason;
        }

        /// <summary>
        /// Send the gradient span
        /// </summary>
        /// <param name="value">Type of the new value.</param>
        /// <param name="failReason">The reason for the fail.</param>
        /// <param name="requestFlags">The flags to control the send.</param>
        private ActualCommsError SendGradientSpan(double value, ActualCommsError failReason, CommsRequestFlags requestFlags)
        {
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.SendNewPrmValue(ParameterConstant.PrmGradientSpan, value, requestFlags);
            }
            return failReason;
        }
        
        /// <summary>
        /// Send the UHP modelling mode
        /// </summary>
        /// <param name="mode">UHP Modelling mode</param>
        /// <param name="failReason">The reason for the fail.</param>
        private ActualCommsError SendModellingMode(UhpModellingMode mode, ActualCommsError failReason)
        {
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.SendNewCnfValue(
                    ConfigurationParameterConstant.ConfigUHPModellingEnabled,
                    (int)mode,
                    CommsRequestFlags.Sync);
            }
            return failReason;
        }

        /// <summary>
        /// Read the user value from the UHP
        /// </summary>
        private ActualCommsError ReadUserValue(out double value)
        {
            CommsValueRequest request = new CommsValueRequest("READ USER", CommsRequestFlags.Sync, InstrumentLocal);
            ActualCommsError failReason = request.Request();
            value = failReason.IsNoError ? request.GetDoubleReply().Value : double.NaN;
            return failReason;
        }

        /// <summary>
        /// Send the UHP calibration values
        /// Note that we ignore the gap temperature compensation result
        /// </summary>
        protected ActualCommsError SendTemperatureCalibrationValues(
            double offset,
            double span,
            double gapTemperatureCompensation,
            ActualCommsError failReason)
        {
            if (CheckContinue(failReason))
            {
                failReason =
                    InstrumentLocal.InstrumentOptionsInternal.SendTemperatureCalibrationValues(
                        InstrumentLocal.TemperatureControlInternal.CurrentTemperatureSystem,
                        offset,
                        span,
                        gapTemperatureCompensation,
                        CommsRequestFlags.Sync);
            }
            return failReason;
        }

        /// <summary>
        /// Equilibrate the UHP for the temperature given
        /// </summary>
        /// <param name="temperature">Tempeature to be set</param>
        private ActualCommsError SetTemperatureAndWait(double temperature)
        {
            return SetTemperatureAndWait(temperature, InitialEquilibrationTime, 0.1, true);
        }
        
        /// <summary>
        /// Control the Normal Force during the calibration.
        /// </summary>
        protected ActualCommsError ControlNormalForce()
        {
            return InstrumentLocal.GapControlBackground.SendNormalForceControl(
                AutoTensionMode.SetNewForce,
                TensionOrCompression.Compression,
                5.0,
                0.2,
                0.01,
                0.01,
                ControlNormalForceOptions.SetInitialValue | ControlNormalForceOptions.ReturnToWindow,
                CommsRequestFlags.Sync);
        }
        
        /// <summary>
        /// Perform the results calculation method, the results are added into CalibrationResults, which should be empty initially
        /// </summary>
        protected virtual ActualCommsError CalculateResults()
        {
            ActualCommsError failReason = ActualCommsError.NoError;

            RollingStraightLineFit rsl = new RollingStraightLineFit();

           using(Transaction.On(ResultsFile))
           {
                IResultsZone zone = ResultsFile[0];
                int numberOfPoints = zone.Matrix.PointCount;
                IResultsZone fit = AddZone(ExceptionResources.UhpZeroHeatFlowCalibrationHandler_CalculateResults_Fit);
            
                for (int pointNumber = 0; pointNumber < numberOfPoints; pointNumber++)
                {
                    double temperature = GetTemperature(pointNumber);
                    double adjustment = GetAdjustment(pointNumber);

                    rsl.AddPoint(temperature, adjustment);
                }

                double slope = rsl.Slope;
                double yield = rsl.Yield;
                double regression = rsl.Regression;
                double peakError = 0;
                double averageError = 0;

                // PointCount is read again after AddZone. The fit points go into the separate zone
                // just added, so this is the same count as before.
                numberOfPoints = zone.Matrix.PointCount;
                for (int pointNumber = 0; pointNumber < numberOfPoints; pointNumber++)
                {
                    double temperature = GetTemperature(pointNumber);
                    double actualEmpiricalValue = GetAdjustment(pointNumber);

                    // The fit value is slope * temperature + yield
                    double fitValue = rsl.Slope * temperature + rsl.Yield;
                    double difference = Math.Abs(fitValue - actualEmpiricalValue);
                    averageError += difference;
                    // With pointNumber 0 the first difference always seeds peakError, so the peak
                    // does not depend on the starting 0.
                    if (pointNumber == 0  || difference > peakError) 
                    {
                        peakError = difference;
                    }

                    zone.Matrix.SetValue(ARVariableConstants.UHPLineFit, pointNumber, fitValue);
                    fit.Matrix.AddPoint();
                    // The fit zone starts empty, so the row from AddPoint lines up with
                    // pointNumber.
                    fit.Matrix.SetValue(VariableConstants.Temperature, pointNumber, temperature);
                    fit.Matrix.SetValue(ARVariableConstants.UHPAdjustmentTemperature, pointNumber, fitValue);
                }
            
                using (Transaction.On(ScalarPool))
                {
                    // With no recorded points, AverageError is NaN. The span, offset and
                    // regression then come from an empty fit and are still stored and
                    // range-checked.
                    if (numberOfPoints > 0)
                    {
                        AverageError = averageError / numberOfPoints;
                    }
                    else
                    {
                        AverageError = double.NaN;
                    }
                    PeakError = peakError;
                    Regression = regression;
                    GradientSpan = slope;
                    GradientOffset = yield;
                }

                bool isSpanInValueRange = GetSpanInRange(slope);
                bool isOffsetInValueRange = GetOffsetInRange(yield);

                // Both out of range gives one combined message. Either one alone uses that value's
                // own message. All three codes are in FailureCodes, so the results are still
                // shown.
                if (!(isSpanInValueRange && isOffsetInValueRange))
                {
                    if (!isSpanInValueRange && !isOffsetInValueRange)
                    {
                        string spanDisplayValue = CalibrationBase.FormatValueAndUnitsFromScalar(slope, GradientSpanId, out string spanUnits);
                        string offsetDisplayValue = CalibrationBase.FormatValueAndUnitsFromScalar(yield, GradientOffsetId, out string offsetUnits);

                        string errorMessage = string.Format(CultureInfo.CurrentCulture,
                            Properties.Resources.UhpGradientSpanAndOffsetValueOutOfRange,
                            spanDisplayValue, spanUnits,
                            offsetDisplayValue, offsetUnits);

                        failReason = new ActualCommsError((ushort)ArCommsErrorCode.UhpGradientSpanAndOffsetValueOutOfRange, errorMessage, string.Empty);
                    }
                    else if (!isSpanInValueRange)
                    {
                        failReason = CalibrationBase.GetInvalidValueReason(slope, GradientSpanId,
                            Resources.UhpGradientSpanValueOutOfRange, (ushort)ArCommsErrorCode.UhpGradientSpanValueOutOfRange);
                    }
                    else // (!isOffsetInValueRange)
                    {
                        failReason = CalibrationBase.GetInvalidValueReason(yield, GradientOffsetId,
                            Resources.UhpGradientOffsetValueOutOfRange, (ushort)ArCommsErrorCode.UhpGradientOffsetValueOutOfRange);
                    }
                }
            };
            return failReason;
        }

        /// <summary>
        /// Get the temperature for a specific point in the results array, Derived classes can override this if they want to
        /// use a different matrix for the results. This is added because the TGA UHP needs to use a different matrix
        /// </summary>
        protected virtual double GetTemperature(int pointNumber)
        {
            return ResultsFile[0].Matrix.GetDouble(VariableConstants.Temperature, pointNumber);
        }

        /// <summary>
        /// Get the adjustment for a specific point in the results array, Derived classes can override this if they want to
        /// use a different matrix for the results.
        /// </summary>
        protected virtual double GetAdjustment(int pointNumber)
        {
            return ResultsFile[0].Matrix.GetDouble(ARVariableConstants.UHPAdjustmentTemperature, pointNumber);
        }

        /// <summary>
        /// Returns an error for the gradient offset
        /// </summary>
        private static ActualCommsError GetInvalidGradientOffsetReason()
        {
            return new ActualCommsError(
                    (ushort)ArCommsErrorCode.UHPGradientOffsetTooLarge, Resources.UHPGradientOffsetTooLarge, string.Empty);
        }

        #endregion CalibrationBase Virtual Methods

        #region ConfigSettingBase virtuals

        /// <summary>
        /// Cancel the calibration, alert any threads that are waiting, Call from the main thread
        /// </summary>
        protected override void CancelCalibration()
        {
            if (IsCalibrating)
            {
                _waitForUser.Cancel();

                // During zero gap the gap handler has its own wait, so it is cancelled as well as
                // _waitForUser.
                if (SubState == UhpZeroHeatFlowSubState.ZeroGap)
                {
                    if (ZeroGapHandler != null)
                    {
                        ZeroGapHandler.Cancel();
                    }
                }
             
                CalibratingState = CalibratingState.UserAborted;
                // The abort flag on the instrument is what ends the waits and comms in progress.
                // ReinstateInstrumentSettings clears it again so that the restore sends can go
                // through.
                InstrumentLocal.UserAborted = true;
            }
            else
            {
                base.CancelCalibration();
                CalibratingState = CalibratingState.Idle;
            }
        }

        /// <summary>
        /// Set a new substate, fires a notification and sets the screen buttons and messages appropriately
        /// </summary>
        protected void SetSubState(UhpZeroHeatFlowSubState newSubState, int newWhatToDisplay)
        {
            // The notification fires only when the substate or the display flags actually changed.
            bool changed = newSubState != _subState || WhatToDisplay != newWhatToDisplay;
            _subState = newSubState;
            WhatToDisplay = newWhatToDisplay;

            if (changed)
            {
                OnCalibrationStateChanged(CalibratingState);
            }
        }

        /// <summary>
        /// Accept the calibration values. Calling method before any property change occurs
        /// </summary>
        public override void Accept()
        {
            // Accept does nothing unless the run ended with no error. Results with range-failure
            // codes can be shown but are never stored through this path.
            if (FailReason.IsNoError)
            {
                ActualCommsError failReason = ActualCommsError.NoError;

                // Add the notification message
                AddNotificationMessage();

                // Store on instrument
                StoreSpanAndOffset();                

                if (CheckContinue(failReason))
                {
                    failReason = CreateOutputFile();
                }

                OnCalibrationCompleted(failReason, CalibratingState.Idle);
            }
        }

        private void StoreSpanAndOffset()
        {
            InstrumentLocal.UhpZeroHeatFlowCalibrationDate = DateTime.Now;
            InstrumentLocal.UhpZeroHeatFlowGradientSpan = GradientSpan;
            InstrumentLocal.UhpZeroHeatFlowGradientOffset = GradientOffset;
        }

        protected void SendSpanAndOffsetMethod()
        {
            try
            {
                FailReason = SendSpanAndOffset(CommsRequestFlags.Async);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(Resources.SendUhpGradientSpanAndOffsetFailed, ex.Message);
                FailReason = new ActualCommsError((ArCommsErrorCode.UnExpectedException), errorMessage, string.Empty);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)35231,
                    errorMessage, ex, true);
            }
        }

        private ActualCommsError SendSpanAndOffset(CommsRequestFlags requestFlags)
        {
            ActualCommsError failReason = ActualCommsError.NoError;

            try
            {
                // Offset is sent before span. A failed offset send skips the span send because of
                // the CheckContinue guard.
                failReason = SendGradientOffset(GradientOffset, failReason, requestFlags);
                failReason = SendGradientSpan(GradientSpan, failReason, requestFlags);
            }
            catch (NullReferenceException)
            {
                failReason = ActualCommsError.UserAbort;
            }

            return failReason;
        }

        /// <summary>
        /// This is called when the calibration is completed. It will call SendNewCalibrationValues to set
        /// the calibration values on the instrument.
        /// If your calibration has special needs where the the calibration scalar values are not all being sent back to the
        /// instrument, then override this function and return the result of CallCalibrationComplete with whatever FailReason 
        /// is required, this will avoid the call to SendNewCalibrationValues.
        /// </summary>
        /// <returns>The ActualCommsError for the current operation.</returns>
        protected override ActualCommsError CalibrationComplete()
        {
            ActualCommsError failReason = ActualCommsError.NoError;

            // Nothing is sent after an abort or when the base says values should not go to the
            // instrument. The base completion still runs either way.
            if (ShouldSendNewValuesToInstrument && !HasUserAborted)
            {
                failReason = SendSpanAndOffset(CommsRequestFlags.Sync);
            }

            // The base result goes first, so when it is an error it takes precedence over the send
            // result.
            return UpdateFailReason(base.CalibrationComplete(), failReason);
        }

        /// <summary>
        /// Add the notification message depending on the type of this calibration
        /// </summary>
        protected virtual void AddNotificationMessage()
        {
            AddNotificationMessage(Resources.UHPZeroheatFlowCalibrated, (ushort)ArCommsErrorCode.UHPZeroHeatFlowCalibrated);
        }

       /// <summary>
        /// Add the notification message depending on the type of this calibration
        /// </summary>
        protected void AddNotificationMessage(string notificationMessage, ushort notificationCode)
        {
            ScalarDefinition scalar = ScalarManager2.Instance.GetScalarDefinition(GradientSpanId);
            IVariableDisplay variableDisplay = ApplicationHelper.VariablesHandler.GetVariable(scalar.VariableId);
            IVariablePreferences preferences = ApplicationHelper.VariablePreferences;
            if (preferences != null && variableDisplay != null)
            {
                string displayValue = variableDisplay.Format(GradientSpan, preferences, null, false, 0, false);
                string units = variableDisplay.GetCurrentUnits(preferences, null);

                scalar = ScalarManager2.Instance.GetScalarDefinition(GradientOffsetId);
                variableDisplay = ApplicationHelper.VariablesHandler.GetVariable(scalar.VariableId);
                string displayValue2 = variableDisplay.Format(GradientOffset, preferences, null, false, 0, false);
                string units2 = variableDisplay.GetCurrentUnits(preferences, null);

                string message = string.Format(CultureInfo.CurrentCulture, notificationMessage,
                    displayValue, units, 
                    displayValue2, units2);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Notification, notificationCode,
                    message);
            }
        }


 
        /// <summary>
        /// SetDialogAndButtons for a wait within the calibration
        /// </summary>
        protected ActualCommsError WaitToContinue()
        {
            return _waitForUser.WaitToContinue();
        }

        /// <summary>
        /// Create the output file from the point, containing the experimental data and calculated data
        /// </summary>
        protected virtual ActualCommsError CreateOutputFile()
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            string failMessage = string.Empty;

            try
            {
                string fileName = Path.Combine(InstrumentLocal.InstrumentPath, InstrumentLocal.Name + " - " + OutputFileName);

                // StreamWriter overwrites any file at this path. Only access and IO exceptions
                // become a CreatingOutputFileFailed error.
                using (TextWriter writer = new StreamWriter(fileName))
                {
                    IVariablePreferences preferences = ApplicationHelper.VariablePreferences;

                    // Output with units at the beginning of the same way as the Transient experiment
                    if (preferences != null)
                    {
                        WriteLineToFile(writer, "Start temperature", StartTemperature, StartTemperatureId, preferences);
                        WriteLineToFile(writer, "End temperature", EndTemperature, EndTemperatureId, preferences);
                        WriteLineToFile(writer, "Number of points", NumberOfPoints, NumberOfPointsId, preferences);
                        WriteLineToFile(writer, "Initial equilibration time", InitialEquilibrationTime, InitialEquilibrationTimeId, preferences);
                        WriteLineToFile(writer, "Adjust equilibration time", AdjustEquilibrationTime, AdjustEquilibrationTimeId, preferences);
                        WriteLineToFile(writer, "Average Time", AverageTime, AverageTimeId, preferences);
                        WriteLineToFile(writer, "Average stable tolerance", AverageStableTolerance, AverageStableToleranceId, preferences);
                        WriteLineToFile(writer, "Gradient zero tolerance", GradientZeroTolerance, GradientZeroToleranceId, preferences);
                        WriteLineToFile(writer, "Gradient scale factor", GradientScaleFactor, GradientScaleFactorId, preferences);
                    }
                    writer.WriteLine();

                    // Now the results
                    WriteData(writer);
                    writer.WriteLine();
                    WriteResults(writer);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                failMessage = ex.Message;
            }
            catch (IOException ex)
            {
                failMessage = ex.Message;
            }

            if (!string.IsNullOrEmpty(failMessage))
            {
                failReason = new ActualCommsError(ArCommsErrorCode.CreatingOutputFileFailed, failMessage, string.Empty);
            }

            return failReason;
        }


        /// <summary>
        /// This outputs the measured data into the output file
        /// </summary>
        protected virtual void WriteData(TextWriter writer)
        {
            writer.WriteLine("Values (Temperature, Adjustment, error)");

            WriteData(writer, ResultsFile[0].Matrix);
        }

        /// <summary>
        /// This outputs the measured data into the output file given a specific matrix
        /// </summary>
        protected void WriteData(TextWriter writer, ResultsMatrix matrix)
        {
            IVariableDisplay temperatureDisplay = ApplicationHelper.VariablesHandler.GetVariable(VariableConstants.Temperature);
            IVariableDisplay uhpValueDisplay = ApplicationHelper.VariablesHandler.GetVariable(ARVariableConstants.UHPAdjustmentTemperature);
            IVariablePreferences preferences = ApplicationHelper.VariablePreferences;
            if (preferences != null)
            {
                // This loop runs to NumberOfPoints, not to the matrix point count. If fewer points
                // converged, the read goes past the rows that exist.
                for (int pointNumber = 0; pointNumber < NumberOfPoints; pointNumber++)
                {
                    double temperatureValue, uhpValue, uhpFitValue;
                    temperatureValue = matrix.GetDouble(VariableConstants.Temperature, pointNumber);
                    uhpValue = matrix.GetDouble(ARVariableConstants.UHPAdjustmentTemperature, pointNumber);
                    uhpFitValue = matrix.GetDouble(ARVariableConstants.UHPLineFit, pointNumber);

                    string temperatureDisplayValue = temperatureDisplay.Format(temperatureValue, preferences, null, false, 0, false);
                    string uhpValueDisplayValue = uhpValueDisplay.Format(uhpValue, preferences, null, false, 0, false);
                    // The error column is measured minus fit. The fit zone stores fit values only,
                    // and the average and peak errors are absolute values.
                    string uhpErrorDisplayValue = uhpValueDisplay.Format(uhpValue - uhpFitValue, preferences, null, false, 0, false);

                    string line = string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", temperatureDisplayValue, uhpValueDisplayValue, uhpErrorDisplayValue);
                    writer.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// This outputs the results to the end of the output file
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        protected virtual void WriteResults(TextWriter writer)
        {
            writer.WriteLine("Results");

            IVariablePreferences preferences = ApplicationHelper.VariablePreferences;
            if (preferences != null)
            {
              
                WriteLineToFile(writer, "Offset", GradientOffset, GradientOffsetId, preferences);
                WriteLineToFile(writer, "Span", GradientSpan, GradientSpanId, preferences);
                WriteLineToFile(writer, "Regression", Regression, RegressionId, preferences);
                WriteLineToFile(writer, "Average error", AverageError, AverageErrorId, preferences);
                WriteLineToFile(writer, "Peak error", PeakError, PeakErrorId, preferences);
            }
        }

        /// <summary>
        /// Line output function.
        /// </summary>
        protected static void WriteLineToFile(TextWriter writer, string text, double value, Guid scalarId, IVariablePreferences preferences)
        {
            ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            IVariableDisplay variableDisplay = ApplicationHelper.VariablesHandler.GetVariable(scalarDefinition.VariableId);
            // InvariantCulture only fixes the joining of the parts. The numbers themselves are
            // formatted by the variable display using the user's preferences.
            string line = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", text, variableDisplay.Format(value, preferences, null, false, 0, false), variableDisplay.GetCurrentUnits(preferences, null));
            writer.WriteLine(line);
        }
        #endregion ConfigSettingBase virtuals

        #region Class #region Properties
        /// <summary>
        /// User has control
        /// </summary>
        private void SetShowInitialSettings()
        {
            WhatToDisplay = InitialSettings;
        }

        /// <summary>
        /// User has control
        /// </summary>
        private static int InitialSettings
        {
            get
            {
                return (int)(UhpZeroHeatFlowWhatToDisplay.ShowInitial
                             | UhpZeroHeatFlowWhatToDisplay.ShowPrintWorksheet);
            }
        }

        /// <summary>
        /// Check the value to see if we are in gap range, used to set status, called from
        /// CalculateResults
        /// </summary>
        private bool GetSpanInRange(double value)
        {
            DoubleRange scalarRange = InstrumentLocal.GetScalarRange(GradientSpanId);

            // Both bounds are inclusive, so a value equal to the instrument's min or max is
            // accepted.
            return DoubleRange.ValueGreaterThanOrEqual(value, scalarRange.Min) && DoubleRange.ValueLessThanOrEqual(value, scalarRange.Max);
        }

        /// <summary>
        /// Check the value to see if we are in gap range, used to set status, called from
        /// CalculateResults
        /// </summary>
        private bool GetOffsetInRange(double value)
        {
            DoubleRange scalarRange = InstrumentLocal.GetScalarRange(GradientOffsetId);

            return DoubleRange.ValueGreaterThanOrEqual(value, scalarRange.Min) && DoubleRange.ValueLessThanOrEqual(value, scalarRange.Max);
        }

        /// <summary>
        /// Find out when we get temperature and start counting the ok time
        /// </summary>
        protected override void TemperatureSetStateChanged(object sender, TemperatureSetStateChangedEventArgs e)
        {
            // Timing events are handled only in the calibrating substates, so events during zero
            // gap do not move TimeStartCounting.
            if (IsSubStateCalibrating)
            {
                if (e.State == TemperatureSetState.InTolerance)
                {
                    TimeStartCounting = DateTime.UtcNow;
                    CountingTime = true;
                }
                else if (e.State == TemperatureSetState.WaitingForTemperature)
                {
                    CountingTime = false;
                }
            }

            base.TemperatureSetStateChanged(sender, e);
        }

        public virtual int TimeEstimate
        {
            get
            {
                // We need to estimate the time it will take that takes have been taken from when the
                // initial settings are accepted the number of points times the InitialEquilibriumTime + AverageTime
                // Each successive time we re-set the temperature we add the additional time which that took that time

                if (!IsSubStateCalibrating)
                {
                    return 0;
                }

                double timeEstimate = 0.0;
                if (PointTimeEstimates != null)
                {
                    // The estimate is rounded up to whole seconds and grows as adjustments and
                    // extra stability windows are added.
                    timeEstimate = Math.Ceiling(PointTimeEstimates.Sum());
                }

                return (int)timeEstimate;
            }
        }

        public virtual int TimeTaken
        {
            get
            {
                if (!IsSubStateCalibrating)
                {
                    return 0;
                }

                // the TimeTakenToCurrentPoint value includes all the points up to and including the points up to but not including, CurrentPointIndex, so we add the TimeTaken for the current point
                if (CurrentPointIndex < 0)
                {
                    return 0;
                }

                double timeTaken = TimeTakenToCurrentPoint + TimeTakenCurrentPoint;

                // While the temperature is being set, time counts only once CountingTime is set by
                // the InTolerance event. After that the elapsed time since the loop start always
                // counts.
                if (TimeStartCounting != DateTime.MinValue)
                {
                    if (SettingTemperature)
                    {
                        if (CountingTime)
                        {
                            timeTaken += DateTime.UtcNow.Subtract(TimeStartCounting).TotalSeconds;
                        }
                    }
                    else
                    {
                        timeTaken += DateTime.UtcNow.Subtract(TimeStartCounting).TotalSeconds;
                    }
                }
                return (int)timeTaken;
            }
        }
        private bool IsSubStateCalibrating => SubState == UhpZeroHeatFlowSubState.Calibrating ||
                                              SubState == UhpZeroHeatFlowSubState.CalibratingLower ||
                                              SubState == UhpZeroHeatFlowSubState.CalibratingUpper;
        #endregion Class #region Properties

        #region Class #region Methods

        /// <summary>
        /// Save the values entered in the calibration routine
        /// </summary>
        /// <param name="gradientSpan">The gradient span.</param>
        /// <param name="gradientOffset">The gradient offset.</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SaveEnteredValues(double gradientSpan, double gradientOffset)
        {
            GradientSpan = gradientSpan;
            GradientOffset = gradientOffset;

            // The local stored values change before the send, so they stay updated even if the
            // send to the instrument fails.
            StoreSpanAndOffset();
            // The send runs on a separate thread that is joined at once, so this call blocks. The
            // result comes back through the FailReason property, not a return value.
            Thread calibrationThread = new Thread(SendSpanAndOffsetMethod) { Name = "AR UHP ZHF send" };
            calibrationThread.Start();
            calibrationThread.Join();

            // An abort from the send is not reported to the user but still counts as success here.
            if (!FailReason.IsNoError && !FailReason.IsUserAborted)
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)35231,
                    FailReason.DisplayText);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reset the parameters back to the defaults.
        /// </summary>
        public void ResetParameters()
        {
            if (ScalarPool != null)
            {
                foreach (CalibrationScalarDefinition definition in DoubleScalars)
                {
                    // The span and offset definitions have null keys and keep their calculated
                    // values, so only the entered parameters are reset.
                    if (!string.IsNullOrEmpty(definition.KeyName))
                    {
                        ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(definition.ScalarId);
                        if (scalarDefinition != null)
                        {
                            ((SuperValue) ScalarPool[definition.ScalarId]).SetValue(scalarDefinition.DefaultValue);
                        }
                    }
                }
            }
        }

        private void NotifyDebug(string message)
        {
            Trace.WriteLine(message);
            MainAppNotify.NotifyNoDialog(NotificationLevel.Notification, (ushort) ArCommsErrorCode.Debug, message);
        }

        /// <summary>Checks the maximum temperature.</summary>
        public bool CheckMaxTemperature()
        {
            double temperature = Math.Max(StartTemperature, EndTemperature);
            return CheckMaxTemperature(temperature, Title);
        }

        protected virtual string Title
        {
            get { return Resources.UhpZeroHeatFlowCalibrationTitle; }
        }
        
        #endregion Class #region Methods

        #region ConfigSettingBase #region Dispose  / Finalization

        /// <summary>
        /// Dispose any members.
        /// </summary>
        /// <param name="isDisposing">True when called from Dispose</param>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_waitForUser != null)
                {
                    _waitForUser.Dispose();
                }
                if (ResultsFile != null)
                {
                    ResultsFile.Dispose();
                }
            }

            // Call base class so it can dispose any resources it allocated.
            base.Dispose(isDisposing);
        }

        #endregion ConfigSettingBase #region Dispose  / Finalization

        #region CalibrationBase #region Methods

        /// <summary>
        /// Disconnect from the Instrument
        /// </summary>
        protected override void Disconnect()
        {
            // Intentionally left blank
        }

        #endregion CalibrationBase #region Methods
    }
}
