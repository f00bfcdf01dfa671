/*
 * Manages one user-drawn shape on the graph, such as a line, arrow, rectangle, ellipse or image,
 * and keeps its place in two forms: display pixels in StartPosition and EndPosition, and base
 * values on one X and one Y axis in the four _start/_end fields. When the axis form is active,
 * Position maps the stored axis values to pixels on every layout, and OnLocationChanged and
 * OffsetDisplayObject convert pixel moves back, so the shape follows the data through axis
 * changes. Each property setter wraps its change between StartChangeSettings and
 * CompleteChangeSettings, which record undo, redraw and raise the settings event in that order.
 * Ribbon commands are checked, enabled, previewed and executed through IsCommandSupported,
 * TweakMenuItem, IsCommandPreviewable, HandleCommand and ColorPicked. FastRead and FastWrite store
 * the object inside a versioned header, and version 1 data, which has no axis values, is switched
 * to the axis form on the first layout after loading.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using GraphControls = CalroVex.CommonComponents.Graph.Controls;

namespace CalroVex.CommonComponents.Graph
    {
    /// <summary>
    /// Represents a drawing object on the develop graph.
    /// </summary>
    [TypeConverter(typeof(GraphPropertiesTypeConverter))]
    [DefaultProperty("LineColor")]
    internal class DrawingObject : GraphBaseObject, IVersionable, IDrawingObject
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingObject"/> class.
        /// </summary>
        public DrawingObject()
            : base(GraphObjectActions.AllNoDockingNotInline)
            {
            // No axis binding is made here: _axisPositionSet stays false, so Position uses the
            // base layout until axis values are derived or read.
            LimitWithinPlotArea = LimitWithinFlags.AllInside;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingObject"/> class.
        /// </summary>
        public DrawingObject(MainGraph parent, DrawingObjectType drawingType, int xAxisIndex, int yAxisIndex)
            : base(parent, GraphObjectActions.AllNoDockingNotInline)
            {
            // Assigned through the property rather than the field so that HasProperties is
            // recomputed together with the type.
            DrawingType = drawingType;
            Visible = true;
            LimitWithinPlotArea = LimitWithinFlags.AllInside;
            XAxisIndex = xAxisIndex;
            YAxisIndex = yAxisIndex;
            // From here on, OnLocationChanged keeps the four axis values in step with
            // StartPosition and EndPosition, and Position maps them back to pixels on every
            // layout.
            _axisPositionSet = true;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingObject"/> class.
        /// </summary>
        public DrawingObject(MainGraph parent)
            : base(parent, GraphObjectActions.AllNoDockingNotInline)
            {
            // Like the parameterless constructor, this leaves the object unbound to axes.
            LimitWithinPlotArea = LimitWithinFlags.AllInside;
            }

        /// <summary>
        /// Copies properties from the values of the specified source object to this object.
        /// The source object should be of the same type.
        /// </summary>
        protected override void Set(GraphBaseObject source)
            {
            // A source that is not a DrawingObject is ignored completely, including the base
            // properties, because base.Set is only reached inside the type check.
            DrawingObject drawing = source as DrawingObject;
            if (drawing != null)
                {
                base.Set(source);
                // Goes through the DrawingType setter so HasProperties follows the copied type.
                DrawingType = drawing._drawingType;
                _lineColor = drawing._lineColor;
                _fillColor = drawing._fillColor;
                _transparency = drawing._transparency;
                _lineSettings = drawing._lineSettings;
                XAxisIndex = drawing.XAxisIndex;
                YAxisIndex = drawing.YAxisIndex;
                _startValueX = drawing._startValueX;
                _endValueX = drawing._endValueX;
                _startValueY = drawing._startValueY;
                _endValueY = drawing._endValueY;
                // Both positioning flags are copied so the copy lays itself out in the same mode
                // (axis-bound, free, or awaiting its one-time conversion) as the source.
                _axisPositionSet = drawing._axisPositionSet;
                _firstSinceLoad = drawing._firstSinceLoad;
                }
            }

        #region Properties

        /// <summary>
        /// Read directly by IsLine, CanFillObject and Position; change it only through DrawingType
        /// so HasProperties stays consistent.
        /// </summary>
        private DrawingObjectType _drawingType;

        /// <summary>
        /// Gets or sets the type of the drawing.
        /// </summary>
        [Browsable(false)]
        public DrawingObjectType DrawingType
            {
            get { return _drawingType; }
            protected set
                {
                _drawingType = value;
                // Lines and arrows get HasProperties false; every other type gets true.
                HasProperties = !IsLine;
                }
            }

        /// <summary>
        /// Gets or sets the line color to be used for the drawing object.
        /// </summary>
        [LocalizedCategory("Drawing_Category")]
        [PropertyOrder(0)]
        [DynamicAttributesProvider("DefaultObjectAttributesProvider")]
        public TAColorProperty DrawingObjectLineColor
            {
            // A new wrapper is built on each read, so changing the returned object does not alter
            // the drawing; the value must be assigned back through the setter.
            get { return new TAColorProperty(_lineColor.Color); }
            set
                {
                // ColorChanged also compares against the value held by a pending preview, so
                // committing a previewed colour still counts as a change and records undo.
                if (ColorChanged(_lineColor.Color, value.Color, "DrawingObjectLineColor"))
                    {
                    // The old colour is captured before the overwrite so the undo command can
                    // restore it; the command is null when no undo is being recorded.
                    GraphCommand command = StartChangeSettings("DrawingObjectLineColor", _lineColor.Color);
                    _lineColor = new TAColor(value.Color);
                    CompleteChangeSettings(command);
                    }
                }
            }

        /// <summary>
        /// Default outline colour for a new drawing, until CopyDefaults or Set replaces it.
        /// </summary>
        TAColor _lineColor = new TAColor(Color.Blue);

        /// <summary>
        /// Gets or sets the fill color to be used for the drawing object.
        /// </summary>
        [LocalizedCategory("Drawing_Category")]
        [PropertyOrder(3)]
        [DynamicAttributesProvider("DefaultObjectAttributesProvider")]
        public TAColorProperty DrawingObjectFillColor
            {
            get { return new TAColorProperty(_fillColor.Color); }
            set
                {
                if (ColorChanged(_fillColor.Color, value.Color, "DrawingObjectFillColor"))
                    {
                    GraphCommand command = StartChangeSettings("DrawingObjectFillColor", _fillColor.Color);
                    _fillColor = new TAColor(value.Color);
                    CompleteChangeSettings(command);
                    }
                }
            }

        /// <summary>
        /// Default fill colour; it only shows once transparency is above 0.
        /// </summary>
        TAColor _fillColor = new TAColor(Color.White);

        /// <summary>
        /// Gets or sets a combination of line style and with to be used for the drawing object.
        /// </summary>
        [Browsable(false)]
        public LineSettings LineSettings
            {
            get { return _lineSettings; }
            set
                {
                // Compares the whole LineSettings value, style and width together, under a single
                // undo key.
                if (LineStyleChanged(_lineSettings, value, "DrawingObject_LineStyle"))
                    {
                    GraphCommand command = StartChangeSettings("DrawingObject_LineStyle", _lineSettings);
                    _lineSettings = value;
                    CompleteChangeSettings(command);
                    }
                }
            }

        /// <summary>
        /// Gets or sets the line style to be used for the drawing object.
        /// </summary>
        [LocalizedCategory("Drawing_Category")]
        [PropertyOrder(1)]
        [Editor(typeof(LineStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(GraphLineStyle.Solid)]
        [DynamicAttributesProvider("DefaultObjectAttributesProvider")]
        public GraphLineStyle DrawingObjectLineStyle
            {
            // Style and width share the one _lineSettings field, so this property and
            // DrawingObjectLineWidth are views on the same stored value.
            get { return _lineSettings.LineStyle; }
            set
                {
                // The enum is cast to int so the shared ValueChanged helper, and its int cast of
                // the preview comparison value, can serve both style and width.
                if (ValueChanged((int)_lineSettings.LineStyle, (int)value, "DrawingObjectLineStyle"))
                    {
                    GraphCommand command = StartChangeSettings("DrawingObjectLineStyle", (int)_lineSettings.LineStyle);
                    // Only the style part of _lineSettings is replaced; the width is left
                    // untouched.
                    _lineSettings.LineStyle = value;
                    CompleteChangeSettings(command);
                    }
                }
            }

        /// <summary>
        /// Gets or sets the line width to be used for the drawing object.
        /// </summary>
        [LocalizedCategory("Drawing_Category")]
        [PropertyOrder(2)]
        [Editor(typeof(LineWidthEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(1)]
        [DynamicAttributesProvider("DefaultObjectAttributesProvider")]
        public int DrawingObjectLineWidth
            {
            get { return _lineSettings.Width; }
            set
                {
                // Width changes pass through the same preview-aware comparison as style changes,
                // under their own property name.
                if (ValueChanged(_lineSettings.Width, value, "DrawingObjectLineWidth"))
                    {
                    GraphCommand command = StartChangeSettings("DrawingObjectLineWidth", _lineSettings.Width);
                    _lineSettings.Width = value;
                    CompleteChangeSettings(command);
                    }
                }
            }

        /// <summary>
        /// Starting line settings for every new drawing object.
        /// </summary>
        LineSettings _lineSettings = LineSettings.ThinSolid;

        /// <summary>
        /// Gets or sets the percentage transparency.
        /// </summary>
        [LocalizedCategory("Drawing_Category")]
        [PropertyOrder(4)]
        [DefaultValue(0)]
        [DynamicAttributesProvider("FilledObjectAttributesProvider")]
        public int DrawingObjectTransparency
            {
            get { return _transparency; }
            set
                {
                // Out-of-range values throw before any undo command is started, so a rejected
                // value leaves no trace in the undo history.
                if (!TAColor.IsValidTransparency(value))
                    throw new PropertyValueOutOfRangeException("value", value, Resources.Transparency_OutOfRange, Resources.Drawing_Title);

                // Unlike the colour and line setters, this uses a plain inequality with no preview
                // comparison.
                if (_transparency != value)
                    {
                    GraphCommand command = StartChangeSettings("DrawingObjectTransparency", _transparency);
                    _transparency = value;
                    CompleteChangeSettings(command);
                    }
                }
            }

        /// <summary>
        /// A value of 0 is what the fill commands treat as "no fill": Fill None sets it to 0, and
        /// SetAndDisplayFillColor raises it to 100 when a colour is chosen.
        /// </summary>
        private int _transparency;

        /// <summary>
        /// Gets a value indicating whether this instance is a line.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a line; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        public bool IsLine
            {
            // IsLine and CanFillObject are exact complements: lines and arrows are the only
            // unfillable types.
            get { return _drawingType == DrawingObjectType.Line || _drawingType == DrawingObjectType.Arrow; }
            }

        /// <summary>
        /// Gets a value indicating whether this instance can be filled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can be filled; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        public bool CanFillObject
            {
            // Used to enable or disable every fill command in TweakMenuItem and to decide when the
            // transparency property is browsable.
            get { return _drawingType != DrawingObjectType.Line && _drawingType != DrawingObjectType.Arrow; }
            }

        /// <summary>
        /// Gets the type of the graph object.
        /// </summary>
        [Browsable(false)]
        public override GraphObjectType ObjectType
            {
            get { return GraphObjectType.Drawing; }
            }

        /// <summary>
        /// Gets the drawing part in which the object should be drawn.
        /// </summary>
        [Browsable(false)]
        public override DrawingPart ObjectDrawingPart
            {
            get { return DrawingPart.DrawingObjects; }
            }

        [Browsable(false)]
		public override string MenuName
            {
            // Key of the ribbon tab shown for this object.
            get { return "GraphTabDrawing"; }
            }

        public override string ObjectName
            {
            // The parent derives the name, for example from the object's index; an orphan object
            // has an empty name.
            get { return Parent != null ? Parent.GetObjectName(this) : string.Empty; }
            }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is being created, in which case drawing colors are not automatically updated.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is being created; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        public bool BeingCreated
            { get; set; }

        /// <summary>
        /// Gets the index of the X axis this object belongs to.
        /// </summary>
        [Browsable(false)]
        public int XAxisIndex
            {
            // Set only by the axis constructor, Set and FastReadContent; it selects which parent
            // axis converts this object's X positions.
            get; private set;
            }

        /// <summary>
        /// Gets the index of the Y axis this object belongs to.
        /// </summary>
        [Browsable(false)]
        public int YAxisIndex
            {
            // Set in the same places as XAxisIndex and used the same way for the vertical
            // direction.
            get; private set;
            }

        #endregion // Properties

        #region Public Methods

        /// <summary>
        /// Gets the required size of the display object. If the display object does not provide one, an empty size is returned.
        /// </summary>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
            {
            // Only a DrawingObjectDisplay can report a size; any other display object, or none,
            // yields SizeF.Empty.
            DrawingObjectDisplay displayObject = DisplayObject as DrawingObjectDisplay;
            return displayObject != null ? displayObject.GetRequiredSize(graphics, whatToDraw) : SizeF.Empty;
            }

        /// <summary>
        /// Sets up the DisplayObject's location.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">Bounding rectangle of the graph.</param>
        /// <param name="mainGraphDisplay">The main graph display.</param>
        /// <param name="limitToClient">if set to <c>true</c> [limit to client].</param>
        /// <param name="ignoreWidthAndHeight"><c>true</c> if the width and height properties should be ignored (and hence preserved).</param>
        /// <param name="whatToDraw">In case the graph object relies on flags or the like to know if it can position itself, the whatToDraw object is passed as well.</param>
        /// <returns>Remaining graph area, which is passed to the next position function.</returns>
        public override RectangleF Position(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient, IGraphObjectsEnabled whatToDraw, bool ignoreWidthAndHeight = false)
            {
            // Two modes: axis-bound objects recompute their pixel box from stored axis values,
            // while the others are laid out by the base class or relative to the graph.
            RectangleF remainingClientArea;

            // In axis-bound mode the pixel position is derived fresh on each layout, so zooming or
            // scrolling an axis moves the shape with the data.
            if (_axisPositionSet && Parent != null)
                {
                AxisDefinition xAxis = Parent.GetXAxis(XAxisIndex);
                AxisDefinition yAxis = Parent.GetYAxis(YAxisIndex);

                float startX = (float)xAxis.BaseValueToDisplayPosition(_startValueX, 0);
                float endX = (float)xAxis.BaseValueToDisplayPosition(_endValueX, 0);
                float startY = (float)yAxis.BaseValueToDisplayPosition(_startValueY, 0);
                float endY = (float)yAxis.BaseValueToDisplayPosition(_endValueY, 0);

                // Filled shapes are normalised first, so StartPosition is always the top-left
                // corner and EndPosition the bottom-right one.
                if (_drawingType != DrawingObjectType.Line && _drawingType != DrawingObjectType.Arrow)
                    {
                    // To put the start coordinates as the top left corner,
                    // we must make sure that start and end values are in the right order; otherwise
                    // the drawing functions get seriously confused.
                    Order(ref startX, ref endX);
                    Order(ref startY, ref endY);
                    }

                // For lines and arrows, StartPosition and EndPosition keep their original order
                // here, so the drawn direction is preserved.
                StartPosition = new PointF(startX, startY);
                EndPosition = new PointF(endX, endY);

                if (_drawingType == DrawingObjectType.Line || _drawingType == DrawingObjectType.Arrow)
                    {
                    // Ordered only afterwards, for the bounding box. Example: a line from (100,50)
                    // to (40,80) keeps those end points, but the box becomes x 40..100 and y
                    // 50..80, that is (40,50,60,30).
                    Order(ref startX, ref endX);
                    Order(ref startY, ref endY);
                    }

                // The corner is truncated to int while the extent is rounded up; a start of 10.7
                // with an extent of 5.2 gives x 10 and width 6.
                DisplayObject.Location = new Rectangle((int)startX, (int)startY, (int)Math.Ceiling(Math.Abs(endX - startX)), (int)Math.Ceiling(Math.Abs(endY - startY)));
                // The logical location is kept in step with the client-space box just computed.
                Location = mainGraphDisplay.MainGraph.ClientToLogical(DisplayObject.Location);
                // Axis-bound drawings take no layout space, so the bounds pass unchanged to the
                // next positioning step.
                remainingClientArea = bounds;
                }
            else
                {
                // Without a relative position, or without a parent, the generic base layout is
                // used.
                if (!RelativePositionSet || Parent == null)
                    {
                    remainingClientArea = base.Position(graphics, bounds, mainGraphDisplay, limitToClient, whatToDraw, ignoreWidthAndHeight);
                    }
                else
                    {
                    remainingClientArea = PositionRelativeToGraph(graphics, bounds, mainGraphDisplay, limitToClient);
                    }
                
                // Since 7.4, we need to also store the axis relative position such that in version 7.6 and up, the axis position
                // will be computed, allowing us to preserve this position upon axis changes (TA1011415).
                if (_firstSinceLoad && Parent != null)
                    {
                    // Runs once after loading version 1 data: the axis values are derived from the
                    // pixel box just laid out, and the object then switches to axis-bound mode so
                    // later layouts take the first branch.
                    AxisDefinition xAxis = Parent.GetXAxis(XAxisIndex);
                    AxisDefinition yAxis = Parent.GetYAxis(YAxisIndex);

                    // The points are taken from the display box corners, top-left and
                    // bottom-right, whatever the original direction of a line.
                    StartPosition = DisplayObject.Location.Location;
                    EndPosition = new PointF(StartPosition.X + DisplayObject.Location.Width, StartPosition.Y + DisplayObject.Location.Height); 
                    _startValueX = xAxis.DisplayPositionToBaseValue(StartPosition.X, 0);
                    _endValueX = xAxis.DisplayPositionToBaseValue(EndPosition.X, 0);
                    _startValueY = yAxis.DisplayPositionToBaseValue(StartPosition.Y, 0);
                    _endValueY = yAxis.DisplayPositionToBaseValue(EndPosition.Y, 0);

                    _axisPositionSet = true;
                    }
                // Cleared on every pass through this branch, so the conversion is tried only on
                // the first layout after loading, even if Parent was null at that time.
                _firstSinceLoad = false;
                }

            return remainingClientArea;
            }

        /// <summary>
        /// Sets this object's properties from those of the source object.
        /// </summary>
        /// <param name="source">The source object whose properties will be copied.</param>
        public void SetFromSource(GraphBaseObject source)
            {
            // Public entry to the protected Set, with the same rule that a non-DrawingObject
            // source is ignored.
            Set(source);
            }

        /// <summary>
        /// Returns the result of <see cref="System.Object.ToString"/>.
        /// </summary>
        public override string ToString()
            {
            // Default objects, which serve as templates, have no text.
            if (DefaultObject)
                return string.Empty;

            // The array is indexed by the enum's integer value, so its order must follow the
            // declaration order of DrawingObjectType.
            string objectType = _drawingTypeStrings[(int)_drawingType];
            switch (_drawingType)
                {
                case DrawingObjectType.Line:
                case DrawingObjectType.Arrow:
                    return objectType + " from " + StartPosition + ", to " + EndPosition + "}";

                // Filled shapes are described by their type name only; their pixel box is not
                // included.
                case DrawingObjectType.Rectangle:
                case DrawingObjectType.RoundedRectangle:
                case DrawingObjectType.Ellipse:
                case DrawingObjectType.Image:
                    return objectType;

                default:
                    return objectType;
                }
            }

        /// <summary>
        /// Repositions the object in axis coordinates.
        /// </summary>
        /// <param name="axis">The axis the object belongs to; if its horizontality does not match the XAxisIndex or YAxisIndex of this object, nothing is done.</param>
        /// <param name="offset">The offset on the axis, used to compute the new position.</param>
        public void OffsetDisplayObject(IAxis axis, double offset)
            {
            CheckParameter.ForNull(axis);

            // Free-positioned objects are not moved by axis offsets.
            if (!_axisPositionSet)
                return;

            // A horizontal axis can only shift X, and only when it is this object's X axis; any
            // other axis leaves the object unchanged.
            if (axis.Horizontal)
                {
                if (XAxisIndex == axis.Index)
                    {
                    // The pixel offset is applied first, then the axis values are recomputed from
                    // the new pixels so the next Position call reproduces the shift. Example: X
                    // 100 with offset 20 becomes 120, then is converted back to an axis value.
                    StartPosition = new PointF((float)(StartPosition.X + offset), StartPosition.Y);
                    EndPosition = new PointF((float)(EndPosition.X + offset), EndPosition.Y);
                    AxisDefinition xAxis = Parent.GetXAxis(XAxisIndex);
                    _startValueX = xAxis.DisplayPositionToBaseValue(StartPosition.X, 0);
                    _endValueX = xAxis.DisplayPositionToBaseValue(EndPosition.X, 0);
                    // RectangleF is a struct, so the copy is offset and then assigned back;
                    // changing the copy alone would have no effect.
                    RectangleF displayLocation = DisplayObject.Location;
                    displayLocation.Offset((float)offset, 0);
                    DisplayObject.Location = displayLocation;
                    }
                }
            else
                {
                // Vertical counterpart: only the Y coordinates and Y axis values move, and only
                // for this object's Y axis.
                if (YAxisIndex == axis.Index)
                    {
                    StartPosition = new PointF(StartPosition.X, (float)(StartPosition.Y + offset));
                    EndPosition = new PointF(EndPosition.X, (float)(EndPosition.Y + offset));
                    AxisDefinition yAxis = Parent.GetYAxis(YAxisIndex);
                    _startValueY = yAxis.DisplayPositionToBaseValue(StartPosition.Y, 0);
                    _endValueY = yAxis.DisplayPositionToBaseValue(EndPosition.Y, 0);
                    RectangleF displayLocation = DisplayObject.Location;
                    displayLocation.Offset(0, (float)offset);
                    DisplayObject.Location = displayLocation;
                    }
                }
            }

        #endregion // Public Methods

        /// <summary>
        /// Gets the object type id.
        /// </summary>
        public short ObjectTypeId
            {
            // Passed with Version to both serialization helpers to identify this type in the
            // stream.
            get { return 8734; }
            }

        /// <summary>
        /// Fields must be read in exactly the order FastWriteContent writes them. Each step after a
        /// failure is skipped, so a short read returns false with the object partly updated.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
            {
            // Read before any success check and assigned through the setter, so HasProperties
            // follows the stored type.
            DrawingType = (DrawingObjectType)reader.ReadInt32();
            // One TaPointF is reused to read both the start and the end point.
            TaPointF taPoint = new TaPointF();
            bool result = taPoint.FastRead(reader, log, o);
            StartPosition = taPoint.PointF;
            if (result)
                {
                result = taPoint.FastRead(reader, log, o);
                EndPosition = taPoint.PointF;
                }
            if (result)
                result = _lineColor.FastRead(reader, log, o);
            if (result)
                result = _fillColor.FastRead(reader, log, o);
            if (result)
                {
                // Transparency is a bare int written between the fill colour and the line
                // settings.
                _transparency = reader.ReadInt32();
                result = _lineSettings.FastRead(reader, log, o);
                }
            // Base-class content comes after this class's visual fields, matching the write order.
            if (result)
                result = base.FastRead(reader, log, o);
            if (result)
                {
                // Version 2 adds the axis indices and the four axis values, read as startX,
                // startY, endX, endY.
                if (thisVersion > 1)
                    {
                    XAxisIndex = reader.ReadInt32();
                    YAxisIndex = reader.ReadInt32();
                    _startValueX = reader.ReadDouble();
                    _startValueY = reader.ReadDouble();
                    _endValueX = reader.ReadDouble();
                    _endValueY = reader.ReadDouble();
                    // Only startX is tested: a NaN there means the object was saved without axis
                    // binding.
                    _axisPositionSet = !double.IsNaN(_startValueX);
                    }
                else
                    {
                    // TA1011415: In order to preserve previous behavior, we need to keep track that we should not
                    // consider that we have an axis relative position.
                    _axisPositionSet = false;
                    // This flag makes Position derive the axis values once from the first layout.
                    _firstSinceLoad = true;
                    }
                }

            // False if any part, own or base, failed to read.
            return result;
            }

        /// <summary>
        /// Always writes the latest layout, including the axis part; unbound objects write NaN axis
        /// values, which the reader turns back into _axisPositionSet false.
        /// </summary>
        private void FastWriteContent(BinaryWriter writer, object o)
            {
            writer.Write((int)_drawingType);
            TaPointF taPoint = new TaPointF(StartPosition);
            taPoint.FastWrite(writer, o);
            taPoint = new TaPointF(EndPosition);
            taPoint.FastWrite(writer, o);
            _lineColor.FastWrite(writer, o);
            _fillColor.FastWrite(writer, o);
            writer.Write(_transparency);
            _lineSettings.FastWrite(writer, o);
            base.FastWrite(writer, o);
            // Axis indices and values are written even for unbound objects, so the reader can rely
            // on the version 2 layout.
            writer.Write(XAxisIndex);
            writer.Write(YAxisIndex);
            writer.Write(_startValueX);
            writer.Write(_startValueY);
            writer.Write(_endValueX);
            writer.Write(_endValueY);
            }

        #region IVersionable Members

        [Browsable(false)]
        public byte Version
            {
            // Version reports SerializationVersion and is handed to the helpers as the current
            // format number.
            get { return SerializationVersion; }
            }

        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
            {
            // PreRead yields the stored version and expected length; the content is read only when
            // the header is accepted, and PostRead follows the content read even when that read
            // failed.
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int expectedLength;
            bool ok = helper.PreRead(out thisVersion, out expectedLength);

            if (ok)
                {
                ok = FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
                }

            return ok;
            }

        public override void FastWrite(BinaryWriter writer, object o)
            {
            // PreWrite and PostWrite must bracket the content exactly, as FastRead expects a
            // header around it.
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();
            FastWriteContent(writer, o);
            helper.PostWrite();
            }

        #endregion

        #region Settings routines

        /// <summary>
        /// For the cases that only show a dialog if the object is the default, eg. because it was just copied to the defaults,
        /// we do not want the object's own properties to show up as they will not be applied to the object (TACA 239,239).
        /// </summary>
        public void FilledObjectAttributesProvider(PropertyDescriptionAttributes attributes)
            {
            // Shapes can always fill in the DefaultObject; therefore: display the transparency setting in the Properties window
            // also if the object cannot be filled actually.
            attributes.IsBrowsable = CanFillObject || DefaultObject;
            }

        /// <summary>
        /// For the cases that only show a dialog if the object is the default, eg. because it was just copied to the defaults,
        /// we do not want the object's own properties to show up as they will not be applied to the object (TACA 239,239).
        /// </summary>
        public void DefaultObjectAttributesProvider(PropertyDescriptionAttributes attributes)
            {
            // Non-default objects hide these properties; the method is referred to by name in the
            // DynamicAttributesProvider attributes above, so a rename must be matched there.
            attributes.IsBrowsable = DefaultObject;
            }

        /// <summary>
        /// Returns null when there is no parent or the parent is not recording undo; every caller
        /// passes the result on to CompleteChangeSettings.
        /// </summary>
        GraphCommand StartChangeSettings([Localizable(false)] string propertyName, object comparisonValue)
            {
            GraphCommand command = null;
            if (Parent != null)
                if (Parent.AddCommandToUndo)
                    {
                    // The undo text is looked up by the property name, so each setter's name
                    // string doubles as its undo label key.
                    command = new GraphCommandAutoStore(this, GraphAction.DrawingSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName));
                    // The pre-change value is kept on the command; ColorChanged, LineStyleChanged
                    // and ValueChanged later read it from a preview command as the value to
                    // compare against.
                    command.ComparisonValue = comparisonValue;
                    }
            return command;
            }

        /// <summary>
        /// While BeingCreated is true, changes are stored silently: no redraw, no memento and no
        /// event.
        /// </summary>
        void CompleteChangeSettings(GraphCommand command)
            {
            if (!BeingCreated)
                {
                // Redraw happens first, then the new state is stored in the command, then
                // listeners are told with the same command attached.
                Redraw(ForceUpdate.No);
                if (command != null)
                    command.StoreMementoNew(this);
                OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.No, command));
                }
            }

        /// <summary>
        /// Maps the type to an undo label key; any type without a case yields string.Empty.
        /// </summary>
        public override string GetAddUndoName()
            {
            string undoString = string.Empty;
            switch (DrawingType)
                {
                case DrawingObjectType.Line:
                    undoString = "AddLine";
                    break;

                case DrawingObjectType.Arrow:
                    undoString = "AddArrow";
                    break;

                case DrawingObjectType.Rectangle:
                    undoString = "AddRectangle";
                    break;

                case DrawingObjectType.Ellipse:
                    undoString = "AddEllipse";
                    break;

                case DrawingObjectType.Image:
                    undoString = "AddImage";
                    break;
                }
            return undoString;
            }

        /// <summary>
        /// The index is zero-based and shown one-based: index 0 is formatted with 1. Lines and
        /// arrows share one name resource, and a type without a case formats an empty string.
        /// </summary>
        public string GetObjectName(int index)
            {
            string name = string.Empty;
            switch (DrawingType)
                {
                case DrawingObjectType.Line:
                    name = Resources.LineObject_Name;
                    break;

                case DrawingObjectType.Arrow:
                    name = Resources.LineObject_Name;
                    break;

                case DrawingObjectType.Rectangle:
                    name = Resources.RectangleObject_Name;
                    break;

                case DrawingObjectType.Ellipse:
                    name = Resources.EllipseObject_Name;
                    break;

                case DrawingObjectType.Image:
                    name = Resources.ImageObject_Name;
                    break;
                }
            return string.Format(CultureInfo.CurrentCulture, name, index + 1);
            }

        /// <summary>
        /// Colours and transparency go through their setters, each with its own undo and redraw,
        /// while line style and width are written straight into _lineSettings without either.
        /// </summary>
        public override void CopyDefaults(GraphBaseObject defaultObject)
            {
            DrawingObject drawingDefault = defaultObject as DrawingObject;
            if (drawingDefault != null)
                {
                DrawingObjectLineColor = drawingDefault.DrawingObjectLineColor;
                DrawingObjectFillColor = drawingDefault.DrawingObjectFillColor;
                DrawingObjectTransparency = drawingDefault.DrawingObjectTransparency;
                _lineSettings.LineStyle = drawingDefault.DrawingObjectLineStyle;
                _lineSettings.Width = drawingDefault.DrawingObjectLineWidth;
                base.CopyDefaults(drawingDefault);
                }
            }

        /// <summary>
        /// Updates ribbon state for this object's shape commands; without a parent, or for any
        /// other command, the base class decides.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
            {
            bool handled = false;

            if (Parent != null)
                {
                switch (mi.MenuCmd)
                    {
                    case "GraphShapeFill":
                        // The fill button bar shows Transparent when transparency is 0, matching
                        // the "no fill" meaning of that value.
                        SetBitmapShapeFillColor(mi, DrawingObjectTransparency == 0 ? Color.Transparent : DrawingObjectFillColor.Color);
                        handled = true;
                        break;

                    case "GraphShapeFillAutomatic":
                        // Fill items are disabled for lines and arrows, which CanFillObject
                        // excludes.
                        mi.Enabled = CanFillObject;
                        handled = true;
                        break;

                    case "GraphShapeFillNone":
                        mi.Enabled = CanFillObject;
                        // "No fill" is shown checked exactly when transparency is 0.
                        mi.Checked = DrawingObjectTransparency == 0;
                        handled = true;
                        break;

                    case "GraphShapeFillThemeColors":
                        // The colour handler fills the theme palette; the item is then enabled
                        // only for fillable shapes.
                        Parent.ColorHandler.TweakThemeColors(mi);
                        mi.Enabled = CanFillObject;
                        handled = true;
                        break;

                    case "GraphShapeFillStandardColors":
                        Parent.ColorHandler.TweakStandardColors(mi, true, true);
                        mi.Enabled = CanFillObject;
                        handled = true;
                        break;

                    case "GraphShapeFillRecentColors":
                        Parent.ColorHandler.TweakRecentColors(mi);
                        mi.Enabled = CanFillObject;
                        handled = true;
                        break;

                    case "GraphShapeFillMoreColors":
                        mi.Enabled = CanFillObject;
                        handled = true;
                        break;

                    case "GraphShapeFillGradients":
                        mi.Enabled = CanFillObject;
                        handled = true;
                        break;

                    case "GraphShapeOutline":
                        // The outline button bar always shows the current line colour.
                        SetBitmapShapeOutlineColor(mi, DrawingObjectLineColor.Color);
                        handled = true;
                        break;

                    case "GraphShapeOutlineAutomatic":
                        mi.Enabled = true;
                        handled = true;
                        break;

                    case "GraphShapeOutlineNone":
                        // Removing the outline is offered only for types other than lines and
                        // arrows.
                        mi.Enabled = DrawingType != DrawingObjectType.Line && DrawingType != DrawingObjectType.Arrow;
                        handled = true;
                        break;

                    case "GraphShapeOutlineThemeColors":
                        Parent.ColorHandler.TweakThemeColors(mi);
                        mi.Enabled = true;
                        handled = true;
                        break;

                    case "GraphShapeOutlineStandardColors":
                        Parent.ColorHandler.TweakStandardColors(mi, true, false);
                        mi.Enabled = true;
                        handled = true;
                        break;

                    case "GraphShapeOutlineRecentColors":
                        Parent.ColorHandler.TweakRecentColors(mi);
                        mi.Enabled = true;
                        handled = true;
                        break;

                    case "GraphShapeOutlineMoreColors":
                        mi.Enabled = true;
                        handled = true;
                        break;

                    case "GraphShapeOutlineLineStyles":
                        // The style gallery is filled on first display; the item is always
                        // enabled.
                        TweakShapeOutlineLineStyles(mi);
                        mi.Enabled = true;
                        handled = true;
                        break;

                    case "GraphShapeOutlineLineStyleItem":
                        mi.Enabled = true;
                        handled = true;
                        break;

                    case "GraphShapeOutlineLineWidths":
                        // The width gallery is filled on first display in the same way.
                        TweakShapeOutlineLineWidths(mi);
                        mi.Enabled = true;
                        handled = true;
                        break;

                    case "GraphShapeOutlineLineWidthItem":
                        mi.Enabled = true;
                        handled = true;
                        break;

                    case "GraphCopyShapeToDefaults":
                        mi.Enabled = true;
                        handled = true;
                        break;
                    }
                }

            // Anything this class did not handle falls through to the base class, including every
            // command when Parent is null.
            if (!handled)
                handled = base.TweakMenuItem(mi, selection);

            return handled;
            }

        private void TweakShapeOutlineLineStyles(MenuItemWrapper mi)
            {
            // Does nothing unless the item holds a gallery, and builds the buttons only while the
            // gallery is empty, so repeated calls add nothing.
            Divelements.SandRibbon.Gallery gallery = mi.ContainedClass as Divelements.SandRibbon.Gallery;
            if (gallery != null)
                {
                if (gallery.Items.Count == 0)
                    {
                    // Five fixed styles are offered, in this order.
                    var LineStyles = new[] { GraphLineStyle.Solid, GraphLineStyle.Dash, GraphLineStyle.Dot, GraphLineStyle.DashDot, GraphLineStyle.DashDotDot };
                    foreach (var lineStyle in LineStyles)
                        {
                        GraphControls.LineStyleGalleryButton button = new GraphControls.LineStyleGalleryButton(lineStyle, 0);
                        // Each button is tagged with the item command name that HandleCommand
                        // routes to SetLineStyle.
                        button.Tag = "GraphShapeOutlineLineStyleItem";
                        // Buttons span the viewport width less a vertical scrollbar, with a
                        // minimum height of 16.
                        button.MinimumSize = new Size(gallery.ViewportSize.Width - SystemInformation.VerticalScrollBarWidth, 16);
                        button.Padding = new Divelements.SandRibbon.WidgetEdges(2, 2, 2, 2);
                        gallery.Items.Add(button);
                        }
                    }
                }
            }

        void TweakShapeOutlineLineWidths(MenuItemWrapper mi)
            {
            // Same single-build rule as the style gallery.
            Divelements.SandRibbon.Gallery gallery = mi.ContainedClass as Divelements.SandRibbon.Gallery;
            if (gallery != null)
                {
                if (gallery.Items.Count == 0)
                    {
                    // Widths 1 through 15 inclusive, giving 15 buttons.
                    const int MaximumWeight = 15;
                    for (int dot = 1; dot <= MaximumWeight; dot++)
                        {
                        GraphControls.LineWidthGalleryButton button = new GraphControls.LineWidthGalleryButton(dot);
                        // Tagged with the width item command that HandleCommand routes to
                        // SetLineWidth.
                        button.Tag = "GraphShapeOutlineLineWidthItem";
                        button.MinimumSize = new Size(gallery.ViewportSize.Width - SystemInformation.VerticalScrollBarWidth, 16);
                        button.Padding = new Divelements.SandRibbon.WidgetEdges(2, 2, 2, 2);
                        gallery.Items.Add(button);
                        }
                    }
                }
            }

        public override bool IsCommandSupported(string command, IGraphSelectionCollection selection)
            {
            bool supported;

            // The listed shape commands are always supported for a drawing; everything else is
            // left to the base class.
            switch (command)
                {
                case "GraphShapeFill":
                case "GraphShapeOutline":
                case "GraphShapeFillAutomatic":
                case "GraphShapeFillNone":
                case "GraphShapeFillThemeColors":
                case "GraphShapeFillStandardColors":
                case "GraphShapeFillRecentColors":
                case "GraphShapeFillMoreColors":
                case "GraphShapeFillGradients":
                case "GraphShapeOutlineAutomatic":
                case "GraphShapeOutlineNone":
                case "GraphShapeOutlineThemeColors":
                case "GraphShapeOutlineStandardColors":
                case "GraphShapeOutlineRecentColors":
                case "GraphShapeOutlineMoreColors":
                case "GraphShapeOutlineLineStyles":
                case "GraphShapeOutlineLineStyleItem":
                case "GraphShapeOutlineLineWidths":
                case "GraphShapeOutlineLineWidthItem":
                    supported = true;
                    break;

                default:
                    supported = base.IsCommandSupported(command, selection);
                    break;
                }

            return supported;
            }

        public override bool IsCommandPreviewable(string command, IGraphSelectionCollection selection)
            {
            // Only the listed commands report true; dialog commands, the gradient command and the
            // gallery openers are not previewable, and unlisted commands do not consult the base
            // class.
            bool previewable = false;
            switch (command)
                {
                case "GraphShapeFillAutomatic":
                case "GraphShapeFillNone":
                case "GraphShapeFillThemeColors":
                case "GraphShapeFillStandardColors":
                case "GraphShapeFillRecentColors":
                case "GraphShapeOutlineAutomatic":
                case "GraphShapeOutlineNone":
                case "GraphShapeOutlineThemeColors":
                case "GraphShapeOutlineStandardColors":
                case "GraphShapeOutlineRecentColors":
                case "GraphShapeOutlineLineStyleItem":
                case "GraphShapeOutlineLineWidthItem":
                    previewable = true;
                    break;
                }
            return previewable;
            }

        public override bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
            {
            // Executes shape commands while a parent exists; unhandled ones go to the base class
            // afterwards.
            bool handled = false;
            if (Parent != null)
                {
                switch (mi.MenuCmd)
                    {
                    case "GraphShapeFillAutomatic":
                        // Automatic fill means white, applied through SetAndDisplayFillColor so a
                        // hidden fill also becomes visible.
                        SetAndDisplayFillColor(Color.White);
                        handled = true;
                        break;

                    case "GraphShapeFillNone":
                        // Removing the fill only zeroes transparency; the fill colour is kept for
                        // later.
                        DrawingObjectTransparency = 0;
                        handled = true;
                        break;

                    case "GraphShapeFillMoreColors":
                        Color color;
                        // The colour dialog needs a parent control; the command counts as handled
                        // even when the dialog is cancelled or cannot be shown.
                        if (Parent.ParentControl != null)
                            {
                            if (Parent.ColorHandler.ShowColorSelectorForm(Parent.ParentControl, out color))
                                SetAndDisplayFillColor(color);
                            }
                        handled = true;
                        break;

                    case "GraphShapeFillGradients":
                        // Reported as handled without any change to the object.
                        handled = true;
                        break;

                    case "GraphShapeOutlineAutomatic":
                        // Automatic outline means black, set through the property so undo is
                        // recorded.
                        DrawingObjectLineColor = new TAColorProperty(Color.Black);
                        handled = true;
                        break;

                    case "GraphShapeOutlineNone":
                        // The whole LineSettings value is replaced, so width and style both change
                        // with one undo entry.
                        LineSettings = LineSettings.NoLine;
                        handled = true;
                        break;

                    case "GraphShapeOutlineMoreColors":
                        Color colorSelected;
                        if (Parent.ParentControl != null)
                            {
                            // The chosen colour is applied only when the dialog reports a
                            // selection.
                            if (Parent.ColorHandler.ShowColorSelectorForm(Parent.ParentControl, out colorSelected))
                                DrawingObjectLineColor = new TAColorProperty(colorSelected);
                            }
                        handled = true;
                        break;

                    case "GraphShapeOutlineLineStyleItem":
                        // The clicked gallery button carries the style; see SetLineStyle.
                        SetLineStyle(mi);
                        handled = true;
                        break;

                    case "GraphShapeOutlineLineWidthItem":
                        SetLineWidth(mi);
                        handled = true;
                        break;

                    case "GraphCopyShapeToDefaults":
                        // Hands this object to the parent as the template for new shapes.
                        CopyShapeToDefaults();
                        handled = true;
                        break;
                    }
                }
            if (!handled)
                handled = base.HandleCommand(mi, selection);
            return handled;
            }

        void SetLineStyle(MenuItemWrapper mi)
            {
            // A menu item that is not a style button is ignored.
            var button = mi.ContainedClass as GraphControls.LineStyleGalleryButton;
            if (button != null)
                DrawingObjectLineStyle = button.LineStyle;
            }

        void SetLineWidth(MenuItemWrapper mi)
            {
            // A menu item that is not a width button is ignored.
            var button = mi.ContainedClass as GraphControls.LineWidthGalleryButton;
            if (button != null)
                DrawingObjectLineWidth = button.LineWidth;
            }

        public override bool ColorPicked(MenuItemWrapper mi, Color color, IGraphSelectionCollection selection)
            {
            // Starts as true so the six listed palette commands report handled; any other command
            // takes the base result.
            bool handled = true;
            switch (mi.MenuCmd)
                {
                case "GraphShapeFillThemeColors":
                case "GraphShapeFillStandardColors":
                case "GraphShapeFillRecentColors":
                    // Palette picks for fill go through SetAndDisplayFillColor, so picking a
                    // colour also turns the fill on.
                    SetAndDisplayFillColor(color);
                    break;

                case "GraphShapeOutlineThemeColors":
                case "GraphShapeOutlineStandardColors":
                case "GraphShapeOutlineRecentColors":
                    DrawingObjectLineColor = new TAColorProperty(color);
                    break;

                default:
                    handled = base.ColorPicked(mi, color, selection);
                    break;
                }
            return handled;
            }

        void SetAndDisplayFillColor(Color color)
            {
            // Same preview-aware test and undo recording as the fill colour setter, with the extra
            // transparency step below.
            if (ColorChanged(_fillColor.Color, color, "DrawingObjectFillColor"))
                {
                GraphCommand command = StartChangeSettings("DrawingObjectFillColor", _fillColor.Color);
                _fillColor = new TAColor(color);
                // Transparency is raised inside the same undo command. Example: a shape with
                // transparency 0 and a picked red ends with red fill at 100; a shape already at 40
                // keeps 40.
                if (_transparency == 0)
                    _transparency = 100;
                CompleteChangeSettings(command);
                }
            }

        void CopyShapeToDefaults()
            {
            // Without a parent the command is a no-op.
            if (Parent != null)
                Parent.SetDefaultShape(this);
            }

        bool ColorChanged(Color currentValue, Color newValue, [Localizable(false)] string propertyName)
            {
            // During a live preview the property already holds the previewed value, so the preview
            // command's stored original is compared as well.
            Color comparisonValue = currentValue;
            var preview = GetPreviewIfMatches(GraphAction.DrawingSettingsChanged, propertyName);
            if (preview != null)
                comparisonValue = (Color)preview.Command.ComparisonValue;
            // True if the new value differs from either. Example: original blue, previewing red,
            // committing red: red equals current but differs from blue, so it is still treated as
            // a change.
            return newValue != currentValue || newValue != comparisonValue;
            }

        bool LineStyleChanged(LineSettings currentValue, LineSettings newValue, [Localizable(false)] string propertyName)
            {
            LineSettings comparisonValue = currentValue;
            var preview = GetPreviewIfMatches(GraphAction.DrawingSettingsChanged, propertyName);
            if (preview != null)
                comparisonValue = (LineSettings)preview.Command.ComparisonValue;
            // Same rule as ColorChanged, applied to whole LineSettings values.
            return newValue != currentValue || newValue != comparisonValue;
            }

        bool ValueChanged(int currentValue, int newValue, [Localizable(false)] string propertyName)
            {
            int comparisonValue = currentValue;
            var preview = GetPreviewIfMatches(GraphAction.DrawingSettingsChanged, propertyName);
            if (preview != null)
                comparisonValue = (int)preview.Command.ComparisonValue;
            // Same rule for int-valued settings; the preview's comparison value must be an int.
            return newValue != currentValue || newValue != comparisonValue;
            }

        /// <summary>
        /// After a move or resize, axis-bound objects refresh their axis values from the new pixel
        /// points so the next layout keeps the new place.
        /// </summary>
        protected override void OnLocationChanged()
            {
            base.OnLocationChanged();
            if (_axisPositionSet && Parent != null)
                {
                AxisDefinition xAxis = Parent.GetXAxis(XAxisIndex);
                AxisDefinition yAxis = Parent.GetYAxis(YAxisIndex);
                _startValueX = xAxis.DisplayPositionToBaseValue(StartPosition.X, 0);
                _endValueX = xAxis.DisplayPositionToBaseValue(EndPosition.X, 0);
                _startValueY = yAxis.DisplayPositionToBaseValue(StartPosition.Y, 0);
                _endValueY = yAxis.DisplayPositionToBaseValue(EndPosition.Y, 0);
                }
            }

        /// <summary>
        /// Display names indexed by DrawingObjectType's integer value in ToString; seven entries.
        /// </summary>
        [Localizable(false)]
        readonly string[] _drawingTypeStrings = {"Line", "Rectangle", "RoundedRectangle",
                                                 "Ellipse", "Image", "Annotation", "Arrow"};
        /// <summary>
        /// True when the object is placed by axis values; set by the axis constructor, by reading
        /// version 2 data with a real startX, or by the one-time conversion in Position.
        /// </summary>
        private bool _axisPositionSet;
        /// <summary>
        /// Set only when version 1 data is read; Position clears it after its first pass.
        /// </summary>
        private bool _firstSinceLoad;
        /// <summary>
        /// NaN marks "no axis position"; FastReadContent tests startX for NaN to restore
        /// _axisPositionSet.
        /// </summary>
        private double _startValueX = double.NaN;
        private double _startValueY = double.NaN;
        private double _endValueX = double.NaN;
        private double _endValueY = double.NaN;

        /// <summary>
        /// Orders the two values, in order to get the start less than the stop.
        /// </summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        void Order(ref float value1, ref float value2)
            {
            // Swaps only when the first is larger; equal values stay put. Example: 80 and 40
            // become 40 and 80.
            if(value1 > value2)
                {
                float temp = value2;
                value2 = value1;
                value1 = temp;
                }
            }

        /// <summary>
        /// Updates the position and font of this object from the source object, if the position parameters are not equal.
        /// The updated position will then be applied to the display object.
        /// </summary>
        /// <param name="sourceObject">The source object.</param>
        /// <param name="initialUpdate">Indicates whether this is the first time the function is called or subsequent times while the graph is being resized.</param>
        /// <returns><c>true</c> if the location was updated; otherwise, <c>false</c>, indicating that the location wasn't different.</returns>
        public override bool UpdatePositionAndFont(IGraphBaseObject sourceObject, bool initialUpdate)
            {
            // Starts from the base result and also reports a change when any pixel point or axis
            // value differs; the values are then copied whether or not they differed.
            bool locationChanged = base.UpdatePositionAndFont(sourceObject, initialUpdate);
            DrawingObject source = sourceObject as DrawingObject;
            if (source != null)
                {
                if (StartPosition != source.StartPosition || EndPosition != source.EndPosition ||
                    _startValueX != source._startValueX || _startValueY != source._startValueY || _endValueX != source._endValueX || _endValueY != source._endValueY)
                    locationChanged = true;
                StartPosition = source.StartPosition;
                EndPosition = source.EndPosition;
                _startValueX = source._startValueX;
                _startValueY = source._startValueY;
                _endValueX = source._endValueX;
                _endValueY = source._endValueY;
                }
            return locationChanged;
            }

        /// <summary>
        /// Written as the current version; FastReadContent reads the axis part only when the stored
        /// version is above 1.
        /// </summary>
        private const int SerializationVersion = 2;

        #endregion Settings routines

        public static void SetBitmapShapeFillColor(MenuItemWrapper mi, Color color)
            {
            // One bitmap is shared by all drawing objects, built lazily from the first menu item's
            // image with a 3-pixel colour bar.
            if (RibbonBitmaps.BitmapShapeFillColor == null)
                RibbonBitmaps.BitmapShapeFillColor = new ColorButtonBitmap(mi.Image as Bitmap, false) { BarHeight = 3 };
            // The item image is replaced only when SetCurrentColor reports true.
            if (RibbonBitmaps.BitmapShapeFillColor.SetCurrentColor(color))
                mi.Image = RibbonBitmaps.BitmapShapeFillColor.Bitmap;
            }

        public static void SetBitmapShapeOutlineColor(MenuItemWrapper mi, Color color)
            {
            // Outline counterpart, also shared and built lazily, but without the BarHeight setting
            // used for fill.
            if (RibbonBitmaps.BitmapShapeOutlineColor == null)
                RibbonBitmaps.BitmapShapeOutlineColor = new ColorButtonBitmap(mi.Image as Bitmap, false);
            // As for fill, the image is swapped only when SetCurrentColor reports true.
            if (RibbonBitmaps.BitmapShapeOutlineColor.SetCurrentColor(color))
                mi.Image = RibbonBitmaps.BitmapShapeOutlineColor.Bitmap;
            }
        }
    }
