/*
 * Estimates how many data points a test procedure will produce and how long a point takes, using
 * numeric settings read by Guid from the procedure's scalar pool. ProcPointsBase supplies the
 * static readers, ProcPointsDMA turns sweep settings into point counts, and ProcPointsDMABase
 * gives per-point and soak durations. Most sweep counts follow one pattern: logarithmic takes
 * whole points per decade plus one, linear takes the step count rounded up plus one, discrete
 * counts list entries up to the first near-zero value. Several counts are then multiplied by the
 * step repeat count. The only shared state is the static zone-indexed Guid lists, which are read
 * and never changed.
 */
using CalroVex.CommonComponents.InstrumentAres;
using static CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using static CalroVex.CommonComponents.InstrumentAres.TartScalarIds;
using CalroVex.CommonComponents.General;
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Static helpers that read scalars by id; callers can use hasScalars first to check that ids
    /// exist before reading them.
    /// </summary>
    public class ProcPointsBase
    {
        protected static double GetDouble(IProcedure p, Guid id)
        {
            return p.ScalarPool[id].GetNumericValue();
        }
        protected static int GetInt(IProcedure p, Guid id)
        {
            return p.ScalarPool[id].GetInt();
        }
        /// <summary>
        /// Values come back in the same order as the ids, so callers index the result by argument
        /// position; no ids gives an empty array.
        /// </summary>
        protected static double[] GetDoubles(IProcedure p, params Guid[] ids)
        {
            int cnt = ids.Length;
            double[] arr = new double[cnt];
            for (int i = 0; i < cnt; i++)
                arr[i] = p.ScalarPool[ids[i]].GetNumericValue();
            return arr;
        }
        protected static int[] GetInts(IProcedure p, params Guid[] ids)
        {
            int cnt = ids.Length;
            int[] arr = new int[cnt];
            for (int i = 0; i < cnt; i++)
                arr[i] = p.ScalarPool[ids[i]].GetInt();
            return arr;
        }

        /// <summary>
        /// Stops at the first id that is missing; an empty id list returns true.
        /// </summary>
        protected static bool hasScalars(IProcedure p, params Guid[] ids)
        {
            foreach (var id in ids)
            {
                if (!p.ScalarPool.ContainsScalar(id))
                    return false;
            }
            return true;
        }
    }

    public class ProcPointsDMA : ProcPointsBase
    {
        /// <summary>
        /// The stored integer is cast directly, so these values must match the numbers kept in the
        /// scalar pool; C# gives an unnamed enum value for any other integer.
        /// </summary>
        internal enum OscCntrlMode { Amplitude = 0, Strain = 1, Force = 2, Stress = 3 }

        internal static OscCntrlMode GetCntrlMode(IProcedure p)
        {
            int cntrlMode = GetInt(p, ProcedureOscCntrlParameter);
            OscCntrlMode enCtrlMode = (OscCntrlMode)cntrlMode;
            return enCtrlMode;
        }
        
        /// <summary>
        /// Number of Points for Frequency Sweeps
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        internal static int freqPointsDMA(IProcedure p)
        {
            // Selector 0 is logarithmic, 1 linear, 2 discrete; any other value leaves the count at
            // 0, so the result is 0.
            int freqTypeSel = GetInt(p, ProcedureFrequencyTypeSelect);

            int pointsTimesCnt = 0;
            
            if (freqTypeSel == 0) // Logarithmic
            {
                var min_max = GetDoubles(p, ProcedureFrequency, ProcedureEndFrequency);
                var dense = GetInt(p, ProcedureFrequencyPointsPerDecade);

                // Abs makes the count the same for up and down sweeps. Example: 1 to 100 Hz at 5
                // points per decade gives 2 decades, 2 × 5 = 10, plus 1 = 11 points.
                double decadeRange = Math.Abs(Math.Log10(min_max[0]) - Math.Log10(min_max[1]));
                pointsTimesCnt = (int)(decadeRange * dense) + 1;
            }
            else if (freqTypeSel == 1)  //Linear
            {
                var min_max_step = GetDoubles(p, ProcedureFrequency, ProcedureEndFrequency, ProcedureFrequencyIncrement);
                
                double actRange = Math.Abs(min_max_step[1] - min_max_step[0]);
                // Rounding up counts a partial last step as a point. Example: 1 to 10 Hz in steps
                // of 2 gives 9 / 2 = 4.5, rounded up to 5, plus 1 = 6 points.
                pointsTimesCnt = (int)Math.Ceiling(actRange / min_max_step[2]) + 1;
            }
            else if (freqTypeSel == 2) //discrete
            {
                int pts = p.ScalarPool[ProcedureDiscreteFrequencies].Count;
                // The loop counter is the result: it stops at the index of the first near-zero
                // entry, or at the list length if there is none.
                for (pointsTimesCnt = 0; pointsTimesCnt < pts; pointsTimesCnt++)
                {   // list values are 0.0 terminated
                    if (p.ScalarPool[ProcedureDiscreteFrequencies].GetDouble(pointsTimesCnt).IsZeroish())
                        break;
                }
            }

            var cycles = GetInt(p, ProcedureStepRepeatCnt);

            // Every selector's count is scaled by the repeat count, so a repeat count of 0 gives
            // 0.
            pointsTimesCnt *= cycles;

            return pointsTimesCnt;
        }

        internal static int strainPointsDMA(IProcedure p)
        {
            // Same counting as freqPointsDMA, applied to the amplitude ramp instead of frequency.
            OscCntrlMode controlMode = GetCntrlMode(p);

            // Only Strain mode uses the strain ids; Amplitude, Force, Stress or any other value
            // falls back to the linear displacement ids.
            var oscStartLimit = controlMode == OscCntrlMode.Strain ? ProcedureOscStrain : ProcedureOscillatoryLinearDisp;
            var oscEndLimit = controlMode == OscCntrlMode.Strain ? ProcedureOscStrainEnd : ProcedureEndOscillatoryLinearDisp;
            var oscIncrement = controlMode == OscCntrlMode.Strain ? ProcedureOscStrainIncr : ProcedureOscillatoryDispIncrement;
            var discreteOsc = controlMode == OscCntrlMode.Strain ? ProcedureOscStrainDiscrete : ProcedureOscLinearDispDiscrete;            

            var oscRampType = GetInt(p, ProcedureAmplitudeRampType);

            int pointsTimesCnt = 0;
            if (oscRampType == 0) // Logarithmic
            {
                var min_max = GetDoubles(p, oscStartLimit, oscEndLimit);
                var dense = GetInt(p, ProcedurePointsPerDecade);

                double decadeRange = Math.Abs(Math.Log10(min_max[0]) - Math.Log10(min_max[1]));
                pointsTimesCnt = (int)(decadeRange * dense) + 1;
            }
            else if (oscRampType == 1)  //Linear
            {
                var min_max_step = GetDoubles(p, oscStartLimit, oscEndLimit, oscIncrement);

                double actRange = Math.Abs(min_max_step[1] - min_max_step[0]);
                pointsTimesCnt = (int)Math.Ceiling(actRange / min_max_step[2]) + 1;
            }
            else if (oscRampType == 2) //discrete
            {
                int pts = p.ScalarPool[discreteOsc].Count;
                for (pointsTimesCnt = 0; pointsTimesCnt < pts; pointsTimesCnt++)
                {   // list values are 0.0 terminated
                    if (p.ScalarPool[discreteOsc].GetDouble(pointsTimesCnt).IsZeroish())
                        break;
                }
            }

            var cycles = GetInt(p, ProcedureStepRepeatCnt);

            pointsTimesCnt *= cycles;

            return pointsTimesCnt;
        }
        internal static int stressPointsDMA(IProcedure p)
        {
            OscCntrlMode controlMode = GetCntrlMode(p);

            // Only Stress mode uses the stress ids; every other mode, including Strain, uses the
            // force ids.
            var oscStartLimit = controlMode == OscCntrlMode.Stress ? ProcedureOscillatoryStress : ProcedureOscillatoryForce;
            var oscEndLimit = controlMode == OscCntrlMode.Stress ? ProcedureEndOscillatoryStress : ProcedureEndOscillatoryForce;
            var oscIncrement = controlMode == OscCntrlMode.Stress ? ProcedureOscillatoryStressIncrement : ProcedureOscillatoryForceIncrement;
            var discreteOsc = controlMode == OscCntrlMode.Stress ? ProcedureDiscreteOscillatoryStresses : ProcedureDiscreteOscillatoryForces;

            var oscRampType = GetInt(p, ProcedureAmplitudeRampType);

            int pointsTimesCnt = 0;
            if (oscRampType == 0) // Logarithmic
            {
                var min_max = GetDoubles(p, oscStartLimit, oscEndLimit);
                var dense = GetInt(p, ProcedurePointsPerDecade);

                double decadeRange = Math.Abs(Math.Log10(min_max[0]) - Math.Log10(min_max[1]));
                pointsTimesCnt = (int)(decadeRange * dense) + 1;
            }
            else if (oscRampType == 1)  //Linear
            {
                var min_max_step = GetDoubles(p, oscStartLimit, oscEndLimit, oscIncrement);

                double actRange = Math.Abs(min_max_step[1] - min_max_step[0]);
                pointsTimesCnt = (int)Math.Ceiling(actRange / min_max_step[2]) + 1;
            }
            else if (oscRampType == 2) //discrete
            {
                int pts = p.ScalarPool[discreteOsc].Count;
                for (pointsTimesCnt = 0; pointsTimesCnt < pts; pointsTimesCnt++)
                {   // list values are 0.0 terminated
                    if (p.ScalarPool[discreteOsc].GetDouble(pointsTimesCnt).IsZeroish())
                        break;
                }
            }

            var cycles = GetInt(p, ProcedureStepRepeatCnt);

            pointsTimesCnt *= cycles;

            return pointsTimesCnt;
        }
        /// <summary>
        /// Example: 30 to 100 degrees in steps of 5 gives 70 / 5 = 14, plus 1 = 15 steps; a partial
        /// last step is rounded up.
        /// </summary>
        internal static int tempStepDMA(IProcedure p)
        {
            //Calculated the sage as temp range divided by step and then add 1 for initial temp
            //looks similar to time steps
            var t = GetDoubles(p, ProcedureTemperature, ProcedureEndTemperature, ProcedureTemperatureSteps);
            double rangeTemp = Math.Abs(t[1] - t[0]);
            int safeTempStep = (int)Math.Ceiling(rangeTemp / t[2]) + 1;

            return safeTempStep;
        }

        /// <summary>
        /// Must equal the number of entries in each zone list below, because the lists are indexed
        /// by the same zone number.
        /// </summary>
        const int multiStepCnt = 6;
        static System.Collections.Generic.List<Guid> multiEnabled = new System.Collections.Generic.List<Guid>
            { ProcedureEnableZ1, ProcedureEnableZ2, ProcedureEnableZ3,
                ProcedureEnableZ4, ProcedureEnableZ5, ProcedureEnableZ6 };
        static System.Collections.Generic.List<Guid> multiInherit = new System.Collections.Generic.List<Guid>
            { ProcedureInheritTemperatureZ1, ProcedureInheritTemperatureZ2, ProcedureInheritTemperatureZ3,
                ProcedureInheritTemperatureZ4, ProcedureInheritTemperatureZ5, ProcedureInheritTemperatureZ6 };
        static System.Collections.Generic.List<Guid> multiTemp = new System.Collections.Generic.List<Guid>
            { ProcedureTemperatureZ1, ProcedureTemperatureZ2, ProcedureTemperatureZ3,
                ProcedureTemperatureZ4, ProcedureTemperatureZ5, ProcedureTemperatureZ6 };
        static System.Collections.Generic.List<Guid> multiEndTemp = new System.Collections.Generic.List<Guid>
            { ProcedureEndTemperatureZ1, ProcedureEndTemperatureZ2, ProcedureEndTemperatureZ3,
                ProcedureEndTemperatureZ4, ProcedureEndTemperatureZ5, ProcedureEndTemperatureZ6 };
        static System.Collections.Generic.List<Guid> multiTempSteps = new System.Collections.Generic.List<Guid>
            { ProcedureTemperatureStepsZ1, ProcedureTemperatureStepsZ2, ProcedureTemperatureStepsZ3,
                ProcedureTemperatureStepsZ4, ProcedureTemperatureStepsZ5, ProcedureTemperatureStepsZ6 };

        /// <summary>
        /// Zones are read in order and each zone adds its own rounded-up step count plus one. Zone
        /// 0 is counted whatever its enable flag says. The first disabled zone ends the loop, so
        /// enabled zones after it are not counted.
        /// </summary>
        internal static int tempStepDMAMulti(IProcedure p)
        {
            int pointCnt = 0;
            for(int i = 0; i < multiStepCnt; i++)
            {   // zone 0 is always enabled;
                bool en = (i == 0) || GetInt(p, multiEnabled[i]) == 1;
                if (en)
                {
                    var t = GetDoubles(p, multiTemp[i], multiEndTemp[i], multiTempSteps[i]);
                    double rangeTemp = Math.Abs(t[1] - t[0]);
                    pointCnt += (int)Math.Ceiling(rangeTemp / t[2]) + 1;
                }
                else
                    break;
            }

            return pointCnt;
        }

        /// <summary>
        /// Returns temperature steps times frequency points per temperature, and also gives points
        /// per temperature through ptsPerTemp. Unlike freqPointsDMA, the repeat count is not
        /// applied here.
        /// </summary>
        internal static int tempStepTTSDMA(IProcedure p, out int ptsPerTemp)
        {
            //Calculated the sage as temp range divided by step and then add 1 for initial temp
            //looks similar to time steps
            var t = GetDoubles(p, ProcedureTemperature, ProcedureEndTemperature, ProcedureTemperatureSteps);
            double rangeTemp = Math.Abs(t[1] - t[0]);
            // Truncates instead of rounding up as tempStepDMA does. Example: a range of 70 with
            // step 4 gives 17.5 + 1 = 18.5, truncated to 18, where tempStepDMA gives 19.
            int safeTempStep = (int)(rangeTemp / t[2] + 1);

            int freqTypeSel = GetInt(p, ProcedureFrequencyTypeSelect);
            // Starts at 1, so a selector other than 0, 1 or 2 counts one point per temperature.
            ptsPerTemp = 1;
            if (freqTypeSel == 0) // Logarithmic
            {
                var min_max = GetDoubles(p, ProcedureFrequency, ProcedureEndFrequency);
                var dense = GetInt(p, ProcedureFrequencyPointsPerDecade);

                double decadeRange = Math.Abs(Math.Log10(min_max[0]) - Math.Log10(min_max[1]));
                ptsPerTemp = (int)(decadeRange * dense) + 1;
            }
            else if (freqTypeSel == 1)  //Linear
            {
                var min_max_step = GetDoubles(p, ProcedureFrequency, ProcedureEndFrequency, ProcedureFrequencyIncrement);

                double actRange = Math.Abs(min_max_step[1] - min_max_step[0]);
                ptsPerTemp = (int)Math.Ceiling(actRange / min_max_step[2]) + 1;
            }
            else if (freqTypeSel == 2) //discrete
            {
                int pts = p.ScalarPool[ProcedureDiscreteFrequencies].Count;
                for (ptsPerTemp = 0; ptsPerTemp < pts; ptsPerTemp++)
                {   // list values are 0.0 terminated
                    if (p.ScalarPool[ProcedureDiscreteFrequencies].GetDouble(ptsPerTemp).IsZeroish())
                        break;
                }
            }

            return safeTempStep * ptsPerTemp;
        }

        internal static int tempRampTTSDMA(IProcedure p, out int ptsPerTemp)
        {
            // Comes from freqPointsDMA, so this per-temperature count already includes the repeat
            // count.
            ptsPerTemp = freqPointsDMA(p);

            var secPerSample = GetInt(p, ProcedureSecondsPerSample);
            var estTimeSec = GetDouble(p, ProcedureEstimatedTime);

            // Example: an estimated 600 s sampled every 10 s gives 60 + 1 = 61 samples, truncated,
            // and each sample is multiplied by the frequency points.
            int pts = (int)(estTimeSec / secPerSample + 1);

            return pts * ptsPerTemp;
        }

        /// <summary>
        /// Always returns 1 and does not read the procedure.
        /// </summary>
        internal static int freqSweepTimeDMA(IProcedure p)
        {
            return 1;
        }

        /// <summary>
        /// Always returns 1 and does not read the procedure.
        /// </summary>
        internal static int strainSweepTimeDMA(IProcedure p)
        {
            return 1;
        }

        /// <summary>
        /// Divides cycles by frequency to get a truncated whole number. Example: 1000 cycles at 3
        /// Hz gives 333. A frequency of zero or below returns 0, which also avoids dividing by
        /// zero.
        /// </summary>
        internal static int fatigueSweepTimeDMA(IProcedure p)
        {
            double freqHz = GetDouble(p, ProcedureFrequency);
            int fatCycles = GetInt(p, ProcedureFatigueCycles);
            return freqHz > 0 ? (int)(fatCycles / freqHz) : 0;
        }
        /// <summary>
        /// Rate type 0 derives the count from total time divided by seconds per sample, truncated.
        /// Example: 600 / 2 = 300. A zero or negative interval returns 0. Any other rate type reads
        /// the sample point count directly.
        /// </summary>
        internal static int timeSweepDMA(IProcedure p)
        {
            int samplingRateType = GetInt(p, ProcedureSamplingRateType);
            if (samplingRateType == 0)
            {
                double totalTime = GetDouble(p, ProcedureTotalTime);
                double timePerSec = GetDouble(p, ProcedureSecondsPerSample);
                return timePerSec > 0 ? (int)(totalTime / timePerSec) : 0;
            }
            else
                return GetInt(p, ProcedureSamplePoints);
        }
    }

    /// <summary>
    /// Time estimates for a single measurement point and for the equilibration soak.
    /// </summary>
    public class ProcPointsDMABase : ProcPointsBase
    {
        /// <summary>
        /// Periods measured per point in displacement mode 1.
        /// </summary>
        private const int periodCnt = 3;
        /// <summary>
        /// Other displacement modes use this value plus 3, which is 13 periods.
        /// </summary>
        private const int iterPeriods = 10;
        /// <summary>
        /// Lower limit on the time per point, in the same units as 1/frequency.
        /// </summary>
        private const double minPtTime = 3.0;

        /// <summary>
        /// Time per point is the number of periods times the period length, raised to at least
        /// minPtTime. Examples: 0.1 Hz in mode 1 gives 3 × 10 = 30; 10 Hz in another mode gives 13
        /// × 0.1 = 1.3, raised to 3.
        /// </summary>
        protected static double pointTimeDMA(IProcedure p, double freqHz)
        {
            var pureShear = GetInt(p, ProcedureDMADisplMode) == 1;
            // This local hides the field with the same name, so the field is reached through the
            // class name.
            int periodCnt = pureShear ? ProcPointsDMABase.periodCnt : ProcPointsDMABase.iterPeriods + 3;

            // A frequency of zero or below uses a period of 1 instead of dividing by zero.
            double timePeriod = freqHz > 0 ? 1.0/freqHz : 1;
            double t = periodCnt * timePeriod;
            if (t < minPtTime)
                t = minPtTime;

            return t;
        }
        /// <summary>
        /// Returns the equilibration time scalar as stored, without converting it.
        /// </summary>
        protected static double soaktime(IProcedure p)
        {
            return GetDouble(p, ProcedureEquilibrationTime);
        }
    }
}
