using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.General.ScalarExtension;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.Graph.Curves
{

  internal class GraphCurvesCollection : IGraphCurvesCollection
  {
    #region members

    /// <summary>
    /// Serialization version number.
    /// </summary>
    private const int SerializationVersion = 1;

    #region fields

    private readonly GraphResultsMatrixCollection _results;
    private MainGraph _mainGraph;
    private VariableDisplayCollection _standardAvailableVariables;
    private VariableDisplayCollection _extendedAvailableVariables;
    private readonly List<ResultsFile> _resultsFiles = new List<ResultsFile>();
    private bool _alreadyDisposed;

    //#10781: the zone ids that are not shown grey 
    private List<Guid> _nonGreyCurveZoneIds;
    //#10781: the zone ids that are shown half grey
    private List<Guid> _halfGreyCurveZoneIds;
    //#10781: the variables ids that need to displayed half grey
    private List<Guid> _halfGreyVariableIds;
    //#10781: the point range to be displayed as half grey
    private int[] _halfGreyPointRange;

    #endregion 

    /// <summary>
    /// The individual files.
    /// </summary>
    private List<ResultsFile> _standardFiles;

    /// <summary>
    /// The individual matrix indexes.
    /// </summary>
    private List<int> _matrixIndexes;

    #endregion

    #region constructors

    public GraphCurvesCollection(MainGraph mainGraph)
    {
      CheckParameter.ForNull(mainGraph, "main graph");

      _mainGraph = mainGraph;
      _results = new GraphResultsMatrixCollection(mainGraph);

      _standardFiles = new List<ResultsFile>();
      _matrixIndexes = new List<int>();
    }

    #endregion

    #region events

    /// <summary>
    /// Event handler called when a curve is moved or robust moved.
    /// </summary>
    public event EventHandler<CurveEventArgs> CurveMoved;

    #endregion

    #region properties

    /// <summary>
    /// Is any curve in the collection at least partially visible?
    /// </summary>
    public bool AnyCurvesDisplayed
    { 
      get
      {
        bool value = false;

        for (int i = 0; i < Count; i++)
        {
          if (this[i].Displayed == true)
          {
            value = true;
            break;
          }
        }

        return value;
      }
    }

    /// <summary>
    /// The number of (results/matrix) standard curves (i.e. NOT special curve based).
    /// </summary>
    public int StandardFileCount { get; private set; }

    /// <summary>
    /// The number of zones in the standard (i.e. NOT special curve) curves.
    /// </summary>
    /// <remarks>Each standard results matrix is a zone.</remarks>
    public int StandardZoneCount { get; private set; }

    /// <summary>
    /// The maximum number of zones within a single file...
    /// </summary>
    /// <remarks>This value is determined from the non-special curves...</remarks>
    public int MaxZoneCount { get; private set; }

    /// <summary>
    /// Gets the count of special curves.
    /// </summary>
    public int SpecialCurveCount { get; private set; }

    /// <summary>
    /// Gets the count of curves.
    /// </summary>
    public int Count
    {
      get { return _results.Count; }
    }

    /// <summary>
    /// Gets the count of curves (Legend Count).
    /// </summary>
    public int LegendItemCount
    {
      get
      {
        int count = 0;
        if (_alreadyDisposed == false)
        {
          ICurvesDisplaySettings settings = _mainGraph.CurvesSettings;
          for (int i = 0; i < Count; i++)
          {
            // With automatic style each legend curve counts once. Otherwise it counts once per
            // Y-axis displayed variable it contains; for example, two variables on one Y axis and
            // one on another give 3. After disposal the count is 0.
            if (this[i].DoDisplayInLegend == true)
            {
              if (settings.AutoGenerateStyle == true)
              {
                count++;
              }
              else
              {
                //default Y Axis
                foreach (IAxis yAxis in _mainGraph.YAxes)
                {
                  for (int j = 0; j < yAxis.DisplayedVariablesCount; j++)
                  {
                    if (this[i].ContainsVariable(yAxis.DisplayedVariables[j].Id) == true)
                    {
                      count++;
                    }
                  }
                }
              }
            }
          }
        }

        return count;
      }
    }

    /// <summary>
    /// Used to reset the available variables.
    /// </summary>
    private bool PreventAvailableVariablesUpdate { get; set; }

    #endregion

    #region indexers 

    /// <summary>
    /// Selects a specific index of curve private GraphResultsMatrixId, so it can be reffered 
    /// as a array... increasing readability of the code in function of speed.
    /// </summary>
    /// <param name="index">Matrix index.</param>
    /// <returns>A matrix containing the curve private GraphResultsMatrixId at the given index.</returns>
    public IGraphResultsMatrix this[int index]
    {
      get
      {
        return _results[index];
      }
    }

    #endregion

    /// <summary>
    /// Gets whether the data is thermal data.
    /// </summary>
    public bool IsThermal
    {
      get
      {
        bool isThermalResultsFile = false;
        // Only the first tracked results file decides. With no files the data is treated as not
        // thermal.
        if (_resultsFiles.Count > 0)
        {
          ResultsFile resultsFile = _resultsFiles[0];
          if (resultsFile != null)
          {
            isThermalResultsFile = resultsFile.IsThermalResultsFile;
          }
        }
        return isThermalResultsFile;
      }
    }

    /// <summary>
    /// Gets / sets the IDs of zones that should not be shown grey.
    /// </summary>
    public List<Guid> NonGreyCurveZoneIds
    {
      get
      {
        return _nonGreyCurveZoneIds;
      }
      set
      {
        _nonGreyCurveZoneIds = value;

        // The curve bitmap is marked for regeneration before invalidating, so the forced repaint
        // rebuilds it. Every assignment redraws, even if the same list is assigned again.
        _mainGraph.ForceRegenerateCurvesBitmap();
        _mainGraph.Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.Yes);
      }
    }
        
    /// <summary>
    /// Gets / sets the IDs of zones that should be shown half-grey.
    /// </summary>
    public List<Guid> HalfGreyCurveZoneIds
    {
      get
      {
        return _halfGreyCurveZoneIds;
      }
      set
      {
        _halfGreyCurveZoneIds = value;
        _mainGraph.ForceRegenerateCurvesBitmap();
        _mainGraph.Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.Yes);
      }
    }

    /// <summary>
    /// Gets / sets the IDs of variables that when displayed on Y axis should be shown half-grey.
    /// </summary>
    public List<Guid> HalfGreyVariableIds
    {
      get
      {
        return _halfGreyVariableIds;
      }
      set
      {
        _halfGreyVariableIds = value;
        _mainGraph.ForceRegenerateCurvesBitmap();
        _mainGraph.Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.Yes);
      }
    }

    /// <summary>
    /// Gets / sets the point range that should be shown as half-grey.
    /// </summary>
    public int[] HalfGreyPointRange
    {
      get
      {
        return _halfGreyPointRange;
      }
      set
      {
        // A redraw is forced only when the set of point indexes changes. For example, [3,4,5]
        // replaced by [5,4,3] does not redraw, [3,4] to [3,4,5] does, null to null does not, and
        // null to anything else does.
        bool replace = false;

        if (_halfGreyPointRange != null)
        {
          if (value != null)
          {
            if (_halfGreyPointRange.Length == value.Length)
            {
              // Equal length plus every old index appearing in the new array counts as unchanged.
              // For example, [3,3,4] against [3,4,4] is treated as the same.
              if (_halfGreyPointRange.Any(pointIndex => value.Contains(pointIndex) == false))
              {
                replace = true;
              }
            }
            else
            {
              replace = true;
            }
          }
          else
          {
            replace = true;
          }
        }
        else
        {
          replace = value != null;
        }

        // The new array is stored even when no redraw follows, so a reordered but equal range
        // still replaces the old one.
        _halfGreyPointRange = value;

        if (replace == true)
        {
          _mainGraph.ForceRegenerateCurvesBitmap();
          _mainGraph.Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.Yes);
        }
      }
    }

    #region methods

    /// <summary>
    /// Adds a matrix to the results collection.
    /// </summary>
    /// <param name="resultsMatrix">A ResultsMatrix object.</param>
    /// <returns>Index to the newly added curve in the collection.</returns>
    public int Add(ResultsMatrix resultsMatrix, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None)
    {
      CheckParameter.ForNull(_results, "The results must not be null");

      int index = _results.Add(resultsMatrix, selectionType, moveType, string.Empty);
      OnResultsAdded(new ResultsEventArgs(_results[index]));

      return index;
    }

    /// <summary>
    /// Adds a matrix to the results collection.
    /// </summary>
    /// <param name="resultsMatrix">A ResultsMatrix object.</param>
    /// <returns>Index to the newly added curve in the collection.</returns>
    public int Add(IGraphResultsMatrix resultsMatrix, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None)
    {
      CheckParameter.ForNull(_results, "The results must not be null");

      int index = _results.Add(resultsMatrix, selectionType, moveType, string.Empty);
      OnResultsAdded(new ResultsEventArgs(_results[index]));

      return index;
    }

    /// <summary>
    /// Adds a collection of matrices to the results collection.
    /// </summary>
    /// <param name="resultsFile">A ResultsFile collection.</param>
    public void Add(ResultsFile resultsFile, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None)
    {
      CheckParameter.ForNull(_results, "The results must not be null");

      if (resultsFile != null)
      {
        // Each zone is added separately, so a file with N zones recalculates the counts and raises
        // ResultsAdded N times. A null file adds nothing.
        for (int i = 0; i < resultsFile.Count; i++)
        {
          ResultsZone resultsZone = resultsFile[i];

          int index = _results.Add(resultsZone.Matrix, selectionType, moveType, string.Empty);
          OnResultsAdded(new ResultsEventArgs(_results[index]));
        }
      }
    }

    /// <summary>
    /// Adds a special curve.
    /// </summary>
    /// <param name="resultsMatrix">A ResultsMatrix object.</param>
    /// <returns>Index to the newly added curve in the collection.</returns>
    public int AddSpecialCurve(ResultsMatrix resultsMatrix, string specialCurveName, GraphCurveSelectionType selectionType, GraphCurveMoveType moveType = GraphCurveMoveType.None, List<Guid> restrictVariableIds = null)
    {
      if (!_alreadyDisposed)
      {
        CheckParameter.ForNull(_results, "The results must not be null");
        CheckParameter.ForNullOrEmpty(specialCurveName, "specialCurveName");
        // The name must be non-empty and already defined in the curve settings' special curves,
        // otherwise an exception is thrown. After disposal nothing is added and -1 is returned.
        if (!(_mainGraph.CurvesSettings.SpecialCurves.Contains(specialCurveName)))
        {
          throw new ArgumentException(string.Format(Resources.CurveFailure, "The special curve name has not been defined in the special curve settings."), specialCurveName);
        }

        int index = _results.Add(resultsMatrix, selectionType, moveType, specialCurveName);

        // RestrictVariableIds is set before OnResultsAdded so that handlers of ResultsAdded
        // already see the restriction.
        _results[index].RestrictVariableIds = restrictVariableIds;

        OnResultsAdded(new ResultsEventArgs(_results[index]));

        return index;
      }
      else return -1;
    }

    /// <summary>
    /// Adds a special curve.
    /// </summary>
    /// <param name="resultsMatrix">A ResultsMatrix object.</param>
    /// <returns>Index to the newly added curve in the collection.</returns>
    public int AddSpecialCurve(IGraphResultsMatrix resultsMatrix, string specialCurveName, GraphCurveSelectionType selectionType)
    {
      return AddSpecialCurve(resultsMatrix, specialCurveName, selectionType, GraphCurveMoveType.None);
    }

    /// <summary>
    /// Adds a special curve.
    /// </summary>
    /// <param name="resultsMatrix">A ResultsMatrix object.</param>
    /// <returns>Index to the newly added curve in the collection.</returns>
    public int AddSpecialCurve(IGraphResultsMatrix resultsMatrix, string specialCurveName, GraphCurveSelectionType selectionType, GraphCurveMoveType moveType)
    {
      // Only the wrapped OriginalResultsMatrix is added; a new wrapper is created for it rather
      // than reusing the one passed in.
      return AddSpecialCurve(resultsMatrix.OriginalResultsMatrix, specialCurveName, selectionType, moveType, null);
    }

    /// <summary>
    /// Removes a matrix from the results collection.
    /// </summary>
    /// <param name="resultsMatrix">A ResultsMatrix object.</param>
    public void Remove(ResultsMatrix resultsMatrix)
    {
      CheckParameter.ForNull(_results, "results");

      if (_results.Contains(resultsMatrix))
      {
        // The wrapper is looked up before removal so that both events can carry it. During
        // ResultsRemoving it is still in the collection; during ResultsRemoved it is not.
        GraphResultsMatrix removedResultsMatrix = _results.Find(resultsMatrix);

        OnResultsRemoving(new ResultsEventArgs(removedResultsMatrix));

        _results.Remove(resultsMatrix);

        OnResultsRemoved(new ResultsEventArgs(removedResultsMatrix));
      }
    }

    /// <summary>
    /// Removes a resultsFile from the results collection.
    /// </summary>
    /// <param name="resultsFile">A ResultsFile object.</param>
    public void Remove(ResultsFile resultsFile)
    {
      CheckParameter.ForNull(_results, "results");

      if (resultsFile != null)
      {
        for (int i = 0; i < resultsFile.Count; i++)
        {
          ResultsZone resultsZone = resultsFile[i];

          if (_results.Contains(resultsZone.Matrix))
          {
            GraphResultsMatrix removedResultsMatrix = _results.Find(resultsZone.Matrix);

            OnResultsRemoving(new ResultsEventArgs(removedResultsMatrix));

            _results.Remove(resultsZone.Matrix);

            OnResultsRemoved(new ResultsEventArgs(removedResultsMatrix));
          }
        }
      }
    }

    /// <summary>
    /// Removes all curves from the results collection.
    /// </summary>
    public void RemoveAll()
    {
      CheckParameter.ForNull(_results, "results");

      if (Count > 0)
      {
        while (Count > 0)
        {
          // Always removing index 0 empties the list without index shifting. ResultsRemoving fires
          // per curve, but ResultsRemoved fires only once, with a null matrix. An empty collection
          // raises nothing.
          OnResultsRemoving(new ResultsEventArgs(this[0]));
          _results.RemoveAt(0);
        }

        OnResultsRemoved(new ResultsEventArgs(null));
      }
    }

    /// <summary>
    /// Checks if the results collection contains a results matrix without throwing.
    /// </summary>
    /// <param name="resultsMatrix">A ResultsMatrix object.</param>
    /// <returns>True if the results collection contains the results matrix.</returns>
    public bool Contains(ResultsMatrix resultsMatrix)
    {
      CheckParameter.ForNull(_results, "results");

      return _results.Contains(resultsMatrix);
    }

    /// <summary>
    /// Returns the index of the results matrix provided.
    /// </summary>
    /// <param name="resultsMatrix">A ResultsMatrix object.</param>
    /// <returns>Index of the results matrix in the collection, -1 if not found.</returns>
    public int IndexOf(ResultsMatrix resultsMatrix)
    {
      CheckParameter.ForNull(_results, "results");

      return _results.IndexOf(resultsMatrix);
    }

    /// <summary>
    /// Find the graph matrix containing the results matrix provided.
    /// </summary>
    /// <param name="resultsMatrix">A ResultsMatrix object.</param>
    /// <returns>A graph results matrix containing the results matrix, null if not found.</returns>
    public IGraphResultsMatrix Find(ResultsMatrix resultsMatrix)
    {
      CheckParameter.ForNull(_results, "results");

      return _results.Find(resultsMatrix);
    }

    /// <summary>
    /// Find the graph matrix containing the results matrix provided, null if not found.
    /// </summary>
    /// <param name="resultsMatrixId">The results matrix Id to find </param>
    /// <returns>A graph results matrix containing the results matrixId, null if not found.</returns>
    public IGraphResultsMatrix Find(Guid resultsMatrixId)
    {
      CheckParameter.ForNull(_results, "results");

      return _results.Find(resultsMatrixId);
    }

    /// <summary>
    /// Called when variables are added or inserted.
    /// </summary>
    public void OnInsertedVariables()
    {
      ClearAvailableVariables();
    }

    /// <summary>
    /// Called when variables are removed.
    /// </summary>
    public void OnRemovedVariables()
    {
      ClearAvailableVariables();
    }

    /// <summary>
    /// Gets an index to the file for the specified graph results matrix.
    /// </summary>
    /// <param name="graphResultsMatrix">The graph results matrix.</param>
    /// <returns>Index to the file, -1 if not found.</returns>
    public int GetFileIndex(IGraphResultsMatrix graphResultsMatrix)
    {
      // _standardFiles holds only files of displayed standard curves as of the last
      // CalculateCounts, so any other file gives -1.
      return _standardFiles.IndexOf(graphResultsMatrix.ResultsFile);
    }

    /// <summary>
    /// Gets the results matrix from the specified graph results matrix.
    /// </summary>
    /// <param name="graphResultsMatrix">The graph results matrix.</param>
    /// <returns>Results matrix, -1 if not found.</returns>
    public int GetResultsMatrixIndex(IGraphResultsMatrix graphResultsMatrix)
    {
      int matrixId = -1;

      // Returns the running standard-curve number from _matrixIndexes, or -1 when the curve is
      // absent, hidden or special.
      int index = ((List<GraphResultsMatrix>)_results).IndexOf(graphResultsMatrix as GraphResultsMatrix);

      if (index >= 0)
      {
        matrixId = _matrixIndexes[index];
      }

      return matrixId;
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.</returns>
    public IEnumerator<IGraphResultsMatrix> GetEnumerator()
    {
      return new GraphResultsMatrixEnumerator(_results);
    }

    #endregion

    #region IDisposable implementation

    /// <summary>
    /// Performs the actual destruction of the object curve in result collection.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      //
      // In case of a subclass does not implement IDisposable overriding the protected Dispose method, it has no methods to call from its destructor.
      //
      GC.SuppressFinalize(this);
    }

    #endregion

    #region legend

    /// <summary>
    /// Returns the legend items.
    /// </summary>
    /// <param name="legendEntryType">The type of legend description.</param>
    /// <param name="imageContents">The components of the legend symbol.</param>
    /// <param name="defaultColor">The default color to be used when a legend image would not be visible.</param>
    /// <param name="font">The font used to measure the units length for the text concatenation.</param>
    /// <returns>The legend items.</returns>
    public LegendItemCollection GetLegendItems(List<Guid> automaticTextIds, LegendEntryType legendEntryType, LegendImageContents imageContents, Color defaultColor, Font font)
    {
      LegendItemCollection legendItems = new LegendItemCollection();

      if (_alreadyDisposed == false)
      {
        // curveItems collects the curves already represented, so OnePerFile and OnePerZone can
        // skip later curves of the same file or zone.
        List<IGraphResultsMatrix> curveItems = new List<IGraphResultsMatrix>();

        for (int i = 0; i < Count; i++)
        {
          if (this[i].DoDisplayInLegend == true)
          {
            //default X Axis
            foreach (IAxis xAxis in _mainGraph.XAxes)
            {
              AxisDefinition axis = xAxis as AxisDefinition;
              if (axis != null && axis.IsVisible == true)
              {
                var displayedVariableWithOverride = axis.GetDisplayedVariableWithOverride(0);
                if (displayedVariableWithOverride != null)
                {
                  if (this[i].ContainsVariable(displayedVariableWithOverride.Id) == true)
                  {
                    // Special curves always get one entry per curve, whatever legendEntryType asks
                    // for.
                    if (this[i].IsSpecialCurve == true)
                    {
                      AddLegendItemEachCurve(automaticTextIds, imageContents, font, legendItems, i, axis);
                      curveItems.Add(this[i]);
                    }
                    else
                    {
                      switch (legendEntryType)
                      {
                        case LegendEntryType.OnePerFile:
                          AddLegendItemOnePerFile(automaticTextIds, imageContents, legendItems, curveItems, i, axis);
                          break;
                        case LegendEntryType.OnePerZone:
                          AddLegendItemOnePerZone(automaticTextIds, imageContents, legendItems, curveItems, i, axis);
                          break;
                        case LegendEntryType.EveryCurve:
                          AddLegendItemEachCurve(automaticTextIds, imageContents, font, legendItems, i, axis);
                          curveItems.Add(this[i]);
                          break;
                        default:
                          break;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      return legendItems;
    }

    private void AddLegendItemOnePerFile(List<Guid> automaticTextIds, LegendImageContents imageContents, LegendItemCollection legendItems, List<IGraphResultsMatrix> curveItems, int index, AxisDefinition xAxis)
    {
      bool exists = false;
      Guid fileId = Guid.Empty;

      // A curve without a results file keeps Guid.Empty and skips the duplicate search, so each
      // such curve gets its own entry.
      if (this[index].ResultsFile != null)
      {
        fileId = this[index].ResultsFile.Id;

        for (int j = 0; j < curveItems.Count && exists == false; j++)
        {
          if (curveItems[j].ResultsFile != null)
          {
            if (curveItems[j].ResultsFile.Id == fileId)
            {
              exists = true;
            }
          }
        }
      }

      if (exists == false)
      {
        LegendItem legendItem;

        if (_mainGraph.CurvesSettings.AutoGenerateStyle == true)
        {
          legendItem = GenerateFileOrZoneLegendItemAuto(_mainGraph.CurvesSettings.AutomaticFileSelection, automaticTextIds, imageContents, index, xAxis, fileId);
        }
        else
        {
          legendItem = GenerateFileOrZoneLegendItemManual(automaticTextIds, index, fileId, true);
        }

        if (legendItem != null)
        {
          legendItem.ItemHandler = new FileLegendItemHandler(this[index], _mainGraph);

          legendItems.Add(legendItem);
        }

        // The curve is recorded even when no legend item was built, so later curves of the same
        // file are not retried.
        curveItems.Add(this[index]);
      }
    }

    private LegendItem GenerateFileOrZoneLegendItemAuto(CurveStyleSettings styleSetting, List<Guid> automaticTextIds, LegendImageContents imageContents, int index, AxisDefinition xAxis, Guid fileOrZoneId)
    {
      GraphCurveDisplaySettings displaySettings = FindFirstDisplaySettings(imageContents, index, xAxis);

      LegendItem legendItem = null;

      if (displaySettings != null)
      {
        int symbolId = -1;
        int extraSymbolId = -1;
        LineSettings lineSetting = displaySettings.LineSettings;
        var color = Color.Black;

        // Only the one attribute selected to tell files or zones apart is taken from the display
        // settings. The others stay black, symbol-less or extra-symbol-less, while the line
        // setting is always copied.
        switch (styleSetting)
        {
          case CurveStyleSettings.Color:
            color = displaySettings.Color;
            break;
          case CurveStyleSettings.Symbol:
            if ((imageContents & LegendImageContents.Symbol) != LegendImageContents.None)
            {
              symbolId = displaySettings.SymbolId;
            }
            break;
          case CurveStyleSettings.ExtraSymbol:
            if ((imageContents & LegendImageContents.ExtraSymbol) != LegendImageContents.None)
            {
              extraSymbolId = displaySettings.ExtraSymbolId;
            }
            break;
        }

        string text = this[index].GetLegendText(automaticTextIds, fileOrZoneId);

        text = RichTextHandler.FixNonRichText(text);
        text = text.Trim();

        legendItem = new LegendItem(GraphSymbol.GetGraphSymbol(symbolId, color, displaySettings.SettingsManager), GraphSymbol.GetGraphSymbol(extraSymbolId, color, displaySettings.SettingsManager), text, lineSetting, color);
      }

      return legendItem;
    }

    private GraphCurveDisplaySettings FindFirstDisplaySettings(LegendImageContents imageContents, int index, AxisDefinition xAxis)
    {
      GraphCurveDisplaySettings displaySettings = null;
      // Tries Y axes 0 to 3 in order and uses the first that yields settings, always for variable
      // index 0. Null when none does.
      for (int i = 0; i < 4; i++)
      {
        displaySettings = _mainGraph.GetCachedCurveDisplaySettings(xAxis, _mainGraph.GetYAxis(i), 0, this[index], imageContents);
        if (displaySettings != null)
          break;
      }

      return displaySettings;
    }

    private void AddLegendItemOnePerZone(List<Guid> automaticTextIds, LegendImageContents imageContents, LegendItemCollection legendItems, List<IGraphResultsMatrix> curveItems, int index, AxisDefinition xAxis)
    {
      bool exists = false;
      Guid zoneId = this[index].ZoneId;

      for (int j = 0; j < curveItems.Count && exists == false; j++)
      {
        if (curveItems[j].ZoneId == zoneId)
        {
          exists = true;
        }
      }

      if (exists == false)
      {
        LegendItem legendItem;

        if (_mainGraph.CurvesSettings.AutoGenerateStyle == true)
        {
          legendItem = GenerateFileOrZoneLegendItemAuto(_mainGraph.CurvesSettings.AutomaticZoneSelection, automaticTextIds, imageContents, index, xAxis, zoneId);
        }
        else
        {
          legendItem = GenerateFileOrZoneLegendItemManual(automaticTextIds, index, zoneId, false);
        }

        if (legendItem != null)
        {
          legendItem.ItemHandler = new ZoneLegendItemHandler(this[index], _mainGraph);

          legendItems.Add(legendItem);
        }

        curveItems.Add(this[index]);
      }
    }

    private LegendItem GenerateFileOrZoneLegendItemManual(List<Guid> automaticTextIds, int index, Guid fileOrZoneId, bool isFile)
    {
      Color color = Color.Black;
      LineSettings lineSetting = LineSettings.NoLine;
      GraphSymbol symbol = GraphSymbol.None;
      GraphSymbol extraSymbol = GraphSymbol.None;

      CurvesDisplaySettings curvesSettings = _mainGraph.CurvesSettings as CurvesDisplaySettings;
      if (curvesSettings != null)
      {
        // Each attribute is used only when it is in use and when every display setting of the file
        // or zone agrees on it. Otherwise it falls back to black, no line or no symbol.
        if (curvesSettings.IsColorInUse == true)
        {
          color = GetColorForManualFileOrZone(fileOrZoneId, isFile);
        }

        if (curvesSettings.IsLineStyleInUse == true)
        {
          lineSetting = GetLineStyleForManualFileOrZone(fileOrZoneId, isFile);
        }

        if (curvesSettings.IsSymbolInUse == true)
        {
          symbol = GetSymbolForManualFileOrZone(fileOrZoneId, isFile, color);
        }

        if (curvesSettings.IsExtraSymbolInUse == true)
        {
          extraSymbol = GetExtraSymbolForManualFileOrZone(fileOrZoneId, isFile, color);
        }

        if (symbol.IsDefinedSymbol() || extraSymbol.IsDefinedSymbol())
        {
          // When a symbol or extra symbol is shown without a line, a thin solid line is
          // substituted, so such an entry never has NoLine.
          if (lineSetting == LineSettings.NoLine)
          {
            lineSetting = LineSettings.ThinSolid;
          }
        }
      }

      string text = this[index].GetLegendText(automaticTextIds, fileOrZoneId);
      text = RichTextHandler.FixNonRichText(text);
      text = text.Trim();

      return new LegendItem(symbol, extraSymbol, text, lineSetting, color);
    }

    private Color GetColorForManualFileOrZone(Guid fileOrZoneId, bool isFile)
    {
      List<GraphCurveDisplaySettings> curveDisplaySettingsForFileOrZone = GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);

      if (curveDisplaySettingsForFileOrZone.Count > 0)
      {
        // For example, two Y axes giving red and red yield red; red and blue yield black; no
        // settings at all yields black.
        bool allSame = true;
        Color firstColor = curveDisplaySettingsForFileOrZone[0].Color;

        for (int i = 1; i < curveDisplaySettingsForFileOrZone.Count; i++)
        {
          if (firstColor != curveDisplaySettingsForFileOrZone[i].Color)
          {
            allSame = false;
            break;
          }
        }

        return allSame == true ? firstColor : Color.Black;
      }
      else return Color.Black;
    }

    private LineSettings GetLineStyleForManualFileOrZone(Guid fileOrZoneId, bool isFile)
    {
      List<GraphCurveDisplaySettings> curveDisplaySettingsForFileOrZone = GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);

      if (curveDisplaySettingsForFileOrZone.Count > 0)
      {
        bool allSame = true;
        LineSettings firstLineSettings = curveDisplaySettingsForFileOrZone[0].LineSettings;

        for (int i = 1; i < curveDisplaySettingsForFileOrZone.Count; i++)
        {
          if (firstLineSettings != curveDisplaySettingsForFileOrZone[i].LineSettings)
          {
            allSame = false;
            break;
          }
        }

        return allSame == true ? firstLineSettings : LineSettings.NoLine;
      }
      else return LineSettings.NoLine;
    }

    private GraphSymbol GetSymbolForManualFileOrZone(Guid fileOrZoneId, bool isFile, Color color)
    {
      List<GraphCurveDisplaySettings> curveDisplaySettingsForFileOrZone = GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);

      if (curveDisplaySettingsForFileOrZone.Count > 0)
      {
        bool allSame = true;
        GraphSymbol firstSymbol = curveDisplaySettingsForFileOrZone[0].Symbol;

        for (int i = 1; i < curveDisplaySettingsForFileOrZone.Count; i++)
        {
          // Symbols are compared by SymbolId only, and the returned symbol takes the legend colour
          // passed in.
          if (firstSymbol.SymbolId != curveDisplaySettingsForFileOrZone[i].Symbol.SymbolId)
          {
            allSame = false;
            break;
          }
        }

        if (allSame)
        {
          firstSymbol.Color = color;
          return firstSymbol;
        }
      }

      return GraphSymbol.None;
    }

    private GraphSymbol GetExtraSymbolForManualFileOrZone(Guid fileOrZoneId, bool isFile, Color color)
    {
      List<GraphCurveDisplaySettings> curveDisplaySettingsForFileOrZone = GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);

      if (curveDisplaySettingsForFileOrZone.Count > 0)
      {
        bool allSame = true;
        GraphSymbol firstSymbol = curveDisplaySettingsForFileOrZone[0].ExtraSymbol;

        for (int i = 1; i < curveDisplaySettingsForFileOrZone.Count; i++)
        {
          if (firstSymbol.SymbolId != curveDisplaySettingsForFileOrZone[i].ExtraSymbol.SymbolId)
          {
            allSame = false;
            break;
          }
        }

        if (allSame)
        {
          firstSymbol.Color = color;
          return firstSymbol;
        }
      }

      return GraphSymbol.None;
    }

    /// <summary>
    /// Gets all of the display settings to be used for a file or zone (file or zone can get multiple settings as there can be more 
    /// than one Y axis).
    /// This method never returns null!
    /// </summary>
    /// <param name="fileOrZoneId">The file or zone Id</param>
    /// <param name="isFile">True if a file Id false if a zone Id</param>
    /// <returns>
    /// A list of display settings.  Will be an empty list if the settings could not be found.
    /// </returns>
    public List<GraphCurveDisplaySettings> GetCurveDisplaySettingsForFileOrZone(Guid fileOrZoneId, bool isFile)
    {
      return _mainGraph.GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);
    }

    private void AddLegendItemEachCurve(List<Guid> automaticTextIds, LegendImageContents imageContents, Font font, LegendItemCollection legendItems, int index, AxisDefinition xAxis)
    {
      CurvesDisplaySettings curvesSettings = _mainGraph.CurvesSettings as CurvesDisplaySettings;

      if (curvesSettings != null)
      {
        //default Y Axis
        foreach (IAxis yAxis in _mainGraph.YAxes)
        {
          AxisDefinition axis = yAxis as AxisDefinition;
          if (axis != null)
          {
            for (int j = 0; j < axis.DisplayedVariablesCount; j++)
            {
              if (this[index].ContainsVariable(axis.DisplayedVariables[j].Id) == true)
              {
                // One entry per Y-axis displayed variable the curve contains, always paired with
                // the X axis variable in slot 0.
                GraphCurve curve = new GraphCurve(this[index], xAxis, xAxis.GetDisplayedVariableWithOverride(0), axis, axis.DisplayedVariables[j]);

                CurveOverride curveOverride = curvesSettings.CurveOverrides.Find(curve);

                // A curve without an override is listed; one with an override is listed only if
                // that override keeps it in the legend.
                if ((curveOverride == null) || (curveOverride.DisplayedInLegend == true))
                {
                  LegendItem legendItem = GetLegendItem(index, automaticTextIds, curve, imageContents, font, curveOverride);

                  if (legendItem != null)
                  {
                    legendItems.Add(legendItem);
                  }
                }
              }
            }
          }
        }
      }

    }

    internal void OnCurveMoved(IGraphCurve curve)
    {
      // The handler is copied to a local so an unsubscribe between the null check and the call
      // cannot leave a null delegate.
      EventHandler<CurveEventArgs> handler = CurveMoved;
      if (handler != null)
      {
        handler(this, new CurveEventArgs(curve));
      }
    }

    /// <summary>
    /// Calculates the curve counts...
    /// </summary>
    private void CalculateCounts()
    {
      //Reset for recalculation
      StandardFileCount = 0;
      StandardZoneCount = 0;
      SpecialCurveCount = 0;
      MaxZoneCount = 0;

      _standardFiles = new List<ResultsFile>();
      // _matrixIndexes must end with exactly one entry per curve, in collection order, because
      // GetResultsMatrixIndex indexes it with the curve's position in _results.
      _matrixIndexes = new List<int>(Count);
      List<int> filesZoneCounts = new List<int>();

      ResultsMatrix previousResultsMatrix = null;
      int resultsMatrixIndex = 0;

      for (int i = 0; i < Count; i++)
      {
        if (this[i].Displayed)
        {
          if (!this[i].IsSpecialCurve)
          {
            // A standard curve without a results file adds no file, but it is still counted as a
            // zone and still gets a matrix index below.
            ResultsFile resultsFile = this[i].ResultsFile;

            if (resultsFile != null)
            {
              // filesZoneCounts is kept parallel to _standardFiles, so the same index addresses a
              // file and its zone count.
              if (_standardFiles.Contains(resultsFile))
              {
                filesZoneCounts[_standardFiles.IndexOf(resultsFile)]++;
              }
              else
              {
                //New file...
                StandardFileCount++;
                _standardFiles.Add(resultsFile);

                filesZoneCounts.Add(1);
              }
            }

            ResultsMatrix resultsMatrix = this[i].OriginalResultsMatrix;
            // Zones are counted by change of matrix between consecutive displayed standard curves,
            // not by distinct matrices. For example, matrices A, A, B, A give StandardZoneCount 3.
            if (resultsMatrix != previousResultsMatrix)
            {
              StandardZoneCount++;
              previousResultsMatrix = resultsMatrix;
            }

            // The value stored is a running count of displayed standard curves, not the curve's
            // position. For example, curves [standard shown, special, standard hidden, standard
            // shown] give [0, -1, -1, 1].
            _matrixIndexes.Add(resultsMatrixIndex);
            resultsMatrixIndex++;
          }
          else
          {
            SpecialCurveCount++;
            _matrixIndexes.Add(-1);
          }
        }
        else
        {
          //This is done, to ensure that the index in matrix index is the same one as for the curve collection.
          _matrixIndexes.Add(-1);
        }
      }

      // MaxZoneCount is the largest number of displayed standard curves sharing one results file.
      // For example, files F1, F1, F2 give StandardFileCount 2 and MaxZoneCount 2. With no such
      // curves it stays 0.
      int maxValue = 0;
      foreach (int zoneCount in filesZoneCounts)
      {
        maxValue = Math.Max(maxValue, zoneCount);
      }

      MaxZoneCount = maxValue;
    }

    #endregion

    #region protected methods

    /// <summary>
    /// Performs the actual destruction of the object.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_results")]
    protected virtual void Dispose(bool isDisposing)
    {
      // Disposal runs once. Later calls return at once, and members that need _mainGraph check
      // _alreadyDisposed first because it is set to null here.
      if (_alreadyDisposed)
      {
        return;
      }
      
      if (isDisposing)
      {
        if (_results != null)
        {
          _results.Dispose();
        }

        _standardFiles.Clear();

        // Detaching from the sample events drops the references the results files hold back to
        // this collection.
        DisconnectResultsFiles();

        _mainGraph = null;
      }

      // The flag is set even when called with isDisposing false, so later calls do nothing.
      _alreadyDisposed = true;
    }

    #endregion

    #region private methods

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Collections.IEnumerator"/> that can be used to iterate through the collection.
    /// </returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return new GraphResultsMatrixEnumerator(_results);
    }

    private LegendItem GetLegendItem(int index, List<Guid> automaticTextIds, GraphCurve curve, LegendImageContents imageContents, Font font, CurveOverride curveOverride)
    {
      //Need to create curve just to find the curve display settings for the legend override.
      //Some properties (i.e. those not needed by the methods used) may not have been populated properly.
      //Currently this class populates Axis.  Should only be a problem when trying to use a variable
      //not assigned to an axis (Curve.VariableIndex -1) while trying to examine curve properties (e.g.
      //trying to get CurveDisplaySettings when only the SpecialCurveResultsMatrix) has been assigned.
      AxisDefinition xAxisDef = curve.XAxis.Axis as AxisDefinition;
      AxisDefinition yAxisDef = curve.YAxis.Axis as AxisDefinition;
      int variableIndex = curve.YAxis.VariableIndex;

      if ((_alreadyDisposed == false) && (xAxisDef != null) && (yAxisDef != null))
      {
        GraphCurveDisplaySettings displaySettings = GetLegendItemDisplaySettings(index, xAxisDef, yAxisDef, variableIndex, imageContents, curveOverride);

        GraphResultsMatrix gMatrix = (this[index] as GraphResultsMatrix);
        CheckParameter.ForNull(gMatrix, null);
        if (gMatrix != null && displaySettings != null)
        {
          bool textByUser;
          string text = gMatrix.GetLegendText(automaticTextIds, xAxisDef, yAxisDef, variableIndex, Guid.Empty, out textByUser);
          if (RichTextHandler.IsRichTextPackage(text))
          {
            // Rich text is rescaled by the parent control's font ratio before FixNonRichText runs.
            text = RichTextHandler.ReplaceFontSize(_mainGraph.ParentControl.FontRatio, text);
          }

          text = RichTextHandler.FixNonRichText(text);
          text = text.Trim();

          // The axis label is appended only for automatic text when the variable-name id is
          // requested. For example, "Sample 1" gives "Sample 1 (Pressure)", and empty text gives
          // just "Pressure".
          if ((!textByUser) && automaticTextIds.Contains(ScalarIds.GraphLegendVariableName))
          {
            bool textIsEmpty = text.Length == 0;
            if (!textIsEmpty)
            {
              text += " (";
            }

            text += yAxisDef.GetLabel(variableIndex, font, (imageContents & LegendImageContents.Units) == LegendImageContents.Units);

            if (!textIsEmpty)
            {
              text += ")";
            }
          }

          LegendItem legendItem = new LegendItem(displaySettings.Symbol, displaySettings.ExtraSymbol, text, displaySettings.LineSettings, displaySettings.Color);
          // The handler gets a newly built curve using the Y variable with override, while Curve
          // keeps the curve passed in.
          legendItem.ItemHandler = new CurveLegendItemHandler(new GraphCurve(this[index], xAxisDef, xAxisDef.GetDisplayedVariableWithOverride(0), yAxisDef, yAxisDef.GetDisplayedVariableWithOverride(variableIndex)), _mainGraph);
          legendItem.Curve = curve;

          return legendItem;
        }
      }

      return null;
    }

    private GraphCurveDisplaySettings GetLegendItemDisplaySettings(int index, AxisDefinition xAxis, AxisDefinition yAxis, int variableIndex, LegendImageContents imageContents, CurveOverride curveOverride)
    {
      // An override with its own display settings bypasses the cached settings and never has an
      // extra symbol.
      if ((curveOverride != null) && (curveOverride.DoOverrideCurveDisplaySettings == true))
      {
        return new GraphCurveDisplaySettings(curveOverride.CurveColor, curveOverride.CurveLineSettings, curveOverride.CurveSymbolId, -1, _mainGraph.CurvesSettings as CurvesDisplaySettings);
      }
      else return _mainGraph.GetCachedCurveDisplaySettings(xAxis, yAxis, variableIndex, this[index], imageContents);
    }

    #endregion

    #region methods

    /// <summary>
    /// Returns the information labels (if not enough returns an empty list).
    /// </summary>
    /// <returns>The information labels.</returns>
    public List<GraphFileTextItem> GetInformationTextItems()
    {
      List<GraphFileTextItem> textItems = new List<GraphFileTextItem>();

      if (Count > 0)
      {
        List<ResultsFile> resultsFiles = new List<ResultsFile>();
        for (int i = 0; i < Count; i++)
        {
          // One set of text items per distinct results file, taken from the first curve of that
          // file. Curves without a file are skipped.
          if (this[i].ResultsFile != null && (resultsFiles.Count == 0 || !resultsFiles.Contains(this[i].ResultsFile)))
          {
            resultsFiles.Add(this[i].ResultsFile);
            GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
            if (curve != null)
            {
              List<GraphTextItem> curveTextItems = curve.GetInformationTextItems();

              foreach (GraphTextItem item in curveTextItems)
              {
                textItems.Add(new GraphFileTextItem(){ResultsFile = this[i].ResultsFile, TextItem = item});
              }
            }
          }
        }
      }
      else
      {
        textItems = new List<GraphFileTextItem>();
      }

      return textItems;
    }

    /// <summary>
    /// Gets the information scalar from the texItem...
    /// </summary>
    /// <param name="item">Information text item, obtained by calling GetInformationTextItems().</param>
    /// <returns>Scalar value to be displayed.</returns>
    public Scalar GetInformationScalar(GraphFileTextItem item)
    {
      Scalar scalar = null;
      if (Count > 0)
      {
        for (int i = 0; i < Count; i++)
        {
          // An item with no results file matches the first curve that has one. Null is returned
          // when nothing matches.
          if (this[i].ResultsFile != null && (item.ResultsFile == null || item.ResultsFile == this[i].ResultsFile))
          {
            GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
            if (curve != null)
            {
              scalar = curve.GetInformationScalar(item.TextItem);
              break;
            }
          }
        }
      }

      return scalar;
    }

    #endregion

    #region fasting casting...

    /// <summary>
    /// Gets the type id of this object type.
    /// </summary>
    public short ObjectTypeId
    {
      get
      {
        // This id and Version are handed to the serialization helpers. Changing either changes
        // what is written and what FastRead accepts.
        return 8730;
      }
    }

    /// <summary>
    /// Gets the version number of the object serialization.
    /// </summary>
    public byte Version
    {
      get
      {
        return SerializationVersion;
      }
    }

    /// <summary>
    /// Read this objects fields, as written by <see cref="FastWrite"/>. The log is an aid to assist in cross version object serialization.
    /// returns: True if it has recovered the object, false if not.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="log">The log.</param>
    /// <param name="o">The optional data.</param>
    /// <returns></returns>
    public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
    {
      FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);

      byte version;
      int maxChildDepth;

      // Only the header is read and written; this object serializes no fields of its own.
      bool ok = helper.PreRead(out version, out maxChildDepth);

      if (ok == true)
      {
        helper.PostRead();
      }

      return ok;
    }

    /// <summary>
    /// Writes this object to a binary stream, to be read by <see cref="FastRead"/> . The fact that the object type, and version are written is used to assume that
    /// it is being written to a fast serialization compatible holder such as a folder, or container.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="o">The optional data.</param>
    public virtual void FastWrite(BinaryWriter writer, object o)
    {
      FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(this.ObjectTypeId, this.Version, writer);

      helper.PreWrite();
      helper.PostWrite();
    }

    #endregion
      
    #region events

    /// <summary>
    /// Event handler called when results are added to the collection.
    /// </summary>
    public event EventHandler<ResultsEventArgs> ResultsAdded;

    /// <summary>
    /// Event handler called when results are removing to the collection.
    /// </summary>
    public event EventHandler<ResultsEventArgs> ResultsRemoving;

    /// <summary>
    /// Event handler called when results have been removed from the collection.
    /// </summary>
    public event EventHandler<ResultsEventArgs> ResultsRemoved;

    #endregion

    #region results event handlers

    private void OnResultsAdded(ResultsEventArgs e)
    {
      // The file must be tracked before the counts are recalculated. Counts, the
      // available-variable cache and the display settings are all brought up to date before
      // ResultsAdded fires, so handlers see the new state.
      AddResultsFile(e.ResultsMatrix);

      CalculateCounts();
      ClearAvailableVariables();

      ReplaceCurveDisplaySettings();

      //callback
      EventHandler<ResultsEventArgs> handler = ResultsAdded;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    private bool ReplaceCurveDisplaySettings()
    {
      // Returns true only when the current settings are automatic and the stored defaults are
      // manual. The defaults replace the current settings whenever a store exists, whichever way
      // the flag ends up.
      bool copiedManual = false;

      CurvesDisplaySettings settings = _mainGraph.CurvesSettings as CurvesDisplaySettings;

      if (settings != null)
      {
        CurveSettingsStore store = settings.GetDefaultsSettings() as CurveSettingsStore;

        if (store != null)
        {
          if (store.AutoGenerateStyle == false && settings.AutoGenerateStyle == true)
          {
            //were auto, but will now be manual
            copiedManual = true;
          }

          settings.ReplaceSettingsWithDefaults();
        }
      }

      return copiedManual;
    }

    private void OnResultsRemoving(ResultsEventArgs e)
    {
      EventHandler<ResultsEventArgs> handler = ResultsRemoving;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    private void OnResultsRemoved(ResultsEventArgs e)
    {
      // The file list is updated first, then the counts are recalculated from the remaining
      // curves. Only then is ResultsRemoved raised, carrying whether manual settings were copied.
      UpdateResultsFileListOnRemove(e.ResultsMatrix);

      CalculateCounts();
      ClearAvailableVariables();

      e.ManualSettingsCopied = ReplaceCurveDisplaySettings();

      EventHandler<ResultsEventArgs> handler = ResultsRemoved;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    private void AddResultsFile(IGraphResultsMatrix resultsMatrix)
    {
      Guid resultsMatrixFileId = resultsMatrix.FileId;
      // A matrix with an empty file id is never tracked. Files are matched by Id, so each file is
      // subscribed at most once however many of its zones are added.
      if (resultsMatrixFileId != Guid.Empty)
      {
        bool fileAlreadyExists = false;

        foreach (ResultsFile resultsFile in _resultsFiles)
        {
          if (resultsFile.Id == resultsMatrixFileId)
          {
            fileAlreadyExists = true;
            break;
          }
        }

        if (fileAlreadyExists == false)
        {
          ResultsFile newResultsFile = resultsMatrix.ResultsFile;
          if (newResultsFile != null)
          {
            _resultsFiles.Add(newResultsFile);

            if (newResultsFile.Sample != null && newResultsFile.Sample.Events != null)
            {
              newResultsFile.Sample.ScalarPool.Events.OnChanged += ResultsFileSampleChanged;
            }
          }
        }
      }
    }

    private void UpdateResultsFileListOnRemove(IGraphResultsMatrix resultsMatrix)
    {
      if (resultsMatrix != null)
      {
        Guid resultsMatrixFileId = resultsMatrix.FileId;
        if (resultsMatrixFileId != Guid.Empty)
        {
          bool stillExists = false;

          // This runs after the matrix has left _results, so only the remaining curves are
          // scanned. The handler is detached only when no remaining curve has the same file id.
          foreach (GraphResultsMatrix currentResultsMatrix in _results)
          {
            if (currentResultsMatrix.ResultsFile != null)
            {
              if (currentResultsMatrix.FileId == resultsMatrixFileId)
              {
                stillExists = true;
                break;
              }
            }
          }

          if (stillExists == false)
          {
            ResultsFile oldResultsFile = resultsMatrix.ResultsFile;
            if (_resultsFiles.Contains(oldResultsFile))
            {
              _resultsFiles.Remove(oldResultsFile);
            }

            if (oldResultsFile != null && oldResultsFile.Sample != null && oldResultsFile.Sample.Events != null)
            {
              oldResultsFile.Sample.ScalarPool.Events.OnChanged -= ResultsFileSampleChanged;
            }
          }
        }
      }
      else
      {
        // RemoveAll raises ResultsRemoved once, with a null matrix, so a null here detaches and
        // forgets every tracked file.
        DisconnectResultsFiles();
      }
    }

    void ResultsFileSampleChanged(object sender, MultipleEventArgs e)
    {
      try
      {
        if (_alreadyDisposed == false)
        {
          ScalarPool scalarPool = sender as ScalarPool;

          if (_mainGraph != null && scalarPool != null)
          {
            if (_mainGraph.ParentControl != null)
            {
              if (_mainGraph.ParentControl.InvokeRequired)
              {
                // The sample event may arrive on another thread, so the work is queued onto the
                // parent control's thread with BeginInvoke. It then runs later, which is why
                // OnSampleChanged checks _alreadyDisposed again.
                _mainGraph.ParentControl.BeginInvoke(new SampleChangedDelegate(OnSampleChanged), new object[] { e, scalarPool });
              }
              else
              {
                OnSampleChanged(e, scalarPool);
              }
            }
            else
            {
              System.Diagnostics.Trace.WriteLine("ResultsMatrix_MatrixChanged ParentControl null");
            }
          }
        }
      }
      catch (Exception exception)
      {
        // Failures are logged without a dialog, so an exception here does not propagate back into
        // the sample's event raiser.
        MainAppNotify.NotifyNoDialog(NotificationLevel.ForcedSilentWithLog, (ushort)UsageEvents.GraphCannotRedrawAfterSampleChanged, "Failed to handle the sample changed on the graph", exception, false);
      }
    }

    private delegate void SampleChangedDelegate(MultipleEventArgs e, ScalarPool scalarPool);
    private void OnSampleChanged(MultipleEventArgs e, ScalarPool scalarPool)
    {
      if (_alreadyDisposed == false)
      {
        // Only ScalarChangedEventArgs entries are forwarded, one graph call per changed scalar.
        // Other entries in the batch are ignored.
        for (int i = 0; i < e.Count; i++)
        {
          ScalarChangedEventArgs scalarChangedArgs = e[i] as ScalarChangedEventArgs;
          if (scalarChangedArgs != null)
          {
            _mainGraph.OnSampleChanged(scalarChangedArgs.ScalarId, scalarPool);
          }
        }
      }
    }

    /// <summary>
    /// Gets the scalar Ids of text items on current curves which need to be updated when one of the sample scalars changes.
    /// </summary>
    /// <param name="scalarId">The sample scalar Id that changed.</param>
    /// <param name="scalarPool">The sample scalar pool containing the sample scalars including the one that changed.</param>
    /// <returns>The scalar Ids of text items on current curves which need to be updated when <paramref name="scalarId"/> changes.</returns>
    public List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
    {
      List<Guid> scalarIds = new List<Guid>();

      for (int i = 0; i < Count; i++)
      {
        // Only curves shown in the legend contribute. Ids are not de-duplicated across curves.
        if (this[i].DoDisplayInLegend == true)
        {
          GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
          if (curve != null)
          {
            scalarIds.AddRange(curve.GetGraphTextItemScalarIds(scalarId, scalarPool));
          }
        }
      }

      return scalarIds;
    }

    private void DisconnectResultsFiles()
    {
      if (_resultsFiles != null)
      {
        foreach (ResultsFile resultsFile in _resultsFiles)
        {
          // Every subscription is removed before the list is cleared, so no file keeps raising
          // into this collection.
          if (resultsFile != null && resultsFile.Sample != null && resultsFile.Sample.Events != null)
          {
            resultsFile.Sample.ScalarPool.Events.OnChanged -= ResultsFileSampleChanged;
          }
        }

        _resultsFiles.Clear();
      }
    }

    internal void OnAxisVariablesChanged(bool curveContentChanged)
    {
      for (int i = 0; i < Count; i++)
      {
        GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
        if (curve != null)
        {
          curve.OnAxisVariablesChanged();

          // With changed content, the display settings are replaced once per curve visited.
          if (curveContentChanged)
          {
            ReplaceCurveDisplaySettings();
          }
        }
      }
    }

    internal void OnAxisUnitsOverrideChanged(AxisDefinition axis)
    {
      for (int i = 0; i < Count; i++)
      {
        GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
        if (curve != null)
        {
          curve.OnAxisUnitsOverrideChanged(axis);
        }
      }
    }

    #endregion events
    
    #region available variables

    /// <summary>
    /// Clears the set of available variables.
    /// </summary>
    internal void ClearAvailableVariables()
    {
      // Both caches are rebuilt lazily on the next read of the corresponding property.
      _standardAvailableVariables = null;
      _extendedAvailableVariables = null;
    }

    private VariableDisplayCollection UpdateAvailableVariables(bool extendedList)
    {
      VariableDisplayCollection availableVariables = new VariableDisplayCollection();

      for (int i = 0; i < Count; i++)
      {
        GraphResultsMatrix graphResultMatrix = this[i] as GraphResultsMatrix;

        if (graphResultMatrix != null)
        {
          VariableDisplayCollection matrixAvailableVariables = graphResultMatrix.GetAvailableVariables(extendedList);

          foreach (IVariableDisplay availableVariable in matrixAvailableVariables)
          {
            // The union is built in curve order; a variable already present is not added again.
            if (!availableVariables.Contains(availableVariable))
            {
              availableVariables.Add(availableVariable);
            }
          }
        }
      }

      return availableVariables;
    }

    /// <summary>
    /// Returns all the standard variable that are currently available...
    /// </summary>
    /// <remarks>The returned value is a clone, and will not be changed even if the variable game changes.</remarks>
    public VariableDisplayCollection StandardAvailableVariables
    {
      get
      {
        if (_standardAvailableVariables == null)
        {
          _standardAvailableVariables = UpdateAvailableVariables(false);
        }

        // A clone is returned so callers cannot alter the cached collection.
        return _standardAvailableVariables.Clone();
      }
    }

    /// <summary>
    /// Returns the standard and custom variable that are currently available...
    /// </summary>
    /// <remarks>The returned value is a clone, and will not be changed even if the variable game changes.</remarks>
    public VariableDisplayCollection ExtendedAvailableVariables
    {
      get
      {
        if (_extendedAvailableVariables == null)
        {
          _extendedAvailableVariables = UpdateAvailableVariables(true);
        }

        return _extendedAvailableVariables.Clone();
      }
    }

    /// <summary>
    /// Returns the default variables for the curve.
    /// This is used when given a clear graph to set up a starting curve.
    /// </summary>
    /// <param name="axisIndex">1 based axis index whose variables are required.</param>
    /// <returns>
    /// The default variables between the first curve.
    /// This will be an empty variable display collection if no there are no curves.
    /// </returns>
    public VariableDisplayCollection GetDefaultVariables(int axisIndex)
    {
      if (Count == 0)
      {
        return new VariableDisplayCollection();
      }

      // Defaults come from the first curve only; axisIndex is 1 based.
      return _results[0].GetDefaultVariables(axisIndex);
    }

    /// <summary>
    /// Returns the available legend ids...
    /// </summary>
    /// <returns>A IList containing the legend ids currently available...</returns>
    public List<Guid> GetAvailableLegendIds()
    {
      List<Guid> legends = new List<Guid>();

      for (int i = 0; i < Count; i++)
      {
        GraphResultsMatrix graphResultMatrix = this[i] as GraphResultsMatrix;
        if (graphResultMatrix != null)
        {
          List<Guid> matrixLegends = graphResultMatrix.AvailableLegendIds;

          foreach (Guid legend in matrixLegends)
          {
            if (!legends.Contains(legend))
            {
              legends.Add(legend);
            }
          }
        }
      }

      // With no legend ids from any curve, the file-name legend id is offered so the list is never
      // empty.
      if (legends.Count == 0)
      {
        legends.Add(ScalarIds.GraphLegendFileName);
      }

      return legends;
    }

    #endregion

    /// <summary>
    /// Populate a list of curve selections
    /// </summary>
    /// <param name="includeSpecialCurves">
    /// If true special curves will be included, 
    /// if false special curves will not be included.
    /// </param>
    /// <returns></returns>
    public List<IGraphCurveSelection> GetCurves(bool includeSpecialCurves, GraphCurvesDisplay graphCurvesDisplay)
    {
      List<IGraphCurveSelection> curveSelections = new List<IGraphCurveSelection>();

      if (!_alreadyDisposed)
      {
        var yAxis = _mainGraph.YAxes;
        var xAxis = _mainGraph.XAxes;

        for (int i = 0; i < Count; i++)
        {
          var gmatrix = this[i];
          // One selection per displayed curve, visible X axis whose first variable the curve
          // contains, visible Y axis and Y variable the curve contains. Special curves are
          // included only when asked.
          if (gmatrix.Displayed && ((!gmatrix.IsSpecialCurve) || includeSpecialCurves))
          {
            foreach (IAxis xAxis1 in xAxis)
            {
              AxisDefinition xAxisD = xAxis1 as AxisDefinition;
              if (xAxisD != null && xAxisD.IsVisible)
              {
                var gResultsMatrix = gmatrix as GraphResultsMatrix;
                if (gResultsMatrix != null)
                {
                  var displayedVariableWithOverride = xAxisD.GetDisplayedVariableWithOverride(0);
                  if (displayedVariableWithOverride != null)
                  {
                    if (gResultsMatrix.ContainsVariable(displayedVariableWithOverride.Id))
                    {
                      foreach (IAxis axis in yAxis)
                      {
                        AxisDefinition axisDef = axis as AxisDefinition;
                        if (axisDef != null && axisDef.Visible == true)
                        {
                          //iterate through all the variables in the displayed variables
                          //for the axis
                          for (int j = 0; j < axisDef.DisplayedVariablesCount; j++)
                          {
                            var displayedVariableWithOverride1 = axisDef.GetDisplayedVariableWithOverride(j);
                            if ((gmatrix as GraphResultsMatrix).ContainsVariable(displayedVariableWithOverride1.Id) == true)
                            {
                              // create a temp GraphCurveSelection so can pick up the legend override style
                              GraphCurveSelection tempcurve = new GraphCurveSelection(graphCurvesDisplay);
                              tempcurve.SelectCurve(new GraphCurve(gmatrix, xAxisD, xAxisD.GetDisplayedVariableWithOverride(0), axisDef, displayedVariableWithOverride1), false);
                              curveSelections.Add(tempcurve);
                            }
                          }
                        }//end if
                      }//end for loop
                    }
                  }
                }
              }
            }
          }
        }
      }


      return curveSelections;
    }

    /// <summary>
    /// Clear the cache (for use when choosing settings).
    /// </summary>
    /// <param name="clearRanges">
    /// If true range clearing should be performed, if false range clearing should not be performed
    /// </param>
    public void ClearCache(bool clearRanges)
    {
      for (int i = 0; i < Count; i++)
      {
        GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
        if (curve != null)
        {
          curve.Cache.ClearCache(clearRanges);
        }
      }
    }

    /// <summary>
    /// Clears the cache for the specified axis.
    /// </summary>
    /// <param name="axis">The axis.</param>
    public void ClearCache(AxisDefinition axis)
    {
      for (int i = 0; i < Count; i++)
      {
        GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
        if (curve != null)
        {
          curve.Cache.ClearCache(axis);
        }
      }
    }

    internal void BeforePrint()
    {
      for (int i = 0; i < Count; i++)
      {
        GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
        if (curve != null)
        {
          curve.Cache.BeforePrint();
        }
      }
    }

    internal void AfterPrint()
    {
      for (int i = 0; i < Count; i++)
      {
        GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
        if (curve != null)
        {
          curve.Cache.AfterPrint();
        }
      }
    }

    internal void OffsetCachedPositions(IAxis axis, double offset)
    {
      for (int i = 0; i < Count; i++)
      {
        GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
        if (curve != null)
        {
          curve.Cache.OffsetCachedPositions(axis, offset);
        }
      }
    }

    #region results management

    /// <summary>
    /// Suspends updating of the available variables.
    /// </summary>
    public void SuspendUpdateAvailableVariables()
    {
      PreventAvailableVariablesUpdate = true;
    }

    /// <summary>
    /// Resumes updating of the available variables.
    /// </summary>
    /// <param name="addedZones">List of ZoneTemplates added while updating suspended.</param>
    /// <param name="anyRemoved">True if any zones removed while updating suspended.</param>
    public void ResumeUpdateAvailableVariables(List<Guid> addedZones, bool anyRemoved)
    {
      // Clearing happens only when a suspend is pending, so Resume without Suspend does nothing.
      if (PreventAvailableVariablesUpdate)
      {
        PreventAvailableVariablesUpdate = false;
        ClearAvailableVariables();
      }
    }

    #endregion results management
    #region LockResults
    /// <summary>
    /// Lock the results matrices used by this graph
    /// </summary>
    /// <param name="graphLock"></param>
    /// <returns></returns>
    public bool LockResults(GraphLock graphLock)
    {
      bool locked = true;
      // All or nothing: the first matrix that cannot be locked releases everything graphLock holds
      // and returns false. Curves without an active matrix are skipped, and an empty collection
      // returns true.
      for (int i = 0; i < Count; i++)
      {
        GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
        if (curve != null)
        {
          ResultsMatrix rm = curve.ActiveResultsMatrix;
          if (rm != null)
          {
            if (!graphLock.LockResultsMatrix(rm))
            {
              graphLock.Unlock();
              locked = false;
              break;
            }
          }
        }
      }

      return locked;
    }
    /// <summary>
    /// Lock the results matrices used by this graph
    /// </summary>
    /// <param name="graphLock"></param>
    /// <param name="milliseconds"></param>
    /// <returns></returns>
    public bool LockResults(GraphLock graphLock, int milliseconds)
    {
      bool locked = true;
      for (int i = 0; i < Count; i++)
      {
        GraphResultsMatrix curve = this[i] as GraphResultsMatrix;
        if (curve != null)
        {
          ResultsMatrix rm = curve.ActiveResultsMatrix;
          if (rm != null)
          {
            // Each matrix gets the full timeout, so three matrices at 500 can together wait up to
            // 1500 milliseconds.
            if (!graphLock.LockResultsMatrix(rm, milliseconds))
            {
              graphLock.Unlock();
              locked = false;
              break;
            }
          }
        }
      }

      return locked;
    }

    #endregion
  }
}
