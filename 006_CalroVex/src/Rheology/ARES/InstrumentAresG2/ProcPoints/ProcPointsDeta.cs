/*
 * Estimates how many data points and how many seconds a DETA procedure will take, from the scalars
 * stored in the procedure. DetaPoints multiplies a count of frequency points by a count of
 * temperature or time repeats. DetaTime multiplies that count by the per-frequency acquisition
 * time from calcFreqAcqTimeDeta and adds fixed and per-point overheads. Both DetaTime and
 * DetaPoints call calcFreqAcqTimeDeta with the same frequency choice, so their results stay
 * consistent.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.RheologyGeneral;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.ARES.InstrumentAresG2.ProcPoints
{
    internal class ProcPointsDeta : ProcPointsBase
    {
        private const int DetaStartupDelaySeconds = 2;
        private const int DetaInitOverheadSeconds = 3;
        private const double DetaPerPointOverheadSeconds = 2.85;

        /// <summary>
        /// Returns whole seconds. Example: with 10 points and 1.5 s per frequency, totalAcq is 15,
        /// overhead is 5, and extra is (int)(28.5 + 0.5) = 29, giving 49.
        /// </summary>
        internal static int DetaTime(IProcedure p)
        {
            // A time-sweep ramp uses a fixed 100.0 in place of the procedure's angular frequency;
            // the same choice is repeated in DetaPoints.
            double frequency = (p.RampType == (int)ISLCode.RampType.ARSTimeSweep)
                ? 100.0
                : GetDouble(p, RheologyScalarIds.ProcedureAngularFrequency);
            double perFrequency = calcFreqAcqTimeDeta(p, frequency);

            int subPts;
            int pts = DetaPoints(p, out subPts);
            int totalAcq = (int)((pts * perFrequency));
            int overhead = DetaStartupDelaySeconds + DetaInitOverheadSeconds;
            int extra = (int)(pts * DetaPerPointOverheadSeconds + 0.5);
            int ded = totalAcq + overhead + extra;
            return ded;
        }

        /// <summary>
        /// Returns frequency points times temperature/time repeats. subPts receives the
        /// frequency-point count, or stays 0 when there are no repeats. An unrecognised frequency
        /// mode or multiwave type leaves its count at 0, so the result is 0.
        /// </summary>
        internal static int DetaPoints(IProcedure p, out int subPts)
        {
            #region copied from other...
            subPts = 0;
            int numDisFreqPts = 0;

            double[] vals = null;
            double tBaseMin = 0;

            int mode = GetInt(p, RheologyScalarIds.ProcedureFrequencyTypeSelect);

            if (mode == (int)TartFrequencyTypeSelect.Log)
            {
                vals = GetDoubles(p, new System.Guid[] { RheologyScalarIds.ProcedureDEFreq, RheologyScalarIds.ProcedureEndDEFreq });
                int pondec = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);

                // Calculate the number of frequency points based on build-in point spacing.
                double decade = (System.Math.Abs(System.Math.Log10((double)vals[0]) - System.Math.Log10((double)vals[1])));
                // Example: 100 to 1 with 5 points per decade spans 2 decades, giving (int)(2 * 5)
                // + 1 = 11 points.
                numDisFreqPts = (int)(decade * pondec) + 1;
            }
            else if (mode == 1)
            {
                vals = GetDoubles(p, new System.Guid[] { RheologyScalarIds.ProcedureDEFreq, RheologyScalarIds.ProcedureEndDEFreq, RheologyScalarIds.ProcedureDEFreqIncrement });

                // Calculate the number of frequency points based on increment frequency.
                double deltaFreq = Math.Abs(vals[1] - vals[0]);
                // Example: 1 to 10 in steps of 2 gives a span of 9, Ceiling(4.5) = 5, plus 1 for 6
                // points.
                numDisFreqPts = (int)(Math.Ceiling(deltaFreq / ((double)vals[2])) + 1);
            }
            else if (mode == (int)TartFrequencyTypeSelect.Discrete)
            {
                int vcount = ((ValueList)(p.ScalarPool[RheologyScalarIds.ProcedureDiscreteDEFreq])).Count;
                // Counts list entries up to, but not including, the first near-zero value. A list
                // with no zero counts every entry.
                for (numDisFreqPts = 0; numDisFreqPts < vcount; numDisFreqPts++)
                {
                    if (((ValueList)(p.ScalarPool[RheologyScalarIds.ProcedureDiscreteDEFreq])).GetDouble(numDisFreqPts).IsZeroish())
                        break;
                }
            }

            double frequency = (p.RampType == (int)ISLCode.RampType.ARSTimeSweep)
                ? 100.0
                : GetDouble(p, RheologyScalarIds.ProcedureAngularFrequency);
            double perFrequency = calcFreqAcqTimeDeta(p, frequency);
            double tmB = numDisFreqPts * perFrequency;
            int multi = GetInt(p, RheologyScalarIds.ProcedureMultiwaveType);

            int numDisTempPts = 0;
            // Multiwave type 0 means a single pass. Types 1 and 2 repeat the frequency set for as
            // long as the total or estimated time allows. Type 3 repeats it once per temperature
            // step.
            if (multi == 0)
                numDisTempPts = 1;
            else if (multi == 1 || multi == 2)
            {
                tBaseMin = GetDouble(p, (multi == 1) ? RheologyScalarIds.ProcedureTotalTime : RheologyScalarIds.ProcedureEstimatedTime);
                // Example: 60 s of time with 6 frequencies at 2 s each (tmB = 12) gives (int)5 + 1
                // = 6 repeats.
                numDisTempPts = (int)((double)tBaseMin / tmB) + 1;
            }
            else if (multi == 3)
            {
                vals = GetDoubles(p, new System.Guid[] { RheologyScalarIds.ProcedureTemperature, RheologyScalarIds.ProcedureEndTemperature, RheologyScalarIds.ProcedureTemperatureSteps });
                double tempRange = (System.Math.Abs(vals[1] - vals[0]));
                // Example: 25 to 75 in steps of 10 gives (int)(5 + 1) = 6 temperatures.
                numDisTempPts = (int)(tempRange / vals[2] + 1);
            }

            if (numDisTempPts != 0)
                subPts = numDisFreqPts;

            return (numDisTempPts * numDisFreqPts);
            #endregion copied from other
        }

        /// <summary>
        /// The result in seconds is the delay plus the sample time plus a quarter cycle each at
        /// start and end. Example: frequency 2π gives 1 Hz, a 2-cycle delay gives 2 s (the larger
        /// of 2 and a 1 s delay time), and 4 sampling cycles give 2 s, for a total of 4.5 s.
        /// </summary>
        internal static double calcFreqAcqTimeDeta(IProcedure p, double frequency)
        {
            // Hz frequency
            double hzFrequency = frequency / (2.0 * Math.PI);

            //time delay
            double cyclTimeDelay = p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureCorrelationDelayCycles)
                ? GetDouble(p, TartScalarIds.ProcedureCorrelationDelayCycles) : 0.0;
            double tmDelayCycles = cyclTimeDelay / hzFrequency;
            double tmDly = p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureCorrelationDelayTime)
                ? GetDouble(p, TartScalarIds.ProcedureCorrelationDelayTime) : 0.0;
            // The wait is whichever of the cycle-based and time-based delays is longer. A missing
            // scalar contributes 0.
            double tmDelay = (tmDelayCycles >= tmDly) ? tmDelayCycles : tmDly;

            // Startup sampling time
            double tmStSmpl = 0.25 / hzFrequency;

            // End sampling time
            double tmEdSmpl = 0.25 / hzFrequency;

            // Sample cycles
            bool fcorr = p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureFrequencyCorrelation)
                ? GetBool(p, TartScalarIds.ProcedureFrequencyCorrelation) : true;

            int cycles;
            // With frequency correlation, which is on when the scalar is absent, the cycle count
            // comes from ProcPointsAres. Without it, the procedure's sampling cycles are used,
            // defaulting to 1.
            if (fcorr)
                cycles = ProcPointsAres.sampleCyclPerfreqCorr(frequency);
            else
            {
                cycles = p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureSamplingCycles)
                    ? GetInt(p, RheologyScalarIds.ProcedureSamplingCycles) : 1;
            }

            // Sample time
            double tmSample = (double)cycles / (2.0 * hzFrequency);

            // Total to get one frequenct
            double tmFrequency = tmDelay + tmSample + tmStSmpl + tmEdSmpl;
            return tmFrequency;
        }
    }
}
