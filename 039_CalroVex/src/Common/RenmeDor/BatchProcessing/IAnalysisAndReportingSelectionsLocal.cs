/*
 * Holds batch choices for three optional outputs (an analysis template, a report template and a
 * control chart), each with an on/off flag, a path and a read-only validity flag.
 */
namespace CalroVex.Common.RenmeDor.BatchProcessing
{
    public interface IAnalysisAndReportingSelectionsLocal
    {
        bool ApplyAnalysisTemplate { get; set; }
        bool ApplyReportTemplate { get; set; }
        bool SendResultsToControlChart { get; set; }
        string AnalysisTemplatePath { get; set; }
        string ReportTemplatePath { get; set; }
        string ControlChartPath { get; set; }
        bool AnalysisTemplatePathValid { get; }
        bool ReportTemplatePathValid { get; }
        bool ControlChartPathValid { get; }
    }
}
