namespace CalroVex.CommonComponents.Graph
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Drawing2D;
    using System.Xml.Serialization;
    using CalroVex.CommonComponents.Graph.Interfaces;
    using CalroVex.CommonComponents.General;

    /// <summary>
    /// This class contains display functions for <see cref="DrawingObject"/>.
    /// </summary>
    public class DrawingObjectDisplay : GraphDisplayObject
    {
        #region Private Members
        private readonly DrawingObject _drawingObject;

        #endregion
        #region Constructors
        protected DrawingObjectDisplay()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingObjectDisplay"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="drawingObject">The drawing object.</param>
        public DrawingObjectDisplay(MainGraph parent, DrawingObject drawingObject)
            : base(parent, drawingObject)
        {
            _drawingObject = drawingObject;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets the type of the drawing.
        /// </summary>
        /// <value>The type of the drawing.</value>
        public DrawingObjectType DrawingType
        {
            get { return _drawingObject.DrawingType; }
        }

        /// <summary>
        /// Gets the line color.
        /// </summary>
        /// <value>The color of the line.</value>
        public Color LineColor
        {
            get { return _drawingObject.DrawingObjectLineColor.Color; }
        }

        /// <summary>
        /// Gets the fill color.
        /// </summary>
        /// <value>The color of the fill.</value>
        public Color FillColor
        {
            get { return _drawingObject.DrawingObjectFillColor.Color; }
        }

        /// <summary>
        /// Gets the line style.
        /// </summary>
        /// <value>The line style.</value>
        public GraphLineStyle LineStyle
        {
            get { return _drawingObject.DrawingObjectLineStyle; }
        }
        /// <summary>
        /// Gets the width of the line.
        /// </summary>
        /// <value>The width of the line.</value>
        public Int32 LineWidth
        {
            get { return _drawingObject.DrawingObjectLineWidth; }
        }
        /// <summary>
        /// Gets the transparency.
        /// </summary>
        /// <value>The transparency.</value>
        public Int32 Transparency
        {
            get { return _drawingObject.DrawingObjectTransparency; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Draws the specified graphics.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="clipRectangle">The clip rectangle.</param>
        /// <param name="boundingRect">The bounding rect.</param>
        /// <param name="whatToDraw">What to draw.</param>
        /// <param name="mainGraph"></param>
        public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            if (_drawingObject.ShouldDraw(whatToDraw))
            {
                // The Region returned by graphics.Clip is a copy. It is narrowed here and disposed
                // when the using block ends.
                using (Region oldClip= graphics.Clip)
                {
                    // Restore in the finally block brings back the clip and smoothing mode even if
                    // drawing throws.
                    GraphicsState state = graphics.Save();
                    try
                    {
                        // Confines the shape to the graph rectangle so that it cannot paint
                        // outside the plotting area.
                        oldClip.Intersect(mainGraph.GraphRectangle);
                        graphics.Clip = oldClip;

                        if (GetDoDrawObjectContents(whatToDraw))
                        {
                            // Contents are skipped when this object's redraw bounds lie outside
                            // the area being repainted. Selection handles are still drawn below.
                            if (clipRectangle.IntersectsWith(RedrawBounds))
                            {
                                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                                Color color = LineColor;
                                Boolean solidColor = true;
                                Boolean backgroundEnabled = true;

                                if (whatToDraw != null)
                                {
                                    // Without full colour, outlines are drawn in black and the
                                    // fill is made fully transparent.
                                    if (!whatToDraw.Enabled(DrawingPart.FullColor))
                                    {
                                        color = Color.Black;
                                        solidColor = false;
                                    }
                                    backgroundEnabled = whatToDraw.Enabled(DrawingPart.ObjectBackground);

                                }
                                using (Pen pen = new Pen(color))
                                {
                                    pen.Width = LineWidth;
                                    pen.DashStyle = GraphLineStyleConverter.ToDashStyle(LineStyle);

                                    switch (DrawingType)
                                    {
                                        case DrawingObjectType.Line:
                                            DrawLine(graphics, pen);
                                            break;
                                        case DrawingObjectType.Arrow:
                                            DrawArrow(graphics, pen);
                                            break;
                                        default:
                                            // Maps Transparency from 0..100 onto alpha 0..255, for
                                            // example 100 gives 255 and 50 gives 127 (127.5
                                            // truncated). Transparency must stay within 0..100,
                                            // because an alpha above 255 makes Color.FromArgb
                                            // throw.
                                            Color fillColor = Color.FromArgb((Int32)(Transparency * 2.55), FillColor);

                                            if (!solidColor)
                                            {
                                                // Alpha 0 makes the fill invisible, so only the
                                                // black outline shows.
                                                fillColor = Color.FromArgb(0, 255, 255, 255);
                                            }
                                            using (Brush brush = new SolidBrush(fillColor))
                                            {
                                                switch (DrawingType)
                                                {
                                                    case DrawingObjectType.Rectangle:
                                                    case DrawingObjectType.Annotation:
                                                        if (backgroundEnabled)
                                                        {
                                                            graphics.FillRectangle(brush, Location);
                                                        }
                                                        // A None line style leaves out the outline but still
                                                        // paints the fill.
                                                        if (LineStyle != GraphLineStyle.None)// line style
                                                            graphics.DrawRectangle(pen, Location.Left, Location.Top, Location.Width, Location.Height);
                                                        break;
                                                    case DrawingObjectType.RoundedRectangle:
                                                        break;
                                                    case DrawingObjectType.Ellipse:
                                                        if (backgroundEnabled)
                                                        {
                                                            graphics.FillEllipse(brush, Location);
                                                        }
                                                        if (LineStyle != GraphLineStyle.None)
                                                            graphics.DrawEllipse(pen, Location);
                                                        break;
                                                    case DrawingObjectType.Image:
                                                        break;
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        // Runs even when the contents were skipped, so a selected object keeps its
                        // handles.
                        DrawSelectionHandles(graphics, whatToDraw);
                    }
                    finally
                    {
                        graphics.Restore(state);
                    }
                }
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Offsets the display.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="offset">The offset.</param>
        public override void OffsetDisplay(IAxis axis, Double offset)
        {
            if (_drawingObject != null)
            {
                _drawingObject.OffsetDisplayObject(axis, offset);
            }
        }
        void DrawLine(Graphics graphics, Pen pen)
        {
            // draw our outliner
            float brightFactor = (1 - LineColor.GetBrightness()) / 5;
            // A wider, lighter outline is drawn under the line so that it stands out on any
            // background. Darker colours are lightened more: 3 * brightFactor is 0.6 for black and
            // 0 for white.
            using (Pen outLinePen = new Pen(TAColor.LightenColor(LineColor, 3 * brightFactor, 127)))
            {
                // Two pixels wider than the main pen, which leaves roughly one pixel of outline on
                // each side.
                outLinePen.Width = LineWidth + 2;
                outLinePen.DashStyle = GraphLineStyleConverter.ToDashStyle(LineStyle);
                // The outline pen uses the same dash style, so its gaps line up with the main
                // line.
                graphics.DrawLine(outLinePen, StartPosition, EndPosition);
            }
            graphics.DrawLine(pen, StartPosition, EndPosition);
        }

        void DrawArrow(Graphics graphics, Pen p)
        {
            // These caps are set on the caller's pen, which Draw disposes afterwards. The custom
            // arrow cap takes the place of the ArrowAnchor end cap.
            p.StartCap = LineCap.Round;
            p.EndCap = LineCap.ArrowAnchor;
            using (AdjustableArrowCap arrowCap = new AdjustableArrowCap(7, 7))
            {
                p.CustomEndCap = arrowCap;
            }
            DrawLine(graphics, p);
        }

        /// <summary>
        /// Draws the selection handles.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="whatToDraw"></param>
        protected override void DrawSelectionHandles(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            if (IsSelected && GetDoDrawSelectionHandles(whatToDraw))
            {
                // Lines and arrows get handles only at their two end points, which matches the
                // handles TestMouseOverLine detects.
                if (DrawingType == DrawingObjectType.Line || DrawingType == DrawingObjectType.Arrow)
                {
                    DrawSelectionHandle(graphics, StartPosition);
                    DrawSelectionHandle(graphics, EndPosition);
                }
                else
                {
                    base.DrawSelectionHandles(graphics, whatToDraw);
                }
            }
        }

        #region GraphDisplayObject Overrides
        /// <summary>
        /// Gets the required size.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="whatToDraw"></param>
        /// <returns></returns>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            // A zero width means the client location has not been worked out yet, so it is derived
            // from the definition's logical location.
            if (FloatRange.IsValueZero(Location.Width))
            {
                Location = Parent.LogicalToClient(Definition.Location);
            }
            return Location.Size;
        }
        /// <summary>
        /// Called when [mouse move].
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        /// <param name="moveBy">The move by.</param>
        /// <param name="mainGraphDisplay">The main graph display.</param>
        /// <param name="sizingAction">The sizing action.</param>
        public override bool OnMouseMove(MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
        {
            Boolean sizeChanged = false;
            // Only while the object is being created does the mouse drag the end point. At other
            // times the base handles the move.
            if (!IsBeingCreated) return base.OnMouseMove(e, moveBy, mainGraphDisplay, sizingAction);

            PointF startPosition = StartPosition;
            PointF endPosition = EndPosition;

            endPosition = new PointF(endPosition.X + moveBy.Width, endPosition.Y + moveBy.Height);
            // The end point moves only while it stays inside the display's bounding rectangle. The
            // coordinates are truncated to whole pixels for this test.
            if (mainGraphDisplay.BoundingRectangle.Contains(new Point((int)(endPosition.X), (int)(endPosition.Y))))
            {
                
                // Redraws the old area before Location changes, and the new area after, so that
                // both get repainted.
                Redraw(ForceUpdate.No, RequireRegenerateBitmap.No);
                Location = GetLineBounds(startPosition, endPosition);
                Redraw(ForceUpdate.No, RequireRegenerateBitmap.Foreground);
                SetDefinitionLocation(mainGraphDisplay, false, false);
                sizeChanged = true;
                EndPosition = endPosition;
            }
            return sizeChanged;
        }



        /// <summary>
        /// Gets the position point.
        /// </summary>
        /// <param name="startPosition">The DrawingArea start position.</param>
        /// <param name="endPosition">The DrawingArea end position.</param>
        /// <returns>A point of the line top left</returns>
        private Rectangle GetLineBounds(PointF startPosition, PointF endPosition)
        {

            // Normalises the two points into a rectangle with positive size. For example, start
            // (10,40) and end (30,20) give (10,20) with size 20x20. Fractions are truncated.
            return new Rectangle((int)Math.Min(startPosition.X,endPosition.X),
                                 (int)Math.Min(startPosition.Y, endPosition.Y),
                                 (int)Math.Abs(endPosition.X - startPosition.X),
                                 (int)Math.Abs(endPosition.Y - startPosition.Y));
        }
        /// <summary>
        /// Called when [mouse hover].
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        /// <param name="mainGraphDisplay">The main graph display.</param>
        public override Boolean OnMouseHover(EventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            // return false so we don't show a tool tip for content
            return false;
        }

        /// <summary>
        /// Called when [mouse leave].
        /// </summary>
        /// <param name="e">The <see cref="T:System.EventArgs"></see> instance containing the event data.</param>
        /// <param name="mainGraphDisplay">The main graph display.</param>
        public override Boolean OnMouseLeave(EventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            return false;
        }

        /// <summary>
        /// Called when [mouse wheel].
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        /// <param name="mainGraphDisplay">The main graph display.</param>
        public override Boolean OnMouseWheel(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            return false;
        }

        /// <summary>
        /// Moves the object.
        /// </summary>
        /// <param name="mouseLocation">The mouse location.</param>
        /// <param name="moveBy">The move by.</param>
        /// <param name="mainGraphDisplay">The main graph display.</param>
        /// <param name="sizingAction">The sizing action.</param>
        public override bool MoveObject(Point mouseLocation, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
        {
            // Saved so that the end points can be restored when the move is refused.
            PointF savedStartPosition = StartPosition;
            PointF savedEndPosition = EndPosition;      
            MoveStartAndEndPosition(moveBy);
            bool movedObject;
            if (DrawingType == DrawingObjectType.Line || DrawingType == DrawingObjectType.Arrow)
            {
                // Lines and arrows are moved through their bounding box with no sizing action.
                movedObject = MoveObject(GetLineBounds(StartPosition,EndPosition),mainGraphDisplay, SizingAction.None);
            }
            else
            {
                movedObject = base.MoveObject(mouseLocation, moveBy, mainGraphDisplay, sizingAction);
            }
            if (!movedObject)
            {
                StartPosition = savedStartPosition;
                EndPosition = savedEndPosition;
            }
            return movedObject;
        }

        /// <summary>
        /// Sizes the object.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        /// <param name="moveBy">The move by.</param>
        /// <param name="mainGraphDisplay">The main graph display.</param>
        /// <param name="sizingAction">The sizing action.</param>
        protected override bool SizeObject(MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
        {
            if (DrawingType == DrawingObjectType.Line || DrawingType == DrawingObjectType.Arrow)
            {
                return SizeLine(moveBy, mainGraphDisplay, sizingAction);
            }
            return SizeRectangle(e, moveBy, mainGraphDisplay, sizingAction);
        }

        private Boolean SizeLine(SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
        {
            PointF savedStartPosition = StartPosition;
            PointF savedEndPosition = EndPosition;
            PointF savedLocationEndPosition = EndPosition;
            // Decodes the values TestMouseOverLine builds: handle + 10 gives group 1 (start
            // point), handle + 20 gives group 2 (end point). Any other group leaves both points
            // unchanged.
            Int32 sizingActionGroup = ((Int32)sizingAction) / 10;
            switch (sizingActionGroup)
            {
                //start position handle
                case 1:
                    StartPosition += moveBy;
                    break;
                //end position handle
                case 2:
                    EndPosition += moveBy;
                    savedLocationEndPosition = EndPosition;
                    break;
            }
            // A refused move restores both end points and reports false.
            Boolean movedObject = MoveObject(GetLineBounds(StartPosition, EndPosition), mainGraphDisplay, SizingAction.None);
            if (!movedObject)
            {
                StartPosition = savedStartPosition;
                EndPosition = savedEndPosition;
                return false; //has hit item.
            }
            else
            {
                EndPosition = savedLocationEndPosition;
            }
            return true;
        }


        private Boolean SizeRectangle(MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
        {
            PointF savedStartPosition = StartPosition;
            PointF savedEndPosition = EndPosition;
            PointF startPosition = StartPosition;
            PointF endPosition = EndPosition;
            //to handle xflip sizing
            SizingAction flippedDirection = SizingAction.TopLeft;
            // Works out which corner StartPosition occupies, because an earlier drag can flip it
            // past EndPosition. The horizontal and vertical switches below then move whichever
            // point lies on the dragged edge.
            if (StartPosition.X.EqualishTo(Location.X))
            {
                //left side is startposition
                if (!StartPosition.Y.EqualishTo(Location.Y)) //bottom is start position
                    flippedDirection = SizingAction.BottomLeft;
            }
            else
            {
                //right side is startposition
                flippedDirection = StartPosition.Y.EqualishTo(Location.Y) ? SizingAction.TopRight : SizingAction.BottomRight;
            }
            // Horizontal part of the drag: Top and Bottom leave X unchanged.
            switch (sizingAction)
            {
                case SizingAction.Top:
                case SizingAction.Bottom:
                    break;
                case SizingAction.Left:
                case SizingAction.TopLeft:
                case SizingAction.BottomLeft:
                    if (flippedDirection == SizingAction.TopLeft ||
                       flippedDirection == SizingAction.BottomLeft)
                    {
                        startPosition = new PointF(startPosition.X + moveBy.Width, startPosition.Y);
                    }
                    else
                    {
                        endPosition = new PointF(endPosition.X + moveBy.Width, endPosition.Y);
                    }
                    break;
                default:
                    if (flippedDirection == SizingAction.TopLeft ||
                       flippedDirection == SizingAction.BottomLeft)
                    {
                        endPosition = new PointF(endPosition.X + moveBy.Width, endPosition.Y);
                    }
                    else
                    {
                        startPosition = new PointF(startPosition.X + moveBy.Width, startPosition.Y);
                    }
                    break;
            }
            // Vertical part of the drag: Left and Right leave Y unchanged.
            switch (sizingAction)
            {
                case SizingAction.Left:
                case SizingAction.Right:
                    break;
                case SizingAction.Top:
                case SizingAction.TopLeft:
                case SizingAction.TopRight:
                    if (flippedDirection == SizingAction.TopLeft ||
                       flippedDirection == SizingAction.TopRight)
                    {
                        startPosition = new PointF(startPosition.X, startPosition.Y + moveBy.Height);
                    }
                    else
                    {
                        endPosition = new PointF(endPosition.X, endPosition.Y + moveBy.Height);
                    }
                    break;
                default:
                    if (flippedDirection == SizingAction.TopLeft ||
                       flippedDirection == SizingAction.TopRight)
                    {
                        endPosition = new PointF(endPosition.X, endPosition.Y + moveBy.Height);
                    }
                    else
                    {
                        startPosition = new PointF(startPosition.X, startPosition.Y + moveBy.Height);
                    }
                    break;
            }
            StartPosition = startPosition;
            EndPosition = endPosition;
            // If the base refuses the resize, both points return to their saved values.
            if (!base.SizeObject(e, moveBy, mainGraphDisplay, sizingAction))
            {
                StartPosition = savedStartPosition;
                EndPosition = savedEndPosition; 
                return false;
            }
            EndPosition = endPosition; //should have already been correctly set in move/size object call though.
            return true;

        }

        /// <summary>
        /// Tests the mouse over.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="mainGraph">The graph</param>
        /// <param name="lastSizingAction"></param>
        public override HitTestResult TestMouseOver(Point point, MainGraph mainGraph, SizingAction lastSizingAction)
        {
            if (DrawingType == DrawingObjectType.Line || DrawingType == DrawingObjectType.Arrow)
            {
                return TestMouseOverLine(point, mainGraph, lastSizingAction);
            }
            else
            {
                return base.TestMouseOver(point, mainGraph, lastSizingAction);
            }
        }
        /// <summary>
        /// Tests the mouse over.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="mainGraph">The graph</param>
        /// <param name="lastSizingAction"></param>
        public virtual HitTestResult TestMouseOverLine(Point point, MainGraph mainGraph, SizingAction lastSizingAction)
        {
            HitTestResult result = HitTestResult.None;
            if (Visible)
            {
                // test line
                Line line = new Line(StartPosition, EndPosition);
                // A click within 3 pixels of the line counts as a hit.
                if (line.DistanceToLine(new PointF(point.X, point.Y)) < 3)
                {
                    Rectangle mouseRectangle = new Rectangle(point.X, point.Y, 1, 1);
                    // The start handle is tested first, so where both handles overlap the start
                    // point wins.
                    SizingAction direction = TestMouseOverHandle(mouseRectangle, StartPosition, lastSizingAction);
                    if (direction != SizingAction.None)
                    {
                        // add 10 to mark that we hit the start location. Adding 20 marks the end location.
                        direction = (SizingAction)((Int32)direction + 10);
                    }
                    else
                    {
                        direction = TestMouseOverHandle(mouseRectangle, EndPosition, lastSizingAction);
                        if (direction != SizingAction.None)
                        {
                            // add 20 to mark that we hit the end location.
                            direction = (SizingAction)((Int32)direction + 20);
                        }
                    }
                    // A hit on the body of the line, away from both handles, carries
                    // SizingAction.None, which means move rather than resize.
                    result = new HitTestResult(this, direction);
                }
            }

            return result;
        }
        /// <summary>
        /// Tests the mouse over handle.
        /// Pass the center hit logic
        /// </summary>
        /// <param name="mouseRectangle">The mouse rectangle.</param>
        /// <param name="endPoint">The end point.</param>
        /// <param name="lastSizingAction">The last sizing action.</param>
        /// <returns></returns>
        public SizingAction TestMouseOverHandle(Rectangle mouseRectangle, PointF endPoint, SizingAction lastSizingAction)
        {
            SizingAction direction = SizingAction.None;

            // get around float singularity
            Rectangle endPointRectangle = new Rectangle((int)endPoint.X - 2,
                                                        (int)endPoint.Y - 2, 4, 4);

            // test if the mouse is over the handle
            if (endPointRectangle.IntersectsWith(mouseRectangle))
            {
                // The corner is chosen by comparing the point with Location, so the sizing code
                // knows which side of the bounds the point lies on.
                if (FloatRange.AreValuesEqual(endPoint.X, this.Location.Left))
                {
                    if (FloatRange.AreValuesEqual(endPoint.Y, this.Location.Top)) // top left
                        direction = SizingAction.TopLeft;
                    else // bottom left
                        direction = SizingAction.BottomLeft;
                }
                else
                {
                    if (FloatRange.AreValuesEqual(endPoint.Y, this.Location.Top)) // top right
                        direction = SizingAction.TopRight;
                    else // bottom right
                        direction = SizingAction.BottomRight;
                }
            }
            return direction;
        }
        #endregion

        #endregion Methods
    }
    /// <summary>
    /// Geometry helper functions
    /// </summary>
    public static class GeometryHelper
    {
        /// <summary>
        /// Distances the between.
        /// </summary>
        /// <param name="point1">The point1.</param>
        /// <param name="point2">The point2.</param>
        /// <returns>distance between 2 points.</returns>
        public static double DistanceBetween(Point point1, Point point2)
        {
            // compute the distance between two points
            long deltaX = point2.X - point1.X;
            // The squares are computed in long before the square root is taken.
            long deltaY = point2.Y - point1.Y;
            return Math.Sqrt((deltaX * deltaX + deltaY * deltaY));
        }
        /// <summary>
        /// Distances the between.
        /// </summary>
        /// <param name="point1">The point1.</param>
        /// <param name="point2">The point2.</param>
        /// <returns>distance between 2 points.</returns>
        public static double DistanceBetween(PointF point1, PointF point2)
        {
            // compute the distance between two points
            float deltaX = point2.X - point1.X;
            float deltaY = point2.Y - point1.Y;
            // The float products are widened to double for Math.Sqrt.
            return Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY));
        }
        /// <summary>
        /// Distances the between squared.
        /// This is a performance optimization.
        /// </summary>
        /// <param name="point1">The point1.</param>
        /// <param name="point2">The point2.</param>
        /// <returns>distance squared between 2 points.</returns>
        public static double DistanceBetweenSquared(Point point1, Point point2)
        {
            // compute the distance between two points
            long deltaX = point2.X - point1.X;
            long deltaY = point2.Y - point1.Y;
            // Skips the square root. Compare the result against a squared threshold, for example 9
            // for a distance of 3.
            return deltaX * deltaX + deltaY * deltaY;
        }
        /// <summary>
        /// Distances the between squared.
        /// This is a performance optimization.
        /// </summary>
        /// <param name="point1">The point1.</param>
        /// <param name="point2">The point2.</param>
        /// <returns>distance squared between 2 points.</returns>
        public static double DistanceBetweenSquared(PointF point1, PointF point2)
        {
            // compute the distance between two points
            float deltaX = point2.X - point1.X;
            float deltaY = point2.Y - point1.Y;
            // The float sum is widened to double on return.
            return (deltaX * deltaX) + (deltaY * deltaY);
        }
    }
}
