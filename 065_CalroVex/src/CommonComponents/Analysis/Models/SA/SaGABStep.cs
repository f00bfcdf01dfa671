/*
 * Fits the GAB sorption isotherm, with monolayer Wm, energy constant C and factor k, to
 * water-activity and weight-change data. GuessStartParameters sets defaults and lower bounds, then
 * tries a closed-form estimate from a quadratic fit of activity divided by weight change. After
 * base.DoAnalysis, DoAnalysis turns the fitted Wm into surface area. GenerateTheoreticalCurve
 * evaluates the GAB equation.
 */
using System;

namespace CalroVex.CommonComponents.Analysis.Models.SA
{
	public class SaGABStep : SaSorptionAnalysisStepBase
	{
		protected override int CommonOutputParamIndexShift
		{
			get { return 0 + 3; }
		}

		protected override int MinPointsAllowed
		{
			get { return 3; }
		}


		// ******************** default parameter indices ********************

		// inputs

		public const int wmCalcParamIndex = 0;
		public const int cCalcParamIndex = 1;
		public const int kCalcParamIndex = 2;

		// outputs

		public const int SaOutParamIndex = 0;


		// ******************** model step ********************

		public SaGABStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
			MolecularWeight = 18.01528;
		}

		// Always adjust flag for the solver is overridden to true in this step
		public override bool AlwaysAdjust
		{
			get
			{
				return true;
			}
		}

		protected override void GuessStartParameters()
		{
			// These defaults stay in place whenever the closed-form estimate below is rejected or
			// cannot be computed.
			if (Parameters[cCalcParamIndex].IsFree)
			{
				Parameters[cCalcParamIndex].OutputValue = 10;
			}
			if (Parameters[wmCalcParamIndex].IsFree)
			{
				Parameters[wmCalcParamIndex].OutputValue = 0.5;
			}
			if (Parameters[kCalcParamIndex].IsFree)
			{
				Parameters[kCalcParamIndex].OutputValue = 1;
			}
			// set limits for k for auto analysis conditions 
			if (!Parameters[kCalcParamIndex].MaxSet)
			{
				// Bounds are added only where none were set, so limits set by the user are kept. k
				// is held within 0 to 1, and C and Wm must not go below 0.
				Parameters[kCalcParamIndex].Max = 1;
				Parameters[kCalcParamIndex].MaxSet = true;
			}
			if (!Parameters[kCalcParamIndex].MinSet)
			{
				Parameters[kCalcParamIndex].Min = 0;
				Parameters[kCalcParamIndex].MinSet = true;
			}

			// Auto adjust limits for C and Wm so value doesn't flip to negative side 
			// And so they don't cross optimization limits set using Advanced SCPs dialog

			if (!Parameters[cCalcParamIndex].MinSet)
			{
				Parameters[cCalcParamIndex].Min = 0;
				Parameters[cCalcParamIndex].MinSet = true;
			}
			if (!Parameters[wmCalcParamIndex].MinSet)
			{
				Parameters[wmCalcParamIndex].Min = 0;
				Parameters[wmCalcParamIndex].MinSet = true;
			}
		
			AnalysisMatrixInputData data = this.MatrixInputData;
                AnalysisMatrix inputData = data.InputData[0];

			double mwGuess = MolecularWeight;

			AnalysisMatrix wafer = new AnalysisMatrix(inputData.RowCount, inputData.ColumnCount);
			TAVector xValues = VectorXToAw(inputData[0]);
			TAVector yValues = VectorYToWeightChangePercent(inputData[1]) ;
			wafer.CopyColumnFrom(0, xValues);
			wafer.CopyColumnFrom(1, xValues / yValues); // activity/weight change %

			// Fits activity divided by weight change as a polynomial in activity; only its first
			// three coefficients, a, b and d, are used.
			var c = new Polynomial(wafer, 0, 1, 3);
			double a = c.Coefficients[0]; 
			double b = c.Coefficients[1];
			double d = c.Coefficients[2];

			// Cm is a root of alpha x² + beta x - beta = 0. A negative delta means there is no
			// real root, so the defaults stand and the molecular weight output is not written.
			double alpha = a * d;
			double beta = -4 * a * d + b * b;
			double delta = beta * beta + 4 * alpha * beta;  			
			if(delta >= 0)
			{
				// The minus root is tried first; if it makes Cm, k or Wm negative, the plus root
				// is used instead.
				double Cm = (-beta - Math.Sqrt(delta)) / alpha / 2;
				double k = d * (Cm - 2) / (b * (1 - Cm));
				double Wm = 1 / a / Cm / k / 100 / mwGuess;

				// if negative values then correct Cm
				if (Cm < 0 || k < 0 || Wm < 0)
				{
					Cm = (-beta + Math.Sqrt(delta)) / alpha / 2;
					k = d * (Cm - 2) / (b * (1 - Cm));
					Wm = 1 / a / Cm / k /100/mwGuess;
				} if(Cm > 0 && k > 0 && k <= 1 && Wm >0)
				{
					// These values are written only when Cm > 0, 0 < k <= 1 and Wm > 0, whichever
					// root was chosen.
					if (Parameters[cCalcParamIndex].IsFree)
						Parameters[cCalcParamIndex].OutputValue = Cm;
					if (Parameters[kCalcParamIndex].IsFree)
						Parameters[kCalcParamIndex].OutputValue = k;
					if (Parameters[wmCalcParamIndex].IsFree)
						Parameters[wmCalcParamIndex].OutputValue = Wm;
				}
				OutputParameters[OutputAbsorbateMWIndex].Value = mwGuess; //molecular wt. of the absorbate
			}
		}

		protected override void DoAnalysis()
		{
			base.DoAnalysis();
			SetInputParameters();
			double wmVal = Parameters[wmCalcParamIndex].OutputValue;
			double areaVal = OutputParameters[OutputAbsorbateAreaIndex].Value;
			// Surface area = Wm * Avogadro's number * molecular area, the absorbate's area that
			// SetInputParameters set.
			OutputParameters[SaOutParamIndex].Value = wmVal * 6.0221e23 * areaVal;
		}

		public override void GenerateTheoreticalCurve()
		{
			double cVal = Parameters[cCalcParamIndex].OutputValue;
			double kVal = Parameters[kCalcParamIndex].OutputValue;
			double wmVal = Parameters[wmCalcParamIndex].OutputValue;
			double mw = MolecularWeight;

			for (int i = 0; i < outputMatrix.RowCount; i++)
			{
				var aw = XToAw(outputMatrix[i, 0]);
				// With k = 1 this is the same curve as SaBETStep draws. With k < 1 the factor 1 -
				// k*aw does not reach zero at aw = 1.
				outputMatrix[i, 1] = WeightChangePercentToY(100 * mw * wmVal * cVal * kVal * aw / ((1 - kVal * aw) * (1 + (cVal - 1) * kVal * aw)));
			}
		}

	}
}
