/*
 * Analysis model and step that compute a local slope of column 1 against column 0. The step adds
 * this slope to the input zone data as an extra series, one value per row.
 */
namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    using System;

    public class CHEModel : AnalysisModel
    {
        public CHEModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CHEStep(this, stepDefinition);
        }
    }

    public class CHEStep : WizardStep
    {
        private readonly Guid CHEID = new Guid("b29f6691-9861-4b4f-8296-9336a7141533");

        public CHEStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override void DoAnalysis()
        {
            var results = new System.Collections.Generic.List<double>();

            // Each inner row gets the least-squares slope through itself and its two neighbours.
            // The first and last rows get NaN, so 5 rows give NaN, three slopes, NaN.
            int count = this.matrix.RowCount - 1;
            results.Add(double.NaN);
            for (int i = 1; i <= (count - 1); i++)
            {
                Statistics stats = new Statistics();
                stats.AddPoint(this.matrix[i - 1, 0], this.matrix[i - 1, 1]);
                stats.AddPoint(this.matrix[i, 0], this.matrix[i, 1]);
                stats.AddPoint(this.matrix[i + 1, 0], this.matrix[i + 1, 1]);
                results.Add(stats.Slope);
            }
            results.Add(double.NaN);

            // CHEID is the fixed identifier passed along with the added series.
            AddAdditionalInputZoneData(CHEID, AnalysisVariableConstants.TmaRHCHEMarker, results.ToArray(), null, false, 0d, true);
        }
    }
}
