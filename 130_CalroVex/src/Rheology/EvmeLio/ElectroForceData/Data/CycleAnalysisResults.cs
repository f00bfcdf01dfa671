namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Cycle analysis results.
    /// </summary>
    public class CycleAnalysisResults
    {
        /// <summary>
        /// Gets the peak valley results.
        /// </summary>
        /// <value>
        /// The peak valley results.
        /// </value>
        public (double[] BaseData, long Frequency, int[] CommandIndices) PeakValleyResults { get; }

        /// <summary>
        /// Gets the cycle.
        /// </summary>
        /// <value>
        /// The cycle.
        /// </value>
        public uint Cycle { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CycleAnalysisResults"/> class.
        /// </summary>
        /// <param name="peakValleyResults">The peak valley results.</param>
        /// <param name="cycle">The cycle.</param>
        public CycleAnalysisResults((double[] BaseData, long Frequency, int[] CommandIndices) peakValleyResults, uint cycle)
        {
            // The tuple's arrays are stored by reference and are not copied.
            PeakValleyResults = peakValleyResults;
            Cycle = cycle;
        }
    }
}
