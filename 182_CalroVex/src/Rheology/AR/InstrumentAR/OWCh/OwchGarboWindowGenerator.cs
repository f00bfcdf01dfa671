/*
 * Supplies Gaussian analysis windows for a wavelet-style analysis of a signal whose frequency
 * rises exponentially from _f1 to _f2 over _t_fmax seconds. GetFrequency maps a time to the
 * instantaneous frequency. GetWindowParameters turns a frequency and a centre sample index into a
 * sample range, a decimation step, sampled weights and the reciprocal of their sum.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    public sealed class OwchGarboWindowGenerator : IWaveletAnalysisWindowGenerator
    {
        private readonly double _f1;
        private readonly double _f2;
        private readonly double _t_fmax;
        private readonly double _dt;

        private readonly double _gaussianWidthFactor;
        private readonly double _gaussianRangeFactor;

        private readonly int _maxWindowPointCount;

        private readonly int _signalPointCount;

        public OwchGarboWindowGenerator(double f1, double f2, double t_fmax, double dt, 
            int totalPointCount,
            double gaussianWidthFactor = 1.68, double gaussianRangeFactor = 3, int maxPointCount = -1)
        {
            _f1 = f1;
            _f2 = f2;
            _t_fmax = t_fmax;
            _dt = dt;
            _gaussianWidthFactor = gaussianWidthFactor;
            _gaussianRangeFactor = gaussianRangeFactor;
            _maxWindowPointCount = maxPointCount;
            _signalPointCount = totalPointCount;
        }


        public (int startPoint, int endPointExclusive, int skipCount, double[] windowWeights, double weightNorm) GetWindowParameters(double f, int i)
        {
            // The Gaussian width shrinks as 1/f, so the window keeps a fixed number of cycles at
            // every frequency.
            var sigma = _gaussianWidthFactor / f / 4;
            var sigma2 = sigma * sigma;
            // Half-width in samples covering ±range·sigma. For example, with f=1, sigma=0.42,
            // dt=0.1 and range 3, 12.6 rounds up to 13, so the range runs from i-13 to i+13
            // (exclusive), which is 26 samples.
            var pointCount = (int)Math.Ceiling(sigma / _dt * _gaussianRangeFactor);
            var startPoint = i - pointCount;
            var endPointExclusive = i + pointCount;
            // Windows that would run past either end of the signal are reported with null weights,
            // skipCount 0 and norm 0, so callers must check for null.
            if (startPoint < 0 || endPointExclusive > _signalPointCount)
            {
                //Window out of bounds.
                return (startPoint, endPointExclusive, 0, null, 0); 
            }
            var skipCount = 1;
            pointCount = endPointExclusive - startPoint;

            // When a cap is set, every skipCount-th sample is taken. With 26 samples and a cap of
            // 10, skipCount is ceil(2.6)=3 and 9 weights remain.
            if (_maxWindowPointCount != -1)
            {
                skipCount = (int)Math.Ceiling(pointCount * 1.0 / _maxWindowPointCount);
                pointCount = (int)Math.Ceiling(pointCount * 1.0 / skipCount);
            }

            // The sample points are evenly spaced from -range·sigma to +range·sigma, both ends
            // included, and are independent of dt once decimated.
            var results = Enumerable.Range(0, pointCount)
                .Select(k => -sigma * _gaussianRangeFactor + k * (2d * sigma * _gaussianRangeFactor / (pointCount - 1))).ToArray();
            var windowWeights = results.Select(val =>  Math.Exp(-val * val / (2 * sigma2))).ToArray();
            // The reciprocal of the sum normalises a weighted sum to unit total weight.
            var weightNorm = 1 / windowWeights.Sum();

            return (startPoint, endPointExclusive, skipCount, windowWeights, weightNorm);
            }

        /// <summary>
        /// Gives f1 at t=0 and f2 at t=t_fmax. This version does not clamp, so it keeps rising
        /// beyond t_fmax.
        /// </summary>
        public double GetFrequency(double t)
        {
            return _f1 * Math.Pow(_f2 / _f1, t / _t_fmax);
        }
    }
}
