/*
 * Maps ARES G3 tests and procedure types to real-time calculation sets, and each set to the scalar
 * IDs it uses, as a full list and as a shorter default list. FromTestGeom picks a set from the
 * test ID and the geometry's calculation type. GetVariableList and GetDefaultVariableList turn a
 * set into IDs. ProcTypeFromCalcSet and CalcSetFromProcType convert between sets and procedure
 * types, and they are not inverses. LCDRealTimeParameters combines CalcSetFromProcType with
 * GetDefaultVariableList to build its default visible lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    internal static class RealTimeCalcSet
    {
        // At this moment there's no appetite for designing a general solution to control
        // which calculations to be performed on all instruments, however, this quick
        // workaround for CW 8.0 will serve its purpose
        private static readonly Guid[] s_aresCommonVariables =
        {
            TartScalarIds.TempCntrlSetPtTempG,
            TartScalarIds.TempCntrlSampleTempG,

            TartScalarIds.CntrlXducerTorqueMeasG,
            TartScalarIds.CntrlXducerNormalMeaseG,
            TartScalarIds.CntrlMotorCurrVelG,

            TartScalarIds.RTSRunTime,

            RheologyScalarIds.ControlGap,
            TartScalarIds.RTSGapRate,
            TartScalarIds.RTSMotPositionRaw,
            TartScalarIds.RTMotDisplacement,

            // Tcal
            RheologyScalarIds.StressConstant,
            RheologyScalarIds.StrainConstant,
            RheologyScalarIds.LinearStressConstant,
            RheologyScalarIds.LinearStrainConstant,

            RheologyScalarIds.CellPressure,

            TartScalarIds.StdyEtaCalc,
            TartScalarIds.StdyStressCalc,
            TartScalarIds.StdyStrainCalc,
            TartScalarIds.StdyShearRateCalc,
        };

        /// <summary>
        /// The 7 IDs shown by default in every mode; LoadVisibleVariables always starts its default
        /// list with these.
        /// </summary>
        private static readonly Guid[] s_aresDefaultCommonVariables =
        {
            TartScalarIds.TempCntrlSetPtTempG,
            TartScalarIds.TempCntrlSampleTempG,

            TartScalarIds.CntrlXducerTorqueMeasG,
            TartScalarIds.CntrlXducerNormalMeaseG,
            TartScalarIds.CntrlMotorCurrVelG,

            TartScalarIds.RTSRunTime,

            RheologyScalarIds.ControlGap,
        };

        /// <summary>
        /// Full oscillation-shear list of 17 IDs; it has the same contents as s_aresOspVariables
        /// below, kept as a separate array.
        /// </summary>
        private static readonly Guid[] s_aresOscShearVariables =
        {
            TartScalarIds.DynModulus,
            TartScalarIds.DynCalcEtaStar,
            TartScalarIds.DynCalcGp,
            TartScalarIds.DynCalcGpp,
            TartScalarIds.DynCalcStress,
            TartScalarIds.DynCalcStrn,
            TartScalarIds.DynCalcPhase,
            TartScalarIds.DynCalcTandelta,

            TartScalarIds.DynFreqDataHz,
            TartScalarIds.DynFreqData101,
            TartScalarIds.DynTorqueMagData146,
            TartScalarIds.DynForceMagData,
            TartScalarIds.DynDispMagData,
            TartScalarIds.DynDispShearMagData,
            TartScalarIds.CntrlDMAAxialForceDisplay,

            TartScalarIds.RTSAngStiffness,
            TartScalarIds.RTSStiffness,
        };

        private static readonly Guid[] s_aresOspVariables =
        {
            TartScalarIds.DynModulus,
            TartScalarIds.DynCalcEtaStar,
            TartScalarIds.DynCalcGp,
            TartScalarIds.DynCalcGpp,
            TartScalarIds.DynCalcStress,
            TartScalarIds.DynCalcStrn,
            TartScalarIds.DynCalcPhase,
            TartScalarIds.DynCalcTandelta,

            TartScalarIds.DynFreqDataHz,
            TartScalarIds.DynFreqData101,
            TartScalarIds.DynTorqueMagData146,
            TartScalarIds.DynForceMagData,
            TartScalarIds.DynDispMagData,
            TartScalarIds.DynDispShearMagData,
            TartScalarIds.CntrlDMAAxialForceDisplay,

            TartScalarIds.RTSAngStiffness,
            TartScalarIds.RTSStiffness,
        };

        /// <summary>
        /// Default oscillation subset of 11 IDs, each also in the full list above.
        /// </summary>
        private static readonly Guid[] s_aresDefaultOscShearVariables =
        {
            TartScalarIds.DynModulus,
            TartScalarIds.DynCalcGp,
            TartScalarIds.DynCalcGpp,
            TartScalarIds.DynCalcStrn,
            TartScalarIds.DynCalcTandelta,

            TartScalarIds.DynFreqData101,
            TartScalarIds.DynTorqueMagData146,
            TartScalarIds.DynForceMagData,
            TartScalarIds.DynDispMagData,
            TartScalarIds.DynDispShearMagData,
            TartScalarIds.CntrlDMAAxialForceDisplay,
        };

        /// <summary>
        /// Creep and recovery compliance are listed here, but LCDRealTimeParameters shows them only
        /// in creep and creep-recovery modes.
        /// </summary>
        private static readonly Guid[] s_aresTransVariables =
        {
            TartScalarIds.StdyStepDispl,
            TartScalarIds.CntrlMotorCurrDispG,

            // calculations
            TartScalarIds.StdyCreepComplCalc,
            TartScalarIds.StdyRecvComplCalc,
            TartScalarIds.StdyModulusCalc,
        };

        /// <summary>
        /// Default transient subset: current displacement and modulus only.
        /// </summary>
        private static readonly Guid[] s_aresDefaultTransVariables =
        {
            TartScalarIds.CntrlMotorCurrDispG,

            // calculations
            TartScalarIds.StdyModulusCalc,
        };

        /// <summary>
        /// Empty, so FlowShear yields no IDs from either lookup.
        /// </summary>
        private static readonly Guid[] s_aresFlowVariables =
        {
        };

        private static readonly Guid[] s_aresDefaultFlowVariables =
        {
        };

        /// <summary>
        /// A null geometry counts as Parallel. Oscillation and OSP tests ignore geometry; flow and
        /// transient tests pick the shear set only for Parallel. Example: StepStrn on a
        /// non-parallel geometry gives TransLinear; an unlisted test gives None.
        /// </summary>
        internal static RTCalcSet FromTestGeom(AresTestID testId, IRheologyGeometry geom)
        {
            var calcType = geom?.CalcType ?? GeometryCalcType.Parallel;
            switch (testId)
            {
                //----------------------------------------------
                // ISL execution tests
                //----------------------------------------------

                case AresTestID.FreqStrn:
                case AresTestID.TempStrn:
                case AresTestID.TempFreqStrn:
                case AresTestID.StrnStrn:
                case AresTestID.TimeStrn:
                case AresTestID.TempRampStrn:
                case AresTestID.MultiWavePt:
                case AresTestID.MultiWaveRamp:
                case AresTestID.FastRamp:
                    return RTCalcSet.OscShear;

                //----------------------------------------------
                // Tart execution tests
                //----------------------------------------------

                //-- Steady state stress controlled tests
                //----------------------------------------------
                case AresTestID.StdyRateSwp:
                    return calcType == GeometryCalcType.Parallel ? RTCalcSet.FlowShear : RTCalcSet.FlowLinear;

                //-- Transient tests
                //----------------------------------------------
                case AresTestID.StepStrn:
                case AresTestID.ArbyWave:
                case AresTestID.StdyStepRate:
                case AresTestID.Creep:
                case AresTestID.StepSineStrnLinear:
                case AresTestID.StepSineStrn:
                case AresTestID.FlowRamp:
                case AresTestID.FlowRampLoop:
                case AresTestID.AxialTest:
                case AresTestID.RateRamp:
                case AresTestID.ExtVisc:
                case AresTestID.TMAStrain:
                case AresTestID.TMAForce:
                case AresTestID.OWCh:
                    return calcType == GeometryCalcType.Parallel ? RTCalcSet.TransShear : RTCalcSet.TransLinear;

                //-- OSP - Oscillation-Step- Phase angle
                //----------------------------------------------
                case AresTestID.OSPTempRamp:
                case AresTestID.OSPFreqSwp:
                case AresTestID.OSPStrnSwp:
                case AresTestID.OSPSineStrn:
                case AresTestID.OSPSineStrnRot:
                case AresTestID.OSPTempRampRot:
                case AresTestID.OSPFreqSwpRot:
                case AresTestID.OSPStrnSwpRot:
                case AresTestID.OSPTimeSwp:
                case AresTestID.OSPTempSwp:
                case AresTestID.OSPTimeSwpRot:
                case AresTestID.OSPTempSwpRot:
                    return RTCalcSet.OSP;

                default:
                    return RTCalcSet.None;
            }
        }

        /// <summary>
        /// Returns the shared static arrays themselves, not copies. Linear sets fall to the default
        /// and get an empty array.
        /// </summary>
        internal static IEnumerable<Guid> GetVariableList(RTCalcSet calcSet)
        {
            switch (calcSet)
            {
                case RTCalcSet.None:        return s_aresCommonVariables;
                case RTCalcSet.OscShear:    return s_aresOscShearVariables;
                case RTCalcSet.FlowShear:   return s_aresFlowVariables;
                case RTCalcSet.TransShear:  return s_aresTransVariables;
                case RTCalcSet.OSP:         return s_aresOspVariables;
                default:                    return Array.Empty<Guid>();
            }
        }

        /// <summary>
        /// Returns a new list each time, so callers may extend it, as LoadVisibleVariables does
        /// with AddRange. OSP and the linear sets get an empty list.
        /// </summary>
        internal static List<Guid> GetDefaultVariableList(RTCalcSet calcSet)
        {
            switch (calcSet)
            {
                case RTCalcSet.None:        return s_aresDefaultCommonVariables.ToList();
                case RTCalcSet.OscShear:    return s_aresDefaultOscShearVariables.ToList();
                case RTCalcSet.FlowShear:   return s_aresDefaultFlowVariables.ToList();
                case RTCalcSet.TransShear:  return s_aresDefaultTransVariables.ToList();

                default:
                    return new List<Guid>();
            }
        }

        /// <summary>
        /// Shear and linear variants share one procedure type, so this is not the inverse of
        /// CalcSetFromProcType. Unlisted sets give Undefined.
        /// </summary>
        internal static ProcedureType ProcTypeFromCalcSet(RTCalcSet calcSet)
        {
            switch (calcSet)
            {
                case RTCalcSet.None:        return ProcedureType.None;
                case RTCalcSet.OscShear:    return ProcedureType.Oscillation;
                case RTCalcSet.OscLinear:   return ProcedureType.Oscillation;
                case RTCalcSet.OSP:         return ProcedureType.Other;
                case RTCalcSet.TransShear:  return ProcedureType.Step;
                case RTCalcSet.TransLinear: return ProcedureType.Step;
                case RTCalcSet.FlowShear:   return ProcedureType.Flow;
                case RTCalcSet.FlowLinear:  return ProcedureType.Flow;
            }

            return ProcedureType.Undefined;
        }

        /// <summary>
        /// Experiment, Idle and every unlisted type give None. Only shear sets come back, so
        /// FlowLinear maps to Flow and then back to FlowShear.
        /// </summary>
        internal static RTCalcSet CalcSetFromProcType(ProcedureType procType)
        {
            switch (procType)
            {
                case ProcedureType.Experiment:
                case ProcedureType.Idle:        return RTCalcSet.None;
                case ProcedureType.Oscillation: return RTCalcSet.OscShear;
                case ProcedureType.Step:        return RTCalcSet.TransShear;
                case ProcedureType.Flow:        return RTCalcSet.FlowShear;
                default:                        return RTCalcSet.None;
            }
        }
    }
}
