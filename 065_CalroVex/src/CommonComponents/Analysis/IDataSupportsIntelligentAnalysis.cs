namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Marks an instrument whose data the intelligent analysis can be run on; views offer the
    /// intelligent analysis only for files of such an instrument.
    /// </summary>
    public interface IDataSupportsIntelligentAnalysis
    {
    }
}
