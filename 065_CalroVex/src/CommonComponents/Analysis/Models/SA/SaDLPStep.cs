/*
 * Fits a cubic in z = ln(-ln(aw)) to weight change on water-sorption data, with b0 to b3 as the
 * coefficient slots. Initialization drops points below a tiny RH, and DoAnalysis locks the
 * high-order terms when too few points exist. GenerateTheoreticalCurve evaluates the cubic.
 */
using System;
using CalroVex.Common.LightListView;

namespace CalroVex.CommonComponents.Analysis.Models.SA
{
	public class SaDLPStep : SaSorptionAnalysisStepBase
	{
		protected override int CommonOutputParamIndexShift
		{
			get { return 0 + 2; }
		}

		private double _toAwFactor = 1.0;


		// ******************** default parameter indices ********************

		// outputs

		public const int b0 = 0;
		public const int b1 = 1;
		public const int b2 = 2;
		public const int b3 = 3;


		// ******************** model step ********************

		public SaDLPStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
			// Water's molar mass in g/mol.
			MolecularWeight = 18.01528;
		}

		protected override bool BespokeInitializationEpilogue()
		{
			bool ret = base.BespokeInitializationEpilogue();
			if (ret)
			{
				var inputMatrix = MatrixInputData.InputData[0];

				// Fit doesn't work when first y value is zero or negative
				// Add a RH threshold to avoid this
				double rhThreshold = RHToX(1e-5);
				inputMatrix.RemoveLessThan(0, rhThreshold);
			}

			return ret;
		}

		protected override void DoAnalysis()
		{
			SetInputParameters();

			var oldFreeState3 = Parameters[b3].InputStatus;
			var oldFreeState2 = Parameters[b2].InputStatus;

			// With three points b3 is fixed at zero, and with two points b2 is fixed at zero too,
			// so the fit never has more free coefficients than points.
			if (matrix.RowCount < 4)
			{

				Parameters[b3].OutputValue = 0.0;
				Parameters[b3].InputStatus = AnalysisCalculatedParameterInputStatus.Locked;
			}

			if (matrix.RowCount < 3)
			{
				Parameters[b2].OutputValue = 0.0;
				Parameters[b2].InputStatus = AnalysisCalculatedParameterInputStatus.Locked;
			}

			base.DoAnalysis();

			// The statuses are restored after the fit, so a later run with more points frees these
			// terms again; their zeroed values remain in the output.
			Parameters[b3].InputStatus = oldFreeState3;
			Parameters[b2].InputStatus = oldFreeState2;
		}

		public override void GenerateTheoreticalCurve()
		{
			int steps = outputMatrix.RowCount;

			double b0 = Parameters[0].OutputValue;
			double b1 = Parameters[1].OutputValue;
			double b2 = Parameters[2].OutputValue;
			double b3 = Parameters[3].OutputValue;

			for (int i = 0; i < steps; i++)
			{

				double rh = XToAw(outputMatrix[i, 0] * _toAwFactor);

				// Example: aw = e^-1 ≈ 0.368 gives -ln(aw) = 1 and z = 0, so the result is b0. Any
				// aw <= 0 or >= 1 has no finite z and yields 0.
				double z = Math.Log(-Math.Log(rh));

				if (double.IsNaN(z) || double.IsInfinity(z))
				{
					outputMatrix[i, 1] = 0.0;
					continue;
				}

				double result = b3 * z * z * z + b2 * z * z + b1 * z + b0;

				outputMatrix[i, 1] = WeightChangePercentToY(result);
			}
		}


	}
}
