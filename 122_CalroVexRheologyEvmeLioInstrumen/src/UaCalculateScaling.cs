namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    using System;
    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Computes rounded axis ends and a tick interval of 1, 2 or 5 times a power of ten, aiming for
    /// about four major ticks.
    /// </summary>
    internal class UaCalculateScaling
    {
        /// <summary>
        /// Smallest magnitude pu_nonzero lets through; anything closer to zero is clamped to this
        /// value with its sign kept.
        /// </summary>
        private const double Limit = 9.999999682655225e-21; // define minimum value, as 1.0e-20 = 9.999999682655225e-21
        private double _axisMax = 0;
        private double _axisMin = 0;

        public double AxisMin
        {
            get { return _axisMin; }
        }

        public double AxisMax
        {
            get { return _axisMax; }
        }

        public bool MathErrorDetected
        {
            get;
            private set;
        }

        public double MajorTickInterval
        {
            get;
            private set;
        }

        public int TickCount
        {
            get;
            private set;
        }

        /// <summary>
        /// Example: 0..97 gives a first interval of 24.25, a step of 20, ends 0..100, and a
        /// recomputed step of 20 over that range.
        /// </summary>
        public (double, double) AutoscaleNormalAxis(double dataMin, double dataMax)
        {
            // save
            _axisMin = dataMin;
            _axisMax = dataMax;

            // this routine adjusts the ends, so that our range is never too low or high
            MakeValidAxisRange(ref _axisMin, ref _axisMax);

            // TickCount and MajorTickInterval are assigned once the final ends are known.
            double majorTickInterval;
            double range;

            //compute the tick interval
            majorTickInterval = ((_axisMax - _axisMin) / 4.0); // pick a tick interval based on the data range so that the tick mark spacing fits the range of data
            double powerOften;

            // start at 10^(-3) = 0.001 and pick the smallest power of 10 that is greater than the calculated tick interval.  For example, if the current interval is 99, this will be 100; and if the current interval is 100, it will be 1000.
            for (powerOften = 0.001; powerOften <= majorTickInterval; powerOften *= 10)
            {
            }

            // compute the nearest power of 10 to the major tick interval, down, within a range of multiples of 0.5, 0.2, and 0.1 
            if (majorTickInterval / powerOften >= 0.5)
            {
                powerOften *= 0.5; // if data is greater than half, divide power of 10 by 2.0
            }
            else if (majorTickInterval / powerOften >= 0.2)
            {
                powerOften *= 0.2;
            }
            else
            {
                powerOften *= 0.1; // set current data range on major tick interval to power of 10 / 10 
            }

            // set current tick interval to power of 10
            majorTickInterval = powerOften; 

            // Snaps the ends outward to whole multiples of the interval so the axis starts and
            // ends on a tick.
            _axisMin = round_down(_axisMin / majorTickInterval) * majorTickInterval;
            _axisMax = round_up(_axisMax / majorTickInterval) * majorTickInterval;

            // recompute the tick interval from the adjusted ends
            majorTickInterval = CalculateTicks();
            // CalculateTicks has already widened the ends again to multiples of its own step, so
            // this range covers them.
            range = (_axisMax - _axisMin);

            // Fewer than four intervals would leave the axis with too few ticks, so the ends are
            // pushed out evenly to fit four.
            if ((int)(Math.Round(range / majorTickInterval)) < 4)
            {
                // Half of the shortfall goes to each side, keeping the data centred.
                double delta = (4.0 * majorTickInterval - range) / 2.0;
                _axisMin -= delta;
                _axisMax += delta;

                // Re-snaps the widened ends, since adding delta can leave them off the tick grid.
                _axisMin = round_down(_axisMin / majorTickInterval) * majorTickInterval;
                _axisMax = round_up(_axisMax / majorTickInterval) * majorTickInterval;
            }
            MajorTickInterval = majorTickInterval;
            TickCount = (int)Math.Round((_axisMax - _axisMin) / majorTickInterval);
            return (AxisMin, AxisMax);
        }


        // make sure that axis ranges are valid
        private static bool MakeValidAxisRange(ref double min, ref double max)
        {
            // Returns false when the range had to be widened; the caller ignores this result.
            bool validRange = true;

            // make sure requested limits are in proper order
            if (min > max)
            {
                // Swapping first keeps the later width calculation non-negative.
                SwapReal(ref min, ref max);
            }

            // Calculates the center, as an average of axis max and min.  This result will be used a few lines below as the starting point for the possible min and max
            double center = (min + max) / 2.0;

            // calculate the near distance between min and max
            double near = max - min;

            // test/modify the range (near) to make channels visible
            if (near < Math.Abs(center * 0.0001) || near < 0.0001)
            {
                // Widens a span narrower than 0.0001 or than 0.01% of its centre, so a flat signal
                // still gets a visible axis.
                validRange = false;

                // A zero-width span is opened to 5% of the centre on each side, for example 100
                // becomes 95..105.
                if (near.IsZeroish())
                {
                    near = center * 0.05f;
                }
                else
                {
                    // the intent here is to guarantee a reasonable minimum near value
                    near = center * 0.00005f;
                }

                // The centre can be negative, so the half-width is taken as an absolute value.
                near = Math.Abs(near);

                // Floor on the half-width so a range centred on zero still has a nonzero span.
                if (near < 0.0001)
                {
                    near = 0.0001f;
                }

                // The new ends sit symmetrically around the original centre.
                min = center - near;

                max = center + near;
            }
            return validRange;
        }

        private static void SwapReal(ref double min, ref double max)
        {
            var temp = min;
            min = max;
            max = temp;
        }

        private void CalculateEnds(double tick)
        {
            _axisMin = round_down(_axisMin / tick) * tick;
            _axisMax = round_up(_axisMax / tick) * tick;
        }

        /// <summary>
        /// Repeats the interval choice on the current ends, snapping them outward, and returns the
        /// chosen step.
        /// </summary>
        private double CalculateTicks()
        {
            double tick = (_axisMax - _axisMin) / 4;
            double power = 0.001;

            // Stops at the first power of ten above the quarter range, starting from 0.001, so
            // ranges below 0.004 all end up at this floor.
            for (; power <= tick; power *= 10)
            {
            }

            // Steps down to 0.5, 0.2 or 0.1 of that power so the interval is the largest tidy step
            // below a quarter of the range.
            if (tick / power >= 0.5)
            {
                power = power * 0.5;
            }
            else if (tick / power >= 0.2)
            {
                power = power * 0.2;
            }
            else
            {
                power = power * 0.1;
            }

            _axisMin = round_down(_axisMin / power) * power;
            _axisMax = round_up(_axisMax / power) * power;
            return power;
        }

        /// <summary>
        /// Truncation moves toward zero, so negatives are shifted down first; for example -2.3
        /// becomes -3 while -2 stays -2.
        /// </summary>
        private static int round_down(double num)
        {
            if (num < 0)
            {
                num -= 0.9999;
            }

            return (int)Math.Truncate(num);
        }

        /// <summary>
        /// Adds just under one before truncating so a positive fraction rounds up while a whole
        /// number stays as it is; for example 2.1 becomes 3.
        /// </summary>
        private static int round_up(double num)
        {
            if (num > 0)
            {
                return (int)Math.Truncate(num + 0.99999);
            }

            return (int)Math.Truncate(num);
        }

        private double pu_nonzero(double value)
        {
            double returnValue;

            if (Math.Abs(value) > Limit)
            {
                returnValue = value;
            }
            else
            {
                if (value < 0)
                {
                    returnValue = -(Limit);
                }
                else
                {
                    returnValue = Limit;
                }

                MathErrorDetected = true;
            }

            return returnValue;
        }
    }
}
