/*
 * Fits the Carreau–Yasuda curve y = etaInf + (eta0 − etaInf)·(1 + (k·x)^a)^((n − 1)/a).
 * GuessStartParameters takes the plateau viscosities from the two ends of the rate-sorted data, k
 * and n from a log–log line, and a fixed transition index. GenerateTheoreticalCurve evaluates the
 * formula.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class CarreauYasudaStep : RheologyWizardStep
    {
        #region Constants

        private const int ZeroRateViscosityIndex = 0;
        private const int InfiniteRateViscosityIndex = 1;
        private const int ConsistencyIndex = 2;
        private const int RateIndexIndex = 3;
        private const int TransitionIndexIndex = 4;

        #endregion

        #region Construction

        public CarreauYasudaStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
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

            // After the sort, the first rows hold the lowest rates and the last rows the highest;
            // their mean y values seed eta0 and etaInf. With under five rows, both means cover
            // every row.
            int rows = Math.Min(5, mat.RowCount);
            Statistics stats = new Statistics(mat, 0, 1, rows, mat.RowCount - rows);
            double etaInf = stats.MeanY;
            stats = new Statistics(mat, 0, 1, rows);
            double eta0 = stats.MeanY;

            // Turns y into (eta0 − y)/(y − etaInf) for the log–log fit. Rows where y matches
            // etaInf are removed to avoid dividing by zero, working backwards so removals don't
            // shift unvisited rows.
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
                // The ratio is fitted as (k·x)^n, giving slope n and intercept n·log10 k, so
                // raising 10^intercept to 1/slope recovers k.
                Parameters[ConsistencyIndex].OutputValue = Math.Pow(Math.Pow(10, stats.Intercept), 1.0 / stats.Slope);
            }

            if (Parameters[RateIndexIndex].IsFree)
            {
                Parameters[RateIndexIndex].OutputValue = stats.Slope;
            }

            if (Parameters[TransitionIndexIndex].IsFree)
            {
                // A start value of 2 makes the initial curve the plain Carreau form.
                Parameters[TransitionIndexIndex].OutputValue = 2.0;
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            int count = outputMatrix.RowCount;
            double viscZero = Parameters[ZeroRateViscosityIndex].OutputValue;
            double viscInf = Parameters[InfiniteRateViscosityIndex].OutputValue;
            double k = Parameters[ConsistencyIndex].OutputValue;
            double n = Parameters[RateIndexIndex].OutputValue;
            double a = Parameters[TransitionIndexIndex].OutputValue;
            double newX, newY;

            for (int i = 0; i < count; i++)
            {
                newX = outputMatrix[i, 0];
                // Example: eta0 10, etaInf 1, k 1, n 0.5, a 2 and x = 1 give 1 + 9·2^−0.25 ≈ 8.57.
                newY = viscInf + (viscZero - viscInf) * Math.Pow(1 + Math.Pow(k * newX, a), (n - 1) / a);
                outputMatrix[i, 1] = newY;
            }
        }

        #endregion
    }
}
