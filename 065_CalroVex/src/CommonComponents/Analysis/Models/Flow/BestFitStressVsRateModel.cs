using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
	public class BestFitStressVsRateModel : AnalysisModel
	{
		public BestFitStressVsRateModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new BestFitStressVsRateStep(this, stepDefinition);
		}
	}

	/// <summary>
	/// Fits five flow models to the same data and passes on the one with the highest StandardError
	/// value.
	/// </summary>
	public class BestFitStressVsRateStep : RheologyWizardStep
	{
		private readonly List<AnalysisModel> _models = new List<AnalysisModel>();
		private readonly List<double> _rSquareds = new List<double>();

		public BestFitStressVsRateStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		protected override void DoAnalysis()
		{
			// Models are re-created on every run, and the loop reads the first
			// OutputParameters.Count entries.
			_models.Clear();
			_rSquareds.Clear();
			AddModel(AnalysisManager.Instance.Create(AnalysisModels.NewtonianFlow));
			AddModel(AnalysisManager.Instance.Create(AnalysisModels.Bingham));
			AddModel(AnalysisManager.Instance.Create(AnalysisModels.Casson));
			AddModel(AnalysisManager.Instance.Create(AnalysisModels.PowerLawFlow));
			AddModel(AnalysisManager.Instance.Create(AnalysisModels.HerschelBulkley));

			int ResultIndex = -1;
			double maxR2 = Double.NegativeInfinity;

			// We report standard errors so that they can be used in conditional formatting
			for (int i = 0; i < OutputParameters.Count; ++i)
			{
				// Output parameter i must line up with the i-th model added above, in this order.
				OutputParameters[i].Value = _models[i].StandardError;
				if (_models[i].StandardError > maxR2)
				{
					maxR2 = _models[i].StandardError;
					ResultIndex = i;
				}
			}

			// Make sure result is not initialized to the worst case
			if (ResultIndex != -1)
			{
				// Queues the selected model and notifies the manager as though it finished under
				// this model.
				_models[ResultIndex].IsQueued = true;

				AnalysisManager.Instance.OnModelFinished(_models[ResultIndex], _model);
			}
		}

		// Put the output on the chart but since we aren't adding an output zone
		// we have make a special dumping ground...
		public override void GenerateTheoreticalCurve()
		{
			AnalysisMatrixInputData matrixInputData = this.MatrixInputData;

			if (matrixInputData != null)
			{
				// This adds a new matrix each time, yet index 0 is always the one overwritten.
				matrixInputData.OutputData.Add(new AnalysisMatrix(1, 2));
				this.outputMatrix = matrixInputData.OutputData[0];
				this.outputMatrix.RowCount = 1;
				// A single midpoint marker; the input matrix must have at least one row.
				this.outputMatrix[0, 0] = this.matrix[this.matrix.RowCount / 2, 0];
				this.outputMatrix[0, 1] = this.matrix[this.matrix.RowCount / 2, 1];
			}
		}

		private void AddModel(AnalysisModel nextModel)
		{
			_models.Add(nextModel);
			// A model whose input copy fails records NaN and is not run.
			if (nextModel.Step.CopyInputDataFrom(this, false, true))
			{
				nextModel.Start(AnalysisModelThreading.Current);
				_rSquareds.Add(nextModel.StandardError);
			}
			else
			{
				_rSquareds.Add(Double.NaN);
			}
		}

		protected override bool SupportsForceFit => false;
		public override bool SupportsPointValues => false;
		internal override bool SupportsParameterAdjust => false;
		internal override bool SupportsLimitAdjust => false;
		protected override bool CanRevertParameters => false;
	}
}
