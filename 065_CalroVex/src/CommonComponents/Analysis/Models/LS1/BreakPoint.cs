/*
 * Single-cursor wizard steps for tensile data. BreakPointModel creates a BreakPointStep, which
 * reports the elongation and strength at the matrix row found from the cursor position.
 * UltimateStrengthStep reports the row at the cursor's x index. Each step then writes its two
 * outputs as a one-row output matrix.
 */
using System;
using System.Linq;
using CalroVex.Common.Analysis;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.LS1
{
    public sealed class BreakPointModel : AnalysisModel
    {
        public BreakPointModel(AnalysisModelDefinition definition)
            : base(definition)
        { }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new BreakPointStep(this, stepDefinition);
        }
    }
    

    public sealed class BreakPointStep : WizardStepSingleCursor
    {
        public const int BreakElongationOutputIndex = 0;
        public const int BreakStrengthOutputIndex = 1;

        public BreakPointStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            ForceArrows = true;
        }

        /// <summary>
        /// Takes the row found at the cursor's x and y limit values; a hit on the last row is
        /// reported as no break, giving NaN outputs.
        /// </summary>
        protected override void DoAnalysis()
        {
            int i = matrix.IndexOf(0, MatrixInputData.YVariableIndexLimitsApplyTo, GetEndPointX(0), GetEndPointY(0));
            // For example, with 100 rows an index of 99 counts as no break, and both outputs
            // become NaN.
            bool isEmpty = i == matrix.RowCount - 1;
            OutputParameters[BreakElongationOutputIndex].Value = (isEmpty) ? double.NaN : matrix[i, 0];
            OutputParameters[BreakStrengthOutputIndex].Value = (isEmpty) ? double.NaN : matrix[i, 1];
        }
        public override void GenerateTheoreticalCurve()
        {
            // The output matrix is cut to one row holding elongation in column 0 and strength in
            // column 1, or NaN when no break was found.
            outputMatrix.RowCount = 1;
            double element0 = OutputParameters[BreakElongationOutputIndex].Value;
            double element1 = OutputParameters[BreakStrengthOutputIndex].Value;
            outputMatrix[0, 0] = element0;
            outputMatrix[0, 1] = element1;
        }
    }



    public class UltimateStrengthStep : WizardStepSingleCursor
    {
        public const int UltimateElongationOutputIndex = 0;
        public const int UltimateStrengthOutputIndex = 1;
        public UltimateStrengthStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            ForceArrows = true;
        }

        protected override void DoAnalysis()
        {
            // The row comes straight from the cursor's x index, with elongation in column 0 and
            // strength in column 1.
            int maxIndex = GetXIndex(0);
            OutputParameters[UltimateElongationOutputIndex].Value = matrix[maxIndex, 0];
            OutputParameters[UltimateStrengthOutputIndex].Value = matrix[maxIndex, 1];
        }

        /// <summary>
        /// Sets the outputMatrix to reflect the latest computed parameters.
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            outputMatrix.RowCount = 1;
            // Literal indices 0 and 1 equal UltimateElongationOutputIndex and
            // UltimateStrengthOutputIndex.
            outputMatrix[0, 0] = OutputParameters[0].Value;
            outputMatrix[0, 1] = OutputParameters[1].Value;
        }
    }
}
