using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    #region FlowTemperatureRampStep
    /// <summary>
    /// A class representing a temperature controlled by timed flow controlled portion of a method
    /// </summary>
    internal class FlowTemperatureRampStep : FlowStep
    {
        #region FlowTemperatureRampStep Properties

        /// <summary>
        /// Gets the list of scalar Ids that are used by this object
        /// </summary>
        private static readonly Guid[] ScalarIds = new Guid[]
                                                   {
                                                           ARScalarIds.ARProcedureFlowControlledVariable,
                                                           RheologyScalarIds.ProcedureTorque,
                                                           RheologyScalarIds.ProcedureStress,
                                                           RheologyScalarIds.ProcedureAngularVelocity,
                                                           RheologyScalarIds.ProcedureShearRate,
                                                           ARScalarIds.ARProcedureSamplingRateType,
                                                           ARScalarIds.ARProcedureSecondsPerSample,
                                                           RheologyScalarIds.ProcedureSamplePoints,
                                                           ARScalarIds.ARProcedureMotorMode,
                                                           ARScalarIds.ArProcedureFlowEndOfStep
                                                   };

        /// <summary>
        /// Names the scalar list whose values may change from one repeat of this step to the next,
        /// so a repeated flow step reuses the flow repeat set.
        /// </summary>
        protected override Guid StepRepeatVariableListId
        {
            get { return ARScalarIds.ARProcedureFlowRepeatScalars; }
        }

        #endregion

        #region FlowTemperatureRampStep Constructor

        /// <summary>
        /// Initializes a new instance of the FlowTemperatureRampStep class
        /// </summary>
        /// <param name="stepToRun">The procedure for this step</param>
        /// <param name="instrumentToUse">The AR instrument object</param>
        public FlowTemperatureRampStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // Rejects any procedure that is not a flow step with sinusoidal temperature control,
            // so the ramp parameters read below always belong to this kind of step.
            CheckParameter.ForEquality(stepToRun.RampType, (int)RampTypes.RampFlowSinusoidalTemperature, null);
            // The ramp is kept in a private property as well as the base property, so the duration
            // can be computed from it without a cast.
            LocalTemperatureRamp = new TemperatureRamp(this);
            TemperatureRamp = LocalTemperatureRamp;
        }

        /// <summary>
        /// Initializes a new instance of the FlowTemperatureRampStep class.
        /// CAUTION: Do not use this form of the method.
        /// </summary>
        public FlowTemperatureRampStep()
        {
        }

        /// <summary>
        /// Initializes a new instance of the FlowTemperatureRampStep class.
        /// CAUTION: Do not use this form of the method.
        /// </summary> 
        /// <param name="stepToRun">The procedure for this step</param>
        public FlowTemperatureRampStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        #endregion

        #region FlowTemperatureRampStep Methods

        /// <summary>
        /// Gets the actual PointCount that will be produced by the results of the ramp
        /// </summary>
        /// <param name="fullDecades">Value to show how we are determining the point count</param>
        /// <returns>The point count</returns>
        public override int GetActualPointCount(FullDecade fullDecades)
        {
            // The decade setting is ignored: a timed flow step has no decades, so both the plain
            // and the full point count come from the duration and the sampling settings.
            return GetActualPointCountSampling(GetActualDuration());
        }

        /// <summary>
        /// Gets the actual Duration that will be produced by the results of the ramp
        /// </summary>
        /// <returns>The Duration</returns>
        public override double GetActualDuration()
        {
            // When the temperature is given as a rate, the step lasts as long as the whole
            // temperature ramp takes; otherwise the stored step duration is used as entered.
            if (RampTimeType == TemperatureRampType.RampRate)
            {
                return LocalTemperatureRamp.GetTotalDuration();
            }

            return Duration;
        }

        /// <summary>
        /// Add all the scalars for a temperature controlled by flow ramp step to a procedure
        /// </summary>
        /// <param name="procedure">The procedure to add the scalars to</param>
        protected override void AddTemperatureScalars(IProcedure procedure)
        {
            // Temperature ramp scalars are added before the flow scalars so that a ramp rate and a
            // time type exist before anything reads them.
            TemperatureRampBase.AddTemperatureRampScalars(procedure);
        }

        #region InitializeParameters

        /// <summary>
        /// Create scalars and set their values to read the ramp parameter values
        /// </summary>
        /// <param name="procedure">The procedure for the method</param>
        /// <param name="instrument">The instrument object</param>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Scalars must exist in the procedure before the base class reads parameters from it,
            // so the base call comes last.
            AddTemperatureScalars(procedure);
            foreach (Guid scalarId in ScalarIds)
            {
                // A null value leaves each scalar at its default.
                ProcedureStep.AddScalar(procedure, scalarId, null);
            }

            base.InitializeParameters(procedure, instrument);
        }

        /// <summary>
        /// Implementation method to Initialize the instrument for the run
        /// </summary>
        /// <returns>A code that shows if the operation worked</returns>
        protected override ActualCommsError InitializeParametersForRun()
        {
            ActualCommsError errorCode = base.InitializeParametersForRun();

            // Set after the base initialisation so it cannot be reset there; the step then ends
            // when MaxTime runs out, and MaxTime follows the ramp duration.
            TerminateOnMaxTime = true;

            return errorCode;
        }

        #endregion

        #region InitializeStatusDisplay

        /// <summary>
        /// Implementation method to initialize the display objects in the time panel
        /// </summary>
        protected override void InitializeStatusDisplay()
        {
            // Only time left is shown, because the controlled variable follows the temperature and
            // has no sweep position to display.
            InitializeTimeLeftDisplay();
        }

        #endregion

        #region SendInitialValues

        /// <summary>
        /// Update instrument values that need be set before starting the ramp
        /// </summary>
        /// <returns>A code to show whether the send worked</returns>
        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError errorCode = base.SendInitialValues();

            // Both counts are refreshed from the actual duration before any data is configured,
            // since the duration can depend on the ramp rate.
            PointCount = GetActualPointCount(FullDecade.No);
            FullPointCount = GetActualPointCount(FullDecade.Yes);
            // The data configure command is sent only if the earlier initial values went through;
            // otherwise the earlier error code is returned unchanged.
            if (CheckContinue(errorCode))
            {

                // Point data is always requested in full; each diagnostic temperature picked for
                // the step adds its own flag, which adds one more field to every reply.
                DataConfigureSettings diagnosticConfig = DataConfigureSettings.PtAll;
                if ((DiagnosticSignals & DiagnosticSignals.UppHeatSinkTemperature) != 0)
                {
                    diagnosticConfig |= DataConfigureSettings.GTUppHeatSinkTemperature;
                }
                if ((DiagnosticSignals & DiagnosticSignals.LppHeatSinkTemperature) != 0)
                {
                    diagnosticConfig |= DataConfigureSettings.GTLppHeatSinkTemperature;
                }
                if ((DiagnosticSignals & DiagnosticSignals.CirculatorSetTemperature) != 0)
                {
                    diagnosticConfig |= DataConfigureSettings.GTCirculatorSetTemperature;
                }
                if ((DiagnosticSignals & DiagnosticSignals.CirculatorTemperature) != 0)
                {
                    diagnosticConfig |= DataConfigureSettings.GTCirculatorTemperature;
                }

                // The reply parser finds each diagnostic field by the flags set here, so these
                // flags and the reply layout must match.
                errorCode = SendDataConfigure(diagnosticConfig);
            }

            return errorCode;
        }

        #endregion

        #region StartRamp

        /// <summary>
        /// Implementation method sends commands to the instrument to start the ramp
        /// </summary>
        /// <returns>True if the operation worked</returns>
        protected override ActualCommsError StartRamp()
        {
            /* No commands are sent: the instrument is already doing a ramp for temperature control */
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Implementation method sends commands to the instrument that are required after setting the initial values
        /// </summary>
        /// <returns>A code to show whether the commands can be sent</returns>
        protected override ActualCommsError PerformEndOfStep()
        {
            // How the step ends is taken from the end of step scalar in the procedure.
            return PerformEndOfStepFromParameter();
        }

        #endregion

        #region CollectData

        /// <summary>
        /// Send the commands to collect data from the instrument required for this step
        /// </summary>
        /// <returns> A status code </returns>
        protected override ActualCommsError CollectData()
        {
            // Marked before collection starts so that status and end handling can tell the step
            // has begun taking data.
            DataCollectionStarted = true;

            return CollectData(new TimedFlowPoint(this, DataConfigureSettings.PtAll));
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether this ramp step is a temperature ramp or not
        /// </summary>
        public override bool IsTemperatureRampStep
        {
            // Returns false even though temperature follows a ramp, because this step is driven as
            // a flow step.
            get { return false; }
        }
        #endregion

        #region FlowTemperatureRampStep Properties

        public override int RampType
        {
            get { return (int)RampTypes.RampFlowSinusoidalTemperature; }
        }
        public override double MaxTime
        {
            // Computed on each read, so a change to the rate or time type changes the time limit
            // too.
            get { return GetActualDuration(); }
        }

        #endregion

        #region FlowTemperatureRampStep Messages


        /// <summary>
        /// Gets/sets the ramp rate of the temperature ramp part of the step (C/min)
        /// </summary>
        public double TemperatureRampRate
        {
            get { return GetParameter(RheologyScalarIds.ProcedureTemperatureRampRate); }
            set { SetParameter(RheologyScalarIds.ProcedureTemperatureRampRate, value); }
        }


        /// <summary>
        /// Decides whether the step duration comes from the temperature ramp rate or from the
        /// stored duration.
        /// </summary>
        public TemperatureRampType RampTimeType
        {
            get { return (TemperatureRampType)GetIntParameter(ARScalarIds.ARProcedureTemperatureRampTimeType); }
            set { SetIntParameter(ARScalarIds.ARProcedureTemperatureRampTimeType, (int)value); }
        }

        #endregion

        #region FlowTemperatureRampStep Members

        public override bool IsLogRamp
        {
            get { return false; }
        }

        #endregion
        #region TemperatureRampStep Private Properties

        /// <summary>
        /// Gets/sets the local TemperatureRamp instance for this object
        /// </summary>
        private TemperatureRamp LocalTemperatureRamp
        {
            get;
            set;
        }
        #endregion
    }
#endregion

}
