/*
 * Marks the point in a sample-conditioning procedure where a range of steps is repeated. The
 * repeat settings are held as procedure scalars, and the step only records them. When the step
 * runs, it adds one repeat item for its StepId to the run trail, and returns without sending
 * anything to the instrument. The parameters must be registered through InitializeParameters
 * before the property accessors can read or write them.
 */
#region Using directives

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using InstrumentScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;

#endregion Using directives

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    internal class ConditioningRepeatStep : ProcedureNoDataStep
    {
        #region Constructor

        /// <summary>
        /// Throws unless the supplied procedure is a sample-conditioning procedure, so this step
        /// cannot wrap any other procedure type.
        /// </summary>
        public ConditioningRepeatStep(IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
        {
            CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.SampleConditioning);
        }

        public ConditioningRepeatStep()
        {
        }

        public ConditioningRepeatStep(IProcedure stepToRun) : base(stepToRun)
        {
        }

        #endregion Constructor

        #region Public Properties

        public override ProcedureType ProcedureType
        {
            get { return ProcedureType.SampleConditioning; }
        }

        public override int RampType
        {
            // Reports the conditioning-repeat ramp type rather than the plain conditioning ramp
            // used by the sample load step.
            get { return (int)ArRampType.ProcedureConditioningRepeat30; }
        }

        public double TemperatureSoakTime
        {
            get { return GetParameter(InstrumentScalarIds.ProcedureEquilibrationTime); }
            set { SetParameter(InstrumentScalarIds.ProcedureEquilibrationTime, value); }
        }

        public double TemperatureIncrement
        {
            get { return GetParameter(ARScalarIds.ArStepRepeatTemperatureIncrement); }
            set { SetParameter(ARScalarIds.ArStepRepeatTemperatureIncrement, value); }
        }

        /// <summary>
        /// The scalar is held as a double, and the cast truncates it, so a stored 3.0 reads back as
        /// 3.
        /// </summary>
        public int RepeatCount
        {
            get { return (int)GetParameter(InstrumentScalarIds.ProcedureRangeRepeatCnt); }
            set { SetParameter(InstrumentScalarIds.ProcedureRangeRepeatCnt, value); }
        }

        public int RepeatFromStepIndex
        {
            get { return (int)GetParameter(InstrumentScalarIds.ProcedureRangeRepeatIndex); }
            set { SetParameter(InstrumentScalarIds.ProcedureRangeRepeatIndex, value); }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Registers the four scalars that the properties above read and write; a property whose
        /// scalar was never added has nothing to read.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            StepScalarHandler tempProcedureScalarHandler = new StepScalarHandler(instrument.ProcedureScalarHandler);

            AddScalar(procedure, InstrumentScalarIds.ProcedureRangeRepeatIndex);
            AddScalar(procedure, InstrumentScalarIds.ProcedureRangeRepeatCnt);
            AddScalar(procedure, ARScalarIds.ArStepRepeatTemperatureIncrement);
            AddScalar(procedure, InstrumentScalarIds.ProcedureEquilibrationTime);
        }

        #endregion Public Methods

        #region Protected Methods

        protected override ActualCommsError PerformStep()
        {
            // The item is added only when the trail has no repeat item for this StepId, so running
            // the same step again never adds a duplicate.
            if (RunTrail.GetRepeatTrailItem(StepId) == null)
            {
                RunTrail.AddTrailItem(new ConditioningRepeatTrailItem(this));
            }

            return ActualCommsError.NoError;
        }

        #endregion Protected Methods
    }
}
