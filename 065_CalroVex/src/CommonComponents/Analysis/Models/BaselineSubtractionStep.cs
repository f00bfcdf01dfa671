/*
 * Subtracts, or adds, a stored baseline curve from the selected variables of the analysed data,
 * one point at a time. DoAnalysis reads each row's X value from column 0 of the input matrix and
 * uses FindValueInBaseline to find the segment that brackets it in one of the baseline matrices
 * built by BaselineSubtractionParameters. It then interpolates the baseline value for each
 * selected variable and adds it to outputMatrix with a sign of +1 or -1. The row index found for
 * one point is where the search starts for the next point. PostAnalysis then records the original
 * point numbers in the first output zone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models
{
	public class BaselineSubtractionStep : IgnoreNoDataStep
	{
		/// <summary>
		/// One data point is enough for this step to run.
		/// </summary>
		protected override int MinPointsAllowed
		{
			get { return 1; }
		}
		#region Properties

		public BaselineSubtractionParameters BaselineParameters { get; set; }

		#endregion

		#region Constants
		private const int MaxValueBufferSize = 1000;
		#endregion
		

		#region Constructors

		public BaselineSubtractionStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
			BaselineParameters = new BaselineSubtractionParameters();
		}
		#endregion

		#region Abstract Methods overrides

		protected override void DoAnalysis()
		{
			AnalysisMatrix input = matrix;

			// Without a baseline or any selected variable, the step leaves outputMatrix as the
			// base class produced it.
			if (BaselineParameters.BaseLine != null && BaselineParameters.SelectedActiveVariableIds.Count > 0)
			{
				List<Guid> baselineMatrixVariables = BaselineParameters.GetBaselineMatrixVariables();
				List<DoubleRange> baseLineRanges;
				List<AnalysisMatrix> baselineMatrices = BaselineParameters.CreateBaselineMatrices(baselineMatrixVariables, out baseLineRanges);
				// Holds the position of each equivalent variable among the baseline matrix
				// variables. Entry i is the column read for the i-th selected variable, matched by
				// list order.
				List<int> baselineMatrixEquivalentIndexes = GetEquivalentVariableIndex(baselineMatrixVariables);

				// Starts undefined and is widened by each range, so it spans from the lowest
				// baseline range to the highest, gaps included. It is used only when a point
				// matches no baseline.
				DoubleRange baselineRange = DoubleRange.Undefined;
				foreach (DoubleRange range in baseLineRanges)
				{
					baselineRange.Update(range);
				}

				// The vector at index 0 of each baseline matrix is the lookup axis searched for
				// each X value. Its positions line up with the matrix rows read below.
				List<TAVector> matrixBaselines = baselineMatrices.Select(baselineMatrix => baselineMatrix[0]).ToList();
				// Example: an output of 5.0 with a baseline of 2.0 gives 3.0 when subtracting and
				// 7.0 when DoAdd is set.
				double subtractMultiplicator = BaselineParameters.DoAdd ? 1 : -1;

				int numberOfAnalysisPoints = input.RowCount;
				// Shared by all points and all baseline matrices, so the search for the next point
				// starts at the previous hit.
				int baselineIndex = 0;
				bool INFfound = false;

				for (int pointIndex = 0; pointIndex < numberOfAnalysisPoints; pointIndex++)
				{
					double value = input[pointIndex, 0];
					double valueRatio;
					int baselineVectorIndex;

					bool found = FindValueInBaseline(value, matrixBaselines, ref baselineIndex, baseLineRanges, out valueRatio, out baselineVectorIndex);
					if (found)
					{
						AnalysisMatrix baselineMatrix = baselineMatrices[baselineVectorIndex];

						for (int variableIndex = 0; variableIndex < BaselineParameters.SelectedActiveVariableIds.Count; variableIndex++)
						{
							// Variable index in the base line matrix
							Guid variableToSubtract = BaselineParameters.SelectedActiveVariableIds[variableIndex];

							double baseLineValue = baselineMatrix[baselineIndex, baselineMatrixEquivalentIndexes[variableIndex]];
							// The last baseline row has no next row, so its value is used without
							// interpolation.
							if (baselineIndex < baselineMatrix.RowCount - 1)
							{
								double baseLineValueNext = baselineMatrix[baselineIndex + 1, baselineMatrixEquivalentIndexes[variableIndex]];
								// Linear interpolation: lookup values 20 and 30 with a point value
								// of 25 give valueRatio 0.5, so baseline values 4 and 6 give 5.
								baseLineValue = baseLineValue + (baseLineValueNext - baseLineValue) * valueRatio;
							}

							// Variable index in the analysis matrix
							int variableToSubtractIndex = BaselineParameters.SelectedActiveVariableIds.IndexOf(variableToSubtract) + 1;
							// Column 0 holds X, so the i-th selected variable sits in column i+1.
							double newValue = outputMatrix[pointIndex, variableToSubtractIndex] + (baseLineValue * subtractMultiplicator);
							
							outputMatrix[pointIndex, variableToSubtractIndex] = newValue;

							// The cast to float also catches results beyond float range, such as
							// 1e39. The error is reported once, after the loop.
							if (float.IsInfinity((float) newValue))
							{
								INFfound = true;
							}
						}
					}
					else
					{
						// A point that falls in a gap between baseline ranges gets NaN in the
						// baseline variables' columns. So does any unmatched point when
						// DoLimitToReferenceRange is set. Other unmatched points keep their
						// values.
						bool limitToReferenceRange = baselineRange.InRange(value) || BaselineParameters.DoLimitToReferenceRange;

						if (limitToReferenceRange)
						{
							// Starts at 1, so the first baseline matrix variable is skipped.
							for (int variableIndex = 1; variableIndex < baselineMatrixVariables.Count; variableIndex++)
							{
								Guid varId = baselineMatrixVariables[variableIndex];
								int analysisVarIndex = BaselineParameters.SelectedActiveVariableIds.IndexOf(varId) + 1;
								outputMatrix[pointIndex, analysisVarIndex] = double.NaN;
							}
						}
					}
				}

				if (INFfound)
				{
					_model.Errors.Add(AnalysisErrorType.StepCalculationError, Resources.BaselineCalculationError);
				}
			}
		}

		/// <summary>
		/// Returns -1 for any equivalent variable that is not in the list.
		/// </summary>
		private List<int> GetEquivalentVariableIndex(List<Guid> baselineMatrixVariables)
		{
			List<int> result = new List<int>();

			foreach (Guid variableId in BaselineParameters.EquivalentVariableIds)
			{
				int index = baselineMatrixVariables.IndexOf(variableId);
				result.Add(index);
			}

			return result;
		}

		/// <summary>
		/// Tries each baseline vector in order and returns the first one that contains the value,
		/// with its index and interpolation ratio. The ratio and pointIndex left behind come from
		/// the last vector tried.
		/// </summary>
		private bool FindValueInBaseline(double value, List<TAVector> baselineVectors, ref int pointIndex, List<DoubleRange> baselineRanges, out double ratio, out int baselineVectorIndex)
		{
			ratio = 0;
			baselineVectorIndex = -1;

			bool found = false;

			for (int index = 0; index < baselineVectors.Count; index++)
			{
				if (FindValueInBaseline(value, baselineVectors[index], ref pointIndex, baselineRanges[index], out ratio))
				{
					found = true;
					baselineVectorIndex = index;
					break;
				}
			}

			return found;
		}

		/// <summary>
		/// Finds the segment [pointIndex, pointIndex+1] whose ends bracket the value, in rising or
		/// falling parts of the vector, and returns how far into it the value lies. It returns
		/// false only for an empty vector or a value outside baselineRange. Once the value is in
		/// range, a search that finds no segment ends on the last sample and is reported as found
		/// with ratio 0.
		/// </summary>
		private bool FindValueInBaseline(double value, TAVector baselineVector, ref int pointIndex, DoubleRange baselineRange, out double ratio)
		{
			ratio = 0;

			if (baselineVector.Count == 0 || !baselineRange.InRange(value))
			{
				return false;
			}

			// oldIndex and prevIndex hold the last two positions, so the walk stops once it
			// bounces between two segments, for example at a local peak.
			int oldIndex = -1;
			int prevIndex = -1;
			int endIndex = baselineVector.Count;

			// Ensure consistency of index
			if (pointIndex >= baselineVector.Count) pointIndex = 0;

			bool found = value.EqualishTo(baselineVector[pointIndex]);
			// Walks one segment at a time toward the value. Rising segments include their lower
			// end and falling segments their upper end. Example: for the vector 10, 20, 30, value
			// 25 and start 0, the value is above 20, so pointIndex moves to 1, where 20 <= 25 < 30
			// matches.
			while (!found && pointIndex >= 0 && pointIndex < endIndex - 1 && pointIndex != oldIndex && pointIndex != prevIndex)
			{
				prevIndex = oldIndex;
				oldIndex = pointIndex;

				// monotonically increasing?
				if (baselineVector[pointIndex] < baselineVector[pointIndex + 1])
				{
					// found value?
					if ((baselineVector[pointIndex] <= value) && (value < baselineVector[pointIndex + 1]))
					{
						found = true;
					}
					else
					{
						// check in which direction to follow the loop - upwards or downwards?
						if (value < baselineVector[pointIndex])
						{
							pointIndex--;
						}
						else
						{
							pointIndex++;
						}
					}
				}
				else
				{
					// monotonically decreasing
					if ((baselineVector[pointIndex] >= value) && (value > baselineVector[pointIndex + 1]))
					{
						found = true;
					}
					else
					{
						// check in which direction to follow the loop - upwards or downwards?
						if (value > baselineVector[pointIndex])
						{
							pointIndex--;
						}
						else
						{
							pointIndex++;
						}
					}
				}
			}

			if (!found)
			{
				if (pointIndex < 0)
				{
					pointIndex = 0;
				}

				// do a for loop to double-check - searching up and down from the current index for a suitable baseline value
				int searchIndex = pointIndex - 1;
				while (!found && (pointIndex < endIndex - 1 || searchIndex >= 0))
				{
					if (pointIndex < endIndex - 1)
					{
						if (baselineVector[pointIndex] < baselineVector[pointIndex + 1])
						{
							found = ((baselineVector[pointIndex] <= value) && (value < baselineVector[pointIndex + 1]));
						}
						else
						{
							found = ((baselineVector[pointIndex] >= value) && (value > baselineVector[pointIndex + 1]));
						}

						if (!found)
						{
							pointIndex++;
						}
					}

					if (searchIndex >= 0)
					{
						if (!found)
						{
							if (baselineVector[searchIndex] < baselineVector[searchIndex + 1])
							{
								found = ((baselineVector[searchIndex] <= value) && (value < baselineVector[searchIndex + 1]));
							}
							else
							{
								found = ((baselineVector[searchIndex] >= value) && (value > baselineVector[searchIndex + 1]));
							}

							if (found)
							{
								pointIndex = searchIndex;
							}
							else
							{
								searchIndex--;
							}
						}
					}
				}
			}

			// The last sample has no segment after it, so it counts as a hit with ratio 0.
			if (pointIndex == endIndex - 1)
			{
				found = true;
				ratio = 0;
			}
			else
			{
				double diff = baselineVector[pointIndex + 1] - baselineVector[pointIndex];
				// A flat segment leaves the ratio at 0, so the segment's start value is used.
				if (!diff.IsZeroish())
				{
					ratio = (value - baselineVector[pointIndex]) / diff;
				}
			}
			return found;
		}

		/// <summary>
		/// Runs the base class first, then adds OriginalPointNumber to the first output zone. It
		/// fills that variable from the first input's point numbers, so each output row refers back
		/// to its source point.
		/// </summary>
		protected override void PostAnalysis()
		{
			base.PostAnalysis();

			AnalysisMatrixInputData inputData = MatrixInputData;

			IResultsZone debugZone = inputData.OutputZones[0];

			debugZone.Matrix.AddVariable(AnalysisVariableConstants.OriginalPointNumber);

			int pointCount = debugZone.Matrix.PointCount;
			for (int point = 0; point < pointCount; point++)
			{
				debugZone.Matrix.SetValue(AnalysisVariableConstants.OriginalPointNumber, point, inputData.InputDataPointNumbers[0][point], FromExperiment.No);
			}
		}

		#endregion

		/// <summary>
		/// Limit adjustment is not offered for this step.
		/// </summary>
		internal override bool SupportsLimitAdjust
		{
			get
			{
				return false;
			}
		}
	}
}
