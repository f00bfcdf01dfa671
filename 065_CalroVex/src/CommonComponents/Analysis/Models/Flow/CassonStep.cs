/*
 * Fits the Casson law √y = √yield + √viscosity·√x. A straight line through the square-rooted data
 * seeds both parameters, and the curve squares that line back over the x column of outputMatrix.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class CassonStep : RheologyWizardStep
    {
        #region Constants

        private const int YieldIndex = 0;
        private const int ViscosityIndex = 1;

        #endregion

        #region Construction

        public CassonStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
        }

        #endregion

        #region Private Stuff

        protected override bool NegateDataIfNegative
        {
            get
            {
                return true;
            }
        }

        protected override void GuessStartParameters()
        {
            TAMatrix mat = new TAMatrix();
            mat.CopyFrom(matrix);
            // Taking square roots of both columns makes the law linear. Squaring the fitted
            // intercept and slope then gives yield and viscosity.
            mat.SqrtColumns();
            Statistics stats = new Statistics(mat, 0, 1);

            if (Parameters[YieldIndex].IsFree)
            {
                Parameters[YieldIndex].OutputValue = stats.Intercept * stats.Intercept;
            }

            if (Parameters[ViscosityIndex].IsFree)
            {
                Parameters[ViscosityIndex].OutputValue = stats.Slope * stats.Slope;
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            int count = outputMatrix.RowCount;
            double yieldValue = Parameters[YieldIndex].OutputValue;
            double viscosityValue = Parameters[ViscosityIndex].OutputValue;
            // A non-positive yield or negative viscosity sets its root to 0, so Math.Sqrt is not
            // given a negative parameter.
            double sqrtYield = yieldValue <= 0.0 ? 0.0 : System.Math.Sqrt(yieldValue);
            double sqrtVisc = viscosityValue < 0.0 ? 0.0 : System.Math.Sqrt(viscosityValue);
            double newX, newY, innerTerm;

            for (int i = 0; i < count; i++)
            {
                newX = outputMatrix[i, 0];
                // Negative x leaves only the yield term. Example: yield 4, viscosity 1 and x = 9
                // give (2 + 3)² = 25.
                innerTerm = newX < 0.0 ? sqrtYield : sqrtYield + sqrtVisc * System.Math.Sqrt(newX);
                newY = innerTerm * innerTerm;
                outputMatrix[i, 1] = newY;
            }
        }

        #endregion
    }
}
