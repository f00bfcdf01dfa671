/*
 * Works out which result variables apply to a run on this instrument family and which calculated
 * variables to leave out. DoInitializeCalculations caches the file's options and sample, reads the
 * geometry, instrument type, procedure type and ramp type, and stores the results as flags and
 * extensional factors in fields. The UnsuitableCalculatedVariables getter reads those fields,
 * together with the procedure and ramp type and the recovery scalars in the zone's main bucket, to
 * extend the base exclusion list. GetStandardFundamentalVariables picks the always-loaded
 * variables for each procedure type and falls back to the base class for any other type. The
 * getter relies on initialization having run first; until then every flag is false.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Taken from Matrix.File.Options at each initialization; the cast fails if the file
        /// carries options of another type.
        /// </summary>
        private OptionsAresG2 options;
        private SampleAresG2 sample;
        /// <summary>
        /// Solid density divided by melt density, found in the first procedure step that has both.
        /// It is reset to 1 at every initialization.
        /// </summary>
        private double extensionalDensityRatio;
        /// <summary>
        /// Sign or scale taken from an extensional fixture. It stays 1 unless a uniaxial tensile
        /// logarithmic run uses such a fixture.
        /// </summary>
        private double extensionalDirectionFactor;
        private bool isShearSandwich;
        /// <summary>
        /// True only for uniaxial procedures with one of four tensile ramp types; recomputed at
        /// every initialization.
        /// </summary>
        private bool isAxial;
        /// <summary>
        /// True for the RSAG2 or DMA instrument types, or for a rheology geometry whose strict
        /// calculation type is RSA.
        /// </summary>
        private bool isRSAOrDMA;
        /// <summary>
        /// Set only when the instrument type is RSAG2 or DMA; in every other case it keeps its
        /// previous value.
        /// </summary>
        private bool isDMA;
        private bool isInterfacial;
        private bool isPressureCell;

        /// <summary>
        /// Starts from the base list and appends ids, so the result is the base exclusions plus the
        /// instrument-specific ones worked out below from the cached flags.
        /// </summary>
        protected override List<Guid> UnsuitableCalculatedVariables
        {
            get
            {
                List<Guid> unsuitableCalculatedVariables = base.UnsuitableCalculatedVariables;
                // Torque transducer text and oscillatory normal stress are excluded when the
                // instrument is RSA or DMA.
                if (this.isRSAOrDMA)
                {
                    unsuitableCalculatedVariables.Add(TartVariableConstants.AresG2TorqueTransducerText);
                    unsuitableCalculatedVariables.Add(VariableConstants.OscillatoryNormalStress);
                }
                // In axial tensile runs, shear, strain, viscosity, modulus, compliance and normal
                // stress quantities are all excluded.
                if (this.isAxial)
                {
                    unsuitableCalculatedVariables.Add(VariableConstants.Modulus);
                    unsuitableCalculatedVariables.Add(VariableConstants.Compliance);
                    unsuitableCalculatedVariables.Add(VariableConstants.ShearRate);
                    unsuitableCalculatedVariables.Add(VariableConstants.ShearStress);
                    unsuitableCalculatedVariables.Add(VariableConstants.Strain);
                    unsuitableCalculatedVariables.Add(VariableConstants.AxialNormalStress);
                    unsuitableCalculatedVariables.Add(VariableConstants.Viscosity);
                    unsuitableCalculatedVariables.Add(VariableConstants.StrainZone);
                    unsuitableCalculatedVariables.Add(VariableConstants.ShearStressZone);
                    unsuitableCalculatedVariables.Add(VariableConstants.NormalStress);
                    unsuitableCalculatedVariables.Add(VariableConstants.NormalStressCoefficient);
                }
                
                // Steady averaging is kept only when both conditions hold. For example,
                // ProcedureSimpleSteady with any ramp other than Rotational still excludes it.
                if (ProcedureType != ProcedureType.ProcedureSimpleSteady || RampType != (int)StepTests.SimpleRamp.RampType.Rotational)
                    unsuitableCalculatedVariables.Add(TartVariableConstants.AresG2StdyAverging);

                // Fatigue cycles are kept only for oscillation runs using the force temperature
                // sweep, frequency temperature sweep or frequency sweep ramps.
                if (ProcedureType != ProcedureType.ProcedureOscillation || (
                    RampType != (int)OscillationTests.RampType.ForceTemperatureSweep &&
                    RampType != (int)OscillationTests.RampType.OscillationFrequencyTemperatureSweep &&
                    RampType != (int)OscillationTests.RampType.OscillationFrequencySweep))
                    unsuitableCalculatedVariables.Add(TartVariableConstants.FatigueCycles);

                // Exactly one of the two interfacial viscosity variants is always excluded: the
                // steady one for simple ramps, the transient one otherwise.
                if (ProcedureType == ProcedureType.ProcedureSimpleRamp)
                    unsuitableCalculatedVariables.Add(RheologyVariableConstants.ViscosityInterfacial);
                else
                    unsuitableCalculatedVariables.Add(RheologyVariableConstants.TransientViscosityInterfacial);

                // Set to true when either group of recovery scalars is present: angular
                // (displacement, gap, torque) or linear (linear displacement, gap, force). Both
                // groups need RecoveryGap.
                bool isRecovDispl = false;
                if (IsCreepOrRecovery(RampType, ProcedureType))
                {
                    if (Matrix.Zone.ScalarPool.MainBucket.Contains(General.ScalarIds.RecoveryDisplacement) &&
                        Matrix.Zone.ScalarPool.MainBucket.Contains(General.ScalarIds.RecoveryGap) &&
                        Matrix.Zone.ScalarPool.MainBucket.Contains(General.ScalarIds.RecoveryTorque))
                        isRecovDispl = true;

                    if (Matrix.Zone.ScalarPool.MainBucket.Contains(General.ScalarIds.RecoveryLinearDisplacement) &&
                        Matrix.Zone.ScalarPool.MainBucket.Contains(General.ScalarIds.RecoveryGap) &&
                        Matrix.Zone.ScalarPool.MainBucket.Contains(General.ScalarIds.RecoveryForce))
                        isRecovDispl = true;
                }

                // Exactly one interfacial compliance variant is excluded. Recoverable compliance
                // is kept only when recovery data was found in a creep or recovery run.
                if (!isRecovDispl)
                    unsuitableCalculatedVariables.Add(RheologyVariableConstants.RecoverableComplianceInterfacial);
                else
                    unsuitableCalculatedVariables.Add(RheologyVariableConstants.ComplianceInterfacial);

                // Tensile simple ramps exclude shear and extensional modulus and compliance. This
                // cannot duplicate the axial additions above, because that branch needs
                // ProcedureUniaxial and this one needs ProcedureSimpleRamp.
                if (ProcedureType == ProcedureType.ProcedureSimpleRamp &&
                    (RampType == (int)StepTests.SimpleRamp.RampType.TensileLinear ||
                    RampType == (int)StepTests.SimpleRamp.RampType.TensileConstantStrainRate ||
                    RampType == (int)StepTests.SimpleRamp.RampType.TensileLogarithmic ||
                    RampType == (int)StepTests.SimpleRamp.RampType.TensileConstantForce ||
                    RampType == (int)StepTests.SimpleRamp.RampType.TensileNormalForceTemperatureSweep))
                {
                    unsuitableCalculatedVariables.Add(VariableConstants.Compliance);
                    unsuitableCalculatedVariables.Add(VariableConstants.Modulus);
                    unsuitableCalculatedVariables.Add(VariableConstants.ExtensionalCompliance);
                    unsuitableCalculatedVariables.Add(VariableConstants.ExtensionalModulus);
                }

                // None of the steps above adds RecoverableExtensionalStrain, so this depends only
                // on what the base list already contains.
                if (unsuitableCalculatedVariables.Contains(VariableConstants.RecoverableExtensionalStrain))
                    unsuitableCalculatedVariables.Add(TartVariableConstants.StdyRecvStrainCalc);

                return unsuitableCalculatedVariables;
            }
        }

        /// <summary>
        /// No instrument-specific state is set here; every field is filled in
        /// DoInitializeCalculations.
        /// </summary>
        public ResultsMatrixCalculatorAresG2(ResultsMatrix matrix)
            : base(matrix)
        {
        }

        /// <summary>
        /// Initialize all matrix calculations. This involves resetting any variables that are used in individual calculations.
        /// </summary>
        protected override void DoInitializeCalculations()
        {
            // Base initialization runs before this method reads the base members geometry,
            // ProcedureType and RampType.
            base.DoInitializeCalculations();
            this.options = (OptionsAresG2)Matrix.File.Options;
            this.sample = (SampleAresG2)Matrix.File.Sample;

            // Both factors return to the neutral value 1, so results from an earlier run never
            // carry over unless the tensile logarithmic branch below sets them again.
            this.extensionalDensityRatio = 1;
            this.extensionalDirectionFactor = 1;
            // isInterfacial and isShearSandwich are only ever set to true here, never
            // cleared. A value from an earlier initialization on the same instance persists.
            if (this.geometry is InterfacialGeometry)
                this.isInterfacial = true;

            // Any geometry that is not this Couette type leaves isPressureCell false.
            var asc = this.geometry as AresG2Couette;
            this.isPressureCell = asc != null && asc.IsPressureCell;

            // Density ratio and direction factor are only worked out for uniaxial runs with a
            // tensile logarithmic ramp.
            if (ProcedureType == ProcedureType.ProcedureUniaxial && RampType == (int)StepTests.SimpleRamp.RampType.TensileLogarithmic)
            {
                var procedure = Matrix.File.Procedure;
                var stepCount = procedure.StepCount;
                var foundSolid = false;
                // The loop stops at the first step holding both densities. For example, solid 0.9
                // and melt 0.75 give a ratio of 1.2. A melt density of 0 gives 1, which avoids a
                // division by zero.
                for (var i = 0; i < stepCount && !foundSolid; i++)
                {
                    var step = Matrix.File.Procedure.GetStep(i);
                    if (step.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureSolidDensity) &&
                        step.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureMeltDensity))
                    {
                        var solidDensity = ((SuperValue)step.ScalarPool[RheologyScalarIds.ProcedureSolidDensity]).GetDouble();
                        var meltDensity = ((SuperValue)step.ScalarPool[RheologyScalarIds.ProcedureMeltDensity]).GetDouble();
                        this.extensionalDensityRatio = meltDensity == 0 ?
                            1 : solidDensity / meltDensity;
                        foundSolid = true;
                    }
                }
                
                // Geometries other than the extensional fixture keep the direction factor of 1.
                var extensionalTransducer = this.geometry as AresG2ExtensionalFixture;
                if (extensionalTransducer != null)
                {
                    this.extensionalDirectionFactor = extensionalTransducer.DirectionFactor;
                    // A stored factor of 0 is replaced by -1 for EVF fixtures and by 1 for all
                    // others; any non-zero stored value is used as is.
                    if (this.extensionalDirectionFactor == 0)
                        this.extensionalDirectionFactor = extensionalTransducer.IsEVF ? -1 : 1;

                }
                
            }

            // Because && binds tighter than ||, this is true for a ShearSandwich geometry, or for
            // a DMA clamp whose geom type is the constant-pressure sandwich.
            if (this.geometry is ShearSandwich || this.geometry is CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.IDmaClamp && ((this.geometry as CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.IDmaClamp).GeomType == CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.DmaConstPressSandwich))
                this.isShearSandwich = true;

            // Unlike the tensile list in the getter, this list does not include
            // TensileNormalForceTemperatureSweep, and it requires ProcedureUniaxial.
            this.isAxial = false;
            if (ProcedureType == ProcedureType.ProcedureUniaxial &&(
                    RampType == (int) StepTests.SimpleRamp.RampType.TensileLinear ||
                    RampType == (int) StepTests.SimpleRamp.RampType.TensileConstantStrainRate ||
                    RampType == (int)StepTests.SimpleRamp.RampType.TensileLogarithmic ||
                    RampType == (int)StepTests.SimpleRamp.RampType.TensileConstantForce))
            {
                this.isAxial = true;
            }


            // Stays false when Matrix.File is null. The geometry check is only reached for
            // instrument types other than RSAG2 and DMA.
            this.isRSAOrDMA = false;
            if (Matrix.File != null)
            {
                if (Matrix.File.InstrumentType == InstrumentType.RSAG2 || Matrix.File.InstrumentType == InstrumentType.DMA)
                {
                    this.isRSAOrDMA = true;
                    this.isDMA = Matrix.File.InstrumentType == InstrumentType.DMA;
                }
                else if (Matrix.File.Geometry is RheologyGeometry)
                    this.isRSAOrDMA = (Matrix.File.Geometry as RheologyGeometry).CalcTypeStrict == GeometryCalcType.CalcTypeRSA;
            }


            // Called last, so every field above already holds its value for this initialization.
            PopulateVariableMaps();
        }

        ///<summary>Gets the standard Rheology variables for this instrument.  These are
        ///the ones that will be loaded in all cases for this instrument, regardless
        ///of calculated variables.</summary>
        protected override List<Guid> GetStandardFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            base.CheckProcedureAndRampTypeInitialized();

            // Each case adds its variables in a fixed order and passes storageTypes along with
            // every call. Any procedure type not listed falls through to the base implementation.
            bool isSuitable = true;
            List<Guid> list = new List<Guid>();
            storageTypes = new List<ValueStorageType>();

            switch (ProcedureType)
            {
                // Steady runs load commanded and measured velocity and torque, along with tension,
                // gap and computed alpha.
                case ProcedureType.ProcedureSimpleSteady:
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.Time), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.Temperature), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.SteadyVelocityCommanded), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.SteadyTorqueCommanded), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.SteadyVelocity), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.SteadyTorque), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.StaticTensionZ), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.SampleGap), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.ComputedAlpha), storageTypes);
                    isSuitable = true;
                    break;
                // Simple ramps load transient torque, velocity and displacement, but not the
                // steady normal force that uniaxial runs add.
                case ProcedureType.ProcedureSimpleRamp:
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.Time), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.Temperature), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.TransientTorque), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.TransientVelocity), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.TransientDisplacement), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.StaticTensionZ), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.SampleGap), storageTypes);
                    isSuitable = true;
                    break;
                case ProcedureType.ProcedureUniaxial:
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.Time), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.Temperature), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.TransientTorque), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.TransientVelocity), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.TransientDisplacement), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.StaticTensionZ), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.SampleGap), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.StdyNormalForce), storageTypes);
                    isSuitable = true;
                    break;
                // Oscillation and sinusoidal stress share one list, which ends with a displacement
                // drive id from the Tart constant set instead of an AresG2Variables index.
                case ProcedureType.ProcedureOscillation:
                case ProcedureType.ProcedureSinusoidalStress:
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.Time), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.Temperature), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.DynamicRate), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.DynamicTorqueCommanded), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.DynamicDisplacementCommanded), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.StaticTensionZ), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.DynamicTorqueMagnitude), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.DynamicTorquePhaseAngle), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.DynamicDisplacementMagnitude), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.DynamicDisplacementPhaseAngle), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.SampleGap), storageTypes);
                    AddVariableToList(list, AresG2Variables.GetVariable(AresG2VariableIndex.ComputedAlpha), storageTypes);
                    AddVariableToList(list, TartVariableConstants.OscDisplDrive, storageTypes);
                    isSuitable = true;
                    break;
                // Harmonic runs take their ids straight from the shared variable constant sets
                // rather than from AresG2Variables, and include no time or temperature.
                case ProcedureType.ProcedureOscillationHarmonic:
                    AddVariableToList(list, VariableConstants.Harmonic, storageTypes);
                    AddVariableToList(list, VariableConstants.OscillatoryStress, storageTypes);
                    AddVariableToList(list, RheologyVariableConstants.RawPhaseTorque, storageTypes);
                    AddVariableToList(list, VariableConstants.HarmonicIntensity, storageTypes);
                    AddVariableToList(list, RheologyVariableConstants.HarmonicPhase, storageTypes);
                    AddVariableToList(list, VariableConstants.OscillatoryStrain, storageTypes);
                    AddVariableToList(list, RheologyVariableConstants.RawPhaseDisplacement, storageTypes);
                    isSuitable = true;
                    break;
                default:
                    isSuitable = false;
                    break;
            }

            // When the procedure is unsuitable, the base call reassigns storageTypes and the local
            // list is discarded.
            return isSuitable ? list : base.GetStandardFundamentalVariables(out storageTypes);
        }
    }
}
