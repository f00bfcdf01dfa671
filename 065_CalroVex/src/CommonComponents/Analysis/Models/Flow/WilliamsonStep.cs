/*
 * Fits the Williamson curve y = eta0/(1 + (k·x)^n). GuessStartParameters takes eta0 from the
 * low-rate end of the sorted data and fits k and n on log–log axes. GenerateTheoreticalCurve
 * evaluates the curve with the current values.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class WilliamsonStep : RheologyWizardStep
    {
        #region Constants

        /// <summary>
        /// There is no infinite-rate parameter here, so the order is eta0, k, n.
        /// </summary>
        private const int ZeroRateViscosityIndex = 0;
        private const int ConsistencyIndex = 1;
        private const int RateIndexIndex = 2;

        #endregion

        #region Construction

        public WilliamsonStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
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

        protected override bool NegateJustXWhenNegating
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
            mat.Sort(0);

            // After sorting by x, the mean y of the first rows (up to five) is the zero-rate
            // plateau.
            int rows = Math.Min(5, mat.RowCount);
            Statistics stats = new Statistics(mat, 0, 1, rows);
            double eta0 = stats.MeanY;

            // The curve rearranges to (eta0 − y)/y = (k·x)^n; for example, eta0 10 and y 4 give
            // 1.5. Zero y would divide by zero and is removed, working backwards so RemoveRow
            // doesn't shift unvisited rows.
            for (int i = mat.RowCount - 1; i >= 0; i--)
            {
                double ty = mat[i, 1];
                if (ty != 0.0)
                {
                    mat[i, 1] = ((eta0 - ty) / ty);
                }
                else
                {
                    mat.RemoveRow(i);
                }
            }

            mat.Log10Columns();
            stats = new Statistics(mat, 0, 1);

            if (Parameters[ZeroRateViscosityIndex].IsFree)
            {
                Parameters[ZeroRateViscosityIndex].OutputValue = eta0;
            }

            if (Parameters[ConsistencyIndex].IsFree)
            {
                // 10^intercept is k^n, so the 1 / slope root is taken as in the Cross fit to give
                // k.
                Parameters[ConsistencyIndex].OutputValue = Math.Pow(10, stats.Intercept / stats.Slope);
            }

            if (Parameters[RateIndexIndex].IsFree)
            {
                Parameters[RateIndexIndex].OutputValue = stats.Slope;
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            int count = outputMatrix.RowCount;
            double viscZero = Parameters[ZeroRateViscosityIndex].OutputValue;
            double k = Parameters[ConsistencyIndex].OutputValue;
            double n = Parameters[RateIndexIndex].OutputValue;
            double newX, newY;

            for (int i = 0; i < count; i++)
            {
                newX = outputMatrix[i, 0];
                // Example: eta0 10, k 1, n 1 and x = 1 give 10/2 = 5; at x = 0 the curve equals
                // eta0.
                newY = viscZero / (1 + Math.Pow(k * newX, n));
                outputMatrix[i, 1] = newY;
            }
        }

        #endregion
    }
}
