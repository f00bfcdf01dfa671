/*
 * Supplies raised-cosine analysis windows for an exponential frequency sweep from _f1 to _f2 over
 * _t_fmax seconds. GetFrequency gives the frequency at a time and holds at _f2 from _t_fmax
 * onwards. GetWindowParameters inverts that sweep to find the time at which frequency f occurs,
 * then centres a window there whose width is _widthFactor periods of f.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    public sealed class OwchTukeyWindowGenerator : IWaveletAnalysisWindowGenerator
    {
        private readonly double _f1;
        private readonly double _f2;
        private readonly double _t_fmax;
        private readonly double _dt;
        private readonly double _widthFactor;
        private readonly int _maxWindowPointCount;

        public OwchTukeyWindowGenerator(double f1, double f2, double t_fmax, double dt, 
            int totalPointCount, double widthFactor, int maxWindowPointCount)
        {
            _f1 = f1;
            _f2 = f2;
            _t_fmax = t_fmax;
            _dt = dt;
            _widthFactor = widthFactor;
            _maxWindowPointCount = maxWindowPointCount;
        }

        public double GetFrequency(double t)
        {
            return t >= _t_fmax ? _f2 : _f1 * Math.Pow(_f2 / _f1, t / _t_fmax);
        }

        public (int startPoint, int endPointExclusive, int skipCount, double[] windowWeights, double weightNorm) GetWindowParameters(double f, int i)
        {
            // Inverse of GetFrequency. For example, with f1=1, f2=100 and t_fmax=10, a frequency
            // of f=10 gives tCenter=5.
            var tCenter = Math.Log(f / _f1) / Math.Log(_f2 / _f1) * _t_fmax;
            var windowHalfWidth = 1 / f * _widthFactor / 2;
            var startT = tCenter - windowHalfWidth;
            // Only samples inside [startT, endT] are included. With a half-width of 0.5 s and
            // dt=0.1, the start is 45 and the exclusive end is 56, giving 11 samples.
            var startPoint = (int)Math.Ceiling(startT / _dt);
            var endT = tCenter + windowHalfWidth;
            var endPointExclusive = (int)Math.Floor(endT / _dt) + 1;
            var skipCount = 1;
            var totalCount = (endPointExclusive - startPoint) / skipCount;

            var windowPointsList = new List<double>();
            // The phase steps by π/totalCount per sample, so it covers [0, π) across the window.
            var freqArg = (Math.PI) / totalCount;
            for (int j = startPoint; j < endPointExclusive; j += skipCount)
            {
                // Subtracting π/2 makes cos² equal to sin² of the phase, so the weights start at 0
                // at startPoint and peak at the window centre.
                var arg = (1.0 * (j - startPoint)) / skipCount * freqArg - 1.5707963267948966192;
                var val = Math.Cos(arg);
                val *= val;
                windowPointsList.Add(val);
            }

            var windowWeights = windowPointsList.ToArray();
            // The reciprocal of the sum normalises a weighted sum to unit total weight.
            var weightNorm = 1 / windowWeights.Sum();

            return (startPoint, endPointExclusive, skipCount, windowWeights, weightNorm);
        }
    }
}
