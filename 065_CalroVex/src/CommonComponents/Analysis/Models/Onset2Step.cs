using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using System.Diagnostics;

namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Finds the onset as the crossing of a tangent on the onset side with a tangent on the
	/// transition side, using four X cursors: 0 and 1 for the onset tangent, 2 and 3 for the
	/// transition tangent.
	/// </summary>
	public class Onset2Step : WizardStep
	{
		#region Constants and definitions

		private const int OnsetTangentTypeIndexInput = 0;
		private const int TransitionTangentTypeIndexInput = 1;

		/// <summary>
		/// Kept for the calculated parameter slot holding the Y of the onset tangent's endpoint.
		/// </summary>
		private const int OnsetTangentEndpointYIndexCalced = 4;

		public const int OnsetXIndexOutput = 0;
		public const int OnsetYIndexOutput = 1;
		public const int OnsetTimeIndexOutput = 2;
		public const int OnsetTemperatureIndexOutput = 3;

		#endregion
		#region Private and protected members

		protected Statistics onsetStats;
		protected Statistics transitionStats;

		/// <summary>
		/// Column indices in the input matrix; time and temperature are only filled in when the
		/// matrix has more than three columns.
		/// </summary>
		protected const int TimeColumn = 2;
		protected const int TemperatureColumn = 3;

		#endregion
		#region Public properties

		public TangentType OnsetTangentType
		{
			get
			{
				return (TangentType)InputParameters[OnsetTangentTypeIndexInput].Scalar.GetInt();
			}
			set
			{
				SetParameter(AnalysisParameterType.InputValue, OnsetTangentTypeIndexInput, (int)value);
			}
		}

		public TangentType TransitionTangentType
		{
			get
			{
				return (TangentType)InputParameters[TransitionTangentTypeIndexInput].Scalar.GetInt();
			}
			set
			{
				SetParameter(AnalysisParameterType.InputValue, TransitionTangentTypeIndexInput, (int)value);
			}
		}
		#endregion
		#region Public Overrides
		/// <summary>
		/// This defines which cursors are visible in the x plane for this step,
		/// it is a derived property of this step.
		/// It is used to enable labels and decide what is visible in the step's
		/// report.
		/// </summary>
		public override List<int> XCursorParametersVisible
		{
			get
			{
				List<int> list = new List<int>();

				// An idle step shows no cursors; the same type-to-cursor mapping is used for
				// enabled cursors, so keep the two lists in step.
				if (State != AnalysisStepState.SelectingData)
				{
					switch (OnsetTangentType)
					{
						case TangentType.Tangent:
							list.Add(0);
							break;
						// A manual tangent needs both of its cursors, while a fitted tangent only
						// needs the single cursor it is anchored at.
						case TangentType.ManualTangent:
							list.Add(0);
							list.Add(1);
							break;
					}
					switch (TransitionTangentType)
					{
						case TangentType.Tangent:
							list.Add(3);
							break;
						case TangentType.ManualTangent:
							list.Add(2);
							list.Add(3);
							break;
						// The inflection tangent is searched between cursors 0 and 3, but only
						// cursor 3 is shown on the transition side.
						case TangentType.Inflection:
							list.Add(3);
							break;
					}
				}

				return list;
			}
		}

		/// <summary>
		/// This defines which cursors are enabled in the x plane for this step,
		/// it is a derived property of this step.
		/// </summary>
		public override List<int> XCursorParametersEnabled
		{
			get
			{
				List<int> list = new List<int>();

				// Unlike visibility, cursors are also locked once the step has finished.
				if (State != AnalysisStepState.SelectingData && State != AnalysisStepState.Finished)
				{
					switch (OnsetTangentType)
					{
						case TangentType.Tangent:
							list.Add(0);
							break;
						case TangentType.ManualTangent:
							list.Add(0);
							list.Add(1);
							break;
					}
					switch (TransitionTangentType)
					{
						case TangentType.Tangent:
							list.Add(3);
							break;
						case TangentType.ManualTangent:
							list.Add(2);
							list.Add(3);
							break;
						case TangentType.Inflection:
							list.Add(3);
							break;
					}
				}

				return list;
			}
		}

		public override int XCursorCount { get { return 4; } }		// Four points in the step => 4 cursors in x axis.

		/// <summary>
		/// Limits are ordered so cursor 0 stays at the lowest index and cursor 3 at the highest.
		/// </summary>
		public override bool OrderLimitsByIncreasingIndex {get{ return true;}}
		#endregion
		#region Public methods

		public Onset2Step(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{

			// Defaults.
			if (!InputParametersLoaded)
			{
				// Most step should default to manual tangent, but for this one inflection makes more sense.
				this.TransitionTangentType = TangentType.Inflection;
			}
		}
		#endregion
		#region Private and protected methods

		/// <summary>
		/// Run the actual analysis step based on the current parameter values.
		/// </summary>
		protected override void DoAnalysis()
		{
			// Determine in which direction the curve goes.
			isNegative = IsNegative();

			// First decide on the tangent to the onset part.
			switch (OnsetTangentType)
			{
				case TangentType.ManualTangent:
					// Fit the tangent to the data.
					onsetStats = DoTwoPointTangent(0, 1);
					break;

				case TangentType.Tangent:
					// Calculate a suitable width for the tangent.
					double width = Math.Abs(GetEndPointX(0) - GetEndPointX(XCursorCount - 1));

					// Fit the tangent to the data.
					onsetStats = DoSinglePointTangent(0, TangentWindowDirection.IncreasingIndex, width);
					break;

				default:
					// Only manual and fitted tangents are offered for the onset, so onsetStats
					// stays unset for any other type and the intersection below would fail.
					Debug.Assert(false, "This tangent type isn't valid here.");
					break;
			}

			// Next decide on the tangent to the transition part.
			switch (TransitionTangentType)
			{
				case TangentType.ManualTangent:
					// Fit the tangent to the data.
					transitionStats = DoTwoPointTangent(2, 3);
					break;

				case TangentType.Tangent:
					// Calculate a suitable width for the tangent.
					double width = Math.Abs(GetEndPointX(0) - GetEndPointX(XCursorCount - 1));

					// Fit the tangent to the data.
					transitionStats = DoSinglePointTangent(3, TangentWindowDirection.DecreasingIndex, width);
					break;

				case TangentType.Inflection:

					transitionStats = DoInflectionTangent(GetEndPointX(0), GetEndPointY(0), GetEndPointX(3), GetEndPointY(3), InflectionSlopeSign.Any);
					break;

				default:
					Debug.Assert(false, "This tangent type isn't valid here.");
					break;
			}

			double x;
			double y;

			// Both tangent fits must have succeeded before this point; the crossing gives the
			// onset X and Y.
			onsetStats.GetIntersection(transitionStats, out x, out y);

			OutputParameters[OnsetXIndexOutput].Value = x;
			OutputParameters[OnsetYIndexOutput].Value = y;

			// Time and temperature are optional outputs, written only when both the output slot
			// and the matrix column exist.
			if (OutputParameters.Count > OnsetTemperatureIndexOutput && matrix.ColumnCount > TemperatureColumn)
			{
				OutputParameters[OnsetTimeIndexOutput].Value = GetInterpolatedValue(x, TimeColumn);
				OutputParameters[OnsetTemperatureIndexOutput].Value = GetInterpolatedValue(x, TemperatureColumn);
			}

			UpdateParameterVisibility();
		}

		public override void GenerateTheoreticalCurve()
		{
			// Generate curves to show the theoretical data.
			if (!double.IsNaN(OutputParameters[OnsetXIndexOutput].Value) && !double.IsNaN(OutputParameters[OnsetYIndexOutput].Value))
			{
				// Three points draw the two tangents: from cursor 0 along the onset tangent to the
				// onset, then along the transition tangent to the level of cursor 3.
				outputMatrix.RowCount = 3;
				outputMatrix[0, 0] = GetEndPointX(0);
				outputMatrix[1, 0] = OutputParameters[OnsetXIndexOutput].Value;
				outputMatrix[2, 0] = transitionStats.GetXAt(GetEndPointY(3));
				outputMatrix[0, 1] = onsetStats.GetYAt(outputMatrix[0, 0]);
				outputMatrix[1, 1] = OutputParameters[OnsetYIndexOutput].Value;
				outputMatrix[2, 1] = transitionStats.GetYAt(outputMatrix[2, 0]);
			}
			else
			{
				SetOutputToSingleCentralPoint();
			}

			AnalysisMatrixInputData data = MatrixInputData;

			// Curve 2
			if (data.OutputData.Count < 2)
			{
				// Curves 2 and 3 are single marker points at cursors 0 and 3, created on first use
				// and then reused.
				data.OutputData.Add(new AnalysisMatrix(1, 2));
			}

			AnalysisMatrix curve2 = data.OutputData[1];
			curve2[0, 0] = GetEndPointX(0);
			curve2[0, 1] = GetEndPointY(0);

			// Curve 3
			if (data.OutputData.Count < 3)
			{
				data.OutputData.Add(new AnalysisMatrix(1, 2));
			}

			AnalysisMatrix curve3 = data.OutputData[2];
			curve3[0, 0] = GetEndPointX(3);
			curve3[0, 1] = GetEndPointY(3);
		}

		private bool IsNegative()
		{
			// Find out if this is a "negative" step, meaning a step where the Y value is decreasing.
			// End point 0 and 3 represent the limits of the transition
			// We use this convention because we don't consistently know the sign of individual endpoints
			SetEndPointY(0);
			SetEndPointY(3);

			// A curve that falls from cursor 0 to cursor 3 counts as negative; equal values count
			// as positive.
			return GetEndPointY(0) > GetEndPointY(3);
		}

		internal override void SetParameter(AnalysisParameterType type, int index, double value)
		{
			base.SetParameter(type, index, value);

			if (type == AnalysisParameterType.InputValue)
			{
				// Indices 0 and 1 are the two tangent-type inputs, and changing either one alters
				// which cursors exist, so the model must rebuild its cursor list.
				if (index == 0 || index == 1)
				{
					_model.OnCursorListChanged();
				}
			}
		}

		/// <summary>
		/// Make sure the visible state of the limits match the expected visible points and segments.
		/// </summary>
		private void UpdateParameterVisibility()
		{
			int count = XCursorCount;
			List<int> cursors = XCursorParametersVisible;
			// Fixed number of X cursors
			for (int i = 0; i < count; i++)
			{
				LimitParameters[i].Scalar.Visible = cursors.Contains(i);
				// Each cursor has an X limit at index i and a Y limit at i + count, and both share
				// the cursor's visibility.
				LimitParameters[i + count].Scalar.Visible = cursors.Contains(i);
			}
		}

		public override IAnalysisInputParametersForm InputParametersForm
		{
			get { return inputParametersForm ?? (inputParametersForm = new Onset2InputParametersForm(_model as Onset2Model)); }
		}

		public override System.Windows.Forms.Control InputLimitsForm
		{
			get { return inputLimitsForm ?? (inputLimitsForm = new Onset2LimitsForm(_model)); }
		}

		/// <summary>
		/// Decide if the label for the indicated parameter should be visible
		/// This depends on both settings and sensibility in the current situation,
		/// e.g. a downstep should only have one label, while an upstep should
		/// have two visible for each maximum or minimum.
		/// </summary>
		/// <param name="type">Type of parameter (output, input, X cursor or Y cursor)</param>
		/// <param name="index">Index of the parameter</param>
		/// <param name="labelIndex">Which position the label must be placed</param>
		/// <param name="suppressText">True if the text must be suppressed</param>
		/// <param name="labelVisibility">Overall setting for if the labels should be visible</param>
		/// <returns>true if the label should be visible, false otherwise.</returns>
		protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility )
		{
			suppressText = false;
			labelIndex = 0;

			if (type == AnalysisParameterType.InputValue || type == AnalysisParameterType.OutputValue ||
				type == AnalysisParameterType.LimitValueX || type == AnalysisParameterType.LimitValueY)
			{
				return base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
			}

			bool visible = false;

			// Remaining items are cursor points, not parameters
			if (labelVisibility["CursorPoints"].Visible || labelVisibility["CursorPointsNoText"].Visible)
			{
				// Decide on the mode for the visible cursors...
				suppressText = labelVisibility["CursorPointsNoText"].Visible;

				// If the point itself isn't visible, don't show the label either.
				if( XCursorParametersVisible.Contains( index % XCursorCount ) )
				{
					visible = true;
				}

				// The index mods some number sets of cursors, for the first two use 1, 
				// the rest use the default, 2.
				if (index % XCursorCount == 0 || index % XCursorCount == 1)
				{
					labelIndex = 1;
				}
				else
				{
					labelIndex = 2;
				}
			}

			return visible;
		}

		internal override int LabelCount { get { return 3; } }

		protected override void AddLimitCurves()
		{
			// Nothing here - we don't need any special curves.
			return;
		}

		protected override bool BespokeInitializationEpilogue()
		{
			bool res = base.BespokeInitializationEpilogue();

			// Time and temperature columns are only added for a new step with an input zone, never
			// for a deserialized one.
			if( res &&  MatrixInputData.InputZone != null && !_deserialized)
			{
				return CheckForAndAddTimeAndTemperature(true);
			}

			return res;
		}
		#endregion

	}
}
