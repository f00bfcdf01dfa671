/*
 * Fits a three-parameter series model to oscillation data. GuessStartParameters seeds any free
 * parameters from the measured matrix, and GenerateTheoreticalCurve turns the current eta1,
 * lambda1 and alpha into two model columns for every row of outputMatrix, with column 0 as the
 * independent variable.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
	public class SpriggsStep : RheologyWizardStep
	{
        #region Constants

		private const int Eta1Index = 0;
		private const int Lambda1Index = 1;
		private const int AlphaIndex = 2;

        #endregion

        #region Constructors
        
        public SpriggsStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{}

        #endregion

        public override void GenerateTheoreticalCurve()
        {
            double eta1 = Parameters[Eta1Index].OutputValue;
            double lambda1 = Parameters[Lambda1Index].OutputValue;
            double alpha = Parameters[AlphaIndex].OutputValue;

            double lambda1_2 = lambda1 * lambda1;

            double sumA = 0;

            TAVector y_n = new TAVector(101);
			TAVector temp1 = new TAVector(101);

            for (int n = 1; n <= 100; n++)
            {
                // Index 0 of both vectors is never used; for n from 1 to 100, y_n holds n^alpha
                // and temp1 holds n^(2·alpha).
                y_n[n] = Math.Pow(n, alpha);
				temp1[n] = Math.Pow(n, 2 * alpha);
                sumA += (1.0 / (double)y_n[n]);
            }

            // Terms beyond n = 100 are approximated by averaging the tail integrals
            // N^(1-alpha)/(alpha-1) taken from 100 and from 101; these are finite and positive
            // only for alpha above 1.
            double a100 = Math.Pow(100.0, 1.0 - alpha) / (alpha - 1.0);
            double a101 = Math.Pow(101.0, 1.0 - alpha) / (alpha - 1.0);

			sumA += ((a101 + a100) / 2.0);

			for (int i = 0; i < outputMatrix.RowCount; i++)
			{
				double sumB = 0;
				double sumC = 0;

				double temp2 = outputMatrix[i, 0] * outputMatrix[i, 0];
				double temp3 = lambda1_2 * temp2;
				
				for (int n = 1; n <= 100; n++)
				{
					double val = (temp1[n] + temp3);
					sumB += (y_n[n] / val);
					sumC += (1.0 / val);
				}
                // Both columns share the divisor sumA: column 1 sums n^alpha/(n^(2alpha) +
                // lambda1²x²), and column 2 multiplies the sum of 1/(n^(2alpha) + lambda1²x²) by
                // lambda1·x².
                outputMatrix[i, 1] = (eta1 * sumB) / sumA;
                outputMatrix[i, 2] = (eta1 * lambda1 * temp2 * sumC) / sumA;
			}
		}

	    protected override void GuessStartParameters()
	    {
            TAMatrix tempMatrix = new TAMatrix();
            tempMatrix.CopyFrom(matrix);
            // Sorting by column 0 puts the lowest x in row 0 and the highest in the last row,
            // which both guesses below rely on; an empty matrix yields NaN guesses.
            tempMatrix.Sort(0);

            if (Parameters[0].IsFree)
            {
                Parameters[0].OutputValue = tempMatrix.RowCount > 0 ? tempMatrix[0, 1] : double.NaN;   //Eta1 = GStar at lowest freq
            }
            
            if (Parameters[1].IsFree)
            {
                Parameters[1].OutputValue = tempMatrix.RowCount > 0 ? Math.Sqrt(Math.Abs(tempMatrix[0, 1] - tempMatrix[tempMatrix.RowCount - 1, 1]-1) / (tempMatrix[tempMatrix.RowCount - 1, 0] - tempMatrix[0, 0]) ) : double.NaN;   //Lambda1 = Sqrt(d/dW(eta), w=0)
            }
            // Only parameters marked free are overwritten, so fixed values survive.
            if (Parameters[2].IsFree) Parameters[2].OutputValue = 1.5; //Alpha
	    }
	}
}
