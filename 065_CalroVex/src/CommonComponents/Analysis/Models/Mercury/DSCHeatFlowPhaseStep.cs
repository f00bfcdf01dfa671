/*
 * Turns a modulated-DSC curve into phase-resolved quantities. Initialization decides which matrix
 * columns hold time and temperature. On a fresh, non-deserialized step it also stores sample size
 * and exotherm direction in outputs 0 and 1 and appends column 2 (whichever of time or temperature
 * is missing) and column 3 (reversing heat capacity), both read from the input zone. The analysis
 * subtracts a straight baseline between the cursors to get the phase-corrected signal. It uses
 * that signal as an angle to split heat capacity into in-phase and out-of-phase parts, turns those
 * into heat flows with a temperature-against-time derivative, divides by sample size, and writes
 * every vector back to the input zone.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Mercury
{
	public class DSCHeatFlowPhaseStep : WizardStep
	{
		/// <summary>
		/// These ids name the nine vectors DoAnalysis adds to the input zone.
		/// ReversingHeatCapacityId is the exception: the epilogue reads it from the zone.
		/// </summary>
		private Guid HeatFlowPhaseCorrectedId = new Guid("{A12C39DF-1DDF-4C17-AD55-5D31A2F1E515}");
		private Guid ReversingHeatCapacityId = new Guid("16bd2050-d685-4ecc-9c37-1eb7c0f1e4d6");
		private Guid InPhaseHeatCapacityId = new Guid("{CC86D8C5-B6CB-42FF-9035-D3AD17C45630}");
		private Guid OutOfPhaseHeatCapacityId = new Guid("{3F860E53-D22D-4DD1-BB4D-E960728D5975}");
		private Guid InPhaseHeatFlowId = new Guid("{5D931613-BAC2-4D9A-966C-6C6D9BDA2885}");
		private Guid OutOfPhaseHeatFlowId = new Guid("{A231F4BE-2299-4EE6-894E-816BE20F63E1}");
		private Guid InPhaseHeatCapacityNormalizedId = new Guid("{6877ED40-42F3-4B5F-A84D-53676454E375}");
		private Guid OutOfPhaseHeatCapacityNormalizedId = new Guid("{39125A20-F87C-484D-87C4-879F2743D375}");
		private Guid InPhaseHeatFlowNormalizedId = new Guid("{9B4B6083-4A52-4EDF-B3A6-695300340708}");
		private Guid OutOfPhaseHeatFlowNormalizedId = new Guid("{7D59F5E4-0A59-4D2E-9778-9188A81BE317}");

		private const int ReversingHeatCapacityColumn = 3;

		/// <summary>
		/// Stays -1 until BespokeInitializationEpilogue assigns it, so that method must run before
		/// DoAnalysis indexes the matrix with it.
		/// </summary>
		private int TimeColumn = -1;
		private int TemperatureColumn = -1;

		protected int sampleSizeIndexOutput = 0;
		protected int isExothermDownIndexOutput = 1;

		public DSCHeatFlowPhaseStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		protected override void DoAnalysis()
		{
			int[] xCutoff = GetXIndexRange(0, 1, true);

			if (RangeFound(xCutoff) == true)
			{
				// Time and temperature are copied into a two-column matrix so the derivative step
				// always sees them in the same layout, whichever one is the curve's x. A
				// same-sized copy receives the derivative.
				AnalysisMatrix inputMatrix = new AnalysisMatrix(matrix.RowCount, 2);
				inputMatrix.CopyColumnFrom(0, matrix[TimeColumn]);
				inputMatrix.CopyColumnFrom(1, matrix[TemperatureColumn]);

				AnalysisMatrix der = new AnalysisMatrix();
				der.CopyFrom(inputMatrix);

				AnalysisModel derivative = AnalysisManager.Instance.Create(AnalysisModels.Derivative);

				DerivativeStep derStep = derivative.Step as DerivativeStep;
				derStep.Technique = DerivativeTechnique.LeastSquaresWindow;
				derStep.Type = DerivativeType.Derivative;
				derStep.WindowType = DerivativeAndSmoothingWindowType.X;
				derStep.Window = 6;

				derStep.Go(inputMatrix, der);
				TAVector derivativeVector = der.GetColumn(1);

				// The two cursor end points define the straight baseline that is subtracted from
				// every row.
				double xMin = GetEndPointX(0);
				double yMin = GetEndPointY(0);
				double xMax = GetEndPointX(1);
				double yMax = GetEndPointY(1);
				// All per-row vectors are sized to the matrix, and derivativeVector is read with
				// the same row index.
				int populatedRows = matrix.RowCount;
				double sampleSize = OutputParameters[sampleSizeIndexOutput].Value;
				bool isExothermDown = (OutputParameters[isExothermDownIndexOutput].Value == 1.0);

				TAVector heatFlowPhaseCorrected = new TAVector(populatedRows);
				TAVector inPhaseHeatCapacity = new TAVector(populatedRows);
				TAVector outOfPhaseHeatCapacity = new TAVector(populatedRows);
				TAVector inPhaseHeatFlow = new TAVector(populatedRows);
				TAVector outOfPhaseHeatFlow = new TAVector(populatedRows);
				TAVector inPhaseHeatCapacityNormalized = new TAVector(populatedRows);
				TAVector outOfPhaseHeatCapacityNormalized = new TAVector(populatedRows);
				TAVector inPhaseHeatFlowNormalized = new TAVector(populatedRows);
				TAVector outOfPhaseHeatFlowNormalized = new TAVector(populatedRows);

				for (int row = 0; row < matrix.RowCount; ++row)
				{
					double xValue = matrix[row, 0];
					double yValue = matrix[row, 1];
					// Linear interpolation between the cursors. With xMin = 0, yMin = 1, xMax =
					// 10, yMax = 3 and a row at x = 5, y = 2.5, the baseline is 2 and the output
					// is 0.5. Equal cursor x values produce a division by zero, which in double
					// arithmetic gives Infinity or NaN rather than an exception.
					double currentBaseline = yMin + (xValue - xMin) / (xMax - xMin) * (yMax - yMin);
					double outputValue = yValue - currentBaseline;
					heatFlowPhaseCorrected[row] = outputValue;
					outputMatrix[row, 1] = outputValue;

					double hCap = matrix[row, ReversingHeatCapacityColumn];
					// The corrected value is used as an angle in radians. For example, hCap = 2
					// and 0.5 give 2·cos 0.5 ≈ 1.755 in phase and 2·sin 0.5 ≈ 0.959 out of phase.
					inPhaseHeatCapacity[row] = hCap * Math.Cos(outputValue);
					outOfPhaseHeatCapacity[row] = hCap * Math.Sin(outputValue);

					// The exotherm-down flag is true only when output 1 is exactly 1.0, so any
					// other value flips the out-of-phase sign.
					if (isExothermDown == false)
					{
						outOfPhaseHeatCapacity[row] = -outOfPhaseHeatCapacity[row];
					}

					// Heat flow is the negative of capacity times the derivative value on the same
					// row.
					inPhaseHeatFlow[row] = -inPhaseHeatCapacity[row] * derivativeVector[row];
					outOfPhaseHeatFlow[row] = -outOfPhaseHeatCapacity[row] * derivativeVector[row];

					//normalized values
					inPhaseHeatCapacityNormalized[row] = inPhaseHeatCapacity[row] / sampleSize;
					// A sample size of zero gives Infinity or NaN here, because double division
					// does not throw.
					outOfPhaseHeatCapacityNormalized[row] = outOfPhaseHeatCapacity[row] / sampleSize;
					inPhaseHeatFlowNormalized[row] = inPhaseHeatFlow[row] / sampleSize;
					outOfPhaseHeatFlowNormalized[row] = outOfPhaseHeatFlow[row] / sampleSize;
				}

				// Each vector is stored in the input zone under its id.
				AddVariableAndValuesToInputZone(HeatFlowPhaseCorrectedId, heatFlowPhaseCorrected);
				AddVariableAndValuesToInputZone(InPhaseHeatCapacityId, inPhaseHeatCapacity);
				AddVariableAndValuesToInputZone(OutOfPhaseHeatCapacityId, outOfPhaseHeatCapacity);
				AddVariableAndValuesToInputZone(InPhaseHeatFlowId, inPhaseHeatFlow);
				AddVariableAndValuesToInputZone(OutOfPhaseHeatFlowId, outOfPhaseHeatFlow);
				AddVariableAndValuesToInputZone(InPhaseHeatCapacityNormalizedId, inPhaseHeatCapacityNormalized);
				AddVariableAndValuesToInputZone(OutOfPhaseHeatCapacityNormalizedId, outOfPhaseHeatCapacityNormalized);
				AddVariableAndValuesToInputZone(InPhaseHeatFlowNormalizedId, inPhaseHeatFlowNormalized);
				AddVariableAndValuesToInputZone(OutOfPhaseHeatFlowNormalizedId, outOfPhaseHeatFlowNormalized);

				// add the two additional normalized output variables for the general step GetEasyViewData chart lines
				AddAdditionalNonDataVariables(new List<Guid>() { InPhaseHeatFlowNormalizedId, InPhaseHeatCapacityNormalizedId }, 0);
			}
		}

		protected override bool BespokeInitializationEpilogue()
		{
			bool retVal = base.BespokeInitializationEpilogue();
			IResultsZone sampleZone = MatrixInputData.InputZone;

			if (retVal == true && sampleZone != null)
			{
				// TimeColumn and temperature column need to be deduced from the input analysis curve variable.

				Variable inputDataVariable = VariablesManager.Instance.FindVariable(MatrixInputData.Variables[0]);

				// A null variable, or any unit type other than "Temperature", makes column 0 time
				// and column 2 temperature.
				if (inputDataVariable != null
					&& inputDataVariable.UnitType.ConverterType == "Temperature")
				{
					TemperatureColumn = 0;
					TimeColumn = 2;
				}
				else
				{
					TemperatureColumn = 2;
					TimeColumn = 0;
				}

				// A deserialized step skips this block, so outputs 0 and 1 and the extra columns
				// are not reloaded here.
				if (!_deserialized)
				{
					OutputParameters[sampleSizeIndexOutput].Value = SampleSize;

					// If the scalar is missing, output 1 keeps whatever value it already had.
					if (sampleZone.File.Sample.ScalarPool.ContainsScalar(ScalarIds.IsExothermDown))
					{
						OutputParameters[isExothermDownIndexOutput].Value = sampleZone.File.Sample.ScalarPool[ScalarIds.IsExothermDown].GetDouble();
					}

					// The third column holds whichever of time and temperature the input curve does not supply
					Guid timeVariable = (TemperatureColumn == 0) ? VariableConstants.ExperimentTimeSeconds : VariableConstants.Temperature;

					// Without this variable the method returns false, and the reversing heat
					// capacity column is not appended either.
					if (sampleZone.Matrix.ContainsVariable(timeVariable))
					{
						// increase the number of columns
						matrix.ColumnCount = matrix.ColumnCount + 1;

						for (int rowIndex = 0; rowIndex < matrix.RowCount; rowIndex++)
						{
							// Step rows are mapped to input-zone rows through
							// InputDataPointNumbers[0], because the two matrices need not line up.
							int inputForThisrowIndex = MatrixInputData.InputDataPointNumbers[0][rowIndex];

							matrix[rowIndex, 2] = sampleZone.Matrix.GetDouble(timeVariable, inputForThisrowIndex);
						}
					}
					else
					{
						retVal = false;
					}

					// Retrieve the reversing heat capacity column
					if (retVal == true && sampleZone.Matrix.ContainsVariable(ReversingHeatCapacityId))
					{
						// increase the number of columns
						matrix.ColumnCount = matrix.ColumnCount + 1;

						for (int rowIndex = 0; rowIndex < matrix.RowCount; rowIndex++)
						{
							int inputForThisrowIndex = MatrixInputData.InputDataPointNumbers[0][rowIndex];

							// This column is read as ReversingHeatCapacityColumn (3) in
							// DoAnalysis.
							matrix[rowIndex, ReversingHeatCapacityColumn] = sampleZone.Matrix.GetDouble(ReversingHeatCapacityId, inputForThisrowIndex);
						}
					}
					else
					{
						retVal = false;
					}
				}
			}

			return (retVal);
		}

		override public bool AlwaysAdjust
		{
			get
			{
				return true;
			}
		}
	}
}
