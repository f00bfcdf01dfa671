/*
 * Runs a conditioning step that loads a sample. In order, it sets the sample compression mode,
 * starts any superimposed rotation, drives the gap to a target chosen by the gap type, optionally
 * shows a prompt, and then stops the rotation. While these instrument actions run, a background
 * thread reads instrument and accessory values at a fixed interval. It stores each reading as a
 * result point, or passes it to an overridable hook when data collection is off. The two threads
 * share EndDataCollection, a reset event that tells the reader to stop, and DataReadFailReason,
 * through which a read failure halts the remaining actions. PerformStep must start the reader
 * before the actions and close it in a finally block, so the reader is stopped even when an action
 * throws.
 */
#region Using directives

using System;
using System.Globalization;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.Properties;

using InstrumentScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;

#endregion

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    internal class ConditioningSampleLoadStep : ProcedureStep, ITemperatureControlStep
    {
        #region Enums
        /// <summary>
        /// Compression directions stored in the sample compression mode scalar (values of our own
        /// choosing, numbered on from SampleCompressionMode).
        /// </summary>
        public enum CompressionType
        {
            CompressionAndExtension = 13,
            ExtensionOnly = 14,
        }

        /// <summary>
        /// The prompt choice is cast from a stored scalar number, so these members must keep their
        /// order: 0 is LoadSample, 1 is TrimSample and 2 is CleanSample.
        /// </summary>
        enum DisplayPromptSelection
        {
            LoadSample,
            TrimSample,
            CleanSample,
        }

        /// <summary>
        /// The stored gap-type scalar is cast straight to this enum, so reordering the members
        /// would change which gap every saved procedure targets.
        /// </summary>
        enum TargetGapType
        {
            GeometryGap,
            LoadingGap,
            OtherGap,
            TrimGap,
        }

        #endregion

        #region Protected Fields and Properties

        /// <summary>
        /// Only the two-argument constructor assigns this ramp. The other constructors leave it
        /// null, so SendInitialValues and GetRequiredTemperature work only on a step built with the
        /// instrument.
        /// </summary>
        protected TemperatureRampBase TemperatureRamp { get ; set ; }

        /// <summary>
        /// The data thread writes this value and the step thread reads it between stages, so a read
        /// failure stops the remaining gap actions.
        /// </summary>
        protected ActualCommsError DataReadFailReason { get; set; }

        /// <summary>
        /// Decides whether a result set is created and whether each reading goes to StoreData or to
        /// StoreSpecialDataWhenCollectDataNotSet.
        /// </summary>
        protected virtual bool DoCollectData
        {
            get { return GetBoolParameter( InstrumentScalarIds.ProcedureGapAcqOn ) ; }

        }

        protected bool EndDataCollection
        {
            // WaitOne(0) polls the event without blocking. After disposal the property reports
            // true, so the reader loop stops instead of touching a disposed handle.
            get { return _alreadyDisposed || _endDataCollectionEvent.WaitOne( 0, false ) ; }
            set
            {
                // Setting the value after disposal is ignored, because the event handle is already
                // released.
                if (!_alreadyDisposed)
                {
                    if (value)
                    {
                        _endDataCollectionEvent.Set();
                    }
                    else
                    {
                        _endDataCollectionEvent.Reset();
                    }
                }
            }
        }

        #endregion

        #region Private Properties

        protected Thread _dataThread;

        /// <summary>
        /// InitializeParameters registers each of these scalars with no default value. The
        /// properties below read them.
        /// </summary>
        private readonly Guid[] _scalarIds = new Guid[]
        {
            InstrumentScalarIds.ProcedureGapGapType,
            InstrumentScalarIds.ProcedureGapEnd,
            ARScalarIds.ArProcedureSampleCompressionMode,
            ARScalarIds.ArProcedureGapForceCmd,
            ARScalarIds.ArProcedureGapRate,
            InstrumentScalarIds.ProcedureGapMaxTime,
            ARScalarIds.ArProcedureGapHenckyRate,
            ARScalarIds.ArProcedureSampleCompressionDistance,
            InstrumentScalarIds.ProcedureGapPromptFlag,
            InstrumentScalarIds.ProcedureGapPausePrompt,
            InstrumentScalarIds.ProcedureGapAcqOn,
            InstrumentScalarIds.ProcedureSamplingRateType,
            InstrumentScalarIds.ProcedureSamplesPerSecond,
            InstrumentScalarIds.ProcedureSecondsPerSample,
            InstrumentScalarIds.ProcedureSamplePoints,
            InstrumentScalarIds.ProcedureSaveImage,
            InstrumentScalarIds.ProcedureImageTime,
            InstrumentScalarIds.ProcedureStdyOscOn,
            InstrumentScalarIds.ProcedureAngularVelocity,
        };

        /// <summary>
        /// CloseDataThread waits on this event for at most five seconds.
        /// </summary>
        private readonly ManualResetEvent _threadHasClosedEvent = new ManualResetEvent(false); // initial state is non-signalled.
        /// <summary>
        /// This event is also handed to the wait handler as Event1, so setting it wakes a reader
        /// that is in the middle of its wait between points.
        /// </summary>
        private readonly ManualResetEvent _endDataCollectionEvent = new ManualResetEvent(false); // initial state is non-signalled.
        /// <summary>
        /// Marked volatile because Dispose writes it on one thread while the data thread reads it
        /// through EndDataCollection.
        /// </summary>
        private volatile bool _alreadyDisposed;


        private bool DoSetTemperature
        {
            // The temperature is set only when the step does not inherit one.
            get { return !GetBoolParameter( InstrumentScalarIds.ProcedureInheritTemperature ) ; }
        }

        private double Temperature
        {
            get { return GetParameter( InstrumentScalarIds.ProcedureTemperature  ) ; }
        }

        private bool DoSetSuperimposedRotation
        {
            get { return GetBoolParameter( InstrumentScalarIds.ProcedureStdyOscOn ) ; }
        }

        private double AngularVelocity
        {
            get { return GetParameter( InstrumentScalarIds.ProcedureAngularVelocity  ) ; }
        }

        private double GapMaxTime
        {
            get { return GetParameter( InstrumentScalarIds.ProcedureGapMaxTime ) ; }
        }

        private bool DoPauseAfterGapSet
        {
            get { return GetBoolParameter( InstrumentScalarIds.ProcedureGapPromptFlag ) ; }
        }

        private TargetGapType SetGapType
        {
            // The scalar is stored as a double and goes through int to reach the enum, so a stored
            // 1.0 selects LoadingGap.
            get { return (TargetGapType)(int)GetParameter( InstrumentScalarIds.ProcedureGapGapType ) ; }
        }

        public double OtherGap
        {
            get { return GetParameter( InstrumentScalarIds.ProcedureGapEnd  ) ; }
        }

        private SampleCompressionMode SampleCompression
        {
            get { return (SampleCompressionMode)(int)GetParameter( ARScalarIds.ArProcedureSampleCompressionMode ) ; }
        }

        private DisplayPromptSelection AfterGapSetPrompt
        {
            get { return (DisplayPromptSelection)(int)GetParameter( InstrumentScalarIds.ProcedureGapPausePrompt ) ; }
        }

        /// <summary>
        /// Virtual, so derived steps can show different trim wording for the TrimSample prompt.
        /// </summary>
        protected virtual string TrimSamplePrompt
        {
            get { return Properties.Resources.TrimSamplePrompt; }
        }

        private double GapRate
        {
            get { return GetParameter( ARScalarIds.ArProcedureGapRate  ) ; }
        }

        private double GapHenckyRate
        {
            get { return GetParameter( ARScalarIds.ArProcedureGapHenckyRate  ) ; }
        }

        private double GapForce
        {
            get { return GetParameter( ARScalarIds.ArProcedureGapForceCmd  ) ; }
        }

        private double CompressionDistance
        {
            get { return GetParameter( ARScalarIds.ArProcedureSampleCompressionDistance  ) ; }
        }

        /// <summary>
        /// This class returns false. A derived step that returns true makes PerformStep send
        /// GAPABORT after the instrument actions.
        /// </summary>
        protected virtual bool AbortGapActionEndOfInstrumentActions
        {
            get { return false; }
        }

        #endregion

        #region Constructor


        public ConditioningSampleLoadStep( IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
        {
            // Throws unless the procedure type matches this step's ProcedureType, which is sample
            // conditioning.
            CheckParameter.ForEquality((int) stepToRun.ProcedureType, (int) this.ProcedureType);

            TemperatureOverrideAllowed = AllowUserOverride.Yes;
            // The step keeps one fixed temperature, so it uses a single-temperature ramp built
            // over this step's own parameters.
            TemperatureRamp = new SingleTemperature( this );
        }

        /// <summary>
        /// Default Constructor used only by information class
        /// </summary>
        public ConditioningSampleLoadStep()
        {
            TemperatureOverrideAllowed = AllowUserOverride.Yes;
        }

        /// <summary>
        /// Simple constructor used just for storing step data, doesn't work as a step.
        /// </summary>
        /// <param name="stepToRun">The step structure data to store</param>
        public ConditioningSampleLoadStep( IProcedure stepToRun ) : base( stepToRun )
        {
            TemperatureOverrideAllowed = AllowUserOverride.Yes;
        }

        #endregion Constructor


        #region Public Properties

        public override ProcedureType ProcedureType
        {
            get { return ProcedureType.SampleConditioning; }
        }

        public override int RampType
        {
            get { return (int)ArRampType.ProcedureConditioning; }
        }

        public override bool IsConditioningStep
        {
            get { return true; }
        }

        public AllowUserOverride TemperatureOverrideAllowed { get; set; }

        public override Guid[] RealTimeVariables
        {
            // The step exposes no variables for real-time display, and each read returns a new
            // empty array.
            get { return new Guid[0]; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The step plans no fixed number of points, so it always returns 0.
        /// </summary>
        public override int GetActualPointCount(FullDecade fullDecades)
        {
            //Dummy function just returning zero
            return 0;
        }

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // The standard temperature scalars are added first, then this step's own list, then
            // the termination scalars.
            TemperatureRampBase.AddStandardTemperatureScalars( procedure );

            foreach (Guid scalarId in _scalarIds)
            {
                AddScalar( procedure, scalarId, null );
            }

            // Both bound arguments are Guid.Empty, so no conditioning-specific scalars are
            // registered for the bounds check.
            AddStepTerminationScalars( procedure, ARScalarIds.ARProcedureStepTerminationVariables, ARScalarIds.ARProcedureStepTerminationVariable,
                                       ARScalarIds.ARProcedureStepEquilibriumVariables, ARScalarIds.ARProcedureStepEquilibriumVariable, Guid.Empty, Guid.Empty ); // Strange but true, don't use conditioning scalars for bounds check
            InitializeDerivedStepTerminationScalars( procedure, instrument );

            StepScalarHandler tempProcedureScalarHandler = new StepScalarHandler( instrument.ProcedureScalarHandler ) ;
        }

        public override double GetMaxTemperature()
        {
            // NaN signals that the step has no temperature of its own because it inherits one.
            // Otherwise the result is the configured setpoint.
            double maxTemperature = DoSetTemperature ? Temperature : double.NaN;

            System.Diagnostics.Trace.WriteLine( "ConditioningSampleLoadStep::GetMaxTemperature - returning " + maxTemperature.ToString(CultureInfo.InvariantCulture) ) ;

            return maxTemperature;
        }

        #endregion Public Methods

        #region Termination

        #region Temperature Bounds Check

        public override Guid StepTerminationBoundsCheckVariableId
        {
            get { return GetGuidParameter( ARScalarIds.ARProcedureStepTerminationVariable  ) ; }
        }
        #endregion Temperature Bounds Check
        #endregion Termination

        #region Protected Methods


        protected override void CreateResults( )
        {
            // A result set is built only when data collection is on. With it off, Results stays
            // unset here, and both store paths skip writing.
            if (DoCollectData)
            {
                base.CreateResults() ;
            }
        }

        /// <summary>
        /// Lets derived steps build results even when DoCollectData is false, for example to keep
        /// values through the special store hook.
        /// </summary>
        protected void CreateResultsRegardlessofDoCollectData( )
        {
            base.CreateResults();
        }

        protected override ActualCommsError InitializeParametersForRun()
        {
            // The termination type is refreshed from the current parameters before the step runs.
            UpdateStepTerminationType();

            return ActualCommsError.NoError;
        }

        protected override ActualCommsError SendInitialValues( )
        {
            return TemperatureRamp.SendInitialTemperature( );
        }

        protected override CommsReply< double > GetRequiredTemperature()
        {
            return TemperatureRamp.GetRequiredTemperature( );
        }

        protected override ActualCommsError PerformStep()
        {
            ActualCommsError failReason = ActualCommsError.NoError ;

            // The start time must be stored before the thread starts, because DataReader copies
            // StepStartTime into its request as soon as it runs.
            StoreStartTime();

            // Cleared before the reader starts so that a failure left from an earlier run cannot
            // halt this one.
            DataReadFailReason = ActualCommsError.NoError;

            StartDataThread();

            try
            {
                failReason = PerformStepInstActions();
            }

            finally
            {
                // Runs inside finally, so a derived step's gap abort is sent even when the actions
                // throw.
                if (AbortGapActionEndOfInstrumentActions)
                {
                    ActualCommsError  abortFail = Instrument.SendCommsRequest("GAPABORT", CommsRequestFlags.None);

                    // An abort failure replaces failReason only when the actions succeeded, so the
                    // first failure is the one reported.
                    if (failReason.IsNoError)
                    {
                        failReason = abortFail ;
                    }
                }

                // The thread is closed before the data-read failure is picked up, so any failure
                // it hit while stopping is included.
                CloseDataThread();

                ActualCommsError.UpdateFailReason(DataReadFailReason, failReason );
            }

            return failReason;
        }

        //The instrument specific actions have been split out from PerformStep() so that Conditioning Transient can override them.
        protected virtual ActualCommsError PerformStepInstActions()
        {
            // Each stage runs only if every earlier stage succeeded and the reader has not failed.
            // Compression comes first, then rotation, gap and prompt.
            ActualCommsError failReason = SetSampleCompressionMode();

            if (CheckStepCanContinue(failReason))
            {
                failReason = SetSuperimposedRotationIfRequired();
            }

            if (CheckStepCanContinue(failReason))
            {
                failReason = SetGap();
            }

            if (CheckStepCanContinue(failReason))
            {
                PauseAfterSetGap();
            }

            // Runs whatever happened earlier, so a spindle that was started is stopped even when
            // the gap move failed.
            ActualCommsError.UpdateFailReason(StopRotationIfRequired(), failReason);

            return failReason;
        }

        protected virtual bool CheckStepCanContinue( ActualCommsError failReason )
        {
            // Combines the base continue check with the reader's state, so a failed read stops the
            // step just as a failed command does.
            return CheckContinue(failReason) && DataReadFailReason.IsNoError;
        }

        private ActualCommsError SetSuperimposedRotationIfRequired( )
        {
            ActualCommsError failReason = ActualCommsError.NoError;

            if (DoSetSuperimposedRotation)
            {
                // Starts the superimposed rotation at the configured angular velocity before the
                // gap starts moving.
                failReason = Instrument.MotorControlBackground.SetVelocity(AngularVelocity, CommsRequestFlags.FlushOrExecute);
            }

            return failReason;
        }

        private ActualCommsError StopRotationIfRequired()
        {
            ActualCommsError failReason = ActualCommsError.NoError;

            if (DoSetSuperimposedRotation)
            {
                // Brings the spindle to zero velocity, and does this only when rotation was
                // requested.
                failReason = Instrument.MotorControlBackground.StopSpindle(StopSpindleCommand.ZeroVelocity, CommsRequestFlags.None);
            }

            return failReason;
        }

        private ActualCommsError SetGap()
        {
            ActualCommsError failReason = ActualCommsError.NoError;

            RheologyGeometry geometry = Instrument.CurrentGeometry;
            // With no current geometry there is no gap to target, so nothing moves and the method
            // returns NoError.
            if (geometry != null)
            {
                // NaN acts as "no target", so a stored gap type outside the four cases sends no
                // gap command.
                double targetGap = double.NaN;

                switch (SetGapType)
                {
                    case TargetGapType.GeometryGap:
                        targetGap = geometry.Gap;
                        break;

                    case TargetGapType.LoadingGap:
                        targetGap = geometry.BackoffDistance;
                        break;

                    case TargetGapType.TrimGap:
                        // A geometry without a trim gap adds 0. For example, a gap of 0.001 plus a
                        // trim gap of 0.00005 gives a target of 0.00105.
                        double trimGap = 0;
                        IRequiresTrimGap trimGeometry = geometry as IRequiresTrimGap;
                        if (trimGeometry != null)
                        {
                            trimGap = trimGeometry.TrimGap;
                        }
                        // size gap as geometry gap + trimgap - don't need transformations etc. those are dealt with in SendGap
                        targetGap = geometry.Gap + trimGap;
                        break;

                    case TargetGapType.OtherGap:
                        targetGap = OtherGap;
                        break;
                }

                if (!double.IsNaN(targetGap))
                {
                    // Waits until the gap is reached. The failure comes back through the
                    // parameters passed by ref, not through a return value.
                    var sendGapParameters = new SendGapParameters(targetGap) {WaitForGap = true};
                    Instrument.GapControlBackground.SendGapAndWait(ref sendGapParameters);
                    failReason = sendGapParameters.FailReason;
                    if (failReason.IsNoError)
                    {
                        // A head that cannot be raised only shows an information message;
                        // failReason stays NoError and the step goes on.
                        if (sendGapParameters.CannotRaiseHead)
                        {
                            TAMessageBox.ShowWithRequest(Properties.Resources.HeadCouldNotBeRaisedMessage, "Lab Suite TRIOS", MessageBoxIcon.Information);
                        }
                    }
                }
            }

            return failReason;
        }

        private ActualCommsError SetSampleCompressionMode()
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            // Linear mode sends GapRate and exponential mode sends the Hencky rate as the velocity
            // limit. Normal-force mode sends a force only when a normal force transducer is
            // fitted. Any other mode sends no rate.
            switch (SampleCompression)
            {
                case SampleCompressionMode.Linear:
                    failReason = SendCompressionVelocity(GapRate);
                    break;

                case SampleCompressionMode.Exponential:
                    failReason = SendCompressionVelocity(GapHenckyRate);
                    break;

                case SampleCompressionMode.NormalForce:
                    if (Instrument.HasNormalForceTransducer)
                    {
                        failReason = Instrument.SendNewPrmValue(ParameterConstant.PRM_Material_NormalForceCommand, GapForce, CommsRequestFlags.FlushOrExecute);
                    }
                    break;
            }


            // Normal-force mode is driven by force, so it never sends a target distance.
            if (CheckContinue(failReason) && SampleCompression != SampleCompressionMode.NormalForce)
            {
                failReason = SendCompressionDistance();
            }

            if (CheckContinue(failReason))
            {
                // The mode is sent after its rate and distance, and only if those sends succeeded.
                failReason = Instrument.GapControlBackground.SendSampleCompressionMode(SampleCompression);
            }

            return failReason;
        }

        private ActualCommsError SendCompressionVelocity(double gapRate)
        {
            // The rate is multiplied by MetersToUmConversion before it is sent as the motor's
            // velocity limit.
            return Instrument.SendNewPrmValue(ParameterConstant.PRM_Motor_CommandVelocityLimit, gapRate * AlpineConstants.MetersToUmConversion, CommsRequestFlags.FlushOrExecute);
        }

        private ActualCommsError SendCompressionDistance()
        {
            // Not doing 'if flags' as motor may have data waiting, like in material testing
            return Instrument.SendNewPrmValue(ParameterConstant.PRM_Motor_TargetDisplacement, CompressionDistance * AlpineConstants.MetersToUmConversion, CommsRequestFlags.FlushOrExecute);
        }

        private void PauseAfterSetGap()
        {
            if (DoPauseAfterGapSet)
            {
                // Starting from an empty string means an unknown prompt value shows no message.
                string pauseMessage = string.Empty;
                switch (AfterGapSetPrompt)
                {
                    case DisplayPromptSelection.LoadSample:
                        pauseMessage = Properties.Resources.LoadSamplePrompt;
                        break;

                    case DisplayPromptSelection.TrimSample:
                        pauseMessage = TrimSamplePrompt;
                        break;

                    case DisplayPromptSelection.CleanSample:
                        pauseMessage = Properties.Resources.CleanSamplePrompt;
                        break;

                    default:
                        Debug.Assert(pauseMessage != null);
                        break;
                }

                // A null or empty resource string is skipped, so no blank prompt is shown.
                if (pauseMessage != null && pauseMessage != string.Empty)
                {
                    TAMessageBox.ShowWithRequest(pauseMessage, "Lab Suite TRIOS", MessageBoxIcon.Information);
                }
            }
        }

        private void StartDataThread()
        {
            // A new reader thread is created for each run of the step.
            _dataThread = new Thread(DataReader);
            _dataThread.Name = "AR Sample Load Data";
            _dataThread.Start();
        }

        private void CloseDataThread()
        {

            if (_dataThread != null)
            {
                // Setting the event ends the reader's loop and wakes any wait it is in.
                EndDataCollection = true;
                _dataThread = null;
                // Waits up to five seconds. The step goes on after that even if the event is never
                // signalled.
                _threadHasClosedEvent.WaitOne(5000);  // wait for the new data thread to finish up.  This shouldn't take more than 50ms.
            }

        }

        protected virtual void DataReader()
        {
            // One request object is reused for every point. It carries the step start time so that
            // point times are measured from the start of the step.
            CreepExplicitRequest dataRecord = new CreepExplicitRequest(CommsRequestFlags.FlushOrExecute, Instrument,
                                                                       DiagnosticSignals)
            {
                StepStartTime = StepStartTime
            };

            AccessoryDataPoint accessoryPointRequest = new AccessoryDataPoint(this, Instrument);

            if (!DoCollectData)
            {
                // With collection off, the sample rate is forced to 1, so the samples-per-second
                // mode reads one point per second.
                CommonSamplesPerSecond = 1;
            }
            // Seeded with the current time, so the first reading comes one full interval after the
            // thread starts.
            DateTime lastPointTime = DateTime.UtcNow;

            double timeBetweenPoints = GetTimeBetweenPoints();

            ActualCommsError failReason = ActualCommsError.NoError;
            while (!EndDataCollection && failReason.IsNoError)
            {
                WaitForPointTime(lastPointTime, timeBetweenPoints);

                // Test quit now we may have been waiting and have been told to quit after the wait
                if (!EndDataCollection && !HasStepEnded)
                {
                    // Accessory values are requested only after the main record was read without
                    // error.
                    failReason = dataRecord.Request();

                    if (failReason.IsNoError)
                    {
                        failReason = accessoryPointRequest.Request();
                    }

                    if (!failReason.IsNoError)
                    {
                        // The failure is published and the stop event is set before returning, so
                        // the step thread sees it at its next CheckStepCanContinue.
                        DataReadFailReason = failReason;
                        Trace.WriteLine("DataReadLocalSampling - failed");

                        EndDataCollection = true;
                        return;
                    }
                    Trace.WriteLine("Explicit request - store data");
                    // copy the accessory requested values into the dataRecord to be stored
                    if (accessoryPointRequest.DataFlags != 0)
                    {
                        for (int index = 0; index < accessoryPointRequest.Count; index++)
                        {
                            double storeValue = accessoryPointRequest.GetValue(index);
                            dataRecord.DataRecord.SetValue(index + dataRecord.DataRecord.StandardValuesCount, storeValue);
                        }
                    }
                    if (DoCollectData)
                    {
                        StoreData(dataRecord.DataRecord);
                    }
                    else
                    {
                        StoreSpecialDataWhenCollectDataNotSet(dataRecord.DataRecord);
                    }

                    // The next wait is timed from the instrument's point time, not from the host
                    // clock after storing.
                    lastPointTime = dataRecord.PointTime;
                }
                else
                {
                    // This branch is reached when a stop was requested or the step ended during
                    // the wait. In either case the reader exits without reading.
                    if (HasStepEnded)
                    {
                        Debug.WriteLine("DataReadLocalSampling - Steps has ended (bounds check probably).");
                    }

                    return;
                }

                Thread.Sleep(0); // try to side-step a (hopefully) rather extreme spurious bounds crossing
            }
        }

        private double GetTimeBetweenPoints()
        {
            double timeBetweenPoints = 0;
            // Seconds-per-sample uses its value directly. In sample-points mode the maximum gap
            // time is spread over the points, so a GapMaxTime of 60 with 120 points gives 0.5 s.
            // Any other rate type gives 0.
            switch (CommonSamplingRateType)
            {
                case CommonSamplingRateType.SamplesPerSecond:
                    timeBetweenPoints = 1 / CommonSamplesPerSecond;
                    break;

                case CommonSamplingRateType.SecondsPerSample:
                    timeBetweenPoints = CommonSecondsPerSample;
                    break;

                case CommonSamplingRateType.SamplePoints:
                    timeBetweenPoints = GapMaxTime / SamplePoints;
                    break;
            }

            return timeBetweenPoints;
        }

        private void WaitForPointTime(DateTime lastPointTime, double timeBetweenPoints)
        {
            // The interval is converted from seconds to milliseconds. The handler shows no status
            // or countdown and does not allow a user override.
            using (WaitTimeHandler waitTimeHandler = new WaitTimeHandler(timeBetweenPoints * 1000, null, AllowUserOverride.No, Instrument))
            {
                waitTimeHandler.Event1 = _endDataCollectionEvent;
                waitTimeHandler.StatusUpdateRequired = StatusDisplaySettingsUpdates.None;
                waitTimeHandler.ShowTimeToGo = false;
                // Waits out the interval measured from lastPointTime. The wait can end early when
                // _endDataCollectionEvent is set.
                WaitForTime(waitTimeHandler, timeBetweenPoints * 1000, lastPointTime, StepTerminationTypes.All);
            }
        }


        protected virtual bool StoreData(PtData record)
        {
            // Nothing is stored when no result set exists, for example when CreateResults skipped
            // building one.
            ResultsMatrix results = Results;

            if (results != null)
            {
                // Writes one point's values inside a transaction on the results.
                using (Transaction.On(results))
                {
                    StoreData(record, results);
                }
            }

            // Returns the record's NotReady flag whether or not anything was stored.
            return record.NotReady;
        }

        /// <summary>
        /// The store requests to use for zero gap should NOT result in storage of data - just remember any interesting values
        /// </summary>
        /// <param name="record"></param>
        /// <returns>false if the data record is 'not ready' - record from NT</returns>
        protected virtual bool StoreSpecialDataWhenCollectDataNotSet(PtData record)
        {
            // Mirrors StoreData but routes the record to the hook, which stores nothing in this
            // class.
            ResultsMatrix results = Results;

            if (results != null)
            {
                using (Transaction.On(results))
                {
                    StoreSpecialDataWhenCollectDataNotSet(record, results);
                }
            }

            return record.NotReady;
        }

        protected virtual void StoreData( PtData record, ResultsMatrix results )
        {
            // The index is taken before AddPoint, so the first point is 0 and each new point's
            // index equals the previous count.
            int point = results.PointCount;

            results.AddPoint();

            // Record layout: 0 is time, 1 temperature, 2 torque, 3 velocity, 4 normal force, 5
            // displacement and 6 gap.
            double time = record.GetValue(0);
            SetValueInResults(results, VariableConstants.ZoneTimeSeconds, point, time);
            SetValueInResults(results, VariableConstants.Temperature, point, record.GetValue(1));
            double displacement = record.GetValue(5);
            // The first point's displacement is also saved as the zone's starting displacement
            // scalar, narrowed to float.
            if (point == 0)
            {
                ((SuperValue)results.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart]).SetNumericValue((float)displacement);
            }
            SetValueInResults(results, VariableConstants.Displacement, point, displacement);
            SetValueInResults(results, VariableConstants.NormalForce, point, record.GetValue(4));
            SetValueInResults(results, VariableConstants.Velocity, point, record.GetValue(3));
            SetValueInResults(results, VariableConstants.Gap, point, record.GetValue(6));
            SetValueInResults(results, VariableConstants.Torque, point, record.GetValue(2));

            // if accessory configured
            if (Accessories != null)
            {
                Accessories.StoreValuesIfRequired(results, point, time, StepStartTime, RunTrail, record, true);
            }

            // The image is stored and the point backed up only after every value for the point is
            // set.
            StoreImageIfRequired(point, results);

            results.Zone.BackupPoint(point);
        }

        /// <summary>
        /// Hook to allow default store the data required when doCollectData is false
        /// </summary>
        /// <param name="record"></param>
        /// <param name="results"></param>
        protected virtual void StoreSpecialDataWhenCollectDataNotSet(PtData record, ResultsMatrix results)
        {
            // default nothing here, overwritten in derived steps
        }

        protected override void Dispose(bool disposing)
        {
            //Take care of any managed code
            if (disposing)
            {
                // The flag makes the handles be released only once, and it makes EndDataCollection
                // stop using them afterwards.
                if (!_alreadyDisposed)
                {
                    _endDataCollectionEvent.Dispose();
                    _threadHasClosedEvent.Dispose();

                    _alreadyDisposed = true;
                }
            }

            //no unmanaged code in this class

            base.Dispose( disposing );
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Rebuilds the termination and equilibrium variable strings from the variable names now
        /// held in the procedure's scalars.
        /// </summary>
        private void InitializeDerivedStepTerminationScalars(IProcedure procedure, ArInstrument instrument)
        {
            //Update the string based on the vaiable names in use
            ArProcedureScalarHandler.StepTerminationScalarChanged( ARScalarIds.ARProcedureStepTerminationVariables,
                                                                   ArProcedureScalarHandler.StepTerminationScalars,
                                                                   procedure.ScalarPool.MainBucket ) ;

            ArProcedureScalarHandler.StepTerminationScalarChanged( ARScalarIds.ARProcedureStepEquilibriumVariables,
                                                                   ArProcedureScalarHandler.StepEquilibriumScalars,
                                                                   procedure.ScalarPool.MainBucket ) ;
        }

        #endregion Private Methods

        public bool IsTemperatureRampStep
        {
            get { return false; }
        }

        public TemperatureInherit TemperatureInherit
        {
            // Reads the same inherit scalar as DoSetTemperature, but as the full
            // TemperatureInherit value rather than a yes/no flag.
            get { return (TemperatureInherit) GetIntParameter( InstrumentScalarIds.ProcedureInheritTemperature ); }
        }
    }
}
