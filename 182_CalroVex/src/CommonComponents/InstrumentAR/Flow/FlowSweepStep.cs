/*
 * Runs one rotational flow sweep step: the controlled torque, stress, angular velocity or shear
 * rate is stepped through log, linear or discrete values, and data is collected either as
 * fixed-time points or as steady-state points. The procedure scalars listed here are registered at
 * set-up, checked before a run, and read back through the parameter properties. The start/end
 * initialisers also store a reference value that ScaleTime uses to stretch or shrink point
 * timings. CollectData builds the sweep handler first and then hands off to a stepped or
 * steady-state point object. While a steady-state point runs, it is held in SteadyStatePoint, so
 * menu commands and termination tests can reach it, and a separate real-time results file is owned
 * and disposed here.
 */
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    using System;
    using System.Collections.Generic;
    using InstrumentARComms;
    using RheologyGeneral;
    using RheologyGeneral.Geometries;
    using CommonStep;
    using General;
    using ResultsHandler;
    using ResultsHandler.InstrumentGeneral;
    using static ResultsHandler.ResultsFile;
    using Utils;

    /// <summary>
    /// Handles rotational FlowSweep step.
    /// </summary>
    internal class FlowSweepStep : FlowStep
    {
        #region Private Fields

        /// <summary>
        /// Extra live variables for a steady-state sweep under torque control: the applied torque
        /// plus steady-state strain and the last and current mean shear rate. RealTimeVariables,
        /// CurrentPointRealTimeVariables, CreateRealTimeResults and
        /// CreateCurrentPointRealTimeScalars all pick this list when Controlling is Torque.
        /// </summary>
        private static readonly Guid[] SteadyStateTorqueVariables = new[] {
            ARVariableConstants.ARSampleTimeLeft,
            ARVariableConstants.ARPointTimeTaken,
            ARVariableConstants.ARAppliedTorque,
            ARVariableConstants.ARSteadyStateStrain,
            ARVariableConstants.ARLastMeanShearRate,
            ARVariableConstants.ARMeanShearRate,
            ARVariableConstants.ARPercentChange
        };

        /// <summary>
        /// Same layout as the torque list, but with applied shear stress, chosen when Controlling
        /// is Stress.
        /// </summary>
        private static readonly Guid[] SteadyStateStressVariables = new[] {
            ARVariableConstants.ARSampleTimeLeft,
            ARVariableConstants.ARPointTimeTaken,
            ARVariableConstants.ARAppliedShearStress,
            ARVariableConstants.ARSteadyStateStrain,
            ARVariableConstants.ARLastMeanShearRate,
            ARVariableConstants.ARMeanShearRate,
            ARVariableConstants.ARPercentChange
        };

        /// <summary>
        /// Under velocity control the list tracks last and current mean shear stress instead of
        /// strain and shear rate, so it has six entries, not seven.
        /// </summary>
        private static readonly Guid[] SteadyStateVelocityVariables = new[] {
            ARVariableConstants.ARSampleTimeLeft,
            ARVariableConstants.ARPointTimeTaken,
            ARVariableConstants.ARAppliedAngularVelocity,
            ARVariableConstants.ARLastMeanShearStress,
            ARVariableConstants.ARMeanShearStress,
            ARVariableConstants.ARPercentChange
        };

        /// <summary>
        /// Shear-rate counterpart of the velocity list, chosen when Controlling is Rate.
        /// </summary>
        private static readonly Guid[] SteadyStateShearRateVariables = new[] {
            ARVariableConstants.ARSampleTimeLeft,
            ARVariableConstants.ARPointTimeTaken,
            ARVariableConstants.ARAppliedShearRate,
            ARVariableConstants.ARLastMeanShearStress,
            ARVariableConstants.ARMeanShearStress,
            ARVariableConstants.ARPercentChange
        };

        /// <summary>
        /// Every procedure scalar this step reads. InitializeParameters adds each one to the
        /// procedure before the base set-up runs, so later GetParameter calls find them.
        /// </summary>
        private static readonly Guid[] ScalarIds = new[] {
            RheologyScalarIds.ProcedureAmplitudeRampType,
            ARScalarIds.ARProcedureFlowControlledVariable,
            RheologyScalarIds.ProcedureTorque,
            RheologyScalarIds.ProcedureEndTorque,
            RheologyScalarIds.ProcedureTorqueIncrement,
            RheologyScalarIds.ProcedureStress,
            RheologyScalarIds.ProcedureEndStress,
            RheologyScalarIds.ProcedureStressIncrement,
            RheologyScalarIds.ProcedureAngularVelocity,
            RheologyScalarIds.ProcedureEndAngularVelocity,
            RheologyScalarIds.ProcedureAngularVelocityIncrement,
            RheologyScalarIds.ProcedureShearRate,
            RheologyScalarIds.ProcedureEndShearRate,
            RheologyScalarIds.ProcedureShearRateIncrement,
            RheologyScalarIds.ProcedureNumberOfPoints,
            RheologyScalarIds.ProcedurePointsPerDecade,
            RheologyScalarIds.ProcedureSteadyStateSensing,
            RheologyScalarIds.ProcedureDelayBeforeMeasure,
            RheologyScalarIds.ProcedureMeasurementTime,
            RheologyScalarIds.ProcedureScaleDelay,
            RheologyScalarIds.ProcedureTimeScalingFactor,
            ARScalarIds.ARProcedureMaxPointTime, 
            RheologyScalarIds.ProcedurePercentTolerance,
            ARScalarIds.ARProcedureConsecutiveWithinTolerance,
            ARScalarIds.ARProcedureMotorMode,
            ARScalarIds.ARProcedureIntegerRotationAveraging,
            RheologyScalarIds.ProcedureSaveWaveform
        };

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowSweepStep"/> class.
        /// </summary>
        /// <param name="stepToRun">The step to run.</param>
        /// <param name="instrumentToUse">The instrument to use.</param>
        /// <exception cref="ArgumentException">Invalid step type</exception>
        public FlowSweepStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // Rejects a procedure whose RampType differs from this class's value of 3, so a
            // procedure meant for another step type cannot be run by this one.
            CheckParameter.ForEquality(stepToRun.RampType, RampType, null);
            // Starts with default data configuration; SendInitialValues switches it to PtAll just
            // before values go to the instrument.
            DataConfiguration = default(DataConfigureSettings);
        }

        /// <summary>
        /// Builds an instance with no procedure or instrument attached.
        /// </summary>
        public FlowSweepStep()
        {
        }

        /// <summary>
        /// Wraps a procedure without an instrument, as used when no run takes place.
        /// </summary>
        public FlowSweepStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        #endregion

        #region Overridden Properties

        /// <summary>
        /// Gets RampType.
        /// </summary>
        /// <value>Ramp Type</value>
        public override int RampType => 3;

        /// <summary>
        /// Gets the maximum amount of time this instance will consume (assuming it completes successfully).
        /// </summary>
        public override double MaxTime => GetActualDuration();

        /// <summary>
        /// Gets the id of the scalar list repeated by this step.
        /// </summary>
        protected override Guid StepRepeatVariableListId => ARScalarIds.ARProcedureFlowRepeatScalarsAmplitude;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the type of the sweep.
        /// </summary>
        /// <value>The type of the sweep.</value>
        public FlowSweepType SweepType => (FlowSweepType)GetIntParameter(RheologyScalarIds.ProcedureAmplitudeRampType);

        /// <summary>
        /// Gets a value indicating whether is log ramp.
        /// </summary>
        /// <value>
        /// <c>true</c> if is log ramp; otherwise, <c>false</c>.
        /// </value>
        public override bool IsLogRamp => SweepType == FlowSweepType.Log;

        /// <summary>
        /// Gets a value indicating whether this instance is discrete sweep.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is discrete sweep; otherwise, <c>false</c>.
        /// </value>
        public bool IsDiscreteSweep => SweepType == FlowSweepType.Discrete;

        /// <summary>
        /// Gets a value indicating whether steady state sensing setting is on.
        /// </summary>
        /// <value>
        /// <c>true</c> if steady state sensing setting is on; otherwise, <c>false</c>.
        /// </value>
        public bool IsSteadyState => GetBoolParameter(RheologyScalarIds.ProcedureSteadyStateSensing);

        /// <summary>
        /// Gets a value indicating whether to use integer rotation averaging setting is set.
        /// </summary>
        /// <value>
        /// <c>true</c> if integer rotation averaging setting is set; otherwise, <c>false</c>.
        /// </value>
        public bool IsIntegerRotationAveraging => GetBoolParameter(ARScalarIds.ARProcedureIntegerRotationAveraging);

        /// <summary>
        /// Gets the delay before measuring.
        /// </summary>
        /// <value>The delay before measure.</value>
        public double DelayBeforeMeasure => GetParameter(RheologyScalarIds.ProcedureDelayBeforeMeasure);

        /// <summary>
        /// Gets the average time.
        /// </summary>
        /// <value>The average time.</value>
        public double AverageTime => GetParameter(RheologyScalarIds.ProcedureMeasurementTime);

        /// <summary>
        /// Gets a value indicating whether to save point data.
        /// </summary>
        public bool DoSavePointData => GetBoolParameter(RheologyScalarIds.ProcedureSaveWaveform);

        /// <summary>
        /// Gets the homogeneity tolerance.
        /// </summary>
        /// <value>The percent tolerance.</value>
        public double PercentTolerance => GetParameter(RheologyScalarIds.ProcedurePercentTolerance);

        /// <summary>
        /// Gets the number of consecutive measurement that pass the homogeneity test.
        /// </summary>
        /// <value>The consecutive within tolerance.</value>
        public int ConsecutiveWithinTolerance => GetIntParameter(ARScalarIds.ARProcedureConsecutiveWithinTolerance);

        /// <summary>
        /// Gets the progress bar max.
        /// </summary>
        /// <value>The progress bar max.</value>
        public override int ProgressBarMax => NumberOfPoints;

        /// <summary>
        /// Gets the progress bar position.
        /// </summary>
        /// <value>The progress bar position.</value>
        public override int ProgressBarPosition => PointsDoneCount;

        /// <summary>
        /// Gets the real time variables.
        /// </summary>
        public override Guid[] RealTimeVariables
        {
            // With steady-state sensing on, the base flow variables are followed by the list that
            // matches the controlled variable. For any other controlled value nothing is appended.
            // With sensing off, the base array is returned unchanged.
            get
            {
                if (IsSteadyState)
                {
                    var extra = new List<Guid>(FlowRealTimeVariables);
                    switch (Controlling)
                    {
                        case ControlledFlowVariable.Torque:
                            extra.AddRange(SteadyStateTorqueVariables);
                            break;
                        case ControlledFlowVariable.Stress:
                            extra.AddRange(SteadyStateStressVariables);
                            break;
                        case ControlledFlowVariable.Velocity:
                            extra.AddRange(SteadyStateVelocityVariables);
                            break;
                        case ControlledFlowVariable.Rate:
                            extra.AddRange(SteadyStateShearRateVariables);
                            break;
                    }

                    return extra.ToArray();
                }

                return FlowRealTimeVariables;
            }
        }

        /// <summary>
        /// Gets the current point real time variables.
        /// </summary>
        public override Guid[] CurrentPointRealTimeVariables
        {
            // Lists only the steady-state variables for the controlled quantity; when sensing is
            // off, or the controlled value matches none of the four cases, the result is an empty
            // array rather than null.
            get
            {
                var vars = new List<Guid>();
                if (IsSteadyState)
                {
                    switch (Controlling)
                    {
                        case ControlledFlowVariable.Torque:
                            vars.AddRange(SteadyStateTorqueVariables);
                            break;
                        case ControlledFlowVariable.Stress:
                            vars.AddRange(SteadyStateStressVariables);
                            break;
                        case ControlledFlowVariable.Velocity:
                            vars.AddRange(SteadyStateVelocityVariables);
                            break;
                        case ControlledFlowVariable.Rate:
                            vars.AddRange(SteadyStateShearRateVariables);
                            break;
                    }
                }

                return vars.ToArray();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the time scale factor will be used.
        /// </summary>
        /// <value>Should the time scale factor be used.</value>
        public bool UseScaleDelay => GetBoolParameter(RheologyScalarIds.ProcedureScaleDelay);

        /// <summary>
        /// Gets the time scale factor.
        /// </summary>
        /// <value>The time scaling factor.</value>
        public double TimeScalingFactor => GetParameter(RheologyScalarIds.ProcedureTimeScalingFactor);

        /// <summary>
        /// Gets or sets reference value for the ramp (used with the time scale factor to modify the time).
        /// </summary>
        /// <value>The reference controlled value.</value>
        public double ReferenceControlledValue { get; set; }

        /// <summary>
        /// Always reports true, whether or not steady-state sensing is on.
        /// </summary>
        public override bool UsesTemporaryRealTimeResultsZone => true;

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets or sets the sweep handler.
        /// </summary>
        /// <value>The sweep handler.</value>
        protected FlowSweepHandler SweepHandler { get; set; }
        #endregion

        #region Private Properties

        /// <summary>
        /// Set only for the length of CollectSteadyStateData and cleared afterwards; the menu,
        /// accept/abandon and termination-test code all depend on it being non-null while a
        /// steady-state point is running.
        /// </summary>
        private SteadyStateFlowPoint SteadyStatePoint { get; set; }

        /// <summary>
        /// Owned by this step once CreateRealTimeResults builds it, and released in Dispose.
        /// </summary>
        private ResultsFileAr RealTimeResultsFile { get; set; }

        /// <summary>
        /// True only when both start and end are below zero, such as -1 to -100. A ramp that
        /// crosses zero does not count as reverse.
        /// </summary>
        private bool IsReverseFlow => DoubleRange.ValueLessThan(ActualStartValue, 0) && 
                                      DoubleRange.ValueLessThan(ActualEndValue, 0);

        /// <summary>
        /// Window time read from a scalar that is not in ScalarIds; CheckContents fills it from the
        /// measurement time when the procedure lacks it.
        /// </summary>
        private double SamplePeriod => GetParameter(RheologyScalarIds.ProcedureStdyStateWindowTime);

        private double MaxPointTime => GetParameter(ARScalarIds.ARProcedureMaxPointTime);

        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// Temperature scalars are added first, then each entry of ScalarIds, and only then does
        /// the base set-up run over the completed scalar list.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            AddTemperatureScalars(procedure);
            foreach (var id in ScalarIds)
            {
                ProcedureStep.AddScalar(procedure, id);
            }

            base.InitializeParameters(procedure, instrument);
        }

        /// <summary>
        /// Gets the time of point.
        /// </summary>
        /// <param name="pointNumber">The point number.</param>
        /// <param name="timeOfLastPoint">The time of last point.</param>
        /// <returns>The time of point.</returns>
        public override double GetTimeOfPoint(int pointNumber, double timeOfLastPoint)
        {
            // With scaling on, both the measurement time and the delay are scaled by the
            // controlled value of this point. SweepHandler must already exist, which CollectData
            // ensures.
            if (UseScaleDelay)
            {
                double controlledValue = SweepHandler.GetPointValue(pointNumber);
                return timeOfLastPoint + ScaleTime(AverageTime, controlledValue) + ScaleTime(DelayBeforeMeasure, controlledValue);
            }

            // With no points, the time stays where it was.
            if (PointCount == 0)
            {
                return timeOfLastPoint;
            }

            // Unscaled case: last point at 10 s, measurement time 5 s and delay 2 s gives 17 s.
            return timeOfLastPoint + AverageTime + DelayBeforeMeasure;
        }

        /// <summary>
        /// Gets step termination value to test.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <returns>Stop value.</returns>
        public override double GetStepTerminationValueToTest(Guid variableId)
        {
            // Delegates to the current steady-state point; stepped sweeps have no such value and
            // return NaN.
            return IsSteadyState ? SteadyStatePoint.GetStepTerminationValueToTest(variableId) : Double.NaN;
        }

        /// <summary>
        /// Gets the point count from the procedure in case of reanalysis and the GUI used in pre-run.
        /// </summary>
        /// <param name="fullDecades">The full Decades.</param>
        /// <returns>
        /// The actual point count.
        /// </returns>
        public override int GetActualPointCount(FullDecade fullDecades)
        {
            // The start, end and increment scalars are chosen by controlled variable. Any value
            // other than Rate, Velocity or Torque falls to the stress scalars.
            int count = 0;
            double startValue;
            double endValue;
            double increment;
            switch (Controlling)
            {
                case ControlledFlowVariable.Rate:
                    startValue = GetParameter(RheologyScalarIds.ProcedureShearRate);
                    endValue = GetParameter(RheologyScalarIds.ProcedureEndShearRate);
                    increment = GetParameter(RheologyScalarIds.ProcedureShearRateIncrement);
                    break;
                case ControlledFlowVariable.Velocity:
                    startValue = GetParameter(RheologyScalarIds.ProcedureAngularVelocity);
                    endValue = GetParameter(RheologyScalarIds.ProcedureEndAngularVelocity);
                    increment = GetParameter(RheologyScalarIds.ProcedureAngularVelocityIncrement);
                    break;
                case ControlledFlowVariable.Torque:
                    startValue = GetParameter(RheologyScalarIds.ProcedureTorque);
                    endValue = GetParameter(RheologyScalarIds.ProcedureEndTorque);
                    increment = GetParameter(RheologyScalarIds.ProcedureTorqueIncrement);
                    break;
                default:
                    startValue = GetParameter(RheologyScalarIds.ProcedureStress);
                    endValue = GetParameter(RheologyScalarIds.ProcedureEndStress);
                    increment = GetParameter(RheologyScalarIds.ProcedureStressIncrement);
                    break;
            }

            // A sweep type other than Log, Linear or Discrete leaves the count at 0.
            switch (SweepType)
            {
                case FlowSweepType.Log:
                    // Log spacing uses magnitudes, so a reverse ramp from -1 to -100 is counted
                    // like 1 to 100.
                    count = BaseRamp.PointCountFromPointsPerDecade(GetIntParameter(RheologyScalarIds.ProcedurePointsPerDecade), Math.Abs(startValue), Math.Abs(endValue), fullDecades);
                    break;
                case FlowSweepType.Linear:
                    // A linear count type of 0 means the count is derived from the increment; any
                    // other value uses the explicit number of points.
                    if (GetIntParameter(RheologyScalarIds.ProcedureLinearPointCountType) == 0)
                    {
                        count = BaseRamp.CountFromIncrement(startValue, endValue, increment);
                    }
                    else
                    {
                        count = GetIntParameter(RheologyScalarIds.ProcedureNumberOfPoints);
                    }

                    break;
                case FlowSweepType.Discrete:
                    // Counts the entries in the discrete list for the controlled variable.
                    count = GetDiscretePointCount();
                    break;
            }

            return count;
        }

        /// <summary>
        /// Gets the amount of actual time this step will take to run (assuming no pause/resumes) in seconds.
        /// </summary>
        /// <returns>
        /// Time in seconds.
        /// </returns>
        public override double GetActualDuration()
        {
            // Steady-state points have no fixed length, so the result stays NaN and MaxTime is NaN
            // too.
            double result = double.NaN;
            int numberOfPoints = PointCount;
            if (!IsSteadyState)
            {
                // Example: 10 points with a 2 s delay and a 5 s measurement time gives 10 × 7 = 70
                // s. Time scaling is not applied here.
                result = numberOfPoints * (DelayBeforeMeasure + AverageTime);
            }

            return result;
        }
        
        /// <summary>
        /// Accept and abandon are enabled only while a steady-state point is in progress. Returning
        /// true marks the item as handled here; other items go to the base class.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            switch (mi.MenuCmd)
            {
                case "PointAccept":
                case "PointAbandon":
                    mi.Enabled = IsSteadyState && SteadyStatePoint != null;
                    return true;
            }

            return base.TweakMenuItem(mi);
        }

        /// <summary>
        /// Routes the accept and abandon commands to private methods that do nothing when no
        /// steady-state point exists. Every other command is handled by the base class.
        /// </summary>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            switch (mi.MenuCmd)
            {
                case "PointAccept":
                    AcceptPoint();
                    return true;
                case "PointAbandon":
                    AbandonPoint();
                    return true;
                default:
                    return base.HandleCmd(mi);
            }
        }

        /// <summary>
        /// Gets the running visible panels.
        /// </summary>
        /// <returns>String containing the visible panels</returns>
        public override List<string> GetRunningVisiblePanels()
        {
            // With steady-state sensing on, the point graph and current-point panels come before
            // the base panels.
            var panels = new List<string>();
            
            if (IsSteadyState)
            {
                panels.Add("PointGraph");
                panels.Add("CurrentPoint");
            }
            
            panels.AddRange(base.GetRunningVisiblePanels());

            return panels;
        }

        /// <summary>
        /// Checks the parameters.
        /// </summary>
        /// <returns>The string that indicates an error or null if parameters are okay.</returns>
        public override string CheckParameters()
        {
            // A disabled step skips all checks and returns null.
            string result = null;

            if (!IsStepDisabled)
            {
                result = base.CheckParameters();

                // The step-specific checks run only if the base checks found no error, so at most
                // one message is produced here.
                if (string.IsNullOrEmpty(result))
                {
                    if (IsLogRamp)
                    {
                        double startValue;
                        double endValue;
                        GetStartAndEndValue(out startValue, out endValue);
                        // Log spacing needs valid start and end values, so these are checked using
                        // the values fetched just before.
                        result = CheckParametersLogRamp(startValue, endValue);
                    }
                    else if (IsDiscreteSweep)
                    {
                        // A discrete sweep with an empty value list would have nothing to run, so
                        // it is reported as an error.
                        int pointCount = GetDiscretePointCount();
                        if (pointCount == 0)
                        {
                            result = InstrumentAR.Properties.Resources.NoDiscreteValues;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each of these four accessors returns the raw scalar, scaled for the given point when
        /// scale delay is on.
        /// </summary>
        public double GetSamplePeriod(int pointNumber)
        {
            return ScaleTimeIfRequired(pointNumber, SamplePeriod);
        }

        public double GetMaxPointTime(int pointNumber)
        {
            return ScaleTimeIfRequired(pointNumber, MaxPointTime);
        }

        public double GetDelayBeforeMeasure(int pointNumber)
        {
            return ScaleTimeIfRequired(pointNumber, DelayBeforeMeasure);
        }

        public double GetAverageTime(int pointNumber)
        {
            return ScaleTimeIfRequired(pointNumber, AverageTime);
        }
        #endregion Public Methods
        #region Protected Methods

        /// <summary>
        /// The end velocity and end torque scalars are recomputed through the flow scalar handler
        /// after base derivation, so the derived values match the rest of the procedure.
        /// </summary>
        protected override void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            base.InitializeDerivedParameters(procedure, instrument);

            var scalarHandler = new FlowStepScalarHandler(instrument.ProcedureScalarHandler);
            
            //  make sure these values are derived for .zpa2/.txt files and for the operator, too.
            scalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureEndAngularVelocity, 0);
            // Same re-derivation for end torque, after end angular velocity.
            scalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureEndTorque, 0);
        }

        /// <summary>
        /// Replaces the base status display with the number-of-points display only.
        /// </summary>
        protected override void InitializeStatusDisplay()
        {
            InitializeNumberOfPointsDisplay();
        }

        /// <summary>
        /// After the base sets the actual start and end, the reference becomes the smaller
        /// magnitude: start -5 and end 100 give 5. Discrete sweeps store 0, which turns off scaling
        /// in ScaleTime.
        /// </summary>
        protected override ActualCommsError InitializeRateStartAndEndValues()
        {
            ActualCommsError result = base.InitializeRateStartAndEndValues();
            ReferenceControlledValue = IsDiscreteSweep ? 0 : Math.Min(Math.Abs(ActualStartValue), Math.Abs(ActualEndValue));
            return result;
        }

        /// <summary>
        /// The same reference rule applied after the stress start and end values are set.
        /// </summary>
        protected override ActualCommsError InitializeStressStartAndEndValues()
        {
            ActualCommsError result = base.InitializeStressStartAndEndValues();
            ReferenceControlledValue = IsDiscreteSweep ? 0 : Math.Min(Math.Abs(ActualStartValue), Math.Abs(ActualEndValue));
            return result;
        }

        /// <summary>
        /// For a reverse ramp the values go through the reverse form of the fix-up, and the outputs
        /// are negated before being stored. Other ramps use the base fix-up.
        /// </summary>
        protected override void FixLogRampValues()
        {
            if (IsReverseFlow)
            {
                FixLogRampValues(ActualStartValue, ActualEndValue, out var startValue, out var endValue, true);
                ActualStartValue = -startValue;
                ActualEndValue = -endValue;
            }
            else
            {
                base.FixLogRampValues();
            }
        }
        
        protected override ActualCommsError SendInitialValues()
        {
            // Sets PtAll before the base sends initial values, so that call uses this
            // configuration.
            DataConfiguration = DataConfigureSettings.PtAll;
            return base.SendInitialValues();
        }

        protected override ActualCommsError StartRamp()
        {
            // flow does not have a nss motor time which is started in this routine; so nothing to do here
            return ActualCommsError.NoError;
        }

        protected override ActualCommsError AbortRamp()
        {
            // flow does not have a nss motor time which is stopped in this routine; so nothing to do here
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// The sweep handler must be built first, because both collection paths and the
        /// time-scaling methods read point values from it.
        /// </summary>
        protected override ActualCommsError CollectData()
        {
            CreateSweepHandler();
            DataCollectionStarted = true;
            return IsSteadyState ? CollectSteadyStateData() : CollectSteppedData();
        }

        /// <summary>
        /// The default flags value has no flags set, so steady-state velocity results are stored
        /// without any check flag.
        /// </summary>
        protected override ResultsValueStoredFlags CheckVelocityResultValue(double velocity)
        {
            // ignore velocity check for steady state flow to avoid faulting parallel plate
            // small velocities do not have a reverse flag applied to them
            return IsSteadyState ? default(ResultsValueStoredFlags) : base.CheckVelocityResultValue(velocity);
        }

        protected override ResultsValueStoredFlags CheckTorqueResultValue(double torque)
        {
            // ignore torque check for steady state flow to avoid faulting parallel plate
            // small torque values do not have a reverse flag applied to them
            return IsSteadyState ? default(ResultsValueStoredFlags) : base.CheckTorqueResultValue(torque);
        }

        protected override double GetMinimumVelocity()
        {
            // small velocities do not have a reverse flag applied to them
            return IsSteadyState ? 0.0 : base.GetMinimumVelocity();
        }

        /// <summary>
        /// Steady-state runs get a separate in-memory results file with one SteadyFlow zone. Its
        /// matrix holds the controlled variable's steady-state variables and has the calculator
        /// switched on. Other runs use the base real-time results.
        /// </summary>
        protected override void CreateRealTimeResults()
        {
            if (IsSteadyState)
            {
                var rtResultsFile = new ResultsFileAr(true);

                // Add a clone of the existing geometry (if there is one) to the real time results file
                var clonableGeometry = Results.File.Geometry as ICloneable;
                // Only a geometry that implements ICloneable is copied, and the clone is used, not
                // the live results geometry. Without one, the file has no geometry set.
                if (clonableGeometry != null)
                {
                    rtResultsFile.SetGeometry(clonableGeometry.Clone() as IGeometry);
                }

                // Combines the default variables with time and named variables for the new zone.
                const ResultsFile.AddDefaultVariables AddMandatoryVariables = global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.Default | global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.AddTimeAndNamedVariables;
                IResultsZone rtZone = rtResultsFile.AddZone(InstrumentGeneral.ProcedureType.SteadyFlow, AddMandatoryVariables, FromExperiment.Default, false, false, false, false);

                rtZone.RampType = RampType;
                rtZone.Matrix.CalculatorActive = true;
                switch (Controlling)
                {
                    case ControlledFlowVariable.Torque:
                        AddVariablesToMatrix(rtZone.Matrix, SteadyStateTorqueVariables);
                        break;
                    case ControlledFlowVariable.Stress:
                        AddVariablesToMatrix(rtZone.Matrix, SteadyStateStressVariables);
                        break;
                    case ControlledFlowVariable.Velocity:
                        AddVariablesToMatrix(rtZone.Matrix, SteadyStateVelocityVariables);
                        break;
                    case ControlledFlowVariable.Rate:
                        AddVariablesToMatrix(rtZone.Matrix, SteadyStateShearRateVariables);
                        break;
                }
                
                // Adds one point, so the matrix has a row before any data arrives.
                rtZone.Matrix.AddPoint();

                // The zone is exposed to the base class, and the file is kept so that Dispose can
                // release it.
                RealTimeResultsZone = rtZone;
                RealTimeResultsFile = rtResultsFile;
            }
            else
            {
                base.CreateRealTimeResults();
            }
        }

        protected override void CreateCurrentPointRealTimeScalars()
        {
            // Adds the controlled variable's steady-state variables after the base scalars,
            // whether or not sensing is on.
            base.CreateCurrentPointRealTimeScalars();
            switch (Controlling)
            {
                case ControlledFlowVariable.Torque:
                    AddVariablesToRealTimeScalars(SteadyStateTorqueVariables);
                    break;
                case ControlledFlowVariable.Stress:
                    AddVariablesToRealTimeScalars(SteadyStateStressVariables);
                    break;
                case ControlledFlowVariable.Velocity:
                    AddVariablesToRealTimeScalars(SteadyStateVelocityVariables);
                    break;
                case ControlledFlowVariable.Rate:
                    AddVariablesToRealTimeScalars(SteadyStateShearRateVariables);
                    break;
            }
        }

        #endregion

        #region IDisposable
        /// <summary>
        /// Releases the real-time file only on explicit disposal, then clears the reference so a
        /// second call skips it. The base cleanup follows.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (RealTimeResultsFile != null)
                {
                    RealTimeResultsFile.Dispose();
                    RealTimeResultsFile = null;
                }
            }

            base.Dispose(disposing);
        }
        #endregion IDisposable

        #region Override Methods

        /// <summary>
        /// The torque check on the end torque and end stress scalars is added to whatever the base
        /// check returned, rather than replacing it.
        /// </summary>
        protected override string CheckControlledStressParameters()
        {
            string result = base.CheckControlledStressParameters();
            return StepParameterChecker
                   .AppendErrorVariable(result, StepParameterChecker.CheckTorqueValue(GetControlledTorqueIndex(), 
                                                                                        RheologyScalarIds.ProcedureEndTorque, 
                                                                                        RheologyScalarIds.ProcedureEndStress, 
                                                                                        this));
        }

        protected override string GetTriobologyGeometryVelocityWarning()
        {
            // The warning applies only when an instrument is present, its geometry is tribology,
            // and angular velocity is controlled. In every other case the result is an empty
            // string.
            if (Instrument != null && Instrument.CurrentGeometry is TribologyGeometry && Controlling == ControlledFlowVariable.Velocity)
            {

                // Read straight from the scalar pool, not through GetParameter, and compared as
                // they are stored.
                double endAngularVelocity = ((SuperValue)Scalars[RheologyScalarIds.ProcedureEndAngularVelocity]).GetDouble();
                double angularVelocity = ((SuperValue)Scalars[RheologyScalarIds.ProcedureAngularVelocity]).GetDouble();
                const int MaximumTriobologyAngularVelocity = 50;

                // from IM-793, If either is bigger than 50 rad/s, then give the warning message
                if (endAngularVelocity > MaximumTriobologyAngularVelocity || angularVelocity > MaximumTriobologyAngularVelocity)
                {
                    return InstrumentAR.Properties.Resources.TriobologyGeometryVelocityWarning;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Like the stress check, this adds the velocity check on the end angular velocity and end
        /// shear rate scalars to the base result.
        /// </summary>
        protected override string CheckControlledRateParameters()
        {
            string result = base.CheckControlledRateParameters();

            return StepParameterChecker.AppendErrorVariable(result, StepParameterChecker.CheckVelocityValue(GetControlledVelocityIndex(),
                                                                                                             RheologyScalarIds.ProcedureEndAngularVelocity,
                                                                                                             RheologyScalarIds.ProcedureEndShearRate,
                                                                                                             this));
        }

        /// <summary>
        /// Runs inside a transaction on the step. After the base checks, a procedure without a
        /// steady-state window time gets it set from its measurement time.
        /// </summary>
        internal override void CheckContents(IProcedure step, ArInstrument instrument, IGeometry geometry)
        {
            using (var autoTran = Transaction.On(step))
            {
                base.CheckContents(step, instrument, geometry);
                ScalarPool scalars = step.ScalarPool;
                if (!scalars.ContainsScalar(RheologyScalarIds.ProcedureStdyStateWindowTime))
                {
                    ((SuperValue)scalars[RheologyScalarIds.ProcedureStdyStateWindowTime]).SetValue(((SuperValue)scalars[RheologyScalarIds.ProcedureMeasurementTime]).GetDouble());
                }
            }
        }
        #endregion Override Methods

        #region Private Methods

        private static void AddVariablesToMatrix(ResultsMatrix matrix, IEnumerable<Guid> variableIds)
        {
            foreach (var variableId in variableIds)
            {
                matrix.AddVariable(variableId);
            }
        }

        /// <summary>
        /// Scales by (reference / |controlled|) raised to TimeScalingFactor, with a floor of 1 s.
        /// Example: reference 10, controlled -100, factor 0.5 and time 30 give 0.1^0.5 ≈ 0.316, so
        /// about 9.49 s; a time of 2 would give 0.63, which is raised to 1.0. A zero reference, a
        /// zero controlled value or a time of zero or less returns the time unchanged.
        /// </summary>
        private double ScaleTime(double time, double controlledValue)
        {
            var result = time;
            if (!DoubleRange.IsValueZero(ReferenceControlledValue) &&
                !DoubleRange.IsValueZero(controlledValue) &&
                time > 0)
            {
                double valueRatio = ReferenceControlledValue / Math.Abs(controlledValue);
                double valuePow = Math.Pow(valueRatio, TimeScalingFactor);
                result *= valuePow;
                if (result < 1.0)
                {
                    result = 1.0;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the sweep handler based on type of sweep for the controlled variable.
        /// </summary>
        protected void CreateSweepHandler()
        {
            // Stress control gets the stress sweep handler; every other controlled variable uses
            // the rate handler.
            if (ControllingStress)
            {
                SweepHandler = new FlowStressSweep(this);
            }
            else
            {
                SweepHandler = new FlowRateSweep(this);
            }
        }

        private ActualCommsError CollectSteppedData()
        {
            // A new stepped point sends its initial values first; if that fails, collection does
            // not start and the error is returned.
            var point = new SteppedFlowPoint(SweepHandler, this);
            ActualCommsError ret = point.SendInitialValues();
            return ret.IsNoError ? CollectData(point) : ret;
        }

        private ActualCommsError CollectSteadyStateData()
        {
            // Stored in the property so menu commands and termination tests can reach it during
            // collection.
            SteadyStatePoint = new SteadyStateFlowPoint(SweepHandler, this);
            ActualCommsError ret = SteadyStatePoint.SendInitialValues();
            if (ret.IsNoError)
            {
                ret = CollectData(SteadyStatePoint);
            }

            // Cleared after collection whatever the outcome, which turns the accept and abandon
            // menu items off again.
            SteadyStatePoint = null;
            return ret;
        }

        private int GetDiscretePointCount()
        {
            // A controlled value outside the four cases gives 0, which CheckParameters reports as
            // an empty discrete list.
            int count = 0;
            switch (Controlling)
            {
                case ControlledFlowVariable.Torque:
                    count = GetParameterCount(RheologyScalarIds.ProcedureDiscreteTorques);
                    break;
                case ControlledFlowVariable.Stress:
                    count = GetParameterCount(RheologyScalarIds.ProcedureDiscreteStresses);
                    break;
                case ControlledFlowVariable.Velocity:
                    count = GetParameterCount(RheologyScalarIds.ProcedureDiscreteAngularVelocities);
                    break;
                case ControlledFlowVariable.Rate:
                    count = GetParameterCount(RheologyScalarIds.ProcedureDiscreteShearRates);
                    break;
                default:
                    break;
            }

            return count;
        }

        /// <summary>
        /// Does nothing when no steady-state point is active.
        /// </summary>
        private void AcceptPoint()
        {
            if (SteadyStatePoint != null)
            {
                SteadyStatePoint.AcceptPoint();
            }
        }

        /// <summary>
        /// Does nothing when no steady-state point is active.
        /// </summary>
        private void AbandonPoint()
        {
            if (SteadyStatePoint != null)
            {
                SteadyStatePoint.AbandonPoint();
            }
        }

        /// <summary>
        /// Adds to the collection held by the base class, after the base entries.
        /// </summary>
        private void AddVariablesToRealTimeScalars(IEnumerable<Guid> variableIds)
        {
            foreach (var variableId in variableIds)
            {
                CurrentPointRealTimeScalars.Add(variableId);
            }
        }

        /// <summary>
        /// Scales the time if required.
        /// </summary>
        /// <param name="pointNumber">The point number.</param>
        /// <param name="time">The time.</param>
        /// <returns>Time depending on UseScaleDelay flag.</returns>
        private double ScaleTimeIfRequired(int pointNumber, double time)
        {
            // The per-point controlled value is taken from SweepHandler, so this needs CollectData
            // to have built the handler when scale delay is on.
            if (UseScaleDelay)
            {
                double controlledValue = SweepHandler.GetPointValue(pointNumber);
                return ScaleTime(time, controlledValue);
            }

            return time;
        }

        #endregion
    }
}
