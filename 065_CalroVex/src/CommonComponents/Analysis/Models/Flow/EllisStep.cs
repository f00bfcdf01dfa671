/*
 * Fits a four-parameter viscosity curve y = etaInf + (eta0 − etaInf)/(1 + (k·x)^n).
 * GuessStartParameters takes the plateaus from the extreme y values and k and n from a log–log
 * line. GenerateTheoreticalCurve evaluates the curve.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class EllisStep : RheologyWizardStep
    {
        #region Constants

        private const int ZeroRateViscosityIndex = 0;
        private const int InfiniteRateViscosityIndex = 1;
        private const int ConsistencyIndex = 2;
        private const int RateIndexIndex = 3;

        #endregion

        #region Construction

        public EllisStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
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

            double eta0, etaInf;

            // eta0 is the largest y and etaInf is 90% of the smallest, so for positive data y −
            // etaInf stays above zero.
            eta0 = mat.GetMax(1, out int index);
            etaInf = mat.GetMin(1, out index) * 0.9;
            // Each y becomes (eta0 − etaInf)/(y − etaInf) − 1. For example, eta0 10 and smallest y
            // 2 give etaInf 1.8, and then y 5 gives 8.2/3.2 − 1 ≈ 1.56. Rows at eta0 would give 0,
            // whose log is undefined, so they are removed along with rows equal to etaInf. The
            // loop walks backwards so removals don't disturb unvisited rows.
            for (int i = mat.RowCount - 1; i >= 0; i--)
            {
                double ty = mat[i, 1];
                if (Math.Abs(ty - etaInf - 0.0) > 1e-35 && ty < eta0)
                {
                    mat[i, 1] = (eta0 - etaInf) / (ty - etaInf) - 1;
                }
                else
                {
                    mat.RemoveRow(i);
                }
            }

            mat.Log10Columns();
            Statistics stats = new Statistics(mat, 0, 1);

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
                // With the ratio fitted as (k·x)^n, 10^intercept is k^n and its 1/slope root is k.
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
                // At x = 0 this gives eta0, and for positive n it approaches etaInf as k·x grows.
                newY = viscInf + (viscZero - viscInf) / (1 + Math.Pow(k * newX, n));
                outputMatrix[i, 1] = newY;
            }
        }

        #endregion
    }
}
