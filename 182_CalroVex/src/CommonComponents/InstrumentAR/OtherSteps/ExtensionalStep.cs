using System;
using System.Globalization;
using System.Threading;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
  /// <summary>
  /// Extensional step.
  /// </summary>
  internal class ExtensionalStep : CreepStepBase
  {
    /// <summary>
    /// Extensional step.
    /// </summary>
    /// <param name="stepToRun">The procedure to use.</param>
    /// <param name="instrumentToUse">The instrument on which to run.</param>
    public ExtensionalStep(IProcedure stepToRun, ArInstrument instrumentToUse)
      : base(stepToRun, instrumentToUse)
    {
      CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.ExtensionalStep);
      CheckParameter.ForEquality(stepToRun.RampType, (int)ArRampType.FixedRateTime);
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ExtensionalStep()
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="stepToRun">The step to run.</param>
    public ExtensionalStep(IProcedure stepToRun)
      : base(stepToRun)
    {
    }

    #region ArInstrumentStep

    /// <summary>
    ///  Gets the procedure type.
    /// </summary>
    public override ProcedureType ProcedureType
    {
      get { return ProcedureType.ExtensionalStep; }
    }

    /// <summary>
    /// Gets the ramp type.
    /// </summary>
    public override int RampType
    {
      get { return (int)ArRampType.FixedRateTime; }
    }

    /// <summary>
    /// Gets the maximum time for the step.
    /// </summary>
    public override double MaxTime
    {
      get { return GetTotalDuration(); }
    }

    /// <summary>
    /// Gets the maximum value to be displayed on the progress bar during the step.
    /// </summary>
    public override int ProgressBarMax
    {
      get { return NumberOfPoints; }
    }

    /// <summary>
    /// Gets the current value to be displayed on the progress bar during the step. Should be between 0 
    /// and ProgressBarMax.
    /// </summary>
    public override int ProgressBarPosition
    {
      get { return PointsDoneCount; }
    }

    /// <summary>
    /// Gets the real-time variable id's for the step.
    /// </summary>
    public override Guid[] RealTimeVariables
    {
      get { return ExtensionalRealTimeVariables; }
    }

    /// <summary>
    /// Gets the variable id used to determine step end due to bounds check termination.
    /// </summary>
    public override Guid StepTerminationBoundsCheckVariableId
    {
      get { return GetGuidParameter(ARScalarIds.ARProcedureExtensionalTerminationVariable); }
    }

    /// <summary>
    /// Gets the variable id used to determine step end due to equilibrium termination.
    /// </summary>
    public override Guid StepTerminationEquilibriumVariableId
    {
      get { return GetGuidParameter(ARScalarIds.ARProcedureExtensionalEquilibriumVariable); }
    }

    #endregion

    #region Protected Step properties

    /// <summary>
    /// Returns true if step using steady state data.
    /// </summary>
    protected override bool UsingSteadyState
    {
      get { return false; }
    }

    /// <summary>
    /// Returns true if using fast sampling.
    /// </summary>
    protected override bool FastSampling
    {
      // Only the stretch stage may use timed or log sampling.
      get { return Stage != ExtensionalStage.Stretch || GetBoolParameter(ARScalarIds.ARProcedureFastSampling); }
    }

    #endregion // Protected Step properties

    #region Private Step properties

    private bool DoPreStretch
    {
      get { return GetIntParameter(RheologyScalarIds.ProcedurePreStretch) != 0; }
    }

    private bool DoPostStretch
    {
      get { return GetIntParameter(RheologyScalarIds.ProcedurePostStretch) != 0; }
    }

    private bool DurationSpecified
    {
      get { return GetIntParameter(RheologyScalarIds.ProcedureExtensionalControlledVariable) == 0; }
    }

    private ExtensionalVariable VariableToSet
    {
      get { return (ExtensionalVariable)GetIntParameter(ARScalarIds.ARProcedureExtensionalVariable); }
    }

    private double PrestretchRate
    {
      get { return GetParameter(RheologyScalarIds.ProcedurePrestretchRate); }
    }

    private double Rate
    {
      get { return GetParameter(RheologyScalarIds.ProcedureExtensionalRate); }
    }

    private double Torque
    {
      get { return GetParameter(RheologyScalarIds.ProcedureExtensionalTorque); }
    }

    private double Velocity
    {
      get { return GetParameter(RheologyScalarIds.ProcedureExtensionalAngularVelocity); }
    }

    private double FinalStrain
    {
      get { return GetParameter(RheologyScalarIds.ProcedureFinalStrain); }
    }

    private double PrestretchRelaxationTime
    {
      get { return GetParameter(RheologyScalarIds.ProcedurePrestretchRelaxation); }
    }

    private double PoststretchRelaxationTime
    {
      get { return GetParameter(RheologyScalarIds.ProcedurePoststretchRelaxationTime); }
    }

    private double SolidDensity
    {
      get { return GetParameter(RheologyScalarIds.ProcedureSolidDensity); }
    }

    private double MeltDensity
    {
      get { return GetParameter(RheologyScalarIds.ProcedureMeltDensity); }
    }

    private bool LogSampling
    {
      get
      {
        return !FastSampling && GetParameter(RheologyScalarIds.ProcedureSamplingType) == (int)ArSamplingType.Log;
      }
    }

    private ExtensionalStage Stage { get; set; }

    private bool FirstStage { get; set; }

    private DateTime StageStartTime { get; set; }

    #endregion // Private Step properties

    #region Public step properties

    /// <summary>
    /// Gets whether the step allows repeats.
    /// </summary>
    public override bool AllowStepRepeat
    {
      get { return true; }
    }

    #endregion // Public step properties

    #region Public step methods

    /// <summary>
    /// Initializes the procedure with its parameters.
    /// </summary>
    /// <param name="procedure">The procedure to add parameters to.</param>
    /// <param name="instrument">The instrument.</param>
    public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
    {
      ProcedureStep.AddStandardTemperatureScalars(procedure);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureSolidDensity);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureMeltDensity);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedurePreStretch);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedurePrestretchRate);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedurePrestretchRelaxation);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureExtensionalControlledVariable);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTotalTime);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureFinalStrain);
      ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureExtensionalVariable);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureExtensionalRate);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureExtensionalAngularVelocity);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureExtensionalTorque);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedurePostStretch);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedurePoststretchRelaxationTime);
      ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureSamplingRateType);
      ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureSecondsPerSample);
      ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureSamplePoints);
      ProcedureStep.AddStepTerminationScalars(procedure, ARScalarIds.ARProcedureExtensionalTerminationVariables,
        ARScalarIds.ARProcedureExtensionalTerminationVariable, ARScalarIds.ARProcedureExtensionalEquilibriumVariables,
        ARScalarIds.ARProcedureExtensionalEquilibriumVariable, ARScalarIds.ARProcedureExtensionalRepeatScalars,
        ARScalarIds.ARProcedureRepeatScalarId);
      InitializeDerivedParameters(procedure, instrument);
    }

    /// <summary>
    /// Gets the time for a particular point number in the results (ie, the time when the given point number 
    /// was performed).
    /// </summary>
    /// <param name="pointNumber">The point number.</param>
    public virtual double GetTimeOfPoint(int pointNumber)
    {
      int pointCount = GetActualPointCount(FullDecade.No);
      double stageDuration = GetCurrentStageDuration();

      // Guards the division by pointCount; with no points every time is zero.
      if (pointCount > 0)
      {
        if (LogSampling)
          return Math.Pow(stageDuration, (pointNumber + 1d) / pointCount);
        else
          return (pointNumber + 1d) / pointCount * stageDuration;
      }
      else
        return 0;
    }

    /// <summary>
    /// Gets the actual number of points obtained in the step.
    /// </summary>
    /// <param name="fullDecades">Whether to include full decades.</param>
    public override int GetActualPointCount(FullDecade fullDecades)
    {
      if (Stage != ExtensionalStage.Stretch)
      {
        // Stages other than the stretch collect one point per whole second of their duration,
        // truncated, so a 2.7 s relaxation gives 2 points and anything under 1 s gives 0.
        return (int)GetCurrentStageDuration();
      }

      // A stretch always reports at least one point, even when the duration gives none or is
      // negative.
      int result = LogSampling ? SamplePoints : GetActualPointCountSampling(GetCurrentStageDuration());
      if (result <= 0)
      {
        result = 1;
      }

      return result;
    }

    /// <summary>
    /// Gets the duration of the stretch.
    /// </summary>
    public double GetStretchDuration()
    {
      // A torque-controlled stretch cannot predict when the final strain is reached, so it always
      // runs for the set duration.
      if (DurationSpecified || VariableToSet == ExtensionalVariable.Torque)
        return Duration;

      if (VariableToSet == ExtensionalVariable.Velocity)
        return FinalStrain / Instrument.VelocityToShearRate(Math.Abs(Velocity));
      else
        return FinalStrain / Math.Abs(Rate);
    }

    /// <summary>
    /// Gets the time needed to perform the step.
    /// </summary>
    public double GetTotalDuration()
    {
      double result = GetStretchDuration();

      if (DoPreStretch)
      {
        double prestretchTime = GetPrestretchTime();
        // A NaN pre-stretch time is skipped so the total stays finite. The relaxation time is
        // still added, and PreStretch later refuses to run in this case.
        if (!double.IsNaN(prestretchTime))
          result += prestretchTime;
        result += PrestretchRelaxationTime;
      }

      if (DoPostStretch)
      {
        result += PoststretchRelaxationTime;
      }
      return result;
    }

    /// <summary>
    /// Gets the time between points in seconds.
    /// </summary>
    /// <returns>The time in seconds between points.</returns>
    public double GetTimeBetweenPoints()
    {
      double result = double.NaN;
      if (Stage == ExtensionalStage.Stretch)
      {
        switch (ArSamplingRateType)
        {
          case ArSamplingRateType.SecondsPerSample:
            result = ArSecondsPerSample;
            break;

          case ArSamplingRateType.SamplePoints:
            // The first and last sample fall on the stage bounds, hence SamplePoints - 1
            // intervals. One sample point divides by zero and gives infinity. Any other
            // sampling-rate type leaves NaN.
            result = GetCurrentStageDuration() / (SamplePoints - 1);
            break;
        }
      }
      else
      {
        // Stages other than the stretch sample once per second, matching GetActualPointCount.
        result = 1;
      }
      return result;
    }

    /// <summary>
    /// Returns true if the step allows data for the given accessory type.
    /// </summary>
    /// <param name="accessoryType">An accessory type.</param>
    public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
    {
      if (accessoryType == ArAccessoryType.Dielectric)
        return !FastSampling;

      return base.AllowsAccessoryData(accessoryType);
    }

    /// <summary>
    /// Calculate any derived values when procedure is added.
    /// </summary>
    /// <param name="procedure">The procedure.</param>
    /// <param name="instrument">The instrument object.</param>
    protected static new void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
    {
      // Replaying these scalar changes makes the handler recompute the values derived from each
      // one, as if the user had just edited them.
      ExtensionalStepScalarHandler handler = new ExtensionalStepScalarHandler(instrument.ProcedureScalarHandler);
      handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
        RheologyScalarIds.ProcedureExtensionalControlledVariable, 0);
      handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureSolidDensity, 0);
      handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
        ARScalarIds.ARProcedureExtensionalTerminationVariables, 0);
      handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
        ARScalarIds.ARProcedureExtensionalEquilibriumVariables, 0);
    }
    #endregion // Public step methods

    #region Protected step methods

    /// <summary>
    /// Returns duration of the current stage.
    /// </summary>
    protected double GetCurrentStageDuration()
    {
      double currentStageDuration = 0;
      switch (Stage)
      {
        case ExtensionalStage.PreStretch:
          currentStageDuration = GetPrestretchTime();
          break;

        case ExtensionalStage.Stretch:
          currentStageDuration = GetStretchDuration();
          break;

        case ExtensionalStage.Relaxation:
          currentStageDuration = PrestretchRelaxationTime;
          break;

        case ExtensionalStage.PostStretch:
          currentStageDuration = PoststretchRelaxationTime;
          break;
      }

      return currentStageDuration;
    }

    /// <summary>
    /// Called after InitializeParameters to initialize the procedure before running.
    /// </summary>
    protected override ActualCommsError InitializeParametersForRun()
    {
      FirstStage = true;
      // The stage has to be set before the base initialization runs, because FastSampling and the
      // point count both depend on it.
      Stage = DoPreStretch ? ExtensionalStage.PreStretch : ExtensionalStage.Stretch;

      var result = base.InitializeParametersForRun();

      // Fast sampling needs the block reader from the start. In every later stage PerformStage
      // replaces the reader anyway.
      if (FastSampling)
      {
        DataReader = new PtBlockDataReader(this, DataConfigureSettings.PtAll);
      }

      UpdateStepTerminationType();

      return result;
    }

    /// <summary>
    /// Initialize status display.
    /// </summary>
    protected void InitializeStatusDisplay()
    {
      InitializeTimeLeftDisplay();
    }

    /// <summary>
    /// Create the results for the current point.
    /// </summary>
    protected override void CreateResults()
    {
      string resultsTitle = null;
      switch (Stage)
      {
        case ExtensionalStage.PreStretch:
          resultsTitle = Properties.Resources.ExtensionalPrestretchStepName;
          break;

        case ExtensionalStage.Relaxation:
          resultsTitle = Properties.Resources.ExtensionalRelaxationStepName;
          break;

        case ExtensionalStage.Stretch:
          resultsTitle = Properties.Resources.ExtensionalStretchStepName;
          break;

        case ExtensionalStage.PostStretch:
          resultsTitle = Properties.Resources.ExtensionalPoststretchStepName;
          break;
      }

      if (!string.IsNullOrEmpty(resultsTitle))
      {
        // With a results file, the new set is numbered from the file's current count. Without one,
        // a placeholder left in the title is removed so it never appears as literal text.
        string resultsName = ResultsFile != null ?
          string.Format(CultureInfo.CurrentCulture, resultsTitle, ResultsFile.Count + 1) :
          // Remove {0} because post-stretch, relaxation and pre-stretch step names do not include the numeric formatting placeholder.
          resultsTitle.Replace("{0}", string.Empty).Trim();

        AddResults(resultsName);
      }
      else
      {
        base.CreateResults();
      }

      if (LastResultsZone != null)
      {
        LastResultsZone.ScalarPool[RheologyScalarIds.ProcedureSolidDensity].SetValue(SolidDensity);
        LastResultsZone.ScalarPool[RheologyScalarIds.ProcedureMeltDensity].SetValue(MeltDensity);
        // The stage start is stored as seconds since the test started, so each stage's results can
        // be placed on the test's time axis.
        LastResults.Zone.ScalarPool[ScalarIds.RunTimeAtStart].SetValue((StageStartTime - TestStartTime).TotalSeconds);
      }
    }

    /// <summary>
    /// Executes initial comms to instrument before data collection starts.
    /// </summary>
    protected override ActualCommsError SendInitialValues()
    {
      // The stiff motor mode is sent before temperature and data configuration; each later command
      // runs only if the earlier ones succeeded.
      ActualCommsError result = Instrument.MotorControlInternal.SendMotorMode(MotorMode.Stiff, CommsRequestFlags.ForStep);

      if (CheckContinue(result))
      {
        result = TemperatureHandler.SendInitialTemperature();
      }

      if (CheckContinue(result))
      {
        result = SendDataConfigure(DataConfigureSettings.PtAll);
      }

      return result;
    }

    /// <summary>
    /// Performs the step (comms collection).
    /// </summary>
    protected override ActualCommsError PerformStep()
    {
      ActualCommsError result = ActualCommsError.NoError;

      InitializeStatusDisplay();

      StoreStartTime();
      // The first stage runs from the step start; PerformStage then resets the time for every
      // stage.
      StageStartTime = StepStartTime;

      if (DoPreStretch)
      {
        result = PreStretch();
      }

      if (CheckContinue(result))
      {
        result = PerformStage(ExtensionalStage.Stretch, Properties.Resources.ExtensionalStretch);
      }

      if (CheckContinue(result) && DoPostStretch)
      {
        result = PerformStage(ExtensionalStage.PostStretch, Properties.Resources.ExtensionalPoststretch);
      }

      // The termination reason is copied to every zone, so each stage's results carry it.
      CopyTerminationReasonToAllZones(DetermineTerminationReason(result));

      return result;
    }

    /// <summary>
    /// Performs the given stage for the step.
    /// </summary>
    protected ActualCommsError PerformStage(ExtensionalStage stage, string statusText)
    {
      Stage = stage;
      StageStartTime = DateTime.UtcNow;
      System.Diagnostics.Trace.WriteLine("Perform stage " + Stage.ToString() + " for step " + Step.Name + " duration " + GetCurrentStageDuration().ToString());

      StatusText1 = statusText;

      ActualCommsError result;
      // The first stage keeps the results and reader set up by the base class. Every later stage
      // gets its own results set and a new reader.
      if (!FirstStage)
      {
        CreateResults();

        var previousDataReader = DataReader;
        // The field is cleared before the old reader is disposed, so nothing can reach the
        // disposed reader through DataReader.
        DataReader = null;
        previousDataReader?.Dispose();
        DataReader = new PtBlockDataReader(this, DataConfigureSettings.PtAll);
      }
      else
      {
        FirstStage = false;
      }

      // Points are written into the newest results set, so each stage gets its own data.
      ActiveResults = LastResults;

      if (FastSampling)
      {
        result = CollectData();
      }
      else
      {
        result = StartDataCollection();
        if (CheckContinue(result))
        {
          result = LocalCollectData();
        }
      }

      return result;
    }

    /// <summary>
    /// Reads data (uses whichever is relevant for the stepType).
    /// </summary>
    protected override ActualCommsError ReadDataStandard()
    {
      return ReadDataStandard(GetCurrentStageDuration());
    }

    /// <summary>
    /// Starts data collection (without actually reading data records).
    /// </summary>
    protected override ActualCommsError StartDataCollection()
    {
      ActualCommsError result = ActualCommsError.NoError;

      if (FastSampling)
      {
        CommsRequest request = new CommsRequest(PtBlockDataReader.MakeSampleCommand("SAMPLE", false),
          CommsRequestFlags.ForStep, Instrument, 1);
        result = request.Request();
      }

      if (CheckContinue(result))
      {
        switch (Stage)
        {
          case ExtensionalStage.PreStretch:
            result = StartPrestretch();
            break;

          case ExtensionalStage.Relaxation:
          case ExtensionalStage.PostStretch:
            result = StartRelaxation();
            break;

          case ExtensionalStage.Stretch:
            result = StartStretch();
            break;
        }
      }
      return result;

    }

    /// <summary>
    /// Starts the pre-stretch stage.
    /// </summary>
    protected ActualCommsError StartPrestretch()
    {
      ActualCommsError result = BeforeMotorCommandSent();

      if (CheckContinue(result))
      {
        // The pre-stretch is always driven at a fixed strain rate, converted to motor velocity.
        result = Instrument.MotorControlInternal.SetVelocity(ConvertRateToVelocity(PrestretchRate), CommsRequestFlags.ForStep);
        result = OnMotorCommandSent(result);
      }

      return result;
    }

    /// <summary>
    /// Starts the stretch.
    /// </summary>
    protected ActualCommsError StartStretch()
    {
      ActualCommsError result = BeforeMotorCommandSent();

      if (CheckContinue(result))
      {
        if (VariableToSet == ExtensionalVariable.Torque)
        {
          result = Instrument.MotorControlInternal.SetTorque(Torque, CommsRequestFlags.ForStep);
        }
        else
        {
          // A strain rate has to be converted with the instrument's geometry factor; an angular
          // velocity is sent as it stands.
          double velocityToSend = VariableToSet == ExtensionalVariable.Rate ? ConvertRateToVelocity(Rate) : Velocity;
          result = Instrument.MotorControlInternal.SetVelocity(velocityToSend, CommsRequestFlags.ForStep);
        }
        // Reassigning result here means the motor command's error reaches OnMotorCommandSent,
        // which decides the final result.
        result = OnMotorCommandSent(result);
      }

      return result;
    }

    /// <summary>
    /// Starts the relaxation stage.
    /// </summary>
    protected ActualCommsError StartRelaxation()
    {
      ActualCommsError result = BeforeMotorCommandSent();

      if (CheckContinue(result))
      {
        // Relaxation holds the motor at zero velocity so the stress can decay at a fixed strain.
        result = Instrument.MotorControlInternal.SetVelocity(0, CommsRequestFlags.ForStep);
        result = OnMotorCommandSent(result);
      }

      return result;
    }

    /// <summary>
    /// Store normal force of the current data set into the given point.
    /// </summary>
    /// <param name="record">The most recent collected data point.</param>
    /// <param name="results">The results in which to store the data.</param>
    /// <param name="pointIndex">The data point in which to store the data.</param>
    protected override void StoreNormalForceValue(PtData record, ResultsMatrix results, int pointIndex)
    {
    }

    /// <summary>
    /// Store gap of the current data set into the given point.
    /// </summary>
    /// <param name="record">The most recent collected data point.</param>
    /// <param name="results">The results in which to store the data.</param>
    /// <param name="pointIndex">The data point in which to store the data.</param>
    protected override void StoreGapValue(PtData record, ResultsMatrix results, int pointIndex)
    {
    }

    /// <summary>
    /// Store torque of the current data set into the given point.
    /// </summary>
    /// <param name="record">The most recent collected data point.</param>
    /// <param name="results">The results in which to store the data.</param>
    /// <param name="pointIndex">The data point in which to store the data.</param>
    protected override void StoreTorqueValue(PtData record, ResultsMatrix results, int pointIndex)
    {
      // Torque is read from the third value in the data record.
      double torque = record.GetValue(2);
      StoreTorqueValue(torque, results, pointIndex);
    }

    /// <summary>
    /// Create a steady state handler.
    /// </summary>
    protected override SteadyState CreateSteadyStateHandler()
    {
      // This step has no steady-state handler, matching UsingSteadyState.
      return null;
    }

    /// <summary>
    /// Display mean results.
    /// </summary>
    protected override void DisplayMeans()
    {
    }

    #endregion

    #region Private step methods

    /// <summary>
    /// Performs the prestretch stage and returns any comms error.
    /// </summary>
    private ActualCommsError PreStretch()
    {
      ActualCommsError result;
      double prestretchTime = GetPrestretchTime();
      // A NaN pre-stretch time means no pre-stretch can be worked out for the geometry. The step
      // then fails before any motion starts.
      if (double.IsNaN(prestretchTime))
      {
        result = new ActualCommsError(ArCommsErrorCode.CannotDoExtensionalStep, Properties.Resources.ExtensionalWrongGeometry, string.Empty);
      }
      else
      {
        result = PerformStage(ExtensionalStage.PreStretch, Properties.Resources.ExtensionalPrestretch);

        if (CheckContinue(result))
        {
          // Relaxation runs only if the pre-stretch finished without error.
          result = PerformStage(ExtensionalStage.Relaxation, Properties.Resources.ExtensionalPrestretchRelaxation);
        }
      }
      return result;
    }

    private double GetPrestretchTime()
    {
      // The pre-stretch time comes from the current scalars every time it is asked for, so it
      // always follows later edits.
      ExtensionalStepScalarHandler.CalculateExtensionalPrestretchDetails(Step.ScalarPool.MainBucket, Instrument, out var result);
      return result;
    }

    /// <summary>
    /// Collects results locally.
    /// </summary>
    private ActualCommsError LocalCollectData()
    {
      ActualCommsError result = ActualCommsError.NoError;

      ExtensionalExplicitRequest request = new ExtensionalExplicitRequest(CommsRequestFlags.ForStep, Instrument)
                                             {
                                               StepStartTime = StageStartTime
                                             };

      // The point count is read again on every pass, so it follows any change in stage duration.
      // The loop also stops early once the step has ended.
      for (int pointNumber = 0; pointNumber < GetActualPointCount(FullDecade.No) && !HasStepEnded; pointNumber++)
      {
        double pointTime = GetTimeOfPoint(pointNumber);

        // The wait is for an absolute time from the stage start, so time spent on comms does not
        // push later points back.
        result = WaitForPoint(StageStartTime.AddSeconds(pointTime));

        if (CheckContinue(result))
        {
          result = request.Request();
          if (CheckContinue(result))
          {
            StoreData(request.DataRecord);
          }
        }

        // Sleep(0) gives up the rest of the time slice between points.
        Thread.Sleep(0);
        // A stretch can end on steady state, while relaxation stages end on the time limit.
        CheckStepEnded(TerminationValue.FromStep, Stage == ExtensionalStage.Stretch ? StepTerminationTypes.SteadyState : StepTerminationTypes.TimeLimitReached);
      }

      return result;
    }

    /// <summary>
    /// Waits for the next point to be due.
    /// </summary>
    private ActualCommsError WaitForPoint(DateTime nextPointTime)
    {
      ActualCommsError result = ActualCommsError.NoError;

      double secondsToWait = (nextPointTime - DateTime.UtcNow).TotalSeconds;
      // A point that is already due is read at once, with no wait.
      if (secondsToWait > 0)
      {
        using (WaitTimeHandler waitHandler = new WaitTimeHandler(secondsToWait, StatusText1,
          AllowUserOverride.No, Instrument))
        {
          waitHandler.ShowTimeToGo = false;
          waitHandler.StatusUpdateRequired = StatusDisplaySettingsUpdates.None;

          result = waitHandler.Wait();
        }
      }

      return result;
    }

    private double ConvertRateToVelocity(double rate)
    {
      return Instrument.ShearRateToVelocity(rate);
    }

    #endregion

    #region Public Variables

    /// <summary>
    /// Gets/sets the real-time variables.
    /// </summary>
    public static Guid[] ExtensionalRealTimeVariables = new Guid[] { VariableConstants.ZoneTimeSeconds, VariableConstants.Temperature, VariableConstants.Torque };

    #endregion

    #region Properties and Variables

    /// <summary>
    /// Extensional stage.
    /// </summary>
    protected enum ExtensionalStage
    {
      /// <summary>
      /// Stretching as part of pre-stretch.
      /// </summary>
      PreStretch,

      /// <summary>
      /// Relaxation.
      /// </summary>
      Relaxation,

      /// <summary>
      /// Main stretching stage.
      /// </summary>
      Stretch,

      /// <summary>
      /// Post-stretch stage.
      /// </summary>
      PostStretch,
    }

    /// <summary>
    /// Tells the procedure whether to specify a strain rate, an angular velocity or a torque
    /// </summary>
    public enum ExtensionalVariable
    {
      /// <summary>
      /// Rate
      /// </summary>
      Rate,
      /// <summary>
      /// Velocity
      /// </summary>
      Velocity,
      /// <summary>
      /// Torque
      /// </summary>
      Torque
    }

    #endregion

  }
}
