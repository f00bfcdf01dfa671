/*
 * Runs five viscosity-versus-rate fits on the same input and passes one of them on as the result.
 * DoAnalysis builds the models. AddModel copies this step's input into each model and starts it. A
 * comparison of StandardError values then picks the model that AnalysisManager is told has
 * finished. The step itself draws only one marker point and turns off its fitting options.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class BestFitViscosityVsRateStep : RheologyWizardStep
    {
        #region Members

        /// <summary>
        /// Both lists are cleared and refilled on each DoAnalysis run, in the order the models are
        /// added.
        /// </summary>
        private readonly List<AnalysisModel> _models = new List<AnalysisModel>();
        private readonly List<double> _rSquareds = new List<double>();

        #endregion

        #region Construction

        public BestFitViscosityVsRateStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
        }

        #endregion

        #region Protected Overrides

        protected override void DoAnalysis()
        {
            _models.Clear();
            _rSquareds.Clear();

            // The call order fixes the index mapping: OutputParameters[i] takes the StandardError
            // of Cross, Carreau, Carreau-Yasuda, Sisko and Williamson for i = 0 to 4.
            AddModel(AnalysisManager.Instance.Create(AnalysisModels.Cross));
            AddModel(AnalysisManager.Instance.Create(AnalysisModels.Carreau));
            AddModel(AnalysisManager.Instance.Create(AnalysisModels.CarreauYasuda));
            AddModel(AnalysisManager.Instance.Create(AnalysisModels.Sisko));
            AddModel(AnalysisManager.Instance.Create(AnalysisModels.Williamson));

            double bestSoFar = double.NegativeInfinity;
            int bestIndex = -1;

            for (int i = 0; i < OutputParameters.Count; i++)
            {
                OutputParameters[i].Value = _models[i].StandardError;

                // Keeps the largest StandardError. A NaN never wins because every comparison with
                // NaN is false, and bestIndex stays -1 if no value beats negative infinity.
                if (_models[i].StandardError > bestSoFar)
                {
                    bestSoFar = _models[i].StandardError;
                    bestIndex = i;
                }
            }

            // With no winner, nothing is queued or reported.
            if (bestIndex != -1)
            {
                _models[bestIndex].IsQueued = true;
                AnalysisManager.Instance.OnModelFinished(_models[bestIndex], _model);
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            AnalysisMatrixInputData data = MatrixInputData;

            if (data != null)
            {
                data.OutputData.Add(new AnalysisMatrix(1, 2));
                outputMatrix = data.OutputData[0];
                outputMatrix.RowCount = 1;
                // Places the single point at the middle row of matrix; with 9 rows, that is row 4.
                outputMatrix[0, 0] = matrix[matrix.RowCount / 2, 0];
                outputMatrix[0, 1] = matrix[matrix.RowCount / 2, 1];
            }
        }

        private void AddModel(AnalysisModel nextModel)
        {
            _models.Add(nextModel);

            // A model whose input copy fails is not started and records NaN in _rSquareds.
            if (nextModel.Step.CopyInputDataFrom(this, false, true))
            {
                nextModel.Start(AnalysisModelThreading.Current);
                _rSquareds.Add(nextModel.StandardError);
            }
            else
            {
                _rSquareds.Add(double.NaN);
            }
        }

        #region Properties

        /// <summary>
        /// These five overrides all return false, so this step offers no force fit, point values,
        /// parameter or limit adjustment, or parameter revert.
        /// </summary>
        protected override bool SupportsForceFit
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsPointValues
        {
            get
            {
                return false;
            }
        }

        internal override bool SupportsParameterAdjust
        {
            get
            {
                return false;
            }
        }

        internal override bool SupportsLimitAdjust
        {
            get
            {
                return false;
            }
        }

        protected override bool CanRevertParameters
        {
            get
            {
                return false;
            }
        }

        #endregion
        #endregion
    }
}
