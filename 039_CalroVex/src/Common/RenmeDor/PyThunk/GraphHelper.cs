#region Using Directives

using System;
using CalroVex.Utils;
using System.Collections.Generic;

#endregion  //using Directives

namespace CalroVex.Common.RenmeDor.PyThunk
{
    /// <summary>
    /// Define the specific types for graph stamps.
    /// </summary>
    public enum StampType
    {
        /// <summary>
        /// Stamp contains step name
        /// </summary>
        StepName = 0,
        /// <summary>
        /// Stamp contains X and Y values
        /// </summary>
        XYValue = 1,
        /// <summary>
        /// Stamp contains min, max, average values.
        /// </summary>
        Statistics = 2,
        // Members the main program's callers use.
        Current = 1000,
        Zone = 1001,
    }

    #region Public Types

    /// <summary>
    /// Defines a general graph manipulation and query interface that is used by the scripting subsystem.  
    /// </summary>
    public interface IGraphHelper
    {

    #region Public Properties

    /// <summary>
    /// Indicates whether the active document tab is a graph tab
    /// </summary>
    bool IsGraphView
    {
        // Read-only. Scripts check this before calling members that need a graph tab, such as
        // GetActiveGraphBitmap.
        get;
    }

    /// <summary>
    /// Indicates whether the active document tab is a spreadsheet view tab
    /// </summary>
    bool IsSpreadsheetView
    {
        // Same question as ISpreadsheetHelper.IsSpreadsheetView, exposed here so graph scripts
        // need no second helper.
        get;
    }

    /// <summary>
    /// Indicates whether a selection exists on the graph
    /// </summary>
    bool HasGraphSelection
    {
        // StampSelectedData depends on a selection, so test this first.
        get;
    }

    /// <summary>
    /// Indicates whether the graph is in overlay view mode
    /// </summary>
    bool IsOverlayView
    {
        // OverlayCount and the overlay zone members only apply while this is true.
        get;
    }

    /// <summary>
    /// If overlay view mode is on, indicates how many overlays there are. For example overlaying 3 result files would return 3.  
    /// </summary>
    int OverlayCount
    {
        // Counts overlaid result files, for example 3 for three files. BuildOverlayZoneList
        // returns one entry per overlay.
        get;
    }

    #endregion //Public Properties


    #region Public Methods
    /// <summary>
    /// Add an annotation to the active graph view
    /// </summary>
    /// <param name="annotationText">Text of the annotation</param>
    /// <param name="color">hex string of the text color</param>
    /// <param name="x">annotation X coordinate</param>
    /// <param name="y">annotation Y coordinate</param>    
    /// <returns>Indicates whether the annotation was added to the graph view</returns>
    bool AddAnnotationToActiveGraph(string annotationText, string color, int x, int y);

    /// <summary>
    /// Get a bitmap of the active graph view 
    /// </summary>
    /// <returns>bitmap of the active graph view or null for failure</returns>
    /// <remarks>must be in graph view or this will return null</remarks>
    System.Drawing.Bitmap GetActiveGraphBitmap();

    /// <summary>
    /// Set the graph variables of the active graph view based upon the input parameters
    /// </summary>
    /// <param name="xVars">X Variables list.</param>
    /// <param name="yLeftVars">Y Left Variables list.</param>
    /// <param name="yRightVars">Y Right Variables list.</param>
    /// <param name="y2LeftVars">Y2 Left Variables list.</param>
    /// <param name="y2RightVars">Y2 Right Variables list.</param>
    /// <returns>returns true or false based upon whether the variables were set on the graph</returns>
    bool SetActiveGraphVariables(string xVars, List<string> yLeftVars, List<string> yRightVars, List<string> y2LeftVars, List<string> y2RightVars);

    /// <summary>
    /// Get the active graph view current displayed variables based upon what axis is input
    /// </summary>
    /// <param name="axis">graph axis</param>
    /// <returns>returns variable list or null</returns>
    List<string> GetDisplayedVariables(int axis);

    /// <summary>
    /// List of all curves in the graph
    /// </summary>
    /// <returns>returns List of tuples of X-Axis index, Y-Axis index, and curve display name</returns>
    List<object> BuildGraphCuves();


    /// <summary>
    /// If overlay view mode is on, returns a list of ZoneFileIndices, one for each overlay
    ///  </summary>
    /// <returns>list of ZoneFileIndex objects</returns>
    List<object> BuildOverlayZoneList();

    /// <summary>
    /// If overlay view mode is on, activates the selected overlay
    /// </summary>
    /// <param name="zoneObj">ZoneFileIndex object to select this overlay</param>
    /// <returns>true if selected activated, else false</returns>
    bool SelectOverlayZone(object zoneObj);

    /// <summary>
    /// Causes the graph to apply an analysis, specified by modelName, to the specified zone overlay
    /// </summary>
    /// <param name="zoneObj">the zone to which the analysis is to be applied</param>
    /// <param name="modelName">the string that provides the unique model name of the analysis</param>
    /// <returns></returns>
    bool ApplyAnalysisToOverlayZone(object zoneObj, string modelName);

    /// <summary>
    /// sets axis to log scaling if bLog is true else linear scaling
    /// </summary>
    /// <param name="axisId">graph axis</param>
    /// <param name="bLog">log-linear setting</param>
    void SetAxisLog(GraphAxisId axisId, bool bLog);

    /// <summary>
    /// sets axis to automatic scaling, forces range calculation
    /// </summary>
    /// <param name="axisId">graph axis</param>
    void SetAxisAutoScale(GraphAxisId axisId);

    /// <summary>
    /// Selects the X variable with the indicated signal name
    /// </summary>
    /// <param name="signalName">Name of the signal</param>
    /// <returns>true for success, false otherwise</returns>
    /// <remarks>Applies to active graph or spreadsheet view mode</remarks>
    /// <seealso cref="GraphAxisId"/>
    bool SelectVariable(string signalName);

    /// <summary>
    /// Selects the X variable with the indicated signal name and subsets the data with respect to index
    /// </summary>
    /// <param name="signalName">Name of the signal</param>
    /// <param name="minIndex">lowest index to include in signal subset</param>
    /// <param name="maxIndex">second lowest index to include in signal subset</param>
    /// <returns>true for success, false otherwise</returns>
    /// <remarks>Applies to active graph or spreadsheet view mode</remarks>
    /// <seealso cref="GraphAxisId"/>
    bool SelectVariableIndices(string signalName, int minIndex, int maxIndex);

    /// <summary>
    /// Selects the X variable with the indicated signal name and subsets the data with respect to X value
    /// </summary>
    /// <param name="signalName">Name of the signal</param>
    /// <param name="minValue">lowest X value to include in signal subset</param>
    /// <param name="maxValue">second lowest X value to include in signal subset</param>
    /// <returns>true for success, false otherwise</returns>
    /// <remarks>Applies to active graph or spreadsheet view mode</remarks>
    /// <seealso cref="GraphAxisId"/>
    bool SelectVariableRange(string signalName, double minValue, double maxValue);

    /// <summary>
    /// sets graph axis min, max
    /// </summary>
    /// <param name="axisId">graph axis</param>
    /// <param name="minValue">minimum value</param>
    /// <param name="maxValue">maximum value</param>
    void SetAxisScale(GraphAxisId axisId, double minValue, double maxValue);

    /// <summary>
    /// Calls into gui code that sets the active graph based upon the input fileName
    /// </summary>
    /// <param name="fileName">gvf file path</param>
    /// <returns>returns false upon failure to load variables</returns>
    bool LoadGraphVariables(string fileName);

    /// <summary>
    /// Calls into gui code that sets the active graph based upon the input fileName
    /// </summary>
    /// <param name="fileName">gsf file path</param>
    /// <returns>returns false upon failure to load settings</returns>
    bool LoadGraphSettings(string fileName);

     /// <summary>
    /// Calls into gui code that sets the active graph based upon the input IAppDoc
    /// </summary>
    /// <param name="doc">result doc object returned from DataHelper</param>
    /// <returns>returns false upon failure to load zone info to active graph</returns>
    bool SendZoneToActiveGraph(IAppDoc doc, int zoneIndex);

     /// <summary>
    /// Calls into gui code that sends the input IAppDoc to a new graph
    /// </summary>
    /// <param name="doc">result doc object returned from DataHelper</param>
    /// <returns>returns false upon failure to load zone info to active graph</returns>
    bool SendZoneToNewGraph(IAppDoc doc, int zoneIndex);

    /// <summary>
    /// Calls into gui code that send the displayed variable data from the input IAppDoc to a new SpreadSheet
    /// </summary>
    /// <param name="doc">result doc object returned from DataHelper</param>
    /// <returns>returns false upon failure</returns>
    bool SendZoneToNewSpreadsheet(IAppDoc doc, int zoneIndex);

    /// <summary>
    /// Removes a zone from the active graph
    /// </summary>
    /// <param name="doc">result doc object returned from DataHelper</param>
    /// <returns>returns false upon failure</returns>
    bool GraphRemoveStepIndex(IAppDoc doc, int zoneIndex);

    /// <summary>
    /// Send a zone based upon the doc and guid to the active graph. 
    /// </summary>
    /// <param name="doc">Document to send</param>
    /// <param name="zoneId">Id of the zone in the document</param>
    /// <returns>True upon success</returns>
    bool SendZoneIdActiveGraph(IAppDoc doc, Guid zoneId);

    /// <summary>
    /// Send all the files to the new overlay
    /// </summary>
    /// <param name="docs">List of IAppDocs - get from linear tools FileSelectionDialog DocNames <see cref="BradaVia.LinearDabradaVia.DataProc.FileSelectionDialog"/></param>
    void SendAllToNewOverlay(List<IAppDoc> docs);

    /// <summary>
    /// Creates a new overlay
    /// </summary>
    /// <returns>Handle to the doc or null if unable to create</returns>
    IAppDoc CreateNewOverlay();

    /// <summary>
    /// Creates a new control chart
    /// </summary>
    /// <returns>Handle to the doc or null if unable to create</returns>
    IAppDoc CreateNewControlChart();

    /// <summary>
    /// Add a derivative to the active graph view based upon the xVariable
    /// </summary>
    /// <param name="xVariable">guid string of the xVariable</param>
    /// <param name="adjust">whether or not to adjust the window for a overlay adjustment</param>
    void AddDerivative(Guid xVariable, bool adjust);

    /// <summary>
    /// Add a second derivative to the active graph view based upon the xVariable
    /// </summary>
    /// <param name="xVariable">guid string of the xVariable</param>
    /// <param name="adjust">whether or not to adjust the window for a overlay adjustment</param>
    void AddSecondDerivative(Guid xVariable, bool adjust);

    /// <summary>
    /// Whether the derivative window is being adjusted.  Gets/Sets
    /// </summary>
    double DerivativeWindow { get; set; }

    /// <summary>
    /// Whether the second derivative window is being adjusted.  Gets/Sets
    /// </summary>
    double SecondDerivativeWindow { get; set; }

    /// <summary>
    /// Smooths the signal based upon the xvariable guid
    /// </summary>
    /// <param name="xVariable">X veriable guid</param>
    /// <param name="adjust">whether or not to adjust the window for a overlay adjustment</param>
    /// <returns>True upon success</returns>
    bool SmoothSignal(Guid xVariable, bool adjust);

    /// <summary>
    /// Whether the smoothing window is being adjusted. Gets/Sets.
    /// </summary>
    double SmoothingWindow { get; set; }

    /// <summary>
    /// Stamp the selected data
    /// </summary>
    /// <param name="annotationText">text for the stamp</param>    
    /// <returns>True on success</returns>
    /// <remarks>Selections must exist on the graph for success</remarks>
    bool StampSelectedData(string annotationText);
    /// <summary>
    /// Overload that builds the stamp content from the chosen StampType instead of caller text.
    /// Like the text overload, it needs a selection on the graph.
    /// </summary>
    bool StampSelectedData(StampType stampType);


    /// <summary>
    /// opens up a form to set graph variables
    /// </summary>
    /// <returns>The return value is true if the call to the GraphView succeeds</returns>
    bool HandleGraphVariablesForm();

    /// <summary>
    /// Clone the doc analysis settings.
    /// </summary>
    /// <remarks>Should only be called from SetAnalysisSettings</remarks>
    /// <param name="doc"></param>
    /// <returns>ICloneSet if successful</returns>
    ICloneSet CloneAnalysis(IAppDoc doc);

    /// <summary>
    /// GetZoneId from fileName and zone index
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="zoneIndex"></param>
    /// <returns></returns>    
    Guid getZoneId(string fileName, int zoneIndex);

    /// <summary>
    /// Verify the current view context is appropriate
    /// </summary>
    /// <param name="vs"></param>
    /// <param name="modelId"></param>
    /// <returns></returns>
    bool CanViewUseModel(IAppViewSettings vs, Guid modelId);

    /// <summary>
    /// Perform a linear transformation on the graph data
    /// </summary>
    /// <param name="axis">graph axis</param>
    /// <param name="multiply">
    /// right hand side double
    /// </param>
    /// <param name="divide">
    /// left hand side double
    /// </param>
    /// <param name="offset">
    /// right hand side offset
    /// </param>
    /// <returns>
    /// success of addition
    /// </returns>
    bool LinearTransform(GraphAxisId axis, double multiply, double divide, double offset);

    /// <summary>
    /// performs baseline subtacation
    /// </summary>
    /// <param name="fileName">
    /// fileName of the analysis
    /// </param>
    /// <param name="variableBase">
    /// which variable is the subtraction based on.
    /// 1. X
    /// 2. Y
    /// </param>
    /// <param name="operation">
    /// performs a subtraction operation to the graph data
    /// 1. Constant
    /// 2. Multiply by
    /// 3. Offset
    /// </param>
    /// <returns>
    /// success of addition
    /// </returns>
    bool BaselineSubtractionTransform(string fileName, int variableBase, int operation);

    /// <summary>
    /// Rotates the graph dataset counter clockwise
    /// </summary>
    /// <param name="rotatePositionX">
    /// Rotational Center
    /// </param>
    /// <param name="rotateToY">
    /// number of degrees to rotate clockwise
    /// </param>
    /// <param name="anchorPositionX">
    /// Anchor Position on X axis
    /// </param>
    /// <returns>
    /// success of addition
    /// </returns>
    bool Rotate(double rotatePositionX, double rotateToY, double anchorPositionX);


    /// <summary>
    /// Remove all views on a document. This has the same effect as right-clicking a file in the data manager and selecting "Remove all views."
    /// </summary>
    /// <param name="doc"> the doc to remove all views from. I.E. the return value of data.LoadHiddenDocument("path\to\the\result\file") </param>
    /// <returns> true if successful </returns>
    bool RemoveAllViews(IAppDoc doc);
    #endregion //Public Methods

    }

    #endregion  //Public Types
}
