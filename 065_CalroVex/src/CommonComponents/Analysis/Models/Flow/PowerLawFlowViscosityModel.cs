/*
 * Fits y = K·x^n. The model only creates its step. The step seeds K (parameter 0) and n (parameter
 * 1) from a straight-line fit through a sorted, log10-transformed copy of the data, then draws the
 * theoretical curve from the fitted values. Both methods depend on that parameter order.
 */
using System;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
	public class PowerLawFlowViscosityModel : AnalysisModel
	{
		public PowerLawFlowViscosityModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new PowerLawFlowViscosityStep(this, stepDefinition);
		}
	}

	public class PowerLawFlowViscosityStep : RheologyWizardStep
	{
		private const int ViscosityIndex = 0;
		private const int RateIndexIndex = 1;

		protected override bool NegateDataIfNegative
		{
			get
            {
				return (true);
            }
		}

		protected override bool NegateJustXWhenNegating
		{
			get
            {
				return (true);
            }
		}

		public PowerLawFlowViscosityStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		/// <summary>
		/// Sorting and taking logs happen on a copy, so the working matrix is left untouched. The
		/// reported Slope becomes n and 10^Intercept becomes K, and only parameters marked free are
		/// overwritten.
		/// </summary>
		protected override void GuessStartParameters()
		{
			TAMatrix copy = new TAMatrix();
			copy.CopyFrom(matrix);
			copy.Sort(0);
			copy.Log10Columns();

			Statistics theStatistics = new Statistics(copy, 0, 1);

			if (Parameters[0].IsFree) Parameters[0].OutputValue = Math.Pow(10, theStatistics.Intercept);
			if (Parameters[1].IsFree) Parameters[1].OutputValue = theStatistics.Slope;
		}

		/// <summary>
		/// Works in log space, where log10 y = log10 K + n·log10 x. For example, K = 2, n = 0.5 and
		/// x = 100 give 0.301 + 1 = 1.301, so y ≈ 20. An x of 0 or below makes Math.Log10 return
		/// -Infinity or NaN.
		/// </summary>
		public override void GenerateTheoreticalCurve()
		{
			int points = outputMatrix.RowCount;
			double K = Math.Log10(Parameters[ViscosityIndex].OutputValue);
			double n = Parameters[RateIndexIndex].OutputValue;

			for (int i = 0; i < points; ++i)
			{
				double shearRate = Math.Log10(outputMatrix[i, 0]);
				double dSshr = K + shearRate * n;
				outputMatrix[i, 1] = Math.Pow(10, dSshr);
			}
		}
	}
}
