using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Models.Kinetics;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models.TGA
{
	/// <summary>
	/// Class that calculatesthe TGAReset value
	/// </summary>
	public class TGAResetStep : WizardStep
	{
		/// <summary>
		/// Reads and writes this step's parameters by scalar id rather than by index.
		/// </summary>
		private readonly AnalysisParameterHelper _paramHelper;

		/// <summary>
		/// Initializes a new instance of the <see cref="TGAResetStep" /> class.
		/// </summary>
		/// <param name="model">The model.</param>
		/// <param name="definition">The definition.</param>
		public TGAResetStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
			_paramHelper = new AnalysisParameterHelper(this);
			// The default model-name label for this step starts visible.
			_defaultModelNameLabelVisibility = true;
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
				// Created on first access and reused afterwards, so one form stays tied to this
				// step.
				return inputParametersForm ?? (inputParametersForm = new TGAResetParametersForm(_model as TGAResetModel));
			}
		}

		protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
		{
			Guid guidY = variables[1];
			_isWeight = WeightIds.Contains(guidY);
			// Gives the position in the A/B/base lists for either a weight or a weight-percent Y,
			// so DoAnalysis can always read the raw weight column; if Y is in neither list the
			// index is -1.
			_weightIndex = WeightIds.Contains(guidY) ? WeightIds.IndexOf(guidY) : WeightPercentIds.IndexOf(guidY);

			return base.BespokeInitializationPrologue(zone, variables);
		}

		/// <summary>
		/// The three lists run in the same order (base, A, B), so one index pairs a weight with its
		/// percent.
		/// </summary>
		private static readonly Guid WeightPercentId = new Guid("c0b36bba-eefd-47ab-935c-906a39544545");
		private static readonly Guid WeightAPercentId = new Guid("721F53F7-E018-4A7B-A0BF-F3BB515236CF");
		private static readonly Guid WeightBPercentId = new Guid("0FE0FF4D-533C-4F73-B24F-E50A0FD16BA7");
		private static readonly Guid WeightId = new Guid("dfa25aa2-994f-4a55-a124-ee48d589d382");
		private static readonly Guid WeightAId = new Guid("cfd0bf9d-0f0e-44b9-84fb-0c8ae1f07a4b");
		private static readonly Guid WeightBId = new Guid("6958a058-32ac-4534-b451-b6e93453f6e1");
		private static readonly List<Guid> WeightIds = new List<Guid> { WeightId, WeightAId, WeightBId };
		private static readonly List<Guid> WeightPercentIds = new List<Guid> { WeightPercentId, WeightAPercentId, WeightBPercentId };
		private int _weightIndex;
		private bool _isWeight;


		protected override void DoAnalysis()
		{
			Guid guidY = MatrixInputData.Variables[1];
			// Despite the name, the B channel is the one that uses the thermal reference size; the
			// others use the sample size.
			bool isA = guidY == WeightBId || guidY == WeightBPercentId;

			int index = GetXIndex(0);
			// Converts the cursor index in the analysis matrix to the matching row in the input
			// zone.
			int iVI = MatrixInputData.InputDataPointNumbers[0][index];

			Guid scalarId = isA ? ScalarIds.ThermalReferenceSize : ScalarIds.ThermalSampleSize;
			// Stays NaN when the file, the sample or the size scalar is absent, and the NaN then
			// carries through every derived value.
			double referenceWeight = double.NaN;
			if ((MatrixInputData.InputZone.File != null) &&
				(MatrixInputData.InputZone.File.Sample != null) &&
				(MatrixInputData.InputZone.File.Sample.ScalarPool.ContainsScalar(scalarId)))
			{
				referenceWeight = MatrixInputData.InputZone.File.Sample.ScalarPool[scalarId].GetDouble();
			}
			_paramHelper.SetInput(AnalysisScalarIds.TGAReset_ReferenceWeight, referenceWeight);

			double measuredWeight = MatrixInputData.InputZone.Matrix.GetDouble(WeightIds[_weightIndex], iVI);
			_paramHelper.SetInput(AnalysisScalarIds.TGAReset_MeasuredWeight, measuredWeight);

			// For example 8 mg measured against a 10 mg reference gives 80%.
			double measuredWeightPercent = measuredWeight / referenceWeight * 100.0;
			_paramHelper.SetInput(AnalysisScalarIds.TGAReset_MeasuredWeightPercent, measuredWeightPercent);

			double desiredWeightPercent = _paramHelper.GetInputDbl(AnalysisScalarIds.TGAReset_DesiredWeightPercent);
			// Zero or negative desired percentages fall back to 100%, which also avoids dividing
			// by zero below.
			if (desiredWeightPercent <= 0.0)
				desiredWeightPercent = 100.0;

			double fraction = measuredWeightPercent / desiredWeightPercent;
			// Picks the reference so that the measured weight reads as the desired percent: for
			// 80% measured and 50% desired, 10 mg becomes 16 mg.
			double resizedReferenceWeight = referenceWeight * fraction;

			_paramHelper.SetInput(AnalysisScalarIds.TGAReset_ReferenceWeightOverride, resizedReferenceWeight);

			// Equals is used because NaN == NaN is false; a missing measurement registers no
			// override.
			if (!measuredWeight.Equals(double.NaN))
			{
				RegisterAdditionalInputZoneScalar(scalarId, resizedReferenceWeight);
			}
		}
		#endregion

		#region IGeneratesTheoreticalCurve methods
		/// <summary>
		/// Generates the theoretical curve.
		/// </summary>
		public override void GenerateTheoreticalCurve()
		{
			outputMatrix.RowCount = 1;
			// The single output point is the cursor end point, used as the marker.
			outputMatrix[0, 0] = this.GetEndPointX(0);
			outputMatrix[0, 1] = this.GetEndPointY(0);
		}
		#endregion IGeneratesTheoreticalCurve methods

		#region Parameter methods

		#region interface methods
		/// <summary>
		/// Gets or sets the visibility of the X cursor parameters.
		/// </summary>
		/// <value>The X cursor parameters visibility.</value>
		public override System.Collections.Generic.List<int> XCursorParametersVisible
		{
			get
			{
				List<int> results = new List<int>();
				// The cursor parameter is hidden once the step is Ready, and stays uneditable once
				// it is Ready or Finished.
				if (this.State != AnalysisStepState.SelectingData)
				{
					results.Add(0);
				}

				return results;
			}
		}

		/// <summary>
		/// Gets or sets the enability of the X cursor parameters.
		/// </summary>
		/// <value>The X cursor parameters enability.</value>
		public override System.Collections.Generic.List<int> XCursorParametersEnabled
		{
			get
			{
				List<int> results = new List<int>();
				if ((this.State != AnalysisStepState.SelectingData) && (this.State != AnalysisStepState.Finished))
				{
					results.Add(0);
				}

				return results;
			}
		}

		/// <summary>
		/// Gets the number of required cursors to do the analysis.
		/// </summary>
		/// <returns></returns>
		public override int XCursorCount
		{
			get { return 1; }
		}

		/// <summary>
		/// Gets the number of labels.
		/// </summary>
		internal override int LabelCount
		{
			get { return 1; }
		}

		/// <summary>
		/// Gets the InputLimitsForm.
		/// </summary>
		public override System.Windows.Forms.Control InputLimitsForm
		{
			get
			{
				return inputLimitsForm ?? (inputLimitsForm = new SingleCursorLimitsForm(_model));
			}
		}
		#endregion

		#region internal methods

		/// <summary>
		/// Creates the limit parameter label visibility.
		/// </summary>
		protected override void CreateLimitParameterLabelVisibility()
		{
			// not useful
		}

		/// <summary>
		/// Adds the limit curves.
		/// </summary>
		protected override void AddLimitCurves()
		{
			// none needed
		}
		#endregion

		#endregion Parameter methods


		/// <summary>
		/// Gets a value that indicates how many times the TGAReset step can be applied to the ResultZone.
		/// </summary>
		/// <value></value>
		public override ModelAllowOneOptions AllowOneOnly
		{
			// At most one reset per file, since it replaces that file's sample or reference size.
			get { return ModelAllowOneOptions.AllowOnePerFile; }
		}

		/// <summary>
		/// This routine is called from the Add Signal in ThermalAnalysisForm.cs.
		/// Add Signal handler passes this to inputsignals.
		/// After this point, the OutputParameters are copied to the output data
		/// in the second OutputZone. (See ThermalSignalDetail).
		/// However, we then add the value not as a Scalar but as Matrix data.
		/// </summary>
		/// <returns></returns>
		public override bool AddAdditionalScalar()
		{
			bool result = base.AddAdditionalScalar();
			if (result)
			{
				// For a weight-percent Y, the desired percent is written into the first row of the
				// output zone so the rescaled signal starts at that value.
				if (!_isWeight)
				{
					// The percent must be copied manually.
					// Weight percent is augmented by augmented input ResultZone
					// so base.AddAdditionalScalar() calls DoAnalysis() and DoAnalysis() is fine
					// with the fictitious weight percent = 100.0%
					MatrixInputData.OutputZones[0].Matrix.SetValue(
						WeightPercentIds[_weightIndex],
						0,
						this._paramHelper.GetInputDbl(AnalysisScalarIds.TGAReset_DesiredWeightPercent),
						FromExperiment.Yes);
				}
			}
			return result;
		}

		/// <summary>
		/// This routine is called from the Add Signal in ThermalAnalysisForm.cs.
		/// Add Signal handler passes this to inputsignals.
		/// After this point, the OutputParameters are copied to the output data
		/// in the second OutputZone. (See ThermalSignalDetail).
		/// However, we then add the value not as a Scalar but as Matrix data.
		/// </summary>
		/// <returns></returns>
		public override bool RemoveAdditionalScalar()
		{
			bool result = base.RemoveAdditionalScalar();
			return result;
		}

		/// <summary>
		/// Gets the labels suppress markers. indicates if we supress the "+" sign used to differencitate extremum types
		/// </summary>
		/// <value></value>
		internal override bool[] LabelSuppressMarkers
		{
			get
			{
				var baseValue = base.LabelSuppressMarkers;
				for (int i = 0; i < baseValue.Length; i++)
				{
					// Every label suppresses its extremum marker, as a reset value has no extremum
					// type.
					baseValue[i] = true;
				}
				return baseValue;
			}
		}

		public override bool SupportsPassFail
		{
			get
			{
				return false;
			}
		}
	}
}
