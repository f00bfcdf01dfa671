using System;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    public static class OwchAutoStrainHelper
    {
        /// <summary>
        /// Logarithmic median frequency of two frequencies
        /// </summary>
        /// <param name="w1">Frequency 1</param>
        /// <param name="w2">Frequency 2</param>
        public static double GetFrequencyLogMedian(double w1, double w2)
        {
            // OWCh: 10**((np.log10(data['Frequency'][mid + 1]) + np.log10(data['Frequency'][mid]))/2)
            return Math.Pow(10, (Math.Log10(w2) + Math.Log10(w1)) / 2);
        }

        /// <summary>
        /// Find the closest torque measurement to the desired frequency.
        /// Not necessarily at a perfect OWCh frequency (it could be something like 50.25235 Hz)
        /// </summary>
        /// <param name="matrix">The matrix in which to find the frequency values and torque values</param>
        /// <param name="frequency">Desired frequency</param>
        public static double GetReferenceTorque(IResultsMatrix matrix, double frequency)
        {
            var idx = FindClosestIndex(
                matrix.GetDoubles(matrix.GetVariableIndex(VariableConstants.Frequency), 0, matrix.PointCount),
                frequency);
            return matrix.GetDouble(VariableConstants.OscillatoryTorque, idx);
        }

        /// <summary>
        /// Find the index of A that is closest to x by doing a binary search first and then falling back to linear search
        /// </summary>
        /// <param name="A">An ordered array of doubles</param>
        /// <param name="x">A double</param>

        private static int FindClosestIndex(double[] A, double x)
        {
            if (A == null || A.Length == 0)
                throw new ArgumentException("Array must not be null or empty.");
            int low = 0;
            int high = A.Length - 1;
            int mid;
            int index = -1;
            double diff;
            double minDiff = double.MaxValue;

            while (low <= high)
            {
                mid = low + (high - low) / 2;
                if (double.IsNaN(A[mid]))
                {
                    // A NaN cannot be compared, so the range is shrunk by one from an edge and the
                    // midpoint is retried.
                    if (mid > low)
                    {
                        if (!double.IsNaN(A[low]) && Math.Abs(A[low] - x) < minDiff)
                        {
                            minDiff = Math.Abs(A[low] - x);
                            index = low;
                        }
                        low++;
                    }
                    else if (mid < high)
                    {
                        if (!double.IsNaN(A[high]) && Math.Abs(A[high] - x) < minDiff)
                        {
                            minDiff = Math.Abs(A[high] - x);
                            index = high;
                        }
                        high--;
                    }
                    else break; // All middle values are nan, exit loop
                    continue; // Start over!
                }

                diff = Math.Abs(A[mid] - x);
                if (diff < minDiff)
                {
                    minDiff = diff;
                    index = mid;
                }

                // An exact match returns at once. Otherwise the best index seen along the search
                // path is kept.
                if (A[mid] == x) return mid;
                if (A[mid] < x)
                    low = mid + 1;
                else
                    high = mid - 1;
            }

            return index;
        }

        /// <summary>
        /// Calculates the displacement value that is recommended to consistently adjust torque to within some specificed range 
        /// each frequency. This function will make the adjustment and decide if the torque is too close or slightly too much, 
        /// by using the autoStrainAdjustPercentage
        /// </summary>
        /// <param name="autoStrainAdjust">Percontage (0-50) that displacement should be adjusted</param>
        /// <param name="minTorque">Minimum torque</param>
        /// <param name="maxTorque">Maximum torque</param>
        /// <param name="maxDisplacement">Maximum diplacement</param>
        /// <param name="minDisplacement">Minimum diplacement</param>
        /// <param name="torque">Torque</param>
        /// <param name="displacement">Displacement</param>
        public static double GetAdjustedDisplacement(double autoStrainAdjust, double minTorque, double maxTorque,
            double maxDisplacement, double minDisplacement, double torque, double displacement)
        {
            // Returns a new displacement that pulls |torque| back inside [minTorque, maxTorque],
            // limited to one step of autoStrainAdjust percent. Example: with 10 and torque at half
            // of minTorque, the factor is 2. It is capped at 1.1, so the displacement grows by
            // 10%.
            if (double.IsNaN(torque))
            {
                return displacement; // unable to adjust
            }

            // Sign is ignored, so only the torque magnitude is compared with the limits.
            torque = Math.Abs(torque);
            var factor = autoStrainAdjust / 100 + 1; // adjustment percentage               
            if (DoubleRange.ValueLessThanOrEqual(torque, minTorque))
            {
                // A torque of zero gives an infinite factor here. The percentage cap or
                // maxDisplacement then bounds the result.
                var displaceFactor = minTorque / torque;

                //  if autoInfo.AutoStrainAdjust value is being used, see if we are just a bit off, so don't overcorrect if we don't have to,
                if (!DoubleRange.AreValuesEqual(displacement, maxDisplacement) && displaceFactor >= factor)
                {
                    displaceFactor = factor;
                }

                return Math.Min(displaceFactor * displacement, maxDisplacement);
            }
            else if (DoubleRange.ValueGreaterThanOrEqual(torque, maxTorque))
            {
                // Reducing uses the reciprocal of the step. For 10%, the factor is 1/1.1 ≈ 0.909,
                // so a large overshoot shrinks the displacement by at most about 9% per call.
                factor = 1 / factor;
                var displaceFactor = maxTorque / torque;
                if (!DoubleRange.AreValuesEqual(displacement, minDisplacement) && displaceFactor < factor)
                {
                    displaceFactor = factor;
                }

                return Math.Max(displaceFactor * displacement, minDisplacement);
            }
            else
            {
                return displacement;
            }
        }
    }
}
