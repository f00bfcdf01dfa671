/*
 * Williamson oscillation model: the fitted curve is C0 / (1 + (C1·f)^a). GuessStartParameters
 * takes the plateau from the lowest-frequency points. It transforms y so that a log-log regression
 * gives a and C1, and seeds only free parameters. GenerateTheoreticalCurve evaluates the formula
 * at each output frequency.
 */
using System;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    /// <summary>
    /// Calculates a theoretical curve for a Williamson relationship.
    /// </summary>
    public class WilliamsonOscillationModel : AnalysisModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WilliamsonOscillationModel"/> class.
        /// </summary>
        /// <param name="definition">The definition.</param>
        public WilliamsonOscillationModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new WilliamsonOscillationStep(this, stepDefinition);
        }
    }

    /// <summary>
    /// Provides end user interface to the Williamson model.
    /// </summary>
    public class WilliamsonOscillationStep : RheologyWizardStep
    {
        public static int ZeroRateViscosityIndex { get { return 0; }}
        private const int ConsistencyIndex = 1;
        private const int RateIndexIndex = 2;

        public WilliamsonOscillationStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override void GuessStartParameters()
        {
            TAMatrix matrixWork = new TAMatrix(matrix);
            matrixWork.Sort(0);

            // Uses up to five rows after sorting by column 0. For example, a three-row matrix
            // averages all three.
            int maxPoints = Math.Min(5, matrixWork.RowCount);
            Statistics stats = new Statistics(matrixWork, 0, 1, maxPoints);
            double plateauValue = stats.MeanY;
            int lastRow = matrixWork.RowCount;
            // Iterating backwards keeps RemoveRow from shifting rows that have not yet been
            // visited. Rows with zero y are dropped to avoid dividing by zero.
            for (int index = lastRow - 1; index >= 0; index--)
            {
                double y = matrixWork[index, 1];
                if (y != 0)
                {
                    matrixWork[index, 1] = (plateauValue - y) / y;
                }
                else
                {
                    matrixWork.RemoveRow(index);
                }
            }
            // After this, log10((C0 - y)/y) = a·log10(C1) + a·log10(f), so the slope gives a and
            // the intercept divided by the slope gives log10(C1). For example, slope 0.8 and
            // intercept 1.6 give C1 = 100.
            matrixWork.Log10Columns();
            stats = new Statistics(matrixWork, 0, 1);
            if (Parameters[ZeroRateViscosityIndex].IsFree)
            {
                Parameters[ZeroRateViscosityIndex].OutputValue = plateauValue;
            }
            if (Parameters[ConsistencyIndex].IsFree)
            {
                // This takes 10^(intercept/slope) as C1.
                Parameters[ConsistencyIndex].OutputValue = System.Math.Pow(10, stats.Intercept / stats.Slope);
            }
            if (Parameters[RateIndexIndex].IsFree)
            {
                Parameters[RateIndexIndex].OutputValue = stats.Slope;
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            int numPoints = outputMatrix.RowCount;
            double C0 = Parameters[ZeroRateViscosityIndex].OutputValue;
            double C1 = Parameters[ConsistencyIndex].OutputValue;
            double a = Parameters[RateIndexIndex].OutputValue;
            for (int index = 0; index < numPoints; index++)
            {
                double frequency = outputMatrix[index, 0];
                
                // For example, C0 = 1000, C1 = 0.1, a = 1 at f = 10 gives 1000 / (1 + 1) = 500.
                double result = C0 / (1 + System.Math.Pow((C1*frequency), a));
                outputMatrix[index, 1] = result;
            }
        }
    }
}
