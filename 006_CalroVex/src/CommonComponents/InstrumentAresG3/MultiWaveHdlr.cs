/*
 * Builds an oscillation waveform from up to 16 harmonic components stored in a ScalarBucket. The
 * public entry reads which harmonics are enabled, and their strain and offset, into arrays aligned
 * with HarmVal. It passes them to a second overload that samples one period of the summed sine
 * wave. The samples are then rescaled into a ushort table with a leading fixed entry.
 */
using System;
using System.Linq;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using ControlIds = CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public class MultiWaveHdlr
    {
        public static bool BuildMultiWave(ScalarBucket bucket, IGeometry geom, out ushort[] mw, out double maxValue) // GEOMETRY LINK
        {
            // CFR: Multiwaveform values

            Guid[] phaseGuid = 
            { 
                TartScalarIds.ProcedureHarmonicStrain1, TartScalarIds.ProcedureHarmonicStrain2, TartScalarIds.ProcedureHarmonicStrain3,  TartScalarIds.ProcedureHarmonicStrain4,
                TartScalarIds.ProcedureHarmonicStrain5, TartScalarIds.ProcedureHarmonicStrain6, TartScalarIds.ProcedureHarmonicStrain7,  TartScalarIds.ProcedureHarmonicStrain8, 
                TartScalarIds.ProcedureHarmonicStrain9, TartScalarIds.ProcedureHarmonicStrain10, TartScalarIds.ProcedureHarmonicStrain11, TartScalarIds.ProcedureHarmonicStrain12, 
                TartScalarIds.ProcedureHarmonicStrain13, TartScalarIds.ProcedureHarmonicStrain14, TartScalarIds.ProcedureHarmonicStrain15, TartScalarIds.ProcedureHarmonicStrain16
            };
            // Offsets go into the phase argument of each sine term, so index i of each of these
            // arrays describes the same harmonic as HarmVal[i].
            Guid[] offsetGuid = 
            { 
                TartScalarIds.ProcedureHarmonicOffset1, TartScalarIds.ProcedureHarmonicOffset2, TartScalarIds.ProcedureHarmonicOffset3,  TartScalarIds.ProcedureHarmonicOffset4,
                TartScalarIds.ProcedureHarmonicOffset5, TartScalarIds.ProcedureHarmonicOffset6, TartScalarIds.ProcedureHarmonicOffset7,  TartScalarIds.ProcedureHarmonicOffset8,  
                TartScalarIds.ProcedureHarmonicOffset9, TartScalarIds.ProcedureHarmonicOffset10, TartScalarIds.ProcedureHarmonicOffset11, TartScalarIds.ProcedureHarmonicOffset12, 
                TartScalarIds.ProcedureHarmonicOffset13, TartScalarIds.ProcedureHarmonicOffset14, TartScalarIds.ProcedureHarmonicOffset15, TartScalarIds.ProcedureHarmonicOffset16
            };
            // Slot 0 holds Guid.Empty because harmonic 0 is never looked up by flag: the condition
            // below always includes it.
            Guid[] harmonicGuid = 
            { 
                Guid.Empty,       TartScalarIds.ProcedureHarmonic2, TartScalarIds.ProcedureHarmonic3,  TartScalarIds.ProcedureHarmonic4,  TartScalarIds.ProcedureHarmonic5,
                TartScalarIds.ProcedureHarmonic6, TartScalarIds.ProcedureHarmonic7, TartScalarIds.ProcedureHarmonic8,  TartScalarIds.ProcedureHarmonic9, TartScalarIds.ProcedureHarmonic10,
                TartScalarIds.ProcedureHarmonic11 ,TartScalarIds.ProcedureHarmonic12, TartScalarIds.ProcedureHarmonic13,TartScalarIds.ProcedureHarmonic14, 
                TartScalarIds.ProcedureHarmonic15, TartScalarIds.ProcedureHarmonic16
            };

            // With no bucket, or no stored angular frequency, omega falls back to 1, so only the
            // multipliers themselves are compared against the limit below.
            double omega = bucket != null && bucket.Contains(RheologyScalarIds.ProcedureAngularFrequency) ? bucket[RheologyScalarIds.ProcedureAngularFrequency].GetDouble() : 1;

            // Slot 0 is a fixed header value and slots 1 to 493 hold the scaled samples, so the
            // array is one longer than the sample count.
            mw = new ushort[494];
            double[] amplitude = new double[phaseGuid.Length];
            double[] phase = new double[phaseGuid.Length];
            maxValue = 0;
            int numHarmonics = HarmVal.Length;

            if (bucket != null)
            {
                for (int i = 0; i < phaseGuid.Length; i++)
                {
                    phase[i] = amplitude[i] = 0;

                    // A harmonic contributes only if it is slot 0 or its flag is set, and its
                    // multiplier times omega stays below the fixed limit. For example, with omega
                    // 100, multiplier 10 gives 1000, which is over the limit, so that term stays
                    // at zero amplitude.
                    if ((i == 0 || (bucket.Contains(harmonicGuid[i]) ? bucket[harmonicGuid[i]].GetBool() : false)) &&
                        ((HarmVal[i]) * omega < 628.3185307179587))
                    {
                        // A missing strain or offset scalar counts as 0, so an enabled harmonic
                        // with no stored strain adds nothing.
                        amplitude[i] = bucket.Contains(phaseGuid[i]) ? bucket[phaseGuid[i]].GetDouble() : 0;
                        phase[i] = bucket.Contains(offsetGuid[i]) ? bucket[offsetGuid[i]].GetDouble() : 0;
                    }
                }

                double[] wave = BuildMultiWave(493, amplitude, phase, out maxValue, out var minValue);

                // A flat wave, for example when every amplitude is zero, makes scale zero, so the
                // wave entries are then left at zero.
                double scale = maxValue - minValue;
                // Each sample maps linearly onto 0 to 1000, and the cast truncates. For example,
                // with min -2 and max 2, a sample of 0 becomes 1000 * 2 / 4 = 500.
                for (int i = 0; i < 493; i++)
                    mw[i + 1] = scale != 0 ? (ushort)(1000 * (wave[i] - minValue) / scale) : (ushort)0;
                // Slot 0 is always 500, whatever the wave.
                mw[0] = 500;

                // Update max to reflect new DC Offset
                if (Math.Abs(minValue) > maxValue) // Compare the new min and max values.
                    maxValue = Math.Abs(minValue);
                // The maxValue returned to the caller is the larger of max and |min|. For example,
                // max 0.5 and min -1.5 give 1.5.
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Samples exactly one period, at pts evenly spaced angles from 0 to just under 2π. It
        /// returns the negated harmonic sum and reports that negated wave's extremes. The
        /// amplitude, phase and HarmVal arrays must have matching lengths, or the index in the
        /// inner loop fails.
        /// </summary>
        public static double[] BuildMultiWave(int pts, double[] amplitude, double[] phase, out double maxValue, out double minValue) // GEOMETRY LINK
        {
            double[] mw = new double[pts];

            // These start at the opposite extremes so the first sample sets both; with pts of 0
            // they come back unchanged.
            maxValue = double.MinValue;
            minValue = double.MaxValue;
            // -------------------------------------
            //  Compute mulitwave inherent displacement
            //  vs overall displacements.
            // ------------------------------------
            int numHarmonics = amplitude.Length;

            double omega = 2 * Math.PI / pts;
            for (int pt = 0; pt < pts; pt++)
            {
                double angVal = omega * pt;
                double val = 0;
                for (int h = 0; h < numHarmonics; h++)
                    val += amplitude[h] * Math.Sin(HarmVal[h] * angVal + phase[h]);
                // Negation happens before max and min are tracked, so both describe the inverted
                // wave that is stored.
                val *= -1;
                mw[pt] = val;
                if (val > maxValue) maxValue = val;
                if (val < minValue) minValue = val;
            }

            return mw;
        }

        /// <summary>
        /// Harmonic multipliers, one per strain, offset and flag slot above. The list is not
        /// contiguous after 10.
        /// </summary>
        static readonly int[] HarmVal = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 16, 32, 64, 100, 128, 256 };

    }
}
