using System.Collections.Generic;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Provides an analysis step model for analysing a single x cursor and plotting it against corresponding y data.
	/// </summary>
	public class WizardStepSingleCursor : WizardStep
	{
		//
		// Creating things
		//
		#region Constructors

		/// <summary>
		/// Creates a step with the given definition.
		/// </summary>
		/// <param name="definition">The definition of the model given in a configuration file.</param>
		public WizardStepSingleCursor(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		/// <summary>
		/// Builds a step with no definition.
		/// </summary>
		internal WizardStepSingleCursor(AnalysisModel model)
			: base(model)
		{
		}


		#endregion

		//
		// Properties
		//
		#region Properties

		public override List<int> XCursorParametersVisible
		{
			get 
			{
				var list = new List<int>();
				// The single cursor is shown only once the step leaves the idle state.
				if (State != AnalysisStepState.SelectingData)
				{
					list.Add(0);
				}
				return list;
			}
		}

		public override List<int> XCursorParametersEnabled
		{
			get
			{
				var list = new List<int>();
				// The cursor can be edited except when the step is idle or finished.
				if (State != AnalysisStepState.SelectingData && State != AnalysisStepState.Finished)
				{
					list.Add(0);
				}
				return list;
			}
		}

		public override int XCursorCount
		{
			get { return 1; }
		}

		public override IAnalysisInputParametersForm InputParametersForm
		{
			get { return null; }
		}


		public override Control InputLimitsForm
		{
			// The limits form is built on first use and reused afterwards.
			get { return (inputLimitsForm ?? (inputLimitsForm = new SingleCursorLimitsForm(_model))); }
		}

		#endregion

		//
		// Other methods and functions
		//
		#region Other methods and functions

		internal override int LabelCount
		{
			get { return 1; }
		}

		protected override void CreateLimitParameterLabelVisibility()
		{
		}


		protected override void AddLimitCurves()
		{
			AnalysisMatrixInputData data = MatrixInputData;
			int curveIndex = 1;
			IList<AnalysisMatrix> outputData = data.OutputData;
			// Curve 1 holds the cursor point and is added the first time it is needed.
			if (outputData.Count <= curveIndex)
			{
				outputData.Add(new AnalysisMatrix(1, 2));
			}
			AnalysisMatrix outputMatrix = outputData[curveIndex++];
			outputMatrix[0, 0] = GetEndPointX(0);
			outputMatrix[0, 1] = GetEndPointY(0);
		}


		protected override bool DefaultUseSingleLabel
		{
			get { return true; }
		}


		#endregion

	}
}
