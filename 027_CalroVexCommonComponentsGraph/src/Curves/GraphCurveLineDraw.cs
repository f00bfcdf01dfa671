using System;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Other;

namespace CalroVex.CommonComponents.Graph.Curves
{
    #region GraphCurveLineDraw class

    /// <summary>
    /// Collects a run of positions and draws them as one polyline; subclasses hold the buffer in
    /// integer or float coordinates.
    /// </summary>
    internal abstract class GraphCurveLineDraw
    {
        #region protected member variables

        /// <summary>
        /// Constant shared by the subclasses; nothing here reads it.
        /// </summary>
        protected const Int32 PointDimension = 1;

        #endregion protected member variables

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphCurveLineDraw"/> class.
        /// </summary>
        /// <param name="bufferSize">Size of the buffer.</param>
        /// <param name="graphics"></param>
        /// <param name="pointBitmap"></param>
        /// <param name="clipRectangle"></param>
        protected GraphCurveLineDraw(Int32 bufferSize, Graphics graphics, Bitmap pointBitmap, RectangleF clipRectangle)
        {
            // Used only as the starting capacity of the point list, not as a limit; Add can go
            // past it.
            BufferSize = bufferSize;
            PointBitmap = pointBitmap;
            Graphics = graphics;
            ClipRectangle = clipRectangle;
        }

        #endregion constructor

        #region public Methods
        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public abstract Int32 Count { get; }

        /// <summary>
        /// Adds the specified x.
        /// </summary>
        /// <param name="position"></param>
        public abstract void Add(PositionWrapper position);

        /// <summary>
        /// Adds the specified x.
        /// </summary>
        /// <param name="position"></param>
        public abstract void Add(PositionSettings position);

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public abstract void Clear();

        /// <summary>
        /// Tests the position.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="point1"></param>
        /// <param name="halfSymbolSize"></param>
        /// <returns></returns>
        public abstract PointRelativePosition TestPosition(RectangleF rect, PositionSettings point1, Size halfSymbolSize);

        /// <summary>
        /// Finds the intersection with bounds.
        /// </summary>
        /// <param name="position1"></param>
        /// <param name="position2"></param>
        /// <param name="rectangle"></param>
        /// <param name="intersection1"></param>
        /// <param name="intersection2"></param>
        /// <returns></returns>
        public abstract int FindIntersectionWithBounds(PositionSettings position1, PositionSettings position2, RectangleF rectangle,
                out PositionWrapper intersection1, out PositionWrapper intersection2);

        /// <summary>
        /// Draws the lines.
        /// </summary>
        /// <param name="useLastPointAgain">if set to <c>true</c> [use last point again].</param>
        public abstract void DrawLines(Boolean useLastPointAgain);

        /// <summary>
        /// Draws the remaining lines.
        /// </summary>
        /// <param name="anyDrawn">if the curve was drawn at all, then the last point is the first point on the edge of the graph</param>
        public abstract void DrawRemainingLines(Boolean anyDrawn);

        #endregion public methods

        #region Protected and private methods

        /// <summary>
        /// Gets or sets the point bitmap.
        /// </summary>
        /// <value>The point bitmap.</value>
        protected Bitmap PointBitmap { get; private set; }

        /// <summary>
        /// Gets or sets the graphics.
        /// </summary>
        /// <value>The graphics.</value>
        protected Graphics Graphics { get; private set; }

        /// <summary>
        /// Gets the clip rectangle.
        /// </summary>
        /// <value>The clip rectangle.</value>
        public RectangleF ClipRectangle { get; private set; }

        /// <summary>
        /// Gets the size of the buffer.
        /// </summary>
        /// <value>The size of the buffer.</value>
        public Int32 BufferSize { get; private set; }

        /// <summary>
        /// Gets or sets the drawing pen.
        /// </summary>
        /// <value>The drawing pen.</value>
        public Pen DrawingPen { get; set; }

        /// <summary>
        /// Gets or sets the last position.
        /// </summary>
        /// <value>The last position.</value>
        public PositionWrapper LastPosition { get; set; }


        #endregion Protected and private methods

    }

    #endregion

    #region GraphCurveLineDrawInt class

    internal class GraphCurveLineDrawInt : GraphCurveLineDraw
    {
        private readonly System.Collections.Generic.List<Point> _points;

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphCurveLineDrawInt"/> class.
        /// </summary>
        /// <param name="bufferSize">Size of the buffer.</param>
        /// <param name="graphics"></param>
        /// <param name="pointBitmap"></param>
        /// <param name="clipRectangle"></param>
        public GraphCurveLineDrawInt(Int32 bufferSize, Graphics graphics, Bitmap pointBitmap, RectangleF clipRectangle)
            : base(bufferSize, graphics, pointBitmap, clipRectangle)
        {
            _points = new System.Collections.Generic.List<Point>(bufferSize);
        }

        #endregion constructor

        #region public methods

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public override Int32 Count
        {
            get { return _points.Count; }
        }

        /// <summary>
        /// Draws the lines.
        /// </summary>
        public override void DrawLines(Boolean useLastPointAgain)
        {
            // A single GDI+ call joins every buffered point, so the buffer must hold consecutive
            // points of one unbroken segment.
            CheckParameter.ForNull(_points);

            if (_points.Count > 1)
            {
                Graphics.DrawLines(DrawingPen, _points.ToArray());

                // Keeping the last point lets the next batch start where this one ended, so no gap
                // opens between batches.
                if (useLastPointAgain == true)
                {
                    Point lastPoint = _points[_points.Count - 1];
                    _points.Clear();
                    _points.Add(lastPoint);
                }
                else
                    _points.Clear();
            }
            else
            {
                // A lone point cannot form a line, so it is shown as the point image instead.
                if (_points.Count == 1)
                    Graphics.DrawImageUnscaled(this.PointBitmap, _points[0].X, _points[0].Y);

                _points.Clear();
            }
        }

        /// <summary>
        /// Flushes the final batch; unlike DrawLines it leaves the buffer as it is.
        /// </summary>
        public override void DrawRemainingLines(Boolean anyDrawn)
        {
            CheckParameter.ForNull(Graphics);
            CheckParameter.ForNull(_points);

            if (_points.Count > 1)
            {
                Point[] pts = _points.ToArray();

                Graphics.DrawLines(DrawingPen, pts);
            }
            else
            {
                if (_points.Count == 1)
                {
                    // A single leftover point after earlier lines is the shared end of the last
                    // segment already drawn, so drawing it again is skipped.
                    if (anyDrawn == false)
                    {
                        Point point = _points[0];

                        // Only this path checks the clip; DrawLines draws a lone point without
                        // testing it.
                        if (ClipRectangle.Contains(point))
                            Graphics.DrawImageUnscaled(this.PointBitmap, point.X, point.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the specified x.
        /// </summary>
        /// <param name="position"></param>
        public override void Add(PositionWrapper position)
        {
            _points.Add(position.Point);
        }

        /// <summary>
        /// Adds the specified position.
        /// </summary>
        /// <param name="position">The position.</param>
        public override void Add(PositionSettings position)
        {
            _points.Add(position.Position.Point);
        }

        /// <summary>
        /// Tests the position.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="point1"></param>
        /// <param name="halfSymbolSize"></param>
        /// <returns></returns>
        public override PointRelativePosition TestPosition(RectangleF rect, PositionSettings point1, Size halfSymbolSize)
        {
            // Only the integer point is tested, so a wrapper set through PointF alone is not seen
            // here.
            return WhichSide.Test2(rect, point1.Position.Point, halfSymbolSize);
        }

        /// <summary>
        /// Finds the intersection with bounds.
        /// </summary>
        /// <param name="position1"></param>
        /// <param name="position2"></param>
        /// <param name="rectangle"></param>
        /// <param name="intersection1"></param>
        /// <param name="intersection2"></param>
        /// <returns></returns>
        public override Int32 FindIntersectionWithBounds(PositionSettings position1, PositionSettings position2, RectangleF rectangle,
                out PositionWrapper intersection1, out PositionWrapper intersection2)
        {
            Point pt1;
            Point pt2;
            // The returned count says how many of the two output points are valid; both wrappers
            // are filled whatever the count.
            Int32 retval = IntersectionHelper.FindIntersectionWithBounds(position1.Position.Point, position2.Position.Point, rectangle, out pt1, out pt2);
            
            intersection1 = new PositionWrapper 
            { 
                Point = pt1 
            };
            
            intersection2 = new PositionWrapper 
            { 
                Point = pt2 
            };

            return retval;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public override void Clear()
        {
            _points.Clear();
        }

        #endregion public methods
    }

    #endregion

    #region GraphCurveLineDrawFloat class

    internal class GraphCurveLineDrawFloat : GraphCurveLineDraw
    {
        private readonly System.Collections.Generic.List<PointF> _points;

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphCurveLineDrawFloat" /> class.
        /// </summary>
        /// <param name="bufferSize">Size of the buffer.</param>
        /// <param name="graphics"></param>
        /// <param name="pointBitmap"></param>
        /// <param name="clipRectangle"></param>
        public GraphCurveLineDrawFloat(Int32 bufferSize, Graphics graphics, Bitmap pointBitmap, RectangleF clipRectangle)
            : base(bufferSize, graphics, pointBitmap, clipRectangle)
        {
            _points = new System.Collections.Generic.List<PointF>(bufferSize);
        }

        #endregion constructor

        #region public methods

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public override Int32 Count
        {
            get { return _points.Count; }
        }

        /// <summary>
        /// Draws the lines.
        /// </summary>
        public override void DrawLines(Boolean useLastPointAgain)
        {
            CheckParameter.ForNull(_points);

            // A single GDI+ call joins every buffered point, so the buffer must hold consecutive
            // points of one unbroken segment.
            if (_points.Count > 1)
            {
                Graphics.DrawLines(DrawingPen, _points.ToArray());

                // Keeping the last point lets the next batch start where this one ended, so no gap
                // opens between batches.
                if (useLastPointAgain == true)
                {
                    PointF lastPoint = _points[_points.Count - 1];
                    _points.Clear();
                    _points.Add(lastPoint);
                }
                else
                    _points.Clear();
            }
            else
            {
                if (_points.Count == 1)
                    Graphics.DrawImageUnscaled(this.PointBitmap, (Int32)_points[0].X, (Int32)_points[0].Y);

                _points.Clear();
            }
        }

        /// <summary>
        /// Flushes the final batch; unlike DrawLines it leaves the buffer as it is.
        /// </summary>
        public override void DrawRemainingLines(Boolean anyDrawn)
        {
            CheckParameter.ForNull(Graphics);
            CheckParameter.ForNull(_points);

            if (_points.Count > 1)
            {
                PointF[] pts = _points.ToArray();

                Graphics.DrawLines(DrawingPen, pts);
            }
            else
            {
                if (_points.Count == 1)
                {
                    // A single leftover point after earlier lines is the shared end of the last
                    // segment already drawn, so drawing it again is skipped.
                    if (anyDrawn == false)
                    {
                        PointF point = _points[0];

                        // Tested in float before the cast, so a point just inside the clip edge is
                        // drawn at its truncated pixel.
                        if (ClipRectangle.Contains(point))
                            Graphics.DrawImageUnscaled(this.PointBitmap, (Int32)point.X, (Int32)point.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the specified x.
        /// </summary>
        /// <param name="position"></param>
        public override void Add(PositionWrapper position)
        {
            _points.Add(position.PointF);
        }

        /// <summary>
        /// Adds the specified position.
        /// </summary>
        /// <param name="position">The position.</param>
        public override void Add(PositionSettings position)
        {
            _points.Add(position.Position.PointF);
        }

        /// <summary>
        /// Tests the position.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="point1"></param>
        /// <param name="halfSymbolSize"></param>
        /// <returns></returns>
        public override PointRelativePosition TestPosition(RectangleF rect, PositionSettings point1, Size halfSymbolSize)
        {
            return WhichSide.Test2(rect, point1.Position.PointF, halfSymbolSize);
        }

        /// <summary>
        /// Finds the intersection with bounds.
        /// </summary>
        /// <param name="position1"></param>
        /// <param name="position2"></param>
        /// <param name="rectangle"></param>
        /// <param name="intersection1"></param>
        /// <param name="intersection2"></param>
        /// <returns></returns>
        public override Int32 FindIntersectionWithBounds(PositionSettings position1, PositionSettings position2, RectangleF rectangle,
                out PositionWrapper intersection1, out PositionWrapper intersection2)
        {
            PointF pt1;
            PointF pt2;
            // The returned count says how many of the two output points are valid; both wrappers
            // are filled whatever the count.
            Int32 retval = IntersectionHelper.FindIntersectionWithBounds(position1.Position.PointF, position2.Position.PointF, rectangle, out pt1, out pt2);
            
            intersection1 = new PositionWrapper
            {
                PointF = pt1
            };
            
            intersection2 = new PositionWrapper
            {
                PointF = pt2
            };

            return retval;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public override void Clear()
        {
            _points.Clear();
        }

        #endregion public methods
    }

    #endregion
}
