/*
 * Finds the largest plotted Y within the analysis range and reports its X and Y, plus time and
 * temperature when the matrix carries them. A fresh step adds the time and temperature columns
 * during initialization. DoAnalysis scans the range with the overridable IsNewExtreme and
 * FirstExtreme, and negates Y when the Y axis is inverted. GenerateTheoreticalCurve then places
 * one marker point from the stored outputs.
 */
namespace CalroVex.CommonComponents.Analysis.Models {
	/// <summary>
	/// Provides several algorithms for signals.
	/// </summary>
	public class SignalMaxStep : WizardStep {
		/// <summary>
		/// Output slots; the time and temperature slots are written only when more than three
		/// outputs exist.
		/// </summary>
		public const int ExtremeYIndexOutput = 0;
		public const int ExtremeXIndexOutput = 1;
		public const int ExtremeTimeIndexOutput = 2;
		public const int ExtremeTemperatureIndexOutput = 3;
		/// <summary>
		/// Time and temperature columns; time is recorded only when temperature is present too,
		/// since both are gated on more than three columns.
		/// </summary>
		protected const int TimeColumn = 2;
		protected const int TemperatureColumn = 3;

		public SignalMaxStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition) {
		}
		

		protected override void DoAnalysis() {
			int[] range = GetXIndexRange(0, 1, true);
			// A range without exactly two indexes leaves every output NaN.
			bool foundIt = range.Length == 2;
			double extremeX = double.NaN;
			double extremeY = double.NaN;
			double extremeTime = double.NaN;
			double extremeTemperature = double.NaN;
			bool includeTemp = matrix.ColumnCount > TemperatureColumn;

			if (foundIt) {
				extremeY = FirstExtreme;
				// With an inverted Y axis the search runs on -Y, so this step finds the lowest raw
				// Y and stores it negated: raw 1, 5, 3 stores -1.
				bool inverted = this.MatrixInputData.GraphAxes != null && (this.MatrixInputData.GraphAxes[1].ScaleType & CalroVex.CommonComponents.General.AxisScaleTypes.Inverted) > 0;
				for (int i = range[0]; i <= range[1]; i++) {
					double yValue = matrix[i, 1];
					if (inverted) {
						yValue = -yValue;
					}
					// The strict test keeps the first of equal extremes, and NaN never replaces
					// it, so an all-NaN range leaves X as NaN.
					if (IsNewExtreme(yValue, extremeY)) {
						extremeX = matrix[i, 0];
						extremeY = yValue;
						if (includeTemp) {
							extremeTime = matrix[i, TimeColumn];
							extremeTemperature = matrix[i, TemperatureColumn];
						}
					}
				}
			}
			OutputParameters[ExtremeXIndexOutput].Value = extremeX;
			OutputParameters[ExtremeYIndexOutput].Value = extremeY;
			if (OutputParameters.Count > TemperatureColumn) {
				OutputParameters[ExtremeTimeIndexOutput].Value = extremeTime;
				OutputParameters[ExtremeTemperatureIndexOutput].Value = extremeTemperature;
			}
		}

		protected virtual bool IsNewExtreme(double value, double currentExtreme) {
			return value > currentExtreme;
		}

		protected virtual double FirstExtreme => double.NegativeInfinity;


		public override void GenerateTheoreticalCurve() {
			outputMatrix.RowCount = 1;
			double extremeX = OutputParameters[ExtremeXIndexOutput].Value;
			double extremeY = OutputParameters[ExtremeYIndexOutput].Value;
			// Without an extreme, the marker falls back to the middle matrix row, for example row
			// 3 of 7.
			if (!double.IsNaN(extremeX) && !double.IsNaN(extremeY)) {
				outputMatrix[0, (int)Dimension.X] = extremeX;
				bool inverted = this.MatrixInputData.GraphAxes != null && (this.MatrixInputData.GraphAxes[1].ScaleType & CalroVex.CommonComponents.General.AxisScaleTypes.Inverted) > 0;
				if (inverted) {
					// Undoes the search negation so the marker sits on the raw data value.
					extremeY = -extremeY;
				}
				outputMatrix[0, (int)Dimension.Y] = extremeY;
			} else {
				int ind = matrix.RowCount / 2;
				outputMatrix[0, (int)Dimension.X] = matrix[ind, (int)Dimension.X];
				outputMatrix[0, (int)Dimension.Y] = matrix[ind, (int)Dimension.Y];
			}
		}

		public override IAnalysisInputParametersForm InputParametersForm => null;

		protected override bool BespokeInitializationEpilogue() {
			bool initialized = base.BespokeInitializationEpilogue();
			if (initialized && MatrixInputData.InputZone != null && !_deserialized) {
				// A fresh step with an input zone returns the time-and-temperature check's result
				// instead of the base result.
				return CheckForAndAddTimeAndTemperature(true);
			} else {
				return initialized;
			}
		}
	}
}
