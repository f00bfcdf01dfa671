using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Axis {
    /// <summary>
    /// AxesCommonSettings contains axes settings that are shared amongst all axes
    /// </summary>
    public class AxesCommonSettings : IAxesCommonSettings, IWritable, ILegacyFormatReadable, IVersionable, IGraphObjectUndo {
        #region Construction

        /// <summary>
        /// AxesCommonSettings Constructor
        /// </summary>
        /// <param name="mainGraph"></param>
        public AxesCommonSettings(MainGraph mainGraph) {
            _mainGraph = mainGraph;

            // Runs through the property setters, so each default is wrapped in an undo command as
            // well. This needs _mainGraph to be assigned first, or to be null.
            ResetToDefaults();
        }

        #endregion

        #region Events

        public event EventHandler<LocalAxisEventArgs> SettingsChanged;

        #endregion
        #region Public Properties

        /// <summary>
        /// Object Id For Serialization
        /// </summary>
        public short ObjectTypeId {
            get { return 8760; }
        }

        public byte Version {
            get { return SerializationVersion; }
        }

        /// <summary>
        /// Set/Get  the label font
        /// </summary>
        public FontSettings LabelFont {
            get { return _labelFont; }
            set {
                // The null check lets the first assignment through even when value is null. A null
                // label font is allowed, unlike the major tick font.
                if (null == _labelFont || _labelFont != value) {
                    GraphCommandAutoStore command = StartChangeSettings("AxisLabelFont");
                    _labelFont = value;
                    CompleteChangeSettings(AxisAction.Reposition, AxisPartChanged.Presentation, command);
                }
            }
        }

        /// <summary>
        /// Gets or Sets the Major Tick Label Font 
        /// </summary>
        public FontSettings MajorTickFont {
            get { return _majorTickFont; }
            set {
                CheckParameter.ForNull(value, "The major tick font cannot be null.");
                if (_majorTickFont != value) {
                    GraphCommand command = StartChangeSettings("MajorTickFont");
                    _majorTickFont = value;
                    CompleteChangeSettings(AxisAction.Reposition, AxisPartChanged.TickPresentation, command);
                }
            }
        }

        /// <summary>
        /// Gets or Sets the Minor Tick Font Size
        /// A value of Zero indicate unused not overriding the major
        /// </summary>
        public int MinorTickFontSize {
            get { return _minorTickFontSize; }
            set {
                int fontSize = value;

                // Zero means "use the major tick size" and skips validation. Other values must
                // pass FontHandler, and the error text quotes 8 to 72.
                if (0 != value) {
                    if (!FontHandler.IsValidFontSize(ref fontSize)) {
                        throw new PropertyValueOutOfRangeException("value", value,
                            String.Format(CultureInfo.CurrentCulture, Resources.InvalidMinorTickFontSize,
                            8, 72),
                            Resources.AxisSettings_Title);
                    }
                }
                // The comparison uses the raw value, but the stored value is the one
                // IsValidFontSize may have adjusted through its ref argument.
                if (_minorTickFontSize != value) {
                    GraphCommand command = StartChangeSettings("MinorTickFontSize");
                    _minorTickFontSize = fontSize;
                    CompleteChangeSettings(AxisAction.Reposition, AxisPartChanged.TickPresentation, command);
                }
            }
        }

        /// <summary>
        /// All fonts are same size
        /// </summary>
        public bool AllFontsSameSize {
            get {
                // Zero or a negative size means there is no override, so every font has the major
                // size.
                return ((_minorTickFontSize <= 0) ||
                    (FloatRange.AreValuesEqual(_minorTickFontSize, _majorTickFont.Size)));
            }
        }

        /// <summary>
        /// This must be directly implemented to prevent commands from
        /// being created on a reqest to undo.
        /// </summary>
        public bool Undoing {
            get { return (null != _mainGraph) && _mainGraph.Undoing; }
            set {
                if (null != _mainGraph) {
                    _mainGraph.Undoing = value;
                }
            }
        }

        /// <summary>
        /// Verify that an undo command may be executed.
        /// </summary>
        public bool CanUndo {
            get { return (null != _mainGraph) && _mainGraph.CanUndo; }
        }

        #endregion
        #region IFastSerialize Members

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o) {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int size;

            var success = helper.PreRead(out version, out size);
            if (success) {
                success = FastReadContent(reader, log, o);
                helper.PostRead();
            }

            return success;
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null) {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        #endregion

        public void ResetToDefaults()
        {
            LabelFont =  FontSettings.GetDefaultFontSettings(12);
            MajorTickFont =  FontSettings.GetDefaultFontSettings(12);
            MinorTickFontSize = 0;
        }

        /// <summary>
        /// Loads the mementos found in the stream.
        /// </summary>
        /// <param name="stream">The stream containing the command.</param>
        public void LoadMemento(Stream stream) {
            GraphCommand.LoadMemento(stream, this);
        }

        /// <summary>
        /// This must be directly implemented to prevent Javascript errors
        /// caused by writing text directly to the document, bypassing the
        /// attempt to locate and update the graph image.
        /// </summary>
        public void OnPropertiesChanged() {
            if (null != _mainGraph) {
                _mainGraph.OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Copy all of the axes common setting's tick settings to the destination axe common settings
        /// </summary>
        /// <param name="destination">The destination axe common settings to copy</param>
        internal void CopyTo(AxesCommonSettings destination) {
            // Copies field by field into new FontSettings objects, so the two instances share no
            // font objects. This bypasses the setters, so no undo command is recorded.
            destination._labelFont = new FontSettings(this._labelFont);
            destination._majorTickFont = new FontSettings(this._majorTickFont);
            destination._minorTickFontSize = this._minorTickFontSize;

            // Fire a change event on the destination for updating the major tick font, and minor tick font on the ui
            destination.OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Reposition, AxisPartChanged.Presentation, null));
        }

        /// <summary>
        /// This fires a settings changed event.
        /// </summary>
        /// <param name="e">The event args describing the change.</param>
        private void OnSettingsChanged(LocalAxisEventArgs e) {
            var handler = SettingsChanged;
            handler?.Invoke(this, e);
        }
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o) {
            var success = true;

            // The parts mask written by FastWriteContent decides whether the font block follows.
            // The fields must be read in the same order: label flag and font, major flag and font,
            // then minor size.
            var t = (GraphPartsToStore)reader.ReadInt32();

            if ((t & GraphPartsToStore.Presentation) != 0) {
                // The fonts and minor size are assigned through their fields, so loading records no
                // undo commands; one change event, with no command, follows a complete read.
                _labelFont = null;

                if (reader.ReadBoolean() == true) {
                    _labelFont = new FontSettings();
                    success = _labelFont.Read(reader, log, o);
                }

                if (success) {
                    if (reader.ReadBoolean() == true) {
                        _majorTickFont = new FontSettings();
                        success = _majorTickFont.Read(reader, log, o);
                    }

                    if (success) {
                        // A stored size outside the valid range fails the read.
                        var minorSize = reader.ReadInt32();
                        success = 0 == minorSize || FontHandler.IsValidFontSize(ref minorSize);
                        if (success) {
                            _minorTickFontSize = minorSize;
                            OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Reposition, AxisPartChanged.Presentation, null));
                        }
                    }
                }
            }

            return success;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context) {
            // The context may carry a GraphPartsToStore mask that limits what is written. A null
            // context writes everything.
            var parts = GraphPartsToStore.All;

            if (context != null) {
                parts = (GraphPartsToStore)context;
            }

            writer.WriteLegacyFormatOnly((int)parts);

            if ((parts & GraphPartsToStore.Presentation) != 0) {
                writer.WriteLegacyFormatOnly(_labelFont != null);

                if (_labelFont != null) {
                    var fontId = _labelFont.Write(writer, context);
                    writer.WriteField(entityId, Fields.LabelFont, fontId);
                }
                writer.WriteLegacyFormatOnly(_majorTickFont != null);

                if (_majorTickFont != null) {
                    var fontId = _majorTickFont.Write(writer, context);
                    writer.WriteField(entityId, Fields.MajorTickFont, fontId);
                }

                writer.WriteField(entityId, Fields.MinorTickFontSize, MinorTickFontSize, TargetFormatFlags.Tagged | TargetFormatFlags.Legacy);
            }
        }


        #region Public Methods

        /// <summary>
        /// Returns a string representing this object
        /// </summary>
        [Localizable(false)]
        public override string ToString()
        {
            // The string ends in "}" with no matching opening brace. It throws if either font is
            // null.
            string[] list = 
            {
                "LabelFont=",
                this._labelFont.ToString(),

                ",MajorTickFont=",
                this._majorTickFont.ToString(),

                ",MinorTickFontSize=",
                this._minorTickFontSize.ToString(CultureInfo.InvariantCulture),

                "}"
            };

            return string.Concat(list);
        }

        /// <summary>
        /// Inner (minor) tick labels use the major font face at MinorTickFontSize when that size is
        /// set. Outer ticks, or a zero size, use the major font. Both are scaled by the parent
        /// control's FontRatio. The caller owns the returned Font.
        /// </summary>
        public Font GetTickLabelFont(bool isOuterTick) {
            return !isOuterTick && MinorTickFontSize > 0 ?
                new Font(MajorTickFont.FontName, MinorTickFontSize * _mainGraph.ParentControl.FontRatio, MajorTickFont.Style) :
                MajorTickFont.GetFont(_mainGraph.ParentControl.FontRatio);
        }

        #endregion


        /// <summary>
        /// Captures the state before a change. It must run before the field is assigned, and
        /// CompleteChangeSettings captures the new state afterwards.
        /// </summary>
        private GraphCommandAutoStore StartChangeSettings(string propertyName) {
            var command = new GraphCommandAutoStore(this,
                GraphAction.AxesCommonSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName));
            command.StoreMementoPrevious(this);
            return command;

        }


        private void CompleteChangeSettings(AxisAction action, AxisPartChanged partsChanged, GraphCommand command) {
            CheckParameter.ForNull(command, "command");
            command.StoreMementoNew(this);
            OnSettingsChanged(new LocalAxisEventArgs(action, partsChanged, command));
        }

        #region Member Data

        /// <summary>
        /// A reference to the main graph.
        /// </summary>
        private readonly MainGraph _mainGraph;

        /// <summary>
        /// Stores the label font
        /// </summary>
        private FontSettings _labelFont;

        /// <summary>
        /// Stores the major tick font.
        /// </summary>
        private FontSettings _majorTickFont;

        /// <summary>
        /// Store the minor tick font size in points
        /// </summary>
        private int _minorTickFontSize;

        #endregion

        #region Constants

        /// <summary>
        /// Version 1 - Initial Serialization Version
        /// </summary>
        private const int SerializationVersion = 1;

        #endregion
    }
}
