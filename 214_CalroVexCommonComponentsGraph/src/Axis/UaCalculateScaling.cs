/*
 * Chooses a rounded major tick interval and axis range from a data range. AutoscaleNormalAxis
 * first makes the range non-degenerate, then CalculateTicks picks a step of 1, 2 or 5 times a
 * power of ten and snaps the ends to multiples of it, widening the range when too few ticks fit.
 * Without normal autoscaling the range is then set back to the data range with a small top margin,
 * and the gap from the data minimum to the next tick is kept in _offset. Results are read from the
 * properties after the call.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Axis
{
	/// <summary>
	/// UaCalculateScaling determines the number of tick marks
	/// and the size of step for the axes with the two autoscale types:
	/// Linear and Normal.
	/// </summary>
	internal class UaCalculateScaling
	{
        #region Fields
        /// <summary>
        /// Smallest magnitude pu_nonzero lets through as a divisor.
        /// </summary>
        private const double Limit = 1e-20f;

        private double _offset;
        private double _axisMax;
        private double _axisMin;
        #endregion

        #region Properties
        /// <summary>
        /// Set by pu_nonzero when a divisor had to be replaced; nothing in this class clears it.
        /// </summary>
        public bool MathErrorDetected { get; private set; }

        public double MajorTickInterval { get; private set; }

        public double AxisMax
        {
            get { return this._axisMax; }
            private set { this._axisMax = value; }
        }

        public double AxisMin
        {
            get { return this._axisMin; }
            private set { this._axisMin = value; }
        }

        public int TickCount { get; private set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Calculates the axis range, the tick count and the major tick interval
        /// for the given data range.
        /// </summary>
        public void AutoscaleNormalAxis(bool isXAxis, double dataMin, double dataMax, bool autoScaleNormal, int minTicks)
        {
            // Zero selects the default count: 3 with normal autoscaling, 4 otherwise.
            if (minTicks == 0)
            {
                minTicks = autoScaleNormal ? 3 : 4;
            }

            this.AxisMin = dataMin;
            this.AxisMax = dataMax;
            // The validity result is ignored here; a degenerate range is only widened.
            MakeValidAxisRange(ref this._axisMin, ref this._axisMax);

            // For a y axis from 0 to 7 with 4 minimum ticks, the rough tick 1.75 becomes 1, the
            // ends stay 0 and 7, and TickCount is 7.
            double tick = this.CalculateTicks(isXAxis, minTicks);
            double range = this.AxisMax - this.AxisMin;
            this.TickCount = (int)Math.Round(range / tick);

            // When too few ticks fit, the range grows evenly on both sides by half the shortfall
            // against minTicks+1 intervals on x or minTicks on y, then is snapped to tick
            // multiples again.
            if ((!isXAxis && this.TickCount < minTicks) || this.TickCount < minTicks + 1)
            {
                double expansion;
                if (isXAxis)
                {
                    expansion = ((minTicks + 1) * tick - range) / 2.0;
                }
                else
                {
                    expansion = (minTicks * tick - range) / 2.0;
                }

                this.AxisMin -= expansion;
                this.AxisMax += expansion;
                this.CalculateEnds(tick);
                range = this.AxisMax - this.AxisMin;
                this.TickCount = (int)Math.Round(range / tick);
            }

            this.MajorTickInterval = tick;
            this._offset = 0.0;

            if (!autoScaleNormal)
            {
                double previousMin = this.AxisMin;
                double previousMax = this.AxisMax;

                // With data minimum 3, AxisMin 0 and interval 2, AxisMin moves to 2 and the offset
                // becomes 2+2-3 = 1, the distance from dataMin to the first tick above it.
                while (this.AxisMin + this.MajorTickInterval < dataMin)
                {
                    this.AxisMin += this.MajorTickInterval;
                }

                if (this.AxisMin >= this.AxisMax)
                {
                    this._offset = 0.0;
                }
                else
                {
                    this._offset = this.AxisMin + this.MajorTickInterval - dataMin;
                }

                this.AxisMin = dataMin;
                // The top is padded by 0.1% of the data range; if that range is still too narrow,
                // the snapped range and a zero offset are restored.
                this.AxisMax = dataMax + (dataMax - dataMin) * 0.001f;

                if (!MakeValidAxisRange(ref this._axisMin, ref this._axisMax))
                {
                    this._offset = 0.0;
                    this.AxisMin = previousMin;
                    this.AxisMax = previousMax;
                }
            }
        }
        #endregion

        #region Private Methods
        private static bool MakeValidAxisRange(ref double min, ref double max)
        {
            bool isValid = true;

            if (min > max)
            {
                SwapReal(ref min, ref max);
            }

            double center = (min + max) / 2.0;
            double span = max - min;

            // Spans below 0.0001 or below 0.01% of the centre's size count as degenerate; min =
            // max = 10 gives span 0, widened to 5% of the centre, so the range becomes 9.5 to 10.5
            // and false is returned.
            if (span < Math.Abs(center * 0.0001) || span < 0.0001)
            {
                isValid = false;

                if (span.IsZeroish())
                {
                    span = center * 0.05f;
                }
                else
                {
                    span = center * 5e-5f;
                }

                span = Math.Abs(span);
                if (span < 0.0001)
                {
                    // The half-width never drops below 0.0001, which covers a centre of 0.
                    span = 1e-4f;
                }

                min = center - span;
                max = center + span;
            }

            return isValid;
        }

        private static void SwapReal(ref double min, ref double max)
        {
            double temp = min;
            min = max;
            max = temp;
        }

        private void CalculateEnds(double tick)
        {
            this.AxisMin = round_down(this.AxisMin / tick) * tick;
            this.AxisMax = round_up(this.AxisMax / tick) * tick;
        }

        private double CalculateTicks(bool isXAxis, int minTicks)
        {
            double roughTick;
            if (isXAxis)
            {
                roughTick = (this.AxisMax - this.AxisMin) / this.pu_nonzero(minTicks + 1);
            }
            else
            {
                roughTick = (this.AxisMax - this.AxisMin) / this.pu_nonzero(minTicks);
            }

            // Starting at 0.001 and multiplying by 10 finds the first power of ten above
            // roughTick; the ratio then takes half, a fifth or a tenth of it, so the smallest
            // possible tick is 0.0001.
            double tick = 0.001;
            while (tick <= roughTick)
            {
                tick *= 10.0;
            }

            if (roughTick / tick >= 0.5)
            {
                tick *= 0.5;
            }
            else if (roughTick / tick >= 0.2)
            {
                tick *= 0.2;
            }
            else
            {
                tick *= 0.1;
            }

            this.CalculateEnds(tick);
            return tick;
        }

        private static int round_down(double num)
        {
            // Floors by truncation after shifting negatives down, so -1.5 gives -2 while -2.0
            // stays -2.
            if (num < 0.0)
            {
                num -= 0.9999;
            }

            return (int)Math.Truncate(num);
        }

        private static int round_up(double num)
        {
            // Ceils positives by adding just under 1: 1.2 gives 2 and 2.0 stays 2, while values
            // less than 0.00001 above an integer also land on that integer.
            if (num > 0.0)
            {
                return (int)Math.Truncate(num + 0.99999);
            }

            return (int)Math.Truncate(num);
        }

        private double pu_nonzero(double value)
        {
            double result;
            // Magnitudes at or below Limit become plus or minus Limit, zero becoming plus Limit,
            // and set MathErrorDetected.
            if (Math.Abs(value) > Limit)
            {
                result = value;
            }
            else
            {
                result = value < 0.0 ? -Limit : Limit;
                this.MathErrorDetected = true;
            }

            return result;
        }
        #endregion
    }
}
