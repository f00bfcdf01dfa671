/*
 * Describes the choices for a batch run: which data files to open, how to handle views and files,
 * and whether to apply an analysis template, a report template and a control chart. Each of those
 * three has a path and a read-only flag for whether that path is valid. The UI variant adds
 * default paths and enable switches on top of the same selections.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CalroVex.PrismUtility;

namespace CalroVex.BatchProcessing
{
	public interface IAnalysisAndReportingSelections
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

	// Can't use IAnalysisAndReportingSelectionsViewModel instead since it would inherit
	// a IAnalysisAndReportingSelectionss from the IViewModel<T> interface
	public interface IAnalysisAndReportingSelectionsUI : IAnalysisAndReportingSelections
	{
		string DefaultAnalysisPath { get; set; }
		string DefaultReportPath { get; set; }
		string DefaultControlPath { get; set; }
		bool EnableAnalysisTemplate { get; set; }
		bool EnableReportTemplate { get; set; }
		bool EnableControlChart { get; set; }
	}

	public interface IBatchProcessingSelections
	{
		bool CloseAllViewsBeforeApplying { get; set; }
		bool CloseFilesOnCompletion { get; set; }
		bool SaveFilesOnCompletion { get; set; }
		bool LeaveControlChartOpen { get; set; }
		List<string> DataFilePaths { get; set; }
		/// <summary>
		/// This is typed as the UI variant, so batch selections carry default paths and enable
		/// flags along with the templates.
		/// </summary>
		IAnalysisAndReportingSelectionsUI Templates { get; set; }
	}
}
