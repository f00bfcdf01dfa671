/*
 * Fits y = intercept + slope * x. Only free parameters are seeded, from a linear regression of
 * column 1 on column 0, and locked parameters keep their values.
 */
namespace CalroVex.CommonComponents.Analysis.Models
{
    public class StraightLineStep : RheologyWizardStep
    {
        public const int InterceptIndex = 0;
        public const int SlopeIndex = 1;

        public StraightLineStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override void GuessStartParameters()
        {
            Statistics stats = new Statistics(matrix, 0, 1);

            if (Parameters[InterceptIndex].IsFree)
            {
                Parameters[InterceptIndex].OutputValue = stats.Intercept;
            }

            if (Parameters[SlopeIndex].IsFree)
            {
                Parameters[SlopeIndex].OutputValue = stats.Slope;
            }
        }

        /// <summary>
        /// Passes the base count through unchanged.
        /// </summary>
        internal override int LabelCount
        {
            get { return base.LabelCount; }
        }
    }

}
