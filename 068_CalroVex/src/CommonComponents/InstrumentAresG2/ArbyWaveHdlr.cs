/*
 * Turns up to four wave equations from a scalar bucket into a 513-entry waveform scaled to
 * 0..1000, along with its peak magnitude and the error text for each slot. Active slots are packed
 * in order and their equations are parsed by ArbyHdlr. Their durations are chained end to end into
 * one time axis, which is sampled 512 times, with each sample evaluated by the zone it falls in.
 * The samples are then scaled between their minimum and maximum. If any value is not finite or the
 * preview check rejects the wave, a flat midline is produced instead.
 */
using System;
using System.Windows.Forms;
using Flee.PublicTypes;
using CalroVex.CommonComponents.Analysis.CalcCol;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// used to be derived from an Analysis specific base class.  moved over because of common/display studio build failures.
    /// </summary>
    public class ArbyWaveHdlr 
    {
        // this is for internal use only.  Cannot ask for straight up zero max strain ( divide by zero)
        internal const double zeroMaxStrn = .01;           // used to be 0. 

        /// <summary>
        /// Returns false when the bucket is null or no slot is active, leaving mw all zero and
        /// every error string empty. Otherwise it returns true, even when the flat fallback is
        /// produced.
        /// </summary>
        public static bool BuildArbyWave(ScalarBucket bucket, IGeometry geom, out ushort[] mw, out double maxValue, out string[] eqnErrorStr)
        {
            Guid[] ArbyEquationId = { RheologyScalarIds.ProcedureWave1, RheologyScalarIds.ProcedureWave2, RheologyScalarIds.ProcedureWave3, RheologyScalarIds.ProcedureWave4 };
            Guid[] EquationIdList = { RheologyScalarIds.ProcedureWave1Equation, RheologyScalarIds.ProcedureWave2Equation, RheologyScalarIds.ProcedureWave3Equation, RheologyScalarIds.ProcedureWave4Equation };
            Guid[] TimeIdList = { RheologyScalarIds.ProcedureWave1Time, RheologyScalarIds.ProcedureWave2Time, RheologyScalarIds.ProcedureWave3Time, RheologyScalarIds.ProcedureWave4Time };

            int len = ArbyEquationId.Length;
            int zoneCount;
            // Maps a packed zone back to its slot. If only slots 0 and 3 are active, an error in
            // packed zone 1 is reported against slot 3.
            int[] zoneIndex = new int[len];

            // Element 0 holds where zero sits on the 0..1000 scale, and elements 1..512 hold the
            // samples.
            mw = new ushort[513];
            eqnErrorStr = new string[len];
            for (int i = 0; i < len; i++)
                eqnErrorStr[i] = "";

            double[] zoneDurations = new double[len];
            double[] zoneEndTimes = new double[len];
            string[] eqns = new string[len];
            maxValue = 0;
            double minValue = 0;

            if (bucket != null)
            {
                zoneCount = 0;
                for (int i = 0; i < len; i++)
                {
                    // A missing flag counts as inactive, and a missing duration or equation
                    // becomes 0 or an empty string.
                    bool arbyEqnActive = (bucket.Contains(ArbyEquationId[i])) ? bucket[ArbyEquationId[i]].GetBool() : false;
                    if (arbyEqnActive)
                    {
                        // wave equation
                        zoneDurations[zoneCount] = (bucket.Contains(TimeIdList[i])) ? bucket[TimeIdList[i]].GetDouble( ) : 0;
                        eqns[zoneCount] = (bucket.Contains(EquationIdList[i])) ? bucket[EquationIdList[i]].GetString() : "";
                        zoneIndex[zoneCount] = i;
                        zoneCount++;
                    }
                }

                if (zoneCount > 0)
                {
                    // build wave equation object
                    ArbyHdlr ah = new ArbyHdlr();
                    double totalTime = 0;
                    for (int i = 0; i < zoneCount; i++)
                    {
                        ah.AddWave(eqns[i]);
                        totalTime += zoneDurations[i];
                        // End times are cumulative, so durations 2 and 3 give end times 2 and 5.
                        zoneEndTimes[i] = totalTime;

                        // A parse failure is recorded, but the zone keeps its place in the
                        // timeline and evaluates to 0 below.
                        if (!ah.Waves[i].Valid)
                            eqnErrorStr[zoneIndex[i]] = ah.Waves[i].ErrorString;
                    }

                    // evaluate the expression in equal time steps, compute the corresponding wave
                    double deltaTime = totalTime / 512;

                    double[] val = new double[512];
                    int errZoneIndex = zoneIndex[0];
                    double errMaxValue = 0;
                    bool waveEvalNumericallyInvalid = false;
                    int firstNumericInvalidZone = -1;

                    for (int i = 0; i < 512; i++)
                    {
                        double evalTime = i * deltaTime;

                        int evalWaveIndex = 0;
                        // Picks the first zone ending after the sample time. The last zone is
                        // never tested, so all remaining time falls into it. With end times 2 and
                        // 5, time 2.0 goes to zone 1.
                        for (; evalWaveIndex < zoneCount - 1; evalWaveIndex++)
                        {
                            if (evalTime < zoneEndTimes[evalWaveIndex])
                                break;
                        }

                        ArbyWave arbyWave = ah.Waves[evalWaveIndex];
                        // The equation gets both the overall time and the time within its zone,
                        // for example 2.5 and 0.5 in zone 1 of that example. The result is
                        // negated.
                        double durationBeforeZone = evalWaveIndex == 0 ? 0 : zoneEndTimes[evalWaveIndex - 1];

                        double eval = arbyWave.Valid ? -arbyWave.Eval(evalTime,  evalTime - durationBeforeZone ) : 0;
                        // Only the first non-finite zone is remembered, and it takes precedence
                        // over the largest-magnitude zone for the error text.
                        if (double.IsNaN(eval) || double.IsInfinity(eval))
                        {
                            waveEvalNumericallyInvalid = true;
                            if (firstNumericInvalidZone < 0)
                                firstNumericInvalidZone = zoneIndex[evalWaveIndex];
                        }
                        else
                        {
                            double absEval = Math.Abs(eval);
                            if (absEval > errMaxValue)
                            {
                                errMaxValue = absEval;
                                errZoneIndex = zoneIndex[evalWaveIndex];
                            }
                        }

                        // Both extremes start at 0, so the range always includes zero.
                        if (eval > maxValue)
                            maxValue = eval;
                        if (eval < minValue)
                            minValue = eval;

                        val[i] = eval;
                    }

                    // A wave that is zero everywhere would give a zero range and a division by
                    // zero below, so the maximum is raised to zeroMaxStrn.
                    if (maxValue.IsZeroish() && minValue.IsZeroish())
                        maxValue = zeroMaxStrn;

                    double maxAbs = Math.Max(maxValue, Math.Abs(minValue));
                    if (ArbitraryWaveEquationCulture.ShouldRejectArbitraryWavePreview(maxAbs, waveEvalNumericallyInvalid))
                    {
                        int errZone = waveEvalNumericallyInvalid && firstNumericInvalidZone >= 0 ? firstNumericInvalidZone : errZoneIndex;
                        ArbitraryWaveEquationCulture.TrySetWaveEquationPreviewNumericError(eqnErrorStr, errZone);
                        {
                            maxValue = zeroMaxStrn;
                            // 500 is the midpoint of the scale. All 513 entries, including the
                            // zero marker, are set to it.
                            for (int i = 0; i <= 512; i++)
                                mw[i] = 500;
                            return true;
                        }
                    }

                    double range = maxValue - minValue;
                    for (int i = 0; i < 512; i++)
                        mw[i + 1] = (ushort)(1000 * (val[i] - minValue) / range);

                    // Zero's position on the same scale is -1000 * -2 / 8 = 250 in that example,
                    // and 0 when nothing is negative.
                    mw[0] = (ushort)(-1000 * minValue / range);
                    // Reports the larger magnitude, so a minimum of -8 with a maximum of 6 returns
                    // 8.
                    if (Math.Abs(minValue) > maxValue)
                        maxValue = Math.Abs(minValue);
                    return true;
                }
            }

            return false;
     }       
    }
}
