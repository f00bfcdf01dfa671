/*
 * Sets up a temperature-ramp step for orthogonal oscillation by specialising the general
 * oscillation temperature ramp. Most choices are delegated to OrthogonalStepHandler or taken from
 * the aliases in OrthogonalStepScalars, so the class mainly picks ids and fixed codes. Set-up runs
 * in stages. InitializeParameters registers the orthogonal scalars and then lets the base class
 * continue. AddStepTerminationScalars registers separate 2D and flow termination sets.
 * InitializeDerivedParameters pushes a fixed list of ids through an OrthogonalStepScalarHandler
 * that wraps the instrument's handler. DataRampType is the only value here that depends on the
 * selected OSP mode.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    /// <summary>
    /// Overrides ids, fixed codes and set-up of OscillationTemperatureRampStep; behaviour not
    /// overridden here comes from the base class.
    /// </summary>
    internal class OrthogonalTemperatureRampStep : OscillationTemperatureRampStep
    {
        #region constructor(s) & destructor

        /// <summary>
        /// Only this constructor replaces FrequencyRamp with an OrthoFrequencyRamp. It does so
        /// after the base constructor has finished, so FrequencyRampTypeEntered is read from
        /// Scalars only once the base has run. The other two constructors keep whatever frequency
        /// ramp the base class sets.
        /// </summary>
        public OrthogonalTemperatureRampStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            FrequencyRamp = new OrthoFrequencyRamp(FrequencyRampTypeEntered, this);
        }

        public OrthogonalTemperatureRampStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        public OrthogonalTemperatureRampStep()
            : base()
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Reads the controlled variable from the scalars alone, but the setter hands the whole
        /// step to OrthogonalStepHandler rather than just its scalars.
        /// </summary>
        public override ControlledOscillationVariable Controlling
        {
            get
            {
                return OrthogonalStepHandler.GetControlling(Scalars);
            }

            set
            {
                OrthogonalStepHandler.SetControlling(this, value);
            }
        }

        public override ProcedureType ProcedureType
        {
            get
            {
                return ProcedureType.ESpOrthogonalTemperatureRamp;
            }
        }

        public override int RampType
        {
            get
            {
                // Fixed at 1 whatever the OSP mode, unlike DataRampType below.
                return 1;
            }
        }

        public override int DataRampType
        {
            get
            {
                // Only the data ramp code depends on the mode. With OspMode.ShearFlow it returns
                // 4; for any other mode it returns 1, the same as RampType.
                return OspMode == OspMode.ShearFlow
                ? 4: // Orthogonal combined Temperature Ramp
                1;
            }
        }

        /// <summary>
        /// Strain sampling and stress sampling are both fixed to continuous, and harmonics are
        /// reported as unsupported, for every instance of this step.
        /// </summary>
        public override StrainSampling StrainSamplingType
        {
            get
            {
                return StrainSampling.Continuous;
            }
        }

        public override StressSampling StressSamplingType
        {
            get
            {
                return StressSampling.Continuous;
            }
        }

        public override bool SupportsHarmonics
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region from OscillationStep

        /// <summary>
        /// Shear displacement, strain and strain percent resolve to the two-dimensional shear ids.
        /// The axial ids below use the flow-mode names, which map to the same ids as the 2D axial
        /// ones.
        /// </summary>
        protected override Guid ProcedureDisplacementId
        {
            get
            {
                return OrthogonalStepScalars.Osp2DShearDisplacementId;
            }
        }

        protected override Guid ProcedureStrainId
        {
            get
            {
                return OrthogonalStepScalars.Osp2DShearStrainId;
            }
        }

        protected override Guid ProcedureStrainPercentId
        {
            get
            {
                return OrthogonalStepScalars.Osp2DShearStrainPercentId;
            }
        }

        protected override Guid ProcedureAxialDisplacementId
        {
            get
            {
                return OrthogonalStepScalars.OspFlowAxialDisplacementId;
            }
        }

        protected override Guid ProcedureAxialStrainId
        {
            get
            {
                return OrthogonalStepScalars.OspFlowAxialStrainId;
            }
        }

        protected override Guid ProcedureAxialStrainPercentId
        {
            get
            {
                return OrthogonalStepScalars.OspFlowAxialStrainPercentId;
            }
        }
        #endregion
        #region from AuxiliaryOscillationStep

        /// <summary>
        /// Initialize parameters on the step for this run.
        /// </summary>
        /// <param name="procedure">Step scalars.</param>
        /// <param name="instrument">Instrument.</param>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Registers every OSP procedure scalar, then every frequency sweep scalar, each with a
            // null value, before the base initialisation. This way they are already on the
            // procedure when base.InitializeParameters runs.
            foreach (Guid id in OrthogonalStepHandler.OspProcedureScalarIds)
            {
                ProcedureStep.AddScalar(procedure, id, null);
            }
            foreach (Guid id in OrthogonalStepHandler.OspFreqSweepScalarIds)
            {
                ProcedureStep.AddScalar(procedure, id, null);
            }
            base.InitializeParameters(procedure, instrument);
        }

        protected override OscillationControlledVariable GetControlledVariable()
        {
            return OrthogonalStepHandler.GetControlledVariable(this);
        }

        protected override FrequencyRampType FrequencyRampTypeEntered
        {
            get
            {
                return OrthogonalStepHandler.GetFrequencyRampTypeEntered(Scalars);
            }
        }

        /// <summary>
        /// Add termination scalars.
        /// </summary>
        protected override void AddStepTerminationScalars(IProcedure procedure)
        {
            // Registers two independent termination sets, first for the two-dimensional mode and
            // then for flow mode. Both calls pass Guid.Empty for the last two ids.
            ProcedureStep.AddStepTerminationScalars(procedure,
                ARScalarIds.ARProcedureOSP2DTerminationVariables,
                ARScalarIds.ARProcedureOSP2DTerminationVariable,
                ARScalarIds.ARProcedureOSP2DEquilibriumVariables,
                ARScalarIds.ARProcedureOSP2DEquilibriumVariable,
                Guid.Empty,
                Guid.Empty);
            ProcedureStep.AddStepTerminationScalars(procedure,
                ARScalarIds.ARProcedureOSPFlowTerminationVariables,
                ARScalarIds.ARProcedureOSPFlowTerminationVariable,
                ARScalarIds.ARProcedureOSPFlowEquilibriumVariables,
                ARScalarIds.ARProcedureOSPFlowEquilibriumVariable,
                Guid.Empty,
                Guid.Empty);
        }

        /// <summary>
        /// Pushes the four plural termination and equilibrium ids through the handler it is given,
        /// 2D before flow. It reuses the handler built in InitializeDerivedParameters instead of
        /// making its own.
        /// </summary>
        private void InitializeDerivedStepTerminationParameters(IProcedure procedure, OrthogonalStepScalarHandler handler)
        {
            handler.ProcedureScalarChanged(
                    procedure.ScalarPool.MainBucket,
                    ARScalarIds.ARProcedureOSP2DTerminationVariables,
                    0);
            handler.ProcedureScalarChanged(
                    procedure.ScalarPool.MainBucket,
                    ARScalarIds.ARProcedureOSP2DEquilibriumVariables,
                    0);
            handler.ProcedureScalarChanged(
                    procedure.ScalarPool.MainBucket,
                    ARScalarIds.ARProcedureOSPFlowTerminationVariables,
                    0);
            handler.ProcedureScalarChanged(
                    procedure.ScalarPool.MainBucket,
                    ARScalarIds.ARProcedureOSPFlowEquilibriumVariables,
                    0);
        }

        /// <summary>
        /// Return the StepTerminationBoundsCheckVariable 
        /// for the selected procedure.
        /// </summary>
        /// <returns>StepTerminationBoundsCheckVariableId.</returns>
        public override Guid StepTerminationBoundsCheckVariableId
        {
            // Delegated to OrthogonalStepHandler, which receives the whole step rather than a
            // fixed id; the equilibrium variable below is resolved the same way.
            get
            {
                return OrthogonalStepHandler.GetStepTerminationBoundsCheckVariableId(this);
            }
        }

        /// <summary>
        /// Return the StepTerminationEquilibriumVariableId 
        /// for the selected procedure.
        /// </summary>
        /// <returns>StepTerminationEquilibriumVariableId.</returns>
        public override Guid StepTerminationEquilibriumVariableId
        {
            get
            {
                return OrthogonalStepHandler.GetStepTerminationEquilibriumVariableId(this);
            }
        }

        /// <summary>
        /// This method initializes derived scalars after user parameters have been set.
        /// </summary>
        /// <param name="procedure">Procedure containing step scalars.</param>
        /// <param name="instrument">Instrument that will be used to execute this step.</param>
        protected override void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Builds a fresh handler on each call around the instrument's own procedure scalar
            // handler. Every id below is then reported as changed in the main bucket, with 0 as
            // the last argument.
            OrthogonalStepScalarHandler handler = new OrthogonalStepScalarHandler(instrument.ProcedureScalarHandler);

            //2D
            handler.ProcedureScalarChanged(
                procedure.ScalarPool.MainBucket,
                OrthogonalStepScalars.Osp2DShearDisplacementId,
                0);
            handler.ProcedureScalarChanged(
                procedure.ScalarPool.MainBucket,
                OrthogonalStepScalars.Osp2DAxialDisplacementId,
                0);
            // FlowSty
            handler.ProcedureScalarChanged(
                procedure.ScalarPool.MainBucket,
                OrthogonalStepScalars.OspFlowAxialDisplacementId,
                0);
            
            // After the three displacement ids, the resultant displacement, torque, angular
            // velocity, frequency start, end and increment, and the controlled variable are
            // replayed in that order.
            handler.ProcedureScalarChanged(
                    procedure.ScalarPool.MainBucket,
                    RheologyScalarIds.ProcedureResultantDisplacement,
                    0);
            handler.ProcedureScalarChanged(
                    procedure.ScalarPool.MainBucket,
                    RheologyScalarIds.ProcedureTorque,
                    0);
            handler.ProcedureScalarChanged(
                    procedure.ScalarPool.MainBucket,
                    RheologyScalarIds.ProcedureAngularVelocity,
                    0);
            handler.ProcedureScalarChanged(
                    procedure.ScalarPool.MainBucket,
                    OrthogonalStepScalars.OspFrequencyId,
                    0);
            handler.ProcedureScalarChanged(
                procedure.ScalarPool.MainBucket,
                OrthogonalStepScalars.EndOspFrequencyId,
                0);
            handler.ProcedureScalarChanged(
                procedure.ScalarPool.MainBucket,
                OrthogonalStepScalars.OspFrequencyIncrementId,
                0);
            handler.ProcedureScalarChanged(
                    procedure.ScalarPool.MainBucket,
                    ARScalarIds.ARProcedureOscillationControlledVariable,
                    0);
            // Runs last, so the termination and equilibrium ids are replayed after everything else
            // through the same handler.
            InitializeDerivedStepTerminationParameters(procedure, handler);

        }
        #endregion
    }
}
