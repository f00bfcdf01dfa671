using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>Highlight rectangle graph, allowing areas of a graph to be defined relative
	/// to the graphs axis to be highlighted.
	/// </summary>
	internal class HighlightRectangle : GraphBaseObject, IHighlightRectangle
    {
		#region CONSTRUCTION

        /// <summary>Construct a highlight rectangle given the parent graph.
        /// </summary>
        /// <param name="parent">Graph that h/l rectangle is to be encapsulated by.
        /// </param>
        public HighlightRectangle(MainGraph parent) :
            base(parent, GraphObjectActions.SingleSelectMoveAndSize, true)
        {
            HasProperties = false;
        }

        /// <summary>Construct a highlight rectangle given the parent graph and the highlight
        /// rectangle's location on the graph.
        /// </summary>
        /// <param name="parent">Graph that highlight rectangle is to be encapsulated by.
        /// </param>
        /// <param name="position">Highlight rectangle's initial position on the graph.
        /// </param>
        public HighlightRectangle(MainGraph parent, RectangleF position) :
            this(parent)
        {
            Location = position;
        }
        #endregion

		#region IHighlightRectangle interface

		// IGraphObject
        public override GraphObjectType ObjectType
        { get { return GraphObjectType.HighlightRectangle; } }

        public override DrawingPart ObjectDrawingPart
        { get{ return DrawingPart.HighlightRectangle; } }

        [Browsable(false)]
        public override bool IsForegroundObject
        { get { return true; } }

        // IHighlightRectangle
        public Color Color
        { get { return _color.Color; } }

        public Color BorderColor
        { get { return _borderColor.Color; } }
		#endregion

		#region PUBLIC PROPERTIES

		/// <summary>
		/// Highlight rectangle's X axis.
		/// </summary>
		public IAxis XAxis
        {
            get { return _xAxis; }
            internal set { _xAxis = value; }
        }

        /// <summary>
        /// Highlight rectangle's X minimum value.
        /// </summary>
        /// <param name="valueType">What type of value to calculate.</param>
        /// <returns>X minimum value as double.</returns>
        public double GetXMin(AxisValueType valueType)
		{
			// Once the axis scale exists, the value comes from the on-screen location, so a drag
			// is reflected before the stored value is updated.
			if(_xAxis is AxisDefinition axis && axis.ScaleCalculated)
			{
				// On an inverted axis the larger display position holds the smaller value, so
				// Right gives the minimum.
				return axis.InvertedScale
					? axis.DisplayPositionToDisplayValue(DisplayObject.Location.Right, valueType)
					: axis.DisplayPositionToDisplayValue(DisplayObject.Location.Left, valueType);
			}
			return _xMin;
		}

        internal void SetXMin(double value)
        {
            _xMin = value;
        }

		/// <summary>
		/// Highlight rectangle's X maximum value.
		/// </summary>
		/// <param name="valueType">What type of value to calculate.</param>
		/// <returns>X maximum value as double.</returns>
		public double GetXMax(AxisValueType valueType)
		{
			if(_xAxis is AxisDefinition axis && axis.ScaleCalculated)
			{
				return axis.InvertedScale
					? axis.DisplayPositionToDisplayValue(DisplayObject.Location.Left, valueType)
					: axis.DisplayPositionToDisplayValue(DisplayObject.Location.Right, valueType);
			}
			return _xMax;
		}

		internal void SetXMax(double value)
        {
            _xMax = value;
        }


        /// <summary>
        /// Highlight rectangle's Y axis.
        /// </summary>
        public IAxis YAxis
        {
            get { return _yAxis; }
            internal set { _yAxis = value; }
        }

        /// <summary>
        /// Highlight rectangle's Y minimum value.
        /// </summary>
        /// <param name="valueType">What type of value to calculate</param>
        /// <returns>Y minimum value as double.</returns>
        public double GetYMin(AxisValueType valueType)
        {
			if(_yAxis is AxisDefinition axis && _yAxis.ScaleCalculated)
            {
				// Screen Y grows downwards, so on a normal axis the minimum value sits at the
				// Bottom edge.
				return axis.InvertedScale
					? axis.DisplayPositionToDisplayValue(DisplayObject.Location.Top, valueType)
					: axis.DisplayPositionToDisplayValue(DisplayObject.Location.Bottom, valueType);
            }
			return _yMin;
		}

        internal void SetYMin(double value)
        {
            _yMin = value;
        }


        /// <summary>
        /// Highlight rectangle's Y maximum value.
        /// </summary>
        /// <param name="valueType">What type of value to calculate.</param>
        /// <returns>Y maximum value as double.</returns>
        public double GetYMax(AxisValueType valueType)
		{
			if(_yAxis is AxisDefinition axis && axis.ScaleCalculated)
			{
				return axis.InvertedScale
					? axis.DisplayPositionToDisplayValue(DisplayObject.Location.Bottom, valueType)
					: axis.DisplayPositionToDisplayValue(DisplayObject.Location.Top, valueType);
			}
			return _yMax;
		}

		internal void SetYMax(double value)
		{ _yMax = value; }
		#endregion

		#region OVERRIDES

		/// <summary>
		/// Size follows the axis values, so it is empty until both axis scales are calculated.
		/// </summary>
		public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
			// Graph object menu and design view.

			return this.CalculatePosition(graphics).Size;
        }

		// Calculate the highlight rectangle's physical position, based on the values defined by it's axis.
		public RectangleF CalculatePosition(Graphics graphics)
		{
			// Calculate highlight rectangle's position in display space coordinates from X/Y axis min and max values
			if (_xAxis is AxisDefinition xAxis &&
				_yAxis is AxisDefinition yAxis &&
				xAxis.ScaleCalculated &&
				yAxis.ScaleCalculated)
			{
				var xMinDisplayPosition = xAxis.DisplayValueToDisplayPosition(_xMin);
				var xMaxDisplayPosition = xAxis.DisplayValueToDisplayPosition(_xMax);
				var yMinDisplayPosition = yAxis.DisplayValueToDisplayPosition(_yMin);
				var yMaxDisplayPosition = yAxis.DisplayValueToDisplayPosition(_yMax);

				// Min and Abs normalise the result, so an inverted axis or swapped values still
				// give a positive width and height.
				return new RectangleF(
					(float)Math.Min(xMinDisplayPosition, xMaxDisplayPosition),
					(float)Math.Min(yMinDisplayPosition, yMaxDisplayPosition),
					(float)Math.Abs(xMaxDisplayPosition - xMinDisplayPosition),
					(float)Math.Abs(yMaxDisplayPosition - yMinDisplayPosition));
			}
			else	// This shouldn't happen (the axis should already be set-up) but if it does it should be captured in a later debug build
			{
				Trace.WriteLine("Highlightrectangle CalculatePosition - scale not set up");
			}

			return RectangleF.Empty;
		}

		// Set the highlight rectangle's X/Y min and max values from its physical location on a graph.
		public void SetPosition(float xMinPosition, float xMaxPosition, float yMinPosition, float yMaxPosition)
		{
			// Calculate highlight rectangle's X/Y min and max values from position
			if (_xAxis is AxisDefinition xAxis &&
			_yAxis is AxisDefinition yAxis &&
			xAxis.ScaleCalculated &&
			yAxis.ScaleCalculated)
			{
				_xMin = xAxis.DisplayPositionToDisplayValue(xMinPosition, AxisValueType.ActualValue);
				_xMax = xAxis.DisplayPositionToDisplayValue(xMaxPosition, AxisValueType.ActualValue);
				_yMin = yAxis.DisplayPositionToDisplayValue(yMinPosition, AxisValueType.ActualValue);
				_yMax = yAxis.DisplayPositionToDisplayValue(yMaxPosition, AxisValueType.ActualValue);

				// Only Y is swapped; the X values keep the order of the positions passed in.
				if (_yMin > _yMax)
				{
					// Swap min/max if location moved below
					var yMin = _yMin;
					_yMin = _yMax;
					_yMax = yMin;
				}
			}
		}

		/// <summary>Positions the graph in the client area.
		/// </summary>
		/// <param name="graphics">Display graphics object.
		/// </param>
		/// <param name="bounds">Graph client bounding rectangle.
		/// </param>
		/// <param name="mainGraphDisplay">The layout and data settings of the graph.
		/// </param>
		/// <param name="limitToClient">Whether to limit the object's position to the client area.
		/// </param>
		/// <param name="whatToDraw">What should be drawn in the graph, used to determine graph object's size.</param>
		/// <param name="ignoreWidthAndHeight">True to indicate that the width and height of the second axis should be ignored (to avoid an infinite loop).
		/// </param>
		/// <returns>
		/// New bounding rectangle size adjustment.
		/// </returns>
		public override RectangleF Position(Graphics graphics, RectangleF bounds,
            MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient, IGraphObjectsEnabled whatToDraw, bool ignoreWidthAndHeight = false)
        {
            CheckParameter.ForNull(mainGraphDisplay, null);

			// A disposed display leaves the bounds unchanged and skips positioning.
			if(mainGraphDisplay.AlreadyDisposed)
				return bounds;

			var position = CalculatePosition(graphics);

            // Display location and logical location are both derived from the same computed
            // rectangle so they stay consistent.
            DisplayObject.Location = position;
            Location = mainGraphDisplay.MainGraph.ClientToLogical(position);

            if ((limitToClient != LimitWithinFlags.NotWithin))
            {
                LimitObjectToClient(mainGraphDisplay, limitToClient);
            }

            return bounds;
        }
		#endregion

		#region DATA

		private TAColor _color       = new TAColor(Color.FromArgb(50, Color.Blue));
		private TAColor _borderColor = new TAColor(Color.Blue);
		private IAxis _xAxis;
		private double _xMin = 0;
		private double _xMax = 0;
		private IAxis _yAxis;
		private double _yMin = 0;
		private double _yMax = 0;
		#endregion
	}
}
