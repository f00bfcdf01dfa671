/*
 * Fits the Herschel-Bulkley law tau = tau0 + eta * gamma^n to rate (column 0) and stress (column
 * 1) data. GuessStartParameters derives starting values from two linear fits on a sorted copy and
 * writes only free parameters. GenerateTheoreticalCurve then rebuilds output column 1 from column
 * 0.
 */
using System;
using System.Linq;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
	public class HerschelBulkleyStep : RheologyWizardStep
	{	
		private const int YieldIndex = 0;
		private const int ViscosityIndex = 1;
		private const int RateIndexIndex = 2;
		
		protected override bool NegateDataIfNegative
		{
			get { return true; }
		}

		public HerschelBulkleyStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		protected override void GuessStartParameters()
		{
			var data = new TAMatrix();
			data.CopyFrom(matrix);
			data.Sort(0);


			// The fourth argument is bounded by Math.Min(5, RowCount), so it never exceeds the
			// rows present. The intercept of this fit, floored at zero, becomes the tau0 guess.
			var stats = new Statistics(data, 0, 1, Math.Min(5, data.RowCount));
			double tauO = Math.Max(stats.Intercept, 0.0);

			data.SubtractFromColumn(1, tauO);
			// Once tau0 is removed, log10(tau - tau0) = log10(eta) + n*log10(gamma) is a straight
			// line. For example, tau - tau0 = 2*gamma^0.5 gives slope 0.5 and intercept 0.301, so
			// eta = 10^0.301 = 2 and n = 0.5.
			data.Log10Columns();
					
			stats = new Statistics(data, 0, 1);

			//Formula: tau = tau0 + eta * gamma^n
			if (Parameters[YieldIndex].IsFree)
				Parameters[YieldIndex].OutputValue = tauO;
			if (Parameters[ViscosityIndex].IsFree)
				Parameters[ViscosityIndex].OutputValue = Math.Pow(10, stats.Intercept);
			if (Parameters[RateIndexIndex].IsFree)
				Parameters[RateIndexIndex].OutputValue = stats.Slope;
		}

		public override void GenerateTheoreticalCurve()
		{
			var steps = outputMatrix.RowCount;
			var yielPar = Parameters[YieldIndex].OutputValue;
			var viscosity = Parameters[ViscosityIndex].OutputValue;
			var index = Parameters[RateIndexIndex].OutputValue;
			for (int i = 0; i < steps; i++)
			{
				var rateValue = outputMatrix[i, 0];
				var yieldValue = yielPar + viscosity * Math.Pow(rateValue, index);
				outputMatrix[i, 1] = yieldValue;
			}
		}
	}
}
