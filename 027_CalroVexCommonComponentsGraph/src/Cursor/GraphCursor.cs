namespace CalroVex.CommonComponents.Graph.Cursor
{
	using System;
	using System.Drawing;

	using CalroVex.CommonComponents.Graph.Axis;
	using CalroVex.CommonComponents.Graph.Curves;
	using CalroVex.CommonComponents.Graph.Interfaces;
	using CalroVex.CommonComponents.Variables;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.CommonComponents.General;

	// A cursor is used to locate a point on curve or to indicate
	//  a 'x' or 'y' value.

	public class GraphCursor : GraphBaseObject, IGraphCursor, IIndirectCurveSelection
	{
		readonly int _xAxisIndex;
		readonly int _yAxisIndex;
		readonly IVariableDisplay _yVariable;

		// Styles for cursor
		GraphCursorStyles _cursorType;

		// Type of image drawn if style is GraphCursorStyles.Image
		GraphCursorImageType _imageType;

		// Cursor color
		Color _color;

		// The pen settings for the cursor
		LineSettings _lineSettings;

		// Percentage of the cursor (relative to ends of axis) the cursor covers
		int _lengthRatio;

		// Position of the cursor in terms of the axis
		// values.
		double _cursorXPosition;
		double _cursorYPosition;

		IGraphResultsMatrix _results;

		bool _active;

		// Optional name
		string _name;

		// X range of cached cursor
		bool _useCachedXRange;
		DoubleRange _cachedXRange;

		//#################################################################
		// Constructors
		#region Constructors
		//#################################################################
		public GraphCursor(MainGraph mainGraph, GraphCursorStyles style, int xAxisIndex, int yAxisIndex)
			: this(mainGraph, style, xAxisIndex, yAxisIndex, 0.0, 0.0, 100, Color.Blue)
		{
		}
		public GraphCursor(MainGraph mainGraph, GraphCursorStyles style, int xAxisIndex, int yAxisIndex, int lengthRatio)
			: this(mainGraph, style, xAxisIndex, yAxisIndex, 0.0, 0.0, lengthRatio, Color.Blue)
		{
		}

		//-----------------------------------------------------------------
		public GraphCursor(MainGraph mainGraph, GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition)
			: this(mainGraph, style, xAxisIndex, yAxisIndex, xPosition, yPosition, 100, Color.Blue)
		{
		}
		public GraphCursor(MainGraph mainGraph, GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition, int lengthRatio)
			: this(mainGraph, style, xAxisIndex, yAxisIndex, xPosition, yPosition, lengthRatio, Color.Blue)
		{
		}

		//-----------------------------------------------------------------
		public GraphCursor(MainGraph mainGraph, GraphCursorStyles style, int xAxisIndex, int yAxisIndex, Color color)
			: this(mainGraph, style, xAxisIndex, yAxisIndex, 0.0, 0.0, 100, color)
		{
		}
		public GraphCursor(MainGraph mainGraph, GraphCursorStyles style, int xAxisIndex, int yAxisIndex, int lengthRatio, Color color)
			: this(mainGraph, style, xAxisIndex, yAxisIndex, 0.0, 0.0, lengthRatio, color)
		{
		}

		//-----------------------------------------------------------------
		public GraphCursor(MainGraph mainGraph, GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition, Color color)
			: this(mainGraph, style, xAxisIndex, yAxisIndex, xPosition, yPosition, 100, color)
		{
		}
		public GraphCursor(MainGraph mainGraph, GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition, int lengthRatio, Color color)
			: base(mainGraph, GraphObjectActions.SingleSelectAndMove, true)
		{
			GraphAxes.CheckXAxisIndex(xAxisIndex);
			GraphAxes.CheckYAxisIndex(yAxisIndex);

			if (!mainGraph.GetXAxis(xAxisIndex).AnyVariablesDisplayed)
			{
				throw new ArgumentException(string.Format(Properties.Resources.CursorFailure, "Cursor - X axis not fully defined"), "xAxisIndex");
			}

			if (!mainGraph.GetYAxis(yAxisIndex).AnyVariablesDisplayed)
			{
				throw new ArgumentException(string.Format(Properties.Resources.CursorFailure, "Cursor - Y axis not fully defined"), "yAxisIndex");
			}

			// Settings-change notifications are held off while the properties are first set, and
			// are turned back on at the end.
			IgnoreSettingsChanged = true;
			CursorType = style;

			_active = true;

			_xAxisIndex = xAxisIndex;
			_yAxisIndex = yAxisIndex;

			_cursorXPosition = xPosition;
			_cursorYPosition = yPosition;

			CursorColor = color;

			// The range check comes after the position and colour are set. An out-of-range ratio
			// still throws before LengthRatio is set.
			if ((lengthRatio <= 0) || (lengthRatio > 100))
			{
				throw new ArgumentOutOfRangeException("lengthRatio", lengthRatio, string.Format(Properties.Resources.CursorFailure, "The cursor length ratio must be in the range 1 to 100."));
			}

			// -1 means no curve point has been matched yet. SnapToY fills these indices in.
			PointIndexBefore = -1;
			PointIndexAfter = -1;

			LengthRatio = lengthRatio;
			IgnoreSettingsChanged = false;
			HasProperties = false;
		}

		// Auto movement constructor
		public GraphCursor(MainGraph mainGraph, GraphCursorStyles style, ResultsMatrix results, int xAxisIndex, int yAxisIndex, IVariableDisplay yVariable, double xPosition, double yPosition, Color color)
			: base(mainGraph, GraphObjectActions.SingleSelectAndMove, true)
		{
			CheckParameter.ForNull(mainGraph, null);

			GraphAxes.CheckXAxisIndex(xAxisIndex);
			GraphAxes.CheckYAxisIndex(yAxisIndex);

			if (!mainGraph.GetXAxis(xAxisIndex).AnyVariablesDisplayed)
			{
				string msg = string.Format(Properties.Resources.CursorFailure, "Cursor - X axis not fully defined");
				throw new ArgumentException(msg);
			}

			if (!mainGraph.GetYAxis(yAxisIndex).AnyVariablesDisplayed)
			{
				string msg = string.Format(Properties.Resources.CursorFailure, "Cursor - Y axis not fully defined");
				throw new ArgumentException(msg);
			}

			// The y variable must be one that the chosen y axis displays, or snapping would read
			// the wrong data.
			if (!mainGraph.GetYAxis(yAxisIndex).DisplayedVariables.Contains(yVariable.Id))
			{
				string msg = string.Format(Properties.Resources.CursorFailure, "Cursor - Y axis does not display variable");
				throw new ArgumentException(msg, "yVariable");
			}

			IgnoreSettingsChanged = true;
			CursorType = style;

			_active = true;

			if (results != null)
			{
				// The matrix is looked up among the graph's curves. If it is not found there, the
				// snap and limit styles stay inactive.
				_results = mainGraph.Curves.Find(results);
			}

			_yVariable = yVariable;
			_xAxisIndex = xAxisIndex;
			_yAxisIndex = yAxisIndex;

			CursorColor = color;
			LengthRatio = 100;

			_cursorYPosition = yPosition;

			PointIndexBefore = -1;
			PointIndexAfter = -1;

			// Goes through the normal x setter so that the initial position is limited to the
			// curve and snapped using the y hint.
			SetCursorXPosition(xPosition, XCursorSetStyles.Initial, yPosition, false);

			IgnoreSettingsChanged = false;
			HasProperties = false;
		}
		#endregion

		//#################################################################
		// Events
		#region Events
		//#################################################################
		public event EventHandler<GraphCursorMovedEventArgs> CursorMoving;
		public event EventHandler<GraphCursorMovedEventArgs> CursorMoved;

		// Called when we actually attempt to move the cursor
		public event EventHandler<GraphCursorMovedEventArgs> StartCursorMoving;

		public event EventHandler EndCursorMoving;

		#endregion

		//#################################################################
		// Properties
		#region Properties
		//#################################################################

		//=================================================================
		// Style of the cursor (See GraphCursorStyles)
		#region ObjectType (properties)
		//=================================================================
		[System.ComponentModel.Browsable(false)]
		public GraphCursorStyles CursorType
		{
			get
			{
				return _cursorType;
			}
			set
			{
				if (_cursorType != value)
				{
					_cursorType = value;
					OnBeforeStyleChanged();
				}
			}
		}
		#endregion

		//=================================================================
		// Style of image drawn if the above style is GraphCursorStype.Image
		#region ImageType (properties)
		//=================================================================
		[System.ComponentModel.Browsable(false)]
		public GraphCursorImageType ImageType
		{
			get
			{
				return _imageType;
			}
			set
			{
				if (_imageType != value)
				{
					_imageType = value;
					OnBeforeStyleChanged();
				}
			}
		}
		#endregion

		//=================================================================
		// Colour of the cursor
		#region CursorColor (properties)
		//=================================================================
		[System.ComponentModel.Browsable(false)]
		public Color CursorColor
		{
			get
			{
				return _color;
			}
			set
			{
				// The colour is stored every time, but a redraw is requested only when it differs.
				bool dif = _color != value;
				_color = value;
				if (dif)
				{
					OnBeforeStyleChanged();
				}
			}
		}
		#endregion

		//=================================================================
		// Width of lines for drawing cursor (if ever directly drawn)
		#region Width and LineStyle properties
		//=================================================================
		[System.ComponentModel.Browsable(false)]
		public int Width
		{
			get
			{
				return _lineSettings.Width;
			}
			set
			{
				var changed = _lineSettings.Width != value;
				_lineSettings.Width = value;
				if (changed)
				{
					OnBeforeStyleChanged();
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public GraphLineStyle LineStyle
		{
			get
			{
				return _lineSettings.LineStyle;
			}
			set
			{
				var changed = _lineSettings.LineStyle != value;
				_lineSettings.LineStyle = value;
				if (changed)
				{
					OnBeforeStyleChanged();
				}
			}
		}
		#endregion

		[System.ComponentModel.Browsable(false)]
		// Length of cursor compared to length of axis it lies on (0...100)
		public int LengthRatio
		{
			get
			{
				return _lengthRatio;
			}
			set
			{
				// Values from 1 to 100 are accepted. 0 would give a cursor with no length.
				if ((value <= 0) || (value > 100))
				{
					throw new ArgumentOutOfRangeException("value", value, string.Format(Properties.Resources.CursorFailure, "The cursor length ratio must be in the range 1 to 100."));
				}
				bool changed = (_lengthRatio != value);
				_lengthRatio = value;
				if (changed)
				{
					OnBeforeStyleChanged();
				}
			}
		}

		//=================================================================
		#region ObjectType (properties)
		//=================================================================
		[System.ComponentModel.Browsable(false)]
		public override GraphObjectType ObjectType 
		{
			get
			{
				return GraphObjectType.Cursor;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override DrawingPart ObjectDrawingPart 
		{
			get 
			{
				return DrawingPart.Cursors;
			}
		}
		#endregion

		//=================================================================
		#region CursorXPosition
		//=================================================================
		/// <summary>
		/// X Position of the cursor
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public double CursorXPosition
		{
			get
			{
				return _cursorXPosition;
			}
			set
			{
				SetCursorXPosition(value, XCursorSetStyles.AllNotInitial, double.NaN, false);
			}
		}

		// Allows 'required rectangle' functions to get an accurate idea
		//  of where the cursor is in 'display' units (as the cursor has no
		//  absolute scale). Purely intended for the display components.

		[System.ComponentModel.Browsable(false)]
		public double DisplayPositionX
		{
			get
			{
				// Values the axis cannot show, for example on scale types that reject some values,
				// give NaN instead of a position.
				if (XAxis.IsValidValue(CursorXPosition))
				{
					double position = XAxis.DisplayValueToDisplayPosition((float)CursorXPosition);
					position = XAxis.LimitWithin((float)position);
					return position;
				}
				else
				{
					return double.NaN;
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int XAxisIndex
		{
			get
			{
				return _xAxisIndex;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public AxisDefinition XAxis
		{
			get
			{
				CheckParameter.ForNull(Parent, null);
				return Parent.GetXAxis(XAxisIndex);
			}
		}
		#endregion

		//-----------------------------------------------------------------
		#region CursorYPosition
		//-----------------------------------------------------------------
		/// <summary>
		/// Y Position of the cursor
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public double CursorYPosition
		{
			get
			{
				return _cursorYPosition;
			}
			set
			{
				double yVal = value;

				// The y value is clamped to the graph rectangle only when no snapping is active. A
				// snapping cursor may sit off the graph so that it can follow the curve. With no
				// parent graph, no clamping takes place.
				if (!AnySnapYToCurve)
				{
					// Limit Y value to graph area, so Y cross-hair can not be placed off graph unless snap Y to curve enabled.
					// Ensuring the cursor Y position is visible.
					var yPos = this.YAxis.DisplayValueToDisplayPosition((float)yVal);
					if (this.Parent != null)
					{
						var graphRect = this.Parent.GraphRectangle;

						if (yPos > graphRect.Bottom)
						{
							yVal = this.YAxis.DisplayPositionToDisplayValue(graphRect.Bottom, AxisValueType.ActualValue);
						}
						else if (yPos < graphRect.Top)
						{
							yVal = this.YAxis.DisplayPositionToDisplayValue(graphRect.Top, AxisValueType.ActualValue);
						}
					}
				}

				// A change smaller than 1e-35 counts as no move, so no redraw happens and no event
				// is raised.
				bool cursorYPositionChanged = Math.Abs(_cursorYPosition - yVal) > 1e-35;
				if (cursorYPositionChanged)
				{
					OnBeforePositionChanged();
				}

				// Remember old position for OnAfterPositionChanged()
				double oldPosY = _cursorYPosition;

				_cursorYPosition = yVal;

				if (cursorYPositionChanged)
				{
					OnAfterPositionChanged(CursorXPosition, oldPosY);
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public double DisplayPositionY
		{
			get
			{
				if (YAxis.IsValidValue(CursorYPosition))
				{
					var position = YAxis.DisplayValueToDisplayPosition((float)CursorYPosition);
					position = YAxis.LimitWithin((float)position);
					return position;
				}

				return double.NaN;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int YAxisIndex
		{
			get
			{
				return _yAxisIndex;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public AxisDefinition YAxis
		{
			get
			{
				CheckParameter.ForNull(Parent, null);
				return Parent.GetYAxis(YAxisIndex);
			}
		}
		#endregion

		//=================================================================
		#region ResultsMatrix
		//=================================================================
		[System.ComponentModel.Browsable(false)]
		public IGraphResultsMatrix ResultsMatrix { get { return this._results; } }

		[System.ComponentModel.Browsable(false)]
		public bool IncludeInScalingRange { get; set; }

		[System.ComponentModel.Browsable(false)]
		public IVariableDisplay YVariable
		{
			get
			{
				return _yVariable;
			}
		}
		#endregion

		//=================================================================
		#region Active
		//=================================================================
		[System.ComponentModel.Browsable(false)]
		public bool Active
		{
			get
			{
				return _active;
			}
			set
			{
				if (_active != value)
				{
					_active = value;
					OnBeforeStyleChanged();
				}
			}
		}
		#endregion

		//=================================================================
		// Type of cursor
		#region IsxxxxxCursor (properties
		//=================================================================
		[System.ComponentModel.Browsable(false)]
		public bool IsXAndYCursor
		{
			get
			{
				return ((CursorType & GraphCursorStyles.XAndY) == GraphCursorStyles.XAndY);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool IsXCursor
		{
			get
			{
				return ((CursorType & GraphCursorStyles.XAndY) == GraphCursorStyles.X);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool IsYCursor
		{
			get
			{
				return ((CursorType & GraphCursorStyles.XAndY) == GraphCursorStyles.Y);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoDrawCrossHair
		{
			get
			{
				return ((CursorType & GraphCursorStyles.DrawCrossHair) == GraphCursorStyles.DrawCrossHair);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoSnapYToCurveOnDrop
		{
			get
			{
				// Every snap or limit style is switched off while no results matrix is attached,
				// whatever bits CursorType holds.
				return (_results != null) && ((CursorType & GraphCursorStyles.SnapYToCurveOnDrop) == GraphCursorStyles.SnapYToCurveOnDrop);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoSnapYToCurveAlways
		{
			get
			{
				return (_results != null) && ((CursorType & GraphCursorStyles.SnapYToCurveAlways) == GraphCursorStyles.SnapYToCurveAlways);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoSnapYToCurveWhenXChanged
		{
			get
			{
				return (_results != null) && ((CursorType & GraphCursorStyles.SnapYToCurveWhenXChanged) == GraphCursorStyles.SnapYToCurveWhenXChanged);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool AnySnapYToCurve
		{
			get
			{
				// True if any one of the three snap bits is set. This differs from the single-bit
				// tests above, which need all bits of their flag.
				return (_results != null) && (((int)CursorType & ((int)GraphCursorStyles.SnapYToCurveOnDrop | (int)GraphCursorStyles.SnapYToCurveAlways | (int)GraphCursorStyles.SnapYToCurveWhenXChanged)) != 0);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool IsStickyYCursor
		{
			get
			{
				return (_results != null) && ((CursorType & GraphCursorStyles.StickyYCursor) == GraphCursorStyles.StickyYCursor);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoLimitXToCurve
		{
			get
			{
				return (_results != null) && ((CursorType & GraphCursorStyles.LimitXToCurve) == GraphCursorStyles.LimitXToCurve);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoLimitYToCurve
		{
			get
			{
				return (_results != null) && ((CursorType & GraphCursorStyles.LimitYToCurve) == GraphCursorStyles.LimitYToCurve);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoDrawLine
		{
			get
			{
				// A line is drawn unless the Image style is set together with a real image type.
				return ((CursorType & GraphCursorStyles.Image) == 0) || (ImageType == GraphCursorImageType.None);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoDrawVerticalLine
		{
			get
			{
				return this.IsXCursor && DoDrawLine;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoDrawHorizontalLine
		{
			get
			{
				return this.IsYCursor && DoDrawLine;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoDrawBothLines
		{
			get
			{
				return this.IsXAndYCursor && DoDrawLine;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoHideLinesIfInactive
		{
			get
			{
				return ((CursorType & GraphCursorStyles.HideLineIfInactive) == GraphCursorStyles.HideLineIfInactive);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool DoTrackCurve
		{
			get
			{
				return ((CursorType & GraphCursorStyles.TrackCurve) == GraphCursorStyles.TrackCurve);
			}
		}
		#endregion

		[System.ComponentModel.Browsable(false)]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override bool AllowUndoMove
		{
			get
			{
				return false;
			}
		}
		#endregion

		//#################################################################
		// IGraphObjectEnabled Interface
		#region IGraphObjectEnabled
		//#################################################################
		public override string ObjectName
		{
			get
			{
				// With no name given, the name is built from the cursor's place in the parent's
				// list, counting from 1. Without a parent, it is empty.
				if (this._name == null)
				{
					if (Parent != null)
					{
						var index = Parent.Cursors.Indexof(this);
						return string.Format(Properties.Resources.CursorObjectName, index + 1);
					}

					return string.Empty;
				}
				else
				{
					return this._name;
				}
			}
		}
		#endregion

		//#################################################################
		// IAttachedCurve Interface
		// This interface is used to 'select' the attached curve that is
		//  selected if this object is selected. Cursors do not provide
		//  this function - they confer the 'select' down to their
		//  attached curve (if applicable)
		#region IAttachedCurve
		//#################################################################
		[System.ComponentModel.Browsable(false)]
		public IGraphCurve Curve => null;

		//#################################################################
		// IIndirectCurveSelection Interface
		//#################################################################
		[System.ComponentModel.Browsable(false)]
		public IResultsZone Zone => this._results?.Zone;

		[System.ComponentModel.Browsable(false)]
		internal bool IgnoreCursorMoved { get; set; }

		/// <summary>
		/// If snapping y to curve for this cursor, this the index of the point on the curve where this cursor's x fits. This
		/// is set by SnapToY
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int PointIndexBefore { get; private set; }

		[System.ComponentModel.Browsable(false)]
		public int PointIndexAfter { get; private set; }

		/// <summary>
		/// If true the cursor will not limit movement to mouse. Cursors need to move off the in order to snap to the
		/// curve even if mouse is off screen.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override bool LimitMoveToMouseWithin => false;

		[System.ComponentModel.Browsable(false)]
		public bool UseCachedXRange
		{
			get
			{
				return this._useCachedXRange;
			}
			set
			{
				// The flag is cleared before GetXRange runs so that it computes a fresh range
				// instead of returning the old cache.
				if (value)
				{
					this._useCachedXRange = false;
					this._cachedXRange = GetXRange();
				}

				// If setting back to false, the range will be recalculated when it is next accessed
				this._useCachedXRange = value;
			}
		}
		#endregion

		//#################################################################
		// Methods
		#region Methods
		//#################################################################

		#region GetRequiredSize()
		//=================================================================
		// Get the size of bounding rectangle for this object, which
		// is solely determined by its style
		public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
		{
			return SizeF.Empty;  // display will determine size appropriately
		}
		#endregion

		//=================================================================
		// Set the X position, moving Y in line with graph rectangle. The display
		// is asked to repaint if the position was actually altered.
		public void SetCursorXPosition(double x, XCursorSetStyles setStyles, double yHint, bool forceVisible)
		{
			// Without a parent graph there are no axes to map against, so the call does nothing at
			// all, not even storing x.
			if (Parent != null)
			{
				double oldPosX = CursorXPosition;
				double oldPosY = CursorYPosition;

				double newPosX = x;
				// A NaN hint means keep the current y. Any other value replaces y before snapping
				// or scrolling.
				double newPosY = double.IsNaN(yHint) ? oldPosY : yHint;

				if ((setStyles & XCursorSetStyles.LimitToGraphRectangle) != 0)
				{
					double xPos = XAxis.DisplayValueToDisplayPosition((float)newPosX);

					var graphRect = Parent.GraphRectangle;
					if (xPos < graphRect.Left)
					{
						newPosX = XAxis.DisplayPositionToDisplayValue(graphRect.Left, AxisValueType.ActualValue);
					}
					else if (xPos > graphRect.Right)
					{
						newPosX = XAxis.DisplayPositionToDisplayValue(graphRect.Right, AxisValueType.ActualValue);
					}
				}

				DoubleRange xRange;
				// The curve limit is applied after the graph rectangle limit, so a curve that
				// starts inside the visible area wins over the rectangle edge. The range computed
				// here is handed to SnapToY so it is not worked out a second time.
				newPosX = LimitXToCurve(newPosX, (setStyles & XCursorSetStyles.LimitToCurve) != 0, out xRange);
				bool xChanged = Math.Abs(oldPosX - newPosX) > 1e-35;
				bool didScroll;
				// Snapping runs when SnapToY is requested, or when SnapToYifXChanged is requested
				// and x really moved, and in either case only if a results matrix is attached with
				// a snap style. Otherwise the axes are only scrolled.
				if ((((setStyles & XCursorSetStyles.SnapToY) != 0)
					 || (((setStyles & XCursorSetStyles.SnapToYifXChanged) != 0)
						 && xChanged))
					&& this.AnySnapYToCurve)
				{
					// SnapToY scrolls as well, so the two branches never both scroll. If no y is
					// found on the curve, newPosY keeps the hint or the old y.
					didScroll = SnapToY(newPosX, newPosY, xRange, forceVisible, out newPosY);
				}
				else
				{
					didScroll = ScrollIfRequired(newPosX, newPosY, XAxis, YAxis, forceVisible);
				}

				bool yChanged = Math.Abs(oldPosY - newPosY) > 1e-35;

				// Update position if required and redraw display if position changed
				if (xChanged || yChanged)
				{
					this.OnBeforePositionChanged();
				}

				// The fields are written even when nothing changed, so values that differ by less
				// than the 1e-35 tolerance still end up stored.
				_cursorXPosition = newPosX;
				_cursorYPosition = newPosY;

				if (xChanged || yChanged)
				{
					// After a scroll, the cached display positions and the curve bitmap no longer
					// match the new axis offsets, so both are cleared and redrawn before listeners
					// are told.
					if (didScroll)
					{
						// If we have scrolled we need to refresh the graph
						this.DisplayObject.ClearCachedPositions();
						Parent.RedrawCurveDisplay();
						Parent.UpdateZoomFormIfVisible();
					}

					OnAfterPositionChanged(oldPosX, oldPosY);
				}
			}
		}

		//=================================================================
		// Control redrawing, before the cursor moves
		public void OnBeforePositionChanged()
		{
			// During a drag, the cheaper move redraw is asked for instead of building the bitmap
			// again.
			DisplayObject.Redraw(ForceUpdate.No, IsMoving ? RequireRegenerateBitmap.Move : RequireRegenerateBitmap.Yes);
		}

		//=================================================================
		// Control redrawing, after the cursor moves
		public void OnAfterPositionChanged(double oldX, double oldY)
		{
			DisplayObject.Redraw(ForceUpdate.No, IsMoving ? RequireRegenerateBitmap.Move : RequireRegenerateBitmap.Yes);
			// Together with the redraw, this raises CursorMoved, which itself does nothing when
			// the position has not changed.
			OnCursorMoved(oldX, true, oldY, true);
		}

		//=================================================================
		// Control redrawing, when the cursor changes its style
		public void OnBeforeStyleChanged()
		{
			DisplayObject.Redraw(ForceUpdate.No, RequireRegenerateBitmap.Yes);
		}

		//=================================================================
		// Control redrawing, after the cursor changes its style
		public void OnAfterStyleChanged()
		{
			DisplayObject.Redraw(ForceUpdate.No, RequireRegenerateBitmap.Yes);
		}

		//=================================================================
		// If we are auto connecting results, eg for CompareCursor.
		public void ConnectResultsMatrix(ResultsMatrix resultsToConnect)
		{
			// A null argument detaches the curve, which turns off every curve-based style.
			this._results = (resultsToConnect != null) ? Parent.Curves.Find(resultsToConnect) : null;

			var gcd = DisplayObject as GraphCursorDisplay;
			if (gcd != null)
			{
				gcd.OnConnectResultsMatrix();
			}
		}

		//=================================================================
		// On cursor moving
		public void OnCursorMoving(double oldX, bool doMoveX, double oldY, bool doMoveY)
		{
			// IgnoreCursorMoved silences both moving and moved notifications. The start and end
			// events still fire.
			if (!IgnoreCursorMoved)
			{
				this.CursorMoving?.Invoke(
					this,
					new GraphCursorMovedEventArgs(oldX, oldY, this.CursorXPosition, this.CursorYPosition)
					{
						IgnoreX = !doMoveX,
						IgnoreY = !doMoveY
					});
			}
		}

		//=================================================================
		// Called when we start moving a cursor
		public void OnStartCursorMoving(double oldX, bool doMoveX, double oldY, bool doMoveY)
		{
			this.StartCursorMoving?.Invoke(
				this,
				new GraphCursorMovedEventArgs(oldX, oldY, this.CursorXPosition, this.CursorYPosition)
				{
					IgnoreX = !doMoveX,
					IgnoreY = !doMoveY
				});
		}

		//=================================================================
		// Called when we end moving a cursor
		public void OnEndCursorMoving()
		{
			this.EndCursorMoving?.Invoke(
				this,
				EventArgs.Empty);
		}

		//=================================================================
		// On cursor moved
		public void OnCursorMoved(double oldX, bool doMoveX, double oldY, bool doMoveY)
		{
			if (!IgnoreCursorMoved)
			{
				// The event fires only if x or y really differs from the old value.
				if (!oldX.EqualishTo(CursorXPosition) || !oldY.EqualishTo(CursorYPosition))
				{
					this.CursorMoved?.Invoke(
						this,
						new GraphCursorMovedEventArgs(oldX, oldY, this.CursorXPosition, this.CursorYPosition)
						{
							IgnoreX = !doMoveX,
							IgnoreY = !doMoveY
						});
				}
			}
		}

		//=================================================================
		// Get the renderingPosition and all the points we consume
		// in the supplied rectangle. Assumption is to consume the given rectangle
		public override RectangleF Position(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient, IGraphObjectsEnabled whatToDraw, bool ignoreWidthAndHeight = false)
		{
			CheckParameter.ForNull(graphics, null);
			CheckParameter.ForNull(mainGraphDisplay, null);

			if (!mainGraphDisplay.AlreadyDisposed)
			{
				// Get whole area covered by the cursor
				DisplayObject.Location = mainGraphDisplay.GraphRectangle;
				// The cursor always covers the whole graph rectangle, and bounds is passed back
				// unchanged.
				Location = mainGraphDisplay.MainGraph.ClientToLogical(DisplayObject.Location);

				// Limit rectangle to client if reqd
				if (limitToClient != LimitWithinFlags.None)
				{
					LimitObjectToClient(mainGraphDisplay, limitToClient);
				}

				return bounds;
			}

			return RectangleF.Empty;
		}

		//=================================================================
		// Find the y coordinate of the curve that corresponds to this cursor's x, or return y
		public bool SnapToY(double x, double y, DoubleRange rangeX, bool forceVisible, out double newYValue)
		{
			AxisDefinition xAxis = XAxis;
			AxisDefinition yAxis = YAxis;
			bool didScroll = false;

			// An invalid range from the caller is worked out again here. If it is still invalid, y
			// stays as given and no scroll happens.
			if (!rangeX.Valid)
			{
				rangeX = GetXRange();
			}

			newYValue = y; // default to the current y value.

			// The indices are reset on every call, so a failed snap never leaves indices from an
			// earlier position.
			PointIndexBefore = -1;
			PointIndexAfter = -1;

			if (rangeX.Valid)
			{
				// If we are beyond either end of the x range, don't snap. Otherwise, get the y value corresponding to this x
				if (DoubleRange.ValueGreaterThanOrEqual(x, rangeX.Min) && DoubleRange.ValueLessThanOrEqual(x, rangeX.Max))
				{
					GraphResultsMatrix results = ResultsMatrix as GraphResultsMatrix;
					if (results != null)
					{
						GraphResultsMatrix.NearestPoint nearestPoints;

						newYValue = (ResultsMatrix as GraphResultsMatrix).GetInterpolatedValue(
							x,
							y,
							new CurveAxis(xAxis, xAxis.GetDisplayedVariableWithOverride(0), this.ResultsMatrix),
							xAxis.AbsoluteScale,
							new CurveAxis(yAxis, YVariable, this.ResultsMatrix),
							xAxis.Preferences,
							YAxisIndex,
							out nearestPoints);

						// NaN from the interpolation means no usable point at this x. Then y falls
						// back to the given value and the point indices stay at -1.
						if (!double.IsNaN(newYValue))
						{
							didScroll = ScrollIfRequired(x, newYValue, xAxis, yAxis, forceVisible);
							PointIndexBefore = nearestPoints.PreviousPointIndex;
							PointIndexAfter = nearestPoints.NextPointIndex;
						}
						else
						{
							newYValue = y;
						}
					}
				}
				else
				{
					// Out of range of curve - only need to scroll axis
					didScroll = ScrollIfRequired(x, newYValue, xAxis, yAxis, forceVisible);
				}
			}

			return didScroll;
		}

		//=================================================================
		// Get the range of the underlying curve in terms of the x variables
		public DoubleRange GetXRange()
		{
			// While the cache is on, the stored range is returned even if the curve or axes have
			// changed since.
			if (_useCachedXRange)
			{
				return _cachedXRange;
			}
			else
			{
				DoubleRange returnRange = DoubleRange.Undefined;

				GraphResultsMatrix results = this.ResultsMatrix as GraphResultsMatrix;

				if (results != null)
				{
					var xAxis = this.XAxis;

					CheckParameter.ForNull(xAxis, null);
					CheckParameter.ForMinimum(xAxis.DisplayedVariables.Count, 1, null);
					CheckParameter.ForNull(this.YAxis, null);

					int resultsVariableIndex;

					if (results.ContainsVariable(xAxis.GetDisplayedVariableWithOverride(0).Id, out resultsVariableIndex))
					{
						// Cursors with both axes, or cursors limited to the curve, use the visible
						// x range. Other cursors use the extended x range of the x/y variable
						// pair, and only if the results hold the y variable. Otherwise the range
						// stays Undefined.
						if (this.IsXAndYCursor || this.DoLimitXToCurve)
						{
							returnRange =
								results.GetVisibleXRange(
									resultsVariableIndex,
									new CurveAxis(xAxis, xAxis.GetDisplayedVariableWithOverride(0), results),
									new CurveAxis(this.YAxis, this._yVariable, results),
									xAxis.Preferences);
						}
						else
						{
							int yResultsVariableIndex;

							if (results.ContainsVariable(this.YVariable.Id, out yResultsVariableIndex))
							{
								returnRange =
									results.GetExtendedRangeXAxis(
										new AxisAndVariable
										{
											ResultsVariableIndex = resultsVariableIndex,
											Axis = xAxis,
											AxisScaleType = xAxis.ScaleType,
											Variable = xAxis.GetDisplayedVariableWithOverride(0)
										},
										new AxisAndVariable
										{
											ResultsVariableIndex = yResultsVariableIndex,
											Axis = this.YAxis,
											AxisScaleType = this.YAxis.ScaleType,
											Variable = this.YVariable
										},
										xAxis.Parent.DelayedUpdateEnabled);
							}
						}
					}
				}

				// The result is stored even when the cache is off. This keeps _cachedXRange
				// current for the next time UseCachedXRange is turned on.
				this._cachedXRange = returnRange;

				return returnRange;
			}
		}

		/// <summary>
		/// Given an X value determine if we need to snap to the curve's X range
		/// </summary>
		public double LimitXToCurve(double xValue, bool limitX, out DoubleRange range)
		{
			double ret = xValue;

			range = DoubleRange.Undefined;

			// Clamping happens only when the caller asks for it, the style has LimitXToCurve and a
			// results matrix is attached. If the range is invalid, x is returned unchanged.
			if (limitX && this.DoLimitXToCurve && this.Parent != null)
			{
				range = this.GetXRange();
				if (range.Valid)
				{
					if (ret < range.Min)
					{
						ret = range.Min;
					}
					else if (ret > range.Max)
					{
						ret = range.Max;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// In event of an axis scroll adjust the cursor location.
		/// </summary>
		public void OffsetDisplay(IAxis axis, double offset)
		{
			CheckParameter.ForNull(axis, null);

			if (axis.Horizontal)
			{
				// If we are a Y cursor we don't care about x (but do for 2d style)
				if ((this.XAxisIndex == axis.Index) && (this.IsXCursor || this.IsXAndYCursor))
				{
					var location = this.DisplayObject.Location;
					location.Offset((float)offset, 0.0f);
					this.DisplayObject.Location = location;
				}
			}
			else
			{
				// If we are a snapping cursor we don't care about y
				if ((this.YAxisIndex == axis.Index) && (this.IsYCursor || (this.IsXAndYCursor && !this.AnySnapYToCurve)))
				{
					var location = this.DisplayObject.Location;
					location.Offset(0.0f, (float)offset);
					this.DisplayObject.Location = location;
				}
			}
		}

		internal void OnScaleCalculated(AxisDefinition axis)
		{
			var gcd = this.DisplayObject as GraphCursorDisplay;
			if (gcd != null)
			{
				gcd.OnScaleCalculated(axis);
			}
		}

		/// <summary>
		/// Given an x and y, scroll the axes if required to keep the cursor visible, but only when forceVisible is true.
		/// </summary>
		private bool ScrollIfRequired(double x, double y, AxisDefinition xAxis, AxisDefinition yAxis, bool forceVisible)
		{
			// Without forceVisible, nothing scrolls and false is returned.
			if (forceVisible)
			{
				double xPosition = xAxis.DisplayValueToDisplayPosition((float)x);
				double yPosition = yAxis.DisplayValueToDisplayPosition((float)y);
				// Positions are worked out in float, so very large or very precise double values
				// lose precision here.
				return GraphCurveDisplay.ScrollIfRequired(xAxis, x, xPosition, yAxis, y, yPosition, this.Parent);
			}

			return false;
		}
		#endregion
	}
}
