/*
 * Fits the Cross viscosity curve y = etaInf + (eta0 − etaInf)/(1 + (k·x)^n). GuessStartParameters
 * averages the ends of the rate-sorted data for the two plateaus and fits a log–log line for k and
 * n. GenerateTheoreticalCurve evaluates the curve with the parameter values.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class CrossStep : RheologyWizardStep
    {
        #region Constants

        /// <summary>
        /// Parameter positions shared by the guess and the curve.
        /// </summary>
        private const int ZeroRateViscosityIndex = 0;
        private const int InfiniteRateViscosityIndex = 1;
        private const int ConsistencyIndex = 2;
        private const int RateIndexIndex = 3;

        #endregion

        #region Construction

        public CrossStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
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

            // After sorting, the first rows have the lowest x and seed eta0, and the last rows
            // have the highest x and seed etaInf. Short data sets use all rows for both means.
            int rows = Math.Min(5, mat.RowCount);
            Statistics stats = new Statistics(mat, 0, 1, rows, mat.RowCount - rows);
            double etaInf = stats.MeanY;
            stats = new Statistics(mat, 0, 1, rows);
            double eta0 = stats.MeanY;

            // The Cross form rearranges to (eta0 − y)/(y − etaInf) = (k·x)^n; for example, eta0
            // 10, etaInf 1 and y 4 give 2. Rows equal to etaInf are removed, working backwards so
            // the indices of unvisited rows stay valid.
            for (int i = mat.RowCount - 1; i >= 0; i--)
            {
                double ty = mat[i, 1];
                if (Math.Abs(ty - etaInf - 0.0) > 1e-35)
                {
                    mat[i, 1] = ((eta0 - ty) / (ty - etaInf));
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

            if (Parameters[InfiniteRateViscosityIndex].IsFree)
            {
                Parameters[InfiniteRateViscosityIndex].OutputValue = etaInf;
            }

            if (Parameters[ConsistencyIndex].IsFree)
            {
                // The intercept is n·log10 k, so 10^intercept raised to 1/slope gives k.
                Parameters[ConsistencyIndex].OutputValue = Math.Pow(Math.Pow(10, stats.Intercept), 1.0 / stats.Slope);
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
            double viscInf = Parameters[InfiniteRateViscosityIndex].OutputValue;
            double k = Parameters[ConsistencyIndex].OutputValue;
            double n = Parameters[RateIndexIndex].OutputValue;
            double newX, newY;

            for (int i = 0; i < count; i++)
            {
                newX = outputMatrix[i, 0];
                // Example: eta0 10, etaInf 1, k 1, n 1 and x = 1 give 1 + 9/2 = 5.5.
                newY = viscInf + (viscZero - viscInf) / (1 + Math.Pow(k * newX, n));
                outputMatrix[i, 1] = newY;
            }
        }

        #endregion
    }
}
