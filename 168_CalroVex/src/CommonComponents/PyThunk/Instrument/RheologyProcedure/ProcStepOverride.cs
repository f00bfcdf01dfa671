/*
 * Works out which procedure parameters may be overridden for one step of a rheology procedure
 * file, as a list of ProcOverrideId values. A file is loaded through the application's data
 * helper, the requested step's procedure type picks a handler, and the step's integer ramp type is
 * cast to that handler's enum. Each handler appends to one shared list, and some handlers clear
 * it. GetOverridableParameters then appends ProcedureTemperature if it is missing, so every path
 * returns at least that entry. DMA/TS oscillation and step ramps are rewritten to the base ramp
 * types or mapped by their own tables before the base tables run.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure
{
    /// <summary>
    /// Holds no state: every member is static, and the only shared data is the list passed from
    /// method to method.
    /// </summary>
    public class ProcStepOverride
    {

        /// <summary>
        /// Returns 0 both when the load gives null and when the loaded object is not an IProcedure,
        /// so 0 does not tell an empty procedure from a failed load.
        /// </summary>
        public static int GetProcedureFileStepCount(string procFileName)
        {
            // The file is loaded again on every call, because nothing here caches the procedure.
            IProcedure procedure = DataHelper.LoadProcedureFromFile(procFileName) as IProcedure;
            if (procedure != null)
                return procedure.StepCount;
            return 0;
        }

        /// <summary>
        /// Returns a new list each call, and an empty one when the file fails to load or the index
        /// is out of range. On those paths the temperature entry is not added, so an empty result
        /// means "no step", never "no overrides".
        /// </summary>
        public static List<ProcOverrideId> GetProcedureOverride(string procFileName, int stepIndex)
        {
            List<ProcOverrideId> overridableParams = new List<ProcOverrideId>();

            IProcedure procedure = DataHelper.LoadProcedureFromFile(procFileName) as IProcedure;
            // stepIndex must satisfy 0 <= stepIndex < StepCount; for StepCount 3, indices 0 to 2
            // pass and 3 returns the empty list.
            if (procedure == null || stepIndex < 0 || stepIndex >= procedure.StepCount)
                return overridableParams;

            IProcedure step = procedure.GetStep(stepIndex);
            // The step is itself an IProcedure whose ProcedureType and RampType pick the parameter
            // table.
            return GetOverridableParameters(step.ProcedureType, step.RampType, overridableParams);
        }

        /// <summary>
        /// Mutates and returns the same paramList instance, so a caller passing a pre-filled list
        /// gets entries appended, or wiped where a handler clears the list. A procedure type
        /// missing from the switch adds nothing, which leaves only ProcedureTemperature. rampType
        /// must be a value of the enum that matches procedureType; the casts do not check this.
        /// </summary>
        public static List<ProcOverrideId> GetOverridableParameters(ProcedureType procedureType, int rampType, List<ProcOverrideId> paramList)
        {
            switch (procedureType)
            {
                case ProcedureType.Oscillation:
                    HandleOscillation((OscillationRampType)rampType, paramList);
                    break;
                case ProcedureType.Flow:
                    HandleFlow((FlowRampType)rampType, paramList);
                    break;
                case ProcedureType.Step:
                    HandleStep((StepRampType)rampType, paramList);
                    break;
                case ProcedureType.Other:
                    HandleOther((OtherRampType)rampType, paramList);
                    break;
                case ProcedureType.TensionTransient:
                case ProcedureType.CompressionTransient:
                case ProcedureType.ThreePtBendTransient:
                    // All three transient types read their ramp as a StepRampType, and the
                    // procedure type itself is passed on to choose which ramps count for it.
                    HandleDmaTransient(procedureType, (StepRampType)rampType, paramList);
                    break;
                case ProcedureType.Conditioning:
                    HandleConditioning((ConditioningCntrlType)rampType, paramList);
                    break;
            }

            // The Contains check matters because some handlers, such as the temperature sweep and
            // ramp tables, already add ProcedureTemperature. It also runs after a handler clears
            // the list, so Wait_For_Temperature and most conditioning types end with
            // ProcedureTemperature as the only entry.
            if (!paramList.Contains(ProcOverrideId.ProcedureTemperature))
                paramList.Add(ProcOverrideId.ProcedureTemperature);

            return paramList;
        }
        /// <summary>
        /// Each DMA/TS ramp is sent back into this method as a base ramp type. Those base types are
        /// not DMA types, so the recursion stops after one level. Non-DMA ramps get their specific
        /// parameters and then the three base oscillation parameters, added only if absent.
        /// </summary>
        private static void HandleOscillation(OscillationRampType oscRamp, List<ProcOverrideId> paramList)
        {
            // Within_Step adds nothing here, not even the base oscillation parameters, so such a
            // step ends up with only the temperature entry.
            if (oscRamp == OscillationRampType.Within_Step)
                return;

            // DMA/TS oscillation types
            if (IsDmaOscillationRamp(oscRamp))
            {
                // The return skips the base additions below, because each recursive call in
                // HandleDmaOscillation already makes them.
                HandleDmaOscillation(oscRamp, paramList);
                return;
            }

            // Oscillation ramps not named in this switch add no specific parameters, but still get
            // the three base ones below.
            switch (oscRamp)
            {
                case OscillationRampType.Frequency_Sweep:
                    paramList.Add(ProcOverrideId.ProcedureAngularFrequency);
                    paramList.Add(ProcOverrideId.ProcedureEndAngularFrequency);
                    paramList.Add(ProcOverrideId.ProcedureFrequencyPointsPerDecade);
                    break;
                case OscillationRampType.Strain_Sweep:
                    paramList.Add(ProcOverrideId.ProcedureOscillatoryStrainPercent);
                    paramList.Add(ProcOverrideId.ProcedureEndOscillatoryStrainPercent);
                    paramList.Add(ProcOverrideId.ProcedureOscillatoryStress);
                    paramList.Add(ProcOverrideId.ProcedureEndOscillatoryStress);
                    break;
                case OscillationRampType.TemperatureSweep:
                    paramList.Add(ProcOverrideId.ProcedureTemperature);
                    paramList.Add(ProcOverrideId.ProcedureEndTemperature);
                    paramList.Add(ProcOverrideId.ProcedureTemperatureRampRate);
                    break;
                case OscillationRampType.TemperatureRamp:
                    paramList.Add(ProcOverrideId.ProcedureTemperature);
                    paramList.Add(ProcOverrideId.ProcedureEndTemperature);
                    break;
                // Soak adds only ProcedureTotalTime. With the base additions below and the
                // caller's temperature step, the result is TotalTime, AngularFrequency,
                // OscillatoryStrainPercent, OscillatoryStress, Temperature.
                case OscillationRampType.Soak:
                    paramList.Add(ProcOverrideId.ProcedureTotalTime);
                    break;
            }

            // Frequency_Sweep and Strain_Sweep already added some of these entries, so adding only
            // when absent keeps the list free of duplicates.
            AddParameterIfNotPresent(ProcOverrideId.ProcedureAngularFrequency, paramList);
            AddParameterIfNotPresent(ProcOverrideId.ProcedureOscillatoryStrainPercent, paramList);
            AddParameterIfNotPresent(ProcOverrideId.ProcedureOscillatoryStress, paramList);
        }

        /// <summary>
        /// Every flow ramp gets shear rate and stress. End values are added only for the two simple
        /// ramps, and total time only for Soak. For Soak the result is ShearRate, Stress,
        /// TotalTime, then the caller's Temperature.
        /// </summary>
        private static void HandleFlow(FlowRampType flowRamp, List<ProcOverrideId> paramList)
        {
            paramList.Add(ProcOverrideId.ProcedureShearRate);
            paramList.Add(ProcOverrideId.ProcedureStress);

            if (flowRamp == FlowRampType.Simple_Shear_Rate_Ramp || flowRamp == FlowRampType.Simple_Stress_Ramp)
            {
                paramList.Add(ProcOverrideId.ProcedureEndShearRate);
                paramList.Add(ProcOverrideId.ProcedureEndStress);
            }

            if (flowRamp == FlowRampType.Soak)
                paramList.Add(ProcOverrideId.ProcedureTotalTime);
        }

        /// <summary>
        /// DMA/TS step ramps use their own table. Every other step ramp except Ramp_Rate_Stress
        /// gets ProcedureTotalTime, plus at most one control-variable entry.
        /// </summary>
        private static void HandleStep(StepRampType stepRamp, List<ProcOverrideId> paramList)
        {
            // DMA/TS step types
            if (IsDmaStepRamp(stepRamp))
            {
                HandleDmaStep(stepRamp, paramList);
                return;
            }

            if (stepRamp != StepRampType.Ramp_Rate_Stress)
                paramList.Add(ProcOverrideId.ProcedureTotalTime);

            // The branches are exclusive, so only one of stress, strain or rate is added. For
            // example, Simple_Strain yields TotalTime and StrainPercent, and the caller adds
            // Temperature.
            if (stepRamp == StepRampType.Simple_Stress || stepRamp == StepRampType.Ramp_Rate_Stress)
                paramList.Add(ProcOverrideId.ProcedureStress);
            else if (stepRamp == StepRampType.Simple_Strain)
                paramList.Add(ProcOverrideId.ProcedureStrainPercent);
            else if (stepRamp == StepRampType.Simple_Rate)
                paramList.Add(ProcOverrideId.ProcedureShearRate);
        }

        /// <summary>
        /// Returns true if the oscillation ramp type is one of the DMA/TS types.
        /// </summary>
        private static bool IsDmaOscillationRamp(OscillationRampType oscRamp)
        {
            // This list must match the cases of HandleDmaOscillation: a type listed here but not
            // handled there falls to that method's default branch.
            switch (oscRamp)
            {
                case OscillationRampType.Dma_Frequency_Sweep:
                case OscillationRampType.DMATemperatureSweep:
                case OscillationRampType.DMATemperatureRamp:
                case OscillationRampType.Dma_Multi_Frequency_Temp_Ramp:
                case OscillationRampType.DMAStrainSweep:
                case OscillationRampType.DMAStressSweep:
                case OscillationRampType.Dma_Soak:
                case OscillationRampType.Dma_Time_Sweep:
                case OscillationRampType.Dma_Temp_Step:
                case OscillationRampType.Ts_Frequency_Sweep:
                case OscillationRampType.Ts_Temp_Sweep:
                case OscillationRampType.Ts_Temp_Ramp:
                case OscillationRampType.Ts_Multi_Frequency_Temp_Ramp:
                case OscillationRampType.Ts_Strain_Sweep:
                case OscillationRampType.Ts_Stress_Sweep:
                case OscillationRampType.Ts_Soak:
                case OscillationRampType.Ts_Time_Sweep:
                case OscillationRampType.Dma_Multi_Frequency_Temp_Step:
                case OscillationRampType.Ts_Multi_Frequency_Temp_Step:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps each DMA/TS oscillation ramp to one or two base ramp types and reuses their tables,
        /// so a change to a base table also changes its DMA/TS types.
        /// </summary>
        private static void HandleDmaOscillation(OscillationRampType oscRamp, List<ProcOverrideId> paramList)
        {
            switch (oscRamp)
            {
                case OscillationRampType.Dma_Frequency_Sweep:
                case OscillationRampType.Ts_Frequency_Sweep:
                    HandleOscillation(OscillationRampType.Frequency_Sweep, paramList);
                    return;
                case OscillationRampType.DMATemperatureSweep:
                case OscillationRampType.Dma_Temp_Step:
                case OscillationRampType.Ts_Temp_Sweep:
                    HandleOscillation(OscillationRampType.TemperatureSweep, paramList);
                    return;
                case OscillationRampType.DMATemperatureRamp:
                case OscillationRampType.Ts_Temp_Ramp:
                    HandleOscillation(OscillationRampType.TemperatureRamp, paramList);
                    return;
                case OscillationRampType.DMAStrainSweep:
                case OscillationRampType.Ts_Strain_Sweep:
                    HandleOscillation(OscillationRampType.Strain_Sweep, paramList);
                    return;
                case OscillationRampType.DMAStressSweep:
                case OscillationRampType.Ts_Stress_Sweep:
                    // Stress-sweep types are routed to the Strain_Sweep table, which adds both the
                    // strain and the stress start and end parameters.
                    HandleOscillation(OscillationRampType.Strain_Sweep, paramList);
                    return;
                case OscillationRampType.Dma_Soak:
                case OscillationRampType.Dma_Time_Sweep:
                case OscillationRampType.Ts_Soak:
                case OscillationRampType.Ts_Time_Sweep:
                    HandleOscillation(OscillationRampType.Soak, paramList);
                    return;
                // Multi-frequency types combine two tables. Frequency_Sweep gives
                // AngularFrequency, EndAngularFrequency, FrequencyPointsPerDecade,
                // OscillatoryStrainPercent and OscillatoryStress; TemperatureRamp then adds
                // Temperature and EndTemperature. Its base additions find those entries already
                // present, so no duplicates appear.
                case OscillationRampType.Dma_Multi_Frequency_Temp_Ramp:
                case OscillationRampType.Ts_Multi_Frequency_Temp_Ramp:
                case OscillationRampType.Dma_Multi_Frequency_Temp_Step:
                case OscillationRampType.Ts_Multi_Frequency_Temp_Step:
                    HandleOscillation(OscillationRampType.Frequency_Sweep, paramList);
                    HandleOscillation(OscillationRampType.TemperatureRamp, paramList);
                    return;
                // For any value not named above, only the three base oscillation parameters are
                // added, each only if absent.
                default:
                    AddParameterIfNotPresent(ProcOverrideId.ProcedureAngularFrequency, paramList);
                    AddParameterIfNotPresent(ProcOverrideId.ProcedureOscillatoryStrainPercent, paramList);
                    AddParameterIfNotPresent(ProcOverrideId.ProcedureOscillatoryStress, paramList);
                    return;
            }
        }

        /// <summary>
        /// Returns true if the step ramp type is one of the DMA/TS types
        /// (static/progressive force).
        /// </summary>
        private static bool IsDmaStepRamp(StepRampType stepRamp)
        {
            // Must agree with the cases of HandleDmaStep: a type listed here but missing there
            // adds no parameters, and the caller still appends temperature.
            switch (stepRamp)
            {
                case StepRampType.Static_Force_Simple_Strain:
                case StepRampType.Static_Force_Simple_Force:
                case StepRampType.Static_Force_Strain_Ramp:
                case StepRampType.Static_Force_Force_Ramp:
                case StepRampType.Static_Force_Creep:
                case StepRampType.Static_Force_Strain_Soak:
                case StepRampType.Static_Force_Force_Soak:
                case StepRampType.Static_Force_Temp_Ramp:
                case StepRampType.Static_Force_Recovery:
                case StepRampType.Static_Force_Strain_Recovery:
                case StepRampType.Progressive_Force_Simple_Strain:
                case StepRampType.Progressive_Force_Simple_Force:
                case StepRampType.Progressive_Force_Strain_Ramp:
                case StepRampType.Progressive_Force_Force_Ramp:
                case StepRampType.Progressive_Force_Creep:
                case StepRampType.Progressive_Force_Strain_Soak:
                case StepRampType.Progressive_Force_Force_Soak:
                case StepRampType.Progressive_Force_Temp_Ramp:
                case StepRampType.Progressive_Force_Recovery:
                case StepRampType.Progressive_Force_Strain_Recovery:
                case StepRampType.Static_Force_Soak:
                case StepRampType.Progressive_Force_Soak:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The Static_Force and Progressive_Force variants of each ramp always share a case, so
        /// both kinds of force control expose the same parameters.
        /// </summary>
        private static void HandleDmaStep(StepRampType stepRamp, List<ProcOverrideId> paramList)
        {
            switch (stepRamp)
            {
                case StepRampType.Static_Force_Simple_Strain:
                case StepRampType.Progressive_Force_Simple_Strain:
                    paramList.Add(ProcOverrideId.ProcedureStrainPercent);
                    paramList.Add(ProcOverrideId.ProcedureEndOscillatoryStrainPercent);
                    break;
                case StepRampType.Static_Force_Simple_Force:
                case StepRampType.Progressive_Force_Simple_Force:
                    paramList.Add(ProcOverrideId.ProcedureStress);
                    paramList.Add(ProcOverrideId.ProcedureEndStress);
                    break;
                case StepRampType.Static_Force_Strain_Ramp:
                case StepRampType.Static_Force_Strain_Soak:
                case StepRampType.Static_Force_Strain_Recovery:
                case StepRampType.Progressive_Force_Strain_Ramp:
                case StepRampType.Progressive_Force_Strain_Soak:
                case StepRampType.Progressive_Force_Strain_Recovery:
                    paramList.Add(ProcOverrideId.ProcedureStrainPercent);
                    paramList.Add(ProcOverrideId.ProcedureTotalTime);
                    break;
                case StepRampType.Static_Force_Force_Ramp:
                case StepRampType.Static_Force_Creep:
                case StepRampType.Static_Force_Force_Soak:
                case StepRampType.Static_Force_Recovery:
                case StepRampType.Progressive_Force_Force_Ramp:
                case StepRampType.Progressive_Force_Creep:
                case StepRampType.Progressive_Force_Force_Soak:
                case StepRampType.Progressive_Force_Recovery:
                    paramList.Add(ProcOverrideId.ProcedureStress);
                    paramList.Add(ProcOverrideId.ProcedureTotalTime);
                    break;
                // Temperature ramps add EndTemperature here, and the caller appends
                // ProcedureTemperature because it is not yet present.
                case StepRampType.Static_Force_Temp_Ramp:
                case StepRampType.Progressive_Force_Temp_Ramp:
                    paramList.Add(ProcOverrideId.ProcedureStrainPercent);
                    paramList.Add(ProcOverrideId.ProcedureEndTemperature);
                    break;

                case StepRampType.Static_Force_Soak:
                case StepRampType.Progressive_Force_Soak:
                    paramList.Add(ProcOverrideId.ProcedureTotalTime);
                    break;
            }
        }
        /// <summary>
        /// Each transient procedure type accepts only a subset of step ramps. A ramp outside that
        /// type's subset adds nothing, which leaves only the temperature entry appended by the
        /// caller.
        /// </summary>
        private static void HandleDmaTransient(ProcedureType procedureType, StepRampType stepRamp, List<ProcOverrideId> paramList)
        {
            if (procedureType == ProcedureType.TensionTransient)
            {
                switch (stepRamp)
                {
                    case StepRampType.Static_Force_Simple_Strain:
                    case StepRampType.Progressive_Force_Simple_Strain:
                        paramList.Add(ProcOverrideId.ProcedureStrainPercent);
                        paramList.Add(ProcOverrideId.ProcedureEndOscillatoryStrainPercent);
                        break;
                    case StepRampType.Static_Force_Strain_Ramp:
                    case StepRampType.Static_Force_Strain_Soak:
                    case StepRampType.Static_Force_Temp_Ramp:
                    case StepRampType.Progressive_Force_Strain_Ramp:
                    case StepRampType.Progressive_Force_Strain_Soak:
                    case StepRampType.Progressive_Force_Temp_Ramp:
                        paramList.Add(ProcOverrideId.ProcedureStrainPercent);
                        paramList.Add(ProcOverrideId.ProcedureTotalTime);
                        break;
                }
            }
            else if (procedureType == ProcedureType.CompressionTransient)
            {
                switch (stepRamp)
                {
                    case StepRampType.Static_Force_Force_Ramp:
                    case StepRampType.Static_Force_Creep:
                    case StepRampType.Static_Force_Force_Soak:
                    case StepRampType.Static_Force_Recovery:
                    case StepRampType.Progressive_Force_Force_Ramp:
                    case StepRampType.Progressive_Force_Creep:
                    case StepRampType.Progressive_Force_Force_Soak:
                    case StepRampType.Progressive_Force_Recovery:
                        paramList.Add(ProcOverrideId.ProcedureStress);
                        paramList.Add(ProcOverrideId.ProcedureTotalTime);
                        break;
                }
            }
            else if (procedureType == ProcedureType.ThreePtBendTransient)
            {
                switch (stepRamp)
                {
                    case StepRampType.Static_Force_Simple_Strain:
                    case StepRampType.Progressive_Force_Simple_Strain:
                        paramList.Add(ProcOverrideId.ProcedureStrainPercent);
                        paramList.Add(ProcOverrideId.ProcedureEndOscillatoryStrainPercent);
                        break;
                    case StepRampType.Static_Force_Simple_Force:
                    case StepRampType.Progressive_Force_Simple_Force:
                        paramList.Add(ProcOverrideId.ProcedureStress);
                        paramList.Add(ProcOverrideId.ProcedureEndStress);
                        break;
                }
            }
        }
        /// <summary>
        /// Each recognised ramp adds at most one entry. Any other OtherRampType value leaves the
        /// list unchanged.
        /// </summary>
        private static void HandleOther(OtherRampType otherRamp, List<ProcOverrideId> paramList)
        {
            if (otherRamp == OtherRampType.Axial_Force_Ramp)
            {
                paramList.Add(ProcOverrideId.ProcedureExtensionalRate);
                return;
            }
            if (otherRamp == OtherRampType.Axial_Force_Soak)
            {
                paramList.Add(ProcOverrideId.ProcedureAxialStrainPercent);
                return;
            }
            if (otherRamp == OtherRampType.Wait_For_Temperature)
            {
                // Clearing removes anything already in the list, including entries a caller passed
                // in, so after the caller's temperature step the result is only
                // ProcedureTemperature.
                paramList.Clear();
                return;
            }
        }

        /// <summary>
        /// EndOfTest and Gap each add one entry. Every other control type clears the list, so only
        /// the caller's temperature entry remains.
        /// </summary>
        private static void HandleConditioning(ConditioningCntrlType condRamp, List<ProcOverrideId> paramList)
        {
            if (condRamp == ConditioningCntrlType.EndOfTest)
            {
                paramList.Add(ProcOverrideId.ProcedureEquilibrationTime);
                return;
            }
            if (condRamp == ConditioningCntrlType.Gap)
            {
                paramList.Add(ProcOverrideId.ProcedureGapEnd);
                return;
            }
            paramList.Clear();
        }

        /// <summary>
        /// Contains is a linear scan, which is enough for lists this short and keeps insertion
        /// order intact.
        /// </summary>
        private static void AddParameterIfNotPresent(ProcOverrideId parameter, List<ProcOverrideId> paramList)
        {
            if (!paramList.Contains(parameter))
                paramList.Add(parameter);
        }
        /// <summary>
        /// Resolved again on each access from the running application. The explicit cast throws
        /// InvalidCastException if MainApp.App does not implement IHasPyThunkInterfaceFactory.
        /// </summary>
        private static IDataHelper DataHelper => ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.DataHelper;
    }
}
