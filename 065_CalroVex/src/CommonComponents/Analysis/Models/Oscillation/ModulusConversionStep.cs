/*
 * Finds the time at which a modulus column reaches a given percentage of its way from its minimum
 * to its maximum. DoAnalysis reads the percentage input, computes the target modulus, walks
 * adjacent rows of the step matrix to locate it, and stores min, max, target modulus and time as
 * outputs. GenerateTheoreticalCurve reads those outputs back to plot a single point, so it relies
 * on DoAnalysis having run first.
 */
using CalroVex.Common.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    public class ModulusConversionStep : RheologyWizardStep
    {
        #region Constants

        /// <summary>
        /// Positions in InputParameters and OutputParameters; the output positions are the ones
        /// GenerateTheoreticalCurve reads back.
        /// </summary>
        private const int ConversionPercentageIndexInput = 0;

        private const int TimeAtConversionPercentageIndexOutput = 0;
        private const int ModulusAtConversionPercentageIndexOutput = 1;
        private const int MinModulusIndexOutput = 2;
        private const int MaxModulusIndexOutput = 3;

        private const int TimeColumnIndex = 0;
        private const int ModulusColumnIndex = 1;

        #endregion

        #region Properties

        public double ConversionPercentage
        {
            get { return InputParameters[ConversionPercentageIndexInput].Value; }
            set { InputParameters[ConversionPercentageIndexInput].Value = value; }
        }

        #endregion

        #region Constructors

        public ModulusConversionStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
		{
            ForceArrows = true;
		}

        #endregion

        #region Protected Methods

        protected override void DoAnalysis()
        {
            double percentage = InputParameters[ConversionPercentageIndexInput].Value;

            int index;
            // Only the values are used; the row positions written to index are discarded.
            double minModulus = matrix.GetMin(ModulusColumnIndex, out index);
            double maxModulus = matrix.GetMax(ModulusColumnIndex, out index);

            // Example: min 10, max 110 and 50 percent give 10 + 100 * 50 / 100 = 60.
            double conversionModulus = minModulus + (maxModulus - minModulus) * percentage / 100.0;

            double time = double.NaN;

            // Stops at the first adjacent pair that hits or brackets the target, whether the
            // modulus is rising or falling; if no pair does, or there are fewer than two rows,
            // time stays NaN.
            for (int row = 0; row < matrix.RowCount - 1 && double.IsNaN(time); row++)
            {
                double curTime = matrix[row, TimeColumnIndex];
                double curModulus = matrix[row, ModulusColumnIndex];
                double nextTime = matrix[row + 1, TimeColumnIndex];
                double nextModulus =  matrix[row + 1, ModulusColumnIndex];

                if (conversionModulus == curModulus)
                {
                    time = curTime;
                }
                else if (conversionModulus == nextModulus)
                {
                    time = nextTime;
                }
                else if ((curModulus < conversionModulus && conversionModulus < nextModulus) ||
                         (conversionModulus < curModulus && nextModulus < conversionModulus))
                {
                    // Linear interpolation between the two rows: (2 s, 40) and (4 s, 80) with
                    // target 60 give 2 + 2 * 20 / 40 = 3 s.
                    time = curTime + (nextTime - curTime) * (conversionModulus - curModulus) / (nextModulus - curModulus);
                }
            }

            OutputParameters[MinModulusIndexOutput].Value = minModulus;
            OutputParameters[MaxModulusIndexOutput].Value = maxModulus;
            OutputParameters[ModulusAtConversionPercentageIndexOutput].Value = conversionModulus;
            OutputParameters[TimeAtConversionPercentageIndexOutput].Value = time;
        }

        public override void GenerateTheoreticalCurve()
        {
            AnalysisMatrixInputData modelInputData = MatrixInputData;
            if (modelInputData != null)
            {
                // Reuses the first output matrix, shrinking it to one row that holds the (time,
                // modulus) point found by DoAnalysis.
                outputMatrix = modelInputData.OutputData[0];
                outputMatrix.RowCount = 1;
                outputMatrix[0, 0] = OutputParameters[TimeAtConversionPercentageIndexOutput].Value;
                outputMatrix[0, 1] = OutputParameters[ModulusAtConversionPercentageIndexOutput].Value;
            }
        }

        #endregion

        #region Overridden Properites

        public override IAnalysisInputParametersForm InputParametersForm
        {
            // The form is created on first access and cached in inputParametersForm.
            get { return inputParametersForm ?? (inputParametersForm = new ModulusConversionInputParametersForm(_model as ModulusConversionModel)); }
        }

        public override bool AlwaysAdjust
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
