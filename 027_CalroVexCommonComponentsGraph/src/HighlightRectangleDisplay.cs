using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>Encapsulates the display of a highlight rectangle.
    /// </summary>
    internal class HighlightRectangleDisplay : GraphDisplayObject
    {
		#region CONSTRUCTION

        /// <summary>Protected construction to ensure class is constructed using non default constructor.
        /// </summary>
		protected HighlightRectangleDisplay()
        {
        }

        /// <summary>Construct a highlight rectangle display class for the relevant parent graph object.
        /// </summary>
        /// <param name="parent">Graph that the highlight rectangle display is to be encapsulated by.
        /// </param>
        /// <param name="highlightRectangle">The highlight rectangle graph that is to be displayed.
        /// </param>
        public HighlightRectangleDisplay(MainGraph parent, HighlightRectangle highlightRectangle) :
            base(parent, highlightRectangle)
        {
            _highlightRectangle = highlightRectangle;
		}
		#endregion

		#region PUBLIC PROPERTIES

		public Color Color => _highlightRectangle.Color;


        public Color BorderColor => _highlightRectangle.BorderColor;
        #endregion

		#region OVERRIDES

        // IGraphObjectDisplay
        public override bool Draw(Graphics graphics, RectangleF clipRectangle,
            RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            if (_highlightRectangle.ShouldDraw(whatToDraw))
			{
				// Draw on graph body only
				double graphLeft;
				// The drawn rectangle is clipped to 10 pixels beyond the plot on each side, so
				// very large rectangles do not draw far outside it.
				if (Location.X < -10)
				{
					graphLeft = -10;
				}
				else
				{
					graphLeft = Location.X;
				}

				double graphRight;
				if (Location.Right > boundingRect.Right + 10)
				{
					graphRight = boundingRect.Right + 10;
				}
				else
				{
					graphRight = Location.Right;
				}

				double graphTop;
				if (Location.Bottom > boundingRect.Bottom + 10)
				{
					graphTop = boundingRect.Bottom + 10;
				}
				else
				{
					graphTop = Location.Bottom;
				}

				double graphBottom;
				if (Location.Y < -10)
				{
					graphBottom = -10;
				}
				else
				{
					graphBottom = Location.Y;
				}

				// No need to resize if whole highlight rectangle fits into graph body
				var rectF = new RectangleF((float)graphLeft, (float)graphBottom, (float)(graphRight - graphLeft), (float)(graphTop - graphBottom));

				// Fill highlight rectangle
				using (Brush brush = new SolidBrush(Color))
					graphics.FillRectangle(brush, rectF);

                // Draw border
                using (Pen borderPen = new Pen(BorderColor))
				{
                    graphics.DrawRectangle(borderPen, rectF.X, rectF.Y, rectF.Width, rectF.Height);

                    // Only draw second border if the highlight rectangle is bigger than the border width
                    if (rectF.Width > 4 && rectF.Height > 4)
                    {
                        using (Pen borderPenInner = new Pen(Color.FromArgb(150, BorderColor)))
                            graphics.DrawRectangle(borderPenInner, rectF.X + 1, rectF.Y + 1, rectF.Width - 2, rectF.Height - 2);
                    }
                }

                return true;
            }
            else
                return false;
        }

        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            // The display object takes up no layout space; its size comes from the axis values.
            return SizeF.Empty;
        }

        public override System.Windows.Forms.Cursor GetCursor(int currentAction)
        {
            if ((CanMove) && (currentAction == (int)SizingAction.None))
            { return Cursors.Hand; }
            return Cursors.Default;
        }
		/// <summary>Update the location for a graph object display.
		/// </summary>
		/// <param name="newLocation">New location for the object.
		/// </param>
		/// <param name="mainGraphDisplay">Main graph display to be updated.
		/// </param>
		/// <param name="ignoreXPosition">Whether to ignore the X position (axis is dependant position.
		/// </param>
		/// <param name="ignoreYPosition">Whether to ignore the Yy position (axis is dependant position.
		/// </param>
		public override void UpdateLocation(RectangleF newLocation, MainGraphDisplay mainGraphDisplay,
            bool ignoreXPosition = false, bool ignoreYPosition = false)
        {
            Location = newLocation;
            // Set the display position without changing the actual position of the object (which is value dependant, not size dependant).
			SetDefinitionLocation(mainGraphDisplay, false, false);
            // Bottom is passed as the Y minimum because larger screen Y means a lower value;
            // SetPosition swaps the pair if needed.
            _highlightRectangle.SetPosition(newLocation.Left, newLocation.Right, newLocation.Bottom, newLocation.Top); // This sets the highlight rectangle's X/Y min and max values
        }
		#endregion
		/// <summary>Performs a hit test on the supplied point.
		/// </summary>
		/// <param name="point">X/Y coordinates to test.
		/// </param>
		/// <param name="mainGraph">Parent main graph.
		/// </param>
		/// <param name="lastSizingAction">The current sizing action.
		/// </param>
		/// <returns>
		/// Returns the correct cursor and action (e.g. move).
		/// </returns>
		public override HitTestResult TestMouseOver(Point point, MainGraph mainGraph, SizingAction lastSizingAction)
        {
            var result = HitTestResult.None;
			if (Visible)
            {
                if (CanSize)
                {
                    // Grow the rect to assist in hit testing
					RectangleF growRect = this.Location;
					// A 3-pixel margin lets the edges be grabbed when the mouse is just outside
					// the rectangle.
					growRect.Inflate(3, 3);
                    if (growRect.Contains(point))
                    {
                        // Corner handles take priority over sides, so a corner hit is not reported
                        // as an edge resize.
                        SizingAction hitCorner = TestMouseOverCornerHandles(point, lastSizingAction);
                        if (hitCorner == SizingAction.None)
                            hitCorner = TestMouseOverSides(point);

                        result = new HitTestResult(this, hitCorner);
                    }
                }
                else
                {
                    if (this.Location.Contains(point))
                    {
                        result = new HitTestResult(this, SizingAction.None);
                    }
                }
            }
            return result;
        }

        protected override bool CheckSizeOk(float xSize, float ySize)
        {
			// Only resize if larger than minimum size (must be at least for point(s) that cannot be hit using mouse cursor) 
			return xSize > 2 && ySize > 2;
        }

		#region HIT_TEST


		private SizingAction TestMouseOverSides(Point point)
        {
            var sizeAction = SizingAction.None;
            var mouseRect = new Rectangle(point.X, point.Y, 1, 1);

            // The side strips are 4 pixels wide and skip 2 pixels at each end, so a height of 4 or
            // less leaves no strip.
            if (this.Location.Height > 4)
            {
                var sideRect = new Rectangle((int)this.Location.Left - 2, (int)this.Location.Top + 2, 4, (int)this.Location.Height - 4);
                if (sideRect.IntersectsWith(mouseRect))
                    sizeAction = SizingAction.Left;

                sideRect = new Rectangle((int)this.Location.Right - 2, (int)this.Location.Top + 2, 4, (int)this.Location.Height - 4);
                if (sideRect.IntersectsWith(mouseRect))
                    sizeAction = SizingAction.Right;
            }

            if (this.Location.Width > 4)
            {
                // Later tests overwrite earlier ones, so where strips overlap Top and Bottom win
                // over Left and Right.
                var topBottomRect = new Rectangle((int)this.Location.Left + 2, (int)this.Location.Top - 2, (int)this.Location.Width - 4, 4);
                if (topBottomRect.IntersectsWith(mouseRect))
                    sizeAction = SizingAction.Top;

                topBottomRect = new Rectangle((int)this.Location.Left + 2, (int)this.Location.Bottom - 2, (int)this.Location.Width - 4, 4);
                if (topBottomRect.IntersectsWith(mouseRect))
                    sizeAction = SizingAction.Bottom;
            }

            return sizeAction;
        }
		#endregion
		#region DATA

		private readonly HighlightRectangle _highlightRectangle;
        #endregion
	}
}
