/*
 * Holds the state of one text object on a graph: its text (plain or a rich-text package), font,
 * color, angle and layout offset. Each change is wrapped in an undo command.
 * StartChangeTextSettings opens a GraphCommandAutoStore when the parent records undo, and
 * CompleteChangeTextSettings stores the new memento, flags SizeChanged and raises
 * settings-changed. Ribbon commands take one of two paths: during inline editing they go to the
 * parent's GraphRichTextHandler and the edited text is copied back from the TextDisplay; otherwise
 * they change Font or color directly. Typing is grouped under one undo command from
 * CreateTypingCommand until CompleteTyping, and persistence writes a version-tagged block whose
 * older versions are read by skipping fields they lack.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Divelements.SandRibbon;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.RibbonSupport;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.RichText;
using System.Drawing.Text;
using CalroVex.CommonComponents.GeneralUI;

namespace CalroVex.CommonComponents.Graph.Text
{
    // Base class for all text objects drawn on a graph (axis labels, axis captions, legend, text...)
    internal class TextBaseObject : BorderedGraphObject, IGraphTextObject
    {
        // Increase this when persistence changes
        private const int ThisVersion = 4;

        // Extra space added to allow for drawing adjustments and provide extra whitespace for some text objects (like legend)
        public const float ExtraSpace = 2.0f;

        /// <summary>
        /// Stored text, either plain text or a rich-text package; null means no text at all, which
        /// is kept apart from an empty string and persisted with a presence flag.
        /// </summary>
        private string _text;
        /// <summary>
        /// Starts at the 12 point default font, the same value SetTextBaseObjectDefaults restores;
        /// the Text setter may overwrite it with the font found in incoming rich text.
        /// </summary>
        private FontSettings _font = FontSettings.GetDefaultFontSettings(12);
        private TAColor _color = new TAColor(Color.Black);
        private int _angle;
        /// <summary>
        /// Logical-unit shift of a rotated text's bounds from its Location, written by Position and
        /// subtracted on the next call, so repeated layout of an explicitly placed rotated text
        /// does not drift.
        /// </summary>
        private SizeF _offset;
        /// <summary>
        /// Open undo command for a run of typing; while it is non-null, the Text setter joins
        /// changes to it instead of opening its own command, so keystrokes form one undo step until
        /// CompleteTyping closes it.
        /// </summary>
        private GraphCommand _typingCommand;

        private int _selectionStart;
        private int _selectionLength;
        /// <summary>
        /// True only while an inline-edit formatting command or a persisted-state update is being
        /// applied; it makes the Text setter open its own undo command even when a typing command
        /// is open.
        /// </summary>
        private bool _changingInlineEdit;

        #region Constructors
        /// <summary>
        /// Overloads without an action type pass GraphObjectActions.All to the base class.
        /// </summary>
        protected TextBaseObject(MainGraph mainGraph) : base(mainGraph, GraphObjectActions.All)
        {
        }

        protected TextBaseObject(MainGraph mainGraph, GraphObjectActions actionType) : base(mainGraph, actionType)
        {
        }

        protected TextBaseObject() : base(GraphObjectActions.All)
        {
        }

        protected TextBaseObject(GraphObjectActions actionType) : base(actionType)
        {
        }

        #endregion
        #region Events
        /// <summary>
        /// Raised by the Text setter with no previous text, and by EndInlineEdit with the text from
        /// before editing and FromInlineEdit set.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        #endregion
        #region Properties
        /// <summary>
        /// Every text object reports itself as an Axis object drawn in the Axes part, unless a
        /// subclass overrides these.
        /// </summary>
        [Browsable(false)]
        public override GraphObjectType ObjectType => GraphObjectType.Axis;

        [Browsable(false)]
        public override DrawingPart ObjectDrawingPart => DrawingPart.Axes;

        [Browsable(false)]
        public GraphCommand TypingCommand => _typingCommand;

        [Browsable(false)]
        public string Text
        {
            get => _text;
            set
            {
                var caption = GetTextChangePropertyName();
                // Clearing to null only acts when text exists; with a typing command open, no new
                // command is made and the change joins the typing run, yet
                // CompleteChangeTextSettings still flags a resize and raises settings-changed.
                if (value == null)
                {
                    if (_text != null)
                    {
                        GraphCommand command = null;
                        if (_typingCommand == null)
                        {
                            command = StartChangeTextSettings(caption);
                        }
                        _text = null;
                        CompleteChangeTextSettings(command, ObjectNeedsResizing.Yes);
                        OnTextChanged();
                    }
                    return;
                }

                // The comparison uses the normalised text, and the normalised text is stored below,
                // so _text matches what TextMatches compares against.
                var newValue = RichTextHandler.FixNonRichText(value);
                // Comparing normalised text means a value that normalises to the stored text
                // raises no command, resize or event.
                if (_text != newValue)
                {
                    GraphCommand command = null;
                    // While inline editing, formatting commands set _changingInlineEdit so they
                    // get their own undo step instead of merging into typing.
                    if (_typingCommand == null || _changingInlineEdit)
                    {
                        command = StartChangeTextSettings(caption);
                    }

                    // Update Font and TextColor in case the Text belongs to a legend
                    var color = Color.Black;
                    // Font and color are taken from the first text record of the raw value, not
                    // the normalised one; the font is written straight into _font, bypassing the
                    // Font setter, so no second undo command and no font rewrite inside the text
                    // happen. The color is replaced only when a record was found.
                    if (GetFontAndColorFromRichText(Parent, value, ref _font, ref color))
                    {
                        _color = new TAColor(color);
                    }

                    // Stores the normalised form, which is what TextMatches compares against.
                    SetTextNoEvents(newValue);

                    CompleteChangeTextSettings(command, ObjectNeedsResizing.Yes);
                    OnTextChanged();
                }
            }
        }

        [Browsable(false)]
        public FontSettings Font
        {
            get => _font;
            set //for better performance font needs to be assigned and not retrieved from the property
            {
                if (_font != value)
                {
                    // Font returns _font here, so lastFont is the old font needed to locate and
                    // replace it inside rich text.
                    var lastFont = Font;
                    var command = StartChangeTextSettings("TextFontActual");
                    _font = value;

                    // For rich-text packages, the font is rewritten inside the text itself using
                    // the parent's working RichTextBox; Parent was already checked for null by
                    // StartChangeTextSettings.
                    if (!string.IsNullOrEmpty(_text) && RichTextHandler.IsRichTextPackage(_text))
                    {
                        var variableFontTable = _font.GetVariableFontTable();

                        _text = RichTextBoxHelper.ReplaceFontInRichText(lastFont, Font, variableFontTable, _text,
                            (RichTextBox) Parent.GraphRichTextHandler.WorkingControl);
                    }

                    CompleteChangeTextSettings(command, ObjectNeedsResizing.Yes);
                }
            }
        }

        /// <summary>
        /// Property-grid face of Font, browsable only on default objects through
        /// DefaultObjectAttributesProvider; the value is copied into a new FontSettings and passed
        /// to Font only when it differs, so undo and the rich-text rewrite still apply.
        /// </summary>
        [PropertyOrder(21)]
        [LocalizedCategory("Text_Category")]
        [DynamicAttributesProvider("DefaultObjectAttributesProvider")]
        public FontProperty TextBaseObject_FontActual
        {
            get => new FontProperty(_font);
            set
            {
                var font = new FontSettings((FontSettings) value);
                if (_font != font)
                {
                    Font = font;
                }
            }
        }

        /// <summary>
        /// The setter records no undo and raises nothing; ChangeTextColor and CopyDefaults call it
        /// from inside their own change handling.
        /// </summary>
        [Browsable(false)]
        public Color TextColor
        {
            get => _color.Color;
            set => _color = new TAColor(value);
        }

        [DefaultValue(0)]
        [Browsable(false)]
        public int TextAngle
        {
            get => _angle;
            // Any non-zero angle, together with non-empty text and a font, sends Position down the
            // rotated-layout path.
            set
            {
                if (_angle != value)
                {
                    var command = StartChangeTextSettings("TextAngle");
                    _angle = value;
                    CompleteChangeTextSettings(command, ObjectNeedsResizing.Yes);
                }
            }
        }

        [Browsable(false)]
        public SizeF Offset
        {
            get => _offset;
            protected set => _offset = value;
        }

        /// <summary>
        /// Inline-edit selection, persisted in version 4 and later so it survives a save and load.
        /// </summary>
        [Browsable(false)]
        public int SelectionStart
        {
            get => _selectionStart;
            set => _selectionStart = value;
        }

        [Browsable(false)]
        public int SelectionLength
        {
            get => _selectionLength;
            set => _selectionLength = value;
        }

        [Browsable(false)]
        public bool ChangingInlineEdit => _changingInlineEdit;

        [Browsable(false)]
        public bool TextIsNotRichText { get; set; }

        /// <summary>
        /// Set by CompleteChangeTextSettings when a resize is requested and cleared at the start of
        /// each non-completing Position call.
        /// </summary>
        [Browsable(false)]
        public bool SizeChanged { get; protected set; }

        #endregion
        #region Protected Properties
        /// <summary>
        /// Rich-text snapshot taken when inline editing starts; HasTextChangedDuringInlineEdit
        /// compares against it and EndInlineEdit reports it as the previous text.
        /// </summary>
        protected string TextBeforeTyping { get; set; }

        /// <summary>
        /// Holds the AutoSize mode to restore when inline editing ends, because editing forces
        /// AutoSizeType.Both.
        /// </summary>
        private AutoSizeType AutoSizeBeforeInlineEdit { get; set; }

        #endregion
        #region IFastSerializable
        /// <summary>
        /// The type id and Version tag each serialized block through the fast serialization
        /// helpers; readers branch on the version read back, not on ThisVersion.
        /// </summary>
        [Browsable(false)]
        public short ObjectTypeId => 8735;

        [Browsable(false)]
        public byte Version => ThisVersion;

        #endregion
        #region IFontMenuHandler
        [Browsable(false)]
        public string FontName => Font.FontName;

        [Browsable(false)]
        public int FontSize
        {
            // During inline editing the size comes from the rich-text handler rather than the
            // object's Font; otherwise Font.Size is truncated, so 10.5 reports as 10.
            get => IsInlineEditing && Parent != null ? Parent.GraphRichTextHandler.FontSize : (int) Font.Size;
            set
            {
                if (IsInlineEditing && Parent != null)
                {
                    // The getter also reads from the handler here, so setting the size it already
                    // reports skips OnInlineEditFontChanged.
                    if (FontSize != value)
                    {
                        Parent.GraphRichTextHandler.FontSize = value;
                        OnInlineEditFontChanged();
                    }
                }
                else
                {
                    // Changing _font in place and assigning it back would compare equal to the
                    // current font and skip the setter, so a copy is changed instead.
                    var font = new FontSettings(Font);
                    font.Size = value;
                    Font = font;
                }
            }
        }

        [Browsable(false)]
        public bool InitializingFontComboBox { get; set; }

        #endregion

        #region Public Methods

        // Usually to be used per case, as replacing the RichText package with something else may result in huge amount of lost of info
        // Mostly this is to be used when handling legacy code or complex calculations
        // Note that the stores text may have RichText functionality (text package) or simple text as the DisplayedText hanlde all cases.
        public void SetTextNoUndo(string newText)
        {
            // Unlike the Text setter, null is rejected and the value is stored as given, with no
            // normalisation, undo command, resize or TextChanged event.
            CheckParameter.ForNull(newText);
            _text = newText;
        }

        public bool TextMatches(string value)
        {
            // Null matches only a null text; other values are normalised the same way the Text
            // setter does, so a value the setter would ignore matches here.
            if (value == null)
            {
                return _text == null;
            }

            var fixedNewText = RichTextHandler.FixNonRichText(value);
            return _text == fixedNewText;
        }

        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics);
            if (DisplayObject == null)
            {
                return SizeF.Empty;
            }

            var displayObjectSize = (SizeF) Size.Empty;
            if (AutoSize != AutoSizeType.None)
            {
                displayObjectSize = DisplayObject.GetRequiredSize(graphics, whatToDraw);
                if (AutoSize == AutoSizeType.Both)
                {
                    return displayObjectSize;
                }
            }

            SizeF locationSize;
            // When the display object has no location, the object's logical Location converted to
            // client coordinates supplies the size.
            if (DisplayObject.Location.IsEmpty && Parent != null)
            {
                locationSize = Parent.LogicalToClient(Location).Size;
            }
            else
            {
                locationSize = DisplayObject.Location.Size;
            }

            if (AutoSize == AutoSizeType.None)
            {
                return locationSize;
            }

            return AutoSize == AutoSizeType.X
                ? new SizeF(displayObjectSize.Width, locationSize.Height)
                : new SizeF(locationSize.Width, displayObjectSize.Height);
        }

        public override RectangleF Position(Graphics graphics, RectangleF bounds,
            MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient, IGraphObjectsEnabled whatToDraw,
            bool ignoreWidthAndHeight = false)
        {
            CheckParameter.ForNull(graphics);
            CheckParameter.ForNull(mainGraphDisplay);
            // While an inline edit is completing, the current Location is returned without
            // repositioning and without resetting SizeChanged.
            if (DisplayObject is TextDisplay textDisplay && textDisplay.InlineEditCompleting)
            {
                return Location;
            }

            SizeChanged = false;

            // Unrotated text uses base positioning, which ignores width and height during inline
            // editing since AutoSize is then Both.
            var isRotated = _angle != 0 && !string.IsNullOrEmpty(_text) && _font != null;
            if (isRotated == false)
            {
                return base.Position(graphics, bounds, mainGraphDisplay, limitToClient, whatToDraw,
                    ignoreWidthAndHeight || IsInlineEditing);
            }

            //size = dimensions of area covered by rotated text (bounding rect)
            var sizes = GetTextSizes(graphics, out var size);
            // The rotated bounding size grows by the border and then by AddExtraSpace before
            // placement.
            size += GetBorderSize(graphics);
            size = AddExtraSpace(size);
            var d = bounds;
            var offsetX = 0.0f;
            var offsetY = 0.0f;
            // PositionXNotExplicit places non-explicit X modes and may adjust bounds by ref; for
            // explicit X, the previous offset is removed from Location, the rotated bounds' X is
            // added in client pixels, and that shift is saved in logical units for the next call.
            d = PositionXNotExplicit(d, size, ref bounds);
            if (XPosition == XDisplayPosition.Explicit)
            {
                d.X = mainGraphDisplay.MainGraph.XLogicalToClient(Location.X - _offset.Width) + sizes.RotatedBounds.X;
                var position = new RectangleF(0, 0, sizes.RotatedBounds.X, 0);
                offsetX = mainGraphDisplay.MainGraph.ClientToLogical(position).Width;
            }

            // Same scheme for Y: non-explicit placement first, then for explicit Y the old offset
            // is removed and the rotated bounds' Y re-added and recorded.
            d = PositionYNotExplicit(d, size, ref bounds);
            if (YPosition == YDisplayPosition.Explicit)
            {
                d.Y = mainGraphDisplay.MainGraph.YLogicalToClient(Location.Y - _offset.Height) + sizes.RotatedBounds.Y;
                var position = new RectangleF(0, 0, 0, sizes.RotatedBounds.Y);
                offsetY = mainGraphDisplay.MainGraph.ClientToLogical(position).Height;
            }

            _offset = new SizeF(offsetX, offsetY);
            // Width and height are rounded up so truncation cannot clip the rotated text, while X
            // and Y are truncated.
            DisplayObject.Location = new Rectangle((int) d.X, (int) d.Y, (int) Math.Ceiling(d.Width),
                (int) Math.Ceiling(d.Height));
            // Location is rebuilt in logical units from the new client rectangle, so it includes
            // the offset that the next call subtracts.
            Location = mainGraphDisplay.MainGraph.ClientToLogical(DisplayObject.Location);

            // Limit to client if required.
            if (limitToClient != LimitWithinFlags.None)
            {
                LimitObjectToClient(mainGraphDisplay, limitToClient);
            }

            // Returns bounds as adjusted by ref by the non-explicit placement helpers, not the
            // object's own rectangle.
            return bounds;
        }

        public override RectangleF PositionRelativeToGraph(Graphics graphics, RectangleF bounds,
            MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient)
        {
            // Uses a default GraphObjectsEnabled, since callers here give no drawing selection.
            return PositionRelativeToGraphCheckSize(graphics, bounds, mainGraphDisplay, limitToClient,
                new GraphObjectsEnabled());
        }

        #endregion
        #region Text Methods
        public override string ToString()
        {
            return _text != null ? "{Text=" + _text + "}" : "Undefined text object";
        }

        #endregion
        #region FastSerialization (File Persistency)

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            var ok = base.FastRead(reader, log, o);
            if (ok)
            {
                //must be (TextDisplay)
                if (!(DisplayObject is TextDisplay textDisplay))
                {
                    return false;
                }

                GraphPartsToStore parts = GraphPartsToStore.All;
                // Streams before version 2 carry no parts mask and are read as All.
                if (thisVersion >= 2)
                {
                    parts = (GraphPartsToStore) reader.ReadInt32();
                }

                // With IgnoreText the text was never written, so nothing is read and the current
                // _text is kept.
                if ((parts & GraphPartsToStore.IgnoreText) == 0)
                {
                    var hasText = reader.ReadBoolean();
                    _text = hasText ? reader.ReadString() : null;
                }

                // Each step runs only if the previous one succeeded: font, then color, then angle,
                // then the selection, which only streams newer than version 3 hold.
                ok = _font.FastRead(reader, log, o);
                if (ok)
                {
                    ok = _color.FastRead(reader, log, o);
                }

                if (ok)
                {
                    _angle = reader.ReadInt32();
                }

                if (ok && thisVersion > 3)
                {
                    _selectionStart = reader.ReadInt32();
                    _selectionLength = reader.ReadInt32();
                }

                // When state is read during inline editing, the editor is refreshed with
                // _changingInlineEdit raised, and the display cache is then cleared so the next
                // draw measures again.
                if (IsInlineEditing)
                {
                    _changingInlineEdit = true;
                    textDisplay.UpdateInlineEdit();
                    _changingInlineEdit = false;
                }

                textDisplay.ClearCache();
            }

            return ok;
        }

        private void FastWriteContent(BinaryWriter writer, object whatToStore)
        {
            base.FastWrite(writer, whatToStore);

            GraphPartsToStore parts = GraphPartsToStore.All;
            if (whatToStore != null)
            {
                parts = (GraphPartsToStore) whatToStore;
            }

            writer.Write((int) parts);

            // Check in the choice to store the text
            if ((parts & GraphPartsToStore.IgnoreText) == 0)
            {
                // A presence flag precedes the text, because BinaryWriter.Write(string) throws on
                // null, and it lets the reader restore null.
                writer.Write(_text != null);
                if (_text != null)
                {
                    writer.Write(_text);
                }
            }

            _font.FastWrite(writer, whatToStore);
            _color.FastWrite(writer, whatToStore);
            writer.Write(_angle);

            // No need to check for GraphPartsToStore.WithAllProperties as these only apply to inline text editing (that is never persisted)
            writer.Write(_selectionStart);
            writer.Write(_selectionLength);
        }

        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Inner class to handle object nesting if present
            var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            // Get object Id and version
            var ok = readHelper.PreRead(out var thisVersion, out _);
            if (ok)
            {
                ok = FastReadContent(reader, log, thisVersion, o);
                readHelper.PostRead();
            }

            return ok;
        }

        public override void FastWrite(BinaryWriter writer, object o)
        {
            // PreWrite and PostWrite bracket the content with the id and version header that
            // FastRead checks.
            var writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            writeHelper.PreWrite();
            FastWriteContent(writer, o);
            writeHelper.PostWrite();
        }

        #endregion
        #region Properties Change Handling (Undo/Redo + Properties Handling)
        public GraphCommand StartChangeTextSettings([Localizable(false)] string propertyName)
        {
            CheckParameter.ForNull(Parent);

            if (Parent.AddCommandToUndo)
            {
                return new GraphCommandAutoStore(this, GraphAction.TextSettingsChanged,
                    GraphStringPool.Instance.GetUndoString(propertyName));
            }

            return null;
        }

        public void CompleteChangeTextSettings(GraphCommand command, ObjectNeedsResizing needsResizing)
        {
            CompleteChangeTextSettings(command, needsResizing, ObjectVisibilityChanged.No);
        }

        public void CompleteChangeTextSettings(GraphCommand command, ObjectNeedsResizing needsResizing,
            ObjectVisibilityChanged visibilityChanged)
        {
            if (command != null)
            {
                command.StoreMementoNew(this);
            }

            if (needsResizing == ObjectNeedsResizing.Yes || needsResizing == ObjectNeedsResizing.ResizeNoClearCache)
            {
                SizeChanged = true;
            }

            OnSettingsChanged(new ObjectSettingsEventArgs(needsResizing, visibilityChanged, command));
        }

        public override void CopyDefaults(GraphBaseObject defaultObject)
        {
            var defaultText = defaultObject as TextBaseObject;
            CheckParameter.ForNull(defaultText, "The default text object cannot be null");
            if (defaultText != null)
            {
                Font = new FontSettings(defaultText.Font);
                TextColor = defaultText.TextColor;
                TextAngle = defaultText.TextAngle;
            }

            base.CopyDefaults(defaultObject);
        }

        public override void ResetToDefaults()
        {
            var eventArgs = new GraphObjectResetEventArgs(this);
            OnBeforeResetToDefaults(eventArgs, GraphAction.TextSettingsChanged, "Text_Reset");
            base.ResetToDefaults();
            SetTextBaseObjectDefaults();
            OnAfterResetToDefaults(eventArgs);
        }

        public void CacheTextFromUiThread(Graphics graphics, GraphObjectsEnabled whatToDraw)
        {
            if (DisplayObject is TextDisplay textDisplay)
            {
                textDisplay.CacheTextFromUiThread(graphics, whatToDraw);
            }
        }

        private void SetTextBaseObjectDefaults()
        {
            _font = FontSettings.GetDefaultFontSettings(12);
            _color = new TAColor(Color.Black);
            _angle = 0;
        }

        #endregion

        #region InlineEdit Starting
        public void StartInlineEdit()
        {
            if (DisplayObject is TextDisplay textDisplay)
            {
                textDisplay.StartInlineEdit();
            }
        }

        #endregion
        #region MenuCommand Handling
        public override bool IsCommandSupported(string command, IGraphSelectionCollection selection)
        {
            var supported = InlineEditSupport.IsCommandSupported(command);
            if (supported == false)
            {
                supported = base.IsCommandSupported(command, selection);
            }

            return supported;
        }

        public override bool IsCommandPreviewable(string command, IGraphSelectionCollection selection)
        {
            var previewable = false;
            switch (command)
            {
                case "FontSize":
                case "AlignLeft":
                case "AlignCenter":
                case "AlignRight":
                case "TextColorPicker":
                    previewable = true;
                    break;
            }

            if (!previewable)
            {
                previewable = base.IsCommandPreviewable(command, selection);
            }

            return previewable;
        }

        public override bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            var wasTweaked = false;
            switch (mi.MenuCmd)
            {
                case "FontSize":
                case "FontFamily":
                case "FontFamilyItems":
                case "FontFamilyItem":
                case "FontLarger":
                case "FontSmaller":
                case "FontBold":
                case "FontItalic":
                case "FontUnderline":
                case "Superscript":
                case "Subscript":
                    wasTweaked = TweakFontCommands(mi);
                    break;

                case "AlignLeft":
                case "AlignCenter":
                case "AlignRight":
                    wasTweaked = InlineEditSupport.TweakMenuItem(mi, this, string.Empty);
                    break;

                case "BackgroundColor":
                case "BackgroundColorPicker":
                case "TextColor":
                case "TextColorPicker":
                    wasTweaked = TweakColorCommands(mi);
                    break;
            }

            if (!wasTweaked)
            {
                wasTweaked = base.TweakMenuItem(mi, selection);
            }

            return wasTweaked;
        }

        public override bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi);

            var handled = true;
            switch (mi.MenuCmd)
            {
                case "FontFamilyItem":
                case "FontSize":
                case "FontLarger":
                case "FontSmaller":
                case "FontBold":
                case "FontItalic":
                case "FontUnderline":
                case "AlignLeft":
                case "AlignCenter":
                case "AlignRight":
                    if (IsInlineEditing)
                    {
                        HandleCommandInlineEditing(mi);
                    }
                    else
                    {
                        handled = HandleCommandNotEditing(mi);
                    }

                    break;

                case "Superscript":
                case "Subscript":
                    if (IsInlineEditing)
                    {
                        HandleCommandInlineEditing(mi);
                    }

                    break;

                default:
                    handled = false;
                    break;
            }

            if (!handled)
            {
                handled = base.HandleCommand(mi, selection);
            }

            return handled;
        }

        public override bool ColorPicked(MenuItemWrapper mi, Color selectedColor, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi);
            var colorHandled = false;
            switch (mi.MenuCmd)
            {
                case "TextColorPicker":
                case "BackgroundColorPicker":
                {
                    if (Parent != null)
                    {
                        if (IsInlineEditing)
                        {
                            ColorPickedInlineEdit(mi, selectedColor, selection);
                            colorHandled = true;
                        }
                        else if (mi.MenuCmd == "TextColorPicker")
                        {
                            ChangeTextColor(selectedColor);
                            colorHandled = true;
                        }
                    }

                    break;
                }
            }

            if (!colorHandled)
            {
                colorHandled = base.ColorPicked(mi, selectedColor, selection);
            }

            return colorHandled;
        }

        private void ChangeTextColor(Color selectedColor)
        {
            try
            {
                ChangingColor = true;
                var command = StartChangeTextSettings("TextColorProperty");
                TextColor = selectedColor;
                if (RichTextHandler.IsRichTextPackage(Text))
                {
                    SetTextNoEvents(Parent.GraphRichTextHandler.ChangeTextColor(Text, TextColor));
                }

                if (DisplayObject is TextDisplay textDisplay)
                {
                    textDisplay.ClearCacheBitmapOnly();
                }
                
                CompleteChangeTextSettings(command, ObjectNeedsResizing.No);
            }
            finally
            {
                ChangingColor = false;
            }
        }

        private void ColorPickedInlineEdit(MenuItemWrapper mi, Color selectedColor, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi);

            CompleteTyping();
            var command = StartChangeTextSettings(GetTextChangePropertyName(mi.MenuCmd));
            try
            {
                _changingInlineEdit = true;
                Parent.GraphRichTextHandler.ColorPicked(mi, selectedColor, selection);

                if (DisplayObject is TextDisplay textDisplay)
                {
                    SetTextNoUndo(textDisplay.InlineEditText);
                }

                CompleteChangeTextSettings(command, ObjectNeedsResizing.No);
            }
            finally
            {
                _changingInlineEdit = false;
            }
        }

        public override bool SelectedItemChanged(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi);
            var selectedItemHandled = false;
            if (mi.ContainedClass is Divelements.SandRibbon.ComboBox comboBox && Parent != null)
            {
                if (mi.MenuCmd == "FontSize")
                {
                    if (IsInlineEditing && !Parent.GraphRichTextHandler.InitializingFontComboBox)
                    {
                        CompleteTyping();
                        var command = StartChangeTextSettings(GetTextChangePropertyName(mi.MenuCmd));
                        _changingInlineEdit = true;
                        Parent.GraphRichTextHandler.SelectedItemChanged(mi, selection);
                        if (DisplayObject is TextDisplay textDisplay)
                        {
                            SetTextNoUndo(textDisplay.InlineEditText);
                        }

                        CompleteChangeTextSettings(command, ObjectNeedsResizing.Yes);
                        _changingInlineEdit = false;
                    }
                    else
                    {
                        FontHandler.SelectedItemChangedFontSize(comboBox, this);
                    }

                    selectedItemHandled = true;
                }
            }

            return selectedItemHandled;
        }

        #endregion

        #region Text Editing
        public void CreateTypingCommand()
        {
            if (_typingCommand == null && Parent != null && Parent.AddCommandToUndo)
            {
                _typingCommand = StartChangeTextSettings("Typing");
            }
        }

        public void CompleteTyping()
        {
            if (_typingCommand != null)
            {
                CompleteChangeTextSettings(_typingCommand, ObjectNeedsResizing.Yes);
                _typingCommand = null;
            }
        }

        public bool HasTextChangedDuringInlineEdit()
        {
            // This should always be called before disabling inline edit and before changing what the DisplayObject points to
            var hasTextChanged = true;
            if (!string.IsNullOrEmpty(TextBeforeTyping))
            {
                var text = MakeRichTextPackage();
                hasTextChanged = text != TextBeforeTyping;
            }

            return hasTextChanged;
        }

        public virtual void BeforeHide()
        {
            IsInlineEditing = false;
        }

        public void ChangeFontName(FontFamily fontFamily, bool keepSymbolFonts)
        {
            CheckParameter.ForNull(Parent);
            if (IsSelected)
            {
                if (IsInlineEditing)
                {
                    Parent.GraphRichTextHandler.ChangeFontName(fontFamily, keepSymbolFonts);
                    OnInlineEditFontChanged();
                }
                else
                {
                    var style = FontHandler.GetSupportedStyle(fontFamily, Font.Style);
                    var font = new FontSettings(Font) {FontName = fontFamily.Name, Style = style};
                    Font = font;
                }
            }
        }

        #endregion

        #region Protected Methods

        public void SetTextNoEvents(string value)
        {
            _text = value;
        }

        protected void OnTextChanged(string previousText = null, bool fromInlineEdit = false)
        {
            TextChanged?.Invoke(this, new TextChangedEventArgs
            {
                PreviousText = previousText,
                FromInlineEdit = fromInlineEdit
            });
        }

        protected RichTextSizes GetTextSizes(Graphics graphics, out SizeF size)
        {
            size = SizeF.Empty;

            if (!(DisplayObject is TextDisplay textDisplay))
            {
                return new RichTextSizes();
            }

            if (!string.IsNullOrEmpty(_text) && _font != null)
            {
                using (var font = _font.GetFont(FontRatio))
                {
                    if (AutoSize != AutoSizeType.None)
                    {
                        size = textDisplay.CachedTextSize;
                        var textToMeasure = RichTextHandler.ReplaceFontSize(FontRatio, _text);
                        var sizes = RichTextHandler.Measure(graphics, textToMeasure, TextAngle,
                            new Rectangle(0, 0, (int) size.Width, (int) size.Height), 0, font);
                        return sizes;
                    }

                    var borderSize = textDisplay.GetBorderSize(graphics);
                    size = textDisplay.Location.Size - borderSize - new SizeF(4.0f, 4.0f);
                    size = new SizeF(size.Width * FontRatio, size.Height * FontRatio);
                    if (size.Height >= 0 && size.Width >= 0)
                    {
                        return new RichTextSizes(size.Width, size.Height);
                    }
                }
            }

            return new RichTextSizes();
        }

        protected override void OnBackgroundColorChanged()
        {
            CheckParameter.ForNull(Parent);
            if (IsInlineEditing)
            {
                if (AnyBorder)
                {
                    Parent.GraphRichTextHandler.ChangeBackgroundColor(BorderBackgroundColor);
                }
            }
            else
            {
                if (RichTextHandler.IsRichTextPackage(Text))
                {
                    Text = Parent.GraphRichTextHandler.ChangeBackgroundColor(Text, BorderBackgroundColor);
                }
                
                if (DisplayObject is TextDisplay textDisplay)
                {
                    textDisplay.ClearCacheBitmapOnly();
                }
            }
        }

        protected override void OnInlineEditingStateChanged()
        {
            CheckParameter.ForNull(Parent);

            if (IsInlineEditing)
            {
                AutoSizeBeforeInlineEdit = AutoSize;
                AutoSize = AutoSizeType.Both;
                TextBeforeTyping = MakeRichTextPackage();
            }
            else
            {
                AutoSize = AutoSizeBeforeInlineEdit;
            }

            Parent.OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));

            if (DisplayObject is TextDisplay textDisplay)
            {
                textDisplay.OnInlineEditingStateChanged();
            }

            base.OnInlineEditingStateChanged();
        }

        private string MakeRichTextPackage()
        {
            var text = string.Empty;
            if (DisplayObject is TextDisplay textDisplay && !string.IsNullOrEmpty(Text))
            {
                text = textDisplay.MakeRichTextPackage();
            }

            return text;
        }

        protected override void OnSettingsChanged(ObjectSettingsEventArgs e)
        {
            var eventArgs = e;
            if (e.Command != null && e.Command.Action == GraphAction.BorderSettingsChanged)
            {
                if (e.NeedsResizing == ObjectNeedsResizing.Yes)
                {
                    var clearCache = true;
                    if (e is BorderSettingsEventArgs borderEventArgs)
                    {
                        if (borderEventArgs.PropertyChanged == BorderPropertyType.Style)
                        {
                            OnBackgroundColorChanged();
                        }
                        else
                        {
                            clearCache = false;
                        }
                    }

                    if (!clearCache)
                    {
                        eventArgs = new ObjectSettingsEventArgs(ObjectNeedsResizing.ResizeNoClearCache,
                            e.VisibilityChanged, e.Command);
                    }
                }
            }

            base.OnSettingsChanged(eventArgs);
        }

        private bool TweakFontCommands(MenuItemWrapper mi)
        {
            var wasTweaked = false;
            if (IsSelected && Parent != null)
            {
                if (IsInlineEditing)
                {
                    wasTweaked = InlineEditSupport.TweakMenuItem(mi, this, ItemTextSelection);
                }
                else
                {
                    // The whole-text title becomes the item's feature name, but only for commands
                    // that were actually tweaked.
                    var undoTitle = InlineEditSupport.GetToolTipTitle(mi, ItemAllText);
                    switch (mi.MenuCmd)
                    {
                        case "FontFamily":
                            FontHandler.TweakFontName(mi, _font.FontName, Parent, true);
                            mi.Enabled = true;
                            wasTweaked = true;
                            break;

                        case "FontSize":
                            FontHandler.TweakFontSize(mi, this, true);
                            mi.Enabled = true;
                            wasTweaked = true;
                            break;

                        case "FontLarger":
                        case "FontSmaller":
                            mi.Enabled = true;
                            wasTweaked = true;
                            break;

                        case "FontBold":
                            // Style items are not force-enabled here; TweakFontStyle alone decides
                            // their state.
                            FontHandler.TweakFontStyle(mi, Font, FontStyle.Bold, undoTitle, true);
                            wasTweaked = true;
                            break;

                        case "FontItalic":
                            FontHandler.TweakFontStyle(mi, Font, FontStyle.Italic, undoTitle, true);
                            wasTweaked = true;
                            break;

                        case "FontUnderline":
                            FontHandler.TweakFontStyle(mi, Font, FontStyle.Underline, undoTitle, true);
                            wasTweaked = true;
                            break;

                        case "FontFamilyItems":
                            FontHandler.TweakFontFamilyItems(mi, Parent);
                            mi.Enabled = true;
                            wasTweaked = true;
                            break;

                        case "FontFamilyItem":
                            mi.Enabled = true;
                            wasTweaked = true;
                            break;
                    }

                    if (wasTweaked)
                    {
                        mi.FeatureName = undoTitle;
                    }
                }
            }

            return wasTweaked;
        }

        private bool TweakColorCommands(MenuItemWrapper mi)
        {
            var wasTweaked = false;
            if (IsSelected && Parent != null)
            {
                if (IsInlineEditing)
                {
                    wasTweaked = InlineEditSupport.TweakMenuItem(mi, this, ItemTextSelection);
                }
                else
                {
                    var undoTitle = InlineEditSupport.GetToolTipTitle(mi, ItemAllText);

                    switch (mi.MenuCmd)
                    {
                        case "TextColorPicker":
                            Parent.ColorHandler.TweakStandardColors(mi, true, false);
                            mi.Enabled = true;
                            wasTweaked = true;
                            break;

                        case "TextColor":
                            mi.Enabled = true;
                            Parent.GraphRichTextHandler.TweakTextColor(mi, TextColor);
                            wasTweaked = true;
                            break;
                    }

                    if (wasTweaked && !string.IsNullOrEmpty(undoTitle))
                    {
                        mi.FeatureName = undoTitle;
                    }
                }
            }

            return wasTweaked;
        }

        #endregion
        #region Menu Handling Private Methods
        private void HandleCommandInlineEditing(MenuItemWrapper mi)
        {
            if (IsInlineEditing && Parent != null)
            {
                CompleteTyping();
                _changingInlineEdit = true;
                Parent.GraphRichTextHandler.HandleCommand(mi, true);
                if (DisplayObject is TextDisplay textDisplay)
                {
                    Text = textDisplay.InlineEditText;
                }
                _changingInlineEdit = false;
            }
        }

        private bool HandleCommandNotEditing(MenuItemWrapper mi)
        {
            CheckParameter.ForNull(mi);
            var handled = false;
            if (!IsInlineEditing)
            {
                switch (mi.MenuCmd)
                {
                    case "FontFamilyItem":
                        FontHandler.ChangeFontName(mi, this, false);
                        handled = true;
                        break;

                    case "FontLarger":
                        handled = IncreaseFontSize();
                        break;

                    case "FontSmaller":
                        handled = DecreaseFontSize();
                        break;

                    case "AlignLeft":
                    case "AlignCenter":
                    case "AlignRight":
                        handled = true;
                        break;

                    case "FontBold":
                        handled = ToggleFontStyle(FontStyle.Bold);
                        break;

                    case "FontItalic":
                        handled = ToggleFontStyle(FontStyle.Italic);
                        break;

                    case "FontUnderline":
                        handled = ToggleFontStyle(FontStyle.Underline);
                        break;
                }
            }

            return handled;
        }

        private bool IncreaseFontSize()
        {
            var increased = false;
            if (IsSelected && !IsInlineEditing)
            {
                FontSize = FontHandler.IncreaseFontSize(FontSize);
                increased = true;
            }

            return increased;
        }

        private bool DecreaseFontSize()
        {
            var decreased = false;
            if (IsSelected && !IsInlineEditing)
            {
                FontSize = FontHandler.DecreaseFontSize(FontSize);
                decreased = true;
            }

            return decreased;
        }

        private bool ToggleFontStyle(FontStyle fontStyle)
        {
            var toggledStyle = false;
            if (IsSelected && !IsInlineEditing)
            {
                Font = FontHandler.ToggleStyle(Font, fontStyle);
                toggledStyle = true;
            }

            return toggledStyle;
        }

        private string GetTextChangePropertyName()
        {
            if (IsInlineEditing && Parent != null)
            {
                var propertyName = GetTextChangePropertyName(Parent.GraphRichTextHandler.LastCommandHandled);
                Parent.GraphRichTextHandler.LastCommandHandled = "Undefined";
                return propertyName;
            }

            return "TextBaseObject_RichText";
        }

        [Localizable(false)]
        private string GetTextChangePropertyName(string command)
        {
            switch (command)
            {
                case "FontFamilyItem":
                    return "TextBaseObject_FontFamily";

                case "FontSize":
                    return "TextBaseObject_FontSize";

                case "FontLarger":
                    return "TextBaseObject_FontLarger";

                case "FontSmaller":
                    return "TextBaseObject_FontSmaller";

                case "FontBold":
                    return "TextBaseObject_FontBold";

                case "FontItalic":
                    return "TextBaseObject_FontItalic";

                case "FontUnderline":
                    return "TextBaseObject_FontUnderline";

                case "Superscript":
                    return "TextBaseObject_Superscript";

                case "Subscript":
                    return "TextBaseObject_Subscript";

                case "AlignLeft":
                    return "TextBaseObject_AlignLeft";

                case "AlignCenter":
                    return "TextBaseObject_AlignCenter";

                case "AlignRight":
                    return "TextBaseObject_AlignRight";

                case "TextColorPicker":
                    return "TextBaseObject_TextColor";

                case "BackgroundColorPicker":
                    return "TextBaseObject_BackColor";

                default:
                    return "TextBaseObject_Typing";
            }
        }

        private void OnInlineEditFontChanged()
        {
            if (DisplayObject is LegendDisplay legendDisplay)
            {
                legendDisplay.OnInlineEditFontChanged();
                OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.Yes, ObjectVisibilityChanged.No, null));
            }
        }

        #endregion

        #region General Support Methods

        protected SizeF AddExtraSpace(SizeF size)
        {
            //add some more for roundings and make it scale with font size
            var halfSpace = ExtraSpace * FontRatio;
            size += new SizeF(2 * halfSpace, 2 * halfSpace);
            return size;
        }

        public void DefaultObjectAttributesProvider(PropertyDescriptionAttributes attributes)
        {
            attributes.IsBrowsable = DefaultObject;
        }

        #endregion

        #region OverridenByDerived
        public void EndInlineEdit()
        {
            if (HasTextChangedDuringInlineEdit())
            {
                OnTextChanged(TextBeforeTyping, true);
            }
        }

        public override bool UpdatePositionAndFont(IGraphBaseObject sourceObject, bool initialUpdate)
        {
            var updated = base.UpdatePositionAndFont(sourceObject, initialUpdate);
            if (sourceObject is TextBaseObject baseObject)
            {
                if (_font.Size != baseObject.Font.Size)
                {
                    updated = true;
                    var fontSettings = new FontSettings(_font) {Size = baseObject.Font.Size};
                    Font = fontSettings;
                }
            }

            return updated;
        }

        #endregion

        #region GetFontAndColorFromRichText
        public static bool GetFontAndColorFromRichText(MainGraph mainGraph, string text,
            ref FontSettings font, ref Color textColor)
        {
            CheckParameter.ForNull(mainGraph);
            CheckParameter.ForNull(mainGraph.ParentControl);
            if (RichTextHandler.IsRichTextPackage(text) && mainGraph.ParentControl != null)
            {
                var found = false;
                using (var graphics = mainGraph.ParentControl.CreateGraphics())
                {
                    var recordCollection = RichTextHandler.Parse(graphics, text, 0);
                    for (var i = 0; i < recordCollection.Count; i++)
                    {
                        if (recordCollection[i] is RichTextRecordText recordText)
                        {
                            textColor = recordText.Color;
                            if (!textColor.IsKnownColor)
                            {
                                var color = ColorTranslator.FromOle(ColorTranslator.ToOle(textColor));
                                if (color.IsKnownColor)
                                {
                                    textColor = color;
                                }
                            }

                            font = recordText.FontSettings;
                            found = true;
                            break;
                        }
                    }
                }

                return found;
            }
            return false;
        }

        #endregion
    }
}
