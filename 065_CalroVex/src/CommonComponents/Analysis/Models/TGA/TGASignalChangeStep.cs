/*
 * Measures TGA weight change between two x cursors by reading the weight and weight-percent
 * columns at the cursor indices. It publishes the change, gain and end values through the
 * parameter helper. BespokeInitializationEpilogue must locate those columns before DoAnalysis
 * indexes the matrix with them. An optional override replaces the start percent and moves the end
 * percent by the same measured change. Label-visibility entries are built only for parameters from
 * the override flag (inputs) and from the weight-change output onward.
 */
namespace CalroVex.CommonComponents.Analysis.Models.TGA
{
	using CalroVex.CommonComponents.Analysis.Models;
	using CalroVex.Utils;
	using CalroVex.CommonComponents.Variables;

	/// <summary>
	/// Step that provides the calculation for mass loss.
	/// </summary>
	public class TGASignalChangeStep : SignalChangeStep
	{
		/// <summary>
		/// Bound to this step; every read and write of WtChng_ values goes through it.
		/// </summary>
		private readonly AnalysisParameterHelper _paramHelper;

		/// <summary>
		/// Initializes a new instance of the <see cref="TGASignalChangeStep" /> class.
		/// </summary>
		/// <param name="model">The model.</param>
		/// <param name="definition">The definition.</param>
		public TGASignalChangeStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
			_paramHelper = new AnalysisParameterHelper(this);
		}

		#region IAnalysisTest Members
		/// <summary>
		/// Gets the input parameters form.
		/// </summary>
		/// <value>
		/// The input parameters form.
		/// </value>
		public override IAnalysisInputParametersForm InputParametersForm
		{
			get
			{
				// Created once and cached. The as cast yields null when the model is not a
				// TGASignalChangeModel.
				return inputParametersForm ?? (inputParametersForm = new TGAWeightChangeParameterForm(this._model as TGASignalChangeModel));
			}
		}

		internal const int WeightChangeIndexOutput = 6;

		internal const int WeightPercentChangeIndexOutput = 8;

		/// <summary>
		/// Stays −1 until the epilogue finds the column; DoAnalysis uses it as a matrix column
		/// index.
		/// </summary>
		protected int _weightColumn = -1;

		protected int _weightPercentColumn = -1;

		/// <summary>
		/// Reads the output value from the last DoAnalysis, which is NaN when no cursor range was
		/// found.
		/// </summary>
		public double WeightChange => _paramHelper.GetOutputDbl(AnalysisVariableConstants.WtChng_WeightChange);

		public double WeightChangePercent => _paramHelper.GetOutputDbl(AnalysisVariableConstants.WtChng_WeightPercentChange);

		protected override bool BespokeInitializationEpilogue()
		{
			var resultOk = base.BespokeInitializationEpilogue();

			var zone = MatrixInputData.InputZone;
			if (resultOk && (zone != null))
			{
				// Runs only when the base epilogue succeeded and an input zone exists; its result
				// becomes the epilogue's result.
				resultOk = CheckForAndAddWeightAndWeightPercent(out _weightColumn, out _weightPercentColumn, false);
			}

			return resultOk;
		}

		protected override void DoAnalysis()
		{
			int[] indexRange = GetXIndexRange(0, 1, true);     // Parameters: x cursor, index, yIndex.

			// Starting every output at NaN means a missing range publishes NaN everywhere instead
			// of leaving stale values.
			double weightChange = double.NaN;
			double weightGain = double.NaN;
			double weightEnd = double.NaN;
			double weightPercentChange = double.NaN;
			double weightPercentGain = double.NaN;
			double weightPercentEnd = double.NaN;

			if (RangeFound(indexRange))
			{
				int I0 = indexRange[0];
				int I1 = indexRange[1];

				double weightStart = matrix[I0, _weightColumn];
				double weightPercentStart = matrix[I0, _weightPercentColumn];
				// Seeds the override box with the measured start percent while no override is
				// set, so it shows a sensible default.
				if (_paramHelper.GetInputInt(AnalysisVariableConstants.WtChng_OverrideStart) == 0)
					_paramHelper.SetInput(AnalysisVariableConstants.WtChng_WeightPercentOverride, weightPercentStart);

				weightEnd = matrix[I1, _weightColumn];
				weightPercentEnd = matrix[I1, _weightPercentColumn];

				//  General convention: weightStart is greater than weightEnd
				_paramHelper.SetInput(AnalysisVariableConstants.WtChng_WeightStart, weightStart);
				// The displayed start percent is always the measured value, even when an override
				// applies below.
				_paramHelper.SetInput(AnalysisVariableConstants.WtChng_WeightPercentStart, weightPercentStart);

				// Example: weight 10 → 8 gives change 2 and gain −2. Percent 100 → 80 gives change
				// 20 and gain −20.
				weightChange = weightStart - weightEnd;
				weightGain = -weightChange;
				weightPercentChange = weightPercentStart - weightPercentEnd;
				weightPercentGain = -weightPercentChange;

				// Example: with an override of 95 and a percent change of 20, the end percent
				// becomes 75. The percent change and gain keep their measured values.
				if (_paramHelper.GetInputInt(AnalysisVariableConstants.WtChng_OverrideStart) != 0)
				{
					weightPercentStart = _paramHelper.GetInputDbl(AnalysisVariableConstants.WtChng_WeightPercentOverride);
					weightPercentEnd = weightPercentStart - weightPercentChange;
				}
			}

			// Place outputs
			_paramHelper.SetOutput(AnalysisVariableConstants.WtChng_WeightChange, weightChange);
			_paramHelper.SetOutput(AnalysisVariableConstants.WtChng_WeightGain, weightGain);
			_paramHelper.SetOutput(AnalysisVariableConstants.WtChng_WeightEnd, weightEnd);
			_paramHelper.SetOutput(AnalysisVariableConstants.WtChng_WeightPercentChange, weightPercentChange);
			_paramHelper.SetOutput(AnalysisVariableConstants.WtChng_WeightPercentGain, weightPercentGain);
			_paramHelper.SetOutput(AnalysisVariableConstants.WtChng_WeightPercentEnd, weightPercentEnd);
		}

		protected override void CreateInputParameterLabelVisibility()
		{
			var variablePreferences = ((MainApp.App as IVariablesApp)).VariablesHandler.VariablePreferences;
			// Input parameters before the override flag get no label-visibility entry.
			var firstParameterIndex = _paramHelper.InputParameterIndex(AnalysisVariableConstants.WtChng_OverrideStart);

			for (int i = firstParameterIndex; i < this.InputParameters.Count; i++)
			{
				var trip = this.InputParameters[i];

				LabelVisibility.Add(
					LabelVisibilityKey.InputParameter(i),
					trip.GetNameText(variablePreferences),
					trip.DefaultLabelVisibility,
					null);
			}
		}

		protected override void CreateOutputParameterLabelVisibility()
		{
			var variablePreferences = ((MainApp.App as IVariablesApp)).VariablesHandler.VariablePreferences;
			// Output parameters before the weight-change output get no label-visibility entry.
			var firstParameterIndex = _paramHelper.OutputParameterIndex(AnalysisVariableConstants.WtChng_WeightChange);
			for (int i = firstParameterIndex; i < this.OutputParameters.Count; i++)
			{
				var trip = this.OutputParameters[i];

				LabelVisibility.Add(
					LabelVisibilityKey.OutputParameter(i),
					trip.GetNameText(variablePreferences),
					trip.DefaultLabelVisibility,
					null);
			}
		}
		#endregion
	}
}
