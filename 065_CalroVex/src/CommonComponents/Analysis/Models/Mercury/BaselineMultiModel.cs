/*
 * Grades three baseline signals (c3h, c3l and c3hlnet) together and reports the worst grade as one
 * result. Initialization must run before analysis because it stores the zone and the starting row
 * that the analysis reads. That starting row is the one nearest 120 s after the first time sample.
 * The analysis then checks every input-zone row from there to the upper cursor against the
 * inherited Good and Excellent limits. This epilogue does not call the base one, so the T1,
 * coin-cell and DSC25 setup done there does not happen here.
 */
using System;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Models.Mercury
{
	/// <summary>
	/// This class represents a baseline check analysis model for multi baseline
	/// </summary>
	internal class BaselineMultiVerificationModel : BaselineVerificationModel
	{
		public BaselineMultiVerificationModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new BaselineMultiVerificationStep(this, stepDefinition);
		}
	}

	internal class BaselineMultiVerificationStep : BaselineVerificationStep
	{
		/// <summary>
		/// Set only when the input zone has a matrix. DoAnalysis reads all three signals from this
		/// zone by row.
		/// </summary>
		private IResultsZone inputZone;

		protected const int ResultIndexOutputB = 2;
		protected const int ResultIndexOutputC = 3;

		public BaselineMultiVerificationStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		protected override bool BespokeInitializationEpilogue()
		{
			InitializeMatrixPointers();

			IResultsZone sampleZone = MatrixInputData.InputZone;

			if (sampleZone != null && sampleZone.Matrix != null)
			{
				inputZone = sampleZone;
			}

			// Output 1 receives the cp scalar, or NaN when it is absent. GetActualLimit divides
			// limits by output 1 only for normalized heat flow, and a NaN value leaves the limits
			// undivided.
			if (sampleZone != null && sampleZone.File != null)
			{

				// store cp as analysisoutputs 1
				Guid cpVariable = new Guid("2C4B6EB9-FDA7-4FAA-802E-465430223DA1");

				if (sampleZone.File.Sample != null && sampleZone.File.Sample.ScalarPool.ContainsScalar(cpVariable))
				{
					OutputParameters[1].Value = sampleZone.File.Sample.ScalarPool[cpVariable].GetDouble();
				}
				else
				{
					OutputParameters[1].Value = double.NaN;
				}

				// Use a time offset from the start to decide where the range starts

				Guid c3VousVariable = new Guid("77ff6779-9701-403b-9284-621abfee30d4");
				Guid cppVariable = new Guid("89396e36-9ee5-417f-8472-2d32d63f29f7");

				// The chosen column serves only as the y of the matrix used to search by time. The
				// time lookup does not depend on it.
				Guid c3MinusVariable = (sampleZone.Matrix.ContainsVariable(c3VousVariable)) ? c3VousVariable : cppVariable; // check to see if new STARe format exists, otherwise just pull the old C3
				const double aTimeOffsetToMakeSureCalcsAreNotMadeDuringSpuriousEarlyRampPeaks = 120;

				double time = sampleZone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 0) + aTimeOffsetToMakeSureCalcsAreNotMadeDuringSpuriousEarlyRampPeaks;

				// matrix is needed to get nearest index with tolerance; can't get it directly with getDouble
				TAMatrix baselineMatrix = new TAMatrix(sampleZone.Matrix, VariableConstants.ExperimentTimeSeconds, c3MinusVariable);
				// This index belongs to the input zone's rows, not to the step's matrix, which is
				// why DoAnalysis also converts the cursor end to a zone row.
				_index2MinIntoRamp = baselineMatrix.FindNearestIndex(0, time, -1, -1);
			}

			return true;
		}

		protected override void DoAnalysis()
		{
			BaselineVerificationResult resultA = BaselineVerificationResult.InsufficientData;
			BaselineVerificationResult resultB = BaselineVerificationResult.InsufficientData;
			BaselineVerificationResult resultC = BaselineVerificationResult.InsufficientData;

			int[] xCutoff = GetXIndexRange(0, 1, true);

			if (RangeFound(xCutoff) == true)
			{
				resultA = BaselineVerificationResult.Excellent;
				resultB = BaselineVerificationResult.Excellent;
				resultC = BaselineVerificationResult.Excellent;

				Guid c3hVariable = new Guid(" b9d8cd4d-c1ef-47f4-9390-fbbc37215d30");
				Guid c3lVariable = new Guid(" d1cd5c56-2c99-41c7-80e5-3a916740c582");
				Guid c3hlnetVariable = new Guid(" 0f91e56f-f44e-4e38-8a4e-ed299b6f2eb1");

				// The upper cursor index is mapped through InputDataPointNumbers[0] to the
				// matching input-zone row. Min and Max let the loop run correctly whichever end is
				// larger.
				int[] range = { _index2MinIntoRamp, MatrixInputData.InputDataPointNumbers[0][xCutoff[1]] };

				for (int rowIndex = Math.Min(range[0], range[1]); rowIndex <= Math.Max(range[0], range[1]); rowIndex++)
				{
					// Once a signal reaches CheckTZeroCalibration it is not read again. The enum
					// order (Excellent < Good < CheckTZeroCalibration) lets "temp > result" keep
					// the worst grade seen.
					if (resultA != BaselineVerificationStep.BaselineVerificationResult.CheckTZeroCalibration)
					{
						double valA = inputZone.Matrix.GetDouble(c3hVariable, rowIndex);
						BaselineVerificationResult temp = CheckValueAgainstResult(valA);
						if (temp > resultA)
						{
							resultA = temp;
						}
					}

					if (resultB != BaselineVerificationStep.BaselineVerificationResult.CheckTZeroCalibration)
					{
						double valB = inputZone.Matrix.GetDouble(c3lVariable, rowIndex);
						BaselineVerificationResult temp = CheckValueAgainstResult(valB);
						if (temp > resultB)
						{
							resultB = temp;
						}
					}

					if (resultC != BaselineVerificationStep.BaselineVerificationResult.CheckTZeroCalibration)
					{
						double valC = inputZone.Matrix.GetDouble(c3hlnetVariable, rowIndex);
						BaselineVerificationResult temp = CheckValueAgainstResult(valC);
						if (temp > resultC)
						{
							resultC = temp;
						}
					}

					// Any one signal failing decides the combined outcome, so the remaining rows
					// are skipped.
					if (resultA == BaselineVerificationStep.BaselineVerificationResult.CheckTZeroCalibration
						|| resultB == BaselineVerificationStep.BaselineVerificationResult.CheckTZeroCalibration
						|| resultC == BaselineVerificationStep.BaselineVerificationResult.CheckTZeroCalibration)
					{
						break;
					}
				}
			}

			// The codes written here equal the enum's integer values, checked in priority order
			// Undefined, InsufficientData, CheckTZeroCalibration, Good. For example, A Excellent,
			// B Good and C Excellent write 3.
			if ((resultA == BaselineVerificationResult.Undefined || resultB == BaselineVerificationResult.Undefined) || resultC == BaselineVerificationResult.Undefined)
			{
				OutputParameters[0].Value = 0;
			}
			else if ((resultA == BaselineVerificationResult.InsufficientData || resultB == BaselineVerificationResult.InsufficientData) || resultC == BaselineVerificationResult.InsufficientData)
			{
				OutputParameters[0].Value = 1;
			}
			else if ((resultA == BaselineVerificationResult.CheckTZeroCalibration || resultB == BaselineVerificationStep.BaselineVerificationResult.CheckTZeroCalibration) || resultC == BaselineVerificationStep.BaselineVerificationResult.CheckTZeroCalibration)
			{
				OutputParameters[0].Value = 4;
			}
			else if ((resultA == BaselineVerificationResult.Good || resultB == BaselineVerificationResult.Good) || resultC == BaselineVerificationStep.BaselineVerificationResult.Good)
			{
				OutputParameters[0].Value = 3;
			}
			else
				OutputParameters[0].Value = 2;
		}

		/// <summary>
		/// Grades one value against the first six limits. Those limits are ±0.00005 for Good and
		/// ±0.00002 for Excellent, before any division by output 1. For example, 0.00001 grades
		/// Excellent, -0.00003 grades Good and 0.00006 grades CheckTZeroCalibration. Values exactly
		/// on a limit count as the better grade.
		/// </summary>
		private BaselineVerificationResult CheckValueAgainstResult(double value)
		{
			BaselineVerificationResult result = BaselineVerificationResult.Excellent;

			double dLimit1 = GetActualLimit(GoodLimit);
			double dLimit2 = GetActualLimit(ExcellentLimit);

			if (Math.Abs(value) > dLimit1)
			{
				result = BaselineVerificationResult.CheckTZeroCalibration;
			}
			else if (Math.Abs(value) > dLimit2 && result == BaselineVerificationResult.Excellent)
			{
				result = BaselineVerificationResult.Good;
			}

			return result;
		}
	}
}
