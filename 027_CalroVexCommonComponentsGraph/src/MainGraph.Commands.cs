/*
 * Commands that the graph runs for its host: editing axis scaling in a modal dialog, zoom and
 * panning, the highlight and selection rectangles, shifting an axis's manual range, adding and
 * removing drawing objects, resetting settings to defaults, and applying queued delayed updates.
 * The shared list `_graphObjects` is guarded either by `lock (_key)` or by a results lock taken
 * with `LockResults` and always released in a `finally` with `UnlockResults`. Many methods skip
 * their work when `_mainGraphDisplay` is null, which is the state of a partly initialized graph.
 * When an object is added or removed, the model list changes first, then the display list, and the
 * redraw comes last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Text;

namespace CalroVex.CommonComponents.Graph
{
	#region MainGraph Class

	public partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
	{
		#region Commands

		public void ShowScalingForm()
		{
			// A selection is required because the dialog's initializer reads `Selection` to
			// preload the scaling of a selected axis.
			CheckParameter.ForNull(Selection);
			using (var frmDlg = DialogWrapper.CreateFromForm(new ScalingEditForm()))
			{
				try
				{
				// `ShowDialog` takes three delegates: one initializes the form, one reads the
				// chosen axis and its scaling properties from the closed dialog into the
				// deconstructed tuple, and one supplies the default result from the modal dialog
				// sentinel's provider.
				var (res, (getAxis, getAxisScalingProperties)) = frmDlg.ShowDialog(
					ParentControl,
					(frm) =>
					{
						frm.MainGraph = this;
						// Only when the first selected object is an axis does the form start with
						// that axis's scaling; otherwise it keeps its own initial values.
						if (Selection.AnySelected)
							if (Selection[0] is AxisDefinition axis)
								frm.ScalingProperties = axis.ScalingProperties;
						// Subscribing to `Apply` lets the user push scaling to the graph while the
						// dialog stays open, through `ScalingDialogApply`.
						frm.Apply += ScalingDialogApply;
						OnModalFormShown();
					},
					(res, dlg) => (dlg.GetAxis, dlg.GetAxisScalingProperties()),
					() => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Common.Graph.ICommon_Graph_ModalDialogDefaultResultProvider>().CommonComponents_Graph_MainGraph_ShowScalingFormResults());
				// On OK the final values are copied once more, so the graph reflects the dialog's
				// state when it closed even if Apply was never pressed.
				if (res == System.Windows.Forms.DialogResult.OK)
				{
					ScalingEditForm.CopyScalingPropertiesToMainGraph(this, getAxis, getAxisScalingProperties.Span);
				}
			}
				finally{
					// Runs even when the dialog throws, so every `OnModalFormShown` raised in the
					// initializer is matched by a closed notification.
					OnModalFormClosed();
				}
			}
		}

		private void ScalingDialogApply(object sender, EventArgs e)
		{
			// The handler only responds to a `ScalingEditForm` sender and writes to the graph held
			// by that form, not necessarily to `this`.
			ScalingEditForm frm = sender as ScalingEditForm;

			if (frm != null)
			{
				ScalingEditForm.CopyScalingPropertiesToMainGraph(frm.MainGraph, frm.GetAxis, frm.GetAxisScalingProperties().Span);
			}
		}

		#region Zoom commands
		/// <summary>
		/// With `show` true the zoom handler shows its control, passing through whether all axes
		/// are covered and the open state; with `show` false the control is removed.
		/// </summary>
		internal void ShowZoomControl(bool show, bool allAxes, bool isOpen)
		{
			CheckParameter.ForNull(ZoomHandler);

			if (show == true)
			{
				ZoomHandler.ShowZoomControl(allAxes, isOpen);
			}
			else
			{
				ZoomHandler.RemoveZoomControl();
			}
		}


		// When we pan the contents of the graph, we need to update the zoom rectangle
		// so that it still fairly well shows the region being displayed
		// on the graph control.
		internal void UpdateZoomFormIfVisible()
		{
			CheckParameter.ForNull(ZoomHandler);

			ZoomHandler.UpdateZoomRectangleIfVisible();
		}

		#endregion

		// Set all axes, or a single axis, to full scale
		internal void SetAllAxesFullScale()
		{
			_axes.SetAllAxesFullScale();
		}

		internal void SetAxisFullScale(AxisDefinition axis)
		{
			_axes.SetAxisFullScale(axis);
		}

		#region Highlight rectangle
		/// <summary>
		///  Add the highlight rectangle to the main graph.
		/// </summary>
		public void AddHighlightRectangle()
		{
			// Only add highlight rectangle of the graph has been completely initialized. (test cases use partially init. graph)
			if (_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(_graphObjects);
				if (FindHighlightRectangle() == null)
				{
					// `FindHighlightRectangle` only matches the concrete `HighlightRectangle`,
					// while this removal clears every `IHighlightRectangle`, so other
					// implementations are dropped before the new one is added.
					RemoveHighlightRectangle();
					HighlightRectangle highlightRectangle = new HighlightRectangle(this);

					// Only the list insertion runs under `_key`; the display registration below
					// runs after the lock is released.
					lock (_key)
					{
						_graphObjects.Add(highlightRectangle);
					}

					_mainGraphDisplay.AddDisplayObject(highlightRectangle);
				}
			}
		}
		/// <summary>
		///  Remove highlight rectangles from the graph.
		/// </summary>
		public void RemoveHighlightRectangle()
		{
			CheckParameter.ForNull(_graphObjects);

			lock (_key)
			{
				// The loop runs backwards so that `RemoveAt` does not shift the indices still to
				// be visited.
				for (var i = _graphObjects.Count - 1; i >= 0; i--)
				{
					if (_graphObjects[i] is IHighlightRectangle)
					{
						IGraphBaseObject highlightObject = _graphObjects[i];
						// The display removal runs only when the display exists, but the object is
						// still taken out of `_graphObjects` and redrawn so that the area it
						// covered is repainted.
						_mainGraphDisplay?.RemoveDisplayObject(_graphObjects[i] as GraphBaseObject);
						_graphObjects.RemoveAt(i);
						highlightObject.Redraw(ForceUpdate.Yes, RequireRegenerateBitmap.Foreground);
					}
				}
			}
		}

		/// <summary>
		/// Set highlight rectangle to the size specified.
		/// </summary>
		/// <param name="xAxis">X axis of the rectangle</param>
		/// <param name="xMin"></param>
		/// <param name="xMax"></param>
		/// <param name="yAxis">Y axis of the rectangle</param>
		/// <param name="yMin"></param>
		/// <param name="yMax"></param>
		public void SetHighlightRectangle(IAxis xAxis, double xMin, double xMax, IAxis yAxis, double yMin, double yMax)
		{
			// Only add highlight rectangle of the graph has been completely initialized. (test cases use partially init. graph)
			if (_mainGraphDisplay != null)
			{
				// An existing rectangle is reused and only invalidated; when there is none, one is
				// added and looked up again, and it can still be null if adding did nothing.
				HighlightRectangle hlr = FindHighlightRectangle();
				if (hlr == null)
				{
					// No highlight rectangle found, add one
					AddHighlightRectangle();
					hlr = FindHighlightRectangle();
				}
				else
				{
					// Invalidate the object; eventually, we'll set the position
					hlr.Invalidate(ForceUpdate.No, RequireRegenerateBitmap.Foreground);
				}

				if (hlr != null)
				{
					// Scales are calculated first so that the `ScaleCalculated` checks below can
					// read the current calculated ranges.
					CalculateScalesIfRequired();

					hlr.XAxis = xAxis;
					CheckParameter.ForNull(xAxis);
					// An `xMin` at or above 1e+35 on an axis with a calculated scale makes the
					// rectangle span that axis's whole calculated range, and `xMax` is then
					// ignored. For example, `xMin` = 1e+36 on an axis calculated as 0..100 gives X
					// from 0 to 100.
					if (xMin >= 1e+35 && xAxis.Scaling.ScaleCalculated)
					{
						hlr.SetXMin(xAxis.Scaling.CalculatedScaling.Min);
						hlr.SetXMax(xAxis.Scaling.CalculatedScaling.Max);
					}
					else
					{
						hlr.SetXMin(xMin);
						hlr.SetXMax(xMax);
					}

					hlr.YAxis = yAxis;
					CheckParameter.ForNull(yAxis);
					// The Y limits follow the same rule as X, using `yMin` as the trigger.
					if (yMin >= 1e+35 && yAxis.Scaling.ScaleCalculated)
					{
						hlr.SetYMin(yAxis.Scaling.CalculatedScaling.Min);
						hlr.SetYMax(yAxis.Scaling.CalculatedScaling.Max);
					}
					else
					{
						hlr.SetYMin(yMin);
						hlr.SetYMax(yMax);
					}

					// Set the position in the display area.
					CheckParameter.ForNull(ParentControl);
					// The graphics context is created from the parent control only to position the
					// rectangle in data-to-pixel terms, and it is disposed right afterwards.
					using (var gr = ParentControl.CreateGraphics())
					{
						hlr.Position(gr, ParentControl.GraphRectangle, _mainGraphDisplay, LimitWithinFlags.No, new GraphObjectsEnabled(), false);
					}

					hlr.Redraw(ForceUpdate.Yes, RequireRegenerateBitmap.Foreground);
				}
			}
		}

		/// <summary>
		/// Gets the current highlight rectangle.
		/// </summary>
		/// <returns>
		/// 	<para>
		/// 	The highlight rectangle if one is present; otherwise <c>null</c>.
		/// 	</para>
		/// </returns>
		public IHighlightRectangle GetHighlightRectangle()
		{
			return FindHighlightRectangle();
		}
		#endregion

		/// <summary>
		/// Returns the first `HighlightRectangle` in list order, or null; the scan runs under
		/// `_key` so it does not race with adds and removals.
		/// </summary>
		private HighlightRectangle FindHighlightRectangle()
		{
			CheckParameter.ForNull(_graphObjects);

			lock (_key)
			{
				for (var i = 0; i < _graphObjects.Count; i++)
				{
					if (_graphObjects[i] is HighlightRectangle hlr)
					{
						return hlr;
					}
				}

				return null;
			}
		}
		#region Selection Rectangle

		internal void AddSelectionRectangle(System.Drawing.RectangleF rect)
		{
			// Only add selection rectangle if the graph has been completely initialized. (test cases use partially init. graph)
			if (_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(_graphObjects);
				IGraphLock graphLock = null;
				try
				{
					// A null lock means the results could not be locked, and nothing is added;
					// `UnlockResults` in the `finally` is reached either way, also with null.
					graphLock = LockResults(GraphSuspendRedraw.Yes);
					if (graphLock != null)
					{
						SelectionRectangle selectRect = new SelectionRectangle(this, rect);
						_graphObjects.Add(selectRect);
						_mainGraphDisplay.AddDisplayObject(selectRect);

						// The new rectangle becomes the only selected display object, which is
						// what `SelectionRectangleDisplayed` checks.
						_mainGraphDisplay.SelectObject(selectRect, null, ObjectSelectionType.Clear);

						selectRect.Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.No);
					}
				}
				finally
				{
					UnlockResults(graphLock);
				}
			}
		}



		internal void RemoveSelectionRectangle()
		{
			// Only remove selection rectangle if the graph has been completely initialized. (test cases use partially init. graph)
			if (_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(_graphObjects);
				CheckParameter.ForNull(Selection);
				IGraphLock graphLock = null;
				try
				{
					graphLock = LockResults(GraphSuspendRedraw.Yes);
					if (graphLock != null)
					{
						// Remove current selection rectangle (should only be one)
						for (var i = _graphObjects.Count - 1; i >= 0; i--)
						{
							if (_graphObjects[i] is ISelectionRectangle)
							{
								IGraphBaseObject removeObject = _graphObjects[i];
								_mainGraphDisplay.RemoveDisplayObject(_graphObjects[i] as GraphBaseObject);
								_graphObjects.RemoveAt(i);
								removeObject.Redraw(ForceUpdate.Yes, RequireRegenerateBitmap.No);
								break;
							}
						}

						// The selected objects are cleared only when the display's first selected
						// object is still a selection rectangle.
						if (SelectionRectangleDisplayed == true)
						{
							Selection.ClearSelectedObjects(true, true);
						}
						UpdateWindow();
					}
				}
				finally
				{
					UnlockResults(graphLock);
				}
			}
		}

		/// <summary>
		/// Returns the last `SelectionRectangle` in `_graphObjects`, or null when there is none or
		/// the results lock could not be taken.
		/// </summary>
		internal SelectionRectangle FindSelectionRectangle()
		{
			CheckParameter.ForNull(_graphObjects);

			SelectionRectangle selectRect = null;

			IGraphLock graphLock = null;
			try
			{
				graphLock = LockResults(GraphSuspendRedraw.Yes);
				if (graphLock != null)
				{
					// Find current selection rectangle (should only be one)
					for (var i = _graphObjects.Count - 1; i >= 0; i--)
					{
						if (_graphObjects[i] is SelectionRectangle)
						{
							selectRect = _graphObjects[i] as SelectionRectangle;
							break;
						}
					}
				}
			}
			finally
			{
				UnlockResults(graphLock);
			}

			return selectRect;
		}

		/// <summary>
		/// Turns the selection rectangle into a selection. Every visible object whose display
		/// location intersects the rectangle's bounds is appended to the selection, then the
		/// rectangle is removed. With no rectangle, nothing changes.
		/// </summary>
		private void SelectObjects()
		{
			CheckParameter.ForNull(Selection);
			CheckParameter.ForNull(_graphObjects);
			IGraphLock graphLock = null;
			try
			{
				graphLock = LockResults(GraphSuspendRedraw.Yes);
				if (graphLock != null)
				{
					lock (_key)
					{
						SelectionRectangle selectRect = FindSelectionRectangle();

						if (selectRect != null)
						{
							// The old selection is cleared before matching starts, so the result
							// contains only the objects hit by this rectangle.
							Selection.ClearSelectedObjects(true, false);

							foreach (IGraphBaseObject graphObject in _graphObjects)
							{
								if (graphObject.Visible == true)
								{
									// The rectangle always intersects itself, so it is skipped
									// here to keep it out of the selection.
									if (!ReferenceEquals(graphObject, selectRect))
									{
										if (graphObject is GraphBaseObject graphBaseObject)
										{
											if (selectRect.Bounds.IntersectsWith(graphBaseObject.DisplayObject.Location))
											{
												Selection.AddObjectToSelection(graphObject, ObjectSelectionType.Append);
												graphObject.Redraw(ForceUpdate.No);
											}
										}
									}
								}
							}

							RemoveSelectionRectangle();
							UpdateWindow();
						}
					}
				}
			}
			finally
			{
				UnlockResults(graphLock);
			}
		}

		/// <summary>
		/// Replaces any selection rectangle and the current selection with every visible object
		/// that allows multi-select, then refreshes the window.
		/// </summary>
		private void SelectAllObjects()
		{
			CheckParameter.ForNull(Selection);
			CheckParameter.ForNull(_graphObjects);
			IGraphLock graphLock = null;
			try
			{
				graphLock = LockResults(GraphSuspendRedraw.Yes);
				if (graphLock != null)
				{
					lock (_key)
					{
						RemoveSelectionRectangle();
						Selection.ClearSelectedObjects(true, false);

						foreach (IGraphBaseObject graphObject in _graphObjects)
						{
							if (graphObject.Visible == true && graphObject.CanMultiSelect == true)
							{
								Selection.AddObjectToSelection(graphObject, ObjectSelectionType.Append);
								graphObject.Redraw(ForceUpdate.No);
							}
						}

						UpdateWindow();
					}
				}
			}
			finally
			{
				UnlockResults(graphLock);
			}
		}

		/// <summary>
		/// True only when the display exists and its first selected object is a selection
		/// rectangle; any other first object, or an empty selection, gives false.
		/// </summary>
		internal bool SelectionRectangleDisplayed
		{
			get
			{
				return _mainGraphDisplay != null && _mainGraphDisplay.Selection != null && _mainGraphDisplay.Selection.Count > 0 && _mainGraphDisplay.Selection[0] as ISelectionRectangle != null;
			}
		}

		/// <summary>
		/// Uses the same visibility and intersection test as `SelectObjects` but stops at the first
		/// hit, so it reports whether a selection would be non-empty without changing anything.
		/// </summary>
		private bool AnyObjectsInSelectionRectangle()
		{
			CheckParameter.ForNull(_graphObjects);
			var rslt = false;

			IGraphLock graphLock = null;
			try
			{
				graphLock = LockResults(GraphSuspendRedraw.Yes);
				if (graphLock != null)
				{
					SelectionRectangle selectRect = FindSelectionRectangle();

					if (selectRect != null)
					{
						for (var i = 0; i < _graphObjects.Count; i++)
						{
							if (_graphObjects[i] is GraphBaseObject graphObject)
							{
								if (graphObject.Visible == true)
								{
									if (!ReferenceEquals(graphObject, selectRect))
									{
										if (selectRect.Bounds.IntersectsWith(graphObject.DisplayObject.Location))
										{
											rslt = true;
											break;
										}
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				UnlockResults(graphLock);
			}
			return rslt;
		}
		#endregion

		#region Manual range

		/// <summary>
		/// Only an `AxisDefinition` can shift its manual range; it returns the offset applied,
		/// which is used to move cached positions instead of recomputing them. Other axes only
		/// trigger the invalidation.
		/// </summary>
		internal void OffsetManualRange(IAxis axis, DoubleRange newRange)
		{
			CheckParameter.ForNull(axis);
			if (axis is AxisDefinition ad)
			{
				var offset = ad.OffsetManualRange(newRange);
				OffsetDisplayObjects(axis, offset);
			}
			Invalidate(ForceUpdate.No);
		}

		internal void OffsetManualRange(IAxis axis, double displayValueOffset)
		{
			CheckParameter.ForNull(axis);
			if (axis is AxisDefinition ad)
			{
				var offset = ad.OffsetManualRange(displayValueOffset);
				OffsetDisplayObjects(axis, offset);
			}
			Invalidate(ForceUpdate.No);
		}

		/// <summary>
		/// Cached curve positions and display objects are moved by the negated offset, so content
		/// shifts opposite to the range. For example, a range moved up by 5 moves the drawn content
		/// by -5.
		/// </summary>
		private void OffsetDisplayObjects(IAxis axis, double offset)
		{
			if (_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(axis);
				CheckParameter.ForNull(_curves);

				_curves.OffsetCachedPositions(axis, -offset);

				_mainGraphDisplay.OffsetDisplay(axis, -offset);
			}
		}

		#endregion

		#region Panning

		/// <summary>
		/// Pans every axis, then refreshes the zoom rectangle so it follows the visible area, then
		/// invalidates the graph.
		/// </summary>
		public void Pan(SizingAction direction, int speed)
		{
			_axes.Pan(direction, speed);
			UpdateZoomFormIfVisible();
			Invalidate(ForceUpdate.No);
		}

		/// <summary>
		/// The single-axis pan moves cached positions by the returned offset but neither
		/// invalidates the graph nor updates the zoom rectangle; those steps are left to the
		/// caller.
		/// </summary>
		internal void Pan(AxisDefinition axis, SizingAction direction, int speed)
		{
			CheckParameter.ForNull(axis);
			var offset = axis.Pan(direction, speed);
			OffsetDisplayObjects(axis, offset);
		}

		#endregion

		#region Menu Commands

		public bool CommandAllowed(string command)
		{
			CheckParameter.ForNull(ParentControl);

			// The permission check is delegated wholly to the parent control, which must be set.
			return ParentControl.CommandAllowed(command);
		}

		/// <summary>
		/// Add a drawing object to the main graph.
		/// </summary>
		/// <param name="drawingObject"></param>
		public void AddDrawingObject(DrawingObject drawingObject)
		{
			CheckParameter.ForNull(drawingObject);
			CheckParameter.ForNull(DrawingObjects);

			// Only adds to the collection; wiring into the graph is done by `DrawingObjectsAdded`,
			// which handles the collection's event.
			DrawingObjects.Add(drawingObject);
		}

		/// <summary>
		/// Remove a drawing object from the main graph
		/// </summary>
		/// <param name="drawingObject"></param>
		public void RemoveDrawingObject(DrawingObject drawingObject)
		{
			CheckParameter.ForNull(drawingObject);
			CheckParameter.ForNull(DrawingObjects);

			DrawingObjects.Remove(drawingObject);
		}

		private void DrawingObjectsAdded(object sender, EventArgs e)
		{
			CheckParameter.ForNull(DrawingObjects);

			IGraphLock graphLock = null;
			try
			{
				graphLock = LockResults(GraphSuspendRedraw.Yes);
				if (graphLock != null)
				{
					if (sender is GraphBaseObject graphObject)
					{
						// Copies the drawing objects into `_graphObjects`, then selects the new
						// object and subscribes to its settings changes.
						_drawingObjects.AddTo(_graphObjects);

						SelectObject(graphObject);
						graphObject.SettingsChanged += new EventHandler<ObjectSettingsEventArgs>(ObjectSettingsChanged);
						Invalidate(ForceUpdate.No);
					}
				}
			}
			finally
			{
				UnlockResults(graphLock);
			}
			// The change notifications are raised after the results lock has been released.
			OnAvailableObjectsChanged();
			OnGraphContentsChanged();
		}

		private void DrawingObjectsRemoved(object sender, EventArgs e)
		{
			if (_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(_graphObjects);
				CheckParameter.ForNull(Selection);
				IGraphLock graphLock = null;
				try
				{
					graphLock = LockResults(GraphSuspendRedraw.Yes);
					if (graphLock != null)
					{
						DrawingObject deletedDrawingObject = sender as DrawingObject;
						CheckParameter.ForNull(deletedDrawingObject);
						if (deletedDrawingObject != null)
						{
							// Remove from the graph objects list
							_graphObjects.Remove(deletedDrawingObject);
							// A newly built delegate with the same target and method matches the
							// one subscribed in `DrawingObjectsAdded`, so this unsubscribes it.
							deletedDrawingObject.SettingsChanged -= new EventHandler<ObjectSettingsEventArgs>(ObjectSettingsChanged);

							// Remove the displayobject from the displayobject list
							_mainGraphDisplay.RemoveDisplayObject(deletedDrawingObject);

							// Remove from Display selection list
							Selection.RemoveObjectFromSelection(deletedDrawingObject);
						}
					}
				}
				finally
				{
					UnlockResults(graphLock);
				}
				OnAvailableObjectsChanged();
				OnGraphContentsChanged();
			}
		}
		#endregion

		#region GetObjectName
		/// <summary>
		/// Returns the object name for drawing objects so arrows are named Arrow1, Arrow 2, ...
		/// Names are calculated by counting drawing objects of the same type (but no checks are made to see if other
		/// drawing objects have been deleted prior, so the names are not persistent over deletions.
		/// </summary>
		/// <param name="drawingObject">Drawing object to get name for</param>
		/// <returns>Name of the object</returns>
		internal string GetObjectName(DrawingObject drawingObject)	/*nls methodname*/
		{
			CheckParameter.ForNull(_drawingObjects);

			// Get index counting both all drawing objects and drawing objects of current type.
			var allObjectIndex = -1;
			var sameTypeObjectIndex = 0;

			// The loop counts the objects of the same drawing type that come before the given one.
			// For example, in [Arrow, Line, Arrow] the second Arrow gets 1. An object not in the
			// list gets the total count of its type, so both branches pass the same count.
			for (var i = 0; i < _drawingObjects.Count; i++)
			{
				DrawingObject tmpObject = _drawingObjects[i];

				if (ReferenceEquals(drawingObject, tmpObject))
				{
					allObjectIndex = sameTypeObjectIndex;
					break;
				}

				if (drawingObject.DrawingType == tmpObject.DrawingType)
				{
					sameTypeObjectIndex++;
				}
			}

			if (allObjectIndex >= 0)
			{
				return drawingObject.GetObjectName(allObjectIndex);
			}
			else
			{
				return drawingObject.GetObjectName(sameTypeObjectIndex);
			}
		}
		#endregion

		#region Curves
		public void UpdateCurves()
		{
			if (_mainGraphDisplay != null)
			{
				// Without a display there are no curves to refresh, so nothing happens.
				_mainGraphDisplay.UpdateCurves();
			}
		}
		#endregion

		#region Find Curves

		#region Find actual curve

		public GraphCurve FindActualCurve(GraphResultsMatrix graphResultsMatrix, CurveAxis xCurve, CurveAxis yCurve)
		{
			// Each overload returns `GraphCurve.Undefined` instead of null when the display is
			// missing.
			return _mainGraphDisplay != null ? _mainGraphDisplay.FindActualCurve(graphResultsMatrix, xCurve, yCurve) : GraphCurve.Undefined;
		}

		public GraphCurve FindActualCurve(GraphResultsMatrix graphResultsMatrix, IAxis xAxis, IAxis yAxis, int yVariableIndex)
		{
			return _mainGraphDisplay != null ? _mainGraphDisplay.FindActualCurve(graphResultsMatrix, xAxis, yAxis, yVariableIndex) : GraphCurve.Undefined;
		}

		public GraphCurve FindActualCurve(GraphCurveDefinition curveDefinition)
		{
			return _mainGraphDisplay != null ? _mainGraphDisplay.FindActualCurve(curveDefinition) : GraphCurve.Undefined;
		}
		#endregion

		#endregion

		#region Reset to default

		[SuppressMessage("Major Code Smell", "S2325:Methods and properties that don't access instance data should be static", Justification = "Override")]
		public override void ResetToDefaults()
		{
			if (AlreadyDisposed == false)
			{
				CheckParameter.ForNull(_graphLayout);
				CheckParameter.ForNull(_backgroundSettings);
				CheckParameter.ForNull(_curvesSettings);
				CheckParameter.ForNull(_defaultAnnotation);
				CheckParameter.ForNull(_defaultDrawingObject);

				CheckParameter.ForNull(Header);
				CheckParameter.ForNull(Title);
				CheckParameter.ForNull(Legend);

				// These flags make `OnSettingsChanged` ignore the many changes made by the resets,
				// so observers are notified once at the end.
				IgnoreSettingsChanged = true;
				ResettingToDefaults = true;
				_curvesSettings.IgnoreSettingsChanged = true;

				IGraphLock graphLock = null;
				try
				{
					graphLock = LockResults(GraphSuspendRedraw.Yes);
					if (graphLock != null)
					{
						// Axis
						_axes.ResetToDefaults();

						// Graph settings
						_graphLayout.ResetToDefaults();

						// Background settings
						_backgroundSettings.ResetToDefaults();

						// Curve settings
						_curvesSettings.ResetSymbolSettings();

						// Annotation and DrawingObject defaults
						_defaultAnnotation.ResetToDefaults();
						_defaultDrawingObject.ResetToDefaults();

						// Curves
						_curvesSettings.ResetToDefaults();	// Default and current settings must be the same

						// Reset all non-axis dependent objects to default
						foreach (IGraphBaseObject graphObject in _graphObjects)
						{
							if (graphObject is GraphBaseObject gBO)
							{
								// Curves reset through CurvesSettings 
								if ((gBO is Annotation || gBO is DrawingObject) == false)
								{
									gBO.ResetToDefaults();
								}
							}
						}

						// Each element's visibility is taken from its flag in
						// `InformationOnScreenDefault`. For example, a default with Header and
						// Legend set but not Title shows Header and Legend and hides Title.
						Header.Visible = ((InformationOnScreenDefault & CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Header) != 0) ? true : false;
						Title.Visible = ((InformationOnScreenDefault & CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Title) != 0) ? true : false;
						Legend.Visible = ((InformationOnScreenDefault & CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Legend) != 0) ? true : false;
					}
				}
				finally
				{
					UnlockResults(graphLock);
					// The flags are cleared in the `finally`, so a failing reset does not leave
					// the graph ignoring later settings changes.
					IgnoreSettingsChanged = false;
					ResettingToDefaults = false;
					_curvesSettings.IgnoreSettingsChanged = false;
				}
				// Repositioning and notifications run after the lock is released and the flags are
				// cleared, so they take effect.
				ForceReposition();
				OnPropertiesChanged();

				OnAxisSettingsChanged(null, GraphPartsToStore.Presentation);
				_curvesSettings.OnSettingsChanged(RepositionObjects.Yes, ForceUpdate.No);
			}
		}

		public void ResetCurrentObjectToDefaults()
		{
			CheckParameter.ForNull(Selection);
			if (Selection.AnySelected == true)
			{
				if (Selection[0] is IGraphObjectDefaults gObjectDefault)
				{
					// Annotations and drawing objects copy the graph's default templates instead
					// of system defaults; setting the variable to null skips the general reset
					// below.
					if (gObjectDefault is Annotation annotation)
					{
						// Get default values from default object instead of from the system defaults
						annotation.CopyDefaults(_defaultAnnotation);
						gObjectDefault = null;
					}
					if (gObjectDefault is DrawingObject drawingObject)
					{
						drawingObject.CopyDefaults(_defaultDrawingObject);
						gObjectDefault = null;
					}
					if (gObjectDefault != null)
					{
						gObjectDefault.ResetToDefaults();
					}
				}
				// Repositioning and notification happen whenever something is selected, even if
				// that object has no defaults.
				ForceReposition();
				OnPropertiesChanged();
			}
		}

		internal void ResetOverallGraphSettings()
		{
			CheckParameter.ForNull(_backgroundSettings);
			CheckParameter.ForNull(_curvesSettings);
			CheckParameter.ForNull(_graphLayout);

			// Save current set
			GraphObjectResetEventArgs eventArgs = new GraphObjectResetEventArgs(this);
			// The before-event captures the current settings in `eventArgs` under the given action
			// and command name; the matching after-event takes the same arguments.
			OnBeforeResetToDefaults(eventArgs, GraphAction.TextSettingsChanged, "OverallGraph_Reset");			// nls Command.OverallGraph_Reset

			// reset settings
			_backgroundSettings.ResetToDefaults();
			GraphLayout.ResetToDefaults();
			_curvesSettings.ResetSymbolSettings();

			OnAfterResetToDefaults(eventArgs);
		}

		protected override void ClearAddCommandToUndo()
		{
			// The undo flag is saved and turned off; `CompleteResetToDefaults` restores it, so the
			// two must run in that order.
			PreviousAddCommandToUndo = AddCommandToUndo;
			AddCommandToUndo = false;
		}

		protected override void CompleteResetToDefaults()
		{
			ForceReposition();
			OnPropertiesChanged();
			AddCommandToUndo = PreviousAddCommandToUndo;
		}
		#endregion

		#endregion

		#region Helper functions

		protected override void OnSettingsChanged(ObjectSettingsEventArgs e)
		{
			// While `IgnoreSettingsChanged` is set, neither the base notification nor the ancestor
			// signal is raised.
			if (IgnoreSettingsChanged == false)
			{
				base.OnSettingsChanged(e);

				// Signal ancestors that maingraph settings have changed
				OnActionOccurred(e);
			}
		}

		public void OnDelayedUpdate()
		{
			List<AxisVariableDefinition> variableChanges;

			// Changes on background thread operations, must lock to proper synchronous triggered 
			// operations
			lock (_key)
			{
				// The pending list is taken and cleared under `_key`, so changes queued from other
				// threads during the apply go into a new list.
				variableChanges = DeferredAxisVariableChanges;
				DeferredAxisVariableChanges = null;
			}

			// NOTE:		
			// There is no mechanism whereby the caller can determine whether the result 
			// of the update was successful.
			if (variableChanges != null)
			{
				try
				{
					foreach (AxisVariableDefinition item in variableChanges)
					{
						if (item.Axis != null)
						{
							item.Axis.DisplayedVariables.Set(item.AxisVariableIds);
						}
					}
				}
				catch (Exception)
				{
					// On failure the taken changes go back in the queue: restored as a whole if
					// nothing new arrived, otherwise merged one by one. The exception is then
					// rethrown.
					lock (_key)
					{
						if (DeferredAxisVariableChanges == null)
							DeferredAxisVariableChanges = variableChanges;
						else
						{
							foreach (AxisVariableDefinition item in variableChanges)
							{
								AddDeferredAxisVariableChange(item.Axis, item.AxisVariableIds, false);
							}
						}
					}
					throw;
				}
			}
			// Curves and the zoom handler get their delayed updates only when the axis changes
			// have been applied without an exception.
			if (_curves != null)
			{
				foreach (IGraphResultsMatrix curve in _curves)
				{
					if (curve is GraphResultsMatrix g)
					{
						g.OnDelayedUpdate();
					}
				}
			}
			if (_zoomHandler != null)
			{
				_zoomHandler.OnDelayedUpdate();
			}
		}

		public void OnDelayedUpdateStateChanged()
		{
			if (_mainGraphDisplay != null)
			{
				try
				{
					// Redraw is suspended while every curve, the scaling and the display switch
					// state, and `ResumeRedraw` in the `finally` lifts it again even on failure.
					SuspendRedraw();
					if (_curves != null)
					{
						foreach (IGraphResultsMatrix curve in _curves)
						{
							if (curve is GraphResultsMatrix c)
							{
								c.OnDelayedUpdateStateChanged();
							}
						}
					}
					ForceRecalculateScaling();
					_mainGraphDisplay.OnDelayedUpdateStateChanged();
					Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.Yes);

					if (_zoomHandler != null)
					{
						_zoomHandler.OnDelayedUpdateStateChanged();
					}
				}
				finally
				{
					ResumeRedraw();
				}
			}
		}

		public IGraphBaseObject FindObject(GraphObjectType objectType)
		{
			CheckParameter.ForNull(_graphObjects);
			// The lookup runs under `_key` so it reads the list consistently with the adds and
			// removals that use the same lock.
			lock (_key)
			{
				return _graphObjects.FindObject(objectType);
			}
		}
		#endregion
	}
	#endregion
}
