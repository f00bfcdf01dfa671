/*
 * Decides, for one instrument family, which calculated variables are unsuitable or allowed, which
 * fundamental variables a standard results matrix carries for each procedure and ramp type, and
 * which variables go on the default graph axes, adding to the rheology-general calculator.
 * DoInitializeCalculations has to run before the other members: it caches the file's options and
 * sample and sets the interfacial, axial, TMA and linear-oscillation-transient flags from the
 * geometry, ProcedureType and RampType, which later members read. GetStandardFundamentalVariables
 * and GetDefaultGraphVariables each build their answer in a switch over procedure and ramp type,
 * and hand back the base class result when their switch finds no match. ExtensionalDensityRatio
 * computes its value once and reuses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Humidity;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public partial class ResultsMatrixCalculatorAr : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Set in DoInitializeCalculations by casting the file's options and sample, so a file
        /// holding other types makes that cast throw InvalidCastException.
        /// </summary>
        private OptionsAr _options;
        private SampleAr _sample;
        /// <summary>
        /// Set when the geometry is either of the two interfacial geometry types.
        /// </summary>
        private bool _isInterfacial;
        private bool _isHighSensitivityPressureCell;
        /// <summary>
        /// True for Flow with a Continuous or Steady ramp and for Powder with a Ramp ramp;
        /// UnsuitableCalculatedVariables then drops the torque zone, displacement zone and linear
        /// strain constant.
        /// </summary>
        private bool _isAxial;
        /// <summary>
        /// Set only for the Oscillation procedure with its LinearOscTransient ramp; a Step
        /// procedure with the step LinearOscTransient ramp leaves it false.
        /// </summary>
        private bool _isLinearOscTransient;
        private bool _isTmaMode;
        /// <summary>
        /// Fixed at construction; GetDefaultGraphVariables uses it to leave normal force off the
        /// Rheometry flow graph for the low torque solid tester.
        /// </summary>
        private readonly InstrumentType _instrumentType;

        /// <summary>
        /// True when the matrix already holds the ExtensionalOscillatoryForce column; set in
        /// DoInitializeCalculations.
        /// </summary>
        private bool HasOldLinearOscillationVariables { get; set; }

        /// <summary>
        /// NaN marks the ratio as not yet computed; ExtensionalDensityRatio replaces it on first
        /// read.
        /// </summary>
        private double m_ExtensionalDensityRatio = double.NaN;
        private double _linearComplianceCorrection = double.NaN;

        /// <summary>
        /// Only the instrument type is stored here; everything else waits for
        /// DoInitializeCalculations.
        /// </summary>
        public ResultsMatrixCalculatorAr(ResultsMatrix matrix, InstrumentType instrumentType)
            : base(matrix)
        {
            _instrumentType = instrumentType;
        }

        protected override List<Guid> UnsuitableCalculatedVariables
        {
            get
            {
                // The base list is extended and returned, so every exclusion the base makes still
                // applies.
                List<Guid> unsuitableVariables = base.UnsuitableCalculatedVariables;

                // Exactly one of the interfacial viscosity pair is excluded: the steady one
                // outside Step procedures, the transient one inside them.
                unsuitableVariables.Add(ProcedureType == ProcedureType.Step ? RheologyVariableConstants.ViscosityInterfacial : RheologyVariableConstants.TransientViscosityInterfacial);

                // Recoverable compliance counts only for Step creep or stress relaxation whose
                // main bucket holds a full recovery triple.
                var hasRecoverableCompliance = false;

                if (ProcedureType == ProcedureType.Step && (RampType == (int)StepRampType.Creep || RampType == (int)StepRampType.StressRelaxation))
                {
                    // Rotational triple: recovery displacement, gap and torque.
                    if (Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryDisplacement) && Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryGap) && Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryTorque))
                    {
                        hasRecoverableCompliance = true;
                    }

                    // Linear triple: recovery linear displacement, gap and force. Example: a creep
                    // run holding these three makes the flag true, so plain interfacial compliance
                    // is excluded instead of the recoverable one.
                    if (Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryLinearDisplacement) && Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryGap) && Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryForce))
                    {
                        hasRecoverableCompliance = true;
                    }
                }

                // One of the two compliance variables is always excluded, depending on whether
                // recovery data exists.
                if (!hasRecoverableCompliance)
                {
                    unsuitableVariables.Add(RheologyVariableConstants.RecoverableComplianceInterfacial);
                }
                else
                {
                    unsuitableVariables.Add(RheologyVariableConstants.ComplianceInterfacial);
                }

                if (_isAxial)
                {
                    unsuitableVariables.Add(VariableConstants.TorqueZone);
                    unsuitableVariables.Add(VariableConstants.DisplacementZone);
                    unsuitableVariables.Add(RheologyVariableConstants.LinearStrainConstant);
                }

                return unsuitableVariables;
            }
        }

        /// <summary>
        /// Only a linear instrument with an extensional fixture is restricted here; every other
        /// case returns true.
        /// </summary>
        protected override bool CalculatedVariablesPermitted
        {
            get
            {
                if (IsLinear)
                {
                    if (geometry is ArExtensionalFixture)
                    {
                        // Calculated variables stay allowed only for the InterfacialStress
                        // procedure with the Step ramp or the raw ramp value 4. Example: linear,
                        // extensional fixture, Oscillation procedure gives false.
                        if (ProcedureType != ProcedureType.InterfacialStress || (RampType != (int)InterfacialRampType.Step && RampType != 4))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Ratio of procedure solid density to melt density, computed on the first read and then
        /// cached for the life of this calculator.
        /// </summary>
        private double ExtensionalDensityRatio
        {
            get
            {
                if (double.IsNaN(m_ExtensionalDensityRatio))
                {
                    var solidDensity = Matrix.Zone.ScalarPool[RheologyScalarIds.ProcedureSolidDensity].GetDouble();
                    var meltDensity = Matrix.Zone.ScalarPool[RheologyScalarIds.ProcedureMeltDensity].GetDouble();

                    // Defaults to 1, so a missing or out-of-range density leaves the ratio
                    // neutral, and the cached 1 is no longer NaN and is not recomputed.
                    m_ExtensionalDensityRatio = 1;

                    // Both densities must be numbers of at least 1. Example: solid 1100 and melt
                    // 1000 give 1.1; a melt density of 0.9 leaves the ratio at 1.
                    if (!double.IsNaN(solidDensity) && solidDensity >= 1 && !double.IsNaN(meltDensity) && meltDensity >= 1)
                    {
                        m_ExtensionalDensityRatio = solidDensity / meltDensity;
                    }
                }

                return m_ExtensionalDensityRatio;
            }
        }
        /// <summary>
        /// True only for Powder procedures whose ramp is constant load, constant strain rate or
        /// ramp.
        /// </summary>
        protected bool IsConstantsFree => ProcedureType == ProcedureType.Powder &&
                                          (RampType is ((int)PowderRampType.ConstantLoad or (int)PowderRampType.ConstantStrainRate) ||
                                           RampType == (int)PowderRampType.Ramp);

        /// <summary>
        /// Powder analysis results cannot have points deleted; elsewhere the base rule decides.
        /// </summary>
        public override bool CanUserDeletePoints => base.CanUserDeletePoints && ProcedureType != ProcedureType.PowderAnalysis;

        /// <summary>
        /// Same restriction as deletion, applied to inserting points.
        /// </summary>
        public override bool CanUserInsertPoints => base.CanUserInsertPoints && ProcedureType != ProcedureType.PowderAnalysis;

        protected override List<Guid> AnalysisModelPreferredOrder
        {
            get
            {
                // The five powder models are listed first so they sort ahead of every model in the
                // base order that is appended after them.
                var preferredOrder = new List<Guid>()
                {
                    AnalysisModels.YieldLocus,
                    AnalysisModels.FlowStabilityIndex,
                    AnalysisModels.FlowRateIndex,
                    AnalysisModels.WallFriction,
                    AnalysisModels.Compressibility
                };

                preferredOrder.AddRange(base.AnalysisModelPreferredOrder);
                return preferredOrder;
            }
        }

        public override bool IsStandardVariable(Guid variable)
        {
            // A variable is standard when the base accepts it or, failing that, when it is one of
            // the humidity accessory's standard variables.
            var isStandard = base.IsStandardVariable(variable);

            if (!isStandard)
            {
                isStandard = HumidityAccessory.StandardHumidityVariables.Contains(variable);
            }

            return isStandard;
        }


        protected override void DoInitializeCalculations()
        {
            // Base initialisation runs first, and the steps below then read geometry,
            // ProcedureType and RampType.
            base.DoInitializeCalculations();
            _options = (OptionsAr)Matrix.File.Options;
            _sample = (SampleAr)Matrix.File.Sample;
            // Either the instrument-specific or the general interfacial geometry counts as
            // interfacial.
            if (geometry is ArInterfacialGeometry || geometry is RheologyGeneral.Geometries.InterfacialGeometry)
            {
                _isInterfacial = true;
            }

            _isHighSensitivityPressureCell = geometry is ArHighSensitivityPressureCell;

            // Axial covers continuous and steady flow plus the powder ramp.
            if ((ProcedureType == ProcedureType.Flow && (RampType == (int)FlowRampType.Continuous || RampType == (int)FlowRampType.Steady))
                || (ProcedureType == ProcedureType.Powder && RampType == (int)PowderRampType.Ramp))
            {
                _isAxial = true;
            }

            _isLinearOscTransient = ProcedureType == ProcedureType.Oscillation && RampType == (int)OscillationRampType.LinearOscTransient;
            // Both the TMA and TMA test flow ramps set TMA mode.
            if (ProcedureType == ProcedureType.Flow && (RampType == (int)FlowRampType.Tma || RampType == (int)FlowRampType.TmaTest))
            {
                _isTmaMode = true;
            }

            // Checks for the ExtensionalOscillatoryForce column in the matrix.
            HasOldLinearOscillationVariables = Matrix.ContainsVariable(VariableConstants.ExtensionalOscillatoryForce);

            // Called last, once every flag above has been set.
            PopulateVariableMaps();
        }

        /// <summary>
        /// Fills the variable list and the parallel storage type list together through the
        /// AddVariableToList helpers, so the entries of the two lists stay in the same order.
        /// </summary>
        protected override List<Guid> GetStandardFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            // Checked before the switch reads ProcedureType and RampType.
            CheckProcedureAndRampTypeInitialized();
            // Cleared for any procedure or ramp with no case; the base list then replaces the
            // whole result at the end.
            var found = true;
            var variables = new List<Guid>();
            storageTypes = new List<ValueStorageType>();

            switch (ProcedureType)
            {
                case ProcedureType.Flow:
                    AddFlowVariables(storageTypes, variables, true);
                    break;
                case ProcedureType.Step:
                    switch (RampType)
                    {
                        case (int)StepRampType.DelayedStressGrowth:
                        case (int)StepRampType.DelayedStrainGrowth:
                            // Both delayed growth ramps use the orthogonal oscillation transient
                            // set.
                            AddOspTransientVariables(storageTypes, variables);
                            break;
                        case (int)StepRampType.LinearOscTransient:
                            AddLinearOscTransientVariables(storageTypes, variables);
                            break;
                        default:
                            AddStepVariables(storageTypes, variables);
                            break;
                    }

                    break;
                case ProcedureType.Oscillation:
                    AddOscillationVariables(storageTypes, variables);
                    break;
                case ProcedureType.InterfacialStress:
                    switch (RampType)
                    {
                        case (int)InterfacialRampType.Flow:
                            AddFlowVariables(storageTypes, variables, true);
                            break;
                        case (int)InterfacialRampType.Step:
                            // Interfacial step records time, temperature, torque, velocity and
                            // displacement, with no gap or normal force.
                            AddVariableToList(variables, VariableConstants.ZoneTimeSeconds, storageTypes);
                            AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
                            AddVariableToList(variables, VariableConstants.Torque, storageTypes);
                            AddVariableToList(variables, VariableConstants.Velocity, storageTypes);
                            AddVariableToList(variables, VariableConstants.Displacement, storageTypes);
                            break;
                        case (int)InterfacialRampType.OscillationAmplitudeSweep:
                            {
                                AddOscillationVariables(storageTypes, variables);

                                // Delta signals are appended after the ordinary oscillation
                                // variables.
                                var deltaSignals = GetStandardFundamentalDetaVariables();
                                AddVariables(deltaSignals, variables, storageTypes);
                            }
                            break;
                        case (int)InterfacialRampType.Ramp:
                            // Starts from the base list, which replaces the empty lists, then adds
                            // gap and normal force only when absent so neither appears twice.
                            variables = base.GetStandardFundamentalVariables(out storageTypes);
                            if (!variables.Contains(VariableConstants.Gap))
                            {
                                AddVariableToList(variables, VariableConstants.Gap, storageTypes);
                            }

                            if (!variables.Contains(VariableConstants.NormalForce))
                            {
                                AddVariableToList(variables, VariableConstants.NormalForce, storageTypes);
                            }
                            break;
                        case (int)InterfacialRampType.OscillatoryContinuousRamp:
                        case (int)InterfacialRampType.OscillationStrainSweep:
                            // These two oscillatory ramps store the flow set.
                            AddFlowVariables(storageTypes, variables, true);
                            break;
                        case (int)InterfacialRampType.Temperature:
                        case (int)InterfacialRampType.Arrhenius:
                            AddOtherTemperatureRampVariables(storageTypes, variables);
                            break;
                        case (int)InterfacialRampType.ArbitraryWave:
                            AddArbitraryWaveVariables(storageTypes, variables);
                            break;
                        default:
                            found = false;
                            break;
                    }
                    break;
                case ProcedureType.Rheometry:
                    // Rheometry ramps other than these two add nothing but leave found true, so
                    // the result holds only any diagnostic variables.
                    if (RampType == (int)RheometryContinuationRampType.Flow)
                    {
                        AddFlowVariables(storageTypes, variables, false);
                    }
                    else if (RampType == (int)RheometryContinuationRampType.DataSamplingWithDuration)
                    {
                        AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
                        AddVariableToList(variables, VariableConstants.NormalForce, storageTypes);
                        AddVariableToList(variables, VariableConstants.Gap, storageTypes);
                        AddVariableToList(variables, VariableConstants.NormalStress, storageTypes);
                        AddVariableToList(variables, VariableConstants.ZoneTimeSeconds, storageTypes);
                    }

                    break;
                case ProcedureType.OrthogonalOsc:
                    switch (RampType)
                    {
                        case (int)OspRampType.OscillationFrequencySweep:
                        case (int)OspRampType.OscillationAmplitudeSweep:
                        case (int)OspRampType.OscillationTimeSweep:
                        case (int)OspRampType.OscillationTemperatureRamp:
                        case (int)OspRampType.OscillationPeakHold:
                            // The five oscillation-family OSP ramps pass true and the five
                            // flow-family ramps pass false.
                            AddOspVariables(storageTypes, variables, true);
                            break;
                        case (int)OspRampType.FlowFrequencySweep:
                        case (int)OspRampType.FlowAmplitudeSweep:
                        case (int)OspRampType.FlowTimeSweep:
                        case (int)OspRampType.FlowTemperatureRamp:
                        case (int)OspRampType.FlowPeakHold:
                            AddOspVariables(storageTypes, variables, false);
                            break;
                        default:
                            found = false;
                            break;
                    }

                    break;
                case ProcedureType.Powder:
                    AddFlowVariables(storageTypes, variables, false);
                    break;
                case ProcedureType.Dielectric:
                    AddVariableToList(variables, VariableConstants.ZoneTimeSeconds, storageTypes);
                    AddVariableToList(variables, VariableConstants.Gap, storageTypes);
                    // Dielectric stores time and gap, then its delta columns.
                    var deltaColumns = GetStandardFundamentalDetaVariables();
                    AddVariables(deltaColumns, variables, storageTypes);
                    break;
                default:
                    found = false;
                    break;
            }

            // Runs for every procedure; when found is false the base call below reassigns both out
            // lists, so these additions are dropped.
            AddDiagnosticVariables(storageTypes, variables);

            // A matched case returns the list built here; otherwise the base defaults are used.
            return found ? variables : base.GetStandardFundamentalVariables(out storageTypes);
        }

        /// <summary>
        /// Adds one variable per flag in the file's diagnostic signal mask, in a fixed order.
        /// Example: a mask holding UppHeatSinkTemperature and CirculatorTemperature adds those two
        /// variables in that order. With no mask scalar, nothing is added.
        /// </summary>
        private void AddDiagnosticVariables(List<ValueStorageType> storageTypes, List<Guid> variables)
        {
            if (Matrix.File.ScalarPool.ContainsScalar(ARScalarIds.ARDiagnosticSignals))
            {
                // The scalar is stored as a long and cast to the flag enum.
                var signals = (DiagnosticSignals)Matrix.File.ScalarPool[ARScalarIds.ARDiagnosticSignals].GetLong();

                if ((signals & DiagnosticSignals.UppHeatSinkTemperature) != 0)
                {
                    AddVariableToList(variables, ARVariableConstants.UppHeatSinkTemperature, storageTypes);
                }

                if ((signals & DiagnosticSignals.LppHeatSinkTemperature) != 0)
                {
                    AddVariableToList(variables, ARVariableConstants.LppHeatSinkTemperature, storageTypes);
                }

                if ((signals & DiagnosticSignals.CirculatorSetTemperature) != 0)
                {
                    AddVariableToList(variables, ARVariableConstants.CirculatorSetTemperature, storageTypes);
                }

                if ((signals & DiagnosticSignals.CirculatorTemperature) != 0)
                {
                    AddVariableToList(variables, ARVariableConstants.CirculatorTemperature, storageTypes);
                }
            }
        }

        /// <summary>
        /// Rotational step set: torque, velocity, time, temperature, normal force, gap and
        /// displacement.
        /// </summary>
        private void AddStepVariables(List<ValueStorageType> storageTypes, List<Guid> variables)
        {
            AddVariableToList(variables, VariableConstants.Torque, storageTypes);
            AddVariableToList(variables, VariableConstants.Velocity, storageTypes);
            AddVariableToList(variables, VariableConstants.ZoneTimeSeconds, storageTypes);
            AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
            AddVariableToList(variables, VariableConstants.NormalForce, storageTypes);
            AddVariableToList(variables, VariableConstants.Gap, storageTypes);
            AddVariableToList(variables, VariableConstants.Displacement, storageTypes);
        }

        /// <summary>
        /// Six variables are shared; the rest depend on whether the instrument is linear.
        /// </summary>
        private void AddOscillationVariables(List<ValueStorageType> storageTypes, List<Guid> variables)
        {
            AddVariableToList(variables, VariableConstants.AngularFrequency, storageTypes);
            AddVariableToList(variables, VariableConstants.ZoneTimeSeconds, storageTypes);
            AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
            AddVariableToList(variables, VariableConstants.NormalForce, storageTypes);
            AddVariableToList(variables, VariableConstants.Gap, storageTypes);
            AddVariableToList(variables, VariableConstants.RawPhase, storageTypes);

            // Rotational instruments add torque, velocity and oscillatory torque and displacement;
            // linear instruments add oscillatory force and axial displacement instead.
            if (!IsLinear)
            {
                AddVariableToList(variables, VariableConstants.Torque, storageTypes);
                AddVariableToList(variables, VariableConstants.Velocity, storageTypes);
                AddVariableToList(variables, VariableConstants.OscillatoryTorque, storageTypes);
                AddVariableToList(variables, VariableConstants.OscillatoryDisplacement, storageTypes);
            }
            else
            {
                AddVariableToList(variables, RheologyVariableConstants.OscForce, storageTypes);
                AddVariableToList(variables, RheologyVariableConstants.OscAxialDisp, storageTypes);
                AddVariableToList(variables, ARVariableConstants.ArProcedureOscillatoryAxialDisplacement, storageTypes);
            }
        }

        /// <summary>
        /// Linear oscillation transient stores its own position and force signals plus normal
        /// force, time and temperature.
        /// </summary>
        private void AddLinearOscTransientVariables(List<ValueStorageType> storageTypes, List<Guid> variables)
        {
            AddVariableToList(variables, ARVariableConstants.ARLinearOscTransientPosition, storageTypes);
            AddVariableToList(variables, ARVariableConstants.ARLinearOscTransientForce, storageTypes);
            AddVariableToList(variables, VariableConstants.NormalForce, storageTypes);
            AddVariableToList(variables, VariableConstants.ZoneTimeSeconds, storageTypes);
            AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
        }

        /// <summary>
        /// Fills axis slots 0, 2 and 3 for each procedure and ramp type; cases with no match leave
        /// slot 0 empty and get the base defaults.
        /// </summary>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            CheckProcedureAndRampTypeInitialized();
            var axis = new GraphAxisDefaultsCollection();

            switch (ProcedureType)
            {
                case ProcedureType.Flow:
                    // Only the TMA test flow ramp has its own axes; other flow ramps fall back to
                    // the base.
                    if (RampType == (int)FlowRampType.TmaTest)
                    {
                        axis.AddVariable(0, VariableConstants.Displacement);
                        axis.AddVariable(2, VariableConstants.Torque);
                    }

                    break;
                case ProcedureType.Step:
                    switch (RampType)
                    {
                        case (int)StepRampType.DelayedStressGrowth:
                        case (int)StepRampType.DelayedStrainGrowth:
                            axis.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                            axis.AddVariable(2, RheologyVariableConstants.OspStrain);
                            axis.AddVariable(3, RheologyVariableConstants.OspStress);
                            break;
                        case (int)StepRampType.LinearOscTransient:
                            axis.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                            axis.AddVariable(2, VariableConstants.ExtensionalStrain);
                            axis.AddVariable(3, VariableConstants.ExtensionalStress);
                            break;
                    }

                    break;
                case ProcedureType.InterfacialStress:
                    switch (RampType)
                    {
                        case (int)InterfacialRampType.Temperature:
                            axis.AddVariable(0, VariableConstants.Temperature);
                            axis.AddVariable(2, VariableConstants.ExtensionalStrain);
                            axis.AddVariable(3, VariableConstants.Gap);
                            break;
                        case (int)InterfacialRampType.Arrhenius:
                            axis.AddVariable(0, VariableConstants.Temperature);
                            axis.AddVariable(2, VariableConstants.NormalForce);
                            break;
                        case (int)InterfacialRampType.ArbitraryWave:
                            axis.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                            axis.AddVariable(2, VariableConstants.ShearStress);
                            axis.AddVariable(3, VariableConstants.Strain);
                            break;
                    }

                    break;
                case ProcedureType.Rheometry:
                    if (RampType == (int)RheometryContinuationRampType.Flow)
                    {
                        axis.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                        // The low torque solid tester shows no normal force, leaving gap alone on
                        // slot 3.
                        if (_instrumentType != InstrumentType.LowTorqueSolidTester)
                        {
                            axis.AddVariable(2, VariableConstants.NormalForce);
                        }

                        axis.AddVariable(3, VariableConstants.Gap);
                    }
                    else if (RampType == (int)RheometryContinuationRampType.DataSamplingWithDuration)
                    {
                        axis.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                        axis.AddVariable(2, VariableConstants.NormalForce);
                        axis.AddVariable(3, VariableConstants.Gap);
                    }

                    break;
                case ProcedureType.Powder:
                    switch ((PowderRampType)RampType)
                    {
                        case PowderRampType.ConstantLoad:
                        case PowderRampType.Ramp:
                        case PowderRampType.ConstantStrainRate:
                            axis.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                            axis.AddVariable(2, VariableConstants.Torque);
                            // Torque uses a symmetric log scale on slot 2.
                            axis.SetScaleType(2, AxisScaleTypes.SymmetricLog);
                            axis.AddVariable(3, VariableConstants.Gap);
                            break;
                        case PowderRampType.ConstantHeight:
                        case PowderRampType.ConstantNormalStress:
                            axis.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                            axis.AddVariable(2, VariableConstants.ShearStress);
                            axis.AddVariable(3, VariableConstants.NormalStress);
                            break;
                        case PowderRampType.ConstantVoltage:
                            axis.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                            axis.AddVariable(2, VariableConstants.Gap);
                            axis.AddVariable(3, VariableConstants.NormalStress);
                            break;
                        case PowderRampType.RampVoltage:
                            axis.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                            axis.AddVariable(2, VariableConstants.NormalStress);
                            axis.AddVariable(3, VariableConstants.Gap);
                            break;
                    }

                    break;
                case ProcedureType.Dielectric:
                    {
                        var rampType = (DielectricRampType)RampType;
                        if (rampType == DielectricRampType.FixedFrequency || rampType == DielectricRampType.FixedTemperature)
                        {
                            axis.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                            // Resistance and reactance both go on slot 2 against time for fixed
                            // frequency or fixed temperature; other dielectric ramps plot
                            // reactance against resistance.
                            axis.AddVariable(2, VariableConstants.ResistanceInSeries);
                            axis.AddVariable(2, VariableConstants.ReactanceInSeries);
                        }
                        else
                        {
                            axis.AddVariable(0, VariableConstants.ResistanceInSeries);
                            axis.AddVariable(2, VariableConstants.ReactanceInSeries);
                        }
                    }
                    break;
                case ProcedureType.PowderAnalysis:
                    {
                        var analysisType = (AnalysisRampType)RampType;
                        switch (analysisType)
                        {
                            case AnalysisRampType.WallFriction:
                            case AnalysisRampType.ShearCellAnalysis:
                            case AnalysisRampType.YieldLocus:
                                axis.AddVariable(0, VariableConstants.NormalStress);
                                axis.AddVariable(2, VariableConstants.ShearStress);
                                break;
                            case AnalysisRampType.FlowEnergy:
                                axis.AddVariable(0, AnalysisVariableConstants.StepIndex);
                                axis.AddVariable(2, AnalysisVariableConstants.PowderAnalysisTotalFlowEnergy);
                                break;
                            case AnalysisRampType.Compressibility:
                                axis.AddVariable(0, VariableConstants.NormalStress);
                                axis.AddVariable(2, AnalysisVariableConstants.PowderCompressibility);
                                break;
                            case AnalysisRampType.PermeabilityShearStrain:
                                // Shear rate and viscosity are both on log scales, with resistance
                                // and reactance sharing slot 3.
                                axis.AddVariable(0, VariableConstants.ShearRate);
                                axis.SetScaleType(0, AxisScaleTypes.Log);
                                axis.AddVariable(2, VariableConstants.Viscosity);
                                axis.SetScaleType(2, AxisScaleTypes.Log);
                                axis.AddVariable(3, VariableConstants.ResistanceInSeries);
                                axis.AddVariable(3, VariableConstants.ReactanceInSeries);
                                break;
                        }
                    }
                    break;
            }

            // An inactive slot 0 after the switch means no case matched, so the base defaults are
            // returned.
            return axis[0].Active ? axis : base.GetDefaultGraphVariables();
        }
    }
}
