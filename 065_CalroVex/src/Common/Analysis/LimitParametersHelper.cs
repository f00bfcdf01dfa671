using System;
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.Common.Analysis
{
    /// <summary>
    /// Helper for computing the bucketing indexes relevant to the limit parameters.
    /// </summary>
    internal static class LimitParametersHelper
    {
        #region Static Methods
        
        /// <summary>
        /// Obtains the bucketing indices for the limit parameters.
        /// NOTE:  This assumes an even number of limits, e.g., a min and max VALUE for each category.
        /// </summary>
        public static (int MinimumIndexBegin, int MinimumIndexEnd, int MaximumIndexBegin, int MaximumIndexEnd) Indices(AnalysisParameters limitParameters)
        {
            // The first half of the limits are minimums and the second half maximums. Example: 6
            // limits give (0, 2, 3, 5). Zero limits give (0, -1, 0, -1), which are empty ranges.
            int count = limitParameters.Count;
            if (count % 2 != 0)
            {
                throw new ArgumentException( string.Format( "Odd number of limits ({0}) parameters in analysis model not permitted", count ) );
            }

            int half = (count / 2);

            return (0, half - 1, half, count - 1);
        }

        #endregion // Static Methods
    }
}
