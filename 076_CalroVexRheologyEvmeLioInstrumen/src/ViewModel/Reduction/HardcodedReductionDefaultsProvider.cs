namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.Reduction
{
    /// <summary>
    /// Formula-based reduction defaults.
    /// </summary>
    public class HardcodedReductionDefaultsProvider : IReductionDefaultsProvider
    {
        /// <summary>
        /// Preferred number of cycles kept at each end. The same value is also the default interval
        /// size for linear sampling, giving 1 cycle kept per 10.
        /// </summary>
        private const int PreferredEdgeCycles = 10;

        public ReductionDefaults GetDefaults(long totalCycles)
        {
            int edgeCycles = ComputeEdgeCycles(totalCycles);

            return new ReductionDefaults
            {
                OutputFileSize = 0,
                CyclesRetainedAtBeginning = edgeCycles,
                CyclesRetainedAtEnd = edgeCycles,
                UseLinearSamplingReduction = true,
                LinearSamplingCyclesRetainedNumerator = 1,
                LinearSamplingCyclesRetainedDenominator = PreferredEdgeCycles,
                UseLogSamplingReduction = false,
                LogSamplingCyclesRetained = 1,
                UseNoMiddleSampling = false,
                IsExportingFileToCSV = true
            };
        }

        /// <summary>
        /// Computes the edge size. For example, 7 cycles gives 3 at each end, leaving 1 in the
        /// middle, while 0 (unknown) or 20 or more gives 10. The sum of both ends never exceeds the
        /// total.
        /// </summary>
        private static int ComputeEdgeCycles(long totalCycles)
        {
            // Total count is unknown or comfortably above the preferred edge size: fall back.
            if (totalCycles == 0 || totalCycles >= 2 * PreferredEdgeCycles)
                return PreferredEdgeCycles;

            // Otherwise split the cycles evenly between the two ends (integer division).
            return (int)(totalCycles / 2);
        }
    }
}
