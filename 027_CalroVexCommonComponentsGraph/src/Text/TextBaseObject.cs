using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using Divelements.SandRibbon;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using Button=Divelements.SandRibbon.Button;
using ComboBox=Divelements.SandRibbon.ComboBox;
using System.Collections;
using System.Collections.Generic;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.General;
using Immutable2;
using FontStyle = System.Drawing.FontStyle;

namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// Represents a text object which is also a base for more specific text objects. 
    /// Text objects are reference types that use <see cref="TextDisplay"/> for their display elements.
    /// </summary>
    public class TextBaseObject : BorderedGraphObject, IGraphTextObject, IFontMenuHandler
    {
        #region Other public events

        /// <summary>
        /// Event fired when the <see cref="Text"/> of the object has changed.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        #endregion

        #region Public constants

        /// <summary>
        /// The amount of space to add to the text to make sure it does not get clipped.
        /// </summary>
        public const float ExtraSpace = 2;

        #endregion

        #region Private members

        private const int ThisVersion = 4;

        private TAColor _color = new TAColor(Color.Black);
        private FontSettings _font = FontSettings.GetDefaultFontSettings(12);
        private SizeF _offset;
        private GraphCommand _typingCommand;
        private string _text;
        private int _angle;
        private int _selectionStart;
        private int _selectionLength;
        private bool _changingInlineEdit;
        #endregion

        #region Protected constructor

        /// <summary>
        /// This constructor is used by the designer only.
        /// </summary>
        /// <remarks>
        /// This should never be called by the user.  Instead he should call a regular constructor.
        /// </remarks>
        /// <doc>do</doc>
        protected TextBaseObject(MainGraph mainGraph)
            : base(mainGraph, GraphObjectActions.All)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mainGraph">Parent <see cref="MainGraph"/> containing the object.</param>
        /// <param name="actionType">The type of actions that are allowed on this object</param>
        /// <doc>do</doc>
        protected TextBaseObject(MainGraph mainGraph, GraphObjectActions actionType)
            : base(mainGraph, actionType)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <doc>do</doc>
        protected TextBaseObject()
            : base(GraphObjectActions.All)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="actionType">The type of actions that are allowed on this object</param>
        /// <doc>do</doc>
        protected TextBaseObject(GraphObjectActions actionType)
            : base(actionType)
        {
        }

        #endregion

        #region Public interface

        #region Properties

        /// <summary>
        /// Overrides <see cref="GraphObject.ObjectType"/>.
        /// </summary>
        /// <doc>do</doc>
        [Browsable(false)]
        public override GraphObjectType ObjectType => GraphObjectType.Axis;

        /// <summary>
        /// Overrides <see cref="GraphBaseObject.ObjectDrawingPart"/>
        /// </summary>
        /// <doc>do</doc>
        [Browsable(false)]
        public override DrawingPart ObjectDrawingPart => DrawingPart.Axes;

        /// <summary>
        /// Get the typing <see cref="GraphCommand"/> when typing on the <see cref="TextBaseObject"/>.
        /// </summary>
        /// <doc>do</doc>
        [Browsable(false)]
        public GraphCommand TypingCommand => _typingCommand;

        /// <summary>
        /// Text to display
        /// </summary>
        /// <remarks>
        /// Setting this text will fire the <see cref="GraphObject.SettingsChanged"/> event.
        /// </remarks>
        /// <doc>do</doc>
        [Browsable(false)]
        public string Text
        {
            get => _text;
            set
            {
                // The name is taken before any change because, while inline editing, the lookup
                // also resets LastCommandHandled to "Undefined".
                string textChangePropertyName = GetTextChangePropertyName();

                // Null is stored as is, without normalization; the change is raised only when the
                // existing text was not already null.
                if (value == null)
                {
                    if (_text != null)
                    {
                        GraphCommand command = null;
                        // While a typing command is open, the change goes into that command and no
                        // separate undo entry is opened.
                        if (_typingCommand == null)
                        {
                            command = StartChangeTextSettings(textChangePropertyName);
                        }

                        _text = null;
                        CompleteChangeTextSettings(command, ObjectNeedsResizing.Yes);
                        OnTextChanged();
                    }
                }
                else
                {
                    // The comparison uses the normalized text, and the normalized text is what gets
                    // stored below, so a normalized value equal to _text causes no change at all.
                    string updatedText = CalroVex.CommonComponents.General.RichText.RichTextHandler.FixNonRichText(value);
                    if (_text != updatedText)
                    {
                        GraphCommand command = null;
                        // Commands issued during inline editing set _changingInlineEdit, so they
                        // get their own undo entry even while a typing command is open.
                        if (_typingCommand == null || _changingInlineEdit)
                        {
                            command = StartChangeTextSettings(textChangePropertyName);
                        }

                        // The font and color are taken from the first text record of a rich-text
                        // package; _font is passed by reference and is only replaced when such a
                        // record is found.
                        Color tempColor = Color.Black;
                        if (GetFontAndColorFromRichText(Parent, value, ref _font, ref tempColor))
                        {
                            _color = new TAColor(tempColor);
                        }

                        SetTextNoEvents(updatedText);

                        CompleteChangeTextSettings(command, ObjectNeedsResizing.Yes);
                        OnTextChanged();
                    }
                }
            }
        }

        /// <summary>
        /// The actual font settings being used to display the text
        /// </summary>
        /// <doc>do</doc>
        [Browsable(false)]
        public FontSettings Font
        {
            get => _font;
            set
            {
                // The rich text is rewritten only when the font actually differs, which avoids an
                // undo entry and a resize for a no-op assignment.
                if (_font != value)
                {
                    // The old font is kept because the rich-text rewrite needs both the old and
                    // the new font to find the runs to replace.
                    FontSettings oldFont = Font;
                    GraphCommand command = StartChangeTextSettings("TextFontActual");
                    _font = value;

                    // Plain text carries no embedded fonts, so only a rich-text package is
                    // rewritten.
                    if (!string.IsNullOrEmpty(_text) && CalroVex.CommonComponents.General.RichText.RichTextHandler.IsRichTextPackage(_text))
                    {
                        _text = RichTextBoxHelper.ReplaceFontInRichText(oldFont,
                            _font,
                            VariablesFontHelper.GetVariableFontTable(_font),
                            _text,
                            (RichTextBox)Parent.GraphRichTextHandler.WorkingControl);
                    }

                    CompleteChangeTextSettings(command, ObjectNeedsResizing.Yes);
                }
            }
        }

        /// <summary>
        /// Property displayed in the property browser to set the font.  It does not adjust for the font ratio.
        /// </summary>
        /// <remarks>
        /// This serves as a wrapper for <see cref="Font"/>.
        /// </remarks>
        [LocalizedCategory("Text_Category")]
        [PropertyOrder(21)]
        [DynamicAttributesProvider("DefaultObjectAttributesProvider")]
        public FontProperty TextBaseObject_FontActual
        {
            get => new FontProperty(_font);
            set
            {
                // The wrapper is compared after conversion, so assigning an equal font from the
                // property grid opens no undo command.
                var fontSetting = new FontSettings(value);
                if (_font != fontSetting)
                {
                    Font = fontSetting;
                }
            }
        }

        /// <summary>
        /// Text color as <see cref="Color"/>
        /// </summary>
        /// <doc>do</doc>
        [Browsable(false)]
        public Color TextColor
        {
            get => _color.Color;
            // Setting the color has no undo entry or change event of its own; callers such as
            // ChangeTextColor wrap it in a command themselves.
            set => _color = new TAColor(value);
        }

        /// <summary>
        /// Angle of rotation in degrees.  Values for angle are positive or negative and between 0 and 360.
        /// </summary>
        /// <remarks>
        /// Setting this field does NOT update the <see cref="Location"/> property.  The <see cref="Location"/> 
        /// must still be changed or else the text will render outside of its border.  
        /// </remarks>
        /// <doc>do</doc>
        [Browsable(false), DefaultValue(0)]
        public int TextAngle
        {
            get => _angle;
            set
            {
                // An unchanged angle is ignored; any change requests a resize, because the rotated
                // bounds change with the angle.
                if (_angle != value)
                {
                    GraphCommand command = StartChangeTextSettings("TextAngle");
                    _angle = value;
                    CompleteChangeTextSettings(command, ObjectNeedsResizing.Yes);
                }
            }
        }

        /// <summary>
        /// Offset of text from the <see cref="GraphBaseObject.Location"/>, due to the text rotation.
        /// </summary>
        /// <doc>do</doc>
        [Browsable(false)]
        public SizeF Offset
        {
            get => _offset;
            protected set => _offset = value;
        }

        /// <summary>
        /// The selection start index when inline editing the text.
        /// </summary>
        /// <remarks>
        /// <para>External actions can be updated using <see cref="TextDisplay.StartInlineEdit"/>.</para>
        /// </remarks>
        /// <doc>do</doc>
        [Browsable(false)]
        public int SelectionStart
        {
            get => _selectionStart;
            set => _selectionStart = value;
        }

        /// <summary>
        /// The selection length when inline editing the text.
        /// </summary>
        /// <remarks>
        /// <para>External actions can be updated using <see cref="TextDisplay.StartInlineEdit"/>.</para>
        /// </remarks>
        /// <doc>do</doc>
        [Browsable(false)]
        public int SelectionLength
        {
            get => _selectionLength;
            set => _selectionLength = value;
        }

        /// <summary>
        /// Property that returns true if we are changing text during inline edit.
        /// </summary>
        /// <doc>do</doc>
        [Browsable(false)]
        public bool ChangingInlineEdit => _changingInlineEdit;

        /// <inheritdoc/>
        [Browsable(false)]
        public short ObjectTypeId => 8735;

        /// <inheritdoc/>
        [Browsable(false)]
        public byte Version => ThisVersion;
        #endregion

        /// <summary>
        /// String containing the name of the font, used by the <see cref="GraphRichTextHandler"/> when applying a current font to the entire doc.
        /// </summary>
        [Browsable(false)]
        public string FontName => Font.FontName;

        /// <summary>
        /// Font size, pointwise, used by the <see cref="GraphRichTextHandler"/> when applying a current font to the entire doc.
        /// </summary>
        [Browsable(false)]
        public int FontSize
        {
            get
            {
                // While inline editing, the size comes from the rich-text editor, which reflects
                // the current selection rather than the stored font.
                if (IsInlineEditing && Parent != null)
                {
                    return Parent.GraphRichTextHandler.FontSize;
                }
                else
                {
                    // The cast truncates fractional sizes, so 10.5 points reads back as 10.
                    return (int)Font.Size;
                }
            }

            set
            {
                if (IsInlineEditing && Parent != null)
                {
                    // The editor is only told of a real change, which avoids a redundant legend
                    // resize notification.
                    if (FontSize != value)
                    {
                        Parent.GraphRichTextHandler.FontSize = value;
                        OnInlineEditFontChanged();
                    }
                }
                else
                {
                    // Outside inline editing the size goes through Font, so it gets an undo entry
                    // and a rich-text font rewrite.
                    FontSettings newFont = new FontSettings(Font)
                    {
                        Size = value
                    };

                    Font = newFont;
                }
            }
        }

        /// <summary>
        /// True when initializing the font combo box if we are in inline editing.  In this case we have to update the font 
        /// to the combo box without firing the events that would fire if it were initiated by the user
        /// </summary>
        [Browsable(false)]
        public bool InitializingFontComboBox { get; set; }

        /// <summary>
        /// True when we are editing the text and the text contains no formatting characters.
        /// </summary>
        [Browsable(false)]
        public bool TextIsNotRichText { get; set; }

        /// <summary>
        /// Returns true if the size of this text object changed in a call to <see cref="Position"/>.
        /// </summary>
        [Browsable(false)]
        public bool SizeChanged { get; protected set; }

        /// <summary>
        /// Rich text of the object at the moment inline editing started.
        /// </summary>
        protected string TextBeforeTyping { get; set; }

        /// <summary>
        /// Auto size setting of the object before inline editing started.
        /// </summary>
        private AutoSizeType AutoSizeBeforeInlineEdit { get; set; }

        /// <summary>
        /// Gets the font and color from a rich text packaged text and returns them by reference.
        /// </summary>
        /// <param name="mainGraph">Maingraph.</param>
        /// <param name="text">Text to evaluate.</param>
        /// <param name="font">Font reference.</param>
        /// <param name="textColor">Color reference.</param>
        /// <returns>True if we found a format, false otherwise.</returns>
        public static bool GetFontAndColorFromRichText(MainGraph mainGraph, string text, ref FontSettings font, ref Color textColor)
        {
            CheckParameter.ForNull(mainGraph);
            // Both checks run before the rich-text test, so a graph without a parent control
            // throws even for plain text.
            CheckParameter.ForNull(mainGraph.ParentControl);

            if (CalroVex.CommonComponents.General.RichText.RichTextHandler.IsRichTextPackage(text))
            {
                if (mainGraph.ParentControl != null)
                {
                    bool found = false;
                    // A Graphics object from the parent control is needed to parse the rich text;
                    // it is disposed when parsing ends.
                    using (Graphics mainGraphGraphics = mainGraph.ParentControl.CreateGraphics())
                    {
                        CalroVex.CommonComponents.General.RichText.RichTextRecordCollection RTRCollection =
                            CalroVex.CommonComponents.General.RichText.RichTextHandler.Parse(mainGraphGraphics,
                            text, 0);

                        // Only the first text record counts; later runs with other fonts or colors
                        // are ignored.
                        for (int iter = 0; iter < RTRCollection.Count; iter++)
                        {
                            CalroVex.CommonComponents.General.RichText.RichTextRecordText RTR_Text =
                                RTRCollection[iter] as CalroVex.CommonComponents.General.RichText.RichTextRecordText;

                            if (RTR_Text != null)
                            {
                                textColor = RTR_Text.Color;
                                // A color that matches a known color through its OLE form is
                                // replaced by the known color, so comparisons and pickers see the
                                // named color.
                                if (!textColor.IsKnownColor)
                                {
                                    Color knownColor = ColorTranslator.FromOle(ColorTranslator.ToOle(textColor));
                                    if (knownColor.IsKnownColor)
                                    {
                                        textColor = knownColor;
                                    }
                                }

                                font = RTR_Text.FontSettings;

                                found = true;
                                break;
                            }
                        }
                    }

                    return found;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the given text matches the current text once normalized.
        /// </summary>
        /// <param name="value">Text to compare.</param>
        /// <returns>True if the texts match.</returns>
        public bool TextMatches(string value)
        {
            bool matches;
            // This mirrors the normalization in the Text setter, so a true result means assigning
            // the value would change nothing.
            if (value == null)
            {
                matches = _text == null;
            }
            else
            {
                string updatedText = CalroVex.CommonComponents.General.RichText.RichTextHandler.FixNonRichText(value);
                matches = _text == updatedText;
            }

            return matches;
        }

        /// <inheritdoc/>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics);

            // Without a display nothing can be measured, so the size is empty.
            if (DisplayObject == null)
            {
                return SizeF.Empty;
            }

            SizeF requiredSize = SizeF.Empty;
            if (AutoSize != AutoSizeType.None)
            {
                requiredSize = DisplayObject.GetRequiredSize(graphics, whatToDraw);
                // With Both, the measured size is returned as is; for the other modes the current
                // size fills the axis that is not auto-sized.
                if (AutoSize == AutoSizeType.Both)
                {
                    return requiredSize;
                }
            }

            SizeF currentSize;
            // A display that has not been positioned yet has an empty location, so the size is
            // converted from the logical location instead.
            if (DisplayObject.Location.IsEmpty && Parent != null)
            {
                currentSize = Parent.LogicalToClient(Location).Size;
            }
            else
            {
                currentSize = DisplayObject.Location.Size;
            }

            if (AutoSize == AutoSizeType.None)
            {
                return currentSize;
            }
            else if (AutoSize == AutoSizeType.X)
            {
                return new SizeF(requiredSize.Width, currentSize.Height);
            }
            else
            {
                // This branch covers AutoSizeType.Y: the width is kept and only the height is
                // measured.
                return new SizeF(currentSize.Width, requiredSize.Height);
            }
        }

        /// <inheritdoc/>
        public override RectangleF Position(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient, IGraphObjectsEnabled whatToDraw, bool ignoreWidthAndHeight = false)
        {
            CheckParameter.ForNull(graphics);
            CheckParameter.ForNull(mainGraphDisplay);

            var textDisplay = DisplayObject as TextDisplay;
            // While an inline edit is completing, the layout is frozen and the current location is
            // returned unchanged.
            if (textDisplay != null && textDisplay.InlineEditCompleting)
            {
                return Location;
            }

            SizeChanged = false;

            // Unrotated, empty or fontless text uses the base layout; during inline editing the
            // width and height are ignored so the editor keeps its size.
            if (_angle == 0 || string.IsNullOrEmpty(_text) || _font == null)
            {
                return base.Position(graphics, bounds, mainGraphDisplay, limitToClient, whatToDraw, ignoreWidthAndHeight || IsInlineEditing);
            }

            SizeF textSize;
            CalroVex.CommonComponents.General.RichText.RichTextSizes textSizes = GetTextSizes(graphics, out textSize);
            // The measured size grows by the border and then by twice the extra space on each axis
            // before the box is placed.
            textSize += GetBorderSize(graphics);
            textSize = AddExtraSpace(textSize);

            RectangleF clientRect = bounds;
            float offsetX = 0;
            float offsetY = 0;

            clientRect = PositionXNotExplicit(clientRect, textSize, ref bounds);
            if (XPosition == XDisplayPosition.Explicit)
            {
                // For an explicit position, the earlier rotation offset is removed from the
                // logical location and the new rotated-bounds origin is added in client units.
                clientRect.X = mainGraphDisplay.MainGraph.XLogicalToClient(Location.X - _offset.Width) + textSizes.RotatedBounds.X;
                var rotatedOffsetX = new RectangleF(0, 0, textSizes.RotatedBounds.X, 0);
                // The rotated offset is also kept in logical units so that the next pass can
                // subtract it again and the text does not drift.
                offsetX = mainGraphDisplay.MainGraph.ClientToLogical(rotatedOffsetX).Width;
            }

            clientRect = PositionYNotExplicit(clientRect, textSize, ref bounds);
            if (YPosition == YDisplayPosition.Explicit)
            {
                clientRect.Y = mainGraphDisplay.MainGraph.YLogicalToClient(Location.Y - _offset.Height) + textSizes.RotatedBounds.Y;
                var rotatedOffsetY = new RectangleF(0, 0, 0, textSizes.RotatedBounds.Y);
                offsetY = mainGraphDisplay.MainGraph.ClientToLogical(rotatedOffsetY).Height;
            }

            // An axis that is not explicit contributes zero offset.
            _offset = new SizeF(offsetX, offsetY);

            // The position is truncated and the size rounded up, so a width of 10.2 becomes 11
            // pixels and the text is not clipped.
            DisplayObject.Location = new Rectangle((int)clientRect.X, (int)clientRect.Y,
                (int)Math.Ceiling(clientRect.Width), (int)Math.Ceiling(clientRect.Height));
            Location = mainGraphDisplay.MainGraph.ClientToLogical(DisplayObject.Location);

            if (limitToClient != LimitWithinFlags.None)
            {
                // Limiting runs after Location is set, so it works on the final rectangle.
                LimitObjectToClient(mainGraphDisplay, limitToClient);
            }

            return bounds;
        }

        /// <inheritdoc/>
        public override RectangleF PositionRelativeToGraph(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient)
        {
            return PositionRelativeToGraphCheckSize(graphics, bounds, mainGraphDisplay, limitToClient, new GraphObjectsEnabled());
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            if (_text != null)
            {
                return "{Text=" + _text + "}";
            }

            return "Undefined text object";
        }

        #region ISerializable Members

        /// <see cref="IFastSerializable.Read"/>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var prereadHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            // The pre-read helper checks the stored type id and version before any field is read;
            // content is read only when it succeeds, and PostRead runs only on that path.
            int chunkLength;
            bool success = prereadHelper.PreRead(out thisVersion, out chunkLength);
            if (success)
            {
                success = FastReadContent(reader, log, thisVersion, o);
                prereadHelper.PostRead();
            }

            return success;
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool success = base.Read(reader, log, o);

            if (success)
            {
                var textDisplay = DisplayObject as TextDisplay;
                if (textDisplay != null)
                {
                    // Read text related fields
                    var graphPartsToStore = GraphPartsToStore.All;

                    // Files older than version 2 carry no parts mask, so the whole set of parts
                    // (including the text) is assumed to be present.
                    if (thisVersion >= 2)
                    {
                        graphPartsToStore = (GraphPartsToStore)reader.ReadInt32();
                    }

                    // The text is present in the stream only when IgnoreText is clear in the
                    // stored mask; otherwise the current _text is kept, which mirrors the writer.
                    if (0 == (graphPartsToStore & GraphPartsToStore.IgnoreText))
                    {
                        bool hasText = reader.ReadBoolean();
                        _text = hasText ? reader.ReadString() : null;
                    }

                    success = _font.Read(reader, log, o);

                    if (success)
                    {
                        success = _color.Read(reader, log, o);
                    }

                    if (success)
                    {
                        _angle = reader.ReadInt32();
                    }

                    // Selection start and length exist only from version 4 onward; older files
                    // leave the current selection values unchanged.
                    if (success && thisVersion > 3)
                    {
                        _selectionStart = reader.ReadInt32();
                        _selectionLength = reader.ReadInt32();
                    }

                    // The reload happens while inline editing is active, so the editor is
                    // refreshed with _changingInlineEdit raised for the duration of
                    // UpdateInlineEdit.
                    if (IsInlineEditing)
                    {
                        _changingInlineEdit = true;
                        textDisplay.UpdateInlineEdit();
                        _changingInlineEdit = false;
                    }

                    textDisplay.ClearCache();
                }
                else
                {
                    // A display object that is not a TextDisplay makes the read fail, even though
                    // the base read succeeded.
                    success = false;
                }
            }

            return success;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object whatToStore)
        {
            base.Write(writer, whatToStore, entityId);

            GraphPartsToStore graphPartsToStore = GraphPartsToStore.All;
            if (whatToStore != null)
            {
                graphPartsToStore = (GraphPartsToStore)whatToStore;
            }

            // Write text related fields
            writer.WriteLegacyFormatOnly((int)graphPartsToStore);

            // The text is skipped under the same IgnoreText rule the reader applies, so both sides
            // stay in step.
            if (0 == (graphPartsToStore & GraphPartsToStore.IgnoreText))
            {
                bool hasText = _text != null;
                writer.WriteLegacyFormatOnly(hasText);
                if (hasText)
                {
                    writer.WriteField(entityId, Fields.Text, _text, TargetFormatFlags.Legacy | TargetFormatFlags.New);
                }
            }

            var fontSerializationId = _font.Write(writer, whatToStore);
            writer.WriteField(entityId, Fields.Font, fontSerializationId);
            var colorSerializationId = _color.Write(writer, whatToStore);
            writer.WriteField(entityId, Fields.ColorEntity, colorSerializationId);
            writer.WriteField(entityId, Fields.Angle, _angle, TargetFormatFlags.Legacy | TargetFormatFlags.New);
            writer.WriteField(entityId, Fields.SelectionStart, _selectionStart, TargetFormatFlags.Legacy | TargetFormatFlags.New);
            writer.WriteField(entityId, Fields.SelectionLength, _selectionLength, TargetFormatFlags.Legacy | TargetFormatFlags.New);
        }

        /// <summary>
        /// Stores the object on the writer given
        /// </summary>
        /// <param name="writer">A writer where the object needs to store its data.</param>
        /// <param name="context">Parts of the object to store.</param>
        /// <param name="entityIdToUse">Entity id to use for the object, if any.</param>
        /// <param name="elementKeyword">Keyword of the element, if any.</param>
        /// <returns>The entity id of the stored object.</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, Version, FastWriteContent);
        }

        #endregion

        #region Undo support

        /// <summary>
        /// Called when new text settings are about to be set to the text object.
        /// </summary>
        /// <param name="propertyName">Friendly name of the change event, used in the undo string.</param>
        /// <returns>If the graph is not in undo state, this function returns null indicating that no more action is required.
        /// Otherwise, it returns a <see cref="GraphCommand"/> object that should be passed to <see cref="CompleteChangeTextSettings(GraphCommand, ObjectNeedsResizing)"/>
        /// after the actual text settings were changed.
        /// </returns>
        public GraphCommand StartChangeTextSettings([Localizable(false)] string propertyName)
        {
            CheckParameter.ForNull(Parent);

            // When the graph is not recording undo, null is returned; every caller passes that
            // null on to CompleteChangeTextSettings, which accepts it.
            return Parent.AddCommandToUndo
                ? new GraphCommandAutoStore(this,
                    GraphAction.TextSettingsChanged,
                    GraphStringPool.Instance.GetUndoString(propertyName))
                : null;
        }

        /// <summary>
        /// Completes the change of text settings and sets change if required.
        /// </summary>
        /// <param name="command">The <see cref="GraphCommand"/> object returned by <see cref="StartChangeTextSettings(string)"/>.</param>
        /// <param name="needsResizing">Indicates whether this object needs to be resized.</param>
        public void CompleteChangeTextSettings(GraphCommand command, ObjectNeedsResizing needsResizing)
        {
            CompleteChangeTextSettings(command, needsResizing, ObjectVisibilityChanged.No);
        }

        /// <summary>
        /// Completes the change of text settings and sets change if required.
        /// </summary>
        /// <param name="command">The <see cref="GraphCommand"/> object returned by <see cref="StartChangeTextSettings(string)"/>.</param>
        /// <param name="needsResizing">Indicates whether this object needs to be resized.</param>
        /// <param name="visibilityChanged">Reposirts whether the visibility of this object has changed.</param>
        public void CompleteChangeTextSettings(GraphCommand command, ObjectNeedsResizing needsResizing,
            ObjectVisibilityChanged visibilityChanged)
        {
            if (command != null)
            {
                // The after-state memento is stored only here, so each Start call must be paired
                // with a Complete call after the change is made.
                command.StoreMementoNew(this);
            }

            // SizeChanged is only ever set here, never cleared; Position resets it on each layout
            // pass.
            if (needsResizing == ObjectNeedsResizing.Yes || needsResizing == ObjectNeedsResizing.ResizeNoClearCache)
            {
                SizeChanged = true;
            }

            OnSettingsChanged(new ObjectSettingsEventArgs(needsResizing, visibilityChanged, command));
        }

        #endregion

        #region Default support

        /// <inheritdoc/>
        public override void CopyDefaults(GraphBaseObject defaultObject)
        {
            var defText = defaultObject as TextBaseObject;

            // The null check guards the cast result, so a default object of another type is
            // rejected as well as a null one.
            CheckParameter.ForNull(defText, "The default text object cannot be null");

            if (defText != null)
            {
                // This class
                Font = new FontSettings(defText.Font);
                TextColor = defText.TextColor;
                TextAngle = defText.TextAngle;
            }

            // Base defaults are copied after this class's settings.
            base.CopyDefaults(defText);
        }

        /// <inheritdoc/>
        public override void ResetToDefaults()
        {
            GraphObjectResetEventArgs args = new GraphObjectResetEventArgs(this);
            // The before and after reset calls wrap both resets, so the base reset and the text
            // defaults form one undo step.
            OnBeforeResetToDefaults(args, GraphAction.TextSettingsChanged, "Text_Reset");

            base.ResetToDefaults();

            // The text defaults are set directly on the fields, with no per-property undo entries
            // or events.
            SetTextBaseObjectDefaults();

            OnAfterResetToDefaults(args);
        }

        #endregion

        #region GraphObject Overrides
        /// <summary>
        /// Call <see cref="TextDisplay.CacheTextFromUiThread"/>.
        /// </summary>
        public void CacheTextFromUiThread(Graphics graphics, GraphObjectsEnabled whatToDraw)
        {
            var display = DisplayObject as TextDisplay;
            if (display != null)
            {
                display.CacheTextFromUiThread(graphics, whatToDraw);
            }
        }

        /// <summary>
        /// This call the teatDisplayer StartInlineEdit
        /// </summary>
        public void StartInlineEdit()
        {
            var display = DisplayObject as TextDisplay;
            if (display != null)
            {
                display.StartInlineEdit();
            }
        }

        /// <inheritdoc/>
        public override bool IsCommandSupported(string command, IGraphSelectionCollection selection)
        {
            // Inline edit commands are checked first; the base class is asked only when they are
            // not supported.
            bool isSupported = InlineEditSupport.IsCommandSupported(command);
            if (!isSupported)
            {
                isSupported = base.IsCommandSupported(command, selection);
            }

            return isSupported;
        }

        /// <inheritdoc />
        public override bool IsCommandPreviewable(string command, IGraphSelectionCollection selection)
        {
            bool executed = false;

            switch (command)
            {
                case "FontSize":
                case "AlignLeft":
                case "AlignCenter":
                case "AlignRight":
                    executed = true;
                    break;
                case "TextColorPicker":
                    executed = true;
                    break;
            }

            if (!executed)
            {
                executed = base.IsCommandPreviewable(command, selection);
            }

            return executed;
        }

        /// <inheritdoc />
        public override bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            bool tweaked = false;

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
                    tweaked = TweakFontCommands(mi);
                    break;
                case "AlignLeft":
                case "AlignCenter":
                case "AlignRight":
                    tweaked = InlineEditSupport.TweakMenuItem(mi, this, string.Empty);
                    break;
                case "BackgroundColorPicker":
                case "BackgroundColor":
                case "TextColorPicker":
                case "TextColor":
                    tweaked = TweakColorCommands(mi);
                    break;
            }

            if (!tweaked)
            {
                tweaked = base.TweakMenuItem(mi, selection);
            }

            return tweaked;
        }

        /// <inheritdoc />
        public override bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi);
            bool executed = true;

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
                    // Formatting commands apply to the selection while inline editing, and to the
                    // whole text otherwise.
                    if (IsInlineEditing)
                    {
                        HandleCommandInlineEditing(mi);
                    }
                    else
                    {
                        executed = HandleCommandNotEditing(mi);
                    }
                    break;

                case "Superscript":
                case "Subscript":
                    // Outside inline editing, superscript and subscript do nothing, yet they still
                    // count as executed, so the base class never sees them.
                    if (IsInlineEditing)
                    {
                        HandleCommandInlineEditing(mi);
                    }
                    break;

                default:
                    executed = false;
                    break;
            }

            if (!executed)
            {
                executed = base.HandleCommand(mi, selection);
            }

            return executed;
        }

        /// <inheritdoc />
        public override bool ColorPicked(MenuItemWrapper mi, Color selectedColor, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi);
            bool executed = false;

            switch (mi.MenuCmd)
            {
                case "TextColorPicker":
                case "BackgroundColorPicker":
                    if (Parent != null)
                    {
                        // While inline editing, both text and background colors go to the editor
                        // selection; outside it only the text color is handled here.
                        if (IsInlineEditing)
                        {
                            ColorPickedInlineEdit(mi, selectedColor, selection);
                            executed = true;
                        }
                        else if (mi.MenuCmd == "TextColorPicker")
                        {
                            ChangeTextColor(selectedColor);
                            executed = true;
                        }
                    }
                    break;
            }

            if (!executed)
            {
                executed = base.ColorPicked(mi, selectedColor, selection);
            }

            return executed;
        }

        /// <inheritdoc />
        public override bool SelectedItemChanged(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi);

            bool executed = false;
            var comboBox = mi.ContainedClass as ComboBox;
            if (comboBox != null && Parent != null)
            {
                if (mi.MenuCmd == "FontSize")
                {
                    // Combo box initialization also raises this event; those calls go to
                    // FontHandler and open no undo entry.
                    if (IsInlineEditing && !Parent.GraphRichTextHandler.InitializingFontComboBox)
                    {
                        // An open typing command is closed first, so the typed text and the size
                        // change become separate undo steps.
                        CompleteTyping();
                        GraphCommand cmd = StartChangeTextSettings(GetTextChangePropertyName(mi.MenuCmd));

                        _changingInlineEdit = true; // Tell the TextBaseObject we are changing text

                        Parent.GraphRichTextHandler.SelectedItemChanged(mi, selection);

                        var textDisplay = DisplayObject as TextDisplay;
                        if (textDisplay != null)
                        {
                            // The editor result is stored without going through the Text setter,
                            // because the undo command opened above already records this change.
                            this.SetTextNoUndo(textDisplay.InlineEditText);
                        }

                        CompleteChangeTextSettings(cmd, ObjectNeedsResizing.Yes);
                        _changingInlineEdit = false;
                    }
                    else
                    {
                        FontHandler.SelectedItemChangedFontSize(comboBox, this);
                    }

                    executed = true;
                }
            }

            return executed;
        }

        /// <summary>
        /// Create a GraphCommand "Typing" that does not require a store.
        /// </summary>
        public void CreateTypingCommand()
        {
            // Only one typing command is open at a time; it stays open until CompleteTyping closes
            // it.
            if (_typingCommand == null && Parent != null && Parent.AddCommandToUndo)
            {
                _typingCommand = StartChangeTextSettings("Typing");
            }
        }

        /// <summary>
        /// Simulates an Undo command to generate the correct Undo strings and stores the Undo Stack of the <see cref="MainGraph"/>.
        /// </summary>
        public void CompleteTyping()
        {
            if (_typingCommand != null)
            {
                // The command's after-state is stored and the command is dropped, so the next
                // keystroke starts a new undo step.
                CompleteChangeTextSettings(_typingCommand, ObjectNeedsResizing.Yes);
                _typingCommand = null;
            }
        }

        /// <summary>
        /// Detect if the text has changed during inline edit.
        /// </summary>
        public bool HasTextChangedDuringInlineEdit()
        {
            // With no snapshot taken at the start of editing (empty text), any edit counts as a
            // change.
            bool changed = true;

            if (!string.IsNullOrEmpty(TextBeforeTyping))
            {
                string newRichText = MakeRichTextPackage();
                changed = newRichText != TextBeforeTyping;
            }

            return changed;
        }

        /// <summary>
        /// Everything necessary to be executed before the object goes hidden.
        /// </summary>
        public virtual void BeforeHide()
        {
            IsInlineEditing = false;
        }

        /// <summary>
        /// Changes the font name of this object and any nested objects.
        /// </summary>
        /// <param name="fontFamily">New font family</param>
        /// <param name="keepSymbolFonts">True if symbol fonts should not change.</param>
        public void ChangeFontName(FontFamily fontFamily, bool keepSymbolFonts)
        {
            // Only a selected object changes its font; an object that is not selected ignores the
            // call.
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
                    // The style is reduced to one the new family supports, so switching fonts does
                    // not keep a style the family lacks.
                    FontStyle supportedStyle = FontHandler.GetSupportedStyle(fontFamily, Font.Style);

                    FontSettings newFont = new FontSettings(Font)
                    {
                        FontName = fontFamily.Name,
                        Style = supportedStyle
                    };

                    Font = newFont;
                }
            }
        }

        /// <summary>
        /// Sets the new text without raising the <see cref="TextChanged"/> event.
        /// </summary>
        /// <param name="value">Text value</param>
        public void SetTextNoEvents(string value)
        {
            // No normalization, undo or font and color extraction happens here, unlike in the Text
            // setter.
            _text = value;
        }

        /// <summary>
        /// Sets the new text without saving to undo stack (for undo purposes).
        /// </summary>
        /// <param name="newText">Text to set without storing to the undo stack.</param>
        public void SetTextNoUndo(string newText)
        {
            CheckParameter.ForNull(newText);
            _text = newText;
        }

        /// <summary>
        /// Raises the <see cref="TextChanged"/> event when the text was changed during inline edit.
        /// </summary>
        public void EndInlineEdit()
        {
            if (HasTextChangedDuringInlineEdit())
            {
                OnTextChanged(TextBeforeTyping, true);
            }
        }
        #endregion
        #endregion // Public interface

        #region Protected interface

        /// <inheritdoc/>
        protected override void OnBackgroundColorChanged()
        {
            CheckParameter.ForNull(Parent);

            if (IsInlineEditing)
            {
                // While editing, the background color is sent to the editor only when a border is
                // shown.
                if (AnyBorder && Parent != null)
                {
                    Parent.GraphRichTextHandler.ChangeBackgroundColor(BorderBackgroundColor);
                }
            }
            else
            {
                if (CalroVex.CommonComponents.General.RichText.RichTextHandler.IsRichTextPackage(Text))
                {
                    // The setter is used here, so the background change gets an undo entry and a
                    // TextChanged event.
                    Text = Parent.GraphRichTextHandler.ChangeBackgroundColor(Text, BorderBackgroundColor);
                }

                var textDisplay = DisplayObject as TextDisplay;
                if (textDisplay != null)
                    textDisplay.ClearCacheBitmapOnly();
            }
        }

        /// <inheritdoc />
        protected override void OnInlineEditingStateChanged()
        {
            CheckParameter.ForNull(Parent);

            // During inline editing the object is auto-sized on both axes so the editor can grow;
            // the previous mode is saved and put back afterwards.
            if (IsInlineEditing)
            {
                AutoSizeBeforeInlineEdit = AutoSize;
                AutoSize = AutoSizeType.Both;

                // This snapshot is what HasTextChangedDuringInlineEdit and EndInlineEdit compare
                // against.
                TextBeforeTyping = MakeRichTextPackage();
            }
            else
            {
                AutoSize = AutoSizeBeforeInlineEdit;
            }

            Parent.OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));

            var textDisplay = DisplayObject as TextDisplay;
            if (textDisplay != null)
            {
                textDisplay.OnInlineEditingStateChanged();
            }

            base.OnInlineEditingStateChanged();
        }

        private string MakeRichTextPackage()
        {
            string richText = string.Empty;
            var textDisplay = DisplayObject as TextDisplay;
            if (textDisplay != null)
            {
                // Empty text gives an empty package, which HasTextChangedDuringInlineEdit treats
                // as always changed.
                if (!string.IsNullOrEmpty(Text))
                {
                    richText = textDisplay.MakeRichTextPackage();
                }
            }

            return richText;
        }

        /// <inheritdoc/>
        protected override void OnSettingsChanged(ObjectSettingsEventArgs e)
        {
            ObjectSettingsEventArgs argsToPass = e;

            // Only border changes that ask for a resize are looked at; all other events pass
            // through unchanged.
            if (e.Command != null && e.Command.Action == GraphAction.BorderSettingsChanged)
            {
                if (e.NeedsResizing == ObjectNeedsResizing.Yes)
                {
                    bool resize = true;

                    var bes = e as BorderSettingsEventArgs;
                    if (bes != null)
                    {
                        // A style change can change the rendered text, so the cached bitmap is
                        // cleared and the full resize is kept.
                        if (bes.PropertyChanged == BorderPropertyType.Style)
                        {
                            // We just got a style event, we need to clear the cached text, the text needs to be recalculated
                            OnBackgroundColorChanged();
                        }
                        else
                        {
                            // Other border property changes resize without clearing the text
                            // cache.
                            resize = false;
                        }
                    }

                    if (!resize)
                    {
                        argsToPass = new ObjectSettingsEventArgs(ObjectNeedsResizing.ResizeNoClearCache,
                            e.VisibilityChanged, e.Command);
                    }
                }
            }

            base.OnSettingsChanged(argsToPass);
        }

        #endregion

        #region Private members

        private void SetTextBaseObjectDefaults()
        {
            _font = FontSettings.GetDefaultFontSettings(12);
            _color = new TAColor(Color.Black);
            _angle = 0;
        }

        private bool TweakFontCommands(MenuItemWrapper mi)
        {
            bool tweaked = false;
            if (IsSelected && Parent != null)
            {
                if (IsInlineEditing)
                {
                    // While editing, the menu state describes the selected text; otherwise it
                    // describes all the text.
                    tweaked = InlineEditSupport.TweakMenuItem(mi, this, ItemTextSelection);

                }
                else
                {
                    string toolTipTitle = InlineEditSupport.GetToolTipTitle(mi, ItemAllText);

                    switch (mi.MenuCmd)
                    {
                        case "FontFamily":
                            FontHandler.TweakFontName(mi, _font.FontName, Parent, true);
                            mi.Enabled = true;
                            tweaked = true;
                            break;
                        case "FontSize":
                            FontHandler.TweakFontSize(mi, this, true);
                            mi.Enabled = true;
                            tweaked = true;
                            break;
                        case "FontLarger":
                        case "FontSmaller":
                            mi.Enabled = true;
                            tweaked = true;
                            break;
                        case "FontBold":
                            FontHandler.TweakFontStyle(mi, Font, FontStyle.Bold, toolTipTitle, true);
                            tweaked = true;
                            break;
                        case "FontItalic":
                            FontHandler.TweakFontStyle(mi, Font, FontStyle.Italic, toolTipTitle, true);
                            tweaked = true;
                            break;
                        case "FontUnderline":
                            FontHandler.TweakFontStyle(mi, Font, FontStyle.Underline, toolTipTitle, true);
                            tweaked = true;
                            break;
                        case "FontFamilyItems":
                            FontHandler.TweakFontFamilyItems(mi, Parent);
                            mi.Enabled = true;
                            tweaked = true;
                            break;
                        case "FontFamilyItem":
                            mi.Enabled = true;
                            tweaked = true;
                            break;
                    }

                    if (tweaked)
                    {
                        mi.FeatureName = toolTipTitle;
                    }
                }
            }

            return tweaked;
        }

        private bool TweakColorCommands(MenuItemWrapper mi)
        {
            bool tweaked = false;
            if (IsSelected && Parent != null)
            {
                if (IsInlineEditing)
                {
                    tweaked = InlineEditSupport.TweakMenuItem(mi, this, ItemTextSelection);
                }
                else
                {
                    string toolTipTitle = InlineEditSupport.GetToolTipTitle(mi, ItemAllText);

                    switch (mi.MenuCmd)
                    {
                        case "TextColorPicker":
                            Parent.ColorHandler.TweakStandardColors(mi, true, false);
                            mi.Enabled = true;
                            tweaked = true;
                            break;
                        case "TextColor":
                            mi.Enabled = true;
                            Parent.GraphRichTextHandler.TweakTextColor(mi, TextColor);
                            tweaked = true;
                            break;
                    }

                    if (tweaked && !string.IsNullOrEmpty(toolTipTitle))
                    {
                        mi.FeatureName = toolTipTitle;
                    }
                }
            }

            return tweaked;
        }

        private void HandleCommandInlineEditing(MenuItemWrapper mi)
        {
            if (IsInlineEditing && Parent != null)
            {
                // Typing is closed before the command so the formatting change becomes its own
                // undo step.
                CompleteTyping();

                _changingInlineEdit = true; // Tell the TextBaseObject we are changing text

                Parent.GraphRichTextHandler.HandleCommand(mi, true);

                var textDisplay = DisplayObject as TextDisplay;
                if (textDisplay != null)
                {
                    // The Text setter is used here, and because _changingInlineEdit is set it
                    // opens its own undo command even after typing.
                    Text = textDisplay.InlineEditText;
                }

                _changingInlineEdit = false;
            }
        }

        private bool HandleCommandNotEditing(MenuItemWrapper mi)
        {
            CheckParameter.ForNull(mi);

            bool executed = false;
            if (!IsInlineEditing)
            {
                switch (mi.MenuCmd)
                {
                    case "FontFamilyItem":
                        FontHandler.ChangeFontName(mi, this, false);
                        executed = true;
                        break;

                    case "FontLarger":
                        executed = IncreaseFontSize();
                        break;

                    case "FontSmaller":
                        executed = DecreaseFontSize();
                        break;

                    case "AlignLeft":
                    case "AlignCenter":
                    case "AlignRight":
                        // Alignment needs no work outside inline editing but is still reported as
                        // handled.
                        executed = true;
                        break;

                    case "FontBold":
                        executed = ToggleFontStyle(FontStyle.Bold);
                        break;

                    case "FontItalic":
                        executed = ToggleFontStyle(FontStyle.Italic);
                        break;

                    case "FontUnderline":
                        executed = ToggleFontStyle(FontStyle.Underline);
                        break;
                }
            }

            return executed;
        }

        private bool IncreaseFontSize()
        {
            bool executed = false;
            if (IsSelected && !IsInlineEditing)
            {
                FontSize = FontHandler.IncreaseFontSize(FontSize);
                executed = true;
            }

            return executed;
        }

        private bool DecreaseFontSize()
        {
            bool executed = false;
            if (IsSelected && !IsInlineEditing)
            {
                FontSize = FontHandler.DecreaseFontSize(FontSize);
                executed = true;
            }

            return executed;
        }

        private bool ToggleFontStyle(System.Drawing.FontStyle fontStyle)
        {
            bool executed = false;
            if (IsSelected && !IsInlineEditing)
            {
                Font = FontHandler.ToggleStyle(Font, fontStyle);
                executed = true;
            }

            return executed;
        }

        private void ChangeTextColor(Color selectedColor)
        {
            try
            {
                // ChangingColor is reset in the finally block, so an exception cannot leave it
                // set.
                ChangingColor = true;
                GraphCommand command = StartChangeTextSettings("TextColorProperty");
                TextColor = selectedColor;

                if (CalroVex.CommonComponents.General.RichText.RichTextHandler.IsRichTextPackage(this.Text))
                {
                    // The embedded colors are rewritten so the rich text matches TextColor;
                    // SetTextNoEvents keeps this inside the undo command opened above.
                    this.SetTextNoEvents(Parent.GraphRichTextHandler.ChangeTextColor(this.Text, TextColor));
                }

                var textDisplay = DisplayObject as TextDisplay;
                if (textDisplay != null)
                    textDisplay.ClearCacheBitmapOnly();

                // A color change needs no resize, only a cleared bitmap.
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

            // Like the font size path, this records the editor change under its own undo entry
            // after closing typing.
            GraphCommand cmd = StartChangeTextSettings(GetTextChangePropertyName(mi.MenuCmd));

            try
            {
                _changingInlineEdit = true; // Tell the TextBaseObject we are changing text
                Parent.GraphRichTextHandler.ColorPicked(mi, selectedColor, selection);

                var textDisplay = DisplayObject as TextDisplay;
                if (textDisplay != null)
                {
                    this.SetTextNoUndo(textDisplay.InlineEditText);
                }

                CompleteChangeTextSettings(cmd, ObjectNeedsResizing.No);
            }
            finally
            {
                _changingInlineEdit = false;
            }
        }

        private string GetTextChangePropertyName()
        {
            string propertyToModify = "TextBaseObject_RichText";
            if (IsInlineEditing && Parent != null)
            {
                // The name comes from the last editor command, and that command is then reset so
                // it cannot label a later change.
                propertyToModify = GetTextChangePropertyName(Parent.GraphRichTextHandler.LastCommandHandled);

                // Restore the value to undefined so it never gets reused
                Parent.GraphRichTextHandler.LastCommandHandled = "Undefined";
            }

            return propertyToModify;
        }

        [Localizable(false)]
        private string GetTextChangePropertyName(string command)
        {
            string propertyToModify;
            switch (command)
            {
                case "FontFamilyItem":
                    propertyToModify = "TextBaseObject_FontFamily";
                    break;
                case "FontSize":
                    propertyToModify = "TextBaseObject_FontSize";
                    break;
                case "FontLarger":
                    propertyToModify = "TextBaseObject_FontLarger";
                    break;
                case "FontSmaller":
                    propertyToModify = "TextBaseObject_FontSmaller";
                    break;
                case "FontBold":
                    propertyToModify = "TextBaseObject_FontBold";
                    break;
                case "FontItalic":
                    propertyToModify = "TextBaseObject_FontItalic";
                    break;
                case "FontUnderline":
                    propertyToModify = "TextBaseObject_FontUnderline";
                    break;
                case "Superscript":
                    propertyToModify = "TextBaseObject_Superscript";
                    break;
                case "Subscript":
                    propertyToModify = "TextBaseObject_Subscript";
                    break;
                case "AlignLeft":
                    propertyToModify = "TextBaseObject_AlignLeft";
                    break;
                case "AlignCenter":
                    propertyToModify = "TextBaseObject_AlignCenter";
                    break;
                case "AlignRight":
                    propertyToModify = "TextBaseObject_AlignRight";
                    break;
                case "TextColorPicker":
                    propertyToModify = "TextBaseObject_TextColor";
                    break;
                case "BackgroundColorPicker":
                    propertyToModify = "TextBaseObject_BackColor";
                    break;
                default:
                    // Any command not listed is treated as typing for the undo string.
                    propertyToModify = "TextBaseObject_Typing";
                    break;
            }

            return propertyToModify;
        }

        private void OnInlineEditFontChanged()
        {
            // Only legend displays react to an inline font change; for other displays this does
            // nothing.
            var legend = DisplayObject as LegendDisplay;
            if (legend != null)
            {
                legend.OnInlineEditFontChanged();

                OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.Yes, ObjectVisibilityChanged.No, null));

            }
        }

        /// <summary>
        /// Adds extra room to the text to avoid clipping
        /// </summary>
        protected SizeF AddExtraSpace(SizeF size)
        {
            // The padding scales with FontRatio; for example, a ratio of 1.5 adds 3 units per
            // side, so 6 to the width and 6 to the height.
            float extraSpace = ExtraSpace * FontRatio;
            size += new SizeF(2 * extraSpace, 2 * extraSpace);
            return size;
        }

        /// <summary>
        /// Called when text changed.
        /// </summary>
        /// <param name="previousText">Previous text.</param>
        /// <param name="fromInlineEdit">True when caused by inline edit which indicates it needs resizing.</param>
        protected void OnTextChanged(string previousText = null, bool fromInlineEdit = false)
        {
            if (null != TextChanged)
            {
                TextChanged(this, new TextChangedEventArgs { PreviousText = previousText, FromInlineEdit = fromInlineEdit });
            }
        }

        /// <summary>
        /// Calculates the size of the text on the given <paramref name="graphics"/>.
        /// </summary>
        /// <returns>Rich text size information, including the size of the entire text (regardless of RTF carriage return).</returns>
        protected CalroVex.CommonComponents.General.RichText.RichTextSizes GetTextSizes(Graphics graphics, out SizeF size)
        {
            size = SizeF.Empty;

            TextDisplay textDisplay = DisplayObject as TextDisplay;

            if (!string.IsNullOrEmpty(_text) && _font != null && textDisplay != null)
            {
                using (Font drawingFont = _font.GetFont(FontRatio))
                {
                    if (AutoSize != AutoSizeType.None)
                    {
                        // The cached size is used as the layout rectangle, and font sizes in the
                        // text are scaled by FontRatio before measuring.
                        size = textDisplay.CachedTextSize;
                        string modText = CalroVex.CommonComponents.General.RichText.RichTextHandler.ReplaceFontSize(FontRatio, _text);
                        CalroVex.CommonComponents.General.RichText.RichTextSizes returnSizes = CalroVex.CommonComponents.General.RichText.RichTextHandler.Measure(graphics, modText, TextAngle, new Rectangle(0, 0, (int)size.Width, (int)size.Height), CalroVex.CommonComponents.General.RichText.RichTextProcessingStates.None, drawingFont);
                        return returnSizes;
                    }
                    else
                    {
                        SizeF borderSize = textDisplay.GetBorderSize(graphics);
                        // A fixed size is the display box minus the border and 4 units of padding,
                        // scaled by FontRatio; a negative result falls through to empty sizes.
                        size = textDisplay.Location.Size - borderSize - new SizeF(4, 4);
                        size = new SizeF(size.Width * FontRatio, size.Height * FontRatio);
                        if (size.Height >= 0 && size.Width >= 0)
                        {
                            return new CalroVex.CommonComponents.General.RichText.RichTextSizes(size.Width, size.Height);
                        }
                    }
                }
            }

            return new CalroVex.CommonComponents.General.RichText.RichTextSizes();
        }

        #endregion

        #region Attributes Providers

        /// <summary>
        /// Tells the property grid that the property wrapping the Font property will only show for the default objects.
        /// </summary>
        public void DefaultObjectAttributesProvider(PropertyDescriptionAttributes attributes)
        {
            // Dynamically show these properties only for default objects.
            attributes.IsBrowsable = DefaultObject;
        }

        #endregion

        #region IGraphObject UpdatePositionAndFont Implementation

        /// <inheritdoc/>
        public override bool UpdatePositionAndFont(IGraphBaseObject sourceObject, bool initialUpdate)
        {
            bool objectUpdated = base.UpdatePositionAndFont(sourceObject, initialUpdate);

            var sourceText = sourceObject as TextBaseObject;
            if (sourceText != null)
            {
                // Never update the font name since it is affected by symbol fonts

                // Never update font style since different text can have different styles

                // Only the font size need to be fixed in the case of the legend because some text can overlap the legend
                if (_font.Size != sourceText.Font.Size)
                {
                    objectUpdated = true;

                    var newFont = new FontSettings(_font);

                    newFont.Size = sourceText.Font.Size;

                    Font = newFont;
                }
            }

            return objectUpdated;
        }
        #endregion
    }
}
