/*
 * Computes a running trapezoidal integral of the Y column over time, or over temperature when Y is
 * a heat capacity, and appends it to the input zone as an extra series. Initialization adds matrix
 * columns for experiment time and temperature. DoAnalysis then chooses an area type from the
 * percentage flag and the Y unit, and subtracts either a linear baseline through the two limit
 * points or nothing. It accumulates the area row by row, optionally mirrors the curve, and
 * publishes the final sum into one of three outputs. GenerateTheoreticalCurve draws the baseline,
 * and IsLabelVisible hides outputs left as NaN.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using TANotificationCenter;

namespace CalroVex.CommonComponents.Analysis.Models {
	/// <summary>
	/// Implements the Running Integral algorithm
	/// </summary>
	public class RunningIntegralStep : WizardStep {
		private readonly AnalysisParameterHelper _paramHelper;
		/// <summary>
		/// Running integral per matrix row; entry 0 is 0 before any inversion.
		/// </summary>
		private TAVector _vecInt;
		private AreaType _areaType;
		private const int XInd = 0;
		private const int YInd = 1;
		/// <summary>
		/// Set during initialization from the input zone; without time, DoAnalysis falls back to
		/// area type None and integrates over X.
		/// </summary>
		private bool _timePresent = false;
		private bool _temperaturePresent = false;
		/// <summary>
		/// Unit-type ids matched exactly by IsHeatCapacityNormalized, IsHeatCapacity and
		/// IsHeatFlowNormalized.
		/// </summary>
		private readonly Guid _heatCapacityNormalizedUnit = new Guid("{12C531E5-BB74-4181-8F96-18BCA8DC3A24}");
		private readonly Guid _heatCapacityUnit = new Guid("{78509D21-57B3-454b-9DE6-16E143E50165}");
		private readonly Guid _normalizedHeatFlowUnitTypeId = new Guid("{17728a7d-e128-4fc9-af35-240e23001755}");
		private readonly Guid _heatFlowNormalizedPerMahUnitTypeId = new Guid("{a823b021-5d3c-4e9f-8b01-1a2b3c4d5e6f}");
		/// <summary>
		/// Matrix column holding experiment time; redirected to the X column when the input has no
		/// time variable.
		/// </summary>
		private int _timeInd = 2;
		/// <summary>
		/// Stays 3 even without time, because the column added first is still created, so
		/// temperature always lands in column 3.
		/// </summary>
		private int _temperatureInd = 3;

		/// <summary>
		/// Row limits set on each DoAnalysis; they pick the baseline end points, not the rows that
		/// are integrated.
		/// </summary>
		private int _iStart = -1;
		private int _iEnd = -1;

		public RunningIntegralStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition) {
			_paramHelper = new AnalysisParameterHelper(this);
			// Only a step without loaded parameters gets the linear baseline default; loaded
			// parameters keep their stored choice.
			if (!InputParametersLoaded) {
				BaselineType = RunningIntBaselineType.LinearBase;
			}
		}


		/// <summary>
		/// Created on first access and cached; the model is passed only if it is a
		/// RunningIntegralModel, otherwise null.
		/// </summary>
		public override IAnalysisInputParametersForm InputParametersForm
			=> inputParametersForm ?? (inputParametersForm = new RunningIntegralParameterForm(_model as RunningIntegralModel));

		/// <summary>
		///     The additions are not allowed after indices are incremented by additional columns.
		/// </summary>
		/// <returns></returns>
		protected override bool BespokeInitializationEpilogue() {
			bool initialized = base.BespokeInitializationEpilogue();
			if (initialized) {
				IResultsZone inputZone = MatrixInputData.InputZone;
				// Columns are added only on first initialization; the deserialized branch below
				// just recomputes the flags and the time index.
				if (!_deserialized) {
					// Column 2 is filled with experiment time below; when time is absent it is
					// left unfilled and X is used instead.
					matrix.ColumnCount++; // add column for integral
					_timePresent = ((IResultsZoneMain)inputZone).Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds);
					if (_timePresent) {
						for (int i = 0; i < matrix.RowCount; i++) {
							// Matrix row i maps to a point number in the input zone, so the value
							// is read from that source row, not from row i.
							int rowNum = MatrixInputData.InputDataPointNumbers[0][i];
							matrix[i, _timeInd] = ((IResultsZoneMain)MatrixInputData.InputZone).Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, rowNum);
						}
					} else {
						_timeInd = XInd;
					}
					_temperaturePresent = ((IResultsZoneMain)inputZone).Matrix.ContainsVariable(VariableConstants.Temperature);
					if (_temperaturePresent) {
						matrix.ColumnCount++; // add colum for temperature
						for (int i = 0; i < matrix.RowCount; i++) {
							int rowNum = MatrixInputData.InputDataPointNumbers[0][i];
							matrix[i, _temperatureInd] = ((IResultsZoneMain)MatrixInputData.InputZone).Matrix.GetDouble(VariableConstants.Temperature, rowNum);
						}
					}
				} else {
					_timePresent = ((IResultsZoneMain)inputZone).Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds);
					if (_timePresent) { } else {
						_timeInd = XInd;
					}
					_temperaturePresent = ((IResultsZoneMain)inputZone).Matrix.ContainsVariable(VariableConstants.Temperature);

				}
			}
			return initialized;
		}

		/// <summary>
		///     Invokes the Running Integral Algorithm
		/// </summary>
		protected override void DoAnalysis() {
			int[] limits = GetXIndexRange(XInd, YInd, true);
			_iStart = limits[0];
			_iEnd = limits[1];
			Guid yVarId = MatrixInputData.Variables[YInd];
			// Percentage wins over units, and without a time column even heat-flow data gets area
			// type None.
			if (IsPercentage) {
				_areaType = AreaType.Percent;
			} else if (!_timePresent) {
				_areaType = AreaType.None;
			} else if (IsHeatFlow(yVarId) || IsHeatCapacity(yVarId)) {
				_areaType = AreaType.Enthalpy;
			} else if (IsHeatFlowNormalized(yVarId) || IsHeatCapacityNormalized(yVarId)) {
				_areaType = AreaType.NormEnthalpy;
			} else {
				_areaType = AreaType.None;
			}
			_paramHelper.SetOutput(AnalysisVariableConstants.RunInt_IntegralType, (int)_areaType);
			double yStart = GetEndPointY(0);
			double yEnd = GetEndPointY(1);
			int len = matrix.RowCount;
			double sum = 0.0;
			_vecInt = new TAVector(len);
			_vecInt[0] = 0.0;
			int dimInd = IsHeatCapacity(yVarId) || IsHeatCapacityNormalized(yVarId) ? _temperatureInd : _timeInd;   // if y units are heat capacity, convert from temperature,
																													// else convert from time
			double xMin = matrix[_iStart, dimInd];
			// The baseline runs through (xMin, yStart) and (xMax, yEnd) in the integration
			// variable, which is time or temperature rather than X.
			double xMax = matrix[_iEnd, dimInd];

			if (BaselineType == RunningIntBaselineType.LinearBase) {
				// Example: xMin 10, xMax 20, yStart 1 and yEnd 3 give a = 0.2 and b = -1, so the
				// line passes 1 at 10 and 3 at 20.
				double a = (yEnd - yStart) / (xMax - xMin);
				double b = yEnd - a * xMax;
				// Baseline-subtracted Y of row 0 (XInd serves as the row index), the left side of
				// the first trapezoid.
				double yPrev = matrix[XInd, 1] - (a * matrix[XInd, dimInd] + b);
				// Every matrix row is integrated, not only the rows from _iStart to _iEnd.
				for (int i = 1; i < len; i++) {
					double dArea = matrix[i, dimInd] - matrix[i - 1, dimInd];
					// For non-heat units the step is converted from seconds to display time, while
					// heat-type Y is converted from display to internal units instead.
					if (!IsHeatFlow(yVarId) && !IsHeatFlowNormalized(yVarId) && !IsHeatCapacity(yVarId) && !IsHeatCapacityNormalized(yVarId)) {
						dArea = ToDisplay(VariableConstants.TimeSeconds, dArea);
					}
					double y_this = matrix[i, YInd] - (a * matrix[i, dimInd] + b);
					double avgY = (y_this + yPrev) / 2.0;
					if (IsHeatFlow(yVarId) || IsHeatFlowNormalized(yVarId) || IsHeatCapacity(yVarId) || IsHeatCapacityNormalized(yVarId)) {
						avgY = fromDisplay(yVarId, avgY);
					}
					yPrev = y_this;
					// The signed step matches the zero-baseline branch, so the area changes sign
					// where the integration variable decreases.
					sum += dArea * avgY;
					// Example: integration values 0, 1, 2 with baseline-subtracted Y of 0, 2, 2
					// add 1 and then 2, so _vecInt is 0, 1, 3.
					_vecInt[i] = sum;
				}
			} else {  // RunningIntBaselineType.Zero
				for (int i = 1; i < len; i++) {
					double dArea = matrix[i, dimInd] - matrix[i - 1, dimInd];
					if (!IsHeatFlow(yVarId) && !IsHeatFlowNormalized(yVarId) && !IsHeatCapacity(yVarId) && !IsHeatCapacityNormalized(yVarId)) {
						dArea = ToDisplay(VariableConstants.TimeSeconds, dArea);
					}
					// Plain trapezoid average of raw Y, with no baseline subtracted.
					double avgY = (matrix[i, YInd] + matrix[i - 1, YInd]) / 2.0;
					if (IsHeatFlow(yVarId) || IsHeatFlowNormalized(yVarId) || IsHeatCapacity(yVarId) || IsHeatCapacityNormalized(yVarId)) {
						avgY = fromDisplay(yVarId, avgY);
					}
					sum += dArea * avgY;
					_vecInt[i] = sum;
				}
			}
			// Each value v becomes max + min - v, which swaps the top and bottom of the curve: 0,
			// 1, 3 becomes 3, 2, 0. The sum reported below is not inverted.
			if (IsInverted) {
				double max = _vecInt.Max;
				double min = _vecInt.Min;
				for (int i = 0; i < len; i++) {
					double val = _vecInt[i] - min;
					_vecInt[i] = max - val;
				}
			}
			// Only one of the three totals receives the sum, chosen by the Y unit; the others stay
			// NaN, which IsLabelVisible uses to hide them.
			double totalArea = double.NaN;
			double hfIntegral = double.NaN;
			double normHfIntegral = double.NaN;
			if (IsHeatFlow(yVarId) || IsHeatCapacity(yVarId)) {
				hfIntegral = sum;
			} else if (IsHeatFlowNormalized(yVarId) || IsHeatCapacityNormalized(yVarId)) {
				normHfIntegral = sum;
			} else {
				totalArea = sum;
			}
			_paramHelper.SetOutput(AnalysisVariableConstants.RunInt_TotalArea, totalArea);
			_paramHelper.SetOutput(AnalysisVariableConstants.RunInt_HfIntegral, hfIntegral);
			_paramHelper.SetOutput(AnalysisVariableConstants.RunInt_NormHfIntegral, normHfIntegral);

			Guid markerVariable;
			// The area type picks the result variable and the marker variable the curve is stored
			// under.
			Guid xyVarId = getIntegralVariableId(_areaType, out markerVariable);
			// The last argument is the value of largest magnitude: with max 3 and min -5 it is -5,
			// and on a tie the min is used.
			AddAdditionalInputZoneData(xyVarId, markerVariable, _vecInt.ToArray(), null, IsPercentage,
				Math.Abs(_vecInt.Max) > Math.Abs(_vecInt.Min) ? _vecInt.Max : _vecInt.Min, true);
		}

		public override void GenerateTheoreticalCurve() {
			// The baseline is drawn as three collinear points: both end points and their midpoint.
			if (BaselineType == RunningIntBaselineType.LinearBase) {
				outputMatrix.RowCount = 3;
				outputMatrix[0, 0] = GetEndPointX(0);
				outputMatrix[0, 1] = GetEndPointY(0);
				outputMatrix[2, 0] = GetEndPointX(1);
				outputMatrix[2, 1] = GetEndPointY(1);
				outputMatrix[1, 0] = (outputMatrix[0, 0] + outputMatrix[2, 0]) / 2;
				outputMatrix[1, 1] = (outputMatrix[0, 1] + outputMatrix[2, 1]) / 2;
			} else {
				SetOutputToSingleCentralPoint();
			}
		}

		protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility) {
			suppressText = false;
			labelIndex = 0;
			bool visible = base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
			// NaN outputs, such as the two unused integral totals, get no label; non-double
			// outputs keep the base visibility.
			if (visible && type == AnalysisParameterType.OutputValue) {
				Scalar output = OutputParameters[index].Scalar;
				if (output.StorageType == ValueStorageType.Double) {
					double val = output.GetNumericValue();
					visible = !double.IsNaN(val);
				}
			}
			return visible;
		}

		// This step computes the integral within the CLIPPED ranges. The graph requires spots to be un-clipped.
		// The overridden Properties ensure that clipping and un-clipping happen in the right order.
		protected override bool RequiresClipping => true;
		protected override bool RequiresUnclipping => true;

		/// <summary>
		/// Any nonzero stored value counts as true, for this flag and for IsInverted.
		/// </summary>
		protected bool IsPercentage => _paramHelper.GetInputInt(AnalysisVariableConstants.RunningIntegralAsPercentage) != 0;

		protected bool IsInverted => _paramHelper.GetInputInt(AnalysisVariableConstants.RunInt_Inverted) != 0;

		/// <summary>
		/// Read through a variable constant but written through a scalar id; the constructor uses
		/// the setter to store the default.
		/// </summary>
		protected RunningIntBaselineType BaselineType {
			get => (RunningIntBaselineType)_paramHelper.GetInputInt(AnalysisVariableConstants.RunInt_BaselineType);
			set => _paramHelper.SetInput(AnalysisScalarIds.RunInt_BaselineType, (int)value);
		}

		/// <summary>
		/// Area type None, and any type not listed, falls back to the plain area variable and
		/// marker.
		/// </summary>
		private Guid getIntegralVariableId(AreaType areaType, out Guid markerVariable) {
			Guid ret = AnalysisVariableConstants.RunInt_Area;
			markerVariable = AnalysisVariableConstants.RunInt_AreaMarker;
			switch (areaType) {
				case AreaType.Percent:
					ret = AnalysisVariableConstants.RunInt_PercentageArea;
					markerVariable = AnalysisVariableConstants.RunInt_PercentageAreaMarker;
					break;
				case AreaType.Enthalpy:
					ret = AnalysisVariableConstants.RunInt_HfIntegral;
					markerVariable = AnalysisVariableConstants.RunInt_HfIntegralMarker;
					break;
				case AreaType.NormEnthalpy:
					ret = AnalysisVariableConstants.RunInt_NormHfIntegral;
					markerVariable = AnalysisVariableConstants.RunInt_NormHfIntegralMarker;
					break;
			}
			return ret;
		}

		/// <summary>
		/// Both conversions look up the variable and apply the application's current display
		/// preferences on every call.
		/// </summary>
		private double fromDisplay(Guid varId, double x) {
			IVariablePreferences prefs = ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences;
			Variable variable = VariablesManager.Instance.FindVariable(varId);
			return variable.ConvertFromDisplay(x, prefs, null);
		}

		private double ToDisplay(Guid varId, double x) {
			IVariablePreferences prefs = ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences;
			Variable variable = VariablesManager.Instance.FindVariable(varId);
			return variable.ConvertToDisplay(x, prefs, null);
		}

		/// <summary>
		/// Heat flow is matched by unit converter name and the other three tests by exact unit-type
		/// id; an unknown variable id gives false.
		/// </summary>
		private bool IsHeatFlow(Guid id) {
			Variable v = VariablesManager.Instance.FindVariable(id);
			return v != null && v.UnitType.ConverterType == "HeatFlow";
		}

		private bool IsHeatFlowNormalized(Guid id) {
			Variable v = VariablesManager.Instance.FindVariable(id);
			return v != null && (v.UnitType.Id == _normalizedHeatFlowUnitTypeId || v.UnitType.Id == _heatFlowNormalizedPerMahUnitTypeId);
		}

		private bool IsHeatCapacity(Guid id) {
			Variable v = VariablesManager.Instance.FindVariable(id);
			return v != null && v.UnitType.Id == _heatCapacityUnit;
		}

		private bool IsHeatCapacityNormalized(Guid id) {
			Variable v = VariablesManager.Instance.FindVariable(id);
			return v != null && v.UnitType.Id == _heatCapacityNormalizedUnit;
		}

		public override bool OrderLimitsByIncreasingIndex => true;
	}
}
