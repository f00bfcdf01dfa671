using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using Divelements.SandRibbon;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Symbols;

namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// Displays annotation
    /// </summary>
    internal class AnnotationDisplay: TextDisplay
    {
        /// <summary>
        /// The Annotation argument.
        /// </summary>
        private readonly Annotation _annotation;

        #region Constructor/destructor
        /// <summary>
        /// Initializes a new instance of the AnnotationDisplay class.
        /// </summary>
        protected AnnotationDisplay()
        {
        }

        /// <summary>
        /// Initializes a new instance of the AnnotationDisplay class.
        /// </summary>
        /// <param name="parent">The display's parent</param>
        /// <param name="annotation">The annotation to draw</param>
        public AnnotationDisplay( MainGraph parent, Annotation annotation ) : base( parent, annotation )
        {
            CheckParameter.ForNull( annotation, null );
            _annotation = annotation;
        }
        #endregion Constructor/destructor

        /// <summary>Gets/sets whether the object is visible</summary>
        /// <value>If true, the object should be displayed in the graph window.</value>
        public override bool Visible
        {
            get
            {
                // A missing annotation counts as hidden rather than failing.
                return (_annotation != null)
                       && _annotation.DoDisplayAnnotation;
            }
        }

        /// <summary>
        /// Draws the annotation 
        /// </summary>
        /// <param name="graphics">Graphics from the window's DC</param>
        /// <param name="clipRectangle">Area to draw in</param>
        /// <param name="boundingRect">Rectangle containing the object</param>
        /// <param name="whatToDraw">Object drawing control</param>
        /// <param name="mainGraph">Graph containing the annotation</param>
        /// <returns>true if the object has anything, false if not.</returns>
        public override bool Draw
        (
            Graphics graphics            ,
            RectangleF clipRectangle     ,
            RectangleF boundingRect      ,
            IGraphObjectsEnabled whatToDraw,
            MainGraph mainGraph
        )
        {
            CheckParameter.ForNull( _annotation, null );
            
            if (( _annotation.ShouldDraw( whatToDraw ) ) && (Visible))
            {
                CheckParameter.ForNull( graphics, null );
                CheckParameter.ForNull( mainGraph, null );
                if (clipRectangle.IntersectsWith(RedrawBounds) ||
                    (_annotation.AnnotationDoDrawArrow != DrawArrowLine.No))
                {
                    bool  retVal       = base.Draw(graphics, clipRectangle, boundingRect, whatToDraw, mainGraph);
                    if (retVal && GetDoDrawObjectContents(whatToDraw))
                    {
                        // The arrow needs both an enabled arrow setting and a defined point on a
                        // defined curve. Redraw applies the same conditions.
                        if ((_annotation.AnnotationDoDrawArrow != DrawArrowLine.No) &&
                            (_annotation.IsPointDefined))
                        {
                            if (_annotation.Curve.IsDefined)
                            {
                                PointF markerPosition = _annotation.ValueToDisplayPosition();
                                // The arrow is skipped when the curve point lies inside the note's
                                // own rectangle, because it would be drawn over the text.
                                // SuppressOverwriteCheck draws it anyway.
                                if ( _annotation.SuppressOverwriteCheck || ! Location.Contains(markerPosition))
                                {
                                    // Get the position at the edge of the annotation rectangle from the position
                                    // of the arrowhead.  
                                    PointF lineStartPoint = FindNearestEdgePoint(markerPosition);
                                    // Get an area around the estimated line, small and large, for determining
                                    // which areas to redraw.
                                    RectangleF arrowLineRect = GetArrowLineRectangle(lineStartPoint, markerPosition);
                                    RectangleF arrowheadRect = GetArrowheadRectangle(graphics, markerPosition);
                                    // The line and arrowhead are drawn only when the clip area
                                    // touches one of their bounding rectangles. Those rectangles
                                    // are the same ones Redraw invalidates, so the two must stay
                                    // in step.
                                    if (clipRectangle.IntersectsWith(arrowLineRect) ||
                                        clipRectangle.IntersectsWith(arrowheadRect))
                                    {
                                        // 1) Calculate a nice color and width based on the selected border color.
                                        //    We need a border, so if there's no border based on the control settings,
                                        //    we need to supply one here based on the annotation's selection handle
                                        //    color if there's no selection handle color, we use black.
                                        Color lineColor = GetForegroundColor(_annotation.BorderColor, whatToDraw);

                                        using (Pen linePen = new Pen(lineColor))
                                        {
                                            // 2) Calculate the appropriate dash style.
                                            linePen.Width = _annotation.AnnotationLineWidth;
                                            // The line style is converted to a GDI+ dash style.
                                            // Caps and width are set separately.
                                            linePen.DashStyle = GraphLineStyleConverter.ToDashStyle(_annotation.AnnotationLineStyle);

                                            // 3) Last, but not least, determine the arrowhead to use and set up the
                                            //    line cap to use a custom arrowhead based on the style specified.
                                            // Smoother corners and edges
                                            if ((_annotation.AnnotationArrowhead == ArrowheadStyle.SmallArrow) ||
                                                (_annotation.AnnotationArrowhead == ArrowheadStyle.LargeArrow) )
                                            {
                                                Size arrowHeadSize = GraphSymbol.GetSize(graphics, 10, GraphRectangleUnits, FontRatio);
                                                // The custom cap is measured in multiples of the pen
                                                // width, so the symbol size is divided by the line
                                                // width to keep the arrowhead the same on-screen
                                                // size for any line width. For example, a symbol
                                                // width of 12 and a line width of 2 give 3 for
                                                // SmallArrow (3 × 2 = 6, half the symbol) and 6 for
                                                // LargeArrow (the full 12).
                                                float adjustArrowHeadForPenDrawing = (_annotation.AnnotationArrowhead == ArrowheadStyle.SmallArrow)
                                                    ? arrowHeadSize.Width / 2 / _annotation.AnnotationLineWidth
                                                    : arrowHeadSize.Width / _annotation.AnnotationLineWidth;
                                                // Only SmallArrow and LargeArrow become part of the
                                                // line as an end cap. The other styles are drawn
                                                // separately by DrawArrowHead after the line.
                                                linePen.EndCap = LineCap.Custom;
                                                using (AdjustableArrowCap arrowCap = new AdjustableArrowCap(adjustArrowHeadForPenDrawing, adjustArrowHeadForPenDrawing, false))
                                                {
                                                    linePen.CustomEndCap = arrowCap;
                                                }
                                            }
                                            // Save graphics state to restore later.
                                            GraphicsState oldState = graphics.Save();
                                            try
                                            {
                                                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                                                // 4) This draws the normal arrow.
                                                if (_annotation.AnnotationDoDrawArrow == DrawArrowLine.Yes)
                                                {
                                                    graphics.DrawLine(linePen, lineStartPoint, markerPosition);
                                                }

                                                // These are arrowheads that are always drawn, no matter how
                                                // small, as opposed to the annotation arrows which are drawn
                                                // as simply a colored solid rectangle.
                                                // This draws the arrowhead and makes it smooth so it won't look
                                                // jagged at lower resolutions.
                                                if ( (_annotation.AnnotationArrowhead != ArrowheadStyle.None) &&
                                                     (_annotation.AnnotationArrowhead != ArrowheadStyle.SmallArrow) &&
                                                     (_annotation.AnnotationArrowhead != ArrowheadStyle.LargeArrow))
                                                {
                                                    DrawArrowHead(graphics, lineColor, markerPosition);
                                                }
                                            }
                                            finally
                                            {
                                                // Restore old graphics state, so we don't mess up the graphic's workspace.
                                                graphics.Restore(oldState);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The base result decides the return value, and the arrow is drawn only when
                    // the base reported content.
                    return retVal;
                }
                // The note is visible but outside the clip area, so it still counts as having
                // content even though nothing was painted.
                return true;
            }
            // False only when the note is hidden or excluded by whatToDraw.
            return false;
        }

        /// <summary>
        /// Draws an arrowhead
        /// </summary>
        /// <param name="graphics">The graphic device to draw with</param>
        /// <param name="lineColor">The color to draw the annotation.</param>
        /// <param name="toPoint">the point to draw the arrowhead to.</param>
        private void DrawArrowHead( Graphics graphics, Color lineColor, PointF toPoint )
        {
            Size arrowHeadSize = GraphSymbol.GetSize(graphics, 10, GraphRectangleUnits, FontRatio);

            // Don't smooth this one, these are small.
            using (Pen linePen = new Pen(lineColor))
            {
                // In GDI+, a zero-width pen always draws one pixel wide, whatever the transform or
                // scale.
                linePen.Width = 0;
#pragma warning disable SS01
                switch (_annotation.AnnotationArrowhead)
                {
                case ArrowheadStyle.Circle:
                    graphics.DrawEllipse
                    (
                        linePen ,
                        toPoint.X - arrowHeadSize.Width / 2F ,
                        toPoint.Y - arrowHeadSize.Height / 2F ,
                        arrowHeadSize.Width        ,
                        arrowHeadSize.Height
                      );
                    break;
                case ArrowheadStyle.Target:
                    graphics.DrawEllipse
                    (
                        linePen ,
                        toPoint.X - arrowHeadSize.Width / 2F,
                        toPoint.Y - arrowHeadSize.Height / 2F,
                        arrowHeadSize.Width,
                        arrowHeadSize.Height
                        );
                    // The crosshair reaches 3/4 of the symbol size from the centre, so it sticks a
                    // quarter size out past the circle. With a width of 12, the lines span ±9 and
                    // the circle ±6. GetArrowheadRectangle inflates Target by a quarter to cover
                    // this.
                    graphics.DrawLine( linePen, new PointF( toPoint.X - arrowHeadSize.Width * 3 / 4F, toPoint.Y), new PointF( toPoint.X + arrowHeadSize.Width * 3 / 4F, toPoint.Y ) );
                    graphics.DrawLine( linePen, new PointF( toPoint.X, toPoint.Y - arrowHeadSize.Height * 3 / 4F ), new PointF( toPoint.X, toPoint.Y + arrowHeadSize.Height * 3 / 4F) );
                    break;
                case ArrowheadStyle.HorizontalLine:
                    graphics.DrawLine( linePen, new PointF( toPoint.X - arrowHeadSize.Width / 2F, toPoint.Y), new PointF( toPoint.X + arrowHeadSize.Width / 2F, toPoint.Y ) );
                    break;
                case ArrowheadStyle.VerticalLine:
                    graphics.DrawLine( linePen, new PointF( toPoint.X, toPoint.Y - arrowHeadSize.Height/2F), new PointF( toPoint.X, toPoint.Y + arrowHeadSize.Height/2F) );
                    break;
                }
#pragma warning restore SS01            
            }
        }

        /// <summary>
        /// Sets the objects location
        /// </summary>
        /// <param name="newLocation">New location of display</param>
        /// <param name="mainGraphDisplay">Display to update</param>
        /// <param name="ignoreXPosition">Ignore x position</param>
        /// <param name="ignoreYPosition">Ignore y position</param>
        public override void UpdateLocation( RectangleF newLocation ,
                                                    MainGraphDisplay mainGraphDisplay,
                                                    bool ignoreXPosition = false,
                                                    bool ignoreYPosition = false )     
        {
            CheckParameter.ForNull( _annotation, null );
            if (_annotation.UsesAxisCoordinates)
            {
                if (_annotation.Curve.IsDefined)
                {
                    if (!IsInlineEditing || InlineEditCompleting)
                    {
                        // Get the base value of our location so that when we go
                        // from here to the next regeneration (most likely a rezoom or resize),
                        // our position will be preserved across
                        double Xvalue = _annotation.XDisplayPositionToBaseValue(newLocation.X + (newLocation.Width / 2));
                        double Yvalue = _annotation.YDisplayPositionToBaseValue(newLocation.Y + (newLocation.Height / 2));

                        // Now set the position in base values so we can decode our position 
                        // later...
                        _annotation.Center = new PointF((float)Xvalue, (float)Yvalue);
                        // This must follow setting Center so the remembered offset is measured
                        // from the new centre.
                        _annotation.RememberOffsetFromPoint();
                    }
                }
            }
            // The base update runs last and always, whether or not axis coordinates were recorded.
            base.UpdateLocation(newLocation, mainGraphDisplay, ignoreXPosition, ignoreYPosition);
        }

        /// <summary>
        /// Estimates the intersection of the annotation rectangle and an imaginary line
        /// from the center of the annotation going through the toPoint.  We do this to find start of
        /// our arrow line.
        /// </summary>
        /// <param name="toPoint">Initial point of export line, which is also the mark which will
        /// be used as the graph symbol for this annotation.</param>
        /// <returns>rectangle containing new position.</returns>
        private PointF FindNearestEdgePoint(PointF toPoint)
        {
            if (_annotation.AnyBorder)
            {
                // For now, just don't adjust for line width, as that calculation is
                // from inches and not points...
                return FindNearestEdgePoint(toPoint, Location);
            }

            return FindNearestEdgePoint(toPoint, Location);
        }


        /// <summary>
        /// Invalidates the display and tells parent to regenerate bitmap if parent is a graph.
        /// </summary>
        public override void Redraw(ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap)
        {
            CheckParameter.ForNull( _annotation, null );
            // First, invalidate the bounding rectangle -- just like usual.
            base.Redraw(ForceUpdate.No, regenerateBitmap);

            if ((_annotation.AnnotationDoDrawArrow != DrawArrowLine.No) &&
                (_annotation.IsPointDefined))
            {
                // Now, in addition, we need to account for our two arrows.
                if (_annotation.Curve.IsDefined)
                {
                    PointF arrowToPoint = _annotation.ValueToDisplayPosition();

                    // Get the position at the edge of the annotation rectangle from the position
                    // of the arrowhead.  
                    PointF lineStartPoint = FindNearestEdgePoint(arrowToPoint);


                    // We calculate more than enough to redraw due to anti aliasing and the like, so 
                    // there's no need to go too deep on our updates here.
                    InvalidateArrowhead(arrowToPoint, regenerateBitmap);

                    if (_annotation.AnnotationDoDrawArrow == DrawArrowLine.Yes)
                    {
                        Parent.Invalidate( GetArrowLineRectangle(lineStartPoint, arrowToPoint), 
                                           ForceUpdate.No, 
                                           regenerateBitmap);
                    }
                }
            }
            // The forced update comes after all invalidations so a single repaint covers the text,
            // the line and the head.
            if (forceUpdate == ForceUpdate.Yes)
            {
                Parent.UpdateWindow();
            }
        }

        /// <summary>
        /// Invalidates the display and tells parent to regenerate bitmap if parent is a graph.
        /// </summary>
        /// <param name="toPoint">The position the arrow to be invalidated is pointing to.</param>
        public void InvalidateArrowhead(PointF toPoint, RequireRegenerateBitmap regenerateBitmap)
        {
            CheckParameter.ForNull( _annotation, null );
            if (_annotation.AnnotationArrowhead != ArrowheadStyle.None)
            {
                if (Parent.ParentControl != null)
                {
                    // A Graphics is needed only to size the symbol, and it is disposed right
                    // after. Without a parent control, no arrowhead area is invalidated.
                    using ( var tempGraphics = Parent.ParentControl.CreateGraphics() )
                    {
                        Parent.Invalidate(GetArrowheadRectangle(tempGraphics, toPoint), 
                                          ForceUpdate.No, 
                                          regenerateBitmap);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the rectangle used for the arrowhead, given the font and window size specified.
        /// </summary>
        /// <param name="graphics">The graphics device to draw with</param>
        /// <param name="toPoint">the toPoint to draw to...</param>
        /// <returns>The rectangle needed for the arrowhead in display coords.</returns>
        private RectangleF GetArrowheadRectangle( Graphics graphics, PointF toPoint )
        {
            // Empty is returned for ArrowheadStyle.None, so nothing is invalidated or hit-tested
            // for the head.
            RectangleF arrowHeadRectangle = RectangleF.Empty;

            if (_annotation.AnnotationArrowhead != ArrowheadStyle.None)
            {
                Size logicalArrowHeadSize = GraphSymbol.GetSize(graphics, 10, GraphRectangleUnits, FontRatio);
                arrowHeadRectangle = new RectangleF( toPoint.X - (logicalArrowHeadSize.Width / 2F),
                                                     toPoint.Y - (logicalArrowHeadSize.Height / 2F),
                                                     logicalArrowHeadSize.Width,
                                                     logicalArrowHeadSize.Height );

                switch (_annotation.AnnotationArrowhead)
                {
                case ArrowheadStyle.LargeArrow:
                    // A large arrow cap can point in any direction from the curve point and is
                    // about a full symbol size long. The box is therefore grown by a whole size on
                    // each side, giving three times the symbol size overall.
                    arrowHeadRectangle.Inflate( logicalArrowHeadSize.Width, logicalArrowHeadSize.Height);
                    break;                                               
                case ArrowheadStyle.Target:                           
                    // This matches the 3/4 crosshair reach. With a size of 12, the ±6 box grows by
                    // 3 on each side to ±9.
                    arrowHeadRectangle.Inflate(logicalArrowHeadSize.Width / 4.0F, logicalArrowHeadSize.Height / 4.0F);
                    break;
                }
                // Just to make sure we don't draw the edges...
                arrowHeadRectangle.Inflate(1, 1);
            }

            return arrowHeadRectangle;
        }
        
        /// <summary>
        /// Gets the rectangle used for the arrow line.
        /// </summary>
        /// <param name="fromPoint">Start of the arrow line.</param>
        /// <param name="toPoint">end of the arrow line.</param>
        /// <returns>The rectangle needed for the arrow line in display coords.</returns>
        public RectangleF GetArrowLineRectangle(PointF fromPoint, PointF toPoint)
        {
            // One is added so that a purely horizontal or vertical line still gets a rectangle
            // with nonzero area.
            RectangleF lineRect = new RectangleF
                                  (
                                      Math.Min(toPoint.X, fromPoint.X)    ,
                                      Math.Min(toPoint.Y, fromPoint.Y)    ,
                                      Math.Abs(toPoint.X - fromPoint.X) + 1  ,
                                      Math.Abs(toPoint.Y - fromPoint.Y) + 1 
                                   );
            // Half the pen width plus one pixel on each side covers the stroke and antialiasing.
            // For example, a line from (10,10) to (50,10) with width 4 gives a 41×1 rectangle that
            // becomes (7,7) to (54,14).
            lineRect.Inflate( (_annotation.AnnotationLineWidth / 2) + 1, (_annotation.AnnotationLineWidth / 2) + 1);
            return lineRect;
        }

        /// <summary>
        /// Update the curve if it changes.
        /// </summary>
        public override void UpdateCurves()
        {
            // Without an annotation, there is no curve to update and the call does nothing.
            if (_annotation != null)
            {
                _annotation.UpdateCurve();
            }
        }

        /// <summary>
        /// Offset by value from the specified
        /// </summary>
        /// <param name="axis">Axis at which to offset</param>
        /// <param name="offset">offset value required.</param>
        public override void OffsetDisplay(IAxis axis, double offset)
        {
            // Without an annotation, the offset is ignored.
            if (_annotation != null)
            {
                _annotation.OffsetDisplayObject( axis, offset );
            }
        }


        /// <summary>Called when the display object's location changes
        /// <remarks> Updating the bitmap's size will automatically update the locationin TextDisplay,
        /// which is the base for this class, so we just need to set the bitmap's size
        /// when our location changes...  This base method calls Redraw...</remarks></summary>
        protected override void OnLocationChanged()
        {
            if (IsInlineEditing) // While editing...
            {
                CheckParameter.ForNull( _annotation, null );
                if ( _annotation.InReposition )
                {
                }
            }
            base.OnLocationChanged();
        }
    }
}
