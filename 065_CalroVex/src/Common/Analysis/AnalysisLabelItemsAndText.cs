/*
 * Enum with four members: All = 0, then Adaptive, AnalysisReport and AnalysisPDF (1 to 3).
 */
namespace CalroVex.Common.Analysis
{
    public enum AnalysisLabelItemsAndText { All = 0, Adaptive, AnalysisReport, AnalysisPDF };
}
