/*
 * Turns steady-state sensing into peak detection on torque. Each CalculateMean call scans only the
 * points added since the previous call and keeps the highest torque and its index. Because the
 * test is <=, a tie moves the peak to the later point. Once the newest point has moved far enough
 * in displacement from that peak, Mean and LastMean both report the peak height. Until then they
 * hold values that never match.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using static CalroVex.CommonComponents.General.ScalarIds;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    class PowderShearPeakDetection: SteadyState
    {
        protected ResultsMatrix Results { get; private set; }
        /// <summary>
        /// After the displacement is larger than this number, no more new peak is acceptable.
        /// </summary>
        public double MinDisplacementLag { get; set; } // in mm

        /// <summary>
        /// Starting at double.MinValue means the first scanned torque always becomes the peak.
        /// </summary>
        private double _lastPeakHeight = double.MinValue;
        private int _lastPeakIndex = 0;
        private int _pointCountScanned = 0;

        public PowderShearPeakDetection(double minDisplacementLag, ResultsMatrix results) :
            base(0.1, 1)
        {
            Results = results;
            MinDisplacementLag = minDisplacementLag;
        }

        protected override bool AnyData => Results.PointCount > 0;

        protected override void CalculateMean()
        {
            var pointCount = Results.PointCount;

            for (var i = _pointCountScanned; i < pointCount; i++)
            {
                var torque = Results.GetDouble(VariableConstants.Torque, i);
                if (_lastPeakHeight <= torque)
                {
                    _lastPeakHeight = torque;
                    _lastPeakIndex = i;
                }
            }
            // Remembering the count makes the next call resume where this one stopped, so each
            // point is compared only once.
            _pointCountScanned = pointCount;

            // Abs makes the direction of travel irrelevant. For example, with the peak at
            // displacement 2.0, the newest point at 2.6 and a lag of 0.5, the gap is 0.6 ≥ 0.5 and
            // the peak is accepted. A NaN lag never passes this test.
            var displacement = Math.Abs(Results.GetDouble(VariableConstants.Displacement, pointCount - 1) - Results.GetDouble(VariableConstants.Displacement, _lastPeakIndex));

            if (displacement >= MinDisplacementLag)
            {
                Mean = _lastPeakHeight;
                LastMean = _lastPeakHeight;
            }
            else
            {
                // Giving Mean and LastMean different values keeps them from agreeing while no peak
                // has been accepted.
                Mean = 1;
                LastMean = -1; // can't exist
            }

        }
    }
}
