/*
 * Draws a graph text item, sizes it from its measured text, and lets the user edit it in place
 * through a rich text box laid over the graph control. CacheTextFromUiThread measures the text
 * into CachedTextSize and renders it into _bitmap through the handler's shared working rich text
 * box. Draw then paints that bitmap, or renders the text live when bitmap drawing is off.
 * ClearCache and the settings and size callbacks drop the cached bitmap and size so they are built
 * again. In-place editing starts in StartInlineEdit, which saves the location and positions,
 * borrows the handler's inline edit control and hooks its events; edits flow back into the text
 * definition through those handlers, and EndInlineEdit, reached through
 * OnInlineEditingStateChanged, resizes or restores the item and unhooks everything.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.GeneralUI;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// Display object for one text item; a non-null _inlineEditControl is the sign that in-place
    /// editing is active, and most methods branch on it.
    /// </summary>
    internal class TextDisplay : BorderedDisplayObject
    {
        /// <summary>
        /// With this at zero, GetInlineEditLocation reduces to a one-pixel inset on the left and
        /// top, one pixel less width and two pixels less height.
        /// </summary>
        private const int InlineEditBorderSize = 0;
        /// <summary>
        /// Padding added to the measured text size to give the content size, used in
        /// GetRequiredSize, StartInlineEdit and OnMouseUp.
        /// </summary>
        private const float TextExtraWidth = 4;
        private const float TextExtraHeight = 5;
        /// <summary>
        /// Supplies text, font, colours, angle and offset; set only by the public constructor, so
        /// it is null for instances built with the protected constructor.
        /// </summary>
        private readonly TextBaseObject _textDefinition;
        /// <summary>
        /// Cached rendering of the text, made by CreateBitmap and released by DeleteBitmap; while
        /// it is null, Draw in bitmap mode paints no text.
        /// </summary>
        private Bitmap _bitmap;
        /// <summary>
        /// Borrowed from the parent's rich text handler in StartInlineEdit and set back to null in
        /// DisconnectInlineEditControl.
        /// </summary>
        private RichTextBoxWithRendering _inlineEditControl;

        /// <summary>
        /// A null textDefinition is rejected here, so instances from this constructor always have a
        /// definition behind the properties below.
        /// </summary>
        public TextDisplay(MainGraph parent, TextBaseObject textDefinition)
            : base(parent, textDefinition)
        {
            CheckParameter.ForNull(textDefinition, "textDefinition");
            _textDefinition = textDefinition;

        }

        /// <summary>
        /// Leaves _textDefinition null; the property getters below check for that before reading
        /// through to it.
        /// </summary>
        protected TextDisplay()
        {
        }

        /// <summary>
        /// Read straight from the definition on every access, so a text change shows up at once,
        /// while CachedTextSize and _bitmap stay stale until the cache is cleared.
        /// </summary>
        public string Text
        {
            get
            {
                CheckParameter.ForNull(_textDefinition, "_textDefinition");
                return _textDefinition.Text;
            }
        }

        public FontSettings Font
        {
            get
            {
                CheckParameter.ForNull(_textDefinition, "_textDefinition");
                return _textDefinition.Font;
            }
        }

        public Color Color
        {
            get
            {
                CheckParameter.ForNull(_textDefinition, "_textDefinition");
                return _textDefinition.TextColor;
            }
        }

        public int Angle
        {
            get
            {
                CheckParameter.ForNull(_textDefinition, "_textDefinition");
                return _textDefinition.TextAngle;
            }
        }

        public SizeF Offset
        {
            get
            {
                CheckParameter.ForNull(_textDefinition, "_textDefinition");
                return _textDefinition.Offset;
            }
        }

        /// <summary>
        /// Size of the text alone, without TextExtraWidth/TextExtraHeight or the border; empty
        /// means not measured yet. GetRequiredSize and CacheTextFromUiThread fill it, and
        /// ClearCache resets it.
        /// </summary>
        public SizeF CachedTextSize { get; protected set; }

        /// <summary>
        /// The inline edit getters fall back to 0, an empty string or Color.Empty when no edit is
        /// in progress.
        /// </summary>
        public int InlineEditSelectionStart
        {
            get { return _inlineEditControl != null ? _inlineEditControl.SelectionStart : 0; }
        }

        public int InlineEditSelectionLength
        {
            get { return _inlineEditControl != null ? _inlineEditControl.SelectionLength : 0; }
        }

        /// <summary>
        /// Returns the control's RTF markup, not its plain text.
        /// </summary>
        public string InlineEditText
        {
            get { return _inlineEditControl != null ? _inlineEditControl.Rtf : string.Empty; }
        }
        public Color InlineEditBackgroundColor
        {
            get { return _inlineEditControl != null ? _inlineEditControl.BackColor : Color.Empty; }
        }

        /// <summary>
        /// Set to true only inside EndInlineEdit's try block and reset in its finally block.
        /// </summary>
        public bool InlineEditCompleting { get; set; }

        protected TextBaseObject TextDefinition
        {
            get { return _textDefinition; }
        }

        protected bool IsInlineEditing
        {
            get { return _inlineEditControl != null; }
        }

        /// <summary>
        /// Snapshot taken in StartInlineEdit; EndInlineEdit always restores the two positions and
        /// restores this rectangle when the item moved but the text did not change.
        /// </summary>
        private RectangleF LocationBeforeInlineEditing { get; set; }
        private XDisplayPosition XPositionBeforeInlineEditing { get; set; }
        private YDisplayPosition YPositionBeforeInlineEditing { get; set; }
        /// <summary>
        /// Gap between the edit control's size and the text it holds, added back when
        /// InlineEditControlOnContentsResized grows the control.
        /// </summary>
        private float AdditionalWidthInlineEditing { get; set; }
        private float AdditionalHeightInlineEditing { get; set; }

        /// <summary>
        /// Draw the object.
        /// </summary>
        /// <param name="graphics">The graphics context used for drawing.</param>
        /// <param name="clipRectangle">The area to be drawn if the background is regenerated.</param>
        /// <param name="boundingRect">The total graph area including the scale.</param>
        /// <param name="whatToDraw">The object types to be drawn.</param>
        /// <param name="mainGraph">The parent main graph.</param>
        /// <returns>True if redraw is needed.</returns>
        public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            // Draw is expected to run on the UI thread from the plot area, with a non-null
            // whatToDraw.
            CheckParameter.ForNull(graphics, "graphics");
            CheckParameter.ForNull(whatToDraw, "whatToDraw");
            CheckParameter.ForNull(mainGraph, "mainGraph");

            // this method is only called by the PlotArea.Draw()
            // so no need to check scaling between client & logical coords

            if (Visible && clipRectangle.IntersectsWith(RedrawBounds) && DoDisplay(whatToDraw))
            {
                if (GetDoDrawObjectContents(whatToDraw))
                {
                    // DrawBorder paints the frame and returns the area inside it, which is where
                    // the text goes.
                    RectangleF innerRect = DrawBorder(graphics, clipRectangle, boundingRect, whatToDraw);

                    if (!string.IsNullOrEmpty(Text) && Font != null)
                    {
                        // While editing, the edit control shows the text, so only the border and
                        // the handles are painted here.
                        if (_inlineEditControl == null)
                        {
                            // Shrinks by 2 on each side, e.g. an inner rect of (10,10,100,40)
                            // becomes (12,12,96,36).
                            innerRect.Inflate(-2, -2);

                            // In bitmap mode the cached bitmap is drawn at its own pixel size from
                            // the top-left corner; CacheTextFromUiThread must already have built
                            // it, or no text appears.
                            bool doFullColor = whatToDraw == null || whatToDraw.Enabled(DrawingPart.ItemsUsingBitmap);
                            if (doFullColor)
                            {
                                if (_bitmap != null)
                                {
                                    graphics.DrawImage(_bitmap,
                                               new RectangleF(innerRect.Location,
                                                              new Size(_bitmap.Width, _bitmap.Height)));
                                }
                            }
                            else
                            {
                                // Without the bitmap, rich text is rendered live through
                                // RenderText; plain text is drawn with a font scaled by FontRatio,
                                // and both font and brush are disposed after use.
                                if (!_textDefinition.TextIsNotRichText)
                                {
                                    RenderText(graphics, whatToDraw, innerRect);
                                }
                                else
                                {
                                    using (Font font = GetFont())
                                    {
                                        using (Brush brush = new SolidBrush(Color))
                                        {
                                            graphics.DrawString(Text, font, brush, innerRect.Location);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Handles are drawn even when the contents are not, and true reports that the item
                // lay in the redraw area.
                DrawSelectionHandles(graphics, whatToDraw);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Retrieve the full size (text plus border) for this display object.
        /// </summary>
        /// <param name="graphics">The graphics context used for drawing.</param>
        /// <param name="whatToDraw">The object types to be drawn (required to determine what the bitmap will look like).</param>
        /// <returns>The size of this display object.</returns>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, "graphics");

            // Only items that size themselves to their text are measured; for the rest the current
            // client location size is the answer.
            if (_textDefinition.AutoSize == AutoSizeType.Both)
            {
                SizeF textSize = SizeF.Empty;
                if (!string.IsNullOrEmpty(Text) && Font != null && GetDoDrawObjectContents(whatToDraw))
                {
                    if (CalroVex.Utils.MainApp.App.InvokeRequiredForUI)
                    {
                        // If this happens, it should be a programming error, and not actually a call to this method at all.
                    }
                    else
                    {
                        // The text is measured once and reused until ClearCache empties
                        // CachedTextSize; off the UI thread nothing is measured, so whatever is
                        // cached, possibly empty, is used.
                        if (CachedTextSize.IsEmpty)
                        {
                            CachedTextSize = GetTextSizeFromBox(graphics);
                        }
                    }

                    // Example: cached text of 80x20 becomes 84x25 before the border size is added.
                    textSize = CachedTextSize;
                    textSize += new SizeF(TextExtraWidth, TextExtraHeight);
                }

                // With empty text, no font or contents switched off, the result is the border size
                // alone.
                return textSize + GetBorderSize(graphics);
            }
            else
            {
                // A zero width means no client location has been worked out yet, so it is derived
                // from the definition's logical location and stored before its size is returned.
                if (FloatRange.IsValueZero(Location.Width))
                {
                    // Convert logical locations into client location.
                    // This is required so that we can return 'client units' as required by GetRequiredSize().
                    Location = Parent.LogicalToClient(Definition.Location);
                }

                return Location.Size;
            }
        }

        /// <summary>
        /// Any manual size change in X or Y switches auto sizing off; with no change, the
        /// definition's current setting is kept.
        /// </summary>
        protected override AutoSizeType UpdateAutoSizeAfterSize(bool anyChangeX, bool anyChangeY)
        {
            AutoSizeType newAutoSize = Definition.AutoSize;

            if (anyChangeX || anyChangeY)
            {
                newAutoSize = AutoSizeType.None;
            }

            return newAutoSize;
        }

        /// <summary>
        /// Loads the text into the shared working box and measures it. While editing, the box takes
        /// the edit control's width so wrapping matches what the user sees; otherwise the width is
        /// int.MaxValue, so only explicit line breaks wrap.
        /// </summary>
        private SizeF GetTextSizeFromBox(Graphics graphics)
        {
            RichTextBoxWithRendering richTextBox = Parent.GraphRichTextHandler.WorkingControl;

            int width = _inlineEditControl != null ? _inlineEditControl.Width : int.MaxValue;
            UpdateRichTextBox(richTextBox, new Size(width, int.MaxValue), null);

            // We do not specify the height below because MeasureText() returns the text height.
            // Rectangle unit doesn't really matter for MeasureText, we don't need to know the rendered string size.
            Rectangle rect = _inlineEditControl != null ? new Rectangle((int)Location.Left, (int)Location.Top, width, (int)(Parent.ParentControl.Bottom - Location.Top)) : Parent.ParentControl.GraphRectangle;
            SizeF textSize = richTextBox.MeasureText(graphics, rect, rect, GraphRectangleUnits);
            return textSize;
        }

        /// <summary>
        /// Selecting zero characters at TextLength puts the caret at the end, so replacing
        /// SelectedRtf appends the package with the item's font scaled by FontRatio.
        /// </summary>
        private void AppendStringToRichTextBox(RichTextBox control, string stringToAppend)
        {
            control.Select(control.TextLength, 0);

            FontSettings fontSettings = new FontSettings(Font) { Size = Font.Size * FontRatio };
            control.SelectedRtf = RichTextHandler.MakeRichTextPackage(stringToAppend, fontSettings, Color.Black, Color.White);
        }

        /// <summary>
        /// The bitmap is always dropped. The measured size is kept while the definition is only
        /// changing colour, because colour does not affect layout.
        /// </summary>
        public override void ClearCache()
        {
            DeleteBitmap();

            if (_textDefinition == null || !_textDefinition.ChangingColor)
            {
                CachedTextSize = SizeF.Empty;
            }

            base.ClearCache();
        }

        /// <summary>
        /// Drops only the bitmap, keeping CachedTextSize and skipping the base cache clearing.
        /// </summary>
        public void ClearCacheBitmapOnly()
        {
            DeleteBitmap();
        }

        /// <summary>
        /// Closes the editor when the definition has stopped editing but the control is still
        /// attached; the Escape handler in this class only clears the flag, so the actual close
        /// happens here.
        /// </summary>
        public void OnInlineEditingStateChanged()
        {
            CheckParameter.ForNull(_textDefinition, "_textDefinition");
            CheckParameter.ForNull(Parent, "Parent");
            CheckParameter.ForNull(Parent.ParentControl, "Parent.ParentControl");

            // This method is called to close down inline editing if it is currently being performed.
            // _textDefinition.IsInlineEditing will normally already be false when this method is called.
            if (!_textDefinition.IsInlineEditing && _inlineEditControl != null)
            {
                EndInlineEdit();
            }
        }

        private void EndInlineEdit()
        {
            // The control is hidden and removed from the graph control before any size or position
            // work, so it no longer overlays the item being redrawn.
            _inlineEditControl.Visible = false;
            Parent.ParentControl.Controls.Remove(_inlineEditControl);

            // The finally block resets IgnoreSettingsChanged and InlineEditCompleting even if
            // resizing throws.
            try
            {
                // Clears the flag set in OnMouseUp when the item was first created.
                PreventClearLocationForRelativePosition = false;

                InlineEditCompleting = true;
                // Settings-changed handling is suppressed while AutoSize, positions and text state
                // are changed below.
                _textDefinition.IgnoreSettingsChanged = true;
                bool textChanged = _textDefinition.HasTextChangedDuringInlineEdit();
                bool locationChanged = Location != LocationBeforeInlineEditing;
                // For changed text, AutoSize is set to Both for a moment so GetRequiredSize
                // measures the new text; ClearCache and CacheTextFromUiThread rebuild size and
                // bitmap, and the item keeps its top-left corner but takes the new size.
                if (textChanged)
                {
                    Definition.AutoSize = AutoSizeType.Both;
                    if (Parent != null && Parent.ParentControl != null)
                    {
                        using (Graphics graphics = Parent.ParentControl.CreateGraphics())
                        {
                            GraphObjectsEnabled whatToDraw = new GraphObjectsEnabled();
                            _textDefinition.RequiresResize = true;
                            ClearCache();
                            CacheTextFromUiThread(graphics, whatToDraw);
                            SizeF newSize = GetRequiredSize(graphics, whatToDraw);
                            UpdateLocation(new RectangleF(Location.Location, newSize), Parent.DisplayObject as MainGraphDisplay);
                        }
                    }

                    _textDefinition.EndInlineEdit();
                    // Auto sizing is switched off again once the resize is done.
                    Definition.AutoSize = AutoSizeType.None;
                }
                else if (locationChanged)
                {
                    UpdateLocation(LocationBeforeInlineEditing, Parent.DisplayObject as MainGraphDisplay);
                }

                // The X and Y position settings go back to their pre-edit values on every path.
                Definition.XPosition = XPositionBeforeInlineEditing;
                Definition.YPosition = YPositionBeforeInlineEditing;

                _textDefinition.CompleteTyping();
                DisconnectInlineEditControl();

                // Repeated here so the path without a text change also ends with auto sizing off.
                Definition.AutoSize = AutoSizeType.None;
            }
            finally
            {
                _textDefinition.IgnoreSettingsChanged = false;
                InlineEditCompleting = false;
            }

            if (Parent != null)
            {
                // this is required for updates in text size to take into account
                // scaling in x or y axis and auto positioning.
                Parent.ForceReposition(Interfaces.ForceUpdate.Yes);
            }
        }

        /// <summary>
        /// Removes all six handlers added in StartInlineEdit. The control belongs to the shared
        /// handler and would otherwise keep firing into this display after editing ends.
        /// </summary>
        private void DisconnectInlineEditControl()
        {
            _inlineEditControl.TextChanged -= InlineEditControlTextChanged;
            _inlineEditControl.KeyDown -= InlineEditControlKeyDown;
            _inlineEditControl.ContentsResized -= InlineEditControlOnContentsResized;
            _inlineEditControl.MouseDown -= InlineEditControlMouseDown;
            _inlineEditControl.SelectionChanged -= InlineEditControlOnSelectionChanged;
            _inlineEditControl.BackColorChanged -= InlineEditControlOnBackColorChanged;
            _inlineEditControl.ContextMenuStrip = null;

            Parent.GraphRichTextHandler.ClearInlineEditControl(_inlineEditControl);
            _inlineEditControl = null;
        }

        public override HitTestResult TestMouseOver(Point point, MainGraph mainGraph, SizingAction lastSizingAction)
        {
            CheckParameter.ForNull(Parent, "Parent");
            CheckParameter.ForNull(Parent.ParentControl, "Parent.ParentControl");

            // The base test finds handle or body hits; a body hit with no sizing action is then
            // narrowed to the inner text area and turned into a plain hit on this object.
            HitTestResult hitTestResult = base.TestMouseOver(point, mainGraph, lastSizingAction);

            // If control is already active for this display object, don't test to see if text is hit.
            bool canProceed = hitTestResult.DisplayObject != null;
            if (canProceed)
            {
                bool textDisplayTest = hitTestResult.SizingAction == SizingAction.None;
                if (textDisplayTest)
                {
                    using (Graphics graphics = Parent.ParentControl.CreateGraphics())
                    {
                        RectangleF innerRect = GetInsideRectangle(graphics);
                        if (innerRect.Contains(point.X, point.Y))
                        {
                            hitTestResult = new HitTestResult(this, SizingAction.None);
                        }
                    }
                }
            }
            return hitTestResult;
        }

        /// <summary>
        /// Keeps the edit control's context menu matching the graph control's while editing.
        /// </summary>
        public override void OnContextMenuChanged()
        {
            if (_inlineEditControl != null)
            {
                _inlineEditControl.ContextMenuStrip = Parent.ParentControl.ContextMenuStrip;
            }
        }

        /// <summary>
        /// Any display setting change drops the cached bitmap and size so the next draw rebuilds
        /// them.
        /// </summary>
        public override void OnDisplaySettingsChanged()
        {
            ClearCache();
        }

        public override void OnSizeChanged()
        {
            ClearCache();

            base.OnSizeChanged();
        }

        /// <summary>
        /// Without the manipulate permission, the double-click does nothing. Otherwise editing
        /// starts only if none is in progress and the click falls inside the inner text area.
        /// actionRequired is always null.
        /// </summary>
        public override void OnMouseDoubleClick(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, out object actionRequired)
        {
            if (!Parent.ParentControl.CommandAllowed("GraphObjectManipulate"))
            {
                actionRequired = null;
                return;
            }

            CheckParameter.ForNull(e, "e");
            CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");

            if (_inlineEditControl == null)
            {
                using (Graphics graphics = mainGraphDisplay.MainGraph.ParentControl.CreateGraphics())
                {
                    RectangleF innerRect = GetInsideRectangle(graphics);
                    if (innerRect.Contains(e.Location))
                    {
                        StartInlineEdit(graphics, e.Location, false);
                    }
                }
            }
            actionRequired = null;
        }

        /// <summary>
        /// Does nothing without a font or the edit permission. Otherwise it saves the pre-edit
        /// state, sets up and shows the shared edit control, wires its events and marks the
        /// definition as editing.
        /// </summary>
        public void StartInlineEdit(Graphics graphics, Point mousePosition, bool ignoreMouse)
        {
            CheckParameter.ForNull(Parent, "Parent");
            CheckParameter.ForNull(Parent.ParentControl, "Parent.ParentControl");
            CheckParameter.ForNull(graphics, "graphics");

            if (Font != null && Parent.ParentControl.CommandAllowed("GraphObjectEdit"))
            {
                RectangleF inlineEditLocation = GetInlineEditLocation(graphics);

                // Snapshot restored or compared by EndInlineEdit.
                LocationBeforeInlineEditing = Location;
                XPositionBeforeInlineEditing = Definition.XPosition;
                YPositionBeforeInlineEditing = Definition.YPosition;

                // Example: an edit area of 120x30 with cached text of 100x20 gives extra space of
                // 20 and 10; with no cached size, the border plus text padding is used instead.
                if (!CachedTextSize.IsEmpty)
                {
                    AdditionalWidthInlineEditing = inlineEditLocation.Width - CachedTextSize.Width;
                    AdditionalHeightInlineEditing = inlineEditLocation.Height - CachedTextSize.Height;
                }
                else
                {
                    SizeF borderSize = GetBorderSize(graphics);
                    borderSize += new SizeF(TextExtraWidth, TextExtraHeight);
                    AdditionalWidthInlineEditing = borderSize.Width;
                    AdditionalHeightInlineEditing = borderSize.Height;
                }

                // Create an inline edit control.
                _inlineEditControl = Parent.GraphRichTextHandler.InlineEditControl;
                Parent.GraphRichTextHandler.StartInlineEdit();

                // The control is sized to the edit area and loaded with the item's RTF; the
                // returned background colour is reused below for empty text.
                Color textBoxColor = UpdateRichTextBox(_inlineEditControl, new Size((int)inlineEditLocation.Width, (int)inlineEditLocation.Height), null);
                // Empty text carries no RTF formatting, so font, colour and selection background
                // are set directly, and the first typed characters match the item.
                if (string.IsNullOrEmpty(Text))
                {
                    _inlineEditControl.Font = GetFont();
                    _inlineEditControl.ForeColor = Color;
                    _inlineEditControl.SelectionBackColor = textBoxColor;
                }
                // Placed one pixel below the edit area's top.
                _inlineEditControl.Location = new Point((int)inlineEditLocation.X, (int)inlineEditLocation.Top + 1);
                _inlineEditControl.Visible = true;
                Parent.ParentControl.Controls.Add(_inlineEditControl);
                _inlineEditControl.Focus();
                // The handlers are hooked only after the text is loaded, so loading the control
                // does not write back into the definition.
                _inlineEditControl.TextChanged += InlineEditControlTextChanged;
                _inlineEditControl.KeyDown += InlineEditControlKeyDown;
                _inlineEditControl.ContentsResized += InlineEditControlOnContentsResized;
                _inlineEditControl.MouseDown += InlineEditControlMouseDown;
                _inlineEditControl.SelectionChanged += InlineEditControlOnSelectionChanged;
                _inlineEditControl.BackColorChanged += InlineEditControlOnBackColorChanged;

                // The caret goes to the clicked character. The mouse point is converted from graph
                // control to edit control coordinates through screen space, then looked up in the
                // working box, which holds the same plain text plus a trailing newline.
                if (!ignoreMouse)
                {
                    Point localPosition = _inlineEditControl.PointToClient(Parent.ParentControl.PointToScreen(mousePosition));
                    RichTextBoxWithRendering richTextBox = Parent.GraphRichTextHandler.WorkingControl;
                    richTextBox.Text = _inlineEditControl.Text;
                    AppendStringToRichTextBox(richTextBox, Environment.NewLine);
                    int selectionStart = richTextBox.GetCharIndexFromPosition(localPosition);
                    _inlineEditControl.Select(selectionStart, 0);
                }
                // The parent's edit object and the definition's flag are set last, once the
                // control is fully set up.
                Parent.InlineEditObject = _textDefinition;
                _textDefinition.IsInlineEditing = true;
                _inlineEditControl.ContextMenuStrip = Parent.ParentControl.ContextMenuStrip;
            }
        }

        /// <summary>
        /// Reloads the control's content and size from the definition and restores the definition's
        /// selection; AfterUpdate runs in finally, so the control always leaves update mode.
        /// </summary>
        public void UpdateInlineEdit()
        {
            CheckParameter.ForNull(Parent, "Parent");
            CheckParameter.ForNull(Parent.ParentControl, "Parent.ParentControl");
            using (Graphics graphics = Parent.ParentControl.CreateGraphics())
            {
                RectangleF innerRect = GetInsideRectangle(graphics);
                // The size comes from the inner rectangle here, not from GetInlineEditLocation as
                // in StartInlineEdit.
                if (Font != null && _inlineEditControl != null)
                {
                    try
                    {
                        _inlineEditControl.BeforeUpdate();
                        UpdateRichTextBox(_inlineEditControl, new Size((int)innerRect.Width, (int)innerRect.Height), null);
                        if (string.IsNullOrEmpty(Text))
                        {
                            _inlineEditControl.Font = GetFont();
                            _inlineEditControl.ForeColor = Color;
                        }

                        _inlineEditControl.Select(_textDefinition.SelectionStart, _textDefinition.SelectionLength);
                    }
                    finally
                    {
                        _inlineEditControl.AfterUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Ignored when no edit is in progress.
        /// </summary>
        public void InlineEditSelect(int selectionStart, int selectionLength)
        {
            if (_inlineEditControl != null)
            {
                _inlineEditControl.Select(selectionStart, selectionLength);
            }
        }

        /// <summary>
        /// Called when the mouse moves over the control.
        /// </summary>
        /// <param name="e">The mouse event arguments.</param>
        /// <param name="mainGraphDisplay">The main graph display.</param>
        /// <returns>True if redraw is required.</returns>
        public override bool OnMouseMove(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            // Mouse movement never triggers a redraw from this item.
            return false;
        }

        /// <summary>
        /// On creation, the item gets a minimum size from a sample string measured in the working
        /// box plus border and padding; a larger existing width or height is kept.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            if (Definition.IsBeingCreated)
            {
                using (Graphics graphics = mainGraphDisplay.MainGraph.ParentControl.CreateGraphics())
                {
                    RichTextBoxWithRendering richTextBox = Parent.GraphRichTextHandler.WorkingControl;
                    richTextBox.Text = "MMMMMM";

                    Rectangle rect = new Rectangle(Parent.ParentControl.Location, Parent.ParentControl.Size);
                    SizeF textSize = richTextBox.MeasureText(graphics, rect, rect, GraphRectangleUnits);
                    SizeF borderSize = GetBorderSize(graphics);
                    borderSize += new SizeF(TextExtraWidth, TextExtraHeight);
                    textSize += borderSize;

                    float width = textSize.Width;
                    float height = textSize.Height;
                    // Each dimension is checked on its own, e.g. an existing 200x10 with a
                    // measured 90x30 gives 200x30.
                    if (Location.Size.Width > 0)
                    {
                        width = Math.Max(Location.Size.Width, width);
                    }
                    if (Location.Size.Height > 0)
                    {
                        height = Math.Max(Location.Size.Height, height);
                    }

                    float x = Location.X;
                    float y = Location.Y;
                    // With no position yet, the item is placed at the mouse-up point.
                    if (Location.Location.IsEmpty)
                    {
                        x = e.X;
                        y = e.Y;
                    }

                    Location = new RectangleF(x, y, width, height);
                    // Stops relative positioning from clearing this location; EndInlineEdit clears
                    // the flag.
                    PreventClearLocationForRelativePosition = true;
                }
            }

            // Runs on every mouse up, not only during creation.
            LimitObjectWithinPlotAreaIfRequired(mainGraphDisplay);
        }

        /// <summary>
        /// While editing, the edit control is moved to the inner rect shrunk by 2, on the UI thread
        /// through BeginInvoke when needed; the base update then applies the new location.
        /// </summary>
        public override void UpdateLocation(RectangleF newLocation, MainGraphDisplay mainGraphDisplay, bool ignoreXPosition = false, bool ignoreYPosition = false)
        {
            CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");
            CheckParameter.ForNull(Parent, "Parent");
            CheckParameter.ForNull(Parent.ParentControl, "Parent.ParentControl");

            if (_textDefinition.IsInlineEditing && _inlineEditControl != null)
            {
                // During inline edit, we need to ensure that the inline edit control remains aligned with the bitmap.
                Point newControlLocation;
                using (Graphics graphics = mainGraphDisplay.MainGraph.ParentControl.CreateGraphics())
                {
                    RectangleF innerRect = GetInsideRectangle(graphics);
                    innerRect.Inflate(-2, -2);
                    newControlLocation = new Point((int)innerRect.X, (int)innerRect.Top);
                }

                if (Parent != null && Parent.ParentControl != null)
                {
                    if (Parent.ParentControl.InvokeRequired)
                    {
                        Parent.ParentControl.BeginInvoke(new UpdateLocationDelegate(UpdateInlineEditControlLocation), newControlLocation);
                    }
                    else
                    {
                        UpdateInlineEditControlLocation(newControlLocation);
                    }
                }
            }

            base.UpdateLocation(newLocation, mainGraphDisplay, ignoreXPosition, ignoreYPosition);
        }

        /// <summary>
        /// Must run on the UI thread, since it uses the shared rich text controls; it fills
        /// CachedTextSize and _bitmap only where they are missing.
        /// </summary>
        public override void CacheTextFromUiThread(Graphics graphics, GraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, "graphics");
            if (!string.IsNullOrEmpty(Text) && Font != null)
            {
                // Text counts as rich if the definition does not mark it as plain, or if it is
                // already an RTF package; plain text is measured with MeasureString and a scaled
                // font.
                bool usesRichText = !_textDefinition.TextIsNotRichText || RichTextHandler.IsRichTextPackage(Text);
                if (CachedTextSize.IsEmpty)
                {
                    if (usesRichText)
                    {
                        CachedTextSize = GetTextSizeFromBox(graphics);
                    }
                    else
                    {
                        using (Font font = GetFont())
                        {
                            CachedTextSize = graphics.MeasureString(Text, font);
                        }
                    }
                }

                // An existing bitmap is reused as it is; ClearCache or ClearCacheBitmapOnly must
                // run for a new one to be made.
                if (_bitmap == null)
                {
                    // An empty location, or a definition asking for a resize, is given its
                    // required size; the parent repositions only when the definition's location is
                    // known.
                    if (Location.IsEmpty || Definition.RequiresResize)
                    {
                        SizeF size = Definition.GetRequiredSize(graphics, whatToDraw);
                        Location = new RectangleF(Location.X, Location.Y, size.Width, size.Height);
                        // Clear positioning cache if size is known, otherwise ignore (FOXR 2156)
                        if (Parent != null && !Definition.Location.IsEmpty)
                        {
                            Parent.PositionObject(_textDefinition, _textDefinition.SizeChanged, whatToDraw);
                        }
                    }

                    RectangleF innerRect = GetInsideRectangle(graphics);
                    // Example: with FontRatio 1.5 the margin is 3, so the inner rect must exceed
                    // 6x6 and is shrunk by 3 on each side before the bitmap is made.
                    float requiredSpace = 2; // Unit is client. Rough guess - looked OK on 19/11/07.
                    if (Parent != null)
                    {
                        // Parent is null when the RTF preview control is being rendered.
                        requiredSpace *= FontRatio;
                    }
                    if (innerRect.Width > requiredSpace * 2 && innerRect.Height > requiredSpace * 2)
                    {
                        innerRect.Inflate(-requiredSpace, -requiredSpace);

                        CreateBitmap(graphics, whatToDraw, new RectangleF(new PointF(0, 0), innerRect.Size));
                    }
                }
            }
        }

        /// <summary>
        /// Keys are not handled here; false is always returned.
        /// </summary>
        public override bool OnKeyDown(KeyEventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            return false;
        }

        /// <summary>
        /// Starts editing without a mouse position, so the caret is not placed from a click; does
        /// nothing when the parent has no control.
        /// </summary>
        internal override void StartInlineEdit()
        {
            CheckParameter.ForNull(Parent, "Parent");
            if (Parent.ParentControl != null)
            {
                using (Graphics graphics = Parent.ParentControl.CreateGraphics())
                {
                    StartInlineEdit(graphics, Point.Empty, true);
                }
            }
        }

        /// <summary>
        /// Moves and resizes the edit control to the current inline edit area; runs on the UI
        /// thread.
        /// </summary>
        protected void OnLocationChanged(Rectangle itemRect)
        {
            if (_inlineEditControl != null)
            {
                CheckParameter.ForNull(Parent, "Parent");
                CheckParameter.ForNull(Parent.ParentControl, "Parent.ParentControl");

                using (Graphics graphics = Parent.ParentControl.CreateGraphics())
                {
                    RectangleF inlineEditLocation = GetInlineEditLocation(graphics);
                    _inlineEditControl.Location = new Point((int)inlineEditLocation.Location.X, (int)inlineEditLocation.Location.Y);
                    _inlineEditControl.Size = new Size((int)inlineEditLocation.Size.Width, (int)inlineEditLocation.Size.Height);
                }
            }
        }

        /// <summary>
        /// Example: an inner rect of (10,20,100,30) gives an edit area of (11,21,99,28).
        /// </summary>
        private RectangleF GetInlineEditLocation(Graphics graphics)
        {
            RectangleF innerRect = GetInsideRectangle(graphics);
            return new RectangleF(innerRect.Location.X + InlineEditBorderSize + 1, innerRect.Location.Y + InlineEditBorderSize + 1,
                innerRect.Size.Width + InlineEditBorderSize - 1, innerRect.Size.Height + 2 * InlineEditBorderSize - 2);
        }

        /// <summary>
        /// The bitmap is released only on an explicit dispose.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                DeleteBitmap();
            }
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// The location is truncated to whole pixels; an all-zero result skips the update, and
        /// cross-thread calls are posted to the UI thread.
        /// </summary>
        protected override void OnLocationChanged()
        {
            if (_inlineEditControl != null)
            {
                Rectangle itemRect = new Rectangle((int)Location.X, (int)Location.Y, (int)Location.Width,
                                                   (int)Location.Height);

                if (!itemRect.IsEmpty)
                {
                    CheckParameter.ForNull(Definition, "Definition");
                    CheckParameter.ForNull(Definition.Parent, "Definition.Parent");
                    CheckParameter.ForNull(Definition.Parent.ParentControl, "Definition.Parent.ParentControl");

                    if (Definition.Parent.ParentControl.InvokeRequired)
                    {
                        Definition.Parent.ParentControl.BeginInvoke(new LocationChangedDelegate(OnLocationChanged), itemRect);
                    }
                    else
                    {
                        OnLocationChanged(itemRect);
                    }
                }
            }
        }

        /// <summary>
        /// Overridable test of whether text items are enabled in this drawing pass.
        /// </summary>
        protected virtual bool DoDisplay(IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(whatToDraw, "whatToDraw");
            return whatToDraw.Enabled(DrawingPart.Text);
        }

        /// <summary>
        /// Renders the text into a new bitmap through the shared working box. The box size rounds
        /// up the absolute inner size, e.g. 10.2 by 5.5 becomes 11 by 6.
        /// </summary>
        private void CreateBitmap(Graphics graphics, IGraphObjectsEnabled whatToDraw, RectangleF innerRectangle)
        {
            DeleteBitmap();

            RichTextBoxWithRendering richTextBox = Parent.GraphRichTextHandler.WorkingControl;
            Color backgroundColor = UpdateRichTextBox(richTextBox, new Size((int)Math.Ceiling(Math.Abs(innerRectangle.Width)), (int)Math.Ceiling(Math.Abs(innerRectangle.Height))), whatToDraw);

            if (richTextBox.Width > 0 && richTextBox.Height > 0)
            {
                // 32-bit ARGB at the target's DPI so the bitmap draws at the expected scale and
                // can take transparency.
                _bitmap = new Bitmap(richTextBox.Width, richTextBox.Height, PixelFormat.Format32bppArgb);
                _bitmap.SetResolution(graphics.DpiX, graphics.DpiY);

                using (Graphics bitmapGraphics = Graphics.FromImage(_bitmap))
                {
                    Rectangle region = new Rectangle(0, 0, richTextBox.Width, richTextBox.Height);
                    using (Brush backgroundBrush = new SolidBrush(backgroundColor))
                    {
                        bitmapGraphics.FillRectangle(backgroundBrush, region);
                    }
                    richTextBox.Render(bitmapGraphics, region, region, GraphRectangleUnits);
                }

                // For borderless items the background colour becomes transparent, leaving only the
                // text pixels; UpdateRichTextBox picks that colour to differ from the text colour.
                if (!_textDefinition.AnyBorder)
                {
                    _bitmap.MakeTransparent(backgroundColor);
                }
            }
        }

        /// <summary>
        /// The field is cleared before Dispose, so it never points at a disposed bitmap.
        /// </summary>
        private void DeleteBitmap()
        {
            if (_bitmap != null)
            {
                Bitmap bitmap = _bitmap;
                _bitmap = null;
                bitmap.Dispose();
            }
        }

        /// <summary>
        /// Renders straight onto the target through the transparent working box; the box is at
        /// least the cached text size, rounded up, and the region starts at the floored inner
        /// origin.
        /// </summary>
        private void RenderText(Graphics graphics, IGraphObjectsEnabled whatToDraw, RectangleF innerRectangle)
        {
            RichTextBoxWithRendering richTextBox = Parent.GraphRichTextHandler.TransparentWorkingControl;

            int width = (int)Math.Ceiling(Math.Max(innerRectangle.Width, CachedTextSize.Width));
            int height = (int)Math.Ceiling(Math.Max(innerRectangle.Height, CachedTextSize.Height));

            UpdateRichTextBox(richTextBox, new Size(width, height), whatToDraw);

            if (richTextBox.Width > 0 && richTextBox.Height > 0)
            {
                Rectangle region = new Rectangle((int)Math.Floor(innerRectangle.X), (int)Math.Floor(innerRectangle.Y),
                    width, height);
                richTextBox.Render(graphics, region, region, GraphRectangleUnits);
            }
        }

        /// <summary>
        /// Sizes the box, chooses colours, loads the text as RTF and returns the background colour,
        /// which callers reuse as a fill or transparency key.
        /// </summary>
        private Color UpdateRichTextBox(RichTextBox richTextBox, Size size, IGraphObjectsEnabled whatToDraw)
        {
            richTextBox.Size = size;

            Color textBoxColor = GetActualBackgroundColor();
            Color textColor = Color;

            bool doFullColor = whatToDraw == null || whatToDraw.Enabled(DrawingPart.FullColor);
            if (!doFullColor)
            {
                // In MirachG, we use a white background and black text because hte background (usually yellow) is draggable.
                textBoxColor = Color.White;
                textColor = Color.Black;
            }
            else
            {
                if (!_textDefinition.AnyBorder) // FOXR 2128
                {
                    // In MirachG and CommonComponents.GraphEditor, only 'raw' items (i.e. no border) need to use a texBoxColor that is
                    // different from the graph background color - in this case we use white - for these items we do not need FullColor
                    // though.  Using white is a quick hack so that raw items show without a border when used in the Graph Editor at
                    // design time.
                    textBoxColor = (textColor != Color.White) ? Color.White : Color.Blue;
                }
            }

            string richText;
            // An existing RTF package keeps its formatting with font sizes scaled by FontRatio;
            // plain text is wrapped into a package with the chosen colours.
            if (RichTextHandler.IsRichTextPackage(Text))
            {
                richText = RichTextHandler.ReplaceFontSize(FontRatio, Text);
            }
            else
            {
                richText = MakeRichTextPackage(textColor, textBoxColor);
            }

            // The background colour is applied after the RTF is loaded.
            richTextBox.Rtf = SubstituteUnicode(richText);

            richTextBox.BackColor = textBoxColor;
            return textBoxColor;
        }

        /// <summary>
        /// Only the degree sign is replaced with its RTF unicode escape; other characters pass
        /// through unchanged.
        /// </summary>
        private string SubstituteUnicode(string rtf)
        {
            rtf = rtf.Replace("°", "\\u176?");
            return rtf;
        }

        /// <summary>
        /// Uses the item's own text colour and actual background, without the monochrome
        /// substitution in UpdateRichTextBox.
        /// </summary>
        public string MakeRichTextPackage()
        {
            Color textBoxColor = GetActualBackgroundColor();
            Color textColor = Color;
            return MakeRichTextPackage(textColor, textBoxColor);
        }

        /// <summary>
        /// Empty text gives an empty string. The colour table has an initial black entry, followed
        /// by foreground then background.
        /// </summary>
        public string MakeRichTextPackage(Color foregroundColor, Color backgroundColor)
        {
            string package = string.Empty;
            if (!string.IsNullOrEmpty(Text))
            {
                // We remove escaped characters, because there may be user-entered backslashes etc. in the Text.
                string plainText = RichTextHandler.RemoveEscapedCharacters(Text);

                string fontTable = VariablesFontHelper.GetVariableFontTable(Font);

                string colorTable = RichTextHandler.MakeColorTableString(new[] { foregroundColor, backgroundColor },
                    AddInitialBlackEntry.Yes);

                package = RichTextHandler.MakeRichTextPackage(plainText, GetFontSettings(), fontTable, colorTable);
            }
            return package;
        }

        /// <summary>
        /// Every user change is written to the definition as RTF without raising events; changes
        /// during BeforeUpdate/AfterUpdate reloads are skipped because InUpdate is set.
        /// </summary>
        private void InlineEditControlTextChanged(object sender, EventArgs e)
        {
            if (_inlineEditControl != null && !_inlineEditControl.InUpdate)
            {
                _textDefinition.SetTextNoEvents(_inlineEditControl.Rtf);
            }
        }

        /// <summary>
        /// Escape clears the definition's flag and the parent's edit object and returns without
        /// creating a typing command; the control itself is closed later by
        /// OnInlineEditingStateChanged.
        /// </summary>
        private void InlineEditControlKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    _textDefinition.IsInlineEditing = false;
                    Parent.InlineEditObject = null;
                    return;

                default:
                    _textDefinition.CreateTypingCommand();
                    break;
            }
        }

        /// <summary>
        /// The control only ever grows. Example: a 100x30 control with new content of 130x25 and
        /// extra width of 20 becomes 150x30.
        /// </summary>
        private void InlineEditControlOnContentsResized(object sender, ContentsResizedEventArgs e)
        {
            int newWidth = _inlineEditControl.Width;
            int oldWidth = newWidth;
            int newHeight = _inlineEditControl.Height;
            int oldHeight = newHeight;
            if (e.NewRectangle.Width > _inlineEditControl.Width)
            {
                newWidth = e.NewRectangle.Width + (int)AdditionalWidthInlineEditing;
            }
            if (e.NewRectangle.Height > _inlineEditControl.Height)
            {
                newHeight = e.NewRectangle.Height + (int)AdditionalHeightInlineEditing;
            }
            // After growing, the item is redrawn, its location is widened to the new control size
            // plus the border, and it is redrawn again with the bitmap regenerated.
            if (newHeight > oldHeight || newWidth > oldWidth)
            {
                _inlineEditControl.Size = new Size(newWidth, newHeight);
                Redraw(Interfaces.ForceUpdate.No, Interfaces.RequireRegenerateBitmap.No);   // CT FOXR 1357
                using (Graphics graphics = Parent.ParentControl.CreateGraphics())
                {
                    SizeF borderSize = GetBorderSize(graphics);
                    RectangleF rectangle = new RectangleF(Location.X, Location.Y, newWidth + borderSize.Width,
                                                          newHeight + borderSize.Height);

                    //CT FOXR 1358 - change to determine if this resize is causing the plot to resize.
                    UpdateLocation(rectangle, Parent.DisplayObject as MainGraphDisplay);
                }
                Redraw(Interfaces.ForceUpdate.No, Interfaces.RequireRegenerateBitmap.Yes); // CT FOXR 1357
            }
        }

        /// <summary>
        /// The selection is copied into the definition unless the definition is itself driving the
        /// edit, which avoids feeding its own Select calls back.
        /// </summary>
        private void InlineEditControlOnSelectionChanged(object sender, EventArgs e)
        {
            if (!_textDefinition.ChangingInlineEdit)
            {
                _textDefinition.SelectionStart = _inlineEditControl.SelectionStart;
                _textDefinition.SelectionLength = _inlineEditControl.SelectionLength;
            }
        }

        /// <summary>
        /// A background colour change on the control is stored as the definition's border
        /// background colour.
        /// </summary>
        private void InlineEditControlOnBackColorChanged(object sender, EventArgs e)
        {
            _textDefinition.BorderBackgroundColor = _inlineEditControl.BackColor;
        }

        private void InlineEditControlMouseDown(object sender, MouseEventArgs e)
        {
            // Mouse click also stops typing (window focus does not have to change for this to happen).
            _textDefinition.CompleteTyping();
        }

        /// <summary>
        /// Target of the posted UpdateLocation call; it checks for null because editing may have
        /// ended before the call runs.
        /// </summary>
        private void UpdateInlineEditControlLocation(Point newLocation)
        {
            if (_inlineEditControl != null)
            {
                _inlineEditControl.Location = newLocation;
            }
        }

        /// <summary>
        /// Returns a new font scaled by FontRatio; the callers in Draw and CacheTextFromUiThread
        /// dispose it.
        /// </summary>
        private Font GetFont()
        {
            return Font.GetFont(FontRatio);
        }

        /// <summary>
        /// Copies the font settings with the size scaled by FontRatio, as AppendStringToRichTextBox
        /// also does.
        /// </summary>
        private FontSettings GetFontSettings()
        {
            return new FontSettings(Font) { Size = Font.Size * FontRatio };
        }

        /// <summary>
        /// Delegate types for the BeginInvoke calls that move work onto the UI thread.
        /// </summary>
        private delegate void LocationChangedDelegate(Rectangle itemRect);

        private delegate void UpdateLocationDelegate(Point newLocation);
    }
}
