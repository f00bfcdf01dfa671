/*
 * Stores the layout and appearance settings of one MainGraph: how the Y axes are arranged, whether
 * axes size themselves, Y axis widths and X axis heights as ten-thousandths of the bounding
 * rectangle, label spacing, the curve border and the shadow. The setters validate the value and do
 * nothing when it is unchanged. Otherwise they open an undo command with StartChangeSettings,
 * assign the field, and finish through one of three completion helpers that store the new memento
 * and notify the owning graph in the way that setting needs. Read decodes a versioned binary
 * record, and Write emits the same fields through an IWriter in the legacy order. Undo state and
 * availability are taken from the owning MainGraph.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph
{
    public class GraphLayout : IGraphLayout, IWritable, ILegacyFormatReadable, CommonComponents.General.FastSerialization.IVersionable, IGraphObjectUndo
    {
        /// <summary>
        /// Raised only from OnYAxesLayoutChanged, after an undoable YAxesLayout change, with that
        /// change's command in the args.
        /// </summary>
        public event EventHandler<GraphCommandEventArgs> YAxesLayoutChanged;

        /// <summary>
        /// Raised from ResetWidthsAndHeights with args built from a null command, so handlers must
        /// cope with having no command.
        /// </summary>
        public event EventHandler<GraphCommandEventArgs> SettingsChanged;

        #region Constructor and Initalization
        /// <summary>
        /// Setting changes call into mainGraph without a null check, so a graph is needed for them;
        /// only CanUndo and OnPropertiesChanged tolerate null.
        /// </summary>
        public GraphLayout(MainGraph mainGraph)
        {
            _mainGraph = mainGraph;
            Initialize();
        }

        /// <summary>
        /// The arrays must exist before ResetToDefaults, because ResetWidthsAndHeights writes four
        /// Y widths and two X heights into them by fixed index.
        /// </summary>
        private void Initialize()
        {
            _yAxisWidth = new int[4];
            _xAxisHeight = new int[2];
            ResetToDefaults();
        }
        #endregion Constructor and Initalization

        #region IGraphLayout Members
        public YAxesLayout YAxesLayout
        {
            get { return _yAxesLayout; }

            set
            {
                // Relies on the enum values lying in one range from AllOutside to ContentBased; a
                // value added outside that range would be rejected.
                if (value < YAxesLayout.AllOutside || value > YAxesLayout.ContentBased)
                {
                    throw new ArgumentOutOfRangeException("value", value, string.Format(Properties.Resources.GraphFailure, "Invalid Y axes layout."));
                }
                // An equal value returns early, so no empty undo command or event is produced; the
                // other setters follow the same rule.
                if (_yAxesLayout != value)
                {
                    GraphCommand changeCommand = StartChangeSettings("YAxesLayout");
                    _yAxesLayout = value;
                    // This path raises YAxesLayoutChanged and then OnGraphContentsChanged, instead
                    // of the OnActionOccurred route used by plain settings.
                    CompleteChangeYAxesLayout(changeCommand);
                }
            }
        }

        public bool AxesAllOutside
        {
            get { return (_yAxesLayout == YAxesLayout.AllOutside); }
        }

        public bool AxesInsideAndOutside
        {
            get { return (_yAxesLayout == YAxesLayout.InsideAndOutside); }
        }

        public bool AutoSizeAxes
        {
            get { return _autoSizeAxes; }
            set
            {
                if (_autoSizeAxes != value)
                {
                    GraphCommand changeCommand = StartChangeSettings("AutoSizeAxes");
                    _autoSizeAxes = value;
                    CompleteChangeSettings(changeCommand);
                    // After the undo command completes, toggling auto-size also asks the graph to
                    // reposition.
                    _mainGraph.ForceReposition(ForceUpdate.No);
                }
            }
        }

        public bool StackedAxes
        {
            get { return false; }
            set
            {
                if (_stackedAxes != value)
                {
                    GraphCommand changeCommand = StartChangeSettings("StackedAxes");
                    _stackedAxes = value;
                    // This is the only layout change that asks for a rescale; spacing and axis
                    // size changes pass false.
                    CompleteChangeGraphLayout(true,changeCommand);
                }
            }
        }

        public CurvesBorderStyle BorderCurvesArea
        {
            get { return _borderCurvesArea; }
            set
            {
                if (_borderCurvesArea != value)
                {
                    GraphCommand changeCommand = StartChangeSettings("BorderCurvesArea");
                    _borderCurvesArea = value;
                    CompleteChangeSettings(changeCommand);
                    // Border and shadow changes only need a repaint, so they invalidate rather
                    // than reposition or re-lay-out.
                    _mainGraph.Invalidate(ForceUpdate.No);
                }
            }
        }

        public int ShadowWidth
        {
            get { return _shadowWidth; }
            set
            {
                // Zero is allowed; only negative widths are rejected.
                if (value < 0)
                {
                    throw new PropertyValueOutOfRangeException("value", value, Properties.Resources.ShadowWidth_OutOfRange, Properties.Resources.OverallGraphObject_Title);
                }
                if (_shadowWidth != value)
                {
                    GraphCommand changeCommand = StartChangeSettings("ShadowWidth");
                    _shadowWidth = value;
                    CompleteChangeSettings(changeCommand);
                    _mainGraph.Invalidate(ForceUpdate.No);
                }
            }
        }

        public ShadowStyle ShadowStyle
        {
            get { return _shadowStyle; }
            set
            {
                if (_shadowStyle != value)
                {
                    GraphCommand changeCommand = StartChangeSettings("ShadowStyleProperty");
                    _shadowStyle = value;
                    CompleteChangeSettings(changeCommand);
                    _mainGraph.Invalidate(ForceUpdate.No);
                }
            }
        }

        public Color ShadowColor
        {
            get { return _shadowColor; }
            set
            {
                if (_shadowColor != value)
                {
                    GraphCommand changeCommand = StartChangeSettings("ShadowColor");
                    _shadowColor = value;
                    CompleteChangeSettings(changeCommand);
                    _mainGraph.Invalidate(ForceUpdate.No);
                }
            }
        }

        public int ShadowTransparency
        {
            get { return _shadowTransparency; }
            set
            {
                // The accepted range is defined by TAColor.IsValidTransparency, not here.
                if (!General.TAColor.IsValidTransparency(value))
                {
                    throw new PropertyValueOutOfRangeException("value", value, Properties.Resources.Transparency_OutOfRange, Properties.Resources.OverallGraphObject_Title);
                }
                if (_shadowTransparency != value)
                {
                    GraphCommand changeCommand = StartChangeSettings("ShadowTransparency");
                    _shadowTransparency = value;
                    CompleteChangeSettings(changeCommand);
                    _mainGraph.Invalidate(ForceUpdate.No);
                }
            }
        }

        /// <summary>
        /// Spacing between the start of a label text and the associated axis
        /// </summary>
        /// <value>axisToLabelSpacing</value>
        public int AxisToLabelSpacing  
        {
            get { return _axisToLabelSpacing; }
            set
            {
                // Both ends are inclusive, so 0 and 10000 are accepted and 10001 throws.
                if ((value < 0) || (value > 10000))
                {
                    string formatString = string.Format(Properties.Resources.AxisToLabelSpacing_OutOfRange, 0f, 10000f);

                    throw new PropertyValueOutOfRangeException("AxisToLabelSpacing", value, formatString, Properties.Resources.AxisSettings_Title);
                }
                if (_axisToLabelSpacing != value)
                {
                    GraphCommand changeCommand = StartChangeSettings("AxisToLabelSpacing");
                    _axisToLabelSpacing = value;
                    CompleteChangeGraphLayout(false, changeCommand);
                }
            }
        }

        public int GetYAxisWidth(int index)
        {
            // Returns the stored value in ten-thousandths; use the overload that takes a rectangle
            // for a width in the rectangle's units.
            GraphAxes.CheckYAxisIndex(index);
            return _yAxisWidth[index];
        }

        public int GetYAxisWidth(int index, RectangleF boundingRect)
        {
            GraphAxes.CheckYAxisIndex(index);
            // Scales the stored fraction by the rectangle width and truncates toward zero: with
            // width 500 and the default 1200, 500 * 1200 / 10000 = 60. The product is taken in
            // double, so it cannot overflow int.
            return (int)(((double)boundingRect.Width * _yAxisWidth[index]) / 10000d);
        }

        public void SetYAxisWidth(int index, int width)
        {
            GraphAxes.CheckYAxisIndex(index);
            // The range is 0 to 10000 inclusive, where 10000 gives the full bounding width in the
            // scaling overload.
            if ((width < 0) || (width > 10000f))
            {
                string formatString = string.Format(Properties.Resources.AxisWidth_OutOfRange, 0, 10000f);
                
                throw new PropertyValueOutOfRangeException("width", width, formatString, Properties.Resources.AxisSettings_Title);
            }
            if (_yAxisWidth[index] != width)
            {
                GraphCommand changeCommand = StartChangeSettings("YWidth");
                _yAxisWidth[index] = width;
                CompleteChangeGraphLayout(false, changeCommand);
            }
        }

        public int GetXAxisHeight(int index)
        {
            GraphAxes.CheckXAxisIndex(index);
            return _xAxisHeight[index];
        }

        public int GetXAxisHeight(int index, RectangleF boundingRect)
        {
            GraphAxes.CheckXAxisIndex(index);
            // Same scaling as the Y overload but against the height; a stored 10000 yields the
            // full height.
            return (int)(((double)boundingRect.Height * _xAxisHeight[index]) / 10000d);
        }

        public void SetXAxisHeight(int index, int height)
        {
            GraphAxes.CheckXAxisIndex(index);
            if ((height < 0) || (height > 10000f))
            {
                string formatString = string.Format(Properties.Resources.AxisHeight_OutOfRange, 0, 10000f);
                
                throw new PropertyValueOutOfRangeException("height", height, formatString, Properties.Resources.AxisSettings_Title);
            }
            if (_xAxisHeight[index] != height)
            {
                GraphCommand changeCommand = StartChangeSettings("XHeight");
                _xAxisHeight[index] = height;
                CompleteChangeGraphLayout(false, changeCommand);
            }
        }

        /// <summary>
        /// Writes the fields directly rather than through the setters, so no undo command is
        /// created and no MainGraph method is called; SettingsChanged is the only notification.
        /// </summary>
        public void ResetWidthsAndHeights()
        {
            // The limits 4 and 2 match the array sizes set in Initialize, so the two must change
            // together.
            for (int widthIndex = 0; widthIndex < 4; widthIndex++)
            {
                _yAxisWidth[widthIndex] = DefaultYAxisWidth;
            }
            for (int heightIndex = 0; heightIndex < 2; heightIndex++)
            {
                _xAxisHeight[heightIndex] = DefaultXAxisHeight;
            }
            _axisToLabelSpacing = DefaultAxisToLabelSpacing;

            // Fire the SettingsChanged event to notify the world that everything has been reset
            OnSettingsChanged(null);
        }

        public void ResetToDefaults()
        {
            // Assigned directly, so unlike the AutoSizeAxes setter no reposition is requested.
            _autoSizeAxes = DefaultAutoSizeAxes;
            ResetWidthsAndHeights();
            // Goes through the property, so when the layout differs from the default an undo
            // command is recorded and YAxesLayoutChanged fires; the fields after this are set
            // silently.
            YAxesLayout = DefaultYAxesLayout;
            _stackedAxes = false;
            _borderCurvesArea = CurvesBorderStyle.Line;
            _axisToLabelSpacing = DefaultAxisToLabelSpacing;
            _shadowWidth = DefaultShadowWidth;
            _shadowStyle = DefaultShadowStyle;
            _shadowColor = DefaultShadowColor;
            _shadowTransparency = DefaultShadowTransparency;
        }
        #endregion IGraphLayout Members

        #region General Commands
        protected void OnYAxesLayoutChanged(GraphCommand command)
        {
            if (YAxesLayoutChanged != null)
            {
                YAxesLayoutChanged(this, new GraphCommandEventArgs(command));
            }

            // Runs after the event handlers, so they see the new layout before the graph is told
            // its contents changed.
            _mainGraph.OnGraphContentsChanged();            
        }

        private void OnSettingsChanged(GraphCommand command)
        {
            if (SettingsChanged != null)
            {
                SettingsChanged(this, new GraphCommandEventArgs(command));
            }
        }

        [Localizable(false)]
        public override string ToString()
        {
            // The two pairs are joined with no separator, giving for example
            // "AutoSizeAxes=TrueYAxesLayout=AllOutside".
            string[] substrings = new string[] 
                { 
                    "AutoSizeAxes=", _autoSizeAxes.ToString(CultureInfo.CurrentCulture), 
                    "YAxesLayout=", _yAxesLayout.ToString() 
                };

            return string.Concat(substrings);
        }
        #endregion General Commands

        #region Fast Read and Write

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Read the size & obj id
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId,
                this.Version, reader, log, this);
            byte thisVersion;
            int dataSize;
            // The helper is given ObjectTypeId and Version; PreRead yields the record's own
            // version and size, and content is decoded only when it returns true. PostRead runs
            // even when the content decoding returns false.
            bool ret = helper.PreRead(out thisVersion, out dataSize);
            if (ret)
            {
               
                ret = this.FastReadContent(reader, log, thisVersion, o);                
                helper.PostRead();
            }

            return ret;
        }

        public virtual EntityId? Write(IWriter writer, object context,
            EntityId? entityIdToUse = default(EntityId?), Immutable2.Keyword elementKeyword = null)
        {
          
            // Record framing is left to WriteObject, which receives this type's id, the current
            // version and FastWriteContent to emit the fields.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse,
                this.ObjectTypeId, this.Version,
                new WriteContentHandler(this.FastWriteContent));

        }

        /// <summary>
        /// Tags this object's records; the same value goes to the read helper and to WriteObject,
        /// so reading and writing stay matched.
        /// </summary>
        public short ObjectTypeId => 8704;

        /// <summary>
        /// Fields are read in exactly the order FastWriteContent writes them for the legacy format,
        /// so reordering either side breaks existing files.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool retVal = true;
            // These go through the property setters: a value that differs from the current one
            // records an undo command and notifies the graph, and an out-of-range layout throws.
            this.YAxesLayout = (YAxesLayout)reader.ReadInt32();
            this.AutoSizeAxes = reader.ReadBoolean();
            this.StackedAxes = reader.ReadBoolean();

            bool old_XAxesLogarithmic = reader.ReadBoolean();    
            // The legacy boolean sets the border, with true becoming None and false becoming Line;
            // version 3 records overwrite it further down.
            this._borderCurvesArea = old_XAxesLogarithmic ? CurvesBorderStyle.None : CurvesBorderStyle.Line;

            // Resetting first means any entry missing from the stream keeps its default; for
            // example, a stream with two widths leaves indices 2 and 3 at 1200.
            this.ResetWidthsAndHeights();
            int arrayCount = reader.ReadInt32();
            for (int index = 0; index < arrayCount; index++)
            {
                int axisWidth = reader.ReadInt32();
                // Entries beyond the array length are still read, which keeps the stream aligned,
                // and then discarded. Stored values go straight into the array, without the
                // setter's range check or undo command.
                if (index < _yAxisWidth.Length)
                {
                    _yAxisWidth[index] = axisWidth;
                }
            }
            arrayCount = reader.ReadInt32();
            for (int index = 0; index < arrayCount; index++)
            {
                int axisHeight = reader.ReadInt32();
                if (index < _xAxisHeight.Length)
                {
                    _xAxisHeight[index] = axisHeight;
                }
            }
            // Goes through the setter, so a stored value outside 0..10000 throws here.
            AxisToLabelSpacing = reader.ReadInt32();
            if (thisVersion > 1)
            {
                this._shadowStyle = (ShadowStyle)reader.ReadInt32();
                this._shadowWidth = reader.ReadInt32();
                CommonComponents.General.TAColor shadowColor = new CommonComponents.General.TAColor();

                // If the color fails to read, the transparency is not read and false is passed
                // back to Read.
                retVal = shadowColor.Read(reader, log, o);
                if (retVal)
                {
                    this._shadowColor = shadowColor.Color;
                    this._shadowTransparency = reader.ReadInt32();
                }

                if (thisVersion > 2)
                {
                    // Version 3 stores the border style explicitly, replacing the value derived
                    // from the legacy boolean.
                    this._borderCurvesArea = (CurvesBorderStyle)reader.ReadInt32();
                }
            }
            else
            {
                // Version 1 records carry no shadow data, so the defaults fill in.
                this._shadowStyle = DefaultShadowStyle;
                this._shadowWidth = DefaultShadowWidth;
                this._shadowColor = DefaultShadowColor;
                this._shadowTransparency = DefaultShadowTransparency;
            }
            return retVal;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteEnumField(entityId, Fields.YAxesLayout, typeof(YAxesLayout),
                typeof(CalroVex.Common.LegacyTriFileFormat.YAxesLayout), (int)this._yAxesLayout);
            writer.WriteField(entityId, Fields.AutoSizeAxes, this._autoSizeAxes);
            writer.WriteField(entityId, Fields.StackedAxes, this._stackedAxes);
            // Written as true for any style other than Line; FastReadContent reads this same slot
            // back as the legacy boolean.
            writer.WriteLegacyFormatOnly(this._borderCurvesArea != CurvesBorderStyle.Line);

            int[] arrayToQueryLength = _yAxisWidth;
            int arrayLength = arrayToQueryLength.Length;
            // The count precedes the entries because the reader loops on it and skips extras.
            writer.WriteLegacyFormatOnly(arrayLength);
            for (int index = 0; index < arrayLength; index++)
            {
                // Each width becomes its own child entity holding the value and its index, and the
                // parent entity links to that child.
                EntityId axisEntityId = writer.GetNextEntityId();
                writer.WriteField(axisEntityId, Fields.YAxisWidth,_yAxisWidth[index]);
                writer.WriteField(axisEntityId, Fields.PositionInParent,index, TargetFormatFlags.EAV);
                writer.WriteField(entityId, Fields.YAxisWidthEntity, axisEntityId);

            }

            arrayToQueryLength = _xAxisHeight;
            arrayLength = arrayToQueryLength.Length;
            writer.WriteLegacyFormatOnly(arrayLength);
            for (int index = 0; index < arrayLength; index++)
            {
                EntityId axisEntityId = writer.GetNextEntityId();
                writer.WriteField(axisEntityId, Fields.XAxisHeight, _xAxisHeight[index]);
                writer.WriteField(axisEntityId, Fields.PositionInParent, index, TargetFormatFlags.EAV);
                writer.WriteField(entityId, Fields.XAxisHeightEntity, axisEntityId);
            }
            writer.WriteField(entityId, Fields.AxisToLabelSpacing, this._axisToLabelSpacing);
            writer.WriteField(entityId, Fields.ShadowStyle, (int)_shadowStyle);
            writer.WriteField(entityId, Fields.ShadowWidth, _shadowWidth);
            // The color is written as a child TAColor entity whose id is stored on this entity;
            // FastReadContent reads it back with TAColor.Read.
            CommonComponents.General.TAColor shadowColor = new CommonComponents.General.TAColor(_shadowColor);
            EntityId? childEntityId = shadowColor.Write(writer, context);
            writer.WriteField(entityId, Fields.ShadowColorEntity, childEntityId);
            writer.WriteField(entityId, Fields.ShadowTransparency, _shadowTransparency);
            // Written last, matching the read that only version 3 records perform.
            writer.WriteEnumField(entityId, Fields.CurvesBorderStyle, typeof(CurvesBorderStyle),
                typeof(CalroVex.Common.LegacyTriFileFormat.CurvesBorderStyle), (int)_borderCurvesArea);

        }

        /// <summary>
        /// The current format is 3; FastReadContent branches on versions above 1 and above 2.
        /// </summary>
        public byte Version => SerializationVersion;

        #endregion Fast Read and Write

        #region IGraphObjectUndo Members

        public bool Undoing
        {
            get
            {
                // Reads and writes the owning graph's flag instead of keeping one here.
                return _mainGraph.Undoing;
            }
            set
            {
                _mainGraph.Undoing = value;
            }
        }

        public void LoadMemento(Stream stream)
        {
            // Restores state through GraphCommand.LoadMemento with this layout as the target.
            GraphCommand.LoadMemento(stream, this);
        }

        public void OnPropertiesChanged()
        {
            if (_mainGraph != null)
            {
                _mainGraph.OnPropertiesChanged();
            }
        }
        #endregion IGraphObjectUndo Members


        public bool CanUndo
        {
            get 
            {
                // Reports false when there is no owning graph.
                return (_mainGraph != null) && _mainGraph.CanUndo;
            }
        }

        #region Settings Undo/Redo Support
        private GraphCommand StartChangeSettings([Localizable(false)] string propertyName)
        {
            // Every setting here uses the TextSettingsChanged action, and the property name picks
            // the undo text. The command is created before the field changes and completed by
            // StoreMementoNew afterwards, so it spans the change.
            return new GraphCommandAutoStore(this, GraphAction.TextSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName));
        }

        private void CompleteChangeSettings(GraphCommand command)
        {
            // For plain settings the new state is stored, the action is reported, and then the
            // contents are marked changed, in that order.
            command.StoreMementoNew(this);
            _mainGraph.OnActionOccurred(new GraphCommandEventArgs(command));
            _mainGraph.OnGraphContentsChanged();
        }

        private void CompleteChangeYAxesLayout(GraphCommand command)
        {
            command.StoreMementoNew(this);
            OnYAxesLayoutChanged(command);
        }

        private void CompleteChangeGraphLayout(bool rescaleRequired, GraphCommand command)
        {
            command.StoreMementoNew(this);
            // rescaleRequired is passed straight to the graph's layout handler.
            _mainGraph.OnGraphLayoutChanged(rescaleRequired, command);
        }

        #endregion Settings Undo/Redo Support

        #region GraphLayout Data Variables
        #region Constant Defines (except for Version)

        /// <summary>
        /// The axis sizes are ten-thousandths of the bounding rectangle, so 1200 means 12 percent;
        /// the spacing default sits within the same 0..10000 limit.
        /// </summary>
        public const int DefaultAxisToLabelSpacing = 800;
        public const int DefaultYAxisWidth = 1200;
        public const int DefaultXAxisHeight = 1200;
        public const bool DefaultAutoSizeAxes = true;
        public const YAxesLayout DefaultYAxesLayout = YAxesLayout.AllOutside;
        public const int DefaultShadowWidth = 6;
        /// <summary>
        /// The default shadow covers all four sides.
        /// </summary>
        public const ShadowStyle DefaultShadowStyle = ShadowStyle.Top | ShadowStyle.Right | ShadowStyle.Left | ShadowStyle.Bottom;
        /// <summary>
        /// Color cannot be const, so this default is a public instance field.
        /// </summary>
        public Color DefaultShadowColor = Color.Gray;
        public const int DefaultShadowTransparency = 75;

        #endregion Constant Defines (except for Version)

        #region Private Data Variables

        /// <summary>
        /// Fields added at the end of the record need a matching version branch in FastReadContent.
        /// </summary>
        private const int SerializationVersion = 3;
        private readonly MainGraph _mainGraph;
        private YAxesLayout _yAxesLayout;
        private bool _autoSizeAxes;
        private bool _stackedAxes;
        private CurvesBorderStyle _borderCurvesArea = CurvesBorderStyle.Line;
        private int _axisToLabelSpacing = GraphLayout.DefaultAxisToLabelSpacing;
        /// <summary>
        /// Holds four Y widths and two X heights, sized in Initialize.
        /// </summary>
        private int[] _yAxisWidth;
        private int[] _xAxisHeight;
        private int _shadowWidth;
        private ShadowStyle _shadowStyle;
        private Color _shadowColor;
        private int _shadowTransparency;

        #endregion Private Data Variables
        #endregion GraphLayout Data Variables
    }
}
