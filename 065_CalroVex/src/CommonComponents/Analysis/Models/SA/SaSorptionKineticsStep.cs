/*
 * Fits first-order sorption kinetics, M(t) = M0 + ΔM × (1 - e^(-k t)), to time against a weight
 * variable. Initialization first validates the axes and picks converters between the y variable
 * and weight %. When both range cursors sit at the same x, it widens them to the constant-humidity
 * segment around that point, using the humidity channels of the results zone. GuessStartParameters
 * takes M0 and ΔM from the first and last rows and k from a log-linear fit, recording the first
 * time in initTime. GenerateTheoreticalCurve applies that time shift and converts back to y.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using System.Linq;
using CalroVex.Common.LightListView;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.Models.SA
{
	public class SaSorptionKineticsStep : RheologyWizardStep
	{
		private const int initWeightParamIndex = 0;
		private const int deltaWeightParamIndex = 1;
		private const int rateConstParamIndex = 2;

		/// <summary>
		/// Set by GuessStartParameters and read by GenerateTheoreticalCurve, so the curve uses the
		/// time origin of the last guess.
		/// </summary>
		private double initTime = 0.0;
		private double initWeight = 0.0;
		private double deltaWeight = 0.0;

		private delegate double ValueConvertDelegate(double value);

		/// <summary>
		/// Chosen in PreprocessInputVariables as an inverse pair; they stay null when the y
		/// variable is not recognised.
		/// </summary>
		private ValueConvertDelegate YToWeightPercent;
		private ValueConvertDelegate WeightPercentToY;

		private readonly Guid humiditySetPointId = new Guid("30ee9b20-5499-4a62-bb37-1adf01d2ff16");
		private readonly Guid sampleSensorHumidityId = new Guid("be603803-7aa3-41fa-8e74-8ffc62508497");
		
		private readonly Guid MoistureContentId = new Guid("1e7f39c7-0088-470e-af23-29ebab4bbb1d");
		private readonly Guid WeightChangePercentId = new Guid("1a29d150-2c4f-44a7-8493-c50b11b7bdd5");
		private readonly Guid WeightPercentId = new Guid("c0b36bba-eefd-47ab-935c-906a39544545");
		private readonly Guid ExperimentTimeId = new Guid("cbc6046f-49d7-415c-946e-7bfa2cd99287");
		private readonly Guid ZoneTimeId = new Guid("7b1a8875-39e5-4993-ae1d-67210ee57fb7");

		public SaSorptionKineticsStep(AnalysisModel model, AnalysisStepDefinition definition) 
			: base(model, definition)
		{

		}

		protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
		{
			// The && skips the variable checks when base initialization has already failed.
			return base.BespokeInitializationPrologue(zone, variables) && PreprocessInputVariables(zone, variables);
		}

		private bool PreprocessInputVariables(IResultsZone zone, AnalysisVariables variables)
		{
			// An unsupported x axis records an error, but the y checks still run, so both problems
			// are reported in one pass.
			if (variables[0] != ExperimentTimeId && variables[0] != ZoneTimeId)
			{				
				_model.Errors.Add(AnalysisErrorType.StepCalculationError, Properties.Resources.SorptionKineticsAnalysisXaxis);
			}

			if(variables[1] == WeightChangePercentId)
			{
				YToWeightPercent = y => y + 100.0;
				WeightPercentToY = weightPercent => weightPercent - 100.0;

			}
			else if(variables[1] == WeightPercentId)
			{
				YToWeightPercent = y => y;
				WeightPercentToY = weightPercent => weightPercent;
			}
			else if(variables[1] == MoistureContentId)
			{
				// Moisture content is a fraction: 0.05 maps to 105 weight % and back to 0.05.
				YToWeightPercent = y => y * 100.0 + 100.0;
				WeightPercentToY = weightPercent => (weightPercent - 100.0) / 100.0;
			}
			else
			{                
                _model.Errors.Add(AnalysisErrorType.StepCalculationError, Properties.Resources.SorptionBasedAnalysisYaxis);
			}

			// Counts all model errors, so errors added before this step also make it fail.
			return (_model.Errors.Count == 0);
		}

		protected override bool BespokeInitializationEpilogue()
		{
			bool ret = base.BespokeInitializationEpilogue();

			if (ret)
			{
                // sets default start/end cursor location to region of interest if in SA Isothermal Sorption mode
			    double limitStart = LimitParameters[0].Value;
			    double limitEnd = LimitParameters[1].Value;

                // Equal cursors mean a single point was chosen. Both x cursors, and the y cursors
                // at XCursorCount and XCursorCount + 1, are moved to the rows that bound its
                // iso-humidity segment.
                if (limitStart == limitEnd)
                {
                    int iIsoHumidityStart, iIsoHumidityEnd;
                    GetIsoHumidityRange(limitStart, out iIsoHumidityStart, out iIsoHumidityEnd);

					LimitParameters[0].Value = matrix[iIsoHumidityStart,0];
					LimitParameters[1].Value = matrix[iIsoHumidityEnd, 0];
					LimitParameters[XCursorCount].Value = matrix[iIsoHumidityStart, 1];
                    LimitParameters[XCursorCount + 1].Value = matrix[iIsoHumidityEnd, 1];
                }
			}

			return ret;
		}

		private void GetIsoHumidityRange(double cursorXValue, out int iIsoHumidityStart, out int iIsoHumidityEnd)
		{
			// Without more than five rows, or without either humidity variable, the range stays
			// the whole matrix.
			iIsoHumidityStart = 0;
			iIsoHumidityEnd = matrix.RowCount - 1;

			var resultsMatrix = ((IResultsZoneMain)MatrixInputData.InputZone).Matrix;
            if (matrix.RowCount > 5 && resultsMatrix.ContainsVariable(humiditySetPointId) && resultsMatrix.ContainsVariable(sampleSensorHumidityId))
            {
                //-----------------------------------------------------------------------------------------
                // * cursorXValue is in kinetic time so it cannot be used to get back Humidity from matrix
                // * kinetic time, RefSetInfo, Humidity, Ssh, Weight, Weight%, dm/dm, Mc are fast recorded variables
                // * and they all have same size
                // * so same index can be used in both matrix if to a kientic time has been found to be matching
                // * in variable matrix
                //-----------------------------------------------------------------------------------------
                int iHumidityStart = 0;
                int iHumidityEnd = 0;

                double humidityStart = resultsMatrix.GetDouble(humiditySetPointId, 0);
                // Each change of the set point closes a segment. The scan stops at the first
                // segment whose time span holds the cursor; otherwise the next segment starts at
                // the last row of the previous one.
                for (int i = 0; i < resultsMatrix.PointCount; ++i)
                {
                    double humidity = resultsMatrix.GetDouble(humiditySetPointId, i);

                    if (humidity != humidityStart)
                    {
                        // departing point found so taking that as new beginning point
						if (matrix[iHumidityStart,0] <= cursorXValue && cursorXValue <= matrix[iHumidityEnd,0])
						{
							// we found the range
							break;
						}

                        humidityStart = humidity;
                        iHumidityStart = iHumidityEnd;
                    }

                    // This line is skipped on the break, so iHumidityEnd stays the last row of the
                    // found segment. If no segment matches, the range becomes the final segment,
                    // ending at the last row.
                    iHumidityEnd = i;
                }

                // A segment that ends at the last row or starts at row 0 keeps that bound; only an
                // interior edge is refined by GetPeakIndex.
                bool isIsoHumidityStartFound = iHumidityEnd == matrix.RowCount - 1;  // assume last arriving RH arrived correctly
                bool isIsoHumidityEndFound = iHumidityStart == 0;                    // assume first fluid flush correctly yeilding 0% RH
                
                // Each search window reaches half a segment beyond the edge. Example: segment 100
                // to 200 gives extraRoom 50 and centre 150, so the start is sought in rows 50 to
                // 150 and the end in 150 to 250, clamped to the matrix.
                int extraRoom = (iHumidityEnd - iHumidityStart) / 2;
                int iHumidityCenter = (iHumidityEnd + iHumidityStart) / 2;

                iHumidityStart -= extraRoom;
                iHumidityEnd += extraRoom;
                iHumidityStart = Math.Max(0, iHumidityStart);
                iHumidityEnd = Math.Min(matrix.RowCount - 1, iHumidityEnd);

                if (isIsoHumidityEndFound == false)
                {
                    iIsoHumidityStart = GetPeakIndex(resultsMatrix, iHumidityStart, iHumidityCenter);
                }

                if (isIsoHumidityStartFound == false)
                {
                    iIsoHumidityEnd = GetPeakIndex(resultsMatrix, iHumidityCenter, iHumidityEnd);
                }
            }
		}

		/// <summary>
		/// Returns the row with the largest absolute sensor-humidity derivative between iStart and iEnd
		/// inclusive. This is the steepest humidity change.
		/// </summary>
		private int GetPeakIndex(ResultsMatrix resultsMatrix, int iStart, int iEnd)
		{
			// Rows iStart to iEnd of time and sample sensor humidity are copied so the derivative
			// sees only that window; the result is then shifted back to a full-matrix row.
			AnalysisMatrix sshMatrix = new AnalysisMatrix(iEnd - iStart + 1, 2);
			for (int i = 0; i < sshMatrix.RowCount; ++i)
			{
				sshMatrix[i, 0] = matrix[i + iStart, 0];
				sshMatrix[i, 1] = resultsMatrix.GetDouble(sampleSensorHumidityId, i + iStart);
			}

			AnalysisMatrix derivativeMatrix = new AnalysisMatrix(sshMatrix.RowCount, sshMatrix.ColumnCount);
			DerivativeStep.DoLeastSquaresWindow(sshMatrix, derivativeMatrix, DerivativeAndSmoothingWindowType.Fixed, 5.0, 0, 1);

			int maxIndex = 0;
			// The strict > keeps the earliest row on ties.
			for (int i = 1; i < derivativeMatrix.RowCount; ++i)
			{
				if (Math.Abs(derivativeMatrix[i, 1]) > Math.Abs(derivativeMatrix[maxIndex, 1]))
				{
					maxIndex = i;
				}
			}

			return maxIndex + iStart;
		}

		protected override void GuessStartParameters()
		{
			initTime = matrix[0, 0];
			
			// subtracting start time to calculate end time because kinetic time is not something certain
			// this is jut for computing purpose
			var inputMatrix = MatrixInputData.InputData[0];
			for (int i = 0; i < inputMatrix.RowCount; i++)
			{
				// Shifts the input data's time so that the fit starts at t = 0.
				inputMatrix[i, 0] -= initTime;
			}
			
			// All three parameters are overwritten in this method without checking IsFree.
			initWeight = YToWeightPercent(matrix[0, 1]);
			Parameters[initWeightParamIndex].OutputValue = initWeight;

			double finWeight = YToWeightPercent(matrix[matrix.RowCount - 1, 1]);
			deltaWeight = finWeight - initWeight;
			Parameters[deltaWeightParamIndex].OutputValue = deltaWeight;

			AnalysisMatrix convertMatrix = new AnalysisMatrix();
			convertMatrix.CopyFrom(matrix);

			// Mt => (Mt - Mo) / Mo % converting weight to kinetic time of of weight change
			convertMatrix.SubtractFromColumn(1, initWeight);
			convertMatrix.DivideColumnBy(1, deltaWeight);
			convertMatrix.MultiplyColumnBy(1, -1);
			convertMatrix.AddToColumn(1, 1);
			convertMatrix.LogColumn(1);

			// The fitted line falls with time, so negating its slope gives a positive rate
			// constant.
			var stats = new Statistics(convertMatrix);

			//Formula: ln((Mo - Mt)/(Mo - Mf)) = kt + A
			Parameters[rateConstParamIndex].OutputValue = -stats.Slope;
		}

		public override void GenerateTheoreticalCurve()
		{
			int steps = outputMatrix.RowCount;
			double rateConst = Parameters[rateConstParamIndex].OutputValue;
			double initWeightPercent = Parameters[initWeightParamIndex].OutputValue;
			double deltWeightPercent = Parameters[deltaWeightParamIndex].OutputValue;
			for (int i = 0; i < steps; i++)
			{
				double timeValue = outputMatrix[i, 0] - initTime;
				// Example: k = 0.1 and t = 10 give 1 - e^-1 ≈ 0.632. So M0 = 100 and ΔM = 2 yield
				// 101.264 weight %, which WeightPercentToY returns as 1.264 on a weight change %
				// axis.
				outputMatrix[i, 1] = WeightPercentToY(initWeightPercent + deltWeightPercent * (1 - Math.Exp(-rateConst * timeValue)));
			}
		}
	}
}
