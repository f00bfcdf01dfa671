namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    #region Using Directives

    using CalroVex.CommonComponents.Analysis;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.Text;
    using System.Threading;
    using CalroVex.CommonComponents.ApplicationSupport;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR.Accessories;
    using CalroVex.CommonComponents.InstrumentAR.Communications;
    using CalroVex.CommonComponents.InstrumentAR.Properties;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.RheologyGeneral.Geometries;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.InstrumentARComms;
    using CalroVex.VideoCapture;
    using CalroVex.Utils;

    #endregion // Using Directives

    /// <summary>
    /// A procedure step that can be performed on <see cref="ArInstrument"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Set by base class.")]
    internal abstract class ProcedureStep : IDisposable, ICmdConsumer, IProcedureStep, IScalarAccessor, ITimeLeftSupport
    {
        #region Fields

        private readonly ArInstrument instrument;
        private readonly ScalarPool statusScalars;
        private StepTerminationChecker terminationChecker;
        private readonly IProcedure step;
        private IResultsZone realTimeResults;
        private DateTime stepStartTime;
        private DateTime timeLastImageStored;
        private int pointsDoneCount;
        private DataConfigureSettings dataConfiguration;
        private readonly List<IResultsZone> zones = new List<IResultsZone>();

        #endregion Fields
        #region Abstract Members

        /// <summary>
        /// Gets the procedure type of this step.
        /// </summary>
        public abstract ProcedureType ProcedureType { get; }

        /// <summary>
        /// Gets the ramp type stored with the results of this step.
        /// </summary>
        public abstract int RampType { get; }

        /// <summary>
        /// Gets the IDs of the variables supplied for real time output.
        /// </summary>
        public abstract Guid[] RealTimeVariables { get; }

        /// <summary>
        /// Initializes the parameters of the specified procedure for the instrument.
        /// </summary>
        /// <param name="procedure">Procedure.</param>
        /// <param name="instrument">Instrument.</param>
        public abstract void InitializeParameters(IProcedure procedure, ArInstrument instrument);

        /// <summary>
        /// Gets the actual number of points performed by this step.
        /// </summary>
        /// <param name="fullDecades">Whether to count full decades.</param>
        /// <returns>Actual number of points.</returns>
        public abstract int GetActualPointCount(FullDecade fullDecades);

        /// <summary>
        /// Initializes the parameters of this step for a run.
        /// </summary>
        /// <returns>Comms error.</returns>
        protected abstract ActualCommsError InitializeParametersForRun();

        /// <summary>
        /// Sends the initial values of this step to the instrument.
        /// </summary>
        /// <returns>Comms error.</returns>
        protected abstract ActualCommsError SendInitialValues();

        /// <summary>
        /// Performs the actual work of this step.
        /// </summary>
        /// <returns>Comms error.</returns>
        protected abstract ActualCommsError PerformStep();

        /// <summary>
        /// Gets the required temperature of this step.
        /// </summary>
        /// <returns>Comms reply holding the required temperature.</returns>
        protected abstract CommsReply<double> GetRequiredTemperature();

        /// <summary>
        /// Gets the maximum temperature of this step.
        /// </summary>
        /// <returns>Maximum temperature.</returns>
        public abstract double GetMaxTemperature();

        #endregion Abstract Members
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcedureStep"/> class.
        /// </summary>
        /// <param name="stepToRun">The step to run.</param>
        protected ProcedureStep(IProcedure stepToRun, ArInstrument instrumentToUse)
        {
            CheckParameter.ForNull(stepToRun);
            CheckParameter.ForNull(instrumentToUse);

            this.step = (IProcedure)stepToRun.Clone();
            this.step.ScalarPool.MainBucket.Id = stepToRun.Id;
            this.instrument = instrumentToUse;
            this.Accessories = this.Instrument.Accessories as ArAccessories;

            this.statusScalars = this.Instrument.StatusScalarPool;
            this.GapValue = GapValue.InvalidGap;
            this.ResultsFile = Instrument.Results;

            this.terminationChecker = new StepTerminationChecker(this);

            this.IsFirstRepeat = true;
            this.DiagnosticSignals = instrumentToUse.TemperatureControlInternal.AvailableDiagnosticSignals;
        }

        /// <summary>
        /// An alternate constructor to support Unit Testing.
        /// </summary>
        protected ProcedureStep()
        { }

        /// <summary>
        /// A Ctor to support Unit Testing code that needs to provide a mock implementation of the step to run.
        /// </summary>
        /// <param name="stepToRun">The mock implementation of the Step to be run.</param>
        protected ProcedureStep(IProcedure stepToRun)
        {
            CheckParameter.ForNull(stepToRun);
            this.step = (IProcedure)stepToRun.Clone();
        }

        #endregion Construction
        #region Events

        /// <summary>
        /// An event that is raised when <see cref="step"/> has terminated.
        /// </summary>
        public event EventHandler StepEnded;

        /// <summary>
        /// An event that is raised when <see cref="ResultsZones"/> gets a new zone added.
        /// </summary>
        public event EventHandler ZoneAdded;

        /// <summary>
        /// An event that is raised when the ramp (or wait if no ramp) has started.
        /// The argument is how long after the start of the test this was.
        /// </summary>
        public event EventHandler<RampStartedEventArgs> RampStarted;

        #endregion Events
        #region Interface

        /// <summary>
        /// Gets the corresponding procedure.
        /// </summary>
        public IProcedure Step
        {
            get { return this.step; }
        }

        /// <summary>
        /// Gets the instrument.
        /// </summary>
        public ArInstrument Instrument
        {
            get { return this.instrument; }
        }

        /// <summary>
        /// Gets the frequently used results file for this step.
        /// </summary>
        public IResultsFile ResultsFile { get; set; }

        /// <summary>
        /// Gets a value indicating wether a step needs to be aborted.
        /// </summary>
        public bool RequireAbortStep
        {
            get
            {
                return this.Instrument.UserAborted;
            }
        }

        /// <summary>
        /// Gets the number of results zones associated with the <see cref="IProcedureStep"/>.
        /// </summary>
        public int ResultsCount
        {
            get
            {
                return this.zones.Count;
            }
        }

        /// <summary>
        /// Gets the first results matrix associated with this <see cref="IProcedureStep"/> object.
        /// This should not be used for steps that define multiple zones.
        /// </summary>
        public ResultsMatrix Results
        {
            get
            {
                return this.zones.Count > 0 ? this.zones[0].Matrix : null;
            }
        }

        /// <summary>
        /// Gets the last results matrix associated with this <see cref="IProcedureStep"/> object.
        /// Typically results will only contain one matrix and this will refer to that first matrix.
        /// If more results are present it will return the last matrix added to the list.
        /// </summary>
        public ResultsMatrix LastResults
        {
            get
            {
                return this.zones.Count > 0 ? this.zones[this.zones.Count - 1].Matrix : null;
            }
        }

        /// <summary>
        /// Gets the first results zone associated with this <see cref="IProcedureStep"/> object.
        /// This should not be used for steps that define multiple zones.
        /// </summary>
        public IResultsZone ResultsZone
        {
            get
            {
                return this.zones.Count > 0 ? this.zones[0] : null;
            }
        }

        /// <summary>
        /// Gets the last results matrix associated with this <see cref="IProcedureStep"/> object.
        /// Typically results will only contain one matrix and this will refer to that first matrix.
        /// If more results are present it will return the last matrix added to the list.
        /// </summary>
        public IResultsZone LastResultsZone
        {
            get
            {
                return this.zones.Count > 0 ? this.zones[this.zones.Count - 1] : null;
            }
        }
        /// <summary>
        /// Gets and sets the results matrix associated with the <see cref="IProcedureStep"/> object used for real
        /// time output.By default this is the same matrix as used for storage(<see cref="ResultsZone"/>).
        /// </summary>
        public IResultsZone RealTimeResultsZone
        {
            get
            {
                if (realTimeResults != null)
                {
                    return realTimeResults;
                }
                else return ResultsZone;
            }
            protected set { realTimeResults = value; }
        }

        /// <summary>
        /// Gets a reference to the scalar bucket of this <see cref="IProcedureStep"/> object.
        /// </summary>
        public ScalarBucket Scalars
        {
            get
            {
                if (step != null)
                {
                    return step.ScalarPool.MainBucket;
                }
                else // For unit tests..
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// It is not always possible to switch between using real and routine methods
        /// mid-step due to the manner in which the data is returned. The base class
        /// implementation returns false, denoting that the routine methods will be
        /// used.
        /// </summary>
        public virtual bool UsesTemporaryRealTimeResultsZone
        {
            get { return false; }
        }

        /// <summary>
        /// Gets and sets the number of points completed by this step.
        /// </summary>
        public int PointsDoneCount
        {
            get { return this.pointsDoneCount; }
            protected set
            {
                this.pointsDoneCount = value;
                using (Transaction write = Transaction.On(this.StatusScalars))
                {
                    this.StatusPointNumber = value;
                    int pointsLeft = this.NumberOfPoints - value;

                    if (pointsLeft < 0)
                    {
                        pointsLeft = 0;
                    }
                    this.StatusPointsLeft = pointsLeft;
                }
            }
        }

        /// <summary>
        /// Gets and sets the number of points that are required to be completed by this step.
        /// </summary>
        public int NumberOfPoints
        {
            get
            {
                return this.StatusNumberOfPoints;
            }

            set
            {
                using (Transaction write = Transaction.On(this.StatusScalars))
                {
                    this.StatusNumberOfPoints = value;
                }
            }
        }

        /// <summary>
        /// Gets the maximum value of the progress bar.
        /// </summary>
        public virtual int ProgressBarMax
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the position of the progress bar.
        /// </summary>
        public virtual int ProgressBarPosition
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets/Sets text to display on progress bar
        /// </summary>
        public string StatusText1
        {
            get
            {
                return this.statusScalars[ScalarIds.StatusText1].GetString();
            }
            set
            {
                this.statusScalars[ScalarIds.StatusText1].SetValue(value);
            }
        }

        /// <summary>
        /// Gets/Sets type of progresst to display
        /// </summary>
        public StatusControlDisplayItems StatusDisplay
        {
            get
            {
                return (StatusControlDisplayItems)this.statusScalars[ScalarIds.StatusWhatToDisplay].GetInt();
            }
            set
            {
                using (Transaction write = Transaction.On(this.statusScalars))
                {
                    this.statusScalars[ScalarIds.StatusWhatToDisplay].SetNumericValue((int)value);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the Time Left to display on the progess bar
        /// </summary>
        public int StatusTimeLeft
        {
            get
            {
                return this.statusScalars[ScalarIds.StatusTimeLeft].GetInt();
            }
            set
            {
                this.statusScalars[ScalarIds.StatusTimeLeft].SetValue(value > 0 ? value : 0);
            }
        }

        /// <summary>
        /// Gets/Sets the total time elapsed
        /// </summary>
        public int StatusTimeTaken
        {
            get
            {
                return this.statusScalars[ScalarIds.StatusTimeTaken].GetInt(0);
            }
            set
            {
                this.statusScalars[ScalarIds.StatusTimeTaken].SetValue(0, value);
            }
        }

        /// <summary>
        /// Gets/Sets the total amount of time the step will take
        /// </summary>
        public int StatusTotalTime
        {
            get
            {
                return this.statusScalars[ScalarIds.StatusTimeTaken].GetInt(1);
            }
            set
            {
                this.statusScalars[ScalarIds.StatusTimeTaken].SetValue(1, value);
            }
        }

        /// <summary>
        /// Gets the zones used to store output of this <see cref="IProcedureStep"/> object.
        /// This property should be used to get "Results" for Steps that can record several
        /// matrixes. An example is "GapSweep", which records a matrix at each gap.
        /// </summary>
        public ReadOnlyCollection<IResultsZone> ResultsZones
        {
            get
            {
                return new ReadOnlyCollection<IResultsZone>(this.zones);
            }
        }

        /// <summary>
        /// Gets or sets the start temperature of this <see cref="IProcedureStep"/> step.
        /// </summary>
        public double StartTemperature
        {
            get { return this.GetParameter(RheologyScalarIds.ProcedureTemperature); }
            set { this.SetParameter(RheologyScalarIds.ProcedureTemperature, value); }
        }

        /// <summary>
        /// Gets or sets the end temperature of this <see cref="IProcedureStep"/> step.
        /// </summary>
        public double EndTemperature
        {
            get { return this.GetParameter(RheologyScalarIds.ProcedureEndTemperature); }
            set { this.SetParameter(RheologyScalarIds.ProcedureEndTemperature, value); }
        }

        /// <summary>
        /// Gets the next temperature to which the temperature control command should be configured
        /// for <see cref="IProcedureStep"/> steps that ramp temperature.
        /// </summary>
        /// <value>The next temperature.</value>
        public virtual double NextTemperature
        {
            get { return double.NaN; }
        }

        /// <summary>
        /// Gets or sets a Boolean value that controls the procedure step's use of the method Temperature Wait For Value.
        /// </summary>
        public bool DoWaitForTemperature
        {
            get { return this.GetBoolParameter(RheologyScalarIds.ProcedureWaitForTemperature); }
            set { this.SetBoolParameter(RheologyScalarIds.ProcedureWaitForTemperature, value); }
        }

        /// <summary>
        /// Gets or sets the soak time, in seconds, for <see cref="IProcedureStep"/> steps.
        /// This property corresponds to the <see cref="RheologyScalarIds.ProcedureEquilibrationTime"/> scalar.
        /// </summary>
        public int SoakTime
        {
            get { return this.GetIntParameter(RheologyScalarIds.ProcedureEquilibrationTime); }
            set { this.SetIntParameter(RheologyScalarIds.ProcedureEquilibrationTime, value); }
        }

        /// <summary>
        /// Gets the soak time at the end of the step, in seconds, for <see cref="IProcedureStep"/> steps.
        /// This property corresponds to the <see cref="RheologyScalarIds.ProcedureEquilibrationTimeAtEnd"/> scalar.
        /// </summary>
        public int SoakTimeAtEnd
        {
            get { return this.GetIntParameter(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd); }
        }

        /// <summary>
        /// Returns whether Step Terrermination based upon a bouuds check is enabled.
        /// </summary>
        public virtual bool StepTerminationBoundsCheckEnabled
        {
            get { return this.GetBoolParameter(RheologyScalarIds.ProcedureTerminationComparisonEnabled); }
        }

        /// <summary>
        /// Returns the comparison type for bounds checking
        /// </summary>
        public StepTerminationBoundsCheckType StepTerminationBoundsCheckType
        {
            get { return (StepTerminationBoundsCheckType)this.GetIntParameter(RheologyScalarIds.ProcedureTerminationComparisonType); }
        }

        /// <summary>
        /// Returns the variable to use for bounds checking.
        /// </summary>
        public virtual Guid StepTerminationBoundsCheckVariableId
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Returns the value for the ends test to be used for bounds checking.
        /// </summary>
        public virtual double StepTerminationBoundsCheckValue
        {
            get { return this.GetParameter(RheologyScalarIds.ProcedureTerminationComparisonValue); }
        }

        /// <summary>
        /// Returns whether Step Terrermination based upon a equilibrium is enabled.
        /// </summary>
        public virtual bool StepTerminationEquilibriumEnabled
        {
            get { return this.GetBoolParameter(RheologyScalarIds.ProcedureTerminationEquilibriumEnabled); }
        }

        /// <summary>
        /// Returns the variable to use for equilibrium.
        /// </summary>
        public virtual Guid StepTerminationEquilibriumVariableId
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Returns the percent tolerance for equilibrium termination.
        /// </summary>
        public virtual double StepTerminationPercentTolerance
        {
            get { return this.GetParameter(RheologyScalarIds.ProcedureTerminationEquilibriumTolerance); }
        }

        /// <summary>
        /// Returns the number of consecutive readings within the percent tolerance for equilibrium termination.
        /// </summary>
        public virtual int StepTerminationConsecutiveWithin
        {
            get { return this.GetIntParameter(RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin); }
        }

        /// <summary>
        /// Gets the time at which the step started
        /// </summary>
        public DateTime StepStartTime
        {
            get { return this.stepStartTime; }
        }

        /// <summary>
        /// Gets the start time of the test run.
        /// </summary>
        public DateTime TestStartTime
        {
            get { return this.instrument.TestStartTime; }
        }

        /// <summary>
        /// Returns whether the step has ended.
        /// </summary>
        public bool HasStepEnded
        {
            get { return this.terminationChecker.TerminationReason != StepTerminationReason.Not; }
        }

        /// <summary>
        /// Returns the requested run time max time override.
        /// </summary>
        public virtual double MaxTime
        {
            get { return 0.0;  }
        }

        /// <summary>
        /// Gets/sets the TerminationReason.
        /// </summary>
        public StepTerminationReason TerminationReason
        {
            get { return this.terminationChecker.TerminationReason; }
            protected set { this.terminationChecker.TerminationReason = value; }
        }

        /// <summary>
        /// Gets any associated <see cref="ActualCommsError"/> that caused the current
        /// value of <see cref="TerminationReason"/>.
        /// </summary>
        /// <value>The termination reason actual comms error.</value>
        public ActualCommsError? TerminationReasonActualCommsError { get; protected set; }

        /// <summary>
        /// Gets the last comms error associated with the current step execution, if valid.
        /// Valid in the context of found for any aborted steps that could trigger the auto abort timer
        /// to stop.
        /// </summary>
        public ActualCommsError StepCommsError { get; protected set; }

        /// <summary>
        /// Gets an array of IDs of variables that the step supplies to the
        /// instrument while it is running for real time output.
        /// </summary>
        public virtual Guid[] CurrentPointRealTimeVariables
        {
            get
            {
                // Don't supply any by default
                return new Guid[0];
            }
        }

        /// <summary>
        /// Gets the gap taken from the last reading of <see cref="Perform"/>.
        /// </summary>
        public GapValue GapValue { get; protected set; }

        /// <summary>
        /// Gets whether a step is a conditioning step.
        /// </summary>
        public virtual bool IsConditioningStep
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the Ar Sampling Rate type for this prodedure step.
        /// </summary>
        public ArSamplingRateType ArSamplingRateType
        {
            get
            {
                return (ArSamplingRateType)GetIntParameter(ARScalarIds.ARProcedureSamplingRateType);
            }
            set
            {
                SetIntParameter(ARScalarIds.ARProcedureSamplingRateType, (int)value);
            }
        }

        /// <summary>
        /// Gets or sets the Common Sampling Rate type for this prodedure step.
        /// </summary>
        public CommonSamplingRateType CommonSamplingRateType
        {
            get
            {
                return (CommonSamplingRateType)GetIntParameter(RheologyScalarIds.ProcedureSamplingRateType);
            }
            set
            {
                SetIntParameter(RheologyScalarIds.ProcedureSamplingRateType, (int)value);
            }
        }

        /// <summary>
        /// Gets or sets the number of seconds per sample for this step performed on an AR Instrument.
        /// </summary>
        public double ArSecondsPerSample
        {
            get { return this.GetParameter(ARScalarIds.ARProcedureSecondsPerSample); }
            set { this.SetParameter(ARScalarIds.ARProcedureSecondsPerSample, value); }
        }

        /// <summary>
        /// Gets or sets the number of seconds per sample for this step performed on an AR Instrument.
        /// </summary>
        public double CommonSecondsPerSample
        {
            get { return this.GetParameter(RheologyScalarIds.ProcedureSecondsPerSample); }
            set { this.SetParameter(RheologyScalarIds.ProcedureSecondsPerSample, value); }
        }

        /// <summary>
        /// Gets an or sets theNumber of samples per second for this step.
        /// </summary>
        public double CommonSamplesPerSecond
        {
            get { return this.GetParameter(RheologyScalarIds.ProcedureSamplesPerSecond); }
            set { this.SetParameter(RheologyScalarIds.ProcedureSamplesPerSecond, value); }
        }

        /// <summary>
        /// Gets or sets the Number of sample points for this step.
        /// </summary>
        public int SamplePoints
        {
            get { return this.GetIntParameter(RheologyScalarIds.ProcedureSamplePoints); }
        }

        /// <summary>
        /// Gets the total time for the step.
        /// </summary>
        public double Duration
        {
            get { return this.GetParameter(RheologyScalarIds.ProcedureTotalTime); }
        }

        /// <summary>
        /// Gets the name of a procedure.
        /// </summary>
        public string Name
        {
            get
            {
                using (Transaction.On(this.Step))
                {
                    return this.Step.Name;
                }
            }
        }

        /// <summary>
        /// Used by unit tests to enforce a failure of the instrument.
        /// </summary>
        public ActualCommsError InjectedCommsError { get; set; }

        /// <summary>
        /// Gets or sets the Ar Instrument Run Trail that may influence what this step performs.
        /// </summary>
        public ArInstrumentRunTrail RunTrail { get; set; }

        /// <summary>
        /// Gets the accessories needed for this step.
        /// </summary>
        public ArAccessories Accessories { get; private set; }

        /// <summary>
        /// Gets and sets the data configuration needed for this step.
        /// </summary>
        public DataConfigureSettings DataConfiguration
        {
            get
            {
                return this.dataConfiguration;
            }
            set
            {
                this.dataConfiguration = value;
                this.ExtendedDataConfiguration = GetDataConfigurationSettings(value);
            }
        }

        /// <summary>
        /// Contains the results of calling <see cref="GetDataConfigurationSettings"/>fo DataConfiguration.
        /// </summary>
        public DataConfigureSettings ExtendedDataConfiguration { get; set; }

        /// <summary>
        /// Returns the a <see cref="DataConfigureSettings"/> setting that is needed to support accessory
        /// data but does not include any Diagnostic Signals.
        /// </summary>
        public DataConfigureSettings AccessoryDataConfigurationOnly
        {
            get { return GetDataConfigurationSettings(DataConfigureSettings.None); }
        }

        /// <summary>
        /// Gets the <see cref="DataConfigureSettings"/> setting that is needed to support diagnostic
        /// signals only or none.
        /// </summary>
        public DataConfigureSettings DiagnosticDataConfigurationOnly
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether system configures data for this step without first
        /// suspending running user-configured background signals.
        /// </summary>
        public bool BackgroundIsSuspended { get; set; }

        //
        // Ar Procedures only
        //
        /// <summary>
        /// Whether step repear is allowed or not.
        /// </summary>
        public virtual bool AllowStepRepeat
        {
            get { return false; }
        }

        /// <summary>
        /// Returns whether the step repeat is enabled.
        /// </summary>
        public bool StepRepeatEnabled
        {
            get { return this.GetBoolParameter(RheologyScalarIds.ProcedureStepRepeatOn); }
        }

        /// <summary>
        /// Gets the step repeat count.
        /// </summary>
        public int StepRepeatCount
        {
            get { return this.GetIntParameter(RheologyScalarIds.ProcedureStepRepeatCnt); }
        }

        /// <summary>
        /// Gets the step repeat operator.
        /// </summary>
        public StepRepeatOperator StepRepeatOperatorType
        {
            get { return (StepRepeatOperator)this.GetIntParameter(RheologyScalarIds.TartProcRepeatOpType); }
        }

        /// <summary>
        /// Gets the step repeat operator value.
        /// </summary>
        public double StepRepeatOperatorValue
        {
            get { return this.GetParameter(RheologyScalarIds.TartProcRepeatOpValue); }
        }

        /// <summary>
        /// Gets the scalar ID of the the step repeat variable.
        /// </summary>
        public Guid StepRepeatVariableId
        {
            get
            {
                Guid scalarId = this.GetGuidParameter(ARScalarIds.ARProcedureRepeatScalarId);
                if (scalarId == Guid.Empty)
                {
                    Guid repeatVariableListId = StepRepeatVariableListId;
                    if (repeatVariableListId != Guid.Empty)
                    {
                        // Get the index into the variable
                        int index = this.GetIntParameter(repeatVariableListId);

                        // Get the actual variable from the variable manager
                        IVariableDisplay repeatVariable = VariablesManager.Instance.FindVariable(repeatVariableListId);
                        if (repeatVariable != null && repeatVariable.IsVariableList)
                        {
                            List<Guid> variableIds = repeatVariable.GetVariableIds();
                            if (index >= 0 && index < variableIds.Count)
                            {
                                scalarId = variableIds[index];
                            }
                        }
                    }
                }

                return scalarId;
            }
        }

        /// <summary>
        /// Gets the step repeat variables list ID (if any).
        /// </summary>
        protected virtual Guid StepRepeatVariableListId
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="PerformStep"/> will resume background signals.
        /// </summary>
        protected virtual bool PerformStepWillResumeBackground
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IProcedureStep"/> step is disabled.
        /// </summary>
        /// <exception cref="ArgumentException">Is raised when <see cref="step"/> is a null reference.</exception>
        protected bool IsStepDisabled
        {
            get
            {
                CheckParameter.ForNull(this.Step);
                using (Transaction.On(this.Step))
                {
                    return this.Step.Disabled;
                }
            }
        }

        /// <summary>
        /// Gets the identifier describing this <see cref="IProcedureStep"/> step.
        /// </summary>
        /// <exception cref="ArgumentException">Is raised when step is a null reference.</exception>
        public Guid StepId
        {
            get
            {
                CheckParameter.ForNull(this.Step);
                using (Transaction.On(this.Step))
                {
                    return this.Step.ScalarPool.ContainsScalar(ScalarIds.ProcedureStepId) ? this.Step.ScalarPool[ScalarIds.ProcedureStepId].GetGuid() : this.Step.Id;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether this is the first repeat of the step.
        /// </summary>
        public bool IsFirstRepeat { get; set; }

        /// <summary>
        /// Gets the step procedure type for this <see cref="IProcedureStep"/>.
        /// </summary>
        /// <exception cref="ArgumentException">Is raised when step is null.</exception>
        protected ProcedureType StepProcedureType
        {
            get
            {
                CheckParameter.ForNull(this.Step);
                using (Transaction.On(this.Step))
                {
                    return this.Step.ProcedureType;
                }
            }
        }

        /// <summary>
        /// Gets a reference to the status scalar pool.
        /// </summary>
        protected ScalarPool StatusScalars
        {
            get
            {
                return this.statusScalars;
            }
        }

        /// <summary>
        /// Gets the number of points done/completed by this step.
        /// </summary>
        protected int StatusPointNumber
        {
            get
            {
                return this.statusScalars[ScalarIds.StatusPointNumber].GetInt();
            }
            set
            {
                using (Transaction write = Transaction.On(this.StatusScalars))
                {
                    this.statusScalars[ScalarIds.StatusPointNumber].SetValue(0, value);
                }
            }
        }

        /// <summary>
        /// Gets the number of points remaining in this step.
        /// </summary>
        protected int StatusPointsLeft
        {
            get
            {
                return this.statusScalars[ScalarIds.StatusPointsLeft].GetInt();
            }
            set
            {
                using (Transaction write = Transaction.On(this.StatusScalars))
                {
                    this.statusScalars[ScalarIds.StatusPointsLeft].SetValue(value);
                }
            }
        }

        /// <summary>
        /// Gets and sets the number of points that are required to be completed by this step.
        /// </summary>
        protected int StatusNumberOfPoints
        {
            get
            {
                return this.statusScalars[ScalarIds.StatusNumberOfPoints].GetInt();
            }

            set
            {
                using (Transaction write = Transaction.On(this.StatusScalars))
                {
                    this.statusScalars[ScalarIds.StatusNumberOfPoints].SetNumericValue(value);
                    this.statusScalars[ScalarIds.StatusPointNumber].SetValue(1, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether this <see cref="IProcedureStep"/> step terminates, when its MaxTime has expired.
        /// </summary>
        protected bool TerminateOnMaxTime
        {
            get { return this.terminationChecker.TerminateOnMaxTime; }
            set { this.terminationChecker.TerminateOnMaxTime = value; }
        }

        /// <summary>
        /// An object for displaying the amount of time remaining in the step.
        /// </summary>
        protected TimeLeftDisplayHandler TimeLeftDisplayHandler { get; set; }

        /// <summary>
        /// Gets the scalar bucket containing real time valuues for the current point.
        /// </summary>
        protected ScalarBucket CurrentPointRealTimeScalars
        {
            get
            {
                return this.Instrument.RealTimeParameters.CurrentPointBucket;
            }
        }

        /// <summary>
        /// Gets the flag determining if we are using a linear geometry.
        /// </summary>
        protected bool IsLinearGeometry
        {
            get
            {
                bool isLinearGeometry = false;

                if (this.Instrument != null)
                {
                    isLinearGeometry = this.Instrument.IsLinearGeometry;
                }

                return isLinearGeometry;
            }
        }

        /// <summary>
        /// Gets or sets the Diagnostic Signal for this experiment.
        /// </summary>
        public DiagnosticSignals DiagnosticSignals { get; private set; }

        #endregion

        #region Static Methods

        /// <summary>
        /// Adds an scalar to the specified procedure.
        /// </summary>
        /// <param name="procedure">Procedure.</param>
        /// <param name="id">Scalar identifier.</param>
        /// <param name="instrument">Instrument that may supply a default value.</param>
        public static void AddScalar(IProcedure procedure, Guid id, ArInstrument instrument = null)
        {
            if (!procedure.ScalarPool.ContainsScalar(id))
            {
                Scalar scalar = new Scalar(id);
                procedure.ScalarPool.MainBucket.Set(scalar);

                // Set a default value if the instrument supplies one
                if (instrument != null)
                {
                    double value = instrument.GetDefaultScalarValue(id);
                    if (!double.IsNaN(value))
                    {
                        procedure.ScalarPool[id].SetValue(value);
                    }
                }
            }
        }

        /// <summary>
        /// Adds an scalar to the specified procedure with a default value
        /// </summary>
        /// <param name="procedure">Procedure.</param>
        /// <param name="id">Scalar identifier.</param>
        /// <param name="defaultValue">Scalar default value</param>
        public static void AddScalar(IProcedure procedure, Guid id, double defaultValue)
        {
            if (!procedure.ScalarPool.ContainsScalar(id))
            {
                Scalar scalar = new Scalar(id);
                scalar.SetNumericValue(defaultValue);
                procedure.ScalarPool.MainBucket.Set(scalar);
            }
        }

        /// <summary>
        /// Adds an list scalar to the specified procedure.
        /// </summary>
        /// <param name="procedure">Procedure.</param>
        /// <param name="id">Scalar identifier.</param>
        /// <param name="length">Scalar length.</param>
        public static void AddListScalar(IProcedure procedure, Guid id, int length)
        {
            if (!procedure.ScalarPool.ContainsScalar(id))
            {
                Scalar scalar = new Scalar(id) { Count = length };
                procedure.ScalarPool.MainBucket.Set(scalar);
            }
        }

        /// <summary>
        /// Sends a data configure message to AR instrument
        /// </summary>
        /// <param name="dataFlags">Data configuration</param>
        /// <param name="instrument">ArInstrument to send too</param>
        /// <returns>null - if no error, otherwise an error string</returns>
        public static ActualCommsError SendDataConfigureMessage(DataConfigureSettings dataFlags, ArInstrument instrument)
        {
            string request = "DATACONF " + CommsRequest.FormatValueForComms((Int64)dataFlags);
            return instrument.SendCommsRequest(request);
        }

        /// <summary>
        /// Counts the set bits in a data configuration flags, excluding any unsupported
        /// options.
        /// </summary>
        /// <param name="flags">Data configuration flags.</param>
        /// <returns>Count of the set bits.</returns>
        public static int CountConfigurationValues(DataConfigureSettings flags)
        {
            return CountConfigurationValues(flags, DataConfigureSettings.None);
        }

        /// <summary>
        /// Counts the set bits in a data configuration flags, excluding any unsupported
        /// options.
        /// </summary>
        /// <param name="flags">Data configuration flags.</param>
        /// <param name="maxSetting">Maximum value for a single option if (> DataConfigureSettings.None).
        /// Larger settings are ignored.</param>
        /// <returns>Count of the set bits.</returns>
        public static int CountConfigurationValues(DataConfigureSettings flags, DataConfigureSettings maxSetting)
        {
            // Walks single-bit masks from bit 0 up to and including bit 31, counting the bits of
            // flags that are set. With a non-zero maxSetting the walk stops at the first bit
            // shared with maxSetting, so that bit and every higher bit are left out. Example:
            // flags = 0b1011 and maxSetting = 0b1000 give a count of 2, because only bits 0 and 1
            // are counted before bit 3 stops the walk. Bits 32 and above of the 64-bit value are
            // never examined.
            Int64 calc;
            int n = 0;
            int totalVals = 0;
            do
            {
                calc = 0x1;
                calc <<= n;

                if (((long)maxSetting != 0) && ((calc & (long)maxSetting) != 0))
                {
                    break;
                }

                if ((((Int64)flags) & calc) != 0)
                {
                    totalVals++;
                }

                n++;
            } while (calc != 0x80000000);

            return totalVals;
        }

        #endregion //Static Methods

        #region Methods

        /// <summary>
        /// Performs this <see cref="IProcedureStep"/> step.
        /// </summary>
        /// <returns>True if the step was performed; false if stopped.</returns>
        public virtual bool Perform()
        {
            CheckParameter.ForNull(this.Step);
            bool performedOk = false;
            if (!this.IsStepDisabled)
            {
                IMultiStageStep stagedStep = this as IMultiStageStep;
                if (stagedStep != null)
                {
                    // Performs at least one stage. Another stage runs only while the step reports
                    // NextStageRequired, the previous stage succeeded, and the pre-incremented
                    // counter is still below MaxStageCount. Example: with MaxStageCount = 3 and
                    // every stage asking for another, exactly three stages run. With MaxStageCount
                    // = 0 one stage still runs, because the check comes after the first pass.
                    int i = 0;
                    do
                    {
                        this.PerformHelper(ref performedOk);
                    } while ((i < stagedStep.MaxStageCount) && (stagedStep.NextStageRequired) && (performedOk) && (++i < stagedStep.MaxStageCount));
                }
                else
                {
                    this.PerformHelper(ref performedOk);
                }
            }
            else
            {
                // A disabled step counts as performed, so the procedure moves on to the next step
                // instead of stopping.
                performedOk = true;
            }

            return performedOk;
        }

        /// <summary>
        /// Performs this <see cref="IProcedureStep"/> step.
        /// This was a helper method to support IMultiStageSteps.
        /// </summary>
        private void PerformHelper(ref bool performedOk)
        {
            try
            {
                // Initialization runs first, and only a clean result that has not been aborted
                // lets PerformStep run. performedOk stays false when initialization fails or the
                // user aborts.
                ActualCommsError error = this.InitializeForPerform();

                // Regardless of any previous problems (i.e., this maybe cleanup)
                // attempt to perform the step
                if (CheckContinue(error))
                {
                    error = this.PerformStep();
                    // The run-trail AfterStep hook is applied to the PerformStep result, so its
                    // failure can be folded into the error even when the step itself succeeded.
                    error = this.PostPerformStep(error);
                    performedOk = this.CheckContinue(error);
                }

                this.StepCommsError = error;

                if (!error.IsNoError)
                {
                    // A user abort is normally recorded as UserAborted. When a test has injected
                    // an error, the injected error is recorded as a comms error in its place.
                    if (error.IsUserAborted)
                    {
                        // Do we have a test injector that we should use?
                        if (this.InjectedCommsError.IsNoError)
                        {
                            this.TerminationReason = StepTerminationReason.UserAborted;
                        }
                        else
                        {
                            this.TerminationReason = StepTerminationReason.CommsError;

                            ushort logCode = this.InjectedCommsError.ErrorCode;
                            this.TerminationReasonActualCommsError = this.InjectedCommsError;

                            this.AddResultsLogRecord(
                                ResultsLogItemType.Error,
                                this.InjectedCommsError.ErrorCode,
                                this.InjectedCommsError.DisplayText);
                        }
                    }
                    else
                    {
                        // A real comms failure is stored as the termination cause, reported to the
                        // instrument, and written to the results log.
                        this.TerminationReason = StepTerminationReason.CommsError;
                        this.TerminationReasonActualCommsError = error;
                        this.Instrument.NotifyCommsFailure(error);

                        this.AddResultsLogRecord(
                            ResultsLogItemType.Error, 
                            error.ErrorCode,
                            error.DisplayText);
                    }
                }
                else
                {
                    // An injected error still forces a comms-error termination even when the real
                    // comms succeeded, which lets tests simulate a failure.
                    if (!this.InjectedCommsError.IsNoError)
                    {
                        this.TerminationReason = StepTerminationReason.CommsError;

                        ushort logCode = this.InjectedCommsError.ErrorCode;
                        this.TerminationReasonActualCommsError = this.InjectedCommsError;

                        this.AddResultsLogRecord(
                            ResultsLogItemType.Error,
                            this.InjectedCommsError.ErrorCode,
                            this.InjectedCommsError.DisplayText);
                    }
                }
            }
            finally
            {
                // This always runs, even if an exception escapes. The status display is cleared
                // and StepEnded is raised whatever the outcome.
                this.ClearStatus();
                this.OnStepEnded();
            }
        }

        /// <summary>
        /// Sends an add result log item request.
        /// </summary>
        /// <param name="itemType">Message Context Code.</param>
        /// <param name="messageCode">Comms error code.</param>
        /// <param name="message">message text from data document.</param>
        public void AddResultsLogRecord(
            ResultsLogItemType itemType,
            ushort messageCode,
            string message)
        {

            // Logging is skipped without error when there is no results file or no document, as in
            // unit tests.
            if (this.ResultsFile != null)
            {
                IResultsDoc document = this.ResultsFile.Doc;

                if (document != null)
                {
                    document.AddResultsLogRecord(itemType, messageCode, message, this.Name);
                }
            }
        }

        /// <summary>
        /// Gets the actual number of points performed by the <see cref="PerformStep()"/> operation
        /// while sampling at a rate that is proportional to duration.
        /// </summary>
        /// <returns>Actual number of points.</returns> 
        public virtual int GetActualPointCountSampling(double duration)
        {
            return GetActualPointCountSampling(duration, this.ArSamplingRateType);
        }

        /// <summary>
        /// Gets the actual number of points performed by the <see cref="PerformStep()"/> operation
        /// while sampling at a rate that is proportional to duration.
        /// </summary>
        /// <returns>Actual number of points.</returns> 
        public int GetActualPointCountSampling(double duration, ArSamplingRateType samplingRateType)
        {
            int pointCount = 0;
            switch (samplingRateType)
            {
                case ArSamplingRateType.SecondsPerSample:
                    // Truncates toward zero. Example: a duration of 10 s at 3 seconds per sample
                    // gives 3 points. A zero sample interval makes the division produce infinity
                    // or NaN before the cast to int.
                    pointCount = (int)(duration / this.ArSecondsPerSample);
                    break;

                case ArSamplingRateType.SamplePoints:
                    // In the SamplePoints mode the stored point count is used as it is, and the
                    // duration is ignored. Any other rate type returns 0.
                    pointCount = this.SamplePoints;
                    break;
            }

            return pointCount;
        }

        /// <summary>
        /// Gets the actual number of points performed by the <see cref="PerformStep()"/> operation
        /// while sampling at a rate that is proportional to duration.
        /// </summary>
        /// <returns>Actual number of points.</returns> 
        public int GetActualPointCountSampling(double duration, CommonSamplingRateType samplingRateType)
        {
            int pointCount = 0;
            switch (samplingRateType)
            {
                case CommonSamplingRateType.SamplesPerSecond:
                    // Example: a duration of 2.5 s at 4 samples per second gives 10 points. The
                    // fraction is truncated.
                    pointCount = (int)(duration * this.CommonSamplesPerSecond);
                    break;

                case CommonSamplingRateType.SecondsPerSample:
                    pointCount = (int)(duration / this.CommonSecondsPerSample);
                    break;

                case CommonSamplingRateType.SamplePoints:
                    pointCount = this.SamplePoints;
                    break;
            }

            return pointCount;
        }

        /// <summary>
        /// Sends a ramping test command to the instrument
        /// </summary>
        /// <param name="command">Command to send</param>
        /// <param name="startValue">StartValue for the ramp</param>
        /// <param name="endValue">End value for the ramp</param>
        /// <param name="rampMode">RampMode for the variable, 0, 1 or 2</param>
        /// <returns>String returned from the instrument</returns>
        public ActualCommsError SendRampCommand([Localizable(false)] string command, double startValue, double endValue, int rampMode)
        {
            StringBuilder request = new StringBuilder();

            request.Append(command);
            request.Append(" ");
            // The arguments go out in this order: start, end, ramp mode, then MaxTime. MaxTime is
            // appended without a trailing separator because it is the last field.
            CommsRequest.AppendValueForComms(startValue, ' ', request);
            CommsRequest.AppendValueForComms(endValue, ' ', request);
            CommsRequest.AppendValueForComms(rampMode, ' ', request);
            CommsRequest.AppendValueForComms(this.MaxTime, request);            

            return this.instrument.SendCommsRequest(request.ToString());
        }

        /// <summary>
        /// Instructs the instrument to zero's the displacement.
        /// </summary>
        /// <returns>Comms error for sending the request.</returns>
        public ActualCommsError ZeroDisplacement()
        {
            return this.Instrument.MotorControlInternal.ZeroDisplacement();
        }

        /// <summary>
        /// Checks if there's a problem sending comms to the instrument or an abort request and if so returns false.
        /// </summary>
        /// <param name="failReason">Failure reason for the last command.</param>
        /// <returns>True if it is okay to continue, otherwise false.</returns>
        public bool CheckContinue(ActualCommsError failReason)
        {
            // Both a comms error and a user abort request stop further work, so every caller
            // treats an abort the same way as a failure.
            return failReason.IsNoError && !this.RequireAbortStep;
        }

        /// <summary>
        /// Checks if the step has valid parameters and can be allowed to run. The base class default always accepts the parameters.
        /// </summary>
        /// <returns>Null - okay to run with the step parameters, otherwise error message to display.</returns>
        public virtual string CheckParameters()
        {
            return null;
        }

        /// <summary>
        /// Checks if the step has valid parameters and can be allowed to run. 
        /// The default implementation does nothing.
        /// </summary>
        /// <returns>List of strings to display for parameters which may cause errors.</returns>
        public virtual void CheckParametersWarning(ref List<string> paramWarnings)
        {
        }

        /// <summary>
        /// Sets a value in the <see cref="CurrentPointRealTimeScalars"/> bucket.
        /// </summary>
        /// <param name="scalarId">The scalar ID.</param>
        /// <param name="value">The value to set.</param>
        public void SetCurrentPointRealTimeValue(Guid scalarId, double value)
        {
            this.CurrentPointRealTimeScalars[scalarId].SetNumericValue(value);
        }

        /// <summary>
        /// Returns true if the <see cref="Scalars"/> contains a scalar with the specified identifier.
        /// </summary>
        /// <param name="scalarId">The sceler id.</param>
        /// <returns>True if scalar is found.</returns>
        public bool ContainsScalar(Guid scalarId)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                return this.Step.ScalarPool.ContainsScalar(scalarId);
            }
        }

        /// <summary>
        /// Retrieves a scalar value by id.
        /// </summary>
        /// <param name="parameterId">The parameter identifier.</param>
        /// <returns>Scalar value.</returns>
        /// <exception cref="ArgumentException">Is raised when <see cref="step"/> is a null reference.</exception>
        public double GetParameter(Guid parameterId)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                return this.Step.ScalarPool[parameterId].GetDouble();
            }
        }

        /// <summary>
        /// Sets the parameter with the specified id.
        /// </summary>
        /// <param name="parameterId">The parameter identifier.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentException">Is raised when <see cref="step"/> is a null reference.</exception>
        public void SetParameter(Guid parameterId, double value)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                this.Step.ScalarPool[parameterId].SetValue(value);
            }
        }

        /// <summary>
        /// Retrieves a double at a specific index from a <see cref="ScalarBucket"/> and parameter identifier.
        /// </summary>
        /// <param name="parameterId">The parameter id.</param>
        /// <param name="index">Index.</param>
        /// <returns>Double value.</returns>
        /// <exception cref="ArgumentException">Is raised when <see cref="step"/> is null.</exception>
        public double GetParameter(Guid parameterId, int index)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                return this.Step.ScalarPool[parameterId].GetDouble(index);
            }
        }

        /// <summary>
        /// Retrieves the count of items in a list parameter.
        /// </summary>
        /// <param name="parameterId">Parameter ID.</param>
        /// <returns>Item count.</returns>
        /// <exception cref="ArgumentException">Is raised when <see cref="step"/> is null.</exception>
        public int GetParameterCount(Guid parameterId)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                return this.Step.ScalarPool[parameterId].Count;
            }
        }

        /// <summary>
        /// Retrieves an int scalar value by id.
        /// </summary>
        /// <param name="parameterId">The parameter id.</param>
        /// <returns>Int value.</returns>
        /// <exception cref="ArgumentException">Is raised when <see cref="step"/> is null.</exception>
        public int GetIntParameter(Guid parameterId)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                return this.Step.ScalarPool[parameterId].GetInt();
            }
        }

        /// <summary>
        /// Retrieves an integer at a specific index from a <see cref="ScalarBucket"/> and parameter identifier.
        /// </summary>
        /// <param name="parameterId">The parameter identifier.</param>
        /// <param name="index">Index.</param>
        /// <returns>Double value.</returns>
        /// <exception cref="ArgumentException">Is raised when <see cref="step"/> is a null reference.</exception>
        public int GetIntParameter(Guid parameterId, int index)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                return this.Step.ScalarPool[parameterId].GetInt(index);
            }
        }

        /// <summary>
        /// Sets the int parameter with the specified id.
        /// </summary>
        /// <param name="parameterId">The parameter identifier.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentException">Is raised when <see cref="step"/> is a null reference.</exception>
        public void SetIntParameter(Guid parameterId, int value)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                this.Step.ScalarPool[parameterId].SetValue(value);
            }
        }

        /// <summary>
        /// Gets a scalar bool value supplied by the specified <paramref name="parameterId"/>.
        /// </summary>
        /// <param name="parameterId">Parameter identifier.</param>
        /// <returns>Scalar bool value.</returns>
        public bool GetBoolParameter(Guid parameterId)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                return this.Step.ScalarPool[parameterId].GetBool();
            }
        }

        /// <summary>
        /// Sets the bool parameter with the specified id.
        /// </summary>
        /// <param name="parameterId">The parameter identifier.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentException">Is raised when <see cref="step"/> is a null reference.</exception>
        public void SetBoolParameter(Guid parameterId, bool value)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                this.Step.ScalarPool[parameterId].SetValue(value);
            }
        }

        /// <summary>
        /// Gets a scalar object supplied by the specified <paramref name="parameterId"/>.
        /// </summary>
        /// <param name="parameterId">Parameter identifier.</param>
        /// <returns>Scalar object.</returns>
        public Scalar GetScalar(Guid parameterId)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                return this.Step.ScalarPool[parameterId];
            }
        }

        /// <summary>
        /// Retrieves a guid scalar value.
        /// </summary>
        /// <param name="parameterId">The parameter id.</param>
        /// <returns>Guid value.</returns>
        /// <exception cref="ArgumentException">Is raised when <see cref="step"/> is a null reference.</exception>
        public Guid GetGuidParameter(Guid parameterId)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                return this.Step.ScalarPool[parameterId].GetGuid();
            }
        }

        /// <summary>
        /// Gets a string parameter value supplied by the specified <paramref name="parameterId"/>.
        /// </summary>
        /// <param name="parameterId">Parameter identifier.</param>
        /// <returns>Scalar string value.</returns>
        public string GetStringParameter(Guid parameterId)
        {
            CheckParameter.ForNull(this.Step);
            using (Transaction.On(this.Step))
            {
                return this.Step.ScalarPool[parameterId].GetString();
            }
        }
        
        /// <summary>
        /// Waits for the time for the next point to happen.  If using string based comms makes EQUOF queries.
        /// </summary>
        /// <param name="timeBetweenPoints">Time between points in milliseconds.</param>
        /// <param name="timeOfLastPoint">Time of the last point.</param>
        /// <param name="terminationTypeMask">Mask of termination options to check while waiting.</param>
        /// <returns>How the wait ended.</returns>
        public WaitTerminationReason WaitForNextPoint(
            double timeBetweenPoints, DateTime timeOfLastPoint, StepTerminationTypes terminationTypeMask)
        {
            using (WaitTimeHandler waitHandler = new WaitTimeHandler(0, Resources.WaitingForNextPoint, AllowUserOverride.No, this.Instrument))
            {
                return this.WaitForTime(waitHandler, timeBetweenPoints, timeOfLastPoint, terminationTypeMask);
            }
        }

        /// <summary>
        /// Waits for a given ammout of time, not less than Minimum("RunWaitAccuracyMsActual", minimum).  
        /// If using string based comms makes EQUOF queries.
        /// </summary>
        /// <param name="waitHandler">Abort handler.</param>
        /// <param name="timeToWait">Time to wait.</param>
        /// <param name="timeToWaitFrom">Time to wait from.</param>
        /// <param name="terminationTypeMask">Options of the step to test for termination.</param>
        public WaitTerminationReason WaitForTime(
            WaitTimeHandler waitHandler,
            double timeToWait,
            DateTime timeToWaitFrom,
            StepTerminationTypes terminationTypeMask)
        {
            if (!this.terminationChecker.GetTerminateOnValue(terminationTypeMask))
            {
                // When termination on value is not requested, a plain timed wait is used, which
                // avoids polling the instrument.
                return this.WaitTimed(waitHandler, timeToWait, timeToWaitFrom, terminationTypeMask);
            }
            else
            {
                return this.WaitForTimeWithValueChecking(waitHandler, timeToWait, timeToWaitFrom, terminationTypeMask);
            }
        }

        /// <summary>
        /// Checks the termination types and determines if the step has ended.
        /// Will stop the step if a termination condition is met.
        /// </summary>
        /// <param name="valuesToUse">Where to obtain the values that the checking needs.</param>
        /// <param name="terminationTypeMask">The options for the step to test for termination.</param>
        /// <returns>True if the step has terminated.</returns>
        public bool CheckStepEnded(TerminationValue valuesToUse, StepTerminationTypes terminationTypeMask)
        {
            return this.CheckStepEnded(valuesToUse, terminationTypeMask, this.Results);
        }

        /// <summary>
        /// Checks the termination types and determines if the step has ended.
        /// Will stop the step if a termination condition is met.
        /// </summary>
        /// <param name="valuesToUse">Where to obtain the values that the checking needs.</param>
        /// <param name="terminationTypeMask">The options for the step to test for termination.</param>
        /// <param name="matrix">Results matrix to use.</param>
        /// <returns>True if the step has terminated.</returns>
        public bool CheckStepEnded(
            TerminationValue valuesToUse,
            StepTerminationTypes terminationTypeMask,
            ResultsMatrix matrix)
        {
            return this.terminationChecker.CheckStepEnded(valuesToUse, terminationTypeMask, matrix);
        }

        /// <summary>
        /// Gets the step termination value to test using the specified variable ID.
        /// </summary>
        /// <param name="variableId">Variable identifier.</param>
        /// <returns>Termination value to test.</returns>
        public virtual double GetStepTerminationValueToTest(Guid variableId)
        {
            return double.NaN;
        }

        /// <summary>
        /// Gets the specified <see cref="ResultsMatrix"/> from the <see cref="zones"/> list.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>ResultsMatrix at the specified zone index.</returns>
        public ResultsMatrix GetResults(int index)
        {
            // Throws when there are no zones, because the valid range becomes 0 to -1.
            CheckParameter.ForOutOfRange(index, 0, this.ResultsCount - 1);
            return this.zones[index].Matrix;
        }

        /// <summary>
        /// Gets the specified <see cref="IResultsZone"/> from the <see cref="zones"/> list.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>ResultsZone at the specified zone index.</returns>
        public IResultsZone GetResultsZone(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, this.ResultsCount - 1);
            return this.zones[index];
        }

        /// <summary>
        /// Queries the gap.
        /// </summary>
        /// <returns>Comms reply</returns>
        public CommsReply<GapValue> ReadGap()
        {
            return this.ReadGap(CommsRequestFlags.OkToIgnoreNotifier);
        }

        /// <summary>
        /// Queries the gap.
        /// </summary>
        /// <param name="flags">Control flags for the comms.</param>
        /// <returns>Comms reply</returns>
        public CommsReply<GapValue> ReadGap(CommsRequestFlags flags)
        {
            CommsReply<GapValue> gap = this.Instrument.ReadGap(flags);
            // When the instrument answers but reports an invalid gap, the gap stored on the
            // results geometry is substituted and reported as no error. Comms errors are passed
            // through unchanged.
            if (gap.IsNoError)
            {
                if (!gap.Value.IsGapValid)
                {
                    if (this.ResultsFile != null && this.ResultsFile.Geometry != null)
                    {
                        RheologyGeometry geometry = this.ResultsFile.Geometry as RheologyGeometry;

                        // Use last gap used in this procedure, which is the instrument's last set gap.
                        if (geometry != null)
                        {
                            gap = new CommsReply<GapValue>(
                            new GapValue(geometry.Gap), ActualCommsError.NoError);
                        }
                    }
                }
            }

            return gap;
        }

        /// <summary>
        /// Clears the status info for the procedure.
        /// </summary>
        public void ClearStatus()
        {
           using (Transaction.On(this.StatusScalars))
            {
                this.StatusDisplay = StatusControlDisplayItems.None;
                this.StatusText1 = string.Empty;
                this.StatusTimeLeft = 0;
                this.StatusTotalTime = 0;
                this.StatusNumberOfPoints = 0;
                this.StatusPointNumber = 0;
            }
        }

        /// <summary>
        /// Handles initalization of the time left display handler.
        /// </summary>
        /// <param name="maxTime">Max time for the ramp.</param>
        public void InitializeTimeLeftDisplay(double maxTime)
        {
            using (Transaction.On(this.StatusScalars))
            {
                this.StatusDisplay = StatusControlDisplayItems.TimeToGo;

                this.StatusText1 = string.Empty;
                this.StatusTimeLeft = (int)maxTime;
                this.StatusTotalTime = this.StatusTimeLeft;
            }
        }

        /// <summary>
        /// When overridden performs any particular tweaking for this menu item.
        /// </summary>
        /// <param name="mi">Menu item.</param>
        /// <returns>True indicates that this method tweeked <paramref name="mi"/>; false indicates that 
        /// the standard tweeking method should be used.</returns>
        public virtual bool TweakMenuItem(MenuItemWrapper mi)
        {
            return false;
        }

        /// <summary>
        /// When overridden there can be specific handling of the menu item.
        /// </summary>
        /// <param name="mi">Menu item.</param>
        /// <returns>True indicates that the event was handled by this class; false otherwise.</returns>
        public virtual bool HandleCmd(MenuItemWrapper mi)
        {
            return false;
        }

        /// <summary>
        /// Handles the command and paramater passed.   
        /// </summary>
        /// <param name="command">Command to handle.</param>
        /// <param name="parameter">Command parameter</param>
        /// <returns>True if could handle command.</returns>
        public bool HandleCmd(string command, string parameter)
        {
            return false;
        }

        /// <summary>
        /// Releases all resources used while this instance of the <see cref="ProcedureStep"/> class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Trying to clean up this base class.  This method returns a list of panels that will be displayed.
        /// </summary>
        /// <returns>The list of panels shown for this step except the normal panels.</returns>
        public virtual List<String> GetRunningVisiblePanels()
        {
            List<String> panels = new List<string>();
            panels.Add("LastPoint");
            return panels;
        }

        /// <summary>
        /// If enabled checks a value vs the calculated minimum.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <param name="limitId">Limit Id that specifies the minimum value.</param>
        /// <param name="errorMessage">Error message to populate if the value is less than the minimum.</param>
        /// <param name="isPointValid">Will be false if error found.</param>
        /// <returns>Empty string if value is greater than minimum or checking is disabled,
        /// error message if a problem is found.</returns>
        public string CheckMinimumValueIfRequired(double value, Guid limitId, string errorMessage, out bool isPointValid)
        {
            string errMessage = string.Empty;
            isPointValid = true;
            int checkRunMinimumValuePercent = this.Instrument.CheckRunMinimumValuePercent;
            // -1 indicates no checking.
            if (checkRunMinimumValuePercent >= 0)
            {
                double minimumValue;
                Instrument.Limits.GetLimit(limitId, LimitCheck.LoError, out minimumValue);

                // The value fails when its magnitude is below the minimum reduced by the
                // percentage. Example: with a minimum of 10 and 20 percent, any absolute value
                // below 8 fails.
                if (Math.Abs(value) < (minimumValue - (minimumValue * checkRunMinimumValuePercent / 100)))
                {
                    errMessage =  errorMessage;
                    isPointValid = false;
                }
            }

            return errMessage;
        }

        /// <summary>
        /// Returns true if the accessory param is possible for this step.
        /// </summary>
        /// <param name="accessoryType">A possible accessory type to compare agains</param>
        /// <returns>True if the step allows the accessory param.</returns>
        public virtual bool AllowsAccessoryData(ArAccessoryType accessoryType)
        {
            return false;
        }

        /// <summary>
        /// Gets the <see cref="DataConfigureSettings"/> for the given data flags including
        /// any additional settings needed for accessories, procedure steps, etc.
        /// </summary>
        /// <param name="dataFlags">Current user preference data configuration setting</param>
        /// <returns>Extended DataConfigureSetting</returns>
        public DataConfigureSettings GetDataConfigurationSettings(DataConfigureSettings dataFlags)
        {
            return this.Accessories.ExtendDataConfigure(dataFlags, this.RunTrail);
        }

        /// <summary>
        /// Gets the additional variables with the correct unit for a given data configuration.
        /// </summary>
        /// <param name="dataFlags">Current user preference data configuration setting.</param>
        /// <returns>List of DataConfigurationToVariables</returns>
        public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags)
        {
            if (this.RunTrail != null)
            {
                return this.RunTrail.GetAdditionalDataConfigurationVariables(dataFlags, this);
            }

            return new List<DataConfigurationToVariable>();
        }

        /// <summary>
        /// When overridden by a derived class, will perform any actions required to be taken
        /// for this Ar Instrument Run Trail.  The base class implementation will call 
        /// <see cref="RunTrail"/> if it is not null.
        /// </summary>        
        /// <returns>Pass/fail of any comms send to instrument.</returns>
        public virtual ActualCommsError BeforeMotorCommandSent()
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            if (this.RunTrail != null)
            {
                // The run trail always receives the first zone, or null when no zone exists yet.
                failReason = this.RunTrail.BeforeMotorCommandSent(this.zones.Count > 0 ? this.zones[0] : null);
            }

            return failReason;
        }

        /// <summary>
        /// When overridden by a derived class, will perform any actions required to be taken
        /// for this Ar Instrument Run Trail.  The base class implementation will call 
        /// <see cref="RunTrail"/> if it is not null.
        /// </summary>
        /// <param name="failReason">Incoming pass/fail of any comm sends to instrument.</param>
        /// <returns>Pass/fail of any comms send to instrument.</returns>
        public virtual ActualCommsError OnMotorCommandSent(ActualCommsError failReason)
        {
            // The run trail is only told about the motor command when the send succeeded and no
            // abort is pending. Otherwise the incoming failure is returned unchanged.
            if (this.CheckContinue(failReason))
            {
                if (this.RunTrail != null)
                {
                    return this.RunTrail.OnMotorCommandSent(this.zones.Count > 0 ? this.zones[0] : null);
                }
            }

            return failReason;
        }

        /// <summary>
        /// Calculates the starting value of the step repeat variable.
        /// </summary>
        /// <returns>Starting value.</returns>
        public virtual double GetStepRepeatInitialValue()
        {
            return this.GetStepRepeatInitialValue(null);
        }

        #region Internal Methods

        /// <summary>
        /// Checks the contents of a step, for example to ensure that default
        /// values have been added and are valid.
        /// </summary>
        /// <param name="step">Step.</param>
        /// <param name="instrument">Instrument.</param>
        /// <param name="geometry">Geometry in use.</param>
        internal virtual void CheckContents(IProcedure step, ArInstrument instrument, IGeometry geometry)
        {
            using (Transaction.On(step))
            {
                if (instrument != null && instrument.ProcedureScalarHandler != null)
                {
                    // Remove Use Linear PreStep setting for LinearGeometry experiments
                    instrument.ProcedureScalarHandler.FixShearLinearSetting(step, geometry);
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Sets data point to the given value.
        /// </summary>
        /// <param name="results">Result matrix in question.</param>
        /// <param name="idVariable">ResultsId.</param>
        /// <param name="pointIndex">The index of the data point to set.</param>
        /// <param name="value">Value of the data point.</param>
        protected static void SetValueInResults(
            ResultsMatrix results, Guid idVariable, int pointIndex, double value)
        {
            results.SetValue(idVariable, pointIndex, value, FromExperiment.Yes);
        }

        /// <summary>
        /// Sets data point to the given value.
        /// </summary>
        /// <param name="results">Result matrix in question.</param>
        /// <param name="idVariable">ResultsId.</param>
        /// <param name="pointIndex">The index of the data point to set.</param>
        /// <param name="value">Value of the data point.</param>
        /// <param name="flags">Flags to set.</param>
        protected static void SetValueInResults(
            ResultsMatrix results, Guid idVariable, int pointIndex, double value, ResultsValueStoredFlags flags)
        {
            results.SetValue(idVariable, pointIndex, value, FromExperiment.Yes);
            SetValueFlags(results, idVariable, pointIndex, flags);
        }

        /// <summary>
        /// Sets data point to the given value.
        /// </summary>
        /// <param name="results">Result matrix in question.</param>
        /// <param name="idVariable">ResultsId.</param>
        /// <param name="pointIndex">The index of the data point to set.</param>
        /// <param name="value">Value and flags of the data point.</param>
        protected static void SetValueInResults(
            ResultsMatrix results, Guid idVariable, int pointIndex, ValueAndFlags value)
        {
            results.SetValue(idVariable, pointIndex, value.Value, FromExperiment.Yes);
            SetValueFlags(results, idVariable, pointIndex, value.Flags);
        }

        /// <summary>
        /// Returns the number of points possible to obtain from using the max and min scalars, filling
        /// the decades with a given number of points.
        /// </summary>
        /// <param name="numberOfPointsPerDecade">Points per decade.</param>
        /// <param name="startValue">Start value.</param>
        /// <param name="endValue">End value.</param>
        /// <param name="useFullDecades">Set number of points to calculate the number of decades instead of the
        /// difference between the start and end values, like in the oscillation and spectrum step.</param>
        /// <returns>The actual number of points, a minimum of 2.</returns>
        protected static int PointCountFromPointsPerDecade(
            int numberOfPointsPerDecade, double startValue, double endValue, FullDecade useFullDecades)
        {
            double count;

            // The bounds are swapped so that descending ranges count the same as ascending ones.
            // Both bounds must be positive, because Log10 of zero or a negative number gives
            // -infinity or NaN.
            if (startValue > endValue)
            {
                double temp = startValue;
                startValue = endValue;
                endValue = temp;
            }

            double logEnd = Math.Log10(endValue);
            double logStart = Math.Log10(startValue);

            double decadeCount = Math.Abs(logEnd - logStart);

            // With full decades the decade count is rounded up before it is multiplied. Example:
            // 0.1 to 50 spans about 2.7 decades. At 5 points per decade, full decades give 3*5+1 =
            // 16 points, while fractional decades give ceil(13.5)+1 = 15 points.
            if (useFullDecades == FullDecade.Yes)
            {
                // Count whole decades
                count = (Math.Ceiling(decadeCount) * numberOfPointsPerDecade) + 1; 
            }
            else
            {
                // Count fractional decades
                count = Math.Ceiling(decadeCount * numberOfPointsPerDecade) + 1;
            }

            // At a minimum need two points
            if (count < 2)
            {
                count = 2;
            }

            return (int)count;
        }

        /// <summary>
        /// Returns the number of points per decade given a start value,
        /// end value and number of points.
        /// </summary>
        /// <param name="numberOfPoints">Number of points.</param>
        /// <param name="startValue">Start value.</param>
        /// <param name="endValue">End value.</param>
        /// <returns>The points per decade.</returns>
        protected static int PointsPerDecadeFromPointCount(
            int numberOfPoints, double startValue, double endValue)
        {
            // Need to take off one point
            numberOfPoints--;

            double numberOfPointsPerDecade = (numberOfPoints / Math.Abs(Math.Log10(endValue) - Math.Log10(startValue)));
            if (numberOfPointsPerDecade < 1)
            {
                numberOfPointsPerDecade = 1;
            }

            return (int)numberOfPointsPerDecade;
        }

        /// <summary>
        /// Creates variables used to compare a variable for a bounds check of a certain type.
        /// </summary>
        /// <param name="procedure">Step.</param>
        /// <param name="comparisonVariablesId">Possible variables to compare to.</param>
        /// <param name="comparisonVariableId">Current variable to compare to.</param>
        /// <param name="equilibriumVariablesId">Possible variables for equilibrium check.</param>
        /// <param name="equilibriumVariableId">Current variable for equilibrium step ending/value.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="procedure"/> is null.</exception>
        protected static void AddStepTerminationScalars(
            IProcedure procedure, 
            Guid comparisonVariablesId, 
            Guid comparisonVariableId, 
            Guid equilibriumVariablesId, 
            Guid equilibriumVariableId,
            Guid repeatVariablesId,
            Guid repeatVariableId)
        {
            StepTerminationChecker.AddStepTerminationScalars(
                procedure, comparisonVariablesId, comparisonVariableId,
                equilibriumVariablesId, equilibriumVariableId, repeatVariablesId, repeatVariableId);
        }

        /// <summary>
        /// Creates variables used for temperature ramping.
        /// </summary>
        /// <param name="procedure">Step.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="procedure"/> is null.</exception>
        protected static void AddStandardTemperatureScalars(IProcedure procedure)
        {
            TemperatureRampBase.AddStandardTemperatureScalars(procedure);
        }

        /// <summary>
        /// Checks the persisten states, suspends background signals and configures steps for run.
        /// </summary>
        /// <returns>Fail reason.</returns>
        protected virtual ActualCommsError InitializeForPerform()
        {
            // Clear the last waveform matrix
            this.Instrument.LastWaveformMatrix = null;

            // By default clear any results zones from the instrument
            // to ensure that only results for this run are used.
            this.ClearResultsZones();

            try
            {
                // Background signals are suspended for the whole initialization. The finally block
                // resumes them unless the derived step resumes them itself in PerformStep.
                this.SuspendBackground();

                // Let the descendent perform its initialization
                ActualCommsError fail = this.InitializeParametersForRun();

                if (this.CheckContinue(fail))
                {
                    // Create a bucket to store current point results values
                    this.CreateCurrentPointRealTimeScalars();

                    // Create a matrix to store the results
                    this.CreateResults();

                    // Create the scalars in the bucket that describes
                    // termination conditions for the step
                    this.terminationChecker.CreateResults();                    
                    this.terminationChecker.MakeTerminationAsRunScalars();
                }

                if (this.CheckContinue(fail))
                {
                    // Initial values are sent only after the run trail's BeforeStep succeeds.
                    if (this.RunTrail != null)
                    {
                        // Send and begin event to any Ar Instrument Run Trail
                        fail = this.RunTrail.BeforeStep(this);
                    }
                }

                // Let the instrument send any initial values
                if (this.CheckContinue(fail))
                {
                    fail = this.SendInitialValues();
                }

                return fail;
            }
            finally
            {
                if (!this.PerformStepWillResumeBackground)
                {
                    this.ResumeBackground();
                }
            }
        }

        /// <summary>
        /// Suspends the running of background signals.
        /// </summary>
        protected void SuspendBackground()
        {
            // A second suspend is a no-op until ResumeBackground clears the flag. The instrument
            // is asked not to reconfigure background signals after a system configure.
            if (!this.BackgroundIsSuspended)
            {
                // Instruct instrument to not configure background signal
                // after having a system configure.
                this.Instrument.SuspendBackground(false);
                this.BackgroundIsSuspended = true;
            }
        }

        /// <summary>
        /// Resumes the running of background signals
        /// </summary>
        protected void ResumeBackground()
        {
            this.BackgroundIsSuspended = false;
            this.Instrument.ResumeBackground();
        }

        /// <summary>
        /// Stores the start time of this <see cref="IProcedureStep"/> on UTC time.
        /// </summary>
        protected void StoreStartTime()
        {
            this.StoreStartTime(DateTime.UtcNow, true);
        }

        /// <summary>
        /// Stores the start time of this <see cref="IProcedureStep"/> on supplied time.
        /// </summary>
        /// <param name="time">start time</param>
        protected void StoreStartTime(DateTime time)
        {
            this.StoreStartTime(time, true);
        }

        /// <summary>
        /// Initializes the time taken to reflect the time that passes from this point forward.
        /// Assigns all ResultsMatrix "RunTimeAtStart" scalars with TimeTaken value.
        /// Initializes the elapsed time on UTC time to zero.
        /// </summary>
        protected void StoreStartTime(DateTime time, bool doStartTimeDisplay)
        {
            this.stepStartTime = time;
            // Example: a step starting 90 s after the test started stores 90 in RunTimeAtStart in
            // every zone that exists now. Zones added later do not get this value.
            double startDelta = (this.stepStartTime - this.Instrument.TestStartTime).TotalSeconds;
            // The image timer restarts at the step start, so the first image waits one full
            // interval.
            this.timeLastImageStored = this.stepStartTime;

            // Assign the amount of time taken on the RunTimeAtStart scalar in all of the results zones
            foreach (IResultsZone zone in this.zones)
            {
                zone.ScalarPool[ScalarIds.RunTimeAtStart].SetValue(startDelta);
            }

            this.OnRampStarted(startDelta);

            if (this.TimeLeftDisplayHandler != null)
            {
                this.TimeLeftDisplayHandler.StartTime = this.stepStartTime;

                // Callers may start the display themselves.
                if (doStartTimeDisplay)
                {
                    this.TimeLeftDisplayHandler.Start();
                }
            }
        }

        /// <summary>
        /// Performs any <see cref="RunTrail"/> action following the perform and shear of the step.
        /// </summary>
        /// <param name="failReason">Incoming fail reason</param>
        /// <returns>The current fail reason resulting from the PostPerformStep()</returns>
        protected virtual ActualCommsError PostPerformStep(ActualCommsError failReason)
        {
            if (this.RunTrail != null)
            {
                // The run trail's AfterStep always runs. UpdateFailReason merges its result with
                // the error passed in.
                return ActualCommsError.UpdateFailReason(this.RunTrail.AfterStep(this), failReason);
            }
            else
            {
                return failReason;
            }
        }


        /// <summary>
        /// Creates the results for this <see cref="IProcedureStep"/> and appends it to the list of this <see cref="IProcedureStep"/>.
        /// </summary>
        protected virtual void CreateResults()
        {
            CheckParameter.ForNull(this.Step);

            this.AddResults(this.GetUniqueStepName(this.Name));
        }

        /// <summary>
        /// Creates the results with the specified name and supplies all of the standard variables and
        /// all of the accessory variables for the run.
        /// </summary>
        /// <param name="name">Results zone name</param>
        protected void AddResults(string name)
        {
            this.AddResults(name, CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.Yes, true);
        }

        /// <summary>
        /// Creates the results with the specified name and the specified options
        /// for variables in zone.
        /// </summary>
        /// <param name="name">Results zone name</param>
        /// <param name="variables">Specifies which (if any) default variables
        /// that should be added to the results zone.</param>
        /// <param name="allowAdditionalVariables">Specifies wether the zone
        /// should include accessory variables as additional.</param>
        protected void AddResults(string name, 
            ResultsFile.AddDefaultVariables variables, bool allowAdditionalVariables = true)
        {
            CheckParameter.ForNull(this.Step);

            this.AddResults(
                name, 
                StepProcedureType, 
                DataRampType, 
                variables, 
                allowAdditionalVariables,
                false);
        }

        /// <summary>
        /// Creates the results with the specified name, procedure type and ramp type, with all of the
        /// standard variables and the accessory variables for the run.
        /// </summary>
        /// <param name="name">Results zone name</param>
        /// <param name="procedureType">Results.ProcedureType.</param>
        /// <param name="rampType">Results.RampType.</param>
        protected void AddResults(string name, ProcedureType procedureType, int rampType)
        {
            this.AddResults(name, procedureType, rampType, CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.Yes, true);
        }

        /// <summary>
        /// Gets the value to set for RampType in "AddResults" calls.
        /// Descendants can override to have a different value.
        /// </summary>
        public virtual int DataRampType
        {
            get
            {
                return RampType;
            }
        }

        /// <summary>
        /// Creates the results with the specified name, procedure type and with the optional 
        /// additional variables and zone configuration. By default <paramref name="suppressActiveViewSwitch"/>
        /// will be false, thus do not suppress the view switching.  The new zone is inserted
        /// at the end of the results file and added to the zones of this step.
        /// </summary>
        /// <param name="name">Results.Name.</param>
        /// <param name="procedureType">Results.ProcedureType.</param>
        /// <param name="rampType">Results.RampType.</param>
        /// <param name="variables">Defaults variables to include for results.Use <see cref="ResultsFile.AddDefaultVariables"/></param>
        /// <param name="allowAdditionalVariables">Whether to add additional variables (for now only for accessories).</param>
        /// <param name="suppressActiveViewSwitch">Whether to suppress the active view switching after we add a zone.</param>
        protected void AddResults(string name, ProcedureType procedureType, int rampType, ResultsFile.AddDefaultVariables variables, bool allowAdditionalVariables, bool suppressActiveViewSwitch = false)
        {
            CheckParameter.ForNull(this.step);

            using (Transaction.On(this.ResultsFile))
            {
                // Set the diagnostic signals for this experiment.
                // Storing in each zone to be backwards compatabile.
                this.ResultsFile.ScalarPool[ARScalarIds.ARDiagnosticSignals].SetValue((int)this.DiagnosticSignals);

                // Create the results zone.
                IResultsZone zone = this.ResultsFile.InsertZone(this.ResultsFile.Count, procedureType, rampType, variables,
                    CalroVex.CommonComponents.ResultsHandler.FromExperiment.Yes, suppressActiveViewSwitch);
                zone.Name = name;
                zone.Matrix.CalculatorActive = true;

                // Store the ID of the step.
                zone.ProcedureStepId = this.StepId;

                // Record the outcome of this step
                zone.ScalarPool[ARScalarIds.StepTermination].SetValue((int)this.TerminationReason);
                
                // Store the instrument gap value at the start of the run.
                zone.ScalarPool[ScalarIds.GapAtStart].SetValue(this.Instrument.InstrumentGap);

                if (allowAdditionalVariables)
                {
                    if (this.RunTrail != null)
                    {
                        this.RunTrail.AddVariablesToZone(zone, this);
                    }
                }

                // Add it to the collection
                this.AddResultsZone(zone);
            }
        }

        /// <summary>
        /// When overridden, creates a unique name by which the step can be identified in the
        /// results tree view.
        /// </summary>
        /// <param name="stepName">Step name.</param>
        /// <returns>Unique step name.</returns>
        protected virtual string GetUniqueStepName(string stepName)
        {
            if (this.ResultsFile != null)
            {
                // Using number of results zones of results file, instead of results zones,
                // to continue to number across multiple conditioning steps, etc.
                return string.Format(
                    CultureInfo.CurrentCulture, "{0} - {1}", stepName, this.ResultsFile.Count + 1);
            }
            else
            {
                // Null results file is used for Unit Testing...
                return stepName;
            }
        }

        /// <summary>
        /// Clears the bucket of real time values for the current point.
        /// </summary>
        protected virtual void CreateCurrentPointRealTimeScalars()
        {
            this.CurrentPointRealTimeScalars.Clear();
        }

        /// <summary>
        /// Sends a data configure comms request to the instrument - required for comms commands that return data.
        /// </summary>
        /// <param name="dataFlags">Data configuration.</param>
        /// <returns>Comms error.</returns>
        protected ActualCommsError SendDataConfigure(DataConfigureSettings dataFlags)
        {
            // Save it
            this.DataConfiguration = dataFlags;
            return SendDataConfigureMessage(this.ExtendedDataConfiguration, this.Instrument);
        }

        /// <summary>
        /// Calls the method within the StepTerminationChecker for creating the
        /// a termination reason scalar for each zone that matches the finishing
        /// results matrix.
        /// </summary>
        /// <param name="reason">The reason found.</param>
        protected void CopyTerminationReasonToAllZones(StepTerminationReason reason)
        {
            this.terminationChecker.CopyTerminationReasonToAllZones(reason, this.zones);
        }

        /// <summary>
        /// Calls the method within the StepTerminationChecker for creating the
        /// a termination reason scalar for each zone that matches the finishing
        /// results matrix.
        /// </summary>
        /// <param name="reason">The reason found.</param>
        protected void CopyTerminationReasonToLastZone(StepTerminationReason reason)
        {
            this.terminationChecker.CopyTerminationReasonToLastZone(reason, this.zones);
        }

        /// <summary>
        /// Determines the termination reason using the absabortflag and the comms error in the <see cref="InjectedCommsError"/>
        /// property if non-null.
        /// </summary>
        /// <param name="commsError">The reason for failure for the test.</param>
        /// <returns>The termination reason to store from running the test.</returns>
        protected StepTerminationReason DetermineTerminationReason(ActualCommsError commsError)
        {
            // An injected test error takes precedence over the real comms error.
            if (!this.InjectedCommsError.IsNoError)
            {
                return this.terminationChecker.DetermineTerminationReason(this.InjectedCommsError);
            }
            else
            {
                return this.terminationChecker.DetermineTerminationReason(commsError);
            }
        }

        /// <summary>
        /// Calls instrument to read gap and stores it as GapValue.
        /// </summary>
        protected ActualCommsError ReadAndStoreGap()
        {
            CommsReply<GapValue> gap = this.Instrument.ReadGap();
            // GapValue keeps its previous value when the read fails or an abort is pending. The
            // comms error is returned in both cases.
            if (this.CheckContinue(gap.CommsError))
            {
                this.GapValue = gap.Value;
            }

            return gap.CommsError;
        }

        /// <summary>
        /// Checks if it is time to store an image and if so call storing the image
        /// with the current image time.
        /// </summary>
        /// <param name="pointNumber">Current index of the results ResultsMatrix point column.</param>
        /// <param name="results">The results matrix to add the image.</param>
        protected virtual void StoreImageIfRequired(int pointNumber, ResultsMatrix results)
        {
            this.StoreImageIfRequired(
                pointNumber, 
                results, 
                this.GetIntParameter(RheologyScalarIds.ProcedureImageTime));
        }

        /// <summary>
        /// Checks if it is time to store an image and if so calls storing the image
        /// with the time given.
        /// </summary>
        /// <param name="pointNumber">Current index of the results ResultsMatrix point column.</param>
        /// <param name="results">The results matrix to add the image.</param>
        /// <param name="timeBetweenImages">The time betweem imagess for this step.</param>
        protected void StoreImageIfRequired(int pointNumber, ResultsMatrix results, int timeBetweenImages)
        {
            // Only store an image once the time between images has passed.
            if ((DateTime.UtcNow - this.timeLastImageStored).TotalSeconds > timeBetweenImages)
            {
                // Only if saving images is enabled for the step.
                if (this.GetBoolParameter(RheologyScalarIds.ProcedureSaveImage))
                {
                    // There is a video capture device or image upload source.
                    if (this.RunTrail != null)
                    {
                        // Write image.
                        Image image;
                        this.StoreImage(pointNumber, results, out image);
                        if (image != null)
                        {
                            this.timeLastImageStored = DateTime.UtcNow;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write the specified image to the results.
        /// </summary>
        /// <param name="pointNumber">Current point index.</param>
        /// <param name="results">The results matrix to add the image.</param>
        /// <param name="image">The image that was stored.</param>
        protected void StoreImage(int pointNumber, ResultsMatrix results, out Image image)
        {
            // If a Capture Device is being used create a bitmap to be used as an image to store.
            bool loadedFromFile;
            image = this.RunTrail.CreateCopyOfLastCapturedImage(this.Instrument, out loadedFromFile);

            if (image != null)
            {
                // Save the proper image size and type
                ExperimentImageStoreFormat imageStoreFormat = this.instrument.ImageStoreFormat;
                ImageFormat imageFormat = this.instrument.ImageFileFormat;
                Image storedImage;
                // The image is converted to grayscale only for images captured live. Images loaded
                // from file are stored as they are.
                if (imageStoreFormat == ExperimentImageStoreFormat.GreyScale8Bit && loadedFromFile == false)
                {
                    storedImage = BitmapManipulator.ConvertToGrayScale(image as Bitmap, true);
                }
                else
                {
                    // Images already captured in Grayscale by appliances/camera's.
                    storedImage = image;
                }

                // Attach the image to the results.
                string oldState = this.StatusText1;
                this.ShowStatusTextOnly(Resources.StoringImageStatus);
                int count = results.PointCount;
                // One attachment is made per iteration, running from pointNumber to the end of the
                // matrix. Each attachment is added at pointNumber.
                for (int index = pointNumber; index < count; index++)
                {
                    Attachment attachment = ImageHelper.MakeAttachment(
                        storedImage, imageFormat, imageStoreFormat == ExperimentImageStoreFormat.GreyScale8Bit);
                    results.AddPointAttachment(pointNumber, attachment);
                }

                this.ShowStatusTextOnly(oldState);
            }
        }

        /// <summary>
        /// Raises the <see cref="ZoneAdded"/> event.
        /// </summary>
        protected void OnZoneAdded()
        {
            if (this.ZoneAdded != null)
            {
                this.ZoneAdded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="RampStarted"/> event.
        /// </summary>
        /// <param name="timeOffset">The time offset.</param>
        protected void OnRampStarted(double timeOffset)
        {
            if (this.RampStarted != null)
            {
                this.RampStarted(this, new RampStartedEventArgs() { RunTimeAtStart = timeOffset });
            }
        }

        /// <summary>
        /// Handles cleanup after stopping a procedure, such as closing the file.
        /// </summary>
        protected virtual void OnStepEnded()
        {
            // Regardless of the type of test, clear
            // the status on end;
            this.ClearStatus();

            this.CloseTimeLeftDisplayHandler();

            // The termination checker is disposed here. HasStepEnded and TerminationReason read
            // from it afterwards, so ResetStep must create a new checker before the step is
            // reused.
            if (this.terminationChecker != null)
            {
                this.terminationChecker.Dispose();
            }

            if (this.StepEnded != null)
            {
                this.StepEnded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Updates any test bounds check type scalers with any changes.
        /// </summary>
        protected void UpdateStepTerminationType()
        {
            this.terminationChecker.UpdateStepTerminationType();
        }

        /// <summary>
        /// Add a new zone to the list.
        /// Notifies those interested that we have added a new zone.
        /// </summary>
        /// <param name="zone">Results zone to add.</param>
        protected void AddResultsZone(IResultsZone zone)
        {
            CheckParameter.ForNull(zone);
            this.zones.Add(zone);

            // The real-time zone hook runs before ZoneAdded is raised, so handlers can see the
            // real-time zone.
            this.CreateRealTimeResults();
            this.OnZoneAdded();
        }

        /// <summary>
        /// Removes the contents of results zones.
        /// </summary>
        protected void ClearResultsZones()
        {
            this.zones.Clear();
        }

        /// <summary>
        /// When overridden in a derived class, allows creation of the real time results
        /// zone which can be used for acquiring data used in real time displays.
        /// </summary>
        protected virtual void CreateRealTimeResults()
        {
        }

        /// <summary>
        /// Initializes the number of points to display except for zero.
        /// </summary>
        protected void InitializeNumberOfPointsDisplay()
        {
            using (Transaction.On(this.StatusScalars))
            {
                this.StatusDisplay = StatusControlDisplayItems.PointNumAndText;
                this.StatusText1 = string.Empty;
            }
        }

        /// <summary>
        /// Initializes the time left display handler starting with max time.
        /// </summary>
        protected void InitializeTimeLeftDisplay()
        {
            using (Transaction.On(this.StatusScalars))
            {
                this.StatusDisplay = StatusControlDisplayItems.TimeToGo;

                this.StatusText1 = string.Empty;
                // MaxTime in seconds is truncated to int. The total time shows the same starting
                // value.
                this.StatusTimeLeft = (int)this.MaxTime;
                this.StatusTotalTime = this.StatusTimeLeft;
                this.CloseTimeLeftDisplayHandler();

                this.TimeLeftDisplayHandler = new TimeLeftDisplayHandler(this, this.StepStartTime, (int)this.MaxTime);

                // Only if it is a valid date does a meaningful startupdate get done...
                if (this.stepStartTime.Kind != DateTimeKind.Unspecified)
                {
                    this.TimeLeftDisplayHandler.Start();
                }
            }
        }

        /// <summary>
        /// Updates the status text of the time left display.
        /// </summary>
        /// <param name="text">Text to display.</param>
        public void ShowStatusTextOnly(string text)
        {
            this.ShowStatusTextOnly(text, StatusControlDisplayItems.Text1);
        }

        /// <summary>
        /// Updates the status text of the time left display, the caller can specify what type of information to display.
        /// </summary>
        /// <param name="text">Text to display.</param>
        /// <param name="whatToDisplay">GUI status that should be displayed.</param>
        protected void ShowStatusTextOnly(string text, StatusControlDisplayItems whatToDisplay)
        {
            // Any running time-left handler is stopped first, so it cannot overwrite the text-only
            // status.
            this.CloseTimeLeftDisplayHandler();
            this.StatusDisplay = whatToDisplay;
            this.StatusText1 = text;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">Set to <see langword="true"/> to release both managed
        /// and unmanaged resources; <see langword="false"/> to release only unmanaged
        /// resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose of the time left display handler
                if (this.TimeLeftDisplayHandler != null)
                {
                    this.TimeLeftDisplayHandler.Dispose();
                    this.TimeLeftDisplayHandler = null;
                }

                if (this.terminationChecker != null)
                {
                    this.terminationChecker.Dispose();
                }
            }
        }

        /// <summary>
        /// Checks whether the temperature argument is valid and returns the appropriate set of flags.
        /// </summary>
        /// <param name="temperature">Running temperature.</param>
        /// <returns>Flag indicating whether the temperature is valid.</returns>
        protected virtual ResultsValueStoredFlags CheckTemperatureResultValue(double temperature)
        {
            ResultsValueStoredFlags temperatureFlag = ResultsValueStoredFlags.None;

            CommsReply<double> requiredTemperature = this.GetRequiredTemperature();
            // When the required temperature cannot be read, no flags are returned, so the point is
            // not marked.
            if (this.CheckContinue(requiredTemperature.CommsError))
            {
                temperatureFlag = this.CheckTemperatureResultValue(temperature, requiredTemperature.Value);
            }

            return temperatureFlag;
        }

        /// <summary>
        /// Checks whether the temperature argument is valid and returns the appropriate set of flags.
        /// </summary>
        /// <param name="temperature">Running temperature.</param>
        /// <param name="requiredTemperature">The required temperature.</param>
        /// <returns>Flag indicating whether the temperature is valid.</returns>
        protected ResultsValueStoredFlags CheckTemperatureResultValue(double temperature, double requiredTemperature)
        {
            return TestValueLimits.CheckTemperatureResultValue(
                temperature, requiredTemperature, this.Instrument.ExperimentOptionsInternal.AllStepsOptions);
        }

        /// <summary>
        /// Waits for a given ammout of time, not less than Minimum("RunWaitAccuracyMsActual", minimum).  
        /// If using string based comms makes EQUOF queries.
        /// </summary>
        /// <param name="waitHandler">Abort handler.</param>
        /// <param name="timeToWait">Time to wait.</param>
        /// <param name="timeToWaitFrom">Time to wait from.</param>
        /// <param name="terminationTypeMask">Options of the step to test for termination.</param>
        protected WaitTerminationReason WaitForTimeWithValueChecking(
            WaitTimeHandler waitHandler,
            double timeToWait, 
            DateTime timeToWaitFrom, 
            StepTerminationTypes terminationTypeMask)
        {
            WaitTerminationReason reason = WaitTerminationReason.TimeExpired;

            // Add in the StepMaxTime time
            double timeToGo = this.CalculateTimeToGoMaxTime(timeToWait, timeToWaitFrom); 

            // The wait text is shown only for waits longer than one second.
            if (timeToGo > 1000)
            {
                // Show the status text of the wait
                this.StatusText1 = waitHandler.StatusText;
            }

            // The loop runs until the step ends, the time runs out, or an abort is requested. An
            // abort always wins over any other reason in the return value.
            while (!this.HasStepEnded && (timeToGo > 0) && !this.RequireAbortStep)
            {
                // Check for the close and abort events
                if (IsEventSet(waitHandler.Event1))
                {
                    reason = WaitTerminationReason.Event1;
                    break;
                }

                if (IsEventSet(waitHandler.Event2))
                {
                    reason = WaitTerminationReason.Event2;
                    break;
                }

                // Check to see if we need to read the last termination value
                // Performance is important here....
                bool doSecondPartOfWait = true;

                // If doing test bounds or equilibirum checking check if we need to read the last value in the matrix.  
                // There is overhead in doing the read, therefore we only do it if the new timeToGo exceeds the timeToReadLastTerminationValue.  
                // Time to read the last termination value is used since it is include bounds and bounds limits.
                if (this.terminationChecker.GetDoTestBoundsCheck(terminationTypeMask))
                {
                    // The instrument is polled only while the remaining time is longer than the
                    // cost of reading the termination value. Otherwise the rest of the wait is a
                    // single timed wait.
                    doSecondPartOfWait = timeToGo > this.terminationChecker.TimeToReadLastTerminationValue;
                }

                // If the timeToGo has exceeded max wait time credit then accumulate the elapsed time and do
                // a termination test.
                if (doSecondPartOfWait)
                {
                    // Check whether the step has ended using values from the instrument.
                    bool stepEnded = this.CheckStepEnded(TerminationValue.FromInstrument, terminationTypeMask);
                    if (stepEnded)
                    {
                        // Step ended prematurely or MaxTime expired.
                        if (this.TerminationReason == StepTerminationReason.BoundExceeded
                            || this.TerminationReason == StepTerminationReason.Equilibrium)
                        {
                            reason = WaitTerminationReason.StepTermination;
                            break;
                        }
                    }
                    else
                    {
                        // Relinquish the remainder of the time slice to prevent busy waiting
                        Thread.Sleep(0);
                    }
                }
                else
                {
                    reason = this.WaitTimed(waitHandler, timeToWait, timeToWaitFrom, terminationTypeMask);
                }

                // The remaining time is recomputed from the clock each pass, so time spent polling
                // counts against the wait.
                timeToGo = this.CalculateTimeToGoMaxTime(timeToWait, timeToWaitFrom); 
            }

            return this.RequireAbortStep ? WaitTerminationReason.UserAborted : reason;
        }

        /// <summary>
        /// Returns true is a event is okay to be waited on and it is set.
        /// </summary>
        /// <param name="waitHandle">Yhe event to wait on.</param>
        /// <returns>True if wait hasn't released and is okay to wait on.</returns>
        private static bool IsEventSet(WaitHandle waitHandle)
        {
            // A zero-timeout WaitOne polls the handle without blocking. A null handle counts as
            // not set.
            return waitHandle != null && waitHandle.WaitOne(0, false);
        }

        /// <summary>
        /// Sets the flags for the point on the specified matrix.
        /// </summary>
        /// <param name="results">Results to update.</param>
        /// <param name="idVariable">Variable identifier.</param>
        /// <param name="pointIndex">Point index.</param>
        /// <param name="flags">Flags to set.</param>
        private static void SetValueFlags(
            ResultsMatrix results, 
            Guid idVariable, 
            int pointIndex, 
            ResultsValueStoredFlags flags)
        {
            if ((flags & ResultsValueStoredFlags.Temperature) != 0)
            {
                results.SetValueFlag(idVariable, pointIndex, ResultsValueStoredFlags.Temperature);
            }

            if ((flags & ResultsValueStoredFlags.Saturated) != 0)
            {
                results.SetValueFlag(idVariable, pointIndex, ResultsValueStoredFlags.Saturated);
            }
        }

        /// <summary>
        /// Waits for a given ammout of time, not less than Minimum("RunWaitAccuracyMsActual", minimum).  
        /// If using string based comms makes EQUOF queries.
        /// </summary>
        /// <param name="waitHandler">Abort handler.</param>
        /// <param name="timeToWait">Time to wait.</param>
        /// <param name="timeToWaitFrom">Time to wait from.</param>
        /// <param name="terminationTypeMask">Options of the step to test for termination.</param>
        private WaitTerminationReason WaitTimed(
            WaitHandlerBase waitHandler, 
            double timeToWait, 
            DateTime timeToWaitFrom,
            StepTerminationTypes terminationTypeMask)
        {
            // To ensure no fatal errors downstream.
            WaitTerminationReason reason = WaitTerminationReason.TimeExpired;
            // The wait starts at 1 ms, so if the max-time branch is skipped because the step has
            // already ended, the positive check still passes. The later HasStepEnded check then
            // prevents the wait.
            double numberOfMilliSecondsToWait = 1.0; // We can't ever create a zero timer.

            // This will force the current value of the related instrument scalar into the matrix scalar.
            // The current scalar value may have come in as part of definite or streamed data from the
            // acknowledgment coming back from sending a message like ramp temp, positon, etc...
            this.CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.AllExceptEquilibrium);

            // Don't do something inefficient if expecting not to use MaxTime test.
            if (this.terminationChecker.GetDoTestMaxTime(terminationTypeMask))
            {
                // Check if the step already terminated
                if (!this.HasStepEnded)
                {
                    numberOfMilliSecondsToWait = this.CalculateTimeToGoMaxTime(timeToWait, timeToWaitFrom);
                }
            }
            else
            {
                numberOfMilliSecondsToWait = timeToWait - (DateTime.UtcNow - timeToWaitFrom).TotalMilliseconds;
            }

            if (numberOfMilliSecondsToWait > 0)
            {
                if (!this.HasStepEnded)
                {
                    // The wait handler takes seconds, while the computation here is in
                    // milliseconds.
                    waitHandler.TimeToWait = numberOfMilliSecondsToWait / 1000.0;
                    waitHandler.Wait();
                    reason = waitHandler.TerminationReason;
                }
            }

            return reason;
        }

        /// <summary>
        /// Returns the amount of time that is still needed to wait, taking into account the MaxTime scalar.
        /// </summary>
        /// <param name="timeToWait">Amount in milliseconds to wait.</param>
        /// <param name="timeToWaitFrom">Datetime to begin calculation.</param>
        private double CalculateTimeToGoMaxTime(double timeToWait, DateTime timeToWaitFrom)
        {
            // Time is in milliseconds and counts from timeToWaitFrom. The result is negative once
            // the deadline has passed.
            double actualTimeToWaitFor = timeToWait - (DateTime.UtcNow - timeToWaitFrom).TotalMilliseconds;

            if (this.TerminateOnMaxTime)
            {
                double totalMaxTime = this.MaxTime; // Seconds
                double timeToGoMaxTime = (totalMaxTime * 1000) - (DateTime.UtcNow - this.StepStartTime).TotalMilliseconds;
                // The wait is shortened to the remaining MaxTime only while that remainder is not
                // negative. Once MaxTime has passed, the normal wait time applies. Example: 5000
                // ms still to wait but 2000 ms left of MaxTime gives 2000.
                if (timeToGoMaxTime >= 0 && timeToGoMaxTime < actualTimeToWaitFor)
                {
                    actualTimeToWaitFor = timeToGoMaxTime;
                }
            }
            return actualTimeToWaitFor;
        }

        /// <summary>
        /// Helper function to get last value at an optional point.
        /// </summary>
        /// <param name="variableId">Variable identifier.</param>
        /// <param name="optionalPointNumber">The point to get the value for -- if non-negative.</param>
        /// <param name="valueFlags">Resulting value flags.</param>
        /// <returns>Resulting value.</returns>
        protected double GetValue(Guid variableId, int optionalPointNumber, out ResultsValueFlags valueFlags)
        {
            return this.GetValue(this.Results, variableId, optionalPointNumber, out valueFlags);
        }

        /// <summary>
        /// Helper function to get last value at an optional point.
        /// </summary>
        /// <param name="resultsMatrix">Results matrix to extract values from.</param>
        /// <param name="variableId">Variable identifier.</param>
        /// <param name="optionalPointNumber">The point to get the value for -- if non-negative.</param>
        /// <param name="valueFlags">Resulting value flags.</param>
        /// <returns>Resulting value.</returns>
        protected double GetValue(
            ResultsMatrix resultsMatrix, Guid variableId, int optionalPointNumber, out ResultsValueFlags valueFlags)
        {   
            // A negative point number reads point 0. An empty or null matrix yields NaN with
            // default flags.
            int pointNumber = (optionalPointNumber >= 0) ? optionalPointNumber : 0;

            if (resultsMatrix != null && resultsMatrix.PointCount > pointNumber)
            {
                valueFlags = resultsMatrix.GetValueFlags(variableId, pointNumber);
                return resultsMatrix.GetDouble(variableId, pointNumber);
            }
            else
            {
                valueFlags = new ResultsValueFlags();
                return double.NaN;
            }
        }

        /// <summary>
        /// Calculates the starting shear control scalar.
        /// </summary>
        /// <param name="temperatureRamp">Temperature ramp.</param>
        /// <returns>starting shear.</returns>
        public double GetStepRepeatInitialValue(TemperatureRampBase temperatureRamp)
        {
            double shear = double.NaN;

            // Get the current valid identifier
            Guid repeatVariableId = this.StepRepeatVariableId;

            // Verify the identifier and get the corresponding variable
            if ((repeatVariableId != Guid.Empty) && this.ContainsScalar(repeatVariableId))
            {
                // We need to actually get from the "temperatureRamp" scalar, when step repeat on temperature
                // or else we do not retrieve correct initial value until step completes and we can update the temperatureRamp.
                if (repeatVariableId == RheologyScalarIds.ProcedureTemperature)
                {
                    if (temperatureRamp != null)
                    {
                        shear = temperatureRamp.InitialTemperature;
                    }
                    else
                    {
                        // Fall back to get it to where we don't blow up..
                        shear = this.GetScalar(repeatVariableId).GetDouble();
                    }
                }
                else
                {
                    shear = this.GetScalar(repeatVariableId).GetDouble();
                }
            }

            return shear;
        }

        /// <summary>
        /// Resets the step by creating a new termination checker.
        /// </summary>
        protected void ResetStep()
        {
            // A new checker is required before re-running, because OnStepEnded disposes the old
            // one.
            this.terminationChecker = new StepTerminationChecker(this);
        }

        /// <summary>
        /// Closes the time left display handler cleaning up messages allocated and disposes of the timer.
        /// </summary>
        private void CloseTimeLeftDisplayHandler()
        {
            if (this.TimeLeftDisplayHandler != null)
            {
                this.TimeLeftDisplayHandler.Stop();
                this.TimeLeftDisplayHandler.Dispose();
                this.TimeLeftDisplayHandler = null;
            }
        }

        #endregion Protected Methods

        #endregion Methods
    }
}
