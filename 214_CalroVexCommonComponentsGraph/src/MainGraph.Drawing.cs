/*
 * Part of the main graph class that handles axes, drawing, selection, annotations, point stamps
 * and disposal. Most members forward to three helpers: the axes collection, the display object and
 * the curves collection. When the display object is null, the display-dependent members do nothing
 * or return an empty value; disposal also sets it to null. Foreground drawing works in two steps.
 * ForegroundDrawingRequired sorts the current state into a kind of foreground work, and
 * GetWhatToDrawForeground picks the exact drawing parts. Both hold the results lock while they
 * read the moving, selected and foreground state.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using System;

namespace CalroVex.CommonComponents.Graph
{
	internal partial class MainGraph
	{
		#region Symbols

		/// <summary>
		/// Checks that graphics and font are given, then builds a symbol from the id and colour
		/// using the graph's custom symbols. It optionally copies the line settings onto the symbol
		/// and renders the symbol's bitmap in points at scale 1 before returning it.
		/// </summary>
		public GraphSymbol GetAxisSymbol(Graphics graphics, Font font, Color color, int colorIndex, int symbolId, bool useLineStyle, LineSettings lineSettings)
		{
			CheckParameter.ForNull(graphics, null);
			CheckParameter.ForNull(font, null);
			// The symbol size is the font's point size cast to int, which drops the fraction, so a
			// 10.5 pt font gives size 10.
			GraphSymbol symbol = GraphSymbol.GetGraphSymbol(symbolId, color, _curvesSettings.CustomSymbols, (int)font.SizeInPoints);
			if(useLineStyle)
			{
				symbol.LineSettings = lineSettings;
			}
			symbol.GenerateBitmap(graphics, false, RectangleUnits.Points, 1.0f);
			return symbol;
		}

		#endregion


		#region Axes

		/// <summary>
		/// The axis lookups, counts and searches from here down are passed straight to the axes
		/// collection, which owns all axis state.
		/// </summary>
		public AxisDefinition GetXAxis(int index)
		{
			return _axes.GetXAxis(index);
		}

		public AxisDefinition GetYAxis(int index)
		{
			return _axes.GetYAxis(index);
		}

		public AxisDefinition FindXAxisDisplaying(Guid variableId)
		{
			return _axes.FindXAxisDisplaying(variableId);
		}

		public AxisDefinition FindYAxisDisplaying(Guid variableId)
		{
			return _axes.FindYAxisDisplaying(variableId);
		}

		public int CurrentYVariableCount
		{
			get
			{
				return _axes.CurrentYVariableCount;
			}
		}

		public int GetVariableCountUpToAxis(int yAxisIndex)
		{
			return _axes.GetVariableCountUpToAxis(yAxisIndex);
		}

		/// <summary>Returns the number of curves that can be selected from data in multiple files, up to the specified axis index</summary>
		public int GetCurveCountUpToAxis(IGraphResultsMatrix resultsMatrix, int lastYAxisIndex)
		{
			// Counting is done by the display object, which sees the curves actually built from
			// the results matrix.
			return _mainGraphDisplay.GetCurveCountUpToAxis(resultsMatrix, lastYAxisIndex);
		}

		/// <summary>Returns the number of curves that can be selected from data in multiple files</summary>
		public int GetCurveCountUpToVariableOnAxis(IGraphResultsMatrix resultsMatrix, IAxis yAxis, int yVariableIndex)
		{
			return _mainGraphDisplay.GetCurveCountUpToVariableOnAxis(resultsMatrix, yAxis, yVariableIndex);
		}

		/// <summary>Returns a list of curve display settings for the indicated file</summary>
		public List<GraphCurveDisplaySettings> GetCurveDisplaySettingsForFileOrZone(Guid fileOrZoneId, bool isFile)
		{
			return _mainGraphDisplay.GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);
		}


		/// <summary>The user has changed the displayed variables,
		/// we must update in this case even if the variables are fixed</summary>
		private void MainGraphDisplayedVariablesChanged(object sender, AxisVariablesEventArgs e)
		{
			// SetAxisVariables sets _ignoreVariablesChange while it reassigns axes, so this
			// handler stays silent then and the update runs once from there. The display is
			// updated first. The curves are then rebuilt and rescaled, and the parent control and
			// content listeners are told last.
			if(!_ignoreVariablesChange && _mainGraphDisplay != null)
			{
				CheckParameter.ForNull(ParentControl, "ParentControl");
				_mainGraphDisplay.OnDisplayedVariablesChanged(e);
				OnAxisVariablesChanged(true);
				ParentControl.OnDisplayedVariablesChanged(e);
				OnGraphContentsChanged();
			}
		}

		/// <summary>
		/// Returns the ids the axes collection could not place. The ignore flag is set inside try
		/// and cleared in finally, so an exception cannot leave later user changes suppressed.
		/// </summary>
		public List<Guid> SetAxisVariables(GraphAxisDefaultsCollection defaults)
		{
			CheckParameter.ForNull(defaults, "Axis defaults");
			List<Guid> notUsed = new List<Guid>();
			try
			{
				_ignoreVariablesChange = true;
				GraphCurveContentType oldCurveContentType = _curvesSettings.CurveContentType;
				notUsed = _axes.SetAxisVariables(defaults);
				// The curves are told the content changed only when the curve content type differs
				// before and after. For example, if the type stays the same, false is passed, but
				// the rescale below still runs.
				OnAxisVariablesChanged(oldCurveContentType != _curvesSettings.CurveContentType); // need to force an update even if no variables changed, e.g. to select overrides
			}
			finally
			{
				_ignoreVariablesChange = false;
			}
			return notUsed;
		}

		/// <summary>
		/// Unlike SetAxisVariables, this does not set the ignore flag or call
		/// OnAxisVariablesChanged.
		/// </summary>
		public List<Guid> SetAxesToSettings(GraphAxisDefaultsCollection axisSettings)
		{
			return _axes.SetAxesSettings(axisSettings);
		}

		/// <summary>
		/// Does nothing before the display object exists or after disposal. Otherwise the curves
		/// are rebuilt first and the display refreshes from them. Any zoom in progress is then
		/// stopped before every axis is rescaled, and the ribbon handler is refreshed last.
		/// </summary>
		internal void OnAxisVariablesChanged(bool curveContentChanged = true)
		{
			if(_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(_curves, null);
				CheckParameter.ForNull(_zoomHandler, null);
				CheckParameter.ForNull(_curvesSettings, null);
				_curves.OnAxisVariablesChanged(curveContentChanged);
				_mainGraphDisplay.UpdateCurves();
				_zoomHandler.StopZooming();
				RescaleAllAxes();
				_curveSettingsRibbonHandler.OnSelectionChanged();
			}
		}

		/// <summary>
		/// Skipped once disposed. The legend cache is cleared so legend entries are rebuilt. The
		/// curves and the display then apply the new units, zooming stops, and layout is
		/// repositioned without forcing an update before the parent control is told.
		/// </summary>
		internal void OnAxisUnitsOverrideChanged(AxisDefinition axis)
		{
			if(!AlreadyDisposed)
			{
				CheckParameter.ForNull(_legend, null);
				CheckParameter.ForNull(_curves, null);
				CheckParameter.ForNull(_zoomHandler, null);
				CheckParameter.ForNull(ParentControl, null);

				_legend.ClearCache();
				_curves.OnAxisUnitsOverrideChanged(axis);
				_mainGraphDisplay.OnAxisUnitsOverrideChanged(axis);
				_zoomHandler.StopZooming();
				ForceReposition(ForceUpdate.No);
				ParentControl.OnAxisUnitsOverrideChanged();
			}
		}

		public GraphAxisDefaultsCollection GetAxisVariables()
		{
			return _axes.GetAxisVariables();
		}


		/// <summary>
		/// All axis drawing, clipping included, is done by the axes collection.
		/// </summary>
		internal void DrawAxes(Graphics graphics, RectangleF clipRectangle, IGraphObjectsEnabled whatToDraw)
		{
			_axes.DrawAxes(graphics, clipRectangle, whatToDraw);
		}

		#endregion


		#region Printing

		/// <summary>
		/// BeforePrint and AfterPrint are a pair around a print pass. Each forwards to the axes and
		/// then the curves, so both must be called for each print.
		/// </summary>
		internal void BeforePrint(RectangleUnits rectangleUnits)
		{
			_axes.BeforePrint(rectangleUnits);
			_curves.BeforePrint();
		}

		internal void AfterPrint()
		{
			_axes.AfterPrint();
			_curves.AfterPrint();
		}

		#endregion


		#region Fixed graph setup

		/// <summary>
		/// Both searches are done by the axes collection.
		/// </summary>
		internal AxisDefinition FindFirstDefinedYAxis()
		{
			return _axes.FindFirstDefinedYAxis();
		}

		internal AxisDefinition FindFirstDefinedXAxis()
		{
			return _axes.FindFirstDefinedXAxis();
		}

		#endregion


		#region Drawing

		/// <summary>
		/// Nothing is drawn when the display object is null.
		/// </summary>
		public void Draw(Graphics graphics, RectangleF clipRectangle, Rectangle boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph, bool forceDraw = false)
		{
			if(_mainGraphDisplay != null)
			{
				_mainGraphDisplay.Draw(graphics, clipRectangle, boundingRect, whatToDraw, mainGraph, forceDraw);
			}
		}

		/// <summary>
		/// Works on a copy of whatToDraw so the caller's set is not changed. Moving, selected and
		/// foreground parts are turned off, and so is the header when it is selected. The bitmap
		/// therefore holds only the parts that the foreground pass does not redraw. The original
		/// set and the bitmap are passed on alongside the reduced set.
		/// </summary>
		public void DrawToBitmap(Graphics graphics, RectangleF drawRectangle, Rectangle boundingRect, IGraphObjectsEnabled whatToDraw, Bitmap bitmap)
		{
			if(_mainGraphDisplay != null)
			{
				IGraphObjectsEnabled tempWhatToDraw = new GraphObjectsEnabled(whatToDraw);
				if(AnyCurvesMoving)
				{
					tempWhatToDraw.Set(DrawingPart.CurvesMoving, false);
				}
				tempWhatToDraw.Set(DrawingPart.ObjectsMoving, false);
				tempWhatToDraw.Set(DrawingPart.SelectedCurves, false);
				tempWhatToDraw.Set(DrawingPart.ForegroundCurves, false);
				if(Header.IsSelected)
				{
					tempWhatToDraw.Set(DrawingPart.Header, false);
				}
				_mainGraphDisplay.Draw(graphics, drawRectangle, boundingRect, tempWhatToDraw, whatToDraw, bitmap, 5, false);
			}
		}

		/// <summary>
		/// Returns false when redrawing is being stopped or the display draw fails. It returns true
		/// when nothing needs drawing, including when the display object is null.
		/// </summary>
		public bool DrawForeground(Graphics graphics, RectangleF drawRectangle, Rectangle boundingRect, IGraphObjectsEnabled whatToDraw)
		{
			if(_mainGraphDisplay != null)
			{
				bool doForegroundDraw;
				IGraphObjectsEnabled whatToDrawForeground = GetWhatToDrawForeground(whatToDraw, out doForegroundDraw);
				if(doForegroundDraw)
				{
					if(StopDraw == StopDrawState.No)
					{
						if(!_mainGraphDisplay.Draw(graphics, drawRectangle, boundingRect, whatToDrawForeground, whatToDraw, null, 1, false))
						{
							Trace.WriteLine("Failed to draw foreground");
							return false;
						}
					}
					else
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>Get the drawing parts to draw in the foreground</summary>
		private IGraphObjectsEnabled GetWhatToDrawForeground(IGraphObjectsEnabled whatToDraw, out bool doDraw)
		{
			// Starts from a new, separate set. When there is no display object, doDraw is false
			// and this set is returned unused.
			IGraphObjectsEnabled whatToDrawForeground = new GraphObjectsEnabled();
			if(_mainGraphDisplay != null)
			{
				doDraw = true;
				IGraphLock GraphLock = null;
				try
				{
					// The results are locked with redraw suspended while the moving, selection and
					// foreground state is read. The finally block releases the lock even if
					// choosing the parts throws.
					GraphLock = LockResults(GraphSuspendRedraw.Yes);
					if(GraphLock != null)
					{

						// the following items are always drawn
						whatToDrawForeground.DisableAll();
						whatToDrawForeground.Set(DrawingPart.FullColor, true);
						whatToDrawForeground.Set(DrawingPart.ItemsUsingBitmap, true);	// if we've got any bitmaps then use them
						whatToDrawForeground.Set(DrawingPart.SymbolsUsingBitmap, true);
						// Foreground curves are added on top of the base parts in every branch
						// below.
						if(AnyForegroundCurves)
						{
							whatToDrawForeground.Set(DrawingPart.ForegroundCurves, true);
						}


						// if curves are moving then we draw the whole thing
						if(AnyCurvesMoving)
						{
							// Only the first matching case applies, in this order: moving curves,
							// moving or newly created objects, an active selection rectangle,
							// foreground objects, a curve selection, then selected objects. For
							// example, with curves and objects both moving, only this branch runs.
							whatToDrawForeground.Set(DrawingPart.CurvesMoving, true);
							whatToDrawForeground.Set(DrawingPart.Curves, true);
							WhatToDrawHelper.AddSelectionRectangleIfRequired(whatToDraw, whatToDrawForeground);
						}
						else if(AnyObjectsMoving || (ObjectBeingCreated != null))
						{
							// An object being created is handled the same way as one being moved.
							GetWhatToDrawForegroundMovingOrCreating(whatToDraw, whatToDrawForeground);
						}
						else if(whatToDraw.Enabled(DrawingPart.SelectionRectangle) && (DraggingSelectionRectangle || (FindSelectionRectangle() != null)))
						{
							// The rectangle counts when one is being dragged or already exists.
							// The later foreground-object and active-curve cases are merged into
							// this one, so they are not lost while the rectangle is shown.
							whatToDrawForeground.Set(DrawingPart.SelectionRectangle, true);
							if(AnyForegroundObjects)
							{
								WhatToDrawHelper.AddForegroundObjectsToWhatToDraw(whatToDraw, whatToDrawForeground);
							}
							if((_mainGraphDisplay.CurveSelection != null) || AnyForegroundCurves)
							{
								WhatToDrawHelper.AddActiveCurvesToWhatToDraw(whatToDraw, whatToDrawForeground);
							}
						}
						else if(AnyForegroundObjects)
						{
							// Reached only when nothing is moving or being created and no
							// selection rectangle is shown.
							WhatToDrawHelper.AddForegroundObjectsToWhatToDraw(whatToDraw, whatToDrawForeground);
						}
						else if((_mainGraphDisplay.CurveSelection != null) || AnyForegroundCurves)
						{
							WhatToDrawHelper.AddActiveCurvesToWhatToDraw(whatToDraw, whatToDrawForeground);
						}
						else if(_mainGraphDisplay.Selection != null && _mainGraphDisplay.Selection.Count > 0)	// just drawing the selection handles around a selected object
						{
							// The selected objects' own parts are collected first. Their contents
							// are then turned off, and handles are added only if the caller
							// enabled them, so just the handles are redrawn.
							GetWhatToDrawForegroundSelectedObjects(whatToDraw, whatToDrawForeground);
							whatToDrawForeground.Set(DrawingPart.ObjectContents, false);
							if(whatToDraw.Enabled(DrawingPart.SelectionHandles))
							{
								whatToDrawForeground.Set(DrawingPart.SelectionHandles, true);
							}
						}
						else
						{
							// Nothing is selected, moving or in the foreground, so the caller
							// skips the foreground pass.
							doDraw = false;
						}
					}
				}
				finally
				{
					UnlockResults(GraphLock);
				}
			}
			else
			{
				doDraw = false;
			}
			return whatToDrawForeground;
		}

		/// <summary>
		/// Unlike the selected-objects branch, this turns object contents on and sets selection
		/// handles whether or not the caller enabled them. A moved object is redrawn in full.
		/// </summary>
		private void GetWhatToDrawForegroundMovingOrCreating(IGraphObjectsEnabled whatToDraw, IGraphObjectsEnabled whatToDrawForeground)
		{
			whatToDrawForeground.Set(DrawingPart.ObjectsMoving, true);

			// add the selected objects (e.g. annotations) on top of whatever is drawn already
			GetWhatToDrawForegroundSelectedObjects(whatToDraw, whatToDrawForeground);

			whatToDrawForeground.Set(DrawingPart.ObjectContents, true);
			whatToDrawForeground.Set(DrawingPart.SelectionHandles, true);

			whatToDrawForeground.Set(DrawingPart.HighlightRectangle, true);
			// A curve selection or foreground curves adds the full curve drawing set, with symbols
			// and anti-aliasing, so curves show above the moving object.
			if((_mainGraphDisplay.CurveSelection != null) || AnyForegroundCurves)
			{
				whatToDrawForeground.Set(DrawingPart.Curves, true);
				whatToDrawForeground.Set(DrawingPart.FullColor, true);
				whatToDrawForeground.Set(DrawingPart.SelectedCurves, true);
				whatToDrawForeground.Set(DrawingPart.CurvesNotMoving, true);
				whatToDrawForeground.Set(DrawingPart.SelectionHandles, true);
				whatToDrawForeground.Set(DrawingPart.CurveSymbols, true);
				whatToDrawForeground.Set(DrawingPart.AntiAlias, true);
			}

			// The legend is added only when a curve is selected and the legend itself is also
			// selected.
			if((_mainGraphDisplay.CurveSelection != null) && _legend.IsSelected)
			{
				WhatToDrawHelper.AddDrawLegend(whatToDrawForeground);
			}
		}

		/// <summary>
		/// Maps each selected object to drawing parts. A legend adds the legend parts, and a
		/// selection rectangle adds the rectangle if the caller enabled it. Any other object adds
		/// its own part, plus text or object-background parts where its kind needs them.
		/// </summary>
		private void GetWhatToDrawForegroundSelectedObjects(IGraphObjectsEnabled whatToDraw, IGraphObjectsEnabled whatToDrawForeground)
		{
			if(_mainGraphDisplay.Selection != null && _mainGraphDisplay.Selection.Count > 0)
			{
				foreach(IGraphObject graphObject in _mainGraphDisplay.Selection)
				{
					LegendDefinition legendSelection = graphObject as LegendDefinition;
					if(legendSelection != null)
					{
						WhatToDrawHelper.AddDrawLegend(whatToDrawForeground);
					}
					else
					{
						SelectionRectangle shadingSelection = graphObject as SelectionRectangle;
						if(shadingSelection != null)
						{
							WhatToDrawHelper.AddSelectionRectangleIfRequired(whatToDraw, whatToDrawForeground);
						}
						else
						{
							DrawingPart objectDrawingPart = graphObject.ObjectDrawingPart;
							// NextUnused is treated as the object having no drawing part of its
							// own, so nothing is set for it.
							if(objectDrawingPart != DrawingPart.NextUnused)
							{
								whatToDrawForeground.Set(objectDrawingPart, true);
							}
							if(graphObject is TextBaseObject)
							{
								whatToDrawForeground.Set(DrawingPart.Text, true);	// text anti-aliasing is different for foreground items
							}
							if(objectDrawingPart == DrawingPart.DrawingObjects)
							{
								whatToDrawForeground.Set(DrawingPart.ObjectBackground, true); // anti-aliasing of drawing object background
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Classifies the foreground work. Moving or created items, a curve selection or foreground
		/// curves give Objects. An existing selection rectangle gives SelectionRectangle if the
		/// caller enabled it. Foreground objects or a non-empty selection give Objects. Otherwise
		/// the result is None, which is also returned when the lock cannot be taken or there is no
		/// display object.
		/// </summary>
		public ForegroundDrawing ForegroundDrawingRequired(IGraphObjectsEnabled whatToDraw)
		{
			if(_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(whatToDraw, null);
				IGraphLock GraphLock = null;
				try
				{
					GraphLock = LockResults(500, GraphSuspendRedraw.Yes);
					if(GraphLock != null)
					{
						if(AnyCurvesMoving || AnyObjectsMoving || (_mainGraphDisplay.CurveSelection != null) || ObjectBeingCreated != null || AnyForegroundCurves)
						{
							return ForegroundDrawing.Objects;
						}
						if(FindSelectionRectangle() != null && whatToDraw.Enabled(DrawingPart.SelectionRectangle))
						{
							return ForegroundDrawing.SelectionRectangle;
						}
						if(AnyForegroundObjects)
						{
							return ForegroundDrawing.Objects;
						}
						if(_mainGraphDisplay.Selection != null && _mainGraphDisplay.Selection.Count > 0)
						{
							return ForegroundDrawing.Objects;
						}
					}
				}
				finally
				{
					UnlockResults(GraphLock);
				}
			}
			return ForegroundDrawing.None;
		}

		/// <summary>
		/// Returns false without a display object. Otherwise the display object decides and paints.
		/// </summary>
		public bool PaintEntireBackground(Graphics graphics, Rectangle graphRectangle)
		{
			return _mainGraphDisplay != null && _mainGraphDisplay.PaintEntireBackground(graphics, graphRectangle);
		}

		#endregion


		#region IGraphObject

		/// <summary>
		/// The main graph asks for no size of its own, so layout gives it an empty size.
		/// </summary>
		public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
		{
			return SizeF.Empty;
		}

		#endregion


		#region Selection

		/// <summary>
		/// Returns null once disposed. Each read recomputes the menu name on the shared selection
		/// collection. It is cleared first, then set to the zoom control's name when that control
		/// has focus, and otherwise taken from any secondary selection. For example, with the zoom
		/// control unfocused and a secondary selection present, the name comes from that secondary
		/// selection.
		/// </summary>
		public IGraphSelectionCollection Selection
		{
			get
			{
				if(!AlreadyDisposed)
				{
					CheckParameter.ForNull(ZoomHandler, null);

					IGraphSelectionCollection selection = _mainGraphDisplay.Selection;
					CheckParameter.ForNull(selection, null);
					selection.SelectionMenuName = null;		// clear any old setting
					ZoomControl zoomControl = ZoomHandler.ZoomControl;
					if(zoomControl != null)
					{
						if(zoomControl.HasFocus)
						{
							selection.SelectionMenuName = "GraphTabZoomControl";
						}
					}
					if(selection.SelectionMenuName == null && selection.SecondarySelection != null)
					{
						selection.SelectionMenuName = selection.SecondarySelection.MenuName;
					}
					return selection;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the same collection as Selection but leaves its menu name unchanged, and gives
		/// null when there is no display object.
		/// </summary>
		public IGraphSelectionCollection SelectionInternal
		{
			get
			{
				return _mainGraphDisplay != null ? _mainGraphDisplay.Selection : null;
			}
		}

		public IGraphCurveSelection CurveSelection
		{
			get
			{
				return (_mainGraphDisplay != null) ? _mainGraphDisplay.CurveSelection : null;
			}
		}

		#endregion


		#region Cleanup

		internal GraphBaseObjectCollection GraphObjects
		{
			get
			{
				return _graphObjects;
			}
		}

		/// <summary>
		/// A second call returns at once, without reaching base.Dispose. The managed cleanup runs
		/// under _key. AlreadyDisposed is set first, so members that check it stop working while
		/// the helpers are disposed and their references cleared.
		/// </summary>
		protected override void Dispose(bool isDisposing)
		{
			if(AlreadyDisposed)
			{
				return;
			}
			if(isDisposing)
			{
				lock(_key)
				{
	                AlreadyDisposed = true;
					StopRevertTimer();
					DisconnectEvents();
					_axes.Dispose();
					_annotations.Dispose();
					// Each graph object that implements IDisposable is disposed here, and its slot
					// in the list is cleared further down.
					foreach(IGraphBaseObject baseObject in _graphObjects)
					{
						if(baseObject is IDisposable)
						{
							((IDisposable)baseObject).Dispose();
						}
					}
					if(_mainGraphDisplay != null)
					{
						_mainGraphDisplay.Dispose();
					}
					if(_curves != null)
					{
						_curves.Dispose();
					}
					if(_graphRichTextHandler != null)
					{
						_graphRichTextHandler.Dispose();
					}
					if(UpdateInformation != null)
					{
						UpdateInformation.Dispose();
					}
					// From here on references are set to null, so members that check for a null
					// display object or check AlreadyDisposed become no-ops.
					_parentControl = null;
					_legend = null;
					_title = null;
					_informationText = null;
					if(_header != null)
					{
						_header.Dispose();
						_header = null;
					}
					if(_footer != null)
					{
						_footer.Dispose();
						_footer = null;
					}
					_insetGraphs = null;
					_annotations = null;
					_curves = null;
					_curvesSettings = null;
					_cursors = null;
					_drawingObjects = null;
					if(_defaultAnnotation != null)
					{
						_defaultAnnotation.Dispose();
						_defaultAnnotation = null;
					}
					if(_defaultDrawingObject != null)
					{
						_defaultDrawingObject.Dispose();
						_defaultDrawingObject = null;
					}
					_defaultAnalysisLineToPoint = null;
					if(_zoomHandler != null)
					{
						_zoomHandler.Dispose();
						_zoomHandler = null;
					}
					_mainGraphDisplay = null;
					_graphLayout = null;
					if(_backgroundSettings != null)
					{
						_backgroundSettings.Dispose();
						_backgroundSettings = null;
					}
					// Each slot is nulled before the list reference itself is dropped.
					if(_graphObjects != null)
					{
						for(int index = 0; index < _graphObjects.Count; ++index)
						{
							_graphObjects[index] = null;
						}
						_graphObjects = null;
					}
					if(_scrollBars != null)
					{
						_scrollBars.Dispose();
						_scrollBars = null;
					}
					if(_curveSettingsRibbonHandler != null)
					{
						_curveSettingsRibbonHandler.Disconnect();
						_curveSettingsRibbonHandler = null;
					}
				}
			}
			// Runs for both managed and finalizer disposal, but only on the first call.
			base.Dispose(isDisposing);
		}

		#endregion

		/// <summary>
		/// Gives an empty rectangle when there is no display object.
		/// </summary>
		public RectangleF GraphRectangle
		{
			get
			{
				return _mainGraphDisplay != null ? _mainGraphDisplay.GraphRectangle : RectangleF.Empty;
			}
		}

		#region Annotations

		/// <summary>
		/// Ignored once disposed. The annotation is cast to the concrete Annotation type before it
		/// is added.
		/// </summary>
		public void AddAnnotation(IAnnotation annotation)
		{
			if(!AlreadyDisposed)
			{
				CheckParameter.ForNull(_annotations, null);
				_annotations.AddAnnotation(annotation as Annotation);
			}
		}

		/// <summary>
		/// The display object stamps the points while the results are locked. Nothing happens if
		/// the lock cannot be taken.
		/// </summary>
		public void StampSelectedPoints(IGraphCurveSelection graphDataSelection, string command)
		{
			if(_mainGraphDisplay != null)
			{
				IGraphLock GraphLock = null;
				try
				{
					GraphLock = LockResults(GraphSuspendRedraw.Yes);
					if(GraphLock != null)
					{
						_mainGraphDisplay.StampSelectedPoints(graphDataSelection, command);
					}
				}
				finally
				{
					UnlockResults(GraphLock);
				}
			}
		}

		/// <summary>
		/// Finds the lowest start index over all selected point ranges to open the dialog at. For
		/// example, ranges starting at 12, 4 and 9 give 4, and with no ranges it stays -1. Only a
		/// GraphCurveSelection with a non-null range list shows the dialog.
		/// </summary>
		public void StampPointPrompt(IGraphCurveSelection graphDataSelection)
		{
			if(_mainGraphDisplay != null)
			{
				int minIndex = -1;
				GraphCurveSelection graphCurveSelection = graphDataSelection as GraphCurveSelection;
				if(graphCurveSelection != null)
				{
					if(graphCurveSelection.SelectedPointRangesInternal != null)
					{
						foreach(PointSelection pointSelection in graphCurveSelection.SelectedPointRangesInternal)
						{
							CheckParameter.ForNull(pointSelection, null);
							if(minIndex == -1 || pointSelection.Start < minIndex)
							{
								minIndex = pointSelection.Start;
							}
						}
						// The dialog starts from the last-used stamp contents, and
						// OnModalFormShown and OnModalFormClosed bracket it even if it throws. On
						// OK, the chosen contents are kept for next time and the dialog's label is
						// stamped at the first selected point.
						using(PointStampForm pointStampForm = new PointStampForm(graphCurveSelection.Curve, minIndex))
						{
							pointStampForm.PointStampContents = PointStampContents;
							OnModalFormShown();
							try
							{
								if(pointStampForm.ShowDialog(ParentControl) == DialogResult.OK)
								{
									PointStampContents = pointStampForm.PointStampContents;
									_mainGraphDisplay.StampFirstSelectedPoint(graphDataSelection, pointStampForm.GetLabel());
								}
							}
							finally
							{
								OnModalFormClosed();
							}
						}
					}
				}
			}
		}

		public void AnnotateCurve(IGraphCurveSelection graphDataSelection)		// for point selection
		{
		}

		/// <summary>
		/// Only a defined curve gets statistics. The text is built by the curve using the default
		/// annotation's font and is stamped at the first selected point.
		/// </summary>
		public void AddCurveStatistics(IGraphCurveSelection graphDataSelection)		// for curve selection
		{
			if(_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(graphDataSelection, null);
				CheckParameter.ForNull(_mainGraphDisplay, null);

				if(graphDataSelection.Curve.IsDefined)
				{
					string statistics = ((GraphCurve)graphDataSelection.Curve).GetStatistics(graphDataSelection, _defaultAnnotation.Font);
					_mainGraphDisplay.StampFirstSelectedPoint(graphDataSelection, statistics);
				}
			}
		}


		/// <summary>
		/// While loading from serialization, positioning and redrawing are skipped. Otherwise the
		/// annotation is placed wholly inside the graph rectangle using a temporary Graphics and
		/// redrawn. It is always subscribed for settings changes. A content change is not raised
		/// while it is still the object being created.
		/// </summary>
		public void OnAnnotationAdded(IAnnotation annotation)
		{
			if(_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(ParentControl, null);
				Annotation annotation1 = annotation as Annotation;
				if(annotation1 != null)
				{
					if(!_loadingFromSerialization)
					{
						// Position on the graph if we can
						using(Graphics graphics = ParentControl.CreateGraphics())
						{
							annotation1.Position(graphics, ParentControl.GraphRectangle, _mainGraphDisplay, LimitWithinFlags.AllInside, new GraphObjectsEnabled(), false);
						}
						annotation1.Redraw(ForceUpdate.Yes);
					}
					annotation1.SettingsChanged += ObjectSettingsChanged;
					if(!(annotation == _objectBeingCreated))		// don't record if we are still dragging the annotation
					{
						OnGraphContentsChanged();
					}
				}
			}
		}

		/// <summary>
		/// Ignored once disposed, and skipped if the results lock cannot be taken. The content
		/// change is raised only after the removal.
		/// </summary>
		public void DeleteAllAnnotations()
		{
			if(!AlreadyDisposed)
			{
				IGraphLock GraphLock = null;
				try
				{
					GraphLock = LockResults(GraphSuspendRedraw.Yes);
					if(GraphLock != null)
					{
						CheckParameter.ForNull(_annotations, null);
						_annotations.RemoveAll();
						OnGraphContentsChanged();
					}
				}
				finally
				{
					UnlockResults(GraphLock);
				}
			}
		}

		/// <summary>
		/// Both the given annotation and the default annotation must be set. The given one is
		/// passed to the default's CopyDefaults.
		/// </summary>
		public void SetDefaultAnnotation(Annotation annotation)
		{
			CheckParameter.ForNull(annotation, null);
			CheckParameter.ForNull(_defaultAnnotation, null);
			_defaultAnnotation.CopyDefaults(annotation);
		}

		/// <summary>
		/// Numbers annotations separately per coordinate system, counting those before the match
		/// that share its system. For example, with list [axis A, point P, axis B], naming B counts
		/// A and then B, giving index 1, so the name uses number 2. Axis annotations use the
		/// annotation name format and all others the point stamp format.
		/// </summary>
		internal string GetObjectName(Annotation annotation)
		{
			if(!AlreadyDisposed)
			{
				CheckParameter.ForNull(annotation, null);
				CheckParameter.ForNull(_annotations, null);

				int index = -1;
				for(int idx = 0; idx < _annotations.Count; ++idx)
				{
					Annotation currentAnnotation = _annotations[idx];
					if(annotation == currentAnnotation)
					{
						index++;
						break;	// exit, we've got a match
					}
					else if(annotation.CoordinateSystem == currentAnnotation.CoordinateSystem)
					{
						index++;	// increment positively, but only if dealing with the same coordinate system
					}
				}
				// The index stays -1 when no annotation is the same one or shares its coordinate
				// system, and then the empty string is returned.
				if(index >= 0)
				{
					string format = (annotation.CoordinateSystem == AnnotationCoordinateSystem.Axis) ?
						Properties.Resources.Annotation_Name
						:Properties.Resources.PointStamp_Name;
					return string.Format(format, index+1);
				}
			}
			return string.Empty;
		}

		#endregion


		#region Shading

		/// <summary>
		/// Ignored once disposed. Point stamps are recreated for each results matrix in the curves
		/// collection before the shading objects are handed back to the display object.
		/// </summary>
		public void ReinstatePointStampsAndShading(bool makeShadingVisible = false)
		{
			if(!AlreadyDisposed)
			{
				CheckParameter.ForNull(_annotations, null);
				// We must recreate the point stamps
				foreach(IGraphResultsMatrix resultsMatrix in _curves)
				{
					_annotations.ReinstatePointStamps(resultsMatrix, false);
				}
				// Recreate the shading
				_mainGraphDisplay.ReinstateShading(_shadingObjects, makeShadingVisible);
			}
		}

		#endregion


		#region Curves

		/// <summary>
		/// Computed fresh from the curve settings, with false as the last argument. The cached form
		/// below goes through the display object instead.
		/// </summary>
		public GraphCurveDisplaySettings GetCurveDisplaySettings(IAxis yAxis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix)
		{
			CheckParameter.ForNull(_curvesSettings, null);
			return _curvesSettings.GetCurveDisplaySettings(yAxis, yVariableIndex, graphResultsMatrix, false);
		}

		/// <summary>
		/// The display object must exist, or the parameter check fails.
		/// </summary>
		public GraphCurveDisplaySettings GetCachedCurveDisplaySettings(IAxis xAxis, IAxis yAxis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix, LegendImageContents imageContents)
		{
			CheckParameter.ForNull(_mainGraphDisplay, null);
			return _mainGraphDisplay.GetCachedCurveDisplaySettings(xAxis, yAxis, yVariableIndex, graphResultsMatrix, imageContents);
		}

		/// <summary>
		/// Gives false when there is no display object.
		/// </summary>
		public bool IsPointVisible(GraphCurve curve, int pointIndex)
		{
			return (_mainGraphDisplay != null) ? _mainGraphDisplay.IsPointVisible(curve, pointIndex) : false;
		}

		#endregion


		#region Events

		/// <summary>
		/// The action is recorded before the y-axis layout is updated.
		/// </summary>
		private void GraphLayoutYAxesLayoutChanged(object sender, GraphCommandEventArgs e)
		{
			OnActionOccurred(e);
			UpdateYAxesLayout();
		}

		/// <summary>
		/// Does nothing until y-axes exist. _addCommandToUndo is turned off for the update and its
		/// previous value is restored in finally, even if the update throws.
		/// </summary>
		private void UpdateYAxesLayout()
		{
			if(_axes.YAxes != null)		// only if there are yaxes yet
			{
				bool addCommandToUndoOld = _addCommandToUndo;
				_addCommandToUndo = false;
				try
				{
					_axes.UpdateYAxesLayout();
				}
				finally
				{
					_addCommandToUndo = addCommandToUndoOld;
				}
			}
		}

		/// <summary>
		/// The action is recorded, then the presentation settings change is raised with no specific
		/// axis, then the axes apply the common settings.
		/// </summary>
		private void AxesCommonSettingsChanged(object sender, LocalAxisEventArgs e)
		{
			OnActionOccurred(e);
			OnAxisSettingsChanged(null, GraphPartsToStore.Presentation);
			_axes.AxesCommonSettingsChanged(e);
			OnPropertiesChanged();		// the axes have changed anyway, and may not be saved
		}

		/// <summary>
		/// Layout changes only invalidate the graph, without forcing an update.
		/// </summary>
		private void GraphLayoutChanged(object sender, GraphCommandEventArgs e)
		{
			Invalidate(ForceUpdate.No);
		}

		#endregion
	}
}
