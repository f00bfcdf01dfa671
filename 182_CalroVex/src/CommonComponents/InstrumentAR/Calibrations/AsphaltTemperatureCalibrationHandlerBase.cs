/*
 * Runs a temperature calibration over a series of set points and writes the outcome as an XML
 * report with a matching style sheet. Settings such as start temperature, step, point count,
 * thermistor coefficients, span and offset live in the shared ScalarPool, and most properties read
 * or write those entries directly. RememberInstrumentSettings fills _originalTemperatureSettings
 * and the original modelling value, which InitializeInstrumentForCalibration, CalibrationComplete
 * and ReinstateInstrumentSettings later use, so it has to run before them. The calibrating thread
 * blocks in WaitForContinue or WaitForYesNo until Perform, Continue, YesNo or CancelCalibration
 * releases _waitForUser. Elapsed time counts only while a set temperature is held in tolerance,
 * and Accept writes the report and raises the completion notice.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;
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
    /// Base for the asphalt temperature calibration handlers; derived classes supply the pre-ramp
    /// prompt, the calibrated notification text and number, and the normal force and gap change
    /// limits that ControlNormalForce sends.
    /// </summary>
    [Localizable(false)]
    public abstract class AsphaltTemperatureCalibrationHandlerBase : InstrumentCalibrationBase, IAsphaltTemperatureCalibration
    {
        /// <summary>
        /// Returned as CalibrationSettingsKey.
        /// </summary>
        protected const string SettingsKey = "ARAutoAsphaltTemperature";
        /// <summary>
        /// Seconds held at the loading temperature before zeroing. TimeEstimate rounds it up and
        /// LoadProbe adds it to TimeTakenToCurrentPoint, so it is counted in seconds like the live
        /// time in TimeTaken.
        /// </summary>
        public const double InitialSteadyStateTime = 30;
        /// <summary>
        /// Seconds each point is held once in tolerance. It is also the per-point time estimate and
        /// the value TimePerPoint reports.
        /// </summary>
        public const double SteadyStateTime = 300;
        public const double StepCalibrationTime = 60;

        /// <summary>
        /// Tolerance used by SetTemperature to decide whether the probe already sits at the start
        /// temperature: with a start of 40, a reading of 40.1 passes and a reading of 40.2 does
        /// not.
        /// </summary>
        protected const double TemperatureResolution = 0.15;

        /// <summary>
        /// ScalarPool keys behind the typed properties below; each is registered through
        /// DoubleScalars in the constructor.
        /// </summary>
        protected static readonly Guid StartTemperatureId = ARScalarIds.ARAutoAsphaltStartTemperature;
        protected static readonly Guid TemperatureStepId = ARScalarIds.ARAutoAsphaltTemperatureStep;
        protected static readonly Guid NumberOfPointsId = ARScalarIds.ARAutoAsphaltNumberOfPoints;
        protected static readonly Guid ThermistorA0Id = ARScalarIds.ARAutoAsphaltThermistorA0;
        protected static readonly Guid ThermistorA1Id = ARScalarIds.ARAutoAsphaltThermistorA1;
        protected static readonly Guid ThermistorA2Id = ARScalarIds.ARAutoAsphaltThermistorA2;

        public static readonly Guid SpanId = ARScalarIds.ARTemperatureSpan;
        public static readonly Guid OffsetId = ARScalarIds.ARTemperatureOffset;
        /// <summary>
        /// The ValueList under this key is sized to two in the constructor: slot 0 holds the
        /// current point index, which StatusTimeTaken also reads and writes, and slot 1 holds the
        /// number of points.
        /// </summary>
        public static readonly Guid ProgressId = ScalarIds.StatusPointNumber;
        /// <summary>
        /// Receives the one-based point number from UpdateProgressBar.
        /// </summary>
        public static readonly Guid PointNumberId = ScalarIds.StatusPointNumberOfCount;
        protected static readonly Guid NewRegressionId = ARScalarIds.ARRegressionNewValue;

        /// <summary>
        /// Double scalars registered in the constructor and exposed as DoubleScalarDefinitions.
        /// Span and offset are registered with a null name, unlike the other six.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] DoubleScalars = new[]
        {
            new CalibrationScalarDefinition(ARScalarIds.ARAutoAsphaltStartTemperature, "StartTemperature"),
            new CalibrationScalarDefinition(ARScalarIds.ARAutoAsphaltTemperatureStep, "TemperatureStep"),
            new CalibrationScalarDefinition(ARScalarIds.ARAutoAsphaltNumberOfPoints, "NumberOfPoints"),
            new CalibrationScalarDefinition(ARScalarIds.ARAutoAsphaltThermistorA0, "A0"),
            new CalibrationScalarDefinition(ARScalarIds.ARAutoAsphaltThermistorA1, "A1"),
            new CalibrationScalarDefinition(ARScalarIds.ARAutoAsphaltThermistorA2, "A2"),
            new CalibrationScalarDefinition(ARScalarIds.ARTemperatureSpan, null),
            new CalibrationScalarDefinition(ARScalarIds.ARTemperatureOffset, null)
        };

        /// <summary>
        /// Gate the calibrating thread blocks on in WaitForContinue and WaitForYesNo; Continue,
        /// YesNo, Perform and CancelCalibration release it, and Dispose disposes it.
        /// </summary>
        private readonly WaitForUser _waitForUser = new WaitForUser();
        /// <summary>
        /// Changed only through SetSubState, which raises the state-changed event when the sub
        /// state or the display flags differ.
        /// </summary>
        private AsphaltTemperatureCalibrationSubState _subState;
        /// <summary>
        /// Filled by RememberInstrumentSettings. Its Compensation is sent back with new span and
        /// offset values, and the whole object is sent back by ReinstateInstrumentSettings.
        /// </summary>
        private TemperatureSystemSettings _originalTemperatureSettings;
        /// <summary>
        /// Modelling flag read by RememberInstrumentSettings and sent back by
        /// ReinstateInstrumentSettings as a UhpModellingMode.
        /// </summary>
        private int _originalUhpModellingEnabled;

        /// <summary>
        /// Registers the scalars, sizes the progress list, creates the zero-gap handler and sets
        /// the initial display flags. The original span and offset start as NaN until the
        /// instrument's values are read.
        /// </summary>
        protected AsphaltTemperatureCalibrationHandlerBase(IInstrumentAr instrument)
            : base(instrument)
        {
            ArInstrument = instrument;

            // set default values until a calibration is either loaded from the file or performed
            OriginalSpan = Double.NaN;
            OriginalOffset = Double.NaN;

            AddScalars(DoubleScalars);
            // The progress ValueList needs both slots before StatusTimeTaken,
            // InitializeProgressBar or UpdateProgressBar index into it.
            AddScalar(ProgressId);
            ((ValueList)ScalarPool[ProgressId]).Count = 2;

            // Creates the zero-gap handler here so that Perform, CancelCalibration and the
            // zero-gap state handler can reach it during PerformInitialZeroing.
            CreateZeroGapHandler();
            SetShowInitialSettings();
        }

        #region Implementation of ICalibrationSettingsKey

        public override string CalibrationSettingsKey
        {
            get { return SettingsKey; }
        }

        #endregion

        #region Implementation of ICalibrationReport

        public ResultsFileAr ResultsFile { get; set; }

        #endregion

        public AsphaltTemperatureCalibrationSubState SubState
        {
            get { return _subState; }
        }

        public int StatusTimeTaken // cache value used for control binding only
        {
            // Shares slot 0 with UpdateProgressBar, so setting it also changes the shown point
            // index.
            get { return ((ValueList)ScalarPool[ProgressId]).GetInt(0); }
            set { ((ValueList)ScalarPool[ProgressId]).SetValue(0, value); }
        }

        /// <summary>
        /// This calibration never reports itself as required.
        /// </summary>
        public override CalibrationRequiredState CalibrationRequiredState
        {
            get { return CalibrationRequiredState.None; }
        }

        public override ArInstrumentDocumentType DocumentType
        {
            get { return ArInstrumentDocumentType.TemperatureSystemCalibrations; }
        }

        public bool DoPrintResults { get; set; }

        /// <summary>
        /// Start, step and point count come straight from the ScalarPool, so they reflect whatever
        /// the operator last entered.
        /// </summary>
        public double StartTemperature
        {
            get { return ((SuperValue)ScalarPool[StartTemperatureId]).GetDouble(); }
        }

        public double EndTemperature
        {
            // Last set point: a start of 40, a step of 10 and 5 points give 40 + 4 × 10 = 80. With
            // one point the end equals the start, and a negative step gives an end below the
            // start.
            get { return StartTemperature + (NumberOfPoints - 1) * TemperatureStep; }
        }

        public double Span
        {
            get { return ((SuperValue)ScalarPool[SpanId]).GetDouble(); }
            set { ((SuperValue)ScalarPool[SpanId]).SetNumericValue(value); }
        }

        public double Offset
        {
            get { return ((SuperValue)ScalarPool[OffsetId]).GetDouble(); }
            set { ((SuperValue)ScalarPool[OffsetId]).SetNumericValue(value); }
        }

        /// <summary>
        /// Set only by derived handlers and stored in the ScalarPool under NewRegressionId.
        /// </summary>
        public double NewRegression
        {
            get { return ((SuperValue)ScalarPool[NewRegressionId]).GetDouble(); }
            protected set { ((SuperValue)ScalarPool[NewRegressionId]).SetNumericValue(value); }
        }

        /// <summary>
        /// Virtual so a derived handler can report a point count other than the stored scalar.
        /// TimeEstimate, EndTemperature and the progress bar all use this value.
        /// </summary>
        public virtual int NumberOfPoints
        {
            get { return ((SuperValue)ScalarPool[NumberOfPointsId]).GetInt(); }
            protected set { ((SuperValue)ScalarPool[NumberOfPointsId]).SetNumericValue(value); }
        }

        /// <summary>
        /// When true, PerformInitialZeroing moves the head to a small gap, or asks the operator to
        /// lower it, before zeroing.
        /// </summary>
        public bool DoSetGapBeforeZeroGap { get; set; }

        // These two are obtained as the instrument starts the calibration. They are kept so as to allow the original
        // values to be replaced if the operator does not accept the updated calibration.
        public double OriginalSpan { get; set; }
        public double OriginalOffset { get; set; }

        /// <summary>
        /// Both flags are raised through OnCalibrationStateChanged while a wait is in progress, so
        /// listeners can show the Continue or Yes/No buttons.
        /// </summary>
        public bool DoAllowContinue { get; protected set; }
        public bool DoAllowYesNo { get; protected set; }

        public bool DoSaveSettings { get; protected set; } // true if the sub state contains some input from the operator

        /// <summary>
        /// The time a point was started.  Updated each time a new point is started.
        /// </summary>
        public DateTime TimePointStarted { get; protected set; }

        /// <summary>
        /// Fixed hold time per point, matching SteadyStateTime.
        /// </summary>
        public double TimePerPoint
        {
            get { return SteadyStateTime; }
        }

        protected abstract string PreRampPrompt { get; }

        /// <summary>
        /// Cleared at the start of each WaitForYesNo and set by YesNo before the wait is released.
        /// </summary>
        protected bool YesSelected { get; set; }

        protected override string CalibrationName
        {
            get { return ExceptionResources.AsphaltTemperatureCalibrationHandlerBase_CalibrationName_Asphalt_Temperature_Calibration; }
        }

        /// <summary>
        /// True if the calibration has been accepted. False if not yet or aborted.
        /// </summary>
        public bool CalibrationAccepted { get; protected set; }

        /// <summary>
        /// True if the calibration has been rejected.
        /// If Accept() or Cancel() has been called and CalibrationRejected is false, then the calibration has been Accepted.
        /// </summary>
        public bool CalibrationRejected { get; protected set; }

        /// <summary>
        /// Virtual so a derived handler can refuse to run; the base always allows it.
        /// </summary>
        public virtual bool CanRun
        {
            get { return true; }
        }

        protected double TemperatureStep
        {
            get { return ((SuperValue)ScalarPool[TemperatureStepId]).GetDouble(); }
            set { ((SuperValue)ScalarPool[TemperatureStepId]).SetNumericValue(value); }
        }

        protected double A0
        {
            get { return ((SuperValue)ScalarPool[ThermistorA0Id]).GetDouble(); }
            set { ((SuperValue)ScalarPool[ThermistorA0Id]).SetNumericValue(value); }
        }

        protected double A1
        {
            get { return ((SuperValue)ScalarPool[ThermistorA1Id]).GetDouble(); }
            set { ((SuperValue)ScalarPool[ThermistorA1Id]).SetNumericValue(value); }
        }

        protected double A2
        {
            get { return ((SuperValue)ScalarPool[ThermistorA2Id]).GetDouble(); }
            set { ((SuperValue)ScalarPool[ThermistorA2Id]).SetNumericValue(value); }
        }

        protected override CalibrationScalarDefinition[] IntScalarDefinitions
        {
            get { return null; }
        }

        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
        {
            get { return DoubleScalars; }
        }

        /// <summary>
        /// Report file name. Verification takes priority over checking, and a plain calibration
        /// uses the third name. CreateOutputFile prefixes it with the instrument name.
        /// </summary>
        protected virtual string OutputFileName
        {
            get
            {
                return VerifyingTemperature ? "asphalttempverifyreport.xml" :
                       CheckingTemperature ? "asphalttempcheckreport.xml" : "asphalttempcalreport.xml";
            }
        }

        protected TemperatureSystemSettings OriginalTemperatureSettings
        {
            get { return _originalTemperatureSettings; }
        }

        /// <summary>
        /// Display flag value restored by SetShowInitialSettings.
        /// </summary>
        protected static int InitialSettings
        {
            get { return 3; }
        }

        /// <summary>
        /// Temperature the probe is loaded and zeroed at. By default this is the first set point,
        /// and derived handlers may override it together with the prompt.
        /// </summary>
        protected virtual double LoadingTemperature
        {
            get { return StartTemperature; }
        }

        protected virtual string LoadingTemperaturePrompt
        {
            get { return Resources.WaitingForStartTemperature; }
        }

        protected IInstrumentAr ArInstrument
        {
            get;
            set;
        }

        /// <summary>
        /// Null when the instrument does not expose controllers or its gap controller lacks the
        /// background interface. The gap helpers then skip the request and return NoError.
        /// </summary>
        protected IArGapControlBackground GapControlBackground
        {
            get
            {
                IArInstrumentControllers controllers = this.ArInstrument as IArInstrumentControllers;
                return controllers != null ? controllers.GapControl as IArGapControlBackground : null;
            }
        }

        /// <summary>
        /// Null under the same conditions for the temperature controller. DrainBath and FillBath
        /// use it without a null check.
        /// </summary>
        protected IArTemperatureControlBackground TemperatureControlBackground
        {
            get
            {
                IArInstrumentControllers controllers = this.ArInstrument as IArInstrumentControllers;
                return controllers != null ? controllers.TemperatureControl as IArTemperatureControlBackground : null;
            }
        }

        protected IArTemperatureControl TemperatureControl
        {
            get
            {
                IArInstrumentControllers controllers = this.ArInstrument as IArInstrumentControllers;
                return controllers != null ? controllers.TemperatureControl : null;
            }
        }

        /// <summary>
        /// Reports TemperatureSystem.None when there is no temperature controller, so the Is...
        /// checks below are all false.
        /// </summary>
        protected TemperatureSystem CurrentTemperatureSystem
        {
            get
            {
                IArTemperatureControl temperatureControl = TemperatureControl;
                return temperatureControl == null ? TemperatureSystem.None : temperatureControl.CurrentTemperatureSystem;
            }
        }

        protected string CurrentTemperatureSystemName
        {
            get
            {
                IArTemperatureControl temperatureControl = TemperatureControl;
                return temperatureControl == null ? String.Empty : temperatureControl.CurrentTemperatureSystemName;
            }
        }

        protected bool IsJulabo
        {
            get { return CurrentTemperatureSystem == TemperatureSystem.Julabo; }
        }

        protected bool IsOven
        {
            get { return CurrentTemperatureSystem == TemperatureSystem.OvenPlateMode; }
        }

        protected bool IsUhp
        {
            get { return CurrentTemperatureSystem == TemperatureSystem.Uhp; }
        }

        protected bool IsPeltier
        {
            get { return CurrentTemperatureSystem == TemperatureSystem.Peltier; }
        }

        protected string LocalNotificationMessage { get; set; }

        protected ushort LocalNotificationNumber { get; set; }

        protected abstract string NotificationMessageCalibrated { get; }

        protected abstract ushort NotificationNumberCalibrated { get; }

        #region Timing Data

        /// <summary>
        /// Whole seconds budgeted per point; OnPointCompleted adds this amount rather than the time
        /// actually spent.
        /// </summary>
        protected virtual int TimeEstimatePerPoint
        {
            get { return (int)Math.Ceiling(SteadyStateTime); }
        }

        protected int CurrentPointIndex
        { get; set; }

        protected DateTime TimeStartCounting { get; set; }
        protected double TimeTakenToCurrentPoint
        { get; set; }
        protected double TimeTakenCurrentPoint
        { get; set; }
        /// <summary>
        /// No time is shown before the run starts or after it completes.
        /// </summary>
        protected bool DoShowTime
        {
            get
            {
                return (SubState != AsphaltTemperatureCalibrationSubState.NoState) &&
                       (SubState != AsphaltTemperatureCalibrationSubState.Completed);
            }
        }
        protected bool CountingTime
        { get; set; }
        #endregion

        // The instrument will not know the number of points, so we need to update this from time to time.
        public virtual int TimeEstimate
        {
            get
            {
                // Example: 5 points give 30 + 5 × 300 = 1530 seconds. NumberOfPoints is read on
                // every call, so the estimate follows changes to the point count.
                if (DoShowTime)
                    return (int)Math.Ceiling(InitialSteadyStateTime) + NumberOfPoints * TimeEstimatePerPoint;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Sums completed points, the current point's banked time, and the live span since
        /// TimeStartCounting while CountingTime is set, truncating to whole seconds. It returns 0
        /// whenever the estimate is 0, so no time shows outside a run.
        /// </summary>
        public virtual int TimeTaken
        {
            get
            {
                int time = TimeEstimate;
                if (time > 0)
                {
                    var secondsTaken = TimeTakenToCurrentPoint + TimeTakenCurrentPoint;
                    // DateTime.MinValue, set by Perform, means no point has started counting yet.
                    if (TimeStartCounting != DateTime.MinValue)
                    {
                        if (CountingTime)
                        {
                            secondsTaken += DateTime.UtcNow.Subtract(TimeStartCounting).TotalSeconds;
                        }
                    }
                    return (int)secondsTaken;
                }
                else
                    return 0;
            }
        }

        #region ITemperatureCheckHandler

        /// <summary>
        /// Gets a bool value indicating whether this calibration instance is performing a temperature check. If this is
        /// true, then this calibration instance does not affect the calibration file.
        /// </summary>
        public virtual bool CheckingTemperature
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether this instance is performing a temperature verification. This flag determines the name of
        /// the report output file so it's overridden by temperature verification handler.
        /// </summary>
        public virtual bool VerifyingTemperature
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Takes the larger of the two ends, so a descending ramp with a negative step still checks
        /// its start temperature.
        /// </summary>
        public bool CheckMaxTemperature()
        {
            double maxTemperature = Math.Max(StartTemperature, EndTemperature);
            return CheckMaxTemperature(maxTemperature, Resources.AutoAsphaltCalibrationTitle);
        }

        #endregion

        #region Implementation of ICalibration

        /// <summary>
        /// Starts a run when idle. During a run it acts as the Continue action instead: in the
        /// zero-gap stage it completes the operator's manual head movement, and only while the
        /// handler is waiting for that; in any other stage it releases the blocked wait.
        /// </summary>
        public override void Perform()
        {
            if (!IsCalibrating)
            {
                DoSaveSettings = true;
                FailReason = ActualCommsError.NoError;
                // A failed parameter check leaves the run unstarted without changing the timing
                // state.
                if (CheckParameters())
                {
                    // Clears the progress and timing state from any earlier run before the base
                    // class starts the calibration.
                    StatusTimeTaken = 0;
                    ((ValueList)ScalarPool[ProgressId]).SetValue(1, 0);
                    TimeStartCounting = DateTime.MinValue;
                    CurrentPointIndex = -1;
                    TimeTakenToCurrentPoint = 0;
                    TimeTakenCurrentPoint = 0;

                    base.Perform();
                }
            }
            else
            {
                if(SubState == AsphaltTemperatureCalibrationSubState.ZeroGap)
                {
                    if(ZeroGapHandler != null && ZeroGapHandler.GapState == GapStatus.UserMovement)
                    {
                        ZeroGapHandler.UserMovementComplete();
                    }
                }
                else
                {
                    _waitForUser.Continue();
                }
            }
        }

        /// <summary>
        /// Does nothing when FailReason holds an error. Otherwise it writes the report only if
        /// results were collected, posts the span and offset notice, resets the display flags and
        /// reports completion as Idle.
        /// </summary>
        public override void Accept()
        {
            if (FailReason.IsNoError)
            {
                if (ResultsFile != null)
                {
                    CreateOutputFile();
                }
                DoSaveSettings = true;
                AddNotificationMessage();
                SetShowInitialSettings();
                OnCalibrationCompleted(ActualCommsError.NoError, CalibratingState.Idle);
            }
        }

        public void SetNotificationSettings(string notificationMessage, ushort notificationNumber)
        {
            LocalNotificationMessage = notificationMessage;
            LocalNotificationNumber = notificationNumber;
        }

        #endregion

        #region Results

        /// <summary>
        /// Both getters read zone 0 of ResultsFile, so they need CreateResults to have run and the
        /// point to exist in that zone.
        /// </summary>
        protected virtual double GetTemperature(int pointNumber)
        {
            return ResultsFile[0].Matrix.GetDouble(VariableConstants.Temperature, pointNumber);
        }

        protected virtual double GetAdjustment(int pointNumber)
        {
            return ResultsFile[0].Matrix.GetDouble(ARVariableConstants.UHPAdjustmentTemperature, pointNumber);
        }

        /// <summary>
        /// The base has no impedance to report; the report writes NaN as 0.
        /// </summary>
        protected virtual double GetImpedance(int pointNumber)
        {
            return Double.NaN;
        }

        #endregion Results

        /// <summary>
        /// Reads the new span and offset and, when ShouldSendNewValuesToInstrument allows it, sends
        /// them with the original gap temperature compensation. The outcome is combined with the
        /// base completion result.
        /// </summary>
        protected override ActualCommsError CalibrationComplete()
        {
            var failReason = ActualCommsError.NoError;
            // The -1 placeholders are never sent: when reading Span or Offset throws, failReason
            // becomes UserAbort and the send is skipped.
            double newSpan = -1;
            double newOffset = -1;
            try
            {
                newSpan = Span;
                newOffset = Offset;
            }
            catch (NullReferenceException)
            {
                // CalibratingState was changed between the end of the thread and the start of this function
                failReason = ActualCommsError.UserAbort;
            }
            if (failReason.IsNoError && ShouldSendNewValuesToInstrument)
            {
                failReason = SendTemperatureCalibrationValues(
                    newOffset,
                    newSpan,
                    _originalTemperatureSettings.Compensation,
                    CommsRequestFlags.WaitForAck,
                    failReason);
            }

            return UpdateFailReason(base.CalibrationComplete(), failReason);
        }

        protected override void PerformCalibration()
        {
        }

        #region Protected Methods

        /// <summary>
        /// Prepares the probe in a fixed order: reach the loading temperature and hold it for the
        /// initial steady state time, zero the gap, show the pre-ramp prompt, start normal force
        /// control, and fill a Julabo bath. Each step runs only while CheckContinue accepts the
        /// running fail reason.
        /// </summary>
        protected ActualCommsError LoadProbe(ActualCommsError failReason)
        {
            if (CheckContinue(failReason))
            {
                SetSubState(AsphaltTemperatureCalibrationSubState.WaitingForStartTemperature, DisplayItem.TopText);
                ShowStatus(LoadingTemperaturePrompt);
                ((SuperValue)ScalarPool[ScalarIds.StatusWhatToDisplay]).SetValue(65);
                // Blocks until the loading temperature has been held for InitialSteadyStateTime;
                // TemperatureSetStateChanged counts time only while that temperature is in
                // tolerance.
                failReason = SetTemperatureAndWait(LoadingTemperature, InitialSteadyStateTime);
                // Banks the whole initial hold as taken time, however long the wait really lasted.
                TimeTakenToCurrentPoint += InitialSteadyStateTime;
            }
            if (CheckContinue(failReason))
            {
                failReason = PerformInitialZeroing();
            }
            // Called without a guard because PerformPreRamp checks the fail reason itself.
            failReason = PerformPreRamp(failReason);
            if (CheckContinue(failReason))
            {
                failReason = ControlNormalForce();
            }

            if (CheckContinue(failReason))
            {
                if (IsJulabo)
                {
                    failReason = FillBath();
                }
            }
            return failReason;
        }

        /// <summary>
        /// Replaces any earlier results with a new file. It copies a clone of the selected geometry
        /// when that geometry can be cloned, and adds zones only when the instrument exposes
        /// geometry.
        /// </summary>
        protected void CreateResults()
        {
            ResultsFile = new ResultsFileAr(true, String.Empty);
            IInstrumentGeometry instrument = this.ArInstrument as IInstrumentGeometry;
            if (instrument != null)
            {
                var clonableGeometry = instrument.GeometryManager.SelectedGeometry as ICloneable;
                if (clonableGeometry != null)
                {
                    ResultsFile.SetGeometry(clonableGeometry.Clone() as IGeometry);
                }
                AddCalibrationZones();
            }
        }

        /// <summary>
        /// Virtual so a derived handler can add more zones; the base adds one named Calibration,
        /// which becomes zone 0 read by the getters and the report.
        /// </summary>
        protected virtual void AddCalibrationZones()
        {
            CheckParameter.ForNull(ResultsFile);
            AddZone("Calibration");
        }

        /// <summary>
        /// Every zone gets the same four columns, so GetTemperature, GetAdjustment,
        /// AddFitLineToZone and the report can address them by variable id.
        /// </summary>
        protected IResultsZone AddZone(string name)
        {
            CheckParameter.ForNull(ResultsFile);
            IResultsZone zone = ResultsFile.AddZone();
            zone.Name = name;
            zone.Matrix.AddVariable(VariableConstants.Temperature);
            zone.Matrix.AddVariable(ARVariableConstants.UHPAdjustmentTemperature);
            zone.Matrix.AddVariable(ARVariableConstants.ARAverageImpedance);
            zone.Matrix.AddVariable(ARVariableConstants.UHPLineFit);
            return zone;
        }

        /// <summary>
        /// Writes slope × temperature + yield for each point into the zone's line-fit column and
        /// appends the same point to fitZone. Temperatures come from GetTemperature, which reads
        /// zone 0. Example: slope 0.98, yield 1.2 and 50 degrees give 50.2.
        /// </summary>
        protected void AddFitLineToZone(IResultsZone zone, RollingStraightLineFit lineFit, IResultsZone fitZone)
        {
            int pointCount = zone.Matrix.PointCount;
            for (int i = 0; i < pointCount; ++i)
            {
                double temperature = GetTemperature(i);
                double y = lineFit.Slope * temperature + lineFit.Yield;
                zone.Matrix.SetValue(ARVariableConstants.UHPLineFit, i, y);
                fitZone.Matrix.AddPoint();
                fitZone.Matrix.SetValue(VariableConstants.Temperature, i, temperature);
                fitZone.Matrix.SetValue(ARVariableConstants.UHPAdjustmentTemperature, i, y);
            }
        }

        /// <summary>
        /// Opens the gap slightly without waiting for acknowledgement. With no gap controller it
        /// returns NoError and drops the incoming reason.
        /// </summary>
        protected ActualCommsError RaiseHead(ActualCommsError failReason)
        {
            IArGapControlBackground gapControl = GapControlBackground;
            if (gapControl == null)
            {
                return ActualCommsError.NoError;
            }
            Double gap;
            ReadGap(out gap);

            // A readable gap of 0.002 becomes 0.003; an unreadable gap (NaN) is replaced by a
            // fixed 0.005.
            double newGap = !double.IsNaN(gap) ? gap + 0.001 : 0.005;
            failReason = UpdateFailReason(SendGap(newGap, CommsRequestFlags.None), failReason);
            return failReason;
        }

        /// <summary>
        /// Always sets gap. It is NaN when there is no controller, the read fails or the instrument
        /// reports an invalid gap; the comms error is returned separately.
        /// </summary>
        protected ActualCommsError ReadGap(out double gap)
        {
            IArGapControlBackground gapBackground = GapControlBackground;
            if (gapBackground == null)
            {
                gap = Double.NaN;
                return ActualCommsError.NoError;
            }
            CommsReply<GapValue> readGapResult = gapBackground.ReadGap();
            gap = readGapResult.IsNoError && readGapResult.Value.IsGapValid ? readGapResult.Value.InstrumentGap : Double.NaN;
            return readGapResult.CommsError;
        }

        protected ActualCommsError SendGap(double gap, CommsRequestFlags flags)
        {
            IArGapControlBackground gapBackground = GapControlBackground;
            return gapBackground == null ? ActualCommsError.NoError : gapBackground.SendGap(gap, flags);
        }

        #region Prompts

        /// <summary>
        /// Switches to the Prompt sub state first, then writes both status lines inside one
        /// ScalarPool transaction so they change together.
        /// </summary>
        protected void SetGeneralPrompt(string information, string question, int displayItems)
        {
            SetSubState(AsphaltTemperatureCalibrationSubState.Prompt, displayItems);
            using (Transaction.On(ScalarPool))
            {
                ShowStatus(information);
                ((SuperValue)ScalarPool[ScalarIds.StatusText2]).SetValue(question);
            }
        }

        #endregion Prompts

        /// <summary>Sets the Temperature</summary>
        /// <param name="pointIndex">The index of the point whose temperature should be set to.</param>
        /// <param name="statusText">provided by derived class so as to allow it to use +</param>
        protected double SetTemperature(int pointIndex, IArTemperatureControlBackground temperatureControlBackground, string statusText, int displayItems, ref ActualCommsError failReason)
        {
            // Target for the point: a start of 40, a step of 10 and an index of 3 give 70. It is
            // computed before the reading so it is returned whether or not the temperature is set.
            double temperature = StartTemperature + pointIndex * TemperatureStep;
            CommsReply<double> reply = temperatureControlBackground.ReadTemperature();
            if (reply.CommsError.IsNoError)
            {
                // if this is the first point and the operator has changed the temperature and pointIndex is non-zero, we don't jump the temperature to a different point
                if (pointIndex > 0 || Math.Abs(reply.Value - StartTemperature) < TemperatureResolution)
                {
                    // Counting restarts when the ramp begins and again after the hold, so the live
                    // time in TimeTaken measures only the current phase.
                    TimeStartCounting = DateTime.UtcNow;
                    ShowStatus(statusText);
                    SetSubState(AsphaltTemperatureCalibrationSubState.SettingTemperature, DisplayItem.TopText | displayItems);
                    Trace.WriteLine("Set temperature " + temperature.ToString());
                    failReason = SetTemperatureAndWait(temperature, SteadyStateTime);
                    SetSubState(AsphaltTemperatureCalibrationSubState.Calibrating, displayItems);
                    TimeStartCounting = DateTime.UtcNow;
                }
            }
            else
            {
                failReason = reply.CommsError;
            }
            // When the first point is skipped because the reading is away from the start,
            // failReason is left unchanged and no wait happens.
            return temperature;
        }

        /// <summary>
        /// Prepares the instrument: enables modelling if required, sends the given span and offset
        /// with the original compensation, sets the start temperature and drains a Julabo bath.
        /// Without a temperature controller it returns NoError and sends nothing.
        /// </summary>
        protected ActualCommsError InitializeInstrumentForCalibration(double span, double offset, ActualCommsError failReason)
        {
            if (CheckContinue(failReason))
            {
                var temperatureControlBackground = TemperatureControlBackground;
                if (temperatureControlBackground == null)
                {
                    return ActualCommsError.NoError;
                }

                // This overwrites the incoming reason; the previous modelling setting was already
                // captured by RememberInstrumentSettings.
                failReason = InstrumentLocal.EnableUhpModellingIfRequired();

                if (CheckContinue(failReason))
                {
                    failReason = SendTemperatureCalibrationValues(
                        offset,
                        span,
                        _originalTemperatureSettings.Compensation,
                        CommsRequestFlags.WaitForAck,
                        failReason);
                }

                if (CheckContinue(failReason))
                {
                    failReason = temperatureControlBackground.SetTemperature(StartTemperature);
                }

                if (CheckContinue(failReason))
                {
                    failReason = DrainBathIfRequired();
                }
            }
            return failReason;
        }

        /// <summary>
        /// Virtual so a derived handler can decide when to drain; the base drains only a Julabo
        /// system.
        /// </summary>
        protected virtual ActualCommsError DrainBathIfRequired()
        {
            var failReason = ActualCommsError.NoError;
            if (IsJulabo)
            {
                failReason = DrainBath();
            }
            return failReason;
        }

        protected ActualCommsError DrainBath()
        {
            return TemperatureControlBackground.DrainBath();
        }

        protected ActualCommsError FillBath()
        {
            return TemperatureControlBackground.FillBath();
        }

        /// <summary>
        /// Sends a raw command and waits for acknowledgement; it returns NoError without sending
        /// when the instrument lacks the comms interface.
        /// </summary>
        protected ActualCommsError SendCommsRequest(string command)
        {
            var instrumentAR = this.ArInstrument as IInstrumentArComms;
            return instrumentAR == null ? ActualCommsError.NoError : instrumentAR.SendCommsRequest(command, CommsRequestFlags.WaitForAck);
        }

        /// <summary>
        /// Resets the display flags first. During a run it releases any blocked wait, cancels an
        /// active zero-gap stage and marks the run and the instrument as user-aborted; when idle it
        /// defers to the base and returns to Idle.
        /// </summary>
        protected override void CancelCalibration()
        {
            SetShowInitialSettings();
            if (IsCalibrating)
            {
                // Releases a thread blocked in WaitForContinue or WaitForYesNo so the run can see
                // the abort.
                _waitForUser.Cancel();
                if (SubState == AsphaltTemperatureCalibrationSubState.ZeroGap && ZeroGapHandler != null)
                {
                    ZeroGapHandler.Cancel();
                }
                CalibratingState = CalibratingState.UserAborted;
                InstrumentLocal.UserAborted = true;
            }
            else
            {
                base.CancelCalibration();
                CalibratingState = CalibratingState.Idle;
            }
        }

        /// <summary>
        /// Returns FailReason as left by the wait, so a cancelled wait surfaces as the step's fail
        /// reason.
        /// </summary>
        protected ActualCommsError WaitToContinue()
        {
            WaitForContinue();
            return FailReason;
        }

        #region Temperature Calibraion values

        /// <summary>
        /// Checks the offset first and the span only when the offset is in range, so at most one
        /// out-of-range error is reported.
        /// </summary>
        protected ActualCommsError CheckSpanAndOffset(double span, double offset)
        {
            var failReason = CheckValueInRange(offset, OffsetId, Resources.OffsetValueOutOfRange, 32033);

            if (failReason.IsNoError)
            {
                failReason = CheckValueInRange(span, SpanId, Resources.SpanValueOutOfRange, 32034);
            }
            return failReason;
        }

        #endregion Temperature Calibraion values

        #region Waiting for user

        /// <summary>
        /// Blocks the current thread until the Continue() method is called.
        /// </summary>
        public virtual bool WaitForContinue()
        {
            try
            {
                DoAllowYesNo = false;
                DoAllowContinue = true;
                // Time is paused while the operator is being waited on and resumed to its earlier
                // state afterwards, so prompts do not inflate TimeTaken.
                bool countingTime = CountingTime;
                CountingTime = false;
                OnCalibrationStateChanged(CalibratingState); // Allows the Continue button to be set
                // FailReason holds the wait's result, so callers can read it after this returns.
                FailReason = _waitForUser.WaitToContinue();
                CountingTime = countingTime;
                return FailReason.IsNoError;
            }
            finally
            {
                // The finally block clears the button even when the wait ends through an
                // exception.
                DoAllowContinue = false;
                OnCalibrationStateChanged(CalibratingState);    // Allow the continue button to be cleared
            }
        }

        /// <summary>
        /// Calls WaitForContinue.
        /// The prompt argument is ignored.
        /// </summary>
        /// <param name="prompt">Not used.</param>
        /// <returns>True if successful, false if the wait is abandoned by a user action.</returns>
        public virtual bool WaitForContinue(string prompt)
        {
            return WaitForContinue();
        }

        /// <summary>
        /// Does not wait.
        /// The prompt, stage, and sequence arguments are ignored.
        /// </summary>
        /// <param name="prompt">Not used.</param>
        /// <param name="stage">Not used.</param>
        /// <param name="sequence">Not used.</param>
        /// <returns>False. The calling function is expected to terminate.</returns>
        public virtual bool WaitForContinue(string prompt, int stage, int sequence)
        {
            return false;
        }

        /// <summary>
        /// Same pattern as WaitForContinue, but enables Yes/No. YesSelected starts false, so a wait
        /// released by cancel reads as No.
        /// </summary>
        public virtual bool WaitForYesNo()
        {
            try
            {
                YesSelected = false;
                DoAllowYesNo = true;
                DoAllowContinue = false;
                bool countingTime = CountingTime;
                CountingTime = false;
                OnCalibrationStateChanged(CalibratingState); // Allows the Yes & No buttons to be set
                FailReason = _waitForUser.WaitToContinue();
                CountingTime = countingTime;
                return FailReason.IsNoError;
            }
            finally
            {
                // As in WaitForContinue, a state-changed event is raised here so that the Yes/No
                // buttons are cleared.
                DoAllowYesNo = false;
                OnCalibrationStateChanged(CalibratingState);
            }
        }

        public virtual bool WaitForYesNo(string prompt)
        {
            return WaitForYesNo();
        }

        public void Continue()
        {
            _waitForUser.Continue();
        }

        /// <summary>
        /// The choice is stored before the wait is released, so the waiting thread always sees it.
        /// </summary>
        public virtual void YesNo(bool yes)
        {
            YesSelected = yes;
            _waitForUser.Continue();
        }

        /// <summary>
        /// Stores the new sub state and display flags and raises the state-changed event only when
        /// one of them differs. Example: repeating ZeroGap with flags 4 raises nothing.
        /// </summary>
        protected void SetSubState(AsphaltTemperatureCalibrationSubState newSubState, int newWhatToDisplay)
        {
            Trace.WriteLine(String.Format(CultureInfo.CurrentCulture, "SetSubState new {0} old {1} new {2} old {3}",
                newSubState, _subState, WhatToDisplay, newWhatToDisplay));
            bool subStateChanged = newSubState != _subState || WhatToDisplay != newWhatToDisplay;
            _subState = newSubState;
            WhatToDisplay = newWhatToDisplay;
            if (subStateChanged)
            {
                OnCalibrationStateChanged(CalibratingState);
            }
        }

        #endregion Waiting for user

        /// <summary>
        /// Sends the values for the current temperature system only while CheckContinue accepts the
        /// incoming reason and a temperature controller exists; otherwise the incoming reason is
        /// returned.
        /// </summary>
        protected ActualCommsError SendTemperatureCalibrationValues(double offset, double span, double gapTemperatureCompensation, CommsRequestFlags flags, ActualCommsError failReason)
        {
            if (CheckContinue(failReason))
            {
                var temperatureControlBackground = TemperatureControlBackground;
                if (temperatureControlBackground != null)
                {
                    failReason = temperatureControlBackground.SendTemperatureCalibrationValues(CurrentTemperatureSystem, offset, span, gapTemperatureCompensation, flags);
                }
            }
            return failReason;
        }

        /// <summary>
        /// Asks for compression normal force control with the derived handler's force, tolerance
        /// and gap limits, waiting for acknowledgement; NoError when there is no gap controller.
        /// </summary>
        protected ActualCommsError ControlNormalForce()
        {
            IArGapControlBackground gapControlBackground = GapControlBackground;
            return gapControlBackground == null ? ActualCommsError.NoError :
                gapControlBackground.SendNormalForceControl(AutoTensionMode.SetNewForce, TensionOrCompression.Compression, NormalForce, NormalForceTolerance,
                    GapChangeLimitDown, GapChangeLimitUp, ControlNormalForceOptions.SetInitialValue | ControlNormalForceOptions.ReturnToWindow, CommsRequestFlags.WaitForAck);
        }

        protected abstract double NormalForce { get; }
        protected abstract double NormalForceTolerance { get; }
        protected abstract double GapChangeLimitDown { get; }
        protected abstract double GapChangeLimitUp { get; }

        /// <summary>
        /// Posts an information notice, without a dialog, showing the current span and offset
        /// formatted with their display units.
        /// </summary>
        protected void AddNotificationMessage()
        {
            string spanString = FormatValue(SpanId, Span);
            string offsetString = FormatValue(OffsetId, Offset);
            var spanAndOffset = String.Format(CultureInfo.CurrentCulture, Resources.SpanAndOffset, spanString, offsetString);
            var message = String.Format(CultureInfo.CurrentCulture, Resources.SpanAndOffsetCalibration, NotificationMessageCalibrated, spanAndOffset);
            MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information, NotificationNumberCalibrated, message);
        }

        /// <summary>
        /// Formats the value through the variable tied to the scalar's definition, using the
        /// current preferences, and appends a space and the unit text only when the unit text is
        /// not empty.
        /// </summary>
        protected static string FormatValue(Guid scalarId, double value)
        {
            IVariablePreferences preferences = ApplicationSupport.ApplicationHelper.VariablePreferences;
            ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            IVariableDisplay variable = ApplicationSupport.ApplicationHelper.VariablesHandler.GetVariable(definition.VariableId);
            var result = variable.Format(value, preferences, null, false);
            string units = variable.GetCurrentUnits(preferences);
            return units.Length > 0 ? result + " " + units : result;
        }

        /// <summary>
        /// Virtual hook run by Perform before starting; the base accepts any parameters.
        /// </summary>
        protected virtual bool CheckParameters()
        {
            return true;
        }

        /// <summary>
        /// Captures the instrument's current calibration values for the active temperature system
        /// and its modelling flag. The second read runs only when the first succeeded.
        /// </summary>
        protected ActualCommsError RememberInstrumentSettings()
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            if (CheckContinue(failReason))
            {
                IArTemperatureControlBackground temperatureControlBackground = TemperatureControlBackground;
                if (temperatureControlBackground != null)
                {
                    failReason = temperatureControlBackground.ReadTemperatureCalibrationValues(CurrentTemperatureSystem, out _originalTemperatureSettings);
                }
            }
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.ReadCnfValue(ConfigurationParameterConstant.UhpModellingEnabled, CommsRequestFlags.WaitForAck, out _originalUhpModellingEnabled);
            }
            return failReason;
        }

        /// <summary>
        /// Restores the captured calibration values, raises the head and restores the modelling
        /// mode. This is skipped only for an actual comms error, so a run ending in user abort or
        /// another non-comms reason still restores.
        /// </summary>
        protected ActualCommsError ReinstateInstrumentSettings(ActualCommsError failReason)
        {
            // Cleared first because CancelCalibration sets it; the restore requests below run
            // after an abort.
            InstrumentLocal.UserAborted = false;
            if (!failReason.IsActualCommsError)
            {
                IArTemperatureControlBackground temperatureControlBackground = TemperatureControlBackground;
                if (temperatureControlBackground != null)
                {
                    failReason = UpdateFailReason(temperatureControlBackground.SendTemperatureCalibrationValues(_originalTemperatureSettings), failReason);
                }
                if (!failReason.IsActualCommsError)
                {
                    failReason = RaiseHead(failReason);
                }
                // Sent with a fresh NoError so a failure from the steps above does not stop the
                // modelling mode from being restored.
                failReason = UpdateFailReason(SendModellingMode((UhpModellingMode)_originalUhpModellingEnabled, ActualCommsError.NoError), failReason);
            }
            return failReason;
        }

        /// <summary>
        /// Hooks run on each side of gap zeroing; the base does nothing and returns NoError.
        /// </summary>
        protected virtual ActualCommsError BeforeZeroGap()
        {
            return ActualCommsError.NoError;
        }

        protected virtual ActualCommsError AfterZeroGap()
        {
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Resets the shown index to 0 and records the total point count in both the progress list
        /// and the status scalar.
        /// </summary>
        protected void InitializeProgressBar()
        {
            ((ValueList)ScalarPool[ProgressId]).SetValue(0, 0);
            ((ValueList)ScalarPool[ProgressId]).SetValue(1, NumberOfPoints);
            ((SuperValue)ScalarPool[ScalarIds.StatusNumberOfPoints]).SetValue(NumberOfPoints);
        }

        /// <summary>
        /// Stamps TimePointStarted and writes the zero-based index and the one-based point number
        /// inside one transaction, so observers see them change together.
        /// </summary>
        protected void UpdateProgressBar(int pointIndex)
        {
            using (Transaction.On(ScalarPool))
            {
                TimePointStarted = DateTime.UtcNow;
                ((ValueList)ScalarPool[ProgressId]).SetValue(0, pointIndex);
                ((SuperValue)ScalarPool[PointNumberId]).SetValue(pointIndex + 1);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Zeroes the gap at the loading temperature: runs BeforeZeroGap, optionally pre-positions
        /// the head, zeroes, moves to a gap of 0.003 and runs AfterZeroGap. Each later step runs
        /// only while CheckContinue accepts the running reason.
        /// </summary>
        private ActualCommsError PerformInitialZeroing()
        {
            SetSubState(AsphaltTemperatureCalibrationSubState.ZeroGap, 4);
            var failReason = BeforeZeroGap();
            if (CheckContinue(failReason))
            {
                if (DoSetGapBeforeZeroGap)
                {
                    failReason = SetGapBeforeZeroGap();
                    // Pre-positioning may switch to the Prompt sub state, so the zero-gap sub
                    // state is restored before zeroing.
                    SetSubState(AsphaltTemperatureCalibrationSubState.ZeroGap, 4);
                }

                if (CheckContinue(failReason))
                {
                    failReason = ZeroGap(true, LoadingTemperature, true, null);
                }

                if (CheckContinue(failReason))
                {
                    // & binds tighter than |, so this clears flag 4 from the current flags and
                    // then adds the top text.
                    SetSubState(AsphaltTemperatureCalibrationSubState.ReadingInitialValues, WhatToDisplay & ~4 | (int)DisplayItem.TopText);
                    failReason = SendGap(0.003, CommsRequestFlags.WaitForAck);
                }

                if (CheckContinue(failReason))
                {
                    failReason = AfterZeroGap();
                }
            }
            return failReason;
        }

        /// <summary>
        /// With a valid gap reading it sends a gap of 0.001 and waits for it. With an invalid one
        /// it asks the operator to lower the head and waits for Continue. A failed read returns its
        /// comms error.
        /// </summary>
        private ActualCommsError SetGapBeforeZeroGap()
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            CommsReply<GapValue> readGap = InstrumentLocal.GapControlBackground.ReadGap();

            if (readGap.IsNoError)
            {
                if (readGap.Value.IsGapValid)
                {
                    SendGapParameters sendGapParameters = new SendGapParameters(0.001)
                    {
                        AllowOverrideWaitForGap = false,
                        WaitForGap = true,
                    };
                    InstrumentLocal.GapControlBackground.SendGapAndWait(ref sendGapParameters);
                    failReason = sendGapParameters.FailReason;
                }
                else
                {
                    SetGeneralPrompt(Resources.PromptLowerHeadManual, String.Empty, 0);
                    WaitForContinue();
                }
            }
            else
            {
                failReason = readGap.CommsError;
            }
            return failReason;
        }

        /// <summary>
        /// Shows the system name, a cover or oven door prompt for Peltier and oven systems, and the
        /// derived pre-ramp prompt, then waits for Continue and fills a Julabo bath. Nothing runs
        /// when the incoming reason already stops the run.
        /// </summary>
        private ActualCommsError PerformPreRamp(ActualCommsError failReason)
        {
            if (CheckContinue(failReason))
            {
                int whatToDisplay = DisplayItem.Window;
                string closeDoorsPrompt = String.Empty;
                // Systems other than Peltier and the two oven modes get no door prompt.
                switch (CurrentTemperatureSystem)
                {
                    case TemperatureSystem.Peltier:
                        closeDoorsPrompt = Resources.PeltierFitCover;
                        break;

                    case TemperatureSystem.OvenSolidSampleMode:
                    case TemperatureSystem.OvenPlateMode:
                        closeDoorsPrompt = Resources.CloseOvenDoors;
                        break;
                }

                ((SuperValue)ScalarPool[ScalarIds.StatusText2]).SetValue(CurrentTemperatureSystemName);
                ((SuperValue)ScalarPool[ScalarIds.StatusText3]).SetValue(closeDoorsPrompt);
                // The extra window text is shown only when there is a door prompt to show.
                if (closeDoorsPrompt.Length > 0)
                {
                    whatToDisplay |= DisplayItem.WindowText;
                }

                ((SuperValue)ScalarPool[ARScalarIds.ArAutoAsphaltPreRampText2]).SetValue(PreRampPrompt);
                SetSubState(AsphaltTemperatureCalibrationSubState.PreRamp, whatToDisplay);

                WaitForContinue();
                failReason = FailReason;

                if (CheckContinue(failReason))
                {
                    if (IsJulabo)
                    {
                        failReason = FillBath();
                    }
                }
            }
            return failReason;
        }

        /// <summary>
        /// Holds the temperature within 0.1 for the given time. CountingTime is cleared before so
        /// counting starts only when TemperatureSetStateChanged sees the temperature in tolerance,
        /// and cleared after so time stops once the hold ends.
        /// </summary>
        private ActualCommsError SetTemperatureAndWait(double temperature, double timeToWait)
        {
            CountingTime = false;
            ActualCommsError failReason = SetTemperatureAndWait(temperature, timeToWait, 0.1, true);
            CountingTime = false;
            return failReason;
        }

        /// <summary>
        /// Has the Steinhart–Hart thermistor form, using A0, A1 and A2 scaled so the result is 1000
        /// over the polynomial, minus 273. Example: a polynomial value of 3 gives 333.33 − 273 =
        /// 60.33. A resistance of zero or below gives no finite temperature.
        /// </summary>
        protected double ConvertResistanceToTemperature(double resistance)
        {
            double logR = Math.Log(resistance);
            return (1000 / (A0 + A1 * logR + A2 * logR * logR * logR)) - 273;
        }

        /// <summary>
        /// Restores the display flags to InitialSettings; used at construction, on Accept and on
        /// cancel.
        /// </summary>
        private void SetShowInitialSettings()
        { // Allows the Continue and YesNo buttons to be cleared
            WhatToDisplay = InitialSettings;
        }

        /// <summary>
        /// Writes the modelling flag as a configuration value, waiting for acknowledgement, and
        /// only while CheckContinue accepts the incoming reason.
        /// </summary>
        private ActualCommsError SendModellingMode(UhpModellingMode mode, ActualCommsError failReason)
        {
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.UhpModellingEnabled, (int)mode, CommsRequestFlags.WaitForAck);
            }
            return failReason;
        }

        /// <summary>
        /// Time counting follows the temperature only while setting or waiting for a temperature:
        /// it starts, with a fresh TimeStartCounting, when the temperature comes into tolerance and
        /// pauses when it drifts out. The base handler always runs afterwards.
        /// </summary>
        protected override void TemperatureSetStateChanged(object sender, TemperatureSetStateChangedEventArgs e)
        {
            if (SubState == AsphaltTemperatureCalibrationSubState.SettingTemperature || SubState == AsphaltTemperatureCalibrationSubState.WaitingForStartTemperature)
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

        /// <summary>
        /// Marks the new current point and clears its banked time; OnPointCompleted then adds a
        /// full per-point estimate to the total.
        /// </summary>
        protected void OnPointStarted(int pointIndex)
        {
            CurrentPointIndex = pointIndex;
            TimeTakenCurrentPoint = 0;
        }

        protected void OnPointCompleted()
        {
            TimeTakenToCurrentPoint += TimeEstimatePerPoint;
        }

        #region Report Generation Methods

        /// <summary>
        /// Builds the report from zone 0: the session timestamp, the temperature system name, the
        /// thermistor coefficients, each point's set point, resistance, calibrated value,
        /// regression value and difference, and the span and offset. It then saves the file, makes
        /// sure the style sheet sits beside it and opens it when printing is requested.
        /// </summary>
        protected void CreateOutputFile()
        {
            XmlDocument document = new XmlDocument();
            // Create xml declaration
            document.InsertBefore(document.CreateProcessingInstruction("xml", "version='1.0' encoding='utf-8'"), null);
            // The report points at a style sheet by relative name, which CopyStyleSheet places in
            // the same folder.
            document.InsertBefore(document.CreateProcessingInstruction("xml-stylesheet", "type='text/xsl' href='asphalttempcalib_ENG.xsl'"), null);
            XmlNode documentRoot = document.CreateNode(XmlNodeType.Element, "session", String.Empty);
            document.AppendChild(documentRoot);

            // Local time, written as a culture-formatted long date with no time of day.
            DateTime now = DateTime.Now;
            var timestampAttribute = document.CreateAttribute("timestamp");
            timestampAttribute.Value = now.ToLongDateString();
            CheckParameter.ForNull(documentRoot.Attributes);
            documentRoot.Attributes.SetNamedItem(timestampAttribute);

            var temperatureSystemName = InstrumentLocal.TemperatureControlInternal.CurrentTemperatureSystemName;
            XmlNode temperatureSystem = documentRoot.AppendChild(document.CreateElement("temperaturesystem"));
            timestampAttribute = document.CreateAttribute("name");
            timestampAttribute.Value = temperatureSystemName;
            CheckParameter.ForNull(temperatureSystem.Attributes);
            temperatureSystem.Attributes.SetNamedItem(timestampAttribute);

            // The temperatureSystem variable is reused for each node written from here on: the
            // thermistor node, each point's diff node and the analysis node.
            temperatureSystem = documentRoot.AppendChild(document.CreateElement("thermistor"));
            AppendValueAttributeMinPrecision(document, "a0", A0, 6, temperatureSystem);
            AppendValueAttributeMinPrecision(document, "a1", A1, 6, temperatureSystem);
            AppendValueAttributeMinPrecision(document, "a2", A2, 6, temperatureSystem);

            XmlNode datasetNode = documentRoot.AppendChild(document.CreateElement("dataset"));
            // Only the first zone is reported, even when AddCalibrationZones adds more.
            IResultsZone zone = ResultsFile[0];
            int pointCount = zone.Matrix.PointCount;
            IVariableDisplay temperatureVariable = ApplicationHelper.VariablesHandler.GetVariable(VariableConstants.Temperature);
            CheckParameter.ForNull(temperatureVariable);
            IVariableDisplay adjustmentVariable = ApplicationHelper.VariablesHandler.GetVariable(ARVariableConstants.UHPAdjustmentTemperature);
            CheckParameter.ForNull(adjustmentVariable);
            IVariableDisplay impedanceVariable = ApplicationHelper.VariablesHandler.GetVariable(ARVariableConstants.ARAverageImpedance);
            CheckParameter.ForNull(impedanceVariable);

            IVariablePreferences preferences = ApplicationHelper.VariablePreferences;
            string temperatureUnits = temperatureVariable.GetCurrentUnits(preferences);
            for (int point = 0; point < pointCount; ++point)
            {
                double temperature = GetTemperature(point);
                double calibratedValue = GetAdjustment(point);
                double resistanceValue = GetImpedance(point);

                XmlNode pointNode = datasetNode.AppendChild(document.CreateElement("point"));

                AddValueNode(document, "setpoint", temperatureVariable, preferences, temperature, pointNode);

                // For julabo, the impedance can't be read because UHP is not used. Therefore, use 0, not NaN because the export code doesn't cater for NaN. Set to 0 rather than allowing the export to fail.
                AddValueNode(document, "resistance", impedanceVariable, preferences, (!Double.IsNaN(resistanceValue) ? resistanceValue : 0), pointNode);

                AddValueNode(document, "calibrated", adjustmentVariable, preferences, calibratedValue, pointNode);
                // Maps the set point back through the fit: a temperature of 60, an offset of 2 and
                // a span of 1.1 give 52.727. A span at or below 1E-35 in size uses the calibrated
                // value, which makes the difference 0.
                double linearRegressionValue = Math.Abs(Span) > 1E-35 ? (temperature - Offset) / Span : calibratedValue;
                AddValueNode(document, "linreg", adjustmentVariable, preferences, linearRegressionValue, pointNode);
                double difference = linearRegressionValue - calibratedValue;
                temperatureSystem = pointNode.AppendChild(document.CreateElement("diff"));
                if (temperatureSystem.Attributes != null)
                {
                    timestampAttribute = document.CreateAttribute("unit");
                    timestampAttribute.Value = temperatureUnits;
                    temperatureSystem.Attributes.SetNamedItem(timestampAttribute);
                }
                // Differences under 0.0001 are written as an exact 0.
                if (Math.Abs(difference) < 0.0001)
                {
                    difference = 0;
                }
                else
                {
                    // Both values are converted to display units before subtracting, so the
                    // difference is in display units.
                    difference = adjustmentVariable.ConvertToDisplay(linearRegressionValue, preferences) -
                                 adjustmentVariable.ConvertToDisplay(calibratedValue, preferences);
                }
                // The difference is written with ten decimals in the invariant culture, not
                // through the variable's own formatting.
                AppendValueAttribute(document, "val", difference, 10, temperatureSystem);
            }
            temperatureSystem = documentRoot.AppendChild(document.CreateElement("analysis"));
            AppendValueAttribute(document, "span", Span, 10, temperatureSystem);
            // Span is written with ten decimals and offset with fourteen.
            AppendValueAttribute(document, "offset", Offset, 14, temperatureSystem);

            // The file is named after the instrument and saved in the instrument folder, replacing
            // any earlier report of the same name.
            string outputPath = Path.Combine(InstrumentLocal.InstrumentPath, InstrumentLocal.Name + " - " + OutputFileName);
            document.Save(outputPath);
            // A missing style sheet raises an error dialog, but the saved report is kept and
            // printing still goes ahead.
            if (!CopyStyleSheet())
            {
                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)33037, "The style sheet is missing");
            }

            if (DoPrintResults)
            {
                LaunchBrowser(outputPath);
            }
        }

        /// <summary>
        /// True when the style sheet already exists in the instrument folder or can be copied there
        /// from the XmlSchema folder under the executable path. Any exception during the copy, or
        /// an instrument that is not an ArInstrument, gives false.
        /// </summary>
        private bool CopyStyleSheet()
        {
            const string OvenColibrationStyleSheet = "asphalttempcalib_ENG.xsl";
            string outputPath = Path.Combine(InstrumentLocal.InstrumentPath, OvenColibrationStyleSheet);

            if (File.Exists(outputPath))
            {
                return true;
            }

            ArInstrument instrument = this.ArInstrument as ArInstrument;
            if (instrument != null)
            {
                string exePath = Path.Combine(instrument.Preferences.ExePath, "XmlSchema\\" + OvenColibrationStyleSheet);

                if (File.Exists(exePath))
                {
                    try
                    {
                        File.Copy(exePath, outputPath);
                        return true;
                    }
                    catch
                    {
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the saved report through the shell using a file URL, so the system's default
        /// handler for the file shows it.
        /// </summary>
        private void LaunchBrowser(string filename)
        {
            string url = "file:///" + filename;

            var startInfo = new ProcessStartInfo(url)
            {
                UseShellExecute = true
            };
            try
            {
                Process.Start(startInfo);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                string message = String.Format(CultureInfo.CurrentCulture, Resources.AutoAsphaltFailRunBrowser, ex.Message);
                // A browser launch failure is recorded in FailReason and shown to the operator, and
                // is not thrown. Accept has already checked FailReason before this point, so the
                // completion that follows still reports NoError.
                FailReason = new ActualCommsError((ushort)32054, message);
                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)32054, message);
            }
        }

        /// <summary>
        /// Writes a fixed-point value in the invariant culture: 1.5 with precision 10 becomes
        /// 1.5000000000.
        /// </summary>
        private static void AppendValueAttribute(XmlDocument document, string attributeName, double value, int precision, XmlNode node)
        {
            XmlAttribute attribute = document.CreateAttribute(attributeName);
            attribute.Value = value.ToString("F" + precision.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            CheckParameter.ForNull(node.Attributes);
            node.Attributes.SetNamedItem(attribute);
        }

        /// <summary>
        /// Adds a child element carrying the variable's current unit and the value formatted in
        /// display units under those preferences.
        /// </summary>
        private static void AddValueNode(XmlDocument document, string nodeName, IVariableDisplay variable, IVariablePreferences preferences, double value, XmlNode xmlPointNode)
        {
            XmlNode xmlNode = xmlPointNode.AppendChild(document.CreateElement(nodeName));
            XmlAttribute attribute = document.CreateAttribute("unit");
            attribute.Value = variable.GetCurrentUnits(preferences);
            CheckParameter.ForNull(xmlNode.Attributes);
            xmlNode.Attributes.SetNamedItem(attribute);
            string valueAsDisplayUnits = variable.Format(value, preferences, null, false);
            attribute = document.CreateAttribute("val");
            attribute.Value = valueAsDisplayUnits;
            xmlNode.Attributes.SetNamedItem(attribute);
        }

        /// <summary>
        /// Raises the decimal count until the text holds at least minPrecision significant digits.
        /// Example: 12.5 at F6 gives "12.500000", which has 8, so it stops at once.
        /// </summary>
        private static void AppendValueAttributeMinPrecision(XmlDocument document, string attributeName, double value,
            int minPrecision, XmlNode node)
        {
            XmlAttribute attribute = document.CreateAttribute(attributeName);
            int precision = minPrecision;
            bool done = false;
            string formattedValue = String.Empty;
            // The length cap ends the search for values that never reach the count: 0 keeps adding
            // zeros until F28, whose text is 30 characters.
            while (!done && formattedValue.Length < 30) // Avoid a disaster if value is too high
            {
                formattedValue = value.ToString("F" + precision.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

                int numberOfSignificantDigits = 0;
                bool isNonZeroFound = false;
                foreach (char digit in formattedValue)
                {
                    // Once the first nonzero digit is seen, every later digit counts, including
                    // zeros. For example, 0.000123 at F6 gives "0.000123", which counts 3, so the
                    // loop moves to F7, F8 and so on. A minus sign and the decimal point are not
                    // counted.
                    if (Char.IsDigit(digit) && (isNonZeroFound || digit != '0'))
                    {
                        ++numberOfSignificantDigits;
                        isNonZeroFound = true;
                    }
                }
                if (numberOfSignificantDigits >= minPrecision)
                {
                    break;
                }
                ++precision;
            }
            attribute.Value = formattedValue;
            CheckParameter.ForNull(node.Attributes);
            node.Attributes.SetNamedItem(attribute);
        }

        #endregion Report Generation Methods
        /// <summary>
        /// Continue is enabled only while the zero-gap handler is waiting for the operator to move
        /// the head; Perform then routes the press to UserMovementComplete.
        /// </summary>
        protected override void ZeroGapHandler_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            bool handled = false;
            if (ZeroGapHandler != null)
            {
                handled = ZeroGapHandler.GapState == GapStatus.UserMovement;
            }
            DoAllowContinue = handled;
            base.ZeroGapHandler_CalibrationStateChanged(sender, e);
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// On disposal it releases the wait gate and any results file before the base disposal.
        /// </summary>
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
            base.Dispose(isDisposing);
        }

        #endregion

        protected override void Disconnect()
        {
        }
    }
}
