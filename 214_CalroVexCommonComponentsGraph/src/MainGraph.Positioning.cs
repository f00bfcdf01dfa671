using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Controls;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph
{
	#region MainGraph

	/// <summary>
	/// Holds the collections of all graph objects required to draw the graph contents.
	/// </summary>
	internal partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
	{
        #region Public Methods

		/// <summary>
		/// Acts only on a GraphCursor that is already in _cursors; anything else is ignored and no
		/// events are raised. The cursor is registered, positioned against the current graph
		/// rectangle, redrawn and hooked to SettingsChanged, in that order.
		/// </summary>
		public void OnCursorAdded(IGraphCursor cursor)
		{
			if (cursor != null && _mainGraphDisplay != null)
			{
				bool changed = false;

				lock (_key)
				{
					CheckParameter.ForNull(_cursors, nameof(_cursors));
					CheckParameter.ForNull(_graphObjects, nameof(_graphObjects));
					CheckParameter.ForNull(ParentControl, nameof(ParentControl));

					if (_cursors.Contains(cursor))
					{
						var newCursor = cursor as GraphCursor;
						if (newCursor != null)
						{
							_graphObjects.Add(newCursor);

							//Add display object here.
							_mainGraphDisplay.AddDisplayObject(newCursor);

							//Position the cursor.
							using (var graphics = ParentControl.CreateGraphics())
							{
								newCursor.Position(graphics, ParentControl.GraphRectangle, _mainGraphDisplay,
									LimitWithinFlags.AllInside, new GraphObjectsEnabled(), false);
							}
							newCursor.Redraw(ForceUpdate.Yes);

							newCursor.SettingsChanged += ObjectSettingsChanged;

							changed = true;
						}
					}
				}

				// Raised after _key is released, so handlers run without holding it.
				if (changed)
				{
					Invalidate(ForceUpdate.Yes);
					OnAvailableObjectsChanged();
				}
			}
		}

		/// <summary>
		/// Counterpart of OnCursorAdded: it unhooks SettingsChanged and drops the cursor from the
		/// selection. Only the cursor's own area is redrawn; there is no full invalidate.
		/// </summary>
		public void OnCursorRemoved(IGraphCursor cursor)
		{
			var removeCursor = cursor as GraphCursor;
			if (removeCursor != null && _mainGraphDisplay != null)
			{
				bool changed = false;

				lock (_key)
				{
					CheckParameter.ForNull(_graphObjects, nameof(_graphObjects));

					if (_graphObjects.Contains(removeCursor))
					{
						_graphObjects.Remove(removeCursor);

						//Remove the display object.
						_mainGraphDisplay.RemoveDisplayObject(removeCursor);
						removeCursor.Redraw(ForceUpdate.No);

						removeCursor.SettingsChanged -= ObjectSettingsChanged;

						Selection.RemoveObjectFromSelection(removeCursor);

						changed = true;
					}
				}
				
				// Raised outside the lock, and only when the cursor was actually registered.
				if (changed)
				{
					OnAvailableObjectsChanged();
				}
			}
		}

		/// <summary>
		/// A cursor not in _cursors is ignored.
		/// </summary>
		public void RemoveCursor(GraphCursor cursor)
		{
			CheckParameter.ForNull(_cursors, nameof(_cursors));

			if (_cursors.Contains(cursor))
			{
				_cursors.RemoveCursor(cursor);
			}
		}

		private void AnnotationAdded(object sender, EventArgs e)
		{
			if (!AlreadyDisposed)
			{
				CheckParameter.ForNull(_annotations, nameof(_annotations));

				lock (_key)
				{
					//add to service list
					_annotations.AddTo(_graphObjects);

					// Selects the sender; a sender that is not an IGraphObject is passed on as
					// null.
					SelectObject(sender as IGraphObject);

					_mainGraphDisplay.AddAnnotations();

					Invalidate(ForceUpdate.No);
				}

				OnAvailableObjectsChanged();
				OnGraphContentsChanged();
			}
		}

		private void AnnotationsRemoved(object sender, EventArgs e)
		{
			if (_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(_graphObjects, nameof(_graphObjects));

				lock (_key)
				{
					var annotation = sender as IAnnotation;
					CheckParameter.ForNull(annotation, nameof(annotation));
					if (annotation != null)
					{
						//Remove from the service list.
						_graphObjects.Remove(annotation);

						//Remove from display and its service list.
						_mainGraphDisplay.RemoveDisplayObject(annotation as Annotation);

						//Remove any of these objects from the selection (as they wont exist any more, so just remove - not bring
						//the next one into the selection).
						Selection.RemoveObjectFromSelection(annotation);
					}
				}
				
				OnAvailableObjectsChanged();
				OnGraphContentsChanged();
			}
		}

		private void AnnotationTextChanged(object sender, EventArgs e)
		{
			if (!AlreadyDisposed)
			{
				OnGraphContentsChanged();
			}
		}

		/// <summary>
		/// Returns null when there is no annotation collection.
		/// </summary>
		public IAnnotation AddAnnotationNoCommand(string text, Color color, PointF logicalPosition, int angle, bool visible)
		{
			return _annotations?.AddAnnotationNoCommand(text, color, logicalPosition, angle, visible, false);
		}

		public void RemoveAnnotationNoCommand(IAnnotation annotation)
		{
			_annotations?.RemoveAnnotationNoCommand(annotation);
		}

		public override string ToString()
		{
			return "MainGraph";
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Convert from client to logical coordinates.
		/// </summary>
		public PointF ClientToLogical(PointF point)
		{
			Rectangle graphRect = ParentControl.GraphRectangle;
			return new PointF(
				ClientToLogical(point.X, graphRect.Left, graphRect.Width),
				ClientToLogical(point.Y, graphRect.Top, graphRect.Height));
		}

		/// <summary>
		/// Maps a client coordinate onto a fixed logical range of 0 to 10000 across the graph
		/// rectangle, so a stored logical position keeps its relative place when the rectangle is
		/// resized. With Left 100 and Width 500, client 350 becomes (350 - 100) * (10000 / 500) =
		/// 5000. The extent must be non-zero; with zero the factor is infinite and the result comes
		/// out as infinity or NaN.
		/// </summary>
		private static float ClientToLogical(double clientValue, double clientMin, double clientExtent)
		{
			double logicalMin = 0;
			double logicalExtent = 10000;

			double logicalValue = logicalMin + (clientValue - clientMin) * (logicalExtent / clientExtent);

			return (float)logicalValue;
		}

		/// <summary>
		/// Convert from logical to client coordinates.
		/// </summary>
		public PointF LogicalToClient(PointF point)
		{
			Rectangle graphRect = ParentControl.GraphRectangle;
			return new PointF(
				LogicalToClient(point.X, graphRect.Left, graphRect.Width),
				LogicalToClient(point.Y, graphRect.Top, graphRect.Height));
		}

		/// <summary>
		/// Inverse of ClientToLogical for the same rectangle: with Left 100 and Width 500, logical
		/// 5000 becomes 100 + 5000 * 500 / 10000 = 350.
		/// </summary>
		private static float LogicalToClient(double logicalValue, double clientMin, double clientExtent)
		{
			double logicalMin = 0;
			double logicalExtent = 10000;

			double clientValue = clientMin + ((logicalValue - logicalMin) * clientExtent) / logicalExtent;

			return (float)clientValue;
		}

		public float XClientToLogical(float xClientValue)
		{
			Rectangle graphRect = ParentControl.GraphRectangle;
			return ClientToLogical(xClientValue, graphRect.Left, graphRect.Width);
		}

		public float XLogicalToClient(float xLogicalValue)
		{
			Rectangle graphRect = ParentControl.GraphRectangle;
			return LogicalToClient(xLogicalValue, graphRect.Left, graphRect.Width);
		}

		public float YClientToLogical(float yClientValue)
		{
			Rectangle graphRect = ParentControl.GraphRectangle;
			return ClientToLogical(yClientValue, graphRect.Top, graphRect.Height);
		}

		public float YLogicalToClient(float yLogicalValue)
		{
			Rectangle graphRect = ParentControl.GraphRectangle;
			return LogicalToClient(yLogicalValue, graphRect.Top, graphRect.Height);
		}

		/// <summary>
		/// Convert from client to logical coordinates.
		/// </summary>
		public Rectangle ClientToLogical(Rectangle rectangle)
		{
			Rectangle graphRect = ParentControl.GraphRectangle;
			double left = ClientToLogical(rectangle.Left, graphRect.Left, graphRect.Width);
			double right = ClientToLogical(rectangle.Right, graphRect.Left, graphRect.Width);
			double top = ClientToLogical(rectangle.Top, graphRect.Top, graphRect.Height);
			double bottom = ClientToLogical(rectangle.Bottom, graphRect.Top, graphRect.Height);
			// Edges are converted first and then truncated, and the width is truncated from the
			// unrounded difference. Left 12.7 and right 37.4 give X 12 and Width 24, so Right is
			// 36 rather than 37.
			return new Rectangle((int)left, (int)top, (int)(right - left), (int)(bottom - top));
		}

		/// <summary>
		/// Convert from logical to client coordinates.
		/// </summary>
		public Rectangle LogicalToClient(Rectangle rectangle)
		{
			Rectangle graphRect = ParentControl.GraphRectangle;
			double left = LogicalToClient(rectangle.Left, graphRect.Left, graphRect.Width);
			double right = LogicalToClient(rectangle.Right, graphRect.Left, graphRect.Width);
			double top = LogicalToClient(rectangle.Top, graphRect.Top, graphRect.Height);
			double bottom = LogicalToClient(rectangle.Bottom, graphRect.Top, graphRect.Height);
			// Truncates in the same way as the client-to-logical rectangle overload, so Right can
			// end one short of the truncated right edge.
			return new Rectangle((int)left, (int)top, (int)(right - left), (int)(bottom - top));
		}

		/// <summary>
		/// Convert from client to logical coordinates.
		/// </summary>
		public RectangleF ClientToLogical(RectangleF rectangle)
		{
			// The integer graph rectangle converts implicitly, so the edges here keep their
			// fractional part.
			RectangleF graphRect = ParentControl.GraphRectangle;
			float left = ClientToLogical(rectangle.Left, graphRect.Left, graphRect.Width);
			float right = ClientToLogical(rectangle.Right, graphRect.Left, graphRect.Width);
			float top = ClientToLogical(rectangle.Top, graphRect.Top, graphRect.Height);
			float bottom = ClientToLogical(rectangle.Bottom, graphRect.Top, graphRect.Height);
			return new RectangleF(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// Convert from logical to client coordinates.
		/// </summary>
		public RectangleF LogicalToClient(RectangleF rectangle)
		{
			RectangleF graphRect = ParentControl.GraphRectangle;
			float left = LogicalToClient(rectangle.Left, graphRect.Left, graphRect.Width);
			float right = LogicalToClient(rectangle.Right, graphRect.Left, graphRect.Width);
			float top = LogicalToClient(rectangle.Top, graphRect.Top, graphRect.Height);
			float bottom = LogicalToClient(rectangle.Bottom, graphRect.Top, graphRect.Height);
			return new RectangleF(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// Returns true as soon as one drawable docked object sits on the requested x side or on
		/// the requested y side; either match is enough. Only GraphBaseObject entries are
		/// considered.
		/// </summary>
		public bool AnyDockedObjects(XDisplayPosition xSide, YDisplayPosition ySide, IGraphObjectsEnabled whatToDraw)
		{
			lock (_key)
			{
				bool anyDocked = false;

				foreach (IGraphBaseObject graphObject in _graphObjects)
				{
					var doc = graphObject as GraphBaseObject;
					if (doc != null)
					{
						if (graphObject.IsDocked && doc.ShouldDraw(whatToDraw))
						{
							if (xSide == XDisplayPosition.Left)
							{
								if (graphObject.IsDockedLeft)
								{
									anyDocked = true;
									break;
								}
							}

							if (xSide == XDisplayPosition.Right)
							{
								if (graphObject.IsDockedRight)
								{
									anyDocked = true;
									break;
								}
							}

							if (ySide == YDisplayPosition.Top)
							{
								if (graphObject.IsDockedTop)
								{
									anyDocked = true;
									break;
								}
							}

							if (ySide == YDisplayPosition.Bottom)
							{
								if (graphObject.IsDockedBottom)
								{
									anyDocked = true;
									break;
								}
							}
						}
					}
				}

				return anyDocked;
			}
		}

		/// <summary>
		/// Docks objects in _graphObjects order, so list order decides which object takes the outer
		/// space first; each object narrows the bounds handed to the next. Objects in ignoreObjects
		/// are skipped, and the walk stops before finalObject without positioning it.
		/// </summary>
		public RectangleF PositionDockedObjects(Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw,
			bool withinPlotArea, List<GraphBaseObject> ignoreObjects, GraphBaseObject finalObject = null)
		{
			CheckParameter.ForNull(ignoreObjects, nameof(ignoreObjects));

			lock (_key)
			{
				var dockingHandler = new DockingHandler(bounds, whatToDraw, withinPlotArea, graphics, this);
				foreach (IGraphBaseObject graphObject in _graphObjects)
				{
					var doc = graphObject as GraphBaseObject;
					if (doc != null)
					{
						if (!ignoreObjects.Contains(doc))
						{
							// The ignore check runs first, so a finalObject that is also in
							// ignoreObjects never stops the walk.
							if (finalObject != null && graphObject == finalObject)
							{
								break;
							}
							dockingHandler.PositionDockedObject(doc);
						}
					}
				}
				return dockingHandler.CompleteDocking(true);
			}
		}

		/// <summary>
		/// Same walk as PositionDockedObjects, but the handler is returned without completing
		/// docking, so the caller can position further objects before finishing it.
		/// </summary>
		public DockingHandler PositionDockedObjectsUpTo(Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw,
			bool withinPlotArea, List<GraphBaseObject> ignoreObjects, GraphBaseObject upToObject = null)
		{
			CheckParameter.ForNull(ignoreObjects, nameof(ignoreObjects));

			lock (_key)
			{
				var dockingHandler = new DockingHandler(bounds, whatToDraw, withinPlotArea, graphics, this);
				foreach (IGraphBaseObject graphObject in _graphObjects)
				{
					var doc = graphObject as GraphBaseObject;
					if (doc != null)
					{
						if (!ignoreObjects.Contains(doc))
						{
							if (upToObject != null && graphObject == upToObject)
							{
								break;
							}
							dockingHandler.PositionDockedObject(doc);
						}
					}
				}
				return dockingHandler;
			}
		}

		/// <summary>
		/// Places one docked object inside bounds and returns the space left for the next object.
		/// Objects that are not docked, not drawn or not displayed, or that belong to the other
		/// pass (LimitWithinPlotArea differs from withinPlotArea), leave bounds unchanged. When
		/// DockWithinArea is set, the object is placed but the returned bounds are not reduced, so
		/// later objects overlap it.
		/// </summary>
		public RectangleF PositionDockedObject(GraphBaseObject graphObject, Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw,
			bool withinPlotArea)
		{
			CheckParameter.ForNull(graphObject, nameof(graphObject));
			CheckParameter.ForNull(graphics, nameof(graphics));

			//Docking has already been performed outside the scope of this function - we just need to position the objects.
			//Any docked ones that are positioned within the main graph docking bounds are positioned in the first
			//docking pass.  Any docked objects that are limited to the plot area are positioned in the second
			//docking pass (which requires the axis' bounds to be calculated first).
			RectangleF newBounds = bounds;

			if (graphObject.IsDocked && graphObject.LimitWithinPlotArea == withinPlotArea &&
				 graphObject.ShouldDraw(whatToDraw) && graphObject.Displayed)
			{
				//Real bounds of object.
				RectangleF actualBounds = newBounds;

				//Display rectangle.
				SizeF size = graphObject.GetRequiredSize(graphics, whatToDraw);
				// actualBounds starts as a copy of the remaining bounds, so any axis the branches
				// below leave alone keeps that corner.
				actualBounds.Width = size.Width;

				//Initially the left or right.
				if (graphObject.XPosition == XDisplayPosition.Left)
				{
					//Set the location based on where else has already been positioned.
					if (!graphObject.DockWithinArea)
					{
						//Dock offset.
						int dockOffSet = graphObject.DisplayObject.DockingOffsetLeft;

						actualBounds.X += dockOffSet;

						//Recalculate the bounds to pass to the next object
						var requiredWidth = size.Width + dockOffSet + graphObject.DisplayObject.DockingOffsetRight;

						// Example: with remaining X 0 and Width 100, an object of width 30 and
						// offsets of 5 left and 5 right sits at X 5, and the remaining bounds
						// become X 40, Width 60. If the required width is more than what remains,
						// the remaining bounds collapse to zero width at their right edge instead
						// of going negative.
						if (requiredWidth > newBounds.Width)
						{
							newBounds.X += newBounds.Width;
							newBounds.Width = 0;
						}
						else
						{
							newBounds.X += requiredWidth;
							newBounds.Width -= requiredWidth;
						}
					}
				}

				else if (graphObject.XPosition == XDisplayPosition.Right)
				{
					//Set the location at the right of the bounds.
					var requiredWidth = size.Width + graphObject.DisplayObject.DockingOffsetRight + graphObject.DisplayObject.DockingOffsetLeft;

					// Too wide to fit: the object is pinned to the left of the remaining space
					// after its left offset, and the remaining width drops to zero.
					if (requiredWidth > newBounds.Width)
					{
						actualBounds.X = newBounds.X + graphObject.DisplayObject.DockingOffsetLeft;

						//Recalculate the bounds to pass to the next object
						if (!graphObject.DockWithinArea)
						{
							newBounds.Width = 0f;
						}
					}
					else
					{
						// Example: with remaining X 0 and Width 100, an object of width 30 with
						// offsets of 5 and 5 needs 40, sits at X 60, and the remaining width
						// becomes 100 - (40 + 5) = 55.
						actualBounds.X = newBounds.Right - requiredWidth;

						//Recalculate the bounds to pass to the next object
						if (!graphObject.DockWithinArea)
						{
							newBounds.Width -= requiredWidth + graphObject.DisplayObject.DockingOffsetLeft;
						}
					}
				}
				else if (graphObject.XPosition == XDisplayPosition.Center)
				{
					actualBounds.X = newBounds.Left;

					// Centred only when narrower than the remaining space; otherwise it stays at
					// the left edge.
					if (actualBounds.Width < newBounds.Width)
					{
						actualBounds.X += newBounds.Width / 2 - actualBounds.Width / 2;
					}
				}

				else if (graphObject.XPosition == XDisplayPosition.FullWidth)
				{
					// Spans the remaining width from its left edge; the remaining bounds are not
					// reduced.
					actualBounds.Width = newBounds.Width;
				}
				else
				{
					// Any other position comes from the object's stored logical location, mapped
					// through the current graph rectangle.
					actualBounds.X = LogicalToClient(graphObject.Location).X;
				}

				//Set the required height.
				actualBounds.Height = size.Height;

				//Initially the top or bottom.
				if (graphObject.YPosition == YDisplayPosition.Top)
				{
					//Set the location based on where else has already been positioned.
					if (!graphObject.DockWithinArea)
					{
						//Dock offset.
						int dockOffset = graphObject.DisplayObject.DockingOffsetTop;

						actualBounds.Y += dockOffset;

						//Recalculate the bounds to pass to the next object
						float requiredHeight = size.Height + dockOffset + graphObject.DisplayObject.DockingOffsetBottom;

						// Same rule as the left side. With remaining Y 0 and Height 80, an object
						// of height 20 with offsets of 4 and 4 sits at Y 4, and the remaining
						// bounds become Y 28, Height 52. An object that is too tall collapses the
						// remaining height to zero at the bottom edge.
						if (requiredHeight > newBounds.Height)
						{
							newBounds.Y += newBounds.Height;
							newBounds.Height = 0;
						}
						else
						{
							newBounds.Y += requiredHeight;
							newBounds.Height -= requiredHeight;
						}
					}
				}

				else if (graphObject.YPosition == YDisplayPosition.Bottom)
				{
					//Set the location at the bottom of the bounds.
					float requiredHeight = size.Height + graphObject.DisplayObject.DockingOffsetBottom + graphObject.DisplayObject.DockingOffsetTop;

					// Too tall: the object is placed at the top of the remaining space with no top
					// offset, and the remaining height drops to zero.
					if (requiredHeight > newBounds.Height)
					{
						actualBounds.Y = newBounds.Y;

						//Recalculate the bounds to pass to the next object
						if (!graphObject.DockWithinArea)
						{
							newBounds.Height = 0;
						}
					}
					else
					{
						actualBounds.Y = newBounds.Bottom - requiredHeight;

						//Recalculate the bounds to pass to the next object
						if (!graphObject.DockWithinArea)
						{
							newBounds.Height -= requiredHeight + graphObject.DisplayObject.DockingOffsetTop;
						}
					}
				}

				else if (graphObject.YPosition == YDisplayPosition.Center)
				{
					actualBounds.Y = newBounds.Top;

					// Centred only when shorter than the remaining space; otherwise it stays at
					// the top edge.
					if (actualBounds.Height < newBounds.Height)
					{
						actualBounds.Y = newBounds.Top + newBounds.Height / 2 - actualBounds.Height / 2;
					}
				}
				else
				{
					// Any other position comes from the object's stored logical location.
					actualBounds.Y = LogicalToClient(graphObject.Location).Y;
				}

				//Display object is set to the display rectangle
				//Set the positions.  Also round up the size (so that selection sizing works in whole numbers).
				var actualBoundsLogical = ClientToLogical(actualBounds);
				// The logical rectangle is taken from the unrounded bounds and only the client
				// size is rounded up, so a width of 30.2 is stored as 31 on screen while its
				// logical form keeps 30.2.
				graphObject.SetDisplayLocation(new RectangleF(actualBounds.X, actualBounds.Y,
					(float)Math.Ceiling(actualBounds.Width), (float)Math.Ceiling(actualBounds.Height)), actualBoundsLogical);
			}

			return newBounds;
		}

		/// <summary>
		/// Each undocked object gets the full bounds passed in, independent of docking and of the
		/// other objects. Nothing happens before the display exists.
		/// </summary>
		public void PositionUndockedObjects(Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw)
		{
			if (_mainGraphDisplay != null)
			{
				lock (_key)
				{
					foreach (IGraphBaseObject graphObject in _graphObjects)
					{
						var doc = graphObject as GraphBaseObject;
						if (doc != null)
						{
							if (!graphObject.IsDocked)
							{
								doc.Position(graphics, bounds, _mainGraphDisplay, LimitWithinFlags.AllInside, whatToDraw, false);
							}
						}
					}
				}
			}
		}

		public void CalculateScalesIfRequired()
		{
			_axes.CalculateScalesIfRequired();
		}

		public void CheckNormalizedVariables()
		{
			_axes.CheckNormalizedVariables();
		}

		public static bool IsNormalizedVariable(IVariableDisplay variable)
		{
			bool isNormalized = false;

			var rel = variable as IVariableRelationships;
			if (rel != null)
			{
				// Only a relationship index above zero counts; zero or a negative index means not
				// normalized. Variables without relationships are never normalized.
				isNormalized = rel.GetVariableRelationshipIndex(Variable.NormalizedRelationship) > 0;
			}

			return isNormalized;
		}

		public static List<Guid> GetRelatedNormalizedVariables(IVariableDisplay variable)
		{
			var relatedVariablesToNormalization = new List<Guid>();

			var relationships = variable as IVariableRelationships;
			if (relationships != null)
			{
				// Variables without relationships give an empty list.
				relatedVariablesToNormalization = relationships.GetRelatedVariables(Variable.NormalizedRelationship);
			}

			return relatedVariablesToNormalization;
		}

		/// <summary>
		/// With no curves this returns true. Otherwise one GraphResultsMatrix that can calculate is
		/// enough, and entries of other types are ignored.
		/// </summary>
		public bool CanCalculateNormalizedVariables()
		{
			if (_curves.Count == 0)
			{
				return true;
			}

			bool canCalculate = false;
			foreach (IGraphResultsMatrix resultsMatrix in _curves)
			{
				GraphResultsMatrix matix = resultsMatrix as GraphResultsMatrix;
				if (matix != null)
				{
					if (matix.CanCalculateNormalizedVariables)
					{
						canCalculate = true;
						break;
					}
				}
			}

			return canCalculate;
		}

		public RectangleF PositionAxes(Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw)
		{
			return _axes.PositionAxes(graphics, bounds, whatToDraw);
		}

		internal RectangleF RemoveScrollBarsFromBounds(RectangleF bounds, RectangleF graphRectangle, IGraphObjectsEnabled whatToDraw)
		{
			CheckParameter.ForNull(_scrollBars, nameof(_scrollBars));

			return _scrollBars.RemoveScrollBarsFromBounds(bounds, graphRectangle, whatToDraw);
		}

		public SizeF GetVisibleScrollBarSize()
		{
			return _scrollBars.GetVisibleScrollBarSize();
		}

		public void UpdateScrollBars()
		{
			if (UpdateInformation != null)
			{
				CheckParameter.ForNull(_scrollBars, nameof(_scrollBars));

				_scrollBars.UpdateScrollBars(UpdateInformation);
			}
		}

		internal bool CheckScrollBars(RectangleF graphRectangle, IGraphObjectsEnabled whatToDraw)
		{
			CheckParameter.ForNull(whatToDraw, nameof(whatToDraw));
			CheckParameter.ForNull(_scrollBars, nameof(_scrollBars));

			return _scrollBars.CheckScrollBars(graphRectangle, whatToDraw);
		}

		internal void PositionScrollBars(RectangleF graphRectangle, IGraphObjectsEnabled whatToDraw)
		{
			CheckParameter.ForNull(_scrollBars, nameof(_scrollBars));

			_scrollBars.PositionScrollBars(graphRectangle, whatToDraw);
		}

		public void CreateScrollBars()
		{
			CheckParameter.ForNull(_scrollBars, nameof(_scrollBars));

			_scrollBars.CreateScrollBars();
		}

		internal void HideScrollBars()
		{
			CheckParameter.ForNull(_scrollBars, nameof(_scrollBars));

			_scrollBars.HideScrollBars();
		}

		/// <summary>
		/// While _suspendRedrawCount is above zero, the request is only recorded in DoInvalidate
		/// and DoRegenerateBitmap for later. A graph nested under a Parent ignores the request
		/// entirely.
		/// </summary>
		public override void Invalidate(ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap)
		{
			//Call the ElteVan's invalidate methods (rather than this.Invalidate() as its overriden in ElteVan).

			//If we are suspending redraws for any reason, queue the invalidate and set flags as to how the nature of the
			//invalidate request.  This works for the batch graph - not updated while loading results - and also the AddFile
			//operation in the main graph.
			if (Parent != null)
			{
				//Inside another object (e.g. display object) - so do nothing.
			}
			else
			{
				if (ParentControl != null)
				{
					// Unlike the rectangle overload, this passes the regenerate request on even
					// when it is None.
					if (_suspendRedrawCount == 0)
					{
						//Required so graph regenerates if curve data reduction changed...
						ParentControl.ForceRegenerateBitmap(regenerateBitmap);

						ParentControl.Invalidate();
						if (forceUpdate == ForceUpdate.Yes)
						{
							ParentControl.Update();
						}
					}
					else
					{
						//Keep track of the most drastic regeneration action in the requests.
						DoRegenerateBitmap = ElteVan.UpdateRegenerateBitmap(DoRegenerateBitmap, regenerateBitmap);

						//Set a flag so the redraw happens when we've finished.
						DoInvalidate = true;
					}
				}
			}
		}

		public override void Invalidate(ForceUpdate forceUpdate)
		{
			Invalidate(forceUpdate, RequireRegenerateBitmap.Yes);
		}

		public override void Invalidate(RectangleF rectangle, ForceUpdate forceUpdate)
		{
			Invalidate(rectangle, forceUpdate, RequireRegenerateBitmap.Yes);
		}

		public override void Invalidate(RectangleF rectangle, ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap)
		{
			//Call the ElteVan's invalidate methods (rather than this.Invalidate() as its overriden in ElteVan).

			//If we are suspending redraws for any reason, queue the invalidate and set flags as to how the nature of the
			//invalidate request.  This works for the batch graph - not updated while loading results - and also the AddFile
			//operation in the main graph.
			if (Parent != null)
			{
				//Inside another object (e.g. display object) - so do nothing.
			}
			else
			{
				if (ParentControl != null)
				{
					// Casting truncates each value, so X 10.6 with Width 5.6 invalidates 10 to 15
					// rather than up to 16.2.
					Rectangle invalidateRectangle = new Rectangle((int)rectangle.X, (int)rectangle.Y, (int)rectangle.Width, (int)rectangle.Height);
					// While redraws are suspended, only one rectangle can be queued. A second
					// request turns into a full invalidate and clears the rectangle flag, so a
					// third request queues a rectangle again alongside the pending full
					// invalidate.
					if (_suspendRedrawCount == 0)
					{
						if (regenerateBitmap != RequireRegenerateBitmap.None)
						{
							//Required so graph regenerates if curve data reduction changed...
							ParentControl.ForceRegenerateBitmap(regenerateBitmap);
						}

						ParentControl.Invalidate(invalidateRectangle);

						if (forceUpdate == ForceUpdate.Yes)
						{
							ParentControl.Update();
						}
					}
					else
					{
						//Keep track of the most drastic regeneration action in the requests.
						DoRegenerateBitmap = ElteVan.UpdateRegenerateBitmap(DoRegenerateBitmap, regenerateBitmap);

						//Rectangle, then drop back to full invalidate.
						if (DoInvalidateRectangle)
						{
							//Can't keep track of multiple rectangle invalidates - set flag for full invalidate.
							//Set a flag so the redraw happens when we've finished.
							DoInvalidate = true;

							//No longer Do Invalidate rectangle option.
							DoInvalidateRectangle = false;
						}
						else
						{
							//Set a flag so the redraw happens when we've finished.
							DoInvalidateRectangle = true;

							//Queued invalidate rectangle.
							RectangleToInvalidate = rectangle;
						}
					}
				}
			}
		}

		/// <summary>
		/// Unlike Invalidate, an update requested while redraws are suspended is dropped rather
		/// than queued.
		/// </summary>
		public override void UpdateWindow()
		{
			//Call the ElteVan's update window (rather than this.UpdateWindow() as its overriden in TAGraph).

			//If we are suspending redraws for any reason, don't call iut as the redraw call has been suspended.  This works for
			//the batch graph - not updated while loading results - but not the AddFile operation in the main graph.
			if (Parent != null)
			{
				//Inside another object (e.g. display object) - so use the base implementation.
				base.UpdateWindow();
				return;
			}

			if (ParentControl != null)
			{
				if (_suspendRedrawCount == 0)
				{
					// Control.Update has to run on the UI thread; Invoke blocks the calling thread
					// until it has run.
					if (ParentControl.InvokeRequired)
					{
						ParentControl.Invoke(new MethodInvoker(delegate { ParentControl.Update(); }));
					}
					else ParentControl.Update();
				}
			}
		}

		/// <summary>
		/// While a bitmap is being generated, the reposition is deferred: RepositionRequired is set
		/// and the current draw is told to restart.
		/// </summary>
		public override void ForceReposition(ForceUpdate forceUpdate)
		{
			//Cant use the "IsCurveDataReduced" flag to skip the repositioning here in
			//case there are some docked status messages that need re-positioning.
			if (!GeneratingBitmap)
			{
				if (_mainGraphDisplay != null)
				{
					_mainGraphDisplay.ForceReposition(forceUpdate);
				}
			}
			else
			{
				RepositionRequired = true;
				StopDraw = StopDrawState.Restart;
			}
		}

		public override void ForceReposition()
		{
			ForceReposition(ForceUpdate.No);
		}

		/// <summary>
		/// Uses the same deferral as ForceReposition while a bitmap is being generated.
		/// </summary>
		public void ForceRepositionNoInvalidate()
		{
			if (!GeneratingBitmap)
			{
				if (_mainGraphDisplay != null)
				{
					_mainGraphDisplay.ForceRepositionNoInvalidate();
				}
			}
			else
			{
				RepositionRequired = true;
				StopDraw = StopDrawState.Restart;
			}
		}

		/// <summary>
		/// Plot-area objects are bounded by the graph rectangle, all others by the docking bounds.
		/// The redraws are skipped while the display is positioning objects.
		/// </summary>
		public void PositionObject(GraphBaseObject graphObject, bool beingResized, IGraphObjectsEnabled whatToDraw)
		{
			//Called to re-position an individual object after its settings have changed.
			if (_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(ParentControl, nameof(ParentControl));
				if (graphObject != null)
				{
					//Ensure redrawn here if we're not in an update ...
					if (!_mainGraphDisplay.PositioningObjects)
					{
						graphObject.Redraw(ForceUpdate.Yes);
					}

					using (var graphics = ParentControl.CreateGraphics())
					{
						//Position - the whole graph is grey, so we don't need to worry about
						//the docking full width objects here.  Undocked will automatically only
						//be drawn in the plot area.
						RectangleF bounds = graphObject.LimitWithinPlotArea ? _mainGraphDisplay.GraphRectangle : _mainGraphDisplay.DockingBounds;
						if (beingResized)
						{
							graphObject.PositionAfterResize(graphics, bounds, _mainGraphDisplay, LimitWithinFlags.AllInside);
						}
						else
						{
							graphObject.Position(graphics, bounds, _mainGraphDisplay, LimitWithinFlags.AllInside, whatToDraw, false);
						}
					}

					//Ensure redrawn here if we're not in an update ...
					if (!_mainGraphDisplay.PositioningObjects)
					{
						graphObject.Redraw(ForceUpdate.Yes);
					}
				}
			}
		}

		/// <summary>
		/// Holds one entry per GraphBaseObject, in list order; other entries are skipped.
		/// </summary>
		public List<GraphObjectPosition> GetObjectPositions()
		{
			List<GraphObjectPosition> positions = new List<GraphObjectPosition>();

			//Store the class variables for each object.
			foreach (IGraphBaseObject graphObject in _graphObjects)
			{
				var doc = graphObject as GraphBaseObject;
				if (doc != null)
				{
					positions.Add(doc.RememberPosition());
				}
			}

			return positions;
		}

		/// <summary>
		/// A null list does nothing; each saved position restores its own object.
		/// </summary>
		public void ReinstatePositions(List<GraphObjectPosition> positions)
		{
			//Re-instate the class variables for each object.

			if (positions != null)
			{
				foreach (GraphObjectPosition position in positions)
				{
					position.ReinstatePosition();
				}
			}
		}


		#endregion

		#region Event Handlers

		/// <summary>
		/// Point stamps are restored before the display sees the new results, and scaling is
		/// flagged before the reposition.
		/// </summary>
		private void CurvesResultsAdded(object sender, ResultsEventArgs e)
		{
			if (!AlreadyDisposed)
			{
				CheckParameter.ForNull(_annotations, nameof(_annotations));
				CheckParameter.ForNull(_curveSettingsRibbonHandler, nameof(_curveSettingsRibbonHandler));

				_annotations.ReinstatePointStamps(e.ResultsMatrix, true);

				_mainGraphDisplay.OnResultsAdded(e);

				_curveSettingsRibbonHandler.OnSelectionChanged();

				//Calculate scalings (if results loaded).
				_axes.ForceRecalculateScaling();

				ForceReposition();

				OnAvailableObjectsChanged();
				OnGraphContentsChanged();
			}
		}

		/// <summary>
		/// Runs while the matrix is still present: the point stamps, cursors and per-matrix
		/// overrides tied to it are removed first.
		/// </summary>
		private void CurvesResultsRemoving(object sender, ResultsEventArgs e)
		{
			if (!AlreadyDisposed)
			{
				if (e.ResultsMatrix != null && _mainGraphDisplay != null)
				{
					CheckParameter.ForNull(_annotations, nameof(_annotations));
					CheckParameter.ForNull(_curvesSettings, nameof(_curvesSettings));

					//Remove point stamps
					_annotations.RemoveAllPointStamps(e.ResultsMatrix);

					_mainGraphDisplay.OnResultsRemoving(e);

					//Remove any cursors.
					_cursors.RemoveAllCursors(e.ResultsMatrix);

					//Remove the curve specific settings.
					_curvesSettings.CurveOverrides.Remove(e.ResultsMatrix);
				}
			}
		}

		private void CurvesResultsRemoved(object sender, ResultsEventArgs e)
		{
			if (_mainGraphDisplay != null)
			{
				CheckParameter.ForNull(_curveSettingsRibbonHandler, nameof(_curveSettingsRibbonHandler));

				_mainGraphDisplay.OnResultsRemoved(e);

				_curveSettingsRibbonHandler.OnSelectionChanged();

				//Calculate scalings (if results loaded).
				_axes.ForceRecalculateScaling();

				RemoveShadingAttachedToCurve(e.ResultsMatrix);

				//Cannot remove by file - if more than one results set uses that file
				//the curve display color info is deleted and the wrong ones are used.
				if (_legend.LegendEntryType == LegendEntryType.OnePerFile)
				{
					//Remove curve info by file, because each file has its own curve display color.
					if (!CurvesContainsFile(e.ResultsMatrix))
					{
						// Overrides keyed by file id are dropped only when no remaining curve
						// shares the file.
						_curvesSettings.CurveOverrides.Remove(e.ResultsMatrix.FileId);
					}
				}

				ForceReposition();

				OnAvailableObjectsChanged();
				OnGraphContentsChanged();
			}
		}

		/// <summary>
		/// Relies on the removed matrix already being gone from Curves; otherwise it would always
		/// match itself. An empty file id always gives false, so the caller then removes the
		/// override stored under the empty id.
		/// </summary>
		private bool CurvesContainsFile(IGraphResultsMatrix resultsMatrix)
		{
			//Don't rely on GetHashCode, iterate the curves to check their file ids.
			bool containsFile = false;
			if (resultsMatrix.FileId != Guid.Empty)
			{
				foreach (IGraphResultsMatrix matrix in Curves)
				{
					Guid curveFileId = matrix.FileId;
					if (curveFileId == resultsMatrix.FileId)
					{
						containsFile = true;
						break;
					}
				}
			}
			return containsFile;
		}

		#endregion
	}

	#endregion
}
