using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
	/// <summary>
	/// Calculates the steady-state values and determines when equilibrium has been met.
	/// </summary>
	internal class CreepSteadyState : SteadyState
	{
		#region Constructor

		/// <summary>Constructor.</summary>
		/// <param name="percentTolerance">The tolerance, expressed as a %, using strain for steady-state.</param>
        /// <param name="consecutiveWithin">The number of consecutive samples that must be within tolerance before equilibrium is declared.</param>
        /// <param name="results">The Results matrix</param>
        /// <param name="isRecoveryStep">True if beginning the recovery period, false otherwise.</param>
		public CreepSteadyState(double percentTolerance, int consecutiveWithin, ResultsMatrix results, bool isRecoveryStep)
			: base(percentTolerance, consecutiveWithin)
		{
			Results = results;
            IsRecoveryStep = isRecoveryStep;
		}
		#endregion

        public bool IsRecoveryStep { get; private set; }

		/// <summary>The Results object.</summary>
		protected ResultsMatrix Results { get; private set; }

		/// <summary>Returns true if any data was collected, or false otherwise.</summary>
		protected override bool AnyData
		{
			get { return (Results.PointCount > 0); }
		}

		/// <summary>Calculates the mean between the last two sampling intervals.</summary>
		protected override void CalculateMean()
		{
			// Reads the newest point only, so each call feeds one sample, the last row of Results,
			// into the line fit. AnyData has already checked that PointCount is above zero.
			double displacement = Results.GetDouble(VariableConstants.Displacement, Results.PointCount - 1);
            // During recovery the raw displacement is the value compared between periods. Outside
            // recovery the comparison uses the slope of displacement against time.
            if (IsRecoveryStep)
            {
                Mean = displacement;
            }
            else
            {
                LineFit.AddPoint(Results.GetDouble(VariableConstants.ZoneTimeSeconds, Results.PointCount - 1), displacement);
                // The slope comes from the rolling fit of every point added so far, so it drifts
                // toward zero as the creep rate levels off.
                Mean = LineFit.Slope;
            }                
		}
	}
}
