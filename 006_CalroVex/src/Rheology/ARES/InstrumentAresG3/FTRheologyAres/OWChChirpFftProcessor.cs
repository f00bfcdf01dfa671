/*
 * Turns one zone's strain, stress and compliance samples plus an ideal strain reference into
 * complex Fourier amplitudes at angular frequencies between the chirp's lower and upper limits.
 * Each signal is conditioned by SignalConditioning, copied into single-precision complex buffers,
 * forward-transformed with MathNet and scaled. The same selected bins are then read from all four
 * spectra, so index k of every output array belongs to outputOmegas[k].
 */
using System;
using CalroVex.CommonComponents.Analysis;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using MathNet.Numerics.IntegralTransforms;
using Complex32 = MathNet.Numerics.Complex32;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    /// <summary>
    /// Performs signal conditioning and forward FFT on strain/stress/compliance blocks.
    /// </summary>
    internal static class OWChChirpFftProcessor
    {
        internal static bool TryCompute(
            ResultsMatrix rmSrc,
            Guid strainGuid,
            Guid stressGuid,
            Guid complianceGuid,
            ref double[] idealStrain,
            double omegaMinRad,
            double omegaMaxRad,
            double deltaTime,
            double startBaselineTime,
            double endBaselineTime,
            out List<double> outputOmegas,
            out Complex[] strainOut,
            out Complex[] stressOut,
            out Complex[] complianceOut,
            out Complex[] strainReferenceOut)
        {
            outputOmegas = null;
            strainOut = null;
            stressOut = null;
            complianceOut = null;
            strainReferenceOut = null;

            int zoneSampleCount = rmSrc.PointCount;
            // Fewer than 4 samples or a near-zero sample interval return false with every out
            // value null.
            if (zoneSampleCount < 4 || deltaTime <= 1E-15)
                return false;

            int strainVarIx = rmSrc.GetVariableIndex(strainGuid);
            int stressVarIx = rmSrc.GetVariableIndex(stressGuid);
            int complianceVarIx = rmSrc.GetVariableIndex(complianceGuid);

            int modCycles;
            double[] xnum = SignalConditioning.ConditionSignal(rmSrc, strainVarIx, deltaTime, startBaselineTime, endBaselineTime, omegaMinRad, true, out modCycles);
            double[] xden = SignalConditioning.ConditionSignal(rmSrc, stressVarIx, deltaTime, startBaselineTime, endBaselineTime, omegaMinRad, true, out modCycles);
            double[] xprime = SignalConditioning.ConditionSignal(rmSrc, complianceVarIx, deltaTime, startBaselineTime, endBaselineTime, omegaMinRad, true, out modCycles);
            // modCycles is overwritten by each call, so the bin stride used below comes from
            // conditioning the reference signal.
            double[] xref = SignalConditioning.ConditionSignalDirect(ref idealStrain, deltaTime, startBaselineTime, endBaselineTime, omegaMinRad, true, out modCycles);

            // Buffers take the conditioned strain length, so the other conditioned arrays must be
            // at least that long.
            int bufferSize = xnum.Length;
            var bufferNum = new Complex32[bufferSize];
            var bufferDen = new Complex32[bufferSize];
            var bufferPrime = new Complex32[bufferSize];
            var bufferRef = new Complex32[bufferSize];

            for (int ix = 0; ix < bufferSize; ix++)
            {
                bufferNum[ix] = new Complex32((float)xnum[ix], 0.0F);
                bufferDen[ix] = new Complex32((float)xden[ix], 0.0F);
                bufferPrime[ix] = new Complex32((float)xprime[ix], 0.0F);
                bufferRef[ix] = new Complex32((float)xref[ix], 0.0F);
            }

            // NoScaling leaves raw sums; multiplying by 2/N turns a bin's magnitude into sine
            // amplitude, e.g. a unit sine on a bin gives N/2 raw and 1 after scaling.
            float fftNorm = 2.0F / (float)bufferSize;
            Fourier.Forward(bufferNum, FourierOptions.NoScaling);
            Fourier.Forward(bufferDen, FourierOptions.NoScaling);
            Fourier.Forward(bufferPrime, FourierOptions.NoScaling);
            Fourier.Forward(bufferRef, FourierOptions.NoScaling);

            for (int ix = 0; ix < bufferSize; ix++)
            {
                bufferNum[ix] *= fftNorm;
                bufferDen[ix] *= fftNorm;
                bufferPrime[ix] *= fftNorm;
                bufferRef[ix] *= fftNorm;
            }

            double sampleRate = 1.0 / deltaTime;
            var outputArray = Fourier.FrequencyScale(bufferSize, sampleRate);
            // FrequencyScale gives bin frequencies in Hz, so entry 1 is the bin spacing; e.g. 1000
            // samples at 0.01 s give 0.1 Hz, about 0.628 rad/s.
            var deltaOmega = outputArray[1] * 2.0 * Math.PI;

            var omegaList = new List<double>();
            var strainList = new List<Complex>();
            var stressList = new List<Complex>();
            var complianceList = new List<Complex>();
            var strainRefList = new List<Complex>();
            int ixStep = 1;
            // Bin 0 is never used. A bin less than half a spacing below omegaMinRad is still kept,
            // and the loop ends at the first bin above omegaMaxRad unless approximately equal to
            // it; after the first kept bin only every modCycles-th bin is taken.
            for (int ix = 1; ix < outputArray.Length; ix += ixStep)
            {
                var newHz = outputArray[ix];
                var newOmega = newHz * 2.0 * Math.PI;
                if (newOmega <= omegaMinRad - deltaOmega / 2.0)
                    continue;
                if (newOmega > omegaMaxRad && !newOmega.EqualishTo(omegaMaxRad))
                    break;
                omegaList.Add(newOmega);
                strainList.Add(ToComplex(bufferNum[ix]));
                stressList.Add(ToComplex(bufferDen[ix]));
                complianceList.Add(ToComplex(bufferPrime[ix]));
                strainRefList.Add(ToComplex(bufferRef[ix]));
                ixStep = modCycles;
            }
            // No bin in range returns false with every out value still null.
            if (omegaList.Count == 0)
                return false;

            outputOmegas = omegaList;
            strainOut = strainList.ToArray();
            stressOut = stressList.ToArray();
            complianceOut = complianceList.ToArray();
            strainReferenceOut = strainRefList.ToArray();
            return true;
        }

        /// <summary>
        /// Copies a Complex32 value into the Complex type used by the outputs.
        /// </summary>
        private static Complex ToComplex(Complex32 c) => new Complex(c.Real, c.Imaginary);

        // Returns the source variable's mean over the baseline zone if present,
        // else over the first 5% of samples.
        private static double GetBaseline(IResultsZone baselineZone, ResultsMatrix rmSrc, int varIx, Guid varGuid, int n)
        {
            // A null zone or matrix, a missing variable or an empty matrix all fall back to the
            // first samples of rmSrc.
            if (baselineZone?.Matrix != null && baselineZone.Matrix.ContainsVariable(varGuid) && baselineZone.Matrix.PointCount > 0)
            {
                var rm = baselineZone.Matrix;
                int ixVar = rm.GetVariableIndex(varGuid);
                double sum = 0.0;
                for (int ix = 0; ix < rm.PointCount; ix++) sum += rm.GetDouble(ixVar, ix);
                return sum / rm.PointCount;
            }
            // n / 20 samples but at least 1: 200 samples average the first 10, and fewer than 40
            // average only the first.
            int np = Math.Max(1, Math.Min(n / 20, n));
            double s = 0.0;
            for (int ix = 0; ix < np; ix++) s += rmSrc.GetDouble(varIx, ix);
            return s / np;
        }
    }
}
