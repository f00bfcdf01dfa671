/*
 * Fits the rise-to-plateau curve y = a + (b - a)(1 - e^(-x/c)), which equals a at x = 0 and tends
 * to b for large x. GuessStartParameters seeds the free parameters from the data, and
 * GenerateTheoreticalCurve evaluates the curve over the output x values.
 */
using System;


namespace CalroVex.CommonComponents.Analysis.Models
{
    public class ExponentialStep : RheologyWizardStep
    {
        const int AIndex = 0;
        const int BIndex = 1;
        const int CIndex = 2;

        public ExponentialStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override void GuessStartParameters()
        {
            //Guess that the line y=ax + b between points 0 and 5
            //represents the straight line portion

            int halfCount = Math.Min(matrix.RowCount, 5);

            Statistics stats = new Statistics(matrix, 0, 1, halfCount);

            // The intercept of a line through the first five points or fewer estimates a, the
            // value at x = 0.
            double A = stats.Intercept;

            if (Parameters[AIndex].IsFree)
            {
                Parameters[AIndex].OutputValue = A;
            }

            // When x = great then y = b

            stats = new Statistics(matrix, 0, 1, halfCount, matrix.RowCount - halfCount);

            // The mean Y over the later rows stands in for the plateau b.
            double B = stats.MeanY;

            if (Parameters[BIndex].IsFree)
            {
                Parameters[BIndex].OutputValue = B;
            }

            // Rearrange for C as 1 / slope

            if (Parameters[CIndex].IsFree)
            {
                // A and B are computed even when locked because this transform needs them: y
                // becomes ln(1 - (y - A)/(B - A)), which equals -x/c, so the fitted slope is -1/c.
                AnalysisMatrix tm = new AnalysisMatrix();
                tm.CopyFrom(matrix);
                tm.SubtractFromColumn(1, A);
                tm.DivideColumnBy(1, B - A);
                tm.MultiplyColumnBy(1, -1);
                tm.AddToColumn(1, 1);
                tm.LogColumn(1);

                stats = new Statistics(tm);

                // Example: a slope of -0.5 gives C = 2.
                double C = -1.0 / stats.Slope;

                Parameters[CIndex].OutputValue = C;
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            int pointCount = outputMatrix.RowCount;

            double a = Parameters[AIndex].OutputValue;
            double b = Parameters[BIndex].OutputValue;
            double c = Parameters[CIndex].OutputValue;

            for (int i = 0; i < pointCount; i++)
            {
                double z = outputMatrix[i, 0];
                // Example: a = 1, b = 3, c = 2 at z = 2 gives 1 + 2(1 - e^-1), about 2.26.
                double y = a + (b - a) * (1 - Math.Exp(-z / c));
                outputMatrix[i, 1] = y;
            }
        }
    }
}
