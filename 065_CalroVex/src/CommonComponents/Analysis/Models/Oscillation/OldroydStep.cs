/*
 * Defines an Oldroyd step over eta' against frequency with three parameters, eta1, lambda1 and
 * lambda2. GuessStartParameters seeds the free ones from the data, and
 * CalculatedParameterCombinationInvalid rejects any result where lambda1 does not exceed lambda2.
 */
using System;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    public class OldroydStep : RheologyWizardStep
    {
        /// <summary>
        /// Columns of the step's input matrix: frequency (x) and eta' (y).
        /// </summary>
        private static class AnalysisMatrixColumns
        {
            public const int Frequency = 0;
            public const int EtaDash = 1;
        }

        private const int Eta1Index = 0;
        private const int Lambda1Index = 1;
        private const int Lambda2Index = 2;

        public OldroydStep(AnalysisModel model, AnalysisStepDefinition definition)
            :
            base(model, definition)
        {
        }

        protected override void GuessStartParameters()
        {
            // Order the matrix ascending by 'Frequency'
            TAMatrix matrixClone = new TAMatrix();
            matrixClone.CopyFrom(matrix);
            matrixClone.Sort(AnalysisMatrixColumns.Frequency);

            // On the frequency-sorted copy, eta1 is eta' at the lowest frequency, lambda2 is
            // 1/eta' at the highest and lambda1 is twice lambda2. For eta' of 500 and 50 at the
            // two ends this gives 500, 0.02 and 0.04; an empty matrix gives NaN.
            if (Parameters[Eta1Index].IsFree)
            {
                Parameters[Eta1Index].OutputValue = (matrixClone.RowCount > 0) ? matrixClone[0, AnalysisMatrixColumns.EtaDash] : double.NaN;
            }
            if (Parameters[Lambda2Index].IsFree)
            {
                Parameters[Lambda2Index].OutputValue = (matrixClone.RowCount > 0) ? 1.0 / matrixClone[matrixClone.RowCount - 1, AnalysisMatrixColumns.EtaDash] : double.NaN;
            }
            if (Parameters[Lambda1Index].IsFree)
            {
                // This reads lambda2's current OutputValue, which is the guess above only when
                // lambda2 is free.
                Parameters[Lambda1Index].OutputValue = Parameters[Lambda2Index].OutputValue * 2.0;
            }
        }

        protected override bool CalculatedParameterCombinationInvalid => Parameters[Lambda1Index].OutputValue <= Parameters[Lambda2Index].OutputValue;
    }
}
