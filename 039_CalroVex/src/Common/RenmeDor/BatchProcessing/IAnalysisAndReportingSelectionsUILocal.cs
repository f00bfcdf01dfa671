/*
 * Adds a default path and an enable flag for each of the same three outputs on top of the base
 * selections.
 */
namespace CalroVex.Common.RenmeDor.BatchProcessing
{
    public interface IAnalysisAndReportingSelectionsUILocal : IAnalysisAndReportingSelectionsLocal
    {
        string DefaultAnalysisPath { get; set; }
        string DefaultReportPath { get; set; }
        string DefaultControlPath { get; set; }
        bool EnableAnalysisTemplate { get; set; }
        bool EnableReportTemplate { get; set; }
        bool EnableControlChart { get; set; }
    }
}
