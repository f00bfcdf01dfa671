/*
 * Two-cursor step that outputs a ratio of Y values at the cursor rows, with the numerator taken
 * from the cursor whose end point has the larger X.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
    public class FlowStabilityIndexStep : WizardStep
    {
        public const int StabilityIndexOutputIndex = 0;
        public FlowStabilityIndexStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override bool DefaultUseSingleLabel => true;

        protected override void DoAnalysis()
        {
            double leftX = GetEndPointX(0);
            double rightX = GetEndPointX(1);

            // Either cursor order gives the same result: cursor 0 at X 7 with Y 40 and cursor 1 at
            // X 1 with Y 50 give 40 / 50 = 0.8.
            if (leftX > rightX)
            {
                OutputParameters[StabilityIndexOutputIndex].Value = matrix[GetXIndex(0), ColumnY] /
                                                                    matrix[GetXIndex(1), ColumnY];
            }
            else
            {
                OutputParameters[StabilityIndexOutputIndex].Value = matrix[GetXIndex(1), ColumnY] /
                                                                    matrix[GetXIndex(0), ColumnY];
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            // Integer division picks the row halfway between the two cursor rows, so rows 4 and 9
            // give row 6.
            int midPoint = ((GetXIndex(0)) + GetXIndex(1)) / 2;
            outputMatrix.RowCount = 1;
            outputMatrix[0, ColumnX] = matrix[midPoint, ColumnX];
            outputMatrix[0, ColumnY] = matrix[midPoint, ColumnY];
        }
    }
}
