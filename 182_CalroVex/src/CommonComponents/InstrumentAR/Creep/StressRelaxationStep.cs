/*
 * Runs a stress-relaxation step, in which the instrument applies one position step and torque,
 * normal force and related values are recorded while the material relaxes. The target comes from a
 * displacement, strain or percent-strain parameter, and the two strain forms are converted to
 * displacement using a gap read from the instrument. SendInitialValues first sets the step
 * position to zero and records the time. StartDataCollection then waits until at least
 * InitialDelay milliseconds have passed since that time before it sends the real step position.
 * The run uses the block data reader in fast sampling and the local reader otherwise. Points whose
 * torque falls below the configured minimum are dropped, and steady state is judged from the slope
 * of torque against zone time.
 */
using System;

using CalroVex.CommonComponents.ResultsHandler;

using CalroVex.CommonComponents.InstrumentAR.Accessories;

using CalroVex.CommonComponents.General;

using RheologyScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using RheologyLimitID = CalroVex.CommonComponents.RheologyGeneral.RheologyLimitID;

using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    /// <summary>
    /// Step class for stress relaxation; the base class drives the run through the overridden
    /// initialize, send, start and store methods below.
    /// </summary>
    internal class StressRelaxationStep : CreepStepBase
    {
        /// <summary>
        /// Minimum gap in milliseconds between the SET STEPPOS 0 command and the SET STEPPOS
        /// command that carries the applied value.
        /// </summary>
        private const int InitialDelay = 300;
        private const string SetStepPosCommand = "SET STEPPOS ";
        /// <summary>
        /// Set in SendInitialValues and read in StartDataCollection, so SendInitialValues must run
        /// first for the wait to be measured correctly.
        /// </summary>
        private DateTime _timeSetStepPosSent;

        /// <summary>Gets the simple variable list Id that holds the scalars used with a Step Repeat.</summary>
        protected override Guid StepRepeatVariableListId
        {
            get { return ARScalarIds.ARProcedureStressRelaxationRepeatScalars; }
        }

        /// <summary>
        /// Variables shown while the step runs; the array is static and shared by all instances.
        /// </summary>
        private static readonly Guid[] StressRelaxationRealTimeVariables = new Guid[] { 
            VariableConstants.ZoneTimeSeconds, 
            VariableConstants.Temperature,
            VariableConstants.Torque,		
			VariableConstants.NormalForce,
            VariableConstants.TransientViscosity, 
			VariableConstants.ShearRate,
			VariableConstants.ShearStress
        };

        #region Constructors
        
        public StressRelaxationStep(IProcedure stepToRun, ArInstrument instrumentToUse)
			: base(stepToRun, instrumentToUse)
		{
		}

        public StressRelaxationStep()
        {
        }

        public StressRelaxationStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        #endregion

        /// <summary>
        /// Gets the procedure type.
        /// </summary>
        /// <value>
        /// The procedure type.
        /// </value>
        public override int RampType
        {
            get { return (int)ArRampType.StressRelaxation; }
        }

        public override Guid[] RealTimeVariables
        {
            get { return StressRelaxationRealTimeVariables; }
        }

		public override bool AllowStepRepeat
		{
			get { return true; }
		}

        #region Public Methods

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            base.InitializeParameters(procedure, instrument);

            // The controlled-variable choice, together with the displacement, strain and
            // percent-strain values, lets GetAppliedValue read whichever form the user picked.
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureControlledStrainVariable);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureDisplacement);

            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureStrain);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureStrainPercent);
            AddSteadyStateScalars(procedure);
            AddFastSamplingScalars(procedure);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureStrainRiseTime);
            // Step-termination scalars are registered against the stress-relaxation repeat list,
            // the same ID that StepRepeatVariableListId returns.
            AddStepTerminationScalars(procedure, ARScalarIds.ARProcedureStressRelaxationRepeatScalars);

            // handle RheologyScalarIds.ProcedureDisplacement like Stress
            StressRelaxationStepScalarHandler procedureScalarHandler = new StressRelaxationStepScalarHandler(instrument.ProcedureScalarHandler);
            // Runs once at setup with the displacement scalar, so dependent scalars are updated
            // before the derived termination scalars are initialized.
            procedureScalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureDisplacement, 0);

            InitializeDerivedStepTerminationScalars(procedure, instrument);
        }

        public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
        {
            if (accessoryType == ArAccessoryType.Dielectric)
                return !FastSampling;   // dielectric data is only available in normal sampling rate

            return base.AllowsAccessoryData(accessoryType);
        }
        #endregion

        #region Protected Methods

        protected override ActualCommsError InitializeParametersForRun()
        {
            ActualCommsError commsError = base.InitializeParametersForRun();

            // In fast sampling, data arrives in blocks through the block reader with all data
            // fields enabled; otherwise points are read one at a time by the local reader.
            if (FastSampling)
            {
                DataReader = new PtBlockDataReader(this, DataConfigureSettings.PtAll);
            }
            else
            {
                DataReader = new LocalCreepDataReader(this);
            }
            return commsError;
        }

        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError commsError = base.SendInitialValues();

            // Each later command is sent only if CheckContinue accepts the previous result, so the
            // first error stops the sequence and is returned.
            if (CheckContinue(commsError))
            {
                // The position is zeroed before the step, and the time is recorded straight
                // afterwards for the delay in StartDataCollection.
                commsError = Instrument.SendCommsRequest(SetStepPosCommand + "0", CommsRequestFlags.SendOnlyWhenFree);
                _timeSetStepPosSent = DateTime.UtcNow;

                if (CheckContinue(commsError))
                {
                    // The strain rise time is sent as the instrument's step-or-ramp time.
                    commsError = Instrument.SendNewPrmValue(ParameterConstant.StepOrRampTime, GetParameter(ARScalarIds.ARProcedureStrainRiseTime), CommsRequestFlags.SendOnlyWhenFree);
                }
                if (CheckContinue(commsError))
                {
                    commsError = SendDataConfigure(DataConfigureSettings.PtAll);
                }
                if (CheckContinue(commsError))
                {
                    commsError = SendSampleCommand();
                }
                if (CheckContinue(commsError))
                {
                    // The gap is read and stored here, after data configuration and the sample
                    // command and before the local reader's initial values.
                    commsError = ReadAndStoreGap();
                }
                if (CheckContinue(commsError))
                {
                    commsError = SendLocalDataReaderInitialValues();
                }
            }
            return commsError;
        }

        protected override ActualCommsError StartDataCollection()
        {
            ActualCommsError commsError = ActualCommsError.NoError;

            // Instrument needs time between setting initial value and sending command to set the actual value.
            int msSinceInitialValue = (int)(DateTime.UtcNow - _timeSetStepPosSent).TotalMilliseconds;
            // For example, if 120 ms have passed, the wait is a further 180 ms; the wait ends
            // early if the user-abort event is signalled.
            if (msSinceInitialValue < InitialDelay)
            {
                Instrument.UserAbortEvent.WaitOne(InitialDelay - msSinceInitialValue, false);
            }

            // An abort requested during the wait skips the motor command, and the step returns
            // NoError.
            if (!RequireAbortStep)
            {
                double appliedValue;
                commsError = GetAppliedValue(out appliedValue);
                if (CheckContinue(commsError))
                {
                    commsError = BeforeMotorCommandSent();
                    if (CheckContinue(commsError))
                    {
                        CommsRequest request = new CommsRequest(SetStepPosCommand + CommsRequest.FormatValueForComms(appliedValue), CommsRequestFlags.SendOnlyWhenFree, Instrument);
                        // The result of the position request is passed to OnMotorCommandSent, and
                        // its return value replaces the request's error.
                        commsError = request.Request();
                        commsError = OnMotorCommandSent(commsError);
                    }
                }
            }
            return commsError;
        }

        protected override void StoreData(PtData record, ResultsMatrix results)
        {
            // If the torque fails the minimum check, the whole record is dropped, not just the
            // torque value.
            double torque = record.GetValue(PtRequestIndex.Torque);

            bool validPoint;
            CheckMinimumValueIfRequired(torque, RheologyLimitID.Torque, "TorqueValueTooLow", out validPoint);
            if (validPoint)
            {
                base.StoreData(record, results);
            }
        }

        /// <summary>Handles storing the Torque value in the Results matrix.</summary>
        /// <param name="record">The PtData record.</param>
        /// <param name="results">The Results matrix.</param>
        /// <param name="pointIndex">The index of the next available point in the results matrix.</param>
        protected override void StoreTorqueValue(PtData record, ResultsMatrix results, int pointIndex)
        {
            double torque = record.GetValue(PtRequestIndex.Torque);
            // Calls the overload that takes the torque value, after reading it from the record's
            // torque column.
            StoreTorqueValue(torque, results, pointIndex);
        }

        /// <summary>Creates the SteadyState handler class.</summary>
        /// <returns>Returns the SteadyState handler class.</returns>
        protected override SteadyState CreateSteadyStateHandler()
        {
            // Steady state is judged on torque through StressRelaxationSteadyState, which fits a
            // line of torque against zone time.
            return new StressRelaxationSteadyState(PercentTolerance, ConsecutiveWithinTolerance, Results);
        }

        /// <summary>Stores the steady-state means.</summary>
        protected override void DisplayMeans()
        {
        }
        #endregion

        #region Private Methods

        private ActualCommsError GetAppliedValue(out double appliedValue)
        {
            ActualCommsError commsError = ActualCommsError.NoError;
            
            appliedValue = double.NaN;
            // Displacement is used as entered; any control variable other than Displacement or
            // Strain is treated as percent strain.
            StressRelaxationVariable controlVariable = (StressRelaxationVariable)GetIntParameter(ARScalarIds.ARProcedureControlledStrainVariable);

            if (controlVariable == StressRelaxationVariable.Displacement)
            {
                appliedValue = GetParameter(RheologyScalarIds.ProcedureDisplacement);
            }
            else
            {
                // The gap is read only for the strain modes; if the read fails, appliedValue stays
                // NaN and the comms error is returned.
                CommsReply<GapValue> gap = ReadGap();
                commsError = gap.CommsError;
                if (commsError.IsNoError)
                {
                    if (controlVariable == StressRelaxationVariable.Strain)
                    {
                        double strainValue = GetParameter(RheologyScalarIds.ProcedureStrain);
                        appliedValue = Instrument.StrainToDisplacement(strainValue, gap.Value);
                    }
                    else
                    {
                        double strainValue = GetParameter(RheologyScalarIds.ProcedureStrainPercent);
                        appliedValue = Instrument.PercentStrainToDisplacement(strainValue, gap.Value);
                    }
                }
            }
            return commsError;
        }
        #endregion

        public override string CheckParameters()
        {
            // Don't check anything if this step is disabled.
            string s = null;
            // A disabled step returns null without any checks; otherwise an error from the base
            // checks takes priority.
            if (!IsStepDisabled)
            {
                s = base.CheckParameters();
                // The controlled-variable check is skipped when there is no instrument, because
                // the strain modes need a gap reading from it.
                if (String.IsNullOrEmpty(s) && Instrument != null)
                {
                    s = CheckControlledVariableParameters();
                }
            }
            return s;
        }

        private string CheckControlledVariableParameters()
        {
            string error = null;
            double value;
            // For the strain modes this sends a gap read to the instrument, so checking parameters
            // causes instrument communication.
            ActualCommsError commsError = GetAppliedValue(out value);
            if (commsError.IsNoError)
            {
                StressRelaxationVariable relaxationControlVariable = (StressRelaxationVariable)GetIntParameter(ARScalarIds.ARProcedureControlledStrainVariable);
                DisplacementIndex relaxationControlVariableIndex;

                if (relaxationControlVariable == StressRelaxationVariable.Displacement)
                {
                    relaxationControlVariableIndex = DisplacementIndex.Displacement;
                }
                else
                {
                    // Maps the control variable onto the matching DisplacementIndex so the checker
                    // compares the converted value against the right parameter.
                    relaxationControlVariableIndex = (relaxationControlVariable == StressRelaxationVariable.Strain ? DisplacementIndex.Strain : DisplacementIndex.StrainPercent);
                }

                error = StepParameterChecker.CheckDisplacementValue(
                    value,
                    relaxationControlVariableIndex,
                    RheologyScalarIds.ProcedureDisplacement,
                    RheologyScalarIds.ProcedureStrain,
                    RheologyScalarIds.ProcedureStrainPercent,
                    this);
                return StepParameterChecker.GetFullErrorMessage(error, this);
            }
            // When reading the applied value fails, the check reports no error, returning an empty
            // string rather than null.
            return string.Empty;
        }
    }
}
