/*
 * Draws one curve of a results matrix in the graph's plot area and handles mouse and keyboard work
 * on it: picking and extending point selections, dragging the whole curve, and stepping the
 * selected point with keys. Draw checks the current pass with ShouldDrawCurve, then DrawCurve
 * draws points, symbols, clipped and buffered line segments whose pen changes across selected or
 * half-grey ranges, and selection handles. A drag runs through StartMoveCurve, which snapshots
 * shift factors and axis ranges into FactorsAndRanges, then MoveCurve on each mouse move, then
 * OnMouseUp to keep the result or CancelMove to restore the snapshot. Selection state, clip
 * regions and invalidation go through the shared _graphCurvesDisplay. Dispose sets that field to
 * null, and most methods return early once it is null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
	/// <summary>
	/// GraphCurvesDisplayObject provides support for displaying curves in the main graph display area of a graph control.
	/// </summary>
	internal class GraphCurveDisplay : GraphDisplayObject, IMouseHandling, IKeyboardHandling
	{
		/// <summary>
		/// Shared counter across all instances; each constructor call takes the current value and
		/// then increments it.
		/// </summary>
		private static int              _objectCount;

		/// <summary>
		/// Creation sequence number for this instance: the first object built through the main
		/// constructor gets 0, the next 1, and so on.
		/// </summary>
		public int 						ThisObjectCount;

		/// <summary>
		/// Pick radius in pixels. OnMouseDown compares squared distances against MaxDistance *
		/// MaxDistance (25), so a click counts as a hit within 5 pixels of a point or segment.
		/// </summary>
		private const int               MaxDistance = 5;
		/// <summary>
		/// Full width of the selection marker in pixels; the half size below is its integer half.
		/// </summary>
		public const int                SelectionSymbolSize = 21;
		/// <summary>
		/// Half of the selection marker size; RedrawBounds inflates by it, and squared (100) it is
		/// the 10-pixel tooltip tolerance in SelectPointsFromMouse and GetToolTipText.
		/// </summary>
		public const int                HalfSelectionSymbolSize = 10;
		/// <summary>
		/// Square of HalfSelectionSymbolSize, stored for comparison with squared distances.
		/// </summary>
		public const int                HalfSelectionSymbolSizeSquared = 100;
		/// <summary>
		/// Upper limit on how many points the line drawer buffers before a flush; with 1200 points
		/// to draw, the buffer size is Math.Min(1200, 500) = 500.
		/// </summary>
		private const int               MaxLineBufferSize = 500;
		/// <summary>
		/// Width and height in pixels of the single-color bitmap made by CreatePointBitmap when no
		/// size is passed.
		/// </summary>
		private const int               PointDimension = 1;

		/// <summary>
		/// The curve (results matrix plus X and Y axis variables) whose points this object draws
		/// and hit-tests.
		/// </summary>
		private GraphCurve              _graphCurve;
		private GraphCurvesDisplay      _graphCurvesDisplay;				//Having a reference to _graphCurvesDisplay guarantees resources will be valid 
		                                                                    // while using GraphCurvesDisplayObject (_graphCurvesDisplay being valid)
        
		private GraphCurveDisplaySettings _cachedDisplaySettings;             // cached display settings for performance
		/// <summary>
		/// Set when a mouse drag changed the selected points; OnMouseUp reads it to raise one
		/// selected-points-changed event, and OnMouseDown clears it.
		/// </summary>
		private bool                    _selectionChangedMouse;				// if the value changed due to a Mouse event

		#region MouseMove Variables
		/// <summary>
		/// True between the first drag move of a curve and mouse up or cancel; it also picks the
		/// moving or not-moving drawing pass.
		/// </summary>
		private bool                    _moving;
		/// <summary>
		/// Shift factors and axis ranges captured at the start of a drag, so OnMouseUp or
		/// CancelMove can compare or restore; null when no drag is active.
		/// </summary>
		private FactorsAndRanges        _factorsAndRangesAtStartOfMove;
		/// <summary>
		/// The curve's pixel bounds, tracked through the drag so each move can test whether the
		/// curve would leave the plot area.
		/// </summary>
		private RectangleF		        _positionDuringMove;
		#endregion

		/// <summary>
		/// Set once by Dispose; every drawing and interaction method checks it and does nothing
		/// afterwards.
		/// </summary>
		private bool                    _alreadyDisposed;
		/// <summary>
		/// Number of values fetched per chunk when counting valid points on log axes.
		/// </summary>
		private const int               MaxValueBufferSize = 1000;
		/// <summary>
		/// Set only by ShowOrHide; Visible returns its inverse, and ShouldDrawCurve skips hidden
		/// curves.
		/// </summary>
		private bool                    _hidden = false;


		#region constructors, destructors, and dispose implementation

		/// <summary>
		/// Leaves every field at its default, so _graphCurvesDisplay is null and the guarded
		/// methods return early.
		/// </summary>
		protected GraphCurveDisplay()
		{
		}

		/// <summary>
		/// Links this display object to its curve and to the shared curves display that owns the
		/// selection and clip regions.
		/// </summary>
		public GraphCurveDisplay(
			MainGraph mainGraph,
			GraphCurvesDisplay graphCurvesDisplay,
			GraphCurve graphCurve)
			: base(mainGraph, null)
		{
			CheckParameter.ForNull(mainGraph, "mainGraph");
			CheckParameter.ForNull(graphCurvesDisplay, "graphCurvesDisplay");

			// Post-increment: this instance stores the old counter value and the next instance
			// sees one more.
			ThisObjectCount = _objectCount++;
			_graphCurvesDisplay         = graphCurvesDisplay;
			_graphCurve = graphCurve;
		}

		#endregion

		/// <summary>
		/// A curve is visible unless ShowOrHide(false) was called.
		/// </summary>
		public override bool Visible
		{
			get
			{
				return !_hidden;
			}
		}

		public override bool CanSelect
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// True only when the shared selection is active and its curve equals this object's curve;
		/// other curves of the same display report false.
		/// </summary>
		public override bool IsSelected
		{
			get
			{
				return _graphCurvesDisplay != null && _graphCurvesDisplay.GraphResultsMatrixSelection != null &&
					_graphCurvesDisplay.GraphResultsMatrixSelection.IsSelected &&
					_graphCurvesDisplay.GraphResultsMatrixSelection.Curve == this.GraphCurve;
			}
		}

		/// <summary>
		/// Read by OnKeyDown so that navigation keys are ignored while the selection is being
		/// edited inline.
		/// </summary>
		public bool IsInlineEditing
		{
			get
			{
				return _graphCurvesDisplay != null && _graphCurvesDisplay.GraphResultsMatrixSelection != null &&
					_graphCurvesDisplay.GraphResultsMatrixSelection.IsInlineEditing;
			}
		}

		public GraphCurve GraphCurve
		{
			get
			{
				return _graphCurve;
			}
		}

		/// <summary>
		/// Null when the curve's matrix is not the concrete GraphResultsMatrix type.
		/// </summary>
		public GraphResultsMatrix ResultsMatrix
		{
			get
			{
				return _graphCurve.GraphResultsMatrix as GraphResultsMatrix;
			}
		}

		public CurveAxis XAxis
		{
			get
			{
				return _graphCurve.XAxis;
			}
		}

		public CurveAxis YAxis
		{
			get
			{
				return _graphCurve.YAxis;
			}
		}

		/// <summary>
		/// Shares the _moving field with the internal Moving property; either one sets the same
		/// state.
		/// </summary>
		public override bool IsMoving
		{
			get
			{
				return _moving;
			}

			set
			{
				_moving = value;
			}
		}

		/// <summary>
		/// Internal alias of IsMoving over the same backing field.
		/// </summary>
		internal bool Moving
		{
			get
			{
				return _moving;
			}

			set
			{
				_moving = value;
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
		/// Built lazily from the parent graph for this Y axis, variable index and matrix, then
		/// reused until ResetDisplaySettings or Dispose releases it. Draw may change its color for
		/// one call and restores it.
		/// </summary>
		public GraphCurveDisplaySettings DisplaySettings
		{
			get
			{
				if (this._cachedDisplaySettings == null)
				{
					this._cachedDisplaySettings = Parent.GetCurveDisplaySettings(_graphCurve.YAxis.Axis, _graphCurve.YAxis.VariableIndex, _graphCurve.GraphResultsMatrix);
				}
				return this._cachedDisplaySettings;
			}
		}

		/// <summary>
		/// Returns the shared selection object, not this curve, when a selection is active, so
		/// keyboard changes go to the selection; null otherwise.
		/// </summary>
		public override IGraphObject SelectionObject
		{
			get
			{
				if (_graphCurvesDisplay != null && _graphCurvesDisplay.GraphResultsMatrixSelection != null &&
					_graphCurvesDisplay.GraphResultsMatrixSelection.IsSelected)
				{
					return _graphCurvesDisplay.GraphResultsMatrixSelection;										//for keyboard changes
				}
				return null;
			}
		}

		/// <summary>
		/// When selected, the redraw area grows by 10 pixels on each side to cover selection
		/// markers: a 100 x 50 area becomes 120 x 70.
		/// </summary>
		public override RectangleF RedrawBounds
		{
			get
			{
				RectangleF redraw = base.RedrawBounds;
				if (IsSelected)
				{
					redraw.Inflate(HalfSelectionSymbolSize, HalfSelectionSymbolSize);
				}
				return redraw;
			}
		}

		#region IGraphObject implementation
		/// <summary>
		/// Returns false when disposed or when this pass should not draw the curve; otherwise true,
		/// even if the clip rectangle misses the curve and nothing is painted.
		/// </summary>
		public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
		{
			CheckParameter.ForNull(whatToDraw, "whatToDraw");
			CheckParameter.ForNull(graphics, "graphics");
			// Drawing needs a Y axis because the variable index and selection checks below read
			// it.
			CheckParameter.ForNull(_graphCurve.YAxis, "IAxis YAxis");

			if (_alreadyDisposed || !ShouldDrawCurve(whatToDraw, mainGraph))
			{
				return false;
			}

			// The graphics state is saved before any clip or mode change and restored in the
			// finally block, so changes made while drawing do not leak to later objects.
			GraphicsState graphicsState = graphics.Save();
			// One pixel is added to width and height so the last pixel column and row of the plot
			// area fall inside the bounds.
			Rectangle plotAreaBounds = new Rectangle(
			  (int)this.Location.Left, (int)this.Location.Top, (int)this.Location.Width + 1, (int)this.Location.Height + 1);	//include the last pixel column and row

			// Skips all drawing when the area being repainted does not touch this curve's redraw
			// bounds.
			if (clipRectangle.IntersectsWith(this.RedrawBounds))
			{
				// For output without full color (for example monochrome), the curve's color is
				// swapped to black for this call and put back in the finally block, even if
				// drawing throws.
				Color colorBackup = this.DisplaySettings.Color;
				if (!whatToDraw.Enabled(DrawingPart.FullColor))
				{
					this.DisplaySettings.ChangeColor(Color.Black);
				}
				try
				{
					// A negative variable index means the Y variable is not displayed on its axis,
					// so there is nothing to draw.
					if (_graphCurve.YAxis.VariableIndex >= 0)
					{
						DrawCurve(graphics, clipRectangle, plotAreaBounds, whatToDraw, mainGraph);
					}
				}
				finally
				{
					if (!whatToDraw.Enabled(DrawingPart.FullColor))
					{
						this.DisplaySettings.ChangeColor(colorBackup);
					}
					graphics.Restore(graphicsState);
				}
			}
			return true;																//The curves were drawn
		}

		/// <summary>
		/// Decides whether this curve belongs to the current drawing pass. The caller can draw
		/// selected and unselected curves in separate passes, moving and still curves in separate
		/// passes, and foreground matrices again on top.
		/// </summary>
		private bool ShouldDrawCurve(IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
		{
			if (!Visible)
			{
				return false;
			}
			if (!mainGraph.ShouldDraw(whatToDraw, DrawingPart.Curves))
			{
				return false;
			}
			// A moving curve draws only in a pass that allows moving curves, and a still curve
			// only in a pass that allows still ones.
			if (_moving && !mainGraph.ShouldDraw(whatToDraw, DrawingPart.CurvesMoving))
			{
				return false;
			}
			if (!_moving && !mainGraph.ShouldDraw(whatToDraw, DrawingPart.CurvesNotMoving))
			{
				return false;
			}
			// Whether this pass is the foreground one, and whether this curve's matrix is marked
			// foreground; both feed the selected and unselected pass rules below.
			bool isForeground = mainGraph.ShouldDraw(whatToDraw, DrawingPart.ForegroundCurves);
			bool resultsMatrixIsForeground = _graphCurve.GraphResultsMatrix.IsForeground;

			// Pass for selected curves only: an unselected curve is drawn here only if this is the
			// foreground pass and its matrix is a foreground matrix.
			if (mainGraph.ShouldDraw(whatToDraw, DrawingPart.SelectedCurves) && !mainGraph.ShouldDraw(whatToDraw, DrawingPart.UnselectedCurves))
			{
				if (!IsResultsMatrixSelected(_graphCurve.GraphResultsMatrix, _graphCurve.YAxis.Variable))
				{
					return isForeground && resultsMatrixIsForeground;							//Not selected so no need to draw it again
				}
			}
			else if (mainGraph.ShouldDraw(whatToDraw, DrawingPart.UnselectedCurves) && !mainGraph.ShouldDraw(whatToDraw, DrawingPart.SelectedCurves))
			{
				// Pass for unselected curves only: a selected curve is skipped, and a foreground
				// matrix is skipped outside the foreground pass.
				if (IsResultsMatrixSelected(_graphCurve.GraphResultsMatrix, _graphCurve.YAxis.Variable))
				{
					return false;													//Have already drawn it as part of the background
				}
				if (resultsMatrixIsForeground && !isForeground)
				{
					return false;													//Already done
				}
			}
			// Any other combination of pass flags draws the curve.
			return true;
		}

		#region IGraphObject Implementation
		/// <summary>
		/// A curve takes no layout space of its own; it draws inside the plot area set out by
		/// others.
		/// </summary>
		public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
		{
			return SizeF.Empty;					//Doesn't require any space
		}

		#endregion IGraphObject Implementation
		#endregion IGraphObject implementation 





		#region Draw Curve
		/// <summary>
		/// Draws in a fixed order: plain points when lines are off or there is one point, then
		/// symbols, then lines, then selection handles on top. Returns early when the matrix is not
		/// a GraphResultsMatrix or no point is valid for the axes.
		/// </summary>
		private void DrawCurve(Graphics graphics, RectangleF clipRectangle, Rectangle bounds, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
		{
			CheckParameter.ForNull(graphics, "graphics");
			CheckParameter.ForNull(whatToDraw, "whatToDraw");

			GraphResultsMatrix graphResults = _graphCurve.GraphResultsMatrix as GraphResultsMatrix;
			if (graphResults == null)
			{
				return;
			}

			// Cached pixel positions of the curve's points for this X and Y axis pair; points,
			// symbols, lines and handles all read from it.
			VariableDisplayPosition positions = graphResults.Cache.GetVariableDisplayPosition(XAxis, YAxis);
			int lastValidPoint;
			// Counts points whose values are valid for the axes (log axes reject some); zero or
			// fewer means nothing is drawn.
			int count = CountValidPoints(graphResults, this.XAxis, this.YAxis, out lastValidPoint);
			if (count <= 0)
			{
				return;																	//No points to draw
			}
			// The number actually drawn comes from the cached display positions, which can differ
			// from the valid count above.
			int numberOfPointsToDraw = positions.DisplayPointCount;

			// Single points are drawn only when lines are off or there is just one display point;
			// with lines and more points, the lines carry the shape.
			if (!this.DisplaySettings.DrawLines || numberOfPointsToDraw == 1)
			{
				DrawPoints(graphics, this.DisplaySettings.Color, positions, numberOfPointsToDraw, clipRectangle);
			}

			// Grey means: greying is allowed in this pass, a list of non-grey zones exists, and
			// this matrix's zone is not in it. If the list is null, nothing is greyed.
			bool isGrey = !whatToDraw.Enabled(DrawingPart.NotGreyedOut) && Parent.Curves.NonGreyCurveZoneIds != null && !Parent.Curves.NonGreyCurveZoneIds.Contains(((IResultsZoneMain)graphResults.OriginalResultsMatrix.Zone).Id);
			// Half grey needs the zone in the half-grey zone list and the Y variable in the
			// half-grey variable list; part of such a curve is later drawn with the normal pen.
			bool isHalfGrey = !whatToDraw.Enabled(DrawingPart.NotGreyedOut) && Parent.Curves.HalfGreyCurveZoneIds != null && Parent.Curves.HalfGreyCurveZoneIds.Contains(((IResultsZoneMain)graphResults.OriginalResultsMatrix.Zone).Id)
														&& Parent.Curves.HalfGreyVariableIds.Contains(_graphCurve.YCurveAxis.Variable.Id);

			// Symbols are drawn only if the settings define a symbol or extra symbol and this pass
			// enables symbols.
			if ((this.DisplaySettings.HasSymbol || this.DisplaySettings.HasExtraSymbol) && whatToDraw.Enabled(DrawingPart.CurveSymbols))
			{
				DrawSymbols(graphics, positions, clipRectangle, bounds, DisplaySettings, isGrey, whatToDraw, mainGraph);
			}

			// Computed once and used both to pick the selected pen for lines and to decide whether
			// selection handles are drawn.
			bool resultsSelected = IsResultsMatrixSelected(graphResults, _graphCurve.YAxis.Variable);
			DrawLinesIfRequired(graphics, clipRectangle, whatToDraw, numberOfPointsToDraw,
				isGrey, isHalfGrey, graphResults, positions, resultsSelected);

			//draw selected points if IsSelected
			if (resultsSelected && graphResults.CanSelectAnyPoints && whatToDraw.Enabled(DrawingPart.SelectionHandles))
				DrawSelectedPoints(graphics, positions, clipRectangle, bounds);
		}

		/// <summary>
		/// Draws connecting lines only when lines are on and there are at least two points. It sets
		/// anti-aliasing if the pass asks for it, picks grey colors, and passes pens and flags to
		/// DrawLines.
		/// </summary>
		private void DrawLinesIfRequired(Graphics graphics, RectangleF clipRectangle, IGraphObjectsEnabled whatToDraw, int displayPointCount,
			bool isGrey, bool isHalfGrey, GraphResultsMatrix graphResults, VariableDisplayPosition positions, bool isCurveSelected)
		{
			if (DisplaySettings.DrawLines && displayPointCount > 1)
			{
				// The smoothing mode is saved here and put back after the lines are drawn, so
				// later objects keep the caller's mode.
				SmoothingMode prevSmoothingMod = graphics.SmoothingMode;
				if (whatToDraw.Enabled(DrawingPart.AntiAlias))
				{
					graphics.SmoothingMode = SmoothingMode.AntiAlias;
				}

				// Both colors start as the curve color; greying changes only the not-selected pen,
				// while the non-grey pen keeps the curve color for half-grey ranges.
				Color notSelectedPenColor = DisplaySettings.Color;
				Color nonGreyPenColor = DisplaySettings.Color;
				if (isGrey | isHalfGrey)
				{
					// Greyed curves in an analysis zone get a transparent pen, which hides them;
					// others get light grey.
					notSelectedPenColor = ((IResultsZoneEx)graphResults.OriginalResultsMatrix.Zone).ForAnalysis ? Color.Transparent : Color.LightGray;
				}

				// The pens are disposed when the using block ends, after all line drawing for this
				// curve.
				using (LinePens linePens = new LinePens(notSelectedPenColor, nonGreyPenColor, this.DisplaySettings))
				{
					// Selection styling needs both conditions: selection handles enabled in this
					// pass and this curve selected.
					DrawLinesSettings drawSettings = new DrawLinesSettings()
					{ 
						IsHalfGrey = isHalfGrey,
						IsResultsMatrixSelected =  whatToDraw.Enabled(DrawingPart.SelectionHandles) & isCurveSelected,
						NumberOfPointsToDraw = displayPointCount
					};
					DrawLines(graphics, clipRectangle, linePens, DisplaySettings.Color, positions, drawSettings);
				}

				graphics.SmoothingMode = prevSmoothingMod;
			}
		}

		/// Draw the lines for the selected set of points.
		/// The units to use in the calculations are contained in positions
		private void DrawLines(Graphics graphics, RectangleF clipRectangle, LinePens linePens,
			Color color, VariableDisplayPosition positions, DrawLinesSettings drawSettings)
		{
			// Draws the line segments through the display positions inside the curves clip region.
			// It sets up a buffered line drawer, runs the point loop, flushes what is left, and
			// closes the curve when the settings ask for it.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{ 
				return;
			}

			// A negative point count is rejected before any drawing state is changed.
			CheckParameter.ForMinimum(drawSettings.NumberOfPointsToDraw, 0, "intLowLimit");		//pointToDraw
			GraphicsState graphicsState = graphics.Save();
			try
			{
				// Limits drawing to the curves clip region held by the shared display; the saved
				// state restores the old clip in the finally block.
				graphics.Clip = _graphCurvesDisplay.CurvesClipRegion;	//  Restrict the drawing to the ClipRectangle

				// A one-pixel bitmap in the curve color is handed to the line drawer and disposed
				// with the using block.
				using (Bitmap pointBitmap = CreatePointBitmap(color)) //create a dummy bitmap that for the copypixel calls. 
				{
					//We seem to handle only values of 500 and below
					int bufferSize = Math.Min(drawSettings.NumberOfPointsToDraw, MaxLineBufferSize);	//pointToDraw
					// The buffer holds at most 500 points; DrawLinesIfBufferFull flushes it when
					// full, so long curves are drawn in pieces.
					GraphCurveLineDraw curveDraw = GetCurveLineDraw(positions, bufferSize, graphics, pointBitmap, clipRectangle);
					// Drawing starts with the not-selected pen; DrawLinesFromPoints switches pens
					// where selected or half-grey ranges begin and end.
					curveDraw.DrawingPen = linePens.NotSelectedPen;		//	no selected point within the range.

					// Fresh per call: tracks the previous and current point, first and last
					// indices handled, and whether any segment was drawn.
					WorkingPositions workingPositions = new WorkingPositions();

					// After the loop, points still in the buffer are drawn, and then the last and
					// first points are joined if the curve is continuous.
					DrawLinesFromPoints(linePens, positions, drawSettings, curveDraw, workingPositions);

					//draw remaining lines
					curveDraw.DrawRemainingLines(workingPositions.AnyDrawn);

					// Needs FirstValidPoint and LastValidPoint from the finished loop, so it must
					// run after DrawLinesFromPoints.
					JoinFirstAndLinesPointsIfRequired(positions, workingPositions, curveDraw);
				}                                     //  copybitmap
			}
			finally
			{
				graphics.Restore(graphicsState);
			}
		}

		/// <summary>
		/// Walks the display points in order. For each, it flushes a full buffer, switches pen at
		/// selected or half-grey range edges, clips the segment from the previous point to the clip
		/// rectangle, and handles breaks in the curve. Points are added to the curve drawer's
		/// buffer and drawn when a run ends or the pen changes.
		/// </summary>
		private void DrawLinesFromPoints(LinePens linePens, VariableDisplayPosition positions, DrawLinesSettings drawSettings,
										 GraphCurveLineDraw curveDraw, WorkingPositions workingPositions)
		{
			// The selected ranges keep an "active" range cursor; NextActive below moves it forward
			// as the loop passes each range's end.
			SelectedPointRangeCollection selectedRangesList = _graphCurvesDisplay.GraphResultsMatrixSelection.SelectedPointRangesInternal;
			CheckParameter.ForNull(selectedRangesList, "selectedRangesList");

			// An empty size is passed to TestPosition for every point of this loop.
			Size connectedPoints = Size.Empty;
			// Break handling starts at the first break position (index 0); DoBreakCurve comes from
			// the graph setting that breaks curves at hidden points.
			BreakValues breakValues = new BreakValues()
			{
				BreakCurveAfterPoint = positions.GetBreakCurveAfter(0),
				DoBreakCurve = Parent.Settings.BreakCurveAtHiddenPoints
			};

			// Point indices here are display indices, counting from 0 to the number of points to
			// draw.
			for (int pointIndex = 0; pointIndex < drawSettings.NumberOfPointsToDraw; pointIndex++)
			{
				// The buffer is checked before the current point is added, so it never holds more
				// than its size.
				DrawLinesIfBufferFull(curveDraw, workingPositions);

				// A new settings object per point; its relative position is set later by the clip
				// test.
				workingPositions.ThisPosition = new PositionSettings() { Position = positions[pointIndex] };

				// Range-based pen switching happens only for half-grey curves, or for a selected
				// curve with an active selected range.
				if (drawSettings.IsHalfGrey || (selectedRangesList.IsActive && drawSettings.IsResultsMatrixSelected))
				{
					// The original point indices that this display point stands for, used to test
					// overlap with the half-grey range.
					var actualPointIndices = positions.GetPointRange(pointIndex);
					// On the first point, the starting pen is set from where that point lies,
					// since no range edge has been crossed yet.
					if (workingPositions.IsFirstPoint)
					{
						if (drawSettings.IsHalfGrey)
						{
							// Overlap test against the half-grey range: with range [10, 20], a
							// display point covering original points 18 to 25 overlaps (25 >= 10
							// and 18 <= 20), so drawing starts with the non-grey pen.
							if (actualPointIndices.Max >= Parent.Curves.HalfGreyPointRange[0] && actualPointIndices.Min <= Parent.Curves.HalfGreyPointRange[1])
							{
								curveDraw.DrawingPen = linePens.NonGreyPen;
							}
						}
						else if (selectedRangesList.IsPointSelected(pointIndex) && drawSettings.IsResultsMatrixSelected)
						{
							curveDraw.DrawingPen = linePens.SelectedPen;
						}
					}

					if (drawSettings.IsHalfGrey)
					{
						// Half-grey curves take their pen changes only from the half-grey range,
						// not from the selection.
						DrawLinesHalfGrey(linePens, curveDraw, workingPositions, actualPointIndices, breakValues);
					}
					else if (pointIndex < selectedRangesList.ActiveStartPointIndex)
					{
					}
					else if (pointIndex > selectedRangesList.ActiveEndPointIndex)
					{
						// Past the end of the active selected range: if the range had more than
						// one point, the selected run is drawn and the current point starts the
						// next run, so the lines stay joined. Then the pen goes back to
						// not-selected and the cursor moves to the next range.
						if (selectedRangesList.ActivePointCount > 1)
						{
							if (curveDraw.Count > 1)
							{
								curveDraw.DrawLines(true);
								workingPositions.AnyDrawn = true;
							}
							curveDraw.Add(workingPositions.ThisPosition);
						}
						curveDraw.DrawingPen = linePens.NotSelectedPen;
						selectedRangesList.NextActive();
					}
					else if (pointIndex == selectedRangesList.ActiveStartPointIndex)
					{
						// At the start of a multi-point selected range, the run before it is
						// closed on this point and the pen becomes the selected pen.
						if (selectedRangesList.ActivePointCount > 1)
						{
							// A non-empty buffer is ended at this point and drawn with the
							// not-selected pen, so the unselected part reaches the start of the
							// selection.
							if (curveDraw.Count > 0)
							{
								curveDraw.Add(workingPositions.ThisPosition);
								curveDraw.DrawLines(true);
								workingPositions.AnyDrawn = true;
							}
							else if (!workingPositions.IsFirstPoint)
							{
								// With an empty buffer, the segment from the previous point is
								// drawn alone, unless a curve break came right after the previous
								// point.
								if (!breakValues.BreakAfterLastPoint)
								{							//previous points arent drawn
									curveDraw.Add(workingPositions.LastPosition.Position);
									curveDraw.Add(workingPositions.ThisPosition);

									curveDraw.DrawLines(true);
									workingPositions.AnyDrawn = true;
								}
							}
							else
							{
								// On the first point of the curve, this point only starts the
								// buffer.
								curveDraw.Add(workingPositions.ThisPosition);
							}
							// Segments drawn from here until the end of the active range use the
							// selected pen.
							curveDraw.DrawingPen = linePens.SelectedPen;
						}
					}
				}

				//check if this and the previous point are within the clip rectangle.

				if (workingPositions.IsFirstPoint ||
				    workingPositions.ThisPosition.Position != workingPositions.LastPosition.Position)
				{
					// The clip test runs only for the first point or when the pixel position
					// moved, so repeated positions skip it. It classifies the point against the
					// clip rectangle as within or outside, with X and Y bands.
					PointRelativePosition thisPointRelativePos = curveDraw.TestPosition(curveDraw.ClipRectangle 
							, workingPositions.ThisPosition, connectedPoints);

					// The current point lies inside the clip rectangle.
					if ((thisPointRelativePos & PointRelativePosition.Within) == PointRelativePosition.Within)
					{
						// Inside, and the previous point was in the same region (or this is the
						// first point): the point is simply added to the current run.
						if (workingPositions.IsFirstPoint || workingPositions.LastPosition.RelativePosition == thisPointRelativePos)
						{
							curveDraw.Add(workingPositions.ThisPosition);
						}
						else
						{
							// Out - > In
							DrawLinesFirstPointInside(curveDraw, workingPositions);
							// Coming from outside, DrawLinesFirstPointInside drew the old buffer
							// and started a new run at the border crossing.
							workingPositions.AnyDrawn = true;
						}
					}
					else if (!workingPositions.IsFirstPoint)
					{
						// Outside: either the run leaves the rectangle, or both ends are outside
						// and the segment may still cross it.
						DrawLinesPointOutside(curveDraw, workingPositions);
					}
					// Saved so the next point's test can tell whether the segment crossed the clip
					// border.
					workingPositions.LastPosition.RelativePosition = thisPointRelativePos;
				}

				// Every processed index becomes the last valid point, and the first call also
				// fixes FirstValidPoint; after the first pass IsFirstPoint is false.
				workingPositions.SetLastPoint(pointIndex);
				// The current position becomes the previous one for the next iteration.
				workingPositions.LastPosition.Position = workingPositions.ThisPosition.Position;

				// Runs last in each iteration, so BreakAfterLastPoint describes the point just
				// finished when the next iteration reads it.
				UpdateCurveBreakValues(positions, breakValues, pointIndex, curveDraw, workingPositions);
			}  // FOR
		}

		/// <summary>
		/// Changes pen around the half-grey range of original point indices. Points wholly before
		/// the range do nothing here; wholly after it, the non-grey run is ended and the pen goes
		/// back to grey; where the range begins inside this display point, the grey run is ended
		/// and the non-grey pen is taken.
		/// </summary>
		private void DrawLinesHalfGrey(LinePens linePens, GraphCurveLineDraw curveDraw, WorkingPositions workingPositions,
			IntRange actualPointIndices, BreakValues breakValues)
		{
			if (actualPointIndices.Max < Parent.Curves.HalfGreyPointRange[0])
			{
				// The whole display point lies before the half-grey range, so the pen stays as it
				// is.
				return;																		//Not visible
			}
			else if (actualPointIndices.Min > Parent.Curves.HalfGreyPointRange[1])
			{														//No part visible
				// Past the end of the range: if the range spans more than one original point, the
				// open run is drawn (when it has more than one point) and restarted at this point.
				if (this.Parent.Curves.HalfGreyPointRange[1] - this.Parent.Curves.HalfGreyPointRange[0] > 0)
				{
					if (curveDraw.Count > 1)
					{										//if lineToDraw > 1
						curveDraw.DrawLines(true);
						workingPositions.AnyDrawn = true;
					}
					curveDraw.Add(workingPositions.ThisPosition);
				}
				// After the half-grey range, drawing continues with the grey pen.
				curveDraw.DrawingPen = linePens.NotSelectedPen;
			}
			else if (actualPointIndices.Min <= Parent.Curves.HalfGreyPointRange[0] && actualPointIndices.Max >= Parent.Curves.HalfGreyPointRange[0])
			{						//still some
				// A range whose end equals its start leaves the pen unchanged.
				if (Parent.Curves.HalfGreyPointRange[1] - Parent.Curves.HalfGreyPointRange[0] > 0)
				{
					// An open run is ended at this point and drawn in the old pen, so the grey and
					// non-grey parts meet here.
					if (curveDraw.Count > 0)
					{
						curveDraw.Add(workingPositions.ThisPosition);
						curveDraw.DrawLines(true);
						workingPositions.AnyDrawn = true;
					}
					else if (!workingPositions.IsFirstPoint)
					{
						// With an empty buffer, the segment from the previous point is drawn,
						// unless a curve break came right after that point.
						if (!breakValues.BreakAfterLastPoint)
						{
							curveDraw.Add(workingPositions.LastPosition);
							curveDraw.Add(workingPositions.ThisPosition);
							curveDraw.DrawLines(true);
							workingPositions.AnyDrawn = true;
						}
					}
					else
					{
						// First point of the curve: it only starts the run.
						curveDraw.Add(workingPositions.ThisPosition);
					}
					// Segments from here on use the non-grey pen until the range ends.
					curveDraw.DrawingPen = linePens.NonGreyPen;
				}
			}
		}

		/// <summary>
		/// For continuous curves, draws one closing segment from the last point handled back to the
		/// first. FirstValidPoint below 0 means the loop handled no point, so there is nothing to
		/// join.
		/// </summary>
		private void JoinFirstAndLinesPointsIfRequired(VariableDisplayPosition positions, WorkingPositions workingPositions,
			GraphCurveLineDraw curveDraw)
		{
			//connect first and last points
			if (DisplaySettings.IsContinuousCurve && workingPositions.FirstValidPoint >= 0)
			{
				// The buffer is cleared so that only the two end points are drawn as the closing
				// segment.
				curveDraw.Clear();
				curveDraw.Add(positions[workingPositions.LastValidPoint]);
				curveDraw.Add(positions[workingPositions.FirstValidPoint]);
				curveDraw.DrawLines(false);
			}
		}

		/// <summary>
		/// At the display index where the next break is due, the current run is drawn, the next
		/// break position is fetched, and BreakAfterLastPoint is set for one iteration. The next
		/// point then does not join the point before the break.
		/// </summary>
		private static void UpdateCurveBreakValues(VariableDisplayPosition positions, BreakValues breakValues, int pointIndex,
			GraphCurveLineDraw curveDraw, WorkingPositions workingPositions)
		{
			// With breaks at 9 and 30 and DoBreakCurve set, the run ends after point 9, BreakIndex
			// goes to 1, and the next break is due after point 30.
			if (breakValues.DoBreakCurve && breakValues.BreakCurveAfterPoint == pointIndex)
			{
				curveDraw.DrawLines(false);
				workingPositions.AnyDrawn = true;
				breakValues.BreakIndex++;
				breakValues.BreakCurveAfterPoint = positions.GetBreakCurveAfter(breakValues.BreakIndex);
				breakValues.BreakAfterLastPoint = true;
			}
			else
			{
				// Any point that is not a break point clears the flag, so it only covers the point
				// right after a break.
				breakValues.BreakAfterLastPoint = false;
			}
		}

		/// <summary>
		/// Handles a segment going from outside into the clip rectangle. The earlier run is drawn
		/// first, then one border crossing is found and a new run starts at the crossing and goes
		/// to the current point.
		/// </summary>
		private static void DrawLinesFirstPointInside(GraphCurveLineDraw curveDraw, WorkingPositions workingPositions)
		{
			curveDraw.DrawLines(false);
			PositionWrapper iY, iX;
			// Only one crossing is expected when one end lies inside; for any other count nothing
			// is added and the run stays empty.
			if (workingPositions.FindIntersectionWithBounds(curveDraw, out iY, out iX) == 1)
			{
				workingPositions.LastPosition.Position = iY;
				curveDraw.Add(workingPositions.LastPosition.Position);
				curveDraw.Add(workingPositions.ThisPosition);
			}
		}

		/// <summary>
		/// Draw the buffered lines when the buffer is full.
		/// </summary>
		private static void DrawLinesIfBufferFull(GraphCurveLineDraw curveDraw, WorkingPositions workingPositions)
		{
			// A full buffer is drawn first, so the next Add never goes past the buffer size.
			if (curveDraw.Count == curveDraw.BufferSize)
			{
				curveDraw.DrawLines(true);
				workingPositions.AnyDrawn = true;
			}
		}

		/// <summary>
		/// Handles a segment that ends outside the clip rectangle. Leaving from inside, the
		/// crossing is added and the run drawn. With both ends outside, the visible piece is drawn
		/// only if two crossings are found.
		/// </summary>
		private static void DrawLinesPointOutside(GraphCurveLineDraw curveDraw, WorkingPositions workingPositions)
		{
			// The previous point was inside, so the segment leaves the rectangle once.
			if ((workingPositions.LastPosition.RelativePosition & PointRelativePosition.Within) == PointRelativePosition.Within)
			{
				// In -> OUT
				PositionWrapper iY, iX;
				if (workingPositions.FindIntersectionWithBounds(curveDraw, out iY, out iX) == 1)
				{
					curveDraw.Add(iY);
				}
				curveDraw.DrawLines(false);
				workingPositions.AnyDrawn = true;
			}
			else
			{
				// The relative positions are split into X and Y bands to compare where the two
				// outside points lie.
				PointRelativePosition lastPosClipX = workingPositions.LastPosition.RelativePosition & PointRelativePosition.XMask;
				PointRelativePosition lastPosClipY = workingPositions.LastPosition.RelativePosition & PointRelativePosition.YMask;
				PointRelativePosition thisPosClipX = workingPositions.ThisPosition.RelativePosition & PointRelativePosition.XMask;
				PointRelativePosition thisPosClipY = workingPositions.ThisPosition.RelativePosition & PointRelativePosition.YMask;

				// The intersection search runs when the bands differ enough for the segment to
				// pass through. For example, left of the rectangle then right of it, both in the
				// middle Y band, passes the test. Both above the rectangle in the same X band does
				// not, and nothing is drawn.
				if (!(
					lastPosClipX == thisPosClipX ||
					(lastPosClipY == thisPosClipY && thisPosClipY != PointRelativePosition.YWithin)
					) ||
					(lastPosClipY != thisPosClipY && (lastPosClipX != thisPosClipX || thisPosClipX == PointRelativePosition.XWithin)))
				{
					// Out ->In
					PositionWrapper intersect1, intersect2;
					// Two crossings mean the segment passes through the rectangle; only the piece
					// between them is drawn.
					if (workingPositions.FindIntersectionWithBounds(curveDraw, out intersect1, out intersect2) == 2)
					{
						curveDraw.Add(intersect1);
						curveDraw.Add(intersect2);
						curveDraw.DrawLines(false);
						workingPositions.AnyDrawn = true;
					}
				}
			}
		}

		/// <summary>
		/// Picks the integer or floating-point line drawer to match how the cached positions are
		/// stored; both get the same buffer size, graphics, bitmap and clip rectangle.
		/// </summary>
		private GraphCurveLineDraw GetCurveLineDraw(VariableDisplayPosition positions, 
			int bufferSize, Graphics graphics, Bitmap pointBitmap, RectangleF clipRectangle)
		{
			GraphCurveLineDraw curveDraw;

			if (positions.UsesIntegers)
			{
				curveDraw = new GraphCurveLineDrawInt(bufferSize, graphics, pointBitmap, clipRectangle);
			}
			else
			{
				curveDraw = new GraphCurveLineDrawFloat(bufferSize, graphics, pointBitmap, clipRectangle);
			}
			return curveDraw;
		}

		// Draw the unconnected points for the selected set of points.
		// The units to use in the calculations are contained in positions
		private void DrawPoints(Graphics graphics, Color color, VariableDisplayPosition positions, int numberOfPointsToDraw,
			RectangleF clipRectangle)
		{
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{ 
				return;
			}

			// Plain points are drawn inside the curves clip region with the saved state restored
			// afterwards, as DrawLines does.
			GraphicsState graphicsState = graphics.Save();
			try
			{
				graphics.Clip = _graphCurvesDisplay.CurvesClipRegion;	//  Restrict the drawing to the ClipRectangle

				using (Bitmap pointBitmap = CreatePointBitmap(color)) 	// create a dummy bitmap that for the copypixel calls. 
				{
					// The point drawer type follows the integer or float storage of positions, as
					// in CreatePointDraw.
					GraphCurvePointDraw pointDraw = CreatePointDraw(positions);
					pointDraw.Bitmap = pointBitmap;
					pointDraw.DrawPoints(graphics, positions, numberOfPointsToDraw, clipRectangle);
				}                                     //  copybitmap
			}
			finally
			{
				graphics.Restore(graphicsState);
			}
		}

		/// <summary>
		/// Fills a square bitmap of pixelCount by pixelCount pixels with one color; with the
		/// default of 1 it is a single pixel. The caller owns and disposes it.
		/// </summary>
		private static Bitmap CreatePointBitmap(Color color, int pixelCount = PointDimension)
		{
			Bitmap pointBitmap = new Bitmap(pixelCount, pixelCount);
			for (int x = 0; x < pixelCount; x++)
			{
				for (int y = 0; y < pixelCount; y++)
				{
					pointBitmap.SetPixel(x, y, color);
				}
			}
			return pointBitmap;
		}
		#endregion

		#region Symbols

		/// <summary>
		/// Draws point symbols inside the symbols clip region, picking the integer or float symbol
		/// drawer to match the cached positions. It returns at once when disposed.
		/// </summary>
		private void DrawSymbols(Graphics graphics, VariableDisplayPosition positions, RectangleF clipRectangle, Rectangle bounds,
			GraphCurveDisplaySettings displaySettings, bool isGrey, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
		{
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			GraphicsState graphicsState = graphics.Save();

			try
			{
				// Symbols use their own clip region from the shared display, separate from the
				// region used for lines and points.
				graphics.Clip = _graphCurvesDisplay.SymbolsClipRegion;
				GraphCurveSymbolDraw symbolDraw;
				if (positions.UsesIntegers)
				{
					symbolDraw = new GraphCurveSymbolDrawInt(_graphCurve, _graphCurvesDisplay, mainGraph);
				}
				else
				{
					symbolDraw = new GraphCurveSymbolDrawFloat(_graphCurve, _graphCurvesDisplay, mainGraph);
				}

				symbolDraw.DrawSymbols(graphics, positions, clipRectangle, bounds, displaySettings, isGrey, whatToDraw);
			}
			finally
			{
				graphics.Restore(graphicsState);
			}
		}
		#endregion

		#region Selected Points

		/// <summary>
		/// Counts the valid points in the X axis.
		/// </summary>
		/// <param name="bounds">The bounds.</param>
		/// <param name="firstVisiblePoint">The first visible point.</param>
		/// <param name="lastVisiblePoint">The last visible point.</param>
		/// <returns>The number of visible points</returns>
		public int CountVisiblePointsInX(Rectangle bounds, out int firstVisiblePoint, out int lastVisiblePoint)
		{
			// Both indices start at -1, so they stay -1 when the matrix is not a
			// GraphResultsMatrix.
			lastVisiblePoint = -1;
			firstVisiblePoint = -1;
			int validPointsCount = 0;

			GraphResultsMatrix grm = _graphCurve.GraphResultsMatrix as GraphResultsMatrix;
			if (grm != null)
			{
				VariableDisplayPosition positions = grm.Cache.GetVariableDisplayPosition(XAxis, YAxis);
				// The counter type follows the storage of the cached positions, like the drawers.
				if (positions.UsesIntegers)
				{
					VisiblePointCounter pointCounter = new VisiblePointCounterInt(grm, XAxis, YAxis);
					validPointsCount = pointCounter.CountVisiblePointsInX(bounds, out firstVisiblePoint, out lastVisiblePoint);
				}
				else
				{
					VisiblePointCounter pointCounter = new VisiblePointCounterFloat(grm, XAxis, YAxis);
					validPointsCount = pointCounter.CountVisiblePointsInX(bounds, out firstVisiblePoint, out lastVisiblePoint);
				}
			}
			// Only the first index is raised to 0; with no visible point, the last index can stay
			// -1 while the count is 0.
			if (firstVisiblePoint < 0)
			{
				firstVisiblePoint = 0;
			}

			return validPointsCount;
		}


		/// <summary>
		/// Draws selection handles on selected points inside the symbols clip region, and only when
		/// the shared selection reports any selected points.
		/// </summary>
		private void DrawSelectedPoints(Graphics graphics, VariableDisplayPosition positions, RectangleF clipRect, Rectangle bounds)
		{
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			using (Pen selPen = new Pen(Color.FromArgb(128, DisplaySettings.Color)))
			{
				selPen.Width = 3;
				selPen.Alignment = PenAlignment.Inset;

				GraphicsState graphicsState = graphics.Save();
				try
				{
					// Handles share the symbols clip region so they are not cut off at the plot
					// edge where symbols can extend.
					graphics.Clip = _graphCurvesDisplay.SymbolsClipRegion;

					if (_graphCurvesDisplay.GraphResultsMatrixSelection.AnyPointsSelected)
					{
						SelectedPointRangeCollection selRangesList = _graphCurvesDisplay.GraphResultsMatrixSelection.SelectedPointRangesInternal;
						GraphCurvePointDraw pointDraw = CreatePointDraw(positions);
						pointDraw.GraphCurvesDisplay = _graphCurvesDisplay;
						pointDraw.DrawSelectedPoints(graphics, positions, clipRect, bounds, DisplaySettings);
					}
				}
				finally
				{
					graphics.Restore(graphicsState);
				}
			}
		}

		/// <summary>
		/// Returns an integer-based point drawer when positions use integers, otherwise the float
		/// one.
		/// </summary>
		private static GraphCurvePointDraw CreatePointDraw(VariableDisplayPosition positions)
		{
			GraphCurvePointDraw pointDraw;
			if (positions.UsesIntegers)
			{
				pointDraw = new GraphCurvePointDrawInt();
			}
			else
			{
				pointDraw = new GraphCurvePointDrawFloat();
			}
			return pointDraw;
		}

		/// <summary>
		/// Picks which bounds GetPointBounds returns for a point: the 2 x 2 pixel box only, the box
		/// grown for the larger of symbol and selection marker, or the box grown by the symbol size
		/// only when the curve shows symbols.
		/// </summary>
		public enum PointBoundsType
		{
			NoSymbol,
			IncludeExpandedSymbol,
			SymbolOnlyIfUsed
		}
		#endregion

		#region IDisposable implementation

		/// <summary>
		/// Runs once: on the disposing path it drops the link to the shared display, which turns
		/// every guarded method into a no-op, and releases cached settings. The base Dispose runs
		/// in finally, even if this cleanup throws.
		/// </summary>
		protected override void Dispose(bool isDisposing)
		{
			try
			{
				if (!_alreadyDisposed)
				{
					if (isDisposing)
					{
						//null parent to free up memory associated with what it is referencing
						_graphCurvesDisplay = null;

						// Cached settings are released only on the disposing path;
						// ResetDisplaySettings releases them the same way.
						if (_cachedDisplaySettings != null)
						{
							_cachedDisplaySettings.Dispose();
						}
					}
					// Set on both paths, so a second call does no cleanup but still reaches the
					// base Dispose.
					_alreadyDisposed = true;
				}
			}
			finally
			{
				// The base class cleanup runs even if the code above throws.
				base.Dispose(isDisposing);
			}
		}
		#endregion

		#region IMouseHandling Implementation

		/// <summary>
		/// Nearest point found on the previous drag move; SelectPointsFromMouse compares with it to
		/// decide when to refresh the tooltip.
		/// </summary>
		private DataPointDistance LastNearest { get; set; }

		/// <summary>
		/// If the mouse down position is near the curve, the nearest point or the curve is selected.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		/// <param name="mainGraphDisplay">The main graph display.</param>
		/// <param name="hitTestResult">The area in the graph that the mouse is currently pointing to.</param>
		/// <returns></returns>
		public override bool OnMouseDown(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, HitTestResult hitTestResult)
		{
			// Picks a point or the curve under the mouse. A hit needs a squared distance below 25
			// (5 pixels). Shift on an already selected curve extends the point range from the
			// anchor; otherwise a point that is not already selected replaces the selection.
			// Returns true only when the selection changed.
			CheckParameter.ForNull(e, "mouseArgs");
			CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");

			// A new press starts with no drag-selection change pending for OnMouseUp.
			_selectionChangedMouse = false;
			
			// Nearest point or segment over the visible part of the curve, using squared pixel
			// distance.
			DataPointDistance nearestPoint = FindNearestPoint(new PointF(e.X, e.Y));

			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return false;
			}
			if (nearestPoint != null && nearestPoint.IsDefined)
			{ 
				// A matrix that does not allow selection ends handling at once, before redraw is
				// suspended.
				if (!nearestPoint.GraphResultsMatrix.CanSelect)
				{
					return false;
				}

				try
				{
					// Redraw is suspended while selection and invalidation happen and resumed in
					// finally, on every return path inside the try.
					Parent.SuspendRedraw();
					// Distance is squared, so 25 means 5 pixels: a click 4 pixels away (16) hits,
					// 6 pixels away (36) does not.
					if ((nearestPoint.Distance >= 0) && (nearestPoint.Distance < (MaxDistance * MaxDistance)))
					{
						// Shift extends the selection only when this curve is already selected and
						// the point is on the same matrix and variable.
						if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift && IsSelected &&
							SameResultsAndVariable(nearestPoint.GetCurve()))
						{
							if (nearestPoint.GraphResultsMatrix.CanSelectAnyPoints)
							{
								// Old selected points are repainted before the selection changes,
								// so their markers are cleared.
								InvalidateSelectedPoints(false);		// invalidate and remove all selected points

								// since Shift is pressed select new points
								_graphCurvesDisplay.GraphResultsMatrixSelection.SelectPointFromAnchor(nearestPoint);		// and add new possible selections
								// Repaints every point between the anchor and the new point, since
								// all of them change state.
								InvalidatePoint(nearestPoint, _graphCurvesDisplay.GraphResultsMatrixSelection.AnchorDisplayPointIndex);
								return true;
							}
						}
						else if (!MatchingPoint(nearestPoint))
						{
							// True marks that the selected curve may be changing, so the shared
							// display can repaint the whole previous selection.
							InvalidateSelectedPoints(true);							// curve is changing from selected
							_graphCurvesDisplay.GraphResultsMatrixSelection.SelectPoint(nearestPoint);

							// Matrices that allow point selection repaint only the picked point;
							// others repaint the whole curve, since the curve itself is what is
							// selected.
							if (nearestPoint.GraphResultsMatrix.CanSelectAnyPoints)
							{
								InvalidatePoint(nearestPoint);
							}
							else
							{
								InvalidateCurve();
							}
							return true;
						}
					}
				}
				finally
				{
					Parent.ResumeRedraw();
				}
			}
			// No hit, or the click was on the already selected point: the event is left for other
			// objects.
			return false;
		}

		/// <summary>
		/// If the mouse down position is near the curve and it is the selected curve, the curve will move with the mouse.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		/// <param name="moveBy">The mouse move by.</param>
		/// <param name="mainGraphDisplay">The main graph display.</param>
		/// <returns></returns>
		public override bool OnMouseMove(MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
		{
			// Works only while the mouse is down on this selected curve. Matrices with multi-point
			// selection extend the selection; otherwise a movable curve starts moving on the first
			// event and moves on later ones. Returns true when a shift factor changed by more than
			// 1e-35.
			CheckParameter.ForNull(e, "mouseArgs");
			CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");

			bool boundsChanged = false;

			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return false;
			}

			// All three checks read the shared selection, so the curve's own selectability and
			// multi-point settings come from the selected curve's matrix.
			if (IsSelected && mainGraphDisplay.IsMouseDown && CanSelectCurve)
			{
				if (CanSelectMultiplePoints)
				{
					SelectPointsFromMouse(e, mainGraphDisplay);
				}
				else
				{
					if (CanMoveCurve)
					{
						// The first drag event only starts the move and snapshots state; later
						// events apply moveBy.
						if (!_moving)
						{
							StartMoveCurve(mainGraphDisplay);
						}
						else
						{
							boundsChanged = MoveCurve(moveBy, mainGraphDisplay);
						}

						// The curves collection is told after every event of a movable-curve drag,
						// both the start and each move.
						GraphCurvesCollection graphCurvesCollection = _graphCurvesDisplay.MainGraph.Curves as GraphCurvesCollection;
						if (graphCurvesCollection != null)
						{
							graphCurvesCollection.OnCurveMoved(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve);
						}
					}
					else if (CanMovePoints)
					{
						//not allowed
					}
				}
			}

			return boundsChanged;
		}

		/// <summary> Handle the mouse movements for selecting points in the selected curve.</summary>
		private void SelectPointsFromMouse(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
		{
			// Extends the point selection from the anchor to the point nearest the mouse, then
			// repaints only where selection markers change. It also refreshes the tooltip when the
			// selection or the nearness to the point changes.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			// With Control held, no selection change happens during the drag.
			if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				return;					// cannot select when control is pressed, can actually select but it looks horrible
			}

			// Searches the whole visible part of the curve for the point or segment nearest the
			// mouse.
			DataPointDistance nearestPoint = MinDistanceFromCurve(_graphCurve.GraphResultsMatrix,
				new PointF(e.X, e.Y), _graphCurve.XAxis, _graphCurve.YAxis.AxisIndex, _graphCurve.YAxis.Variable);

			if (nearestPoint != null && nearestPoint.IsDefined && Parent.ParentControl != null)
			{
				// The selection is copied before and after extending it, so the changed points can
				// be worked out by comparing the two.
				PointSelectionCollection  origPointsSelected = _graphCurvesDisplay.GraphResultsMatrixSelection.CloneSelectedPoints();

				_graphCurvesDisplay.GraphResultsMatrixSelection.SelectPointFromAnchor(nearestPoint);	// and add new possible selections

				int anchorPointIndex = _graphCurvesDisplay.GraphResultsMatrixSelection.AnchorDisplayPointIndex;
				PointSelectionCollection newPointsSelected = _graphCurvesDisplay.GraphResultsMatrixSelection.CloneSelectedPoints();
				using (Graphics graphics = Parent.ParentControl.CreateGraphics())
				{
					// A range that does not touch the anchor is repainted whole. For the range
					// that does, only the ends that moved are repainted: old 5 to 12 and new 5 to
					// 15 (anchor 5) repaints just 12 to 15.
					for (int i = 0; i < origPointsSelected.Count; i++)
					{
						PointSelection origPointSelection = origPointsSelected[i];
						if ((origPointSelection.Start != anchorPointIndex) && (origPointSelection.End != anchorPointIndex))
						{
							InvalidatePoints(graphics, origPointSelection.Start, origPointSelection.End);						// all the symbols have changed to selected
						}
						else
						{	// check the boundary and invalidate for the other points
							int origSelectionLow = Math.Min(origPointSelection.Start, origPointSelection.End);
							int origSelectionHigh = Math.Max(origPointSelection.Start, origPointSelection.End);

							int newSelectionLow = Math.Min(newPointsSelected[0].Start, newPointsSelected[0].End);
							int newSelectionHigh = Math.Max(newPointsSelected[0].Start, newPointsSelected[0].End);

							if (newSelectionLow < origSelectionLow)
							{
								InvalidatePoints(graphics, newSelectionLow, origSelectionLow);
							}
							else if (origSelectionLow < newSelectionLow)
							{
								InvalidatePoints(graphics, origSelectionLow, newSelectionLow);
							}
							else
							{
								// nothing to invalidate, the symbols aren't changing position
							}

							if (newSelectionHigh < origSelectionHigh)
							{
								InvalidatePoints(graphics, newSelectionHigh, origSelectionHigh);
							}
							else if (origSelectionHigh < newSelectionHigh)
							{
								InvalidatePoints(graphics, origSelectionHigh, newSelectionHigh);
							}
							else
							{
								// nothing to invalidate, the symbols aren't changing position
							}
						}
					}
				}

				// Exact squared distance from the mouse to the chosen point, used for the 10-pixel
				// tooltip tolerance.
				DataPointDistance nearestPointToMouse = GetDistanceToPoint(e.Location, nearestPoint.PointIndex);
				// When this branch runs, the change is recorded for OnMouseUp and the tooltip is
				// set to the mouse position.
				if (origPointsSelected != newPointsSelected)
				{
					_selectionChangedMouse = true;
					LastNearest = nearestPointToMouse;
					mainGraphDisplay.MainGraph.ParentControl.SetToolTipInformation(this, new MousePosition(e.Location));
				}
				else if (LastNearest != null)
				{
					// 100 is 10 pixels squared: the tooltip is refreshed when the nearest point
					// changes or the mouse crosses that 10-pixel distance.
					bool wasClose = LastNearest.Distance < (HalfSelectionSymbolSize * HalfSelectionSymbolSize);
					bool isClose = nearestPointToMouse.Distance < (HalfSelectionSymbolSize * HalfSelectionSymbolSize);
					if (!(nearestPointToMouse == LastNearest && wasClose == isClose))
					{
						mainGraphDisplay.MainGraph.ParentControl.SetToolTipInformation(this, new MousePosition(e.Location));
					}
				}
				else
				{
					mainGraphDisplay.MainGraph.ParentControl.SetToolTipInformation(this, new MousePosition(e.Location));
				}
				LastNearest = nearestPointToMouse;
				// With no earlier selection the loop repainted nothing, so the span from anchor to
				// new point is repainted here.
				if (origPointsSelected.Count == 0)
				{
					if (_graphCurvesDisplay.GraphResultsMatrixSelection.AnchorDisplayPointIndex != -1)
					{
						InvalidatePoint(nearestPoint, _graphCurvesDisplay.GraphResultsMatrixSelection.AnchorDisplayPointIndex);
					}
				}
			}
			else
			{
				Trace.WriteLine("SelectPointsFromMouse - nearest null");
			}
		}

		/// <summary>
		/// Builds a distance result for one given point index against a pixel location. The index
		/// is used only if it lies within the visible range, and its cached position is read at
		/// pointIndex - range.Min because the cache starts at the first visible point.
		/// </summary>
		private DataPointDistance GetDistanceToPoint(Point point, int pointIndex)
		{
			DataPointDistance nearestPoint = null;
			DoubleRange startAndEndXVisible = GetStartAndEndXVisible(_graphCurve.XAxis);

			GraphResultsMatrix grm = _graphCurve.GraphResultsMatrix as GraphResultsMatrix;
			CheckParameter.ForNull(grm, "GraphResultsMatrix");
			if (grm != null)
			{ 
				nearestPoint = new DataPointDistance(grm, _graphCurve.XAxis);
				int foundYVariable;
				if (grm.ContainsVariable(_graphCurve.YAxis.Variable.Id, out foundYVariable))
				{
					VariableDisplayPosition positions = grm.Cache.GetVariableDisplayPosition(_graphCurve.XAxis, _graphCurve.YAxis);
					IntRange range = grm.GetPointRange(startAndEndXVisible, positions, _graphCurve.YAxis.Variable);
					if (range.Valid)
					{
						if (pointIndex >= range.Min && pointIndex <= range.Max)
						{
							Point testPoint = positions[pointIndex - range.Min].Point;

							// Return distance squared to omit square root call - significant efficiency improvent
							double distanceSquared = GeometryHelper.DistanceBetweenSquared(testPoint, point);
							// Distance is kept squared, so callers compare it with squared
							// thresholds such as 100 for 10 pixels.
							nearestPoint.Update(pointIndex, positions.GetFirstOriginalPointIndex(pointIndex), _graphCurve.YAxis.Axis, _graphCurve.YAxis.Variable, distanceSquared);
						}
					}
				}
			}

			return nearestPoint;
		}

		/// <summary> Start the move of the curve</summary>
		private void StartMoveCurve(MainGraphDisplay mainGraphDisplay)
		{
			// Prepares a drag: snapshots shift factors and axis ranges, records the curve's pixel
			// bounds kept within the plot area, tells the movable axes a move is starting, and
			// marks the curve moving. The tooltip is cleared and the whole graph redrawn.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");
			if (mainGraphDisplay.AlreadyDisposed)
			{
				return;
			}

			GraphResultsMatrix grm = GraphCurve.GraphResultsMatrix as GraphResultsMatrix;
			if (grm != null)
			{
				using (Graphics graphics = Parent.ParentControl.CreateGraphics())
				{
                    // Snapshot used by OnMouseUp to restore scaling modes and by CancelMove to
                    // restore shift factors and ranges.
                    _factorsAndRangesAtStartOfMove = new FactorsAndRanges(grm.ShiftFactors.ShiftFactors, Parent);
					// Bounds come from the point positions without symbols, then are limited so
					// the tracked rectangle lies fully inside the plot area.
					_positionDuringMove = (RectangleF)GetCurveBounds(graphics, grm, PointBoundsType.NoSymbol);

					_positionDuringMove = mainGraphDisplay.LimitObjectWithinPlotArea(_positionDuringMove, LimitWithinFlags.AllInside);

					// Only axes the matrix allows moving along are told about the move.
					if (grm.CanMoveCurveX)
					{
						AxisDefinition axisDefinition = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.XAxis.Axis as AxisDefinition;
						if (axisDefinition != null)
						{
							axisDefinition.OnStartCurveMove();
						}
					}

					if (grm.CanMoveCurveY)
					{
						AxisDefinition axisDefinition = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.YAxis.Axis as AxisDefinition;
						if (axisDefinition != null)
						{
							axisDefinition.OnStartCurveMove();
						}
					}

					// Marks the move after all setup so that redraws during setup still use the
					// not-moving pass.
					SetCurveMoving(true);
					// The tooltip is cleared while dragging.
					mainGraphDisplay.MainGraph.ParentControl.SetToolTipInformation(null, null);
					mainGraphDisplay.MainGraph.Invalidate(ForceUpdate.Yes);
				}
			}
		}

		///<summary> Set whether the curve is being moved.</summary>
		private void SetCurveMoving(bool setMoving)
		{
			// Sets the moving flag; when horizontal moves are allowed, every curve in the selected
			// curve's zone is set to the same state through the shared display.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			_moving = setMoving;

			if (CanMoveCurveX)
			{
				_graphCurvesDisplay.SetAllCurvesInZoneMoving(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve, setMoving);
			}
		}

		/// <summary>
		/// Move the curve if moveBy is not zero. 
		/// If moved the new position is returned in position and the method returns true.
		/// If the curve moves off the display the axes are adjusted and the new bounds is returned in position.
		/// If moveBy does not cause a change the method returns false.
		/// </summary>
		/// <returns></returns>
		private bool MoveCurve(SizeF moveBy, MainGraphDisplay mainGraphDisplay)
		{
			// Turns a pixel move into shift-factor changes. It shifts the tracked rectangle,
			// scrolls axes when the rectangle leaves the plot, converts the pixel delta to a value
			// delta on each movable axis, and offsets cached pixel positions rather than
			// rebuilding them. Returns true when a shift factor changed.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return false;
			}

			CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");
			bool boundsChanged = false;
			if (!mainGraphDisplay.AlreadyDisposed)
			{
				GraphResultsMatrix grm = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix as GraphResultsMatrix;
				if (grm != null)
				{
					IGraphResultsMatrixShiftFactors grmShiftFactors = grm;
					RectangleF curveMovedToRectangle = _positionDuringMove;
					// Moves a copy of the tracked rectangle; scrolled is true if an axis was
					// scrolled because the rectangle crossed the plot edge.
					bool scrolled = UpdateRectangle(curveMovedToRectangle, moveBy, out curveMovedToRectangle);

					// A zero move, or a move along an axis that cannot move, leaves the rectangle
					// unchanged, and nothing is applied.
					if (curveMovedToRectangle != _positionDuringMove)									// After the move
					{
						if (grm.CanMoveCurveX)
						{
							AxisDefinition axis = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.XAxis.Axis as AxisDefinition;
							if (axis != null)
							{
								// The pixel delta becomes a value delta measured from the axis
								// start: on a linear axis where 100 pixels span 10 units, a
								// 20-pixel move adds 2 to the X shift factor.
								float left = axis.DisplayObject.Location.X;

								double from = axis.DisplayPositionToDisplayValue(left, AxisValueType.ScaledValue);
								double to = axis.DisplayPositionToDisplayValue(left + moveBy.Width, AxisValueType.ScaledValue);

								double diff = to - from;
								grm.ShiftFactors.SetXShiftFactorInternal(grmShiftFactors.XShiftFactor + diff);
								// Only a change larger than 1e-35 moves cached positions and asks
								// for the shared bitmap to be cleared.
								if (Math.Abs(diff) > 1e-35)
								{
									boundsChanged = true;
									// Cached pixel positions shift by the same pixel amount, so
									// the next draw does not recompute every position.
									grm.Cache.OffsetCachedPositions(axis, moveBy.Width);
									_graphCurvesDisplay.RequireClearBitmap = true;
								}
							}
						}

						if (grm.CanMoveCurveY)
						{
							AxisDefinition axisDefinitionY = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.YAxis.Axis as AxisDefinition;
							if (axisDefinitionY != null)
							{
								// Vertical moves change the shift factor only for this curve's Y
								// axis and variable, measured from the axis top.
								float top = axisDefinitionY.DisplayObject.Location.Y;

								double fromY = axisDefinitionY.DisplayPositionToDisplayValue(top, AxisValueType.ScaledValue);
								double toY = axisDefinitionY.DisplayPositionToDisplayValue(top + moveBy.Height, AxisValueType.ScaledValue);

								int variableIndex = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.YAxis.VariableIndex;
								double deltaY = toY - fromY;
								grm.ShiftFactors.SetYShiftFactorInternal(axisDefinitionY.Index, variableIndex,
									grmShiftFactors.GetYShiftFactor(axisDefinitionY.Index, variableIndex) + deltaY);

								if (Math.Abs(deltaY) > 1e-35)
								{
									boundsChanged = true;
									grm.Cache.OffsetCachedPositions(axisDefinitionY, moveBy.Height);
									_graphCurvesDisplay.RequireClearBitmap = true;
								}
							}
						}

						// Only the foreground bitmap is rebuilt for a plain move; scrolling an
						// axis changes the background too, so everything is rebuilt.
						RequireRegenerateBitmap regenerateBitmap = RequireRegenerateBitmap.Foreground;
						if (scrolled)
						{
							// After a scroll the axis range moved by the same amount, so the
							// tracked rectangle is moved back and keeps its place on screen.
							if (grm.CanMoveCurveX)
							{
								curveMovedToRectangle.Offset(-moveBy.Width, 0);
							}
							if (grm.CanMoveCurveY)
							{
								curveMovedToRectangle.Offset(0, -moveBy.Height);
							}
							regenerateBitmap = RequireRegenerateBitmap.Yes;
						}

						// Stores the new bounds for the next move, then redraws with the chosen
						// bitmap rebuild level.
						_positionDuringMove = curveMovedToRectangle;
						mainGraphDisplay.MainGraph.Invalidate(ForceUpdate.Yes, regenerateBitmap);			// Set the new position and cleanup
					}
				}
			}
			return boundsChanged;
		}

		/// <summary> Update the rectangle with the required move by values.</summary>
		private bool UpdateRectangle(RectangleF rectangleToUpdate, SizeF moveBy, out RectangleF updatedRectangle)
		{
			// Shifts the rectangle along X then Y where the curve may move there. For each
			// direction that goes past the plot edge, the matching axis of the selected curve is
			// scrolled by the same pixel amount. Returns whether either direction scrolled.
			bool scrolledX = false;
			bool scrolledY = false;
			RectangleF updatedTrueRectangle = rectangleToUpdate;
			if (!_alreadyDisposed && _graphCurvesDisplay != null)
			{
				// Y is shifted from the X-shifted rectangle, so a diagonal move applies both
				// offsets.
				scrolledX = ShiftRectangleX(updatedTrueRectangle, moveBy.Width, out updatedTrueRectangle);
				scrolledY = ShiftRectangleY(updatedTrueRectangle, moveBy.Height, out updatedTrueRectangle);

				if (scrolledX || scrolledY)
				{
					if (scrolledX)
					{
						ScrollAxis(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.XAxis.Axis as AxisDefinition, moveBy.Width);
					}

					if (scrolledY)
					{
						ScrollAxis(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.YAxis.Axis as AxisDefinition, moveBy.Height);
					}
				}
			}
			updatedRectangle = updatedTrueRectangle;
			return scrolledX || scrolledY;
		}


		/// <summary> Change the axis to move by.</summary>
		private void ScrollAxis(AxisDefinition axis, float moveBy)
		{
			// Offsets the axis' manual range by the value delta matching a pixel move. Log axes
			// are limited so the cached min and max stay within -30 and 30; linear axes within
			// -1e35 and 1e35.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			// Only calculated scaling can be scrolled; otherwise the axis is left alone.
			CalculatedScaling scaling = axis.Scaling.CalculatedScaling as CalculatedScaling;
			if (scaling != null)
			{
				double min = (axis.Scaling.CalculatedScaling as CalculatedScaling).GetCachedMin(IncludeOffset.Yes);
				double max = (axis.Scaling.CalculatedScaling as CalculatedScaling).GetCachedMax(IncludeOffset.Yes);

				GraphResultsMatrix grm = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix as GraphResultsMatrix;
				if (grm != null)
				{
					double diff;
					// The value delta is measured from the axis start, left edge for horizontal
					// axes and top edge for vertical ones.
					if (axis.Horizontal)
					{
						double xStart = axis.DisplayPositionToDisplayValue(axis.DisplayObject.Location.Left, AxisValueType.ScaledValue);
						double xEnd = axis.DisplayPositionToDisplayValue(axis.DisplayObject.Location.Left + moveBy, AxisValueType.ScaledValue);

						diff = xEnd - xStart;
					}
					else
					{
						double yStart = axis.DisplayPositionToDisplayValue(axis.DisplayObject.Location.Top, AxisValueType.ScaledValue);
						double yEnd = axis.DisplayPositionToDisplayValue(axis.DisplayObject.Location.Top + moveBy, AxisValueType.ScaledValue);

						diff = yEnd - yStart;
					}
					if (axis.LogScale)
					{
						// Log axis example: with max 28 and diff 5, diff is cut to 2, so the max
						// stops at 30.
						if (max + diff > 30)
						{
							diff = 30 - max;
						}
						else if (min + diff < -30)
						{
							diff = -30 - min;
						}

						Parent.OffsetManualRange(axis, diff);
					}
					else
					{
						// Linear axes clamp the same way at plus or minus 1e35, only one side per
						// call.
						if (max + diff > 1e+35)
						{
							diff = 1e+35 - max;
						}
						else if (min + diff < -1e+35)
						{
							diff = -1e+35 - min;
						}

						Parent.OffsetManualRange(axis, diff);
					}
				}
			}
		}

		/// <summary> Shift the rectangle in the x direction by the specified value.</summary>        
		private bool ShiftRectangleX(RectangleF rectangleToUpdate, float moveByX, out RectangleF updatedRectangle)
		{
			// Returns the rectangle shifted by moveByX when horizontal moves are allowed and the
			// move is not zero. It reports a scroll when moving right past the plot's right edge
			// or left past its left edge.
			RectangleF updatedTrueRectangle = rectangleToUpdate;
			bool scrolledX = false;
			if (!_alreadyDisposed && _graphCurvesDisplay != null)
			{
				if (CanMoveCurveX)
				{
					if (!FloatRange.IsValueZero(moveByX))
					{
						updatedTrueRectangle.Offset(moveByX, 0);

						// Only the edge in the direction of motion is checked, so a curve already
						// past the left edge does not scroll when moved right.
						if (moveByX > 0 && updatedTrueRectangle.Right > _graphCurvesDisplay.Location.Right)
						{
							scrolledX = true;
						}
						else if (moveByX < 0 && updatedTrueRectangle.Left < _graphCurvesDisplay.Location.Left)
						{
							scrolledX = true;
						}
					}
				}
			}
			updatedRectangle = updatedTrueRectangle;
			return scrolledX;
		}

		/// <summary> Shift the rectangle in the y direction by the specified value.</summary>        
		private bool ShiftRectangleY(RectangleF rectangleToUpdate, float moveByY, out RectangleF updatedRectangle)
		{
			// Same as ShiftRectangleX for Y: scrolling is reported when moving up past the top or
			// down past the bottom of the plot.
			RectangleF updatedTrueRectangle = rectangleToUpdate;
			bool scrolledY = false;
			if (!_alreadyDisposed && _graphCurvesDisplay != null)
			{
				if (CanMoveCurveY)
				{
					if (!FloatRange.IsValueZero(moveByY))
					{
						updatedTrueRectangle.Offset(0, moveByY);

						if (moveByY < 0 && updatedTrueRectangle.Top < _graphCurvesDisplay.Location.Top)
						{
							scrolledY = true;
						}
						else if (moveByY > 0 && updatedTrueRectangle.Bottom > _graphCurvesDisplay.Location.Bottom)
						{
							scrolledY = true;
						}
					}
				}
			}
			updatedRectangle = updatedTrueRectangle;
			return scrolledY;
		}

		/// <summary> Complete the move.</summary>        
		public override void OnMouseUp(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
		{
			// Ends a mouse gesture. It raises the selected-points-changed event if a drag changed
			// the selection, clears the moving state, and after a move puts each movable axis'
			// scaling mode back from the snapshot before redrawing.
			CheckParameter.ForNull(e, "mouseArgs");
			CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");

			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			// The event is raised once here rather than on every drag move.
			if (_selectionChangedMouse)
			{
				_graphCurvesDisplay.OnSelectionChanged(GraphSelectionEventArgs.SelectedPointsChanged);						// can't be moving with this since the actual selections have not changed
			}

			// The flag is read before SetCurveMoving clears it, so the end-of-move work below
			// still runs.
			bool wasMoving = _moving;
			SetCurveMoving(false);

			if (wasMoving)
			{
				if (_factorsAndRangesAtStartOfMove != null)
				{

					GraphResultsMatrix grm = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix as GraphResultsMatrix;
					if (grm != null)
					{
						// The shift factors set during the drag are kept; only axis scaling state
						// is updated.
						if (grm.CanMoveCurveX)                                          // i.e. no restore here
						{
							AxisDefinition axis = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.XAxis.Axis as AxisDefinition;
							UpdateAxisAfterMove(axis, _factorsAndRangesAtStartOfMove.XAxisManualScale(axis), _factorsAndRangesAtStartOfMove.XAxisRange(axis));
						}
						if (grm.CanMoveCurveY)                                          // i.e. no restore here
						{
							AxisDefinition axis = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.YAxis.Axis as AxisDefinition;
							UpdateAxisAfterMove(axis, _factorsAndRangesAtStartOfMove.YAxisManualScale(axis), _factorsAndRangesAtStartOfMove.YAxisRange(axis));
						}
					}
				}
				Parent.Invalidate(ForceUpdate.Yes);
				// The snapshot is dropped after every finished move, so CancelMove later finds
				// nothing to restore.
				_factorsAndRangesAtStartOfMove = null;
			}
		}

		private void UpdateAxisAfterMove(AxisDefinition axis, bool wasManualScale, DoubleRange originalRange)
		{
			// Used after a kept move. If the axis was manual-scaled before the drag, its current
			// range is updated with the saved range before it is stored back as the manual range.
			// The manual flag is then restored and recalculation requested. The matrix' cache for
			// this axis is cleared so positions are recomputed.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			if (wasManualScale)
			{
				DoubleRange range = axis.GetRange(axis.ScaleType);											// Include offsets
				range.Update(originalRange);
				axis.Scaling.ManualRange = range;
			}
			axis.Scaling.IsManualScale = wasManualScale;
			axis.RecalculateScaleRequired = true;

			GraphResultsMatrix grm = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix as GraphResultsMatrix;
			if (grm != null)
			{
				grm.Cache.ClearCache(axis);			//Update default axis scaling later
			}
		}

		private void ResetAxisAfterMove(AxisDefinition axis, bool wasManualScale, DoubleRange originalRange)
		{
			// Used on cancel: restores the saved manual range exactly when the axis was manual
			// before, restores the flag, asks for recalculation, and clears the cached positions
			// for the axis.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			if (wasManualScale)
			{
				axis.Scaling.ManualRange = originalRange;
			}
			axis.Scaling.IsManualScale = wasManualScale;
			axis.RecalculateScaleRequired = true;
			GraphResultsMatrix grm = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix as GraphResultsMatrix;
			if (grm != null)
			{
				grm.Cache.ClearCache(axis);			//Update default axis scaling later
			}
		}

		/// <summary> Cancel the move of the curve.  Only if it is moving.
		/// Irrespective of the setting of canMove.
		/// </summary>
		public void CancelMove()
		{
			// Undoes an active drag: restores the saved X shift factor, the Y shift factors of
			// every displayed variable on the Y axis, and each axis' range and scaling mode. A
			// redraw follows only if a move was active.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			// The flag is read before SetCurveMoving clears it.
			bool wasMoving = _moving;
			SetCurveMoving(false);

			if (wasMoving && _factorsAndRangesAtStartOfMove != null)
			{
				CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection, "GraphResultsMatrixSelection");
				CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve, "_graphCurvesDisplay.GraphResultsMatrixSelection.Curve");
				{
					GraphResultsMatrix grm = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix as GraphResultsMatrix;
					if (grm != null)
					{
						if (grm.CanMoveCurveX)
						{
							AxisDefinition axis = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.XAxis.Axis as AxisDefinition;
							if (axis != null)
							{
								grm.ShiftFactors.SetXShiftFactorInternal(_factorsAndRangesAtStartOfMove.XShiftFactor);
								ResetAxisAfterMove(axis,
									_factorsAndRangesAtStartOfMove.XAxisManualScale(axis), _factorsAndRangesAtStartOfMove.XAxisRange(axis));
							}
						}

						if (grm.CanMoveCurveY)
						{
						
							AxisDefinition axis = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.YAxis.Axis as AxisDefinition;
							if (axis != null)
							{
								// Every displayed variable on the Y axis gets its saved factor
								// back, not only the one changed by MoveCurve.
								for (int variableIndex=0;
										variableIndex < axis.DisplayedVariablesCount;
										variableIndex++)
								{
									grm.ShiftFactors.SetYShiftFactorInternal(axis.Index, variableIndex, _factorsAndRangesAtStartOfMove.GetYShiftFactor(axis.Index,variableIndex));
								}
								ResetAxisAfterMove(axis,     //Restore Position Y
									_factorsAndRangesAtStartOfMove.YAxisManualScale(axis), _factorsAndRangesAtStartOfMove.YAxisRange(axis));
							}
						}
						// Cleared only when the matrix is a GraphResultsMatrix; the snapshot stays
						// otherwise.
						_factorsAndRangesAtStartOfMove = null;
					}
				}
			}
			if (wasMoving)
			{
				Parent.Invalidate(ForceUpdate.Yes);										// update to the background color
			}
		}

		/// <summary>
		/// Called when the mouse enters the object.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		/// <param name="mainGraphDisplay">The igap.</param>
		/// <returns></returns>
		public override bool OnMouseEnter(EventArgs e, MainGraphDisplay mainGraphDisplay)
		{
			// Mouse enter, hover, leave and wheel events are not handled by a curve, so each
			// returns false.
			return false;
		}

		/// <summary>
		/// Called when the mouse hovers over an object.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		/// <param name="mainGraphDisplay">The igap.</param>
		/// <returns></returns>
		public override bool OnMouseHover(EventArgs e, MainGraphDisplay mainGraphDisplay)
		{
			return false;
		}

		/// <summary>
		/// Called when the mouse leaves an object.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		/// <param name="mainGraphDisplay">The igap.</param>
		public override bool OnMouseLeave(EventArgs e, MainGraphDisplay mainGraphDisplay)
		{
			return false;
		}

		/// <summary>
		/// Called to zoom in or out if enabled for the object.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		/// <param name="mainGraphDisplay">The igap.</param>
		/// <returns></returns>
		public override bool OnMouseWheel(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
		{
			return false;
		}

		#endregion

		#region IKeyboardHandling implementation

		/// <summary>
		/// Keys act only on a selected curve not in inline editing. Navigation keys move the
		/// selected point and Escape cancels an active drag; both report the key as handled, and
		/// other keys are not handled.
		/// </summary>
		public override bool OnKeyDown(KeyEventArgs e, MainGraphDisplay mainGraphDisplay)
		{
			CheckParameter.ForNull(e, "keyboardHandling");
			CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");

			bool handled = false;
			if (IsSelected && !IsInlineEditing)
			{
				switch (e.KeyCode)
				{
					case Keys.PageUp:
					case Keys.PageDown:
					case Keys.End:
					case Keys.Home:
					case Keys.Left:
					case Keys.Right:
						ChangeSelectedPoint(e);
						handled = true;
						break;
					case Keys.Escape:
						CancelMove();
						handled = true;
						break;
				}
			}

			return handled;
		}


		/// <summary>
		/// Moves the selected point with a navigation key. The new index must have valid X and Y
		/// values. The axes scroll if the point is off screen; Shift extends from the anchor,
		/// otherwise a single point is selected. The last selected index is updated.
		/// </summary>
		private void ChangeSelectedPoint(KeyEventArgs e)
		{
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			GraphResultsMatrix grm = _graphCurve.GraphResultsMatrix as GraphResultsMatrix;
			if (grm != null)
			{ 
				VariableDisplayPosition position = grm.Cache.GetVariableDisplayPosition(XAxis, YAxis);
				int pointCount = position.DisplayPointCount;

				// The stored index is clamped to the current display point count, which can shrink
				// after the data changes.
				if (_graphCurvesDisplay.GraphResultsMatrixSelection.LastSelectedDisplayPointIndex >= pointCount)
				{
					_graphCurvesDisplay.GraphResultsMatrixSelection.LastSelectedDisplayPointIndex = pointCount - 1;
				}
				int tempLastSt = _graphCurvesDisplay.GraphResultsMatrixSelection.LastSelectedDisplayPointIndex;

				int pointIndex = UpdatePointIndex(e, tempLastSt, pointCount, _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix);

				// Nothing happens when the key does not change the index, for example Left at
				// index 0.
				if (tempLastSt != pointIndex && Parent.ParentControl != null)
				{
					tempLastSt = pointIndex;
					DisplayValue xDisplayValue = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GetXValueDisplayPosition(tempLastSt);
					DisplayValue yDisplayValue = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GetYValueDisplayPosition(tempLastSt);

					// Points whose values are invalid for an axis, such as non-positive values on
					// a log axis, are not selected.
					if (_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.XAxis.Axis.IsValidValue(xDisplayValue.ValueToDisplay) &&
						_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.YAxis.Axis.IsValidValue(yDisplayValue.ValueToDisplay))
					{
						// Must run before selecting: its result decides whether only the changed
						// points or the whole view are repainted.
						bool viewChanged = this.ScrollIfRequired(tempLastSt);											// make sure the pointSelected is visible while selecting a range of points
						// Shift selects every point between the anchor and the new index; the
						// anchor is unchanged.
						if ((e.Modifiers & Keys.Shift) == Keys.Shift)
						{
							SelectPoints(_graphCurvesDisplay.GraphResultsMatrixSelection.AnchorDisplayPointIndex, tempLastSt);	// Select the points that the shift selection has defined
							_graphCurvesDisplay.GraphResultsMatrixSelection.LastSelectedDisplayPointIndex = tempLastSt;
						}
						else
						{
							// No scroll: the old markers and the new point are repainted one by
							// one.
							if (!viewChanged)                                                    // remove/invalidate selected points and add new single selection
							{                                                           // nothing to invalidate as nothing else visible
								InvalidateSelectedPoints(false);
								_graphCurvesDisplay.GraphResultsMatrixSelection.SelectPoint(tempLastSt);
								_graphCurvesDisplay.OnSelectionChanged(GraphSelectionEventArgs.SelectedPointsChanged);
								InvalidatePoint(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve, tempLastSt);
							}
							else
							{                                                           // new point selected that is not visible (viewChanged invalidates over entire graphics)
								// After a scroll the whole view is repainted anyway, so only the
								// selection changes and the zoom form is updated.
								_graphCurvesDisplay.GraphResultsMatrixSelection.SelectPoint(tempLastSt);         // no invalidate as whole view is dirty
								_graphCurvesDisplay.OnSelectionChanged(GraphSelectionEventArgs.SelectedPointsChanged);
								Parent.UpdateZoomFormIfVisible();
							}
							_graphCurvesDisplay.GraphResultsMatrixSelection.LastSelectedDisplayPointIndex = tempLastSt;
						}
					}
				}
			}        
		}

		/// <summary> Scroll the point into the current view if necessary.
		/// Return true if required to scroll the axes.</summary>        
		private bool ScrollIfRequired(int pointIndex)
		{
			// Instance form: reads the point's X and Y values and pixel positions from the
			// selected curve and passes them to the static ScrollIfRequired.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return false;
			}

			DisplayValue xDisplayValue = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GetXValueDisplayPosition(pointIndex);
			DisplayValue yDisplayValue = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GetYValueDisplayPosition(pointIndex);

			return ScrollIfRequired(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.XAxis.Axis as AxisDefinition, xDisplayValue.ValueToDisplay, (double)xDisplayValue.DisplayPosition,
				_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.YAxis.Axis as AxisDefinition, yDisplayValue.ValueToDisplay, (double)yDisplayValue.DisplayPosition, Parent);
		} 

		/// <summary>
		/// Moves manual-scaled axes so an off-screen point comes back into view with a margin of
		/// one twentieth of the calculated range, nearest edge first. Example: linear X, manual max
		/// 100, calculated range 0 to 100, point at 120 past the right edge, so diff = 120 - 100 +
		/// 5 = 25. Returns whether any axis was offset.
		/// </summary>
		public static bool ScrollIfRequired(AxisDefinition xAxis, double xValue, double xValueDisplayPosition,
           AxisDefinition yAxis, double yValue, double yValueDisplayPosition, MainGraph mainGraph)
		{
			CheckParameter.ForNull(xAxis, "xAxis");
			CheckParameter.ForNull(xAxis.Scaling, "xAxis.Scaling"); 
			CheckParameter.ForNull(yAxis, "yAxis");
			CheckParameter.ForNull(yAxis.Scaling, "yAxis.Scaling"); 
			CheckParameter.ForNull(mainGraph, "mainGraph");

			bool scrolled = false;
			if (xAxis.IsValidValue(xValue) && yAxis.IsValidValue(yValue))
			{
				// Only manual-scaled axes are moved; positions are rounded before testing against
				// the graph rectangle.
				if (xAxis.Scaling.IsManualScale &&	(Math.Round(xValueDisplayPosition) < mainGraph.GraphRectangle.Left ||
					Math.Round(xValueDisplayPosition) > mainGraph.GraphRectangle.Right))
				{                              //	Need to adjust the scaling range to accommodate the pointvalue
					xAxis.Scaling.IsManualScale = true;
					double startDiff = xValueDisplayPosition - mainGraph.GraphRectangle.Left;
					double endDiff = xValueDisplayPosition - mainGraph.GraphRectangle.Right;
					double diff;
					
					// The edge nearer the point decides the direction: near the right edge, max
					// moves up to just past the value; near the left edge, min moves down to just
					// below it.
					if (Math.Abs(endDiff) < Math.Abs(startDiff))
					{
						if (!xAxis.LogScale)
						{
							diff = xValue - xAxis.Scaling.MaxManualRange +
							(xAxis.Scaling.CalculatedScaling.Max - xAxis.Scaling.CalculatedScaling.Min) / 20;
						}
						else
						{
							// On log axes the same rule works in log units, so the margin is a
							// twentieth of the log span.
							diff = xAxis.Log(xValue) - xAxis.Log(xAxis.Scaling.MaxManualRange) +
								 (xAxis.Log(xAxis.Scaling.CalculatedScaling.Max) - xAxis.Log(xAxis.Scaling.CalculatedScaling.Min)) / 20;
						}
					}
					else
					{
						if (!xAxis.LogScale)
						{
							diff = -(xAxis.Scaling.MinManualRange - xValue +
							(xAxis.Scaling.CalculatedScaling.Max - xAxis.Scaling.CalculatedScaling.Min) / 20);   // Only count graph range
						}
						else
						{
							diff = -(xAxis.Log(xAxis.Scaling.MinManualRange) - xAxis.Log(xValue) +
								(xAxis.Log(xAxis.Scaling.CalculatedScaling.Max) - xAxis.Log(xAxis.Scaling.CalculatedScaling.Min)) / 20);
						}
					}

					mainGraph.OffsetManualRange(xAxis, diff);
					scrolled = true;
				}

				// Vertical check against the graph rectangle's top and bottom, rounded the same
				// way.
				if (yAxis.Scaling.IsManualScale && (	Math.Round(yValueDisplayPosition) < mainGraph.GraphRectangle.Top ||  
					Math.Round(yValueDisplayPosition) > mainGraph.GraphRectangle.Bottom))
				{                              //	Need to adjust the scaling range to accommodate the pointvalue
					double startDiff = yValueDisplayPosition - mainGraph.GraphRectangle.Top;
					double endDiff = yValueDisplayPosition - mainGraph.GraphRectangle.Bottom;

					double diff;

					// A point nearer the top edge raises the manual max to just past the value; a
					// point nearer the bottom lowers the min.
					if (Math.Abs(startDiff) < Math.Abs(endDiff))
					{
						if (!yAxis.LogScale)
						{
							diff = yValue - yAxis.Scaling.MaxManualRange +
							(yAxis.Scaling.CalculatedScaling.Max - yAxis.Scaling.CalculatedScaling.Min) / 20;
						}
						else
						{
							diff = yAxis.Log(yValue) - yAxis.Log(yAxis.Scaling.MaxManualRange) +
								(yAxis.Log(yAxis.Scaling.CalculatedScaling.Max) - yAxis.Log(yAxis.Scaling.CalculatedScaling.Min)) / 20;
						}
					}
					else
					{
						if (!yAxis.LogScale)
						{
							diff = -(yAxis.Scaling.MinManualRange - yValue +
							 (yAxis.Scaling.CalculatedScaling.Max - yAxis.Scaling.CalculatedScaling.Min) / 20);
						}
						else
						{
							diff = -(yAxis.Log(yAxis.Scaling.MinManualRange) - yAxis.Log(yValue) +
							    (yAxis.Log(yAxis.Scaling.CalculatedScaling.Max) - yAxis.Log(yAxis.Scaling.CalculatedScaling.Min)) / 20);
						}
					}

					mainGraph.OffsetManualRange(yAxis, diff);
					scrolled = true;
				}
			}

			return scrolled;
		}

		/// <summary> Update the point index.</summary>
		private int UpdatePointIndex(KeyEventArgs e, int pointIndex, int pointCount, IGraphResultsMatrix resultsMatrix)
		{ 
			// Returns the index unchanged when disposed or when the graph has no active X axis,
			// since arrow direction depends on that axis.
			if (_alreadyDisposed || _graphCurvesDisplay == null || Parent.ActiveXAxis == null) 
			{
				return pointIndex;
			}

			if (_graphCurvesDisplay.GraphResultsMatrixSelection.LastSelectedDisplayPointIndex >= pointCount)
			{
				_graphCurvesDisplay.GraphResultsMatrixSelection.LastSelectedDisplayPointIndex = pointCount - 1;
			}

			// With an inverted X scale, left and right, Home and End, and PageUp and PageDown swap
			// meaning so keys follow the screen direction.
			bool scaleInverted = Parent.ActiveXAxis.Scaling.InvertedScale;		//Invert is right to left, need inverting arrow selection

			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
					if (e.KeyCode == Keys.Left && !scaleInverted || (e.KeyCode == Keys.Right && scaleInverted))
					{
						// Left on a normal axis, or Right on an inverted one, steps back one
						// point.
						pointIndex--;
					}
					else
					{
						pointIndex++;
					}
					break;

				case Keys.Home:
				case Keys.End:
					if (e.KeyCode == Keys.Home && !scaleInverted || (e.KeyCode == Keys.End && scaleInverted))
					{
						// Home on a normal axis, or End on an inverted one, jumps to index 0; the
						// other goes to the last display point.
						pointIndex = 0;
					}
					else
					{
						pointIndex = FindLastValidPoint(resultsMatrix);
					}
					break;

				case Keys.PageUp:
				case Keys.PageDown:
					if (e.KeyCode == Keys.PageUp && !scaleInverted || (e.KeyCode == Keys.PageDown && scaleInverted))
					{
						// Page keys step a twentieth of the points: with 200 points that is 10
						// points; with fewer than 20 points the step is 0.
						pointIndex -= pointCount / 20;
					}
					else
					{
						pointIndex += pointCount / 20;
					}
					break;
			}
			// correct pointIndex if out of range   
			if (pointIndex < 0)
			{
				// Indices below zero clamp to the first point, and indices past the end clamp to
				// the last display point.
				pointIndex = 0;
			}
			if (pointIndex > pointCount - 1)
			{
				pointIndex = FindLastValidPoint(resultsMatrix);
			}

			return pointIndex;
		}

		/// <summary>
		/// Last display index for this curve, or 0 when the matrix is not a GraphResultsMatrix;
		/// with no display points it returns -1.
		/// </summary>
		private int FindLastValidPoint(IGraphResultsMatrix resultsMatrix)
		{
			GraphResultsMatrix grm = resultsMatrix as GraphResultsMatrix;
			if (grm != null)
			{
				VariableDisplayPosition position = grm.Cache.GetVariableDisplayPosition(_graphCurve.XCurveAxis, _graphCurve.YCurveAxis);
				return position.DisplayPointCount - 1;
			}
			return 0;
		}

		private void SelectPoints(int sortedFromPointNum, int sortedToPointNum)   //'from' and 'to' often out of order
		{
			// Orders the two indices, since the anchor can lie on either side, then selects that
			// span and repaints the selected points.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			int from, to;
			if (sortedFromPointNum < sortedToPointNum)
			{
				from = sortedFromPointNum;
				to = sortedToPointNum;
			}
			else
			{
				to = sortedFromPointNum;
				from = sortedToPointNum;
			}

			_graphCurvesDisplay.GraphResultsMatrixSelection.SelectPoints(from, to);
			InvalidateSelectedPoints(false);
		}
		#endregion

		#region Points calculation

		/// <summary> Find the nearest point in this curve object to the point given</summary>
		public DataPointDistance FindNearestPoint(PointF point)
		{
			// Searches the whole visible part of the curve; see MinDistanceFromCurve for how
			// points and segments are scored.
			return MinDistanceFromCurve(point);
		}

		/// <summary>
		/// Get the distance from the specified point of the point on the curve.
		/// </summary>
		/// <param name="point">The point.</param>
		private DataPointDistance MinDistanceFromCurve(PointF point)
		{
			// Finds the nearest data point to a pixel location over the visible X range, scoring
			// each point by squared distance. A segment closer by perpendicular distance can also
			// win, and then the nearer end of that segment is reported. Returns null when either
			// axis scale is not yet calculated.
			CheckParameter.ForNull(_graphCurve.XAxis, "XAxis");
			CheckParameter.ForNull(_graphCurve.XAxis.Axis, "XAxis.Axis");
			CheckParameter.ForNull(_graphCurve.YAxis, "YAxis");
			CheckParameter.ForNull(_graphCurve.YAxis.Axis, "YAxis.Axis");

			DataPointDistance nearestPoint = null;
			if (_graphCurve.XAxis.Axis.ScaleCalculated && _graphCurve.YAxis.Axis.ScaleCalculated)
			{
				// Only points inside the visible X range are tested; range.Min is the first of
				// them.
				DoubleRange currentXAxisRange = GetStartAndEndXVisible(_graphCurve.XAxis);

				GraphResultsMatrix grm = _graphCurve.GraphResultsMatrix as GraphResultsMatrix;
				CheckParameter.ForNull(grm, "GraphResultsMatrix");
				if (grm != null)
				{
					nearestPoint = new DataPointDistance(grm, _graphCurve.XAxis);

					CurveAxis yCurveAxis = _graphCurve.YAxis;
					PointF lastPoint = new PointF(0, 0);

					int foundYVariable;
					if (grm.ContainsVariable(yCurveAxis.Variable.Id, out foundYVariable))
					{
						VariableDisplayPosition positions = grm.Cache.GetVariableDisplayPosition(_graphCurve.XAxis, yCurveAxis);
						IntRange range = grm.GetPointRange(currentXAxisRange, positions, yCurveAxis.Variable);
						if (range.Valid)
						{
							float bottom = this.Location.Bottom;
							// The Y coordinate is flipped to count upward from the plot bottom, as
							// the line math below expects; the same flip is applied to curve
							// points.
							PointF inputToConvert = new PointF(point.X, ConvertYTo(point.Y, bottom));
							bool isFirstLine = true;
							float lastPointY = 0;
							double lastDistanceFromPoint = 0;
							// range.Min and range.Max are absolute point indices; positions are
							// read at pointIndex - range.Min.
							for (int pointIndex = range.Min; pointIndex <= range.Max; pointIndex++)
							{
								Point thisPoint = positions[pointIndex - range.Min].Point;
								// The absolute point index is passed here, as in the overload
								// below. Positions are indexed relative to range.Min, because
								// the cached positions start at the first visible point.
								nearestPoint.Update(pointIndex, positions.GetFirstOriginalPointIndex(pointIndex), yCurveAxis.Axis, yCurveAxis.Variable, GeometryHelper.DistanceBetweenSquared(thisPoint, point));

								// Perpendicular check
								if (!isFirstLine)
								{
									// A line through the previous and current point and its
									// perpendicular through the mouse give the foot of the
									// perpendicular on the segment.
									float thisPointY = ConvertYTo(thisPoint.Y, bottom);
									Line line = new Line(lastPoint.X, lastPointY, thisPoint.X, thisPointY);
									Line perpLine = line.GetPerpendicularLine(inputToConvert);
									PointF intersection;
									bool intersects = line.Intersection(perpLine, out intersection);
									if (intersects)
									{
										// The perpendicular distance counts only when its foot
										// lies between the two end points, so nearness to the line
										// beyond the segment is ignored.
										if (Line.IsPointBetween(lastPoint.X, lastPointY, thisPoint.X, thisPointY, intersection.X, intersection.Y))
										{
											double perpDistance = GeometryHelper.DistanceBetweenSquared(intersection, inputToConvert);
											if (perpDistance < nearestPoint.Distance)
											{
												double distanceFromPoint = GeometryHelper.DistanceBetweenSquared(thisPoint, point);
												// The segment's nearer end is reported: if the
												// previous point was closer to the mouse, its index
												// is used.
												int nearestPointIndex = lastDistanceFromPoint < distanceFromPoint ? pointIndex - 1 : pointIndex;
												nearestPoint.Update(nearestPointIndex, positions.GetFirstOriginalPointIndex(nearestPointIndex), yCurveAxis.Axis, yCurveAxis.Variable, perpDistance);
												lastDistanceFromPoint = distanceFromPoint;
											}
											else
											{
												// NaN marks that the current point's distance was
												// not stored this time, so it is computed at the
												// check below for the next segment.
												lastDistanceFromPoint = Double.NaN;					//don't need to recalculate
											}
										}
										else
										{
											lastDistanceFromPoint = Double.NaN;						//don't need to recalculate
										}
									}
									lastPointY = thisPointY;
									if (double.IsNaN(lastDistanceFromPoint))
									{
										lastDistanceFromPoint = GeometryHelper.DistanceBetweenSquared(thisPoint, point);
									}
								}
								else
								{
									// The first point in range has no segment yet; its distance is
									// stored for the next comparison.
									isFirstLine = false;
									lastPointY = ConvertYTo(thisPoint.Y, bottom);
									lastDistanceFromPoint = GeometryHelper.DistanceBetweenSquared(thisPoint, point);
								}

								lastPoint = thisPoint;
							}
						}
					}
				}
			}
			return nearestPoint;
		}

		/// <summary>
		/// Get the distance from the specified point for the specified point indexes.
		/// </summary>
		/// <param name="point">The point.</param>
		public DataPointDistance FindNearestPoint(Point point, SelectedPointCollection pointsToTest)
		{
			// Like the search above but without segments: only the given point indices that fall
			// inside the visible range are scored. GetToolTipText uses it to test only selected
			// points.
			CheckParameter.ForNull(_graphCurve.XAxis, "XAxis");
			CheckParameter.ForNull(_graphCurve.XAxis.Axis, "XAxis.Axis");
			CheckParameter.ForNull(_graphCurve.YAxis, "YAxis");
			CheckParameter.ForNull(_graphCurve.YAxis.Axis, "YAxis.Axis");

			DataPointDistance nearestPoint = null;
			if (_graphCurve.XAxis.Axis.ScaleCalculated && _graphCurve.YAxis.Axis.ScaleCalculated)
			{
				DoubleRange currentXAxisRange = GetStartAndEndXVisible(_graphCurve.XAxis);

				GraphResultsMatrix grm = _graphCurve.GraphResultsMatrix as GraphResultsMatrix;
				CheckParameter.ForNull(grm, "GraphResultsMatrix");
				if (grm != null)
				{
					nearestPoint = new DataPointDistance(grm, _graphCurve.XAxis);

					int foundYVariable;
					if (grm.ContainsVariable(_graphCurve.YAxis.Variable.Id, out foundYVariable))
					{
						VariableDisplayPosition positions = grm.Cache.GetVariableDisplayPosition(_graphCurve.XAxis, _graphCurve.YAxis);
						IntRange range = grm.GetPointRange(currentXAxisRange, positions, _graphCurve.YAxis.Variable);
						if (range.Valid)
						{
							// Indices outside the visible range are skipped; the others are read
							// at pointIndex - range.Min.
							foreach (int pointIndex in pointsToTest)
							{
								if (pointIndex >= range.Min && pointIndex <= range.Max)
								{
									Point thisPoint = positions[pointIndex - range.Min].Point;
									nearestPoint.Update(pointIndex, positions.GetFirstOriginalPointIndex(pointIndex), _graphCurve.YAxis.Axis, _graphCurve.YAxis.Variable, GeometryHelper.DistanceBetweenSquared(thisPoint, point));
								}
							}
						}
					}
				}
			}
			return nearestPoint;
		}

		/// <summary>
		/// Get the distance from the specified point of the point on the curve.
		/// </summary>
		/// <param name="point">The point.</param>
		private DataPointDistance MinDistanceFromCurve(IGraphResultsMatrix graphResultsMatrix, PointF point, CurveAxis xAxis,
			int yAxisIndex, IVariableDisplay yVariable)
		{
			// Checks the Y axis index, then works out the visible X range for the given axis and
			// searches over it.
			GraphAxes.CheckYAxisIndex(yAxisIndex);
			CheckParameter.ForNull(graphResultsMatrix, "graphResultsMatrix");

			/* Pre-loop */
			DoubleRange startAndEndXVisible = GetStartAndEndXVisible(xAxis);
			// Forwards to the overload that takes the X range as input.
			return MinDistanceFromCurve(graphResultsMatrix, point, xAxis, yAxisIndex, yVariable, startAndEndXVisible);
		}

		private DataPointDistance MinDistanceFromCurve(IGraphResultsMatrix graphResultsMatrix, PointF point, CurveAxis xAxis,
			int yAxisIndex, IVariableDisplay yVariable, DoubleRange xVisibleRange)
		{
			// Scores points and segments like the parameterless search, but for any matrix, Y axis
			// index and variable. The Y axis comes from the main graph, and the distance object is
			// returned even when nothing is found.
			CheckParameter.ForNull(graphResultsMatrix, "graphResultsMatrix");
			CheckParameter.ForNull(yVariable, "yVariable");

			/* Pre-loop */
			DataPointDistance nearestPoint = new DataPointDistance(graphResultsMatrix, xAxis);
			// After disposal the empty distance result is returned, so callers can still test
			// IsDefined.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return nearestPoint;
			}
			CheckParameter.ForNull(_graphCurvesDisplay.MainGraph, "MainGraph");

			GraphResultsMatrix grm = graphResultsMatrix as GraphResultsMatrix;
			CheckParameter.ForNull(grm, "GraphResultsMatrix");
			if (grm != null)
			{ 
				AxisDefinition yAxis = _graphCurvesDisplay.MainGraph.GetYAxis(yAxisIndex);
				CheckParameter.ForNull(yAxis, "yAxis");

				PointF lastPoint = new PointF(0, 0);

				int foundYVariable;
				if (graphResultsMatrix.ContainsVariable(yVariable.Id, out foundYVariable))
				{ 
					// A curve axis is built for the given Y axis and variable, so cached positions
					// can be looked up for this pair.
					CurveAxis yCurveAxis = new CurveAxis(yAxis, yVariable, graphResultsMatrix);
					VariableDisplayPosition positions = grm.Cache.GetVariableDisplayPosition(xAxis, yCurveAxis);

					CheckParameter.ForNull(positions, "positions");

					IntRange range = grm.GetPointRange(xVisibleRange, positions, yVariable);
					if (range.Valid)
					{
						float bottom = this.Location.Bottom;
						PointF inputToConvert = new PointF(point.X, ConvertYTo(point.Y, bottom));
						for (int pointIndex = range.Min; pointIndex <= range.Max; pointIndex++)
						{
							Point thisPoint = positions[pointIndex - range.Min].Point;
							nearestPoint.Update(pointIndex, positions.GetFirstOriginalPointIndex(pointIndex), yAxis, yVariable, GeometryHelper.DistanceBetweenSquared(thisPoint, point));

							// Perpendicular check
							if (pointIndex > range.Min)
							{
								// Both end points are flipped to upward Y before building the
								// segment, as the mouse point was.
								float lastPointY = ConvertYTo(lastPoint.Y, bottom);
								float thisPointY = ConvertYTo(thisPoint.Y, bottom);
								Line line = new Line(lastPoint.X, lastPointY, thisPoint.X, thisPointY);
								Line perpLine = line.GetPerpendicularLine(inputToConvert);
								PointF intersection;
								bool intersects = line.Intersection(perpLine, out intersection);
								if (intersects)
								{
									if (Line.IsPointBetween(lastPoint.X, lastPointY, thisPoint.X, thisPointY, intersection.X, intersection.Y))
									{
										double distanceFromPoint = GeometryHelper.DistanceBetweenSquared(intersection, inputToConvert);
										if (distanceFromPoint < nearestPoint.Distance)
										{
											double distance1 = GeometryHelper.DistanceBetweenSquared(lastPoint, point);
											double distance2 = GeometryHelper.DistanceBetweenSquared(thisPoint, point);
											// Here both end distances are computed fresh, and the
											// nearer end's index is reported with the
											// perpendicular distance.
											int nearestPointIndex = distance1 < distance2 ? pointIndex - 1 : pointIndex;
											nearestPoint.Update(nearestPointIndex, positions.GetFirstOriginalPointIndex(nearestPointIndex), yAxis, yVariable, distanceFromPoint);
										}
									}
								}
							}

							lastPoint = thisPoint;
						}
					}
				}
			}
			return nearestPoint;
		}

		#endregion

		#region Selecting Points

		public bool SelectPoint(DataPointDistance nearestPoint, Keys modifierKeys)
		{
			// Selection entry point for outside callers with the modifier keys. Control does
			// nothing; Shift extends from the anchor; no modifier replaces the selection unless
			// the point is already the selected one. Returns true only when the selection changed.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return false;
			}

			CheckParameter.ForNull(nearestPoint, "nearestPoint");
			CheckParameter.ForNull(ResultsMatrix, "GraphResultsMatrix");
			CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection, "MainGraphSelection");

			bool handled = false;
			// Matrices that cannot select individual points are left as they are.
			if (ResultsMatrix.CanSelectAnyPoints)
			{
				if ((modifierKeys & Keys.Control) != Keys.Control)
				{
					if ((modifierKeys & Keys.Shift) == Keys.Shift)
					{
						InvalidateSelectedPoints(false);		// remove and invalidate all selected points

						// since Shift is pressed select new points
						_graphCurvesDisplay.GraphResultsMatrixSelection.SelectPointFromAnchor(nearestPoint);      // and add new possible selections
						InvalidatePoint(nearestPoint, _graphCurvesDisplay.GraphResultsMatrixSelection.AnchorDisplayPointIndex);
						handled = true;
					}
					else
					{
						if (!MatchingPoint(nearestPoint))
						{
							InvalidateSelectedPoints(false);							// remove and invalidate all selected points
							_graphCurvesDisplay.GraphResultsMatrixSelection.SelectPoint(nearestPoint);                 // and add new possible selections
							InvalidatePoint(nearestPoint);
							handled = true;
						}
					}
				}
			}
			return handled;
		}

		#endregion

		#region Point Calculations

		/// <summary>
		/// Turns a screen Y that grows downward into one that grows upward from the bottom: with
		/// bottom 400, screen Y 100 becomes 300.
		/// </summary>
		private float ConvertYTo(float yValue, float bottom)
		{
			return bottom - yValue;
		}

		/// <summary>
		/// The value range across this object's pixel width, from left edge to right edge.
		/// </summary>
		private DoubleRange GetStartAndEndXVisible(CurveAxis xAxis)
		{
			return GetXRange(xAxis, this.Location.Left, this.Location.Right);
		}

		/// <summary>
		/// Undefined when the axis is not defined or its scale is not yet calculated; callers then
		/// get an invalid point range and skip the search.
		/// </summary>
		private static DoubleRange GetXRange(CurveAxis axis, float logicalXStart, float logicalXEnd)
		{
			CheckParameter.ForNull(axis, "axis");
			CheckParameter.ForNull(axis.Axis, "axis.Axis");

			if (axis.IsDefined && axis.Axis.ScaleCalculated)
			{
				return new DoubleRange(
					((AxisDefinition)axis.Axis).GetValueDisplayUnits(logicalXStart, AxisValueType.ActualValue),
					((AxisDefinition)axis.Axis).GetValueDisplayUnits(logicalXEnd, AxisValueType.ActualValue));
			}
			return DoubleRange.Undefined;
		}
		#endregion

		#region General Calculations

		/// <summary>
		/// Repaints the point a distance result refers to, on the curve it was found on.
		/// </summary>
		private void InvalidatePoint(DataPointDistance nearestPoint)
		{
			CheckParameter.ForNull(nearestPoint, "nearestPoint");

			InvalidatePoint(nearestPoint.GetCurve(), nearestPoint.PointIndex);
		}

		/// <summary> Invalidate the point with the specified point index on the curve</summary>
		private void InvalidatePoint(IGraphCurve curve, int pointIndex)
		{
			// Repaints one point with room for the larger of its symbol and the selection marker.
			// Selected curves rebuild the background bitmap and others the foreground, since they
			// are drawn in different passes.
			CheckParameter.ForNull(Parent, "Parent");
			CheckParameter.ForNull(curve, "curve");
			CheckParameter.ForNull(curve.YAxis, "curve.YAxis");
			CheckParameter.ForNull(curve.GraphResultsMatrix, "curve.GraphResultsMatrix");

			if (Parent.ParentControl != null)
			{
				Rectangle pointBounds;
				using (Graphics graphics = Parent.ParentControl.CreateGraphics())
				{
					// The Graphics object is needed only to measure the symbol and is disposed at
					// once.
					pointBounds = GetPointBounds(graphics, curve, pointIndex, PointBoundsType.IncludeExpandedSymbol);
				}
				if (!pointBounds.IsEmpty)
				{
					Parent.Invalidate((RectangleF)pointBounds, ForceUpdate.No, 
						IsResultsMatrixSelected(curve.GraphResultsMatrix, curve.YAxis.Variable) ? RequireRegenerateBitmap.Background : RequireRegenerateBitmap.Foreground);
				}
			}
		}

		private void InvalidatePoint(DataPointDistance nearestPoint, int anchorPointIndex)
		{
			CheckParameter.ForNull(Parent, "Parent");
			CheckParameter.ForNull(nearestPoint, "nearestPoint");

			if (Parent.ParentControl != null)
			{
				// The two indices can come in either order; every point between them is repainted.
				int startPoint = Math.Min(nearestPoint.PointIndex, anchorPointIndex);
				int endPoint = Math.Max(nearestPoint.PointIndex, anchorPointIndex);//	all points between start and end are changing so invalidate them all

				using (Graphics graphics = Parent.ParentControl.CreateGraphics())
				{
					InvalidatePoints(graphics, startPoint, endPoint);
				}
			}
		}

		/// <summary> Invalidate the points from start to end.</summary>
		private void InvalidatePoints(Graphics graphics, int startPoint, int endPoint)
		{
			// Repaints a span of this curve's points using its own results matrix.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			CheckParameter.ForNull(graphics, "graphics");
			CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection, "MainGraphSelection");
			InvalidatePoints(graphics, _graphCurve.GraphResultsMatrix as GraphResultsMatrix, startPoint, endPoint);
		}

		/// <summary> Invalidate the selected points on just this curve.</summary>
		private void InvalidateSelectedPoints(bool curveChanging)
		{
			// The shared display repaints the selected points, since it owns the selection.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return;
			}

			_graphCurvesDisplay.InvalidateSelectedPoints(curveChanging);
		}

		/// <summary> Invalidate all the points of the curve.</summary>
		private void InvalidateCurve()
		{
			// Repaints every display point of this curve, from 0 to the last index.
			CheckParameter.ForNull(Parent, "Parent");

			using (Graphics graphics = Parent.ParentControl.CreateGraphics())
			{
				GraphResultsMatrix grm = _graphCurve.GraphResultsMatrix as GraphResultsMatrix;
				if (grm != null)
				{
					VariableDisplayPosition position = grm.Cache.GetVariableDisplayPosition(XAxis, YAxis);
					InvalidatePoints(graphics, grm, 0, position.DisplayPointCount - 1);
				}
			}                // invalidate symbols after clicking a curve or curves
		}

		/// <summary> Get the bounds of the point on the curve.  Bitmask is used to define what type of bounds
		/// to include.
		/// pointBoundsType = symbolOnly: sets to the boundsType of symbol.
		/// pointBoundsType = noSymbol: sets to boundsType with no symbol.
		/// pointBoundsType = both: returns the union of symbolOnly and noSymbol</summary>
		private Rectangle GetPointBounds(Graphics graphics, IGraphCurve curve, int pointIndex, PointBoundsType pointBoundsType)
		{
			// Returns the pixel box of one point in the chosen bounds type, or an empty rectangle
			// when an axis is not an AxisDefinition, a scale is not calculated, or the matrix is
			// not a GraphResultsMatrix.
			CheckParameter.ForNull(Parent, "Parent");
			CheckParameter.ForNull(graphics, "graphics");

			Rectangle curveBounds = Rectangle.Empty;

			AxisDefinition axis = curve.XAxis.Axis as AxisDefinition;
			AxisDefinition yAxis = curve.YAxis.Axis as AxisDefinition;
			if (axis != null && yAxis != null)
			{
				if (axis.ScaleCalculated && yAxis.ScaleCalculated)
				{
					GraphResultsMatrix grm = curve.GraphResultsMatrix as GraphResultsMatrix;
					if (grm != null)
					{
						VariableDisplayPosition position = grm.Cache.GetVariableDisplayPosition((CurveAxis)curve.XAxis, (CurveAxis)curve.YAxis);
						Point thisPoint = position[pointIndex].Point;

						// The symbol size is added only when this curve shows a symbol, so curves
						// without one repaint just the 2 x 2 box.
						if (pointBoundsType == PointBoundsType.SymbolOnlyIfUsed)
						{
							GraphCurveDisplaySettings displaySettings = Parent.GetCurveDisplaySettings(yAxis, curve.YAxis.VariableIndex, grm);

							curveBounds = GetPointBoundsNoSymbol(thisPoint.X, thisPoint.Y);
							if (displaySettings.HasSymbol || displaySettings.HasExtraSymbol)
							{
								// Inflate grows each side by the symbol size, so the box width
								// grows by twice that size.
								curveBounds.Inflate(GraphSymbol.GetSize(graphics, Parent.CurvesSettings.SymbolSize, GraphRectangleUnits, FontRatio));
							}
						}
						else
						{
							curveBounds = (pointBoundsType == PointBoundsType.IncludeExpandedSymbol) ?
								GetPointBoundsWithExpandedSymbol(graphics, thisPoint.X, thisPoint.Y) :
								GetPointBoundsNoSymbol(thisPoint.X, thisPoint.Y);
						}
					}
				}
			}
			return curveBounds;
		}
		
		// Inflate too much when symbol not used, but tested before used.
		private Rectangle GetPointBoundsWithExpandedSymbol(Graphics graphics, int xDisplay, int yDisplay)
		{
			// Grows the point box for the larger of half the symbol and half the selection marker,
			// plus margin. A 12 x 12 symbol gives max(6, 10) + 1 = 11, inflated by 12 on each
			// side, so the 2 x 2 box becomes 26 x 26.
			CheckParameter.ForNull(Parent, "Parent");
			CheckParameter.ForNull(Parent.CurvesSettings, "CurvesSettings");
			CheckParameter.ForNull(graphics, "graphics");
		
			Rectangle pointBounds = GetPointBoundsNoSymbol(xDisplay, yDisplay);

			Size symbolSize = GraphSymbol.GetSize(graphics, Parent.CurvesSettings.SymbolSize, GraphRectangleUnits, FontRatio);
			Size extraSize = new Size(Math.Max(symbolSize.Width / 2, HalfSelectionSymbolSize) + 1, Math.Max(symbolSize.Height / 2, HalfSelectionSymbolSize) + 1);
			pointBounds.Inflate(extraSize.Width + 1, extraSize.Height + 1);

			return pointBounds;
		}

		private static Rectangle GetPointBoundsNoSymbol(int xDisplay, int yDisplay)
		{
			// A 2 x 2 box whose top-left is one pixel up and left: a point at (50, 80) gives (49,
			// 79, 2, 2).
			Rectangle pointBounds = new Rectangle(xDisplay - 1, yDisplay - 1, 2, 2);
			return pointBounds;
		}

		/// <summary>
		/// Gets the curve bounds.
		/// </summary>
		/// <param name="graphics">The graphics.</param>
		/// <param name="graphResultsMatrix">The curveview this curve is for.</param>
		/// <returns></returns>
		private Rectangle GetCurveBounds(Graphics graphics, GraphResultsMatrix graphResultsMatrix, PointBoundsType pointBoundsType)
		{
			// Union of the bounds of every display point, in the chosen bounds type; empty when
			// the curve is not defined or the matrix lacks the Y variable.
			CheckParameter.ForNull(graphics, "graphics");
			CheckParameter.ForNull(graphResultsMatrix, "graphResultsMatrix");
			CheckParameter.ForNull(_graphCurve, "IGraphCurve curve");

			Rectangle curveBounds = Rectangle.Empty;
			if (_graphCurve.IsDefined)
			{
				int foundYVariable;
				if (graphResultsMatrix.ContainsVariable(_graphCurve.YAxis.Variable.Id, out foundYVariable))
				{
					VariableDisplayPosition position = graphResultsMatrix.Cache.GetVariableDisplayPosition(XAxis, YAxis);
					for (int pointIndex = 0; pointIndex < position.DisplayPointCount; pointIndex++)
					{
						Rectangle pointBounds = GetPointBounds(graphics, _graphCurve, pointIndex, pointBoundsType);
						if (!pointBounds.IsEmpty)
						{
							// The first non-empty box starts the union, so an empty start
							// rectangle never pulls the result toward the origin.
							if (curveBounds.IsEmpty)
							{
								curveBounds = pointBounds;
							}
							else
							{
								int left = Math.Min(curveBounds.Left, pointBounds.Left);
								int right = Math.Max(curveBounds.Right, pointBounds.Right);
								int top = Math.Min(curveBounds.Top, pointBounds.Top);
								int bottom = Math.Max(curveBounds.Bottom, pointBounds.Bottom);
								curveBounds = new Rectangle(left, top, right - left, bottom - top);
							}
						}
					}
				}
			}
			return curveBounds;
		}

		/// <summary>
		/// Fixed text that does not depend on the instance.
		/// </summary>
		[Localizable(false)]
		public override string ToString()
		{
			return "GraphCurveDisplayObject";
		}   // for debug use only
		#endregion

		#region Invalidate
		public void InvalidatePoints(Graphics graphics, GraphResultsMatrix graphResultsMatrix, int startPoint, int endPoint)
		{
			// Repaints points startPoint to endPoint of this curve within one matrix. Both indices
			// must be non-negative, and nothing is repainted when the Y axis is hidden. Selected
			// curves rebuild the background bitmap and others the foreground.
			CheckParameter.ForNull(Parent, "Parent");
			CheckParameter.ForMinimum(endPoint, 0, "endPoint");
			CheckParameter.ForMinimum(startPoint, 0, "startPoint");
			CheckParameter.ForNull(graphics, "graphics");
			CheckParameter.ForNull(graphResultsMatrix, "graphResultsMatrix");

			CurveAxis thisXAxis = XAxis;
			CheckParameter.ForNull(YAxis.Axis, "YAxis.Axis");

			AxisDefinition yAxis = YAxis.Axis as AxisDefinition;
			if (yAxis != null && yAxis.Visible)
			{
				Rectangle boundingRect = Rectangle.Empty;   // must have initalValue of empty
				bool isSelected = false;
				IVariableDisplay variable = YAxis.Variable;
				if (IsResultsMatrixSelected(graphResultsMatrix, variable))
				{
					isSelected = true;
				}

				int resultsVariableIndex;
				if (graphResultsMatrix.ContainsVariable(variable.Id, out resultsVariableIndex))
				{
					// A temporary curve for this matrix and axes, used only to look up cached
					// positions and point bounds.
					GraphCurve curve = new GraphCurve(graphResultsMatrix, thisXAxis.Axis, thisXAxis.Variable, yAxis, variable);
					if (startPoint > 0)
					{
						// The span is widened by one point downward, except at index 0: a start of
						// 5 repaints from 4.
						startPoint--;		//Always include one point lower but for first
					}
					VariableDisplayPosition position = graphResultsMatrix.Cache.GetVariableDisplayPosition(curve.XCurveAxis, curve.YCurveAxis);
					for (int pointIndex = startPoint; pointIndex <= endPoint; pointIndex++)
					{
						// Indices past the last display point are skipped, so an end past the data
						// is harmless.
						if (pointIndex < position.DisplayPointCount)
						{
							// The two end points get the larger box; points between them get the
							// symbol box only when the curve shows symbols.
							PointBoundsType bounds = (pointIndex == startPoint || pointIndex == endPoint) ?
								PointBoundsType.IncludeExpandedSymbol : PointBoundsType.SymbolOnlyIfUsed;

							Rectangle changedBounds = GetPointBounds(graphics, curve, pointIndex, bounds);
							if (!changedBounds.IsEmpty)
							{
								if (boundingRect.IsEmpty)
								{
									boundingRect = changedBounds;
								}
								else
								{
									// Boxes are combined into one rectangle so the graph gets a
									// single invalidation.
									int left = Math.Min(boundingRect.Left, changedBounds.Left);
									int right = Math.Max(boundingRect.Right, changedBounds.Right);
									int top = Math.Min(boundingRect.Top, changedBounds.Top);
									int bottom = Math.Max(boundingRect.Bottom, changedBounds.Bottom);
									boundingRect = new Rectangle(left, top, right - left, bottom - top);
								}
							}
						}
					}
				}
				if (!boundingRect.IsEmpty)
				{
					Parent.Invalidate(boundingRect, ForceUpdate.No, isSelected ? RequireRegenerateBitmap.Background : RequireRegenerateBitmap.Foreground);
				}
			}
		}
		#endregion
		#region Internal classes and enums

		private static int CountValidPoints(GraphResultsMatrix graphResultsMatrix, CurveAxis xAxis, CurveAxis yAxis,
			out int lastValidPoint)
		{
			// Valid-point filtering applies only to log axes. Both linear: every point to draw is
			// counted. One log axis: values are checked on that axis only. Both log: both values
			// of each point must be valid.
			CheckParameter.ForNull(graphResultsMatrix, "graphResultsMatrix");
			CheckParameter.ForNull(xAxis, "xAxis");
			CheckParameter.ForNull(xAxis.Axis, "xAxis.Axis");
			CheckParameter.ForNull(yAxis, "yAxis");
			CheckParameter.ForNull(yAxis.Axis, "yAxis.Axis");
			CheckParameter.ForNull(yAxis.Variable, "yAxis.Variable");

			int count;
			if (xAxis.Axis.LogScale)
			{
				if (yAxis.Axis.LogScale)
				{
					count = CountValidPointsBothAxes(graphResultsMatrix, xAxis, yAxis, out lastValidPoint);
				}
				else
				{
					// The Y variable index is looked up on the Y axis' displayed variables and
					// used when fetching values for the checked axis.
					int yVariableIndex = yAxis.Axis.DisplayedVariables.IndexOf(yAxis.Variable.Id);
					count = CountValidPointsSingleAxis(graphResultsMatrix, xAxis, yAxis.AxisIndex, yVariableIndex, out lastValidPoint);
				}
			}
			else
			{
				if (yAxis.Axis.LogScale)
				{
					int yVariableIndex = yAxis.Axis.DisplayedVariables.IndexOf(yAxis.Variable.Id);
					count = CountValidPointsSingleAxis(graphResultsMatrix, yAxis, yAxis.AxisIndex, yVariableIndex, out lastValidPoint);
				}
				else
				{
					// all valid if neither are log
					count = graphResultsMatrix.Cache.PointCountToDraw;
					// With no filtering, the last valid point is the last point, or -1 when there
					// are none.
					lastValidPoint = count - 1;
				}
			}
			return count;
		}

		private static int CountValidPointsSingleAxis(GraphResultsMatrix graphResultsMatrix, CurveAxis axis,
			int yAxisIndex, int yVariableIndex, out int lastValidPoint)
		{
			// Counts values valid for one axis, fetching at most 1000 at a time. 2500 points are
			// read as 1000, 1000 and 500; the last valid index is the highest absolute index that
			// passed.
			CheckParameter.ForNull(graphResultsMatrix, "graphResultsMatrix");
			CheckParameter.ForNull(axis, "axis");
			CheckParameter.ForNull(axis.Axis, "axis.Axis");
			GraphAxes.CheckYAxisIndex(yAxisIndex);

			int validPoints = 0;
			lastValidPoint = -1;

			int pointCount = graphResultsMatrix.Cache.PointCountToDraw;
			int valueBufferSize = pointCount > MaxValueBufferSize ? MaxValueBufferSize : pointCount;		// 1000
			int startPoint = 0;
			while (startPoint < pointCount)
			{
				int pointsToFetch;
				if (startPoint + valueBufferSize <= pointCount)
				{
					pointsToFetch = valueBufferSize;
				}
				else
				{
					pointsToFetch = pointCount - startPoint;
				}

				// A null chunk is skipped without counting, but the loop still moves past it.
				double[] values = graphResultsMatrix.GetDisplayValues(startPoint, axis, yAxisIndex, pointsToFetch, yVariableIndex);

				if (values != null)
				{
					for (int i = 0; i < pointsToFetch; i++)
					{
						if (axis.Axis.IsValidValue(values[i]))
						{
							validPoints++;
							lastValidPoint = startPoint + i;
						}
					}
				}
				startPoint += pointsToFetch;
			}
			return validPoints;
		}

		private static int CountValidPointsBothAxes(GraphResultsMatrix graphResultsMatrix, CurveAxis xAxis, CurveAxis yAxis, out int lastValidPoint)
		{
			// Same chunked count as the single-axis version, but a point counts only if its X and
			// Y values are both valid. If the Y axis is not an AxisDefinition, the count is 0.
			CheckParameter.ForNull(graphResultsMatrix, "graphResultsMatrix");
			CheckParameter.ForNull(xAxis, "xAxis");
			CheckParameter.ForNull(xAxis.Axis, "xAxis.Axis");
			CheckParameter.ForNull(yAxis, "yAxis");
			CheckParameter.ForNull(yAxis.Axis, "yAxis.Axis");
			CheckParameter.ForNull(yAxis.Variable, "yAxis.Variable");

			int validPoints = 0;
			AxisDefinition axisDefinition = yAxis.Axis as AxisDefinition;
			lastValidPoint = -1;

			if (axisDefinition != null)
			{
				int pointCount = graphResultsMatrix.Cache.PointCountToDraw;
				int valueBufferSize = pointCount > MaxValueBufferSize ? MaxValueBufferSize : pointCount;		// 1000
				int startPoint = 0;
				int yVariableIndex = axisDefinition.DisplayedVariables.IndexOf(yAxis.Variable.Id);
				while (startPoint < pointCount)
				{
					int pointsToFetch;
					if (startPoint + valueBufferSize <= pointCount)
					{
						pointsToFetch = valueBufferSize;
					}
					else
					{
						pointsToFetch = pointCount - startPoint;
					}

					double[] xValues = graphResultsMatrix.GetDisplayValues(startPoint, xAxis, yAxis.AxisIndex, pointsToFetch, yVariableIndex);
					double[] yValues = graphResultsMatrix.GetDisplayValues(startPoint, yAxis, yAxis.AxisIndex, pointsToFetch, yVariableIndex);

					if (xValues != null && yValues != null)
					{
						for (int i = 0; i < pointsToFetch; i++)
						{
							if (xAxis.Axis.IsValidValue(xValues[i]) && yAxis.Axis.IsValidValue(yValues[i]))
							{
								validPoints++;
								lastValidPoint = startPoint + i;
							}
						}
					}
					startPoint += pointsToFetch;
				}
			}
			return validPoints;
		}

		private bool IsResultsMatrixSelected(IGraphResultsMatrix resultsMatrix, IVariableDisplay yVariable)
		{
			// True only when this curve is selected and the shared selection covers this matrix
			// and Y variable; false after disposal.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return false;
			}

			CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection, "MainGraphSelection");
			if (IsSelected)
			{
				return _graphCurvesDisplay.GraphResultsMatrixSelection.IsResultsMatrixSelected(resultsMatrix, yVariable);
			}
			return false;
		}

		private bool SameResultsAndVariable(IGraphCurve compare)
		{
			// Asks the shared selection whether the given curve has the same matrix and variable
			// as the selected one.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return false;
			}

			return _graphCurvesDisplay.GraphResultsMatrixSelection != null && _graphCurvesDisplay.GraphResultsMatrixSelection.SameResultsAndVariable(compare);
		}

		private bool CanSelectCurve
		{
			// The next few properties read the matrix of the selected curve, not this curve, and
			// return false when disposed or when no selection exists.
			get
			{
				if (!_alreadyDisposed && _graphCurvesDisplay != null && _graphCurvesDisplay.GraphResultsMatrixSelection != null)
				{
					CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve, "_graphCurvesDisplay.GraphResultsMatrixSelection.Curve");
					CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix, "_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix");
					return _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix.CanSelect;
				}
				return false;
			}
		}

		private bool CanSelectMultiplePoints
		{
			get
			{
				if (!_alreadyDisposed && _graphCurvesDisplay != null && _graphCurvesDisplay.GraphResultsMatrixSelection != null)
				{
					CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve, "_graphCurvesDisplay.GraphResultsMatrixSelection.Curve");
					CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix, "_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix");
					return _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix.CanSelectMultiplePoints;
				}
				return false;
			}
		}

		private bool CanMoveCurve
		{
			get
			{
				if (!_alreadyDisposed && _graphCurvesDisplay != null && _graphCurvesDisplay.GraphResultsMatrixSelection != null)
				{
					CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve, "_graphCurvesDisplay.GraphResultsMatrixSelection.Curve");
					CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix, "_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix");
					return _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix.CanMoveCurve;
				}
				return false;
			}
		}

		private bool CanMoveCurveX
		{
			get
			{
				// Move direction permissions exist only on the concrete GraphResultsMatrix; other
				// matrix types report false.
				if (!_alreadyDisposed && _graphCurvesDisplay != null && _graphCurvesDisplay.GraphResultsMatrixSelection != null)
				{
					CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve, "_graphCurvesDisplay.GraphResultsMatrixSelection.Curve");
					GraphResultsMatrix grm = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix as GraphResultsMatrix;
					if (grm != null)
					{
						return grm.CanMoveCurveX;
					}
				}
				return false;
			}
		}

		private bool CanMoveCurveY
		{
			get
			{
				if (!_alreadyDisposed && _graphCurvesDisplay != null && _graphCurvesDisplay.GraphResultsMatrixSelection != null)
				{
					CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve, "_graphCurvesDisplay.GraphResultsMatrixSelection.Curve");
					GraphResultsMatrix grm = _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix as GraphResultsMatrix;
					if (grm != null)
					{
						return grm.CanMoveCurveY;
					}
				}
				return false;
			}
		}

		private bool CanMovePoints
		{
			get
			{
				if (!_alreadyDisposed && _graphCurvesDisplay != null && _graphCurvesDisplay.GraphResultsMatrixSelection != null)
				{
					CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve, "_graphCurvesDisplay.GraphResultsMatrixSelection.Curve");
					CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix, "_graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix");
					return _graphCurvesDisplay.GraphResultsMatrixSelection.Curve.GraphResultsMatrix.CanMovePoints;
				}
				return false;
			}
		}


		/// <returns>true if the point is the same point</returns>
		private bool MatchingPoint(DataPointDistance nearestPoint)
		{
			// True when the shared selection already holds exactly this point; callers use it to
			// skip a reselection that would change nothing.
			if (!_alreadyDisposed && _graphCurvesDisplay != null && _graphCurvesDisplay.GraphResultsMatrixSelection != null)
			{
				return _graphCurvesDisplay.GraphResultsMatrixSelection.MatchingPoint(nearestPoint);
			}
			return false;
		}
		#endregion

		public void OnVariablesChanged()
		{
			// Passes the notice to the curve; cached display settings are not reset here.
			CheckParameter.ForNull(_graphCurve, "IGraphCurve _curve");
			_graphCurve.OnVariablesChanged();
		}

		public void ResetDisplaySettings()
		{
			// The next DisplaySettings read rebuilds the settings from the parent graph.
			if (_cachedDisplaySettings != null)
			{
				_cachedDisplaySettings.Dispose();
			}
			_cachedDisplaySettings = null;
		}

        public override string GetToolTipText(ISubSelection subSelection)
		{
			// Tooltip text for a selected curve only: the mouse position is tested against the
			// selected points, and the nearest within 10 pixels (squared distance 100) is
			// formatted. Returns null otherwise.
			if (_alreadyDisposed || _graphCurvesDisplay == null)
			{
				return null;
			}

			MousePosition mousePosition = subSelection as MousePosition;
			if (mousePosition != null && IsSelected)
			{
				CheckParameter.ForNull(_graphCurvesDisplay.GraphResultsMatrixSelection, "MainGraphSelection");
				SelectedPointCollection points = _graphCurvesDisplay.GraphResultsMatrixSelection.SelectedPointsInternal;
				DataPointDistance nearestPoint = FindNearestPoint(mousePosition.Position, points);
				// Both conditions must hold: a real point index and a squared distance below 100.
				if (nearestPoint != null && nearestPoint.ActualPointIndex >= 0)
				if (nearestPoint.Distance < (HalfSelectionSymbolSize * HalfSelectionSymbolSize))               // tolerance
				{
					CheckParameter.ForNull(_graphCurve, "_graphCurve");
					return _graphCurve.FormatPoint(nearestPoint.ActualPointIndex);
				}
			}
			return null;
		}

		public void OnDelayedUpdateStateChanged()
		{
			// Handled the same way as a variables change.
			OnVariablesChanged();
		}

		public void ShowOrHide(bool visible)
		{
			// Takes effect on the next Draw through Visible.
			_hidden = !visible;
		}

		#region Internal classes
		/// <summary>
		/// Snapshot taken when a drag starts: shift factors, plus the calculated range and manual
		/// flag of every axis. Arrays hold two X axes and four Y axes, indexed by axis Index.
		/// </summary>
		private class FactorsAndRanges
		{
			private readonly ShiftFactors _shiftFactors;
			private readonly DoubleRange[] _xAxisRanges = new DoubleRange[2];
			private readonly bool[] _xAxisManualScales = new bool[2];

			private readonly DoubleRange[] _yAxisRanges = new DoubleRange[4];
			private readonly bool[] _yAxisManualScales = new bool[4];

            public FactorsAndRanges(ShiftFactors shiftFactors, MainGraph mainGraph)
			{
				CheckParameter.ForNull(mainGraph, "mainGraph");
				CheckParameter.ForNull(shiftFactors, "shiftFactors");
				// CancelMove reads X and Y shift factors back through this object, and OnMouseUp
				// and CancelMove read the ranges and manual flags.
				_shiftFactors = shiftFactors.Clone();
				InitializeRanges(mainGraph.AxesX, _xAxisRanges, _xAxisManualScales);
				InitializeRanges(mainGraph.AxesY, _yAxisRanges, _yAxisManualScales);
            }

			private static void InitializeRanges(AxisDefinition[] axes, DoubleRange[] axisRanges, bool[] axisManualScales)
			{
				CheckParameter.ForNull(axes, "axes");
				CheckParameter.ForNull(axisRanges, "axisRanges");
				CheckParameter.ForNull(axisManualScales, "axisManualScales");
				for (int axisIndex = 0; axisIndex < axes.Length; axisIndex++)
				{
					// Only axes with a calculated scale record a range; others keep the default
					// value, while the manual flag is stored for every axis.
					if (axes[axisIndex].ScaleCalculated)
					{
						axisRanges[axisIndex] = new DoubleRange(axes[axisIndex].Scaling.CalculatedScaling.Min, axes[axisIndex].Scaling.CalculatedScaling.Max);
					}
					axisManualScales[axisIndex] = axes[axisIndex].Scaling.IsManualScale;
				}
			}

			public double XShiftFactor
			{
				get
				{
					return _shiftFactors.XShiftFactor;
				}
			}

			public double GetYShiftFactor(int yAxisIndex, int yVariableIndex)
			{
				return _shiftFactors.GetYShiftFactor(yAxisIndex, yVariableIndex);
            }

			public DoubleRange XAxisRange(AxisDefinition xAxis)
			{
				// An axis that is not horizontal gets an undefined range from the X snapshot, and
				// the Y version below works the same for non-vertical axes.
				return xAxis.Horizontal ? _xAxisRanges[xAxis.Index] : DoubleRange.Undefined;
			}

			public DoubleRange YAxisRange(AxisDefinition yAxis)
			{
				return yAxis.Vertical ? _yAxisRanges[yAxis.Index] : DoubleRange.Undefined;
			}

			public bool XAxisManualScale(AxisDefinition xAxis)
			{
				// False for a non-horizontal axis; otherwise the flag saved at the start of the
				// drag.
				return xAxis.Horizontal && _xAxisManualScales[xAxis.Index];
			}

			public bool YAxisManualScale(AxisDefinition yAxis)
			{
				return yAxis.Vertical && _yAxisManualScales[yAxis.Index];
			}
		}

		/// <summary>
		/// The three pens used for curve lines. The not-selected pen uses the curve's dash style
		/// and width; the selected pen is the same but one pixel wider; the non-grey pen is a
		/// default solid pen in the normal curve color. Dispose releases all three.
		/// </summary>
		private class LinePens : IDisposable
		{
			public LinePens(Color penColor, Color nonGreyColor, GraphCurveDisplaySettings displaySettings)
			{
				NotSelectedPen = new Pen(penColor)
					{
						DashStyle = GraphLineStyleConverter.ToDashStyle(displaySettings.LineStyle),
						Width = displaySettings.LineWidth
					};

				SelectedPen = new Pen(penColor)
					{
						DashStyle = NotSelectedPen.DashStyle,
						Width = displaySettings.LineWidth + 1
					};

				NonGreyPen = new Pen(nonGreyColor);
			}

			public Pen NotSelectedPen { get; private set; }

			public Pen SelectedPen { get; private set; }

			public Pen NonGreyPen { get; private set; }

			public void Dispose()
			{
				NotSelectedPen.Dispose();
				SelectedPen.Dispose();
				NonGreyPen.Dispose();
			}
		}

		/// <summary>
		/// Break state carried through the point loop: which break is next, its display index,
		/// whether breaks are on, and whether a break happened right after the previous point.
		/// </summary>
		private class BreakValues
		{
			public int BreakIndex { get; set; }
			public int BreakCurveAfterPoint { get; set; }
			public bool DoBreakCurve { get; set; }
			public bool BreakAfterLastPoint { get; set; }
		}

		/// <summary>
		/// Per-call line settings: half-grey mode, whether selection styling applies, and how many
		/// display points to draw.
		/// </summary>
		private class DrawLinesSettings
		{
			public bool IsHalfGrey { get; set; }
			public bool IsResultsMatrixSelected { get; set; }
			public int NumberOfPointsToDraw { get; set; }
		}

		private class WorkingPositions
		{
			/// <summary>
			/// Both indices start at -1 so IsFirstPoint is true and
			/// JoinFirstAndLinesPointsIfRequired skips when no point was handled.
			/// </summary>
			public WorkingPositions()
			{
				LastPosition = new PositionSettings();
				LastValidPoint = -1;
				FirstValidPoint = -1;
			}

			public PositionSettings LastPosition { get; set; }				//previous point
			public PositionSettings ThisPosition { get; set; }				//Current point

			public int LastValidPoint { get; private set; }
			public int FirstValidPoint { get; private set; }
			public bool AnyDrawn { get; set; }
			/// <summary>
			/// True until SetLastPoint has run once.
			/// </summary>
			public bool IsFirstPoint
			{
				get { return LastValidPoint < 0; }
			}

			/// <summary>
			/// Records the latest index, and the first index only on the first call.
			/// </summary>
			public void SetLastPoint(int pointIndex)
			{
				LastValidPoint = pointIndex;
				if (FirstValidPoint < 0)
				{
					FirstValidPoint = LastValidPoint;
				}
			}

			/// <summary>
			/// Finds where the segment from the previous to the current point crosses the clip
			/// rectangle; callers act on one or two crossings.
			/// </summary>
			public int FindIntersectionWithBounds(GraphCurveLineDraw curveDraw, out PositionWrapper position1, out PositionWrapper position2)
			{
				return curveDraw.FindIntersectionWithBounds(LastPosition, ThisPosition, curveDraw.ClipRectangle, out position1, out position2);
			}
		}
		#endregion
	}
}
