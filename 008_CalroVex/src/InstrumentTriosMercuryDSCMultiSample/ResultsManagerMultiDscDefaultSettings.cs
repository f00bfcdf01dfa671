/*
 * Supplies fixed results-manager defaults for multi-sample DSC; each member returns a constant, so
 * the class holds no state and every instance reports the same values.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
	internal class ResultsManagerMultiDscDefaultSettings : IResultsManagerDefaultSettings
	{
		public bool DefaultShowLines => false;
		public GroupBy DefaultGroupBy => GroupBy.File;
		public ToolTipBehaviour DefaultToolTipBehaviour => ToolTipBehaviour.ShowAll;
		public OnFileOpen DefaultOnFileOpen => OnFileOpen.CopyAndOpenInPlace;

		public bool DefaultLoadViewSettingsOnOpen => true;

		public bool DefaultGraphVariablesToSpreadsheet => true;

		public bool DefaultSaveNotificationsToXml => false;

		public bool DefaultPromptBeforeSave => true;

		public bool DefaultDoSaveFileAsJsonAtEndOfRun => false;

		public bool DefaultDoSaveFileAsJsonAfterManualSave => false;

		public bool DefaultDoCompressJsonExportAsGzip => false;

		public bool DefaultDoCloseFileAtEndOfRun => false;

		public bool DefaultAskToAddTriosDirectories => true;

		public RemovePreviousGraphsDuringRun DefaultRemovePreviousGraphsDuringRun =>
			RemovePreviousGraphsDuringRun.GraphsFromCurrentTestInActiveRunningGraphView;

		public GraphViewsDuringRun DefaultGraphViewsDuringRun =>
			GraphViewsDuringRun.GraphsFromCurrentTestInAllRunningGraphViews;

		public RemovePreviousSpreadsheetsDuringRun DefaultRemovePreviousSpreadsheetsDuringRun =>
			RemovePreviousSpreadsheetsDuringRun.AllSpreadsheetsFromPriorTests;

		public bool DefaultIncludePresentationSettings => false;

		/// <summary>
		/// The default save name is the single token shown, with no extra literal text around it.
		/// </summary>
		public string DefaultSaveNameTemplate => "<SAMPLENAME>";

		public int DefaultRunNumber => 1;

		public bool DefaultIsWysiwigDisabled => true;

		/// <summary>
		/// Together with the height this gives a 1024 by 768 export, a 4:3 aspect ratio.
		/// </summary>
		public int DefaultExportImageWidth => 1024;

		public int DefaultExportImageHeight => 768;

		public bool DefaultGraphPrintMatchAspectRatio => true;

		public bool DefaultConnectedBalanceEnabled => true;

		/// <summary>
		/// Both balance thresholds are in milligrams: 1 mg for the pan and 0.5 mg for the sample,
		/// so the sample threshold is half the pan threshold.
		/// </summary>
		public double DefaultConnectedBalancePanWeightThresholdInMilligrams => 1;

		public double DefaultConnectedBalanceSampleWeightThresholdInMilligrams => 0.5;
	}
}
