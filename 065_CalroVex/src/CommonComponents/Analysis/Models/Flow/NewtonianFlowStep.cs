/*
 * Fits a Newtonian line, stress = viscosity × rate, to rate (column 0) and stress (column 1) data,
 * then recomputes the curve from output column 0.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
	public class NewtonianFlowStep : RheologyWizardStep
	{
		private const int ViscosityIndex = 0;

		protected override bool NegateDataIfNegative
		{
			get { return true; }
		}

		public NewtonianFlowStep(AnalysisModel model, AnalysisStepDefinition definition) 
			: base(model, definition)
		{
		}

		protected override void GuessStartParameters()
		{
			// The slope of the linear fit of column 1 on column 0 is the viscosity guess, and it
			// is written only when that parameter is free.
			var stats = new Statistics(matrix, 0, 1);

			//Formula: eta = tau/gamma
			if (Parameters[ViscosityIndex].IsFree)
				Parameters[ViscosityIndex].OutputValue = stats.Slope;
		}

		public override void GenerateTheoreticalCurve()
		{
			var steps = outputMatrix.RowCount;
			var viscosity = Parameters[ViscosityIndex].OutputValue;
			for (int i = 0; i < steps; i++)
			{
				var rateValue = outputMatrix[i, 0];
				var yieldValue = viscosity * rateValue;
				outputMatrix[i, 1] = yieldValue;
			}
		}
	}
}
