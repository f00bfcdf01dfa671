/*
 * Runs an oscillation frequency sweep in orthogonal (OSP) mode by reusing the base frequency-sweep
 * step and redirecting its scalar IDs, controlling variable, ramp types and termination variables
 * to orthogonal ones. Much of the lookup is delegated to OrthogonalStepHandler, which reads from
 * Scalars or takes the step itself. Parameter setup adds the OSP scalar sets before the base
 * initialization runs. Derived parameters are refreshed by firing change notifications through an
 * OrthogonalStepScalarHandler that wraps the instrument's procedure scalar handler.
 */
using System;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.Orthogonal;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    internal class OrthogonalFrequencySweepStep : OscillationFrequencySweepStep
    {
        public OrthogonalFrequencySweepStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // Only this constructor builds an OrthoFrequencyRamp, and its ramp type comes from the
            // override below, which reads the orthogonal scalars rather than the standard ones;
            // the other two constructors leave FrequencyRamp untouched.
            FrequencyRamp = new OrthoFrequencyRamp(FrequencyRampTypeEntered, this);
        }

        public OrthogonalFrequencySweepStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        public OrthogonalFrequencySweepStep()
        {
        }

        /// <summary>
        /// Discrete frequency lists come from the OSP-specific scalars, so an orthogonal sweep
        /// never reads the standard discrete frequency lists.
        /// </summary>
        protected override Guid DiscreteFrequenciesId { get { return RheologyScalarIds.ProcedureDiscreteOspFreqs; } }
        protected override Guid DiscreteAngularFrequenciesId { get { return RheologyScalarIds.ProcedureDiscreteAngularOspFreqs; } }
        /// <summary>
        /// Both directions go through OrthogonalStepHandler: the getter passes only Scalars, while
        /// the setter passes the whole step.
        /// </summary>
        public override ControlledOscillationVariable Controlling
        {
            get { return OrthogonalStepHandler.GetControlling(Scalars); }
            set { OrthogonalStepHandler.SetControlling(this, value); }
        }
        public override ProcedureType ProcedureType { get { return ProcedureType.OrthogonalOscillationFreqSweep; } }
        /// <summary>
        /// The commanded ramp is fixed at LinearSine2D, but DataRampType depends on the mode:
        /// ShearFlow gives LinearFlow, and any other OspMode gives LinearSine2D.
        /// </summary>
        public override int RampType { get { return (int)OrthogonalOscRampType.LinearSine2D; } }
        public override int DataRampType { get { return OspMode == OspMode.ShearFlow ? (int)OrthogonalOscRampType.LinearFlow : (int)OrthogonalOscRampType.LinearSine2D; } }
        public override StrainSampling StrainSamplingType { get { return StrainSampling.Continuous; } }
        public override StressSampling StressSamplingType { get { return StressSampling.Continuous; } }
        /// <summary>
        /// The shear displacement and strain IDs map to the 2D shear scalars, while the axial IDs
        /// map to the flow axial scalars.
        /// </summary>
        protected override Guid ProcedureDisplacementId { get { return OrthogonalStepScalars.Osp2DShearDisplacementId; } }
        protected override Guid ProcedureStrainId { get { return OrthogonalStepScalars.Osp2DShearStrainId; } }
        protected override Guid ProcedureStrainPercentId { get { return OrthogonalStepScalars.Osp2DShearStrainPercentId; } }
        protected override Guid ProcedureAxialDisplacementId { get { return OrthogonalStepScalars.OspFlowAxialDisplacementId; } }
        protected override Guid ProcedureAxialStrainId { get { return OrthogonalStepScalars.OspFlowAxialStrainId; } }
        protected override Guid ProcedureAxialStrainPercentId { get { return OrthogonalStepScalars.OspFlowAxialStrainPercentId; } }
        public override Guid StepTerminationBoundsCheckVariableId { get { return OrthogonalStepHandler.GetStepTerminationBoundsCheckVariableId(this); } }
        public override Guid StepTerminationEquilibriumVariableId { get { return OrthogonalStepHandler.GetStepTerminationEquilibriumVariableId(this); } }
        /// <summary>
        /// The OSP procedure scalars and the frequency-sweep scalars are added before
        /// base.InitializeParameters runs, so they already exist in the procedure when the base
        /// initialization proceeds.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            foreach (Guid guid in OrthogonalStepHandler.OspProcedureScalarIds)
                AddScalar(procedure, guid, null);

            foreach (Guid guid in OrthogonalStepHandler.OspFreqSweepScalarIds)
                AddScalar(procedure, guid, null);

            base.InitializeParameters(procedure, instrument);
        }

        /// <summary>
        /// Harmonics are reported as unsupported for orthogonal frequency sweeps.
        /// </summary>
        public override bool SupportsHarmonics { get { return false; } }

        protected override OscillationControlledVariable GetControlledVariable()
        {
            return OrthogonalStepHandler.GetControlledVariable(this);
        }

        protected override FrequencyRampType FrequencyRampTypeEntered { get { return OrthogonalStepHandler.GetFrequencyRampTypeEntered(Scalars); } }

        /// <summary>
        /// Registers two separate termination/equilibrium scalar sets, one for 2D and one for flow;
        /// the last two IDs are passed as Guid.Empty in both calls.
        /// </summary>
        protected override void AddStepTerminationScalars(IProcedure procedure)
        {
            AddStepTerminationScalars(procedure,
                ARScalarIds.ARProcedureOSP2DTerminationVariables,
                ARScalarIds.ARProcedureOSP2DTerminationVariable,
                ARScalarIds.ARProcedureOSP2DEquilibriumVariables,
                ARScalarIds.ARProcedureOSP2DEquilibriumVariable,
                Guid.Empty, Guid.Empty);
            AddStepTerminationScalars(procedure,
                ARScalarIds.ARProcedureOSPFlowTerminationVariables,
                ARScalarIds.ARProcedureOSPFlowTerminationVariable,
                ARScalarIds.ARProcedureOSPFlowEquilibriumVariables,
                ARScalarIds.ARProcedureOSPFlowEquilibriumVariable,
                Guid.Empty, Guid.Empty);
        }

        /// <summary>
        /// Fires a change notification, with argument 0, for each of the four termination and
        /// equilibrium list scalars registered in AddStepTerminationScalars.
        /// </summary>
        private void InitializeDerivedStepTerminationParameters(IProcedure procedure, OrthogonalStepScalarHandler handler)
        {
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSP2DTerminationVariables, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSP2DEquilibriumVariables, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSPFlowTerminationVariables, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOSPFlowEquilibriumVariables, 0);
        }

        protected override void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            // A new wrapper handler is created on each call around the instrument's procedure
            // scalar handler; it is passed on to the termination helper so every notification goes
            // through the same object.
            OrthogonalStepScalarHandler handler = new OrthogonalStepScalarHandler(instrument.ProcedureScalarHandler);

            // The notifications run in a fixed sequence: displacements, resultant displacement,
            // torque, angular velocity, the three OSP frequency scalars, the controlled variable,
            // and finally the termination lists.
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.Osp2DShearDisplacementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.Osp2DAxialDisplacementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.OspFlowAxialDisplacementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureResultantDisplacement, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureTorque, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureAngularVelocity, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.OspFrequencyId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.EndOspFrequencyId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, OrthogonalStepScalars.OspFrequencyIncrementId, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOscillationControlledVariable, 0);
            InitializeDerivedStepTerminationParameters(procedure, handler);
        }
    }
}
