using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Lays objects along the four edges of a bounds rectangle, one at a time, and shrinks the
    /// space left for the plot. Each edge list records the docked rectangles already placed so
    /// later objects can be shifted clear of them.
    /// </summary>
    public class DockingHandler
    {
        private readonly List<ObjectPosition> _dockedLeft = new List<ObjectPosition>();
        private readonly List<ObjectPosition> _dockedRight = new List<ObjectPosition>();
        private readonly List<ObjectPosition> _dockedTop = new List<ObjectPosition>();
        private readonly List<ObjectPosition> _dockedBottom = new List<ObjectPosition>();

        /// <summary>
        /// Only the graphics object is checked for null; every measurement goes through it.
        /// </summary>
        public DockingHandler(RectangleF bounds, IGraphObjectsEnabled whatToDraw, bool withinPlotArea,
            Graphics graphics, MainGraph mainGraph)
        {
            CheckParameter.ForNull(graphics);
            RemainingBounds = bounds;
            WhatToDraw = whatToDraw;
            // Chooses which objects this pass handles: those limited to the plot area, or those
            // outside it, never both.
            WithinPlotArea = withinPlotArea;
            Graphics = graphics;
            MainGraph = mainGraph;
        }

        public RectangleF RemainingBounds { get; private set; }

        private IGraphObjectsEnabled WhatToDraw { get; set; }

        private bool WithinPlotArea { get; set; }

        public Graphics Graphics { get; private set; }

        private MainGraph MainGraph { get; set; }

        public void PositionDockedObject(GraphBaseObject graphObject)
        {
            CheckParameter.ForNull(graphObject);
            PositionDockedObject(graphObject, graphObject.XPosition, graphObject.YPosition);
        }

        public void PositionDockedObject(GraphBaseObject graphObject, XDisplayPosition xPosition, YDisplayPosition yPosition)
        {
            CheckParameter.ForNull(graphObject);

            // An object is placed only when its plot-area limit matches this pass, it is docked,
            // it is enabled for drawing and it is displayed; any other object keeps its previous
            // location.
            if (graphObject.IsDocked && graphObject.LimitWithinPlotArea != 0 == WithinPlotArea &&
                graphObject.ShouldDraw(WhatToDraw) && graphObject.Displayed)
            {
                //get the actual required size of this object

                SizeF requiredSize = graphObject.GetRequiredSize(Graphics, WhatToDraw);
                // this is the x,y part of the dock size
                SizeF dockSize = graphObject.GetDockSize(requiredSize, WithinPlotArea);

                //set the size to our remaining size.
                RectangleF objectPosition = RemainingBounds;

                // are we docking in an x or y direction
                bool dockX = XDisplayPosition.Left == xPosition || XDisplayPosition.Right == xPosition;
                // A corner position such as Left with Top sets both flags, and the preferred
                // docking edge then decides which edge list keeps it.
                bool dockY = YDisplayPosition.Top == yPosition || YDisplayPosition.Bottom == yPosition;

                // The starting rectangle ignores other docked objects; the loop below then moves
                // it off anything it overlaps.
                objectPosition = GetPositionIgnoringDockedObjects(graphObject, objectPosition, requiredSize, xPosition,
                    yPosition);

                if (dockX || dockY)
                {
                    bool moved = false;
                    bool movedX = false;
                    // Repeats while a shift happened, because moving off one docked object can put
                    // this object onto another. Each pass re-adds the object to its edge list, so
                    // it never counts as overlapping itself.
                    do
                    {
                        //object position may be a rectangle of 0,0,0,0, but it will be moved away to the side
                        //when the collision is detected  so that parts of graphs don't overlap
                        if (graphObject.PreferredDockingEdge == PreferredDockingEdge.Sides)
                        {
                            if (dockX)
                            {
                                movedX = FixOverlapsObjectsInY(graphObject, ref objectPosition, dockSize, xPosition);
                                // we are the edges so remove us from the others edges if they exist there
                                // due to the position being changed
                                if (dockY)
                                {
                                    // A corner object kept on the sides must not stay in the top
                                    // or bottom lists, or it would also push the remaining height
                                    // down.
                                    RemoveObject(_dockedTop, graphObject, true);
                                    RemoveObject(_dockedBottom, graphObject, true);
                                }
                            }
                            else if (dockY)
                            {
                                moved = FixOverlapsObjectsInX(graphObject, ref objectPosition, dockSize, yPosition);
                            }
                        }
                        else if (graphObject.PreferredDockingEdge == PreferredDockingEdge.TopBottom)
                        {
                            if (dockY)
                            {
                                moved = FixOverlapsObjectsInX(graphObject, ref objectPosition, dockSize, yPosition);
                                // we are the edges so remove us from the others edges if they exist there
                                // due to the position being changed
                                if (dockX)
                                {
                                    // Likewise a corner object kept on top or bottom is dropped
                                    // from the side lists so it does not also take width.
                                    RemoveObject(_dockedLeft, graphObject, false);
                                    RemoveObject(_dockedRight, graphObject, false);
                                }
                            }
                            else if (dockX)
                            {
                                movedX = FixOverlapsObjectsInY(graphObject, ref objectPosition, dockSize, xPosition);
                            }
                        }
                        else
                        {
                            if (dockY)
                            {
                                moved = FixOverlapsObjectsInX(graphObject, ref objectPosition, dockSize, yPosition);
                            }
                            if (dockX)
                            {
                                movedX = FixOverlapsObjectsInY(graphObject, ref objectPosition, dockSize, xPosition);
                            }
                        }
                    } while (moved || movedX);
                }
                // Width and height are rounded up to whole units, for example 12.3 by 4.1 becomes
                // 13 by 5, so drawn content is not clipped; the logical location uses the
                // unrounded rectangle.
                graphObject.SetDisplayLocation(
                    new RectangleF(objectPosition.X, objectPosition.Y,
                        (float)System.Math.Ceiling(objectPosition.Width),
                        (float)System.Math.Ceiling(objectPosition.Height)),
                    MainGraph.ClientToLogical(objectPosition));
            }
        }

        /// <summary>
        /// Walks backwards so removals do not skip entries. Clearing the dock height or width makes
        /// the object stop claiming space on that edge.
        /// </summary>
        private void RemoveObject(List<ObjectPosition> dockedPositions, GraphBaseObject graphObject, bool isTopOrBottom)
        {
            for (int index = dockedPositions.Count - 1; 0 <= index; index--)
            {
                if (dockedPositions[index].GraphObject == graphObject)
                {
                    dockedPositions.RemoveAt(index);
                    if (isTopOrBottom)
                    {
                        graphObject.DockHeight = 0;
                    }
                    else
                    {
                        graphObject.DockWidth = 0;
                    }
                }
            }
        }

        private void AddObject(List<ObjectPosition> dockedPositions, GraphBaseObject graphObject,
            PointF location, SizeF dockSize, bool isTopOrBottom)
        {
            // Removing first keeps at most one entry per object in each list, so repeated passes
            // replace the entry instead of adding more.
            RemoveObject(dockedPositions, graphObject, isTopOrBottom);
            dockedPositions.Add(new ObjectPosition(graphObject, new RectangleF(location, dockSize)));
        }

        /// <summary>
        /// Gets a new position that does not intersect with any current docked object's bounds.
        /// </summary>
        /// <param name="graphObject">the graph object that the object's bounds is for</param>
        /// <param name="objectPosition">The position of  the rectangle that will be shown</param>
        /// <param name="objectSize">The actual graph objects dock size.</param>
        /// <param name="xPosition"> The position along the x axis</param>
        /// <param name="yPosition"> The position along the y axis</param>
        /// <returns>A new position for the <paramref name="graphObject"/> bounds.</returns>
        private RectangleF GetPositionIgnoringDockedObjects(GraphBaseObject graphObject,
            RectangleF objectPosition,
            SizeF objectSize, XDisplayPosition xPosition, YDisplayPosition yPosition)
        {
            //positioning like this makes it not overlap the edges, graphs can still overlap on the corners

            // if this is a left or right docked object then the width is already set so that
            // it is the largest of all the left docked objects - the Content width of a graph -
            // the doc offsets.
            // if this is a top or bottom docked object the we want the width to be
            // the size the object needs to draw its content with no size or offsets to draw correctly.
            objectPosition.Width = objectSize.Width;

            // Left docking starts at the current left of the remaining bounds; only the docking
            // offset is added.
            if (xPosition == XDisplayPosition.Left)
            {
                objectPosition = DockLeftIgnoringDockedObjects(graphObject, objectPosition);
            }
            else if (xPosition == XDisplayPosition.Right)
            {
                objectPosition = DockRightIgnoringDockedObjects(graphObject, objectPosition, objectSize);
            }
            else if (xPosition == XDisplayPosition.Center)
            {
                objectPosition = CenterXIgnoringDockedObjects(objectPosition);
            }
            else if (xPosition == XDisplayPosition.FullWidth)
            {
                // Full width spans the whole remaining width, whatever width the object asked for.
                objectPosition.Width = RemainingBounds.Width;
            }
            else
            {
                // Any other position keeps the object where it was placed, converted from logical
                // to client units.
                objectPosition.X = MainGraph.LogicalToClient(graphObject.Location).X;
            }

            //if this is a top or bottom docked object the we want the height to be
            //the size the object needs to draw its content with no size or offsets to draw correctly.
            objectPosition.Height = objectSize.Height; 

            // Vertical placement runs after horizontal placement, and the height is set first so
            // bottom and centre positions use the object's own height.
            if (yPosition == YDisplayPosition.Top)
            {
                objectPosition = DockTopIgnoringDockedObjects(graphObject, objectPosition);
            }
            else if (yPosition == YDisplayPosition.Bottom)
            {
                objectPosition = DockBottomIgnoringDockedObjects(graphObject, objectPosition, objectSize);
            }
            else if (yPosition == YDisplayPosition.Center)
            {
                objectPosition = CenterYIgnoringDockedObjects(objectPosition);
            }
            else
            {
                objectPosition.Y = MainGraph.LogicalToClient(graphObject.Location).Y;
            }
            return objectPosition;
        }

        /// <summary>
        /// Objects docked within the area start right at the top edge; the others, such as outer
        /// axes, are pushed down by their top offset.
        /// </summary>
        private RectangleF DockTopIgnoringDockedObjects(GraphBaseObject graphObject, RectangleF objectPosition)
        {
            // if the graph is not dock within area then it is an axis on the outside of the graph
            if (!graphObject.DockWithinArea)
            {
                // if we are within a area then the width and height are set in a different way
                // than if we are not within an area.  If we are not within the area then we need
                // to calculate the position and width and height including the axis so that
                // it is not part of the plot area.
                int dockingOffsetLeft = graphObject.DisplayObject.DockingOffsetTop;
                objectPosition.Y += dockingOffsetLeft;
            }
            return objectPosition;
        }

        private RectangleF DockBottomIgnoringDockedObjects(GraphBaseObject graphObject, RectangleF objectPosition,
            SizeF objectSize)
        {
            //the bottom of the rectangle is checked to see if it will fit,w if it does not then
            //we set it to the top of the remaining rectangle.  Otherwise, we set it to the 
            //bottom.
            float requiredHeight = objectSize.Height +
                                   graphObject.DisplayObject.DockingOffsetBottom +
                                   graphObject.DisplayObject.DockingOffsetTop;

            //if we are larger the remaining rectangles height we want that rectangles top position.
            if (requiredHeight > RemainingBounds.Height)
            {
                // When the object and both offsets are taller than the space left, it is pinned to
                // the top rather than placed above the bounds.
                objectPosition.Y = RemainingBounds.Y;
            }
            else
            {
                // Example: bounds bottom 300, height 20 and offsets 2 and 3 give a Y of 275,
                // leaving the bottom offset of 3 below the object.
                objectPosition.Y = RemainingBounds.Bottom - requiredHeight;
            }
            return objectPosition;
        }

        /// <summary>
        /// An object taller than the remaining space starts at the top instead of being centred
        /// above it.
        /// </summary>
        private RectangleF CenterYIgnoringDockedObjects(RectangleF objectPosition)
        {
            objectPosition.Y = RemainingBounds.Top;
            if (objectPosition.Height < RemainingBounds.Height)
            {
                objectPosition.Y = RemainingBounds.Top + RemainingBounds.Height / 2 -
                                   (objectPosition.Height / 2);
            }
            return objectPosition;
        }

        /// <summary>
        /// Objects docked within the area sit right at the left edge; outer axes are moved right by
        /// their left offset.
        /// </summary>
        private RectangleF DockLeftIgnoringDockedObjects(GraphBaseObject graphObject,
            RectangleF objectPosition)
        {
            // if this graph is not dock within area then it is an axis on the outside of the graph
            // and it should have its required width set
            if (!graphObject.DockWithinArea)
            {
                // if we are within a area then the width and height are set in a different way
                // than if we are not within an area.  If we are not within the area then we need
                // to calculate the position and width and height including the axis so that
                // it is not part of the plot area.
                int dockingOffsetLeft = graphObject.DisplayObject.DockingOffsetLeft;
                objectPosition.X += dockingOffsetLeft;
            }
            return objectPosition;
        }

        private RectangleF DockRightIgnoringDockedObjects(GraphBaseObject graphObject,
            RectangleF objectPosition, SizeF objectSize)
        {
            //the right edge of the rectangle is checked to seew if it will fit, if it does not then
            //we set it to the left of the remaining rectangle.  Otherwise, we set it to the 
            //right most position.
            float requiredWidth = objectSize.Width +
                                  graphObject.DisplayObject.DockingOffsetRight +
                                  graphObject.DisplayObject.DockingOffsetLeft;
            //if we are larger the remaining rectangles width we want that rectangles left position.
            if (requiredWidth > RemainingBounds.Width)
            {
                // When the object does not fit, it goes to the left edge plus its left offset
                // instead of starting left of the bounds.
                objectPosition.X = RemainingBounds.X + graphObject.DisplayObject.DockingOffsetLeft;
            }
            else //we keep the righthandside of the graph object
            {
                // Example: right edge 500, width 40 and offsets 5 and 5 give an X of 450.
                objectPosition.X = RemainingBounds.Right - requiredWidth;
            }
            return objectPosition;
        }

        /// <summary>
        /// An object wider than the remaining space starts at the left edge instead of being
        /// centred off to the left.
        /// </summary>
        private RectangleF CenterXIgnoringDockedObjects(RectangleF objectPosition)
        {
            objectPosition.X = RemainingBounds.Left;
            if (objectPosition.Width < RemainingBounds.Width)
            {
                objectPosition.X = objectPosition.X + ((RemainingBounds.Width / 2) - (objectPosition.Width / 2));
            }
            return objectPosition;
        }

        /// <summary>
        /// Completed docking within the remaining bounds.
        /// </summary>
        /// <param name="doUpdateRemainingBounds">true (default) to update the remaining bounds</param>
        /// <returns>The remaining bounds after docking.</returns>
        public RectangleF CompleteDocking(bool doUpdateRemainingBounds = true)
        {
            // Each edge takes space from the extent of all objects on it, measured from the
            // matching side of the current remaining bounds. A cut is skipped when the extent is
            // negative or not smaller than the space left, so the plot area never gets a zero or
            // negative size.
            RectangleF remainingBounds = RemainingBounds;
            // since both left and top don't know each other's intersections or that they even intersect we can
            // just run through all the objects left and top pushing the remaining bounds down on both left and top
            // the same way for right and bottom
            if (_dockedTop.Count > 0)
            {
                float top, bottom;
                GetMinMaxY(_dockedTop, out top, out bottom);
                // Example: top 10, lowest docked bottom 40 and remaining height 300 move the top
                // to 40 and leave a height of 270.
                float height = bottom - remainingBounds.Top;
                if (0 <= top && 0 <= bottom && 0 <= height && height < remainingBounds.Height)
                {
                    remainingBounds.Y += height;
                    remainingBounds.Height -= height;
                }
            }
            if (_dockedBottom.Count > 0)
            {
                float top, bottom;
                GetMinMaxY(_dockedBottom, out top, out bottom);
                float height = remainingBounds.Bottom - top;
                if (0 <= top && 0 <= bottom && 0 <= height && height < remainingBounds.Height)
                {
                    remainingBounds.Height -= height;
                }
            }
            if (_dockedLeft.Count > 0)
            {
                float left, right;
                GetMinMaxX(_dockedLeft, out left, out right);
                float width = right - remainingBounds.Left;
                if (0 <= left && 0 <= right && 0 <= width && width < remainingBounds.Width)
                {
                    remainingBounds.X += width;
                    remainingBounds.Width -= width;
                }
            }
            if (_dockedRight.Count > 0)
            {
                float left, right;
                GetMinMaxX(_dockedRight, out left, out right);
                float width = remainingBounds.Right - left;
                if (0 <= left && 0 <= right && 0 <= width && width < remainingBounds.Width)
                {
                    remainingBounds.Width -= width;
                }
            }
            // Passing false gives the space that would be left without committing it, so a later
            // call still starts from the earlier bounds.
            if (doUpdateRemainingBounds)
            {
                RemainingBounds = remainingBounds;
            }

            return remainingBounds;
        }

        /// <summary>
        /// Horizontal counterpart for side-docked objects: an object overlapping others on its edge
        /// is moved past their combined span and the remaining bounds shrink by that span. Returns
        /// true when a move happened, which makes the caller run another pass.
        /// </summary>
        private bool FixOverlapsObjectsInY(GraphBaseObject graphObject,
            ref RectangleF objectPosition, SizeF dockSize,
            XDisplayPosition xPosition)
        {
            bool overlaps = false;
            if (xPosition == XDisplayPosition.Left)
            {
                float left;
                float right;

                overlaps = GetOverlapsObjectsInY(graphObject, objectPosition, _dockedLeft, out left, out right);
                if (overlaps)
                {
                    // the left spot is occupied need to shift
                    float width = right - left;
                    // The object moves to the right of the occupied span even when the remaining
                    // bounds are too narrow to shrink.
                    objectPosition.X = right;

                    // The bounds shrink only when the span is narrower than what is left, so the
                    // width never goes to zero or below.
                    if (width < RemainingBounds.Width)
                    {
                        RectangleF remainingBounds = RemainingBounds;
                        remainingBounds.X = right;
                        remainingBounds.Width -= width;
                        RemainingBounds = remainingBounds;
                    }
                }
                AddObject(_dockedLeft, graphObject, objectPosition.Location, dockSize, false);
            }
            else if (xPosition == XDisplayPosition.Right)
            {
                float left;
                float right;

                overlaps = GetOverlapsObjectsInY(graphObject, objectPosition, _dockedRight, out left, out right);
                if (overlaps)
                {
                    // the right spot is occupied
                    float width = right - left;
                    overlaps = width < RemainingBounds.Width;
                    if (overlaps)
                    {
                        // we have a spot to move it to,
                        RectangleF remainingBounds = RemainingBounds;
                        // On the right the object moves left by the occupied span, and only when
                        // that width fits; otherwise it stays overlapping.
                        objectPosition.X -= width;
                        remainingBounds.Width -= width;
                        RemainingBounds = remainingBounds;
                    }
                }
                // The entry is stored against the right edge of the object, so the docked width
                // grows inward from the right side.
                AddObject(_dockedRight, graphObject, new PointF(objectPosition.Right - dockSize.Width, objectPosition.Y),
                    dockSize, false);
            }
            return overlaps;
        }

        /// <summary>
        /// Vertical counterpart for top and bottom docked objects, with the same return meaning as
        /// the horizontal method.
        /// </summary>
        private bool FixOverlapsObjectsInX(GraphBaseObject graphObject,
            ref RectangleF objectPosition, SizeF dockSize,
            YDisplayPosition yPosition)
        {
            bool overlaps = false;
            if (yPosition == YDisplayPosition.Top)
            {
                float top;
                float bottom;

                overlaps = GetOverlapsObjectsInX(graphObject, objectPosition, _dockedTop, out top, out bottom);
                if (overlaps)
                {
                    // the top spot is occupied
                    objectPosition.Y = bottom;
                    // The top of the remaining bounds moves down only when the occupied span
                    // reaches below it, so the bounds are never pushed back up.
                    if (bottom > RemainingBounds.Top)
                    {
                        RectangleF remainingBounds = RemainingBounds;
                        remainingBounds.Y = bottom;
                        remainingBounds.Height -= (bottom - top);
                        RemainingBounds = remainingBounds;
                    }
                }
                AddObject(_dockedTop, graphObject, objectPosition.Location, dockSize, true);
            }
            else if (yPosition == YDisplayPosition.Bottom)
            {
                float top;
                float bottom;

                overlaps = GetOverlapsObjectsInX(graphObject, objectPosition, _dockedBottom, out top, out bottom);
                if (overlaps)
                {
                    // the bottom spot is occupied all the way from the bottom
                    float height = bottom - top;
                    // Moves up only when the object still stays below the top of the remaining
                    // bounds after the shift; otherwise it keeps its place and overlaps.
                    overlaps = objectPosition.Top - height > RemainingBounds.Top;
                    if (overlaps)
                    {
                        // move up the remaining height if we can fit it

                        objectPosition.Y -= height;
                        RectangleF remainingBounds = RemainingBounds;
                        remainingBounds.Height -= height;
                        RemainingBounds = remainingBounds;
                    }
                }
                // The entry is stored against the bottom of the object, so the docked height grows
                // upward from the bottom edge.
                AddObject(_dockedBottom, graphObject, new PointF(objectPosition.Left, objectPosition.Bottom - dockSize.Height), dockSize, true);
            }
            return overlaps;
        }

        /// <summary>
        /// Combines the vertical span of every docked rectangle on this edge that meets the object,
        /// not counting the object's own entry. Negative one means no value yet, so these spans
        /// assume coordinates are never negative.
        /// </summary>
        private bool GetOverlapsObjectsInX(GraphBaseObject graphObject, RectangleF objectPosition, IEnumerable<ObjectPosition> dockedPositions, out float top, out float bottom)
        {
            bool overlaps = false;
            top = -1f;
            bottom = -1f;
            //check if we are going to overlap the left or right docked axises (these are the tops of those axises)
            foreach (var position in dockedPositions)
            {
                if (graphObject != position.GraphObject)
                {
                    if (position.Position.IntersectsWith(objectPosition))
                    {
                        top = top < 0 ? position.Position.Top : (System.Math.Min(top, position.Position.Top));
                        bottom = bottom < 0 ? position.Position.Bottom : System.Math.Max(bottom, position.Position.Bottom);
                        overlaps = true;
                    }
                }
            }
            return overlaps;
        }

        /// <summary>
        /// Same as the vertical check but combines left and right, with the same rule that negative
        /// one means not set.
        /// </summary>
        private bool GetOverlapsObjectsInY(GraphBaseObject graphObject, RectangleF objectPosition, IEnumerable<ObjectPosition> dockedPositions, out float left, out float right)
        {
            bool overlaps = false;
            left = -1f;
            right = -1f;
            //check if we are going to overlap the top or bottom dock axises (these are the lefts of those axises)
            foreach (var position in dockedPositions)
            {
                if (graphObject != position.GraphObject)
                {
                    if (position.Position.IntersectsWith(objectPosition))
                    {
                        left = left < 0 ? position.Position.Left : (System.Math.Min(left, position.Position.Left));
                        right = right < 0 ? position.Position.Right : System.Math.Max(right, position.Position.Right);
                        overlaps = true;
                    }
                }
            }
            return overlaps;
        }

        /// <summary>
        /// An empty list leaves both values at negative one, which the caller's non-negative checks
        /// then reject.
        /// </summary>
        private void GetMinMaxY(IEnumerable<ObjectPosition> dockedPositions, out float top, out float bottom)
        {
            top = -1f;
            bottom = -1f;
            foreach (var position in dockedPositions)
            {
                top = top < 0 ? position.Position.Top : (System.Math.Min(top, position.Position.Top));
                bottom = bottom < 0 ? position.Position.Bottom : System.Math.Max(bottom, position.Position.Bottom);
            }
        }

        private void GetMinMaxX(IEnumerable<ObjectPosition> dockedPositions, out float left, out float right)
        {
            left = -1f;
            right = -1f;
            foreach (var position in dockedPositions)
            {
                left = left < 0 ? position.Position.Left : (System.Math.Min(left, position.Position.Left));
                right = right < 0 ? position.Position.Right : System.Math.Max(right, position.Position.Right);
            }
        }

        /// <summary>
        /// Immutable pairing of a docked object with the rectangle it claims on one edge; entries
        /// are replaced, not changed, when the object moves.
        /// </summary>
        private struct ObjectPosition
        {
            private readonly GraphBaseObject _graphObject;
            private readonly RectangleF _position;

            public ObjectPosition(GraphBaseObject graphObject, RectangleF position)
            {
                _graphObject = graphObject;
                _position = position;
            }

            public GraphBaseObject GraphObject
            {
                get { return _graphObject; }
            }

            public RectangleF Position
            {
                get { return _position; }
            }

            [System.ComponentModel.Localizable(false)]
            public override string ToString()
            {
                return string.Format("Obj={0} pos={1}", GraphObject, Position);
            }
        }
    }
}
