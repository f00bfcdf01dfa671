/*
 * Estimates how many data points a procedure step will produce and how long it will run. Each
 * estimate maps the step's procedure type and ramp type to an AresTestID, with a manual fallback
 * for oscillation steps whose ramp type is OWCh. It then dispatches to a per-test helper in
 * ProcPointsAres, or to the DETA helper. GetStepPoints and GetStepTimeDouble multiply the helper
 * result by the same repeat factor and return 0 when a helper throws. GetRepeatCount keeps
 * range-test repeat state across successive steps through its ref arguments. GetStepDataRate picks
 * a transient sampling rate for step-style tests.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    internal class ProcPoints : ProcPointsBase
    {
        /// <summary>
        /// subPts carries a per-step sub-point count; only TempStrn and DETA/DetaDma set it, and
        /// every other path leaves it at 0.
        /// </summary>
        public static int GetStepPoints(IProcedure p, out int subPts)
        {
            AresTestID procId = AresTartTest.GetAresTestID(p.ProcedureType, p.RampType);
            // When the lookup fails for an oscillation step whose ramp type equals the OWCh id,
            // the step is still treated as OWCh so it gets a point count.
            if (procId == AresTestID.Unknown && 
                p.ProcedureType == ProcedureType.Oscillation &&
                p.RampType == (int)AresTestID.OWCh)
                procId = AresTestID.OWCh;

            // The repeat factor is 1 plus the repeat count: repeat on with count 3 gives 4, repeat
            // on with no count scalar gives 2, and repeat off or absent gives 1.
            int repeatCnt = 0;
            int repeats = 1;
            
            // adjust for temp steps
            if (p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatOn))
            {
                if (p.ScalarPool[RheologyScalarIds.ProcedureStepRepeatOn].GetBool())
                    repeatCnt = p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatCnt) ?
                        p.ScalarPool[RheologyScalarIds.ProcedureStepRepeatCnt].GetInt() :
                        1;
                repeats += repeatCnt;
            }
            // subPts is assigned before the try, so the out parameter is set on every path,
            // including when a helper throws.
            subPts = 0;

            //Now calculate total points
            try
            {
                switch (procId)
                {
                    case AresTestID.Unknown:
                        return 0;
                    case AresTestID.TimeStrn:
                        return repeats * ProcPointsAres.timePoints(p);
                    case AresTestID.TempRampStrn:
                    case AresTestID.TMAStrain:
                    case AresTestID.TMAForce:
                        // Temperature ramps and both TMA tests share the temperature-ramp point
                        // calculation.
                        return repeats * ProcPointsAres.tempRampPoints(p);
                    case AresTestID.FreqStrn:
                        return repeats * ProcPointsAres.freqPoints(p, false);
                    case AresTestID.OSPFreqSwp:
                        return repeats * ProcPointsAres.freqOspPoints(p);
                    case AresTestID.OSPTempRamp:
                        return repeats * ProcPointsAres.tempRampPoints(p);
                    case AresTestID.OSPTempSwp:
                        // OSPTempSwp and OSPTimeSwp both use the ospTemp count.
                        return repeats * ProcPointsAres.ospTemp(p);
                    case AresTestID.OSPTimeSwp:
                        return repeats * ProcPointsAres.ospTemp(p);
                    case AresTestID.FastRamp:
                        return repeats * ProcPointsAres.timePointsFastRamp(p);
                    case AresTestID.StepStrn:
                    case AresTestID.StdyStepRate:
                    case AresTestID.Creep:
                    case AresTestID.FlowRamp:
                    case AresTestID.AxialTest:
                        return repeats * ProcPointsAres.timePointsStep(p);
                    case AresTestID.FlowRampLoop:
                        // A loop runs the ramp twice, so with 2 repeats and 50 points per ramp the
                        // result is 2 * 2 * 50 = 200.
                        return repeats * 2 * ProcPointsAres.timePointsStep(p);
                    case AresTestID.StepSineStrnLinear:
                    case AresTestID.StepSineStrn:
                        return repeats * ProcPointsAres.timePointsStepSineStrain(p);
                    case AresTestID.ArbyWave:
                        return repeats * ProcPointsAres.arbyPoints(p);
                    case AresTestID.OWCh:
                        return repeats * ProcPointsAres.owchPoints(p);
                    case AresTestID.OSPStrnSwp:
                        return repeats * ProcPointsAres.ospStrnPoints(p);
                    case AresTestID.StrnStrn:
                        return repeats * ProcPointsAres.strainPoints(p);
                    case AresTestID.TempStrn:
                        // subPts comes straight from tempStep and is not multiplied by repeats;
                        // only the return value is.
                        return repeats * ProcPointsAres.tempStep(p, out subPts);
                    case AresTestID.MultiWaveRamp:
                        return repeats * ProcPointsAres.multiWavePoints(p);
                    case AresTestID.StdyRateSwp:
                        return repeats * ProcPointsAres.rateSweepPts(p);
                    case AresTestID.DETA:
                    case AresTestID.DetaDma:
                        // DETA and DetaDma both use the G2 DETA helper, which also fills subPts.
                        return repeats * CalroVex.Rheology.ARES.InstrumentAresG2.ProcPoints.ProcPointsDeta.DetaPoints(p, out subPts);
                    case AresTestID.CreepPreTest:
                        return repeats * ProcPointsAres.creepPreTestPoints(p);
                    case AresTestID.Fatigue:
                        return repeats * ProcPointsAres.fatiguePts(p);

                    // Any test id without a case here, RateRamp among them, gets no points.
                    default:
                        return 0;
                }
            }
            catch (Exception)
            {
                //should not be caught. Will return no points.
            }
            // This line is reached only when a helper throws, and the step then counts as having
            // no points.
            return 0;
        }

        public static int GetStepTime(IProcedure p)
        {
            // Rounds half up for non-negative times, so 12.5 s gives 13 and 12.4 s gives 12.
            return (int)(GetStepTimeDouble(p) + 0.5);
        }

        public static double GetStepTimeDouble(IProcedure p)
        {
            // This is the same repeat factor as in GetStepPoints, so points and time scale
            // together.
            int repeatCnt = 0;
            int repeats = 1;
            // adjust for temp steps
            if (p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatOn))
            {
                if (p.ScalarPool[RheologyScalarIds.ProcedureStepRepeatOn].GetBool())
                    repeatCnt = p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatCnt) ?
                        p.ScalarPool[RheologyScalarIds.ProcedureStepRepeatCnt].GetInt() :
                        1;
                repeats += repeatCnt;
            }

            // As in GetStepPoints, an oscillatory step with OWCh as its ramp type is picked out by
            // hand.
            AresTestID testId = AresTartTest.GetAresTestID(p.ProcedureType, p.RampType);
            if (testId == AresTestID.Unknown &&
                p.ProcedureType == ProcedureType.Oscillation &&
                p.RampType == (int)AresTestID.OWCh)
                testId = AresTestID.OWCh;

            try
            {
                switch (testId)
                {
                    case AresTestID.Unknown:
                        return 0.0;
                    case AresTestID.FlowRampLoop:
                        // A flow ramp loop takes twice the single-ramp time, matching the doubled
                        // point count.
                        return repeats * 2 * ProcPointsAres.timeStepDouble(p);
                    case AresTestID.StdyRateSwp:
                        return repeats * ProcPointsAres.calcStdyRateSweepTimeDouble(p);
                    case AresTestID.TimeStrn:
                    case AresTestID.StepStrn:
                    case AresTestID.StdyStepRate:
                    case AresTestID.Creep:
                    case AresTestID.FlowRamp:
                    case AresTestID.AxialTest:
                        return repeats * ProcPointsAres.timeStepDouble(p);
                    case AresTestID.StepSineStrnLinear:
                    case AresTestID.StepSineStrn:
                        return repeats * ProcPointsAres.timeStepSineStrain(p);
                    case AresTestID.ArbyWave:
                        return repeats * ProcPointsAres.timeStepArby(p);
                    case AresTestID.OWCh:
                        return repeats * ProcPointsAres.timeStepOWCh(p);
                    //untimed steps
                    case AresTestID.TempRampStrn:
                    case AresTestID.RateRamp:
                    case AresTestID.TMAStrain:
                    case AresTestID.TMAForce:
                    case AresTestID.OSPTempRamp:
                        // These steps have no computed duration, so the stored estimated-time
                        // scalar is scaled by repeats instead.
                        return repeats * GetDouble(p, RheologyScalarIds.ProcedureEstimatedTime);
                    case AresTestID.FastRamp:
                        return repeats * ProcPointsAres.fastRampTime(p);
                    case AresTestID.MultiWaveRamp:
                        return repeats * ProcPointsAres.multiWaveTime(p);
                    case AresTestID.OSPTempSwp:
                        // OSPTempSwp time uses multiWaveTime, while its point count uses ospTemp.
                        return repeats * ProcPointsAres.multiWaveTime(p);
                    case AresTestID.OSPTimeSwp:
                        return repeats * ProcPointsAres.calcOspTime(p);
                    case AresTestID.FreqStrn:
                    case AresTestID.StrnStrn:
                        // Frequency and strain oscillation sweeps share one acquisition-time
                        // calculation.
                        return repeats * ProcPointsAres.calcOscFreqAcqTime(p);
                    case AresTestID.TempStrn:
                        return repeats * ProcPointsAres.calcOscTempSweepStepTimeSeconds(p);
                    case AresTestID.OSPFreqSwp:
                        return repeats * ProcPointsAres.calcOspFreqAcqTime(p);
                    case AresTestID.OSPStrnSwp:
                        return repeats * ProcPointsAres.calcOspStrnAcqTime(p);
                    case AresTestID.Fatigue:
                        return repeats * ProcPointsAres.calcFatigueAcqTime(p);
                    case AresTestID.CreepPreTest:
                        return repeats * ProcPointsAres.calcCreepPreTestAcqTest(p);
                    case AresTestID.DETA:
                    case AresTestID.DetaDma:
                        // DETA and DetaDma time comes from the same G2 helper as their point
                        // count.
                        return repeats * CalroVex.Rheology.ARES.InstrumentAresG2.ProcPoints.ProcPointsDeta.DetaTime(p);

                    default:
                        return 0;
                }

            }
            catch (Exception)
            {
            }
            // This line is reached only when a helper throws, and the step time then becomes 0.
            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="p"></param>
        /// <param name="iStep"></param>
        /// <param name="repeatCnt"></param>
        /// <param name="repeatStep"></param>
        public static void GetRepeatCount(IProcedure p, int iStep, ref int repeatCnt, ref int repeatStep)
        {
            // range test repeat
            if (p.ProcedureType == ProcedureType.StepTest && p.RampType == (int)AresTestID.RangeTest)
            {
                // For a range-test step, both values are reloaded from that step's scalars: the
                // repeat count and the index of the step to repeat.
                repeatCnt = GetInt(p, RheologyScalarIds.ProcedureRangeRepeatCnt);
                repeatStep = GetInt(p, RheologyScalarIds.ProcedureRangeRepeatIndex);
            }
            else
            {
                // reset on next procedure
                if (iStep > repeatStep)
                {
                    // State is cleared once the caller passes the repeat index: with repeatStep 3,
                    // iStep 4 resets both values to 0, while iStep 2 leaves them unchanged.
                    repeatStep = 0;
                    repeatCnt = 0;
                }
            }
        }

        public static double GetStepDataRate(IProcedure p)
        {
            AresTestID procId = AresTartTest.GetAresTestID(p.ProcedureType, p.RampType);
            // There is no OWCh fallback here, so an unresolved OWCh step falls through to the
            // dynamic rate.
            switch (procId)
            {
                case AresTestID.StepStrn:
                case AresTestID.ArbyWave:
                case AresTestID.StdyStepRate:
                case AresTestID.Creep:
                case AresTestID.StepSineStrnLinear:
                case AresTestID.StepSineStrn:
                case AresTestID.FlowRamp:
                case AresTestID.FlowRampLoop:
                case AresTestID.AxialTest:
                case AresTestID.OWCh:
                    // Step-style and transient tests take their rate from transientSamplingRate;
                    // every other test, including Unknown, falls through to 1.0.
                    return ProcPointsAres.transientSamplingRate(p);
            }
            // otherwise dynamic
            return 1.0;
        }
    }
}
