/*
 * Holds the tick mark and tick label settings of one axis and makes every change undoable. Each
 * setter that sees a new value opens a GraphCommandAutoStore before assigning. OnSettingsChanged
 * then stores the new state on that command and raises SettingsChanged. Undo state lives in the
 * MainGraph given at construction, and with a null graph Undoing and CanUndo report false.
 * FastWriteContent writes the settings field by field, and FastReadContent reads them back in the
 * same order, inside the PreRead and PostRead calls of FastSerializationReadHelper2.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// How the ticks of an axis and their labels look: the tick mark style, which ticks are
    /// labelled, how overlapping labels are handled, how log labels are shown and the label
    /// fonts. Each change is recorded for undo and raises SettingsChanged.
    /// </summary>
    public class TickPresentation : ITickPresentation, IWritable, ILegacyFormatReadable, IVersionable, IGraphObjectUndo
    {
        /// <summary>
        /// Passed as Version to both the write helper and the read helper, with ObjectTypeId.
        /// </summary>
        private const int SerializationVersion = 1;

        /// <summary>
        /// These defaults feed the field initializers below and ResetToDefaults, so a new object
        /// and a reset one start from the same values.
        /// </summary>
        private const TickMarkStyle DefaultStyle = TickMarkStyle.Outside;
        private const TickLabelStyle DefaultLabelStyle = TickLabelStyle.AllTicks;
        private const TickLabelOverlapStyle DefaultLabelOverlapStyle = TickLabelOverlapStyle.Hide;
        private const LogTickLabelStyle DefaultLogLabelStyle = LogTickLabelStyle.DisplayValue;
        private const float DefaultMajorTickFontSize = 12;
        /// <summary>
        /// A size of 0 means no separate minor size, and GetFont then gives inner ticks the major
        /// font at its own size.
        /// </summary>
        private const int DefaultMinorTickFontSize = 0;
        private const bool DefaultDisplayTicksAtOtherSide = false;

        /// <summary>
        /// May be null; Undoing and CanUndo then report false, setting Undoing does nothing, and
        /// OnPropertiesChanged is skipped.
        /// </summary>
        private readonly MainGraph _mainGraph;

        private TickMarkStyle _style = DefaultStyle;
        private TickLabelStyle _labelStyle = DefaultLabelStyle;
        private TickLabelOverlapStyle _labelOverlapStyle = DefaultLabelOverlapStyle;
        private LogTickLabelStyle _logLabelStyle = DefaultLogLabelStyle;
        private FontSettings _majorTickFont = FontSettings.GetDefaultFontSettings(DefaultMajorTickFontSize);
        private int _minorTickFontSize = DefaultMinorTickFontSize;
        private bool _displayTicksAtOtherSide = DefaultDisplayTicksAtOtherSide;

        public TickPresentation(MainGraph mainGraph)
        {
            _mainGraph = mainGraph;
        }

        public event EventHandler<LocalAxisEventArgs> SettingsChanged;

        public TickMarkStyle Style
        {
            get { return _style; }
            set
            {
                if (_style != value)
                {
                    // The command is opened while the old value is still in the field.
                    // OnSettingsChanged stores the new state on it after the assignment.
                    GraphCommandAutoStore command = StartChangeSettings(nameof(Style));
                    _style = value;
                    // A change of tick style asks listeners for Reposition, like every setting
                    // here except DisplayTicksAtOtherSide.
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Reposition, AxisPartChanged.TickPresentation, command));
                }
            }
        }

        public TickLabelStyle LabelStyle
        {
            get { return _labelStyle; }
            set
            {
                if (_labelStyle != value)
                {
                    GraphCommandAutoStore command = StartChangeSettings(nameof(LabelStyle));
                    _labelStyle = value;
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Reposition, AxisPartChanged.TickPresentation, command));
                }
            }
        }

        public TickLabelOverlapStyle LabelOverlapStyle
        {
            get { return _labelOverlapStyle; }
            set
            {
                if (_labelOverlapStyle != value)
                {
                    GraphCommandAutoStore command = StartChangeSettings(nameof(LabelOverlapStyle));
                    _labelOverlapStyle = value;
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Reposition, AxisPartChanged.TickPresentation, command));
                }
            }
        }

        public LogTickLabelStyle LogLabelStyle
        {
            get { return _logLabelStyle; }
            set
            {
                if (_logLabelStyle != value)
                {
                    GraphCommandAutoStore command = StartChangeSettings(nameof(LogLabelStyle));
                    _logLabelStyle = value;
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Reposition, AxisPartChanged.TickPresentation, command));
                }
            }
        }

        public FontSettings MajorTickFont
        {
            get { return _majorTickFont; }
            set
            {
                // The value is checked for null before it is compared with the current font.
                CheckParameter.ForNull(value, "MajorTickFont");
                if (_majorTickFont != value)
                {
                    GraphCommandAutoStore command = StartChangeSettings(nameof(MajorTickFont));
                    _majorTickFont = new FontSettings(value);
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Reposition, AxisPartChanged.TickPresentation, command));
                }
            }
        }

        /// <summary>
        /// The font size of the inner tick labels; 0 uses the major tick font's size.
        /// </summary>
        public int MinorTickFontSize
        {
            get { return _minorTickFontSize; }
            set
            {
                if (_minorTickFontSize != value)
                {
                    GraphCommandAutoStore command = StartChangeSettings(nameof(MinorTickFontSize));
                    _minorTickFontSize = value;
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Reposition, AxisPartChanged.TickPresentation, command));
                }
            }
        }

        /// <summary>
        /// Also draws the tick marks on the far side of the plot area.
        /// </summary>
        public bool DisplayTicksAtOtherSide
        {
            get { return _displayTicksAtOtherSide; }
            set
            {
                if (_displayTicksAtOtherSide != value)
                {
                    GraphCommandAutoStore command = StartChangeSettings(nameof(DisplayTicksAtOtherSide));
                    _displayTicksAtOtherSide = value;
                    // This is the only setting that raises Redraw instead of Reposition.
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Redraw, AxisPartChanged.TickPresentation, command));
                }
            }
        }

        /// <summary>
        /// AnyTickLabeling and NoTickLabeling are exact opposites, both derived from _labelStyle
        /// alone.
        /// </summary>
        public bool AnyTickLabeling
        {
            get { return _labelStyle != TickLabelStyle.None; }
        }

        public bool NoTickLabeling
        {
            get { return _labelStyle == TickLabelStyle.None; }
        }

        public bool LabelAllTicks
        {
            get { return _labelStyle == TickLabelStyle.AllTicks; }
        }

        public bool LabelOuterTicksOnly
        {
            get { return _labelStyle == TickLabelStyle.OuterTicksOnly; }
        }

        /// <summary>
        /// The outer (first and last) tick labels use the major tick font; the others use it at
        /// the minor size when one is set. The size is scaled by fontRatio.
        /// </summary>
        public Font GetFont(bool isOuterTick, float fontRatio)
        {
            // With a minor size of 9 and fontRatio 1.5, an outer tick gets the major font scaled
            // by 1.5. An inner tick gets the major font's name and style at size 9, scaled by 1.5.
            // With a size of 0 or below, inner and outer ticks both get the major font.
            if (isOuterTick || _minorTickFontSize <= 0)
            {
                return _majorTickFont.GetFont(fontRatio);
            }
            // A new FontSettings is built on each call, so the stored major font keeps its own
            // size.
            return new FontSettings(_majorTickFont.FontName, _minorTickFontSize, _majorTickFont.Style).GetFont(fontRatio);
        }

        /// <summary>
        /// Gives the destination this presentation's tick marks, labels and tick fonts, through
        /// its setters so the change is recorded and announced. The orientations of the two axes
        /// are passed by the caller; the settings are the same for either orientation.
        /// </summary>
        public void CopyTo(TickPresentation destination, bool destinationHorizontal, bool sourceHorizontal)
        {
            // A null destination is left alone: nothing is copied and no event is raised.
            if (destination == null)
            {
                return;
            }
            // Every value goes through the destination's setters. Only the settings that differ
            // there record an undo command and raise SettingsChanged, one command for each.
            destination.Style = _style;
            destination.LabelStyle = _labelStyle;
            destination.LabelOverlapStyle = _labelOverlapStyle;
            destination.LogLabelStyle = _logLabelStyle;
            destination.MajorTickFont = _majorTickFont;
            destination.MinorTickFontSize = _minorTickFontSize;
            destination.DisplayTicksAtOtherSide = _displayTicksAtOtherSide;
        }

        /// <summary>
        /// These go through the setters, so each setting that is not at its default becomes its own
        /// undoable change with its own event. MajorTickFont gets a fresh default FontSettings.
        /// </summary>
        public void ResetToDefaults()
        {
            Style = DefaultStyle;
            LabelStyle = DefaultLabelStyle;
            LabelOverlapStyle = DefaultLabelOverlapStyle;
            LogLabelStyle = DefaultLogLabelStyle;
            MajorTickFont = FontSettings.GetDefaultFontSettings(DefaultMajorTickFontSize);
            MinorTickFontSize = DefaultMinorTickFontSize;
            DisplayTicksAtOtherSide = DefaultDisplayTicksAtOtherSide;
        }

        #region IWritable / IVersionable methods
        public byte Version => SerializationVersion;

        /// <summary>
        /// Identifies this object's content in the stream and is given to both the read helper and
        /// the write helper.
        /// </summary>
        public short ObjectTypeId => 8711;

        /// <summary>
        /// Reads in the order FastWriteContent writes: style, label style, overlap style, log
        /// label style, major tick font, minor tick font size, ticks at the other side.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The four enum settings are stored as Int32 values and cast straight back to their
            // enum types.
            _style = (TickMarkStyle)reader.ReadInt32();
            _labelStyle = (TickLabelStyle)reader.ReadInt32();
            _labelOverlapStyle = (TickLabelOverlapStyle)reader.ReadInt32();
            _logLabelStyle = (LogTickLabelStyle)reader.ReadInt32();
            FontSettings font = new FontSettings();
            bool success = font.Read(reader, log, o);
            // If the font fails to read, the minor size and the other-side flag are not read. The
            // old font, size and flag are kept, and false is returned. The four enum settings read
            // above stay changed.
            if (success)
            {
                _majorTickFont = font;
                _minorTickFontSize = reader.ReadInt32();
                _displayTicksAtOtherSide = reader.ReadBoolean();
            }
            return success;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // This order must match FastReadContent exactly, since fields are read back by
            // position.
            writer.WriteField(entityId, Fields.TickMarkStyle, (int)_style);
            writer.WriteField(entityId, Fields.TickLabelStyle, (int)_labelStyle);
            writer.WriteField(entityId, Fields.TickLabelOverlapStyle, (int)_labelOverlapStyle);
            writer.WriteField(entityId, Fields.LogTickLabelStyle, (int)_logLabelStyle);
            // The major font is written as its own entity. This object's Font field holds only the
            // id that Write returns.
            EntityId? fontId = _majorTickFont.Write(writer, context);
            writer.WriteField(entityId, Fields.Font, fontId);
            writer.WriteField(entityId, Fields.MinorTickFontSize, _minorTickFontSize);
            writer.WriteField(entityId, Fields.DisplayTicksAtOtherSide, _displayTicksAtOtherSide);
        }

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            // When PreRead fails nothing is read, PostRead is not called and false is returned.
            if (readHelper.PreRead(out _, out _))
            {
                // PostRead is called even when the content read fails; the content result is what
                // Read returns.
                var result = FastReadContent(reader, log, o);
                readHelper.PostRead();
                return result;
            }
            return false;
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The id got here is the one the content is written under and the one returned to the
            // caller.
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }
        #endregion

        #region IGraphObjectUndo methods
        public bool Undoing
        {
            // Undo state belongs to the graph, so every object sharing the graph sees the same
            // Undoing flag.
            get => _mainGraph != null && _mainGraph.Undoing;
            set
            {
                if (_mainGraph != null)
                {
                    _mainGraph.Undoing = value;
                }
            }
        }

        public void LoadMemento(Stream stream)
        {
            // GraphCommand.LoadMemento restores this object's fields from the stream before
            // listeners are told.
            GraphCommand.LoadMemento(stream, this);
            // Raised with no command, so loading a memento records no further undo step.
            OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Reposition, AxisPartChanged.TickPresentation));
        }

        public void OnPropertiesChanged()
        {
            _mainGraph?.OnPropertiesChanged();
        }

        public bool CanUndo => _mainGraph != null && _mainGraph.CanUndo;
        #endregion

        private void OnSettingsChanged(LocalAxisEventArgs eventArgs)
        {
            // The command is null only when a memento is loaded. Otherwise the new state is stored
            // on it before any SettingsChanged handler runs.
            eventArgs.Command?.StoreMementoNew(this);
            SettingsChanged?.Invoke(this, eventArgs);
        }

        private GraphCommandAutoStore StartChangeSettings([Localizable(false)] string propertyName)
        {
            // The undo text is looked up by property name. The setters pass nameof, so a renamed
            // property keeps its own text key.
            return new GraphCommandAutoStore(this, GraphAction.TickMarkSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName));
        }
    }
}
