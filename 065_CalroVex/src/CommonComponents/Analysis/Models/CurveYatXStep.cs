/*
 * Reads Y, experiment time and temperature at the X position set by the single cursor.
 * BespokeInitializationEpilogue first widens a two-column X/Y matrix to four columns, filling time
 * and temperature from the input zone. DoAnalysis then takes the row GetXIndex returns for cursor
 * 0 and interpolates all four values to the cursor's exact X using one neighbouring row, writing
 * them to the four output parameters. GenerateTheoreticalCurve plots the result as a single point.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models
{
	public class CurveYatXStep : WizardStepSingleCursor
	{
		protected const int XIndexOutput = 0;
		protected const int YIndexOutput = 1;
		protected const int TimeIndexOutput = 2;
		protected const int TemperatureIndexOutput = 3;

		protected const int TimeColumn = 2;
		protected const int TemperatureColumn = 3;

		public CurveYatXStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition) 
		{
		}

		protected override void DoAnalysis()
		{
			double endPointValue = GetEndPointX(0);

			int index = GetXIndex(0);
			double valueX = matrix[index, 0];
			double valueY = matrix[index, 1];
			double outputValueTime = matrix[index, 2];
			double outputValueTemperature = matrix[index, 3];

			// Interpolation runs only when the row's X differs from the cursor X and a neighbour
			// row exists.
			if (Math.Abs(valueX - endPointValue) > 1e-20 && matrix.RowCount > 1)
			{
				int neighbourIndex;
				// At the first or last row, the only neighbour is used whichever side it lies on.
				// Otherwise the next row is chosen when the cursor X lies between this row and the
				// next, and the previous row in every other case.
				if (index == 0)
				{
					neighbourIndex = index + 1;
				}
				else if (index == matrix.RowCount - 1)
				{
					neighbourIndex = index - 1;
				}
				else
				{
					double prevOrNextValue = matrix[index + 1, 0];
					neighbourIndex = (((valueX <= endPointValue && prevOrNextValue >= endPointValue) || (valueX >= endPointValue && prevOrNextValue <= endPointValue)) ? index + 1 : index - 1);
				}
				double neighbourX = matrix[neighbourIndex, 0];
				if (Math.Abs(neighbourX - valueX) > 1e-20)
				{
					// Example: X of 10 at this row, 12 at the neighbour and a cursor at 11 give
					// diff 0.5. Y, time and temperature each move halfway toward the neighbour's
					// values.
					double diff = (endPointValue - valueX) / (neighbourX - valueX);
					valueX = endPointValue;
					valueY += (matrix[neighbourIndex, 1] - valueY) * diff;
					outputValueTime += (matrix[neighbourIndex, 2] - outputValueTime) * diff;
					outputValueTemperature += (matrix[neighbourIndex, 3] - outputValueTemperature) * diff;
				}
			}

			OutputParameters[0].Value = valueX;
			OutputParameters[1].Value = valueY;
			OutputParameters[2].Value = outputValueTime;
			OutputParameters[3].Value = outputValueTemperature;
		}

		public override void GenerateTheoreticalCurve()
		{
			// The theoretical curve is the single point at the cursor's X and interpolated Y.
			outputMatrix.RowCount = 1;
			outputMatrix[0, 0] = OutputParameters[0].Value;
			outputMatrix[0, 1] = OutputParameters[1].Value;
		}

		protected override bool BespokeInitializationEpilogue()
		{
			bool result = base.BespokeInitializationEpilogue();
			if(result)
			{
				IResultsZone inputZone = MatrixInputData.InputZone;
				if (inputZone != null)
				{
					// Only a bare two-column matrix is widened, so repeated initialization does
					// not add the columns twice.
					if (matrix.ColumnCount == 2)
					{
						matrix.ColumnCount = matrix.ColumnCount + 2;

						for (int pointIndex = 0; pointIndex < matrix.RowCount; pointIndex++)
						{
							// Matrix rows map to input-zone points through InputDataPointNumbers.
							// A variable missing from the zone gives NaN.
							int actualIndex = MatrixInputData.InputDataPointNumbers[0][pointIndex];

							matrix[pointIndex, 2] = inputZone.Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds)
								? inputZone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, actualIndex)
								: Double.NaN;

							matrix[pointIndex, 3] = inputZone.Matrix.ContainsVariable(VariableConstants.Temperature)
								? inputZone.Matrix.GetDouble(VariableConstants.Temperature, actualIndex)
								: Double.NaN;
						}
					}
				}
			}

			return result;
		}
	}
}
