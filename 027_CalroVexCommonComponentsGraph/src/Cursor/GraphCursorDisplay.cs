using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using System.Drawing;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph.Cursor
{
	/// <summary>
	/// A graph cursor.
	/// </summary>
	internal partial class GraphCursorDisplay : GraphDisplayObject
	{
		/// <summary>
		/// Line, start location, end location pair.
		/// </summary>
		private struct CursorLine
		{
			/// <summary>
			/// Constructor from start/end values
			/// </summary>
			/// <param name="start"></param>
			/// <param name="end"></param>
			public CursorLine(PointF start, PointF end)
				: this()
			{
				Start = start;
				End = end;
			}

			/// <summary>
			/// Gets the start position
			/// </summary>
			public PointF Start
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets the end position
			/// </summary>
			public PointF End
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets a value indicating whether the line is drawn.
			/// </summary>
			public bool IsDrawn
			{
				get
				{
					return Start != End;
				}
			}

			/// <summary>
			/// Returns a string representation
			/// </summary>
			/// <returns></returns>
            [Localizable(false)]
			public override string ToString()
			{
                return string.Format("Start : {0}, End : {1}, doDraw {2}", Start, End, IsDrawn);
			}

			/// <summary>
			/// Gets an empty cursor line
			/// </summary>
			public static readonly CursorLine Empty = new CursorLine(PointF.Empty, PointF.Empty);
		}

        /// <summary>
        /// Structure used in bitmap color replacement.
        /// </summary>
        private struct PixelData
        {
            /// <summary>
            /// Blue component.
            /// </summary>
            public byte B;
            /// <summary>
            /// Green component.
            /// </summary>
            public byte G;
            /// <summary>
            /// Red component.
            /// </summary>
            public byte R;
            /// <summary>
            /// Alpha component.
            /// </summary>
            public readonly byte A;
        }

        /// <summary>
        /// The relative size of the cross-hair vs. the screen height
        /// </summary>
        private const float CrossHairSize = 0.2f;

        private const float AnalysisCrossHairSize = 0.35f;

		/// <summary>
		/// This cursors properties
		/// </summary>
		private readonly GraphCursor _cursor;

		private CursorLine _verticalLine;

		private CursorLine _horizontalLine;

		private RectangleF _locationForHitTesting;

		/// <summary>
		/// Constructor
		/// </summary>
		public GraphCursorDisplay()
		{
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">The main graph that this cursor is a child of</param>
        /// <param name="cursor">This cursors properties</param>
		public GraphCursorDisplay(MainGraph parent, GraphCursor cursor)
			: base(parent, cursor)
		{
			_cursor = cursor;
		}

		/// <summary>
		/// Gets or Sets this cursors X position. It may not match the actual width in LengthRatio is less than 100.
		/// </summary>
        public double X
        {
            get
            {
                if (UseLocalX)
                {
                    return LocalX;
                }
                CheckParameter.ForNull(_cursor, "_cursor");
                return _cursor.CursorXPosition;
            }
            set
            {
                CheckParameter.ForNull(_cursor, "_cursor");
                _cursor.CursorXPosition = value;
            }
        }

		/// <summary>
        /// Gets or Sets this cursors Y position. It may not match the actual width in LengthRatio is less than 100.
		/// </summary>
        public double Y
        {
            get
            {
                if (UseLocalY)
                {
                    return LocalY;
                }
                CheckParameter.ForNull(_cursor, "_cursor");
                return _cursor.CursorYPosition;
            }
            set
            {
                CheckParameter.ForNull(_cursor, "_cursor");
                _cursor.CursorYPosition = value;
            }
        }

		/// <summary>
		/// Gets this cursors x axis.
		/// </summary>
		public AxisDefinition XAxis
		{
			get
			{
				CheckParameter.ForNull(_cursor, "_cursor");
				return _cursor.XAxis;
			}
		}


		/// <summary>
		/// Gets this cursors y axis.
		/// </summary>
		public AxisDefinition YAxis
		{
			get
			{
				CheckParameter.ForNull(_cursor, "_cursor");
				return _cursor.YAxis;
			}
		}

		/// <summary>
		/// Gets or Sets this cursors Color.
		/// </summary>
		public Color Color
		{
			get
			{
				CheckParameter.ForNull(_cursor, "_cursor");
				return _cursor.CursorColor;
			}
		}

		/// <summary>
		/// Gets or Sets this cursors LineWidth.
		/// </summary>
		public int LineWidth
		{
			get
			{
				CheckParameter.ForNull(_cursor, "_cursor");
				return _cursor.Width;
			}
		}

		/// <summary>
		/// Gets or Sets this cursors LineStyle.
		/// </summary>
		public GraphLineStyle LineStyle
		{
			get
			{
				CheckParameter.ForNull(_cursor, "_cursor");
				return _cursor.LineStyle;
			}
		}

		/// <summary>
		/// Gets or Sets this cursors Width that it should be drawn at as a percentage
		/// of it's y axis
		/// </summary>
		public int LengthRatio
		{
			get
			{
				CheckParameter.ForNull(_cursor, "_cursor");
				return _cursor.LengthRatio;
			}
		}

		/// <summary>
		/// Gets or Sets whether this is an x cursor
		/// </summary>
		public bool IsXCursor
		{
			get
			{
				CheckParameter.ForNull(_cursor, "_cursor");
				return _cursor.IsXCursor;
			}
		}

		/// <summary>
		/// Gets or Sets whether this is a y cursor
		/// </summary>
		public bool IsYCursor
		{
			get
			{
				CheckParameter.ForNull(_cursor, "_cursor");
				return _cursor.IsYCursor;
			}
		}

		/// <summary>
		/// Gets or Sets whether this is both an x and y cursor, aka crosshair
		/// </summary>
		public bool IsXAndYCursor
		{
			get
			{
				CheckParameter.ForNull(_cursor, "_cursor");
				return _cursor.IsXAndYCursor;
			}
		}

		/// <summary>
		/// Get keep cross hair shape
		/// </summary>
		public bool DoDrawCrossHair
		{
			get
			{
				CheckParameter.ForNull(_cursor, "_cursor");
				return _cursor.DoDrawCrossHair;
			}
		}

		/// <summary>
		/// Gets the region that requires redrawing
		/// </summary>
		public override RectangleF RedrawBounds
		{
			get { return Location; }
		}

		/// <summary>
		/// Gets whether or not this cursor can be drawn
		/// </summary>
		private bool CanDraw
		{
			get
			{
				bool result = false;
				CheckParameter.ForNull(_cursor, "_cursor");
				if (_cursor.IsXCursor || _cursor.IsXAndYCursor)
				{
					result = XAxis.DisplayedVariablesCount > 0;
				}
				if (_cursor.IsYCursor || _cursor.IsXAndYCursor ||
					(_cursor.AnySnapYToCurve && _cursor.ResultsMatrix != null))
				{
					if (_cursor.YVariable != null)
					{
						result = YAxis.DisplayedVariables.Contains(_cursor.YVariable.Id);
					}
					else
					{
						result = YAxis.DisplayedVariablesCount > 0;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// The cached image, if any
		/// </summary>
		private Bitmap CachedBitmap
		{
			get;
			set;
		}

		/// <summary>
		/// The color used to create the cached bitmap
		/// </summary>
		private Color CachedColor
		{
			get;
			set;
		}

		private bool RepositionRequired
		{
			get;
			set;
		}

		private bool Moving
		{
			get;
			set;
		}

		private bool MovingYOnly
		{
			get;
			set;
		}

		private bool IgnoreNextXMove
		{
			get;
			set;
		}

		private bool IgnoreNextYMove
		{
			get;
			set;
		}

		private bool UseLocalX
		{
			get;
			set;
		}

		private bool UseLocalY
		{
			get;
			set;
		}

		private double LocalX
		{
			get;
			set;
		}

		private double LocalY
		{
			get;
			set;
		}

        #region Draw

		/// <summary>
		/// Draws this object
		/// </summary>
		/// <param name="graphics">the graphics to use</param>
		/// <param name="clipRectangle">the current clipping region, should only draw within graphics.visible clip bounds</param>
		/// <param name="boundingRect">where to draw</param>
		/// <param name="whatToDraw">what to draw</param>
        /// <param name="graphObject">The main graph that this cursor is a child of</param>
		/// <returns>Returns true if the object was drawn</returns>
		public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph graphObject)
		{
			CheckParameter.ForNull(graphics, "graphics");
            CheckParameter.ForNull(graphObject, "graphObject");
            CheckParameter.ForNull(_cursor, "_cursor");

			if (_cursor.ShouldDraw(whatToDraw))
			{
				if (CanDraw)
				{
					if (RepositionRequired)
					{
						RepositionCursor(true, false);
					}

					if (clipRectangle.IntersectsWith(Location))
					{
						if (_cursor.DoDrawLine)
						{
							using (Pen pen = new Pen(Color))
							{
								pen.Width = LineWidth;
								pen.DashStyle = GraphLineStyleConverter.ToDashStyle(LineStyle);

								// first the line locations
								_horizontalLine = GetHorizontalLinePosition(graphObject.GraphRectangle, graphics);
								_verticalLine = GetVerticalLinePosition(graphObject.GraphRectangle, graphics);

								// now draw it
								if (_verticalLine.IsDrawn)
								{
									graphics.DrawLine(pen, _verticalLine.Start, _verticalLine.End);
								}
								if (_horizontalLine.IsDrawn)
								{
									graphics.DrawLine(pen, _horizontalLine.Start, _horizontalLine.End);
								}

								SetHitTestLocation();
							}
						}
						else
						{
							if (_cursor.ImageType == GraphCursorImageType.Rotate)
							{
								DrawRotateImage(graphics);
							}
							else if (_cursor.ImageType == GraphCursorImageType.Anchor)
							{
								DrawAnchorImage(graphics);
							}
							else
							{
								DrawAnalysisImage(graphObject.GraphRectangle, graphics);
							}

							// the horizontal and vertical line must be computed 
							// so the drag cursor code can get their extents
							_horizontalLine = GetHorizontalLinePosition(graphObject.GraphRectangle, graphics);
							_verticalLine = GetVerticalLinePosition(graphObject.GraphRectangle, graphics);
						}
					}
					return true;
				}
				_locationForHitTesting = RectangleF.Empty;
			}
			return false;
		}

		/// <summary>
		/// Gets the <see cref="SizeF"/> required to display this object.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="whatToDraw"></param>
		/// <returns></returns>
		public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
		{
			return SizeF.Empty;
		}

        #endregion

        #region Action Handlers

		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.Cursor"/> to use when the mouse is directly over this <see cref="GraphDisplayObject"/>.
		/// </summary>
		/// <param name="currentAction"></param>
		/// <returns></returns>
		public override System.Windows.Forms.Cursor GetCursor(int currentAction)
		{
			System.Windows.Forms.Cursor cursor = Cursors.Default;
			if (CanMove && currentAction == (int)SizingAction.None)
			{
				if (IsXAndYCursor)
				{
					cursor = Cursors.SizeAll;
				}
				else
				{
					if (IsXCursor)
					{
						cursor = Cursors.SizeWE;
					}
					else
					{
						cursor = IsYCursor ? Cursors.SizeNS : Cursors.SizeAll;
					}
				}
			}
			return cursor;
		}


        /// <summary>
        /// Raised when a MouseDown event occurs on an object or annotation and it must be
        /// determined what to do
        /// </summary>
        /// <param name="e">The event being raised</param>
        /// <param name="mainGraphDisplay">The display of the maingraph</param>
		/// <param name="hitTestResult"></param>
		/// <returns></returns>
        public override bool OnMouseDown(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, HitTestResult hitTestResult)
		{
			CheckParameter.ForNull(e, "e");
			CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");
            
            if (mainGraphDisplay.AlreadyDisposed) { return false; }

            mainGraphDisplay.MainGraph.Cursors.ActivateCursor(_cursor);

            return base.OnMouseDown(e, mainGraphDisplay, hitTestResult);
        }

		/// <summary>
		/// The drag operation being performed by the user
		/// </summary>
        /// <param name="e">The event arguments</param>
        /// <param name="mainGraphDisplay">This graphs display</param>
		/// <param name="actionRequired">Any action required that the container needs to perform</param>
		public override void OnMouseDoubleClick(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, out object actionRequired)
		{
			CheckParameter.ForNull(e, "e");
			CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");

			actionRequired = null;

            if (mainGraphDisplay.AlreadyDisposed) { return; }
            
            mainGraphDisplay.MainGraph.Cursors.ActivateRelatedCursor(_cursor);

            base.OnMouseDoubleClick(e, mainGraphDisplay, out actionRequired);
        }

		/// <summary>
		/// The drag operation being performed by the user
		/// </summary>
        /// <param name="e">The event arguments from the GraphBaseObject/</param>
		/// <param name="moveBy">How much the object should be moved by</param>
        /// /// <param name="mainGraphDisplay">This graphs display</param>
        /// <param name="sizingAction">The action being performed</param>
        public override bool OnMouseMove(MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
		{
			CheckParameter.ForNull(e, "e");
			CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");

			Point mouseLocation = e.Location;

			// check to see if graph should be limited to current points
			if (!moveBy.Width.IsZeroish() && _cursor.DoLimitXToCurve)
			{
				// figure out what the displayed values will be, NOT the position
				double mouseXValue = XAxis.DisplayPositionToDisplayValue(mouseLocation.X, AxisValueType.ActualValue);
				double oldMouseXValue = XAxis.DisplayPositionToDisplayValue(mouseLocation.X - moveBy.Width, AxisValueType.ActualValue);

				// get the limits of the X value
				DoubleRange xRange = _cursor.GetXRange();

				bool oldMouseInRange = xRange.InRange(oldMouseXValue);
				bool mouseInRange = xRange.InRange(mouseXValue);

				// determine if we can move to that point
				float currentXPosition = (float)_cursor.DisplayPositionX;
				double currentXValue = XAxis.DisplayPositionToDisplayValue(currentXPosition + moveBy.Width, AxisValueType.ActualValue);

				bool doProceedWithMove = false;
				if (!oldMouseInRange || !mouseInRange)
				{
					// figure out if the user has moved past the current location and is now on the wrong side
					// of the range
					double currentPlaceXValue = XAxis.DisplayPositionToDisplayValue(currentXPosition, AxisValueType.ActualValue);
					if (mouseXValue < xRange.Min)
					{
						if (currentPlaceXValue > xRange.Min)
						{
							// we are beyond the cursor
							if (oldMouseXValue < xRange.Min)
							{
								// and still behind it, so let them go
								doProceedWithMove = moveBy.Width < 0;
							}
							else
							{
								// just passed it, so set them at the cursor
								doProceedWithMove = true;
							}
						}
					}
					else
					{
						if (currentPlaceXValue < xRange.Max)
						{
							//we are beyond the end
							if (oldMouseXValue > xRange.Max)
							{
								// and still behind it, so let them go
								doProceedWithMove = moveBy.Width > 0;
							}
							else
							{
								// just passed it, so set them at the cursor
								doProceedWithMove = true;
							}
						}
					}
				}
				else
				{
					doProceedWithMove = true;
				}

				if (doProceedWithMove)
				{
					// limit x value to correct range
					currentXValue = xRange.LimitValue(currentXValue);

					// calculate new x position from value
					float newXPosition = XAxis.DisplayValueToDisplayPosition(currentXValue);
					moveBy = new SizeF(newXPosition - currentXPosition, moveBy.Height);
					mouseLocation = new Point((int)Math.Round(newXPosition), mouseLocation.Y);
				}
				else
				{
					return false;
				}
			}

			return MoveObject(mouseLocation, moveBy, mainGraphDisplay, sizingAction);
		}

		/// <summary>
		/// The drag operation being performed by the user
		/// </summary>
        /// <param name="e">The event arguments from the GraphBaseObject/</param>
        /// /// <param name="mainGraphDisplay">This graphs display</param>
        public override void OnMouseUp(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
		{
			if (CanMove)
			{
                CheckParameter.ForNull(_cursor, "_cursor");

				// always try to keep the cursor on the curve, need to if this is not a tracking cursor
				RepositionCursor(_cursor.DoSnapYToCurveOnDrop, true);

				Moving = false;
				MovingYOnly = false;

				_cursor.OnEndCursorMoving();
			}
		}

		/// <summary>
		/// Sets the Cursor's position to the data the user dropped it on.
		/// </summary>
		/// <param name="doSnapY"> </param>
		/// <param name="forceVisible"> </param>
		private void RepositionCursor(bool doSnapY, bool forceVisible)
		{
			CheckParameter.ForNull(_cursor, "_cursor");
			double originalX = _cursor.CursorXPosition;
			double originalY = _cursor.CursorYPosition;
            if (_cursor.ResultsMatrix != null)
            {
                XCursorSetStyles stylesToUse = XCursorSetStyles.LimitToGraphRectangle |
                    XCursorSetStyles.LimitToCurve;
                if (doSnapY)
                {
                    stylesToUse |= XCursorSetStyles.SnapToY;
                }
                _cursor.SetCursorXPosition(originalX, stylesToUse, originalY, forceVisible);
            }
			RepositionRequired = false;

			_cursor.OnCursorMoved(originalX, true, originalY, true);
		}

		/// <summary>
		/// Moves the given object by the given delta.
		/// </summary>
        /// <param name="mouseLocation">The current event </param>
		/// <param name="moveBy">How much to move the location by</param>
        /// <param name="mainGraphDisplay">The display to move relative to</param>
        /// <param name="sizingAction">The action being performed</param>
        /// <returns>Returns true if the object was moved</returns>
		public override bool MoveObject(Point mouseLocation, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
		{
            CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");
            CheckParameter.ForNull(_cursor, "_cursor");

			bool result = false;
			
            try
			{
                if (!CanMove || (_horizontalLine.IsDrawn == false && _verticalLine.IsDrawn == false && (_cursor.DoDrawLine || _cursor.ImageType == GraphCursorImageType.Line)))
				{
					return false;
				}
                if (!(Math.Abs(moveBy.Width) > 1e-35f || Math.Abs(moveBy.Height) > 1e-35f))
                {
                    return false;
                }

				try
				{
					// But prevent this from causing cursors from creating more
					// cursors as they are moved.
					_cursor.IgnoreCursorMoved = true;

					// Grab the axes
					AxisDefinition xAxis = XAxis;
					AxisDefinition yAxis = YAxis;

					bool xMoved = false;
					bool yMoved = false;
					float newXPosition = float.NaN;
					float newYPosition = float.NaN;
					double oldX = X;
					double oldY = Y;

                    bool bSnapYToCurve = false;

					// Calc the new position for crosshairs.
					if (IsXAndYCursor)
					{
						newXPosition = GetNewXPosition(ref moveBy, xAxis);

						float movedXBy = Math.Abs(newXPosition - _verticalLine.Start.X);
						xMoved = !DoubleRange.IsValueZero(movedXBy) && !MovingYOnly && !IgnoreNextXMove;

                        if (_cursor.DoSnapYToCurveAlways && xMoved)
                        {
                            bSnapYToCurve = true;
                        }
                        else if (_cursor.DoSnapYToCurveWhenXChanged && xMoved)
                        {
                            bSnapYToCurve = true;
                        }
                        else
                        {
                            newYPosition = GetNewYPosition(ref moveBy, yAxis);

                            yMoved = Math.Abs(newYPosition - _horizontalLine.Start.Y) > 1e-35 && !IgnoreNextYMove;
                            if (yMoved && _cursor.IsStickyYCursor)
                            {
                                MovingYOnly = true;
                            }
                        }
					}
					// Calc the new position for X, only, cursor.
					else if (IsXCursor)
					{
						newXPosition = GetNewXPosition(ref moveBy, xAxis);
						xMoved = Math.Abs(newXPosition - _verticalLine.Start.X) > 1e-35 && !IgnoreNextXMove;
					}
					// Calc the new position for Y, only, cursor.
					else if (IsYCursor)
					{
						newYPosition = GetNewYPosition(ref moveBy, yAxis);

						yMoved = Math.Abs(newYPosition - _horizontalLine.Start.Y) > 1e-35 && !IgnoreNextYMove;
					}
                    if(_cursor.DoSnapYToCurveAlways)
                    {
                        bSnapYToCurve = true;
                    }

					// Did the position change?
					if (xMoved || yMoved)
					{
						// Move to new position
						Redraw(ForceUpdate.No, RequireRegenerateBitmap.No);

						if (xMoved)
						{
							// Set flag to adjust the Curve when we move the Cursor

							// Calc the change in position and add that to Cursor's X position.
							// Let Cursor decide how/if to limit change.
							_locationForHitTesting.Offset((int)(newXPosition - _verticalLine.Start.X), 0);

							XCursorSetStyles stylesToUse = 0;
                            if (bSnapYToCurve)
							{
								stylesToUse |= XCursorSetStyles.SnapToY;
							}
							if (_cursor.DoLimitXToCurve)
							{
								stylesToUse |= XCursorSetStyles.LimitToCurve;
							}

							double snapTo = mouseLocation.Y == int.MinValue ? double.NaN : yAxis.DisplayPositionToDisplayValue(mouseLocation.Y, AxisValueType.ActualValue);

							_cursor.SetCursorXPosition(
								xAxis.DisplayPositionToDisplayValue(newXPosition, AxisValueType.ActualValue), stylesToUse, snapTo, true);

							_verticalLine = new CursorLine(new PointF((int)Math.Round(newXPosition), _verticalLine.Start.Y),
															new PointF((int)Math.Round(newXPosition), _verticalLine.End.Y));
						}
						if (yMoved)
						{
							_locationForHitTesting.Offset(0, (int)(newYPosition - _horizontalLine.Start.Y));

							Y = yAxis.DisplayPositionToDisplayValue(newYPosition, AxisValueType.ActualValue);

							_horizontalLine = new CursorLine(new PointF(_horizontalLine.Start.X, (int)Math.Round(newYPosition)),
															new PointF(_horizontalLine.End.X, (int)Math.Round(newYPosition)));
						}

						Redraw(ForceUpdate.No, _cursor.FirstMove ? RequireRegenerateBitmap.Yes : RequireRegenerateBitmap.No);
						_cursor.IgnoreCursorMoved = false;
						_cursor.FirstMove = false;

						// Notify cursor that it is moving
						if (!Moving)
						{
							_cursor.OnStartCursorMoving(oldX, xMoved, oldY, yMoved);
							if (mouseLocation.X != int.MinValue || mouseLocation.Y != int.MinValue)
							{
								Moving = true;
							}
						}
						else
						{
							_cursor.OnCursorMoving(oldX, xMoved, oldY, yMoved);
						}

						_cursor.OnCursorMoved(oldX, xMoved, oldY, yMoved);

						result = true;
					}

                    // reset the Local bariables if we've moved away from the passed X/Y data
                    // point locations.  This way, we can see the other axis' moved data

                    UseLocalX = false;
                    if (IgnoreNextXMove)
                    {
                        // we're moving off, so save our current location
                        LocalX = X;
                        UseLocalX = true;
                    }

                    UseLocalY = false;                                            
                    if (IgnoreNextYMove)
					{
						// we're moving off, so save our current location
						LocalY = Y;
						UseLocalY = true;
					}
				}
				finally
				{
					_cursor.IgnoreCursorMoved = false;
				}
			}
			finally
			{
				IgnoreNextXMove = false;
				IgnoreNextYMove = false;
			}

			return result;
		}

		/// <summary>
		/// The object was selected and the given key was pressed
		/// </summary>
		/// <param name="e">The event information</param>
        /// <param name="mainGraphDisplay">This graphs display</param>
        /// <returns>Returns true if the event was handled</returns>
        public override bool OnKeyDown(KeyEventArgs e, MainGraphDisplay mainGraphDisplay)
		{
            CheckParameter.ForNull(e, "e");
			CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");
            CheckParameter.ForNull(_cursor, "_cursor");

			if (IsSelected && CanMove)
			{
				switch (e.KeyCode)
				{
					case Keys.PageDown:
					case Keys.PageUp:
						OnPageUpOrDown(e);
						break;

					case Keys.Home:
					case Keys.End:
						OnHomeOrEnd(e);
						break;
				}
			}

			return base.OnKeyDown(e, mainGraphDisplay);
		}

		private void OnPageUpOrDown(KeyEventArgs e)
		{
			DoubleRange xRange = _cursor.GetXRange();
			if (xRange.Valid)
			{
				double incrementBy = xRange.Range / 20d;

				if ((e.KeyData & Keys.Shift) == Keys.Shift)
				{
					return;
				}
				if (e.KeyCode == Keys.PageDown)
				{
					incrementBy = X + incrementBy;
				}
				else
				{
					incrementBy = X - incrementBy;
				}

				_cursor.SetCursorXPosition(incrementBy, XCursorSetStyles.Initial, double.NaN, true);
			}
		}

		private void OnHomeOrEnd(KeyEventArgs e)
		{
			DoubleRange xRange = _cursor.GetXRange();
			if (xRange.Valid)
			{
				double snap = e.KeyCode == Keys.Home ? xRange.Min : xRange.Max;
				_cursor.SetCursorXPosition(snap, XCursorSetStyles.Initial, double.NaN, true);
			}
		}

		#endregion

        #region Helper functions

		/// <summary>
		/// Called to determine if this object contains the given point.
		/// </summary>
		/// <param name="point">The point to check</param>
		/// <param name="mainGraph">This object's parent</param>
		/// <param name="inflateBy">A value to inflate the hit testing locations by</param>
        public override bool Contains(Point point, MainGraph mainGraph, float inflateBy)
		{
			return Visible && (_locationForHitTesting.IsEmpty == false &&
				_locationForHitTesting.Contains(point));
		}

		/// <summary>
		/// Determines if the given point "hits" this object
		/// </summary>
		/// <param name="point"> </param>
		/// <param name="mainGraph">The graph that the point is relative to</param>
		/// <param name="lastSizingAction">The last mouse event performed by this GraphDisplay</param>
		/// <returns>Returns a <see cref="HitTestResult"/> with what the value found</returns>
		/// <remarks>Will return a None action if nothing was hit</remarks>
		public override HitTestResult TestMouseOver(Point point, MainGraph mainGraph, SizingAction lastSizingAction)
		{
			if (Contains(point, mainGraph, 0))
			{
				return new HitTestResult(this, SizingAction.None);
			}
			return HitTestResult.None;
		}

		/// <summary>
		/// Offsets the tooltip bounding rect 
		/// </summary>
		/// <param name="axis"> </param>
		/// <param name="offset"> </param>
		public override void OffsetDisplay(IAxis axis, double offset)
		{
			if (_cursor != null)
			{
				_cursor.OffsetDisplay(axis, offset);
			}
		}

		/// <summary>
		/// A call back for when point values in the matrix have been modified
		/// </summary>
		/// <param name="graphResultsMatrix">The graph results matrix that has been modified</param>
		/// <param name="pointRanges">The new values</param>
		/// <param name="variableId">The id of the changed variable</param>
		public override void OnModifiedPointValues(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges,
			Guid variableId)
		{
			FlagReposition(graphResultsMatrix);
			base.OnModifiedPointValues(graphResultsMatrix, pointRanges, variableId);
		}

		/// <summary>
		/// A call back for when the X position has been remove from the matrix
		/// </summary>
		/// <param name="graphResultsMatrix">The graph results matrix that haz been modified</param>
		/// <param name="e">The changes</param>
		/// <param name="originalSelectedIndex">The selected index of the matrix before the remove was completed</param>
		public override void OnRemovedPoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e, int originalSelectedIndex)
		{
			FlagReposition(graphResultsMatrix);
			base.OnRemovedPoints(graphResultsMatrix, e, originalSelectedIndex);
		}

		/// <summary>
		/// A call back for when the data has changed dramatically.
		/// </summary>
		/// <param name="graphResultsMatrix">The graph results matrix that haz been modified</param>
		public override void OnDataReloaded(GraphResultsMatrix graphResultsMatrix)
		{
			FlagReposition(graphResultsMatrix);
			base.OnDataReloaded(graphResultsMatrix);
		}

		/// <summary>
		/// Called when a new <see cref="GraphResultsMatrix"/> is connected to this curve
		/// </summary>        
		public void OnConnectResultsMatrix()
		{
			RepositionRequired = true;
		}

		/// <summary>
		/// Called when a scale is calculated for the given axis
		/// </summary>
		/// <param name="axis">The axis that has a new scale</param>
		internal void OnScaleCalculated(AxisDefinition axis)
		{
			//  ignore the resulting moves, since moves off-axis can cause the result to slide
			//  all over.
			if (axis == YAxis)
			{
				IgnoreNextYMove = true;
			}
			else if (axis == XAxis)
			{
				IgnoreNextXMove = true;
			}
		}

		#region Pseudo-Graphics functions

		/// <summary>
		/// Draws the rotate image at the cursor position.
		/// </summary>
		/// <param name="graphics"></param>
		private void DrawRotateImage(Graphics graphics)
		{
			double x = _cursor.DisplayPositionX;
			double y = _cursor.DisplayPositionY;

			if (!double.IsNaN(x) && !double.IsNaN(y))
			{
				CacheBitmap();
				Rectangle rect = new Rectangle((int)Math.Round(x) - 8, (int)Math.Round(y) - 8, 16, 16);
				graphics.DrawImage(CachedBitmap, rect.Location);

				SetHitTestLocation(rect);
			}
		}

		/// <summary>
		/// The new crosshair from VFAD
		/// </summary>
		/// <param name="graphics"></param>
		private void DrawAnchorImage(Graphics graphics)
		{
			using (Pen pen = new Pen(Color))
			{
				double xValue = _cursor.DisplayPositionX;

				if (!double.IsNaN(xValue))
				{
					if (_cursor.IsXAndYCursor)
					{
						double yValue = _cursor.DisplayPositionY;
						if (!double.IsNaN(yValue))
						{
							GraphicsState saveState = graphics.Save();
							try
							{
								graphics.SmoothingMode = SmoothingMode.AntiAlias;
								float length = graphics.DpiX * CrossHairSize;
								// adjust length to be an even 4
								length = ((float)Math.Ceiling(length / 4.0f)) * 4;
								length = Math.Max(length, 16);

								float xLength = length / 2.0f;
								float yLength = graphics.DpiY * CrossHairSize;
								// adjust length to be an even 4
								yLength = ((float)Math.Ceiling(yLength / 4.0f)) * 4;

								float xLength2 = yLength / 2.0f;

								float xValuef = (float)xValue;
								float yValuef = (float)yValue;

								// draw half above
								graphics.DrawLine(pen, xValuef, yValuef - xLength, xValuef,
									yValuef + xLength);

								// draw half to the right
								graphics.DrawLine(pen, xValuef - xLength2, yValuef, xValuef + xLength2, yValuef);

								float yLength2 = xLength2 - 7;
								float xLength3 = xLength - 7;
								graphics.DrawEllipse(pen, xValuef - yLength2 - 1, yValuef - xLength3 - 1, yLength2 * 2 + 2,
									xLength3 * 2 + 2);
								yLength2 = xLength2 - 3;
								xLength3 = xLength - 3;
								graphics.DrawEllipse(pen, xValuef - yLength2 - 1, yValuef - xLength3 - 1, yLength2 * 2 + 2,
									xLength3 * 2 + 2);
								SetHitTestLocation(new RectangleF(xValuef - xLength2, yValuef - xLength, 2 * xLength2,
									2 * xLength));
							}
							finally
							{
								graphics.Restore(saveState);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The new crosshair from VFAD
		/// </summary>
		/// <param name="plotRectangle"></param>
		/// <param name="graphics"></param>
		private void DrawAnalysisImage(RectangleF plotRectangle, Graphics graphics)
		{
			using (Pen pen = new Pen(Color))
			{
				double xValue = _cursor.DisplayPositionX;

				if (!double.IsNaN(xValue))
				{
					double yValue = _cursor.DisplayPositionY;
					if (!double.IsNaN(yValue))
					{
						GraphicsState saveState = graphics.Save();
						try
						{
							graphics.SmoothingMode = SmoothingMode.AntiAlias;
							float length = graphics.DpiX * AnalysisCrossHairSize * FontRatio;
							// adjust length to be an even 4
							length = ((float)Math.Ceiling(length / 4.0f)) * 4;
							length = Math.Max(length, 16);

							float xLength = length / 2.0f;
							float yLength = graphics.DpiY * AnalysisCrossHairSize * FontRatio;
							// adjust length to be an even 4
							yLength = ((float)Math.Ceiling(yLength / 4.0f)) * 4;

							float xLength2 = yLength / 2.0f;

							float xValuef = (float)xValue;
							float yValuef = (float)yValue;
							if (Moving)
							{
								float newMinX = plotRectangle.Left - 5;
								float newMaxX = plotRectangle.Right + 5;
								float newMinY = plotRectangle.Top - 5;
								float newMaxY = plotRectangle.Bottom + 5;

								graphics.DrawLine(Pens.Red, xValuef, newMinY, xValuef, newMaxY);

								graphics.DrawLine(Pens.Red, newMinX, yValuef, newMaxX, yValuef);

							}
							
							// draw half above
							graphics.DrawLine(pen, xValuef, yValuef - xLength, xValuef,
								yValuef + xLength);

							// draw half to the right
							graphics.DrawLine(pen, xValuef - xLength2, yValuef, xValuef + xLength2, yValuef);

							float yLength2 = xLength2 - 3;
							float xLength3 = xLength - 3;
							graphics.DrawEllipse(pen, xValuef - yLength2 - 1, yValuef - xLength3 - 1, yLength2 * 2 + 2,
								xLength3 * 2 + 2);

							SetHitTestLocation(new RectangleF(xValuef - xLength2, yValuef - xLength, 2 * xLength2,
								2 * xLength));
						}
						finally
						{
							graphics.Restore(saveState);
						}
					}
				}
			}
		}

		#endregion Pseudo-Graphics functions

		/// <summary>
		/// Disposes off this object and its contents
		/// </summary>
		/// <param name="isDisposing">true to dispose off the managed and unmanaged objects</param>
		protected override void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				DisposeBitmap();
			}

			base.Dispose(isDisposing);
		}

		/// <summary>
		/// Gets the <see cref="CursorLine"/> for the vertical line of this cursor.
		/// </summary>
		/// <param name="graphLocation"></param>
		/// <param name="graphics"></param>
		/// <returns></returns>
		private CursorLine GetVerticalLinePosition(RectangleF graphLocation, Graphics graphics)
		{
			CursorLine result = CursorLine.Empty;
			AxisDefinition xAxis = XAxis;
			double vertLineX = _cursor.DisplayPositionX;
            if (!double.IsNaN(vertLineX))
            {
                if (_cursor.DoDrawLine)
                {
					if (_cursor.DoDrawVerticalLine &&
						(_cursor.Active || !_cursor.DoHideLinesIfInactive))
					{
						if (!_cursor.DoTrackCurve)
						{
							// calculate the length of the line
							float length = (graphLocation.Height * LengthRatio) / 100f;
							double yMin;
							double yMax;
							if (xAxis.AtBottomOfGraph)
							{
								yMax = graphLocation.Bottom;
								yMin = yMax - length;
							}
							else
							{
								yMin = graphLocation.Top;
								yMax = yMin + length;
							}
							result = new CursorLine(new PointF((float)vertLineX, (float)yMin),
								new PointF((float)vertLineX, (float)yMax));
						}
						else
						{
							double yValue = _cursor.DisplayPositionY;
							if (!double.IsNaN(yValue))
							{
								SizeF length = GetCrossHairSize(graphics);
								result = new CursorLine(new PointF((float)vertLineX, (float)yValue - length.Height),
									new PointF((float)vertLineX, (float)yValue + length.Height));
							}
						}
					}
					else if ((IsXAndYCursor && !_cursor.Active && _cursor.DoHideLinesIfInactive) ||
						(IsYCursor && DoDrawCrossHair))
					{
						double yValue = _cursor.DisplayPositionY;
						if (!double.IsNaN(yValue))
						{
							SizeF length = GetCrossHairSize(graphics);
							result = new CursorLine(new PointF((float)vertLineX, (float)yValue - length.Height),
								new PointF((float)vertLineX, (float)yValue + length.Height));
						}
					}
				}
				else
				{
					// ignore the length
					double yMin = graphLocation.Top;
					double yMax = graphLocation.Bottom;
					result = new CursorLine(new PointF((float)vertLineX, (float)yMin),
						new PointF((float)vertLineX, (float)yMax));
				}
			}

			return result;
		}

		private SizeF GetCrossHairSize(Graphics graphics)
		{
			float height = graphics.DpiX * CrossHairSize * ((float)LengthRatio / 100f);
			float width = graphics.DpiY * CrossHairSize * ((float)LengthRatio / 100f);

			if (height < 2)
			{
				height = 2;
			}
			if (width < 2)
			{
				width = 2;
			}
			return new SizeF(width, height);
		}

		/// <summary>
		/// Gets the <see cref="CursorLine"/> for the horizontal line of this cursor.
		/// </summary>
		/// <param name="graphLocation"></param>
		/// <param name="graphics"></param>
		/// <returns></returns>
		private CursorLine GetHorizontalLinePosition(RectangleF graphLocation, Graphics graphics)
		{
            AxisDefinition yAxis = _cursor.YAxis;
			double horizLineYOnGraph = yAxis.DisplayValueToDisplayPosition((float)Y);
            horizLineYOnGraph = yAxis.LimitWithin((float)horizLineYOnGraph);

			if (_cursor.DoDrawLine)
			{
				if (_cursor.DoDrawHorizontalLine &&
					(_cursor.Active || !_cursor.DoHideLinesIfInactive))
				{
					float length = (graphLocation.Width * LengthRatio) / 100f;
					double xMin;
					double xMax;
					if (yAxis.AtLeftOfGraph)
					{
						xMin = graphLocation.Left;
						xMax = xMin + length;
					}
					else
					{
						xMax = graphLocation.Right;
						xMin = xMax - length;
					}

					return new CursorLine(new PointF((float)xMin, (float)horizLineYOnGraph),
						new PointF((float)xMax, (float)horizLineYOnGraph));
				}
				if ((IsXAndYCursor && !_cursor.Active && _cursor.DoHideLinesIfInactive) ||
						(IsXCursor && _cursor.DoDrawCrossHair))
				{
					AxisDefinition xAxis = _cursor.XAxis;
					double xValue = xAxis.DisplayValueToDisplayPosition((float)X);
					xValue = xAxis.LimitWithin((float)xValue);

					SizeF length = GetCrossHairSize(graphics);

					return new CursorLine(new PointF((float)xValue - length.Height, (float)horizLineYOnGraph),
						new PointF((float)xValue + length.Height, (float)horizLineYOnGraph));
				}
				return CursorLine.Empty;
			}
			else
			{
				// ignore the length
				double xMax = graphLocation.Right;
				double xMin = graphLocation.Left;

				return new CursorLine(new PointF((float)xMin, (float)horizLineYOnGraph),
					new PointF((float)xMax, (float)horizLineYOnGraph));
			}

		}

		/// <summary>
		/// Gets the rotate crosshair image for the given size
		/// </summary>
		private void CacheBitmap()
		{
			if (CachedBitmap != null)
			{
				if (CachedColor != Color)
				{
					DisposeBitmap();
				}
			}
			if (CachedBitmap == null)
			{
				Bitmap bitmap = (Bitmap)Resources.FourWayArrows1.Clone();
				bitmap.MakeTransparent(Color.White);

				ReplaceColorInBitmap(bitmap, Color.Black, Color);

				CachedBitmap = bitmap;
				CachedColor = Color;
			}
		}

		/// <summary>
		/// Paints every pixel of the old colour (alpha included) in the new colour.
		/// </summary>
		private static void ReplaceColorInBitmap(Bitmap bitmap, Color oldColor, Color newColor)
		{
			int oldArgb = oldColor.ToArgb();
			for (int y = 0; y < bitmap.Height; y++)
			{
				for (int x = 0; x < bitmap.Width; x++)
				{
					if (bitmap.GetPixel(x, y).ToArgb() == oldArgb)
					{
						bitmap.SetPixel(x, y, newColor);
					}
				}
			}
		}

		/// <summary>
		/// Disposes the private bitmap.
		/// </summary>
		private void DisposeBitmap()
		{
			if (CachedBitmap != null)
			{
				Bitmap bitmap = CachedBitmap;
				CachedBitmap = null;

				bitmap.Dispose();
			}
		}

		/// <summary>
		/// Gets a new x position for this cursor based on its x-axis
		/// </summary>
		/// <param name="moveBy">The amount to move to location by</param>
		/// <param name="xAxis">The x axis to use</param>
		/// <returns></returns>
		private float GetNewXPosition(ref SizeF moveBy, AxisDefinition xAxis)
		{
			float newX = _verticalLine.Start.X + moveBy.Width;
			newX = xAxis.LimitWithin(newX);
			return newX;
		}

		/// <summary>
		/// Gets a new y position for this cursor based on its y-axis
		/// </summary>
		/// <param name="moveBy">The amount to move to location by</param>
		/// <param name="yAxis">The y axis to use</param>
		/// <returns></returns>
		private float GetNewYPosition(ref SizeF moveBy, AxisDefinition yAxis)
		{
			float newY = _horizontalLine.Start.Y + moveBy.Height;
			newY = yAxis.LimitWithin(newY);
			return newY;
		}

		/// <summary>
		/// Sets the location to use for hit testing
		/// </summary>
		/// <param name="bounds"></param>
		private void SetHitTestLocation(RectangleF bounds)
		{
			_locationForHitTesting = bounds;
		}

		/// <summary>
		/// Sets the location to use for hit testing
		/// </summary>
		private void SetHitTestLocation()
		{
			SizeF handleSize = GetHandleSize();
			if (IsXAndYCursor)
			{
				// x and y is just two lines, the draggable piece is around the intersection
				_locationForHitTesting = new RectangleF(_verticalLine.Start.X - handleSize.Width,
					_horizontalLine.Start.Y - handleSize.Height, handleSize.Width * 2.0F, handleSize.Height * 2.0F);
			}
			else
			{
				if (IsXCursor)
				{
					_locationForHitTesting = new RectangleF(_verticalLine.Start.X - handleSize.Width, _verticalLine.Start.Y,
						2.0F * handleSize.Width, _verticalLine.End.Y - _verticalLine.Start.Y);
				}
				else
				{
					if (IsYCursor)
					{
						_locationForHitTesting = new RectangleF(_horizontalLine.Start.X, _horizontalLine.Start.Y - handleSize.Height,
						  _horizontalLine.End.X - _horizontalLine.Start.X, handleSize.Height * 2.0F);
					}
					else
					{
						// if it doesn't have a shape, it's hard to hit that shape
						_locationForHitTesting = RectangleF.Empty;
					}
				}
			}
		}

		/// <summary>
		/// A call back for when a results matrix has been modified.
		/// </summary>
		/// <param name="graphResultsMatrix">The graph results matrix that haz been modified</param>
		private void FlagReposition(GraphResultsMatrix graphResultsMatrix)
		{
			if (_cursor.ResultsMatrix == graphResultsMatrix)
			{
				RepositionRequired = true;
			}
		}

		#endregion Helper functions
	}
}
