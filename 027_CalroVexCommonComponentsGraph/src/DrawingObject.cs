/*
 * Models one shape on a graph (a line, arrow, rectangle, rounded rectangle, ellipse, image or
 * annotation) with its colors, fill transparency and line settings, and can anchor its two corner
 * points to axis values so the shape follows the axes. Position converts stored axis values into
 * display pixels on each layout, and OnLocationChanged and OffsetDisplayObject convert pixel moves
 * back into axis values. The property setters share one sequence: a preview-aware change test,
 * StartChangeSettings to open an undo command, the field update, then CompleteChangeSettings to
 * redraw and raise SettingsChanged. Ribbon commands reach those setters through TweakMenuItem,
 * HandleCommand and ColorPicked, and Read and Write persist the object in a versioned binary
 * format.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Drawing.Design;
using System.Windows.Forms;

using Divelements.SandRibbon;
using Immutable2;

using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Controls;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// This class defines a graph object that represents a drawing object on the graph.
    /// </summary>
    [TypeConverter(typeof(GraphPropertiesTypeConverter))]
    [DefaultProperty("LineColor")]
    public class DrawingObject : GraphBaseObject, IVersionable, IDrawingObject
    {
        #region Private Data
        /// <summary>
        /// Defines if this object is a line, a rectangle, an ellipse, etc.
        /// </summary>
        private DrawingObjectType _drawingType;
        /// <summary>
        /// The LineColor is the color of the outline of this object.
        /// </summary>
        private TAColor _lineColor = new TAColor(Color.Blue);

        /// <summary>
        /// The Fill Color is the color of the background in this object.
        /// </summary>
        private TAColor _fillColor = new TAColor(Color.White);

        /// <summary>
        /// The Transparency of the fill - 0 is no fill, 100 is opaqueness. In between numbers are 
        /// semi-transparent.
        /// </summary>
        private int _transparency;

        /// <summary>
        /// The settings for the line
        /// </summary>
        private LineSettings _lineSettings = LineSettings.ThinSolid;
        /// <summary>
        /// The x-axis the drawing is related to.
        /// </summary>
        [Browsable(false)]
        public int XAxisIndex { get; private set; }
        /// <summary>
        /// The y-axis the drawing is related to.
        /// </summary>
        [Browsable(false)]
        public int YAxisIndex { get; private set; }
        /// <summary>
        /// The value (at the X axis) of the start of the drawing
        /// </summary>
        private double _startValueX = double.NaN;
        /// <summary>
        /// The value (at the Y axis) of the start of the drawing
        /// </summary>
        private double _startValueY = double.NaN;
        /// <summary>
        /// The value (at the X axis) of the end of the drawing
        /// </summary>
        private double _endValueX = double.NaN;
        /// <summary>
        /// The value (at the Y axis) of the end of the drawing
        /// </summary>
        private double _endValueY = double.NaN;
        /// <summary>
        /// Stores if the axis positions are set
        /// </summary>
        private bool _axisPositionSet = false;
        /// <summary>
        /// Stores if this is the first object since load, if so adds Axis index positions in redraw.
        /// </summary>
        private bool _firstSinceLoad = false;

        /// <summary>
        /// Mapping of drawing type to string, indexed by the drawing type.
        /// </summary>
        [Localizable(false)]
        private readonly string[] _drawingTypeStrings =
        {
            @"Line",// DrawingObjectType.Line
            @"Rectangle",// DrawingObjectType.Rectangle
            @"RoundedRectangle",// DrawingObjectType.RoundedRectangle
            @"Ellipse",// DrawingObjectType.Ellipse
            @"Image",// DrawingObjectType.Image
            @"Annotation",// DrawingObjectType.Annotation
            @"Arrow",// DrawingObjectType.Arrow
        };
        #endregion
        #region Public Interface
        /// <summary>
        /// Version stamped on written data and returned by Version. FastReadContent reads the axis
        /// indices and the four axis values only for stored versions above 1; version 1 data lacks
        /// them and is anchored on its first layout instead.
        /// </summary>
        private const int SerializationVersion = 2;

        #endregion
        #region Construction
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public DrawingObject()
            : base(GraphObjectActions.AllNoDockingNotInline)
        {
            // Neither a drawing type nor axes are set here, so _axisPositionSet stays false until
            // Read or the first layout after loading sets it.
            LimitWithinPlotArea = LimitWithinFlags.AllInside;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">The graph that owns this object.</param>
        /// <param name="drawingType">The drawing type for this object.</param>
        /// <param name="xAxisIndex">The X axis the drawing is attached to.</param>
        /// <param name="yAxisIndex">The Y axis the drawing is attached to.</param>
        public DrawingObject(MainGraph parent, DrawingObjectType drawingType, int xAxisIndex, int yAxisIndex)
            : base(parent, GraphObjectActions.AllNoDockingNotInline)
        {
            // Assigned through the property so HasProperties is updated; lines and arrows report
            // no properties.
            DrawingType = drawingType;
            Visible = true;
            LimitWithinPlotArea = LimitWithinFlags.AllInside;
            XAxisIndex = xAxisIndex;
            YAxisIndex = yAxisIndex;
            // Only this constructor marks the object as axis-anchored from the start; the four
            // axis values stay NaN until OnLocationChanged or another path converts pixel
            // positions into them.
            _axisPositionSet = true;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">The graph that owns this object.</param>
        public DrawingObject(MainGraph parent)
            : base(parent, GraphObjectActions.AllNoDockingNotInline)
        {
            LimitWithinPlotArea = LimitWithinFlags.AllInside;
        }
        /// <summary>
        /// Sets the data in this object from the data passed.
        /// </summary>
        /// <param name="source">The object from which to copy settings</param>
        protected override void Set(GraphBaseObject source)
        {
            // Sources that are not a DrawingObject are ignored entirely, base-class settings
            // included, because base.Set is called only inside this branch.
            if (source is DrawingObject drawingObject)
            {
                base.Set(source);
                // The type goes through its setter so HasProperties follows the copied type; every
                // other value, the anchoring flags included, is copied straight into the fields
                // with no undo step or redraw.
                DrawingType = drawingObject._drawingType;
                _lineColor = drawingObject._lineColor;
                _fillColor = drawingObject._fillColor;
                _transparency = drawingObject._transparency;
                _lineSettings = drawingObject._lineSettings;
                XAxisIndex = drawingObject.XAxisIndex;
                YAxisIndex = drawingObject.YAxisIndex;
                _startValueX = drawingObject._startValueX;
                _endValueX = drawingObject._endValueX;
                _startValueY = drawingObject._startValueY;
                _endValueY = drawingObject._endValueY;
                _axisPositionSet = drawingObject._axisPositionSet;
                _firstSinceLoad = drawingObject._firstSinceLoad;
            }
        }
        #endregion
        #region Properties

        #region GraphBaseObject overrides
        /// <summary>
        /// Gets or sets the drawing type. Lines have no properties.
        /// </summary>
        [Browsable(false)]
        public DrawingObjectType DrawingType
        {
            get
            {
                return _drawingType;
            }
            protected set
            {
                _drawingType = value;
                // Set after the field so that IsLine reads the new type: Line or Arrow gives
                // false, every other type true.
                HasProperties = !IsLine;
            }
        }
        /// <summary>
        /// Gets or sets the line color property.
        /// </summary>
        [LocalizedCategory(@"Drawing_Category")]
        [PropertyOrder(0)]
        [DynamicAttributesProvider(@"DefaultObjectAttributesProvider")]
        public TAColorProperty DrawingObjectLineColor
        {
            // Returns a new wrapper built from the stored color, so changing the returned object
            // has no effect until it is assigned back through the setter.
            get { return new TAColorProperty(_lineColor.Color); }
            set
            {
                // Every setter follows this sequence: test for a change while allowing for a
                // running preview, capture the old value in an undo command, store the new value,
                // then redraw and notify. The old color becomes the command's comparison value.
                if (ColorChanged(_lineColor.Color, value.Color, nameof(DrawingObjectLineColor)))
                {
                    var command = StartChangeSettings(nameof(DrawingObjectLineColor), _lineColor.Color);
                    _lineColor = new TAColor(value.Color);
                    CompleteChangeSettings(command);
                }
            }
        }

        /// <summary>
        /// Gets or sets the fill color property.
        /// </summary>
        [LocalizedCategory(@"Drawing_Category")]
        [PropertyOrder(3)]
        [DynamicAttributesProvider(@"DefaultObjectAttributesProvider")]
        public TAColorProperty DrawingObjectFillColor
        {
            get { return new TAColorProperty(_fillColor.Color); }
            set
            {
                // Same sequence as the line color; unlike SetAndDisplayFillColor, which the ribbon
                // commands use, this setter leaves the transparency alone.
                if (ColorChanged(_fillColor.Color, value.Color, nameof(DrawingObjectFillColor)))
                {
                    var command = StartChangeSettings(nameof(DrawingObjectFillColor), _fillColor.Color);
                    _fillColor = new TAColor(value.Color);
                    CompleteChangeSettings(command);
                }
            }
        }

        /// <summary>
        /// Gets or sets the line settings to use when drawing
        /// </summary>
        [Browsable(false)]
        public LineSettings LineSettings 
        { 
            get
            {
                return _lineSettings;
            }
            set
            {
                // The key DrawingObject_LineStyle serves both as the preview name that
                // LineStyleChanged matches and as the undo string key, so both calls must use the
                // same key for a running preview to be recognized.
                if (LineStyleChanged(_lineSettings, value, @"DrawingObject_LineStyle"))
                {
                    var command = StartChangeSettings(@"DrawingObject_LineStyle", _lineSettings);
                    // Replaces the whole settings value, for example with LineSettings.NoLine from
                    // the outline-none command.
                    _lineSettings = value;
                    CompleteChangeSettings(command);
                }
            }
        }
        /// <summary>
        /// The line style to use with the drawing.
        /// </summary>
        [LocalizedCategory(@"Drawing_Category")]
        [PropertyOrder(1)]
        [Editor(typeof(LineStyleEditor), typeof(UITypeEditor))]
        [DefaultValue(GraphLineStyle.Solid)]
        [DynamicAttributesProvider(@"DefaultObjectAttributesProvider")]
        public GraphLineStyle DrawingObjectLineStyle
        {
            get { return _lineSettings.LineStyle; }
            set
            {
                // The style is compared as an int because ValueChanged takes only integers, and
                // the comparison value stored below is also an int, so the cast of a preview's
                // ComparisonValue in ValueChanged matches it.
                if (ValueChanged((int)_lineSettings.LineStyle, (int)value, 
                    nameof(DrawingObjectLineStyle)))
                {
                    var command = StartChangeSettings(nameof(DrawingObjectLineStyle), 
                        (int)_lineSettings.LineStyle);
                    // Changes only the style member of the stored settings and leaves the width as
                    // it was.
                    _lineSettings.LineStyle = value;
                    CompleteChangeSettings(command);
                }
            }
        }

        /// <summary>
        /// The width of the line in pixels.
        /// </summary>
        [LocalizedCategory(@"Drawing_Category")]
        [PropertyOrder(2)]
        [Editor(typeof(LineWidthEditor), typeof(UITypeEditor))]
        [DefaultValue(1)]
        [DynamicAttributesProvider(@"DefaultObjectAttributesProvider")]
        public int DrawingObjectLineWidth
        {
            get { return _lineSettings.Width; }
            set
            {
                // Same sequence as the style, with the width stored as the comparison value.
                if (ValueChanged(_lineSettings.Width, value, nameof(DrawingObjectLineWidth)))
                {
                    var command = StartChangeSettings(nameof(DrawingObjectLineWidth), 
                        _lineSettings.Width);
                    // There is no range check here; the ribbon gallery offers widths 1 to 15, but
                    // other callers may pass any int.
                    _lineSettings.Width = value;
                    CompleteChangeSettings(command);
                }
            }
        }

        /// <summary>
        /// Defines the 'transparency' of the drawing background. This is represented as %
        /// and is 0-100, where 0 means the background isn't drawn, and 100 means the background
        /// is fully opaque.
        /// </summary>
        [LocalizedCategory(@"Drawing_Category")]
        [PropertyOrder(4)]
        [DefaultValue(0)]
        [DynamicAttributesProvider(@"FilledObjectAttributesProvider")]
        public int DrawingObjectTransparency
        {
            get
            {
                return _transparency;
            }
            set
            {
                // Anything IsValidTransparency refuses is rejected before state changes, so a
                // failed set leaves the value, the undo history and the display untouched.
                if (!TAColor.IsValidTransparency(value))
                {
                    throw new PropertyValueOutOfRangeException(@"value", value,
                        Resources.Transparency_OutOfRange, Resources.Drawing_Title);
                }

                // Setting the same value records no undo step and causes no redraw, unless a
                // running preview already set it.
                if (ValueChanged(_transparency, value, nameof(DrawingObjectTransparency)))
                {
                    var command = StartChangeSettings(nameof(DrawingObjectTransparency), _transparency);
                    // Setting 0 hides the background but keeps the fill color, so a later fill
                    // pick can show it again.
                    _transparency = value;

                    CompleteChangeSettings(command);
                }
            }
        }
        #endregion


        #region Drawing Specific Properties

        /// <summary>
        /// Gets whether this object is a line or an arrow.
        /// </summary>
        [Browsable(false)]
        public bool IsLine
        {
            get
            {
                // Lines and arrows are the two types drawn as a stroke between two points; this
                // test drives HasProperties through the DrawingType setter.
                return _drawingType == DrawingObjectType.Line ||
                    _drawingType == DrawingObjectType.Arrow;
            }
        }

        /// <summary>
        /// Gets whether this object can be filled.
        /// </summary>
        [Browsable(false)]
        public bool CanFillObject
        {
            get
            {
                // The exact complement of IsLine; it enables the fill menu items and makes the
                // transparency property browsable.
                return _drawingType != DrawingObjectType.Line &&
                    _drawingType != DrawingObjectType.Arrow;
            }
        }
        #endregion

        #region IGraphObject Members
        /// <summary>
        /// Gets the type of this graph object.
        /// </summary>
        [Browsable(false)]
        public override GraphObjectType ObjectType
        {
            get { return GraphObjectType.Drawing; }
        }

        /// <summary>
        /// Gets the drawing part that this object is drawn from.
        /// </summary>
        [Browsable(false)]
        public override DrawingPart ObjectDrawingPart
        {
            get { return DrawingPart.DrawingObjects; }
        }
        /// <summary>
        /// Gets the command name to use in displaying the list of command menus.
        /// </summary>
        [Browsable(false)]
        public override string MenuName
        {
            get { return @"GraphTabDrawing"; }
        }

        public override string ObjectName
        {
            // Without a parent the object has no name; otherwise the parent graph supplies it.
            get { return Parent != null ? Parent.GetObjectName(this) : string.Empty; }
        }

        /// <summary>
        /// While true, CompleteChangeSettings stores new values without redrawing, without storing
        /// an undo memento and without raising SettingsChanged.
        /// </summary>
        [Browsable(false)]
        public bool BeingCreated { get; set; }
        #endregion
        #endregion

        #region Methods
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            // The size comes from the attached display object when it is a DrawingObjectDisplay;
            // any other display, or none, yields an empty size.
            var draw = DisplayObject as DrawingObjectDisplay;
            return draw != null ? draw.GetRequiredSize(graphics, whatToDraw) : SizeF.Empty;
        }

        /// <summary>
        /// Chooses between two placement modes: anchored objects are placed only from their stored
        /// axis values, and all others use relative or base layout, with a one-time conversion into
        /// axis values after loading version 1 data.
        /// </summary>
        public override RectangleF Position(Graphics graphics, RectangleF bounds,
            MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient,
            IGraphObjectsEnabled whatToDraw, bool ignoreWidthAndHeight = false)
        {
            // Anchored objects ignore the layout bounds and take their place from the axes, so
            // they move and scale with them.
            if (_axisPositionSet && Parent != null)
            {
                var xAxis = Parent.GetXAxis(XAxisIndex);
                var yAxis = Parent.GetYAxis(YAxisIndex);

                // Each stored base value is converted to a display coordinate on its own axis, and
                // the start and end of a pair can come out in either order.
                float startX = (float)xAxis.BaseValueToDisplayPosition(_startValueX);
                float endX = (float)xAxis.BaseValueToDisplayPosition(_endValueX);
                float startY = (float)yAxis.BaseValueToDisplayPosition(_startValueY);
                float endY = (float)yAxis.BaseValueToDisplayPosition(_endValueY);

                // For shapes both pairs are sorted before being stored, so StartPosition is the
                // top-left corner and EndPosition the bottom-right. For example, x values 100 and
                // 20 with y values 50 and 80 give StartPosition (20,50) and EndPosition (100,80).
                if (_drawingType != DrawingObjectType.Line && _drawingType != DrawingObjectType.Arrow)
                {
                    Order(ref startX, ref endX);
                    Order(ref startY, ref endY);
                }
                StartPosition = new PointF(startX, startY);
                EndPosition = new PointF(endX, endY);

                // Lines and arrows keep their direction in StartPosition and EndPosition and are
                // sorted only afterwards for the bounding rectangle. With the same numbers an
                // arrow keeps Start (100,50) and End (20,80), while its rectangle becomes x 20, y
                // 50, width 80 and height 30.
                if (_drawingType == DrawingObjectType.Line || _drawingType == DrawingObjectType.Arrow)
                {
                    Order(ref startX, ref endX);
                    Order(ref startY, ref endY);
                }

                // The origin is truncated to int and the size rounded up, so a start of 10.2 and
                // an end of 30.7 give x 10 and width 21; the logical Location is then derived from
                // this client rectangle.
                DisplayObject.Location = new Rectangle(
                    (int)startX, (int)startY, (int)Math.Ceiling(Math.Abs(endX - startX)), (int)Math.Ceiling(Math.Abs(endY - startY)));
                Location = mainGraphDisplay.MainGraph.ClientToLogical(
                    DisplayObject.Location);
                // On this path the incoming bounds are returned unchanged.
                return bounds;
            }

            RectangleF result;
            // Objects that are not anchored use relative placement when it is set and a parent
            // exists, and the base layout otherwise.
            if (RelativePositionSet && Parent != null)
            {
                result = PositionRelativeToGraph(graphics, bounds, mainGraphDisplay, limitToClient);
            }
            else
            {
                result = base.Position(graphics, bounds, mainGraphDisplay, limitToClient,
                    whatToDraw, ignoreWidthAndHeight);
            }

            // Version 1 data lacks axis values, so the first layout after loading takes the pixel
            // rectangle just computed, converts its corners into axis values and turns anchoring
            // on; from then on the first branch above is taken.
            if (_firstSinceLoad && Parent != null)
            {
                var xAxis = Parent.GetXAxis(XAxisIndex);
                var yAxis = Parent.GetYAxis(YAxisIndex);
                StartPosition = DisplayObject.Location.Location;
                // The end is the start plus the rectangle's width and height, so these corners are
                // the top-left and bottom-right of the display rectangle.
                EndPosition = new PointF(StartPosition.X + DisplayObject.Location.Width,
                    StartPosition.Y + DisplayObject.Location.Height);
                _startValueX = xAxis.DisplayPositionToBaseValue(StartPosition.X);
                _endValueX = xAxis.DisplayPositionToBaseValue(EndPosition.X);
                _startValueY = yAxis.DisplayPositionToBaseValue(StartPosition.Y);
                _endValueY = yAxis.DisplayPositionToBaseValue(EndPosition.Y);
                _axisPositionSet = true;
            }
            // Cleared on every call, even without a parent, so the conversion above is tried only
            // on the first layout after loading.
            _firstSinceLoad = false;
            return result;
        }

        /// <summary>
        /// Sets the data in this object from the data passed.
        /// </summary>
        /// <param name="source">The object from which to copy settings</param>
        public void SetFromSource(GraphBaseObject source)
        {
            // Public access to the protected Set, with the same rule that sources other than
            // DrawingObject are ignored.
            Set(source);
        }
        #endregion

        #region Object Overrides
        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The string representation.</returns>
        public override string ToString()
        {
            // Default objects show as an empty string.
            if (DefaultObject)
            {
                return string.Empty;
            }
            // The name is looked up by the enum's integer value, so the array order must follow
            // DrawingObjectType; a value outside 0 to 6 throws IndexOutOfRangeException.
            var objectName = _drawingTypeStrings[(int)_drawingType];
            switch (_drawingType)
            {
                case DrawingObjectType.Line:
                case DrawingObjectType.Arrow:
                    // Lines and arrows add both points in PointF's own string form; every other
                    // type shows its name alone.
                    return objectName + @" from " + StartPosition
                           + @", to " + EndPosition + @"}";
                case DrawingObjectType.Rectangle:
                case DrawingObjectType.RoundedRectangle:
                case DrawingObjectType.Ellipse:
                case DrawingObjectType.Image:
                    return objectName;
            }

            return objectName;
        }
        #endregion
        #region IDrawingObject
        /// <summary>
        /// Moves an anchored object along with an axis that has been shifted by a given number of
        /// pixels, keeping pixels and axis values in step.
        /// </summary>
        public void OffsetDisplayObject(IAxis axis, double offset)
        {
            // The axis argument is checked for null before its Horizontal and Index are read.
            CheckParameter.ForNull(axis, null);

            // Only anchored objects follow an axis offset; all others keep their place.
            if (_axisPositionSet)
            {
                // The axis orientation picks which coordinate moves, and the object moves only
                // when this axis is the one it is attached to in that direction.
                if (axis.Horizontal)
                {
                    if (XAxisIndex == axis.Index)
                    {
                        // Both display points shift by the offset in pixels, then the axis values
                        // are recomputed from the new pixels. For example, an offset of 15 moves
                        // start x from 40 to 55 and stores the x-axis value at pixel 55.
                        StartPosition = new PointF((float)(StartPosition.X + offset), StartPosition.Y); ;
                        EndPosition = new PointF((float)(EndPosition.X + offset), EndPosition.Y);
                        var xAxis = Parent.GetXAxis(XAxisIndex);
                        _startValueX = xAxis.DisplayPositionToBaseValue(StartPosition.X);
                        _endValueX = xAxis.DisplayPositionToBaseValue(EndPosition.X);
                        // The display rectangle shifts by the same amount, so it matches the
                        // points without waiting for a new layout.
                        var pos = DisplayObject.Location;
                        pos.Offset((float)offset, 0);
                        DisplayObject.Location = pos;
                    }
                }
                else
                {
                    if (YAxisIndex == axis.Index)
                    {
                        // Vertical counterpart of the horizontal branch: the y coordinates move
                        // and the y-axis values are recomputed.
                        StartPosition = new PointF(StartPosition.X, (float)(StartPosition.Y + offset)); ;
                        EndPosition = new PointF(EndPosition.X, (float)(EndPosition.Y + offset));
                        var yAxis = Parent.GetYAxis(YAxisIndex);
                        _startValueY = yAxis.DisplayPositionToBaseValue(StartPosition.Y);
                        _endValueY = yAxis.DisplayPositionToBaseValue(EndPosition.Y);
                        var pos = DisplayObject.Location;
                        pos.Offset(0, (float)offset);
                        DisplayObject.Location = pos;
                    }
                }
            }
        }
        #endregion
        #region IEntity Members

        public short ObjectTypeId
        {
            // Type tag passed with the version to the read and write helpers.
            get { return 8734; }
        }

        /// <summary>
        /// Reads the fields in a fixed sequence and stops at the first failed sub-read; that
        /// failure is returned, and the fields after it keep their previous values.
        /// </summary>
        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // The type is read first and set through the property, so HasProperties matches it.
            DrawingType = (DrawingObjectType)reader.ReadInt32();
            // One TaPointF is reused for both points, so StartPosition takes its value before the
            // second read overwrites it.
            var p = new TaPointF();
            var result = p.Read(reader, log, o);
            StartPosition = p.PointF;
            if (result)
            {
                result = p.Read(reader, log, o);
                EndPosition = p.PointF;
            }

            if (result)
            {
                result = _lineColor.Read(reader, log, o);
            }

            if (result)
            {
                result = _fillColor.Read(reader, log, o);
            }

            if (result)
            {
                // Transparency is read straight from the stream and, unlike through the property
                // setter, is not range-checked.
                _transparency = reader.ReadInt32();
                result = _lineSettings.Read(reader, log, o);
            }

            if (result)
            {
                // Base class data sits between the drawing fields and the axis fields, so this
                // place in the sequence has to be kept.
                result = base.Read(reader, log, o);
            }
            if (result)
            {
                // Data above version 1 carries the axis indices and four values; when the start x
                // is NaN the object was not anchored when written, so it stays unanchored.
                if (thisVersion > 1)
                {
                    XAxisIndex = reader.ReadInt32();
                    YAxisIndex = reader.ReadInt32();
                    _startValueX = reader.ReadDouble();
                    _startValueY = reader.ReadDouble();
                    _endValueX = reader.ReadDouble();
                    _endValueY = reader.ReadDouble();
                    _axisPositionSet = !double.IsNaN(_startValueX);
                }
                else
                {
                    // Version 1 data has no axis values, so _firstSinceLoad makes the next
                    // Position call derive them from the loaded pixel layout.
                    _axisPositionSet = false;
                    _firstSinceLoad = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes each value as a named field on entityId; nested values such as points, colors and
        /// line settings are written as entities of their own and referenced through the id their
        /// Write returns.
        /// </summary>
        private void FastWriteContent(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId entityId, object context)
        {
            // Both the graph's own enum type and the legacy file-format enum type are passed along
            // with the integer value.
            writer.WriteEnumField(entityId, Fields.DrawingObjectType, typeof(DrawingObjectType), typeof(CalroVex.Common.LegacyTriFileFormat.DrawingObjectType), (int)_drawingType);
            var p = new TaPointF(StartPosition);
            var startPositionEntityId = p.Write(writer, context);
            writer.WriteField(entityId, Fields.StartPositionCoordinates, startPositionEntityId);
            p = new TaPointF(EndPosition);
            var endPositionEntityId = p.Write(writer, context);
            writer.WriteField(entityId, Fields.EndPositionCoordinates, endPositionEntityId);

            var lineColorEntityId = _lineColor.Write(writer, context);
            writer.WriteField(entityId, Fields.LineColor, lineColorEntityId);

            var fillColorEntityId = _fillColor.Write(writer, context);
            writer.WriteField(entityId, Fields.FillColor, fillColorEntityId);

            writer.WriteField(entityId, Fields.Transparency, _transparency);

            var lineSettingsEntityId = _lineSettings.Write(writer, context);
            writer.WriteField(entityId, Fields.LineSettings, lineSettingsEntityId);

            // Base data is written after the line settings and before the axis fields; an
            // unanchored object writes its NaN axis values unchanged.
            base.Write(writer, context, entityId);
            writer.WriteField(entityId, Fields.XAxisIndex, XAxisIndex);
            writer.WriteField(entityId, Fields.YAxisIndex, YAxisIndex);
            writer.WriteField(entityId, Fields.StartValueX, _startValueX);
            writer.WriteField(entityId, Fields.StartValueY, _startValueY);
            writer.WriteField(entityId, Fields.EndValueX, _endValueX);
            writer.WriteField(entityId, Fields.EndValueY, _endValueY);
        }
        #endregion
        /// <summary>
        /// the version number that must be the same as deserialized.
        /// </summary>
        [Browsable(false)]
        public byte Version
        {
            // Always returns SerializationVersion, so everything written carries the current
            // version, while Read handles older data through the version that PreRead reports.
            get { return SerializationVersion; }
        }

        /// <summary>
        /// Reads one object through the read helper, which is given ObjectTypeId and Version;
        /// PreRead yields the version of the stored data, and FastReadContent uses it to decide
        /// which fields exist.
        /// </summary>
        public override bool Read(System.IO.BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            var result = helper.PreRead(out var thisVersion, out var thisObjectLength);
            if (result)
            {
                result = FastReadContent(reader, log, thisVersion, o);
                // PostRead runs whenever PreRead succeeded, even when the content read failed.
                helper.PostRead();
            }

            return result;
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The entity id is obtained first, with entityIdToUse passed to GetNextEntityId, and
            // returned so a container can reference this object; the helper writes the header and
            // calls FastWriteContent for the fields.
            var toReturn = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, toReturn, ObjectTypeId, Version, FastWriteContent, context);
            return toReturn;
        }

        #region PropertyGrid and hidden support
        /// <summary>
        /// Allows filled rectangle, rounded rectangle, ellipse, and image based objects
        /// to show the fill style property. This also supports permanent objects (such as
        /// the rectangle that is the default rectangle).
        /// </summary>
        /// <param name="attributes"></param>
        public void FilledObjectAttributesProvider(PropertyDescriptionAttributes attributes)
        {
            // Shows the transparency property for shapes that can be filled, and for the default
            // object whatever its type.
            attributes.IsBrowsable = CanFillObject || DefaultObject;
        }

        /// <summary>
        /// Allows the property to be shown if this is a default object.
        /// </summary>
        /// <param name="attributes"></param>
        public void DefaultObjectAttributesProvider(PropertyDescriptionAttributes attributes)
        {
            // Colors, line style and line width appear in the property grid only for the default
            // object and are hidden for every other object.
            attributes.IsBrowsable = DefaultObject;
        }
        #endregion

        #region Undo Handling

        /// <summary>
        /// Attempts to start the process to change settings.
        /// </summary>
        /// <param name="propertyName">The Property Name</param>
        /// <returns>A command to be used when the change is complete.</returns>
        private GraphCommand StartChangeSettings([Localizable(false)] string propertyName, object comparisonValue)
        {
            // Returns null when there is no parent or the parent is not recording undo;
            // CompleteChangeSettings accepts null and still redraws.
            GraphCommand command = null;
            if (Parent != null)
            {
                if (Parent.AddCommandToUndo)
                {
                    // The pre-change value goes into ComparisonValue, which ColorChanged,
                    // LineStyleChanged and ValueChanged read back from a matching preview; the
                    // undo text is looked up from the property name in the string pool.
                    command = new GraphCommandAutoStore(this, GraphAction.DrawingSettingsChanged,
                        GraphStringPool.Instance.GetUndoString(propertyName))
                    {ComparisonValue = comparisonValue};
                }
            }

            return command;
        }

        /// <summary>
        /// Completes a settings change from the StartChangeSettings methods. This updates the display and
        /// completes storing an undo command if needed.
        /// </summary>
        /// <param name="command">the Command to complete</param>
        private void CompleteChangeSettings(GraphCommand command)
        {
            // While the object is being created nothing is redrawn, stored or raised, though the
            // new value is still kept.
            if (!BeingCreated)
            {
                // The redraw comes first, and the memento is taken after the field has changed, so
                // it holds the new state; the event carries the command and states that no resize
                // is needed.
                Redraw(ForceUpdate.No);
                if (command != null)
                {
                    command.StoreMementoNew(this);
                }

                OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.No, command));
            }
        }

        public override string GetAddUndoName()
        {
            var undoName = string.Empty;
            // Maps the type to an undo-name key; types without a case here, such as
            // RoundedRectangle and Annotation, get an empty string.
            switch (DrawingType)
            {
                case DrawingObjectType.Line:
                    undoName = @"AddLine";
                    break;
                case DrawingObjectType.Arrow:
                    undoName = @"AddArrow";
                    break;
                case DrawingObjectType.Rectangle:
                    undoName = @"AddRectangle";
                    break;
                case DrawingObjectType.Ellipse:
                    undoName = @"AddEllipse";
                    break;
                case DrawingObjectType.Image:
                    undoName = @"AddImage";
                    break;
            }

            return undoName;
        }
        #endregion

        #region Naming
        public string GetObjectName(int index)
        {
            var objectName = string.Empty;
            // Picks a name resource by type; Arrow shares the resource used for Line, and
            // RoundedRectangle the one used for Rectangle.
            switch (DrawingType)
            {
                case DrawingObjectType.Line:
                    objectName = Resources.LineObject_Name;
                    break;
                case DrawingObjectType.Arrow:
                    objectName = Resources.LineObject_Name;
                    break;
                case DrawingObjectType.RoundedRectangle:
                case DrawingObjectType.Rectangle:
                    objectName = Resources.RectangleObject_Name;
                    break;
                case DrawingObjectType.Ellipse:
                    objectName = Resources.EllipseObject_Name;
                    break;
                case DrawingObjectType.Image:
                    objectName = Resources.ImageObject_Name;
                    break;
            }

            // The resource is used as a format string given a 1-based number, so index 0 fills in
            // 1; a type without a case, such as Annotation, formats an empty string.
            return string.Format(objectName, index + 1);
        }
        #endregion

        #region Default objects

        /// <summary>
        /// Copies the default object settings to this object. This is the preferred form of defaults as it avoids
        /// object creation for each object (a performance consideration)
        /// </summary>
        /// <param name="defaultObject">The default object whose settings are to be copied to this object.</param>
        public override void CopyDefaults(GraphBaseObject defaultObject)
        {
            // Sources of any other type are ignored.
            if (defaultObject is DrawingObject sourceObject)
            {
                // Colors and transparency go through the public setters, so they can record undo
                // steps and redraw, while style and width are written straight into the line
                // settings without either; the base-class settings are copied last.
                DrawingObjectLineColor = sourceObject.DrawingObjectLineColor;
                DrawingObjectFillColor = sourceObject.DrawingObjectFillColor;
                // The transparency setter validates the range, so the default object must hold a
                // valid value or this call throws.
                DrawingObjectTransparency = sourceObject.DrawingObjectTransparency;
                _lineSettings.LineStyle = sourceObject.DrawingObjectLineStyle;
                _lineSettings.Width = sourceObject.DrawingObjectLineWidth;
                base.CopyDefaults(sourceObject);
            }
        }
        #endregion

        #region Command Handling
        public override bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            // Every case here needs a parent; commands not handled here, and every command when
            // there is no parent, go to the base class.
            bool result = false;
            if (Parent != null)
            {
                switch (mi.MenuCmd)
                {
                    case @"GraphShapeFill":
                        // The fill button icon shows transparent when transparency is 0, because
                        // no background is drawn then, and the fill color otherwise.
                        SetBitmapShapeFillColor(mi,
                            DrawingObjectTransparency == 0 ? Color.Transparent : DrawingObjectFillColor.Color);
                        result = true;
                        break;
                    case @"GraphShapeFillAutomatic":
                        // Fill commands are enabled only for types that can be filled, so they are
                        // off for lines and arrows.
                        mi.Enabled = CanFillObject;
                        result = true;
                        break;
                    case @"GraphShapeFillNone":
                        mi.Enabled = CanFillObject;
                        // Checked exactly when the fill is hidden, which is when transparency is
                        // 0.
                        mi.Checked = (DrawingObjectTransparency == 0);
                        result = true;
                        break;
                    case @"GraphShapeFillThemeColors":
                        Parent.ColorHandler.TweakThemeColors(mi);
                        mi.Enabled = CanFillObject;
                        result = true;
                        break;
                    case @"GraphShapeFillStandardColors":
                        // The last flag here is true, while the outline case further down passes
                        // false.
                        Parent.ColorHandler.TweakStandardColors(mi, true, true);
                        mi.Enabled = CanFillObject;
                        result = true;
                        break;
                    case @"GraphShapeFillRecentColors":
                        Parent.ColorHandler.TweakRecentColors(mi);
                        mi.Enabled = CanFillObject;
                        result = true;
                        break;
                    case @"GraphShapeFillMoreColors":
                        mi.Enabled = CanFillObject;
                        result = true;
                        break;
                    case @"GraphShapeFillGradients":
                        mi.Enabled = CanFillObject;
                        result = true;
                        break;
                    case @"GraphShapeOutline":
                        SetBitmapShapeOutlineColor(mi, DrawingObjectLineColor.Color);
                        result = true;
                        break;
                    case @"GraphShapeOutlineAutomatic":
                        mi.Enabled = true;
                        result = true;
                        break;
                    case @"GraphShapeOutlineNone":
                        // Removing the outline is offered only for shapes; for lines and arrows
                        // the item is disabled.
                        mi.Enabled = (_drawingType != DrawingObjectType.Line &&
                                      _drawingType != DrawingObjectType.Arrow);
                        result = true;
                        break;
                    case @"GraphShapeOutlineThemeColors":
                        Parent.ColorHandler.TweakThemeColors(mi);
                        mi.Enabled = true;
                        result = true;
                        break;
                    case @"GraphShapeOutlineStandardColors":
                        Parent.ColorHandler.TweakStandardColors(mi, true, false);
                        mi.Enabled = true;
                        result = true;
                        break;
                    case @"GraphShapeOutlineRecentColors":
                        Parent.ColorHandler.TweakRecentColors(mi);
                        mi.Enabled = true;
                        result = true;
                        break;
                    case @"GraphShapeOutlineMoreColors":
                        mi.Enabled = true;
                        result = true;
                        break;
                    case @"GraphShapeOutlineLineStyles":
                        // The gallery is filled on its first display and then enabled.
                        TweakShapeOutlineLineStyles(mi);
                        mi.Enabled = true;
                        result = true;
                        break;
                    case @"GraphShapeOutlineLineStyleItem":
                        mi.Enabled = true;
                        result = true;
                        break;
                    case @"GraphShapeOutlineLineWidths":
                        TweakShapeOutlineLineWidths(mi);
                        mi.Enabled = true;
                        result = true;
                        break;
                    case @"GraphShapeOutlineLineWidthItem":
                        mi.Enabled = true;
                        result = true;
                        break;
                    case @"GraphCopyShapeToDefaults":
                        mi.Enabled = true;
                        result = true;
                        break;
                }
            }

            if (result == false)
            {
                result = base.TweakMenuItem(mi, selection);
            }
            return result;
        }
        
        /// <summary>
        /// Fills the outline line style gallery if it is empty.
        /// </summary>
        /// <param name="mi"></param>
        private void TweakShapeOutlineLineStyles(MenuItemWrapper mi)
        {
            // Only a ribbon Gallery is filled, and only while it has no items, so later calls keep
            // the existing buttons.
            if (mi.ContainedClass is Gallery gal)
            {
                if (gal.Items.Count == 0)
                {
                    // Five styles in this fixed order; each button's Tag holds the item command
                    // name GraphShapeOutlineLineStyleItem.
                    GraphLineStyle[] lineStyles = new[]
                    {
                        GraphLineStyle.Solid, GraphLineStyle.Dash, GraphLineStyle.Dot,
                        GraphLineStyle.DashDot, GraphLineStyle.DashDotDot
                    };
                    foreach (GraphLineStyle lineStyle in lineStyles)
                    {
                        // Each button is as wide as the viewport minus the width of a vertical
                        // scroll bar and at least 16 pixels high, with 2 pixels of padding on each
                        // edge.
                        LineStyleGalleryButton button = new LineStyleGalleryButton(lineStyle, 0)
                        {
                            Tag = @"GraphShapeOutlineLineStyleItem",
                            MinimumSize =
                                new Size(gal.ViewportSize.Width - SystemInformation.VerticalScrollBarWidth, 16),
                            Padding = new WidgetEdges(2, 2, 2, 2)
                        };
                        gal.Items.Add(button);
                    }
                }
            }
        }

        private void TweakShapeOutlineLineWidths(MenuItemWrapper mi)
        {
            if (mi.ContainedClass is Gallery gal)
            {
                if (gal.Items.Count == 0)
                {
                    // Offers widths 1 through 15 inclusive, one button each, sized like the style
                    // buttons.
                    for (int line = 1; line <= 15; line++)
                    {
                        LineWidthGalleryButton button = new LineWidthGalleryButton(line)
                        {
                            Tag = @"GraphShapeOutlineLineWidthItem",
                            MinimumSize =
                                new Size(
                                    gal.ViewportSize.Width - SystemInformation.VerticalScrollBarWidth, 16),
                            Padding = new WidgetEdges(2, 2, 2, 2)
                        };
                        gal.Items.Add(button);
                    }
                }
            }
        }

        public override bool IsCommandSupported(string command, IGraphSelectionCollection selection)
        {
            bool result;
            // Lists every shape fill and outline command this object answers for; anything else,
            // GraphCopyShapeToDefaults included, is decided by the base class.
            switch (command)
            {
                case @"GraphShapeFill":
                case @"GraphShapeOutline":
                case @"GraphShapeFillAutomatic":
                case @"GraphShapeFillNone":
                case @"GraphShapeFillThemeColors":
                case @"GraphShapeFillStandardColors":
                case @"GraphShapeFillRecentColors":
                case @"GraphShapeFillMoreColors":
                case @"GraphShapeFillGradients":
                case @"GraphShapeOutlineAutomatic":
                case @"GraphShapeOutlineNone":
                case @"GraphShapeOutlineThemeColors":
                case @"GraphShapeOutlineStandardColors":
                case @"GraphShapeOutlineRecentColors":
                case @"GraphShapeOutlineMoreColors":
                case @"GraphShapeOutlineLineStyles":
                case @"GraphShapeOutlineLineStyleItem":
                case @"GraphShapeOutlineLineWidths":
                case @"GraphShapeOutlineLineWidthItem":
                    result = true;
                    break;
                default:
                    result = base.IsCommandSupported(command, selection);
                    break;
            }
            return result;
        }

        public override bool IsCommandPreviewable(string command, IGraphSelectionCollection selection)
        {
            // Only commands that apply one concrete value are previewable; the More colors
            // dialogs, gradients and the gallery containers are not, and unlisted commands return
            // false without consulting the base class.
            bool result = false;
            switch (command)
            {
                case @"GraphShapeFillAutomatic":
                case @"GraphShapeFillNone":
                case @"GraphShapeFillThemeColors":
                case @"GraphShapeFillStandardColors":
                case @"GraphShapeFillRecentColors":
                case @"GraphShapeOutlineAutomatic":
                case @"GraphShapeOutlineNone":
                case @"GraphShapeOutlineThemeColors":
                case @"GraphShapeOutlineStandardColors":
                case @"GraphShapeOutlineRecentColors":
                case @"GraphShapeOutlineLineStyleItem":
                case @"GraphShapeOutlineLineWidthItem":
                    result = true;
                    break;
            }

            return result;
        }

        public override bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            bool result = false;
            if (Parent != null)
            {
                // Each command changes state through a property setter or SetAndDisplayFillColor,
                // so undo and redraw follow the shared change sequence.
                switch (mi.MenuCmd)
                {
                    case @"GraphShapeFillAutomatic":
                        // Automatic fill means white, and because SetAndDisplayFillColor raises a
                        // transparency of 0 to 100, it also makes a hidden fill visible.
                        SetAndDisplayFillColor(Color.White);
                        result = true;
                        break;
                    case @"GraphShapeFillNone":
                        // No fill only sets the transparency to 0; the fill color is kept.
                        DrawingObjectTransparency = 0;
                        result = true;
                        break;
                    case @"GraphShapeFillMoreColors":
                        // The color dialog needs a parent control; without one, or when the dialog
                        // returns false, nothing changes, yet the command still counts as handled.
                        if (Parent.ParentControl != null)
                        {
                            if (Parent.ColorHandler.ShowColorSelectorForm(Parent.ParentControl, out var newColor))
                            {
                                SetAndDisplayFillColor(newColor);
                            }
                        }

                        result = true;
                        break;
                    case @"GraphShapeFillGradients":
                        result = true;
                        break;
                    case @"GraphShapeOutlineAutomatic":
                        // Automatic outline means black.
                        DrawingObjectLineColor = new TAColorProperty(Color.Black);
                        result = true;
                        break;
                    case @"GraphShapeOutlineNone":
                        // Replaces the whole line settings through the LineSettings setter, so the
                        // change is a single undo step.
                        LineSettings = LineSettings.NoLine;
                        result = true;
                        break;
                    case @"GraphShapeOutlineMoreColors":
                        if (Parent.ParentControl != null)
                        {
                            if (Parent.ColorHandler.ShowColorSelectorForm(Parent.ParentControl, out var newColor))
                            {
                                DrawingObjectLineColor = new TAColorProperty(newColor);
                            }
                        }

                        result = true;
                        break;
                    case @"GraphShapeOutlineLineStyleItem":
                        // The clicked gallery button supplies the style, and the width case below
                        // works the same way.
                        SetLineStyle(mi);
                        result = true;
                        break;
                    case @"GraphShapeOutlineLineWidthItem":
                        SetLineWidth(mi);
                        result = true;
                        break;

                    case @"GraphCopyShapeToDefaults":
                        CopyShapeToDefaults();
                        result = true;
                        break;
                }
            }

            if (result == false)
            {
                result = base.HandleCommand(mi, selection);
            }
            return result;
        }

        private void SetLineStyle(MenuItemWrapper mi)
        {
            // Only a LineStyleGalleryButton carries a style, so any other contained object leaves
            // the style unchanged.
            if (mi.ContainedClass is LineStyleGalleryButton button)
            {
                DrawingObjectLineStyle = button.LineStyle;
            }
        }

        private void SetLineWidth(MenuItemWrapper mi)
        {
            // Only a LineWidthGalleryButton carries a width, so any other contained object leaves
            // the width unchanged.
            if (mi.ContainedClass is LineWidthGalleryButton button)
            {
                DrawingObjectLineWidth = button.LineWidth;
            }
        }

        public override bool ColorPicked(MenuItemWrapper mi, Color color, IGraphSelectionCollection selection)
        {
            // Starts true so the six gallery commands count as handled; only other commands take
            // the base-class result.
            bool result = true;
            switch (mi.MenuCmd)
            {
                case @"GraphShapeFillThemeColors":
                case @"GraphShapeFillStandardColors":
                case @"GraphShapeFillRecentColors":
                    // Fill picks go through SetAndDisplayFillColor so a hidden fill becomes
                    // visible, while outline picks use the property setter.
                    SetAndDisplayFillColor(color);
                    break;
                case @"GraphShapeOutlineThemeColors":
                case @"GraphShapeOutlineStandardColors":
                case @"GraphShapeOutlineRecentColors":
                    DrawingObjectLineColor = new TAColorProperty(color);
                    break;
                default:
                    result = base.ColorPicked(mi, color, selection);
                    break;
            }
            return result;
        }

        #endregion

        #region Drawing color changes
        private void SetAndDisplayFillColor(Color color)
        {
            // Only the color decides whether anything happens, so picking the current color while
            // transparency is 0 leaves the fill hidden.
            if (ColorChanged(_fillColor.Color, color, nameof(DrawingObjectFillColor)))
            {
                var command = StartChangeSettings(nameof(DrawingObjectFillColor), _fillColor.Color);
                _fillColor = new TAColor(color);
                // A fill picked while the background is hidden becomes fully opaque; otherwise the
                // transparency is kept. For example, transparency 0 and a red pick give red at
                // 100, while a transparency of 40 stays 40. Both changes fall into the single undo
                // command started above.
                if (_transparency == 0)
                {
                    _transparency = 100;
                }
                CompleteChangeSettings(command);
            }
        }

        private void CopyShapeToDefaults()
        {
            if (Parent != null)
            {
                // The parent graph takes this object as its default shape; without a parent
                // nothing happens.
                Parent.SetDefaultShape(this);
            }
        }

        /// <summary>
        /// Determines if the color will change, taking into consideration a previewed operation.
        /// </summary>
        /// <param name="currentValue"></param>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        bool ColorChanged(Color currentValue, Color newValue, [Localizable(false)]string propertyName)
        {
            // Compares the new color with both the current value and, while a preview of this
            // property runs, the value from before the preview. Example: the color was blue and a
            // preview shows red, so current is red and the comparison value blue; committing red
            // returns true and records an undo step. Without a preview the comparison value equals
            // the current one, so only a real difference counts.
            Color comparisonValue = currentValue;
            var previewOperation = GetPreviewIfMatches(GraphAction.DrawingSettingsChanged, propertyName);
            if (previewOperation != null)
            {
                comparisonValue = (Color)previewOperation.Command.ComparisonValue;
            }

            return (newValue != currentValue || newValue != comparisonValue);
        }
        /// <summary>
        /// Determines if the line settings will change, taking into consideration a previewed operation.
        /// </summary>
        /// <param name="currentValue"></param>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        bool LineStyleChanged(LineSettings currentValue, LineSettings newValue, [Localizable(false)]string propertyName)
        {
            // Same rule as ColorChanged applied to whole line settings; a matching preview's
            // ComparisonValue must hold a LineSettings for the cast to succeed.
            LineSettings comparisonValue = currentValue;
            var previewOperation = GetPreviewIfMatches(GraphAction.DrawingSettingsChanged, propertyName);
            if (previewOperation != null)
            {
                comparisonValue = (LineSettings)previewOperation.Command.ComparisonValue;
            }

            return (newValue != currentValue || newValue != comparisonValue);
        }
        /// <summary>
        /// Determines if the value will change, taking into consideration a previewed operation.
        /// </summary>
        /// <param name="currentValue"></param>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        bool ValueChanged(int currentValue, int newValue, [Localizable(false)]string propertyName)
        {
            // Same rule for integers, used by style, width and transparency; a matching preview's
            // ComparisonValue must be a boxed int.
            int comparisonValue = currentValue;
            var previewOperation = GetPreviewIfMatches(GraphAction.DrawingSettingsChanged, propertyName);
            if (previewOperation != null)
            {
                comparisonValue = (int)previewOperation.Command.ComparisonValue;
            }

            return (newValue != currentValue || newValue != comparisonValue);
        }
        #endregion
        #region UI layers
        protected override void OnLocationChanged()
        {
            // The base class handles the move first; for anchored objects the moved pixel points
            // are then converted back into axis values, so the next Position call places the
            // object where it was moved to.
            base.OnLocationChanged();
            if (_axisPositionSet && Parent != null)
            {
                var xAxis = Parent.GetXAxis(XAxisIndex);
                var yAxis = Parent.GetYAxis(YAxisIndex);
                _startValueX = xAxis.DisplayPositionToBaseValue(StartPosition.X);
                _endValueX = xAxis.DisplayPositionToBaseValue(EndPosition.X);
                _startValueY = yAxis.DisplayPositionToBaseValue(StartPosition.Y);
                _endValueY = yAxis.DisplayPositionToBaseValue(EndPosition.Y);
            }
        }

        private void Order(ref float value1, ref float value2)
        {
            // Swaps the pair so value1 is not above value2; for example (90, 10) becomes (10, 90),
            // and equal values are left as they are.
            if (value1 > value2)
            {
                var temp = value2;
                value2 = value1;
                value1 = temp;
            }
        }

        public override bool UpdatePositionAndFont(IGraphBaseObject sourceObject, bool initialUpdate)
        {
            // The result is true when the base reported a change or when any position or axis
            // value differs from the source; all six values are then copied either way.
            var result = base.UpdatePositionAndFont(sourceObject, initialUpdate);

            if (sourceObject is DrawingObject drawingObject)
            {
                if (StartPosition != drawingObject.StartPosition || 
                    EndPosition != drawingObject.EndPosition ||
                    (_startValueX != drawingObject._startValueX) || (_startValueY != drawingObject._startValueY)
                    || (_endValueX != drawingObject._endValueX) || (_endValueY != drawingObject._endValueY))
                {
                    result = true;
                }
                StartPosition = drawingObject.StartPosition;
                EndPosition = drawingObject.EndPosition;
                _startValueX = drawingObject._startValueX;
                _startValueY = drawingObject._startValueY;
                _endValueX = drawingObject._endValueX;
                _endValueY = drawingObject._endValueY;
            }

            return result;
        }
        #endregion
        #region Bitmap Handling
        /// <summary>
        /// Sets the bitmap shape to the color specified.
        /// </summary>
        /// <param name="color"></param>
        public static void SetBitmapShapeFillColor(MenuItemWrapper mi, Color color)
        {
            // The fill bitmap is shared by all drawing objects and is created on first use from
            // the first menu item's image, with a color bar 3 pixels high.
            if (RibbonBitmaps.BitmapShapeFillColor == null)
            {
                RibbonBitmaps.BitmapShapeFillColor = new ColorButtonBitmap(mi.Image as Bitmap, false) {BarHeight = 3};
            }
            // The item's image is replaced only when SetCurrentColor returns true.
            if (RibbonBitmaps.BitmapShapeFillColor.SetCurrentColor(color))
            {
                mi.Image = RibbonBitmaps.BitmapShapeFillColor.Bitmap;
            }
        }
        /// <summary>
        /// Sets the bitmap shape to the color specified.
        /// </summary>
        /// <param name="color"></param>
        public static void SetBitmapShapeOutlineColor(MenuItemWrapper mi, Color color)
        {
            if (RibbonBitmaps.BitmapShapeOutlineColor == null)
            {
                // The outline bitmap is shared in the same way and created like the fill bitmap,
                // but with the default bar height.
                RibbonBitmaps.BitmapShapeOutlineColor = new ColorButtonBitmap(mi.Image as Bitmap, false);
            }
            if (RibbonBitmaps.BitmapShapeOutlineColor.SetCurrentColor(color))
            {
                mi.Image = RibbonBitmaps.BitmapShapeOutlineColor.Bitmap;
            }
        }
        #endregion
    }
}
