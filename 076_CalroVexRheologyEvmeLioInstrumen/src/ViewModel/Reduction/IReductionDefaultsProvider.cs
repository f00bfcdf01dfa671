namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.Reduction
{
    /// <summary>
    /// Gives the reduction settings to start from for a test of the given number of cycles.
    /// </summary>
    public interface IReductionDefaultsProvider
    {
        ReductionDefaults GetDefaults(long totalCycles);
    }
}
