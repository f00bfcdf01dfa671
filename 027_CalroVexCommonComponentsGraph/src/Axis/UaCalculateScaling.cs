/*
 * Computes an automatic linear axis scale. From a data span it picks a round major tick step
 * (about 1, 2 or 5 times a power of ten), snaps the axis ends outward to multiples of that step
 * and counts the ticks; callers read the results from the properties after AutoscaleNormalAxis
 * runs. MakeValidAxisRange first widens a span too narrow to divide, CalculateTicks chooses the
 * step and calls CalculateEnds, and padding widens the span evenly when too few ticks result.
 * MathErrorDetected becomes true, and stays true on this instance, once pu_nonzero replaces a
 * near-zero divisor.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Axis {
    internal class UaCalculateScaling {

        #region Members

        /// <summary>
        /// Divisors no larger than this in magnitude are replaced by plus or minus Limit in
        /// pu_nonzero.
        /// </summary>
        private const double Limit = 9.999999682655225e-21;
        private double _offset;
        private double _axisMax;
        private double _axisMin;

        #endregion

        #region Properties

        public bool MathErrorDetected { get; private set; }
        public double MajorTickInterval { get; private set; }

        public double AxisMax {
            get { return _axisMax; }
            private set { _axisMax = value; }
        }

        public double AxisMin {
            get { return _axisMin; }
            private set { _axisMin = value; }
        }

        public int TickCount { get; private set; }

        #endregion

        #region private functions

        /// <summary>
        ///     Automatically scales normal axis using start and end values
        /// </summary>
        /// <param name="isXAxis"></param>
        /// <param name="dataMin"></param>
        /// <param name="dataMax"></param>
        /// <param name="autoScaleNormal"></param>
        /// <param name="minTicks"></param>
        public void AutoscaleNormalAxis(bool isXAxis, double dataMin, double dataMax, bool autoScaleNormal, int minTicks) {
            // Null minTicks = 3 for orthogonal, 4 for default
            if (minTicks == 0) {
                // Zero means unset, so 3 ticks are required when autoScaleNormal is true and 4
                // otherwise.
                minTicks = autoScaleNormal ? 3 : 4;
            }

            AxisMin = dataMin;
            AxisMax = dataMax;

            // A reversed span is swapped and a degenerate one widened first, so CalculateTicks
            // never divides a zero span; for example, 10..10 becomes 9.5..10.5.
            MakeValidAxisRange(ref _axisMin, ref _axisMax);
            // CalculateTicks also snaps AxisMin and AxisMax outward to a multiple of the step it
            // returns.
            var tick = CalculateTicks(isXAxis, minTicks);
            var range = AxisMax - AxisMin;

            // Rounding absorbs floating error in range / tick, which after snapping is close to a
            // whole number.
            TickCount = (int) Math.Round(range / tick);

            // Because && binds tighter than ||, padding applies whenever TickCount is below
            // minTicks + 1, on either axis.
            if (!isXAxis && TickCount < minTicks || TickCount < minTicks + 1) {
                double offset;
                if (isXAxis) {
                    // Half the shortfall is added at each end so the data stays centred. An X axis
                    // aims for minTicks + 1 intervals and other axes for minTicks, and the ends
                    // are then snapped again.
                    offset = ((minTicks + 1) * tick - range) / 2;
                }
                else {
                    offset = ((minTicks * tick) - range) / 2;
                }
                AxisMin = AxisMin - offset;
                AxisMax = AxisMax + offset;
                CalculateEnds(tick);

                range = AxisMax - AxisMin;
                TickCount = (int) Math.Round(range / tick);
            }

            MajorTickInterval = tick;
            _offset = 0.0F;

            // With autoScaleNormal false, the axis ends go back to the data itself, and only the
            // tick phase is kept in _offset.
            if (!autoScaleNormal) {
                double currentMin = AxisMin;
                double currentMax = AxisMax;

                // Steps AxisMin up by whole ticks until the next tick reaches dataMin; for
                // example, AxisMin 0, tick 2 and dataMin 5 stop at 4, giving _offset 4 + 2 - 5 =
                // 1.
                while (AxisMin + MajorTickInterval < dataMin) {
                    AxisMin = AxisMin + MajorTickInterval;
                }

                if (AxisMin >= AxisMax) {
                    _offset = 0.0F;
                }
                else{
                    _offset = AxisMin + MajorTickInterval - dataMin;
                }

                AxisMin = dataMin;
                // The maximum is pushed 0.1% of the data span past dataMax.
                AxisMax = dataMax + (dataMax - dataMin) * 0.001F;

                // If the data span itself is too narrow, the snapped ends and a zero offset are
                // restored instead.
                if (!MakeValidAxisRange(ref _axisMin, ref _axisMax)) {
                    _offset = 0.0F;
                    AxisMin = currentMin;
                    AxisMax = currentMax;
                }
            }
        }

        /// <summary>
        /// This tests to see if the range passed is too narrow and makes it into 
        /// a sensible range. If it already a sensible range it does nothing
        /// </summary>
        /// <param name="min">The min value to test</param>
        /// <param name="max">The max value to test</param>
        /// <returns>true if the values are already a sensible range otherwise false.</returns>
        private static bool MakeValidAxisRange(ref double min, ref double max) {
            double range;
            double mid;
            double newRange;

            var validRange = true;

            if (min > max) {
                SwapReal(ref min, ref max);
            }

            mid = (min + max) / 2.0;
            range = max - min;
            // A span is too narrow when it is below 0.01% of its midpoint's magnitude or below an
            // absolute 0.0001.
            if (range < Math.Abs(mid * 0.0001) || range < 0.0001) {
                validRange = false;

                if (range.IsZeroish()) {
                    // For example, min = max = 10 gives mid 10 and newRange 0.5, so the range
                    // becomes 9.5..10.5; the new half-width is never below 0.0001.
                    newRange = mid * 0.05F; // Just use a small range
                }
                else {
                    // this is the normal condition
                    newRange = mid * 0.00005F;
                }

                newRange = Math.Abs(newRange);
                if (newRange < 0.0001) {
                    newRange = 0.0001F; // minimal range based on possible fastpoint resolution of 1/10000
                }

                min = mid - newRange;
                max = mid + newRange;
            }
            return validRange;
        }

        private static void SwapReal(ref double min, ref double max) {
            var tmp = min;
            min = max;
            max = tmp;
        }

        private void CalculateEnds(double tick) {
                // round_down and round_up act as floor and ceiling of the tick ratio, so the ends
                // only move outward; for example, 1.3 with tick 0.2 becomes 1.4.
                AxisMin = (round_down(AxisMin / tick)) * tick;
                AxisMax = (round_up(AxisMax / tick)) * tick;
        }

        private double CalculateTicks(bool isXAxis, int minTicks) {
            double roughTic;
            if (isXAxis) {
                // X axes divide the span into minTicks + 1 intervals and other axes into minTicks;
                // pu_nonzero guards the divisor.
                roughTic = (AxisMax - AxisMin) / pu_nonzero(minTicks + 1);
            }
            else {
                roughTic = (AxisMax - AxisMin) / pu_nonzero(minTicks);
            }

            var roughTen = 0.001;
            // roughTen becomes the first power of ten above roughTic, starting from 0.001, and is
            // then scaled by 0.5, 0.2 or 0.1. For example, roughTic 1.75 gives 10 with ratio
            // 0.175, so the step is 1; roughTic 0.325 gives 1 with ratio 0.325, so the step is
            // 0.2.
            while (roughTen <= roughTic) {
                    roughTen *= 10;
            }

            if (roughTic / roughTen >= 0.5) {
                roughTen *= 0.5;
            }
            else if (roughTic / roughTen >= 0.2) {
                roughTen *= 0.2;
            }
            else {
                roughTen *= 0.1;
            }

            CalculateEnds(roughTen);
            return roughTen;
        }

        private static int round_down(double num) {
            if (num < 0.0) {
                // Subtracting 0.9999 before truncating toward zero rounds negatives down, so -1.5
                // becomes -2 while -2.0 stays -2.
                num = num - 0.9999;
            }
            return (int)Math.Truncate(num);
        }

        private static int round_up(double num) {
            if (num > 0.0) {
                // Adding 0.99999 rounds positives up, so 6.5 becomes 7 and 7 stays 7; non-positive
                // values are truncated toward zero, which already rounds them up.
                return (int)Math.Truncate(num + 0.99999);
            }
            return (int)Math.Truncate(num);
        }

        private double pu_nonzero(double value) {
            double result;
            if (Math.Abs(value) > Limit) {
                result = value;
            }
            else {
                if (value < 0.0) {
                    result = -Limit;
                }
                else {
                    result = Limit;
                }
                // The substitution is recorded so callers can tell the scale came from a clamped
                // divisor.
                MathErrorDetected = true;
            }
            return result;
        }

        #endregion
    }
}
