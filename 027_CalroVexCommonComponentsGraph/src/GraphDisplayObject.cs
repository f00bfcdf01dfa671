/*
 * Provides the abstract base for graph objects drawn on screen. Each one pairs a display rectangle
 * (Location, in client coordinates) with a GraphBaseObject definition that holds the capability
 * flags, docking state and logical position. Most capability properties forward to the definition
 * and fall back to false, empty or zero when it is null. Mouse drags pass from OnMouseMove into
 * creation dragging, sizing or moving. Sizing builds a new rectangle and hands it to MoveObject,
 * which limits it and calls RepositionObject. RepositionObject invalidates the old bounds, calls
 * UpdateLocation (Location first, then SetDefinitionLocation for docking sides and logical
 * location) and invalidates the new bounds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph
	{
	public abstract class GraphDisplayObject : IDisposable
		{
		/// <summary>
		/// Shared by all instances and incremented by each constructor, so every object gets its
		/// own ThisCount in creation order.
		/// </summary>
		private static int _objectCount;

		/// <summary>
		/// Only written through the Location setter, so OnLocationChanged fires whenever the
		/// rectangle really changes.
		/// </summary>
		private RectangleF _location;

		private MainGraph _parent;

		private GraphBaseObject _definition;

		#region Public Member Variables

		/// <summary>
		/// Action codes for GetCursor: MoveAction gives the size-all cursor for movable objects and
		/// InlineEditAction the I-beam for inline-editable ones.
		/// </summary>
		public const int MoveAction = 0;

		public const int InlineEditAction = 1;

		#endregion Public Member Variables

		#region Constructors

		protected GraphDisplayObject(MainGraph parent, GraphBaseObject definition)
			{
			_parent = parent;
			_definition = definition;
			ThisCount = _objectCount++;
			}

		/// <summary>
		/// Leaves parent and definition null, so the forwarding properties report false, empty or
		/// zero until a derived class sets Definition; Parent stays null.
		/// </summary>
		protected GraphDisplayObject()
			{
			ThisCount = _objectCount++;
			}

		#endregion Constructors

		#region Frequenty Overridden Properties

		/// <summary>
		/// The capability and state properties from here down read the definition and return false
		/// without one; derived classes override them per object type.
		/// </summary>
		public virtual bool Visible => _definition != null && _definition.Visible;

		public virtual bool IsSelected => _definition != null && _definition.IsSelected;

		/// <summary>
		/// The object that is selected when this display object is hit; by default it is the
		/// definition itself.
		/// </summary>
		public virtual IGraphObject SelectionObject => Definition;

		public GraphBaseObject Definition
			{
			get => _definition;
			protected set => _definition = value;
			}

		public int ThisCount { get; private set; }

		public virtual bool IsMoving
			{
			// Without a definition the getter reports false and the setter does nothing;
			// IsBeingCreated and Group behave the same way.
			get => _definition?.IsMoving ?? false;
			set
				{
				if (_definition != null)
					{
					_definition.IsMoving = value;
					}
				}
			}

		public bool IsBeingCreated
			{
			get => _definition?.IsBeingCreated ?? false;
			set
				{
				if (_definition != null)
					{
					_definition.IsBeingCreated = value;
					}
				}
			}

		public virtual bool IsTransparent => true;

		public virtual bool CanSelect => _definition != null && _definition.CanSelect;

		public virtual bool CanMultiSelect => _definition != null && _definition.CanMultiSelect;

		public virtual bool CanMove => _definition != null && _definition.CanMove;

		public virtual bool CanSize => _definition != null && _definition.CanSize;

		public virtual bool CanDelete => _definition != null && _definition.CanDelete;

		public virtual bool CanEdit => _definition != null && _definition.CanEdit;

		public virtual bool CanInlineEdit => _definition != null && _definition.CanInlineEdit;

		public virtual bool CanGroup => _definition != null && _definition.CanGroup;

		/// <summary>
		/// The setter compares first, so assigning an equal rectangle neither stores it nor raises
		/// OnLocationChanged.
		/// </summary>
		public virtual RectangleF Location
			{
			get => _location;
			set
				{
				if (_location != value)
					{
					_location = value;
					OnLocationChanged();
					}
				}
			}

		public virtual RectangleF RedrawBounds
			{
			get
				{
				// Adds one pixel to the width and height so that an outline drawn along the right
				// and bottom edges is included in the invalidated area.
				var result = new RectangleF( _location.X, _location.Y, _location.Width + 1, _location.Height + 1 );
				
				if (IsSelected)
					{
					// Handles are centred on the edges and reach handleSize beyond them. Example:
					// Location (10,10,100,50) gives (10,10,101,51), and inflating by 3x3 gives
					// (7,7,107,57).
					SizeF handleSize = GetHandleSize();
					result.Inflate(handleSize.Width, handleSize.Height);
					}

				RectangleF shadowBounds = this.ShadowBounds;
				if (!shadowBounds.IsEmpty)
					{
					// Takes the union with any shadow rectangle so that invalidation repaints the
					// shadow too; an empty shadow (the default) is skipped.
					float left = Math.Min(result.Left, shadowBounds.Left);
					float right = Math.Max(result.Right, shadowBounds.Right);
					float top = Math.Min(result.Top, shadowBounds.Top);
					float bottom = Math.Max(result.Bottom, shadowBounds.Bottom);
					result = new RectangleF(left, top, right - left, bottom - top);
					}
				return result;
				}
			}

		public virtual RectangleF ShadowBounds => RectangleF.Empty;

		public IGroupGraphObject Group
			{
			get => _definition?.Group;
			set
				{
				if (_definition != null)
					{
					_definition.Group = value;
					}
				}
			}

		/// <summary>
		/// Zero means no plot-area limiting; LimitObjectWithinPlotAreaIfRequired and
		/// SetDefinitionLocation both test for it.
		/// </summary>
		public virtual LimitWithinFlags LimitWithinPlotArea => _definition?.LimitWithinPlotArea ?? 0;

		#endregion Frequenty Overridden Properties

		/// <summary>
		/// Without a definition, the object contents are drawn in full colour.
		/// </summary>
		public virtual DrawingPart ObjectDrawingPart => Definition!=null ? Definition.ObjectDrawingPart : DrawingPart.ObjectContents | DrawingPart.FullColor;

		public PointF StartPosition
			{
			// Start and end points that DragBoundingRectangle uses while the object is being
			// created; reads return empty and writes are dropped without a definition.
			get => Definition != null ? Definition.StartPosition : PointF.Empty;
			set
				{
				if (Definition != null)
					{
					Definition.StartPosition = value;
					}
				}
			}

		public PointF EndPosition
			{
			get => Definition != null ? Definition.EndPosition : PointF.Empty;
			set
				{
				if (Definition != null)
					{
					Definition.EndPosition = value;
					}
				}
			}

		/// <summary>
		/// Extra margins around Location that count as part of the object when it is kept inside
		/// the client area and when docking is decided; the base uses zero on every side.
		/// </summary>
		public virtual int DockingOffsetLeft => 0;

		public virtual int DockingOffsetRight => 0;

		public virtual int DockingOffsetTop => 0;

		public virtual int DockingOffsetBottom => 0;

		public virtual bool InlineEditSingleItem => true;

		public bool AlreadyDisposed { get; protected set; }

		protected MainGraph Parent => _parent;

		/// <summary>
		/// Reads Parent.ParentControl without a null check, so it needs the object to be attached.
		/// </summary>
		protected RectangleUnits GraphRectangleUnits => Parent.ParentControl.Resolution.GraphRectangleUnits;

		/// <summary>
		/// Falls back to 1 when the object is not attached to a control.
		/// </summary>
		protected float FontRatio => (Parent != null && Parent.ParentControl != null) ? Parent.ParentControl.FontRatio : 1f;

		/// <summary>
		/// Docked state recorded in OnMouseDown so that OnMouseUpWhenDocking can tell whether the
		/// drag changed the docking.
		/// </summary>
		private bool IsDockedAtMoveStart { get; set; }

		public bool PreventClearLocationForRelativePosition { get; protected set; }

		#region Public Instance Methods

		/// <summary>
		/// Derived classes render here. whatToDraw selects which parts to draw, and null means all
		/// of them, as in the GetDoDraw helpers.
		/// </summary>
		public abstract bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph);

		/// <summary>
		/// SizeObjectAllowDocking uses the result as the natural size when it re-anchors a docked
		/// object; ResetLocation calls it only for its side effects.
		/// </summary>
		public abstract SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw);

		#endregion Public Instance Methods

		#region Protected Instance Methods

		/// <summary>
		/// Handles are drawn only when the object is selected and the SelectionHandles part is
		/// enabled.
		/// </summary>
		protected virtual void DrawSelectionHandles(Graphics graphics, IGraphObjectsEnabled whatToDraw)
			{
			if (IsSelected && GetDoDrawSelectionHandles(whatToDraw))
				{
				DrawSelectionHandles(graphics, Location, GetHandleSize(), CanMove, CanSize);
				}
			}

		/// <summary>
		/// Draws the four corner handles, plus the four edge-midpoint handles when the object can
		/// be sized. Handles are filled white for movable objects and black for fixed ones.
		/// </summary>
		protected static void DrawSelectionHandles(Graphics graphics, RectangleF location, SizeF handleSize, bool canMove, bool canSize)
			{
			DrawSelectionHandle(graphics, new PointF(location.X, location.Y), handleSize, canMove);
			DrawSelectionHandle(graphics, new PointF(location.X, location.Y + location.Height), handleSize, canMove);
			DrawSelectionHandle(graphics, new PointF(location.X + location.Width, location.Y), handleSize, canMove);
			DrawSelectionHandle(graphics, new PointF(location.X + location.Width, location.Y + location.Height), handleSize, canMove);

			if (canSize)
				{
				DrawSelectionHandle(graphics, new PointF(location.Left, location.Y + location.Height/2), handleSize, canMove);
				DrawSelectionHandle(graphics, new PointF(location.Right, location.Y + location.Height/2), handleSize, canMove);
				DrawSelectionHandle(graphics, new PointF(location.X + location.Width/2, location.Top), handleSize, canMove);
				DrawSelectionHandle(graphics, new PointF(location.X + location.Width/2, location.Bottom), handleSize, canMove);
				}
			}

		/// <summary>
		/// Uses the same handle layout, but first outlines the rectangle, dashed 10 on and 3 off
		/// unless showSolidLine is set. The pen is disposed before the handles are drawn.
		/// </summary>
		protected static void DrawSelectionHandlesAndLines(Graphics graphics, RectangleF location, SizeF handleSize, bool canMove, bool canSize, bool showSolidLine)
			{
			using (var pen = new Pen(Color.Black, 1.0f))
				{
				if (!showSolidLine)
					{
					pen.DashPattern = new float[] { 10, 3 };
					}
				graphics.DrawRectangle(pen, location.X, location.Y, location.Width, location.Height);
				}

			DrawSelectionHandle(graphics, new PointF(location.X, location.Y), handleSize, canMove);
			DrawSelectionHandle(graphics, new PointF(location.X, location.Y + location.Height), handleSize, canMove);
			DrawSelectionHandle(graphics, new PointF(location.X + location.Width, location.Y), handleSize, canMove);
			DrawSelectionHandle(graphics, new PointF(location.X + location.Width, location.Y + location.Height), handleSize, canMove);

			if (canSize)
				{
				DrawSelectionHandle(graphics, new PointF(location.Left, location.Y + location.Height/2), handleSize, canMove);
				DrawSelectionHandle(graphics, new PointF(location.Right, location.Y + location.Height/2), handleSize, canMove);
				DrawSelectionHandle(graphics, new PointF(location.X + location.Width/2, location.Top), handleSize, canMove);
				DrawSelectionHandle(graphics, new PointF(location.X + location.Width/2, location.Bottom), handleSize, canMove);
				}
			}

		public static bool GetDoDrawSelectionHandles(IGraphObjectsEnabled whatToDraw)
			{
			// A null whatToDraw means everything is drawn; GetDoDrawObjectContents follows the
			// same rule.
			bool result = whatToDraw == null || whatToDraw.Enabled(DrawingPart.SelectionHandles);
			return result;
			}

		public static bool GetDoDrawObjectContents(IGraphObjectsEnabled whatToDraw)
			{
			bool result = whatToDraw == null || whatToDraw.Enabled(DrawingPart.ObjectContents);
			return result;
			}

		protected void DrawSelectionHandle(Graphics graphics, PointF point)
			{
			DrawSelectionHandle(graphics, point, GetHandleSize(), CanMove);
			}

		protected static void DrawSelectionHandle(Graphics graphics, PointF point, SizeF handleSize, bool canMove)
			{
			Brush brush = canMove ? Brushes.White : Brushes.Black;
			// A multiplier of 2 gives a circle whose diameter is twice handleSize, centred on the
			// point.
			DrawSelectionHandle(graphics, point, handleSize, 2, brush, Pens.Black);
			}

		protected static void DrawSelectionHandle(Graphics graphics, PointF point, SizeF handleSize, float sizeMultiplier, Brush brush, Pen pen)
			{
			// Example: point (50,20) with handle 3x3 and multiplier 2 gives (47,17,6,6), centred
			// on the point.
			var rect = new RectangleF(point.X - handleSize.Width, point.Y - handleSize.Height, handleSize.Width * sizeMultiplier, handleSize.Height * sizeMultiplier);

			graphics.FillEllipse(brush, rect);
			graphics.DrawEllipse(pen, rect);
			}

		protected Color GetForegroundColor(Color color, IGraphObjectsEnabled whatToDraw)
			{
			// When the FullColor part is disabled, every foreground colour becomes black, giving
			// monochrome output.
			if (whatToDraw == null || whatToDraw.Enabled(DrawingPart.FullColor))
				{
				return color;
				}
			return Color.Black;
			}

		public virtual void ReinstatePosition(GraphObjectPosition position)
			{
			// An empty DisplayLocation carries no stored position, so the current Location is
			// kept.
			if (!position.DisplayLocation.IsEmpty)
				{
				Location = position.DisplayLocation;
				}
			}

		public virtual bool OnMouseDown(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, HitTestResult hitTestResult)
			{
			// Dereferences Definition, so a definition must be present when a press reaches this
			// object.
			IsDockedAtMoveStart = Definition.IsDocked;
			return false;
			}

		public virtual bool OnMouseDownAfterSelect(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, HitTestResult hitTestResult)
			{
			return false;
			}

		/// <summary>
		/// Double-click is handled in two stages: this method decides actionRequired and
		/// ActionMouseDoubleClick carries it out. The base decides nothing and does nothing.
		/// </summary>
		public virtual void OnMouseDoubleClick(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, out object actionRequired)
			{
			actionRequired = null;
			}

		public virtual void ActionMouseDoubleClick(object actionRequired)
			{
			}

		/// <summary>
		/// NB Usually over-ridden instead of calling this version
		/// </summary>
		public virtual bool OnMouseMove(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
			{
			return false;
			}

		/// <summary>
		/// While the object is being created, a drag stretches the creation rectangle and the
		/// result stays false. Otherwise only movable objects respond: they size when a handle is
		/// grabbed and sizing is allowed, and move by moveBy in every other case. Returns whether
		/// the location changed.
		/// </summary>
		public virtual bool OnMouseMove(MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
			{
			bool result = false;
			if (IsBeingCreated)
				{
				DragBoundingRectangle(moveBy, mainGraphDisplay);
				}
			else
				{
				if (CanMove)
					{
					if (sizingAction != SizingAction.None && CanSize)
						{
						result = SizeObject(e, moveBy, mainGraphDisplay, sizingAction);
						}
					else
						{
						result = MoveObject(e.Location, moveBy, mainGraphDisplay, sizingAction);
						}
					}
				}
			return result;
			}

		/// <summary>
		/// Moves the end corner by moveBy and rebuilds Location as the normalised rectangle between
		/// the start and end points. The whole step is dropped when the new end point, truncated to
		/// integers, falls outside the display's bounding rectangle. The old bounds are invalidated
		/// before the change and the new ones after, so both areas repaint.
		/// </summary>
		private void DragBoundingRectangle(SizeF moveBy, MainGraphDisplay mainGraphDisplay)
			{
			PointF startPosition = StartPosition;
			PointF endPosition = EndPosition;
			endPosition = new PointF(endPosition.X + moveBy.Width, endPosition.Y + moveBy.Height);
			if (mainGraphDisplay.BoundingRectangle.Contains(new Point((int)endPosition.X, (int)endPosition.Y)))
				{
				Redraw(ForceUpdate.No, RequireRegenerateBitmap.No);

				// Set the location to the new rectangle.
				Location = (RectangleF)GetDragBounds( startPosition, endPosition );
				Redraw(ForceUpdate.No, RequireRegenerateBitmap.Foreground);
				// Set a copy of the new location into the definition

				SetDefinitionLocation(mainGraphDisplay);

				// Stored last, so the next drag step adds to the accepted end point only.
				EndPosition = endPosition;
				}
			}

		/// <summary>
		/// Truncates to int. Example: start (40,30) and end (10,50) give (10,30,30,20).
		/// </summary>
		private Rectangle GetDragBounds(PointF startPosition, PointF endPosition)
			{
			return new Rectangle((int) Math.Min(startPosition.X, endPosition.X),
			                     (int) Math.Min(startPosition.Y, endPosition.Y),
			                     (int) Math.Abs(endPosition.X - startPosition.X),
			                     (int) Math.Abs(endPosition.Y - startPosition.Y));
			}

		public virtual bool MoveObject(Point mouseLocation, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
			{
			// Shifts the rectangle and keeps its size.
			RectangleF newRect = new RectangleF(Location.X + moveBy.Width,
			                                    Location.Y + moveBy.Height,
			                                    Location.Width,
			                                    Location.Height);
			return MoveObject(newRect, mainGraphDisplay, sizingAction);
			}

		/// <summary>
		/// Dereferences _definition. Before the first successful move of an object that is not a
		/// foreground object, the foreground bitmap is regenerated; after that, and for foreground
		/// objects, the background bitmap is.
		/// </summary>
		protected virtual bool MoveObject(RectangleF newRect, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
			{
			// This is called when the objec is being moved, and also from OnMouseUp.
			newRect = mainGraphDisplay.LimitObjectWithin( newRect );
			bool changedLocation = RepositionObject( newRect, (_definition.FirstMove && !_definition.IsForegroundObject) ? RequireRegenerateBitmap.Foreground : RequireRegenerateBitmap.Background );
			if (changedLocation)
				{
				_definition.FirstMove = false;
				// Make sure that we update the range database with the final position
				_definition.HasMoved = true;
				}
			return changedLocation;
			}

		/// <summary>
		/// A docking-aware move. Zero movement on both axes returns false. A docked object may
		/// first have its dock shrunk; when that happens the object is not repositioned and true is
		/// returned. Otherwise the rectangle is limited, repositioned, and the dock is extended or
		/// the docking switched.
		/// </summary>
		protected bool MoveObjectAllowDocking(RectangleF newRect, MainGraphDisplay mainGraphDisplay, RequireRegenerateBitmap regenerateBitmap)
			{
			CheckParameter.ForNull( mainGraphDisplay, null );
			CheckParameter.ForNull( Definition, null );

			float horizontalChange = newRect.X - Location.X;
			float verticalChange = newRect.Y - Location.Y;

			// Don't move if no movement
			if (FloatRange.IsValueZero(horizontalChange) && FloatRange.IsValueZero(verticalChange))
				{
				return false;
				}

			// Converts the client-space delta to logical units through a rectangle at the origin,
			// so Width and Height hold the logical move.
			RectangleF logicalMove = mainGraphDisplay.MainGraph.ClientToLogical(new RectangleF(0, 0, horizontalChange, verticalChange));
			float oldDockWidth = Definition.DockWidth;
			float oldDockHeight = Definition.DockHeight;

			// These hold whether the object was docked horizontally and vertically before the
			// move; they are compared with the state after it below.
			bool xChanged = Definition.IsDockedLeft || Definition.IsDockedRight;
			bool yChanged = Definition.IsDockedTop || Definition.IsDockedBottom;
			bool changedExisting = false;
			if (xChanged || yChanged)
				{
				changedExisting = ShrinkDockingIfRequired( mainGraphDisplay, logicalMove, oldDockWidth, oldDockHeight );
				}

			if (!changedExisting)
				{
				newRect = LimitObjectWithinClientExcludingFixed( newRect, mainGraphDisplay );
				// Ignores an axis with no movement, so SetDefinitionLocation keeps the existing
				// docking side on that axis.
				bool repositioned = RepositionObject( newRect, regenerateBitmap, FloatRange.IsValueZero( horizontalChange ), FloatRange.IsValueZero( verticalChange ) );

				bool xChanged2 = Definition.IsDockedLeft || Definition.IsDockedRight;
				bool yChanged2 = Definition.IsDockedTop || Definition.IsDockedBottom;

				// True when the object gained or lost docking on either axis.
				bool changedDocking = xChanged != xChanged2 || yChanged != yChanged2;

				if (repositioned)
					{
					AfterRepositionWhenDocking( changedDocking );
					}

				bool forceReposition = false;
				if (changedDocking)
					{
					// After docking was gained or lost, the dock grows by the size of the logical
					// move, each docked axis is marked as not fully docked, and the whole display
					// is repositioned below.
					Definition.ExtendDocking( Math.Abs( logicalMove.Width ), Math.Abs( logicalMove.Height ) );
					// This object is now at the edge of the graph, so being resized.
					if (Definition.IsDockedLeft || Definition.IsDockedRight)
						{
						Definition.FullyDockedX = false;
						}
					if (Definition.IsDockedTop || Definition.IsDockedBottom)
						{
						Definition.FullyDockedY = false;
						}
					forceReposition = true;
					}
				else
					{
					if (Definition.IsDocked)
						{
						// Docked on the same sides as before: when the dock grows, the change in
						// dock size is converted back to client units and the curves and axes are
						// shifted by it.
						if (Definition.ExtendDocking( Math.Abs( logicalMove.Width ), Math.Abs( logicalMove.Height ) ))
							{
							RectangleF change = mainGraphDisplay.MainGraph.LogicalToClient( new RectangleF( 0, 0, Definition.DockWidth - oldDockWidth, Definition.DockHeight - oldDockHeight ) );
							mainGraphDisplay.RepositionCurvesAndAxesAfterDock( change.Width, change.Height, Definition );
							}
						}
					}
				if (forceReposition)
					{
					mainGraphDisplay.ForceReposition( ForceUpdate.Yes );
					}
				if (repositioned)
					{
					// Force a database update at the end of the move
					_definition.HasMoved = true;
					}
				return repositioned;
				}
			// Reached only when ShrinkDockingIfRequired handled the move; it reports a change even
			// though Location was not touched here.
			return true;
			}

		/// <summary>
		/// Asks the definition to shrink the dock by the logical move. If it did, the curves and
		/// axes are shifted by the change in dock size, in client units. A shrink that leaves a
		/// zero dock width on a horizontally docked object, or a zero dock height on a vertically
		/// docked one, is reported as false so the caller goes on to an ordinary move.
		/// </summary>
		private bool ShrinkDockingIfRequired(MainGraphDisplay mainGraphDisplay, RectangleF logicalMove, float oldDockWidth, float oldDockHeight)
			{
			bool changedExisting = false;
			// Check whether shrinking already-docked sides
			changedExisting = Definition.ShrinkDockingIfRequired(logicalMove.Width, logicalMove.Height);
			if (changedExisting)
				{
				// Check that we haven't just squashed the whole thing - this can happen if we drag in the wrong direction e.g. dragging up from bottom right docked item on log-log
				// This doesn't matter in normal cases, it's only here to stop crazy moves
				if (Definition.IsDockedLeft || Definition.IsDockedRight)
					{
					if (FloatRange.IsValueZero( Definition.DockWidth ))
						{
						changedExisting = false;
						}
					}
				if (Definition.IsDockedTop || Definition.IsDockedBottom)
					{
					if (FloatRange.IsValueZero( Definition.DockHeight ))
						{
						changedExisting = false;
						}
					}

				RectangleF change = mainGraphDisplay.MainGraph.LogicalToClient( new RectangleF( 0, 0, Definition.DockWidth - oldDockWidth, Definition.DockHeight - oldDockHeight ) );
				mainGraphDisplay.RepositionCurvesAndAxesAfterDock( change.Width, change.Height, Definition );
				}

			return changedExisting;
			}

		/// <summary>
		/// A docking-aware resize. The limited rectangle is applied with the docking sides kept on
		/// both axes. If the object was docked beforehand, the position is then adjusted from the
		/// required size, the curves and axes are shifted by the change in size, and the dock size
		/// is fixed.
		/// </summary>
		protected bool SizeObjectAllowDocking(RectangleF newRect, MainGraphDisplay mainGraphDisplay, RequireRegenerateBitmap regenerateBitmap, SizingAction sizingAction)
			{
			CheckParameter.ForNull( mainGraphDisplay, null );
			CheckParameter.ForNull( Definition, null );

			bool wasDocked = Definition.IsDocked;
			var oldXPostion = Definition.XPosition;
			var oldYPosition = Definition.YPosition;

			RectangleF oldRect = Location;

			newRect = LimitObjectWithinClientExcludingFixed( newRect, mainGraphDisplay );
			bool repositioned = RepositionObject( newRect, regenerateBitmap, true, true );

			if (repositioned && wasDocked) // If we were docked before, but aren't now, we need to do some work to keep us docked / anchored in position
				{
				// First, find out how big the box probably should be
				// If the object is docked (because we're anchored in one direction), but resizing caused us to step outside the plotting area,
				//  we would have been undocked.
				// This can occur when dragging a large object from one axes to another axes smaller than it
				if (_parent != null && _parent.ParentControl != null)
					{
					using ( Graphics graphics = _parent.ParentControl.CreateGraphics() )
						{
						// Natural size with every part enabled. Example: docked right,
						// Location.Right 400 and required width 120 give newX 280.
						SizeF requiredSize = GetRequiredSize( graphics, new GraphObjectsEnabled() );

						// Selective resize to make sure we remain docked where we want to be.
						// The addition of either the right position, top position, or width to
						// change the size keeps the object anchored in the position we want fixed.
						bool parametersChanged = false;
						bool sizeChanged = false;

						// NaN marks an axis that keeps its current Location coordinate.
						float newX = float.NaN;
						float newY = float.NaN;

						// Right-docked: x is recomputed only when the left handle is not being
						// dragged and the old width differs from the required width. Left-docked:
						// the old left edge is restored.
						if (oldXPostion == XDisplayPosition.Right)
							{
							if (sizingAction != SizingAction.Left && !FloatRange.AreValuesEqual(oldRect.Width, requiredSize.Width))
								{
								parametersChanged = true;
								sizeChanged = true;
								newX = Location.Right - requiredSize.Width;
								}
							}
						else if (oldXPostion == XDisplayPosition.Left)
							{
							parametersChanged = true;
							newX = oldRect.X;
							}

						// Top-docked: the old top is restored. Bottom-docked: y is recomputed from
						// the required height unless the top handle is being dragged.
						if (oldYPosition == YDisplayPosition.Top)
							{
							parametersChanged = true;
							newY = oldRect.Y;
							}
						else if (oldYPosition == YDisplayPosition.Bottom)
							{
							if (sizingAction != SizingAction.Top && !FloatRange.AreValuesEqual(oldRect.Height, requiredSize.Height))
								{
								parametersChanged = true;
								sizeChanged = true;
								newY = Location.Bottom - requiredSize.Height;
								}
							}

						if (parametersChanged | sizeChanged)
							{
							// Parameters that need to be overridden
							float x = (double.IsNaN( newX ) ? Location.X : newX);
							float y = (double.IsNaN( newY ) ? Location.Y : newY);

							// Anchor will be in the correct position so use the current location
							RepositionObject( new RectangleF( x,y, Location.Width, Location.Height), regenerateBitmap, true, true );

							// Shifts the curves and axes by the width and height difference from
							// the rectangle before the resize.
							mainGraphDisplay.RepositionCurvesAndAxesAfterDock( Location.Width - oldRect.Width, Location.Height - oldRect.Height, Definition );

							Definition.FixDockSize();
							}
						}
					}
				}

			// Force an update of the display if object isn't docked any more
			bool dockedStateChanged = (wasDocked != Definition.IsDocked);
			if (repositioned)
				{
				AfterRepositionWhenDocking( dockedStateChanged );
				}

			if (repositioned)
				{
				// Make sure that we update the range database with the final position
				_definition.HasMoved = true;
				}

			return repositioned;
			}

		/// <summary>
		/// For derived classes - does nothing normally.
		/// </summary>
		protected virtual void AfterRepositionWhenDocking(bool dockedStateChanged)
			{
			// Do nothing. Override in derived class if required.
			}

		/// <summary>
		/// Grows the rectangle by the docking offsets before the display limits it, then takes them
		/// off again. Example: (10,10,100,50) with a left offset of 5 is limited as (5,10,105,50),
		/// and the result is shifted back by 5.
		/// </summary>
		protected RectangleF LimitObjectWithinClientExcludingFixed(RectangleF newRect, MainGraphDisplay mainGraphDisplay)
			{
			// Allow to extend beyond dock-sized items (when moving around, only)
			RectangleF withSizeAndOffset = new RectangleF(newRect.X - DockingOffsetLeft, newRect.Top - DockingOffsetTop, newRect.Width + DockingOffsetLeft + DockingOffsetRight, newRect.Height + DockingOffsetTop + DockingOffsetBottom);
			RectangleF limited = mainGraphDisplay.LimitObjectWithinClientExcludingFixed( withSizeAndOffset, LimitWithinFlags.AllInside );

			// Update the rect with the limited offsets
			return new RectangleF(limited.X + DockingOffsetLeft, limited.Y + DockingOffsetTop, limited.Width - DockingOffsetLeft - DockingOffsetRight, limited.Height - DockingOffsetTop - DockingOffsetBottom);
			}

		/// <summary>
		/// Final step of a docking drag: clamps the current location and repositions with full
		/// regeneration. The whole display is repositioned when the object is docked now or its
		/// docked state differs from the one recorded at mouse down.
		/// </summary>
		protected void OnMouseUpWhenDocking(MainGraphDisplay mainGraphDisplay)
			{
			CheckParameter.ForNull( mainGraphDisplay, null );
			CheckParameter.ForNull( Definition, null );

			RectangleF limited = LimitObjectWithinClientExcludingFixed( Location, mainGraphDisplay );
			RepositionObject(limited, RequireRegenerateBitmap.Yes);

			if (Definition.IsDocked || IsDockedAtMoveStart != Definition.IsDocked)
				{
				mainGraphDisplay.ForceReposition( ForceUpdate.Yes );
				}
			}

		/// <summary>
		/// Moves only the edges named by the sizing action; an axis with zero movement is left
		/// alone. The edges are then ordered, so dragging past the opposite edge flips the box
		/// instead of giving a negative size. Example: left 100 and right 150, with the left handle
		/// dragged by +80, give x 150 and width 30.
		/// </summary>
		protected virtual bool SizeObject(MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)

			{
			float widthMove = moveBy.Width;
			float heightMove = moveBy.Height;

			float left = Location.X;
			float right = left + Location.Width;
			float top = Location.Y;
			float bottom = top + Location.Height;

			bool anyXChange = false;
			bool anyYChange = false;
			if (!FloatRange.IsValueZero(widthMove))
				{
				if (sizingAction == SizingAction.TopLeft || sizingAction == SizingAction.BottomLeft || sizingAction == SizingAction.Left)
					{
					left = left + widthMove;
					anyXChange = true;
					}
				else
					{
					if (sizingAction == SizingAction.TopRight || sizingAction == SizingAction.BottomRight || sizingAction == SizingAction.Right)
						{
						right = right + widthMove;
						anyXChange = true;
						}
					}
				}

			if (!FloatRange.IsValueZero(heightMove))
				{
				if (sizingAction == SizingAction.TopLeft || sizingAction == SizingAction.TopRight || sizingAction == SizingAction.Top)
					{
					top = top + heightMove;
					anyYChange = true;
					}
				else
					{
					if (sizingAction == SizingAction.BottomLeft || sizingAction == SizingAction.BottomRight || sizingAction == SizingAction.Bottom)
						{
						bottom = bottom + heightMove;
						anyYChange = true;
						}
					}
				}

			if (anyXChange || anyYChange)
				{
				FloatRange widthRange = new FloatRange( left, right );
				widthRange.Order();
				FloatRange heightRange = new FloatRange( top, bottom );
				heightRange.Order();
				// Derived classes can veto the new width and height here.
				if (CheckSizeOk( widthRange.Range, heightRange.Range ))
					{
					ClearCache();

					// Manual sizing turns automatic sizing off on the axes it touched, before any
					// remaining automatic sizing is applied to the new size.
					_definition.AutoSize = UpdateAutoSizeAfterSize( anyXChange, anyYChange );

					RectangleF newRect = new RectangleF( Math.Min( left, right ), Math.Min( top, bottom ), widthRange.Range, heightRange.Range );

					if (Definition.AutoSize != AutoSizeType.None)
						{
						newRect = new RectangleF( newRect.Location, AutoSizeAfterSizing( newRect.Size ) );
						}

					// Sizing then takes the same limit-and-reposition path as moving.
					return MoveObject( newRect, mainGraphDisplay, sizingAction );
					}
				}
			return false;
			}

		/// <summary>
		/// Updates the autosize after sizing, and returns the new value.
		/// </summary>
		protected virtual AutoSizeType UpdateAutoSizeAfterSize(bool anyChangeX, bool anyChangeY)
			{
			// Both axes changed gives None. Only X changed turns Both into Y. Only Y changed turns
			// Both into X. Other values stay as they are unless both axes changed. The caller
			// passes at least one true flag.
			AutoSizeType result = Definition.AutoSize;
			if (anyChangeX)
				{
				if (anyChangeY)
					{
					result = AutoSizeType.None;
					}
				else
					{
					if (result == AutoSizeType.Both)
						{
						result = AutoSizeType.Y;
						}
					}
				}
			else
				{
				if (result == AutoSizeType.Both)
					{
					result = AutoSizeType.X;
					}
				}
			return result;
			}

		/// <summary>
		/// Allows the text content to determine an autosized content size.
		/// </summary>
		protected virtual SizeF AutoSizeAfterSizing(SizeF size)
			{
			return size;
			}

		protected virtual bool CheckSizeOk(float xSize, float ySize)
			{
			// Do nothing by default
			return true;
			}

		/// <summary>
		/// Ends creation on release and applies the plot-area limit if the object has one.
		/// </summary>
		public virtual void OnMouseUp(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
			{
			IsBeingCreated = false;
			LimitObjectWithinPlotAreaIfRequired(mainGraphDisplay);
			}

		protected void LimitObjectWithinPlotAreaIfRequired(MainGraphDisplay mainGraphDisplay)
			{
			// Zero flags mean no limit.
			if (LimitWithinPlotArea != 0)
				{
				var limited = mainGraphDisplay.LimitObjectWithinPlotArea(Location, LimitWithinPlotArea);
				RepositionObject(limited, RequireRegenerateBitmap.Yes);
				}
			}

		/// <summary>
		/// Returns false and does nothing when the rectangle is unchanged. Otherwise the old bounds
		/// are invalidated without regeneration, Location and the definition are updated, and the
		/// new bounds are invalidated with the requested regeneration. Parent must be set, because
		/// its DisplayObject is read here.
		/// </summary>
		protected bool RepositionObject(RectangleF newLocation, RequireRegenerateBitmap regenerateBitmap, bool ignoreXPosition = false, bool ignoreYPosition = false)
			{
			if (newLocation != Location)
				{
				Redraw(ForceUpdate.No, RequireRegenerateBitmap.No);
				UpdateLocation(newLocation, Parent.DisplayObject as MainGraphDisplay, ignoreXPosition, ignoreYPosition );
				Redraw(ForceUpdate.No, regenerateBitmap);
				return true;
				}
			return false;
			}

		public virtual bool OnMouseEnter(EventArgs e, MainGraphDisplay mainGraphDisplay)
			{
			return false;
			}

		public virtual bool OnMouseHover(EventArgs e, MainGraphDisplay mainGraphDisplay)
			{
			return false;
			}

		public virtual bool OnMouseLeave(EventArgs e, MainGraphDisplay mainGraphDisplay)
			{
			return false;
			}

		public virtual bool OnMouseWheel(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
			{
			return false;
			}

		public virtual void OnContextMenuChanged()
			{
			}

		public virtual bool OnKeyDown(KeyEventArgs e, MainGraphDisplay mainGraphDisplay)
			{
			return false;
			}

		public virtual bool Edit()
			{
			return false;
			}

		/// <summary>
		/// The hit area is Location inflated by inflateBy on every side; invisible objects are
		/// never hit.
		/// </summary>
		public virtual bool Contains(Point point, MainGraph mainGraph, float inflateBy)
			{
			if (Visible)
				{
				RectangleF inflated = Location;
				inflated.Inflate(inflateBy, inflateBy);
				return inflated.Contains(point);
				}
			return false;
			}

		/// <summary>
		/// A sizable object is hit up to 3 pixels outside Location and reports the handle under the
		/// point, or None for its body. A non-sizable object is hit only inside Location. Invisible
		/// objects return HitTestResult.None.
		/// </summary>
		public virtual HitTestResult TestMouseOver(Point point, MainGraph mainGraph, SizingAction lastSizingAction)
			{
			HitTestResult result = HitTestResult.None;
			if (Visible)
				{
				if (CanSize)
					{
					RectangleF inflated = Location;
					inflated.Inflate(3f, 3f);
					if (inflated.Contains(point))
						{
						SizingAction sizingAction;

						// Order the checks so we're either checking handles before the edges,
						// or edges before the corner handles, based on the last check we did. 
						if (lastSizingAction == SizingAction.None || lastSizingAction == SizingAction.TopLeft
						    || lastSizingAction == SizingAction.TopRight || lastSizingAction == SizingAction.BottomLeft
						    || lastSizingAction == SizingAction.BottomRight)
							{
							// Inside each test a later match overwrites an earlier one, so where
							// handles overlap on a very small box the last matching handle wins.
							sizingAction = TestMouseOverCornerHandles( point, lastSizingAction);
							if (sizingAction == SizingAction.None)
								{
								sizingAction = TestMouseOverSideHandles(point, lastSizingAction);
								}
							}
						else
							{
							sizingAction = TestMouseOverSideHandles(point, lastSizingAction);
							if (sizingAction == SizingAction.None)
								{
								sizingAction = TestMouseOverCornerHandles(point, lastSizingAction);
								}
							}

						result = new HitTestResult(this, sizingAction);
						}
					}
				else
					{
					if (Location.Contains(point))
						{
						result = new HitTestResult(this, SizingAction.None);
						}
					}
				}
			return result;
			}

		/// <summary>
		/// Each corner gets a 4x4 integer square around it, and the point is tested as a 1x1
		/// rectangle.
		/// </summary>
		protected SizingAction TestMouseOverCornerHandles(Point point, SizingAction lastSizingAction)
			{
			SizingAction sizingAction = SizingAction.None;
			var testRect = new Rectangle(point.X, point.Y, 1, 1);
			// Check 4 corners to see if the mouse is over them
			Rectangle rect = new Rectangle((int)Location.Left - 2, (int)Location.Top - 2, 4, 4);
			if (rect.IntersectsWith(testRect))
				{
				sizingAction = SizingAction.TopLeft;
				}
			rect = new Rectangle((int)Location.Right - 2, (int)Location.Top - 2, 4, 4);
			if (rect.IntersectsWith(testRect))
				{
				sizingAction = SizingAction.TopRight;
				}
			rect = new Rectangle((int)Location.Left - 2, (int)Location.Bottom - 2, 4, 4);
			if (rect.IntersectsWith(testRect))
				{
				sizingAction = SizingAction.BottomLeft;
				}
			rect = new Rectangle((int)Location.Right - 2, (int)Location.Bottom - 2, 4, 4);
			if (rect.IntersectsWith(testRect))
				{
				sizingAction = SizingAction.BottomRight;
				}

			return sizingAction;
			}

		/// <summary>
		/// Works like the corner test but uses the four edge midpoints. The half height and half
		/// width are truncated separately from the edges.
		/// </summary>
		protected SizingAction TestMouseOverSideHandles(Point point, SizingAction lastSizingAction)
			{
			SizingAction sizingAction = SizingAction.None;
			var testRect = new Rectangle(point.X, point.Y, 1, 1);
			// Check 4 sides to see if the mouse is over them
			Rectangle rect = new Rectangle((int)Location.Left - 2, (int)Location.Top + (int)(Location.Height / 2) - 2, 4, 4);
			if (rect.IntersectsWith(testRect))
				{
				sizingAction = SizingAction.Left;
				}
			rect = new Rectangle((int)Location.Right - 2, (int)Location.Top + (int)(Location.Height / 2) - 2, 4, 4);
			if (rect.IntersectsWith(testRect))
				{
				sizingAction = SizingAction.Right;
				}
			rect = new Rectangle((int)Location.Left + (int)(Location.Width / 2) - 2, (int)Location.Top - 2, 4, 4);
			if (rect.IntersectsWith(testRect))
				{
				sizingAction = SizingAction.Top;
				}
			rect = new Rectangle((int)Location.Left + (int)(Location.Width / 2) - 2, (int)Location.Bottom - 2, 4, 4);
			if (rect.IntersectsWith(testRect))
				{
				sizingAction = SizingAction.Bottom;
				}

			return sizingAction;
			}

		[Localizable(false)]
		public override string ToString()
			{
			return (_definition != null ? "Display " + _definition : "GraphDisplayObject - no definition");
			}

		public virtual System.Windows.Forms.Cursor GetCursor(int currentAction)
			{
			// The move cursor takes priority over the inline-edit cursor; a non-matching action
			// gives the default cursor.
			if (CanMove && currentAction == MoveAction)
				{
				return Cursors.SizeAll;
				}
			else
				if (CanInlineEdit && currentAction == InlineEditAction)
					{
					return Cursors.IBeam;
					}
				else
					{
					return Cursors.Default;
					}
			}

		/// <summary>
		/// A fixed half-size of 3x3, used for drawing (diameter 6), for redraw inflation and for
		/// the handle offsets in RedrawBounds.
		/// </summary>
		public SizeF GetHandleSize()
			{
			return new SizeF(3, 3);
			}

		/// <summary>
		/// Invalidates RedrawBounds plus one pixel on each side; nothing happens without a parent.
		/// </summary>
		public virtual void Redraw(ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap)
			{
			var myBounds = RedrawBounds;
			myBounds.Inflate(1, 1);
			if (_parent != null)
				{
				_parent.Invalidate(myBounds, forceUpdate, regenerateBitmap);
				}
			}

		/// <summary>
		/// Works out the docking sides and the logical location from the current Location. For
		/// dockable objects it takes the bounds left after earlier docked objects, or the graph
		/// rectangle when plot-area limiting is on, and docks to any side the object (with its
		/// offsets) touches or crosses. Location snaps to that side only when the docking handler
		/// was used. On an ignored axis the previous side is kept; a non-dockable object gets None
		/// on axes that are not ignored.
		/// </summary>
		protected void SetDefinitionLocation(MainGraphDisplay mainGraphDisplay, bool ignoreXPosition = false, bool ignoreYPosition = false)
			{
			CheckParameter.ForNull( mainGraphDisplay, null );

			if (!mainGraphDisplay.AlreadyDisposed)
				{
				if (_definition != null)
					{
					XDisplayPosition xPosition = ignoreXPosition ? Definition.XPosition : XDisplayPosition.None;
					YDisplayPosition yPosition = ignoreYPosition ? Definition.YPosition : YDisplayPosition.None;

					if (Definition.CanDock)
						{
						RectangleF remainingBounds;
						DockingHandler docker = null;
						if (LimitWithinPlotArea != 0)
							{
							remainingBounds = mainGraphDisplay.GraphRectangle;
							}
						else
							{
							docker = mainGraphDisplay.PositionDockedObjectsUpTo( _definition );
							docker.CompleteDocking( true );
							remainingBounds = docker.RemainingBounds;
							}

						if (!ignoreYPosition)
							{
							// Top is tested before bottom, so an object reaching both docks at the
							// top; left likewise wins over right below.
							if (FloatRange.ValueLessThanOrEqual( Location.Top - DockingOffsetTop, remainingBounds.Top ))
								{
								yPosition = YDisplayPosition.Top;
								if (docker != null)
									{
									Location = new RectangleF( Location.X, remainingBounds.Top, Location.Width, Location.Height );
									}
								}
							else
								{
								// An object already docked at the bottom gets 2 extra pixels of
								// tolerance. Example: bottom 398 against a bound of 400 stays
								// docked only if it was already docked at the bottom.
								if (FloatRange.ValueGreaterThanOrEqual( Location.Bottom + DockingOffsetBottom + (Definition.YPosition == YDisplayPosition.Bottom ? 2 : 0), remainingBounds.Bottom ))
									{
									yPosition = YDisplayPosition.Bottom;
									if (docker != null)
										{
										Location = new RectangleF( Location.X, remainingBounds.Bottom - Location.Height, Location.Width, Location.Height );
										}
									}
								}
							}

						if (!ignoreXPosition)
							{
							if (FloatRange.ValueLessThanOrEqual( Location.Left - DockingOffsetLeft, remainingBounds.Left ))
								{
								xPosition = XDisplayPosition.Left;
								if (docker != null)
									{
									Location = new RectangleF( remainingBounds.Left, Location.Y, Location.Width, Location.Height );
									}
								}
							else
								{
								if (FloatRange.ValueGreaterThanOrEqual( Location.Right + DockingOffsetRight + (Definition.XPosition == XDisplayPosition.Right ? 2 : 0), remainingBounds.Right ))
									{
									xPosition = XDisplayPosition.Right;
									if (docker != null)
										{
										Location = new RectangleF( remainingBounds.Right - Location.Width, Location.Y, Location.Width, Location.Height );
										}
									}
								}
							}

						// The docking handler's Graphics is disposed here once its bounds have
						// been read.
						if (docker != null && docker.Graphics != null)
							{
							docker.Graphics.Dispose();
							}
						}

					// Newly docked objects start with no dock size
					if (Definition.XPosition == XDisplayPosition.None && xPosition != XDisplayPosition.None)
						{
						Definition.DockWidth = 0;
						}
					if (Definition.YPosition == YDisplayPosition.None && yPosition != YDisplayPosition.None)
						{
						Definition.DockHeight = 0;
						}

					// Written only after the comparison above, which needs the previous sides.
					Definition.XPosition = xPosition;
					Definition.YPosition = yPosition;
					// Location is also stored on the definition, converted to logical units by
					// MainGraph.
					_definition.Location = mainGraphDisplay.MainGraph.ClientToLogical( Location );
					}
				}
			}

		public virtual void UpdateLocation(RectangleF newLocation, MainGraphDisplay mainGraphDisplay, bool ignoreXPosition = false, bool ignoreYPosition = false)
			{
			// Location is set first because SetDefinitionLocation reads it.
			Location = newLocation;
			SetDefinitionLocation( mainGraphDisplay, ignoreXPosition, ignoreYPosition );
			}

		/// <summary>
		/// Base minimum character counts; derived classes may override them.
		/// </summary>
		protected virtual double GetMinNumCharsX()
			{
			return 75;
			}

		protected virtual double GetMinNumCharsY()
			{
			return 15;
			}

		#region Dispose Pattern

		public void Dispose()
			{
			Dispose(true);
			GC.SuppressFinalize(this);
			}

		/// <summary>
		/// Drops the references to the parent and definition, after which the forwarding properties
		/// return their defaults.
		/// </summary>
		protected virtual void Dispose(bool isDisposing)
			{
			if (isDisposing)
				{
				_parent = null;
				_definition = null;
				}
			}

		#endregion Dispose Pattern

		#endregion Protected Instance Methods

		#region Public Interface Implementation

		/// <summary>
		/// Notification hooks from the results and display layers; the base ignores them all.
		/// </summary>
		public virtual void OnResultsAddedOrRemoved()
			{
			}

		public virtual void OnDisplayedVariablesChanged(AxisVariablesEventArgs e)
			{
			}

		public virtual void OnDisplaySettingsChanged()
			{
			}

		#region Receiving audits

		public virtual void OnModifiedPointValues(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges, Guid variableId)
			{
			}

		public virtual void OnModifiedPointFlags(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges)
			{
			}

		public virtual void OnInsertedPoints(GraphResultsMatrix graphResultsMatrix, InsertedPointsEventArgs e)
			{
			}

		public virtual void OnRemovedPoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e, int originalSelectedIndex)
			{
			}

		public virtual void OnDataReloaded(GraphResultsMatrix graphResultsMatrix)
			{
			}

		#endregion Receiving audits

		public virtual void UpdateCurves()
			{
			}

		public virtual void ClearCachedPositions()
			{
			// Raises CachedPositionsCleared if anything is subscribed. The axis overload below
			// does not raise it.
			CachedPositionsCleared?.Invoke(this, EventArgs.Empty);
			}

		public event EventHandler CachedPositionsCleared;

		public virtual void ClearCachedPositions(AxisDefinition axis)
			{
			}

		public virtual void OnSizeChanged()
			{
			}

		public virtual void OffsetDisplay(IAxis axis, double offset)
			{
			}

		public virtual void ClearCache()
			{
			}

		public virtual string GetToolTipText(ISubSelection subSelection)
			{
			// Returns null without a definition.
			return _definition?.GetToolTipText(subSelection);
			}

		/// <summary>
		/// Used for pre-caching text, for example by TextBlockContent
		/// </summary>
		public virtual void CacheTextFromUiThread(Graphics graphics, GraphObjectsEnabled whatToDraw)
			{
			}

		#endregion Public Interface Implementation

		internal virtual void StartInlineEdit()
			{
			}

		/// <summary>
		/// Clears Location and then calls GetRequiredSize on a temporary Graphics from the parent
		/// control. The returned size is discarded.
		/// </summary>
		internal void ResetLocation()
			{
			Location = Rectangle.Empty;

			if (_parent != null && _parent.ParentControl != null)
				{
				using (Graphics graphics = _parent.ParentControl.CreateGraphics())
					{
					GetRequiredSize(graphics, new GraphObjectsEnabled());
					}
				}
			}

		/// <summary>
		/// Picks the closest of eight points: the corners and the edge midpoints, starting from the
		/// top-left. Example: rectangle (0,0,100,50) and point (110,20) give (100,25), at a
		/// distance of about 11.2.
		/// </summary>
		public static PointF FindNearestEdgePoint(PointF toPoint, RectangleF rectangle)
			{
			PointF nearest = rectangle.Location;
			double minDistance = GeometryHelper.DistanceBetween(nearest, toPoint);

			nearest = FindNearestPoint(new PointF(rectangle.X + rectangle.Width / 2, rectangle.Top), toPoint, nearest, ref minDistance);
			nearest = FindNearestPoint(new PointF(rectangle.Right, rectangle.Top), toPoint, nearest, ref minDistance);
			nearest = FindNearestPoint(new PointF(rectangle.Right, rectangle.Top + rectangle.Height / 2), toPoint, nearest, ref minDistance);
			nearest = FindNearestPoint(new PointF(rectangle.Right, rectangle.Bottom), toPoint, nearest, ref minDistance);
			nearest = FindNearestPoint(new PointF(rectangle.X + rectangle.Width / 2, rectangle.Bottom), toPoint, nearest, ref minDistance);
			nearest = FindNearestPoint(new PointF(rectangle.Left, rectangle.Bottom), toPoint, nearest, ref minDistance);
			nearest = FindNearestPoint(new PointF(rectangle.Left, rectangle.Top + rectangle.Height / 2), toPoint, nearest, ref minDistance);

			return nearest;
			}

		private static PointF FindNearestPoint(PointF fromPoint, PointF toPoint, PointF nearestPoint, ref double minDistance)
			{
			double myDistance = GeometryHelper.DistanceBetween(fromPoint, toPoint);
			// A strict less-than, so on a tie the earlier candidate is kept.
			if (myDistance < minDistance)
				{
				minDistance = myDistance;
				return fromPoint;
				}
			return nearestPoint;
			}

		protected void MoveStartAndEndPosition(SizeF moveBy)
			{
			// Shifts both the start and end points on the definition; nothing happens without one.
			if (Definition != null)
				{
				Definition.MoveStartAndEndPosition(moveBy);
				}
			}
		public virtual IGraphObject GetSelectionObject(ISubSelection subSelection)
			{
			return SelectionObject;
			}

		public virtual IGraphObject GetSecondarySelectionObject(ISubSelection subSelection)
			{
			// The base has no secondary selection.
			return null;
			}

		protected virtual void OnLocationChanged()
			{
			}

		/// <summary>
		/// Print hooks called with the units for printing; derived classes can adjust their layout
		/// before and after.
		/// </summary>
		internal virtual void BeforePrint(RectangleUnits rectangleUnits)
			{
			// Deliberately do nothing in the base class
			}

		internal virtual void AfterPrint()
			{
			// Deliberately do nothing in the base class
			}
		}
	}
