using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
	/// <summary>
	/// A class that calculates and keeps track of the steady-state values.
	/// </summary>
	internal abstract class SteadyState
	{
		#region Constructor

		/// <summary>Constructor.</summary>
		/// <param name="percentTolerance">The tolerance, expressed as a %.</param>
		/// <param name="consecutiveWithin">The number of consecutive samples that must be within tolerance before equilibrium is declared.</param>
		protected SteadyState(double percentTolerance, int consecutiveWithin)
		{
			PercentTolerance = percentTolerance;
			ConsecutiveWithinRequired = consecutiveWithin;
            // Starting at -1 makes the first TestEquilibrium call only reset the count to 0,
            // without comparing. That first PercentChange has no earlier mean behind it.
            ConsecutiveWithinCount = -1;
            FirstSamplePeriod = true;
			LineFit = new RollingStraightLineFit();
		}
        #endregion

        #region Properties

		/// <summary>The average of the current sampling period.</summary>
		public double Mean { get; protected set; }

		/// <summary>The average of the previous sampling period.</summary>
		public double LastMean { get; protected set; }

		/// <summary>The percent change between the two sampling periods.</summary>
		public double PercentChange { get; protected set; }

		/// <summary>The tolerance, expressed as a %.</summary>
		public double PercentTolerance { get; set; }

		/// <summary>The number of consecutive samples that must be within tolerance before equilibrium is declared.</summary>
		public int ConsecutiveWithinRequired { get; set; }

        /// <summary>The count of consecutive samples that were within tolerance.</summary>
        public int ConsecutiveWithinCount { get; protected set; }

        /// <summary>True if this is the first sampling period.</summary>
        public bool FirstSamplePeriod { get; set; }
        
        /// <summary>Class that calculates a rolling line fit.</summary>
		protected RollingStraightLineFit LineFit { get; private set; }
        #endregion

        #region Public Methods

        /// <summary>Method that calculates the %change, based on the previous calculation.</summary>
        public void Calculate()
        {
            if (AnyData)
            {
                // CalculateMean runs before the FirstSamplePeriod check, so the line fit keeps
                // gaining points even while no percent change is worked out.
                CalculateMean();
                if (!FirstSamplePeriod)
                {
                    // A zero previous mean would make the ratio divide by zero. A huge change is
                    // used in its place so the sample always counts as out of tolerance.
                    if (DoubleRange.IsValueZero(LastMean))
                    {
                        // Divide by zero
                        PercentChange = 1.0E35;
                    }
                    else
                    {
                        // Example: LastMean 2.0 and Mean 1.9 give |(0.1 / 2.0) * 100| = 5 percent.
                        PercentChange = Math.Abs(((LastMean - Mean) / LastMean) * 100.0);
                    }
                }
            }
        }
		/// <summary>
		/// Tests whether steady state has been achieved.
		/// </summary>
		/// <returns>True if steady-state has been achieved, false otherwise.</returns>
		public bool TestEquilibrium()
		{
			bool result = false;

			// A negative count means no earlier mean exists yet. This first pass only arms the
			// counter.
			if (ConsecutiveWithinCount >= 0)
			{
				if (Math.Abs(PercentChange) <= PercentTolerance)
				{
					// A single sample out of tolerance resets the count, so equilibrium needs
					// ConsecutiveWithinRequired passes in a row. For example, with 3 required, the
					// sequence in, in, out, in starts counting again after the out.
					ConsecutiveWithinCount++;
					if (ConsecutiveWithinCount >= ConsecutiveWithinRequired)
						result = true;
				}
				else
					ConsecutiveWithinCount = 0;
			}
			else
				ConsecutiveWithinCount = 0;

			// LastMean is updated here and not in Calculate, so Calculate must run before
			// TestEquilibrium on each sample.
			LastMean = Mean;
			return result;
		}
		#endregion

		#region Protected Methods

        /// <summary>Returns true if any data was collected, or false otherwise.</summary>
        protected abstract bool AnyData { get; }
        /// <summary>Calculates the mean between the last two samples.</summary>
		protected abstract void CalculateMean();
		#endregion
	}
}
