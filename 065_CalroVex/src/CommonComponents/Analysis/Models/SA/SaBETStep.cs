/*
 * Performs a BET fit on sorption data. DoAnalysis converts x to water activity and the weight
 * change into the linear BET ordinate, fits a line, and derives surface concentration, C, net heat
 * of adsorption and surface area into output slots 0 to 3. It then checks the point count, the
 * monotonic order of the data and the sign of C, adding warnings rather than failing.
 * GenerateTheoreticalCurve maps the stored concentration and C back to a weight-change curve, and
 * SetDefaultAnalysisRange places the initial cursors.
 */
using System;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.Common.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LightListView;

namespace CalroVex.CommonComponents.Analysis.Models.SA
{
	public class SaBETStep : SaLangmuirStep
	{
		public const int SaNetHeatOfAdsorptionIndex = 2;

		/// <summary>
		/// Surface area comes after the three BET outputs in slots 0, 1 and 2.
		/// </summary>
		public override int SurfaceAreaIndex
		{
			get { return 0 + 3; }
		}

		protected override int CommonOutputParamIndexShift
		{
			get { return 4 + 2; } // 2 = 'Surface Area' and 'Net Heat of Adsorption'
		}

		double _defaultRHStart = 1e-5;
		double _defaultRHEnd = 36;


		/// <summary>
		/// BET method Converter class
		/// </summary>
		public SaBETStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		/// <summary>
		/// The default range is 1e-5-36% RH (the DLP step's threshold, so a 0% RH point, whose zero
		/// weight change gives 0/0 in the fit, is left out), clipped to the data's x span.
		/// </summary>
		protected override void SetDefaultAnalysisRange()
		{
			var startX = matrix[0, 0];
			var endX = matrix[matrix.RowCount - 1, 0];
			var defaultStartX = RHToX(_defaultRHStart);
			var defaultEndX = RHToX(_defaultRHEnd);

			LimitParameters[0].Value = Math.Max(startX, defaultStartX);
			LimitParameters[1].Value = Math.Min(endX, defaultEndX);
		}

		protected override void DoAnalysis()
		{
			ClearWarnings();
			SetInputParameters();
			var input = MatrixInputData;
			var data = input.InputData[0];
			var wafer = new AnalysisMatrix(data.RowCount, data.ColumnCount);//creates x=Aw, and y =weight fraction values as inputs to BET calc.

			wafer.CopyColumnFrom(0, VectorXToAw(data[0]));
			var RHValues = new TAVector();
			RHValues.CopyFrom(VectorXToRH(data[0]));
			var dmassValues = new TAVector();
			dmassValues.CopyFrom(VectorYToWeightChangePercent(data[1]));
			wafer.CopyColumnFrom(1, RHValues);
			// Column 1 first becomes 100 - RH, then that value times 0.01 × weight change %. This
			// per-row divisor is what ratio holds.
			wafer.MultiplyColumnBy(1, -1);
			wafer.AddToColumn(1, 100);
			wafer.MultiplyColumnBy(1, .01 * dmassValues);  //now wafer = ((100-SSH)/100)*(dm/dm)
			var ratio = wafer[1];
			wafer.CopyColumnFrom(1, RHValues);//now wafer = SSH
			// Column 1 becomes RH divided by ratio: the BET ordinate, regressed against the
			// activity in column 0.
			wafer.DivideColumnBy(1, ratio);

			var stats = new Statistics(wafer, 0, 1);

			double molArea = OutputParameters[OutputAbsorbateAreaIndex].Value;
			double temperature = OutputParameters[OutputTemperatureIndex].Value;
			double MW = MolecularWeight;
			// Slope plus intercept of the BET line is the reciprocal of the monolayer amount, and
			// dividing by MW turns it into moles. Example: slope 9 and intercept 1 give 1/10/MW,
			// and C = 9/1 + 1 = 10.
			double SurfaceConcentration = 1.0 / (stats.Slope + stats.Intercept) / MW; //in Moles
			OutputParameters[OutputAbsorbateMWIndex].Value = MW;//molecular wt. of the absorbate from Method Variables Bindings
			OutputParameters[0].Value = SurfaceConcentration;
			double slopeInterceptRatio = stats.Slope / stats.Intercept;
			const double gasConst = 8.31451;//gas constant J/K mole
			const double avogadroConst = 6.0221e23;
			double cValue = slopeInterceptRatio + 1;
			OutputParameters[1].Value = cValue;
			// Net heat = R × T × ln(C) × 1000. A C of 1 gives zero, and C <= 0 has no real log;
			// that is the case the last warning reports.
			OutputParameters[SaNetHeatOfAdsorptionIndex].Value = gasConst * temperature * Math.Log(cValue) * 1000;
			OutputParameters[SurfaceAreaIndex].Value = avogadroConst * molArea * SurfaceConcentration; // m2/g
			var xInfo = wafer[1];
			AddAdditionalInputZoneData(AnalysisVariableConstants.SaBETSorptionParam, AnalysisVariableConstants.SaBETSorptionParamMarker, xInfo.ToArray(), null, false, 0.0, true);
			UpdateProgressIndicators(CalculateStandardError());

			int numOfData = RHValues.Count;
			// Fewer than three points only adds a warning. The monotonic check and the C check run
			// only when there are at least three points.
			if (numOfData < 3)
			{
				AddWarning(Resource2.SaBetWarningInvalidPointCount);
			}
			else
			{
				double aw = RHValues[0];
				double v = ratio[0];
				// The direction of the first two RH values chooses the test. Rising data must rise
				// in both RH and ratio, and falling data must fall in both. The first row that
				// breaks this adds one warning and ends the scan.
				if (aw < RHValues[1])
				{
					for (int i = 1; i < numOfData; i++)
					{
						double aw1 = RHValues[i];
						double v1 = ratio[i];
						if (aw1 > aw && v1 > v)
						{
							aw = aw1;
							v = v1;
							continue;
						}

						AddWarning(Resource2.SaBetWarningInvalidDataRange);
						break;
					}
				}
				else
				{
					for (int i = 1; i < numOfData; i++)
					{
						double aw1 = RHValues[i];
						double v1 = ratio[i];
						if (aw1 < aw && v1 < v)
						{
							aw = aw1;
							v = v1;
							continue;
						}

						AddWarning(Resource2.SaBetWarningInvalidDataRange);
						break;
					}
				}

				if (cValue <= 0.0)
				{
					AddWarning(Resource2.SaBetWarningNonPositiveParamC);
				}
			}
		}

		public override void GenerateTheoreticalCurve()
		{
			int steps = outputMatrix.RowCount;
			
			double Vm = OutputParameters[0].Value;
			double c = OutputParameters[1].Value;
			double mw = MolecularWeight;
			
			for (int i = 0; i < steps; i++)
			{
				var aw = XToAw(outputMatrix[i, 0]);
				// Inverts the fitted line. With Vm = 1/(slope + intercept)/MW and C =
				// slope/intercept + 1, the BET equation is rebuilt in weight change % and
				// converted back to the y variable.
				outputMatrix[i, 1] = WeightChangePercentToY(100 * Vm * mw * c * aw /((1 - aw)  * (1 + (c - 1) * aw)));
			}
		}


	}

}
