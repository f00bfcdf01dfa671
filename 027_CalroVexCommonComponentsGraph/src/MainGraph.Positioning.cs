/*
 * Keeps the graph's list of displayed objects in step with its cursors, annotations and curve
 * results, lays those objects out inside the graph rectangle, and turns repaint requests into
 * control invalidations. Most reads and changes of _graphObjects happen under the _key lock, and
 * where a method raises change notifications it does so after releasing the lock. Layout passes
 * docked objects one by one through a shrinking bounds rectangle and then places undocked objects
 * freely. Positions are kept both in client pixels and in a logical space where
 * ParentControl.GraphRectangle spans 0 to 10000 on each axis. While redraws are suspended,
 * invalidation requests are recorded in pending flags instead of reaching the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph
{
    public partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
    {
        /// <summary>
        /// Forwards a change to settings shared by all axes in a fixed order: the action is
        /// reported, an axis settings change with no specific axis is raised with presentation as
        /// the part to store, the axes collection applies the change, and property listeners are
        /// notified last.
        /// </summary>
        void AxesCommonSettingsChanged(object sender, LocalAxisEventArgs e)
        {
            OnActionOccurred(e);
            OnAxisSettingsChanged(null, GraphPartsToStore.Presentation);
            _axes.AxesCommonSettingsChanged(e);
            OnPropertiesChanged();
        }

        /// <summary>
        /// Any layout command only schedules a repaint without forcing an immediate update; the
        /// default Invalidate overload also asks for the bitmap to be regenerated.
        /// </summary>
        void GraphLayoutChanged(object sender, GraphCommandEventArgs e)
        {
            Invalidate(ForceUpdate.No);
        }

        /// <summary>
        /// Registers a cursor as a displayed graph object. Nothing happens unless a display exists,
        /// the cursor is already in _cursors and it is a GraphCursor, so this runs after the cursor
        /// collection has taken the cursor.
        /// </summary>
        public void OnCursorAdded(IGraphCursor cursor)
        {
            if (cursor != null && _mainGraphDisplay != null)
            {
                // Set inside the lock but acted on after it, so the repaint and the
                // objects-changed event run with _key released.
                bool invalidate = false;
                lock (_key)
                {
                    CheckParameter.ForNull(_cursors, "_cursors");
                    CheckParameter.ForNull(_graphObjects, "_graphObjects");
                    CheckParameter.ForNull(ParentControl, "ParentControl");

                    if (_cursors.Contains(cursor))
                    {
                        GraphCursor graphCursor = cursor as GraphCursor;
                        if (graphCursor != null)
                        {
                            // From here the cursor is part of _graphObjects, so the docking loops
                            // and GetObjectPositions in this class include it.
                            _graphObjects.Add(graphCursor);
                            _mainGraphDisplay.AddDisplayObject(graphCursor);
                            // This temporary Graphics is used only for the positioning call and is
                            // disposed at once. The whole graph rectangle is the bound, and a
                            // fresh GraphObjectsEnabled is passed as the set to draw.
                            using (Graphics drawingContext = ParentControl.CreateGraphics())
                            {
                                //setting up the positions immediately required by ActionToolTipBase
                                graphCursor.Position(drawingContext, ParentControl.GraphRectangle, _mainGraphDisplay, LimitWithinFlags.AllInside, new GraphObjectsEnabled(), false);
                            }
                            graphCursor.Redraw(ForceUpdate.Yes);
                            // Paired with the unsubscribe in OnCursorRemoved. If the handler were
                            // left attached after removal, ObjectSettingsChanged would keep firing
                            // for a cursor that is no longer shown.
                            graphCursor.SettingsChanged += ObjectSettingsChanged;
                            invalidate = true;
                        }
                    }
                }
                if (invalidate)
                {
                    // ForceUpdate.Yes paints synchronously, unless redraws are suspended, before
                    // listeners learn that the set of available objects changed.
                    Invalidate(ForceUpdate.Yes);
                    OnAvailableObjectsChanged();
                }
            }
        }

        /// <summary>
        /// Reverses OnCursorAdded for a GraphCursor that is present in _graphObjects. Other cursor
        /// types, and cursors that were never added, are ignored and raise no event.
        /// </summary>
        public void OnCursorRemoved(IGraphCursor cursor)
        {
            GraphCursor graphCursor = cursor as GraphCursor;
            if (graphCursor != null && _mainGraphDisplay != null)
            {
                bool invalidate = false;
                lock (_key)
                {
                    CheckParameter.ForNull(_graphObjects, "_graphObjects");

                    if (_graphObjects.Contains(graphCursor))
                    {
                        _graphObjects.Remove(graphCursor);
                        _mainGraphDisplay.RemoveDisplayObject(graphCursor);
                        // The redraw is requested after the object has left the display and does
                        // not force an immediate update; this path calls no full-graph Invalidate.
                        graphCursor.Redraw(ForceUpdate.No);
                        graphCursor.SettingsChanged -= ObjectSettingsChanged;
                        // Removing it from the selection keeps the selection from pointing at an
                        // object that is no longer displayed.
                        Selection.RemoveObjectFromSelection(graphCursor);
                        invalidate = true;
                    }
                }
                if (invalidate)
                {
                    OnAvailableObjectsChanged();
                }
            }
        }

        /// <summary>
        /// Removes the cursor through the cursor collection rather than the display lists; a cursor
        /// not in _cursors is ignored.
        /// </summary>
        public void RemoveCursor(GraphCursor cursor)
        {
            CheckParameter.ForNull(_cursors, "_cursors");
            if (_cursors.Contains(cursor))
            {
                _cursors.RemoveCursor(cursor);
            }
        }

        /// <summary>
        /// Handles a new annotation. The annotations collection adds its objects into
        /// _graphObjects, the sender becomes the selection when it is an IGraphObject, and the
        /// display is told through AddAnnotations. Nothing happens after disposal.
        /// </summary>
        void AnnotationAdded(object sender, EventArgs e)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_annotations, "_annotations");
                lock (_key)
                {
                    _annotations.AddTo(_graphObjects);
                    SelectObject(sender as IGraphObject);
                    _mainGraphDisplay.AddAnnotations();
                    Invalidate(ForceUpdate.No);
                }
                // Both notifications run after the lock is released: the first reports that the
                // object list changed, the second that the graph contents changed.
                OnAvailableObjectsChanged();
                OnGraphContentsChanged();
            }
        }

        /// <summary>
        /// Removes the annotation that raised the event from _graphObjects, from the display and
        /// from the selection; the sender is required to be an IAnnotation.
        /// </summary>
        void AnnotationsRemoved(object sender, EventArgs e)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_graphObjects, "_graphObjects");
                lock (_key)
                {
                    IAnnotation annotation = sender as IAnnotation;
                    CheckParameter.ForNull(annotation, "annotation");
                    if (annotation != null)
                    {
                        _graphObjects.Remove(annotation);
                        // The display removal takes the concrete Text.Annotation type, so an
                        // IAnnotation of another type reaches it as null.
                        _mainGraphDisplay.RemoveDisplayObject(annotation as Text.Annotation);
                        Selection.RemoveObjectFromSelection(annotation);
                    }
                }
                OnAvailableObjectsChanged();
                OnGraphContentsChanged();
            }
        }

        /// <summary>
        /// A text edit raises only the contents-changed notification; this handler does no
        /// invalidation or repositioning.
        /// </summary>
        void AnnotationTextChanged(object sender, EventArgs e)
        {
            if (!AlreadyDisposed)
            {
                OnGraphContentsChanged();
            }
        }

        /// <summary>
        /// Adds an annotation directly through the annotations collection, passing false as its
        /// final argument. Returns null when there is no annotations collection.
        /// </summary>
        public IAnnotation AddAnnotationNoCommand(string text, Color color, PointF logicalPosition, int angle, bool visible)
        {
            return _annotations == null ? null : _annotations.AddAnnotationNoCommand(text, color, logicalPosition, angle, visible, false);
        }

        /// <summary>
        /// Counterpart of AddAnnotationNoCommand; does nothing when there is no annotations
        /// collection.
        /// </summary>
        public void RemoveAnnotationNoCommand(IAnnotation annotation)
        {
            if (_annotations != null)
            {
                _annotations.RemoveAnnotationNoCommand(annotation);
            }
        }

        /// <summary>
        /// Returns a fixed name and reflects no graph state.
        /// </summary>
        public override string ToString()
        {
            return "MainGraph";
        }

        #region Coordinate conversions

        /// <summary>
        /// Maps a client point into logical space, where the graph rectangle spans 0 to 10000 on
        /// both axes whatever its pixel size. Points outside the rectangle map below 0 or above
        /// 10000.
        /// </summary>
        public PointF ClientToLogical(PointF point)
        {
            Rectangle graphRectangle = ParentControl.GraphRectangle;
            return new PointF(ClientToLogical(point.X, graphRectangle.Left, graphRectangle.Width),
                              ClientToLogical(point.Y, graphRectangle.Top, graphRectangle.Height));
        }

        /// <summary>
        /// A linear map: subtract the rectangle's start, then scale by 10000 per extent. Example:
        /// Left 50, Width 200 and client x 150 give (150 - 50) * (10000 / 200) = 5000. The extent
        /// must be nonzero for a finite result.
        /// </summary>
        private static float ClientToLogical(double clientValue, double clientMin, double clientExtent)
        {
            return (float)(0d + ((clientValue - clientMin) * (10000d / clientExtent)));
        }

        /// <summary>
        /// Inverse of ClientToLogical(PointF) using the same graph rectangle; a round trip returns
        /// the original point up to float rounding.
        /// </summary>
        public PointF LogicalToClient(PointF point)
        {
            Rectangle logicalBounds = ParentControl.GraphRectangle;
            return new PointF(LogicalToClient(point.X, logicalBounds.Left, logicalBounds.Width),
                              LogicalToClient(point.Y, logicalBounds.Top, logicalBounds.Height));
        }

        /// <summary>
        /// Example: Left 50, Width 200 and logical 5000 give 50 + 5000 * 200 / 10000 = 150, which
        /// undoes the ClientToLogical example.
        /// </summary>
        private static float LogicalToClient(double logicalValue, double clientMin, double clientExtent)
        {
            return (float)(clientMin + ((logicalValue - 0d) * clientExtent / 10000d));
        }

        /// <summary>
        /// The single-axis forms read GraphRectangle on every call, so their results follow the
        /// control's current layout.
        /// </summary>
        public float XClientToLogical(float xClientValue)
        {
            return ClientToLogical(xClientValue, ParentControl.GraphRectangle.Left, ParentControl.GraphRectangle.Width);
        }

        public float XLogicalToClient(float xLogicalValue)
        {
            return LogicalToClient(xLogicalValue, ParentControl.GraphRectangle.Left, ParentControl.GraphRectangle.Width);
        }

        public float YClientToLogical(float yClientValue)
        {
            return ClientToLogical(yClientValue, ParentControl.GraphRectangle.Top, ParentControl.GraphRectangle.Height);
        }

        public float YLogicalToClient(float yLogicalValue)
        {
            return LogicalToClient(yLogicalValue, ParentControl.GraphRectangle.Top, ParentControl.GraphRectangle.Height);
        }

        /// <summary>
        /// Converts the four edges separately and rebuilds the rectangle from them. The width is
        /// the truncated difference of the unrounded edges, so it can differ by one from
        /// subtracting truncated edges. Example: edges 0.6 and 10.4 give X 0 and width 9, not 10.
        /// </summary>
        public Rectangle ClientToLogical(Rectangle rectangle)
        {
            Rectangle logicalBounds = ParentControl.GraphRectangle;
            double left = ClientToLogical(rectangle.Left, logicalBounds.Left, logicalBounds.Width);
            double right = ClientToLogical(rectangle.Right, logicalBounds.Left, logicalBounds.Width);
            double top = ClientToLogical(rectangle.Top, logicalBounds.Top, logicalBounds.Height);
            double bottom = ClientToLogical(rectangle.Bottom, logicalBounds.Top, logicalBounds.Height);

            return new Rectangle((int)left, (int)top, (int)(right - left), (int)(bottom - top));
        }

        /// <summary>
        /// The same edge-wise rebuild in the opposite direction; fractional pixel results are
        /// truncated toward zero.
        /// </summary>
        public Rectangle LogicalToClient(Rectangle rectangle)
        {
            Rectangle logicalBounds = ParentControl.GraphRectangle;
            double left = LogicalToClient(rectangle.Left, logicalBounds.Left, logicalBounds.Width);
            double right = LogicalToClient(rectangle.Right, logicalBounds.Left, logicalBounds.Width);
            double top = LogicalToClient(rectangle.Top, logicalBounds.Top, logicalBounds.Height);
            double bottom = LogicalToClient(rectangle.Bottom, logicalBounds.Top, logicalBounds.Height);

            return new Rectangle((int)left, (int)top, (int)(right - left), (int)(bottom - top));
        }

        /// <summary>
        /// The float variant keeps fractional parts. PositionDockedObject uses this form to store
        /// an object's logical rectangle.
        /// </summary>
        public RectangleF ClientToLogical(RectangleF rectangle)
        {
            RectangleF logicalBounds = ParentControl.GraphRectangle;
            float left = ClientToLogical(rectangle.Left, logicalBounds.Left, logicalBounds.Width);
            float right = ClientToLogical(rectangle.Right, logicalBounds.Left, logicalBounds.Width);
            float top = ClientToLogical(rectangle.Top, logicalBounds.Top, logicalBounds.Height);
            float bottom = ClientToLogical(rectangle.Bottom, logicalBounds.Top, logicalBounds.Height);

            return new RectangleF(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Float variant of LogicalToClient(Rectangle), with no truncation.
        /// </summary>
        public RectangleF LogicalToClient(RectangleF rectangle)
        {
            RectangleF logicalBounds = ParentControl.GraphRectangle;
            float left = LogicalToClient(rectangle.Left, logicalBounds.Left, logicalBounds.Width);
            float right = LogicalToClient(rectangle.Right, logicalBounds.Left, logicalBounds.Width);
            float top = LogicalToClient(rectangle.Top, logicalBounds.Top, logicalBounds.Height);
            float bottom = LogicalToClient(rectangle.Bottom, logicalBounds.Top, logicalBounds.Height);

            return new RectangleF(left, top, right - left, bottom - top);
        }

        #endregion Coordinate conversions

        /// <summary>
        /// Reports whether any docked object that would be drawn sits on the requested horizontal
        /// side or the requested vertical side; a match on either side is enough. Only Left, Right,
        /// Top and Bottom are tested, so Center or any other value for a side never matches.
        /// </summary>
        public bool AnyDockedObjects(XDisplayPosition xSide, YDisplayPosition ySide, IGraphObjectsEnabled whatToDraw)
        {
            lock (_key)
            {
                bool anyDocked = false;
                foreach (IGraphBaseObject obj in _graphObjects)
                {
                    // Entries that are not GraphBaseObject are skipped, because ShouldDraw is
                    // needed to tell whether an object is shown.
                    GraphBaseObject graphObject = obj as GraphBaseObject;
                    if (graphObject != null)
                    {
                        if (obj.IsDocked && graphObject.ShouldDraw(whatToDraw))
                        {
                            if (xSide == XDisplayPosition.Left)
                            {
                                if (obj.IsDockedLeft)
                                {
                                    anyDocked = true;
                                    break;
                                }
                            }
                            if (xSide == XDisplayPosition.Right)
                            {
                                if (obj.IsDockedRight)
                                {
                                    anyDocked = true;
                                    break;
                                }
                            }
                            if (ySide == YDisplayPosition.Top)
                            {
                                if (obj.IsDockedTop)
                                {
                                    anyDocked = true;
                                    break;
                                }
                            }
                            if (ySide == YDisplayPosition.Bottom)
                            {
                                if (obj.IsDockedBottom)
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
        /// Docks the non-ignored objects through one DockingHandler in _graphObjects order and
        /// returns the bounds it completes with. Order matters, because each docked object takes
        /// its space from what earlier ones left. When finalObject is given, the loop stops on
        /// reaching it, so neither it nor any later object is docked. ignoreObjects must not be
        /// null.
        /// </summary>
        public RectangleF PositionDockedObjects(Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw, bool withinPlotArea, List<GraphBaseObject> ignoreObjects, GraphBaseObject finalObject = null)
        {
            CheckParameter.ForNull(ignoreObjects, "ignoreObjects");
            lock (_key)
            {
                DockingHandler dockingHandler = new DockingHandler(bounds, whatToDraw, withinPlotArea, graphics, this);

                foreach (IGraphBaseObject obj in _graphObjects)
                {
                    GraphBaseObject graphObject = obj as GraphBaseObject;
                    if (graphObject != null)
                    {
                        if (!ignoreObjects.Contains(graphObject))
                        {
                            // This check comes after the ignore test, so a finalObject that is
                            // also in ignoreObjects does not stop the loop.
                            if (finalObject != null && obj == finalObject)
                                break;
                            dockingHandler.PositionDockedObject(graphObject);
                        }
                    }
                }

                // CompleteDocking is called with true, and its result is the rectangle returned to
                // the caller.
                return dockingHandler.CompleteDocking(true);
            }
        }

        /// <summary>
        /// Walks the objects like PositionDockedObjects and stops before upToObject, but returns
        /// the DockingHandler without completing it, so the caller receives the partial docking
        /// state.
        /// </summary>
        public DockingHandler PositionDockedObjectsUpTo(Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw, bool withinPlotArea, List<GraphBaseObject> ignoreObjects, GraphBaseObject upToObject = null)
        {
            CheckParameter.ForNull(ignoreObjects, "ignoreObjects");
            lock (_key)
            {
                DockingHandler dockingHandler = new DockingHandler(bounds, whatToDraw, withinPlotArea, graphics, this);

                foreach (IGraphBaseObject obj in _graphObjects)
                {
                    GraphBaseObject graphObject = obj as GraphBaseObject;
                    if (graphObject != null)
                    {
                        if (!ignoreObjects.Contains(graphObject))
                        {
                            if (upToObject != null && obj == upToObject)
                                break;
                            dockingHandler.PositionDockedObject(graphObject);
                        }
                    }
                }

                return dockingHandler;
            }
        }

        /// <summary>
        /// Places one docked object against the current remaining bounds and returns the bounds
        /// left for the next object. An object is skipped, and the bounds returned unchanged, when
        /// it is undocked, excluded by whatToDraw, not displayed, or when its plot-area limit does
        /// not match withinPlotArea. The client rectangle starts at the remaining bounds' origin
        /// with the required width and is then moved per side. Objects with DockWithinArea set are
        /// placed without consuming space.
        /// </summary>
        public RectangleF PositionDockedObject(GraphBaseObject graphObject, Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw, bool withinPlotArea)
        {
            CheckParameter.ForNull(graphObject, "graphObject");
            CheckParameter.ForNull(graphics, "graphics");
            RectangleF accDockingBounds = bounds;
            // The test reads as ((LimitWithinPlotArea nonzero) == withinPlotArea), so a single
            // pass handles either the plot-area-limited objects or the others, never both.
            if (graphObject.IsDocked && (uint)graphObject.LimitWithinPlotArea != 0 == withinPlotArea && graphObject.ShouldDraw(whatToDraw) && graphObject.Displayed)
            {
                RectangleF rectangle = accDockingBounds;
                SizeF requiredSize = graphObject.GetRequiredSize(graphics, whatToDraw);
                rectangle.Width = requiredSize.Width;

                GraphDisplayObject displayObject = graphObject.DisplayObject;
                switch (graphObject.XPosition)
                {
                    // Left example: bounds X 0 and Width 500, required width 80, and offsets of 5
                    // on each side give rectangle X 5 and leave bounds X 90, Width 410. If the
                    // object plus its offsets is wider than what remains, the bounds collapse to
                    // zero width at their right edge instead of going negative.
                    case XDisplayPosition.Left:
                        if (!graphObject.DockWithinArea)
                        {
                            int dockingOffsetLeft = displayObject.DockingOffsetLeft;
                            rectangle.X += dockingOffsetLeft;
                            float xNewBoundsLeft = requiredSize.Width + dockingOffsetLeft + displayObject.DockingOffsetRight;
                            if (xNewBoundsLeft > accDockingBounds.Width)
                            {
                                accDockingBounds.X += accDockingBounds.Width;
                                accDockingBounds.Width = 0f;
                            }
                            else
                            {
                                accDockingBounds.X += xNewBoundsLeft;
                                accDockingBounds.Width -= xNewBoundsLeft;
                            }
                        }
                        break;

                    // Right docking pins the object at the right edge minus its width and both
                    // offsets. With bounds X 90, Width 410, width 80 and offsets of 5, it lands at
                    // 500 - 90 = 410 and the width shrinks to 410 - (90 + 5) = 315. An object that
                    // does not fit is pinned at the left edge plus its left offset, and the width
                    // drops to zero. With DockWithinArea set, the width is left unchanged.
                    case XDisplayPosition.Right:
                        {
                            float xWidth = requiredSize.Width + displayObject.DockingOffsetRight + displayObject.DockingOffsetLeft;
                            if (xWidth > accDockingBounds.Width)
                            {
                                rectangle.X = accDockingBounds.X + displayObject.DockingOffsetLeft;
                                if (!graphObject.DockWithinArea)
                                {
                                    accDockingBounds.Width = 0f;
                                }
                            }
                            else
                            {
                                rectangle.X = accDockingBounds.Right - xWidth;
                                if (!graphObject.DockWithinArea)
                                {
                                    accDockingBounds.Width -= xWidth + displayObject.DockingOffsetLeft;
                                }
                            }
                        }
                        break;

                    // Centering shifts the object only when it is narrower than the remaining
                    // width; otherwise it starts at the left edge. Centered objects never reduce
                    // the bounds.
                    case XDisplayPosition.Center:
                        rectangle.X = accDockingBounds.Left;
                        if (rectangle.Width < accDockingBounds.Width)
                        {
                            rectangle.X += accDockingBounds.Width / 2f - rectangle.Width / 2f;
                        }
                        break;

                    // Full width replaces the required width with all remaining width and keeps X
                    // at the bounds' left edge; the bounds are not reduced.
                    case XDisplayPosition.FullWidth:
                        rectangle.Width = accDockingBounds.Width;
                        break;

                    // Any other horizontal position takes X from the object's stored logical
                    // Location, converted to client space.
                    default:
                        rectangle.X = LogicalToClient(graphObject.Location).X;
                        break;
                }

                // The vertical pass mirrors the horizontal one and works on the bounds already
                // reduced by the horizontal case, so an object docked both left and top takes
                // space on both axes.
                rectangle.Height = requiredSize.Height;
                switch (graphObject.YPosition)
                {
                    // Top mirrors Left: the offset is added to Y, and the bounds move down and
                    // shorten. They collapse to zero height at the bottom edge when the object
                    // does not fit.
                    case YDisplayPosition.Top:
                        if (!graphObject.DockWithinArea)
                        {
                            int dockingOffsetTop = displayObject.DockingOffsetTop;
                            rectangle.Y += dockingOffsetTop;
                            float yNewBoundsTop = requiredSize.Height + dockingOffsetTop + displayObject.DockingOffsetBottom;
                            if (yNewBoundsTop > accDockingBounds.Height)
                            {
                                accDockingBounds.Y += accDockingBounds.Height;
                                accDockingBounds.Height = 0f;
                            }
                            else
                            {
                                accDockingBounds.Y += yNewBoundsTop;
                                accDockingBounds.Height -= yNewBoundsTop;
                            }
                        }
                        break;

                    // Bottom example: bounds Y 0 and Height 300, required height 20, and offsets
                    // of 2 on each side place the object at Y 276 and leave Height 300 - (24 + 2)
                    // = 274 unless DockWithinArea is set. An object that does not fit sits at the
                    // top edge with no offset, and the height drops to zero.
                    case YDisplayPosition.Bottom:
                        {
                            float yHeight = requiredSize.Height + displayObject.DockingOffsetBottom + displayObject.DockingOffsetTop;
                            if (yHeight > accDockingBounds.Height)
                            {
                                rectangle.Y = accDockingBounds.Y;
                                if (!graphObject.DockWithinArea)
                                {
                                    accDockingBounds.Height = 0f;
                                }
                            }
                            else
                            {
                                rectangle.Y = accDockingBounds.Bottom - yHeight;
                                if (!graphObject.DockWithinArea)
                                {
                                    accDockingBounds.Height -= yHeight + displayObject.DockingOffsetTop;
                                }
                            }
                        }
                        break;

                    // Vertical centering applies only when the object is shorter than the
                    // remaining height and never reduces the bounds.
                    case YDisplayPosition.Center:
                        rectangle.Y = accDockingBounds.Top;
                        if (rectangle.Height < accDockingBounds.Height)
                        {
                            rectangle.Y = accDockingBounds.Top + accDockingBounds.Height / 2f - rectangle.Height / 2f;
                        }
                        break;

                    // Any other vertical position takes Y from the object's logical Location.
                    default:
                        rectangle.Y = LogicalToClient(graphObject.Location).Y;
                        break;
                }

                // The display rectangle rounds width and height up to whole pixels, while the
                // logical rectangle is converted from the unrounded client rectangle.
                graphObject.SetDisplayLocation(new RectangleF(
                    rectangle.X,
                    rectangle.Y,
                    (float)Math.Ceiling(rectangle.Width),
                    (float)Math.Ceiling(rectangle.Height)), ClientToLogical(rectangle));
            }
            // The bounds are returned even when the object was skipped, so callers can chain the
            // call object by object.
            return accDockingBounds;
        }

        /// <summary>
        /// Positions every undocked GraphBaseObject inside bounds with all edges kept inside, in
        /// _graphObjects order. Without a display, nothing happens.
        /// </summary>
        public void PositionUndockedObjects(Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw)
        {
            if (_mainGraphDisplay != null)
            {
                lock (_key)
                {
                    foreach (IGraphBaseObject obj in _graphObjects)
                    {
                        GraphBaseObject graphObject = obj as GraphBaseObject;
                        if (graphObject != null)
                        {
                            if (!obj.IsDocked)
                            {
                                graphObject.Position(graphics, bounds, _mainGraphDisplay, LimitWithinFlags.AllInside, whatToDraw, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to the axes collection, which decides whether a recalculation is needed.
        /// </summary>
        public void CalculateScalesIfRequired()
        {
            _axes.CalculateScalesIfRequired();
        }

        /// <summary>
        /// Delegates to the axes collection's check of normalized variables.
        /// </summary>
        public void CheckNormalizedVariables()
        {
            _axes.CheckNormalizedVariables();
        }

        /// <summary>
        /// Determines if a passed variable has relationship to a normalized variable
        /// </summary>
        /// <param name="variable">A variable to check whether or not it's related to a real normalized variable</param>
        /// <returns>True if the variable is related to a normalized variable, false if not</returns>
        public static bool IsNormalizedVariable(IVariableDisplay variable)
        {
            bool returnValue = false;
            IVariableRelationships variableRelationships = variable as IVariableRelationships;
            if (variableRelationships != null)
            {
                // Only an index above zero counts. A variable that is not an
                // IVariableRelationships, or an index of zero or less, gives false.
                returnValue = variableRelationships.GetVariableRelationshipIndex(Variable.NormalizedRelationship) > 0;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns a new empty list when the variable exposes no relationships; otherwise it
        /// returns the list from GetRelatedVariables as it comes.
        /// </summary>
        public static List<Guid> GetRelatedNormalizedVariables(IVariableDisplay variable)
        {
            List<Guid> normalizedVariables = new List<Guid>();
            IVariableRelationships variableRelationships = variable as IVariableRelationships;
            if (variableRelationships != null)
            {
                normalizedVariables = variableRelationships.GetRelatedVariables(Variable.NormalizedRelationship);
            }
            return normalizedVariables;
        }

        /// <summary>
        /// True when there are no curves at all; otherwise true as soon as one GraphResultsMatrix
        /// can calculate normalized variables. Curves of other IGraphResultsMatrix types are
        /// ignored, so a graph holding only such curves gives false.
        /// </summary>
        public bool CanCalculateNormalizedVariables()
        {
            if (_curves.Count == 0)
            {
                return true;
            }
            bool canCalcFuncVars = false;
            foreach (IGraphResultsMatrix results in _curves)
            {
                GraphResultsMatrix graphResults = results as GraphResultsMatrix;
                if (graphResults != null)
                {
                    if (graphResults.CanCalculateNormalizedVariables)
                    {
                        canCalcFuncVars = true;
                        break;
                    }
                }
            }
            return canCalcFuncVars;
        }

        /// <summary>
        /// Axis layout is done entirely by the axes collection, which returns the bounds it leaves.
        /// </summary>
        public RectangleF PositionAxes(Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw)
        {
            return _axes.PositionAxes(graphics, bounds, whatToDraw);
        }

        /// <summary>
        /// The scroll bar members forward to the scroll bar helper. All of them except
        /// GetVisibleScrollBarSize check the helper for null first.
        /// </summary>
        internal RectangleF RemoveScrollBarsFromBounds(RectangleF bounds, RectangleF graphRectangle, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(_scrollBars, "_scrollBars");
            return _scrollBars.RemoveScrollBarsFromBounds(bounds, graphRectangle, whatToDraw);
        }

        public SizeF GetVisibleScrollBarSize()
        {
            return _scrollBars.GetVisibleScrollBarSize();
        }

        /// <summary>
        /// Skipped entirely while UpdateInformation is null, before the helper is even checked.
        /// </summary>
        public void UpdateScrollBars()
        {
            if (UpdateInformation != null)
            {
                CheckParameter.ForNull(_scrollBars, "_scrollBars");
                _scrollBars.UpdateScrollBars(UpdateInformation);
            }
        }

        internal bool CheckScrollBars(RectangleF graphRectangle, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(whatToDraw, "whatToDraw");
            CheckParameter.ForNull(_scrollBars, "_scrollBars");
            return _scrollBars.CheckScrollBars(graphRectangle, whatToDraw);
        }

        internal void PositionScrollBars(RectangleF graphRectangle, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(_scrollBars, "_scrollBars");
            _scrollBars.PositionScrollBars(graphRectangle, whatToDraw);
        }

        public void CreateScrollBars()
        {
            CheckParameter.ForNull(_scrollBars, "_scrollBars");
            _scrollBars.CreateScrollBars();
        }

        internal void HideScrollBars()
        {
            CheckParameter.ForNull(_scrollBars, "_scrollBars");
            _scrollBars.HideScrollBars();
        }

        #region Update

        /// <summary>
        /// Only a top-level graph touches the control; a graph with a Parent returns at once. When
        /// redraws are not suspended, the control's bitmap flag is set, the whole control is
        /// invalidated, and ForceUpdate.Yes paints synchronously. While _suspendRedrawCount is
        /// above zero, the request is folded into DoRegenerateBitmap through
        /// ElteVan.UpdateRegenerateBitmap, DoInvalidate is set, and the control is left untouched.
        /// </summary>
        public override void Invalidate(ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap)
        {
            if (Parent != null)
            {
                return;
            }
            if (ParentControl != null)
            {
                if (_suspendRedrawCount == 0)
                {
                    ParentControl.ForceRegenerateBitmap(regenerateBitmap);
                    ParentControl.Invalidate();
                    if (forceUpdate == ForceUpdate.Yes)
                    {
                        ParentControl.Update();
                    }
                }
                else
                {
                    DoRegenerateBitmap = ElteVan.UpdateRegenerateBitmap(DoRegenerateBitmap, regenerateBitmap);
                    DoInvalidate = true;
                }
            }
        }

        /// <summary>
        /// Defaults to regenerating the bitmap.
        /// </summary>
        public override void Invalidate(ForceUpdate forceUpdate)
        {
            Invalidate(forceUpdate, RequireRegenerateBitmap.Yes);
        }

        public override void Invalidate(RectangleF rectangle, ForceUpdate forceUpdate)
        {
            Invalidate(rectangle, forceUpdate, RequireRegenerateBitmap.Yes);
        }

        /// <summary>
        /// The rectangle variant truncates the float rectangle to whole pixels for the control and
        /// forwards the bitmap flag only when it is nonzero. While redraws are suspended, the first
        /// request stores its rectangle in RectangleToInvalidate. A second request clears
        /// DoInvalidateRectangle and sets DoInvalidate, widening the pending work to the whole
        /// control instead of merging the rectangles. A third stores a rectangle again, while
        /// DoInvalidate stays set.
        /// </summary>
        public override void Invalidate(RectangleF rectangle, ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap)
        {
            if (Parent != null)
            {
                return;
            }
            if (ParentControl != null)
            {
                Rectangle r = new Rectangle((int)rectangle.X, (int)rectangle.Y, (int)rectangle.Width, (int)rectangle.Height);
                if (_suspendRedrawCount == 0)
                {
                    if ((uint)regenerateBitmap != 0)
                    {
                        ParentControl.ForceRegenerateBitmap(regenerateBitmap);
                    }
                    ParentControl.Invalidate(r);
                    if (forceUpdate == ForceUpdate.Yes)
                    {
                        ParentControl.Update();
                    }
                }
                else
                {
                    DoRegenerateBitmap = ElteVan.UpdateRegenerateBitmap(DoRegenerateBitmap, regenerateBitmap);
                    if (DoInvalidateRectangle)
                    {
                        DoInvalidate = true;
                        DoInvalidateRectangle = false;
                    }
                    else
                    {
                        DoInvalidateRectangle = true;
                        RectangleToInvalidate = rectangle;
                    }
                }
            }
        }

        /// <summary>
        /// A child graph defers to the base implementation. A top-level graph updates the control
        /// only when redraws are not suspended, going through Invoke when called from a thread
        /// other than the control's.
        /// </summary>
        public override void UpdateWindow()
        {
            if (Parent != null)
            {
                base.UpdateWindow();
                return;
            }
            if (ParentControl != null)
            {
                if (_suspendRedrawCount == 0)
                {
                    if (ParentControl.InvokeRequired)
                        ParentControl.Invoke((MethodInvoker)delegate { ParentControl.Update(); });
                    else
                        ParentControl.Update();
                }
            }
        }

        /// <summary>
        /// While a bitmap is being generated, repositioning does not run; RepositionRequired is set
        /// and the draw is asked to restart. Otherwise the display repositions at once, and without
        /// a display nothing happens.
        /// </summary>
        public override void ForceReposition(ForceUpdate forceUpdate)
        {
            if (GeneratingBitmap)
            {
                RepositionRequired = true;
                StopDraw = StopDrawState.Restart;
            }
            else
            {
                if (_mainGraphDisplay != null)
                {
                    _mainGraphDisplay.ForceReposition(forceUpdate);
                }
            }
        }

        public override void ForceReposition()
        {
            ForceReposition(ForceUpdate.No);
        }

        /// <summary>
        /// Branches like ForceReposition, but the display repositions without invalidating.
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
        /// Repositions a single object, in its resize form when beingResized is set. The bounds are
        /// the graph rectangle when the object has a plot-area limit, and the display's docking
        /// bounds otherwise. A redraw is requested both before and after positioning, but not while
        /// the display is already positioning objects.
        /// </summary>
        public void PositionObject(GraphBaseObject graphObject, bool beingResized, IGraphObjectsEnabled whatToDraw)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(ParentControl, "ParentControl");
                if (graphObject != null)
                {
                    if (!_mainGraphDisplay.PositioningObjects)
                    {
                        graphObject.Redraw(ForceUpdate.Yes);
                    }
                    // This temporary Graphics is used for measuring and is disposed before the
                    // second redraw.
                    using (Graphics g = ParentControl.CreateGraphics())
                    {
                        RectangleF bounds = (int)graphObject.LimitWithinPlotArea != 0
                            ? _mainGraphDisplay.GraphRectangle
                            : _mainGraphDisplay.DockingBounds;

                        if (beingResized)
                        {
                            graphObject.PositionAfterResize(g, bounds, _mainGraphDisplay, LimitWithinFlags.AllInside);
                        }
                        else
                        {
                            graphObject.Position(g, bounds, _mainGraphDisplay, LimitWithinFlags.AllInside, whatToDraw, false);
                        }
                    }
                    if (!_mainGraphDisplay.PositioningObjects)
                    {
                        graphObject.Redraw(ForceUpdate.Yes);
                    }
                }
            }
        }

        /// <summary>
        /// Snapshots each GraphBaseObject's position in _graphObjects order; this method reads the
        /// list without taking _key.
        /// </summary>
        public List<GraphObjectPosition> GetObjectPositions()
        {
            List<GraphObjectPosition> returnValue = new List<GraphObjectPosition>();
            foreach (IGraphBaseObject obj in _graphObjects)
            {
                GraphBaseObject graphObject = obj as GraphBaseObject;
                if (graphObject != null)
                {
                    returnValue.Add(graphObject.RememberPosition());
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Restores the snapshots from GetObjectPositions by asking each one to reinstate itself,
        /// so the current contents of _graphObjects are not consulted. A null list is ignored.
        /// </summary>
        public void ReinstatePositions(List<GraphObjectPosition> positions)
        {
            if (positions != null)
            {
                foreach (GraphObjectPosition pos in positions)
                {
                    pos.ReinstatePosition();
                }
            }
        }
        #endregion Update

        #region Event handlers

        /// <summary>
        /// After results are added, the point stamps for the new results are reinstated and the
        /// display and ribbon handler are told. Scaling is marked for recalculation before the
        /// reposition, so the new layout uses the new scale, and the notifications go out last.
        /// </summary>
        void CurvesResultsAdded(object sender, ResultsEventArgs e)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_annotations, "_annotations");
                CheckParameter.ForNull(_curveSettingsRibbonHandler, "_curveSettingsRibbonHandler");

                _annotations.ReinstatePointStamps(e.ResultsMatrix, true);

                _mainGraphDisplay.OnResultsAdded(e);
                _curveSettingsRibbonHandler.OnSelectionChanged();

                _axes.ForceRecalculateScaling();
                ForceReposition();
                OnAvailableObjectsChanged();
                OnGraphContentsChanged();
            }
        }

        /// <summary>
        /// Cleans up everything tied to the results matrix that is about to go: its point stamps,
        /// its display state, the cursors attached to it and its curve override entry. Null results
        /// or a missing display skip the cleanup, and nothing happens after disposal.
        /// </summary>
        void CurvesResultsRemoving(object sender, ResultsEventArgs e)
        {
            if (!AlreadyDisposed)
            {
                if (e.ResultsMatrix != null && _mainGraphDisplay != null)
                {
                    CheckParameter.ForNull(_annotations, "_annotations");
                    CheckParameter.ForNull(_curvesSettings, "_curvesSettings");

                    _annotations.RemoveAllPointStamps(e.ResultsMatrix);
                    _mainGraphDisplay.OnResultsRemoving(e);
                    _cursors.RemoveAllCursors(e.ResultsMatrix);
                    _curvesSettings.CurveOverrides.Remove(e.ResultsMatrix);
                }
            }
        }

        /// <summary>
        /// After removal, the display and ribbon handler are told, scaling is marked for
        /// recalculation, and shading attached to the curve is removed. The layout is redone before
        /// the notifications go out.
        /// </summary>
        void CurvesResultsRemoved(object sender, ResultsEventArgs e)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_curveSettingsRibbonHandler, "_curveSettingsRibbonHandler");

                _mainGraphDisplay.OnResultsRemoved(e);
                _curveSettingsRibbonHandler.OnSelectionChanged();

                _axes.ForceRecalculateScaling();
                RemoveShadingAttachedToCurve(e.ResultsMatrix);

                // With one legend entry per file, the per-file override entry is dropped only once
                // no remaining curve shares the removed curve's file id.
                if (_legend.LegendEntryType == LegendEntryType.OnePerFile)
                {
                    //do not have the curve settings anymore if all the curves for this file are removed
                    if (!CurvesContainsFile(e.ResultsMatrix))
                    {
                        _curvesSettings.CurveOverrides.Remove(e.ResultsMatrix.FileId);
                    }
                }

                ForceReposition();
                OnAvailableObjectsChanged();
                OnGraphContentsChanged();
            }
        }

        /// <summary>
        /// Check if file for curve is still being used elsewhere
        /// </summary>
        /// <param name="resultsMatrix">the current removed curve</param>
        private bool CurvesContainsFile(IGraphResultsMatrix resultsMatrix)
        {
            bool result = false;
            // An empty file id returns false without scanning; otherwise the scan stops at the
            // first curve in Curves with the same file id.
            if (resultsMatrix.FileId != Guid.Empty)
            {
                foreach (IGraphResultsMatrix c in Curves)
                {
                    Guid curveFileId = c.FileId;
                    if (curveFileId == resultsMatrix.FileId)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        #endregion Event handlers
    }
}
