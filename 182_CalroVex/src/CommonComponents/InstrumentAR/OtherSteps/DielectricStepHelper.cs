using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric;
using CalroVex.InstrumentARComms;
using Enumerable = System.Linq.Enumerable;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>  
    /// Handles the actual dielectric measurement.
    /// </summary>
    internal class DielectricStepHelper : IDisposable
    {
        #region Constructors

        /// <summary>  
        /// Constructor with the IDielectricStep and the instrument. This also creates the dielectric frequency ramp.
        /// </summary>
        /// <param name="step">The IDielectricStep that has the scalarPool needed</param>
        /// <param name="instrumentToUse">
        /// The instrument that holds the dielectric meter this step will be using.
        /// </param>
        public DielectricStepHelper(IDielectricStep step, ArInstrument instrumentToUse) : this(step)
        {
            // Delegating to this(step) has already picked the temperature ramp. Here the meter is
            // resolved and the frequency ramp is built from the frequency type scalar.
            Step = step as ProcedureStep;
            DielectricStep = step;
            Instrument = instrumentToUse;
            // The selected dielectric accessory is used as the bridge for every point this helper
            // starts.
            Meter = (IDielectricBridgeControl)(Instrument.Accessories.GetSelectedAccessory(ArAccessoryType.Dielectric));
            DielectricStep.DielectricFrequencyRamp = new DielectricFrequencyRamp(FrequencyRampTypeEntered, Step);
        }

        /// <summary>  
        /// Constructor with the IDielectricStep. This also sets the temperature ramp of the step.
        /// </summary>
        /// <param name="step">The IDielectricStep that has the scalarPool needed</param>
        public DielectricStepHelper(IDielectricStep step)
        {
            Step = step as ProcedureStep;
            DielectricStep = step;
            // Single temperature and isothermal both hold one temperature. Ramp uses a timed ramp.
            // Step uses a single-temperature ramp because the temperature is sent again for each
            // frequency set.
            switch (TemperatureControlType)
            {
                case TemperatureControlType.SingleTemperature:
                case TemperatureControlType.Isothermal:
                    DielectricStep.SetTemperatureRamp(new SingleTemperature(Step));
                    return;
                case TemperatureControlType.Ramp:
                    DielectricStep.SetTemperatureRamp(new TemperatureRamp(Step));
                    return;
                case TemperatureControlType.Step:
                    DielectricStep.SetTemperatureRamp(new SingleTemperatureForSweep(Step));
                    break;
            }
        }

        /// <summary>
        /// Needed for parameterization of internal variables.
        /// </summary>
        public DielectricStepHelper()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The scalars that are needed for Dielectric steps.
        /// </summary>
        public static List<Guid> DielectricStepScalars
        {
            // This list is the set of scalars a dielectric step depends on, grouped by the dialog
            // or setting that owns them.
            get { return StepScalars; }
        }

        /// <summary>  
        /// Checks the TemperatureControlType and returns a bool to indicate that the step will terminate on the number of points.
        /// </summary>
        public bool TerminateOnNumberOfPoints
        {
            get
            {
                // Single temperature and stepped runs end after a fixed count of points.
                // Isothermal and ramp runs end on time, so exactly one of this and TerminateOnTime
                // is true for each control type.
                return TemperatureControlType == TemperatureControlType.SingleTemperature ||
                       TemperatureControlType == TemperatureControlType.Step;
            }
        }

        /// <summary>  
        /// Checks the TemperatureControlType and returns a bool to indicate that the step will terminate on time.
        /// </summary>
        public bool TerminateOnTime
        {
            get
            {
                return TemperatureControlType == TemperatureControlType.Isothermal ||
                       TemperatureControlType == TemperatureControlType.Ramp;
            }
        }

        /// <summary>  
        /// Gets the frequency ramp type from the step.
        /// </summary>
        public FrequencyRampType FrequencyRampTypeEntered
        {
            get { return (FrequencyRampType)Step.GetIntParameter(RheologyScalarIds.ProcedureFrequencyTypeSelect); }
        }

        /// <summary>  
        /// Gets the TemperatureControlType from the step.
        /// </summary>
        public TemperatureControlType TemperatureControlType
        {
            get { return (TemperatureControlType)Step.GetIntParameter(RheologyScalarIds.ProcedureMultiwaveType); }
        }

        /// <summary>
        /// The time of the current point.
        /// </summary>
        public DateTime PointTime
        {
            get { return PointHandler.Time; }
        }

        /// <summary>  
        /// Gets or Sets the number of points the meter will take right now according to its settings
        /// </summary>
        public int FrequencyPointCount
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps track of the point count and takes the data from the points.
        /// </summary>
        public DielectricOscillationPoint PointHandler
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the voltage value for the measurement.
        /// </summary>
        public double Voltage
        {
            get { return Step.GetParameter(RheologyScalarIds.ProcedureDETAVoltage); }
        }

        /// <summary>
        /// Gets the duration value for the measurement.
        /// </summary>
        public double Duration
        {
            get { return Step.GetParameter(RheologyScalarIds.ProcedureTotalTime); }
        }

        /// <summary>
        /// Gets if the measurement is in Parallel or Series.
        /// </summary>
        public bool UseParallelCircuit
        {
            get { return Step.GetBoolParameter(RheologyScalarIds.ProcedureDETACircuitMode); }
        }

        /// <summary>
        /// Gets AverageMode to see how many points to use to get a single measurement.
        /// </summary>
        public DielectricAverageMode AverageMode
        {
            get
            {
                // When the meter scalar is 0, the average mode is read from the general scalar;
                // any other meter reads its own scalar. Both map onto the same
                // DielectricAverageMode values.
                return
                    (DielectricAverageMode)
                    (Step.GetIntParameter(RheologyScalarIds.ProcedureDETAMeter) == 0
                        ? Step.GetIntParameter(RheologyScalarIds.ProcedureDETAAvgMode)
                        : Step.GetIntParameter(RheologyScalarIds.ProcedureDETAAvgModeHiokiMeter));
            }
        }

        /// <summary>
        /// Returns the time of the last store of point in the instrument
        /// </summary>
        public DateTime LastPointTime
        {
            get
            {
                // Before a run has created the point handler, this reports the current UTC time as
                // the last point time.
                return PointHandler != null ? PointHandler.LastPointTime : DateTime.UtcNow;
            }
        }
        
        /// <summary>  
        /// Gets or sets the time for the start of the current point.
        /// </summary>
        protected DateTime TimePointStarted { get; set; }

        #endregion

        #region Data Members

        private ProcedureStep Step { get; set; }
        private IDielectricStep DielectricStep { get; set; }
        private ArInstrument Instrument { get; set; }
        private double FinalTemperature { get; set; }
        private double LastTemperature { get; set; }
        private double TemperatureIncrement { get; set; }
        private bool IncreasingTemperatureRamp { get; set; }
        private bool IsFirstPoint { get; set; }
        private double TimeBetweenPoints { get; set; }
        private int LastFrequencyPointIndex { get; set; }
        private DateTime TimeFrequencySetStarted { get; set; }
        private IDielectricBridgeControl Meter { get; set; }

        private static readonly List<Guid> StepScalars = new List<Guid>
        {
            // Update Steps
            RheologyScalarIds.ProcedureMultiwaveType,
            RheologyScalarIds.ProcedureTemperatureSteps,
            RheologyScalarIds.ProcedureSamplingRateType,
            RheologyScalarIds.ProcedureSamplesPerSecond,
            RheologyScalarIds.ProcedureSecondsPerSample,
            RheologyScalarIds.ProcedureSamplePoints, 

            // Dielectric Update
            RheologyScalarIds.ProcedureDETAVoltage,

            // Waveform Dialog
            RheologyScalarIds.ProcedureFrequencyTypeSelect,
            RheologyScalarIds.ProcedureDEFreq, // Single Frequency text box
 
            RheologyScalarIds.ProcedureEndDEFreq,
            RheologyScalarIds.ProcedureFrequencyPointsPerDecade,
            RheologyScalarIds.ProcedureLinearPointCountType,
            RheologyScalarIds.ProcedureDEFreqIncrement, // Range Step
            RheologyScalarIds.ProcedureFrequencyNumberOfPoints, 
            RheologyScalarIds.ProcedureDiscreteDEFreq, // Discrete text box

            // Meter dependent settings
            RheologyScalarIds.ProcedureDETAMeter,
            RheologyScalarIds.ProcedureDETAAvgModeHiokiMeter,
            RheologyScalarIds.ProcedureDETAAvgMode,
            RheologyScalarIds.ProcedureDETACircuitMode
        };

        #endregion

        #region Step Execution

        /// <summary>  
        /// Tells the bridge to get its ready to start measuring.
        /// </summary>
        public ActualCommsError OnStartDielectricStep()
        {
            // Called once before the first point so the bridge is prepared. OnEndDielectricStep is
            // its counterpart at the end of the step.
            return Meter.OnStartControlMeter();
        }

        /// <summary>  
        /// Tells the bridge its done being used for this step.
        /// </summary>
        public void OnEndDielectricStep()
        {
            Meter.OnEndControlMeter();
        }

        /// <summary>  
        /// Uses the frequency Ramp Type to calculate the point count.
        /// </summary>
        /// <param name="fullDecades"> Whether the fulldecades option is setted and if so is at exlusive or inclusive </param>
        /// <returns> The number of points that will be taking in this frequency range. </returns>
        public int GetActualPointCount(FullDecade fullDecades)
        {
            return DielectricStep.DielectricFrequencyRamp.GetActualFrequencyCount(fullDecades);
        }

        /// <summary>  
        /// Gets the duration of the step for isothermal or ramp temperature control.
        /// </summary>
        public double GetActualDuration()
        {
            // Only isothermal and ramp runs have a duration. Single temperature, stepped, and a
            // ramp whose temperature ramp is not a TemperatureRamp all give 0.
            switch (TemperatureControlType)
            {
                case TemperatureControlType.Isothermal:
                    return Duration;
                case TemperatureControlType.Ramp:
                    if (DielectricStep.TemperatureRamp is TemperatureRamp tempRamp)
                    {
                        return tempRamp.GetTotalDuration();
                    }
                    break;
            }
            return 0;
        }

        /// <summary>  
        /// Gets the step ready to start taking measurements. 
        /// </summary>
        /// <param name="numberOfPoints"> number of points this will take for this run. </param>
        public ActualCommsError InitializeParametersForRun(out int numberOfPoints)
        {
            // A fresh point handler is created for every run. It takes the voltage, circuit mode
            // and average mode as they stand now, so later scalar changes do not reach a run
            // already started.
            PointHandler = new DielectricOscillationPoint
            {
                Instrument = Instrument,
                Voltage = Voltage,
                UseParallelCircuit = UseParallelCircuit,
                AverageMode = AverageMode
            };
            // Full decades are not applied here, so the count is the plain frequency count of the
            // ramp.
            FrequencyPointCount = GetActualPointCount(FullDecade.No);
            IsFirstPoint = true;
            if (TemperatureControlType == TemperatureControlType.Step)
            {
                // A stepped run repeats the whole frequency set at every temperature. For example,
                // 5 frequencies at 4 temperatures gives 20 points.
                numberOfPoints = FrequencyPointCount * GetTemperatureStepRepeatCount();
            }
            else
            {
                numberOfPoints = FrequencyPointCount;
            }
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Gets the Actual number of points for the Dielectric step
        /// </summary>
        public int GetActualNumberOfPoints()
        {
            // This gives the same count as InitializeParametersForRun without creating a point
            // handler, and it also refreshes FrequencyPointCount.
            FrequencyPointCount = GetActualPointCount(FullDecade.No);
            if (TemperatureControlType == TemperatureControlType.Step)
            {
                return FrequencyPointCount * GetTemperatureStepRepeatCount();
            }
            else
            {
                return FrequencyPointCount;
            }
        }

        /// <summary>  
        /// Resets the Bridge in case there is trouble with Background noise 
        /// </summary>
        public ActualCommsError ResetBridge()
        {
            // With no run started there is nothing to reset, so this reports no error.
            if (PointHandler != null) return PointHandler.Reset();
            return ActualCommsError.NoError;
        }

        /// <summary>  
        /// Goes to the next point in the Dielectric frequency ramp. This also handles the temperature increment. 
        /// </summary>
        public ActualCommsError StartNextDielectricPoint()
        {
            ActualCommsError err = ActualCommsError.NoError;
            if (IsFirstPoint)
            {
                // Starting at -1 means the first increment gives frequency index 0. It also marks
                // the start of a frequency set, where the set start time is recorded.
                LastFrequencyPointIndex = -1;
            }
            switch (TemperatureControlType)
            {
                case TemperatureControlType.SingleTemperature:
                    err = DoNextPointSingleTemperature();
                    break;

                case TemperatureControlType.Isothermal:
                case TemperatureControlType.Ramp:
                    if (IsFirstPoint)
                    {
                        // The sampling interval is worked out once per run, on the first point
                        // only.
                        InitializeIsothermalOrRamp();
                    }
                    err = DoNextPointIsothermalOrRamp();
                    break;

                case TemperatureControlType.Step:
                    if (IsFirstPoint)
                    {
                        InitializeTemperatureStep();
                    }
                    err = DoNextPointInTemperatureStep();
                    break;
            }

            // This is cleared only after dispatch, so the per-run initializers and the initial
            // temperature send happen exactly once.
            IsFirstPoint = false;
            return err;
        }

        /// <summary>  
        /// The oscillation that is actually taking measurements.
        /// Get Capacitance and DissipationFactor.
        /// </summary>
        public ActualCommsError DoPoint(int pointNumber)
        {
            TimePointStarted = DateTime.UtcNow;
            // The point number is the index into the frequency ramp, not the overall point count
            // of the step.
            PointHandler.SetFrequency = DielectricStep.DielectricFrequencyRamp.GetFrequency(pointNumber);
            return Meter.StartNewOscillation(PointHandler);
        }

        /// <summary>  
        /// Waits for the oscillation that is actually taking measurements.
        /// Get Capacitance and DissipationFactor.
        /// </summary>
        public ActualCommsError WaitDielectricPoint() 
        {
            ActualCommsError err = ActualCommsError.NoError;
            if (PointHandler != null)
            {
                err = PointHandler.WaitDielectricPoint();
            }
            return err;
        }

        /// <summary>  
        /// Returns a bool to indicate that we have finished the dielectric step.
        /// </summary>
        /// <returns> True if the step will terminate in DoNextPoint by either the PointCount option or it has
        /// reached the Duration specified limit.</returns>
        public bool IsRampEnded()
        {
            if (TerminateOnNumberOfPoints)
            {
                // Count-terminated runs end as soon as the step has taken all its planned points.
                return Step.PointsDoneCount >= Step.NumberOfPoints;
            }
            // Time-terminated runs are only checked for time at the end of a frequency set, so a
            // set that has started is always finished, even past the maximum time.
            if (IsFrequencySetComplete())
            {
                return (DateTime.UtcNow - Step.StepStartTime).TotalSeconds >= Step.MaxTime;
            }
            return false;
        }

        /// <summary>  
        /// Noticing at the end of a step that we have a sample point to save and we need to save it because this is the
        /// end of the step. Save the point for later storage.
        /// </summary>
        public void SaveLastPoint()
        {
            if (PointHandler != null)
            {
                // This keeps the current sample for later storage when the step ends with a point
                // still pending.
                PointHandler.SaveLastPoint();
            }
        }

        /// <summary>
        /// Stores the last saved point.
        /// </summary>
        /// <param name="results"> The results that will have the new point stored. </param>
        /// <param name="index"> The index of where the point will be stored. </param>
        public void StoreSavedResults(ResultsMatrix results, int index)
        {
            // Nothing is stored unless a run exists and a point was saved.
            if (PointHandler != null && PointHandler.LastSavedPoint != null)
            {
                StoreResults(results, index, PointHandler.LastSavedPoint);
            }
        }

        /// <summary>  
		/// Stores the value from the point handler to the results.
        /// </summary>
        public void StoreResults(ResultsMatrix results, int pointIndex)
        {
            // The current handler values are copied into a data point before storing, so the
            // results reflect the handler at this moment.
            StoreResults(results, pointIndex, new DielectricDataPoint(PointHandler));
        }

        /// <summary>  
        /// The enable method to the bridge control. This controls the bias to keep it steady through out a set of frequencies.
        /// </summary>
        public void EnableBackgroundOscillation(bool enabled)
        {
            if (Meter != null)
            {
                // With background oscillation on, the bridge holds its bias steady between the
                // frequencies of one set.
                Meter.BackgroundEnabled = enabled;
            }
        }

        /// <summary>  
        /// Disposes of this members that needs destroying.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // All cleanup is done in Dispose(bool), so finalization is suppressed.
            System.GC.SuppressFinalize(this);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Makes the storing of values a single call per variable.
        /// </summary>
        protected static void SetValueInResults(ResultsMatrix results, Guid idVariable, int pointIndex, double value)
        {
            // Every value is marked as coming from the experiment.
            results.SetValue(idVariable, pointIndex, value, FromExperiment.Yes);
        }

        /// <summary>
        /// The initialization of the termination and equilibrium scalars for the dielectric ramps.
        /// </summary>
        /// <param name="procedure">Procedure owning the scalars.</param>
        protected void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            // The termination and equilibrium scalars are both refreshed, each against the
            // dielectric equilibrium scalar list.
            ArProcedureScalarHandler.StepTerminationScalarChanged(
                ARScalarIds.ARProcedureDielectricTerminationVariables,
                ArProcedureScalarHandler.DielectricEquilibriumScalars,
                procedure.ScalarPool.MainBucket);

            ArProcedureScalarHandler.StepTerminationScalarChanged(
                ARScalarIds.ARProcedureDielectricEquilibriumVariables,
                ArProcedureScalarHandler.DielectricEquilibriumScalars,
                procedure.ScalarPool.MainBucket);
        }

        /// <summary>  
        /// Stores Frequency, Voltage, Capacitance, DissipationFactor and circuit mode to the results.
        /// </summary>
        /// <param name="results"> The results where data will be stored. </param>
        /// <param name="dataPoint"> The Dielectric point containing data to store </param>
        /// <param name="pointIndex"> The index to store values </param>
        protected void StoreResults(ResultsMatrix results, int pointIndex, DielectricDataPoint dataPoint)
        {
            // The five values are written inside one transaction, so a point is stored as a unit.
            using (Transaction.On(results))
            {
                SetValueInResults(results, VariableConstants.DEFrequency, pointIndex, dataPoint.Frequency);
                SetValueInResults(results, VariableConstants.DEVoltage, pointIndex, dataPoint.Voltage);
                SetValueInResults(results, VariableConstants.Capacitance, pointIndex, dataPoint.Capacitance);
                // The dissipation factor is stored as the loss tangent variable.
                SetValueInResults(results, VariableConstants.DELossTangent, pointIndex, dataPoint.DissipationFactor);
                // The circuit mode is stored as 1 for parallel and 0 for series.
                SetValueInResults(results, RheologyVariableConstants.DetaSetupBits, pointIndex, dataPoint.UseParallelCircuit ? 1 : 0);
            }
        }

        /// <summary>  
        /// Dispose method for IDisposable.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (PointHandler != null)
                {
                    // Setting the handler to null makes the null checks elsewhere treat the helper
                    // as having no active run.
                    PointHandler.Dispose();
                    PointHandler = null;
                }
            }
        }

        /// <summary>  
        /// Goes to the next point in the Dielectric frequency ramp.
        /// </summary>
        private ActualCommsError DoNextPointSingleTemperature()
        {
            // Once every frequency has been taken, this returns without starting a point. The step
            // then ends through the point count.
            if (IsFrequencySetComplete()) return ActualCommsError.NoError;
            if (LastFrequencyPointIndex < 0)
            {
                TimeFrequencySetStarted = System.DateTime.UtcNow;
            }
            LastFrequencyPointIndex++;
            var err = DoPoint(LastFrequencyPointIndex);
            return err;
        }

        /// <summary>  
        /// Sets the time between points for the data sampling for TemperatureRamp or Isothermal
        /// </summary>
        private void InitializeIsothermalOrRamp()
        {
            var totalTime = GetActualDuration();
            switch (Step.CommonSamplingRateType)
            {
                case CommonSamplingRateType.SamplesPerSecond:
                    // Samples per second is turned into seconds between sets. For example, 4 per
                    // second gives 0.25 s.
                    TimeBetweenPoints = 1 / Step.CommonSamplesPerSecond;
                    break;
                case CommonSamplingRateType.SecondsPerSample:
                    TimeBetweenPoints = Step.CommonSecondsPerSample;
                    break;
                case CommonSamplingRateType.SamplePoints:
                    // Sample points spread the sets over the total duration. For example, 600 s
                    // with 50 points gives 12 s between set starts.
                    TimeBetweenPoints = totalTime / Step.SamplePoints;
                    break;
            }
        }

        /// <summary>  
        /// Goes to the next point in the Isothermal or Ramp Settings Step.
        /// </summary>
        private ActualCommsError DoNextPointIsothermalOrRamp()
        {
            ActualCommsError commsError = ActualCommsError.NoError;
            var totalTime = GetActualDuration();
            // The wait and the time check only apply between frequency sets, never in the middle
            // of a set or before the first one.
            if (!IsFirstPoint && IsFrequencySetComplete())
            {
                // Once the elapsed step time reaches the duration, no new set is started.
                if ((System.DateTime.UtcNow - Step.StepStartTime).TotalSeconds >= totalTime) return ActualCommsError.NoError;
                if (TimeBetweenPoints > 0)
                {
                    // The wait can change the status line, so the text shown before it is kept and
                    // put back afterwards.
                    var persistentStatusText = Step.StatusText1;

                    // The wait is measured from the start of the previous set, not from its end,
                    // and the interval is cut to whole seconds. For example, 12.7 s waits 12 s,
                    // and 0.25 s adds no wait at all.
                    WaitTimeHandler waiter =
                        new WaitTimeHandler(TimeFrequencySetStarted + new System.TimeSpan(0, 0, 0, (int)TimeBetweenPoints),
                            Properties.Resources.WaitingForNextFrequencySet, AllowUserOverride.No, Instrument);
                    commsError = waiter.Wait();
                    // Resetting the index makes the next set start at frequency 0 and record a new
                    // start time.
                    LastFrequencyPointIndex = -1;

                    Step.StatusText1 = persistentStatusText;
                }
            }
            // A failed or cancelled wait stops the next point from being started.
            if (Step.CheckContinue(commsError))
            {
                commsError = DoNextDielectricPoint();
            }
            return commsError;
        }

        /// <summary>  
        /// Checks if it is in the middle of going through the frequency sets or if it is done.
        /// </summary> 
        private bool IsFrequencySetComplete()
        {
            // The index holds the last point taken. For example, with 5 frequencies the set is
            // complete after index 4. With a count of 0 the set is always complete.
            return LastFrequencyPointIndex + 1 >= FrequencyPointCount;
        }

        /// <summary>  
        /// Goes to the next point in the current frequency set.
        /// </summary> 
        private ActualCommsError DoNextDielectricPoint()
        {
            // Only the first point of a set records the start time that the wait between sets is
            // measured from.
            if (LastFrequencyPointIndex < 0)
            {
                // The index is needed for the time between points, needs to be set at the start of the frequency set
                TimeFrequencySetStarted = DateTime.UtcNow;
            }
            LastFrequencyPointIndex++;

            var err = DoPoint(LastFrequencyPointIndex);
            return err;
        }

        /// <summary>  
        /// Sets the final temperature and the temperature increment for the Step Temperature Ramp.
        /// </summary>
        private void InitializeTemperatureStep()
        {
            // A 0.01 offset is applied to the end temperature, in the direction of the run. For
            // example, going from 25 to 100 gives a limit of 99.99, and going from 100 to 25 gives
            // 25.01.
            FinalTemperature = Step.EndTemperature;
            TemperatureIncrement = Step.GetParameter(RheologyScalarIds.ProcedureTemperatureSteps);

            double startingTemperature = (Step as IDielectricStep).TemperatureRamp.InitialTemperature;
            if (startingTemperature < FinalTemperature)
            {
                // Need a small offset since the temperature controller might not return the exact temperature we asked for
                FinalTemperature -= 0.01;

                // The direction is fixed once here. IsTemperatureStepEnded compares in that
                // direction only.
                IncreasingTemperatureRamp = true;
            }
            else
            {
                // Need a small offset since the temperature controller might not return the exact temperature we asked for
                FinalTemperature += 0.01;

                // Negate temperature increment since we are going down
                TemperatureIncrement = -TemperatureIncrement;

                IncreasingTemperatureRamp = false;
            }
        }

        /// <summary>  
        /// Goes to the next point in the Step Temperature Ramp Step.
        /// </summary>
        private ActualCommsError DoNextPointInTemperatureStep()
        {
            ActualCommsError err = ActualCommsError.NoError;
            // Sending a temperature and waiting for equilibration changes the status, so the
            // display and text are kept and restored before measuring.
            var statusDisplay = Step.StatusDisplay;
            var statusText = Step.StatusText1;

            if (IsFirstPoint)
            {
                // The first set is measured at the initial temperature, sent with the
                // equilibration time from the step.
                LastTemperature = (Step as IDielectricStep).TemperatureRamp.InitialTemperature;
                err = DielectricStep.TemperatureRamp.SendTemperature(LastTemperature, true,
                    Step.GetIntParameter(RheologyScalarIds.ProcedureEquilibrationTime));
            }
            else if (IsFrequencySetComplete()) // Move on to the next set of temperatures
            {
                // A new temperature is only considered after the current set has finished all its
                // frequencies.
                if (IsTemperatureStepEnded()) return ActualCommsError.NoError;
                LastFrequencyPointIndex = -1;
                LastTemperature += TemperatureIncrement;
                err = DielectricStep.TemperatureRamp.SendTemperature(LastTemperature, true,
                    Step.GetIntParameter(RheologyScalarIds.ProcedureEquilibrationTime));
            }

            // A failed or cancelled temperature send stops the point from being measured.
            if (Step.CheckContinue(err))
            {
                Step.StatusDisplay = statusDisplay;
                Step.StatusText1 = statusText;
                err = DoNextDielectricPoint();
            }

            return err;
        }

        /// <summary>  
        /// Returns a bool that indicates if the last temperature has gone past the final temperature. 
        /// </summary>
        private bool IsTemperatureStepEnded()
        {
            bool isComplete = false;
            if (IncreasingTemperatureRamp)
            {
                if (LastTemperature > FinalTemperature)
                {
                    isComplete = true;
                }
            }
            else
            {
                if (LastTemperature < FinalTemperature)
                {
                    isComplete = true;
                }
            }

            return isComplete;
        }

        /// <summary>  
        /// Returns an int for the count of temperatures that will be set.
        /// </summary>
        private int GetTemperatureStepRepeatCount()
        {
            // Adjust temperature step to cover inclusive final temperature
            double finalTemp = Step.EndTemperature;
            // This count has to match the sets the stepped run actually measures, because it sizes
            // the planned number of points.
            double tempIncrement = Step.GetParameter(RheologyScalarIds.ProcedureTemperatureSteps);

            int nTempStepCount = 2; // Initial and final

            double startingTemperature = (Step as IDielectricStep).TemperatureRamp.InitialTemperature;
            // The step start temperature is used when the ramp has no initial temperature yet.
            if (double.IsNaN(startingTemperature))
            {
                startingTemperature = Step.StartTemperature;
            }
            if (startingTemperature < finalTemp)
            {
                // Need a small offset since the temperature controller might not return the exact temperature we asked for
                finalTemp -= 0.01;
                // The count of whole steps strictly inside the range is added to the initial and
                // final temperatures. For example, 25 to 100 in steps of 25 gives (99.99 - 25) /
                // 25 = 2.99, truncated to 2, so the count is 4: 25, 50, 75 and 100.
                nTempStepCount += (int)((finalTemp - startingTemperature) / tempIncrement);
            }
            else
            {
                // Need a small offset since the temperature controller might not return the exact temperature we asked for
                finalTemp += 0.01;
                // For a falling run the same count is made with the ends swapped. For example, 100
                // to 25 in steps of 25 gives (100 - 25.01) / 25 = 2.99, truncated to 2, so the
                // count is 4.
                nTempStepCount += (int)((startingTemperature - finalTemp) / tempIncrement);
            }
            return nTempStepCount;
        }

        #endregion
    }
}
