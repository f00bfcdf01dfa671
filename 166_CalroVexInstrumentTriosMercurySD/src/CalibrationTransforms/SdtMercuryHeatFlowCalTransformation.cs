namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
	using System.Linq;
	using System.Text;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.CommonComponents.Analysis;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using CalroVex.MercuryCommonTestService.Enums;
	using CalroVex.MercuryCommonTestService.Model;
	using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
	using CalroVex.Thermal.Mercury.InstrumentSupport;
	using ThermalResources = CalroVex.ThermalResources.Properties;

	/// <summary>
	/// Heat flow calibration transform. It takes two heat flow calibration runs, an empty pan and a
	/// sapphire run, and writes one calibration analysis file. That file holds an E-curve zone,
	/// copies of both input runs, a dual weight drift zone and a dual delta T zone.
	/// </summary>
	public class SdtMercuryHeatFlowCalTransformation : SdtBaseTransformation
	{
		/*------ Constants ------*/
		private const int HeatFlowTemperatureColumn = 0;
		/// <summary>
		/// These column indices must follow the order of _requiredSignals. Each TAMatrix built from
		/// that list in Transform uses the list order for its columns, so LinearInterpolate(3, 6,
		/// ...) means dual temperature to uncalibrated weight A.
		/// </summary>
		private const int TimeColumn = 1;
		private const int DeltaTColumn = 2;
		private const int DualTemperatureColumn = 3;
		private const int DualDeltaAColumn = 4;
		private const int DualDeltaBColumn = 5;
		private const int DualWeightUncalibratedAColumn = 6;
		private const int DualWeightUncalibratedBColumn = 7;

		/// <summary>
		/// The dual delta T table is sampled every 5 degrees. The heat flow and weight tables are
		/// sampled every 50.
		/// </summary>
		private const double _temperatureIncrementForDeltaT_C = 5d;
		private const double _temperatureIncrementForHeatFlowandWeight_C = 50d;
		/// <summary>
		/// Fixed lower bound of the calibration range. It is always used as the start temperature.
		/// </summary>
		private const double LowerTemperature = 100d;

		/*------ Member Variables ------*/
		private readonly double[] _sampleMass = new double[2];
		/// <summary>
		/// Set to true when the file's thermocouple scalar equals 1. The index follows the input
		/// file order, not empty or sample.
		/// </summary>
		private readonly bool[] _isTypeR = new bool[2];

		private int _emptyRunIndex;
		private int _sampleRunIndex;

		/// <summary>
		/// Set when any empty-run delta T reaches the sapphire delta T inside the range. Transform
		/// copies it onto the output file. It does not make CanTransform return false.
		/// </summary>
		public bool InvalidDeltaT;

		/*------ Transform Parameters ------*/
		private double _startTemperature;
		private double _stopTemperature;

		/*------ Transform Settings ------*/

		[System.ComponentModel.Localizable(false)]
		public static string TypeName => MercurySdtTransformationTypes.HeatFlow;

		public override string Type => TypeName;

		public override string FileNameModifier => ThermalResources.Resources.FileNameModifierHeatFlowCalibration;

		public override string TransformationName => ThermalResources.Resources.TransformationNameHeatFlowCalibration;

		/// <summary>
		/// The order here fixes the column order used in Transform. Reordering it breaks every
		/// numeric column index in that method.
		/// </summary>
		private readonly System.Collections.Generic.List<System.Guid> _requiredSignals = new System.Collections.Generic.List<System.Guid>
																							{ 
																								ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.TemperatureVariable,
																								CommonComponents.Variables.VariableConstants.ExperimentTimeSeconds,
																								ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.DeltaTVariable,
																								ThermalCommon.Analysis.SDTDualWeightAnalysisVariables.Temperature, 
																								ThermalCommon.Analysis.SDTDualDeltaTAnalysisVariables.DeltaTA,
																								ThermalCommon.Analysis.SDTDualDeltaTAnalysisVariables.DeltaTB,	
																								ThermalCommon.Analysis.SDTDualWeightAnalysisVariables.UncalibratedWeightA, 
																								ThermalCommon.Analysis.SDTDualWeightAnalysisVariables.UncalibratedWeightB 
																							};

		public override bool CanTransform(System.Collections.Generic.List<CommonComponents.ResultsHandler.IResultsFile> results)
		{
			// The instance keeps state between calls, so the result and flag are reset on every
			// check.
			this.LastResult = ThermalCommon.Calibration.AutoCalResult.AUTO_CAL_SUCCEED;
			this.InvalidDeltaT = false;

			if (!base.CanTransform(results))
			{
				return (false);
			}

			var canTransform = false;
			// Exactly two files are required: one empty run and one sapphire run.
			if (results.Count == 2)
			{
				// First task of the analysis algorithm is to identify the empty and sample files.
				canTransform = true;

				this._emptyRunIndex = -1;
				this._sampleRunIndex = -1;

				for (var fileIndex = 0; fileIndex < 2; ++fileIndex)
				{
					var file = results[fileIndex];

					// File must be a valid file and of the right type
					var file1 = file as ResultsFileMercurySDT;
					// A wrong or untyped file ends the check at once. The later checks only clear
					// canTransform, so every other problem in both files still gets logged.
					if ((file1 == null) || (file1.ProcedurePreamble == null) ||
						(file1.ProcedurePreamble.Test_TestType != MercuryProcedureType.CalibrationHeatFlow))
					{
						if (this.CanTransformLoggingEnabled)
						{
							Utils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, A file's test is null or its test type is not heat flow",
																							  ex: null);
						}
						this.LastResult = ThermalCommon.Calibration.AutoCalResult.WRONG_FILE_TYPE;
						return (false);
					}

					if (canTransform)
					{
						// File must have a T Couple defined
						if (file.ScalarPool.MainBucket.Contains(ThermalCommon.ThermalScalarIds.ThermocoupleType_int))
						{
							// Any thermocouple value other than 1 is stored as false.
							this._isTypeR[fileIndex] = file.ScalarPool.MainBucket[ThermalCommon.ThermalScalarIds.ThermocoupleType_int].GetInt() == 1;
						}
						else
						{
							this.LastResult = ThermalCommon.Calibration.AutoCalResult.WRONG_FILE_TYPE;
							Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, ThermalCommon.Log.Error_LogBookDuringCalibration,
															   "Heat flow calibration: cannot analyze files due to missing thermocouple type",
																	   innerException: null, refreshLogBook: false);
							canTransform = false;
						}
					}

					// First throws if the procedure has no ramp segment. A ramp that is present
					// but not a MercuryRampSegment is reported as a non-constant heat rate.
					var ramp = file1.TestObject.Procedure.Segments.First(x => x.Type == SegmentType.Ramp) as RampSegment;
					if (ramp != null)
					{
						if (!(ramp.InstrumentItemSegment is MercuryRampSegment))
						{
							Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, ThermalCommon.Log.Error_LogBookDuringCalibration,
															   "Heat flow calibration: cannot analyze files due to missing ramp segment",
																	   innerException: null, refreshLogBook: false);
							this.LastResult = ThermalCommon.Calibration.AutoCalResult.HEAT_RATE_NOT_CONSTANT;
							canTransform = false;
						}
					}

					// There must only be one zone in the heat flow calibration
					if (file.Count != 1)
					{
						Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, ThermalCommon.Log.Error_LogBookDuringCalibration,
														   "Heat flow calibration: cannot analyze files due to missing data",
																   innerException: null, refreshLogBook: false);
						this.LastResult = ThermalCommon.Calibration.AutoCalResult.HEAT_FLOW_ISOTHERM_NOT_FOUND;
						canTransform = false;
					}

					StringBuilder missingVariablesMsgBuilder;
					if ((file.Count > 0) && !HasVariables(file, _requiredSignals, out missingVariablesMsgBuilder))
					{
						Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, ThermalCommon.Log.Error_LogBookDuringCalibration,
														   missingVariablesMsgBuilder.ToString(),
																   innerException: null, refreshLogBook: false);
						this.LastResult = ThermalCommon.Calibration.AutoCalResult.CAL_VARIABLE_MISSING;
						canTransform = false;
					}
				}

				if (!canTransform)
				{
					// Mass comparison and range checks below assume both files passed every test
					// above.
					return (canTransform);
				}

				// Compare the sample sizes
				this._sampleMass[0] = ((ThermalCommon.SampleThermal)((CommonComponents.ResultsHandler.InstrumentGeneral.IHasSample)results[0]).Sample).SampleSize;
				this._sampleMass[1] = ((ThermalCommon.SampleThermal)((CommonComponents.ResultsHandler.InstrumentGeneral.IHasSample)results[1]).Sample).SampleSize;

				// The lighter run is taken as the empty pan. With equal masses, file 0 becomes the
				// empty run.
				if (this._sampleMass[0] > this._sampleMass[1])
				{
					this._emptyRunIndex = 1;
					this._sampleRunIndex = 0;
				}
				else
				{
					this._emptyRunIndex = 0;
					this._sampleRunIndex = 1;
				}

				// Identify the temperature range.  It needs to be the same in all the three tests (empty, sapphire and ldpe) but since
				// we identify the empty run as the run with smallest mass the right thing to do is take hold of the portion of both
				// sapphire and empty run that overlap. We calculate what is common temperature between the two
				var minPointCount = System.Math.Min(results[this._emptyRunIndex][0].Matrix.PointCount, results[this._sampleRunIndex][0].Matrix.PointCount);
				var emptyRunDeltaT = results[this._emptyRunIndex][0].Matrix.GetDoubles(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.DeltaTVariable, 0, minPointCount, true);
				var sapphireRunDeltaT = results[this._sampleRunIndex][0].Matrix.GetDoubles(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.DeltaTVariable, 0, minPointCount, true);
				var emptyRunTemperature = results[this._emptyRunIndex][0].Matrix.GetDoubles(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.TemperatureVariable, 0, minPointCount, true);
				// Column 0 is temperature and column 1 is delta T. The sapphire run is looked up
				// by temperature because its points need not line up with the empty run's points.
				var sapphireMatrix = new CommonComponents.Analysis.TAMatrix(results[this._sampleRunIndex][0].Matrix, ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.TemperatureVariable, ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.DeltaTVariable);

				this._startTemperature = LowerTemperature;
				Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, ThermalCommon.Log.Error_LogBookDuringCalibration,
								   $"Heat flow calibration start temperature set to: {this._startTemperature}",
										   innerException: null, refreshLogBook: false);

				// ----------------------------------------------------------------------
				// Determine the stop temperature.  Find point corresponding to the stop temperature of the temperature interval.
				var matrix = results[this._emptyRunIndex][0].Matrix;
				var lastIndex = matrix.GetLastValidDefinedAndNotHiddenIndex(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.TemperatureVariable);
				// The Min keeps the index inside the shared point range. The cast truncates the
				// temperature, so 987.6 becomes 987.
				var lastTemperature = (int)emptyRunTemperature[System.Math.Min(lastIndex, minPointCount - 1)];
				// Rounds down to a multiple of 50, so every 50-degree table point lies inside the
				// data. For example, 987 - (987 % 50) = 950.
				this._stopTemperature = lastTemperature - (lastTemperature % _temperatureIncrementForHeatFlowandWeight_C);

				// Now - check that the empty delta T is smaller then sapphire Delta T values for the temperature range
				// Should be the whole range, but we need it at least for the part between the start and stop temperatures
				for (var i = 0; (i < minPointCount) && canTransform; i++)
				{
					var temperature = emptyRunTemperature[i];
					if ((temperature < this._startTemperature) || (temperature > this._stopTemperature))
					{
						continue;
					}

					var samTemperature = sapphireMatrix.LinearInterpolate(0, 1, temperature, true);
					var emtTemperature = emptyRunDeltaT[i];

					if (double.IsNaN(emtTemperature) || double.IsNaN(samTemperature) || (emtTemperature < samTemperature))
					{
						continue;
					}

					// The first offending point is logged and the scan stops, so only one point is
					// reported.
					this.InvalidDeltaT = true;
					Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, ThermalCommon.Log.Error_LogBookDuringCalibration,
									   "Heat flow calibration empty higher than sapphire: Sapphire:" + samTemperature + " Empty: " + emtTemperature,
											   innerException: null, refreshLogBook: false);

					break;
				}

				if (!canTransform)
				{
					Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, ThermalCommon.Log.Error_LogBookDuringCalibration,
									   "Heat flow calibration: cannot analyze files due to empty Delta T values > Sapphire Delta T values",
											   innerException: null, refreshLogBook: false);
					this.LastResult = ThermalCommon.Calibration.AutoCalResult.HEAT_FLOW_SAPPHIRE_DELTAT_TOO_HIGH;
				}
			}
			else
			{
				if (this.CanTransformLoggingEnabled)
				{
					Utils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Too many files selected for a heat flow (should be 2, found " + results.Count + ")",
																						  ex: null);
				}
				this.LastResult = ThermalCommon.Calibration.AutoCalResult.WRONG_NUMBER_FILES;
			}

			return (canTransform);
		}

		public override bool CanTransform(CommonComponents.ResultsHandler.IResultsFile results, System.Collections.Generic.List<int> stepIndices)
		{
			// Calibration of single steps in one file is never offered.
			return (false);
		}

		public override System.Collections.Generic.List<CommonComponents.ResultsHandler.IResultsFile> Transform(
			System.Collections.Generic.List<CommonComponents.ResultsHandler.IResultsFile> results, out int baseFileIndex)
		{
			baseFileIndex = 0;
			var f = new System.Collections.Generic.List<CommonComponents.ResultsHandler.IResultsFile>();

			// Run again so the run indices and the start/stop temperatures match these inputs. The
			// caller's earlier check may have used other files.
			if (!this.CanTransform(results))
			{
				Utils.MainAppNotify.NotifyNoDialogDebug("Failed the can transform, cannot transform",
														  ex: null);
				return (f);
			}

			// The empty-pan delta T flag travels with the output so later consumers can see it.
			var casData = new ResultsFileMercurySdtCalAnalysis();
			casData.InvalidDeltaTSignal = this.InvalidDeltaT;
			f.Add(casData);

			// The sapphire mass is scaled by 1,000,000 before it enters the E-curve.
			var sampleMass = this._sampleMass[this._sampleRunIndex] * 1000000;

			// Remove any NaN (DataGaps) from the data
			var format = new CommonComponents.Analysis.TAMatrix(results[this._emptyRunIndex][0].Matrix, _requiredSignals, false);
			format.RemoveNaN();
			var sapphireMatrix = new CommonComponents.Analysis.TAMatrix(results[this._sampleRunIndex][0].Matrix, _requiredSignals, false);
			sapphireMatrix.RemoveNaN();

			// determine a temperature range available within both sapphire and LDPE test so that we can normalize Imported LDPE test.
			// normalized LDPE delta T will have 1:1 correspondence for adjusted_time and temperature signals with the Sapphire trace
			var startIndex = format.LinearInterpolate(0, 1, this._startTemperature);
			var stopIndex = format.LinearInterpolate(0, 1, this._stopTemperature);

			// normalization index - used to normalize imported curves using index instead of time.
			// While between sapphire and LDPE time and temperature may be offset, the index will be the same as they have same number of iostherms.
			// Isotherm by definition will start at the same mathematical point
			var normalizationIndex = (this._stopTemperature - this._startTemperature) / (stopIndex - startIndex);

			// Size of the array should be equal to number of point intervals (0, 50, 100... etc) from the start to stop temperature.
			var pointCount = (int)((this._stopTemperature - this._startTemperature) / _temperatureIncrementForHeatFlowandWeight_C) + 1;

			#region HEAT FLOW CALIBRATION ZONE: E', Temperature, Heat Capacity

			// Add heat flow calibration zone: E', Temperature, Heat Capacity
			// Will be added as a first zone to the analysis file
			var heatFlowCalibrationZone = casData.AddZone(ProcedureType.TWareCalibration, false, false, false, false);
			heatFlowCalibrationZone.RampType = (int)AnalysisRampType.HeatFlowCalibrationRamp;
			heatFlowCalibrationZone.Name = ThermalResources.Resources.SDTWeightCalTransformation_ECurveStepName;

			var hfCalMatrix = heatFlowCalibrationZone.Matrix;

			hfCalMatrix.AddVariable(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.TemperatureVariable);
			hfCalMatrix.AddVariable(ThermalCommon.ThermalVariableConstants.HeatCapacitySapphire);
			hfCalMatrix.AddVariable(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.Ecurve);
			hfCalMatrix.AddVariable(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.DeltaTVariable);
			hfCalMatrix.AddPoint(pointCount);

			for (var i = 0; i < pointCount; ++i)
			{
				// Define temperature for this point
				var temperature = this._startTemperature + (_temperatureIncrementForHeatFlowandWeight_C * i);
				hfCalMatrix.SetValue(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.TemperatureVariable, i, temperature, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);

				// From temperature determine the heat capacity
				var heatCapacity = CommonComponents.Analysis.ThermalUtils.CalculateSdtHeatCapacity(temperature);
				hfCalMatrix.SetValue(ThermalCommon.ThermalVariableConstants.HeatCapacitySapphire, i, heatCapacity, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);

				// Interpolate signals at the given temperature in empty and sapphire test
				var emptyRun = format.LinearInterpolate(0, 2, temperature);
				var sapphireRun = sapphireMatrix.LinearInterpolate(0, 2, temperature);

				// Divide the delta Ts, multiple it by the heat capacity of the sapphire, and normalization index
				var eCurve = (sampleMass * heatCapacity * normalizationIndex) / (sapphireRun - emptyRun);

				hfCalMatrix.SetValue(ThermalCommon.ThermalVariableConstants.MercurySDT_HeatFlowCalibration_ECurve, i, eCurve, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);
				// The empty-run delta T is stored beside each E' value.
				hfCalMatrix.SetValue(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.DeltaTVariable, i, emptyRun, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);
			}

			#endregion

			// Map the original 2 zones (empty and sampe) on the resulting data        
			this.TransferData(results, casData, this._emptyRunIndex, ThermalResources.Resources.SDTWeightCalTransformation_EmptyStepName);
			this.TransferData(results, casData, this._sampleRunIndex, ThermalResources.Resources.SDTWeightCalTransformation_SampleStepName);

			#region HeatFlow - Dual Weight Calibration Zone

			// Create and populate Dual Weight Cal Zone with A and B weights;
			// Data is used to calibrate weight output
			// This zone is required to allow calibration signal to be the signal shared between weights and temp signals
			// For the arrays need to calculate the number of the intervals (0, 50, 100...)
			pointCount = (int)((this._stopTemperature - this._startTemperature) / _temperatureIncrementForHeatFlowandWeight_C) + 1;
			var weightFlowCalibrationZone = casData.AddZone(ProcedureType.TWareCalibration, false, false, false, false);
			weightFlowCalibrationZone.RampType = (int)AnalysisRampType.DualWeightCalibration;
			weightFlowCalibrationZone.Name = ThermalResources.Resources.DualWeight;

			var weightCalMatrix = weightFlowCalibrationZone.Matrix;
			weightCalMatrix.AddVariable(ThermalCommon.Analysis.SDTDualWeightAnalysisVariables.Temperature);
			weightCalMatrix.AddVariable(ThermalCommon.Analysis.SDTDualWeightAnalysisVariables.WeightA);
			weightCalMatrix.AddVariable(ThermalCommon.Analysis.SDTDualWeightAnalysisVariables.WeightB);

			weightCalMatrix.AddPoint(pointCount);

			// Find first valid temp measurement
			var firstValidIndex = results[this._emptyRunIndex][0].Matrix.GetFirstValidDefinedAndNotHiddenIndex(ThermalCommon.Analysis.SDTDualWeightAnalysisVariables.Temperature);
			var firstTemperature = results[this._emptyRunIndex][0].Matrix.GetDouble(ThermalCommon.Analysis.SDTDualWeightAnalysisVariables.Temperature, firstValidIndex);
			// Column 3 is dual temperature, and columns 6 and 7 are the uncalibrated weights A and
			// B.
			var startWeightA = format.LinearInterpolate(3, 6, firstTemperature);
			var startWeightB = format.LinearInterpolate(3, 7, firstTemperature);

			// Note - use temproary buffers to make calculation for a and b weight and save it in a cal file
			Utils.MainAppNotify.NotifyNoDialogDebug("Dual Weight Cal Transform initial uncalibrated weight A = " + startWeightA + " mg",
																					   ex: null);
			Utils.MainAppNotify.NotifyNoDialogDebug("Dual Weight Cal Transform initial uncalibrated weight B = " + startWeightB + " mg",
																					   ex: null);

			for (var i = 0; i < pointCount; ++i)
			{
				// Set temperature for this point
				var temperature = firstTemperature + (_temperatureIncrementForHeatFlowandWeight_C * i);
				weightCalMatrix.SetValue(ThermalCommon.Analysis.SDTDualWeightAnalysisVariables.Temperature, i, temperature, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);

				// Calulcate the A and B weights at the given temperature.
				// Convert to Kg
				var weightA = (format.LinearInterpolate(3, 6, temperature) - startWeightA);
				// The drift is stored scaled by 1e-6.
				weightCalMatrix.SetValue(ThermalCommon.Analysis.SDTDualWeightAnalysisVariables.WeightA, i, weightA * 1e-6, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);

				// Convert to Kg
				var weightB = (format.LinearInterpolate(3, 7, temperature) - startWeightB);
				weightCalMatrix.SetValue(ThermalCommon.Analysis.SDTDualWeightAnalysisVariables.WeightB, i, weightB * 1e-6, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);
			}

			#endregion

			#region Dual Delta T signal

			// Create and populate Dual Delta T Cal Zone with  Delta T A, and Delta T;
			// Data is used to calibrate Delta T output relative to Dual Delta T signal
			// This zone is required to make labview software to calibrate temperature signals relative to the other
			pointCount = (int)((this._stopTemperature - this._startTemperature) / _temperatureIncrementForDeltaT_C) + 1;
			var deltaTCalibrationZone = casData.AddZone(ProcedureType.TWareCalibration, false, false, false, false);
			deltaTCalibrationZone.RampType = (int)AnalysisRampType.DualDeltaTCalibration;
			deltaTCalibrationZone.Name = ThermalResources.Resources.DualDeltaT;

			var dualDeltaTMatrix = deltaTCalibrationZone.Matrix;
			dualDeltaTMatrix.AddVariable(ThermalCommon.Analysis.SDTDualDeltaTAnalysisVariables.Temperature);
			dualDeltaTMatrix.AddVariable(ThermalCommon.Analysis.SDTDualDeltaTAnalysisVariables.DeltaTA);
			dualDeltaTMatrix.AddVariable(ThermalCommon.Analysis.SDTDualDeltaTAnalysisVariables.DeltaTB);
			dualDeltaTMatrix.AddPoint(pointCount);

			for (var i = 0; i < pointCount; ++i)
			{
				// Define temperature for this point
				var temperature = this._startTemperature + (_temperatureIncrementForDeltaT_C * i);
				dualDeltaTMatrix.SetValue(ThermalCommon.Analysis.SDTDualDeltaTAnalysisVariables.Temperature, i, temperature, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);

				// Columns 4 and 5 are delta T A and delta T B, read against dual temperature in
				// column 3.
				var deltaTA = format.LinearInterpolate(3, 4, temperature);
				dualDeltaTMatrix.SetValue(ThermalCommon.Analysis.SDTDualDeltaTAnalysisVariables.DeltaTA, i, deltaTA, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);

				var deltaTB = format.LinearInterpolate(3, 5, temperature);
				dualDeltaTMatrix.SetValue(ThermalCommon.Analysis.SDTDualDeltaTAnalysisVariables.DeltaTB, i, deltaTB, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);
			}
			#endregion

			// Scalars and the file name are set after all zones exist.
			this.SetAnalysisScalarsAndMeta(results, casData);

			// Summaries are added only when file 0's instrument is a TriosMercuryCommonInstrument.
			// Otherwise the file is returned without them.
			var device = ((CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)results[0].Doc).Instrument as Mercury.General.TriosMercuryCommonInstrument;
			if (device != null)
			{
				this.SetAnalysisSummarries(casData, device);
			}

			return (f);
		}

		private void TransferData(System.Collections.Generic.List<CommonComponents.ResultsHandler.IResultsFile> results, CommonComponents.ResultsHandler.IResultsFile newResults,
								  int zoneIndex, string stepName)
		{
			// Add a new zone and move teh variables over
			var thisZone = newResults.AddZone(ProcedureType.TWareCalibration, false, false, false, false);
			thisZone.RampType = (int)AnalysisRampType.DirectCalibrationRamp;
			thisZone.Name = stepName;

			// zoneIndex selects an input file. Zone 0 of that file is copied.
			var tgtMatrix = results[zoneIndex][0].Matrix;
			var destMatrix = thisZone.Matrix;

			// Because it is a calibration zone, just copy Delta T and Temp but no additional storage required
			var v1 = tgtMatrix.GetDoubles(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.TemperatureVariable, 0, tgtMatrix.PointCount, true);
			var v2 = tgtMatrix.GetDoubles(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.DeltaTVariable, 0, tgtMatrix.PointCount, true);

			destMatrix.AddVariable(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.TemperatureVariable);
			destMatrix.AddVariable(ThermalCommon.Analysis.SDTHeatFlowAnalysisVariables.DeltaTVariable);

			// Points are added before SetValues so that both columns have the full length.
			destMatrix.AddPoint(tgtMatrix.PointCount);

			destMatrix.SetValues(0, 0, v1.Length, v1, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);
			destMatrix.SetValues(1, 0, v2.Length, v2, fromExperiment: CommonComponents.ResultsHandler.FromExperiment.Yes);
		}

		public override CommonComponents.ResultsHandler.ResultsDocDefaultViews DefaultViews
		{
			get
			{
				var defaultViews = new CommonComponents.ResultsHandler.ResultsDocDefaultViews(
					displayExperimentView: false,
					spreadsheetAndGraphViewsType: CommonComponents.ResultsHandler.ResultsDocDefaultViewType.DiscontinuousXYDotted)
				{
					AdditionalViews = { Utils.AppViewType.MercuryCalibrationService }
				};
				return (defaultViews);
			}
		}

		public override bool SetAnalysisSummarries(Mercury.General.ResultsFileMercuryCalAnalysis file, Mercury.General.TriosMercuryCommonInstrument instrument)
		{
			// The heat flow summary is added before the slope and offset are created. If either of
			// those is null, the list keeps only the heat flow entry and false is returned.
			MercuryCommonCalibrationService.ICalibrationSummaryBase csHeatFlow = instrument.CreateSpecificCalSummary(CalibrationTypes.HeatFlowProfile, file);
			if (csHeatFlow == null)
			{
				return (false);
			}

			if (file.AnalysisSummaries == null)
			{
				file.AnalysisSummaries = new System.Collections.Generic.List<MercuryCommonCalibrationService.ICalibrationSummaryBase>();
			}
			file.AnalysisSummaries.Add(csHeatFlow);

			MercuryCommonCalibrationService.ICalibrationSummaryBase csDcSlope = instrument.CreateSpecificCalSummary(CalibrationTypes.DualWeight, file);
			if (csDcSlope == null)
			{
				return (false);
			}

			MercuryCommonCalibrationService.ICalibrationSummaryBase csDcOffset = instrument.CreateSpecificCalSummary(CalibrationTypes.DualDeltaT, file);
			if (csDcOffset == null)
			{
				return (false);
			}

			// The slope and offset are added only when both exist.
			file.AnalysisSummaries.Add(csDcSlope);
			file.AnalysisSummaries.Add(csDcOffset);

			return (true);
		}

		public override void SetAnalysisScalarsAndMeta(System.Collections.Generic.List<CommonComponents.ResultsHandler.IResultsFile> inputFiles, Mercury.General.ResultsFileMercuryCalAnalysis analysisFile)
		{
			base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

			var scalars = analysisFile.ScalarPool.MainBucket;
			// These record the same 100..stop range that sized the tables.
			scalars[ThermalCommon.ThermalScalarIds.LowerTempLimit].SetNumericValue(this._startTemperature);
			scalars[ThermalCommon.ThermalScalarIds.UpperTempLimit].SetNumericValue(this._stopTemperature);

			var date = System.DateTime.Now;
			// Year, month, day, underscore, hour, minute, each field zero-padded.
			string dateTimeStr = $"{date.Year}{date.Month:D2}{date.Day:D2}_{date.Hour:D2}{date.Minute:D2}";
			string fileName = string.Format(ThermalResources.Resources.HeatFlowCalFileNameTemplate,
										base.GetSerialNumber(analysisFile), dateTimeStr);

			analysisFile.FullFileName = "[override]" + fileName;
		}

		private static bool HasVariables(CommonComponents.ResultsHandler.IResultsFile rf, System.Collections.Generic.List<System.Guid> variables, out StringBuilder missingVariablesText)
		{
			var isMissing = false;
			missingVariablesText = new StringBuilder(ThermalResources.Resources.CalibrationMissingVariablesError);

			// A file from another instrument type throws instead of being reported as missing
			// variables.
			if (!(((CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)rf.Doc).Instrument is Mercury.General.TriosMercuryCommonInstrument))
			{
				throw new System.Exception("HeatFlow Transfom could not retrieve Common instrument out of the result file");
			}

			foreach (var variableId in variables)
			{
				// Only zone 0 is searched for the required signals.
				if (rf[0].Matrix.ContainsVariable(variableId))
				{
					continue;
				}

				// Used when the variable id is not known to VariablesManager.
				var variableName = "UNKNOWN";
				var variable = CommonComponents.Variables.VariablesManager.Instance.FindVariable(variableId);
				if (variable != null)
				{
					var variablesApp = Utils.MainApp.App as CommonComponents.Variables.IVariablesApp;
					variableName = variable.GetCurrentName(variablesApp.VariablesHandler.VariablePreferences, null, null);
				}

				isMissing = true;
				// One missing variable name per line, after the resource header text.
				missingVariablesText.AppendLine();
				missingVariablesText.Append(variableName);
			}

			return (!isMissing);
		}
	}
}
