/*
 * Runs the sample-load sequence for an asphalt test on its own worker thread. The constructor
 * registers the object with the run handler and starts the thread. The thread steps LoadStage
 * forward one enum value per pass, running that stage's instrument work, until a failure, cancel
 * or stop, or until it moves past LoadSample. The Connect stage has its own sub-sequence, tracked
 * in ConnectStage: calibration checks, circulator check, detection of a sample already between the
 * plates, and temperature system set-up. Both stage properties raise OnStageChanged, and
 * CurrentPrompt turns them into user text while the worker blocks in WaitForContinue or
 * WaitForYesNo.
 */
namespace CalroVex.Asphalt
{
  using System;
  using System.Text;
  using System.Threading;

  using CalroVex.Asphalt.Definitions;
  using CalroVex.Asphalt.Properties;
  using CalroVex.CommonComponents.General;
  using CalroVex.CommonComponents.InstrumentAR;
  using CalroVex.CommonComponents.InstrumentAR.Interfaces;
  using CalroVex.CommonComponents.InstrumentAR.TemperatureSystems;
  using CalroVex.CommonComponents.RheologyGeneral.Geometries;
  using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
  using CalroVex.InstrumentARComms;

  public class AsphaltRunLoad : AsphaltBase
  {
    /// <summary>
    /// Converts geometry diameters held in metres to whole millimetres for prompts, e.g. a diameter
    /// of 0.025 gives Math.Round(25.0) = 25.
    /// </summary>
    public const double MeterToMillimeters = 1000;

    /// <summary>
    /// Owning run controller: it receives this object as SubHandler and supplies the test, scalars
    /// and initial temperature. It is told Failed/NextStage when loading ends.
    /// </summary>
    private readonly AsphaltRun _runHandler;

    private AsphaltLoadStage _loadStage;
    private AsphaltConnectStage _connectStage;

    /// <summary>
    /// Newline-separated calibration names found out of date (here) or never done (next field) by
    /// CheckCalibrations. GetCombinedAction and the prompt text read them afterwards.
    /// </summary>
    private string _outOfDateCalibrations;
    private string _notDoneCalibrations;

    /// <summary>
    /// Clears CalibrationWarning first because CheckCalibrations only ever sets it, so a warning
    /// left by an earlier run would otherwise persist. The worker thread starts before the
    /// constructor returns, so stage changes can fire while the caller still holds a half-used
    /// reference.
    /// </summary>
    public AsphaltRunLoad(AsphaltRun runHandler)
    {
      this._runHandler = runHandler;
      this._runHandler.CalibrationWarning = string.Empty;
      this._runHandler.SubHandler = this;
      this.StartLoad();
    }

    #region Enumerations

    /// <summary>
    /// Integer values double as the base Stage value (CheckCalibrations = 0 up to
    /// PromptTemperatureSystem = 9). LastToTest (8) is where NextConnectStage wraps. Last (9)
    /// bounds what the Stage setter accepts.
    /// </summary>
    private enum AsphaltConnectStage
    {
      First = 0,
      CheckCalibrations = First,
      InformCalibrationsNotDone,
      PromptCalibrationsWarn,
      Initialize,
      CheckCirculator,
      PromptCirculatorNotAvailable,
      SampleLoadCheck,
      PromptSampleLoaded,
      InitializeTemperatureSystem,
      PromptTemperatureSystem,
      LastToTest = InitializeTemperatureSystem,
      Last = PromptTemperatureSystem
    }

    /// <summary>
    /// Set by CheckForLoadedSample: NoSample when no plausible gap is found or the prompt was
    /// cancelled, CleanUpSample when the user says the loaded sample is not to be used, and
    /// SampleAvailable when they say it is.
    /// </summary>
    private enum SampleAction
    {
      NoSample,
      CleanUpSample,
      SampleAvailable
    }

    #endregion

    #region Properties

    /// <summary>
    /// The setter raises OnStageChanged only on a real change, so assigning the current stage again
    /// does not refresh listeners.
    /// </summary>
    public AsphaltLoadStage LoadStage
    {
      get
      {
        return this._loadStage;
      }

      set
      {
        if (this._loadStage != value)
        {
          this._loadStage = value;
          this.OnStageChanged();
        }
      }
    }

    /// <summary>
    /// A non-empty PromptMessage always wins. Otherwise the text depends on LoadStage, with the
    /// Connect stage delegating to GetConnectStagePrompt for its finer sub-stage text. Stages
    /// without a case give an empty string.
    /// </summary>
    public string CurrentPrompt
    {
      get
      {
        if (string.IsNullOrEmpty(this.PromptMessage))
        {
          switch (this.LoadStage)
          {
            case AsphaltLoadStage.Connect:
              return this.GetConnectStagePrompt();

            case AsphaltLoadStage.LoadSample:
              if (string.IsNullOrEmpty(this.PromptMessage))
              {
                return Resources.RaisingHeadForSampleLoad;
              }
              return this.PromptMessage;

            case AsphaltLoadStage.CleanUpSample:
              if (string.IsNullOrEmpty(this.PromptMessage))
              {
                return Resources.StartCleanUp;
              }
              return this.PromptMessage;

            case AsphaltLoadStage.AttachGeometry:
              return Resources.InitializingGeometry;

            case AsphaltLoadStage.RotationalMapping:
              return Resources.RotationalMapping;

            case AsphaltLoadStage.SetGap:
              return Resources.SettingGap;

            case AsphaltLoadStage.EquilibratingInitialTemperature:
              return Resources.EquilibratingInitialTemperature;

            case AsphaltLoadStage.ZeroingGap:
              return Resources.ZeroingGap;

            default:
              return string.Empty;
          }
        }
        return this.PromptMessage;
      }
    }

    public string TestTitle
    {
      get
      {
        if (this._runHandler == null)
        {
          return string.Empty;
        }
        return this._runHandler.TestTitle;
      }
    }

    public bool IsRotationalMapping
    {
      get
      {
        return this.LoadStage == AsphaltLoadStage.RotationalMapping;
      }
    }

    private AsphaltConnectStage ConnectStage
    {
      get
      {
        return this._connectStage;
      }

      set
      {
        if (this._connectStage != value)
        {
          this._connectStage = value;
          this.OnStageChanged();
        }
      }
    }

    private SampleAction NewSampleAction { get; set; }

    /// <summary>
    /// A stored range value of 1 selects TemperatureRange2 and any other value selects
    /// TemperatureRange1, e.g. 0 → TemperatureRange1. SendSpanAndOffset uses this to pick which
    /// range calibration to load.
    /// </summary>
    private SpanAndOffsetType SpanAndOffsetRangeType
    {
      get
      {
        return this.GetLocalInt(AsphaltScalarIds.AsphaltTemperatureRange) == 1 ? SpanAndOffsetType.TemperatureRange2 : SpanAndOffsetType.TemperatureRange1;
      }
    }

    private RheologyGeometry Geometry { get; set; }

    /// <summary>
    /// Filled lazily by GetRotationalMappingHandler. RotationalMapping reads this property
    /// directly, so it runs mapping only once a handler has been created here.
    /// </summary>
    private ICalibrationBase RotationalMappingHandler { get; set; }

    /// <summary>
    /// Maps the base class's integer stage onto ConnectStage. Values outside 0..9 are silently
    /// ignored, e.g. setting 10 leaves the sub-stage unchanged.
    /// </summary>
    protected override int Stage
    {
      get
      {
        return (int)this.ConnectStage;
      }

      set
      {
        if (value >= (int)AsphaltConnectStage.First && value <= (int)AsphaltConnectStage.Last)
        {
          this.ConnectStage = (AsphaltConnectStage)value;
        }
      }
    }

    protected override string CleanUpSamplePrompt
    {
      get
      {
        return Resources.PromptCleanPlatesDuringLoad;
      }
    }

    protected override bool DoAllowCancelForCleanUpSample
    {
      get
      {
        return true;
      }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Order matters. Any running rotational mapping is stopped first, then the base and
    /// run-handler cancellation flags are set. LoadStage is reset to Connect last, which raises
    /// OnStageChanged if the stage differs.
    /// </summary>
    public override void Cancel()
    {
      if (this.LoadStage == AsphaltLoadStage.RotationalMapping && this.RotationalMappingHandler != null)
      {
        this.RotationalMappingHandler.Cancel();
      }
      base.Cancel();
      if (this._runHandler != null)
      {
        this._runHandler.Cancel();
      }
      this.LoadStage = AsphaltLoadStage.Connect;
    }

    /// <summary>
    /// Uses base.Cancel rather than this Cancel, so disposal neither cancels the run handler nor
    /// resets LoadStage.
    /// </summary>
    public void Dispose()
    {
      base.Cancel();
      base.Dispose();
    }

    /// <summary>
    /// No upper bound check here. The worker loop's condition LoadStage &lt;= LoadSample ends the
    /// sequence once this steps past LoadSample.
    /// </summary>
    public void NextStage()
    {
      this.LoadStage = (AsphaltLoadStage)((int)this.LoadStage + 1);
    }

    /// <summary>
    /// From InitializeTemperatureSystem (8) or later, the sub-stage wraps to CheckCalibrations,
    /// ramp status is cleared and the main stage advances. Otherwise it moves up one, e.g.
    /// Initialize (3) → CheckCirculator (4).
    /// </summary>
    public void NextConnectStage()
    {
      if (this.ConnectStage >= AsphaltConnectStage.LastToTest)
      {
        this.ConnectStage = AsphaltConnectStage.CheckCalibrations;
        this.ClearTemperatureRampInStatus();
        this.NextStage();
      }
      else
      {
        this.ConnectStage = (AsphaltConnectStage)((int)this.ConnectStage + 1);
      }
    }

    public ICalibrationBase GetRotationalMappingHandler()
    {
      // Geometry must already be set by AttachGeometry so the handler is built for the selected
      // geometry. If GetHandler yields something that is not an ICalibrationBase, nothing is
      // cached and the next call asks again.
      return this.RotationalMappingHandler ?? (this.RotationalMappingHandler = this.InstrumentAr.GetHandler("ARRotationalMapping", this.Geometry) as ICalibrationBase);
    }

    #endregion

    #region Private methods

    private void StartLoad()
    {
      // The worker thread runs the whole sequence, so every prompt wait and instrument call below
      // blocks this thread, not the caller.
      var thread = new Thread(this.LoadMethod)
                   {
                     Name = "Asphalt Load"
                   };
      thread.Start();
    }

    /// <summary>
    /// Drives the stage loop. If either instrument object is missing, nothing runs and the run
    /// handler is never advanced.
    /// </summary>
    private void LoadMethod()
    {
      // Flags are reset because a previous run on the same base state may have left them set.
      this.Cancelled = false;
      this.FailReason = ActualCommsError.NoError;
      if (this.InstrumentAr != null && this.InstrumentControllers != null)
      {
        this.InstrumentAr.UserAborted = false;
        do
        {
          switch (this.LoadStage)
          {
            case AsphaltLoadStage.Connect:
              this.ConnectAndCheckSampleLoaded();
              break;

            // The clean-up stage does work only when the user rejected a sample already present.
            // Otherwise it is a pass-through.
            case AsphaltLoadStage.CleanUpSample:
              if (this.NewSampleAction == SampleAction.CleanUpSample)
              {
                this.CleanUpSample();
              }
              break;

            case AsphaltLoadStage.AttachGeometry:
              this.AttachGeometry();
              break;

            case AsphaltLoadStage.RotationalMapping:
              this.RotationalMapping();
              break;

            case AsphaltLoadStage.SetGap:
              this.SetGap();
              break;

            case AsphaltLoadStage.EquilibratingInitialTemperature:
              this.SetTemperature();
              break;

            case AsphaltLoadStage.ZeroingGap:
              this.ZeroGap();
              break;

            case AsphaltLoadStage.LoadSample:
              this.LoadSample();
              break;
          }
          // When a sample was already loaded, the sequence ends straight after AttachGeometry.
          // Mapping, gap setting, equilibration, zeroing and loading are skipped, with the plates
          // left in Contacting compression mode unless an error, cancel or stop occurred.
          if (this.LoadStage == AsphaltLoadStage.AttachGeometry && this.NewSampleAction == SampleAction.SampleAvailable)
          {
            if (!this.FailReason.IsNoError || this.Cancelled || this.Stopped)
            {
              break;
            }
            this.SetSampleCompressionMode(SampleCompressionMode.Contacting);
            break;
          }
          else
          {
            // The display is cleared after each stage. The stage advances only on success, so a
            // failing stage leaves LoadStage on the stage that failed until the reset below.
            this.SetUpDisplayForStage(string.Empty, AsphaltImage.None, false);
            if (!this.Cancelled && !this.Stopped && this.FailReason.IsNoError)
            {
              this.NextStage();
            }
          }
          if (this.Cancelled)
          {
            break;
          }
        }
        while (this.FailReason.IsNoError && !this.Stopped && this.LoadStage <= AsphaltLoadStage.LoadSample);

        // Whatever the outcome, LoadStage returns to Connect. Only real communication or
        // instrument errors go to the application-level failure handler. User cancel and stop do
        // not. The run handler's NextStage is called in every case once the loop has run.
        this.LoadStage = AsphaltLoadStage.Connect;
        if (!this.FailReason.IsNoError && !this.Cancelled && !this.Stopped)
        {
          // If we terminated with an error go straight to the app level
          // error handler.
          this._runHandler.Failed(this.FailReason, true);
        }
        this._runHandler.NextStage();
      }
    }

    /// <summary>
    /// Shows the prompt, switches the buttons to Continue only, and sets the sub-stage so the
    /// stage-changed handlers see it. It then blocks until answered. The finally block removes
    /// Continue even if the wait throws.
    /// </summary>
    private bool WaitForContinue(string prompt, AsphaltConnectStage stageToSet, AsphaltImage sequence)
    {
      this.SetUpDisplayForStage(prompt, sequence, false);
      this.DoAllowYesNo = false;

      try
      {
        this.DoAllowContinue = true;
        this.ConnectStage = stageToSet;
        return this.WaitForContinue();
      }
      finally
      {
        this.DoAllowContinue = false;
      }
    }

    /// <summary>
    /// Each helper appends missing calibration names to the not-done or out-of-date list and
    /// reports whether one is required. If any is required, GetCombinedAction decides the outcome.
    /// Ignore passes. Warn shows a prompt with Continue and passes unless cancelled or stopped,
    /// leaving a warning for the preview. Disallow shows an information prompt with Continue
    /// disabled and then cancels the load. With no current test, result stays false and the load is
    /// cancelled.
    /// </summary>
    private void CheckCalibrations()
    {
      var result = false;
      if (this._runHandler.CurrentTest != null)
      {
        var actionTaken = CalibrationActions.Ignore;
        this._outOfDateCalibrations = string.Empty;
        this._notDoneCalibrations = string.Empty;
        var notDoneCalibrations = new StringBuilder();
        var outOfDateCalibrations = new StringBuilder();
        var monitor = AsphaltApp.Instance.MainAsphaltForm.ActivitiesHandler.AsphaltCalibrate.CalibrationMonitor;
        // Geometries under 0.020 in diameter use the Plate8 calibration types and larger ones
        // Plate25, e.g. 0.008 → Plate8 and 0.025 → Plate25.
        var isPlate8 = this._runHandler.CurrentTest.Test.Geometry.Diameter < 0.020;

        var instrumentCalibrationRequired = GetInstrumentInertiaCalibrationRequired(monitor, notDoneCalibrations, outOfDateCalibrations);
        var geometryCalibrationRequired = this.GetGeometryInertiaCalibrationRequired(isPlate8, monitor, notDoneCalibrations, outOfDateCalibrations);
        var temperatureRangeCalibrated = false;
        var gapTemperatureCompensationCalibrationRequired = false;
        // Temperature-range and gap-compensation checks apply only to tests that define those
        // parameters. Otherwise they count as not required.
        if (this._runHandler.CurrentTest.ContainsParameter(AsphaltScalarIds.AsphaltTemperatureRange))
        {
          temperatureRangeCalibrated = GetTemperatureRangeCalibrated(this._runHandler.CurrentTest.ConfigurationScalars.GetInt(AsphaltScalarIds.AsphaltTemperatureRange), monitor, notDoneCalibrations, outOfDateCalibrations);
        }
        if (this._runHandler.CurrentTest.ContainsParameter(AsphaltScalarIds.AsphaltTemperatureStep))
        {
          gapTemperatureCompensationCalibrationRequired = this.GetGapTemperatureCompensationCalibrationRequired(isPlate8, monitor, notDoneCalibrations, outOfDateCalibrations);
        }
        if (instrumentCalibrationRequired ||
          geometryCalibrationRequired ||
          temperatureRangeCalibrated ||
          gapTemperatureCompensationCalibrationRequired)
        {
          this._outOfDateCalibrations = outOfDateCalibrations.ToString();
          this._notDoneCalibrations = notDoneCalibrations.ToString();
          actionTaken = GetCombinedAction(monitor);
          if (actionTaken != CalibrationActions.Ignore)
          {
            this.DoAllowYesNo = false;
            this.DoAllowContinue = actionTaken == CalibrationActions.Warn;
            this.ConnectStage = actionTaken == CalibrationActions.Warn ? AsphaltConnectStage.PromptCalibrationsWarn : AsphaltConnectStage.InformCalibrationsNotDone;
            this.WaitForContinue();
            this.DoAllowYesNo = false;
            if (!this.Cancelled && !this.Stopped && actionTaken == CalibrationActions.Warn)
            {
              result = true;
              // Observe here that we don't cancel, just a warning to be displayed on the preview tab.
              this._runHandler.CalibrationWarning = Resources.RunCalibrationWarning;
            }
          }
          else
          {
            result = true;
          }
        }
        else
        {
          result = true;
        }
      }
      if (!result)
      {
        this.Cancel();
      }
    }

    /// <summary>
    /// Not-done calibrations dominate. With ActionOnNoCalibration = Warn, the result is Warn unless
    /// out-of-date entries exist and their action is Disallow, which gives Disallow. With
    /// ActionOnNoCalibration = Disallow, the result is Disallow. Any other setting leaves Ignore
    /// even if out-of-date ones exist. With only out-of-date entries, their configured action is
    /// returned directly.
    /// </summary>
    private CalibrationActions GetCombinedAction(AsphaltCalibrateMonitor monitor)
    {
      var result = CalibrationActions.Ignore;
      if (!string.IsNullOrEmpty(this._notDoneCalibrations))
      {
        switch (monitor.ActionOnNoCalibration)
        {
          case CalibrationActions.Warn:
            result = CalibrationActions.Warn;
            if (!string.IsNullOrEmpty(this._outOfDateCalibrations) &&
              monitor.ActionOnOutOfDateCalibration == CalibrationActions.Disallow)
            {
              result = CalibrationActions.Disallow;
            }
            break;

          case CalibrationActions.Disallow:
            result = CalibrationActions.Disallow;
            break;
        }
      }
      else if ((!string.IsNullOrEmpty(this._outOfDateCalibrations)))
      {
        result = monitor.ActionOnOutOfDateCalibration;
      }
      return result;
    }

    /// <summary>
    /// Numbering continues across both lists, e.g. not-done "A\nB" and out-of-date "C" give "1)
    /// A\n2) B\n3) C".
    /// </summary>
    private string GetMissingCalibrationsList()
    {
      var result = new StringBuilder();
      var index = 1;
      AppendMissingCalibrationsToList(result, ref index, this._notDoneCalibrations);
      if (!string.IsNullOrEmpty(this._outOfDateCalibrations))
      {
        if (result.Length > 0)
        {
          result.Append("\n");
        }
        AppendMissingCalibrationsToList(result, ref index, this._outOfDateCalibrations);
      }
      return result.ToString();
    }

    /// <summary>
    /// Each newline-separated entry is prefixed with the running index. The newline goes between
    /// entries, not after the last, and index is left one past the last number used.
    /// </summary>
    private static void AppendMissingCalibrationsToList(StringBuilder builder, ref int index, string missingCalibrations)
    {
      if (!string.IsNullOrEmpty(missingCalibrations))
      {
        var missingCalibrationsList = missingCalibrations.Split('\n');
        for (var count = 0; count < missingCalibrationsList.Length; ++count)
        {
          builder.Append(string.Format("{0}) {1}", index, missingCalibrationsList[count]));
          if (count < missingCalibrationsList.Length - 1)
          {
            builder.Append("\n");
          }
          ++index;
        }
      }
    }

    /// <summary>
    /// The calibration name goes into the out-of-date list when the state says OutOfDate, otherwise
    /// into the not-done list. The returned flag is CalibrationRequired either way.
    /// </summary>
    private static bool GetInstrumentInertiaCalibrationRequired(AsphaltCalibrateMonitor monitor, StringBuilder notDoneCalibrations, StringBuilder outOfDateCalibrations)
    {
      var calibrationState = monitor.GetCalibrationState(AsphaltCalibrationType.InstrumentInertia);
      if (calibrationState.CalibrationRequired)
      {
        AddMissingCalibration(Resources.InstrumentInertiaCalibration, calibrationState.OutOfDate ? outOfDateCalibrations : notDoneCalibrations);
      }
      return calibrationState.CalibrationRequired;
    }

    /// <summary>
    /// The geometry is looked up only to name it in the message. If none is found, the name is
    /// formatted as an empty string.
    /// </summary>
    private bool GetGeometryInertiaCalibrationRequired(bool isPlate8, AsphaltCalibrateMonitor monitor, StringBuilder notDoneCalibrations, StringBuilder outOfDateCalibrations)
    {
      var calibrationState = monitor.GetCalibrationState(isPlate8 ? AsphaltCalibrationType.Plate8Inertia : AsphaltCalibrationType.Plate25Inertia);
      if (calibrationState.CalibrationRequired)
      {
        string message;
        var doc = this.FindGeometry(out message);
        AddMissingCalibration(string.Format(Resources.GeometryInertiaCalibration, doc != null ? doc.Geometry.Name : string.Empty), calibrationState.OutOfDate ? outOfDateCalibrations : notDoneCalibrations);
      }
      return calibrationState.CalibrationRequired;
    }

    /// <summary>
    /// Range 0 checks TemperatureRange1 and any other value TemperatureRange2. The displayed number
    /// is one-based, e.g. range 1 shows as "2".
    /// </summary>
    private static bool GetTemperatureRangeCalibrated(int temperatureRange, AsphaltCalibrateMonitor monitor, StringBuilder notDoneCalibrations, StringBuilder outOfDateCalibrations)
    {
      var calibrationState = monitor.GetCalibrationState(temperatureRange == 0 ? AsphaltCalibrationType.TemperatureRange1 : AsphaltCalibrationType.TemperatureRange2);
      if (calibrationState.CalibrationRequired)
      {
        AddMissingCalibration(string.Format(Resources.TemperatureRangeCalibration, temperatureRange + 1), calibrationState.OutOfDate ? outOfDateCalibrations : notDoneCalibrations);
      }
      return calibrationState.CalibrationRequired;
    }

    /// <summary>
    /// Gap temperature compensation is only needed when the run has a test count above zero or
    /// prompts for extra temperatures. A missing test-count scalar means no check and false.
    /// </summary>
    private bool GetGapTemperatureCompensationCalibrationRequired(bool isPlate8, AsphaltCalibrateMonitor monitor, StringBuilder notDoneCalibrations, StringBuilder outOfDateCalibrations)
    {
      var result = false;
      if (this._runHandler.RunScalars.ContainsScalar(AsphaltScalarIds.AsphaltNumberOfTests))
      {
        var numberOfTests = this._runHandler.RunScalars.GetInt(AsphaltScalarIds.AsphaltNumberOfTests);
        var promptForAdditionalTemperatures = false;
        if (this._runHandler.RunScalars.ContainsScalar(AsphaltScalarIds.AsphaltPromptForAdditionalTemperatures))
        {
          promptForAdditionalTemperatures = this._runHandler.RunScalars.GetBool(AsphaltScalarIds.AsphaltPromptForAdditionalTemperatures);
        }
        if (numberOfTests > 0 || promptForAdditionalTemperatures)
        {
          var calibrationState = monitor.GetCalibrationState(isPlate8 ? AsphaltCalibrationType.Plate8GapTemperatureCompensation : AsphaltCalibrationType.Plate25GapTemperatureCompensation);
          result = calibrationState.CalibrationRequired;
          if (result)
          {
            string message;
            var doc = this.FindGeometry(out message);
            AddMissingCalibration(string.Format(Resources.GapTemperatureCompensationCalibration, doc != null ? doc.Geometry.Name : string.Empty), calibrationState.OutOfDate ? outOfDateCalibrations : notDoneCalibrations);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Entries are joined by "\n" with no leading or trailing separator, which is the format
    /// AppendMissingCalibrationsToList splits on.
    /// </summary>
    private static void AddMissingCalibration(string calibrationName, StringBuilder missingCalibrations)
    {
      if (missingCalibrations.Length > 0)
      {
        missingCalibrations.Append("\n");
      }
      missingCalibrations.Append(calibrationName);
    }

    /// <summary>
    /// Each step runs only if everything before it succeeded and nothing cancelled or stopped.
    /// Offline, nothing here runs and LoadMethod still advances the stage. Temperature system
    /// set-up is skipped when the user chose to clean up an existing sample, because that is
    /// handled in the clean-up stage.
    /// </summary>
    private void ConnectAndCheckSampleLoaded()
    {
      if (this.Instrument.IsOnline)
      {
        this.ConnectStage = AsphaltConnectStage.CheckCalibrations;
        this.CheckCalibrations();
        // 'Stage' is checking calibrations
        if (!this.Cancelled && !this.Stopped && this.FailReason.IsNoError)
        {
          this.ConnectStage = AsphaltConnectStage.Initialize;
          InitializeInstrument();
        }
        if (!this.Cancelled && !this.Stopped && this.FailReason.IsNoError)
        {
          this.ConnectStage = AsphaltConnectStage.CheckCirculator;
          CheckCirculator();
        }
        // 'Stage is CheckCirculator'
        if (!this.Cancelled && !this.Stopped && this.FailReason.IsNoError)
        {
          this.ConnectStage = AsphaltConnectStage.SampleLoadCheck;
          CheckForLoadedSample();
        }
        if (!this.Cancelled && !this.Stopped && this.FailReason.IsNoError && this.NewSampleAction != SampleAction.CleanUpSample)
        {
          // We've now completed stage 1, connecting to the instrument, so there should be no
          // need to prompt a second time to move to the next stage.
          this.DoAllowContinue = false;
          this.ConnectStage = AsphaltConnectStage.InitializeTemperatureSystem;
          this.InitializeTemperatureSystem();
        }
      }
    }

    private static void InitializeInstrument()
    {
    }

    /// <summary>
    /// Repeats until a usable temperature is read, a communication error occurs, or the user
    /// cancels or stops. A reading below -100 counts as lost circulator communication and walks the
    /// user through questions. Answering that the temperature is not available ends the loop
    /// without an error, so connection continues.
    /// </summary>
    private void CheckCirculator()
    {
      var ok = false;
      do
      {
        var result = this.InstrumentControllers.TemperatureControlBackground.ReadTemperature();
        if (result.IsNoError)
        {
          // A successful reading of -100 or above is accepted.
          if (!(result.Value < -100))
          {
            ok = true;
          }
          else if (this.WaitForContinue(Resources.CirculatorCommunicationLost, AsphaltConnectStage.PromptCirculatorNotAvailable, AsphaltImage.None) && this.WaitForYesNo(Resources.PromptCirculatorOn))
          {
            if (this.YesSelected)
            {
              if (this.WaitForYesNo(Resources.PromptCirculatorTemperatureAvailable))
              {
                if (this.YesSelected)
                {
                  this.WaitForContinue(Resources.PromptCheckCirculatorRs232Connection);
                }
                else
                {
                  this.WaitForContinue(Resources.PromptCirculatorPt100Faulty);
                  break;
                }
              }
            }
            else
            {
              this.WaitForContinue(Resources.PromptSwitchCirculatorOn);
            }
          }
        }
        else
        {
          this.FailReason = result.CommsError;
        }
      }
      while (this.FailReason.IsNoError && !this.Cancelled && !this.Stopped && !ok);
      this.DoAllowYesNo = false;
    }

    /// <summary>
    /// A valid gap above 0.0009 and below 0.0021 is taken as a sample possibly still loaded, and
    /// the user is asked about it, e.g. a gap of 0.001 prompts and 0.003 does not. If the prompt is
    /// cancelled or stopped, NewSampleAction stays NoSample.
    /// </summary>
    private void CheckForLoadedSample()
    {
      this.NewSampleAction = SampleAction.NoSample;
      var result = this.InstrumentControllers.GapControlBackground.ReadGap();
      if (result.IsNoError)
      {
        if (result.Value.IsGapValid)
        {
          var gap = result.Value.InstrumentGap;
          if (DoubleRange.ValueGreaterThan(gap, 0.0009) && DoubleRange.ValueLessThan(gap, 0.0021, 1.0e-35))
          {
            this.DoAllowYesNo = true;
            this.ConnectStage = AsphaltConnectStage.PromptSampleLoaded;
            this.WaitForYesNo();
            this.DoAllowYesNo = false;
            if (!this.Cancelled && !this.Stopped)
            {
              this.NewSampleAction = this.YesSelected ? SampleAction.SampleAvailable : SampleAction.CleanUpSample;
            }
          }
        }
      }
      // FailReason is taken from the gap read in every case, so a successful read also resets it
      // to no error.
      this.FailReason = result.CommsError;
      this.DoAllowYesNo = false;
    }

    /// <summary>
    /// Reads and stores the temperature system, then initializes it. Only then is the cell
    /// prepared: drained when no usable sample is present, filled when one is, so the cell state
    /// matches the sample decision.
    /// </summary>
    private void InitializeTemperatureSystem()
    {
      TemperatureSystem temperatureSystem;
      this.FailReason = AsphaltUtilities.ReadTemperatureSystem(this.InstrumentControllers, out temperatureSystem);
      if (this.FailReason.IsNoError)
      {
        this.TemperatureSystem = temperatureSystem;
        this.FailReason = AsphaltUtilities.InitializeTemperatureSystemBackground(this.Instrument, temperatureSystem);
        if (this.FailReason.IsNoError)
        {
          if (this.NewSampleAction != SampleAction.SampleAvailable)
          {
            this.FailReason = AsphaltUtilities.DrainCell(this.InstrumentControllers, this, -1);
          }
          else
          {
            this.FailReason = AsphaltUtilities.FillCell(this.InstrumentControllers, this, -1);
          }
        }
      }
    }

    /// <summary>
    /// When no matching geometry exists, the load fails with code 34023 and the lookup's message.
    /// When the instrument is offline or lacks a geometry manager, nothing happens and no error is
    /// set. Geometry is assigned here because later stages and the mapping handler use it.
    /// </summary>
    private void AttachGeometry()
    {
      string message;
      var doc = this.FindGeometry(out message);
      if (doc != null)
      {
        if (this.Instrument.IsOnline)
        {
          var instrument = this.Instrument as IInstrumentGeometry;
          if (instrument != null && instrument.GeometryManager != null)
          {
            var helper = new AsphaltGeometryHelper();
            helper.CopySettingsToGeometries(null);
            instrument.GeometryManager.SelectGeometryDoc(doc, 0);
            this.Geometry = doc.Geometry as RheologyGeometry;
            this.CreateLocalScalars(this._runHandler.CurrentTest);
            this.CopyTestParameters(this._runHandler.CurrentTest.Test.Parameters, ParameterIsPartOf.GeometryMiscellaneous);
            // With a sample already loaded the geometry is assumed attached, so there is no head
            // raise and no attach prompt. Span and offset are still sent.
            if (this.NewSampleAction != SampleAction.SampleAvailable)
            {
              var raisedHead = this.RaiseHeadForGeometryLoadIfRequired();
              if (this.FailReason.IsNoError)
              {
                // RaiseHeadForGeometryLoadIfRequired returns true when the gap is unknown, which
                // selects the manual-attach wording.
                message = AsphaltCalibrationWrapper.MakeGeometryPrompt(raisedHead ? Resources.PromptAttachGeometryManual : Resources.PromptAttachGeometry, (int)Math.Round(this._runHandler.RunningTest.Geometry.Diameter * MeterToMillimeters));
                this.WaitForContinue(message, AsphaltConnectStage.CheckCalibrations, AsphaltImage.AttachGeometry);
              }
            }
            if (this.FailReason.IsNoError && !this.Cancelled)
            {
              this.SendSpanAndOffset();
            }
          }
        }
      }
      else
      {
        this.FailReason = new ActualCommsError(34023, message);
      }
    }

    private IGeometryDoc FindGeometry(out string message)
    {
      var geometryDefinition = this._runHandler.RunningTest.Geometry;
      var helper = new AsphaltGeometryHelper();
      return helper.FindGeometry(geometryDefinition, this.TemperatureSystem, out message);
    }

    /// <summary>
    /// With no sample, the head is raised only when the gap is below the geometry's backoff
    /// distance. For clean-up it is always raised. A loaded sample never raises it. Returns whether
    /// the gap reading was invalid.
    /// </summary>
    private bool RaiseHeadForGeometryLoadIfRequired()
    {
      var gapResult = this.InstrumentControllers.GapControlBackground.ReadGap();
      if (gapResult.IsNoError)
      {
        if (gapResult.Value.IsGapValid)
        {
          var raiseHead = false;
          switch (this.NewSampleAction)
          {
            case SampleAction.NoSample:
              if (DoubleRange.ValueLessThan(gapResult.Value.InstrumentGap, this.Geometry.BackoffDistance, 1.0e-35))
              {
                raiseHead = true;
              }
              break;

            case SampleAction.CleanUpSample:
              raiseHead = true;
              break;
          }
          if (raiseHead)
          {
            if (this.FailReason.IsNoError)
            {
              this.RaiseHead(AsphaltImage.RaiseHeadNoSample);
            }
          }
        }
      }
      this.FailReason = gapResult.CommsError;
      return !gapResult.Value.IsGapValid;
    }

    /// <summary>
    /// Runs only for tests that require mapping and when a handler implementing IRotationalMapping
    /// exists. Mapping runs synchronously on the load thread and its failure becomes the load
    /// failure.
    /// </summary>
    private void RotationalMapping()
    {
      if (this._runHandler.CurrentTest.Test.RequiresRotationalMapping)
      {
        var rotationalMapping = this.RotationalMappingHandler as IRotationalMapping;
        if (rotationalMapping != null)
        {
          rotationalMapping.PerformOnThisThread(BearingMappingType.RotationOnly, 1);
          this.FailReason = this.RotationalMappingHandler.FailReason;
        }
      }
    }

    /// <summary>
    /// Compression mode is set to Contacting before the gap is read. If the head is already at the
    /// medium compression gap (matched within 1.0e-35, effectively exactly), that gap is sent with
    /// waiting forced and the cell is filled. Otherwise the user is asked to lower the head by
    /// hand.
    /// </summary>
    private void SetGap()
    {
      if (this.Instrument.IsOnline)
      {
        this.SetUpDisplayForStage(Resources.SettingGap, AsphaltImage.LowerHeadNoSample, true);
        var instrumentControllers = this.InstrumentControllers;

        this.SetSampleCompressionMode(SampleCompressionMode.Contacting);
        if (this.FailReason.IsNoError)
        {
          var gapResponse = this.InstrumentControllers.GapControlBackground.ReadGap();
          if (gapResponse.IsNoError)
          {
            if (gapResponse.Value.IsGapValid && Math.Abs(gapResponse.Value.InstrumentGap - XAr.MediumCompressionGap) < 1.0e-35)
            {
              var parameters = new SendGapParameters(XAr.MediumCompressionGap)
                               {
                                 AllowOverrideWaitForGap = false,
                                 WaitForGap = true
                               };
              instrumentControllers.GapControlBackground.SendGapAndWait(ref parameters);
              this.FailReason = parameters.FailReason;
              if (this.FailReason.IsNoError)
              {
                AsphaltUtilities.FillCell(instrumentControllers, this, -1);
              }
            }
            else
            {
              this.SetUpDisplayForStage(Resources.PromptLowerHeadManual, AsphaltImage.None, true);
              this.WaitForContinue(Resources.PromptLowerHeadManual, AsphaltConnectStage.PromptTemperatureSystem, AsphaltImage.None);
            }
          }
        }
      }
    }

    /// <summary>
    /// The normal force of 1.0 is sent only for LubrigatePlates mode and only after the mode itself
    /// was accepted.
    /// </summary>
    private void SetSampleCompressionMode(SampleCompressionMode mode)
    {
      this.FailReason = this.InstrumentControllers.GapControlBackground.SendSampleCompressionMode(mode);
      if (this.FailReason.IsNoError && mode == SampleCompressionMode.LubrigatePlates)
      {
        this.FailReason = this.InstrumentControllers.GapControlBackground.SendSampleCompressionNormalForce(1.0);
      }
    }

    /// <summary>
    /// The newest range calibration is preferred. If its date cannot be loaded or span or offset is
    /// NaN, both fall back to the defaults together. The current settings are read first so their
    /// compensation value is sent back unchanged with the new offset and span.
    /// </summary>
    private void SendSpanAndOffset()
    {
      if (this.Instrument.IsOnline)
      {
        // Use latest range calibration for span and offset rather than values from test file
        double span;
        double offset;
        TemperatureCalibrationWrapper.LoadSpanAndOffset(this.InstrumentAr, this.SpanAndOffsetRangeType, out span, out offset);
        DateTime calibrationDate;
        if (!TemperatureCalibrationWrapper.LoadCalibrationDate(this.InstrumentAr, this.SpanAndOffsetRangeType, out calibrationDate) || double.IsNaN(span) || double.IsNaN(offset))
        {
          span = TemperatureCalibrationWrapper.DefaultSpanValue;
          offset = TemperatureCalibrationWrapper.DefaultOffsetValue;
        }
        var temperatureControlBackground = this.TemperatureControlBackground;
        if (temperatureControlBackground != null)
        {
          TemperatureSystemSettings settings;
          this.FailReason = temperatureControlBackground.ReadTemperatureCalibrationValues(this.TemperatureSystem, out settings);
          if (this.FailReason.IsNoError)
          {
            this.FailReason = temperatureControlBackground.SendTemperatureCalibrationValues(this.TemperatureSystem, offset, span, settings.Compensation, CommsRequestFlags.OPTION);
          }
        }
      }
    }

    /// <summary>
    /// Null when the instrument does not expose background temperature control. SendSpanAndOffset
    /// then sends nothing and leaves FailReason untouched.
    /// </summary>
    protected IArTemperatureControlBackground TemperatureControlBackground
    {
      get
      {
        var instrument = this.Instrument as IArInstrumentControllers;
        return instrument != null ? instrument.TemperatureControl as IArTemperatureControlBackground : null;
      }
    }

    /// <summary>
    /// Offline, no temperature is set and the stage still counts as done.
    /// </summary>
    private void SetTemperature()
    {
      if (this.Instrument.IsOnline)
      {
        var prompt = AsphaltVariableSupport.Instance.MakeValueMessage(Resources.EquilibratingToTemperature, this._runHandler.InitialTemperature, AsphaltScalarIds.AsphaltInitialTemperature);
        this.SetUpDisplayForStage(prompt, AsphaltImage.None, true);
        this.FailReason = this.InstrumentControllers.TemperatureControlBackground.SetTemperatureAndWait(this._runHandler.InitialTemperature, true, 0, false, TemperatureTolerance, 30.0, true, true, true);
      }
    }

    /// <summary>
    /// Zeroes the gap even if the head is raised. Contacting mode is restored only after a
    /// successful zero. Ramp status is cleared whatever the result.
    /// </summary>
    private void ZeroGap()
    {
      if (this.Instrument.IsOnline)
      {
        var instrumentControllers = this.InstrumentControllers;

        this.SetUpDisplayForStage(string.Empty, AsphaltImage.ZeroGap, true);
        this.FailReason = instrumentControllers.GapControlBackground.ZeroGap(false, ZeroGapRaiseHeadAction.IgnoreRaisedHead);

        if (this.FailReason.IsNoError)
        {
          this.SetSampleCompressionMode(SampleCompressionMode.Contacting);
        }
        this.ClearTemperatureRampInStatus();
      }
    }

    /// <summary>
    /// The order is: optional pre-load temperature, drain, raise head, detect oven, prompt to load,
    /// go to trim gap and stop the motor, then the trim prompt. With an oven, its doors are closed
    /// for equilibration and opened for trimming. The sequence ends by zeroing torque, going to the
    /// measuring gap, filling the cell when there is no oven, and restoring the temperature.
    /// </summary>
    private void LoadSample()
    {
      if (this.Instrument.IsOnline)
      {
        var instrumentControllers = this.InstrumentControllers;

        this.BeforeLoadSample();
        if (this.FailReason.IsNoError)
        {
          AsphaltUtilities.DrainCell(instrumentControllers, this);
        }
        if (this.FailReason.IsNoError)
        {
          this.SetUpDisplayForStage(Resources.PromptRaisingHead, AsphaltImage.RaiseHeadNoSample, true);
          this.FailReason = instrumentControllers.GapControlBackground.RaiseHead(true);
        }
        if (this.FailReason.IsNoError)
        {
          ActualCommsError result;
          // The oven detection outcome decides whether door prompts and the extra equilibration
          // are used. Its error becomes the stage failure.
          var oven = AsphaltUtilities.HasOvenFitted(instrumentControllers, out result);
          this.FailReason = result;
          if (!this.Cancelled && !this.Stopped)
          {
            if (this.FailReason.IsNoError)
            {
              this.WaitForContinue(this.IsJulabo ? Resources.PromptLoadSampleJulabo : Resources.PromptLoadSample, AsphaltConnectStage.InitializeTemperatureSystem, this.IsJulabo ? AsphaltImage.LoadSampleJulabo : AsphaltImage.LoadSample);
              if (!this.Cancelled && !this.Stopped)
              {
                if (this.FailReason.IsNoError)
                {
                  if (oven)
                  {
                    AsphaltUtilities.PromptCloseOvenDoors(this);
                  }

                  this.FailReason = result;
                  if (this.FailReason.IsNoError)
                  {
                    this.SetUpDisplayForStage(Resources.SettingGap, AsphaltImage.LowerHeadWithSample, true);
                    this.FailReason = instrumentControllers.GapControlBackground.GoToCurrentGeometryTrimGap(true);
                    if (this.FailReason.IsNoError)
                    {
                      this.FailReason = instrumentControllers.MotorControlBackground.SetVelocity(0.0, CommsRequestFlags.OPTION);
                    }
                    if (oven)
                    {
                      // With an oven fitted, the sample is re-equilibrated to the initial
                      // temperature with the doors closed before the user opens them to trim.
                      this.FailReason = this.InstrumentControllers.TemperatureControlBackground.SetTemperatureAndWait(this._runHandler.InitialTemperature, true, 0, false, TemperatureTolerance, 0.0, true, false, false);
                      if (this.FailReason.IsNoError)
                      {
                        AsphaltUtilities.PromptOpenOvenDoors(this);
                      }
                    }
                    if (this.FailReason.IsNoError)
                    {
                      this.WaitForContinue(Resources.PromptTrimSample, AsphaltConnectStage.PromptTemperatureSystem, AsphaltImage.TrimSample);
                    }
                    if (this.FailReason.IsNoError && oven)
                    {
                      AsphaltUtilities.PromptCloseOvenDoors(this);
                    }
                  }
                }
              }
            }
          }
          // The final gap approach runs only if nothing has failed, been cancelled or been
          // stopped. Filling is left out with an oven, where the cell is not filled here.
          if (!this.Cancelled && !this.Stopped)
          {
            if (this.FailReason.IsNoError)
            {
              this.SetUpDisplayForStage(Resources.SettingGap, AsphaltImage.LowerHeadWithSample, true);
              this.FailReason = instrumentControllers.MotorControlBackground.SetTorque(0.0, CommsRequestFlags.OPTION);
              if (this.FailReason.IsNoError)
              {
                this.FailReason = instrumentControllers.GapControlBackground.GoToCurrentGeometryGap(true);
              }
              if (this.FailReason.IsNoError && !oven)
              {
                AsphaltUtilities.FillCell(instrumentControllers, this);
              }
              if (this.FailReason.IsNoError)
              {
                this.AfterLoadSample();
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Only tests with a BeforeLoad expression get special handling. Julabo systems drain first and
    /// refill after the gap is set. The expression is evaluated against the run's local equations,
    /// and a NaN result leaves the temperature unchanged. LubrigatePlates mode is applied whenever
    /// no error occurred, expression or not.
    /// </summary>
    private void BeforeLoadSample()
    {
      var expression = this._runHandler.CurrentTest.Test.BeforeLoad;
      if (!string.IsNullOrEmpty(expression))
      {
        var instrumentControllers = this.InstrumentControllers;
        if (this.IsJulabo)
        {
          this.FailReason = AsphaltUtilities.DrainCell(instrumentControllers, this);
        }
        if (this.FailReason.IsNoError)
        {
          var parameters = new SendGapParameters(this._runHandler.CurrentTest.Test.Geometry.Gap)
                           {
                             WaitForGap = true
                           };
          instrumentControllers.GapControlBackground.SendGapAndWait(ref parameters);
          this.FailReason = parameters.FailReason;
        }
        if (this.FailReason.IsNoError && this.IsJulabo)
        {
          this.FailReason = AsphaltUtilities.FillCell(instrumentControllers, this, -1);
        }
        if (this.FailReason.IsNoError)
        {
          Guid id;

          // the local equations will have been modified for the run so pass this as the equation source
          var beforeLoadValue = this._runHandler.GetLocalDouble(expression, out id);
          if (!double.IsNaN(beforeLoadValue))
          {
            this.SetUpDisplayForStage(AsphaltVariableSupport.Instance.MakeValueMessage(Resources.SettingLoadTemperature, beforeLoadValue, id), AsphaltImage.None, true);
            this.FailReason = this.InstrumentControllers.TemperatureControlBackground.SetTemperatureAndWait(beforeLoadValue, true, 0, false);
          }
        }
      }
      if (this.FailReason.IsNoError)
      {
        this.SetSampleCompressionMode(SampleCompressionMode.LubrigatePlates);
      }
    }

    /// <summary>
    /// Returns to the initial temperature without waiting, and only when BeforeLoad changed it.
    /// Contacting mode is then restored.
    /// </summary>
    private void AfterLoadSample()
    {
      if (!string.IsNullOrEmpty(this._runHandler.CurrentTest.Test.BeforeLoad))
      {
        this.FailReason = this.InstrumentControllers.TemperatureControlBackground.SetTemperature(this._runHandler.InitialTemperature);
      }
      if (this.FailReason.IsNoError)
      {
        this.SetSampleCompressionMode(SampleCompressionMode.Contacting);
      }
    }

    /// <summary>
    /// The two prompt sub-stages show whatever PromptMessage holds. Calibration prompts embed the
    /// numbered list from GetMissingCalibrationsList. Sub-stages without a case give an empty
    /// string.
    /// </summary>
    private string GetConnectStagePrompt()
    {
      if (this.ConnectStage == AsphaltConnectStage.PromptCirculatorNotAvailable ||
        this.ConnectStage == AsphaltConnectStage.PromptTemperatureSystem)
      {
        return this.PromptMessage;
      }
      switch (this._connectStage)
      {
        case AsphaltConnectStage.CheckCalibrations:
          return Resources.CheckingCalibrations;

        case AsphaltConnectStage.InformCalibrationsNotDone:
          return string.Format(Resources.InformCalibrationsNotDone, this.GetMissingCalibrationsList());

        case AsphaltConnectStage.PromptCalibrationsWarn:
          string promptText;
          // The warning text follows which lists are non-empty: both, only not-done, or only
          // out-of-date.
          if (!string.IsNullOrEmpty(this._notDoneCalibrations))
          {
            promptText = !string.IsNullOrEmpty(this._outOfDateCalibrations) ? Resources.WarnCalibrationsNotDoneOrOutOfDate : Resources.WarnCalibrationsNotDone;
          }
          else
          {
            promptText = Resources.WarnCalibrationsOutOfDate;
          }
          return string.Format(promptText, this.GetMissingCalibrationsList());

        case AsphaltConnectStage.Initialize:
          return Resources.ConnectingToInstrument;

        case AsphaltConnectStage.CheckCirculator:
          return Resources.CheckCirculator;

        case AsphaltConnectStage.SampleLoadCheck:
          return Resources.SampleLoadCheck;

        case AsphaltConnectStage.PromptSampleLoaded:
          return Resources.PromptSampleLoaded;

        case AsphaltConnectStage.InitializeTemperatureSystem:
          return Resources.InitializeTemperatureSystem;
      }
      return string.Empty;
    }

    #endregion
  }
}
