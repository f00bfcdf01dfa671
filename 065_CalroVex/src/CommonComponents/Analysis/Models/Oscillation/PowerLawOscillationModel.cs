namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    /// <summary>
    /// Power Law Oscillation Model calculates an interpolated line using the Power Law 
    /// with parameters Consistency and Frequency Index.
    /// </summary>
    public class PowerLawOscillationModel : AnalysisModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PowerLawOscillationModel"/> class.
        /// </summary>
        /// <param name="definition">The definition.</param>
        public PowerLawOscillationModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new PowerLawOscillationStep(this, stepDefinition);
        }

    }

    /// <summary>
    /// Provides an end user interface to the <see cref="PowerLawOscillationModel"/>.
    /// </summary>
    public class PowerLawOscillationStep : RheologyWizardStep
    {

        private const int ConsistencyIndex = 0;
        private const int FrequencyIndexIndex = 1;

        public PowerLawOscillationStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override void GuessStartParameters()
        {
            TAMatrix matrixLog = new TAMatrix();
            matrixLog.CopyFrom(matrix);
            // Fits log10(y) against log10(x), so the intercept gives log10 of the consistency.
            matrixLog.Log10Columns();
            Statistics stats = new Statistics(matrixLog, 0, 1);
            if (Parameters[ConsistencyIndex].IsFree)
            {
                Parameters[ConsistencyIndex].OutputValue = System.Math.Pow(10, stats.Intercept);
            }
            if (Parameters[FrequencyIndexIndex].IsFree)
            {
                // Index guess is slope + 1, capped at 1; e.g. slope -0.4 gives 0.6 and slope 0.2
                // gives 1.0.
                Parameters[FrequencyIndexIndex].OutputValue = System.Math.Min(stats.Slope + 1, 1.0);
            }

        }
    }
}
