/*
 * Fits viscosity against temperature with an Arrhenius law, y = A·exp(B / (x + 273.15)), where x
 * is in degrees Celsius. GuessStartParameters straightens the data to seed A and B.
 * GenerateTheoreticalCurve then evaluates the law over the x column of outputMatrix.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class ArrheniusFlowStep : RheologyWizardStep
    {
        #region Constants

        /// <summary>
        /// Positions of A and B in Parameters; both methods below read the parameters through
        /// these.
        /// </summary>
        private const int ViscosityCoefficientIndex = 0;
        private const int TemperatureCoefficientIndex = 1;

        #endregion

        #region Construction

        public ArrheniusFlowStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
        }

        #endregion

        #region Private Stuff

        protected override void GuessStartParameters()
        {
            // Works on a copy so that matrix keeps the measured data. Column 0 becomes 1/(x +
            // 273.15) and column 1 its log, so a straight-line fit gives log A as intercept and B
            // as slope. For example, 20 °C becomes 1/293.15 ≈ 0.003411.
            TAMatrix temp = new TAMatrix();
            temp.CopyFrom(matrix);
            const double absoluteZero = -273.15;
            for (int i = temp.RowCount - 1; i >= 0; i--)
            {
                temp[i, 0] = 1 / (temp[i, 0] - absoluteZero);
            }
            temp.LogColumn(1);
            Statistics stats = new Statistics(temp, 0, 1);

            // Only parameters marked free take a guess; the others keep their OutputValue.
            if (Parameters[ViscosityCoefficientIndex].IsFree)
            {
                Parameters[ViscosityCoefficientIndex].OutputValue = Math.Exp(stats.Intercept);
            }

            if (Parameters[TemperatureCoefficientIndex].IsFree)
            {
                Parameters[TemperatureCoefficientIndex].OutputValue = stats.Slope;
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            int count = outputMatrix.RowCount;
            double viscosityCoefficient = Parameters[ViscosityCoefficientIndex].OutputValue;
            double temperatureCoefficient = Parameters[TemperatureCoefficientIndex].OutputValue;
            double newX, newY;
            const double absoluteZero = -273.15;

            for (int i = 0; i < count; i++)
            {
                newX = outputMatrix[i, 0];
                // Example: A = 0.001, B = 2000 and x = 20 give 2000/293.15 ≈ 6.82 and exp ≈ 918,
                // so y ≈ 0.918.
                newY = viscosityCoefficient * Math.Exp(temperatureCoefficient / (newX - absoluteZero));
                outputMatrix[i, 1] = newY;
            }
        }

        #endregion
    }
}
