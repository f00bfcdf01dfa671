/*
 * Computes single-frequency Fourier coefficients of sampled ResultsMatrix columns or of
 * conditioned arrays. Each coefficient is scaled by 2 over the sample count, so a sinusoid
 * spanning a whole number of cycles yields its amplitude. The harmonic overload tests one variable
 * at multiples of a base cycle count, and the two-variable overload correlates a point range at
 * each listed frequency. The three-variable overload and TransformChirp first pad each record with
 * its last value up to a whole number of cycles of the frequency. TransformChirp also passes every
 * signal through SignalConditioning, then hands each array to SingleFreqDFT.
 */
using System;
using CalroVex.CommonComponents.Analysis;
using System.Collections.Generic;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    public class DFTEx
    {
        /// <summary>
        /// Returns one coefficient per harmonic: entry h is the component completing
        /// (h+1)·cycleCount cycles across the window, and an endpoint of -1 selects the first or
        /// last matrix point. For example, 200 points with cycleCount 4 and harmonics 3 test 4, 8
        /// and 12 cycles over the window.
        /// </summary>
        public Complex[] Transform(ResultsMatrix matrix, Guid variable, int startPoint, int endPoint, int harmonics, double cycleCount)
        {
            if (startPoint == -1) { startPoint = 0; }
            if (endPoint == -1) { endPoint = matrix.PointCount - 1; }

            int nPoints = endPoint - startPoint + 1;

            Complex[] result = new Complex[harmonics];

            // Scaling by 2/n turns the sum into an amplitude: a cosine of amplitude A with a whole
            // number of cycles in the window gives Real = A and Imag = 0.
            double power = 2d / nPoints;

            for (int haromic = 0; haromic < harmonics; haromic++)
            {
                result[haromic] = new Complex(0, 0);

                // Phase step per sample for this harmonic; the negative sign gives the forward
                // transform, so a sine of amplitude A lands as Imag = -A.
                double angle = ((-2) * Math.PI * (haromic + 1) * cycleCount) / nPoints;

                for (int i = 0; i < nPoints; i++)
                {
                    // The sample is read at startPoint + i, so the phase is zero at the first
                    // point of the window, not at the start of the matrix.
                    double val = matrix.GetDouble(variable, startPoint + i);

                    result[haromic].Real += val * Math.Cos(i * angle);
                    result[haromic].Imag += (val * Math.Sin(i * angle));
                }

                result[haromic].Real *= power;
                result[haromic].Imag *= power;
            }
            return result;
        }

        /// <summary>
        /// Do DFT calculations at frequencies in freqVector.
        /// Return result in a tuple (f1res, f2res).
        /// </summary>
        public Tuple<Complex[], Complex[]> Transform(List<double> freqVector, double deltaTime, ResultsMatrix matrix, Guid var1, Guid var2,
            int startPoint = -1, int endPoint = -1)
        {
            // For each frequency, both variables are correlated in one pass over the same point
            // range, and the result goes to the same index in both arrays; -1 defaults mean the
            // whole record, as in the harmonic overload.
            int numOfFreqs = freqVector.Count;
            if (startPoint == -1) { startPoint = 0; }
            if (endPoint == -1) { endPoint = matrix.PointCount - 1; }

            Complex[] result1 = new Complex[numOfFreqs];
            Complex[] result2 = new Complex[numOfFreqs];

            // Variable indexes are resolved once, so the inner loops read by column index instead
            // of looking up the Guid for every sample.
            int v1index = matrix.GetVariableIndex(var1);
            int v2index = matrix.GetVariableIndex(var2);
            for (int i = 0; i < numOfFreqs; i++)
            {
                var tup = CrossCorrelateRange(freqVector[i], deltaTime, matrix, v1index, v2index, startPoint, endPoint);
                result1[i] = tup.Item1;
                result2[i] = tup.Item2;
            }

            return new Tuple<Complex[], Complex[]>(result1, result2);
        }

        /// <summary>
        /// Do DFT calculations at frequencies in freqVector.
        /// Return result in a tuple (f1res, f2res, f3res).
        /// </summary>
        public Tuple<Complex[], Complex[], Complex[]> Transform(List<double> freqVector, double deltaTime, ResultsMatrix matrix, Guid var1, Guid var2, Guid var3,
            int startPoint = -1, int endPoint = -1)
        {
            int numOfFreqs = freqVector.Count;
            if (startPoint == -1) { startPoint = 0; }
            if (endPoint == -1) { endPoint = matrix.PointCount - 1; }

            Complex[] result1 = new Complex[numOfFreqs];
            Complex[] result2 = new Complex[numOfFreqs];
            Complex[] result3 = new Complex[numOfFreqs];

            int v1index = matrix.GetVariableIndex(var1);
            int v2index = matrix.GetVariableIndex(var2);
            int v3index = matrix.GetVariableIndex(var3);
            for (int i = 0; i < numOfFreqs; i++)
            {
                var tup = CrossCorrelate(freqVector[i], deltaTime, matrix, v1index, v2index, v3index);
                result1[i] = tup.Item1;
                result2[i] = tup.Item2;
                result3[i] = tup.Item3;
            }

            return new Tuple<Complex[], Complex[], Complex[]>(result1, result2, result3);
        }

        /// <summary>
        /// Correlates two columns over all matrix points at one frequency with a phase step of
        /// -frequency·deltaTime per sample, so the frequency is taken in radians per unit of
        /// deltaTime.
        /// </summary>
        private Tuple<Complex, Complex> CrossCorrelate(double frequency, double deltaTime, ResultsMatrix matrix, int ind1, int ind2)
        {
            double cos_angle = -frequency * deltaTime;

            int dataPoints = matrix.PointCount;

            Complex dft1 = new Complex(0, 0);
            Complex dft2 = new Complex(0, 0);

            double power = 2d / dataPoints;
            for (int j = 0; j < dataPoints; j++)
            {
                double d1 = matrix.GetDouble(ind1, j);
                double d2 = matrix.GetDouble(ind2, j);

                double ith_angle = cos_angle * j;

                double sin_val = Math.Sin(ith_angle);
                double cos_val = Math.Cos(ith_angle);
                dft1.Imag += d1 * sin_val;
                dft1.Real += d1 * cos_val;

                dft2.Imag += d2 * sin_val;
                dft2.Real += d2 * cos_val;
            }

            dft1 *= power; dft2 *= power;

            return new Tuple<Complex, Complex>(dft1, dft2);
        }

        private Tuple<Complex, Complex> CrossCorrelateRange(double frequency, double deltaTime, ResultsMatrix matrix, int ind1, int ind2, int startPoint, int endPoint)
        {
            // Same as CrossCorrelate, but over points startPoint..endPoint only.
            double cos_angle = -frequency * deltaTime;

            int dataPoints = endPoint - startPoint + 1;

            Complex dft1 = new Complex(0, 0);
            Complex dft2 = new Complex(0, 0);

            double power = 2d / dataPoints;
            for (int j = 0; j < dataPoints; j++)
            {
                double d1 = matrix.GetDouble(ind1, startPoint + j);
                double d2 = matrix.GetDouble(ind2, startPoint + j);

                // The angle is measured from startPoint because j counts within the window; at 1
                // rad/s with deltaTime 0.01, the angle advances by -0.01 per sample.
                double ith_angle = cos_angle * j;

                double sin_val = Math.Sin(ith_angle);
                double cos_val = Math.Cos(ith_angle);
                dft1.Imag += d1 * sin_val;
                dft1.Real += d1 * cos_val;

                dft2.Imag += d2 * sin_val;
                dft2.Real += d2 * cos_val;
            }

            dft1 *= power; dft2 *= power;

            return new Tuple<Complex, Complex>(dft1, dft2);
        }


        /// <summary>
        /// Uses the same whole-cycle padding rule as SingleFreqDFT, padding each column with its
        /// own last value, and accumulates all three coefficients in one pass that shares each sine
        /// and cosine.
        /// </summary>
        private Tuple<Complex, Complex, Complex> CrossCorrelate(double frequency, double deltaTime, ResultsMatrix matrix, int ind1, int ind2, int ind3)
        {
            int dataPoints = matrix.PointCount;


            Complex dft1 = new Complex(0, 0);
            Complex dft2 = new Complex(0, 0);
            Complex dft3 = new Complex(0, 0);

            // This is the angular frequency of one cycle over the whole record, 2π/(N·deltaTime),
            // so numberCycles is how many cycles of the frequency fit in the recorded data.
            double totalTime = 2 * Math.PI / (dataPoints * deltaTime);
            ///Get the closes desired number to FPP-1 for the number of real data points
            double numberCycles = frequency / totalTime;
            // A cycle count within 0.0001 of an integer is kept; any other count is rounded up, so
            // the virtual record never covers fewer cycles than the data holds.
            double targetCycleNumber = Math.Abs(numberCycles - Math.Round(numberCycles)) < 0.0001 ? numberCycles : Math.Ceiling(numberCycles);
            // This is the number of samples spanning targetCycleNumber whole cycles. Because
            // targetCycleNumber is at least numberCycles, it is at least dataPoints apart from
            // rounding, and indexes past the data are filled from the last values read below.
            int virtualSampleCount = (int)Math.Round(targetCycleNumber * 2 * Math.PI / (frequency * deltaTime));
            double lastv1 = matrix.GetDouble(ind1, dataPoints - 1);
            double lastv2 = matrix.GetDouble(ind2, dataPoints - 1);
            double lastv3 = matrix.GetDouble(ind3, dataPoints - 1);

            double power = 2d / virtualSampleCount;
            // The phase step per sample becomes 2π·targetCycleNumber/virtualSampleCount, so the
            // padded record holds exactly targetCycleNumber cycles and the frequency falls on a
            // bin.
            double angularFrequency = 2 * Math.PI * targetCycleNumber;

            for (int j = 0; j < virtualSampleCount; j++)
            {
                double d1 = 0;
                double d2 = 0;
                double d3 = 0;

                // Past the recorded points, each column holds its last value, which keeps the
                // padded tail flat instead of dropping to zero.
                if (j >= dataPoints)
                {
                    d1 = lastv1;
                    d2 = lastv2;
                    d3 = lastv3;

                }
                else
                {
                    d1 = matrix.GetDouble(ind1, j);
                    d2 = matrix.GetDouble(ind2, j);
                    d3 = matrix.GetDouble(ind3, j);
                }

                double ith_angle = -angularFrequency * j / (virtualSampleCount);

                double sin_val = Math.Sin(ith_angle);
                double cos_val = Math.Cos(ith_angle);
                dft1.Imag += d1 * sin_val;
                dft1.Real += d1 * cos_val;

                dft2.Imag += d2 * sin_val;
                dft2.Real += d2 * cos_val;

                dft3.Imag += d3 * sin_val;
                dft3.Real += d3 * cos_val;
            }

            dft1 *= power;
            dft2 *= power;
            dft3 *= power;

            return new Tuple<Complex, Complex, Complex>(dft1, dft2, dft3);
        }

        /// <summary>
        /// Returns coefficients for the three matrix variables and then for strainIdeal, each array
        /// aligned with freqVector. All four signals are conditioned with the same baseline window
        /// and w1 before any frequency is transformed.
        /// </summary>
        public Tuple<Complex[], Complex[], Complex[], Complex[]> TransformChirp(List<double> freqVector, double deltaTime, ResultsMatrix matrix, Guid var1, Guid var2, Guid var3, ref double[] strainIdeal,
            double startBaselineTime, double endBaselineTime, double w1, double w2)
        {
            int numOfFreqs = freqVector.Count;
            Complex[] result1 = new Complex[numOfFreqs];
            Complex[] result2 = new Complex[numOfFreqs];
            Complex[] result3 = new Complex[numOfFreqs];
            Complex[] result4 = new Complex[numOfFreqs];

            int v1index = matrix.GetVariableIndex(var1);
            int v2index = matrix.GetVariableIndex(var2);
            int v3index = matrix.GetVariableIndex(var3);

            int signalType = 1;
            double[] signalData1 = SignalConditioning.ConditionSignal(matrix, v1index, deltaTime, startBaselineTime, endBaselineTime, w1, false, out signalType);
            double[] signalData2 = SignalConditioning.ConditionSignal(matrix, v2index, deltaTime, startBaselineTime, endBaselineTime, w1, false, out signalType);
            double[] signalData3 = SignalConditioning.ConditionSignal(matrix, v3index, deltaTime, startBaselineTime, endBaselineTime, w1, false, out signalType);
            // The ideal strain comes from the caller's array instead of a matrix column and is
            // conditioned with the same settings as the measured channels.
            double[] signalData4 = SignalConditioning.ConditionSignalDirect(ref strainIdeal, deltaTime, startBaselineTime, endBaselineTime, w1, false, out signalType);

            // Each frequency goes through SingleFreqDFT separately, so each gets its own padded
            // length and cycle count.
            for (int i = 0; i < numOfFreqs; i++)
            {
                result1[i] = CrossCorrelateChirp(freqVector[i], deltaTime, ref signalData1);
                result2[i] = CrossCorrelateChirp(freqVector[i], deltaTime, ref signalData2);
                result3[i] = CrossCorrelateChirp(freqVector[i], deltaTime, ref signalData3);
                result4[i] = CrossCorrelateChirp(freqVector[i], deltaTime, ref signalData4);
            }

            return new Tuple<Complex[], Complex[], Complex[], Complex[]>(result1, result2, result3, result4);
        }

        private Complex CrossCorrelateChirp(double frequency, double deltaTime, ref double[] signal)
        {
            Complex dft1 = SingleFreqDFT(ref signal, deltaTime, frequency);
            return dft1;
        }



        /*
         Performs the Singular Frequency DFT. 
         signalData is padded with its last value up to a whole number of cycles.
         The resolution is forced to be N * f / Fs where N is the number of sampling point,
         f is the tested frequency, and Fs is the sampling frequency.

         This approach is better than just doing a bunch of DFTs because resolution issues create 
         a phase shift at the fundamental frequency.
        */
        static private Complex SingleFreqDFT(ref double[] signalData, double deltaTime, double w)
        {
            int dataPoints = signalData.Length;

            Complex dft1 = new Complex(0, 0);

            double totalTime = 2 * Math.PI / (dataPoints * deltaTime);
            ///Get the closes desired number to FPP-1 for the number of real data points
            double numberCycles = w / totalTime;
            double targetCycleNumber = Math.Abs(numberCycles - Math.Round(numberCycles)) < 0.0001 ? numberCycles : Math.Ceiling(numberCycles);
            // For 1000 points at deltaTime 0.01 and w = 2π·0.45 rad/s, the record holds 4.5
            // cycles, which rounds up to 5, giving round(5·2π/(2π·0.45·0.01)) = 1111 virtual
            // samples. At w = π rad/s it holds exactly 5 cycles, and the count stays 1000.
            int virtualSampleCount = (int)Math.Round(targetCycleNumber * 2 * Math.PI / (w * deltaTime));

            double power = 2d / virtualSampleCount;
            double angularFrequency = 2 * Math.PI * targetCycleNumber;

            /// populate the virtual cycle again and do the DFT. Because this is a high resolution DFT, it is strictly speaking an interpolation between two time points in the signal.
            for (int j = 0; j < virtualSampleCount; j++)
            {
                double d1 = 0;

                if (j >= dataPoints)
                {
                    d1 = signalData[dataPoints - 1];
                }
                else
                {
                    d1 = signalData[j];
                }
                double ith_angle = -angularFrequency * j / (virtualSampleCount);
                double sin_val = Math.Sin(ith_angle);
                double cos_val = Math.Cos(ith_angle);
                dft1.Imag += d1 * sin_val;
                dft1.Real += d1 * cos_val;
            }

            // Dividing by the padded length rather than the real one keeps the 2/n amplitude
            // convention of the other overloads.
            dft1 *= power;

            return dft1;
        }
    }
}
