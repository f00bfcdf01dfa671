/*
 * Picks the default variables an experiment's results are shown with: which variables go on each
 * chart axis and with what scale, which spreadsheet columns are listed and in what order, and how
 * a few variables are stored. Both variable pickers read ProcedureType first and then read the
 * integer RampType against the ramp enumeration of that procedure, adding Guids from the variable
 * constant classes. When a combination produces nothing, each picker hands the decision to the
 * base class, so its branches only need to cover the combinations that have a specific layout.
 * IsLinear, isShearSandwich, isRSAOrDMA, RecoveryScalarsPresent and the experiment's Matrix refine
 * some choices.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Class for determining matrix content for a set of exerpiment meta data.
    /// </summary>
    public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
    {
        #region protected methods

        /// <summary>
        /// Builds the chart layout as a GraphAxisDefaultsCollection keyed by axis: ZoneVariable.Z
        /// holds the zone variable, and DependentVariable.First, Second and Third hold the
        /// dependent axes, several of which may hold more than one variable. The Z entry's Active
        /// flag at the end decides the result. A layout whose Z entry stays inactive is thrown away
        /// and the base class defaults are returned instead, so a branch that only fills dependent
        /// axes has no effect. For example, a Transient procedure with any ramp other than the
        /// three step ramps ends with the base layout.
        /// </summary>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // Runs before either ProcedureType or RampType is read by the switches below.
            CheckProcedureAndRampTypeInitialized();

            // Starts empty. Each branch adds to it, and the fallback at the end checks whether its
            // Z entry became active.
            GraphAxisDefaultsCollection orderedMatrix = new GraphAxisDefaultsCollection();

            switch (ProcedureType)
            {
                case ProcedureType.Transient:
                    // RampType is a plain integer whose meaning depends on the procedure. Each
                    // case therefore casts a member of that procedure's own ramp enumeration, here
                    // OpenRampType, to int before comparing.
                    switch (RampType)
                    {
                        case (int)OpenRampType.StepRate:
                        case (int)OpenRampType.StepStress:
                        case (int)OpenRampType.StepStrain:
                            // The three step ramps share one layout: zone time as the zone
                            // variable, torque on the first axis and velocity on the second.
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.Torque);
                            orderedMatrix.AddVariable((int)DependentVariable.Second, VariableConstants.Velocity);
                            break;
                    }

                    break;
                case ProcedureType.UTT:
                    switch (RampType)
                    {

                        // Both stress relaxation ramps plot the Osp stress and strain against zone
                        // time. The expanded variant below uses a different zone variable and
                        // plots steady normal force alone.
                        case (int)UTTRampType.StressRelaxation:
                        case (int)UTTRampType.StressRelaxationTo90Pct:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                            orderedMatrix.AddVariable((int)(DependentVariable.First), TartVariableConstants.OspStress);
                            orderedMatrix.AddVariable((int)(DependentVariable.Second), TartVariableConstants.OspStrain);
                            break;
                        case (int)UTTRampType.StressRelaxationExpanded:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, TartVariableConstants.OspTransDispMagData);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.StdyNormalForce);
                            break;
                        case (int)UTTRampType.Compression:
                            // Compression gets a layout only on a linear geometry. Otherwise
                            // nothing is added, Z stays inactive and the base defaults are used.
                            if (IsLinear)
                            {
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                                orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.Strain);
                                orderedMatrix.AddVariable((int)DependentVariable.Second, TartVariableConstants.TransForceMagData);
                            }
                            break;
                        case (int)UTTRampType.FixedStrainCompression:
                        case (int)UTTRampType.FixedForceCompression:
                            // Same rule as for Compression: a non-linear geometry leaves the
                            // layout empty, which leads to the base defaults.
                            if (IsLinear)
                            {
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                                orderedMatrix.AddVariable((int)DependentVariable.First, TartVariableConstants.TransForceMagData);
                            }
                            break;

                        case (int)UTTRampType.TorsionCreep:
                        case (int)UTTRampType.TensileCreep:
                        case (int)UTTRampType.NormalForceCreep:
                        case (int)UTTRampType.CompressionCreep:
                        case (int)UTTRampType.TensileCreepNewton:
                        case (int)UTTRampType.TorsionCreepNewton:
                        case (int)UTTRampType.CompressionCreepNewton:
                            // Within the creep group, only these four ramps let
                            // RecoveryScalarsPresent choose the zone variable: zone time when
                            // recovery scalars are present, experiment time when they are not.
                            // NormalForceCreep, TensileCreepNewton and TorsionCreepNewton always
                            // use zone time.
                            if ((RampType == (int)UTTRampType.TensileCreep) ||
                                (RampType == (int)UTTRampType.CompressionCreep) ||
                                (RampType == (int)UTTRampType.TorsionCreep) ||
                                (RampType == (int)UTTRampType.CompressionCreepNewton))
                            {

                                orderedMatrix.AddVariable((int)ZoneVariable.Z, RecoveryScalarsPresent ? VariableConstants.ZoneTimeSeconds : VariableConstants.ExperimentTimeSeconds);
                            }
                            else
                            {
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                            }
                            // Both compliance curves share the first axis. A shear sandwich or a
                            // non-linear geometry selects the shear compliances. Only a linear
                            // geometry that is not a shear sandwich selects the extensional ones.
                            // The spreadsheet picker below chooses between the same pairs from
                            // IsLinear alone.
                            orderedMatrix.AddVariable((int)DependentVariable.First, (isShearSandwich) || (!IsLinear) ? VariableConstants.Compliance : VariableConstants.ExtensionalCompliance);
                            orderedMatrix.AddVariable((int)DependentVariable.First, (isShearSandwich) || (!IsLinear) ? VariableConstants.RecoverableCompliance : VariableConstants.RecoverableExtensionalCompliance);

                            // Set after both curves are added, so the first axis, holding both
                            // compliances, uses a logarithmic scale.
                            orderedMatrix.SetScaleType((int)DependentVariable.First, AxisScaleTypes.Logarithmic);
                            break;
                        case (int)UTTRampType.ForceRelaxationTo90pct:
                        case (int)UTTRampType.ForceRelaxation:
                        case (int)UTTRampType.ForceRelaxationCorrectedLengthBox:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                            // Unlike the creep branch, isShearSandwich plays no part here: a
                            // non-linear geometry gives Compliance and a linear one gives
                            // ExtensionalCompliance.
                            orderedMatrix.AddVariable((int)DependentVariable.First, !IsLinear ? VariableConstants.Compliance : VariableConstants.ExtensionalCompliance);
                            orderedMatrix.SetScaleType((int)DependentVariable.First, AxisScaleTypes.Logarithmic);
                            break;
                        case (int)UTTRampType.LinearRelaxation:
                        case (int)UTTRampType.LinearRelaxationNewton:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.Modulus);
                            orderedMatrix.SetScaleType((int)DependentVariable.First, AxisScaleTypes.Logarithmic);
                            break;
                        // Same zone variable and logarithmic Modulus axis as the linear relaxation
                        // ramps, plus temperature on the second axis.
                        case (int)UTTRampType.ForceRelaxationCorrectedTemp:
                        case (int)UTTRampType.ForceRelaxationFixedTemp:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.Modulus);
                            orderedMatrix.SetScaleType((int)DependentVariable.First, AxisScaleTypes.Logarithmic);
                            orderedMatrix.AddVariable((int)DependentVariable.Second, VariableConstants.Temperature);
                            break;
                        case (int)UTTRampType.ForceCreepCorrectedTemp:
                        case (int)UTTRampType.ForceCreepFixedTemp:
                            // The force creep and force relaxation temperature ramps use
                            // temperature, not time, as the zone variable.
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Temperature);
                            orderedMatrix.AddVariable((int)DependentVariable.First, TartVariableConstants.TransForceMagData);
                            orderedMatrix.AddVariable((int)DependentVariable.Second, VariableConstants.Strain);
                            break;
                        // Same three variables as the corrected and fixed temperature cases, but
                        // the dependent axes are swapped: strain goes on the first axis and
                        // transverse force on the second.
                        case (int)UTTRampType.ForceCreepFreeTemp:
                        case (int)UTTRampType.ForceRelaxationFreeTemp:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Temperature);
                            orderedMatrix.AddVariable((int)DependentVariable.Second, TartVariableConstants.TransForceMagData);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.Strain);
                            break;

                        // Any UTT ramp without a case in this switch, such as Creep or Relaxation,
                        // adds nothing and so falls back to the base defaults.
                        case (int)UTTRampType.UniaxialStrain:
                        case (int)UTTRampType.StrainSweepLog:
                        case (int)UTTRampType.StrainSweepLinear:
                        case (int)UTTRampType.StrainSweepSAOS:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Strain);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.ExtensionalStress);
                            break;
                    }
                    break;

                // Oscillation is filled in two passes. The first switch covers ramps that set
                // their own zone variable. If it left Z inactive, a second switch below tries the
                // remaining ramp types. In either pass, GPrime and GDoublePrime are then added on
                // a logarithmic first axis, unless the ramp has already chosen its own dependent
                // variables.
                case ProcedureType.Oscillation:
                    switch (RampType)
                    {
                        case (int)OscillationRampType.FrequencySweepLog:
                            // FrequencySweepLog and SingleExp only set the zone variable here.
                            // Their GPrime and GDoublePrime curves come from the check after this
                            // switch.
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.AngularFrequency);
                            orderedMatrix.SetScaleType((int)ZoneVariable.Z, AxisScaleTypes.Logarithmic);
                            break;
                        case (int)OscillationRampType.SingleExp:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                            break;
                        // Fatigue plots only GPrime against cycle count. It is excluded from the
                        // shared step below, so GDoublePrime is never added and no logarithmic
                        // scale is set.
                        case (int)OscillationRampType.Fatigue:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, TartVariableConstants.FatigueCycles);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.GPrime);
                            break;
                        case (int)OscillationRampType.StrainSweepLog:
                        case (int)OscillationRampType.StressSweepLog:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.AngularFrequency);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.Delta);
                            // isRSAOrDMA selects oscillatory force for those geometries and
                            // oscillatory torque otherwise.
                            orderedMatrix.AddVariable((int)DependentVariable.Second, isRSAOrDMA ? RheologyVariableConstants.OscForce : VariableConstants.OscillatoryTorque);
                            break;
                        // The second axis can end up with two gain indices. On RSA or DMA the
                        // third axis gets two raw phase variables; otherwise it gets one.
                        case (int)OscillationRampType.RSA_AllSteps:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                            orderedMatrix.AddVariable((int)DependentVariable.Second, TartVariableConstants.ADGainIndex);

                            // The RSA or DMA path plots the commanded strain and the raw phases of
                            // force and axial displacement. The other path uses commanded
                            // displacement and Delta.
                            if (isRSAOrDMA)
                            {

                                orderedMatrix.AddVariable((int)DependentVariable.First, RheologyVariableConstants.DynDispStrainCmdData);
                                orderedMatrix.AddVariable((int)DependentVariable.Second, TartVariableConstants.ADDispGainIndex);
                                orderedMatrix.AddVariable((int)DependentVariable.Third, RheologyVariableConstants.RawPhaseOscForce);
                                orderedMatrix.AddVariable((int)DependentVariable.Third, RheologyVariableConstants.RawPhaseAxialDisp);
                            }
                            else
                            {
                                orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.OscillatoryDisplacementCommanded);
                                orderedMatrix.AddVariable((int)DependentVariable.Third, VariableConstants.Delta);

                            }
                            // Applies to whichever commanded variable was placed on the first axis
                            // in either path.
                            orderedMatrix.SetScaleType((int)DependentVariable.First, AxisScaleTypes.Logarithmic);
                            break;

                        case (int)OscillationRampType.DynamicStressSteps:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.AngularFrequency);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.Delta);
                            orderedMatrix.AddVariable((int)DependentVariable.Second, RheologyVariableConstants.OscForce);
                            break;
                        case (int)OscillationRampType.ArbitraryWave:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ExperimentTimeSeconds);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.Delta);
                            
                            break;
                    }

                    // True only when one of the cases above assigned the zone variable.
                    if (orderedMatrix[(int)ZoneVariable.Z].Active)
                    {
                        // These six ramp types already chose their dependent variables above, so
                        // only FrequencySweepLog and SingleExp reach the additions inside. For
                        // FrequencySweepLog the result is angular frequency on a logarithmic Z
                        // axis, with GPrime and GDoublePrime on a logarithmic first axis and
                        // nothing on the second.
                        if ((RampType != (int)OscillationRampType.StrainSweepLog) && (RampType != (int)OscillationRampType.StressSweepLog)
                            && (RampType != (int)OscillationRampType.RSA_AllSteps) && (RampType != (int)OscillationRampType.DynamicStressSteps)
                            && (RampType != (int)OscillationRampType.ArbitraryWave) && (RampType != (int)OscillationRampType.Fatigue)
                            
                            )
                        {
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.GPrime);
                            orderedMatrix.SetScaleType((int)DependentVariable.First, AxisScaleTypes.Logarithmic);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.GDoublePrime);
                            orderedMatrix.SetScaleType((int)DependentVariable.First, AxisScaleTypes.Logarithmic);
                        }
                    }
                    else
                    {
                        // addTanDelta requests TanDelta on the second axis. isFatigue skips the
                        // shared GPrime/GDoublePrime step, because the fatigue case has already
                        // placed GPrime itself.
                        bool addTanDelta = false;
                        bool isFatigue = false;
                        switch (RampType)
                        {
                            // Example: FrequencySweepLin matches nothing in the first switch and
                            // lands here. It gets frequency on a logarithmic Z axis, then GPrime
                            // and GDoublePrime on a logarithmic first axis, and, since addTanDelta
                            // is set, TanDelta on a logarithmic second axis.
                            case (int)OscillationRampType.FrequencySweepLin:
                            case (int)OscillationRampType.FreqLinearHiTemp:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Frequency);
                                orderedMatrix.SetScaleType((int)ZoneVariable.Z, AxisScaleTypes.Logarithmic);
                                addTanDelta = true;
                                break;
                            case (int)OscillationRampType.TemperatureSweepUp:
                            case (int)OscillationRampType.TempRampHiTemp:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Temperature);
                                addTanDelta = true;
                                break;
                            // Produces the same layout as the sweep-up pair: temperature as the
                            // zone variable, with TanDelta.
                            case (int)OscillationRampType.TemperatureSweepDown:
                            case (int)OscillationRampType.TempStepHiTemp:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Temperature);
                                addTanDelta = true;
                                break;
                            case (int)OscillationRampType.LogFrequencyTemperatureWithParameters:
                            case (int)OscillationRampType.LotterySuperPositionWithParameters:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Frequency);
                                orderedMatrix.SetScaleType((int)ZoneVariable.Z, AxisScaleTypes.Logarithmic);
                                addTanDelta = true;
                                break;
                            case (int)OscillationRampType.TemperatureRampWithParameters:
                            case (int)OscillationRampType.TemperatureStepWithParameters:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Temperature);
                                addTanDelta = true;
                                break;
                            // The amplitude sweeps put the swept quantity on a logarithmic Z axis
                            // and get GPrime and GDoublePrime but no TanDelta.
                            case (int)OscillationRampType.AmpLogSweep:
                            case (int)OscillationRampType.LogStrainSweep:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.OscillatoryStrain);
                                orderedMatrix.SetScaleType((int)ZoneVariable.Z, AxisScaleTypes.Logarithmic);
                                break;
                            // Despite the linear names, this pair also gets a logarithmic Z axis,
                            // with oscillatory stress as the zone variable.
                            case (int)OscillationRampType.AmpLinearSweep:
                            case (int)OscillationRampType.LinearStrainSweep:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.OscillatoryStress);
                                orderedMatrix.SetScaleType((int)ZoneVariable.Z, AxisScaleTypes.Logarithmic);
                                break;
                            // Plotted against zone time with GPrime and GDoublePrime, but without
                            // TanDelta.
                            case (int)OscillationRampType.SingleExpOsc:
                            case (int)OscillationRampType.SingleExpHiTemp:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                                break;
                            // Only GPrime is added here. isFatigue stops the shared step from
                            // adding GDoublePrime or setting a logarithmic scale.
                            case (int)OscillationRampType.LinearFatigue:
                            case (int)OscillationRampType.LinearFatigueHiTemp:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, TartVariableConstants.FatigueCycles);
                                orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.GPrime);
                                isFatigue = true;
                                break;
                            // This frequency sweep uses temperature, not frequency, as its zone
                            // variable, and it adds TanDelta.
                            case (int)OscillationRampType.FrequencySweepLinHiTemp:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Temperature);
                                addTanDelta = true;
                                break;
                            // The mid-temperature ramps plot against temperature with GPrime and
                            // GDoublePrime but without TanDelta.
                            case (int)OscillationRampType.TempRampMidTemp:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Temperature);
                                break;
                            case (int)OscillationRampType.TempStepMidTemp:
                                orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Temperature);
                                break;
                        }

                        // Reached with an active Z only for ramps the second switch recognised.
                        // Any other Oscillation ramp leaves Z inactive and gets the base defaults.
                        if ((orderedMatrix[(int)ZoneVariable.Z].Active) && (!isFatigue))
                        {
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.GPrime);
                            orderedMatrix.SetScaleType((int)DependentVariable.First, AxisScaleTypes.Logarithmic);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.GDoublePrime);
                            orderedMatrix.SetScaleType((int)DependentVariable.First, AxisScaleTypes.Logarithmic);
                            if (addTanDelta)
                            {
                                orderedMatrix.AddVariable((int)DependentVariable.Second, VariableConstants.TanDelta);
                                orderedMatrix.SetScaleType((int)DependentVariable.Second, AxisScaleTypes.Logarithmic);
                            }
                        }
                    }
                    break;

                // Only these four flow ramps get a specific chart. Other flow ramps, such as
                // HenckyStrain, fall back to the base layout, even though the spreadsheet picker
                // lists columns for them.
                case ProcedureType.Flow:
                    switch (RampType)
                    {
                        case (int)FlowRampType.Steady:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.Torque);
                            orderedMatrix.AddVariable((int)DependentVariable.Second, VariableConstants.Displacement);
                            break;
                        case (int)FlowRampType.UFSU:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.ZoneTimeSeconds);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.Strain);
                            orderedMatrix.AddVariable((int)DependentVariable.Second, VariableConstants.ShearStress);
                            break;
                        case (int)FlowRampType.TorsionalExtensional:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Temperature);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.ExtensionalStrain);
                            orderedMatrix.AddVariable((int)DependentVariable.Second, VariableConstants.Gap);
                            break;
                        case (int)FlowRampType.TorsionalExtensionalNewton:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Temperature);
                            orderedMatrix.AddVariable((int)DependentVariable.First, VariableConstants.NormalForce);
                            break;
                    }
                    break;
                // TransientOsp is a ProcedureTypeOsp value cast into ProcedureType so that it can
                // share this switch. RampType is then read as an OspRampType.
                case (ProcedureType)ProcedureTypeOsp.TransientOsp:
                    switch (RampType)
                    {
                        // Angular frequency gets a logarithmic Z axis here. The strain sweep pair
                        // below makes no scale call for its zone variable.
                        case (int)OspRampType.AmpLogSweep:
                        case (int)OspRampType.DynElasticViscousOSP:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.AngularFrequency);
                            orderedMatrix.SetScaleType((int)ZoneVariable.Z, AxisScaleTypes.Logarithmic);
                            break;
                        case (int)OspRampType.LogStrainSweep:
                        case (int)OspRampType.DynViscousElasticOSP:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, TartVariableConstants.OspOscillatoryStrain);
                            break;
                        case (int)OspRampType.TemperatureSweepDown:
                        case (int)OspRampType.TemperatureSweepUp:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.Temperature);
                            break;
                        // LinearFatigue chooses its own dependent variables and is excluded from
                        // the shared step after this switch.
                        case (int)OspRampType.LinearFatigue:
                            orderedMatrix.AddVariable((int)ZoneVariable.Z, VariableConstants.AngularFrequency);
                            orderedMatrix.AddVariable((int)DependentVariable.First, TartVariableConstants.OspDelta);
                            orderedMatrix.AddVariable((int)DependentVariable.Second, TartVariableConstants.OspDynForceMagData);
                            break;
                    }

                    // For each of GPrime, GDoublePrime and TanDelta, the 2D variant is used when
                    // the experiment's Matrix already holds it, and the plain one otherwise, each
                    // checked separately. For example, a TemperatureSweepUp whose Matrix holds
                    // OspGPrime2D but not OspGDoublePrime2D plots OspGPrime2D and OspGDoublePrime
                    // on the first axis.
                    if ((orderedMatrix[(int)ZoneVariable.Z].Active) && RampType != (int)OspRampType.LinearFatigue)
                    {
                        orderedMatrix.AddVariable((int)DependentVariable.First, (Matrix.ContainsVariable(TartVariableConstants.OspGPrime2D)) ?
                                                                    TartVariableConstants.OspGPrime2D : TartVariableConstants.OspGPrime);
                        orderedMatrix.AddVariable((int)DependentVariable.First, (Matrix.ContainsVariable(TartVariableConstants.OspGDoublePrime2D)) ?
                                                                    TartVariableConstants.OspGDoublePrime2D : TartVariableConstants.OspGDoublePrime);
                        orderedMatrix.AddVariable((int)DependentVariable.Second, (Matrix.ContainsVariable(TartVariableConstants.OspTanDelta2D)) ?
                                                                    TartVariableConstants.OspTanDelta2D : TartVariableConstants.OspTanDelta);
                        // Only the first axis is made logarithmic. TanDelta on the second axis
                        // gets no scale call.
                        orderedMatrix.SetScaleType((int)DependentVariable.First, AxisScaleTypes.Logarithmic);
                    }
                    break;
            }

            // Any procedure type without a case above also ends up here, since nothing was added
            // for it.
            if (!orderedMatrix[(int)ZoneVariable.Z].Active)
            {
                // The whole collection is replaced, so dependent variables added by a branch that
                // left Z inactive are discarded.
                orderedMatrix = base.GetDefaultGraphVariables();
            }

            return orderedMatrix;

        }

        /// <summary>
        /// Returns the spreadsheet columns as an ordered list of variable Guids. Unlike the chart
        /// picker, the fallback depends only on the list being empty. Several procedure types add
        /// columns before looking at the ramp, so an unknown ramp there still yields a short list
        /// rather than the base defaults.
        /// </summary>
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            CheckProcedureAndRampTypeInitialized();
            List<Guid> spreadsheetMatrix = new List<Guid>();

            switch (ProcedureType)
            {
                // AmbientExport adds nothing, so it always takes the base defaults below.
                case ProcedureType.AmbientExport:
                    break;
                case ProcedureType.Transient:
                    // Zone time and temperature are added for every Transient ramp, so this
                    // procedure never reaches the base defaults. Unmatched ramps get just these
                    // two columns.
                    spreadsheetMatrix.Add(VariableConstants.ZoneTimeSeconds);
                    spreadsheetMatrix.Add(VariableConstants.Temperature);
                    switch (RampType)
                    {
                        case (int)OpenRampType.StressRelaxation:
                            spreadsheetMatrix.Add(VariableConstants.ShearStress);
                            spreadsheetMatrix.Add(VariableConstants.ShearRate);
                            spreadsheetMatrix.Add(VariableConstants.Viscosity);
                            break;
                        case (int)OpenRampType.CreepRecovery:
                            spreadsheetMatrix.Add(VariableConstants.ShearStress);
                            spreadsheetMatrix.Add(VariableConstants.ShearRate);
                            spreadsheetMatrix.Add(VariableConstants.Viscosity);
                            break;
                        case (int)OpenRampType.StressGrowth:
                            spreadsheetMatrix.Add(VariableConstants.ShearStress);
                            spreadsheetMatrix.Add(VariableConstants.ShearRate);
                            spreadsheetMatrix.Add(VariableConstants.Viscosity);
                            spreadsheetMatrix.Add(VariableConstants.NormalStressCoefficient);
                            break;
                    }
                    break;
                case ProcedureType.UTT:
                    // These three leading columns and the trailing temperature are added for every
                    // UTT ramp. Example: Relaxation gives zone time, shear stress, strain,
                    // modulus, steady normal force and temperature, in that order.
                    spreadsheetMatrix.Add(VariableConstants.ZoneTimeSeconds);
                    spreadsheetMatrix.Add(VariableConstants.ShearStress);
                    spreadsheetMatrix.Add(VariableConstants.Strain);


                    switch (RampType)
                    {
                        // Creep is part of this group here, although the chart picker has no case
                        // for it.
                        case (int)UTTRampType.Creep:
                        case (int)UTTRampType.TorsionCreep:
                        case (int)UTTRampType.TensileCreep:
                        case (int)UTTRampType.NormalForceCreep:
                        case (int)UTTRampType.CompressionCreep:
                        case (int)UTTRampType.TensileCreepNewton:
                        case (int)UTTRampType.TorsionCreepNewton:
                        case (int)UTTRampType.CompressionCreepNewton:

                            spreadsheetMatrix.Add(VariableConstants.RecoverableStrain);
                            // Chosen from IsLinear alone: linear geometries get the extensional
                            // compliances, and all others get the shear ones.
                            spreadsheetMatrix.Add(IsLinear ? VariableConstants.ExtensionalCompliance : VariableConstants.Compliance);
                            spreadsheetMatrix.Add(IsLinear ? VariableConstants.RecoverableExtensionalCompliance : VariableConstants.RecoverableCompliance);
                            break;

                        case (int)UTTRampType.Relaxation:
                            spreadsheetMatrix.Add(VariableConstants.Modulus);
                            break;
                        case (int)UTTRampType.InjectionMolding:
                            spreadsheetMatrix.Add(VariableConstants.ShearRate);
                            spreadsheetMatrix.Add(VariableConstants.TransientViscosity);
                            spreadsheetMatrix.Add(VariableConstants.NormalStressCoefficient);
                            break;
                        case (int)UTTRampType.Compression:
                            spreadsheetMatrix.Add(VariableConstants.Compliance);
                            break;
                        case (int)UTTRampType.StressRelaxation:
                        case (int)UTTRampType.StressRelaxationTo90Pct:
                            spreadsheetMatrix.Add(TartVariableConstants.OspStrain);
                            spreadsheetMatrix.Add(TartVariableConstants.OspStress);
                            break;
                    }

                    // The two stress relaxation ramps are the only UTT ramps that leave out steady
                    // normal force.
                    if ((RampType != (int)UTTRampType.StressRelaxation) &&
                        (RampType != (int)UTTRampType.StressRelaxationTo90Pct))
                    {
                        spreadsheetMatrix.Add(VariableConstants.StdyNormalForce);
                    }

                    spreadsheetMatrix.Add(VariableConstants.Temperature);
                    break;
                case ProcedureType.Oscillation:
                    // Here RampType is cast to OscillationRampType, instead of each case label
                    // being cast to int. The comparison is the same.
                    switch ((OscillationRampType)RampType)
                    {
                        case OscillationRampType.RSA_AllSteps:
                            spreadsheetMatrix.Add(VariableConstants.ZoneTimeSeconds);
                            spreadsheetMatrix.Add(TartVariableConstants.ADGainIndex);

                            if (isRSAOrDMA)
                            {
                                spreadsheetMatrix.Add(TartVariableConstants.ADDispGainIndex);
                                spreadsheetMatrix.Add(RheologyVariableConstants.DynDispStrainCmdData);
                                spreadsheetMatrix.Add(RheologyVariableConstants.RawPhaseOscForce);
                                spreadsheetMatrix.Add(RheologyVariableConstants.RawPhaseAxialDisp);
                            }
                            else
                            {
                                spreadsheetMatrix.Add(VariableConstants.OscillatoryDisplacementCommanded);
                                spreadsheetMatrix.Add(VariableConstants.Delta);
                            }
                            break;

                        case OscillationRampType.DynamicStressSteps:
                            spreadsheetMatrix.Add(VariableConstants.AngularFrequency);
                            spreadsheetMatrix.Add(VariableConstants.Delta);
                            spreadsheetMatrix.Add(RheologyVariableConstants.OscForce);
                            break;

                        case OscillationRampType.ArbitraryWave:
                            spreadsheetMatrix.Add(VariableConstants.ExperimentTimeSeconds);
                            spreadsheetMatrix.Add(VariableConstants.Delta);
                            break;

                        // Every other oscillation ramp gets these nine columns, including ramps
                        // the chart picker does not handle. Oscillation therefore never falls back
                        // to the base list.
                        default:
                            spreadsheetMatrix.Add(VariableConstants.AngularFrequency);
                            spreadsheetMatrix.Add(VariableConstants.ZoneTimeSeconds);
                            spreadsheetMatrix.Add(VariableConstants.Temperature);
                            spreadsheetMatrix.Add(VariableConstants.OscillatoryStrain);
                            spreadsheetMatrix.Add(VariableConstants.OscillatoryStress);
                            spreadsheetMatrix.Add(VariableConstants.TanDelta);
                            spreadsheetMatrix.Add(VariableConstants.GPrime);
                            spreadsheetMatrix.Add(VariableConstants.GDoublePrime);
                            spreadsheetMatrix.Add(VariableConstants.EtaStar);
                            break;
                    }
                    break;
                case ProcedureType.Flow:
                    // A flow ramp without a case here adds nothing and falls back to the base
                    // defaults.
                    switch (RampType)
                    {
                        case (int)FlowRampType.Transient:
                        case (int)FlowRampType.TorsionalExtensional:
                        case (int)FlowRampType.TorsionalExtensionalNewton:
                            spreadsheetMatrix.Add(VariableConstants.ZoneTimeSeconds);
                            spreadsheetMatrix.Add(VariableConstants.Temperature);
                            spreadsheetMatrix.Add(VariableConstants.ExtensionalStrain);
                            spreadsheetMatrix.Add(VariableConstants.ExtensionalStress);
                            spreadsheetMatrix.Add(VariableConstants.ExtensionalModulus);
                            spreadsheetMatrix.Add(VariableConstants.DeltaLength);
                            spreadsheetMatrix.Add(VariableConstants.Gap);
                            // isRSAOrDMA puts the transverse force magnitude in the last column.
                            // Other geometries get steady normal force in that position.
                            if (isRSAOrDMA)
                            {
                                spreadsheetMatrix.Add(TartVariableConstants.TransForceMagData);
                            }
                            else
                            {
                                spreadsheetMatrix.Add(VariableConstants.StdyNormalForce);
                            }
                            break;
                        case (int)FlowRampType.HenckyStrain:
                            spreadsheetMatrix.Add(VariableConstants.ZoneTimeSeconds);
                            spreadsheetMatrix.Add(VariableConstants.Temperature);
                            spreadsheetMatrix.Add(VariableConstants.HenckyStrain);
                            spreadsheetMatrix.Add(VariableConstants.HenckyRate);
                            spreadsheetMatrix.Add(VariableConstants.ExtensionalStress);
                            spreadsheetMatrix.Add(VariableConstants.ExtensionalViscosity);
                            spreadsheetMatrix.Add(VariableConstants.Torque);
                            spreadsheetMatrix.Add(VariableConstants.Velocity);
                            spreadsheetMatrix.Add(VariableConstants.Displacement);
                            break;
                        case (int)FlowRampType.Steady:
                            spreadsheetMatrix.Add(VariableConstants.ZoneTimeSeconds);
                            spreadsheetMatrix.Add(VariableConstants.Temperature);
                            spreadsheetMatrix.Add(VariableConstants.Torque);
                            spreadsheetMatrix.Add(VariableConstants.Velocity);
                            spreadsheetMatrix.Add(VariableConstants.Displacement);
                            break;
                        case (int)FlowRampType.UFSU:
                            spreadsheetMatrix.Add(VariableConstants.ZoneTimeSeconds);
                            spreadsheetMatrix.Add(VariableConstants.Strain);
                            spreadsheetMatrix.Add(VariableConstants.ShearStress);
                            break;
                        case (int)FlowRampType.TorsionalNormal:
                            spreadsheetMatrix.Add(VariableConstants.ZoneTimeSeconds);
                            spreadsheetMatrix.Add(VariableConstants.Temperature);
                            spreadsheetMatrix.Add(VariableConstants.Gap);
                            spreadsheetMatrix.Add(VariableConstants.NormalForce);
                            break;
                    }
                    break;
                // A fixed set of five columns, whatever the ramp.
                case ProcedureType.HarmonicAnalysis:
                    spreadsheetMatrix.Add(VariableConstants.Harmonic);
                    spreadsheetMatrix.Add(VariableConstants.OscillatoryStress);
                    spreadsheetMatrix.Add(RheologyVariableConstants.RawPhaseTorque);
                    spreadsheetMatrix.Add(VariableConstants.HarmonicIntensity);
                    spreadsheetMatrix.Add(RheologyVariableConstants.HarmonicPhase);
                    break;
                // All eleven columns are added for every TransientOsp ramp, listing both the plain
                // and the 2D form of each quantity. The chart picker instead chooses one form
                // based on the Matrix.
                case (ProcedureType)ProcedureTypeOsp.TransientOsp:
                    spreadsheetMatrix.Add(VariableConstants.AngularFrequency);
                    spreadsheetMatrix.Add(VariableConstants.ZoneTimeSeconds);
                    spreadsheetMatrix.Add(VariableConstants.Temperature);
                    spreadsheetMatrix.Add(TartVariableConstants.OspOscillatoryStrain);
                    spreadsheetMatrix.Add(TartVariableConstants.OspOscillatoryStress);
                    spreadsheetMatrix.Add(TartVariableConstants.OspGPrime);
                    spreadsheetMatrix.Add(TartVariableConstants.OspGDoublePrime);
                    spreadsheetMatrix.Add(TartVariableConstants.OspOscillatoryStrain2D);
                    spreadsheetMatrix.Add(TartVariableConstants.OspOscillatoryStress2D);
                    spreadsheetMatrix.Add(TartVariableConstants.OspGPrime2D);
                    spreadsheetMatrix.Add(TartVariableConstants.OspGDoublePrime2D);
                    break;
            }

            //if no ramp, no chart will be available, but still need the rest of the data
            if (spreadsheetMatrix.Count == 0)
            {
                spreadsheetMatrix = base.GetDefaultSpreadsheetVariables();
            }

            return spreadsheetMatrix;
        }

        /// <summary>
        /// Chooses how a variable's values are stored. The four text variables are stored as Binary
        /// and the transducer range as Int. Every other variable gets the base class answer.
        /// </summary>
        protected override ValueStorageType GetDefaultVariableStorageType(Guid variable)
        {
            if ((variable == TartVariableConstants.AresG2InstrumentStatusText) ||
                (variable == TartVariableConstants.AresG2TorqueTransducerText) ||
                (variable == TartVariableConstants.AresG2NormalTransducerText) ||
                (variable == TartVariableConstants.Bitflags2DataText))
            {
                return ValueStorageType.Binary;
            }
            else if (variable == TartVariableConstants.AresG2TransducerRange)
            {
                return ValueStorageType.Int;
            }
            else
            {
                return base.GetDefaultVariableStorageType(variable);
            }
        }

        #endregion
    }
}
