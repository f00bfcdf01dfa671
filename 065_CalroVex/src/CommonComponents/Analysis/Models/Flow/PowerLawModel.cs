/*
 * Fits the power law y = K·x^n. The model's only job is to hand out a PowerLawStep. That step
 * estimates starting values by regressing the log10 of a sorted copy of the data, where the
 * intercept gives K and the slope gives n. It then fills the output curve's y column from those
 * two parameters. Index 0 must be K and index 1 must be n for the guess and the curve to agree.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;


namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
	public class PowerLawModel: AnalysisModel
	{
		public PowerLawModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new PowerLawStep(this, stepDefinition);
		}
	}

	public class PowerLawStep : RheologyWizardStep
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

		public PowerLawStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		/// <summary>
		/// The regression runs on a sorted, log-transformed copy so the step's own matrix keeps its
		/// values. A parameter that is not free keeps its current value.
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
		/// Each output row already holds an x value, and this loop computes its y. Example: K = 10
		/// and n = 2 at x = 3 give 1 + 2·0.477 = 1.954, and 10^1.954 = 90.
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
