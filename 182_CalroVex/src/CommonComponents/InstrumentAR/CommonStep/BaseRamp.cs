/*
 * Computes point counts and point values for linear and logarithmic ramps between a start and an
 * end value. The static helpers convert between a total point count and points per decade, derive
 * a count from a step increment, and give the value at a zero-based point index. Log ramps are
 * laid out over whole decades and clamped at the end value. Instances hold a procedure step and
 * point counts checked against a minimum.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    internal class BaseRamp
    {
        private int _pointCount;
        private int _fullPointCount;
        /// <summary>
        /// Digits kept when rounding a log10 span, so floating-point noise such as a span a hair
        /// above 2.0 is not ceiled up to 3 decades.
        /// </summary>
        private const int RoundDigitsForLogRamp = 15;

        protected BaseRamp(ProcedureStep step)
        {
            this.Step = step;
        }

        protected BaseRamp()
        {
        }

        public ProcedureStep Step { get; private set; }
        public ArInstrument Instrument { get { return this.Step.Instrument; } }

        /// <summary>
        /// Both counts are passed to CheckParameter.ForMinimum with a minimum of 1 before the field
        /// is written.
        /// </summary>
        public int PointCount
        {
            get { return this._pointCount; }
            set
            {
                CheckParameter.ForMinimum(value, 1, null);
                this._pointCount = value;
            }
        }

        public int FullPointCount
        {
            get { return this._fullPointCount; }
            set
            {
                CheckParameter.ForMinimum(value, 1, null);
                this._fullPointCount = value;
            }
        }

        /// <summary>
        /// Converts a points-per-decade density into a total point count. Start and end are ordered
        /// first and the log10 span is rounded. With FullDecade.Yes the span is ceiled to whole
        /// decades before multiplying; otherwise the product itself is ceiled. One is added for the
        /// starting point, and the result is at least 2. For 1 to 50 at 10 per decade the span is
        /// 1.699, so full decades gives 2*10+1 = 21, otherwise ceil(16.99)+1 = 18.
        /// </summary>
        public static int PointCountFromPointsPerDecade(int numberOfPointsPerDecade, double startValue, double endValue, FullDecade useFullDecades)
        {
            double numberOfPoints;
            if (startValue > endValue)
            {
                double swap = startValue;
                startValue = endValue;
                endValue = swap;
            }

            double logEnd = Math.Log10(endValue);
            double logStart = Math.Log10(startValue);
            double logRange = Math.Round(Math.Abs(logEnd - logStart), BaseRamp.RoundDigitsForLogRamp);

            if (useFullDecades == FullDecade.Yes)
            {
                numberOfPoints = (Math.Ceiling(logRange) * numberOfPointsPerDecade) + 1;
            }
            else
            {
                numberOfPoints = Math.Ceiling(logRange * numberOfPointsPerDecade) + 1;
            }

            if (numberOfPoints < 2)
            {
                numberOfPoints = 2;
            }

            return (int)numberOfPoints;
        }

        public static int PointsPerDecadeFromPointCount(int numberOfPoints, double startValue, double endValue)
        {
            // Intervals, not points, span the range: 21 points over 1..100 give 20 / 2 = 10 per
            // decade. The result is truncated and raised to at least 1.
            numberOfPoints--;
            double ppd = numberOfPoints / Math.Abs(Math.Log10(endValue) - Math.Log10(startValue));

            if (ppd < 1)
            {
                ppd = 1;
            }

            return (int)ppd;
        }

        public static int CountFromIncrement(double startValue, double endValue, double increment)
        {
            // A zero or NaN increment cannot divide the range, so the two-point minimum is
            // returned.
            if (DoubleRange.IsValueZero(increment) || double.IsNaN(increment))
            {
                return 2;
            }

            // The increment's sign is ignored through Abs: 0 to 10 by 3 gives 3.33, ceiled to 4
            // steps, so 5 points.
            double points = ((endValue - startValue) / increment);

            return (int)Math.Ceiling(Math.Abs(points)) + 1;
        }

        /// <summary>
        /// Gives the value at zero-based pointNumber. Linear ramps interpolate directly, so 0 to 10
        /// at point 2 of 5 gives 5. A log ramp with both ends negative is mirrored through positive
        /// values only when allowReverseLogRamp is set, and is NaN otherwise.
        /// </summary>
        public static double CalculateRampValue(bool isLogRamp, double startValue, double endValue, int pointNumber, int pointCount, bool allowReverseLogRamp = false)
        {
            double value;

            if (1 == pointCount)
            {
                value = startValue;
            }
            else if (!isLogRamp)
            {
                value = startValue + ((endValue - startValue) * (pointNumber / (pointCount - 1.0)));
            }
            else
            {
                if (DoubleRange.ValueLessThan(startValue, 0.0) && DoubleRange.ValueLessThan(endValue, 0.0))
                {
                    if (allowReverseLogRamp)
                    {
                        value = -CalculateLogRampValue(Math.Abs(startValue), Math.Abs(endValue), pointNumber, pointCount);
                    }
                    else
                    {
                        value = double.NaN;
                    }
                }
                else
                {
                    value = CalculateLogRampValue(startValue, endValue, pointNumber, pointCount);
                }
            }

            return value;
        }

        public static double CalculateLogRampValue(double startValue, double endValue, int pointNumber, int pointCount)
        {
            double value;

            if (1 == pointCount)
            {
                value = startValue;
            }
            else
            {
                double logStart = Math.Log10(startValue);
                double logEnd = Math.Log10(endValue);
                // The span is ceiled to whole decades, so points advance by decade fractions and
                // any overshoot is clamped. 1 to 50 with 5 points gives 1, 3.16, 10, 31.6, then
                // 100 clamped to 50.
                double logWidth = Math.Ceiling(Math.Round(Math.Abs(logEnd - logStart), BaseRamp.RoundDigitsForLogRamp));

                if (startValue < endValue)
                {
                    value = Math.Pow(10, logStart + (logWidth * (pointNumber / (pointCount - 1.0))));
                    if (value > endValue)
                    {
                        value = endValue;
                    }
                }
                else
                {
                    value = Math.Pow(10, logStart - (logWidth * (pointNumber / (pointCount - 1.0))));
                    if (value < endValue)
                    {
                        value = endValue;
                    }
                }
            }

            return value;
        }
    }
}
