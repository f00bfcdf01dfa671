/*
 * Wraps the Math.NET real FFT. DoFFT transforms a real signal and returns a frequency scale
 * together with the packed result, and ToPowerSpectrum turns interleaved real and imaginary pairs
 * into magnitudes with a frequency axis.
 */
using System;
using MathNet.Numerics.IntegralTransforms;


namespace CalroVex.Rheology.Common.RheologyGeneral.FTRheology
{
    internal static class FFTHandler
    {
        internal static (double[] freq, double[] fft) DoFFT(double samplingRate, double[] fx)
        {
            var n = fx.Length;

            // ForwardReal works in place and needs spare slots beyond the n samples to hold its
            // packed complex output.
            var data = new double[fx.Length + 2]; // Prepare data with extra padding for fft
            fx.CopyTo(data, 0);
            
            var freq = Fourier.FrequencyScale(data.Length, samplingRate / 2); // Frequency scale
            Fourier.ForwardReal(data, n);

            return (freq, data);
        }

        public static (double[] freq, double[] magnitudes) ToPowerSpectrum(double samplingRate, double[] fft)
        {
            int outLength = fft.Length / 2;

            double samplingPeriod = 1 / (samplingRate * outLength);
            var magnitudes = new double[outLength];
            var frequency = new double[outLength];
            int index = 0;

            // Values are read as real and imaginary pairs, so an odd trailing value is left out;
            // for example, an fft of length 10 at a rate of 100 gives 5 magnitudes spaced
            // 1/(100*5) = 0.002 apart.
            for (int cnt = 0; cnt + 1 < fft.Length; cnt += 2)
            {
                frequency[index] = index * samplingPeriod;
                magnitudes[index++] = Math.Sqrt((fft[cnt] * fft[cnt]) +
                                       (fft[cnt + 1] * fft[cnt + 1]));
            }

            return (frequency, magnitudes);
        }
        
    }
}
