namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Define the views that may be set per Experiment by the software engineer and opened by default on a loaded experiment.
    /// These experiment's means:
    ///     1) load from file which IS available by selecting menu File | New | From File
    ///     2) paste from clipboard which is available by selecting menu Edit | Paste Spreadsheet...
    /// CP can't paste-o-rama an entire experiment, so this is only an issue when loading from files.
    /// </summary>
    public enum ResultsDocDefaultViewType
    {
        /// <summary>
        /// Spreadsheet<br/>
        /// Graph<br/>
        /// Graph And Spreadsheet to the right <br/>
        /// </summary>
        AllZonesSpreadsheetAndGraph,
        /// <summary>
        /// Most applicable to workflows where there is 1 spreadsheet-plus-graph window
        /// per zone that needs to be acquired.
        /// 
        /// Show 1 Spreadsheet<br/>
        /// Show 1 Graph<br/>
        /// Show the Graph and the Speadsheet to the right <br/>
        /// </summary>
        LastZoneSpreadsheetAndGraph,
        /// <summary>
        /// Show 1 OverlayGraph (walk the zones and add lines for the zones to the Overlay.)
        /// 
        /// Show 1 OverlayGraph<br/>
        /// </summary>
        AllZonesOverlayGraph,
        /// <summary>
        /// Show Nothing
        /// 
        /// Show none
        /// </summary>
        NoSpreadsheetsAndGraphs,
        /// <summary>
        /// Show no views, if there are not  spreadsheet-specific zone views which aren't marked "show to user".
        /// Used for very long experiments, so as to not crash software.
        /// </summary>
        NoViews,
        /// <summary>
        /// First Spreadsheet<br/>
        /// First Graph<br/>
        /// First Graph And Spreadsheet to the right <br/>
        /// </summary>
        FirstZoneSpreadsheetAndGraph,
        /// <summary>
        /// Most applicable to workflows where there are 2 spreadsheet-plus-graph windows
        /// per zone that needs to be acquired.
        /// 
        /// For TGA Mod6 there is always a spreadsheet-specific zone view and a spreadsheet-mod6 zone view.  We want to show N of these (N = #zones in experiment/#zones in mod volume)
        /// Potential scenarios are
        /// 1) Show the First and Last views, they are spreadsheet-specific zone views and Mod views.
        /// 2) Show the First and Second very-first-Run and very-first-mod6.
        /// 
        /// First Spreadsheet<br/>
        /// First Graph<br/>
        /// First Graph And Spreadsheet to the right <br/>
        /// First Spreadsheet-mod View<br/>
        /// First Graph-mod <br/>
        /// First Graph And Spreadsheet to the right<br/>
        /// 
        /// Last Spreadsheet<br/>
        /// Last Graph<br/>
        /// Last Graph And Spreadsheet to the right <br/>
        /// Last Spreadsheet-mod View<br/>
        /// Last Graph-mod <br/>
        /// Last Graph And Spreadsheet to the right<br/>
        /// </summary>
        FirstAndLastZoneSpreadsheetAndGraph,
        /// <summary>
        /// For updates to FirstAndLastZoneSpreadsheetAndGraph, the "2-4-6" mode's only 2 zones are for N>4, and 4 zones for 9>N>6, 6 zones for N >= 9 to show 2, 4, and 6 zones.
        /// 
        /// First Spreadsheet<br/>
        /// First Graph<br/>
        /// First Graph And Spreadsheet to the right <br/>
        /// First Spreadsheet-mod View<br/>
        /// First Graph-mod <br/>
        /// First Graph And Spreadsheet to the right<br/>
        /// 
        /// Second Spreadsheet<br/>
        /// Second Graph<br/>
        /// Second Graph And Spreadsheet to the right <br/>
        /// Second Spreadsheet-mod View<br/>
        /// Second Graph-mod <br/>
        /// Second Graph And Spreadsheet to the right<br/>
        /// 
        /// Fourth Spreadsheet<br/>
        /// Fourth Graph<br/>
        /// Fourth Graph And Spreadsheet to the right <br/>
        /// Fourth Spreadsheet-mod View<br/>
        /// Fourth Graph-mod <br/>
        /// Fourth Graph And Spreadsheet to the right<br/>
        /// 
        /// Sixth Spreadsheet<br/>
        /// Sixth Graph<br/>
        /// Sixth Graph And Spreadsheet to the right <br/>
        /// Sixth Spreadsheet-mod View<br/>
        /// Sixth Graph-mod <br/>
        /// Sixth Graph And Spreadsheet to the right<br/>
        /// </summary>
        SecondFourthSixthZoneGraphOverlay,
        /// <summary>
        /// For TGA Expts with mod6, this makes one graph overlay with the mod6 zones' temperaturesvs time for T,
        /// and Wt% versus time for TGA data vs dW.
        /// </summary>
        ModSixOverlay
    }
    
    /// <summary>
    /// Define what has transpired with a Doc.
    /// </summary>
    public enum ResultsDocEventType
    {
        /// <summary>
        /// Running state changed.  Associated object is the instance of ResultsDoc.
        /// </summary>
        RunningStateChanged = 0x3000,
        /// <summary>
        /// The online state changed.  Associated object is the instance of ResultsDoc.
        /// </summary>
        OnlineStateChanged,
        /// <summary>
        /// New results are available in this document from a call to UpdateResults.  Associated object is the instance of ResultsDoc.
        /// </summary>
        NewResults,
		/// <summary>
		/// The name of doc has been changed.  Associated object is the instance of ResultsDoc.
		/// </summary>
		NameChanged
    }

    /// <summary>
    /// Represents any event that occurs on a file, for example if a new zone is added to the file with
    /// a different geometry that should cause the view to update.  Events are generated by calling functions
    /// on the file beginning with FireEvent, so that the possibility exists of removing the code to generate the
    /// event (should we wish for some reason) later.
    /// </summary>
    public enum ResultsFileEventType
    {
		/// <summary>
        /// Zone was added to file.  Associated object is the file containing the Zone.
        /// </summary>
		ZoneAdded = 0x2000,
		/// <summary>
		/// Zone was removed from file.  Associated object is the file containing the Zone.
		/// </summary>
		ZoneRemoved,
		/// <summary>
		/// Global geometry was modified.  Associated object is the file containing the Zone.
		/// </summary>
		NewGeometry
    }

    /// <summary>
    /// Enumeration of events which are generated when a ResultsMatrix is changed.  This enumeration works
    /// with the EventTransactionManager.
    /// </summary>
    public enum ResultsMatrixEventType
	{
        /// <summary>
        /// Members take implicit values starting at 0, so adding or reordering members changes
        /// every later value.
        /// </summary>
        InsertedPoints,
        RemovedPoints,
        InsertedVariables,
        RemovedVariables,

		/// <summary>
		/// All values changed.  May want to do this live.
		/// </summary>
		MatrixCleared,		
		
		///<summary>
		/// MatrixPointsModified.  The doc is expected to display all values that have
		/// actually been modified.  It will include on this list all values underneath a row or column
		/// that have been inserted or deleted.  This value always comes, whether a single or multiple
		/// values have been modified.
		/// </summary>
		ModifiedPointValues,
		/// <summary>
        /// This combined with ModifiedPointValue's builts list of modified points.
		/// </summary>
		ModifiedPointFlags,
		/// <summary>
		/// Comment and attachment changes are reported separately from value and flag changes.
		/// </summary>
		ModifiedPointComments,
		ModifiedPointAttachments,
		/// <summary>
		/// Reports column-level changes, as opposed to point-level ones.
		/// </summary>
		ModifiedVariableFlags,
		/// <summary>
		/// Reports changes to column comments.
		/// </summary>
		ModifiedVariableComments,

		/// <summary>
		/// The IsDirty state has changed either from false to true or from true to false.
		/// </summary>
		DirtyStateChanged,

		/// <summary>
		/// Bail out.  Reload the entire matrix from what is stored on disk after the 
		/// interpolation.
		/// </summary>
		Reloaded
	}
}
