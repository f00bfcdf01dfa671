/*
 * Plain settings bag that an IReductionDefaultsProvider fills and DownSamplingOptionsViewModel
 * copies, property by property, into its bindable settings whenever defaults are applied or reset.
 */
namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.Reduction
{
    public class ReductionDefaults
    {
        public long OutputFileSize { get; set; }
        public int CyclesRetainedAtBeginning { get; set; }
        public int CyclesRetainedAtEnd { get; set; }
        public bool UseLinearSamplingReduction { get; set; }
        public int LinearSamplingCyclesRetainedNumerator { get; set; }
        public int LinearSamplingCyclesRetainedDenominator { get; set; }
        public bool UseLogSamplingReduction { get; set; }
        public int LogSamplingCyclesRetained { get; set; }
        public bool UseNoMiddleSampling { get; set; }
        public bool IsExportingFileToCSV { get; set; }
    }
}
