/*
 * Holds the options for one batch run: the data files to process, what to do with views and files
 * before and after, which exports to run, and the template selections to apply.
 */
using System.Collections.Generic;

namespace CalroVex.Common.RenmeDor.BatchProcessing
{
    public interface IBatchProcessingSelectionsLocal
    {
        bool CloseAllViewsBeforeApplying { get; set; }
        bool CloseFilesOnCompletion { get; set; }
        bool SaveFilesOnCompletion { get; set; }
        bool LeaveControlChartOpen { get; set; }
        List<string> DataFilePaths { get; set; }
        IAnalysisAndReportingSelectionsUILocal Templates { get; set; }
        bool ExportFilesToLIMSOnCompletion { get; set; }
        bool ExportFilesToJsonOnCompletion { get; set; }
    }
}
