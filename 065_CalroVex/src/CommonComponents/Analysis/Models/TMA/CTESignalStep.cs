/*
 * Derives a CTE signal by differentiating normalized Y against X. Unless the step was
 * deserialized, the initialization epilogue first copies the normalized variable from the input
 * zone into an extra matrix column. DoAnalysis then builds a two-column matrix of X and that
 * normalized Y, and runs a Derivative model step over it. The step uses a least-squares X window
 * of twice HalfWindowWidth, signed to follow the X direction. Column 1 of the result is stored in
 * the input zone as the CTE variable.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;


namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    public class CTESignalStep : WizardStep
    {
        public const int HalfWindowWidthIndexInput = 0;
        /// <summary>
        /// DoAnalysis reads normalized Y from this column, which the epilogue fills.
        /// </summary>
        private const int NormalizedColumn = 2;

        /// <summary>
        /// Identifier of the zone variable whose values are copied into NormalizedColumn.
        /// </summary>
        private Guid NormalizedVariableId = new Guid("0a40f321-6c8f-46df-a731-861ef2cf5b27");

        public CTESignalStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            if (!InputParametersLoaded)
            {
                HalfWindowWidth = 10;
            }
        }

        public double HalfWindowWidth
        {
            get { return InputParameters[HalfWindowWidthIndexInput].Value; }
            set { InputParameters[HalfWindowWidthIndexInput].Value = value; }
        }

        protected override void DoAnalysis()
        {
            AnalysisMatrix temp = new AnalysisMatrix(matrix.RowCount, 2);
            temp.CopyColumnFrom(0, matrix[0]);
            temp.CopyColumnFrom(1, matrix[2]); // normalized Y
            AnalysisMatrix result = new AnalysisMatrix();
            // result starts as a copy of temp and receives the derivative output in place.
            result.CopyFrom(temp);

            // Set up the derivative step and model with the filtered (x,y) data.
            AnalysisModel model = AnalysisManager.Instance.Create(AnalysisModels.Derivative);
            DerivativeStep derivativeStep = model.Step as DerivativeStep;
            derivativeStep.Technique = DerivativeTechnique.LeastSquaresWindow;
            derivativeStep.Type = DerivativeType.Derivative;
            derivativeStep.WindowType = DerivativeAndSmoothingWindowType.X;
            int sign;
            TAVector tempX = temp[0];
            // The window sign follows X order. Rising X (first value below last) gives +1; falling
            // X, a single row or no rows give -1.
            if (tempX.Count > 1 && (tempX[0] < tempX[tempX.Count - 1]))
            {
                sign = 1;
            }
            else
            {
                sign = -1;
            }

            // Example: half width 10 with rising X gives a window of 20, and falling X gives -20.
            derivativeStep.Window = Math.Abs(HalfWindowWidth * 2) * sign; // abs * tempX.sign: make sure that the window is appropriately signed.
            derivativeStep.Go(temp, result);

            // Output the first derivative data to a new column in the results
            // This will be the CTE_Signal.
            TAVector cte_new = result.GetColumn(1);
            AddVariableAndValuesToInputZone(AnalysisVariableConstants.CTE, cte_new);
            AddAdditionalNonDataVariables(new List<Guid>(){AnalysisVariableConstants.CTE});
        }

        #region Model UI
        /// <summary>
        /// Return a control for entering the inputs(global inputs) for this step
        /// </summary>
        public override IAnalysisInputParametersForm InputParametersForm
        {
            get
            {
                if (inputParametersForm == null)
                {
                    inputParametersForm = new CTESignalInputParametersForm(_model as CTESignalModel);
                }
                return inputParametersForm;
            }
        }
        #endregion

        protected override bool BespokeInitializationEpilogue()
        {
            bool result = base.BespokeInitializationEpilogue();
            if (result)
            {
                IResultsZone zone = MatrixInputData.InputZone;
                if (!_deserialized && zone != null)
                {
                    // Copy over the normalized variable to the filtered data
                    matrix.ColumnCount = matrix.ColumnCount + 1;
                    for (int i = 0; i < matrix.RowCount; i++)
                    {
                        // Row i of the filtered matrix maps back to its zone row through
                        // InputDataPointNumbers[0].
                        int dataRow = MatrixInputData.InputDataPointNumbers[0][i];
                        matrix[i, NormalizedColumn] = zone.Matrix.GetDouble(NormalizedVariableId, dataRow);
                    }
                }
            }
            return result;
        }
    }
}
