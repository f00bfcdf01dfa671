/*
 * Fits a modulus line to column 1 plotted against column 0 and, unless yield is suppressed, an
 * offset line parallel to it. The first crossing of that offset line with the data gives the
 * offset yield point. DoAnalysis builds the modulus line according to the modulus type and the X
 * cursors, writes the slope, x-intercept, optional R² and yield into the output parameters, and
 * keeps both lines in fields. GenerateTheoreticalCurve and the label and cursor logic then read
 * those fields, so they reflect the latest DoAnalysis run.
 */
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;

namespace CalroVex.Common.Analysis.Models.LS1 {
	public class MonotonicModulusWithOffsetYieldStep: RheologyWizardStep {
		internal const int ModulusTypeIndexInput = 0;
		internal const int OffsetStrainIndexInput = 1;
		internal const int ModulusIndexOutput = 0;
		internal const int ModulusXInterceptIndexOutput = 1;
		internal const int StandardErrorIndexOutput = 2;
		internal const int OffsetYieldStrengthIndexOutput = 3;
		internal const int OffsetYieldStrainIndexOutput = 4;

		#region Properties

		#region Analysis Properties

		internal MonotonicModulusType ModulusType {
			get => (MonotonicModulusType)InputParameters[ModulusTypeIndexInput].Scalar.GetInt();
			set {
				// The comparison must come before SetParameter, because the getter reads the same
				// input parameter. The cursor list is refreshed only on a real change, since the
				// cursor count depends on the type.
				bool modulusTypeChanged = (value != ModulusType);
				SetParameter(AnalysisParameterType.InputValue, ModulusTypeIndexInput, (int)value);
				if (modulusTypeChanged) {
					_model.OnCursorListChanged();
				}
			}
		}

		internal double OffsetStrain {
			get => InputParameters[OffsetStrainIndexInput].Scalar.GetDouble();
			set => SetParameter(AnalysisParameterType.InputValue, OffsetStrainIndexInput, value);
		}

		internal double Modulus {
			get => OutputParameters[ModulusIndexOutput].Scalar.GetDouble();
			set => SetParameter(AnalysisParameterType.OutputValue, ModulusIndexOutput, value);
		}

		internal double ModulusXIntercept {
			get => OutputParameters[ModulusXInterceptIndexOutput].Scalar.GetDouble();
			set => SetParameter(AnalysisParameterType.OutputValue, ModulusXInterceptIndexOutput, value);
		}

		internal double StandardErrorValue {
			get => OutputParameters[StandardErrorIndexOutput].Scalar.GetDouble();
			set => SetParameter(AnalysisParameterType.OutputValue, StandardErrorIndexOutput, value);
		}

		internal double OffsetYieldStrength {
			get => OutputParameters[OffsetYieldStrengthIndexOutput].Scalar.GetDouble();
			set => SetParameter(AnalysisParameterType.OutputValue, OffsetYieldStrengthIndexOutput, value);
		}

		internal double OffsetYieldStrain {
			get => OutputParameters[OffsetYieldStrainIndexOutput].Scalar.GetDouble();
			set => SetParameter(AnalysisParameterType.OutputValue, OffsetYieldStrainIndexOutput, value);
		}

		#endregion
		#endregion

		public MonotonicModulusWithOffsetYieldStep(AnalysisModel model, AnalysisStepDefinition definition): base(model, definition) {
			ForceArrows = true;
		}


		#region DoAnalysis ///////////////////////////////////////////////////////////////////////////////
		protected override void DoAnalysis() {
			MonotonicModulusType modulusType = ModulusType;
			int[] xIndexRange = GetXIndexRange(0, 1);
			// Any length other than two means the cursors do not give a usable range, and every
			// output falls back to NaN.
			bool hasValidIndexRange = (xIndexRange.Length == 2);
			if (hasValidIndexRange) {
				// Cleared first so that only the Linear case leaves a value in this slot.
				OutputParameters[StandardErrorIndexOutput].Value = double.NaN;
				switch (modulusType) {
					case MonotonicModulusType.Linear: {
						// Least-squares fit over the cursor range inclusive. For example, indices
						// 10 to 30 give 21 rows starting at row 10.
						_modulusLine = new Statistics(matrix, 0, 1,
							xIndexRange[1] - xIndexRange[0] + 1, xIndexRange[0]);
                        // The R² of the fit is stored in this slot; IsLabelVisible hides it for
                        // the other types.
                        OutputParameters[StandardErrorIndexOutput].Value = CalculateRSquared(matrix, _modulusLine, xIndexRange[0], xIndexRange[1] );
						break;
					}
					case MonotonicModulusType.Chord: {
						_modulusLine = new Statistics();
						// Chord is the straight line through the two cursor end points.
						_modulusLine.AddPoint(GetEndPointX(0), GetEndPointY(0));
						_modulusLine.AddPoint(GetEndPointX(1), GetEndPointY(1));
						break;
					}
					case MonotonicModulusType.Secant: {
						double x = GetEndPointX(0);
						double y = GetEndPointY(0);
						_modulusLine = new Statistics();
						// Secant runs from the origin to the point at cursor 0, so only one cursor
						// is used.
						_modulusLine.AddPoint(0, 0);
						_modulusLine.AddPoint(x, y);
						break;
					}
					case MonotonicModulusType.Tangent: {
						// Fits about a tenth of the rows centred on cursor 0, clamped to the data.
						// For example, with 200 rows and cursor index 5 the fit covers rows 0 to
						// 15.
						int numberOfPoints = (matrix.RowCount / 10);
						int indexMain = GetXIndex(0);
						int startIndex = System.Math.Max(indexMain - numberOfPoints / 2, 0);
						int endIndex = System.Math.Min(indexMain + numberOfPoints / 2, matrix.RowCount - 1);
						_modulusLine = new Statistics(matrix, 0, 1,
							endIndex - startIndex + 1, startIndex);
						break;
					}
				}

				if (SuppressYield) {
					_offsetLine = null;
				} else {
					// Now that we have the Modulus line, we create the Offset line for the Yield point
					_offsetLine = CreateOffsetLine(matrix, _modulusLine, OffsetStrain);
					// Let's now calculate the YIELD point
					_offsetLine = CalculateOffsetYield(matrix, _offsetLine, xIndexRange[1]);
					// A null line means no crossing was found, so both yield outputs become NaN.
					OutputParameters[OffsetYieldStrengthIndexOutput].Value = (_offsetLine != null ? _offsetLine.MaxY : double.NaN);
					OutputParameters[OffsetYieldStrainIndexOutput].Value = (_offsetLine != null ? _offsetLine.MaxX : double.NaN);
				}
				OutputParameters[ModulusIndexOutput].Value = _modulusLine.Slope;
				OutputParameters[ModulusXInterceptIndexOutput].Value = _modulusLine.XIntercept;
			} else {
				_modulusLine = null;
				_offsetLine = null;
				OutputParameters[ModulusIndexOutput].Value = double.NaN;
				OutputParameters[ModulusXInterceptIndexOutput].Value = double.NaN;
				OutputParameters[OffsetYieldStrengthIndexOutput].Value = double.NaN;
				OutputParameters[OffsetYieldStrainIndexOutput].Value = double.NaN;
				OutputParameters[StandardErrorIndexOutput].Value = double.NaN;
			}
		}

		#region CreateOffsetLine ////////////////////////////////////////////////////////////////////////
		private static Statistics CreateOffsetLine(TAMatrix theMatrix, Statistics modulusLine, double strainOffset) {
			// Both points are shifted right by strainOffset from the modulus line, so the offset
			// line keeps the modulus slope. The first point lies on the zero-Y axis.
			double xCommon = modulusLine.XIntercept + strainOffset;
			double yMaximum = theMatrix.GetMax(1, out int yMax);
			Statistics offsetLine = new Statistics();
			offsetLine.AddPoint(xCommon, 0);
			// The second point sits at the largest Y in column 1, so the line spans the full
			// height of the data.
			offsetLine.AddPoint(modulusLine.GetXAt(yMaximum) + strainOffset, yMaximum);
			return offsetLine;
		}

		#endregion CreateOffsetLine

		#region CalculateOffsetYield ////////////////////////////////////////////////////////////////////
		private static Statistics CalculateOffsetYield(TAMatrix matrix, Statistics offsetLine, int minimumIndex) {
			double intersectY0 = offsetLine.Intercept;
			double slopeOffsetLine = offsetLine.Slope;
			var segment = new Statistics();

			// Each pass joins row index to row index+1 and intersects that chord with the offset
			// line, walking until the second-to-last row.
			double xMinSegment = matrix[minimumIndex, 0];
			for (int index = minimumIndex; index < matrix.RowCount - 1; index++) {
				double xMinPreviousSegment = xMinSegment;
				segment.RemoveAllPoints();
				xMinSegment = matrix[index + 1, 0];
				segment.AddPoint(xMinPreviousSegment, matrix[index, 1]);
				segment.AddPoint(xMinSegment, matrix[index + 1, 1]);
				double intersectX0Segment = segment.Intercept;
				double slopeSegment = segment.Slope;

				// X where the two lines meet, from equating y = slope·x + intercept for both.
				double crossingStrain = (intersectY0 - intersectX0Segment) / (slopeSegment - slopeOffsetLine);
				// Have we crossed within our span?
				if (System.Math.Sign(crossingStrain - xMinPreviousSegment) == System.Math.Sign(xMinSegment - crossingStrain)) {
					double yAtOffset = offsetLine.GetYAt(crossingStrain);
					double yieldXIntercept = offsetLine.XIntercept;
					// The line is rebuilt from its own x-intercept up to the crossing. DoAnalysis
					// then reads MaxX and MaxY from it as the yield strain and strength.
					offsetLine.RemoveAllPoints();
					offsetLine.AddPoint(yieldXIntercept, 0);
					offsetLine.AddPoint(crossingStrain, yAtOffset);
					return offsetLine;
				}
			}
			return null;
		}
		#endregion CalculateOffsetYield

		#region CalculateRSquared ////////////////////////////////////////////////////////////////////
		// Calculation of R squared
		private static double CalculateRSquared(TAMatrix matrix, Statistics fitLine, int startIndex, int endIndex) {
			// Standard R² = 1 − residual sum of squares / total sum of squares about the mean Y,
			// both taken over the same inclusive rows as the linear fit.
			int numberFitPoints = (endIndex - startIndex + 1);
			double averageY = 0;
			for (int i = startIndex; i <= endIndex; i++) { averageY += matrix[i, 1]; }
			averageY /= numberFitPoints;

			double sumResiduals = 0;
			double sumVariance = 0;
			for (int i = startIndex; i <= endIndex; i++) {
				double actualY = matrix[i, 1];
				double fitY = fitLine.GetYAt(matrix[i, 0]);
				sumResiduals += ((fitY - actualY) * (fitY - actualY));
				sumVariance += ((actualY - averageY) * (actualY - averageY));
			}
			double rSquared = 1 - (sumResiduals / sumVariance);
			return rSquared;
		}
		#endregion
		#endregion

		#region GenerateTheoreticalCurve /////////////////////////////////////////////////////
		public override void GenerateTheoreticalCurve() {
            var inputData = MatrixInputData;

            // Data for the Modulus line
            outputMatrix.RowCount = (_modulusLine != null ? 3 : 0);
			if (_modulusLine != null) {
			double xMinM = _modulusLine.MinX;
			double yMinM = _modulusLine.GetYAt(xMinM);
			double xMaxM = _modulusLine.MaxX;
			double yMaxM = _modulusLine.GetYAt(xMaxM);
			outputMatrix[0, 0] = xMinM;
			outputMatrix[0, 1] = yMinM;
			outputMatrix[2, 0] = xMaxM;
			outputMatrix[2, 1] = yMaxM;
            outputMatrix[1, 0] = (xMinM + xMaxM) / 2.0;
			outputMatrix[1, 1] = (yMinM + yMaxM) / 2.0;
			}
			// End of modulus line
			if (inputData.OutputData.Count < 2) {
				inputData.OutputData.Add(new AnalysisMatrix(1, 2));
			}
			AnalysisMatrix startMatrix = inputData.OutputData[1];
			startMatrix[0, 0] = GetEndPointX(0);
			startMatrix[0, 1] = GetEndPointY(0);

			if (inputData.OutputData.Count < 3) {
				inputData.OutputData.Add(new AnalysisMatrix(1, 2));
			}
			AnalysisMatrix endMatrix = inputData.OutputData[2];
			endMatrix[0, 0] = GetEndPointX(1);
			endMatrix[0, 1] = GetEndPointY(1);

			if (inputData.OutputData.Count < 4) {
				inputData.OutputData.Add(new AnalysisMatrix(2, 2));
			}
			AnalysisMatrix offsetMatrix = inputData.OutputData[3];
			if (_offsetLine != null) {
				offsetMatrix.RowCount = 2;
				offsetMatrix[0, 0] = _offsetLine.MinX;
				offsetMatrix[0, 1] = _offsetLine.MinY;
				offsetMatrix[1, 0] = _offsetLine.MaxX;
				offsetMatrix[1, 1] = _offsetLine.MaxY;
			} else {
				// An empty offset matrix hides the yield line when there was no crossing or yield
				// is suppressed.
				offsetMatrix.RowCount = 0;
			}
		}
		#endregion GenerateTheoreticalCurve

		// We do not want to create Limit curves
		protected override void AddLimitCurves() { }

		/// <summary>
		/// Label 0 comes from the base class, labels 1 and 2 hold the cursors, and label 3 holds
		/// the yield outputs.
		/// </summary>
		internal override int LabelCount => 4;

		protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, 
			AnalysisStepLabelVisibility labelVisibility) {
			suppressText = false;
			labelIndex = 0;
			
			bool isVisible = base.IsLabelVisible(type, index, out labelIndex, out suppressText,  labelVisibility);
			if (type == AnalysisParameterType.LimitValue || type == AnalysisParameterType.LimitValueX || type == AnalysisParameterType.LimitValueY) {
				// Limit labels are spread over labels 1 and 2. For example, with two X cursors
				// index 3 maps to 1 + 3 % 2 = 2.
				labelIndex = 1 + index % XCursorCount;
			} else if (type == AnalysisParameterType.OutputValue) {
				if ((index == OffsetYieldStrengthIndexOutput || index == OffsetYieldStrainIndexOutput) && _offsetLine != null) {
					labelIndex = 3;
				} else {
					// Only the Linear fit produces R², so that slot is hidden for the other types.
					if (index == StandardErrorIndexOutput && ModulusType != MonotonicModulusType.Linear) {
						isVisible = false;
					}
				}
			}

			return isVisible;
		}

		public override System.Collections.Generic.List<int> XCursorParametersVisible {
			get {
				var parameters = new System.Collections.Generic.List<int>();
				// Cursor 0 is shown once input selection is over. Cursor 1 is added only for
				// Linear and Chord, which use two points.
				if (State != AnalysisStepState.SelectingInputParameters) {
					parameters.Add(0);
					var modulusType = ModulusType;
					if (modulusType == MonotonicModulusType.Linear || modulusType == MonotonicModulusType.Chord) {
						parameters.Add(1);
					}
				}
				return parameters;
			}
		}

		public override System.Collections.Generic.List<int> XCursorParametersEnabled {
			get {
				var parameters = new System.Collections.Generic.List<int>();
				// Same cursors as XCursorParametersVisible, but none can be moved once the step is
				// Finished.
				if (State != AnalysisStepState.SelectingInputParameters && State != AnalysisStepState.Finished) {
					parameters.Add(0);
					var modulusType = ModulusType;
					if (modulusType == MonotonicModulusType.Linear || modulusType == MonotonicModulusType.Chord) {
						parameters.Add(1);
					}
				}
				return parameters;
			}
		}

		public override IAnalysisInputParametersForm InputParametersForm =>
			inputParametersForm ?? (inputParametersForm = new MonotonicModulusWithOffsetYieldInputParametersForm((MonotonicModulusWithOffsetYieldModel)_model));

		protected override bool RequiresClipping => false;
		protected override bool RequiresUnclipping => false;
		protected override bool NeedStandardError => false;
		/// <summary>
		/// A derived step can override this to return true; DoAnalysis then skips the offset line
		/// and leaves the yield outputs untouched.
		/// </summary>
		protected virtual bool SuppressYield => false;

		#region Fields

		/// <summary>
		/// Set by DoAnalysis and null when the cursor range is invalid; GenerateTheoreticalCurve
		/// draws it.
		/// </summary>
		private Statistics _modulusLine;
		/// <summary>
		/// Null when no yield was found or yield is suppressed; IsLabelVisible tests this before
		/// moving the yield labels to label 3.
		/// </summary>
		private Statistics _offsetLine;

		#endregion Fields
	}
}
