/*
 * Answers per-step planning questions for a procedure: how many points it produces, how long it
 * runs, its data rate, its repeat range and its conditioning time. GetStepPoints and GetStepTime
 * map the procedure and ramp type to an AresTestID and dispatch to ProcPointsAres or
 * ProcPointsDMA. Unmatched IDs and any exception from those helpers both give 0. The remaining
 * methods read procedure scalars directly through the inherited GetInt and GetDouble. GetDataRate
 * and GetRepeatCount update ref arguments only in the cases they handle.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2
{
    using System;
    using CommonComponents.General;
    using CommonComponents.RheologyGeneral;
    using CommonComponents.ResultsHandler.InstrumentGeneral;

    /// <summary>
    /// Holds only static members, so no instance state is involved.
    /// </summary>
    internal class ProcPoints : ProcPointsBase
    {
        /// <summary>
        /// subPts is zeroed first so that it is assigned on every path. Only the temperature-step,
        /// DETA, TempFreqSwp and TempFreqRamp cases pass it to a helper. Any exception from a
        /// helper is swallowed, and the method returns 0.
        /// </summary>
        public static int GetStepPoints(Procedure p, out int subPts)
        {
            AresTestID tid = AresTartTest.GetAresTestID(p.ProcedureType, p.RampType);
            subPts = 0;
            try
            {
                switch (tid)
                {
                    case AresTestID.FreqStrn: return ProcPointsAres.freqPoints(p);
                    case AresTestID.OSPFreqSwp: return ProcPointsAres.freqOspPoints(p);
                    case AresTestID.OSPTempRamp: return ProcPointsAres.ospTemp(p);
                    case AresTestID.OSPStrnSwp: return ProcPointsAres.ospStrnPoints(p);
                    case AresTestID.StrnStrn: return ProcPointsAres.strainPoints(p);
                    case AresTestID.TempStrn: return ProcPointsAres.tempStep(p, out subPts);
                    case AresTestID.MultiWaveRamp: return ProcPointsAres.multiWavePoints(p);
                    case AresTestID.StdyRateSwp: return ProcPointsAres.rateSweepPts(p);
                    // DETA and DetaDma share one point calculation.
                    case AresTestID.DETA:
                    case AresTestID.DetaDma: return ProcPointsAres.detaOnlyPoints(p, out subPts);
                    case AresTestID.CreepPreTest: return ProcPointsAres.creepPreTestPoints(p);
                    case AresTestID.Fatigue: return ProcPointsAres.fatiguePts(p);

                    case AresTestID.DMAFreqSwp: return ProcPointsDMA.freqPointsDMA(p);
                    case AresTestID.DMATempSwp: return ProcPointsDMA.tempStepDMA(p);
                    case AresTestID.DMAStrainSweep: return ProcPointsDMA.strainPointsDMA(p);
                    case AresTestID.DMAStressSweep: return ProcPointsDMA.stressPointsDMA(p);
                    case AresTestID.DMATempFreqSwp: return ProcPointsDMA.tempStepTTSDMA(p, out subPts);
                    case AresTestID.DMATempSweepMulti: return ProcPointsDMA.tempStepDMAMulti(p);

                    case AresTestID.DMATempFreqRamp: return ProcPointsDMA.tempRampTTSDMA(p, out subPts);

                    // The DMS test IDs reuse the DMA helpers unchanged.
                    case AresTestID.DMSFreqSwp: return ProcPointsDMA.freqPointsDMA(p);
                    case AresTestID.DMSTempSwp: return ProcPointsDMA.tempStepDMA(p);
                    case AresTestID.DMSStrainSweep: return ProcPointsDMA.strainPointsDMA(p);
                    case AresTestID.DMSStressSweep: return ProcPointsDMA.stressPointsDMA(p);
                    case AresTestID.DMSTempFreqSwp: return ProcPointsDMA.tempStepTTSDMA(p, out subPts);
                    case AresTestID.DMSTempFreqRamp: return ProcPointsDMA.tempRampTTSDMA(p, out subPts);

                    case AresTestID.DMATimeSweep: return ProcPointsDMA.timeSweepDMA(p);
                    case AresTestID.DMSTimeSweep: return ProcPointsDMA.timeSweepDMA(p);

                }
            }
            catch (System.Exception) { }
            // Reached for IDs without a case and after a swallowed exception.
            return 0;
        }

        /// <summary>
        /// Time scalars are rounded by adding 0.5 and truncating, so 12.5 gives 13 and 12.4 gives
        /// 12. Truncation goes toward zero, so -0.7 becomes 0. OSPTempRamp reuses the multi-wave
        /// timing.
        /// </summary>
        public static int GetStepTime(Procedure p)
        {
            AresTestID tid = AresTartTest.GetAresTestID(p.ProcedureType, p.RampType);
            try
            {
                switch (tid)
                {
                    case AresTestID.TimeStrn: return (int)(GetDouble(p, RheologyScalarIds.ProcedureTotalTime) + 0.5);
                    case AresTestID.TempRampStrn: return (int)(GetDouble(p, RheologyScalarIds.ProcedureEstimatedTime) + 0.5);
                    case AresTestID.FastRamp: return ProcPointsAres.fastRampTime(p);
                    case AresTestID.MultiWaveRamp: return ProcPointsAres.multiWaveTime(p);
                    case AresTestID.OSPTempRamp: return ProcPointsAres.multiWaveTime(p);

                    case AresTestID.DMATempRamp: return (int)(GetDouble(p, RheologyScalarIds.ProcedureEstimatedTime) + 0.5);
                    case AresTestID.DMATimeSweep: return (int)(GetDouble(p, RheologyScalarIds.ProcedureTotalTime) + 0.5);
                    case AresTestID.DMAFatigue: return ProcPointsDMA.fatigueSweepTimeDMA(p);
                    case AresTestID.DMATempFreqRamp: return (int)(GetDouble(p, RheologyScalarIds.ProcedureEstimatedTime) + 0.5);

                    case AresTestID.DMSTempRamp: return (int)(GetDouble(p, RheologyScalarIds.ProcedureEstimatedTime) + 0.5);
                    case AresTestID.DMSTimeSweep: return (int)(GetDouble(p, RheologyScalarIds.ProcedureTotalTime) + 0.5);
                    case AresTestID.DMSFatigue: return ProcPointsDMA.fatigueSweepTimeDMA(p);
                    case AresTestID.DMSTempFreqRamp: return (int)(GetDouble(p, RheologyScalarIds.ProcedureEstimatedTime) + 0.5);

                }
            }
            catch (System.Exception) { }
            return 0;
        }

        /// <summary>
        /// Acts only on compliance conditioning steps. For any other step, dataRate is left as the
        /// caller passed it.
        /// </summary>
        public static void GetDataRate(Procedure p, ref double dataRate)
        {
            if (p.ProcedureType == ProcedureType.Conditioning && p.RampType == (int)ConditioningCntrlType.COMPLIANCE)
            {
                bool sampleOn = GetInt(p, TartScalarIds.ProcedureSampleOn) == 1;
                if (sampleOn)
                {
                    double tenthSecsPerSample = GetDouble(p, TartScalarIds.ProcedureTenthsSecondsPerSample);
                    // The rate is the reciprocal of the sample interval, so 5 gives 0.2. A zero or
                    // negative interval gives 0 rather than a division.
                    dataRate = (tenthSecsPerSample > 0) ? 1.0 / tenthSecsPerSample : 0;
                }
                else
                {
                    dataRate = 0;
                }
            }
        }

        /// <summary>
        /// A loop-range conditioning step loads the repeat count and the index of the step it
        /// returns to. For other steps, both values are kept until iStep passes repeatStep and are
        /// then reset to 0. For example, with repeatStep 3, step 3 keeps them and step 4 clears
        /// them.
        /// </summary>
        public static void GetRepeatCount(Procedure p, int iStep, ref int repeatCnt, ref int repeatStep)
        {
            if (p.ProcedureType == ProcedureType.Conditioning && p.RampType == (int)TartLoopCntrlType.LOOP_RANGE)
            {
                repeatCnt = GetInt(p, RheologyScalarIds.ProcedureRangeRepeatCnt);
                repeatStep = GetInt(p, RheologyScalarIds.ProcedureRangeRepeatIndex);
            }
            else if (iStep > repeatStep)
            {
                //We're past the use of these variables, so clear them out.
                repeatStep = 0;
                repeatCnt = 0;
            }
        }

        /// <summary>
        /// Returns 0 for non-conditioning steps and for ramp types without a case. A temperature
        /// step with equilibration type 2 uses the jump time, and every other type uses the
        /// equilibration time.
        /// </summary>
        public static double GetDMAConditioningTime(Procedure p)
        {
            double time = 0.0;
            if (p.ProcedureType == ProcedureType.Conditioning)
            {
                Guid scalarId = Guid.Empty;
                switch (p.RampType)
                {
                    case (int)TartConditioningCntrlType.TEMPERATURE:
                        int type = GetInt(p, TartScalarIds.ProcedureTempEqType);
                        scalarId = type == 2 ? TartScalarIds.ProcedureJumpTime : RheologyScalarIds.ProcedureEquilibrationTime;
                        break;
                    case (int)TartConditioningCntrlType.DMA_FREQUENCY:
                    case (int)TartConditioningCntrlType.DMA_FORCE_AMPLITUDE:
                    case (int)TartConditioningCntrlType.DMA_DISPLACEMENT_AMPLITUDE:
                        scalarId = RheologyScalarIds.ProcedureEquilibrationTime;
                        break;
                }
                // Guid.Empty marks a ramp type that has no time scalar.
                if (scalarId != Guid.Empty)
                    time = GetDouble(p, scalarId);
            }
            return time;
        }
    }
}
