/*
 * Reports the y value of the curve at a user-placed x cursor as the compressibility result,
 * together with that x. DoAnalysis reads the cursor position and either uses the nearest row
 * directly or interpolates between two rows when the cursor lies between them, then stores both
 * outputs. GenerateTheoreticalCurve and AddLimitCurves each write a single point for display. The
 * x cursor parameter appears once data selection is over and can be moved only until the step
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using Point = System.Drawing.Point;

namespace CalroVex.Common.Analysis.Models.Powder
{
    public sealed class CompressibilityStep : WizardStep
    {
        /// <summary>
        /// the index of the output parameter that is the calculated compressibility value
        /// </summary>
        public const int CompressibilityOutputIndex = 0;

        /// <summary>
        /// the index of the output parameter that is the "x" value ("AtX")
        /// </summary>
        public const int AtXOutputIndex = 1;

        public CompressibilityStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
        }

        public override List<int> XCursorParametersVisible
        {
            get
            {
                var result = new List<int>();

                if (this.State != AnalysisStepState.SelectingData)
                {
                    // at x becomes visible when on the second state
                    result.Add(AtXOutputIndex);
                }
                return result;
            }
        }

        public override List<int> XCursorParametersEnabled
        {
            get
            {
                var result = new List<int>();

                // The parameter stays visible but locked once the step is Finished.
                if (this.State != AnalysisStepState.SelectingData && this.State != AnalysisStepState.Finished)
                {
                    // at x becomes enabled when on the second state
                    result.Add(AtXOutputIndex);
                }
                return result;
            }
        }

        public override int XCursorCount
        {
            get { return 2; }
        }

        /// <summary>
        /// This step offers no input parameters form.
        /// </summary>
        public override IAnalysisInputParametersForm InputParametersForm
        {
            get { return null; }
        }

        public override Control InputLimitsForm
        {
            get
            {
                // The form is created on first access and cached in inputLimitsForm, so later
                // reads return the same form.
                return this.inputLimitsForm ??
                       (this.inputLimitsForm = new CompressibilityCursorLimitsForm(this._model));
            }
        }

        internal override int LabelCount
        {
            get { return 1; }
        }

        protected override bool DefaultUseSingleLabel
        {
            get { return true; }
        }

        protected override void DoAnalysis()
        {
            double x = GetEndPointX(1);
            int index = GetXIndex(1);
            double xActual = matrix[index, 0];
            double yActual = matrix[index, 1];
            // lookup y on previous curve
            if (Math.Abs(xActual - x) > 1E-20 && matrix.RowCount > 1)
            {
                int[] pair;
                matrix.IndexOf(0, x, false, out pair);
                // The clamps keep both rows inside the matrix, with prevIndex at most the
                // second-to-last row and nextIndex at least the second row.
                int prevIndex = Math.Min(matrix.RowCount - 2, pair[0]);
                int nextIndex = Math.Max(1, pair[1]);

                double x0 = matrix[prevIndex, 0];
                double y0 = matrix[prevIndex, 1];
                double x1 = matrix[nextIndex, 0];
                double y1 = matrix[nextIndex, 1];
                double dx = x0 - x1;
                if (Math.Abs(dx) > 1E-20)
                {
                    xActual = x;
                    // Rows (1, 10) and (3, 20) with the cursor at x = 2 give dx = -2 and y = 10 -
                    // (-10)(-1)/(-2) = 15. When the two rows share an x, the nearest row's values
                    // are kept.
                    yActual = y0 - (y0 - y1) * (x0 - xActual) / dx;
                }
            }
            this.OutputParameters[AtXOutputIndex].Value = xActual;
            this.OutputParameters[CompressibilityOutputIndex].Value = yActual;
        }

        public override void GenerateTheoreticalCurve()
        {
            // The theoretical curve is just the single reported point.
            this.outputMatrix.RowCount = 1;
            this.outputMatrix[0, 0] = this.OutputParameters[AtXOutputIndex].Value;
            this.outputMatrix[0, 1] = this.OutputParameters[CompressibilityOutputIndex].Value;
        }

        protected override void CreateLimitParameterLabelVisibility()
        {
            //Do nothing
        }

        protected override void AddLimitCurves()
        {
            var inputData = this.MatrixInputData;

            // Limit curve 1 holds the cursor's end point; a one-row, two-column matrix is added
            // when the list has no entry at that position.
            int index = 1;

            if (inputData.OutputData.Count <= index)
            {
                inputData.OutputData.Add(new AnalysisMatrix(1, 2));
            }

            var limitCurveMatrix = inputData.OutputData[index++];
            limitCurveMatrix[0, 0] = this.GetEndPointX(1);
            limitCurveMatrix[0, 1] = this.GetEndPointY(1);
        }
    }
}
