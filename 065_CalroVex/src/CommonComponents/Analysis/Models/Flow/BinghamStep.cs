/*
 * Fits the Bingham line y = yield + viscosity·x. A least-squares line over matrix seeds both
 * parameters, and the curve evaluates that line over the x column of outputMatrix.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class BinghamStep : RheologyWizardStep
    {
        #region Constants

        private const int YieldIndex = 0;
        private const int ViscosityIndex = 1;

        #endregion

        #region Construction

        public BinghamStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
        }

        #endregion

        #region Private Stuff

        /// <summary>
        /// Returns true for the base step's handling of negative data.
        /// </summary>
        protected override bool NegateDataIfNegative
        {
            get
            {
                return true;
            }
        }

        protected override void GuessStartParameters()
        {
            // The raw data are already linear in this model, so the intercept is the yield guess
            // and the slope is the viscosity guess.
            Statistics stats = new Statistics(matrix, 0, 1);

            if (Parameters[YieldIndex].IsFree)
            {
                Parameters[YieldIndex].OutputValue = stats.Intercept;
            }

            if (Parameters[ViscosityIndex].IsFree)
            {
                Parameters[ViscosityIndex].OutputValue = stats.Slope;
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            int count = outputMatrix.RowCount;
            double yieldValue = Parameters[YieldIndex].OutputValue;
            double viscosityValue = Parameters[ViscosityIndex].OutputValue;
            double newX, newY;

            for (int i = 0; i < count; i++)
            {
                newX = outputMatrix[i, 0];
                // Example: yield 2, viscosity 0.5 and x = 10 give y = 7.
                newY = yieldValue + viscosityValue * newX;
                outputMatrix[i, 1] = newY;
            }
        }

        #endregion
    }
}
