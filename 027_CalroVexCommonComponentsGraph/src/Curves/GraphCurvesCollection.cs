namespace CalroVex.CommonComponents.Graph.Curves
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.General.RichText;
    using CalroVex.CommonComponents.Graph.Axis;
    using CalroVex.CommonComponents.Graph.Interfaces;
    using CalroVex.CommonComponents.Graph.Legend;
    using CalroVex.CommonComponents.Graph.Symbols;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Utils;

    using Resources = CalroVex.CommonComponents.Graph.Properties.Resources;

    /// <summary>
    /// Collection of curves - all curves to be plotted
    /// </summary>
    public class GraphCurvesCollection : IGraphCurvesCollection,
        IEnumerable<IGraphResultsMatrix>,
        System.IDisposable,
        ILegendSupport,
        CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable,
        CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable,
        IVersionable
    {
        /// <summary>
        /// The <see cref="ResultsZone"/> that contains a result value collection and 
        /// x-axis value collection.
        /// </summary>
        private readonly GraphResultsMatrixCollection _results;

        /// <summary>
        /// The _main graph.
        /// </summary>
        private MainGraph _mainGraph;

        /// <summary>
        /// The _standard available variables.
        /// </summary>
        private VariableDisplayCollection _standardAvailableVariables;

        /// <summary>
        /// The _extended available variables.
        /// </summary>
        private VariableDisplayCollection _extendedAvailableVariables;

        /// <summary>
        /// The _already disposed.
        /// </summary>
        private bool _alreadyDisposed;

        /// <summary>
        /// Zone ids to not turn grey - each of these zones will have all of their curves turned non-grey.
        /// </summary>
        private List<System.Guid> _nonGreyCurveZoneIds;

        /// <summary>
        /// Zone ids for zones to make half grey.
        /// </summary>
        private List<System.Guid> _halfGreyCurveZoneIds;

        /// <summary>
        /// Variable ids for zones to make half grey.
        /// </summary>
        private List<System.Guid> _halfGreyVariableIds;

        /// <summary>
        /// The variable indexes to make half grey.
        /// </summary>
        private int[] _halfGreyPointRange;

        /// <summary>
        /// The collection of all files for the plot, excluding special curves.
        /// </summary>
        private List<IResultsFile> _standardFiles;

        /// <summary>
        /// The indexes for the files.
        /// </summary>
        private List<int> _matrixIndexes;

        /// <summary>
        /// The serialization version.
        /// </summary>
        private const int SerializationVersion = 1;

        /// <summary>
        /// The collection of results files.
        /// </summary>
        private readonly List<IResultsFile> _resultsFiles = new List<IResultsFile>();

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphCurvesCollection"/> class.
        /// </summary>
        /// <param name="mainGraph">The main graph.</param>
        public GraphCurvesCollection(MainGraph mainGraph)
        {
            // A null graph is rejected here, because the results collection and every later member
            // depend on it.
            CheckParameter.ForNull(mainGraph, "main graph");
            this._mainGraph = mainGraph;
            this._results = new GraphResultsMatrixCollection(mainGraph);
            this._standardFiles = new List<IResultsFile>();
            this._matrixIndexes = new List<int>();
        }

        #endregion // Constructor

        #region Events

        /// <summary>
        /// Occurs when a curve is moved.
        /// </summary>
        public event System.EventHandler<CurveEventArgs> CurveMoved;

        #endregion // Events

        #region Properties

        /// <summary>
        /// Gets a value indicating whether or not any of the curves are displayed
        /// </summary>
        public bool AnyCurvesDisplayed
        {
            get
            {
                bool b = false;
                for (int n = 0; n < this.Count; n++)
                {
                    if (this[n].Displayed)
                    {
                        b = true;
                        break;
                    }
                }

                return b;
            }
        }

        /// <summary>
        /// Gets the number of standard files displayed.
        /// </summary>
        public int StandardFileCount { get; private set; }

        /// <summary>
        /// Gets the number of standard zones displayed (excluding special curves).
        /// </summary>
        public int StandardZoneCount { get; private set; }

        /// <summary>
        /// Gets the maximum number of zones per file.
        /// </summary>
        public int MaxZoneCount { get; private set; }

        /// <summary>
        /// Gets the number of special curves displayed.
        /// </summary>
        public int SpecialCurveCount { get; private set; }

        /// <summary>
        /// Gets the number of curves.
        /// </summary>
        public int Count
        {
            get { return this._results.Count; }
        }

        /// <summary>
        /// Gets the number of legend items that should appear on the legend.
        /// </summary>
        public int LegendItemCount
        {
            get
            {
                int n = 0;

                // After disposal the main graph is no longer available, so the count is 0.
                if (!this._alreadyDisposed)
                {
                    var settings = this._mainGraph.CurvesSettings;

                    for (int i = 0; i < this.Count; i++)
                    {
                        // With automatic style each legend curve counts once. Otherwise it counts
                        // once for every displayed y axis variable it contains, across all y axes.
                        // Example: two y axes showing 2 and 1 variables that the curve all
                        // contains give 3.
                        if (this[i].DoDisplayInLegend)
                        {
                            if (settings.AutoGenerateStyle)
                            {
                                n++;
                            }
                            else
                            {
                                foreach (IAxis yAxis in this._mainGraph.YAxes)
                                {
                                    for (int v = 0; v < yAxis.DisplayedVariablesCount; v++)
                                    {
                                        if (this[i].ContainsVariable(yAxis.DisplayedVariables[v].Id))
                                        {
                                            n++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return n;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether prevent available variables update.
        /// </summary>
        private bool PreventAvailableVariablesUpdate { get; set; }

        #endregion

        #region this

        /// <summary>
        /// this to get ResultsZone at the specified index
        /// </summary>
        public IGraphResultsMatrix this[int index]
        {
            get
            {
                return this._results[index];
            }
        }

        #endregion

        #region Capabilities to know if the results are vibranal or thermal

        /// <summary>
        /// Gets a value indicating whether the curve collection is thermal or not, based on the first zone (or first file).
        /// </summary>
        public bool IsThermal
        {
            get
            {
                // The first curve decides, through its zone's file. If the collection is empty or
                // that curve has no zone or file, the first registered results file decides. The
                // result is false when neither source exists.
                bool thermal = false;
                bool found = false;
                if (this._results.Count > 0)
                {
                    var zone = this._results[0].Zone;
                    if (zone != null)
                    {
                        var file = zone.File;
                        if (file != null)
                        {
                            thermal = file.IsThermalResultsZone(zone);
                            found = true;
                        }
                    }
                }

                if (!found)
                {
                    if (this._resultsFiles.Count > 0)
                    {
                        var file = this._resultsFiles[0];
                        if (file != null)
                        {
                            thermal = file.IsThermalResultsFile;
                        }
                    }
                }

                return thermal;
            }
        }

        #endregion

        #region Support for Special Curves

        /// <summary>
        /// Gets or sets the collection of zone IDs which are not to be diaplyed is grey.
        /// </summary>
        public List<System.Guid> NonGreyCurveZoneIds
        {
            get
            {
                return this._nonGreyCurveZoneIds;
            }

            set
            {
                // Unlike HalfGreyPointRange, this setter and the two that follow always regenerate
                // the curves bitmap and invalidate the graph, even when the same list is assigned
                // again.
                this._nonGreyCurveZoneIds = value;
                this._mainGraph.ForceRegenerateCurvesBitmap();
                this._mainGraph.Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.Yes);
            }
        }

        /// <summary>
        /// Gets or sets the collection of zone IDs for zones to half-grey out.
        /// </summary>
        public List<System.Guid> HalfGreyCurveZoneIds
        {
            get
            {
                return this._halfGreyCurveZoneIds;
            }

            set
            {
                this._halfGreyCurveZoneIds = value;
                this._mainGraph.ForceRegenerateCurvesBitmap();
                this._mainGraph.Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.Yes);
            }
        }

        /// <summary>
        /// Gets or sets the collection of variable IDs for zomes to half-grey out.
        /// </summary>
        public List<System.Guid> HalfGreyVariableIds
        {
            get
            {
                return this._halfGreyVariableIds;
            }

            set
            {
                this._halfGreyVariableIds = value;
                this._mainGraph.ForceRegenerateCurvesBitmap();
                this._mainGraph.Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.Yes);
            }
        }

        /// <summary>
        /// Gets or sets the collection of variable indexes of the points to half-grey out.
        /// </summary>
        public int[] HalfGreyPointRange
        {
            get
            {
                return this._halfGreyPointRange;
            }

            set
            {
                // Works out whether the range really changed before the field is overwritten,
                // because the redraw below only happens when it did. Same length with every old
                // index present in the new array counts as unchanged, so [1, 2, 3] replaced by [3,
                // 2, 1] does not redraw. Null to null is unchanged, and null to non-null or the
                // reverse is a change.
                var diff = false;
                if (this._halfGreyPointRange != null)
                {
                    if (value != null)
                    {
                        if (this._halfGreyPointRange.Length == value.Length)
                        {
                            if (this._halfGreyPointRange.Any(pointIndex => !value.Contains(pointIndex)))
                            {
                                diff = true;
                            }
                        }
                        else
                        {
                            diff = true;
                        }
                    }
                    else
                    {
                        diff = true;
                    }
                }
                else
                {
                    diff = value != null;
                }

                this._halfGreyPointRange = value;
                if (diff)
                {
                    this._mainGraph.ForceRegenerateCurvesBitmap();
                    this._mainGraph.Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.Yes);
                }
            }
        }

        #endregion // Support for Special Curves

        #region BiDirectional references

        /// <summary>
        /// Add a curve target to this curve
        /// </summary>
        /// <param name="resultsMatrix">The results matrix.</param>
        /// <param name="selectionType">Type of curve selection: points, to show points markers; line, to show lines connecting the points.</param>
        /// <param name="moveType">Type of curve movement.</param>
        /// <param name="plottingDataSource">The calling field that the results came from (if it is required).</param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public int Add(ResultsMatrix resultsMatrix, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None, IPlottingDataSource plottingDataSource = null)
        {
            // The new curve gets no special curve name (empty string), which is what marks it as
            // standard.
            CheckParameter.ForNull(this._results, "The results must not be null");
            var index = this._results.Add(resultsMatrix, selectionType, moveType, string.Empty, plottingDataSource);
            this.OnResultsAdded(new ResultsEventArgs(this._results[index]));
            return index;
        }

        /// <summary>
        /// Add a curve target to this curve
        /// </summary>
        /// <param name="resultsMatrix">The results matrix (should match the y matrix or the combiner results).</param>
        /// <param name="selectionType">Type of the selection.</param>
        /// <param name="moveType">Type of the move.</param>
        /// <returns>The index.</returns>
        public int Add(IGraphResultsMatrix resultsMatrix, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None)
        {
            CheckParameter.ForNull(this._results, "The results must not be null");
            var index = this._results.Add(resultsMatrix.OriginalResultsMatrix, selectionType, moveType, string.Empty);
            this.OnResultsAdded(new ResultsEventArgs(this._results[index]));
            return index;
        }

        /// <summary>
        /// Add a results file.
        /// </summary>
        /// <param name="resultsFile">The results file.</param>
        /// <param name="selectionType">The selection type.</param>
        /// <param name="moveType">The move type.</param>
        public void Add(IResultsFile resultsFile, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None)
        {
            CheckParameter.ForNull(this._results, "The results must not be null");
            if (resultsFile != null)
            {
                // A null file is ignored. Each zone becomes its own curve and raises its own added
                // event, so counts and settings are rebuilt once for every zone.
                for (int i = 0; i < resultsFile.Count; i++)
                {
                    var zone = resultsFile[i];
                    var index = this._results.Add(zone.Matrix, selectionType, moveType, string.Empty, null);
                    this.OnResultsAdded(new ResultsEventArgs(this._results[index]));
                }
            }
        }

        /// <summary>
        /// Add a special curve.
        /// </summary>
        /// <param name="resultsMatrix">The results matrix.</param>
        /// <param name="specialCurveName">The special curve name.</param>
        /// <param name="selectionType">The selection type.</param>
        /// <param name="moveType">The move type.</param>
        /// <param name="restrictVariableIds">The restrict variable ids.</param>
        /// <returns>The index.</returns>
        public int AddSpecialCurve(ResultsMatrix resultsMatrix, string specialCurveName, GraphCurveSelectionType selectionType, GraphCurveMoveType moveType = GraphCurveMoveType.None, List<System.Guid> restrictVariableIds = null)
        {
            if (!this._alreadyDisposed)
            {
                CheckParameter.ForNull(this._results, "The results must not be null");
                CheckParameter.ForNullOrEmpty(specialCurveName, "specialCurveName");

                // The name must be one of the special curves defined in the curve settings.
                // Otherwise an ArgumentException is thrown and nothing is added.
                if (!this._mainGraph.CurvesSettings.SpecialCurves.Contains(specialCurveName))
                {
                    throw new System.ArgumentException(string.Format(Resources.CurveFailure, "The special curve name has not been defined in the special curve settings."), specialCurveName);
                }

                var index = this._results.Add(resultsMatrix, selectionType, moveType, specialCurveName, null);

                // The restriction is set before the added event, so handlers and the recount
                // already see it. Null leaves the curve unrestricted by this call.
                this._results[index].RestrictVariableIds = restrictVariableIds;
                this.OnResultsAdded(new ResultsEventArgs(this._results[index]));
                return index;
            }

            // After disposal nothing is added and -1 is returned, so callers must not use the
            // result as an index.
            return -1;
        }

        /// <summary>
        /// Add a curve target to this curve
        /// </summary>
        /// <param name="resultsMatrix">The results matrix.</param>
        /// <param name="specialCurveName">Name of the special curve.</param>
        /// <param name="selectionType">Type of the selection.</param>
        /// <returns>
        /// The index of the curve added to the list
        /// </returns>
        public int AddSpecialCurve(IGraphResultsMatrix resultsMatrix, string specialCurveName, GraphCurveSelectionType selectionType)
        {
            return this.AddSpecialCurve(resultsMatrix, specialCurveName, selectionType, GraphCurveMoveType.None);
        }

        /// <summary>
        /// Add a corresponding results matrix to the graph.
        /// </summary>
        /// <param name="resultsMatrix">The corresponding results matrix (should match the y matrix or the combiner results).</param>
        /// <param name="specialCurveName">Name of the special curve to be plotted from the list of special curves.</param>
        /// <param name="selectionType">Determine if markers ('points') or lines are displayed.</param>
        /// <param name="moveType">Indicates the way a curve is displayed.</param>
        /// <returns>The index of the curve added to the list.</returns>
        public int AddSpecialCurve(IGraphResultsMatrix resultsMatrix, string specialCurveName, GraphCurveSelectionType selectionType, GraphCurveMoveType moveType)
        {
            // Special curves are always stored from the original results matrix, not from the
            // graph wrapper passed in.
            return this.AddSpecialCurve(resultsMatrix.OriginalResultsMatrix, specialCurveName, selectionType, moveType);
        }

        /// <summary>
        /// Remove a curve target from this curve.
        /// </summary>
        /// <param name="resultsMatrix">The results matrix to be removed.</param>
        public void Remove(ResultsMatrix resultsMatrix)
        {
            CheckParameter.ForNull(this._results, "results");

            if (this._results.Contains(resultsMatrix))
            {
                // The wrapper is looked up before removal so both events carry the same object,
                // including the removed event after it has left the collection.
                var gr = this._results.Find(resultsMatrix);
                this.OnResultsRemoving(new ResultsEventArgs(gr));
                this._results.Remove(resultsMatrix);
                this.OnResultsRemoved(new ResultsEventArgs(gr));
            }
        }

        /// <summary>
        /// Remove the zones within the results file file.
        /// </summary>
        /// <param name="resultsFile">The results file file.</param>
        public void Remove(IResultsFile resultsFile)
        {
            CheckParameter.ForNull(this._results, "results");

            if (resultsFile != null)
            {
                for (int i = 0; i < resultsFile.Count; i++)
                {
                    var zone = resultsFile[i];
                    if (this._results.Contains(zone.Matrix))
                    {
                        var gr = this._results.Find(zone.Matrix);
                        this.OnResultsRemoving(new ResultsEventArgs(gr));
                        this._results.Remove(zone.Matrix);
                        this.OnResultsRemoved(new ResultsEventArgs(gr));
                    }
                }
            }
        }

        /// <summary>
        /// Removes all the zones.
        /// </summary>
        public void RemoveAll()
        {
            CheckParameter.ForNull(this._results, "results");
            if (this.Count > 0)
            {
                while (this.Count > 0)
                {
                    // The removing event is raised once for every curve, each time for the one at
                    // index 0, before it is taken out.
                    this.OnResultsRemoving(new ResultsEventArgs(this[0]));
                    this._results.RemoveAt(0);
                }

                // Only one removed event is raised for the whole batch, and its matrix is null.
                // UpdateResultsFileListOnRemove treats null as "all", so every file is
                // unsubscribed and dropped.
                this.OnResultsRemoved(new ResultsEventArgs(null));
            }
        }

        /// <summary>
        /// Determines whether the results matrix has already been added
        /// </summary>
        /// <param name="resultsMatrix">The results matrix.</param>
        /// <returns>
        /// True if curves contains the specified results matrix
        /// </returns>
        public bool Contains(ResultsMatrix resultsMatrix)
        {
            CheckParameter.ForNull(this._results, "results");

            return this._results.Contains(resultsMatrix);
        }

        /// <summary>
        /// Determines the index of a specific <see cref="ResultsMatrix"/> object.
        /// </summary>
        /// <param name="resultsMatrix">The results matrix.</param>
        /// <returns>
        /// The index of the ResultsMatrix object
        /// </returns>
        public int IndexOf(ResultsMatrix resultsMatrix)
        {
            CheckParameter.ForNull(this._results, "results");

            return this._results.IndexOf(resultsMatrix);
        }

        /// <summary>
        /// Find the matrix file given the results matrix.
        /// </summary>
        /// <param name="resultsMatrix">The results matrix.</param>
        /// <returns>The results matrix.</returns>
        public IGraphResultsMatrix Find(ResultsMatrix resultsMatrix)
        {
            CheckParameter.ForNull(this._results, "results");

            return this._results.Find(resultsMatrix);
        }

        /// <summary>
        /// Find the results matrix given the ID.
        /// </summary>
        /// <param name="resultsMatrixId">The results matrix id.</param>
        /// <returns>The results matrix.</returns>
        public IGraphResultsMatrix Find(System.Guid resultsMatrixId)
        {
            CheckParameter.ForNull(this._results, "results");

            return this._results.Find(resultsMatrixId);
        }

        /// <summary>
        /// Called when inserted variables.
        /// </summary>
        public void OnInsertedVariables()
        {
            this.ClearAvailableVariables();
        }

        /// <summary>
        /// The on removed variables.
        /// </summary>
        public void OnRemovedVariables()
        {
            this.ClearAvailableVariables();
        }

        /// <summary>
        /// Gets the file index.
        /// </summary>
        /// <param name="graphResultsMatrix">The graph results matrix.</param>
        /// <returns>The file index.</returns>
        public int GetFileIndex(IGraphResultsMatrix graphResultsMatrix)
        {
            // Only files that own at least one displayed standard curve are in _standardFiles. A
            // curve whose file holds only special or hidden curves, or that has no file, gets -1.
            return this._standardFiles.IndexOf(graphResultsMatrix.ResultsFile);
        }

        /// <summary>
        /// Gets the results matrix index.
        /// </summary>
        /// <param name="graphResultsMatrix">The graph results matrix.</param>
        /// <returns>The results matrix index.</returns>
        public int GetResultsMatrixIndex(IGraphResultsMatrix graphResultsMatrix)
        {
            var index = -1;
            var i = this._results.IndexOf(graphResultsMatrix as GraphResultsMatrix);
            if (i >= 0)
            {
                // _matrixIndexes is rebuilt by CalculateCounts after every add and remove, so it
                // has the same length as _results and i is a valid index. The result is -1 for a
                // hidden curve or a special curve, and -1 when the matrix is not in the collection
                // or is not a GraphResultsMatrix.
                index = this._matrixIndexes[i];
            }

            return index;
        }

        #endregion

        #region Interfaces

        #region Implements IEnumerable<IGraphResultsMatrix>
        /// <summary>
        /// The get enumerator.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator{T}"/>.
        /// </returns>
        public IEnumerator<IGraphResultsMatrix> GetEnumerator()
        {
            return new GraphResultsMatrixEnumerator(this._results);
        }
        #endregion

        #region Implements IDisposable

        /// <summary>
        /// Release any resources which are not managed
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Get the legend items.
        /// </summary>
        /// <param name="automaticTextIds">The automatic text IDs.</param>
        /// <param name="legendEntryType">One type for all lines in the file or one type per ZONE</param>
        /// <param name="imageContents">The legend image contents.</param>
        /// <param name="defaultColor">The default color to use for legend items, based on user preferences.</param>
        /// <param name="font">The graph font.</param>
        /// <param name="maxDisplayedLegendItems">The maximum number of legend items to display on the legend.</param>
        /// <returns>
        /// The legend item collection.
        /// </returns>
        public LegendItemCollection GetLegendItems(List<System.Guid> automaticTextIds, LegendEntryType legendEntryType, LegendImageContents imageContents, System.Drawing.Color defaultColor, System.Drawing.Font font, int maxDisplayedLegendItems)
        {
            var items = new LegendItemCollection();
            
            if (!this._alreadyDisposed)
            {
                // filled based on legend entry type.
                var curveItems = new List<IGraphResultsMatrix>();

                // The requested maximum is clamped before use, so the cap never comes straight
                // from the caller's value.
                int maxItems = GraphOptions.ClampMaxDisplayedLegendItems(maxDisplayedLegendItems);
                var addCap = new LegendItemAddCap(items, maxItems);

                // A curve produces entries once for every visible x axis whose first displayed
                // variable (with override) it contains. A curve that matches two x axes can
                // therefore add entries twice in EveryCurve mode. In the per-file and per-zone
                // modes, curveItems removes the repeat.
                for (int n = 0; n < this.Count; n++)
                {
                    if (this[n].DoDisplayInLegend)
                    {
                        foreach (IAxis xAxis in this._mainGraph.XAxes)
                        {
                            AxisDefinition axis = xAxis as AxisDefinition;
                            if (axis != null && axis.IsVisible)
                            {
                                var v = axis.GetDisplayedVariableWithOverride(0);
                                if (v != null)
                                {
                                    if (this[n].ContainsVariable(v.Id))
                                    {
                                        // Special curves always get one entry per curve, whatever
                                        // legendEntryType says. They are also added to curveItems,
                                        // so the per-file and per-zone checks treat them as
                                        // already seen.
                                        if (this[n].IsSpecialCurve)
                                        {
                                            this.AddLegendItemEachCurve(automaticTextIds, imageContents, font, addCap, n, axis);
                                            curveItems.Add(this[n]);
                                        }
                                        else
                                        {
                                            switch (legendEntryType)
                                            {
                                                case LegendEntryType.OnePerFile:
                                                    this.AddLegendItemOnePerFile(automaticTextIds, imageContents, addCap, curveItems, n, axis);
                                                    break;
                                                case LegendEntryType.OnePerZone:
                                                    this.AddLegendItemOnePerZone(automaticTextIds, imageContents, addCap, curveItems, n, axis);
                                                    break;
                                                case LegendEntryType.EveryCurve:
                                                    this.AddLegendItemEachCurve(automaticTextIds, imageContents, font, addCap, n, axis);
                                                    curveItems.Add(this[n]);
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
                // LegendItemAddCap has already disposed every item past the cap and counted it.
                // Here one note line is appended after the capped items, so the returned
                // collection can hold maxItems + 1 entries. Example: a cap of 10 with 13
                // candidates gives 10 items plus a note for 3. A count of exactly 1 uses the
                // singular format.
                if (addCap.OverflowCount > 0)
                {
                    int cap = addCap.OverflowCount;
                    string format = (cap == 1) ? Resources.LegendOverflowOneFormat : Resources.LegendOverflowMoreFormat;
                    var overflow = string.Format(System.Globalization.CultureInfo.CurrentCulture, format, cap);

                    items.Add(new LegendItem(GraphSymbol.None, GraphSymbol.None, overflow, LineSettings.NoLine, defaultColor));
                }
            }

            return items;
        }

        /// <summary>
        /// Add one per file legend items.
        /// </summary>
        /// <param name="automaticTextIds">The automatic text IDs.</param>
        /// <param name="imageContents">The image contents.</param>
        /// <param name="legendAddCap">The legend add cap.</param>
        /// <param name="curveItems">The curve items.</param>
        /// <param name="index">Index of the curve.</param>
        /// <param name="xAxis">The x axis.</param>
        private void AddLegendItemOnePerFile(List<System.Guid> automaticTextIds, LegendImageContents imageContents, LegendItemAddCap legendAddCap, List<IGraphResultsMatrix> curveItems, int index, AxisDefinition xAxis)
        {
            bool found = false;

            System.Guid fileId = System.Guid.Empty;
            if (this[index].ResultsFile != null)
            {
                fileId = this[index].ResultsFile.Id;
                // A file is seen once any earlier entry in curveItems has the same file Id, and
                // that includes special curves from that file. A curve without a file keeps fileId
                // Empty and found false, so each such curve gets its own entry.
                for (int j = 0; j < curveItems.Count && !found; j++)
                {
                    if (curveItems[j].ResultsFile != null)
                    {
                        if (curveItems[j].ResultsFile.Id == fileId)
                        {
                            found = true;
                        }
                    }
                }
            }

            if (!found)
            {
                LegendItem li;
                if (this._mainGraph.CurvesSettings.AutoGenerateStyle)
                {
                    li = this.GenerateFileOrZoneLegendItemAuto(
                        this._mainGraph.CurvesSettings.AutomaticFileSelection, 
                        automaticTextIds, 
                        imageContents, 
                        index, 
                        xAxis, 
                        fileId);
                }
                else
                {
                    li = this.GenerateFileOrZoneLegendItemManual(automaticTextIds, index, fileId, true);
                }

                if (li != null)
                {
                    li.ItemHandler = new FileLegendItemHandler(this[index], this._mainGraph);
                    legendAddCap.Add(li);
                }

                // The curve is recorded even when no legend item could be made, so later curves of
                // the same file do not retry and the file never gets an entry.
                curveItems.Add(this[index]);
            }
        }

        /// <summary>
        /// Generate a legend item quickly by using the first display settings we find.
        /// </summary>
        /// <param name="styleSetting">Indicates if we should prioritize color or symbol.</param>
        /// <param name="automaticTextIds">The IDs of automatic text.</param>
        /// <param name="imageContents">The requested legend image contents.</param>
        /// <param name="index">Index into this collection of the curve.</param>
        /// <param name="xAxis">The axis to use to get the display settings.</param>
        /// <param name="fileOrZoneId">The file or zone id.</param>
        /// <returns>A legend item.</returns>
        private LegendItem GenerateFileOrZoneLegendItemAuto(CurveStyleSettings styleSetting, List<System.Guid> automaticTextIds, LegendImageContents imageContents, int index, AxisDefinition xAxis, System.Guid fileOrZoneId)
        {
            var displaySettings = this.FindFirstDisplaySettings(imageContents, index, xAxis);

            LegendItem legendItem = null;
            if (displaySettings != null)
            {
                int symbol = -1;
                int symbolExtra = -1;

                var line = displaySettings.LineSettings;

                var color = System.Drawing.Color.Black;
                // Only the one style aspect chosen by styleSetting is taken from the display
                // settings. Color stays black unless the choice is Color. A symbol is used only
                // when both the choice and imageContents allow it, and otherwise it stays -1. The
                // line always comes from the display settings.
                switch (styleSetting)
                {
                    case CurveStyleSettings.Color:
                        color = displaySettings.Color;
                        break;

                    case CurveStyleSettings.Symbol:
                        if ((imageContents & LegendImageContents.Symbol) != 0)
                        {
                            symbol = displaySettings.SymbolId;
                        }

                        break;

                    case CurveStyleSettings.ExtraSymbol:
                        if ((imageContents & LegendImageContents.ExtraSymbol) != 0)
                        {
                            symbolExtra = displaySettings.ExtraSymbolId;
                        }

                        break;
                }

                // The text is cleaned of non-rich-text characters and then trimmed, so an empty
                // result gives an item with empty text rather than null.
                string text = this[index].GetLegendText(automaticTextIds, fileOrZoneId);
                text = RichTextHandler.FixNonRichText(text);
                text = text.Trim();
                legendItem = new LegendItem(
                    GraphSymbol.GetGraphSymbol(symbol, color, displaySettings.SettingsManager),
                    GraphSymbol.GetGraphSymbol(symbolExtra, color, displaySettings.SettingsManager),
                    text,
                    line,
                    color);
            }

            return legendItem;
        }

        /// <summary>
        /// Finds the first display settings that matches the criteria.
        /// </summary>
        /// <param name="imageContents">The image contents.</param>
        /// <param name="index">The index.</param>
        /// <param name="xAxis">The x axis.</param>
        /// <returns>The display settings, or null.</returns>
        private GraphCurveDisplaySettings FindFirstDisplaySettings(LegendImageContents imageContents, int index, AxisDefinition xAxis)
        {
            GraphCurveDisplaySettings displaySettings = null;

            // try from the different y axes, up to 4, to find the settings.
            for (var i = 0; i < 4; i++)
            {
                // Tries y axes 0 to 3 in order, always with variable index 0, and the first cached
                // settings that are not null win. If all four return null, no legend item is made.
                displaySettings = this._mainGraph.GetCachedCurveDisplaySettings(xAxis, this._mainGraph.GetYAxis(i), 0, this[index], imageContents);
                if (displaySettings != null)
                {
                    break;
                }
            }

            return displaySettings;
        }

        /// <summary>
        /// The add legend item one legend per zone.
        /// </summary>
        /// <param name="automaticTextIds">The legend text replacement ids.</param>
        /// <param name="imageContents">The image contents.</param>
        /// <param name="legendAddCap">The legend add cap.</param>
        /// <param name="curveItems">The curve items.</param>
        /// <param name="index">The index.</param>
        /// <param name="xAxis">The x axis.</param>
        private void AddLegendItemOnePerZone(List<System.Guid> automaticTextIds, LegendImageContents imageContents, LegendItemAddCap legendAddCap, List<IGraphResultsMatrix> curveItems, int index, AxisDefinition xAxis)
        {
            bool found = false;

            var curveZoneId = this[index].ZoneId;
            // Zone entries are matched only on ZoneId, and curveItems also holds the curves
            // recorded by the other legend modes in the same pass.
            for (int j = 0; j < curveItems.Count && !found; j++)
            {
                if (curveItems[j].ZoneId == curveZoneId)
                {
                    found = true;
                }
            }

            if (!found)
            {
                LegendItem li;
                if (this._mainGraph.CurvesSettings.AutoGenerateStyle)
                {
                    li = this.GenerateFileOrZoneLegendItemAuto(
                        this._mainGraph.CurvesSettings.AutomaticZoneSelection,
                        automaticTextIds, 
                        imageContents, 
                        index, 
                        xAxis, 
                        curveZoneId);
                }
                else
                {
                    li = this.GenerateFileOrZoneLegendItemManual(automaticTextIds, index, curveZoneId, false);
                }

                if (li != null)
                {
                    // Per-zone items get a zone handler and per-file items get a file handler, so
                    // a click on the legend acts on the whole zone or the whole file.
                    li.ItemHandler = new ZoneLegendItemHandler(this[index], this._mainGraph);

                    legendAddCap.Add(li);
                }

                curveItems.Add(this[index]);
            }
        }

        /// <summary>
        /// Generate a legend item by averaging all of the settings for all curves on the file or zone
        /// </summary>
        /// <param name="automaticTextIds">The IDs of automatic text.</param>
        /// <param name="index">Index into this collection of the curve.</param>
        /// <param name="fileOrZoneId">The file or the zone ID.</param>
        /// <param name="isFile">True to use the file ID, false to use the zone ID.</param>
        /// <returns>A legend item.</returns>
        private LegendItem GenerateFileOrZoneLegendItemManual(List<System.Guid> automaticTextIds, int index, System.Guid fileOrZoneId, bool isFile)
        {
            // Each of color, line, symbol and extra symbol is taken only when its "in use" flag is
            // set. Each keeps its default (black, NoLine, None) when the flag is off or when the
            // curves of the file or zone disagree.
            var color = System.Drawing.Color.Black;
            var line = LineSettings.NoLine;

            GraphSymbol symbol = GraphSymbol.None;
            GraphSymbol symbolExtra = GraphSymbol.None;

            var settings = this._mainGraph.CurvesSettings as CurvesDisplaySettings;
            if (settings != null)
            {
                if (settings.IsColorInUse)
                {
                    color = this.GetColorForManualFileOrZone(fileOrZoneId, isFile);
                }

                if (settings.IsLineStyleInUse)
                {
                    line = this.GetLineStyleForManualFileOrZone(fileOrZoneId, isFile);
                }

                if (settings.IsSymbolInUse)
                {
                    symbol = this.GetSymbolForManualFileOrZone(fileOrZoneId, isFile, color);
                }

                if (settings.IsExtraSymbolInUse)
                {
                    symbolExtra = this.GetExtraSymbolForManualFileOrZone(fileOrZoneId, isFile, color);
                }

                // A legend entry that shows a symbol but has no agreed line style gets a thin
                // solid line instead of no line.
                if (symbol.IsDefinedSymbol() || symbolExtra.IsDefinedSymbol())
                {
                    if (line == LineSettings.NoLine)
                    {
                        line = LineSettings.ThinSolid;
                    }
                }
            }

            string text = this[index].GetLegendText(automaticTextIds, fileOrZoneId);
            text = RichTextHandler.FixNonRichText(text);
            text = text.Trim();

            return new LegendItem(symbol, symbolExtra, text, line, color);
        }

        /// <summary>
        /// Gets the color for manual file or zone, or black if nothing is found.
        /// </summary>
        /// <param name="fileOrZoneId">The file or zone id.</param>
        /// <param name="isFile">The is file.</param>
        /// <returns>Color selected (black if no settings were found).</returns>
        private System.Drawing.Color GetColorForManualFileOrZone(System.Guid fileOrZoneId, bool isFile)
        {
            List<GraphCurveDisplaySettings> settings = this.GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);
            // The color is kept only when every curve of the file or zone has the same one. One
            // mismatch or an empty list gives black. Example: red, red, blue gives black.
            if (settings.Count > 0)
            {
                var ret = true;
                System.Drawing.Color color = settings[0].Color;
                for (int i = 1; i < settings.Count; i++)
                {
                    if (color != settings[i].Color)
                    {
                        ret = false;
                        break;
                    }
                }

                return ret ? color : System.Drawing.Color.Black;
            }

            return System.Drawing.Color.Black;
        }

        /// <summary>
        /// Gets the line style for manual file or zone, or NoLine if nothing is found.
        /// </summary>
        /// <param name="fileOrZoneId">The file or zone id.</param>
        /// <param name="isFile">The is file.</param>
        /// <returns>Line set (NoLine if no settings were found)</returns>
        private LineSettings GetLineStyleForManualFileOrZone(System.Guid fileOrZoneId, bool isFile)
        {
            List<GraphCurveDisplaySettings> settings = this.GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);
            if (settings.Count > 0)
            {
                // Same rule as the color: one differing line style, or no settings at all, gives
                // NoLine.
                var ret = true;
                LineSettings line = settings[0].LineSettings;
                for (int i = 1; i < settings.Count; i++)
                {
                    if (line != settings[i].LineSettings)
                    {
                        ret = false;
                        break;
                    }
                }

                return ret ? line : LineSettings.NoLine;
            }

            return LineSettings.NoLine;
        }

        /// <summary>
        /// Gets the symbol for manual file or zone, or none if nothing is found or the symbols do not agree with each other.
        /// </summary>
        /// <param name="fileOrZoneId">The file or zone id.</param>
        /// <param name="isFile">The is file.</param>
        /// <param name="color">The color to use for the symbol.</param>
        /// <returns>Symbol (None if no settings were found, or has bad symbols)</returns>
        private GraphSymbol GetSymbolForManualFileOrZone(System.Guid fileOrZoneId, bool isFile, System.Drawing.Color color)
        {
            List<GraphCurveDisplaySettings> settings = this.GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);
            if (settings.Count > 0)
            {
                // Symbols are compared by SymbolId only. When they all agree, the first symbol is
                // returned recolored with the color worked out for the entry.
                var ret = true;
                var symbol = settings[0].Symbol;
                for (int i = 1; i < settings.Count; i++)
                {
                    if (symbol.SymbolId != settings[i].Symbol.SymbolId)
                    {
                        ret = false;
                        break;
                    }
                }

                if (ret)
                {
                    symbol.Color = color;
                    return symbol;
                }
            }

            return GraphSymbol.None;
        }

        /// <summary>
        /// Gets the extra symbol for manual file or zone, or none if nothing is found or the symbols do not agree with each other.
        /// </summary>
        /// <param name="fileOrZoneId">The file or zone id.</param>
        /// <param name="isFile">The is file.</param>
        /// <param name="color">The color to use for the symbol.</param>
        /// <returns>Symbol (None if no settings were found, or has bad symbols)</returns>
        private GraphSymbol GetExtraSymbolForManualFileOrZone(System.Guid fileOrZoneId, bool isFile, System.Drawing.Color color)
        {
            List<GraphCurveDisplaySettings> settings = this.GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);
            if (settings.Count > 0)
            {
                var ret = true;
                // Same agreement rule as the main symbol, applied to the extra symbol.
                var symbol = settings[0].ExtraSymbol;
                for (int i = 1; i < settings.Count; i++)
                {
                    if (symbol.SymbolId != settings[i].ExtraSymbol.SymbolId)
                    {
                        ret = false;
                        break;
                    }
                }

                if (ret)
                {
                    symbol.Color = color;
                    return symbol;
                }
            }

            return GraphSymbol.None;
        }

        /// <summary>
        /// Gets the list of curves settings for the curves in the list.
        /// </summary>
        /// <param name="fileOrZoneId">The file or zone id.</param>
        /// <param name="isFile">The is file.</param>
        /// <returns>The collection of valid curve display settings (can be empty).</returns>
        public List<GraphCurveDisplaySettings> GetCurveDisplaySettingsForFileOrZone(System.Guid fileOrZoneId, bool isFile)
        {
            return this._mainGraph.GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);
        }

        /// <summary>
        /// Add legend item each curve.
        /// </summary>
        /// <param name="automaticTextIds">The automatic text IDs.</param>
        /// <param name="imageContents">The image contents.</param>
        /// <param name="font">The font.</param>
        /// <param name="legendAddCap">The legend add cap.</param>
        /// <param name="index">The index.</param>
        /// <param name="xAxis">The x axis.</param>
        private void AddLegendItemEachCurve(List<System.Guid> automaticTextIds, LegendImageContents imageContents, System.Drawing.Font font, LegendItemAddCap legendAddCap, int index, AxisDefinition xAxis)
        {
            var settings = this._mainGraph.CurvesSettings as CurvesDisplaySettings;
            if (settings != null)
            {
                foreach (IAxis yAxis in this._mainGraph.YAxes)
                {
                    AxisDefinition y = yAxis as AxisDefinition;
                    if (y != null)
                    {
                        for (int v = 0; v < y.DisplayedVariablesCount; v++)
                        {
                            if (this[index].ContainsVariable(y.DisplayedVariables[v].Id))
                            {
                                // The x variable is always the first displayed variable (with
                                // override) of the x axis. Each displayed y variable the curve
                                // contains gives its own entry.
                                var curve = new GraphCurve(this[index], xAxis, xAxis.GetDisplayedVariableWithOverride(0), y, y.DisplayedVariables[v]);

                                CurveOverride curveOverride = settings.CurveOverrides.Find(curve);
                                // A curve with no override is listed. A curve with an override is
                                // listed only when the override says so.
                                if (curveOverride == null || curveOverride.DisplayedInLegend)
                                {
                                    LegendItem legendItem = this.GetLegendItem(index, automaticTextIds, curve, imageContents, font, curveOverride);
                                    if (legendItem != null)
                                    {
                                        legendAddCap.Add(legendItem);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when we have moved a curve.
        /// </summary>
        /// <param name="curve">The curve to notify about.</param>
        internal void OnCurveMoved(IGraphCurve curve)
        {
            // The handler is copied to a local first, so an unsubscribe between the check and the
            // call cannot leave a null delegate.
            var e = this.CurveMoved;
            if (e != null)
            {
                e(this, new CurveEventArgs(curve));
            }
        }

        /// <summary>
        /// Calculate the standard file and zone counts.
        /// </summary>
        private void CalculateCounts()
        {
            // Rebuilds every count and both index lists from scratch on each add or remove. Only
            // displayed curves that are not special curves count as standard. Hidden curves and
            // special curves count toward nothing here and get no standard position.
            this.StandardFileCount = 0;
            this.StandardZoneCount = 0;
            this.SpecialCurveCount = 0;
            this.MaxZoneCount = 0;
            this._standardFiles = new List<IResultsFile>();

            // gives curve items and position where zones are located relatively to standard matrix.
            this._matrixIndexes = new List<int>(this.Count);

            // gives curve items per standard file
            var fileCurves = new List<int>();

            ResultsMatrix lastResultsMatrix = null;

            // gives standard position index.
            int position = 0;

            // _matrixIndexes gets exactly one entry per curve, in the same order as _results, so
            // it can be indexed by the curve position. Standard curves get 0, 1, 2 and so on, and
            // the rest get -1. Example: curves A, B, C where B is hidden give [0, -1, 1].
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Displayed && !this[i].IsSpecialCurve)
                {
                    var file = this[i].ResultsFile;
                    if (file != null)
                    {
                        if (this._standardFiles.Contains(file))
                        {
                            // increment the item count
                            fileCurves[this._standardFiles.IndexOf(file)]++;
                        }
                        else
                        {
                            this.StandardFileCount++;
                            this._standardFiles.Add(file);
                            fileCurves.Add(1);
                        }
                    }

                    var resultsMatrix = this[i].OriginalResultsMatrix;
                    // A zone is counted whenever the original results matrix differs by reference
                    // from the one before it among standard curves. Two adjacent curves on the
                    // same matrix count as one zone. The same matrix seen again after a different
                    // one counts again.
                    if (!object.ReferenceEquals(resultsMatrix, lastResultsMatrix))
                    {
                        this.StandardZoneCount++;
                        lastResultsMatrix = resultsMatrix;
                    }

                    // add index of zone to our list.
                    this._matrixIndexes.Add(position);
                    position++;
                }
                else
                {
                    // there is no standard index position - so if the results are accessed, they will be 
                    // accessed from [-1], which is obviously incorrect!
                    this._matrixIndexes.Add(-1);
                }
            }

            // MaxZoneCount is the largest number of standard curves on any one file. Example: two
            // standard curves on file 1 and one on file 2 give fileCurves [2, 1],
            // StandardFileCount 2 and MaxZoneCount 2. With no standard curves it stays 0.
            int maxZoneCount = 0;
            foreach (var curveCount in fileCurves)
            {
                maxZoneCount = System.Math.Max(maxZoneCount, curveCount);
            }

            this.MaxZoneCount = maxZoneCount;
        }

        /// <summary>
        /// Dispose only those objects not managed by managed garbage collector
        /// </summary>
        /// <param name="isDisposing">
        /// False if this object is being garbage collected by the managed gc, true if being disposed by user code
        /// </param>
        protected virtual void Dispose(bool isDisposing)
        {
            // May be called multiple times, protect against doing it more than once
            if (this._alreadyDisposed)
            {
                return; // Already called dispose, don't do it more than one time!!!
            }

            // The graph reference is cleared below. Members that reach the graph through this
            // collection check _alreadyDisposed first. After disposal, GetLegendItems and
            // GetCurves return empty lists, LegendItemCount returns 0 and AddSpecialCurve returns
            // -1.
            if (isDisposing)
            {
                if (this._results != null)
                {
                    this._results.Dispose();
                }

                this._standardFiles.Clear();
                // The sample handlers are detached before the graph reference goes, so later
                // scalar pool events no longer reach this collection through them.
                this.DisconnectResultsFiles();
                this._mainGraph = null;
            }

            // Signal that Dispose has been called
            this._alreadyDisposed = true;
        }

        #region Implements IEnumerable
        /// <summary>
        /// The get enumerator.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new GraphResultsMatrixEnumerator(this._results);
        }
        #endregion

        /// <summary>
        /// Gets the legend item.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="automaticTextIds">The automatic text IDs.</param>
        /// <param name="curve">The curve.</param>
        /// <param name="imageContents">The image contents.</param>
        /// <param name="font">The font.</param>
        /// <param name="curveOverride">The curve override settings.</param>
        /// <returns>The legend item.</returns>
        private LegendItem GetLegendItem(int index, List<System.Guid> automaticTextIds, GraphCurve curve, LegendImageContents imageContents, System.Drawing.Font font, CurveOverride curveOverride)
        {
            AxisDefinition xAxis = curve.XAxis.Axis as AxisDefinition;
            AxisDefinition yAxis = curve.YAxis.Axis as AxisDefinition;
            int yAxisVariableIndex = curve.YAxis.VariableIndex;
            if (!this._alreadyDisposed)
            {
                if (xAxis != null && yAxis != null)
                {
                    GraphCurveDisplaySettings displaySettings = this.GetLegendItemDisplaySettings(index, xAxis, yAxis, yAxisVariableIndex, imageContents, curveOverride);

                    var resultsMatrix = this[index] as GraphResultsMatrix;
                    CheckParameter.ForNull(resultsMatrix, null);
                    if (resultsMatrix != null && displaySettings != null)
                    {
                        // if overridden, append units, else get the text and append units.
                        bool isOverridden;
                        string text = resultsMatrix.GetLegendText(automaticTextIds, xAxis, yAxis, yAxisVariableIndex, System.Guid.Empty, out isOverridden);
                        // The font size inside rich text is scaled by the parent control's ratio
                        // before the text is cleaned, so rich legend text stays in step with the
                        // graph font.
                        if (RichTextHandler.IsRichTextPackage(text))
                        {
                            text = RichTextHandler.ReplaceFontSize(this._mainGraph.ParentControl.FontRatio, text);
                        }

                        // ensure it has no control characters.
                        text = RichTextHandler.FixNonRichText(text);
                        text = text.Trim();
                        // Text set by an override is used as it is. Otherwise, when the variable
                        // name is one of the automatic texts, the axis label is appended. Example:
                        // "Zone 1" with label "Y" gives "Zone 1 (Y)", and empty text gives just
                        // "Y" without brackets.
                        if (!isOverridden)
                        {
                            if (automaticTextIds.Contains(ScalarIds.GraphLegendVariableName))
                            {
                                var noText = text.Length == 0;
                                if (!noText)
                                {
                                    // create a space between the position text and the units.
                                    text += " (";
                                }

                                // Units are part of the label only when imageContents includes
                                // Units.
                                text += yAxis.GetLabel(yAxisVariableIndex, font, (imageContents & LegendImageContents.Units) == LegendImageContents.Units);

                                if (!noText)
                                {
                                    text += ")";
                                }
                            }
                        }

                        var retVal = new LegendItem(displaySettings.Symbol, displaySettings.ExtraSymbol, text, displaySettings.LineSettings, displaySettings.Color);
                        // The click handler gets its own curve built from the override-resolved
                        // variables, while Curve keeps the curve that was passed in.
                        retVal.ItemHandler = new CurveLegendItemHandler(new GraphCurve(this[index], xAxis, xAxis.GetDisplayedVariableWithOverride(0), yAxis, yAxis.GetDisplayedVariableWithOverride(yAxisVariableIndex)), this._mainGraph);
                        retVal.Curve = curve;
                        return retVal;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the legend item display settings.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="xAxis">The x axis.</param>
        /// <param name="yAxis">The y axis.</param>
        /// <param name="variableIndex">Index of the variable.</param>
        /// <param name="imageContents">The image contents.</param>
        /// <param name="curveOverride">The curve override settings.</param>
        /// <returns>The display settings, or null.</returns>
        private GraphCurveDisplaySettings GetLegendItemDisplaySettings(int index, AxisDefinition xAxis, AxisDefinition yAxis, int variableIndex, LegendImageContents imageContents, CurveOverride curveOverride)
        {
            // An override that replaces the display settings builds them from its color, line and
            // symbol, with no extra symbol (-1). Otherwise the graph's cached settings for this
            // axis pair and variable are used.
            if (curveOverride != null && curveOverride.DoOverrideCurveDisplaySettings)
            {
                return new GraphCurveDisplaySettings(
                    curveOverride.CurveColor,
                    curveOverride.CurveLineSettings,
                    curveOverride.CurveSymbolId, 
                    -1,
                    this._mainGraph.CurvesSettings as CurvesDisplaySettings);
            }

            return this._mainGraph.GetCachedCurveDisplaySettings(xAxis, yAxis, variableIndex, this[index], imageContents);
        }

        /// <summary>
        /// Gets the file and zone IDs with a graph title item.
        /// </summary>
        /// <returns>The file and zone IDs.</returns>
        public List<GraphFileTextItem> GetInformationTextItems()
        {
            var items = new List<GraphFileTextItem>();
            if (this.Count > 0)
            {
                var files = new List<IResultsFile>();
                for (var i = 0; i < this.Count; i++)
                {
                    // Information texts are taken once per distinct file, from the first curve of
                    // that file, and curves without a file are skipped.
                    if (this[i].ResultsFile != null && (files.Count == 0 || !files.Contains(this[i].ResultsFile)))
                    {
                        files.Add(this[i].ResultsFile);
                        var matrix = this[i] as GraphResultsMatrix;
                        if (matrix != null)
                        {
                            var texts = matrix.GetInformationTextItems();
                            foreach (GraphTextItem text in texts)
                            {
                                items.Add(new GraphFileTextItem { ResultsFile = this[i].ResultsFile, TextItem = text });
                            }
                        }
                    }
                }
            }
            else
            {
                items = new List<GraphFileTextItem>();
            }

            return items;
        }

        /// <summary>
        /// Gets the scalar associated with a file and scalar ID.
        /// </summary>
        /// <param name="item">The graph file text item.</param>
        /// <returns>The scalar, or null.</returns>
        public Scalar GetInformationScalar(GraphFileTextItem item)
        {
            Scalar scalar = null;
            if (this.Count > 0)
            {
                for (var i = 0; i < this.Count; i++)
                {
                    // A null file on the item matches the first curve that has any file. The
                    // search stops at the first matching GraphResultsMatrix, even if it returns no
                    // scalar.
                    if (this[i].ResultsFile != null && (item.ResultsFile == null || item.ResultsFile == this[i].ResultsFile))
                    {
                        var matrix = this[i] as GraphResultsMatrix;
                        if (matrix != null)
                        {
                            scalar = matrix.GetInformationScalar(item.TextItem);
                            break;
                        }
                    }
                }
            }

            return scalar;
        }
        #endregion

        #region Implementing Methods of IWritable

        /// <summary>
        /// Gets the object type id - FastSeializationBase Enforcement
        /// </summary>
        public short ObjectTypeId
        {
            get { return 8730; }
        }

        #endregion

        #region Implementing Methods of IVersionable

        /// <summary>
        /// Gets Version - FastSeializationBase Enforcement
        /// </summary>
        public byte Version
        {
            // SerializationVersion must fit in a byte, because the version is written as one.
            get { return (byte)SerializationVersion; }
        }

        #endregion

        #region Implementing Methods of ILegacyFormatReadable

        /// <summary>
        /// Read to deserialize
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="log">Log</param>
        /// <param name="o">Generic object</param>
        /// <returns>true of the read was successful, false otherwise</returns>
        public virtual bool Read(System.IO.BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            // create helper
            var helper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);

            // pre-read
            byte savedVersion;
            int length;
            var preReadResult = helper.PreRead(out savedVersion, out length);
            if (preReadResult)
            {
                // Only the header is checked and the footer consumed. No curve data is read back,
                // so a read collection holds only what the constructor set up.
                helper.PostRead();
            }

            return preReadResult;
        }

        #endregion

        #region Implements IWritable
        /// <summary>
        /// Write the legacy object header and footer.
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="context">Some context.</param>
        /// <param name="entityIdToUse">EntityId supplied by parent</param>
        /// <param name="elementKeyword">Keyword to use in addressing this item</param>
        /// <returns>The entity id that was written.</returns>
        public virtual CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? Write(
            CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer,
            object context,
            CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            // Writes only the legacy header and footer with this type id and version, and these
            // must match what Read expects.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, this.ObjectTypeId, this.Version, context);
        }
        #endregion

        #region Results events
        /// <summary>
        /// This event occurs after results have been added
        /// </summary>
        public event System.EventHandler<ResultsEventArgs> ResultsAdded;

        /// <summary>
        /// This event occurs before results are removed
        /// </summary>
        public event System.EventHandler<ResultsEventArgs> ResultsRemoving;

        /// <summary>
        /// This event occurs after results are removed
        /// </summary>
        public event System.EventHandler<ResultsEventArgs> ResultsRemoved;

        /// <summary>
        /// This method is called when results have been added
        /// </summary>
        /// <param name="e">Describes the newly added results</param>
        private void OnResultsAdded(ResultsEventArgs e)
        {
            // Order matters. The file is registered, then the counts and index lists are rebuilt,
            // then cached variables are dropped and settings replaced. Only after that is the
            // event raised, so handlers see updated counts and indexes.
            this.AddResultsFile(e.ResultsMatrix);
            this.CalculateCounts();
            this.ClearAvailableVariables();
            this.ReplaceCurveDisplaySettings();

            var eh = this.ResultsAdded;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// Replace only the settings on the options dialog.
        /// </summary>
        /// <returns>True to test for switching to color settings.</returns>
        private bool ReplaceCurveDisplaySettings()
        {
            var check = false;
            var curveSettings = this._mainGraph.CurvesSettings as CurvesDisplaySettings;
            if (curveSettings != null)
            {
                var defaultSettings = curveSettings.GetDefaultsSettings();
                if (defaultSettings != null)
                {
                    // The check reads the current AutoGenerateStyle before
                    // ReplaceSettingsWithDefaults runs. It is true only when the defaults are
                    // manual and the current settings are automatic.
                    if (!defaultSettings.AutoGenerateStyle && curveSettings.AutoGenerateStyle)
                    {
                        check = true; // need to switch to color if no legend items are visible.
                    }

                    curveSettings.ReplaceSettingsWithDefaults();
                }
            }

            return check;
        }

        /// <summary>
        /// This method is called when results are about to be removed
        /// </summary>
        /// <param name="e">Describes the results about to be removed</param>
        private void OnResultsRemoving(ResultsEventArgs e)
        {
            var eh = this.ResultsRemoving;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// This method is called when results have been removed
        /// </summary>
        /// <param name="e">Describes the results that have been removed</param>
        private void OnResultsRemoved(ResultsEventArgs e)
        {
            // Runs after the matrix has left _results, so the file check below only sees the
            // curves that remain.
            this.UpdateResultsFileListOnRemove(e.ResultsMatrix);
            this.CalculateCounts();
            this.ClearAvailableVariables();

            // Tells handlers whether the defaults turned off automatic style while it was still
            // on.
            e.ManualSettingsCopied = this.ReplaceCurveDisplaySettings();

            var eh = this.ResultsRemoved;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// Add a <see cref="IResultsFile"/> to the collection if it is not already there
        /// </summary>
        /// <param name="resultsMatrix">The results matrix.</param>
        private void AddResultsFile(IGraphResultsMatrix resultsMatrix)
        {
            // A matrix with an empty FileId adds no file. A file is registered once by Id, so its
            // sample change handler is attached only once. Every attach here is paired with a
            // detach in UpdateResultsFileListOnRemove or DisconnectResultsFiles.
            var fileId = resultsMatrix.FileId;
            if (fileId != System.Guid.Empty)
            {
                var found = false;
                foreach (var file in this._resultsFiles)
                {
                    if (file.Id == fileId)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    var file = resultsMatrix.ResultsFile;
                    if (file != null)
                    {
                        this._resultsFiles.Add(file);

                        if (((IHasSample)file).Sample != null && ((IHasSample)file).Sample.Events != null)
                        {
                            ((IHasSample)file).Sample.ScalarPool.Events.OnChanged += this.ResultsFileSampleChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the results file list on remove.
        /// </summary>
        /// <param name="resultsMatrix">The associated results matrix (null for all).</param>
        private void UpdateResultsFileListOnRemove(IGraphResultsMatrix resultsMatrix)
        {
            if (resultsMatrix != null)
            {
                var fileId = resultsMatrix.FileId;
                if (fileId != System.Guid.Empty)
                {
                    // The file stays registered while any remaining curve still has the same
                    // FileId. Only when the last one is gone is it dropped and its handler
                    // detached.
                    var found = false;
                    foreach (GraphResultsMatrix res in this._results)
                    {
                        if (res.ResultsFile != null)
                        {
                            if (res.FileId == fileId)
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    // if we haven't found it, we should remove it from the list of files.
                    if (!found)
                    {
                        var file = resultsMatrix.ResultsFile;
                        if (this._resultsFiles.Contains(file))
                        {
                            this._resultsFiles.Remove(file);
                        }

                        if (file != null && ((IHasSample)file).Sample != null && ((IHasSample)file).Sample.Events != null)
                        {
                            ((IHasSample)file).Sample.ScalarPool.Events.OnChanged -= this.ResultsFileSampleChanged;
                        }
                    }
                }
            }
            else
            {
                this.DisconnectResultsFiles();
            }
        }

        /// <summary>
        /// Sample changed for the results files.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The single event args.</param>
        private void ResultsFileSampleChanged(object sender, MultipleEventArgs e)
        {
            try
            {
                // ignore bogus calls during shutdown and after Dispose() has been called.
                if (!this._alreadyDisposed)
                {
                    var scalarPool = sender as ScalarPool;
                    if (this._mainGraph != null && scalarPool != null)
                    {
                        if (this._mainGraph.ParentControl != null)
                        {
                            // Sample changes can arrive off the UI thread. BeginInvoke queues
                            // OnSampleChanged on the control's thread without waiting, and a call
                            // already on that thread runs at once.
                            if (this._mainGraph.ParentControl.InvokeRequired)
                            {
                                this._mainGraph.ParentControl.BeginInvoke(new SampleChangedDelegate(this.OnSampleChanged), e, scalarPool);
                            }
                            else
                            {
                                this.OnSampleChanged(e, scalarPool);
                            }
                        }
                        else
                        {
                            // Without a parent control the change is only traced and never reaches
                            // the graph.
                            Trace.WriteLine("ResultsMatrix_MatrixChanged ParentControl null");
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                // Failures are reported without a dialog and not rethrown, so the code that raised
                // the scalar pool event carries on.
                MainAppNotify.NotifyNoDialog(
                    CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    13023,
                    "Failed to handle the sample changed on the graph",
                    exp,
                    false);
            }
        }

        /// <summary>
        /// Sample changed for the results files.
        /// </summary>
        /// <param name="e">The multiple event args.</param>
        /// <param name="scalarPool">The scalar pool.</param>
        private void OnSampleChanged(MultipleEventArgs e, ScalarPool scalarPool)
        {
            // Checked again because a call queued through BeginInvoke can run after Dispose.
            if (!this._alreadyDisposed)
            {
                // Only ScalarChangedEventArgs entries are forwarded, one call each, and any other
                // kind of entry in the batch is skipped.
                for (var i = 0; i < e.Count; i++)
                {
                    var args = e[i] as ScalarChangedEventArgs;
                    if (args != null)
                    {
                        this._mainGraph.OnSampleChanged(args.ScalarId, scalarPool);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the graph text item scalar ids.
        /// </summary>
        /// <param name="scalarId">The scalar id.</param>
        /// <param name="scalarPool">The scalar pool.</param>
        /// <returns>The list of graph text scalar ids.</returns>
        public List<System.Guid> GetGraphTextItemScalarIds(System.Guid scalarId, ScalarPool scalarPool)
        {
            var ids = new List<System.Guid>();
            for (var i = 0; i < this.Count; i++)
            {
                // Only curves shown in the legend are searched, and ids are appended as they are
                // found, so the list can hold repeats.
                if (this[i].DoDisplayInLegend)
                {
                    var matrix = this[i] as GraphResultsMatrix;
                    if (matrix != null)
                    {
                        ids.AddRange(matrix.GetGraphTextItemScalarIds(scalarId, scalarPool));
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// The disconnect results files.
        /// </summary>
        private void DisconnectResultsFiles()
        {
            if (this._resultsFiles != null)
            {
                foreach (var res in this._resultsFiles)
                {
                    if (res != null && ((IHasSample)res).Sample != null && ((IHasSample)res).Sample.Events != null)
                    {
                        ((IHasSample)res).Sample.ScalarPool.Events.OnChanged -= this.ResultsFileSampleChanged;
                    }
                }

                this._resultsFiles.Clear();
            }
        }
        #endregion

        #region Axis Variables Changed Event
        /// <summary>
        /// To be called when we detect that axes may have changed
        /// </summary>
        /// <param name="curveContentChanged">True if curve content may have changed, false otherwise.</param>
        internal void OnAxisVariablesChanged(bool curveContentChanged)
        {
            for (int i = 0; i < this.Count; ++i)
            {
                var matrix = this[i] as GraphResultsMatrix;
                if (matrix != null)
                {
                    matrix.OnAxisVariablesChanged();

                    // Display settings are replaced once for every matrix visited, and only when
                    // curve content may have changed.
                    if (curveContentChanged)
                    {
                        this.ReplaceCurveDisplaySettings();
                    }
                }
            }
        }

        /// <summary>
        /// Called when we detect a changed in the units override.
        /// </summary>
        /// <param name="axis">The Axis to notify.</param>
        internal void OnAxisUnitsOverrideChanged(AxisDefinition axis)
        {
            for (int i = 0; i < this.Count; ++i)
            {
                var matrix = this[i] as GraphResultsMatrix;
                if (matrix != null)
                {
                    matrix.OnAxisUnitsOverrideChanged(axis);
                }
            }
        }
        #endregion

        #region Variables Support Within Edit Variables Dialog
        /// <summary>
        /// Clears the available variables.
        /// </summary>
        internal void ClearAvailableVariables()
        {
            this._standardAvailableVariables = null;
            this._extendedAvailableVariables = null;
        }

        /// <summary>
        /// Gets an ordered set of all variables that are associated with the collection of curve items
        /// </summary>
        /// <param name="extendedList">True to see the extended list</param>
        /// <returns>The <see cref="VariableDisplayCollection"/>.</returns>
        private VariableDisplayCollection UpdateAvailableVariables(bool extendedList)
        {
            // Variables are merged across curves in order of first appearance, and a variable
            // already present is not added again.
            var items = new VariableDisplayCollection();
            for (var i = 0; i < this.Count; i++)
            {
                var matrix = this[i] as GraphResultsMatrix;
                if (matrix != null)
                {
                    var resultsMatrix = matrix.GetAvailableVariables(extendedList);
                    foreach (IVariableDisplay variableDisplay in resultsMatrix)
                    {
                        if (!items.Contains(variableDisplay))
                        {
                            items.Add(variableDisplay);
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Gets the standard viewable variables.
        /// </summary>
        public VariableDisplayCollection StandardAvailableVariables
        {
            get
            {
                if (this._standardAvailableVariables == null)
                {
                    this._standardAvailableVariables = this.UpdateAvailableVariables(false);
                }

                // The cached list is built on first use after ClearAvailableVariables and then
                // reused. Callers get a clone rather than the cached instance.
                return this._standardAvailableVariables.Clone();
            }
        }

        /// <summary>
        /// Gets the extended viewable variables.
        /// </summary>
        public VariableDisplayCollection ExtendedAvailableVariables
        {
            get
            {
                if (this._extendedAvailableVariables == null)
                {
                    this._extendedAvailableVariables = this.UpdateAvailableVariables(true);
                }

                return this._extendedAvailableVariables.Clone();
            }
        }

        /// <summary>
        /// Get the default variables based on the values present.
        /// </summary>
        /// <param name="axisIndex">Index of the axis.</param>
        /// <returns>The variable set.</returns>
        public VariableDisplayCollection GetDefaultVariables(int axisIndex)
        {
            // Only the first curve is consulted, so this requires at least one curve in the
            // collection.
            return this._results[0].GetDefaultVariables(axisIndex);
        }
        #endregion

        #region Legend Ids Support

        /// <summary>
        /// Gets the available legend ids for this curve collection.
        /// </summary>
        /// <returns>The collection of legend ids.</returns>
        public List<System.Guid> GetAvailableLegendIds()
        {
            var items = new List<System.Guid>();
            for (var i = 0; i < this.Count; i++)
            {
                var matrix = this[i] as GraphResultsMatrix;
                if (matrix != null)
                {
                    List<System.Guid> matrixItems = matrix.AvailableLegendIds;
                    foreach (System.Guid itemId in matrixItems)
                    {
                        if (!items.Contains(itemId))
                        {
                            items.Add(itemId);
                        }
                    }
                }
            }

            // always add at least the file name...
            if (items.Count == 0)
            {
                items.Add(ScalarIds.GraphLegendFileName);
            }

            return items;
        }
        #endregion

        #region Curve Support
        /// <summary>
        /// Gets the collection of all curves, or null if we have been disposed.
        /// </summary>
        /// <param name="includeSpecialCurves">True to include special curves too, or not.</param>
        /// <param name="graphCurvesDisplay">The graph curves display interface - to pass on to the selection.</param>
        /// <returns>The collection of curves.</returns>
        public List<IGraphCurveSelection> GetCurves(bool includeSpecialCurves, GraphCurvesDisplay graphCurvesDisplay)
        {
            var items = new List<IGraphCurveSelection>();

            if (!this._alreadyDisposed)
            {
                var yAxes = this._mainGraph.YAxes;
                var xAxes = this._mainGraph.XAxes;

                for (var i = 0; i < this.Count; i++)
                {
                    IGraphResultsMatrix matrix = this[i];
                    // Hidden curves are never returned. Special curves are returned only on
                    // request. Each curve gives one selection for every visible x axis whose first
                    // variable it contains, times every visible y axis variable it contains.
                    if (matrix.Displayed && (!matrix.IsSpecialCurve || includeSpecialCurves))
                    {
                        foreach (IAxis xAxis in xAxes)
                        {
                            AxisDefinition x = xAxis as AxisDefinition;
                            if (x != null && x.IsVisible)
                            {
                                var matrix2 = matrix as GraphResultsMatrix;
                                if (matrix2 != null)
                                {
                                    var xVariable = x.GetDisplayedVariableWithOverride(0);
                                    if (xVariable != null)
                                    {
                                        if (matrix2.ContainsVariable(xVariable.Id))
                                        {
                                            foreach (IAxis yAxis in yAxes)
                                            {
                                                AxisDefinition y = yAxis as AxisDefinition;
                                                if (y != null && y.Visible)
                                                {
                                                    for (var v = 0; v < y.DisplayedVariablesCount; v++)
                                                    {
                                                        var yVariable = y.GetDisplayedVariableWithOverride(v);
                                                        // The x variable is the override-resolved first
                                                        // displayed variable of that axis, matching the one
                                                        // tested just above.
                                                        if ((matrix as GraphResultsMatrix).ContainsVariable(yVariable.Id))
                                                        {
                                                            var selection = new GraphCurveSelection(graphCurvesDisplay);
                                                            selection.SelectCurve(new GraphCurve(matrix, x, x.GetDisplayedVariableWithOverride(0), y, yVariable), false);
                                                            items.Add(selection);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return items;
        }
        #endregion

        #region Support for prepare for print
        /// <summary>
        /// Gets rid of the cache so we can re-generate them.
        /// </summary>
        /// <param name="clearRanges">True if the ranges are cleared too.</param>
        public void ClearCache(bool clearRanges)
        {
            for (int i = 0; i < this.Count; i++)
            {
                var matrix = this[i] as GraphResultsMatrix;
                if (matrix != null)
                {
                    // When clearRanges is false, only the cached data goes and the ranges are
                    // kept.
                    matrix.Cache.ClearCache(clearRanges);
                }
            }
        }

        /// <summary>
        /// Clears the cache for a specified axis.
        /// </summary>
        /// <param name="axis">The axis to clear the cache for.</param>
        public void ClearCache(AxisDefinition axis)
        {
            for (int i = 0; i < this.Count; ++i)
            {
                var matrix = this[i] as GraphResultsMatrix;
                if (matrix != null)
                {
                    matrix.Cache.ClearCache((IAxis)axis);
                }
            }
        }

        /// <summary>
        /// Called before we print this graph.
        /// </summary>
        internal void BeforePrint()
        {
            for (int i = 0; i < this.Count; i++)
            {
                var matrix = this[i] as GraphResultsMatrix;
                if (matrix != null)
                {
                    // Each matrix cache gets BeforePrint here and AfterPrint afterwards. The two
                    // calls must stay paired so cached positions are restored after printing.
                    matrix.Cache.BeforePrint();
                }
            }
        }

        /// <summary>
        /// Recover positions after printing.
        /// </summary>
        internal void AfterPrint()
        {
            for (int i = 0; i < this.Count; i++)
            {
                var matrix = this[i] as GraphResultsMatrix;
                if (matrix != null)
                {
                    matrix.Cache.AfterPrint();
                }
            }
        }

        /// <summary>
        /// Offsets all cached positions.
        /// </summary>
        /// <param name="axis">The axis to offset.</param>
        /// <param name="offset">The offset to use.</param>
        internal void OffsetCachedPositions(IAxis axis, double offset)
        {
            for (int i = 0; i < this.Count; i++)
            {
                var matrix = this[i] as GraphResultsMatrix;
                if (matrix != null)
                {
                    // Shifts the cached positions of every matrix on the given axis by the same
                    // offset, without recalculating them.
                    matrix.Cache.OffsetCachedPositions(axis, offset);
                }
            }
        }

        /// <summary>
        /// Suspends the update of available variables.
        /// </summary>
        public void SuspendUpdateAvailableVariables()
        {
            this.PreventAvailableVariablesUpdate = true;
        }

        /// <summary>
        /// Resumes the updating of available variables.
        /// </summary>
        /// <param name="addedZones">Any added zones while paused.</param>
        /// <param name="anyRemoved">Any removed zones while paused.</param>
        public void ResumeUpdateAvailableVariables(List<System.Guid> addedZones, bool anyRemoved)
        {
            // Only clears the cached variables when updates were suspended. The added zones and
            // the removed flag are not used here.
            if (this.PreventAvailableVariablesUpdate)
            {
                this.PreventAvailableVariablesUpdate = false;
                this.ClearAvailableVariables();
            }
        }

        #endregion

        #region Locking support

        /// <summary>
        /// Locks the current results for reading, using the lock that was passed in.
        /// </summary>
        /// <param name="graphLock">The graph lock.</param>
        /// <returns>True on success.</returns>
        public bool LockResults(GraphLock graphLock)
        {
            var success = true;
            for (int i = 0; i < this.Count; ++i)
            {
                var matrix = this[i] as GraphResultsMatrix;
                if (matrix != null)
                {
                    ResultsMatrix m = matrix.ActiveResultsMatrix;
                    if (m != null)
                    {
                        // On the first matrix that cannot be locked, the whole lock is released,
                        // including matrices locked earlier in this loop, and false is returned.
                        // Curves without an active matrix are skipped.
                        if (!graphLock.LockResultsMatrix(m))
                        {
                            graphLock.Unlock();
                            success = false;
                            break;
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Locks the current results for reading, using the lock that was passed in for an amount of time.
        /// </summary>
        /// <param name="graphLock">The graph lock.</param>
        /// <param name="milliseconds">The amount of time to lock.</param>
        /// <returns>True on success.</returns>
        public bool LockResults(GraphLock graphLock, int milliseconds)
        {
            var success = true;
            for (int i = 0; i < this.Count; ++i)
            {
                var matrix = this[i] as GraphResultsMatrix;
                if (matrix != null)
                {
                    ResultsMatrix m = matrix.ActiveResultsMatrix;
                    if (m != null)
                    {
                        // Same rule as the untimed overload, with the timeout passed to each
                        // matrix lock in turn rather than to the loop as a whole.
                        if (!graphLock.LockResultsMatrix(m, milliseconds))
                        {
                            graphLock.Unlock();
                            success = false;
                            break;
                        }
                    }
                }
            }

            return success;
        }

        #endregion

        /// <summary>
        /// The legend item add cap.
        /// </summary>
        private sealed class LegendItemAddCap
        {
            /// <summary>
            /// The items that are currently part of the graph.
            /// </summary>
            private readonly LegendItemCollection _items;

            /// <summary>
            /// The max items that can be added.
            /// </summary>
            private readonly int _maxItems;

            /// <summary>
            /// The over capped legend item count.
            /// </summary>
            private int _overflowCount;

            /// <summary>
            /// Initializes a new instance of the <see cref="LegendItemAddCap"/> class.
            /// </summary>
            /// <param name="items">The legend items.</param>
            /// <param name="maxItems">The maximum items allowed in this legend.</param>
            public LegendItemAddCap(LegendItemCollection items, int maxItems)
            {
                this._items = items;
                this._maxItems = maxItems;
            }

            /// <summary>
            /// Gets the over capped count.
            /// </summary>
            public int OverflowCount
            {
                get { return this._overflowCount; }
            }

            /// <summary>
            /// Adds a legend item.
            /// </summary>
            /// <param name="item">The item.</param>
            public void Add(LegendItem item)
            {
                if (item == null)
                {
                    return;
                }

                // The cap is checked against everything already in the collection, not only
                // against items added through this object. Once it is reached, each further item
                // is counted as overflow instead of being added.
                if (this._items.Count < this._maxItems)
                {
                    this._items.Add(item);
                }
                else
                {
                    this._overflowCount++;
                    // The overflowing item is disposed here because it is not added anywhere.
                    item.Dispose();
                }
            }
        }

        /// <summary>
        /// The enumerator of ResultsZones in the collection.
        /// </summary>
        private class GraphResultsMatrixEnumerator : IEnumerator<IGraphResultsMatrix>
        {
            /// <summary>
            /// The _results.
            /// </summary>
            private readonly GraphResultsMatrixCollection _results;

            /// <summary>
            /// The _position.
            /// </summary>
            private int _position = -1;

            /// <summary>
            /// Initializes a new instance of the <see cref="GraphResultsMatrixEnumerator"/> class.
            /// </summary>
            /// <param name="results">The results.</param>
            public GraphResultsMatrixEnumerator(GraphResultsMatrixCollection results)
            {
                this._results = results;
            }

            #region Implements IEnumerator<IGraphResultsMatrix>
            /// <summary>
            /// Gets Current.
            /// </summary>
            public IGraphResultsMatrix Current
            {
                get
                {
                    try
                    {
                        // The enumerator reads the live collection by position, so adding or
                        // removing curves while enumerating is not detected. Out of range,
                        // IndexOutOfRangeException is turned into InvalidOperationException, as
                        // IEnumerator.Current expects.
                        return this._results[this._position];
                    }
                    catch (System.IndexOutOfRangeException)
                    {
                        throw new System.InvalidOperationException();
                    }
                }
            }
            #endregion

            #region Implements IEnumerator
            /// <summary>
            /// Gets Current.
            /// </summary>
            object System.Collections.IEnumerator.Current
            {
                get
                {
                    try
                    {
                        return this._results[this._position];
                    }
                    catch (System.IndexOutOfRangeException)
                    {
                        throw new System.InvalidOperationException();
                    }
                }
            }

            /// <summary>
            /// The move next.
            /// </summary>
            /// <returns>
            /// The <see cref="System.Boolean"/>.
            /// </returns>
            public bool MoveNext()
            {
                CheckParameter.ForNull(this._results, "The results must not be null");
                // Starts at -1, so the first call moves to index 0. The result is false once the
                // position reaches Count, which happens at once for an empty collection.
                this._position++;
                return this._position < this._results.Count;
            }

            /// <summary>
            /// The reset.
            /// </summary>
            public void Reset()
            {
                this._position = -1;
            }
            #endregion

            #region Implements IDisposable
            /// <summary>
            /// The dispose.
            /// </summary>
            public void Dispose()
            {
                System.GC.SuppressFinalize(this);
            }
            #endregion
        }

        /// <summary>
        /// The sample changed delegate.
        /// </summary>
        /// <param name="e">The event args.</param>
        /// <param name="scalarPool">The scalar pool.</param>
        private delegate void SampleChangedDelegate(MultipleEventArgs e, ScalarPool scalarPool);
    }
}
