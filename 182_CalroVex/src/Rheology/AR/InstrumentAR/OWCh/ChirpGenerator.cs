/*
 * Builds a tapered exponential frequency sweep as signed 16-bit samples. Generate picks a rate
 * divider so the sweep fits the point budget, then makes the sample times, a cosine-squared taper
 * window, and the sine sweep. The sweep comes from one of two formulas chosen by WaveAlgorithm.
 * The wave is then scaled so its largest positive value maps to 32767. The divider is returned
 * through the out parameter, because the sample spacing is rateDiv ticks of the motor loop.
 */
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    public static class ChirpGenerator
    {
        /// <summary>
        /// Base tick rate; each generated sample lasts rateDiv ticks, so samples are rateDiv /
        /// 15625 s apart.
        /// </summary>
        private const double MotorLoopRate = 15625.0;  // Hz

        public static short[] Generate(ChirpParameters parameters, out int rateDiv)
        {
            int maxPoints = parameters.MaxPoints;
            // Doubles the point budget until the divider is at most 16 or the budget reaches 2e7.
            // Example: MaxTime 10 s and MaxPoints 1000 give 157, then 79, 40, 20 and finally 10 at
            // 16000 points.
            while (true)
            {
                rateDiv = (int)((parameters.MaxTime * MotorLoopRate) / maxPoints) + 1;
                if ((rateDiv <= 16) || (maxPoints >= 2e7))
                {
                    break;
                }

                maxPoints = (int)((long)maxPoints * 2);
            }

            // Rounds to the nearest count; with MaxTime 10 s and rateDiv 10 this gives 15625
            // samples, 0.64 ms apart.
            int pointCount = (int)((parameters.MaxTime * MotorLoopRate) / rateDiv + 0.5);
            double[] time = GenerateTime(pointCount, rateDiv);
            double[] window = GenerateWindow(time, parameters.MaxTime, parameters.TaperingParameter);

            double maxWave;
            double[] waveValues = parameters.WaveAlgorithm == OWChWaveAlgorithm.Original
                ? GenerateWaveOriginal(parameters.StartAngularFrequency, parameters.EndAngularFrequency, parameters.MaxTime, parameters.phase, time, window, out maxWave)
                : GenerateWave(parameters.StartAngularFrequency, parameters.EndAngularFrequency, parameters.MaxTime, parameters.MaxFrequencyTime, parameters.phase, time, window, out maxWave);

            short[] output = GenerateWaveAsInts(waveValues, maxWave);

            return output;
        }

        /// <summary>
        /// Helper that returns the time that corresponds to a frequency in the middle of a chirp test.
        /// </summary>
        /// <param name="minFrequency">Minimum frequency for the chirp</param>
        /// <param name="maxFrequency">Maximum frequency for the chirp</param>
        /// <param name="timeOfMaxFrequency">Time that the cycle hits maxFrequency</param>
        /// <param name="frequency">Frequency that you want the time of</param>
        /// <returns>The time that corresponds to that frequency. Will return NaN if there are any errors.</returns>
        public static double GetTimeOfFrequency(double minFrequency, double maxFrequency, double timeOfMaxFrequency, double frequency)
        {
            // Inverts the logarithmic sweep: the time is the fraction of the log range that the
            // frequency covers. Example: min 1, max 100, timeOfMaxFrequency 10 and frequency 10
            // give 10 * ln 10 / ln 100 = 5.
            double freqTime = timeOfMaxFrequency * (Math.Log(frequency / minFrequency) / Math.Log(maxFrequency / minFrequency));
            return freqTime;
        }

        private static double[] GenerateTime(int pointCount, int rateDiv)
        {
            double[] time = new double[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                time[i] = i / MotorLoopRate * rateDiv;
            }
            return time;
        }

        private static double[] GenerateWindow(double[] time, double maxTime, double taperingParameter)
        {
            int pointCount = time.Length;
            double[] window = new double[pointCount];
            // Half the tapering fraction is ramped at each end. With taperingParameter 0.1, the
            // first and last 5% of MaxTime rise and fall as cos², which is 0 at the ends and 1 at
            // the limit; the middle stays at 1.
            double windowLimit = taperingParameter / 2.0;

            for (int i = 0; i < pointCount; i++)
            {
                if (i == 0 || i == pointCount - 1) // zero at each end
                {
                    window[i] = 0.0;
                }
                else
                {
                    window[i] = 1.0;
                    double scaledTime = time[i] / maxTime;
                    if (scaledTime <= windowLimit)
                    {
                        double cos = Math.Cos(Math.PI / taperingParameter * (scaledTime - windowLimit));
                        window[i] = cos * cos;
                    }
                    else if (scaledTime >= (1 - windowLimit))
                    {
                        double cos = Math.Cos(Math.PI / taperingParameter * (scaledTime - 1.0 + windowLimit));
                        window[i] = cos * cos;
                    }
                }
            }
            return window;
        }

        private static double[] GenerateWaveOriginal(double startAngularFrequency, double endAngularFrequency, double maxTime, double phase, double[] time, double[] window, out double maxWave)
        {
            maxWave = double.NegativeInfinity;
            int pointCount = time.Length;
            double[] wave = new double[pointCount];

            // The instantaneous angular frequency is start * exp(alpha * t / maxTime), so it
            // reaches the end frequency exactly at maxTime; the sine argument is its integral plus
            // the phase.
            double alpha = Math.Log(endAngularFrequency / startAngularFrequency);
            for (int i = 0; i < pointCount; i++)
            {
                double value = Math.Sin(startAngularFrequency * maxTime / alpha * (Math.Exp(alpha * time[i] / maxTime) - 1.0) + phase) * window[i];
                if (value > maxWave)
                {
                    maxWave = value;
                }
                wave[i] = value;
            }
            return wave;
        }

        private static double[] GenerateWave(double startAngularFrequency, double endAngularFrequency, double maxTime, double maxFrequencyTime, double phase, double[] time, double[] window, out double maxWave)
        {
            maxWave = double.NegativeInfinity;
            // Here alpha is per second, so the sweep reaches the end frequency at
            // maxFrequencyTime. After that, the second branch holds the end frequency and adds the
            // phase accumulated at the switch, so the sine stays continuous.
            double alpha = Math.Log(endAngularFrequency / startAngularFrequency) / maxFrequencyTime;
            int pointCount = time.Length;
            double[] wave = new double[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                double t = time[i];
                double value = t < maxFrequencyTime
                    ? Math.Sin(startAngularFrequency / alpha * (Math.Exp(t * alpha) - 1.0) + phase) * window[i]
                    : Math.Sin(endAngularFrequency * (t - maxFrequencyTime) + startAngularFrequency / alpha * (Math.Exp(maxFrequencyTime * alpha) - 1.0) + phase) * window[i];
                if (value > maxWave)
                {
                    maxWave = value;
                }
                wave[i] = value;
            }
            return wave;
        }

        private static short[] GenerateWaveAsInts(double[] wave, double maxWave)
        {
            int pointCount = wave.Length;
            short[] waveAsInts = new short[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                // Scales by the largest positive sample, adds 0.5 and truncates; for example, 0.5
                // with maxWave 1 gives 16384. Negative results below short.MinValue are clamped to
                // it.
                waveAsInts[i] = (short)Math.Max(short.MinValue, wave[i] / maxWave * 32767.0 + 0.5);
            }
            return waveAsInts;
        }
    }
}
