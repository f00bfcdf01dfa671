using System;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    /// <summary>
    /// Class definition for time sweep steps
    /// </summary>
     class OrthogonalTimeSweepStep : OscillationTimeSweepStep
    {
        #region Constructor(s)

        /// <summary>
        /// Constructor which takes a step and instrument reference
        /// </summary>
        /// <param name="stepToRun">the procedure step to run</param>
        /// <param name="instrumentToUse">the instrument to use in running the step</param>
        public OrthogonalTimeSweepStep(IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
        {
            // Only this constructor swaps in the orthogonal frequency ramp; the other two keep
            // whatever ramp the base class sets up.
            FrequencyRamp = new OrthoFrequencyRamp(FrequencyRampTypeEntered, this);
        }

        /// <summary>
        /// Constructor which takes the step to run
        /// </summary>
        /// <param name="stepToRun">the procedure step to run</param>
        public OrthogonalTimeSweepStep(IProcedure stepToRun) : base(stepToRun)
        {
        }

        /// <summary>
        /// Default ctor
        /// </summary>
        public OrthogonalTimeSweepStep()
        {
        }

        #endregion Constructor(s)

        #region Properties

        /// <summary>
        /// Returns what the step is controlling;
        /// Variables are Displacement, Strain and PercentStrain
        /// </summary>
        public override ControlledOscillationVariable Controlling
        {
            // Reads the controlled variable from this step's scalars instead of the base
            // oscillation scalars, so the getter and setter must stay paired through the same
            // handler.
            get { return OrthogonalStepHandler.GetControlling(Scalars); }
            set { OrthogonalStepHandler.SetControlling(this, value); }
        }

        /// <summary>
        /// Procedure type associated with this step.
        /// </summary>
        public override ProcedureType ProcedureType
        {
            get { return ProcedureType.OrthogonalTimeSweep; }
        }

        /// <summary>
        /// Defines this step instance as a continuous time sweep
        /// required by ArMotorSetup OSPDef command
        /// </summary>
        public override int RampType
        {
            // The value 9 marks this step as a continuous time sweep for the OSPDef motor setup
            // command; changing it changes how the instrument runs the step.
            get { return 9; }
        }

        /// <summary>
        /// Uses a special data ramp type to handle continuous steps
        /// </summary>
        public override int DataRampType
        {
            get
            {
                 // In shear flow mode the data ramp type is 10; every other mode shares 9 with the
                 // motor ramp type.
                 return OspMode == OspMode.ShearFlow ? 10 : 9;
            }
        }

        /// <summary>
        /// Specifies the strain sampling type which this step uses
        /// </summary>
        public override OscillationStep.StrainSampling StrainSamplingType
        {
            get { return OscillationStep.StrainSampling.Continuous; }
        }

        /// <summary>
        /// Specifies the stress sampling type which this step uses
        /// </summary>
        public override OscillationStep.StressSampling StressSamplingType
        {
            get { return OscillationStep.StressSampling.Continuous; }
        }

        /// <summary>
        /// Indicates if this procedure supports harmonics. Orthogonal does not use this
        /// </summary>
        public override bool SupportsHarmonics
        {
            get { return false; }
        }

        #endregion Properties

        /// <summary>
        /// Be sure to override everything that is different from the base
        /// </summary>
        protected override Guid ProcedureDisplacementId
        {
            // These overrides point the base oscillation logic at the 2D shear scalars for shear
            // amplitude. The axial amplitude uses the flow axial scalars below.
            get { return OrthogonalStepScalars.Osp2DShearDisplacementId; }
        }

        protected override Guid ProcedureStrainId
        {
            get { return OrthogonalStepScalars.Osp2DShearStrainId; }
        }

        protected override Guid ProcedureStrainPercentId
        {
            get { return OrthogonalStepScalars.Osp2DShearStrainPercentId; }
        }

        protected override Guid ProcedureAxialDisplacementId
        {
            get { return OrthogonalStepScalars.OspFlowAxialDisplacementId; }
        }

        protected override Guid ProcedureAxialStrainId
        {
            get { return OrthogonalStepScalars.OspFlowAxialStrainId; }
        }

        protected override Guid ProcedureAxialStrainPercentId
        {
            get { return OrthogonalStepScalars.OspFlowAxialStrainPercentId; }
        }

        /// <summary>
        /// The orthogonal scalars are added before the base call because the base time sweep
        /// iterates over the automated scalars. If they are added afterward, that loop misses them.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // we need to create the Ortho specific scalars
            // here to allow a foreach on the automated scalars
            // in the OscillationTimeSweep procedure to work properly
            foreach (Guid id in OrthogonalStepHandler.OspProcedureScalarIds)
            {
                AddScalar(procedure, id, null);
            }
            foreach (Guid id in OrthogonalStepHandler.OspFreqSweepScalarIds)
            {
                AddScalar(procedure, id, null);
            }
            // The base call must come last so that it sees the scalars added above.
            base.InitializeParameters(procedure, instrument);
        }

        protected override OscillationControlledVariable GetControlledVariable()
        {
            return OrthogonalStepHandler.GetControlledVariable(this);
        }


        protected override FrequencyRampType FrequencyRampTypeEntered
        {
            get { return OrthogonalStepHandler.GetFrequencyRampTypeEntered(Scalars); }
        }

        protected override void AddStepTerminationScalars(IProcedure procedure)
        {
            // Two sets of termination and equilibrium scalars are registered, one for 2D
            // oscillation and one for flow. Neither set has a step-variables-to-advance option, so
            // both pass empty ids.
            AddStepTerminationScalars(procedure,
                ARScalarIds.ARProcedureOSP2DTerminationVariables,
                ARScalarIds.ARProcedureOSP2DTerminationVariable,
                ARScalarIds.ARProcedureOSP2DEquilibriumVariables,
                ARScalarIds.ARProcedureOSP2DEquilibriumVariable,
                Guid.Empty, // We don't have a Step Variables to advance option for rheometer orthogonal.
                Guid.Empty);

            AddStepTerminationScalars(procedure,
                ARScalarIds.ARProcedureOSPFlowTerminationVariables,
                ARScalarIds.ARProcedureOSPFlowTerminationVariable,
                ARScalarIds.ARProcedureOSPFlowEquilibriumVariables,
                ARScalarIds.ARProcedureOSPFlowEquilibriumVariable,
                Guid.Empty, // We don't have a Step Variables to advance option for rheometer orthogonal.
                Guid.Empty);
        }

        /// <summary>
        /// If the hardware commands name a termination variable, the matching equilibrium list must
        /// also exist. Seeding all four lists with 0 ensures every one is defined.
        /// </summary>
        private void InitializeDerivedStepTerminationParameters(IProcedure procedure, OrthogonalStepScalarHandler handler)
        {
            // If the hardware commands specify a termination variable
            // the equilibrium variable list must be present as well.
            // make sure the scalars are defined
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSP2DTerminationVariables, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSP2DEquilibriumVariables, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSPFlowTerminationVariables, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSPFlowEquilibriumVariables, 0);
        }

        public override Guid StepTerminationBoundsCheckVariableId
        {
            get { return OrthogonalStepHandler.GetStepTerminationBoundsCheckVariableId(this); }
        }

        public override Guid StepTerminationEquilibriumVariableId
        {
            get { return OrthogonalStepHandler.GetStepTerminationEquilibriumVariableId(this); }
        }

        protected override void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Displacements are seeded first so that the handler can derive the matching strain
            // and percent strain scalars from them. The other scalars only get a temporary 0 so
            // each one has a value.
            OrthogonalStepScalarHandler handler = new OrthogonalStepScalarHandler(instrument.ProcedureScalarHandler);
            // first just make sure that they all have a value temporarily
            // we want to put the displacements in first, so it knows how
            // to update the others
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.Osp2DShearDisplacementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.Osp2DAxialDisplacementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.OspFlowAxialDisplacementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureResultantDisplacement, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureTorque, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureAngularVelocity, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.OspFrequencyId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.EndOspFrequencyId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.OspFrequencyIncrementId, 0);
            // The controlled variable is seeded after the amplitudes and frequencies, and the
            // termination scalars come last.
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOscillationControlledVariable, 0);
            InitializeDerivedStepTerminationParameters(procedure, handler);
        }
    }
}
