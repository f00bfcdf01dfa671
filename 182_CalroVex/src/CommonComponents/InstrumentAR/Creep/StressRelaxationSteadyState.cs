using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
	/// <summary>
	/// Calculates the steady-state values and determines when equilibrium has been met.
	/// </summary>
	internal class StressRelaxationSteadyState : SteadyState
	{
		#region Constructor

		/// <summary>Constructor.</summary>
        /// <param name="percentTolerance">The tolerance, expressed as a %, using strain for steady-state.</param>
        /// <param name="consecutiveWithin">The number of consecutive samples that must be within tolerance before equilibrium is declared.</param>
        /// <param name="results">The Results matrix</param>
		public StressRelaxationSteadyState(double percentTolerance, int consecutiveWithin, ResultsMatrix results)
			: base(percentTolerance, consecutiveWithin)
		{
			Results = results;
		}
        #endregion

		/// <summary>The Results object.</summary>
		protected ResultsMatrix Results { get; private set; }

		/// <summary>Returns true if any data was collected, or false otherwise.</summary>
		protected override bool AnyData
		{
			get { return Results.PointCount > 0; }
		}

		/// <summary>Calculates the mean between the last two sampling intervals.</summary>
		protected override void CalculateMean()
		{
			// Stress relaxation looks at how fast the torque changes. The fitted slope of torque
			// against zone time is treated as the mean.
			double torque = Results.GetDouble(VariableConstants.Torque, Results.PointCount - 1);
			// Only the latest point is added, so Calculate must be called once per new point or
			// samples are skipped in the fit.
			LineFit.AddPoint(Results.GetDouble(VariableConstants.ZoneTimeSeconds, Results.PointCount - 1), torque);
			Mean = LineFit.Slope;
		}
	}
}
