/*
 * Fits the Sisko curve y = etaInf + k·x^(n − 1). GuessStartParameters takes etaInf from the
 * high-rate end of the sorted data and fits the remainder on log–log axes for k and n.
 * GenerateTheoreticalCurve evaluates the curve.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class SiskoStep : RheologyWizardStep
    {
        #region Constants

        /// <summary>
        /// This model has no zero-rate parameter, so the infinite-rate viscosity sits at position
        /// 0.
        /// </summary>
        private const int InfiniteRateViscosityIndex = 0;
        private const int ConsistencyIndex = 1;
        private const int RateIndexIndex = 2;

        #endregion

        #region Construction

        public SiskoStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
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

            // After sorting by x, the mean y of the last rows (up to five) is the high-rate
            // plateau.
            int rows = Math.Min(5, mat.RowCount);
            Statistics stats = new Statistics(mat, 0, 1, rows, mat.RowCount - rows);

            double etaInfinity = stats.MeanY;
            // Subtracting etaInf leaves k·x^(n − 1), whose log10 is log10 k + (n − 1)·log10 x.
            // Hence k = 10^intercept and n = slope + 1.
            mat.SubtractFromColumn(1, etaInfinity);
            mat.Log10Columns();
            stats = new Statistics(mat, 0, 1);

            if (Parameters[InfiniteRateViscosityIndex].IsFree)
            {
                Parameters[InfiniteRateViscosityIndex].OutputValue = etaInfinity;
            }

            if (Parameters[ConsistencyIndex].IsFree)
            {
                Parameters[ConsistencyIndex].OutputValue = Math.Pow(10, stats.Intercept);
            }

            if (Parameters[RateIndexIndex].IsFree)
            {
                Parameters[RateIndexIndex].OutputValue = stats.Slope + 1;
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            int count = outputMatrix.RowCount;
            double viscInfinity = Parameters[InfiniteRateViscosityIndex].OutputValue;
            double k = Parameters[ConsistencyIndex].OutputValue;
            double n = Parameters[RateIndexIndex].OutputValue;
            double newX, newY;

            for (int i = 0; i < count; i++)
            {
                newX = outputMatrix[i, 0];
                // Example: etaInf 0.1, k 2, n 0.5 and x = 4 give 0.1 + 2·4^−0.5 = 1.1.
                newY = viscInfinity + k * Math.Pow(newX, n - 1);
                outputMatrix[i, 1] = newY;
            }
        }

        #endregion
    }
}
