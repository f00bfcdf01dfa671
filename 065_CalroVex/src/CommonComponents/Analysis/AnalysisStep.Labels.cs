/*
 * Computes and renders the on-plot labels and log text for an analysis step.
 * UpdateParameterVariableIds stamps each input, output, calculated and limit parameter with a
 * variable id taken from the matrix input data. CreateParameters and CreateInputData build the
 * step's parameter and input lists. CreateLabelVisibility registers one visibility key per visible
 * parameter, keyed by its index in its own list, plus fixed keys for model name, input data, point
 * values, pass/fail, X/Y variables and warnings. GetLabel walks the parameter groups against those
 * keys and collects name/value pairs per output zone, then joins them into one string per label.
 * GetLogText writes the same parameters as one flat text. Both call BeforeGetLabelOrLogText first
 * and read the shared _labelVisibility set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis
{
	public partial class AnalysisStep : IWritable, ILegacyFormatReadable, ISimplexClient, IDisposable
	{
		/// <summary>
		/// Each parameter group is handled with its own running index. Every definition covers
		/// Count consecutive parameters in the group's list. For example, output definitions with
		/// counts 2 and 3 fill parameters 0–1 and then 2–4. The index advances even when a
		/// definition is skipped, so later definitions stay aligned.
		/// </summary>
		private void UpdateParameterVariableIds()
		{
			// Set by each GetEquivalent call and only read straight after it.
			bool parameterVariableNotAvailable;

			var inputData = MatrixInputData;
			var outputParameterIndex = 0;
			foreach (var pd in _definition.OutputParameterDefinitions)
			{
				var variableIdSource = pd.VariableIdSource;
				// The four None variants take no variable from the input. Every other source,
				// including the Y normalized and unnormalized kinds, counts as an X or Y source
				// here.
				var isXOrYVariableSource = variableIdSource != AnalysisParameterVariableIdSource.None &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithXYUnitString &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithYUnitStringNoLog &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithYOverXUnitString;

				if (isXOrYVariableSource)
				{
					//NB: VariableId may have been gotten from definition 
					for (int i = 0; i < pd.Count; i++)
					{
						// X maps to input variable 0 and every other accepted source maps to
						// variable 1. The normalized kinds therefore start from the Y variable
						// before the equivalent lookup below.
						_outputParameters[outputParameterIndex + i].Scalar.VariableId =
							inputData.Variables[variableIdSource == AnalysisParameterVariableIdSource.X ? 0 : 1];

						if (variableIdSource == AnalysisParameterVariableIdSource.YNormalized ||
						    variableIdSource == AnalysisParameterVariableIdSource.YUnnormalized)
						{
							// Replaces the Y id with its equivalent under the normalized
							// relationship: argument 1 asks for the normalized form and 0 for the
							// unnormalized form.
							_outputParameters[outputParameterIndex + i].Scalar.VariableId =
								VariablesManager.Instance.GetEquivalent(_outputParameters[outputParameterIndex + i].Scalar.VariableId,
								                                        Variable.NormalizedRelationship,
								                                        variableIdSource == AnalysisParameterVariableIdSource.YNormalized ? 1 : 0,
								                                        out parameterVariableNotAvailable);
							// Only a missing normalized equivalent drops a label. The entry is
							// removed using the parameter's name text as the key.
							if (parameterVariableNotAvailable &&
							    variableIdSource == AnalysisParameterVariableIdSource.YNormalized)
							{
								var label = _outputParameters[outputParameterIndex + i].GetNameText(_model.VariablePreferences);
								//Remove 'normalized' parameter labels from the label visibility if they can't be shown
								_labelVisibility.Remove(label);
							}
						}
					}
				}
				outputParameterIndex += pd.Count;
			}

			// Input parameters map one to one onto their definitions, so index i addresses both
			// and Count is not used.
			for (int i = 0; i < _definition.InputParameterDefinitions.Count; i++)
			{
				var variableIdSource = _definition.InputParameterDefinitions[i].VariableIdSource;
				var isXOrYVariableSource = variableIdSource != AnalysisParameterVariableIdSource.None &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithXYUnitString &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithYUnitStringNoLog &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithYOverXUnitString;

				if (isXOrYVariableSource)
				{
					_inputParameters[i].Scalar.VariableId =
						inputData.Variables[variableIdSource == AnalysisParameterVariableIdSource.X ? 0 : 1];
				}
			}

			// Reset because calculated parameters live in their own list, which starts at zero.
			outputParameterIndex = 0;
			foreach (var def in _definition.CalculatedParameterDefinitions)
			{
				var variableIdSource = def.VariableIdSource;
				var isXOrYVariableSource = variableIdSource != AnalysisParameterVariableIdSource.None &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithXYUnitString &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithYUnitStringNoLog &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithYOverXUnitString;

				if (isXOrYVariableSource)
				{
					for (int j = 0; j < def.Count; j++)
					{
						Parameters[outputParameterIndex + j].Scalar.VariableId =
							inputData.Variables[variableIdSource == AnalysisParameterVariableIdSource.X ? 0 : 1];
					}
				}
				outputParameterIndex += def.Count;
			}

			outputParameterIndex = 0;
			// Limit parameters use the same Count-run layout as output parameters, with their own
			// index from zero.
			for (int i = 0; i < _definition.LimitParameterDefinitions.Count; i++)
			{
				var variableIdSource = _definition.LimitParameterDefinitions[i].VariableIdSource;
				var isXOrYVariableSource = variableIdSource != AnalysisParameterVariableIdSource.None &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithXYUnitString &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithYUnitStringNoLog &&
				                           variableIdSource != AnalysisParameterVariableIdSource.NoneWithYOverXUnitString;

				if (isXOrYVariableSource)
				{
					for (int j = 0; j < _definition.LimitParameterDefinitions[i].Count; j++)
					{
						_limitParameters[outputParameterIndex + j].Scalar.VariableId =
							inputData.Variables[variableIdSource == AnalysisParameterVariableIdSource.X ? 0 : 1];
					}
				}
				outputParameterIndex += _definition.LimitParameterDefinitions[i].Count;
			}
		}

		/// <summary>
		/// Appends one calculated parameter per Count of each definition, in definition order. This
		/// produces the run layout that UpdateParameterVariableIds and the calculated-label keys
		/// index into. The existing list is not cleared first.
		/// </summary>
		private void CreateParameters()
		{
			foreach (var pd in _definition.CalculatedParameterDefinitions)
			{
				for (int i = 0, v = pd.Count; i < v; i++)
				{
					var p = new AnalysisCalculatedParameter(pd);
					_parameters.Add(p);
				}
			}
		}
		/// <summary>
		/// Adds a single matrix input data object built from the current matrix input definition.
		/// </summary>
		private void CreateInputData()
		{
			var id = new AnalysisMatrixInputData(MatrixInputDefinition);
			_inputData.Add(id);
		}

		protected virtual void CreateBespokeInputOptions()
		{
			//Replaces the parameters added by CreateStandardInputValues() with resource option parameters.
			//This is only for models that define their own InputData format in the method below
		}

		/// <summary>
		/// The first call creates the set with the model-name and input-data entries. Later calls
		/// clear the existing set through RemoveAll and rebuild the rest. The order of the Add
		/// calls below is the order in which entries are registered.
		/// </summary>
		public virtual void CreateLabelVisibility()
		{
			if (_labelVisibility == null)
			{
				_labelVisibility = new AnalysisStepLabelVisibility(_model)
				{
					{ "ModelName", Resources.LabelVisibilityModelName, _defaultModelNameLabelVisibility },
					{ "InputData", Resources.LabelVisibilityInputData, false }
				};
			}
			else
			{
				_labelVisibility.RemoveAll();
			}

			//called before CreateInputParameterLabelVisibility() so it knows whether to mangle parameter labels with a newline if single label
			_labelVisibility.UseSingleLabel = DefaultUseSingleLabel;

			// Parameter groups are registered in input, limit, calculated, output order, before
			// the optional and variable entries.
			CreateInputParameterLabelVisibility();
			CreateLimitParameterLabelVisibility();
			CreateCalculatedParameterLabelVisibility();
			CreateOutputParameterLabelVisibility();
			if (SupportsPointValues)
				_labelVisibility.Add("PointValues", Resources.LabelVisibilityPointValues, true);

			if (SupportsPassFail)
				_labelVisibility.Add("PassFail", Resources.LabelVisibilityPassFail, true);

			//NB: XVariable/YVariable labels added after things outputted from analysis added so they output last
			_labelVisibility.Add("XVariable", Resources.LabelVisibilityXVariable, false);
			// The Y-variable label defaults to visible only when a definition exists, the input
			// accepts any Y variable, and DefaultAddAnalysedYVariableLabelForModelsTakingAnyY is
			// true.
			_labelVisibility.Add("YVariable", Resources.LabelVisibilityYVariable,
			                     _definition != null && MatrixInputDefinition.RequiredVariables.CanTakeAnyY &&
			                     DefaultAddAnalysedYVariableLabelForModelsTakingAnyY);
			_labelVisibility.Add("Warnings", CalroVex.Common.Analysis.Properties.Resource2.AnalysisResultsWarning, true);
			_labelVisibility.LoadDefaults(); //this loads the defaults from program settings, and flushes those that don't exist via FlushStaleKeysOnLoad()
		}

		/// <summary>
		/// Only parameters whose scalar is visible get a key. Keys keep the list index i, so the
		/// registered keys can skip numbers.
		/// </summary>
		protected virtual void CreateInputParameterLabelVisibility()
		{
			//note: input zone is always output separate
			var variablePreferences = _model.VariablePreferences;
			//NB: _inputParameters output index is used as a key
			for (int i = 0; i < _inputParameters.Count; i++)
			{
				if (_inputParameters[i].Scalar.Visible)
				{
					_labelVisibility.Add(LabelVisibilityKey.InputParameter(i), _inputParameters[i].GetNameText(variablePreferences), _inputParameters[i].DefaultLabelVisibility);
				}
			}
		}

		/// <summary>
		/// Limit keys use the index within _limitParameters. GetLabel later queries these keys with
		/// the cursor position k.
		/// </summary>
		protected virtual void CreateLimitParameterLabelVisibility()
		{
			var variablePreferences = _model.VariablePreferences;
			for (int i = 0; i < _limitParameters.Count; i++)
			{
				if (_limitParameters[i].Scalar.Visible)
				{
					_labelVisibility.Add(LabelVisibilityKey.LimitParameter(i), _limitParameters[i].GetNameText(variablePreferences), _limitParameters[i].DefaultLabelVisibility);
				}
			}
		}

		/// <summary>
		/// Keys use the calculated-parameter index. The label text and default visibility come from
		/// the same index, though the default is read through Parameters.
		/// </summary>
		protected virtual void CreateCalculatedParameterLabelVisibility()
		{
			var variablePreferences = _model.VariablePreferences;
			for (int i = 0; i < _parameters.Count; i++)
			{
				if (_parameters[i].Scalar.Visible)
					_labelVisibility.Add(LabelVisibilityKey.CalculatedParameter(i), _parameters[i].GetNameText(variablePreferences), Parameters[i].DefaultLabelVisibility);
			}
		}

		/// <summary>
		/// Non-virtual duplicate of the calculated registration that derived classes can call to
		/// re-add calculated-parameter entries without rebuilding the whole set.
		/// </summary>
		protected void UpdateCalculatedParameterLabelVisibility()
		{
			var variablePreferences = _model.VariablePreferences;
			for (int i = 0; i < _parameters.Count; i++)
			{
				if (_parameters[i].Scalar.Visible)
					_labelVisibility.Add(LabelVisibilityKey.CalculatedParameter(i), _parameters[i].GetNameText(variablePreferences), Parameters[i].DefaultLabelVisibility);
			}
		}

		/// <summary>
		/// Output keys use the index within _outputParameters, which is the same index
		/// UpdateParameterVariableIds fills by definition runs.
		/// </summary>
		protected virtual void CreateOutputParameterLabelVisibility()
		{
			var variablePreferences = _model.VariablePreferences;
			//NB: output parameter index is used as a key
			for (int i = 0; i < _outputParameters.Count; i++)
			{
				if (_outputParameters[i].Scalar.Visible)
				{
					_labelVisibility.Add(LabelVisibilityKey.OutputParameter(i), _outputParameters[i].GetNameText(variablePreferences), _outputParameters[i].DefaultLabelVisibility);

				}
			}
		}

		/// <summary>
		/// Convenience overload that discards the three single-item outputs.
		/// </summary>
		internal string[] GetLabel(List<IVariableDisplay> variables, out int[] outputIndexToTagTo, out bool[] alwaysDrawArrows, out bool[] alwaysSuppressMarkers, bool forceCalculatePassFailResults, string onlyItemToGet = null)
		{
			return GetLabel(variables, out outputIndexToTagTo, out alwaysDrawArrows, out alwaysSuppressMarkers, out _, out _, out _, forceCalculatePassFailResults, onlyItemToGet);
		}

		/// <summary>
		/// Returns one string per label, or null when LabelCount is 0. Each labelLists entry holds
		/// alternating name and value strings for one label. When onlyItemToGet is given, the
		/// single-item outputs end up holding whatever the last visible item wrote.
		/// </summary>
		internal string[] GetLabel(List<IVariableDisplay> variables, out int[] outputIndexToTagTo, out bool[] alwaysDrawArrows, out bool[] alwaysSuppressMarkers, out double onlyItemDisplayValue, out string onlyItemDisplayText, out bool onlyItemIsNumeric, bool forceCalculatePassFailResults, string onlyItemToGet = null)
		{
			BeforeGetLabelOrLogText();

			// Cleared so it holds only the calculated and output name/status pairs from this call.
			_sendToScalarDetails.Clear();

			// All outputs are assigned up front so the early null return still leaves them
			// defined.
			outputIndexToTagTo = null;
			alwaysDrawArrows = null;
			alwaysSuppressMarkers = null;
			onlyItemDisplayValue = double.NaN;
			onlyItemDisplayText = string.Empty;
			onlyItemIsNumeric = true;

			var size = LabelCount;
			if (size == 0)
				return null;

			//match split lists
			var labelLists = new List<List<string>>();
			for (var i = 0; i < size; i++)
				labelLists.Add(new List<string>());

			var visibility = LabelVisibility;
			// A copy is made so the step's own LabelVisibility is not changed when only one item
			// is requested.
			if (onlyItemToGet != null)
			{
				visibility = new AnalysisStepLabelVisibility(_model);
				visibility.CopyFrom(LabelVisibility);
				visibility.SetAllVisibility(false);
				visibility.SetVisibility(onlyItemToGet, true);
			}

			// Model name, input zone, variables and warnings go to SingleLabelIndex in
			// single-label mode, and otherwise to label 0.
			var labelIndex = LabelVisibility.UseSingleLabel ? SingleLabelIndex : 0;

			if (visibility["ModelName"].Visible)
			{
				labelLists[labelIndex].Add(Resources.Model);
				labelLists[labelIndex].Add(_model.Name);
				onlyItemDisplayText = _model.Name;
				onlyItemIsNumeric = false;
			}
			if (visibility["InputData"].Visible)
			{
				labelLists[labelIndex].Add(Resources.AnalysedZone);
				labelLists[labelIndex].Add(InputZoneDescriptor);
				onlyItemDisplayText = InputZoneDescriptor;
				onlyItemIsNumeric = false;
			}

			IVariablePreferences modelVariablePreferences = _model.VariablePreferences;
			for (int i = 0; i < InputParameters.Count; i++)
			{
				AnalysisParameter p = InputParameters[i];

				if (!p.Scalar.Visible)
				{
					continue;
				}

				// IsLabelVisible also returns the output zone the item belongs to and whether it
				// is drawn with an arrow.
				if (!IsLabelVisible(AnalysisParameterType.InputValue, i, out int outputZoneIndex, out bool drawArrow, visibility))
				{
					continue;
				}

				// In multi-label mode each input value goes to the label of its own output zone.
				var itemLabelIndex = LabelVisibility.UseSingleLabel ? SingleLabelIndex : outputZoneIndex; //NB: for models showing input values only

				labelLists[itemLabelIndex].Add(_appearance.SuppressLabelNames ? string.Empty : p.GetSymbolicNameText(modelVariablePreferences, true, out _));
				labelLists[itemLabelIndex].Add(p.GetValueText(_model, modelVariablePreferences, variables, true,
				                                 out onlyItemDisplayValue, out onlyItemDisplayText, out onlyItemIsNumeric, false));
			}

			// The limit list holds the X cursor entries first and the Y entries after them, offset
			// by XCursorCount. The name comes from position k and the value from XCursorIndices.
			// For example, with XCursorCount 2 and XCursorIndices[1] = 0, the X pass takes its
			// name from 1 and its value from 0, and the Y pass takes its name from 3 and its value
			// from 2.
			for (int i = 0; i < XCursorCount; i++)
			{
				var j = XCursorIndices[i];
				var k = i;

				{
					var o = (_limitParameters[k]);
					var p = _limitParameters[j];

					if (p.Scalar.Visible)
					{
						if (IsLabelVisible(AnalysisParameterType.LimitValueX, k, out int outputZoneIndex, out bool drawArrow, visibility))
						{
							// Arrow items stay in their own zone's label even in single-label
							// mode.
							var itemLabelIndex = LabelVisibility.UseSingleLabel && !drawArrow ? SingleLabelIndex : outputZoneIndex;
							// Arrow X items get a single space as the name. That keeps them out of
							// the duplicate numbering, and the final join then writes only the
							// value.
							labelLists[itemLabelIndex].Add(_appearance.SuppressLabelNames ? string.Empty : drawArrow ? " " : o.GetSymbolicNameText(modelVariablePreferences, true, out _));
							labelLists[itemLabelIndex].Add(p.GetValueText(_model, modelVariablePreferences, variables, true,
																	  out onlyItemDisplayValue, out onlyItemDisplayText, out onlyItemIsNumeric, false));
						}
					}
				}

				j = XCursorCount + XCursorIndices[i];
				k = XCursorCount + i;

				{
					var o = (_limitParameters[k]);
					var p = _limitParameters[j];

					if (p.Scalar.Visible)
					{
						if (IsLabelVisible(AnalysisParameterType.LimitValueY, k, out int outputZoneIndex, out bool drawArrow, visibility))
						{
							var itemLabelIndex = LabelVisibility.UseSingleLabel && !drawArrow ? SingleLabelIndex : outputZoneIndex;
							// Y cursor items use the plain name text rather than the symbolic
							// name, and an empty name when an arrow is drawn.
							labelLists[itemLabelIndex].Add(_appearance.SuppressLabelNames || drawArrow ? string.Empty : o.GetNameText(modelVariablePreferences));
							labelLists[itemLabelIndex].Add(p.GetValueText(_model, modelVariablePreferences, variables, true,
																	  out onlyItemDisplayValue, out onlyItemDisplayText, out onlyItemIsNumeric, false));
						}
					}
				}
			}

			for (int i = 0; i < Parameters.Count; i++)
			{
				AnalysisCalculatedParameter cp = Parameters[i];
				if (cp.Scalar.Visible)
				{
					if (IsLabelVisible(AnalysisParameterType.CalculatedValueInput, i, out int outputZoneIndex, out bool drawArrow, visibility))
					{
						var itemLabelIndex = LabelVisibility.UseSingleLabel ? SingleLabelIndex : outputZoneIndex;

						string labelText = _appearance.SuppressLabelNames ? string.Empty : cp.GetSymbolicNameText(modelVariablePreferences, true, out _);
						// While the step is running, a placeholder replaces the value. The
						// single-item outputs are then left unchanged.
						string statusText = State == AnalysisStepState.Running ? Properties.Resources.AnalysisLabelNotAvailableYet : cp.GetValueText(_model, modelVariablePreferences, variables, true, out onlyItemDisplayValue, out onlyItemDisplayText, out onlyItemIsNumeric, false);
						labelLists[itemLabelIndex].Add(labelText);
						labelLists[itemLabelIndex].Add(statusText);

						labelText = cp.GetNameText(modelVariablePreferences);
						_sendToScalarDetails.Add(labelText, statusText);
					}
				}
			}

			for (int i = 0; i < OutputParameters.Count; i++)
			{
				AnalysisParameter op = OutputParameters[i];

				if (op.Scalar.Visible)
				{
					if (IsLabelVisible(AnalysisParameterType.OutputValue, i, out int outputZoneIndex, out bool drawArrow, visibility))
					{
						// Output items whose zone index is beyond the label count are dropped.
						if (outputZoneIndex < labelLists.Count)
						{
							var itemLabelIndex = LabelVisibility.UseSingleLabel ? SingleLabelIndex : outputZoneIndex;

							string labelText = _appearance.SuppressLabelNames ? string.Empty : op.GetSymbolicNameText(modelVariablePreferences, true, out _);
							string statusText = State == AnalysisStepState.Running ? Properties.Resources.AnalysisLabelNotAvailableYet : op.GetValueText(_model, modelVariablePreferences, variables, true, out onlyItemDisplayValue, out onlyItemDisplayText, out onlyItemIsNumeric, false);
							labelLists[itemLabelIndex].Add(labelText);
							labelLists[itemLabelIndex].Add(statusText);

							labelText = op.GetNameText(modelVariablePreferences);
							_sendToScalarDetails.Add(labelText, statusText);
						}
					}
				}
			}

			// Numbering happens per label and checks only the even (name) slots. For example, [A,
			// 1, B, 2, A, 3] becomes A1 and A2, while B stays as it is. Blank names are never
			// numbered.
			if (!_appearance.SuppressLabelNames)
			{
				foreach (var labelList in labelLists)
				{
					//If two labels have the same name, append numbers to make them differentiable
					var labelNames = new Dictionary<string, List<int>>();
					for (int i = 0; i < labelList.Count; i += 2)
					{
						var labelName = labelList[i];
						if (string.IsNullOrWhiteSpace(labelName))	//We don't care about numbered 'empty' names
							continue;

						if (!labelNames.ContainsKey(labelName))
							labelNames.Add(labelName, new List<int>());

						labelNames[labelName].Add(i);
					}
					foreach (var key in labelNames.Keys)
					{
						if (labelNames[key].Count <= 1)
							continue;

						var number = 1;
						foreach (var index in labelNames[key])
							labelList[index] = labelList[index] + (number++);
					}
				}
			}

			// The Y variable is appended before the X variable. Both come after the parameters, so
			// they are not numbered as duplicates.
			if (visibility["YVariable"].Visible)
			{
				labelLists[labelIndex].Add(Resources.LabelVisibilityYVariable);
				var addMe = AnalyzedYVariableText;
				labelLists[labelIndex].Add(addMe);

				onlyItemDisplayText = addMe;
				onlyItemIsNumeric = false;
			}
			if (visibility["XVariable"].Visible)
			{
				labelLists[labelIndex].Add(Resources.LabelVisibilityXVariable);
				var addMe = AnalyzedXVariableText;
				labelLists[labelIndex].Add(addMe);

				onlyItemDisplayText = addMe;
				onlyItemIsNumeric = false;
			}
			// Each warning becomes its own name/value pair under the warning heading.
			if (visibility["Warnings"].Visible && _warnings.Count > 0)
			{
				foreach (var warning in _warnings)
				{
					labelLists[labelIndex].Add(CalroVex.Common.Analysis.Properties.Resource2.AnalysisResultsWarning);
					labelLists[labelIndex].Add(warning);
				}
				onlyItemIsNumeric = false;
			}

			var labels = new string[size];

			for (var i = 0; i < size; i++)
			{
				var sb = new StringBuilder();

				// Entries are stored in pairs, so half the list length is the number of lines.
				var labelCount = labelLists[i].Count / 2;
				for (int j = 0; j < labelCount; j++)
				{
					// A blank name writes just the value. Otherwise the line is written as "name:
					// value".
					sb.Append(string.IsNullOrWhiteSpace(labelLists[i][j * 2]) ? labelLists[i][j * 2 + 1] : $"{labelLists[i][j * 2]}: {labelLists[i][j * 2 + 1]}");
					sb.Append("\n");
				}

				// Point values come in groups of three strings and are added only to the
				// single-label index label.
				if (i == SingleLabelIndex && SupportsPointValues && visibility["PointValues"].Visible)
				{
					var pointValues = PointCalculationsText;

					labelCount = pointValues.Count / 3;

					for (int j = 0; j < labelCount; j++)
					{
						sb.Append(string.Format(Resources.AnalysisPointCalculationText, pointValues[j * 3], pointValues[j * 3 + 1], pointValues[j * 3 + 2]));
						sb.Append("\n");
					}
				}

				// Pass/fail lines also go only to the single-label index label. For a
				// PassFail-only request, the display text is the last space-separated word of the
				// final line.
				if (i == SingleLabelIndex && SupportsPassFail && visibility["PassFail"].Visible)
				{
					var passFail = GetPassFailLabelText(out _, forceCalculatePassFailResults);
					foreach (var f in passFail)
					{
						sb.Append(f);
						sb.Append("\n");
						if (onlyItemToGet == "PassFail")
							onlyItemDisplayText = f.Split(' ').Last();
					}
				}

				// SuppressLabels blanks the text, but the zone, arrow and marker arrays are still
				// returned.
				labels[i] = SuppressLabels ? string.Empty : sb.ToString();
			}

			outputIndexToTagTo = LabelOutputZoneIndices;

			alwaysDrawArrows = LabelDrawArrows;
			alwaysSuppressMarkers = LabelSuppressMarkers;

			return labels;
		}

		/// <summary>
		/// Empty hook run before building label or log text.
		/// </summary>
		protected virtual void BeforeGetLabelOrLogText()
		{
		}

		/// <summary>
		/// Builds a flat text of "name: value" lines. It uses the step's LabelVisibility directly,
		/// applies no zone split and no duplicate numbering, and formats values against the model's
		/// analysed X and Y variables rather than a caller's list.
		/// </summary>
		internal string GetLogText()
		{
			BeforeGetLabelOrLogText();
			var sb = new StringBuilder();
			var variablePreferences = _model.VariablePreferences;

			// Guards GraphAxes access so the log-scale suffixes are used only when axes exist.
			var graphable = MatrixInputData.GraphAxes != null;

			// The variable line is written only when the first required input accepts any X and
			// any Y. Each axis adds a natural-log or base-10 suffix when it is log scaled.
			if (RequiredInputVariables[0].CanTakeAnyX && RequiredInputVariables[0].CanTakeAnyY)
			{
				var inputData = MatrixInputData;
				var xVariable = GetVariable(inputData.Variables[0]);
				var yVariable = GetVariable(inputData.Variables[1]);
				sb.Append(string.Format(Resources.VariableLogText,
				                        yVariable.GetCurrentName(variablePreferences),
				                        graphable && inputData.GraphAxes[1].LogScale ? (inputData.GraphAxes[1].LogBase == LogBase.Natural ? Resources.VariableLogTextLog : Resources.VariableLogTextLog10) : string.Empty,
				                        string.Empty,
				                        xVariable.GetCurrentName(variablePreferences),
				                        graphable && inputData.GraphAxes[0].LogScale ? (inputData.GraphAxes[0].LogBase == LogBase.Natural ? Resources.VariableLogTextLog : Resources.VariableLogTextLog10) : string.Empty,
				                        string.Empty));
				sb.Append("\n");
			}

			var analyzedDataVariables = new List<IVariableDisplay>
			{
				VariablesManager.Instance.FindVariable(_model.AnalysedXVariable),
				VariablesManager.Instance.FindVariable(_model.AnalysedYVariable)
			};

			for (int i = 0; i < InputParameters.Count; i++)
			{
				AnalysisParameter p = InputParameters[i];
				if (!p.Scalar.Visible)
					continue;
				// Input values that are NaN are left out of the log.
				if (double.IsNaN(p.Value))
					continue;

				sb.Append(p.GetSymbolicNameText(variablePreferences, true, out _));
				sb.Append(": ");
				sb.Append(p.GetValueText(_model, variablePreferences, analyzedDataVariables, true, false));
				sb.Append("\n");
			}

			for (int i = 0; i < LimitParameters.Count; i++)
			{
				AnalysisParameter p = LimitParameters[i];
				if (!p.Scalar.Visible)
					continue;
				// Limit parameters are filtered by XCursorParametersVisible rather than by label
				// visibility.
				if (!XCursorParametersVisible.Contains(i))
					continue;

				sb.Append(p.GetSymbolicNameText(variablePreferences, true, out _));
				sb.Append(": ");
				sb.Append(p.GetValueText(_model, variablePreferences, analyzedDataVariables, true, false));
				sb.Append("\n");
			}

			for (int i = 0; i < Parameters.Count; i++)
			{
				AnalysisCalculatedParameter p = Parameters[i];
				if (!p.Scalar.Visible)
					continue;
				if (!IsLabelVisible(AnalysisParameterType.CalculatedValueInput, i, out _, out _, LabelVisibility))
					continue;

				sb.Append(p.GetSymbolicNameText(variablePreferences, true, out _));
				sb.Append(": ");
				sb.Append(p.GetValueText(_model, variablePreferences, analyzedDataVariables, true, false));
				sb.Append("\n");
			}

			for (int i = 0; i < OutputParameters.Count; i++)
			{
				AnalysisParameter p = OutputParameters[i];
				if (!p.Scalar.Visible)
					continue;
				if (!IsLabelVisible(AnalysisParameterType.OutputValue, i, out _, out _, LabelVisibility))
					continue;

				sb.Append(p.GetSymbolicNameText(variablePreferences, true, out _));
				sb.Append(": ");
				sb.Append(p.GetValueText(_model, variablePreferences, analyzedDataVariables, true, false));
				sb.Append("\n");
			}

			// Point values are logged whenever they are supported, whatever the PointValues
			// visibility setting. Pass/fail text is not part of the log.
			if (SupportsPointValues)
			{
				var pointValues = PointCalculationsText;

				int count = pointValues.Count / 3;

				for (int j = 0; j < count; j++)
				{
					sb.Append(string.Format(Resources.AnalysisPointCalculationText, pointValues[j * 3], pointValues[j * 3 + 1], pointValues[j * 3 + 2]));
					sb.Append("\n");
				}
			}

			// Warnings follow the same visibility key as the label, written one per line.
			if (LabelVisibility["Warnings"].Visible)
			{
				foreach (var warning in _warnings)
				{
					sb.Append($"{CalroVex.Common.Analysis.Properties.Resource2.AnalysisResultsWarning}: {warning}");
					sb.Append("\n");
				}
			}

			return sb.ToString();
		}
	}
}
