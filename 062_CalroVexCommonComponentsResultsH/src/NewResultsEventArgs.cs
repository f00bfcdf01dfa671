using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Arguments for the new results event
	/// </summary>
	public class NewResultsEventArgs : EventArgs
	{
		/// <summary>
		/// Results needed to be prompted to save? If True, ignore UseResultsFileName property
		/// </summary>
		public bool DoPromptSaveFile;

		/// <summary>
		/// Default view type.
		/// </summary>
		public ResultsDocDefaultViewType DefaultViewType;

		/// <summary>
		/// The Results for which the event is raised.
		/// </summary>
		public IResultsFile Results;

		/// <summary>
		/// Results should return without stopping if the user clicks on a
		/// Results tab that has not been opened yet
		/// </summary>
		public bool UseResultsFileName;
		
		/// <summary>
		/// Dont add the results the results manager, the Results might belong to a temporary task
		/// </summary>
		public bool DontAddToResultsManager;

		/// <summary>
		/// Require the Handler to reassociate views with data correctly even if same result object is reused
		/// </summary>
		public bool ReconsileViews;

		/// <summary>
		/// Whether the NewResults method has been called directly - as opposed to via an event arising
		/// from a NewResults event handler. This is used by the ResultsHandler.
		/// </summary>
		public readonly bool IsSynchronous;

		/// <summary>
		/// Whether automatic analysis should be skipped for these results.
		/// </summary>
		public readonly bool SuppressAutoAnalysis;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="results"></param>
		/// <param name="defaultViewType"></param>
		/// <param name="useResultsFileName"></param>
		/// <param name="doPromptSaveFile"></param>
		/// <param name="dontAddToResultsManager"></param>
		/// <param name="reconsileViews"></param>
		/// <param name="isSynchronous"></param>
		public NewResultsEventArgs(IResultsFile results, ResultsDocDefaultViewType defaultViewType = ResultsDocDefaultViewType.LastZoneSpreadsheetAndGraph, bool useResultsFileName = false, bool doPromptSaveFile = false, bool dontAddToResultsManager = false, bool reconsileViews = false, bool isSynchronous = false, bool suppressAutoAnalysis = false)
        {
            // Every field except IsSynchronous is public and writable, so handlers can change
            // these values after construction.
            Results = results;
            DefaultViewType = defaultViewType;
            UseResultsFileName = useResultsFileName;
            DoPromptSaveFile = doPromptSaveFile;
            DontAddToResultsManager = dontAddToResultsManager;
            ReconsileViews = reconsileViews;
            // IsSynchronous is readonly and can only be set through the constructor, unlike the
            // other flags.
            IsSynchronous = isSynchronous;
            SuppressAutoAnalysis = suppressAutoAnalysis;
        }

	}
}
