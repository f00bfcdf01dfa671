/*
 * Locates the end of start-up noise: the last index below maxIndex whose column 1 value stays
 * within 2% of the rise from row 0 to row maxIndex.
 */
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1
{
    static class MonotonicAutoStepHelper
    {
        public static int FindEndOfStartupNoise(TAMatrix matrix, int maxIndex)
        {
            var max = matrix[maxIndex, 1];
            var maxDisp = matrix[maxIndex, 0];
            var start = matrix[0, 1];
            // Example: a start of 5 and a max of 105 give a tolerance of 2, so rows with values
            // below 7 count.
            var tolerance = (max - start) * 0.02;

            var startIndex = 0;

            for (var k = 0; k < maxIndex; ++k)
            {
                var yi = matrix[k, 1];
                var diff = yi - start;
                if (diff < tolerance)
                {
                    startIndex = k;
                }
            }

            return startIndex;
        }
    }
}
