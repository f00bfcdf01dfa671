/*
 * Keeps the curve layer of a graph: one display object for each pairing of a results matrix, the
 * first X axis and each displayed variable on the four Y axes. Results, variable, axis and point
 * notifications add, remove or rebuild entries in that list and usually set the RequireClearBitmap
 * flag. Drawing either passes the target Graphics straight to each curve or paints all curves into
 * a cached ARGB bitmap, which is then copied to the screen until the flag is set again. Draw
 * records the symbol rectangle that the bitmap path uses as its blit target and its recorded
 * source area. Mouse hit testing and all point or curve selection go through one shared
 * GraphCurveSelection. Manual curve style schemes are reordered when curves or variables change,
 * so each style stays with its variable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Curve layer of a MainGraph. It owns the list of GraphCurveDisplay objects, the shared
    /// selection and the cached curves bitmap. After Dispose most members check _alreadyDisposed
    /// and return a neutral result instead of touching the list.
    /// </summary>
    public class GraphCurvesDisplay : GraphDisplayObject, IMouseHandling
    {
        #region Private Class - ResultsMatrixManualSettings
        /// <summary>
        /// Working record used to rebuild the active manual style scheme for one results matrix. It
        /// holds which of the original and new variable ids the matrix contains, and where its
        /// block of styles starts in the scheme's flat list of values.
        /// </summary>
        private class ResultsMatrixManualSettings
        {
            public ResultsMatrixManualSettings(GraphResultsMatrix resultsMatrix, int originalStartIndex)
            {
                this.ResultsMatrix = resultsMatrix;
                this.OriginalStartIndex = originalStartIndex;
                this.Settings = new List<CurveSettings>();
                this.OriginalVariables = new List<Guid>();
                this.NewVariables = new List<Guid>();
            }

            #region Public Properties
            public GraphResultsMatrix ResultsMatrix { get; private set; }

            public List<CurveSettings> Settings { get; set; }

            public List<Guid> OriginalVariables { get; private set; }

            public List<Guid> NewVariables { get; private set; }
            /// <summary>
            /// Offset of this matrix's first style in the flat scheme list. GetCurveManualSettings
            /// sets it to the sum of the OriginalVariables counts of every earlier matrix.
            /// </summary>
            public int OriginalStartIndex { get; private set; }
            #endregion
        }
        #endregion

        #region PointBoundsType (Public Enumeration)
        /// <summary>
        /// The type of point bounds.
        /// </summary>
        public enum PointBoundsType
        {
            /// <summary>
            /// Bounds are only the 2×2 pixel box around the point that GetPointBoundsNoSymbol
            /// builds.
            /// </summary>
            NoSymbol,
            /// <summary>
            /// The point box grows by the half symbol size plus one, at least 12 pixels per side,
            /// so the symbol and its selection marker are covered.
            /// </summary>
            IncludeExpandedSymbol,
            /// <summary>
            /// The point box grows by the full symbol size, but only when the curve's display
            /// settings use a symbol or an extra symbol.
            /// </summary>
            SymbolOnlyIfUsed
        }
        #endregion

        #region Private Constants
        /// <summary>
        /// Hit radius in pixels. TestMouseOver compares against its square, 25, so it treats
        /// DataPointDistance.Distance as a squared pixel distance.
        /// </summary>
        private const int MaxDistance = 5;
        private const int SelectionSymbolSize = 21;
        #endregion

        #region private fields
        /// <summary>
        /// Single selection shared by all curves. It holds the selected curve and its point ranges.
        /// Dispose sets it to null, which is why several members test it before use.
        /// </summary>
        private GraphCurveSelection _graphResultsMatrixSelection;
        /// <summary>
        /// Selection that targets entry 0 of the curve list. SetFirstCurve rebuilds it after each
        /// change to the list, and it is null while the list is empty.
        /// </summary>
        private GraphCurveSelection _firstCurve;
        /// <summary>
        /// Clip regions that Draw copies from the Graphics clip. Each Draw disposes the previous
        /// pair through ClearRegions before making new ones.
        /// </summary>
        private Region _curvesClipRegion;
        private Region _symbolsClipRegion;
        /// <summary>
        /// Set once in Dispose. After that the curve list is null, so members that use the list
        /// check this first.
        /// </summary>
        private bool _alreadyDisposed;
        /// <summary>
        /// Cached rendering of every curve. It is painted once and then reused by DrawCurves while
        /// RequireClearBitmap stays false.
        /// </summary>
        private Bitmap _curvesBitmap;
        private List<GraphCurveDisplay> _curveDisplayList = new List<GraphCurveDisplay>();
        #endregion

        #region constructor/destructor
        /// <summary>
        /// Leaves the selection object null, so selection members fall back to their not-selected
        /// results.
        /// </summary>
        protected GraphCurvesDisplay()
        {
        }

        public GraphCurvesDisplay(MainGraph mainGraph)
            : base(mainGraph, null)
        {
            // Created once here. It lives until Dispose and is never swapped, only reset or
            // updated.
            _graphResultsMatrixSelection = new GraphCurveSelection(this);
        }
        #endregion

        #region public properties
        /// <summary>
        /// Always reports visible. Draw decides whether curves are painted by asking
        /// MainGraph.ShouldDraw.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return true;
            }
        }

        public override bool CanSelect
        {
            get
            {
                return true;
            }
        }

        public override bool IsSelected
        {
            get
            {
                return _graphResultsMatrixSelection != null && _graphResultsMatrixSelection.IsSelected;
            }
        }

        public MainGraph MainGraph
        {
            get
            {
                return Parent;
            }
        }

        public override DrawingPart ObjectDrawingPart
        {
            get
            {
                return DrawingPart.Curves;
            }
        }

        /// <summary>
        /// Returns 0 after Dispose, because the list is then null.
        /// </summary>
        public int Count
        {
            get
            {
                return _curveDisplayList != null ? _curveDisplayList.Count : 0;
            }
        }

        /// <summary>
        /// Scans the curves and stops at the first one that reports IsMoving. Returns false after
        /// Dispose or when the list is empty.
        /// </summary>
        internal bool AnyCurvesMoving
        {
            get
            {
                bool result = false;
                if (!_alreadyDisposed)
                {
                    for (int i = 0; i < _curveDisplayList.Count; i++)
                    {
                        if (_curveDisplayList[i].IsMoving)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// True when at least one curve's results matrix is flagged as foreground. Returns false
        /// after Dispose or when the list is empty.
        /// </summary>
        internal bool AnyForegroundCurves
        {
            get
            {
                bool result = false;
                if (!_alreadyDisposed)
                {
                    for (int i = 0; i < _curveDisplayList.Count; i++)
                    {
                        if (_curveDisplayList[i].GraphCurve.GraphResultsMatrix.IsForeground)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                return result;
            }
        }

        public GraphCurveSelection FirstCurve
        {
            get
            {
                return _firstCurve;
            }
        }

        internal GraphCurveSelection GraphResultsMatrixSelection
        {
            get
            {
                return _graphResultsMatrixSelection;
            }
        }

        internal Region CurvesClipRegion
        {
            get
            {
                return _curvesClipRegion;
            }
        }

        internal Region SymbolsClipRegion
        {
            get
            {
                return _symbolsClipRegion;
            }
        }

        /// <summary>
        /// Returns the shared selection only while it reports something selected, otherwise null.
        /// Callers therefore see no selection rather than an empty one.
        /// </summary>
        public override IGraphObject SelectionObject
        {
            get
            {
                if ((_graphResultsMatrixSelection != null))
                {
                    if (_graphResultsMatrixSelection.IsSelected)
                    {
                        return _graphResultsMatrixSelection;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The setter disposes the bitmap being replaced unless the same instance is assigned
        /// again. Any outside reference to the old bitmap is invalid after a new one is set.
        /// </summary>
        protected Bitmap CurvesBitmap
        {
            get
            {
                return _curvesBitmap;
            }
            set
            {
                if (!Object.Equals(_curvesBitmap, value))
                {
                    if (_curvesBitmap != null)
                    {
                        _curvesBitmap.Dispose();
                    }
                    _curvesBitmap = value;
                }
            }
        }

        /// <summary>
        /// Symbol rectangle recorded when the bitmap was created. DrawCurves uses it as the source
        /// rectangle, so a bitmap keeps its original mapping until it is rebuilt.
        /// </summary>
        private RectangleF PlotAreaForBitmap { get; set; }

        /// <summary>
        /// Dirty flag that DrawCurves reads and clears. When it is true, the cached bitmap is
        /// disposed and rebuilt on the next bitmap draw.
        /// </summary>
        public bool RequireClearBitmap { get; set; }
        #endregion

        #region public methods

        /// <summary>
        /// Checks index against 0 to Count-1 before reading the list. After Dispose it returns
        /// GraphCurve.Undefined instead.
        /// </summary>
        public GraphCurve GetGraphCurve(int index)
        {
            if (!_alreadyDisposed)
            {
                CheckParameter.ForOutOfRange(index, 0, Count - 1);
                return _curveDisplayList[index].GraphCurve;
            }
            return GraphCurve.Undefined;
        }

        /// <summary>
        /// Returns false only when the curves part is not requested. Otherwise it returns true,
        /// even when the plot area is empty or lies outside the clip and nothing is painted.
        /// </summary>
        public override Boolean Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            if (mainGraph.ShouldDraw(whatToDraw, DrawingPart.Curves) == false)
            {
                return false; //no need to recalculate all display positions if the curves will not be drawn
            }

            // The old regions are disposed before the new ones are built. If painting is skipped
            // below, both stay null.
            ClearRegions();

            // A zero-sized plot area, or no overlap with the invalid area, skips painting. The
            // regions cleared above are then left null.
            bool inBounds = this.Location.Width > 0 && this.Location.Height > 0 && clipRectangle.IntersectsWith(this.RedrawBounds);
            
            if (inBounds)
            {
                // Saves the state so clip changes made during curve drawing are undone by the
                // restore in finally, even if drawing throws.
                GraphicsState state = graphics.Save();

                try
                {
                    // Adds one pixel to width and height so lines on the right and bottom edges
                    // are not clipped away. Example: a 400×300 location gives a 401×301 curves
                    // area.
                    RectangleF curvesBounds = new RectangleF(this.Location.X, this.Location.Y, this.Location.Width + 1, this.Location.Height + 1);
                    // The Graphics.Clip getter returns a new Region, so the intersect changes only
                    // this copy, not the Graphics clip. ClearRegions later disposes the copy.
                    _curvesClipRegion = graphics.Clip;
                    _curvesClipRegion.Intersect(curvesBounds);
                    Size symbolSize = GraphSymbol.GetSize(graphics, mainGraph.CurvesSettings.SymbolSize, GraphRectangleUnits, FontRatio);
                    // Half the symbol size, raised to at least 10, plus one. Example: a 14×14
                    // symbol gives 7, raised to 10, then 11. A 30×30 symbol gives 15, then 16.
                    Size halfsymbolSize = new Size(Math.Max(symbolSize.Width / 2, 10) + 1, Math.Max(symbolSize.Height / 2, 10) + 1);

                    RectangleF boundsForSymbols = new RectangleF(curvesBounds.X, curvesBounds.Y, curvesBounds.Width, curvesBounds.Height);
                    // Inflate grows both sides. With the 11-pixel half size, a 401×301 area
                    // becomes 423×323, so symbols centred on edge points draw fully.
                    boundsForSymbols.Inflate(halfsymbolSize);

                    _symbolsClipRegion = graphics.Clip;
                    _symbolsClipRegion.Intersect(boundsForSymbols);
                    // Kept for DrawCurves. It becomes the recorded source area of a new bitmap and
                    // the target rectangle of every blit.
                    _symbolsRectangle = boundsForSymbols;

                    DrawCurves(graphics, clipRectangle, boundingRect, whatToDraw, mainGraph);
                }
                finally
                {
                    graphics.Restore(state);
                }
            }
            return true;
        }

        private RectangleF _symbolsRectangle;

        /// <summary>
        /// Draws each curve straight to the target, or paints all curves through the cached bitmap
        /// and copies it. Returns at once after Dispose.
        /// </summary>
        public void DrawCurves(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            // Each curve is drawn directly in three cases: the ToScreen part is not requested
            // (which sets toScreen true), unselected curves are not requested, or bitmap items are
            // not requested. Only the remaining case uses the cache.
            bool toScreen = !mainGraph.ShouldDraw(whatToDraw, DrawingPart.ToScreen);
            bool draw = mainGraph.ShouldDraw(whatToDraw, DrawingPart.ItemsUsingBitmap);
            bool drawUnselected = mainGraph.ShouldDraw(whatToDraw, DrawingPart.UnselectedCurves);
            if (toScreen || !drawUnselected || !draw)
            {
                foreach (GraphCurveDisplay curveDisplay in _curveDisplayList)
                {
                    // Every curve gets this layer's Location before drawing, so all curves map
                    // values into the same plot rectangle.
                    curveDisplay.Location = this.Location; //matches Draw on GraphObject.
                    curveDisplay.Draw(graphics, clipRectangle, boundingRect, whatToDraw, mainGraph);
                }
                return;
            }

            // Reads and clears the flag before the bitmap is rebuilt. A change flagged while
            // painting therefore stays set for the next draw.
            bool regenerateBitmap = RequireClearBitmap;
            RequireClearBitmap = false;

            if (_curvesBitmap == null || regenerateBitmap)
            {
                // Disposes the old bitmap directly. CreateCurvesBitmap then assigns the new one
                // through the property.
                if (regenerateBitmap && _curvesBitmap != null)
                {
                    _curvesBitmap.Dispose();
                    _curvesBitmap = null;
                }
                CreateCurvesBitmap(boundingRect, graphics);
                if (_curvesBitmap != null)
                {
                    // Split drawing applies only when the NotGreyedOut part is not enabled and the
                    // graph has a list of non-grey zone ids.
                    bool doSplitDraw = whatToDraw.Enabled(DrawingPart.NotGreyedOut) == false &&
                                       Parent.Curves != null &&
                                       Parent.Curves.NonGreyCurveZoneIds != null;
                    // Indexes of the curves painted in pass 1, so pass 2 skips them.
                    List<int> curvesDrawnFirst = new List<int>();
                    using (Graphics bitmapGraphics = Graphics.FromImage(_curvesBitmap))
                    {
                        Stopwatch stopWatch = new Stopwatch();
                        stopWatch.Start();

                        // Pass 1, Draw curves and variable that is not greyed out.
                        if (doSplitDraw)
                        {
                            // Both passes stop early once MainGraph.StopDraw leaves the No state.
                            // The partly painted bitmap is still copied to the target below and
                            // kept until it is flagged again.
                            for (int i = 0; i < _curveDisplayList.Count && mainGraph.StopDraw == StopDrawState.No; i++)
                            {
                                GraphCurveDisplay curveDisplay = _curveDisplayList[i];
                                // A curve counts as grey only if both its original zone id and its
                                // Y variable id are in the half-grey lists. Every other curve is
                                // painted here first, so grey curves are painted later, on top of
                                // them.
                                bool curveIsGrey = Parent.Curves.HalfGreyCurveZoneIds.Contains(curveDisplay.ResultsMatrix.OriginalResultsMatrix.Zone.Id)
                                                   && Parent.Curves.HalfGreyVariableIds.Contains(curveDisplay.YAxis.Variable.Id);

                                if (!curveIsGrey)
                                {
                                    curvesDrawnFirst.Add(i);
                                    curveDisplay.Location = this.Location; //matches Draw on GraphObject.
                                    curveDisplay.Draw(bitmapGraphics, clipRectangle, boundingRect, whatToDraw, mainGraph);
                                }
                            }
                        }

                        // Pass 2, Draw curves that were not drawn in pass 1
                        for (int i= 0; i < _curveDisplayList.Count && mainGraph.StopDraw == StopDrawState.No; i++)
                        {
                            // Without split drawing this list is empty, and this pass paints every
                            // curve in list order.
                            if (!curvesDrawnFirst.Contains(i))
                            {
                                GraphCurveDisplay curveDisplay = _curveDisplayList[i];
                                curveDisplay.Location = this.Location; //matches Draw on GraphObject.
                                curveDisplay.Draw(bitmapGraphics, clipRectangle, boundingRect, whatToDraw, mainGraph);
                            }
                        }
                    }
                }
            }

            if (_curvesBitmap != null)
            {
                // Copies the PlotAreaForBitmap pixels of the bitmap onto the current symbol
                // rectangle. When the two match the copy is 1:1. A different current rectangle
                // scales the old image until the bitmap is rebuilt.
                graphics.DrawImage(_curvesBitmap, _symbolsRectangle, PlotAreaForBitmap, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Sizes the bitmap to the whole bounding rectangle, truncated to whole pixels, and gives
        /// it the target's DPI so symbol sizes measured against the target match on the bitmap. A
        /// zero width or height makes the Bitmap constructor throw ArgumentException.
        /// </summary>
        private void CreateCurvesBitmap(RectangleF boundingRect, Graphics graphics)
        {
            CurvesBitmap = new Bitmap((int)boundingRect.Width, (int)boundingRect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            CurvesBitmap.SetResolution(graphics.DpiX, graphics.DpiY);
           
            using (Graphics bitmapGraphics = Graphics.FromImage(CurvesBitmap))
            {		    
                // Fills with a transparent brush, so the new ARGB bitmap stays transparent
                // wherever no curve is painted and whatever lies beneath shows through when it is
                // copied.
                bitmapGraphics.FillRectangle(Brushes.Transparent, boundingRect);
            }
            // Records the symbol rectangle set by the latest Draw as this bitmap's source area for
            // later blits.
            PlotAreaForBitmap = _symbolsRectangle;
        }

        /// <summary>
        /// Only the first X axis, AxisX1, is checked. The result has one entry when that axis is
        /// visible and its displayed variable is in the matrix, otherwise it is empty. An empty
        /// result means callers create or invalidate no curves for the matrix.
        /// </summary>
        private CurveAxis[] FindXAxes(IGraphResultsMatrix graphResultsMatrix)
        {
            CurveAxis curveAxis = CheckXAxis(Parent.AxisX1, graphResultsMatrix);
            if (curveAxis.IsDefined)
            {
                return new[] { curveAxis };
            }

            return new CurveAxis[0];
        }

        /// <summary>
        /// Always returns CurveAxis.Undefined for a matrix that is not a GraphResultsMatrix. The X
        /// variable is tested with ContainsVariableOriginal, not ContainsVariable.
        /// </summary>
        private static CurveAxis CheckXAxis(AxisDefinition axis, IGraphResultsMatrix graphResultsMatrix)
        {
            CurveAxis curveAxis = CurveAxis.Undefined;
            if (axis.IsVisible)
            {
                GraphResultsMatrix graphResultsMatrixTemp = graphResultsMatrix as GraphResultsMatrix;
                if (graphResultsMatrixTemp != null)
                {
                    var display = axis.GetDisplayedVariableWithOverride(0);
                    if (display != null)
                    {
                        if (graphResultsMatrixTemp.ContainsVariableOriginal(display.Id))
                        {
                            curveAxis = new CurveAxis(axis, axis.GetDisplayedVariableWithOverride(0), graphResultsMatrix);
                        }
                    }
                }
            }
            return curveAxis;
        }

        /// <summary>Return required size in graphics window points, i.e. not scaled by zooming.</summary>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            return SizeF.Empty;
        }
        #endregion

        #region private methods

        private void ClearRegions()
        {
            if (_curvesClipRegion != null)
            {
                _curvesClipRegion.Dispose();
                _curvesClipRegion = null;
            }
            if (_symbolsClipRegion != null)
            {
                _symbolsClipRegion.Dispose();
                _symbolsClipRegion = null;
            }
        }

        /// <summary>
        /// Asks every curve for its nearest point and keeps the closest. When
        /// DataPointDistance.Update reports true, it switches to that curve. A hit needs a distance
        /// from 0 up to but not including 25. Example: a Distance of 16 (4 pixels) hits, while 25
        /// misses.
        /// </summary>
        public override HitTestResult TestMouseOver(Point point, MainGraph mainGraph, SizingAction lastSizingAction)
        {
            if (!_alreadyDisposed)
            {
                // Points outside this layer's area are never tested against the curves.
                if (Contains(point, mainGraph, 0f))
                {
                    DataPointDistance dataPointDistance = null;
                
                    GraphCurveDisplay curve = null;

                    foreach (GraphCurveDisplay graphCurveDisplay in this._curveDisplayList)
                    {
                        DataPointDistance pointDistance = graphCurveDisplay.FindNearestPoint(point);
                        if ((pointDistance)!= (null) && pointDistance.IsDefined)
                        {
                            if (dataPointDistance == (null))
                            {
                                dataPointDistance = pointDistance;
                                curve = graphCurveDisplay;
                            }
                            else
                            {
                                if (dataPointDistance.Update(pointDistance))
                                {
                                    curve = graphCurveDisplay;
                                }
                            }
                        }
                    }

                    if (dataPointDistance != (null))
                    {
                        if (dataPointDistance.Distance >= 0 && dataPointDistance.Distance < (MaxDistance * MaxDistance))
                        {
                            return new HitTestResult(curve, SizingAction.None, dataPointDistance);
                        }
                    }
                }
            }

            return HitTestResult.None;

        }

        /// <summary>
        /// Invalidates the old selected points, with bitmap regeneration, before the selection
        /// changes. It then invalidates only the new point's area, so both the old and the new
        /// highlight are repainted.
        /// </summary>
        public void SelectPoint(IGraphCurve curveToSelect, int displayPointIndex, int matrixPointIndex)
        {
            if (!_alreadyDisposed)
            {
                InvalidateSelectedPoints(true);
                _graphResultsMatrixSelection.SelectPoint(curveToSelect, displayPointIndex, matrixPointIndex);
                InvalidatePoint(curveToSelect, displayPointIndex);
            }
        }

        /// <summary>
        /// Redraw is suspended so the two invalidations merge: the old selection without bitmap
        /// regeneration, the new selection with it. ResumeRedraw runs even if selecting throws.
        /// </summary>
        public void SelectCurve(IGraphCurve curveToSelect, bool doSelectEntireCurve = false)
        {
            if (!_alreadyDisposed)
            {
                try
                {
                    Parent.SuspendRedraw();
                    InvalidateSelectedPoints(false);
                    _graphResultsMatrixSelection.SelectCurve(curveToSelect, doSelectEntireCurve);
                    InvalidateSelectedPoints(true);
                }
                finally
                {
                    Parent.ResumeRedraw();
                }
            }
        }

        /// <summary>
        /// Does nothing without a parent control, because a Graphics from that control is needed to
        /// measure symbol sizes. Each display range is selected and then its area is invalidated
        /// with bitmap regeneration.
        /// </summary>
        public void SelectPoints(IGraphCurve curveToSelect, PointSelectionCollection selectionDisplay, int matrixPointStart, int matrixPointEnd)
        {
            if (!_alreadyDisposed)
            {
                if (Parent.ParentControl != null)
                {
                    try
                    {
                        Parent.SuspendRedraw();
                        InvalidateSelectedPoints(true);

                        using (Graphics graphics = Parent.ParentControl.CreateGraphics())
                        {
                            for (int i = 0; i < selectionDisplay.Count; i++)
                            {
                                _graphResultsMatrixSelection.SelectPoints(curveToSelect, selectionDisplay[i].Start, selectionDisplay[i].End, matrixPointStart, matrixPointEnd);
                                InvalidatePoints(graphics, selectionDisplay[i].Start, selectionDisplay[i].End, RequireRegenerateBitmap.Yes);
                            }
                        }
                    }
                    finally
                    {
                        Parent.ResumeRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Same sequence as SelectPoints. Each range in the collection goes to the selection's
        /// SelectPoints in turn, and its area is invalidated with bitmap regeneration.
        /// </summary>
        public void AddSelectedPoints(IGraphCurve curveToSelect, PointSelectionCollection selection, int matrixPointStart, int matrixPointEnd)
        {
            if (!_alreadyDisposed)
            {
                if (Parent.ParentControl != null)
                {
                    try
                    {
                        Parent.SuspendRedraw();
                        InvalidateSelectedPoints(true);

                        using (Graphics graphics = Parent.ParentControl.CreateGraphics())
                        {
                            for (int i = 0; i < selection.Count; i++)
                            {
                                _graphResultsMatrixSelection.SelectPoints(curveToSelect, selection[i].Start, selection[i].End, matrixPointStart, matrixPointEnd);
                                InvalidatePoints(graphics, selection[i].Start, selection[i].End, RequireRegenerateBitmap.Yes);
                            }
                        }
                    }
                    finally
                    {
                        Parent.ResumeRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike SelectPoint, the existing selection is not invalidated first, because those
        /// points stay selected.
        /// </summary>
        public void AddSelectedPoint(IGraphCurve curveToSelect, int displayPointIndex, int matrixPointIndex)
        {
            if (!_alreadyDisposed)
            {
                _graphResultsMatrixSelection.AddSelectedPoint(curveToSelect, displayPointIndex, matrixPointIndex);
                InvalidatePoint(curveToSelect, displayPointIndex);
            }
        }

        /// <summary>
        /// Uses the expanded-symbol bounds so the marker around the point is repainted. Empty
        /// bounds, returned while the axis scales are not calculated, invalidate nothing.
        /// </summary>
        private void InvalidatePoint(IGraphCurve curve, int pointIndex)
        {
            if (Parent.ParentControl != null)
            {
                Rectangle bounds;
                using (Graphics graphics = Parent.ParentControl.CreateGraphics())
                {
                    bounds = this.GetPointBounds(graphics, curve, pointIndex, PointBoundsType.IncludeExpandedSymbol);
                }
                if (!bounds.IsEmpty)
                {
                    Parent.Invalidate(bounds, ForceUpdate.No);
                }
            }
        }

        /// <summary>
        /// A negative start or end skips the call. Otherwise the range is applied to the matrix of
        /// the currently selected curve.
        /// </summary>
        private void InvalidatePoints(Graphics graphics, int startPoint, int endPoint, RequireRegenerateBitmap regenerateBitmap)
        {
            if (!_alreadyDisposed)
            {
                if (startPoint >= 0 && endPoint >= 0)
                {
                    InvalidatePoints(graphics, _graphResultsMatrixSelection.Curve.GraphResultsMatrix as GraphResultsMatrix, startPoint, endPoint, regenerateBitmap);
                }
            }
        }

        /// <summary>
        /// For each selected display range, maps the start and end back to original point indexes
        /// through the cached display positions. It then invalidates that original range on every
        /// curve of the matrix. curveChanging decides whether the bitmap is regenerated, and with a
        /// visible legend it also invalidates the whole graph.
        /// </summary>
        public void InvalidateSelectedPoints(bool curveChanging)
        {
            if (!_alreadyDisposed)
            {
                if (_graphResultsMatrixSelection != null && this.Parent != null && this.Parent.ParentControl != null)
                {
                    using (Graphics graphics = Parent.ParentControl.CreateGraphics())
                    {
                        foreach (PointSelection selectedRange in _graphResultsMatrixSelection.SelectedPointRangesInternal)
                        {
                            // Get the cached positions for this results matrix
                            GraphResultsMatrix graphResultsMatrix = _graphResultsMatrixSelection.Curve.GraphResultsMatrix as GraphResultsMatrix;
                            if (graphResultsMatrix != null)
                            {
                                VariableDisplayPosition cachedDisplayPositions = graphResultsMatrix.Cache.GetVariableDisplayPosition(
                                    (CurveAxis)_graphResultsMatrixSelection.Curve.XAxis, (CurveAxis)_graphResultsMatrixSelection.Curve.YAxis);
                                // These points might just require a redraw, or a regeneration of the bitmap.
                                int originalStart = cachedDisplayPositions.GetFirstOriginalPointIndex(selectedRange.Start);
                                // The end is mapped with GetFirstOriginalPointIndex too, so for a
                                // display point that stands for several original points, only the
                                // first of them marks the end.
                                int originalEnd = cachedDisplayPositions.GetFirstOriginalPointIndex(selectedRange.End);
                                this.InvalidatePoints(graphics, originalStart, originalEnd, curveChanging ? RequireRegenerateBitmap.Yes : RequireRegenerateBitmap.No);
                            }
                        }
                    }
                    if ((Parent.Legend != null && Parent.Legend.Visible) && curveChanging)
                    {
                        Parent.Invalidate(ForceUpdate.No);//legend title etc change
                    }
                }
            }
        }

        /// <summary>
        /// Returns Rectangle.Empty until both axes have calculated scales, or when the matrix is
        /// not a GraphResultsMatrix. Otherwise it reads the cached screen position of the point and
        /// builds the box for the requested bounds type.
        /// </summary>
        private Rectangle GetPointBounds(Graphics graphics, IGraphCurve curve, int pointIndex, PointBoundsType pointBoundsType)
        {
            Rectangle result = Rectangle.Empty;
            AxisDefinition xAxis = curve.XAxis.Axis as AxisDefinition;
            AxisDefinition yAxis = curve.YAxis.Axis as AxisDefinition;

            if (xAxis != null && xAxis.ScaleCalculated && yAxis != null && yAxis.ScaleCalculated)
            {
                GraphResultsMatrix graphResultsMatrix = curve.GraphResultsMatrix as GraphResultsMatrix;
                if (graphResultsMatrix != null)
                {
                    // Get the cached positions for this results matrix
                    VariableDisplayPosition cachedDisplayPositions = graphResultsMatrix.Cache.GetVariableDisplayPosition((CurveAxis)curve.XAxis, (CurveAxis)curve.YAxis);
                    // This point might just require a redraw, or a regeneration of the bitmap
                    Point point = cachedDisplayPositions[pointIndex].Point;

                    if (pointBoundsType == PointBoundsType.SymbolOnlyIfUsed)
                    {
                        GraphCurveDisplaySettings displaySettings = this.FindDisplaySettings(curve);
                        result = GetPointBoundsNoSymbol(point.X, point.Y);
                        if ((displaySettings != null) && (displaySettings.HasSymbol || displaySettings.HasExtraSymbol))
                        {
                            // Inflate by the full symbol size adds that size on each side.
                            // Example: a 12×12 symbol turns the 2×2 box into 26×26.
                            result.Inflate(GraphSymbol.GetSize(graphics, this.Parent.CurvesSettings.SymbolSize, GraphRectangleUnits, FontRatio));
                        }
                    }
                    else
                    {
                        if (pointBoundsType == PointBoundsType.IncludeExpandedSymbol)
                        {
                            result = this.GetPointBoundsWithExpandedSymbol(graphics, point.X, point.Y);
                        }
                        else
                        {
                            result = GetPointBoundsNoSymbol(point.X, point.Y);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when the curve is not in the list or after Dispose. GetPointBounds then
        /// treats the curve as having no symbol.
        /// </summary>
        private GraphCurveDisplaySettings FindDisplaySettings(IGraphCurve curve)
        {
            if (!this._alreadyDisposed)
            {
                int actualIndex = this.FindCurve(curve.GraphResultsMatrix as GraphResultsMatrix, (CurveAxis)curve.XAxis, (CurveAxis)curve.YAxis);
                if (actualIndex >= 0)
                {
                    return this._curveDisplayList[actualIndex].DisplaySettings;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches with the GraphCurve == operator and returns the first match, or null.
        /// </summary>
        internal GraphCurveDisplay FindCurveDisplay(GraphCurve curveToFind)
        {
            GraphCurveDisplay result = null;
            if (!this._alreadyDisposed)
            {
                for (int i = 0; i < _curveDisplayList.Count; i++)
                {
                    if (_curveDisplayList[i].GraphCurve == curveToFind)
                    {
                        result = _curveDisplayList[i];
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// With Guid.Empty, every curve of the matrix matches. Otherwise the curve's X axis must
        /// contain the variable or its Y axis must display it. Always returns a list, which is
        /// empty after Dispose.
        /// </summary>
        internal List<GraphCurveDisplay> FindCurveDisplayObjects(GraphResultsMatrix graphResultsMatrix, Guid variableId)
        {
            List<GraphCurveDisplay> foundCurves = new List<GraphCurveDisplay>();
            if (!this._alreadyDisposed)
            {
                for (int i = 0; i < _curveDisplayList.Count; i++)
                {
                    GraphCurveDisplay curve = _curveDisplayList[i];
                    if (curve.ResultsMatrix == graphResultsMatrix &&
                        //if a variable id is supplied, match on it, otherwise just look at matching matrixes
                        (variableId != Guid.Empty ? curve.XAxis.Axis.ContainsVariable(variableId) || curve.YAxis.Axis.DisplayedVariables.Contains(variableId) : true))
                    {
                        foundCurves.Add(curve);
                    }
                }
            }
            return foundCurves;
        }

        /// <summary>
        /// Starts from a foreground-only regeneration. Any matching curve on a non-foreground
        /// matrix makes the redraw use the caller's forceUpdate, and if that curve is also
        /// unselected the whole bitmap is regenerated. When every match is foreground, or nothing
        /// matches, the update is forced.
        /// </summary>
        public void Redraw(GraphResultsMatrix graphResultsMatrix, Guid variableId, ForceUpdate forceUpdate)
        {
            List<GraphCurveDisplay> curvesToRedraw = FindCurveDisplayObjects(graphResultsMatrix, variableId);
            RequireRegenerateBitmap regenBitmap = RequireRegenerateBitmap.Foreground;
            bool curveLayeringUnique = true;

            foreach (GraphCurveDisplay curve in curvesToRedraw)
            {
                if (!curve.GraphCurve.GraphResultsMatrix.IsForeground)
                {
                    curveLayeringUnique = false;
                    if (!curve.IsSelected)
                    {
                        regenBitmap = RequireRegenerateBitmap.Yes;
                    }
                }
            }

            this.Redraw(curveLayeringUnique ?
                            ForceUpdate.Yes :
                            forceUpdate, regenBitmap);
        }

        /// <summary>
        /// Only Yes marks the cached bitmap dirty. Foreground and No leave it in place before the
        /// base redraw runs.
        /// </summary>
        public override void Redraw(ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap)
        {
            if (regenerateBitmap == RequireRegenerateBitmap.Yes)
            {
                this.ClearBitmap();
            }
            base.Redraw(forceUpdate, regenerateBitmap);
        }

        /// <summary>
        /// Grows by the half symbol size plus one more pixel on each side. Example: a 14×14 symbol
        /// gives a half size of 11, so the 2×2 box grows by 12 per side to 26×26.
        /// </summary>
        private Rectangle GetPointBoundsWithExpandedSymbol(Graphics graphics, int xDisplay, int yDisplay)
        {
            Rectangle result = GetPointBoundsNoSymbol(xDisplay, yDisplay);
            Size symbolSize = GraphSymbol.GetSize(graphics, this.Parent.CurvesSettings.SymbolSize, GraphRectangleUnits, FontRatio);
            Size halfsymbolSize = new Size(Math.Max(symbolSize.Width / 2, 10) + 1, Math.Max(symbolSize.Height / 2, 10) + 1);
            result.Inflate((halfsymbolSize.Width+1), (halfsymbolSize.Height+1));
            return result;
        }

        /// <summary>
        /// 2×2 box whose top-left corner is one pixel up and left of the point.
        /// </summary>
        private static Rectangle GetPointBoundsNoSymbol(int xDisplay, int yDisplay)
        {
            return new Rectangle(xDisplay - 1, yDisplay - 1, 2, 2);
        }
        #endregion

        #region public overrides

        [System.ComponentModel.Localizable(false)]
        public override string ToString()
        {
            // Returns a fixed name that is not localized.
            return "GraphCurveDisplayObject";
        }


        /// <summary>
        /// Invalidates the screen area covered by a range of original points on every curve of the
        /// matrix along the first X axis. The point before the start index is included.
        /// </summary>
        public void InvalidatePoints(Graphics graphics, GraphResultsMatrix graphResultsMatrix, int startPoint, int endPoint, RequireRegenerateBitmap regenerateBitmap)
        {
            CurveAxis[] xCurveAxes = this.FindXAxes(graphResultsMatrix);
            foreach (CurveAxis xCurveAxis in xCurveAxes)
            {
                // Visits Y axes 0 to 3 of Parent.AxesY, so that collection must hold at least four
                // entries.
                for (int i = 0; i < 4; i++)
                {
                    AxisDefinition yAxisDefinition = Parent.AxesY[i];
                    if (yAxisDefinition.Visible == false)
                    {
                        continue;
                    }
                    // Bounds are merged per Y axis, so each visible Y axis leads to at most one
                    // invalidate call covering all of its curves.
                    Rectangle bounds = Rectangle.Empty;
                    for (int j = 0; j < yAxisDefinition.DisplayedVariablesCount; j++)
                    {
                        IVariableDisplay variableDisplay = yAxisDefinition.GetDisplayedVariableWithOverride(j);
                        int variableIndex;
                        if (graphResultsMatrix.ContainsVariable(variableDisplay.Id, out variableIndex))
                        {
                            // This curve is built only to carry the axes and variable into the
                            // cache lookup and GetPointBounds. It is never added to the list.
                            GraphCurve curve = new GraphCurve(graphResultsMatrix, xCurveAxis.Axis, xCurveAxis.Variable, yAxisDefinition, variableDisplay);
                            //for lines between points.
                            int pointBeforeStart = startPoint;
                            // Starting one point early also repaints the line segment that joins
                            // the range to the point before it. Example: start 5 becomes 4, while
                            // start 0 stays 0.
                            if (startPoint > 0)
                            {
                                pointBeforeStart = startPoint - 1;//get point before start
                            }
                            VariableDisplayPosition cachedDisplayPositions = graphResultsMatrix.Cache.GetVariableDisplayPosition(xCurveAxis, curve.YCurveAxis);
                            // Original indexes are turned into display indexes. A negative start
                            // makes the loop below run zero times.
                            int displayPosStart = cachedDisplayPositions.GetDisplayPointIndex(pointBeforeStart);
                            int displayPosEnd = cachedDisplayPositions.GetDisplayPointIndex(endPoint);
                            for (int displayPointIndex = displayPosStart; displayPointIndex >= 0 && displayPointIndex <= displayPosEnd; displayPointIndex++)
                            {
                                if (displayPointIndex >= graphResultsMatrix.NumberOfCachedPoints)
                                {
                                    //sometimes this routine gets passed a graph results matrix with fewer points
                                    //than the graph results matrix on the display items list.
                                    //as far as I have found expected behaviour, so just stop work.
                                    break;
                                }

                                Rectangle pointBounds = GetPointBounds(graphics, curve, displayPointIndex, PointBoundsType.IncludeExpandedSymbol);
                                if (!pointBounds.IsEmpty)
                                {
                                    if (bounds.IsEmpty)
                                    {
                                        bounds = pointBounds;
                                    }
                                    else
                                    {
                                        // Grows the box to the smallest rectangle that holds both,
                                        // the same result as Rectangle.Union for two non-empty
                                        // boxes.
                                        int left = Math.Min(bounds.Left, pointBounds.Left);
                                        int right = Math.Max(bounds.Right, pointBounds.Right);
                                        int top = Math.Min(bounds.Top, pointBounds.Top);
                                        int bottom = Math.Max(bounds.Bottom, pointBounds.Bottom);
                                        bounds = new Rectangle(left, top, right - left, bottom - top);
                                    }
                                }
                            }
                        }
                    }
                    if (!bounds.IsEmpty)
                    {
                        Parent.Invalidate(bounds, ForceUpdate.No, regenerateBitmap);
                    }
                }
            }
        }

        /// <summary>
        /// Makes every curve reset its display settings. It does not itself mark the bitmap dirty,
        /// so callers such as ResultsAdded do that separately.
        /// </summary>
        public override void ClearCache()
        {
            if (_alreadyDisposed == false)
            {
                //ask all of our using curve displays to update.
                foreach (GraphCurveDisplay curveDisplay in _curveDisplayList)
                {
                    curveDisplay.ResetDisplaySettings();
                }
            }
        }

        /// <summary>
        /// True only when the curve matches the selection's results and variable, at least one
        /// point is already selected, and the matrix allows many points that need not be
        /// contiguous. Every other case returns false.
        /// </summary>
        internal bool CanSelectPoint(IGraphCurve graphCurve, int pointIndex)
        {
            // Determine if we can select the point
            bool result = false;

            if (!_alreadyDisposed)
            {
                if (this.SameResultsAndVariable(graphCurve))
                {
                    int selectionCount = this._graphResultsMatrixSelection.NumberOfSelectedPoints;
                    if (selectionCount > 0)
                    {
                        if (graphCurve.GraphResultsMatrix.CanSelectMultiplePoints)
                        {
                            if (!graphCurve.GraphResultsMatrix.CanOnlySelectContiguousPoints)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        internal void ClearSelection()
        {
            if (_graphResultsMatrixSelection != null)
            {
                _graphResultsMatrixSelection.Reset();
            }
        }

        /// <summary>
        /// The selection is told about the inserted points first, then the bitmap is marked for
        /// rebuilding.
        /// </summary>
        public override void OnInsertedPoints(GraphResultsMatrix graphResultsMatrix, InsertedPointsEventArgs e)
        {
            if (_graphResultsMatrixSelection != null)
            {
                _graphResultsMatrixSelection.OnInsertedPoints(graphResultsMatrix, e);
            }
            this.ClearBitmap();
        }

        public override void OnRemovedPoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e, int originalSelectedIndex)
        {
            if (_graphResultsMatrixSelection != null)
            {
                _graphResultsMatrixSelection.OnRemovedPoints(graphResultsMatrix, e, originalSelectedIndex);
            }
            this.ClearBitmap();
        }


        /// <summary>
        /// Returns the selection's value, or -1 when there is no selection object, for example
        /// after Dispose.
        /// </summary>
        public int OnBeforeRemovePoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e)
        {
            if (_graphResultsMatrixSelection != null)
            {
                return this._graphResultsMatrixSelection.OnBeforeRemovePoints(graphResultsMatrix, e);
            }
            return -1;
        }

        public void OnInsertedVariables(GraphResultsMatrix graphResultsMatrix, InsertedVariablesEventArgs e)
        {
            if (!_alreadyDisposed)
            {
                if (_graphResultsMatrixSelection != null)
                {
                    _graphResultsMatrixSelection.OnInsertedVariables(graphResultsMatrix, e);
                }

                //ask all of our using curve displays to update.
                foreach (GraphCurveDisplay curveDisplay in this._curveDisplayList)
                {
                    curveDisplay.OnVariablesChanged();
                }

                this.ClearBitmap();
            }
        }
        /// <summary>
        /// Removes the curves of this matrix that use any removed variable on either axis,
        /// reordering manual styles. It then tells the matrix's remaining curves that their
        /// variables changed and updates the selection last.
        /// </summary>
        public void OnRemovedVariables(GraphResultsMatrix graphResultsMatrix, RemovedVariablesEventArgs e)
        {
            if (!_alreadyDisposed)
            {
                foreach (Guid yVariableId in e.Variables)
                {
                    RemoveCurves(yVariableId, graphResultsMatrix);
                }

                //ask all of our using curve displays to update.
                foreach (GraphCurveDisplay curveDisplay in this._curveDisplayList)
                {
                    if (curveDisplay.ResultsMatrix == graphResultsMatrix)
                    {
                        curveDisplay.OnVariablesChanged();
                    }
                }

                if (_graphResultsMatrixSelection != null)
                {
                    _graphResultsMatrixSelection.OnRemovedVariables(graphResultsMatrix, e);
                }
               
                this.ClearBitmap();
            }
        }

        internal void OnSelectionChanged(GraphSelectionEventArgs e)
        {
            this.Parent.OnSelectionChanged(e);
        }

        private bool SameResultsAndVariable(IGraphCurve compare)
        {
            if (_graphResultsMatrixSelection != null)
            {
                return _graphResultsMatrixSelection.SameResultsAndVariable(compare);
            }
            return false;
        }

        /// <summary>
        /// Adds curves only for the new matrix, then resets display settings on every curve and
        /// marks the bitmap dirty.
        /// </summary>
        public void ResultsAdded(ResultsEventArgs e)
        {
            AddCurves(e.ResultsMatrix as GraphResultsMatrix);
            ClearCache();
            ClearBitmap();
        }

        /// <summary>
        /// When the event's matrix is not a GraphResultsMatrix the cast gives null, and every curve
        /// is removed. ManualSettingsCopied skips the reordering of manual styles.
        /// </summary>
        public void ResultsRemoved(ResultsEventArgs e)
        {
            RemoveCurves(e.ResultsMatrix as GraphResultsMatrix, e.ManualSettingsCopied);
            ClearCache();//need to ensure that the figure legend is also redrawn.
            ClearBitmap();
        }

        /// <summary>
        /// Walks backwards so RemoveCurveAt does not shift indexes still to be visited. Removes
        /// each curve whose X or Y axis is the changed axis and does not re-add any.
        /// </summary>
        public void DisplayedVariablesChanged(AxisVariablesEventArgs e)
        {
            if (!_alreadyDisposed)
            {
                //do remove all for a specific axis
                for (int curvesIndex = _curveDisplayList.Count - 1; curvesIndex >= 0; curvesIndex--)
                {
                    if (_curveDisplayList[curvesIndex].XAxis.Axis == e.Axis)
                    {
                        //e.Axis is sent from axes of curve displays.
                        RemoveCurveAt(curvesIndex, true);
                    }
                    else
                    {
                        if (_curveDisplayList[curvesIndex].YAxis.Axis == e.Axis)
                        {
                            //e.Axis is sent from axes of curve displays.
                            RemoveCurveAt(curvesIndex, true);
                        }
                    }
                }

                SetFirstCurve();
                ClearBitmap();
            }
        }

        public void FixManualCurveSettings(List<Guid> originalVariables, List<Guid> newVariables)
        {
            CurvesDisplaySettings curveSettings = this.MainGraph.CurvesSettings as CurvesDisplaySettings;
            if (curveSettings != null)
            {
                // User settings will only be updated if there is a manual curve scheme
                if (!curveSettings.AutoGenerateStyle)
                {
                    StyleScheme<CurveSettings> manualScheme = curveSettings.ManualSchemes.GetActiveScheme();
                    var matrixList = this.GetCurveManualSettings(originalVariables, newVariables);
                    this.UpdateManualScheme(matrixList, manualScheme);
                }
            }
        }

        /// <summary>
        /// Makes one record per matrix in the graph's curve collection, in collection order,
        /// special curves included. Example: matrices holding 3 and then 2 of the original
        /// variables get start indexes 0 and 3.
        /// </summary>
        private List<ResultsMatrixManualSettings> GetCurveManualSettings(List<Guid> originalVariables, List<Guid> newVariables)
        {
            List<ResultsMatrixManualSettings> matrixList = new List<ResultsMatrixManualSettings>();
            GraphCurvesCollection curveArray = this.Parent.Curves as GraphCurvesCollection;
            if (curveArray != null)
            {
                int originalStartIndex = 0;
                foreach (IGraphResultsMatrix graphResultsMatrix in curveArray)
                {
                    ResultsMatrixManualSettings matrixManualSettings = new ResultsMatrixManualSettings(graphResultsMatrix as GraphResultsMatrix, originalStartIndex);
                    foreach (Guid variableId in originalVariables)
                    {
                        if (graphResultsMatrix.ContainsVariable(variableId))
                        {
                            matrixManualSettings.OriginalVariables.Add(variableId);
                        }
                    }

                    foreach (Guid variableId in newVariables)
                    {
                        if (graphResultsMatrix.ContainsVariable(variableId))
                        {
                            matrixManualSettings.NewVariables.Add(variableId);
                        }
                    }
                    matrixList.Add(matrixManualSettings);
                    originalStartIndex += matrixManualSettings.OriginalVariables.Count;
                }
            }

            return matrixList;
        }

        /// <summary>
        /// Builds the new flat style list one block per non-special matrix. A new variable that was
        /// also in the original list keeps its old style, and styles of original variables that are
        /// gone become spares. Empty slots are then filled from the spares in order, or from
        /// GetUniqueManualSettings, which is given every style used so far. Spares that are never
        /// used go at the end.
        /// </summary>
        private void UpdateManualScheme(List<ResultsMatrixManualSettings> matrixList, StyleScheme<CurveSettings> activeManualScheme)
        {
            List<CurveSettings> newCurveSettings = new List<CurveSettings>();
            List<CurveSettings> reusedCurveSettings = new List<CurveSettings>();
            List<CurveSettings> originalCurveSettings = new List<CurveSettings>(activeManualScheme.Values);
            List<CurveSettings> spareCurveSettings = new List<CurveSettings>();

            foreach (var matrixManualSettings in matrixList)
            {
                if (!matrixManualSettings.ResultsMatrix.IsSpecialCurve)
                {
                    List<CurveSettings> matrixSettings = new List<CurveSettings>();
                    List<CurveSettings> matrixSpareSettings = new List<CurveSettings>();
                    for (int i = 0; i < matrixManualSettings.NewVariables.Count; i++)
                    {
                        // Pre-filled with nulls so each slot lines up with a position in
                        // NewVariables, and the slots still null later mark variables that need a
                        // style.
                        matrixSettings.Add(null);
                    }

                    // Example: original [A,B,C] with styles [s0,s1,s2] at start 0, and new [C,D].
                    // C takes s2 and D stays null. A and B are gone, so s0 and s1 become spares. D
                    // later takes s0, and s1 is appended, giving [s2,s0,s1].
                    for (int i = 0; i < matrixManualSettings.NewVariables.Count; i++)
                    {
                        Guid matchVariable = matrixManualSettings.NewVariables[i];
                        int originalIndex = matrixManualSettings.OriginalVariables.IndexOf(matchVariable);
                        if (originalIndex >= 0)
                        {
                            // Original styles are read at OriginalStartIndex plus the variable's
                            // position, so the scheme must hold a style for every original
                            // variable of each earlier matrix.
                            matrixSettings[i] = originalCurveSettings[matrixManualSettings.OriginalStartIndex + originalIndex];
                            reusedCurveSettings.Add(originalCurveSettings[matrixManualSettings.OriginalStartIndex + originalIndex]);
                        }
                    }

                    for (int i = 0; i < matrixManualSettings.OriginalVariables.Count; i++)
                    {
                        int newIndex = matrixManualSettings.NewVariables.IndexOf(matrixManualSettings.OriginalVariables[i]);
                        if (newIndex < 0)
                        {
                            matrixSpareSettings.Add(originalCurveSettings[matrixManualSettings.OriginalStartIndex + i]);
                        }
                    }

                    if (matrixSpareSettings.Count > 0)
                    {
                        // add spare curves so we know which ones to reuse for new curves
                        spareCurveSettings.AddRange(matrixSpareSettings);
                    }

                    // add to new as a block so we know where to look for spare curves
                    newCurveSettings.AddRange(matrixSettings);
                }
            }

            // If the curve settings are not CurvesDisplaySettings, nothing fills the null slots
            // and they are saved as nulls.
            CurvesDisplaySettings curveSettings = this.MainGraph.CurvesSettings as CurvesDisplaySettings;
            if (curveSettings != null)
            {
                for (int i = 0; i < newCurveSettings.Count; i++)
                {
                    if (newCurveSettings[i] == null)
                    {
                        if (spareCurveSettings.Count > 0)
                        {
                            newCurveSettings[i] = spareCurveSettings[0];
                            spareCurveSettings.RemoveAt(0); //No longer spare, so remove the entry.
                        }
                        else
                        {
                            // Each new style is added to the reused list so the next call to
                            // GetUniqueManualSettings sees it too.
                            newCurveSettings[i] = curveSettings.GetUniqueManualSettings(reusedCurveSettings);
                            reusedCurveSettings.Add(newCurveSettings[i]);
                        }
                    }
                }
            }

            //Only include spare curves which where not used.
            if (spareCurveSettings.Count > 0)
            {
                newCurveSettings.AddRange(spareCurveSettings);
            }

            // Replaces the whole array of the active scheme in one assignment.
            activeManualScheme.Values = newCurveSettings.ToArray();
        }

        public override void OnDisplaySettingsChanged()
        {
            ClearBitmap();
        }

        /// <summary>
        /// Marks the bitmap dirty only if at least one matching curve is unselected. When only
        /// selected curves changed, the cached bitmap is kept.
        /// </summary>
        public override void OnModifiedPointValues(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges, Guid variableId)
        {
            List<GraphCurveDisplay> curvesToRedraw = FindCurveDisplayObjects(graphResultsMatrix, variableId);
            foreach (GraphCurveDisplay curve in curvesToRedraw)
            {
                if (!curve.IsSelected)
                {
                    this.ClearBitmap();
                    break;
                }
            }
        }

        public override void OnModifiedPointFlags(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges)
        {
            ClearBitmap();
        }

        public override void OnSizeChanged()
        {
            ClearBitmap();
        }

        /// <summary>
        /// Cached screen positions have changed, so the bitmap, which holds curves at their old
        /// positions, is marked for rebuilding.
        /// </summary>
        public override void ClearCachedPositions()
        {
            base.ClearCachedPositions();

            ClearBitmap();
        }

        public override void ClearCachedPositions(AxisDefinition axis)
        {
            base.ClearCachedPositions(axis);

            ClearBitmap();
        }
        #endregion

        #region private methods

        /// <summary>
        /// For each visible Y axis, makes one curve per displayed variable that the matrix
        /// contains. Entries are appended without looking for an existing curve with the same
        /// matrix and axes.
        /// </summary>
        private void AddCurves(GraphResultsMatrix graphResultsMatrix)
        {
            if (_alreadyDisposed == false)
            {
                CurveAxis[] xCurveAxes = FindXAxes(graphResultsMatrix);
                foreach (CurveAxis xCurveAxis in xCurveAxes)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        AxisDefinition yAxisDefinition = Parent.AxesY[i];
                        if (yAxisDefinition.IsVisible)
                        {
                            int originalVariableIndex = 0;
                            for (int j = 0; j < yAxisDefinition.DisplayedVariablesCount; j++)
                            {
                                IVariableDisplay variableDisplay = yAxisDefinition.GetDisplayedVariableWithOverride(originalVariableIndex);
                                int variableIndex;
                                if (graphResultsMatrix.ContainsVariable(variableDisplay.Id, out variableIndex))
                                {
                                    GraphCurveDisplay curveDisplay = new GraphCurveDisplay(this.Parent, this, new GraphCurve(graphResultsMatrix, xCurveAxis, new CurveAxis(yAxisDefinition, variableDisplay, graphResultsMatrix)));
                                    this._curveDisplayList.Add(curveDisplay);
                                }
                                originalVariableIndex++;
                            }
                        }
                    }
                    SetFirstCurve();
                }
            }
        }

        /// <summary>
        /// A null matrix removes every curve, without reordering manual styles. Otherwise it walks
        /// backwards and records each removed index unless that curve is last in the list at that
        /// moment. Example: in a list of 5, removing entries 4 and 2 records only [2].
        /// </summary>
        private void RemoveCurves(GraphResultsMatrix graphResultsMatrix, bool manualSettingsCopied = false)
        {
            if (_alreadyDisposed == false)
            {
                if (graphResultsMatrix == null)
                {
                    //clear all
                    while (this._curveDisplayList.Count > 0)
                    {
                        RemoveCurveAt(this._curveDisplayList.Count - 1, true);
                    }
                }
                else
                {
                    List<int> curvesRemoved = new List<int>();
                    //clear only those corresponding to the result
                    for (int curvesIndex = this._curveDisplayList.Count - 1; curvesIndex >= 0; curvesIndex--)
                    {
                        if (this._curveDisplayList[curvesIndex].ResultsMatrix == graphResultsMatrix)
                        {
                            if (curvesIndex < _curveDisplayList.Count - 1)
                            {
                                curvesRemoved.Add(curvesIndex);
                            }
                            RemoveCurveAt(curvesIndex, true);
                        }
                    }

                    // The recorded indexes go to the manual style reorder unless the caller has
                    // already copied the styles.
                    if (!manualSettingsCopied)
                    {
                        ReorderManualSettingsAfterRemove(curvesRemoved);
                    }
                }

                SetFirstCurve();
            }
        }

        private void ReorderManualSettingsAfterRemove(List<int> curvesRemoved)
        {
            if (curvesRemoved.Count > 0)
            {
                CurvesDisplaySettings curveSettings = this.MainGraph.CurvesSettings as CurvesDisplaySettings;
                if (curveSettings != null)
                {
                    curveSettings.ReorderManualSettingsAfterRemove(curvesRemoved);
                }
            }
        }

        /// <summary>
        /// Removes each curve that belongs to the matrix and uses the variable on its X or Y axis.
        /// It records indexes for the style reorder with the same not-last rule as the overload
        /// above.
        /// </summary>
        private void RemoveCurves(Guid variableId, GraphResultsMatrix matrix, bool manualSettingsCopied = false)
        {
            if (_alreadyDisposed == false)
            {
                // Indices of removed curves, used to reorder the manual settings
                List<int> curvesRemoved = new List<int>();

                for (int curvesIndex = this._curveDisplayList.Count - 1; curvesIndex >= 0; curvesIndex--)
                {
                    if (_curveDisplayList[curvesIndex].GraphCurve.GraphResultsMatrix == matrix && (_curveDisplayList[curvesIndex].XAxis.Variable.Id == variableId || _curveDisplayList[curvesIndex].YAxis.Variable.Id == variableId))
                    {
                        if (curvesIndex < _curveDisplayList.Count - 1)
                        {
                            curvesRemoved.Add(curvesIndex);
                        }
                        RemoveCurveAt(curvesIndex, true);
                    }
                }

                if (!manualSettingsCopied)
                {
                    ReorderManualSettingsAfterRemove(curvesRemoved);
                }

                SetFirstCurve();
            }
        }

        /// <summary>
        /// If the curve being removed is the selected one, the shared selection is reset first. The
        /// curve is then disposed and removed. With doResetSelected false, as in
        /// ClearCurveDisplayList, the selection is kept.
        /// </summary>
        private void RemoveCurveAt(int index, bool doResetSelected)
        {
            if (_alreadyDisposed == false)
            {
                if (doResetSelected && IsCurveSelected(_curveDisplayList[index].GraphCurve))
                {
                    _graphResultsMatrixSelection.Reset();
                }
                _curveDisplayList[index].Dispose();
                _curveDisplayList.RemoveAt(index);
            }
        }

        /// <summary>
        /// Full rebuild. It clears the list while keeping the selection, re-adds curves for every
        /// matrix in the graph's collection, then clears the selection if its matrix is no longer
        /// in that collection. Does nothing when Parent.Curves is not a GraphCurvesCollection.
        /// </summary>
        public override void UpdateCurves()
        {
            GraphCurvesCollection arrayOfMatrices = Parent.Curves as GraphCurvesCollection;
            if (arrayOfMatrices != null)
            {
                ClearCurveDisplayList();
                _firstCurve = null;
                foreach (IGraphResultsMatrix graphResultsMatrix in arrayOfMatrices)
                {
                    UpdateCurves(graphResultsMatrix as GraphResultsMatrix);
                }

                //clear selection if it no longer exists (ie file removed)
                if (_graphResultsMatrixSelection != null)
                {
                    //does the curve still exist
                    bool removeSelection = true;
                    for (int i = 0; i < arrayOfMatrices.Count; i++)
                    {
                        // Compares matrices by reference, so a new matrix object for the same data
                        // still clears the selection.
                        if (this._graphResultsMatrixSelection.Curve.GraphResultsMatrix == arrayOfMatrices[i])
                        {
                            removeSelection = false;
                            break;
                        }
                    }
                    if (removeSelection)
                    {
                        ClearSelection();
                    }
                }

                SetFirstCurve();
            }
        }

        /// <summary>
        /// Counts existing curves of the matrix on the first X axis for Y axes 0 up to but not
        /// including lastYAxisIndex, one check per displayed variable position. A lastYAxisIndex of
        /// 0 gives 0.
        /// </summary>
        public int GetCurveCountUpToAxis(IGraphResultsMatrix resultsMatrix, int lastYAxisIndex)
        {
            int curveCount = 0;

            GraphResultsMatrix graphResultsMatrix = resultsMatrix as GraphResultsMatrix;
            if (graphResultsMatrix != null)
            {
                for (int i = 0; i < lastYAxisIndex; i++)
                {
                    AxisDefinition yAxis = Parent.AxesY[i];

                    for (int j = 0; j < yAxis.DisplayedVariablesCount; j++)
                    {
                        if (FindActualCurve(graphResultsMatrix, Parent.GetXAxis(0), yAxis, j).IsDefined)
                        {
                            curveCount++;
                        }
                    }
                }
            }
            return curveCount;
        }

        /// <summary>
        /// yVariableIndex is exclusive. It counts existing curves at variable positions 0 to
        /// yVariableIndex-1 on that Y axis, against the first X axis.
        /// </summary>
        public int GetCurveCountUpToVariableOnAxis(IGraphResultsMatrix resultsMatrix, IAxis yAxis, int yVariableIndex)
        {
            int curveCount = 0;
            GraphResultsMatrix graphResultsMatrix = resultsMatrix as GraphResultsMatrix;
            if (graphResultsMatrix != null)
            {
                for (int j = 0; j < yVariableIndex; j++)
                {
                    if (FindActualCurve(graphResultsMatrix, Parent.GetXAxis(0), yAxis, j).IsDefined)
                    {
                        curveCount++;
                    }
                }
            }
            return curveCount;
        }

        /// <summary>
        /// Collects settings for non-special curves whose zone has the id, or whose zone's file has
        /// it when isFile is true. Curves without a zone are skipped. The settings come from
        /// Parent.GetCurveDisplaySettings, not from the curve display itself.
        /// </summary>
        public List<GraphCurveDisplaySettings> GetCurveDisplaySettingsForFileOrZone(Guid fileOrZoneId, bool isFile)
        {
            List<GraphCurveDisplaySettings> displaySettingsList = new List<GraphCurveDisplaySettings>();

            for (int i = 0; i < _curveDisplayList.Count; i++)
            {
                GraphCurveDisplay curveDisplay = _curveDisplayList[i];
                GraphCurve graphCurve = curveDisplay.GraphCurve;
                if (graphCurve.GraphResultsMatrix != null && !graphCurve.GraphResultsMatrix.IsSpecialCurve)
                {
                    if (graphCurve.GraphResultsMatrix.Zone != null)
                    {
                        bool isSame;
                        if (isFile)
                        {
                            isSame = (graphCurve.GraphResultsMatrix.Zone.File != null && graphCurve.GraphResultsMatrix.Zone.File.Id == fileOrZoneId);
                        }
                        else
                        {
                            isSame = (graphCurve.GraphResultsMatrix.Zone.Id == fileOrZoneId);
                        }

                        if (isSame)
                        {
                            displaySettingsList.Add(this.Parent.GetCurveDisplaySettings(curveDisplay.GraphCurve.YAxis.Axis, curveDisplay.GraphCurve.YAxis.VariableIndex, curveDisplay.GraphCurve.GraphResultsMatrix));
                        }
                    }
                }
            }

            return displaySettingsList;
        }

        /// <summary>
        /// Removes from the front without resetting the selection, so UpdateCurves can decide
        /// afterwards whether the selection survives.
        /// </summary>
        private void ClearCurveDisplayList()
        {
            if (_alreadyDisposed == false)
            {
                while (_curveDisplayList.Count > 0)
                {
                    RemoveCurveAt(0, false);
                }
            }
        }

        /// <summary>
        /// Adds the displayed X variable and each displayed Y variable to the matrix if needed. A
        /// curve is created when the variable is allowed, its Y axis is visible and no curve with
        /// the same axes exists. A curve whose axis is hidden, or whose variable the matrix lacks,
        /// is removed.
        /// </summary>
        private void UpdateCurves(GraphResultsMatrix graphResultsMatrix)
        {
            if (_alreadyDisposed == false)
            {
                CurveAxis[] xCurveAxes = FindXAxes(graphResultsMatrix);
                foreach (CurveAxis xCurveAxis in xCurveAxes)
                {
                    if (xCurveAxis.Axis.DisplayedVariablesCount > 0)
                    {
                        //add the displayed x variable to the matrix if it is required.
                        var axis = xCurveAxis.Axis as AxisDefinition;
                        if (axis != null)
                        {
                            graphResultsMatrix.AddVariableIfRequired(axis.GetDisplayedVariableWithOverride(0));
                        }
                    }

                    // Unlike AddCurves, hidden Y axes are visited too, so their existing curves
                    // can be removed.
                    for (int i = 0; i < 4; i++)
                    {
                        AxisDefinition yAxisDefinition = Parent.AxesY[i];
                        int originalYVariableIndex = 0;
                        for (int j = 0; j < yAxisDefinition.DisplayedVariablesCount; j++)
                        {
                            IVariableDisplay variableDisplay = yAxisDefinition.GetDisplayedVariableWithOverride(originalYVariableIndex);
                            graphResultsMatrix.AddVariableIfRequired(variableDisplay);
                            int variableIndex;
                            CurveAxis curveAxis = new CurveAxis(yAxisDefinition, variableDisplay, graphResultsMatrix);
                            // The lookup runs before the containment test because both branches
                            // below use the index.
                            int curveIndex = FindCurve(graphResultsMatrix, xCurveAxis, curveAxis);
                            if (graphResultsMatrix.ContainsVariable(variableDisplay.Id, out variableIndex))
                            {
                                if (DoAddVariable(graphResultsMatrix, variableDisplay.Id))
                                {
                                    if (yAxisDefinition.Visible)
                                    {
                                        if (curveIndex < 0)
                                        {
                                            GraphCurveDisplay curveDisplay = new GraphCurveDisplay(this.Parent, this, new GraphCurve(graphResultsMatrix, xCurveAxis, curveAxis));
                                            this._curveDisplayList.Add(curveDisplay);
                                        }
                                    }
                                    else
                                    {
                                        //user hid the variable, so remove it.
                                        if (curveIndex >= 0)
                                        {
                                            RemoveCurveAt(curveIndex, true);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //different matrices should be on the same axis, so if doesn't contain the current variable index, defo not visible.
                                if (curveIndex >= 0)
                                {
                                    RemoveCurveAt(curveIndex, true);
                                }
                            }
                            originalYVariableIndex++;
                        }
                    }
                }
                SetFirstCurve();
            }
        }

        /// <summary>
        /// A null restriction list allows every variable. A non-null list allows only the ids it
        /// holds, so an empty list allows none.
        /// </summary>
        private bool DoAddVariable(GraphResultsMatrix graphResultsMatrix, Guid yVariableId)
        {
            bool result = true;
            if (graphResultsMatrix.RestrictVariableIds != null)
            {
                result = graphResultsMatrix.RestrictVariableIds.Contains(yVariableId);
            }
            return result;
        }

        /// <summary>
        /// Makes a new selection object each time, so anyone still holding the old FirstCurve keeps
        /// the previous first curve.
        /// </summary>
        private void SetFirstCurve()
        {
            if (_curveDisplayList != null && _curveDisplayList.Count > 0)
            {
                _firstCurve = new GraphCurveSelection(this);
                _firstCurve.SelectCurve(_curveDisplayList[0].GraphCurve);
            }
            else
            {
                _firstCurve = null;
            }
        }

        /// <summary>
        /// Matches the matrix by reference and both curve axes with CurveAxis ==. Returns -1 when
        /// nothing matches or after Dispose.
        /// </summary>
        private int FindCurve(GraphResultsMatrix graphResultsMatrix, CurveAxis xCurve, CurveAxis yCurve)
        {
            int result = -1;
            if (!this._alreadyDisposed)
            {
                for (int i = 0; i < _curveDisplayList.Count; i++)
                {
                    if (_curveDisplayList[i].ResultsMatrix == graphResultsMatrix && _curveDisplayList[i].XAxis == xCurve && _curveDisplayList[i].YAxis == yCurve)
                    {
                        result = i;
                        break;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Matches the axis objects and the Y variable index instead of whole CurveAxis values.
        /// Returns -1 when nothing matches.
        /// </summary>
        private int FindCurve(GraphResultsMatrix graphResultsMatrix, IAxis xAxis, IAxis yAxis, int yVariableIndex)
        {
            int result = -1;
            if (!this._alreadyDisposed)
            {
                for (int i = 0; i < _curveDisplayList.Count; i++)
                {
                    if (_curveDisplayList[i].ResultsMatrix == graphResultsMatrix && _curveDisplayList[i].XAxis.Axis == xAxis && _curveDisplayList[i].YAxis.Axis == yAxis && _curveDisplayList[i].YAxis.VariableIndex == yVariableIndex)
                    {
                        result = i;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same matching as the FindCurve overload with CurveAxis values, but it returns the curve,
        /// or GraphCurve.Undefined.
        /// </summary>
        public GraphCurve FindActualCurve(GraphResultsMatrix graphResultsMatrix, CurveAxis xCurve, CurveAxis yCurve)
        {
            GraphCurve result = GraphCurve.Undefined;
            if (!this._alreadyDisposed)
            {
                foreach (GraphCurveDisplay graphCurveDisplay in _curveDisplayList)
                {
                    if (graphCurveDisplay.ResultsMatrix == graphResultsMatrix && graphCurveDisplay.XAxis == xCurve && graphCurveDisplay.YAxis == yCurve)
                    {
                        result = graphCurveDisplay.GraphCurve;
                        break;
                    }
                }
            }
            return result;
        }

        public GraphCurve FindActualCurve(GraphResultsMatrix graphResultsMatrix, IAxis xAxis, IAxis yAxis, int yVariableIndex)
        {
            GraphCurve result = GraphCurve.Undefined;
            if (!this._alreadyDisposed)
            {
                foreach (GraphCurveDisplay graphCurveDisplay in _curveDisplayList)
                {
                    if (graphCurveDisplay.ResultsMatrix == graphResultsMatrix && graphCurveDisplay.XAxis.Axis == xAxis && graphCurveDisplay.YAxis.Axis == yAxis && graphCurveDisplay.YAxis.VariableIndex == yVariableIndex)
                    {
                        result = graphCurveDisplay.GraphCurve;
                        break;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// A definition matches on the matrix id or its original matrix's id, the first displayed X
        /// variable id, and the Y variable id. The first match in list order wins.
        /// </summary>
        public GraphCurve FindActualCurve(GraphCurveDefinition curveDefinition)
        {
            GraphCurve result = GraphCurve.Undefined;
            if (!this._alreadyDisposed)
            {
                foreach (GraphCurveDisplay graphCurveDisplay in _curveDisplayList)
                {
                    if ((graphCurveDisplay.ResultsMatrix.MatrixId == curveDefinition.ResultsMatrixId || graphCurveDisplay.ResultsMatrix.OriginalResultsMatrix.Id == curveDefinition.ResultsMatrixId) && graphCurveDisplay.XAxis.Axis.FirstDisplayVariable.Id == curveDefinition.XVariableId && graphCurveDisplay.GraphCurve.YCurveAxis.Variable.Id == curveDefinition.YVariableId)
                    {
                        result = graphCurveDisplay.GraphCurve;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gives text only for a MousePosition inside this layer while a curve is selected, and
        /// gets it from the selected curve's display. Every other case returns null.
        /// </summary>
        public override string GetToolTipText(ISubSelection subSelection)
        {
            if (!_alreadyDisposed)
            {
                MousePosition mousePosition = subSelection as MousePosition;
                if (mousePosition != (null))
                {
                    if (Location.Contains(mousePosition.Position))
                    {
                        if (IsSelected)
                        {
                            return _graphResultsMatrixSelection.CurveDisplay.GetToolTipText(subSelection);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Formats both coordinates with the active axes and joins them with the current culture's
        /// list separator, for example a comma. Returns null until both active axes have a
        /// calculated scale and a displayed variable.
        /// </summary>
        public string FormatPoint(Point mousePosition)
        {
            if (this.MainGraph.ActiveXAxis != null && this.MainGraph.ActiveYAxis != null)
            {
                if (this.MainGraph.ActiveXAxis.ScaleCalculated && this.MainGraph.ActiveXAxis.DisplayedVariablesCount > 0 &&
                    this.MainGraph.ActiveYAxis.ScaleCalculated && this.MainGraph.ActiveYAxis.DisplayedVariablesCount > 0)
                {

                    return this.MainGraph.ActiveXAxis.FormatValue(mousePosition.X) + System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + this.MainGraph.ActiveYAxis.FormatValue(mousePosition.Y);
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a copy of the curve's settings for a legend image. A symbol or extra symbol not
        /// requested in imageContents becomes id 0, and an unrequested line becomes
        /// LineSettings.NoLine. Returns null when no curve matches.
        /// </summary>
        internal GraphCurveDisplaySettings GetCachedCurveDisplaySettings(IAxis xAxis, IAxis yAxis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix, LegendImageContents imageContents)
        {
            if (!this._alreadyDisposed)
            {
                int actualIndex = this.FindCurve(graphResultsMatrix as GraphResultsMatrix, xAxis, yAxis, yVariableIndex);
                if (actualIndex >= 0)
                {
                    GraphCurveDisplaySettings displaySettings = this._curveDisplayList[actualIndex].DisplaySettings;
                    int symbolId = 0;
                    if ((imageContents & LegendImageContents.Symbol) != LegendImageContents.None)
                    {
                        symbolId = displaySettings.SymbolId;
                    }
                    int extraSymbolId = 0;
                    if ((imageContents & LegendImageContents.ExtraSymbol) != LegendImageContents.None)
                    {
                        extraSymbolId = displaySettings.ExtraSymbolId;
                    }
                    LineSettings lineSettings = displaySettings.LineSettings;
                    if ((imageContents & LegendImageContents.Line) == LegendImageContents.None)
                    {
                        lineSettings = LineSettings.NoLine;
                    }
                    else
                    {
                        if ((imageContents & LegendImageContents.Line) == LegendImageContents.None)
                        {
                            lineSettings = LineSettings.ThinSolid;
                        }
                    }
                    GraphCurveDisplaySettings tempDisplaySettings = new GraphCurveDisplaySettings(displaySettings.Color, lineSettings, symbolId, extraSymbolId, displaySettings.SettingsManager);
                    return tempDisplaySettings;
                }
            }
            return null;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Matches by zone id, so every curve whose matrix shares the given curve's zone is set
        /// moving or stopped.
        /// </summary>
        internal void SetAllCurvesInZoneMoving(IGraphCurve iGraphCurve, bool setMoving)
        {
            if (!this._alreadyDisposed)
            {
                foreach (GraphCurveDisplay curveDisplay in _curveDisplayList)
                {
                    if (curveDisplay.GraphCurve.GraphResultsMatrix.ZoneId == iGraphCurve.GraphResultsMatrix.ZoneId)
                    {
                        curveDisplay.Moving = setMoving;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Casts both sides to GraphCurve and compares with its == operator. Returns false when
        /// nothing is selected or after Dispose.
        /// </summary>
        public bool IsCurveSelected(IGraphCurve graphCurve)
        {
            if (!_alreadyDisposed)
            {
                if (IsSelected)
                {
                    return (GraphCurve)_graphResultsMatrixSelection.Curve == (GraphCurve)graphCurve;
                }
            }
            return false;
        }
        /// <summary>
        /// Compares the selected curve's matrix with the given one by reference. An undefined
        /// selected curve gives false.
        /// </summary>
        public bool IsZoneSelected(IGraphResultsMatrix resultsMatrix)
        {
            if (!_alreadyDisposed)
            {
                if (IsSelected)
                {
                    GraphCurve curve = (GraphCurve)_graphResultsMatrixSelection.Curve;
                    if (curve.IsDefined)
                    {
                        return curve.GraphResultsMatrix == resultsMatrix;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// True when the selected curve's matrix has the same ResultsFile as the given matrix, so
        /// any matrix of that file counts.
        /// </summary>
        public bool IsFileSelected(IGraphResultsMatrix resultsMatrix)
        {
            if (!_alreadyDisposed)
            {
                if (IsSelected)
                {
                    GraphCurve curve = (GraphCurve)_graphResultsMatrixSelection.Curve;
                    if (curve.IsDefined)
                    {
                        return curve.GraphResultsMatrix.ResultsFile == resultsMatrix.ResultsFile;
                    }
                }
            }
            return false;
        }

        public void OnDelayedUpdateStateChanged()
        {
            if (!_alreadyDisposed)
            {
                foreach (GraphCurveDisplay curveDisplay in _curveDisplayList)
                {
                    curveDisplay.OnDelayedUpdateStateChanged();
                }
            }
        }

        public override void OffsetDisplay(IAxis axis, double offset)
        {
            base.OffsetDisplay(axis, offset);
            this.ClearBitmap();
        }

        #region IDispose

        /// <summary>
        /// Asks the selection to update its matrix point indexes from the current display. The
        /// selection is null after Dispose, so this must run before then.
        /// </summary>
        public void BeforeReposition()
        {
            this.GraphResultsMatrixSelection.UpdateMatrixPointsFromDisplay();
        }

        /// <summary>
        /// Shows or hides every curve whose matrix has the id and flags the bitmap so the change
        /// appears on the next draw. An id with no curves still flags the bitmap.
        /// </summary>
        public void ShowOrHideCurve(Guid matrixId, bool visible)
        {
            var curvesToChange = this._curveDisplayList.FindAll(x => x.ResultsMatrix.MatrixId == matrixId);
            foreach (var curveToChange in curvesToChange)
            {
                curveToChange.ShowOrHide(visible);
            }
            this.RequireClearBitmap = true;
        }

        /// <summary>
        /// Disposes each curve display, drops the list and the selection, and frees the clip
        /// regions and the bitmap. base.Dispose runs in finally even if a step throws. A second
        /// call only reaches base.Dispose.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            try
            {
                if (_alreadyDisposed == false)
                {
                    if (isDisposing)
                    {
                        if (_curveDisplayList != null)
                        {
                            foreach (GraphCurveDisplay curveDisplay in _curveDisplayList)
                            {
                                curveDisplay.Dispose();
                            }
                        }

                        // With the list null, Count returns 0 through its own null check.
                        _curveDisplayList = null;
                        _graphResultsMatrixSelection = null;
                        ClearRegions();

                        if (_curvesBitmap != null)
                        {
                            _curvesBitmap.Dispose();
                            _curvesBitmap = null;
                        }
                    }
                  
                    // Set whether or not isDisposing freed managed resources, so the guarded
                    // members stop working either way.
                    _alreadyDisposed = true;
                }
            }
            finally
            {
                base.Dispose(isDisposing);
            }
        }

        #endregion

        /// <summary>
        /// Only raises the flag. DrawCurves disposes and rebuilds the bitmap on its next bitmap
        /// draw.
        /// </summary>
        private void ClearBitmap()
        {
            this.RequireClearBitmap = true;
        }

        /// <summary>
        /// Looks only at curves whose matrix has the same MatrixId. Returns the largest count from
        /// any one curve, with the smallest first and largest last visible index among curves whose
        /// count is positive. With nothing visible, first becomes 0 and last stays -1. Example:
        /// curves giving (3, 10..12) and (5, 8..12) return 5, first 8, last 12.
        /// </summary>
        public int CountVisiblePointsInX(GraphResultsMatrix graphResults, Rectangle bounds, out int firstVisiblePoint, out int lastVisiblePoint)
        {
            lastVisiblePoint = -1;
            firstVisiblePoint = -1;
            int maxVisibility = 0;
            foreach (var curveDisplay in this._curveDisplayList)
            {
                if (curveDisplay.ResultsMatrix.MatrixId == graphResults.MatrixId)
                {
                    int localFirstVisiblePoint, localLastVisiblePoint;
                    int count = curveDisplay.CountVisiblePointsInX(bounds, out localFirstVisiblePoint, out localLastVisiblePoint);
                    if (count > 0)
                    {
                        if (firstVisiblePoint < 0)
                        {
                            firstVisiblePoint = localFirstVisiblePoint;
                        }
                        else
                        {
                            if (localFirstVisiblePoint >= 0 && localFirstVisiblePoint < firstVisiblePoint)
                            {
                                firstVisiblePoint = localFirstVisiblePoint;
                            }
                        }
                        if (lastVisiblePoint < 0)
                        {
                            lastVisiblePoint = localLastVisiblePoint;
                        }
                        else
                        {
                            if (localLastVisiblePoint >= 0 && localLastVisiblePoint > lastVisiblePoint)
                            {
                                lastVisiblePoint = localLastVisiblePoint;
                            }
                        }
                    }
                    // The maximum is taken over every matching curve, including those with a zero
                    // count, so the result is 0 only when no curve shows a point.
                    maxVisibility = Math.Max(count, maxVisibility);
                }
            }
            if (firstVisiblePoint < 0)
            {
                firstVisiblePoint = 0;
            }
            return maxVisibility;
        }
    }
}
