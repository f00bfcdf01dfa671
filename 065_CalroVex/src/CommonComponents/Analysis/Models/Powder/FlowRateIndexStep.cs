/*
 * Single-output step that reports the Y value at the row with the smallest first-column value
 * divided by the Y value at the row with the largest first-column value.
 */
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
    public class FlowRateIndexStep : WizardStep
    {
        public const int RateIndexOutputIndex = 0;

        public FlowRateIndexStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override bool DefaultUseSingleLabel => true;

        protected override bool RequiresClipping => true;
        protected override bool RequiresUnclipping => true;

        protected override void DoAnalysis()
        {
            // Seeding both extremes from row 0 needs the matrix to hold at least one row.
            double lowest = matrix[0, 0];
            double highest = lowest;
            int indexOfMin = 0;
            int indexOfMax = 0;
            // One pass tracks both extremes, and strict comparisons keep the earliest row on ties.
            // Example: first column 10, 50, 100 with Y 30, 20, 15 gives 30 / 15 = 2.
            for (int i = 0; i < matrix.RowCount; ++i)
            {
                if (lowest > matrix[i, 0])
                {
                    indexOfMin = i;
                    lowest = matrix[i, 0];
                }
                if (highest < matrix[i, 0])
                {
                    indexOfMax = i;
                    highest = matrix[i, 0];
                }
            }
            OutputParameters[RateIndexOutputIndex].Value = matrix[indexOfMin, ColumnY] / matrix[indexOfMax, ColumnY];

        }

        public override void GenerateTheoreticalCurve()
        {
            SetOutputToSingleCentralPoint();
        }
    }
}
