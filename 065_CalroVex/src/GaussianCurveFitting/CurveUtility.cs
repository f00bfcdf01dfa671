/*
 * Numeric helpers for locating peaks in sampled curves and for generating Gaussian and skewed
 * Gaussian curves. FindPeaks2ndDerivative finds peaks from sign changes in stepped slopes, and
 * FindGaussianCurveWidthByHalfHeight walks outward from a peak to a threshold. The Create methods
 * evaluate the same skewed Gaussian formula for single x values or for lists, optionally over a
 * flat or sloped baseline. The methods keep no state, and none of them changes its input lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GaussianCurveFitting
{
    public static class CurveUtility
    {
        /// <summary>
        /// Gets list of peaks identified by calculting 2nd derivative of y/x
        /// </summary>
        public static (List<int> PeakIndices, List<double> Derivatives, List<double> SecondDerivatives) FindPeaks2ndDerivative(List<double> yValues, List<double> xValues, int stepSize)
        {
            List<int> peaks = new List<int>();
            List<(double slope, double chageOfX, double secondDerivative)> derivativeResults = new List<(double, double, double)>();

            double previousDerivative = 0;
            // Slopes are taken between samples stepSize apart, and the loop bound keeps i +
            // stepSize in range. xValues must be at least as long as yValues, and stepSize must be
            // positive for i to advance. Equal x values give infinite or NaN slopes.
            for (int i = 0; i < yValues.Count - stepSize; i += stepSize)
            {
                var firstX = xValues[i];
                var firstY = yValues[i];
                var secondX = xValues[i + stepSize];
                var secondY = yValues[i + stepSize];
                var xChange = secondX - firstX;
                var yChange = secondY - firstY;
                var derivative = yChange / xChange;
                // The first second derivative is measured against a previous slope of 0.
                var secondDerivative = (derivative - previousDerivative) / xChange;

                derivativeResults.Add((derivative, xChange, secondDerivative));
                previousDerivative = derivative;
            }

            // extract 2nd derivative list
            var derivatives = derivativeResults.Select(x => x.secondDerivative).ToList<double>();
            // Despite its name, this list holds the first derivatives (slopes), while derivatives
            // above holds the second derivatives. They are returned in swapped order, so the tuple
            // names match their contents.
            var secondDerivatives = derivativeResults.Select(x => x.slope).ToList<double>();
            previousDerivative = 0;
            // A peak is a positive slope followed directly by a negative one, and the reported
            // index is the first sample of the falling segment. For x = 0..4, y = 0,2,4,2,0 and
            // stepSize 2, the slopes are 2 and -2, so index 1 * 2 = 2 (y = 4) is returned. A zero
            // slope between the two hides the peak, and segment 0 can never qualify.
            for (int i = 0; i < secondDerivatives.Count; i++)
            {
                var currentDerivative = secondDerivatives[i];
                if (previousDerivative > 0 && currentDerivative < 0)
                {
                    peaks.Add(i * stepSize);
                }
                previousDerivative = currentDerivative;
            }
            return (peaks, secondDerivatives, derivatives);
        }

        /// <summary>
        /// Walks left from peakIndex down to index 1 and right from peakIndex to the end. Each walk
        /// stops at the first sample at or above height2 when walkUp is true, or at or below it
        /// otherwise. Both walks check peakIndex itself, and a side with no match returns 0. For y
        /// = 0,1,4,1,0 with peak 2, height2 2 and walkUp false, the result is (1, 3).
        /// </summary>
        public static (int StartIndex, int EndIndex) FindGaussianCurveWidthByHalfHeight(List<double> yValues, int peakIndex, double height2, bool walkUp)
        {
            int startIndex = 0;
            for (int i = peakIndex; i > 0; i--)
            {
                if (walkUp)
                {
                    if (yValues[i] >= height2)
                    {
                        startIndex = i;
                        break;
                    }
                }
                else
                {
                    if (yValues[i] <= height2)
                    {
                        startIndex = i;
                        break;
                    }
                }
            }
            int endIndex = 0;
            for (int i = peakIndex; i < yValues.Count; i++)
            {
                if (walkUp)
                {
                    if (yValues[i] >= height2)
                    {
                        endIndex = i;
                        break;
                    }
                }
                else
                {
                    if (yValues[i] <= height2)
                    {
                        endIndex = i;
                        break;
                    }
                }
            }
            return (startIndex, endIndex);
        }

        /// <summary>
        /// Each y is baselineY + amplitude * exp(-0.5 * (d / (width + skew * d))²), where d = x -
        /// centerX; a positive skew widens the right side. With amplitude 1, width 1 and skew 0.5,
        /// d = 1 gives about 0.80 and d = -1 about 0.14.
        /// </summary>
        public static List<double> CreateSkewedGaussianCurve(List<double> xValues, double baselineY, double amplitude, double centerX, double width, double skew)
        {
            List<double> yValues = new List<double>();

            for (int i = 0; i < xValues.Count; i++)
            {
                var x = xValues[i];
                double difference = x - centerX;
                double power = Math.Pow(difference / (width + skew * difference), 2);
                var yValue = baselineY + (amplitude * Math.Exp(-0.5 * power));
                yValues.Add((double)yValue);
            }
            return yValues;
        }

        public static double CreateSkewedGaussianCurveFromX(double baselineY, double amplitude, double centerX, double width, double skew, double x)
        {
            double difference = x - centerX;
            double power = Math.Pow(difference / (width + skew * difference), 2);
            var yValue = baselineY + (amplitude * Math.Exp(-0.5 * power));
            return (double)yValue;
        }


        public static double CreateGaussianCurveFromX(double baselineY, double amplitude, double centerX, double width, double x)
        {
            double difference = x - centerX;
            // The zero skew term leaves the denominator equal to width, which gives a plain
            // Gaussian.
            double power = Math.Pow(difference / (width + 0 * difference), 2);
            var yValue = baselineY + (amplitude * Math.Exp(-0.5 * power));
            return (double)yValue;
        }

        public static double CreateGaussianCurveFromX(double amplitude, double centerX, double width, double x)
        {
            double difference = x - centerX;
            double power = Math.Pow(difference / (width + 0 * difference), 2);
            var yValue =  (amplitude * Math.Exp(-0.5 * power));
            return (double)yValue;
        }

        public static double CreateSkewedGaussianCurveFromX(double amplitude, double centerX, double width, double skew, double x)
        {
            double difference = x - centerX;
            double power = Math.Pow(difference / (width + skew * difference), 2);
            var yValue = amplitude * Math.Exp(-0.5 * power);
            return (double)yValue;
        }

        /// <summary>
        /// Returns a shifted copy and leaves the input list unchanged.
        /// </summary>
        public static List<double> TranslateY(List<double> values, double translationValue)
        {
            List<double> translated = new List<double>();
            for (int i = 0; i < values.Count; i++)
            {
                translated.Add(values[i] + translationValue);
            }
            return translated;
        }

        public static double GetYFromSlope(double slope, double xChange)
        {
            return slope * xChange;
        }

        /// <summary>
        /// The baseline grows by slope times each x step, so it equals startY + slope * (x - first
        /// x). For x = 0,1,2 with slope 2 and startY 1, the baselines are 1, 3 and 5 before the
        /// peak term is added. First throws InvalidOperationException on an empty list.
        /// </summary>
        public static List<double> CreateSlopedSkewedGaussianCurve(List<double> xValues, double slope, double startY, double amplitude, double centerX, double width, double skew)
        {
            List<double> yValues = new List<double>();
            double lastY = startY;
            double lastX = xValues.First();
            for (int i = 0; i < xValues.Count; i++)
            {
                var x = xValues[i];

                double difference = x - centerX;
                double lastDifference = x - lastX;
                lastY = lastY + (slope * lastDifference);
                double power = Math.Pow(difference / (width + skew * difference), 2);
                var yValue = lastY + (amplitude * Math.Exp(-0.5 * power));
                yValues.Add((double)yValue);
                lastX = x;
            }
            return yValues;
        }

        /// <summary>
        /// The order of the two points does not matter; equal x values give an infinite or NaN
        /// slope.
        /// </summary>
        public static double ComputeSlope(double x1, double y1, double x2, double y2)
        {
            var slope = (y1 - y2) / (x1 - x2);
            return slope;
        }
    }
}
