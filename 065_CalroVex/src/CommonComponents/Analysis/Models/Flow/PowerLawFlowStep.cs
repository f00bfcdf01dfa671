/*
 * Fits the power law stress = k × rate^n. Starting values come from a straight line through the
 * log10 of both columns, and the theoretical curve rebuilds column 1 of the output matrix from
 * column 0.
 */
using System;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
	public class PowerLawFlowStep : RheologyWizardStep
	{
		private const int ViscosityIndex = 0;
		private const int RateIndexIndex = 1;

		protected override bool NegateDataIfNegative
		{
			get { return true; }
		}

		public PowerLawFlowStep(AnalysisModel model, AnalysisStepDefinition definition) 
			: base(model, definition)
		{
		}

		protected override void GuessStartParameters()
		{
			var logData = new TAMatrix();
			logData.CopyFrom(matrix);
			// Example: points (1, 3) and (10, 30) become (0, 0.477) and (1, 1.477). That gives
			// slope n = 1 and intercept 0.477, so k = 10^0.477 = 3.
			logData.Log10Columns();
			var stats = new Statistics(logData, 0, 1);

			//Formula: eta = k * gamma^n
			if (Parameters[ViscosityIndex].IsFree)
				Parameters[ViscosityIndex].OutputValue = Math.Pow(10, stats.Intercept);
			if (Parameters[RateIndexIndex].IsFree)
				Parameters[RateIndexIndex].OutputValue = stats.Slope;
		}

		public override void GenerateTheoreticalCurve()
		{
			var steps = outputMatrix.RowCount;
			var viscosity = Parameters[ViscosityIndex].OutputValue;
			var index = Parameters[RateIndexIndex].OutputValue;
			for (int i = 0; i < steps; i++)
			{
				var rateValue = outputMatrix[i, 0];
				var yieldValue = viscosity*Math.Pow(rateValue, index);
				outputMatrix[i, 1] = yieldValue;
			}
		}
	}
}
