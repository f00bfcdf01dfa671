namespace CalroVex.CommonComponents.Graph.Other
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Axis;
    using Curves;
    using General;
    using Interfaces;
    using ResultsHandler;

    /// <summary>
    /// Handles drawing and displaying a shading object
    /// </summary>
    internal class ShadingDisplay : GraphDisplayObject
    {
        /// <summary>
        /// The region being displayed
        /// </summary>
        private readonly ShadingObject _shadingObject;

        /// <summary>
        /// True to force a cache even if the points are already cached
        /// </summary>
        private bool _forceCache;

        /// <summary>
        /// Constructs an empty ShadingDisplay instance
        /// </summary>
        protected ShadingDisplay()
        {
        }

        /// <summary>
        /// Constructs a ShadingDisplay instance
        /// </summary>
        /// <param name="parent">The main graph containing this object</param>
        /// <param name="shadingObject">The shading object to be displayed</param>
        public ShadingDisplay(MainGraph parent, ShadingObject shadingObject)
            : base(parent, shadingObject)
        {
            _shadingObject = shadingObject;
        }

        /// <summary>
        /// Event raised when a new cache is required regardless of whether anything has changed
        /// (e.g. automatic scaling has occurred)
        /// </summary>
        public event EventHandler ForceCacheSet;

        /// <summary>
        /// Returns true if a new cache is required
        /// </summary>
        public bool CacheRequired
        {
            // An invisible region never asks for a cache, even when forced or when nothing is
            // cached yet.
            get { return (ForceCache || (CachedPoints == null)) && Visible; }
        }

        /// <summary>
        /// Returns true if the points are cached
        /// </summary>
        public bool ArePointsCached
        {
            get { return CachedPoints != null; }
        }

        /// <summary>
        /// The points on the curve
        /// </summary>
        public List<PointF> CachedPoints { get; private set; }

        /// <summary>
        /// Whether we are currently caching
        /// </summary>
        public bool IsCaching { get; set; }

        /// <summary>
        /// True to force a cache even if the points are already cached
        /// </summary>
        private bool ForceCache
        {
            get
            {
                return _forceCache;
            }

            set
            {
                // ForceCacheSet is raised only on the false-to-true change, so a burst of
                // modifications raises it once until StartCaching clears the flag.
                if (value)
                {
                    if (!_forceCache)
                    {
                        _forceCache = true;
                        OnForceCache();
                    }
                }
                else
                {
                    _forceCache = false;
                }
            }
        }

        /// <summary>
        /// The color in which to fill the shading region
        /// </summary>
        public Color FillColor
        {
            get
            {
                return _shadingObject.FillColor;
            }
        }

        /// <summary>
        /// The display position of the start of the shading region in display units
        /// </summary>
        public PointF StartPoint
        {
            get
            {
                // default to off-screen
                PointF pf = new PointF(int.MinValue, int.MinValue);

                // Without both axes the start point stays at int.MinValue, which keeps it
                // off-screen rather than at the origin.
                if ((_shadingObject.XAxis != null) && (_shadingObject.YAxis != null))
                {
                    // get the values for the start point in axis units
                    double startXValue = _shadingObject.XStart;
                    double startYValue = _shadingObject.YStart;

                    AxisDefinition xAxis = _shadingObject.XAxis as AxisDefinition;
                    AxisDefinition yAxis = _shadingObject.YAxis as AxisDefinition;

                    // convert to display position
                    if ((xAxis != null) && (yAxis != null))
                    {
                        // The start values are in axis display units and become pixel positions
                        // through each axis.
                        pf = new PointF(xAxis.DisplayValueToDisplayPosition(startXValue), yAxis.DisplayValueToDisplayPosition(startYValue));
                    }
                }

                return pf;
            }
        }

        /// <summary>
        /// Gets the identified edges of this shading object
        /// </summary>
        internal ReadOnlyCollection<ShadingEdge> Edges
        {
            get
            {
                return this._shadingObject.Edges;
            }
        }

        /// <summary>
        /// Gets the shading object for which we are the display object
        /// </summary>
        public ShadingObject ShadingObject
        {
            get
            {
                return _shadingObject;
            }
        }

        /// <summary>
        /// Notify that a new cache has been forced
        /// </summary>
        private void OnForceCache()
        {
            if (ForceCacheSet != null)
            {
                ForceCacheSet(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Test to see if the given display object has the same regions as we do
        /// </summary>
        /// <param name="displayObject">The object whose regions to test</param>
        /// <returns>True if the ids of each region are the same in order, False if not</returns>
        public bool SameEdges(ShadingDisplay displayObject)
        {
            return this._shadingObject.SameEdges(displayObject._shadingObject);
        }

        /// <summary>
        /// Draws the shading object in the given graphics context
        /// </summary>
        /// <param name="graphics">The graphics context</param>
        /// <param name="clipRectangle">The region indicating clipping</param>
        /// <param name="boundingRect">The region where this shading can draw</param>
        /// <param name="whatToDraw">A collection of many objects which tell what to draw and</param>
        /// <param name="mainGraph">The graph object containing this drawable shading object</param>
        /// <returns>True if the object was drawn, False otherwise</returns>
        public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            if (_shadingObject.ShouldDraw(whatToDraw) && this.ShadingObject.IsValid)
            {
                // A path needs at least two points, so with zero or one cached point nothing is
                // filled, though the method still reports the object as drawn.
                if (this.ArePointsCached && this.CachedPoints.Count > 1)
                {
                    byte[] types = new byte[this.CachedPoints.Count];
                    Point[] points = new Point[this.CachedPoints.Count];

                    // Point 0 opens the figure and every later point is a straight line segment,
                    // so the cached list is drawn as one polygon.
                    types[0] = (byte)PathPointType.Start;
                    points[0] = new Point((int)Math.Round(this.CachedPoints[0].X), (int)Math.Round(this.CachedPoints[0].Y));

                    for (int i = 1; i < this.CachedPoints.Count; i++)
                    {
                        types[i] = (byte)PathPointType.Line;
                        points[i] = new Point((int)Math.Round(this.CachedPoints[i].X), (int)Math.Round(this.CachedPoints[i].Y));
                    }

                    // Alternate fill mode means parts where the outline crosses itself are filled
                    // by the even-odd rule.
                    using (GraphicsPath path = new GraphicsPath(points, types, FillMode.Alternate))
                    {
                        // Location takes the bounds of the rounded integer path, not of the
                        // unrounded cached points.
                        this.Location = path.GetBounds();
                        using (Region clip = graphics.Clip)
                        {
                            RectangleF mainRectangle = mainGraph.GraphRectangle;
                            // The rectangle is moved in by one pixel on the left and top so the
                            // fill stays off the graph's frame line.
                            mainRectangle = new RectangleF(mainRectangle.Left + 1, mainRectangle.Top + 1, mainRectangle.Width - 1, mainRectangle.Height - 1);
                            // This clip is a copy of the current clip narrowed to the graph area;
                            // the using disposes it.
                            clip.Intersect(mainRectangle);

                            // The graphics state is saved before the clip changes and restored in
                            // finally, so later drawing is unaffected even if FillPath throws.
                            GraphicsState graphicsState = graphics.Save();
                            try
                            {
                                graphics.Clip = clip;

                                Color drawingColor;
                                if (whatToDraw.Enabled(DrawingPart.FullColor))
                                {
                                    drawingColor = this.FillColor;
                                }
                                else
                                {
                                    // When full colour is off, the region is filled in solid
                                    // black.
                                    drawingColor = Color.Black;
                                }

                                using (Brush brush = new SolidBrush(drawingColor))
                                {
                                    graphics.FillPath(brush, path);
                                }
                            }
                            finally
                            {
                                graphics.Restore(graphicsState);
                            }
                        }
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Retrieves the size actually used by any component of this curve in the given graphics context
        /// at zoom of 1.0
        /// </summary>
        /// <param name="graphics">The graphics context</param>
        /// <param name="whatToDraw">A collection of many objects which tell what to draw</param>
        /// <returns>The size in pixels of the areas of this object</returns>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            return SizeF.Empty;
        }

        /// <summary>
        /// Notifies the object that some point values have been modified and undoes any cached points
        /// </summary>
        /// <param name="graphResultsMatrix">The matrix of results</param>
        /// <param name="pointRanges">The points ranges that have been modified</param>
        /// <param name="variableId">The variable modified. Guid.Empty indicates any</param>
        public override void OnModifiedPointValues(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges, Guid variableId)
        {
            // Guid.Empty means any variable changed, so only the curve check applies then.
            if (this._shadingObject.ContainsCurve(graphResultsMatrix) &&
                ((variableId == Guid.Empty) ||
                 this.ShadingObject.XAxis.ContainsVariable(variableId) ||
                 this.ShadingObject.YAxis.DisplayedVariables.Contains(variableId)))
            {
                // Only changes to a curve this region uses force a recache; other changes only go
                // to the base class.
                ForceCache = true;
            }

            base.OnModifiedPointValues(graphResultsMatrix, pointRanges, variableId);
        }

        /// <summary>
        /// Notifies the object that the flags for some points have been modified
        /// </summary>
        /// <param name="graphResultsMatrix">The matrix of results</param>
        /// <param name="pointRanges">The points ranges that have been modified</param>
        public override void OnModifiedPointFlags(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges)
        {
            if (this._shadingObject.ContainsCurve(graphResultsMatrix))
            {
                ForceCache = true;
            }

            base.OnModifiedPointFlags(graphResultsMatrix, pointRanges);
        }

        /// <summary>
        /// Notifies the object that displayed variables have been changed
        /// </summary>
        /// <param name="e">The event arguments containing info about the axis being changed and the new variables</param>
        public override void OnDisplayedVariablesChanged(AxisVariablesEventArgs e)
        {
            // A change of displayed variables always drops the cached points, whatever axis or
            // curve it concerns.
            ClearCachedPositions();
            base.OnDisplayedVariablesChanged(e);
        }

        /// <summary>
        /// Notifies the object that the results set containing its curve has been inserted into
        /// </summary>
        /// <param name="graphResultsMatrix">The matrix of results being changed</param>
        /// <param name="e">The event arguments containing the points which were inserted</param>
        public override void OnInsertedPoints(GraphResultsMatrix graphResultsMatrix, InsertedPointsEventArgs e)
        {
            if (this._shadingObject.ContainsCurve(graphResultsMatrix))
            {
                ForceCache = true;
            }

            base.OnInsertedPoints(graphResultsMatrix, e);
        }

        /// <summary>
        /// Notifies the object that the results set containing its curve has had points removed from it
        /// </summary>
        /// <param name="graphResultsMatrix">The matrix of results being changed</param>
        /// <param name="e">The event arguments containing the points which were removed</param>
        /// <param name="originalSelectedIndex">The previously selected index in the results curve</param>
        public override void OnRemovedPoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e, int originalSelectedIndex)
        {
            if (this._shadingObject.ContainsCurve(graphResultsMatrix))
            {
                ForceCache = true;
            }

            base.OnRemovedPoints(graphResultsMatrix, e, originalSelectedIndex);
        }

        /// <summary>
        /// Notifies the object that an internal results set was added or removed
        /// </summary>
        public override void OnResultsAddedOrRemoved()
        {
            ClearCachedPositions();
            base.OnResultsAddedOrRemoved();
        }

        /// <summary>
        /// Clears the cached display points
        /// </summary>
        public override void ClearCachedPositions()
        {
            CachedPoints = null;
            base.ClearCachedPositions();
        }

        /// <summary>
        /// Clears any cached positions if our axis matches the given one
        /// </summary>
        /// <param name="axis">The axis which has changed</param>
        public override void ClearCachedPositions(AxisDefinition axis)
        {
            // The changed axis matches only by index against the axis of the same orientation; a
            // missing axis never matches.
            bool soClear = false;

            // select the curve or not base on if it uses this axiss
            if (axis.Vertical)
            {
                if (_shadingObject.YAxis != null)
                {
                    soClear = (axis.Index == _shadingObject.YAxis.Index);
                }
            }
            else
            {
                if (_shadingObject.XAxis != null)
                {
                    soClear = axis.Index == _shadingObject.XAxis.Index;
                }
            }

            // only clear the positions if we use that axis
            if (soClear)
            {
                ClearCachedPositions();
            }
        }

        /// <summary>
        /// Prepares the object for caching
        /// </summary>
        public void StartCaching()
        {
            // Clearing the flag here lets the next forced recache raise ForceCacheSet again.
            ForceCache = false;
        }

        /// <summary>
        /// A convenience method for setting the cached points from a simple list of points
        /// </summary>
        /// <param name="cachedPoints">The list of points to put into the CachedPoints list, type conversion is required</param>
        /// <param name="removeConsecutiveDuplicates">Indication to leave out points that are the same as the previous point in the list</param>
        public void SetCachedPoints(List<Point> cachedPoints, bool removeConsecutiveDuplicates = false)
        {
            // The list starts with room for every input point; with duplicate removal on, fewer
            // may be added.
            this.CachedPoints = new List<PointF>(cachedPoints.Count);
            for (int i = 0; i < cachedPoints.Count; i++)
            {
                Point p = cachedPoints[i];
                // Only points equal to the point just before are dropped, so a point repeated
                // later in the list is kept.
                if (!removeConsecutiveDuplicates || (i == 0) || (p != cachedPoints[i - 1]))
                {
                    this.CachedPoints.Add(new PointF(p.X, p.Y));
                }
            }
        }

        /// <summary>
        /// Off-sets the shading region by the given value
        /// </summary>
        /// <param name="axis">The axis along which to off set the region</param>
        /// <param name="offset">The amount by which to off set the region</param>
        public override void OffsetDisplay(IAxis axis, double offset)
        {
            if (this.CachedPoints != null)
            {
                // The axis is matched by reference; an axis that matches neither shifts nothing
                // here but still goes to the base class.
                if (axis == this.ShadingObject.XAxis)
                {
                    for (int i = 0; i < this.CachedPoints.Count; i++)
                    {
                        // The offset goes straight into the cached display points, so the region
                        // moves without a full recache.
                        this.CachedPoints[i] = new PointF(this.CachedPoints[i].X + (float)offset, this.CachedPoints[i].Y);
                    }
                }
                else if (axis == this.ShadingObject.YAxis)
                {
                    for (int i = 0; i < this.CachedPoints.Count; i++)
                    {
                        this.CachedPoints[i] = new PointF(this.CachedPoints[i].X, this.CachedPoints[i].Y + (float)offset);
                    }
                }
            }

            base.OffsetDisplay(axis, offset);
        }

        /// <summary>
        /// A region is never tested for being moused over by a ShadingDisplay
        /// </summary>
        /// <param name="point">The point being tested</param>
        /// <param name="mainGraph">The graph containing this shadingobject</param>
        /// <param name="lastSizingAction">The last sizing action, used in determining if the mouse is hovering over an object</param>
        /// <returns>HitTestResult.None always</returns>
        public override HitTestResult TestMouseOver(Point point, MainGraph mainGraph, SizingAction lastSizingAction)
        {
            // Shading regions are never picked by the mouse.
            return HitTestResult.None;
        }
    }
}
