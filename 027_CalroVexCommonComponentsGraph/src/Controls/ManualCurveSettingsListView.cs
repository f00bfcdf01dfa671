/*
 * Shows one row per manual curve in a details-view list. Each row's file-and-step name and
 * variable are drawn by hand as rich text, and four embedded combo boxes per row set color,
 * symbol, line style and extra symbol. Each row is a nested list item that owns its settings
 * object and creates its combo boxes on first access; combo box edits are written back to that
 * object and bubble up as SettingsChanged on the list. The four style columns carry a header check
 * box that toggles the matching flag in the shared CurvesDisplaySettings, and those flags, with
 * HideUnusedSettings, decide which combo boxes AddEntry embeds. SettingsManager must be set and
 * SetColumns called before entries are added, since adding reads both the flags and the column
 * positions.
 */
namespace CalroVex.CommonComponents.Graph.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.RichText;
    using CalroVex.CommonComponents.Graph.Curves;
    using CalroVex.CommonComponents.Graph.Properties;
    using CalroVex.CommonComponents.Graph.Symbols;
    using CalroVex.CommonComponents.GeneralUI;
    using CalroVex.CommonComponents.Variables;

    /// <summary>
    /// Custom User Control for showing Manual curve settings.
    /// </summary>
    internal class ManualCurveSettingsListView : EmbeddedControlsListView
    {
        #region constants

        /// <summary>
        /// Positions within _checkedColumns and the style check box tags, not ListView column
        /// positions: SetColumns puts the curve and variable columns first, so style column n sits
        /// at ListView column n + 2.
        /// </summary>
        public const int ColorColumnIndex = 0;
        public const int SymbolColumnIndex = 1;
        public const int LineStyleColumnIndex = 2;
        public const int ExtraSymbolColumnIndex = 3;

        /// <summary>
        /// Number of style columns; it sizes _checkedColumns and, plus two for the text columns,
        /// _columnWidths.
        /// </summary>
        private const int HeaderCount = 4;
        /// <summary>
        /// Horizontal gap in pixels between a style column's left edge and the check box placed
        /// over its header.
        /// </summary>
        private const int CheckBoxOffsetX = 3;

        #endregion

        #region Fields

        /// <summary>
        /// Per-style column state (header, header check box, style flag, layout cache), filled by
        /// AddColumn during SetColumns; entries are null until then.
        /// </summary>
        private readonly ManualColumnSettings[] _checkedColumns = new ManualColumnSettings[HeaderCount];

        private ColumnHeader _curveColumn;
        private ColumnHeader _variableColumn;
        /// <summary>
        /// Slots 0 and 1 hold the curve and variable column widths set by FixWidth; slots 2 to 5
        /// hold the style column widths set by AddColumn.
        /// </summary>
        private readonly int[] _columnWidths = new int[HeaderCount + 2];
        private readonly ImageList _imageList1;
        /// <summary>
        /// Smaller copy of the control font, created once by InitializeFont and disposed with the
        /// control.
        /// </summary>
        private Font _fontToUse;
        /// <summary>
        /// Last text, row and column given to the tool tip; OnMouseMove compares against these so
        /// the tool tip is only set again when the pointer reaches new content.
        /// </summary>
        private string _lastToolTipText;
        private ListViewItem _lastToolTipItem;
        private int _lastToolTipColomn;

        #endregion

        #region Constructors

        // Set the ListView to display in details mode.
        public ManualCurveSettingsListView()
        {
            View = View.Details;
            // Owner drawing routes rows to OnDrawItem and headers to OnDrawColumnHeader, where the
            // text columns are drawn as rich text and the header check boxes are placed.
            OwnerDraw = true;
            UseCompatibleStateImageBehavior = false;
            _imageList1 = new ImageList();
            // Creates only the curve and variable headers; the style columns are added later by
            // SetColumns.
            InitializeColumns();
            _imageList1.ColorDepth = ColorDepth.Depth24Bit;
            _imageList1.ImageSize = new Size(16, 16);
            _imageList1.TransparentColor = Color.Transparent;

            int itemHeight;
            // Measures throwaway combo boxes: the return value is the tallest control height, and
            // itemHeight is the largest drop-down item height, later copied onto each embedded
            // combo box.
            int requiredHeight = ManualCurveSettingsListViewItem.GetRequiredHeight(out itemHeight);
            ItemHeight = itemHeight;

            // In details view a row is at least as tall as the small image list's images, so a
            // square image of the combo box height makes every row tall enough to hold the
            // embedded combo boxes; a 21-pixel combo box gives 21 by 21 images and rows of at
            // least 21 pixels.
            _imageList1.ImageSize = new Size(requiredHeight, requiredHeight);

            SmallImageList = _imageList1;
            LargeImageList = _imageList1;
        }
        #endregion

        #region Properties

        /// <summary> Gets or sets the settings manager </summary>
        /// <value>The settings manager.</value>
        public CurvesDisplaySettings SettingsManager
        {
            // AddEntry, the header check boxes, ReInitialize and the toggles all dereference this,
            // so it must be set before any entry is added or any style header is painted.
            get;
            set;
        }

        /// <summary> Gets or sets a value indicating whether to hide unused settings. </summary>
        /// <value><c>true</c> if hide unused settings; otherwise, <c>false</c>.</value>
        public bool HideUnusedSettings
        {
            // Read only while AddEntry embeds controls: when true, combo boxes for styles not
            // flagged in ManualSettings.ManualUsingStyles are left out, and changing it later does
            // not touch rows already added.
            get;
            set;
        }

        /// <summary>
        /// Gets the settings for a specific index in the listview
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>settings</returns>
        public IManualCurveSetting this[int index]
        {
            get
            {
                // Returns null when the row is not one of this control's nested items; an index
                // outside 0 to Count - 1 makes the Items indexer throw.
                return (Items[index] as ManualCurveSettingsListViewItem) == null
                           ? null
                           : (Items[index] as ManualCurveSettingsListViewItem).ManualCurveSetting;
            }
        }

        /// <summary>
        /// gets the count of settings
        /// </summary>
        public int Count
        {
            get
            {
                return Items.Count;
            }
        }

        internal CurveSettings[] Scheme
        {
            get
            {
                // Collects each row's CurveSettings in row order; GetCurveSettings casts each row,
                // so a row of any other item type throws here.
                List<CurveSettings> colorScheme = new List<CurveSettings>();
                for (int i = 0; i < Items.Count; i++)
                {
                    IManualCurveSetting curveSetting = GetCurveSettings(i);

                    colorScheme.Add(curveSetting.CurveSettings);
                }

                return colorScheme.ToArray();
            }

            set
            {
                // Replacing the scheme rebuilds every row: old rows and their combo boxes are
                // removed and disposed, then each entry gets a curve index equal to its position,
                // 0, 1, 2 and so on.
                ClearItems();
                foreach (CurveSettings curveSettings in value)
                {
                    AddEntry(Items.Count, curveSettings);
                }
            }
        }

        internal int SelectedIndex
        {
            get
            {
                // With several rows selected only the first selected index is returned; -1 means
                // no selection.
                return SelectedIndices.Count > 0 ? SelectedIndices[0] : -1;
            }
        }

        /// <summary> Gets or sets the tool tip. </summary>
        /// <value>The tool tip.</value>
        internal ToolTip ToolTip
        {
            get;
            set;
        }

        protected override Font FontOverride
        {
            get
            {
                // Creates the cached smaller font on first use, so every caller gets the same
                // instance.
                InitializeFont();
                return _fontToUse;
            }
        }

        /// <summary>
        /// Drop-down item height found by GetRequiredHeight in the constructor; AddEntry copies it
        /// onto each embedded combo box when it is positive.
        /// </summary>
        private int ItemHeight
        {
            get;
            set;
        }

        #endregion

        #region Public events

        /// <summary>
        /// Raised when a row's combo box changes that row's color, symbol, extra symbol or line
        /// style; the header check box toggles do not raise it.
        /// </summary>
        public event EventHandler SettingsChanged;

        #endregion
        #region Public methods
        public void SetColumns()
        {
            // Each call creates the header check box and column state for one style, writing only
            // its own slot.
            AddColumn(ColorColumnIndex, CurveStyleSettings.Color, Resources.ColumnHeadingColor);
            AddColumn(SymbolColumnIndex, CurveStyleSettings.Symbol, Resources.ColumnHeadingSymbol);
            AddColumn(LineStyleColumnIndex, CurveStyleSettings.LineStyle, Resources.ColumnHeadingLineStyle);
            AddColumn(ExtraSymbolColumnIndex, CurveStyleSettings.ExtraSymbol, Resources.ColumnHeadingExtraSymbol);

            // Curve and variable first, then the four style columns, so a style column's ListView
            // index is its _checkedColumns index plus two. AddEntry needs these headers in
            // Columns, because a header's Index is -1 until it belongs to a list.
            Columns.AddRange(
                new[]
                    {
                        _curveColumn,
                        _variableColumn, 
                        _checkedColumns[0].ColumnHeader, 
                        _checkedColumns[1].ColumnHeader, 
                        _checkedColumns[2].ColumnHeader, 
                        _checkedColumns[3].ColumnHeader
                    });
        }

        /// <summary>
        /// Adds a new entry
        /// </summary>
        /// <param name="resultsMatrix">Results matrix</param>
        /// <param name="variable">variable</param>
        /// <param name="curveSettings">curve  setting</param>
        /// <param name="fileCount">file count</param>
        public void AddEntry(IGraphResultsMatrix resultsMatrix, VariableWrapper variable, CurveSettings curveSettings, int fileCount)
        {
            // The variable is given the list's smaller font so its text matches what OnDrawItem
            // and the width measurements use.
            variable.Font = FontOverride;
            AddEntry(new ManualCurveSetting(resultsMatrix, variable, curveSettings, fileCount));
        }

        /// <summary>
        /// Adds a new entry
        /// </summary>
        /// <param name="curveIndex">Curve index</param>
        /// <param name="curveSettings">curve  setting</param>
        public void AddEntry(int curveIndex, CurveSettings curveSettings)
        {
            // Creates a settings object from a curve index alone, without results data; AddItem
            // and the Scheme setter use this.
            AddEntry(new ManualCurveSetting(curveIndex, curveSettings));
        }

        /// <summary>
        /// Adds a new entry
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="resultsMatrix">Results matrix</param>
        /// <param name="variable">variable</param>
        /// <param name="curveSettings">curve  setting</param>
        /// <param name="fileCount">file count</param>
        public void SetEntry(int index, IGraphResultsMatrix resultsMatrix, VariableWrapper variable, CurveSettings curveSettings, int fileCount)
        {
            variable.Font = FontOverride;
            // An existing row keeps its combo boxes and their embedded positions and only swaps
            // its settings. Any index at or past Count appends a new row at the end instead, so
            // index 7 on a list of 3 rows becomes row 3; a negative index makes Items throw.
            if (index < Count)
            {
                ((ManualCurveSettingsListViewItem)Items[index]).ReplaceSettings(resultsMatrix, variable, curveSettings, fileCount);
            }
            else
            {
                AddEntry(new ManualCurveSetting(resultsMatrix, variable, curveSettings, fileCount));
            }
        }

        /// <summary>
        /// Add item
        /// </summary>
        internal void AddItem()
        {
            // Appends a row with the BlackLine default, numbered by its position in the list.
            AddEntry(Items.Count, CurveSettings.BlackLine);
        }

        /// <summary>
        /// Deletes an item
        /// </summary>
        /// <param name="index">Index</param>
        internal void DeleteItem(int index)
        {
            // Indexes outside the rows are ignored rather than thrown on.
            if (index >= 0 && index < Items.Count)
            {
                RemoveItem(index);
            }
        }

        /// <summary>
        /// Adds a new entry
        /// </summary>
        /// <param name="manualCurveSetting">manual curve setting</param>
        public void AddEntry(IManualCurveSetting manualCurveSetting)
        {
            // The item keeps the same settings manager so its symbol combo boxes can offer the
            // manager's custom symbols.
            ManualCurveSettingsListViewItem item = new ManualCurveSettingsListViewItem(manualCurveSetting, SettingsManager);
            // Forwards each row's edits to this list's SettingsChanged.
            item.SettingsChanged += new EventHandler(ListViewItemSettingsChanged);
            // The item must be in Items before embedding, because the row index passed below is
            // Items.Count - 1, the row just added.
            Items.Add(item);

            // Reading this throws if SettingsManager has not been set.
            CurveStyleSettings usingStyles = SettingsManager.ManualSettings.ManualUsingStyles;

            // A style's combo box is embedded when its flag is set or HideUnusedSettings is false;
            // with only Color and LineStyle flagged and hiding on, the row gets two combo boxes.
            // Reading item.ColorControl creates the combo box, so a skipped style leaves the
            // matching Actual property null.
            if ((usingStyles & CurveStyleSettings.Color) != 0 || !HideUnusedSettings)
            {
                // The column is found through the header's ListView index, which is the style
                // index plus two once SetColumns has run.
                AddEmbeddedControlMonitorFocus(item.ColorControl, _checkedColumns[ColorColumnIndex].ColumnHeader.Index, Items.Count - 1);
                // ItemHeight is 0 only if none of the measured combo boxes reported an item
                // height; then the combo box keeps its own.
                if (ItemHeight > 0)
                {
                    item.ColorControl.ItemHeight = ItemHeight;
                }
            }

            if ((SettingsManager.ManualSettings.ManualUsingStyles & CurveStyleSettings.Symbol) != 0 || !HideUnusedSettings)
            {
                AddEmbeddedControlMonitorFocus(item.SymbolControl, _checkedColumns[SymbolColumnIndex].ColumnHeader.Index, Items.Count - 1);
                if (ItemHeight > 0)
                {
                    item.SymbolControl.ItemHeight = ItemHeight;
                }
            }

            if ((SettingsManager.ManualSettings.ManualUsingStyles & CurveStyleSettings.LineStyle) != 0 || !HideUnusedSettings)
            {
                AddEmbeddedControlMonitorFocus(item.LineStyleControl, _checkedColumns[LineStyleColumnIndex].ColumnHeader.Index, Items.Count - 1);
                if (ItemHeight > 0)
                {
                    item.LineStyleControl.ItemHeight = ItemHeight;
                }
            }

            // The extra symbol combo box defaults to digit symbols, set when ExtraSymbolControl is
            // first read.
            if ((SettingsManager.ManualSettings.ManualUsingStyles & CurveStyleSettings.ExtraSymbol) != 0 || !HideUnusedSettings)
            {
                AddEmbeddedControlMonitorFocus(item.ExtraSymbolControl, _checkedColumns[ExtraSymbolColumnIndex].ColumnHeader.Index, Items.Count - 1);
                if (ItemHeight > 0)
                {
                    item.ExtraSymbolControl.ItemHeight = ItemHeight;
                }
            }
        }

        /// <summary>
        /// Gets the settings of the item at the given index
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>settings</returns>
        public IManualCurveSetting GetCurveSettings(int index)
        {
            // Unlike the indexer, this cast throws for a row of another item type instead of
            // returning null.
            return ((ManualCurveSettingsListViewItem)Items[index]).ManualCurveSetting;
        }

        public int GetColumnLocation(int columnIndex)
        {
            // Left x of a style column: the two text column widths plus the widths of the style
            // columns before it. With widths 157 and 75 and style columns of 63, index 2 gives 157
            // + 75 + 63 + 63 = 358. Index 0 and indexes outside 1 to 3 return 0.
            if (columnIndex > 0 && columnIndex < _checkedColumns.Length)
            {
                int location = _curveColumn.Width + _variableColumn.Width;
                for (int i = 0; i < columnIndex; i++)
                {
                    location += _checkedColumns[i].ColumnHeader.Width;
                }

                return location;
            }

            return 0;
        }

        public int GetColumnWidth(int columnIndex)
        {
            // Same index range as GetColumnLocation: index 0 and out-of-range indexes give 0.
            if (columnIndex > 0 && columnIndex < _checkedColumns.Length)
            {
                return _checkedColumns[columnIndex].ColumnHeader.Width;
            }

            return 0;
        }

        public bool GetColumnDisplayed(int columnIndex)
        {
            // Indexes 0 and those outside 1 to 3 report false.
            if (columnIndex > 0 && columnIndex < _checkedColumns.Length)
            {
                return _checkedColumns[columnIndex].ColumnDisplayed;
            }

            return false;
        }

        /// <summary>
        /// Clears the items.
        /// </summary>
        public void ClearItems()
        {
            // Remove items from list in the reverse order - otherwise, only every second
            // currentItem is removed (because the index changes when you remove an item)
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                // RemoveItem also detaches the row's embedded controls and disposes the item.
                RemoveItem(i);
            }
        }

        public void ReInitialize()
        {
            // Brings each style's Selected flag and header check box in line with
            // SettingsManager.ManualUsingStyles.
            SetStyle(ColorColumnIndex, CurveStyleSettings.Color);
            SetStyle(SymbolColumnIndex, CurveStyleSettings.Symbol);
            SetStyle(ExtraSymbolColumnIndex, CurveStyleSettings.ExtraSymbol);
            SetStyle(LineStyleColumnIndex, CurveStyleSettings.LineStyle);
        }

        /// <summary> Remove items preparing to display fewer curves than are now there </summary>
        /// <param name="countCurves">number of curves that can be displayed due to area limitations</param>
        internal void RemoveItemsFrom(int countCurves)
        {
            // A count at or above the row count removes nothing; 0 or less removes every row. Rows
            // are taken from the end so the remaining indexes stay valid.
            while (Items.Count > countCurves)
            {
                RemoveItem(Items.Count - 1);
            }
        }

        internal void FixWidth(int maxWidth)
        {
            // Sums the widths of displayed style columns; null entries are skipped, so this also
            // runs before SetColumns.
            int checkedWidth = 0;
            for (int i = 0; i < _checkedColumns.Length; i++)
            {
                if (_checkedColumns[i] != null && _checkedColumns[i].ColumnDisplayed)
                {
                    checkedWidth += _checkedColumns[i].ColumnHeader.Width;
                }
            }

            // Each text column gets its widest measured text plus one scroll bar width; the fixed
            // part adds another scroll bar width and 4 pixels to the style columns.
            int displayWidth = GetVariableMaxWidth() + SystemInformation.VerticalScrollBarWidth;
            int curveWidth = GetCurveNameMaxWidth() + SystemInformation.VerticalScrollBarWidth;
            int fixedWidth = checkedWidth + SystemInformation.VerticalScrollBarWidth + 4;
            int combinedWidth = fixedWidth + displayWidth + curveWidth;

            // Example with 17-pixel scroll bars and four 63-pixel style columns: fixedWidth = 252
            // + 17 + 4 = 273. A widest variable of 80 and curve of 120 give displayWidth 97 and
            // curveWidth 137, so combinedWidth is 507; with maxWidth 600 both columns take their
            // measured widths and the control is 507 wide.
            if (combinedWidth < maxWidth)
            {
                _curveColumn.Width = curveWidth;
                _variableColumn.Width = displayWidth;
                Width = combinedWidth;
            }
            else
            {
                // Too wide: the space left after the fixed part goes to the text columns. With
                // maxWidth 500, resizeWidth is 227, more than 2 × 97, so the variable column keeps
                // 97 and the curve column takes 130.
                int resizeWidth = maxWidth - fixedWidth;
                if (resizeWidth > displayWidth * 2)
                {
                    _variableColumn.Width = displayWidth;
                    _curveColumn.Width = (resizeWidth - displayWidth);
                }
                else
                {
                    // Otherwise both columns get half the remainder: with maxWidth 450,
                    // resizeWidth is 177, each column gets 88 after integer division, and the
                    // control becomes 273 + 176 = 449 wide.
                    _curveColumn.Width = (int)(resizeWidth / 2);
                    _variableColumn.Width = _curveColumn.Width;
                }

                // This adds the fixed width to the two column widths, whose sum is about
                // resizeWidth, so the control fits within maxWidth.
                Width = fixedWidth + _curveColumn.Width + _variableColumn.Width;
            }

            // Records the final text column widths in the first two slots.
            _columnWidths[0] = (_curveColumn.Width);
            _columnWidths[1] = (_variableColumn.Width);

        }

        #endregion

        #region Overridden methods
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // Only the curve and variable columns are drawn here; nothing is drawn for rows of
            // other item types.
            if (e.Item == null)
            {
                return;
            }

            CheckParameter.ForNull(e.Graphics, null);
            e.DrawBackground();
            ColorOverride backgroundColor;
            ColorOverride textColor;

            // Selected rows draw their text and background in the system highlight colors.
            if (e.Item.Selected)
            {
                backgroundColor = new ColorOverride(SystemColors.Highlight);
                textColor = new ColorOverride(SystemColors.HighlightText);
            }
            else
            {
                backgroundColor = ColorOverride.None;
                textColor = ColorOverride.None;
            }

            ManualCurveSettingsListViewItem manualCurveSettingsListViewItem =
                e.Item as ManualCurveSettingsListViewItem;
            if (manualCurveSettingsListViewItem != null)
            {
                // Saves the graphics state so each text column can set its own clip and have it
                // removed afterwards; the finally block restores it again if drawing throws.
                GraphicsState epsilon = e.Graphics.Save();

                try
                {
                    ManualCurveSetting manualCurveSetting = manualCurveSettingsListViewItem.ManualCurveSetting as ManualCurveSetting;
                    if (manualCurveSetting != null)
                    {
                        // Draw Curve Number
                        Rectangle numberRegion = new Rectangle(e.Bounds.X + SystemInformation.VerticalScrollBarWidth / 2, e.Bounds.Y, _curveColumn.Width - SystemInformation.VerticalScrollBarWidth, e.Bounds.Height);
                        // The curve column is clipped to its width less one scroll bar width,
                        // starting half a scroll bar width in, so long names are cut at the column
                        // edge instead of running into the variable column.
                        e.Graphics.SetClip(
                            numberRegion,
                            CombineMode.Intersect);
                        string rt =
                            MakeRichText(
                                manualCurveSettingsListViewItem.Text,
                                textColor.Color,
                                backgroundColor.Color,
                                this.FontToUse);
                        // Measures the text height to center it vertically: a 24-pixel row and
                        // 14-pixel text move the text down (24 - 14) / 2 = 5 pixels, while text
                        // taller than the row stays at the row top.
                        RichTextSizes measure = RichTextHandler.Measure(e.Graphics, rt, 0, numberRegion, RichTextProcessingStates.None, _fontToUse);
                        float yTextAdd = measure.NonRotatedSize.Height;

                        Point txtPos = new Point(e.Bounds.X + SystemInformation.VerticalScrollBarWidth / 2, e.Bounds.Y);
                        if (e.Bounds.Height > yTextAdd)
                        {
                            txtPos = new Point(txtPos.X, txtPos.Y + (int)((e.Bounds.Height - yTextAdd) / 2));
                        }

                        // Placeholder settings are shown in italics in both columns.
                        if (manualCurveSetting.IsPlaceHolder)
                        {
                            DrawItemTextItalic(e, txtPos, rt, textColor, backgroundColor);
                        }
                        else
                        {
                            this.DrawItemText(e, txtPos, rt, textColor, backgroundColor);
                        }

                        // Restore Clip
                        e.Graphics.Restore(epsilon);

                        // Draw Variable
                        txtPos = new Point(txtPos.X + _curveColumn.Width, txtPos.Y);
                        // Clips to the variable column, which starts right after the curve column;
                        // the text position moves right by the same curve column width.
                        numberRegion = new Rectangle(
                            _curveColumn.Width,
                            e.Bounds.Y,
                            _variableColumn.Width,
                            e.Bounds.Height);
                        e.Graphics.SetClip(
                            numberRegion,
                            CombineMode.Intersect);
                        rt =
                            MakeRichText(
                                manualCurveSettingsListViewItem.VariableName,
                                textColor.Color,
                                backgroundColor.Color,
                                this.FontToUse);
                        if (manualCurveSetting.IsPlaceHolder)
                        {
                            DrawItemTextItalic(e, txtPos, rt, textColor, backgroundColor);
                        }
                        else
                        {
                            this.DrawItemText(e, txtPos, rt, textColor, backgroundColor);
                        }
                    }
                }
                finally
                {
                    e.Graphics.Restore(epsilon);
                }
            }
        }

        /// <summary>
        /// Draws rich text in the list's font at a position OnDrawItem has already centered.
        /// </summary>
        private void DrawItemText(DrawListViewItemEventArgs e, Point textPosition, string text, ColorOverride textColor, ColorOverride backgroundColor)
        {
            RichTextHandler.Draw(
                e.Graphics,
                textPosition,
                text,
                0,
                textColor,
                backgroundColor,
                Rectangle.Empty,
                RichTextProcessingStates.None,
                this.FontToUse,
                StringAlignment.Near,
                StringAlignment.Center);  
        }

        private void DrawItemTextItalic(DrawListViewItemEventArgs e, Point textPosition, string text, ColorOverride textColor, ColorOverride backgroundColor)
        {
            // A temporary italic copy of the list's font, disposed after each draw.
            using (Font font = new Font(this.FontToUse, FontStyle.Italic))
            {
                RichTextHandler.Draw(
                    e.Graphics,
                    textPosition,
                    text,
                    0,
                    textColor,
                    backgroundColor,
                    Rectangle.Empty,
                    RichTextProcessingStates.None,
                    font,
                    StringAlignment.Near,
                    StringAlignment.Center);
            }
        }

        protected override void PaintControl()
        {
            // Ensures _fontToUse exists before painting, since OnDrawItem passes it directly to
            // the measuring call.
            InitializeFont();
            base.PaintControl();
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Outside details view the header is drawn the default way.
            if (View != View.Details)
            {
                e.DrawDefault = true;
                e.DrawBackground();
                e.DrawText();
                return;
            }

            // Header area used for layout, 4 pixels below the header top and one font height tall;
            // its size decides when the check box is placed again.
            Rectangle colHeaderRect = new Rectangle(e.Bounds.X, e.Bounds.Y + 4, e.Bounds.Width, e.Font.Height);
            e.DrawBackground();

            ColumnHeader header = e.Header;
            // The Tag is -1 for the curve and variable headers and 0 to 3 for style headers, as
            // set by InitializeColumns and AddColumn.
            int number = (int)(header.Tag);

            if (number >= 0 && number < HeaderCount)
            {
                CheckBox checkBox = _checkedColumns[number].CheckBox;
                // Layout is suspended while the check box is moved and resized, then resumed with
                // a layout pass.
                this.SuspendLayout();

                // The check box gets the list's font on the first paint only.
                if (_checkedColumns[number].FirstDisplay)
                {
                    checkBox.Font = this.FontToUse;
                }

                // The check box is placed over the header only when the header size differs from
                // the saved one; the saved size starts as Size.Empty, so the first paint always
                // places it.
                if (_checkedColumns[number].ColumnHeaderSize != colHeaderRect.Size)
                {
                    Size optimalSize = checkBox.GetPreferredSize(new Size(e.Bounds.Width, e.Bounds.Height));
                    Point location = new Point(colHeaderRect.X + CheckBoxOffsetX, e.Bounds.Y);
                    checkBox.SetBounds(location.X, location.Y, optimalSize.Width, optimalSize.Height);
                    // The final size is one pixel wider than the preferred width within the header
                    // less a pixel, and as tall as the header.
                    checkBox.Size = new Size(checkBox.GetPreferredSize(new Size(e.Bounds.Width - 1, e.Bounds.Height)).Width + 1, e.Bounds.Height);
                    checkBox.Location = location;

                    if (_checkedColumns[number].FirstDisplay)
                    {
                        // On first display the box is checked from the style flag in
                        // ManualSettings.ManualUsingStyles, shown, and brought in front of the
                        // list's other children.
                        checkBox.Checked = (SettingsManager.ManualSettings.ManualUsingStyles & _checkedColumns[number].Style) != 0;
                        checkBox.Show();
                        checkBox.BringToFront();
                        _checkedColumns[number].FirstDisplay = false;
                    }

                    _checkedColumns[number].ColumnHeaderSize = colHeaderRect.Size;
                }
                else
                {
                    // Same size: no relayout, the check box is only invalidated.
                    _checkedColumns[number].CheckBox.Invalidate();
                }

                this.ResumeLayout(true);
            }
            else
            {
                // The curve and variable headers get their text centered in the list's font.
                Rectangle textRect = colHeaderRect;
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                using (sf)
                using (SolidBrush brush = new SolidBrush(e.ForeColor))
                {
                    e.Graphics.DrawString(
                        e.Header.Text,
                        FontToUse,
                        brush,
                        textRect,
                        sf);
                }
            }
        }
        
        private void CheckBoxClick(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;

            if (checkBox != null)
            {
                // The check box Tag is its style index, set in AddColumn.
                int number = (int)checkBox.Tag;
                if (number >= 0 && number < HeaderCount)
                {
                    ToggleUsedState(number);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the rows also removes and disposes each row's combo boxes.
                ClearItems();

                if (_imageList1 != null)
                {
                    _imageList1.Dispose();
                }

                // _fontToUse is created by InitializeFont and owned by this control.
                if (_fontToUse != null)
                {
                    _fontToUse.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
        {
            // Tell the change listener / event a change is occurring via the "e" variable parameter.
            // set the canceled variable of the e object to true in your code.
            // this will actually cancel the column movement.
            e.Cancel = true;
            // The width stays at its current value, so dragging a column border has no effect.
            e.NewWidth = this.Columns[e.ColumnIndex].Width;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (ToolTip != null)
            {
                // Finds the row under the pointer; away from rows, or with no ToolTip set, the
                // base handling runs.
                ListViewHitTestInfo result = this.HitTest(e.X, e.Y);
                if (result.Item != null)
                {
                    int column = 0;
                    string text = result.Item.Text;
                    // Over the variable column the tool tip shows the variable name without its
                    // symbol; elsewhere on the row it shows the row text.
                    if (e.X < _curveColumn.Width + _variableColumn.Width && e.X > _curveColumn.Width)
                    {
                        ManualCurveSettingsListViewItem manualCurveSettingsListViewItem =
                            result.Item as ManualCurveSettingsListViewItem;
                        if (manualCurveSettingsListViewItem != null)
                        {
                            text = manualCurveSettingsListViewItem.VariableNameNoSymbol;
                        }

                        column = 1;
                    }

                    // Only a change of text, row or column sets the tool tip again, so small moves
                    // within one cell do not call SetToolTip each time.
                    if (text != _lastToolTipText
                        || !ReferenceEquals(result.Item, _lastToolTipItem)
                        || column != _lastToolTipColomn)
                    {
                        _lastToolTipText = text;
                        _lastToolTipItem = result.Item;
                        _lastToolTipColomn = column;
                        this.ToolTip.SetToolTip(this, text);
                    }

                    // Moves over a row skip base.OnMouseMove, so MouseMove subscribers only see
                    // moves away from rows or when no ToolTip is set.
                    return;
                }
            }

            base.OnMouseMove(e);
        }

        #endregion

        #region Private methods

        private static string MakeRichText(string text, Color textColor, Color backgroundColor, Font font)
        {
            // Wraps plain text in a rich text package with the font, the variable font table for
            // that font, and a color table of the text and background colors.
            return RichTextHandler.MakeRichTextPackage(
                text,
                new FontSettings(font),
                VariablesFontHelper.GetVariableFontTable(font),
                RichTextHandler.MakeColorTableString(new Color[] { textColor, backgroundColor }, AddInitialBlackEntry.Yes));
        }

        private void RemoveItem(int index)
        {
            // Rows of any other item type are left in place.
            ManualCurveSettingsListViewItem item = Items[index] as ManualCurveSettingsListViewItem;
            if (item != null)
            {
                // Uses the Actual properties so combo boxes that were never embedded are not
                // created just to be removed; the controls are taken out before the item is
                // disposed, which disposes them.
                RemoveEmbeddedControl(item.ActualColorControl);
                RemoveEmbeddedControl(item.ActualSymbolControl);
                RemoveEmbeddedControl(item.ActualExtraSymbolControl);
                RemoveEmbeddedControl(item.ActualLineStyleControl);
                Items.Remove(item);
                item.Dispose();
            }
        }

        private void InitializeColumns()
        {
            // Tag -1 marks the text columns so OnDrawColumnHeader draws their text instead of
            // placing a check box; the widths are starting values that FixWidth replaces.
            _curveColumn = new ColumnHeader
            {
                Tag = -1,
                Text = Resources.ColumnHeadingCurve,
                Width = 157
            };

            _variableColumn = new ColumnHeader
            {
                Tag = -1,
                Text = Resources.ColumnHeadingVariable,
                Width = 75
            };
        }

        private void AddColumn(int checkedColumnIndex, CurveStyleSettings style, string text)
        {
            CheckBox checkbox = (new CheckBox
            {
                Text = text,
                Visible = true,
                BackColor = Color.Transparent,
                UseVisualStyleBackColor = true,
                Tag = checkedColumnIndex
            });
            // The preferred width sets the column width with a cap: a check box wanting 80 pixels
            // gives a 60 + 3 = 63 pixel column, one wanting 40 gives 43.
            Size size = checkbox.GetPreferredSize(new Size(100, 23));

            ColumnHeader checkedColumn = (new ColumnHeader
            {
                Tag = checkedColumnIndex,
                Text = text,
                Width = Math.Min(size.Width, 60) + 3
            });

            checkbox.Click += this.CheckBoxClick;
            // The check box is a child control of the list, placed over its header by
            // OnDrawColumnHeader.
            Controls.Add(checkbox);
            // Starts displayed, not selected, and with FirstDisplay true; the check state shown is
            // read from the settings on the first header paint.
            _checkedColumns[checkedColumnIndex] = new ManualColumnSettings(checkedColumn, true, checkbox, false, style);
            _columnWidths[checkedColumnIndex + 2] = (checkedColumn.Width);
            checkbox.Width = checkedColumn.Width - 2; // differece to ensure no -overlay
        }

        private void ListViewItemSettingsChanged(object sender, EventArgs e)
        {
            this.RaiseEvent();
        }

        private void RaiseEvent()
        {
            // Copies the delegate before the null test so a subscriber leaving in between cannot
            // turn the call into a null call.
            EventHandler handler = this.SettingsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected void ChangeManualUsingSetting(CurveStyleSettings setting, int columnIndex)
        {
            // Flips the flag on SettingsManager.ManualUsingStyles: with Color and Symbol set,
            // toggling Symbol leaves Color. Selected is then taken from
            // ManualSettings.ManualUsingStyles.
            bool currentState = (SettingsManager.ManualUsingStyles & setting) != 0;
            if (!currentState)
            {
                SettingsManager.ManualUsingStyles |= setting;
            }
            else
            {
                SettingsManager.ManualUsingStyles &= ~setting;
            }

            _checkedColumns[columnIndex].Selected = (SettingsManager.ManualSettings.ManualUsingStyles & setting) != 0;
        }

        private void ToggleUsedState(int checkedColumnIndex)
        {
            // Selected is flipped first and then overwritten by ChangeManualUsingSetting from the
            // settings; the switch maps the column index to its style flag, and an index outside 0
            // to 3 changes only Selected.
            _checkedColumns[checkedColumnIndex].Selected = !_checkedColumns[checkedColumnIndex].Selected;
            switch (checkedColumnIndex)
            {
                case ColorColumnIndex:
                    ChangeManualUsingSetting(CurveStyleSettings.Color, checkedColumnIndex);
                    break;
                case SymbolColumnIndex:
                    ChangeManualUsingSetting(CurveStyleSettings.Symbol, checkedColumnIndex);
                    break;
                case ExtraSymbolColumnIndex:
                    ChangeManualUsingSetting(CurveStyleSettings.ExtraSymbol, checkedColumnIndex);
                    break;
                case LineStyleColumnIndex:
                    ChangeManualUsingSetting(CurveStyleSettings.LineStyle, checkedColumnIndex);
                    break;
            }
        }

        private void InitializeFont()
        {
            if (_fontToUse == null)
            {
                // Rounds the control font size up and takes 2 off in the font's unit: 8.25 becomes
                // 9 - 2 = 7, and 9 also becomes 7.
                float newFontSize = (float)Math.Ceiling(Font.Size) - 2;
                _fontToUse = new Font(Font.FontFamily, newFontSize, Font.Style);
            }
        }

        /// <summary>
        /// Widest variable name as measured rich text, at least the variable header width,
        /// truncated to whole pixels; with no rows only the header counts.
        /// </summary>
        private int GetVariableMaxWidth()
        {
            float width = 0;
            string lastvariableText = string.Empty;

            InitializeFont();

            using (Graphics g = CreateGraphics())
            {
                // The control's own bounds serve as the measuring rectangle.
                Rectangle rect = new Rectangle(Location, Size);
                foreach (object item in Items)
                {
                    ManualCurveSettingsListViewItem manualCurveSettingsListViewItem =
                        item as ManualCurveSettingsListViewItem;

                    if (manualCurveSettingsListViewItem != null)
                    {
                        string rt = MakeRichText(manualCurveSettingsListViewItem.VariableName, Color.Black, Color.White, _fontToUse);

                        if (rt != lastvariableText)
                        {
                            width = Math.Max(
                                RichTextHandler.Measure(g, rt, 0, rect, RichTextProcessingStates.None, _fontToUse)
                                    .RotatedSize.Width,
                                width);
                        }
                    }
                }

                width = Math.Max(g.MeasureString(_variableColumn.Text, _fontToUse).Width, width);
            }

            return (int)width;
        }

        /// <summary>
        /// Same measuring as GetVariableMaxWidth, applied to the row text and the curve header.
        /// </summary>
        private int GetCurveNameMaxWidth()
        {
            float width = 0;
            string lastcurvetext = string.Empty;

            InitializeFont();

            using (Graphics g = CreateGraphics())
            {
                Rectangle rect = new Rectangle(Location, Size);
                foreach (object item in Items)
                {
                    ManualCurveSettingsListViewItem manualCurveSettingsListViewItem =
                        item as ManualCurveSettingsListViewItem;

                    if (manualCurveSettingsListViewItem != null)
                    {
                        string rt = MakeRichText(manualCurveSettingsListViewItem.Text, Color.Black, Color.White, _fontToUse);

                        if (rt != lastcurvetext)
                        {
                            width = Math.Max(
                                RichTextHandler.Measure(g, rt, 0, rect, RichTextProcessingStates.None, _fontToUse)
                                    .RotatedSize.Width,
                                width);
                        }
                    }
                }

                width = Math.Max(g.MeasureString(_curveColumn.Text, _fontToUse).Width, width);
            }

            return (int)width;
        }

        private void SetStyle(int index, CurveStyleSettings setting)
        {
            // Reads SettingsManager.ManualUsingStyles, the flags ChangeManualUsingSetting changes.
            _checkedColumns[index].Selected = (SettingsManager.ManualUsingStyles & setting) != 0;
            if (_checkedColumns[index].CheckBox != null)
            {
                _checkedColumns[index].CheckBox.Checked = _checkedColumns[index].Selected;
            }
        }
        #endregion

        #region Private Classes

        /// <summary>
        /// One list row: owns its settings object and its four combo boxes, creating each on first
        /// read, and writes combo box changes back into the settings.
        /// </summary>
        private class ManualCurveSettingsListViewItem : ListViewItem, IDisposable
        {
            #region fields

            private IManualCurveSetting _manualCurveSetting;
            private ColorPickerComboBox _colorControl;
            private LineStyleComboBox _lineStyleControl;
            private SymbolComboBox _symbolControl;
            private SymbolComboBox _extraSymbolControl;
            private bool _alreadyDisposed;

            #endregion

            #region constructor

            /// <summary>
            /// The row text and tool tip both come from the file-and-step name.
            /// </summary>
            public ManualCurveSettingsListViewItem(IManualCurveSetting manualCurveSetting, CurvesDisplaySettings settingsManager)
            {
                this._manualCurveSetting = manualCurveSetting;
                this.SettingsManager = settingsManager;
                Text = manualCurveSetting.FileAndStepName;
                this.ToolTipText = this.Text;
            }

            #endregion

            #region properties
            private CurvesDisplaySettings SettingsManager
            {
                get;
                set;
            }

            public IManualCurveSetting ManualCurveSetting
            {
                get
                {
                    return _manualCurveSetting;
                }
            }

            public ColorPickerComboBox ColorControl
            {
                get
                {
                    // Created on first read with the setting's color; the first entry is selected
                    // before the change handler is attached, so that selection raises no
                    // SettingsChanged.
                    if (_colorControl == null)
                    {
                        _colorControl = new ColorPickerComboBox(_manualCurveSetting.Color);
                        _colorControl.SelectedIndex = 0;
                        _colorControl.SelectedColorChanged += new EventHandler(ColorControlSelectedColorChanged);
                    }

                    return _colorControl;
                }
            }

            /// <summary>
            /// Returns the combo box only if it already exists and never creates one; RemoveItem
            /// relies on this.
            /// </summary>
            public ColorPickerComboBox ActualColorControl
            {
                get
                {
                    return _colorControl;
                }
            }

            public LineStyleComboBox LineStyleControl
            {
                get
                {
                    if (_lineStyleControl == null)
                    {
                        // Created on first read from the setting's line style.
                        _lineStyleControl = new LineStyleComboBox(_manualCurveSetting.LineStyle);
                        _lineStyleControl.SelectedLineStyleChanged +=
                            new EventHandler(LineStyleControlSelectedLineStyleChanged);
                    }

                    return _lineStyleControl;
                }
            }

            public LineStyleComboBox ActualLineStyleControl
            {
                get
                {
                    return _lineStyleControl;
                }
            }

            public SymbolComboBox SymbolControl
            {
                get
                {
                    if (_symbolControl == null)
                    {
                        // Custom symbols from the settings manager are offered when a manager was
                        // given.
                        _symbolControl = new SymbolComboBox(
                            _manualCurveSetting.SymbolId,
                            SettingsManager != null ? SettingsManager.CustomSymbols : null);
                        _symbolControl.SelectedIndex = 0;
                        _symbolControl.SelectedSymbolChanged += new EventHandler(SymbolControlSelectedSymbolChanged);
                    }

                    return _symbolControl;
                }
            }

            public SymbolComboBox ActualSymbolControl
            {
                get
                {
                    return _symbolControl;
                }
            }

            public SymbolComboBox ExtraSymbolControl
            {
                get
                {
                    if (_extraSymbolControl == null)
                    {
                        _extraSymbolControl = new SymbolComboBox(
                            _manualCurveSetting.ExtraSymbolId,
                            SettingsManager != null ? SettingsManager.CustomSymbols : null);
                        _extraSymbolControl.SelectedIndex = 0;
                        // Differs from the symbol combo box only in defaulting to digit symbols.
                        _extraSymbolControl.DefaultSymbolType = GraphSymbol.GraphSymbolTypes.Digit;
                        _extraSymbolControl.SelectedSymbolChanged +=
                            new EventHandler(ExtraSymbolControlSelectedSymbolChanged);
                    }

                    return _extraSymbolControl;
                }
            }

            public SymbolComboBox ActualExtraSymbolControl
            {
                get
                {
                    return _extraSymbolControl;
                }
            }

            public string VariableName
            {
                get
                {
                    return _manualCurveSetting.VariableName;
                }
            }

            public string VariableNameNoSymbol
            {
                get
                {
                    return _manualCurveSetting.VariableNameNoSymbol;
                }
            }
            #endregion

            #region public methods
            internal static int GetRequiredHeight(out int itemHeight)
            {
                // Builds one combo box of each kind with default values, records the largest
                // control height and item height, and disposes them. No row is needed, so the list
                // constructor can call it before any row exists.
                int maxHeight = 0;
                itemHeight = 0;
                using (ColorPickerComboBox comboBox = new ColorPickerComboBox(Color.Black))
                {
                    maxHeight = Math.Max(maxHeight, comboBox.Height);
                    itemHeight = Math.Max(itemHeight, comboBox.ItemHeight);
                }

                using (SymbolComboBox comboBox = new SymbolComboBox(0, null))
                {
                    maxHeight = Math.Max(maxHeight, comboBox.Height);
                    itemHeight = Math.Max(itemHeight, comboBox.ItemHeight);
                }

                using (LineStyleComboBox comboBox = new LineStyleComboBox(new LineSettings(GraphLineStyle.Solid)))
                {
                    maxHeight = Math.Max(maxHeight, comboBox.Height);
                    itemHeight = Math.Max(itemHeight, comboBox.ItemHeight);
                }

                return maxHeight;
            }
            #endregion

            #region Implementation of IDisposable
            /// <summary>
            /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose()
            {
                // Disposes the row's combo boxes through Dispose(bool).
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion

            #region event handling
            private void ColorControlSelectedColorChanged(object sender, EventArgs e)
            {
                // Only a real change is written back and reported, so setting the combo box to the
                // value the settings already hold raises nothing.
                if (_manualCurveSetting.Color != _colorControl.Color)
                {
                    _manualCurveSetting.Color = _colorControl.Color;
                    this.OnSettingsChanged();
                }
            }

            private void LineStyleControlSelectedLineStyleChanged(object sender, EventArgs e)
            {
                if (_manualCurveSetting.LineStyle != _lineStyleControl.LineStyle)
                {
                    _manualCurveSetting.LineStyle = _lineStyleControl.LineStyle;
                    this.OnSettingsChanged();
                }
            }

            private void SymbolControlSelectedSymbolChanged(object sender, EventArgs e)
            {
                if (_manualCurveSetting.SymbolId != _symbolControl.Symbol)
                {
                    _manualCurveSetting.SymbolId = _symbolControl.Symbol;
                    this.OnSettingsChanged();
                }
            }

            private void ExtraSymbolControlSelectedSymbolChanged(object sender, EventArgs e)
            {
                if (_manualCurveSetting.ExtraSymbolId != _extraSymbolControl.Symbol)
                {
                    _manualCurveSetting.ExtraSymbolId = _extraSymbolControl.Symbol;
                    this.OnSettingsChanged();
                }
            }

            public event EventHandler SettingsChanged;

            private void OnSettingsChanged()
            {
                // Raises nothing when no list is subscribed.
                if (this.SettingsChanged != null)
                {
                    this.SettingsChanged(this, EventArgs.Empty);
                }
            }
            private void Dispose(bool isDisposing)
            {
                // Repeated calls do nothing.
                if (this._alreadyDisposed)
                {
                    return;
                }

                if (isDisposing)
                {
                    if (_colorControl != null)
                    {
                        // Detaches the handler before disposal and clears the field, so
                        // ActualColorControl then returns null and a later read of ColorControl
                        // would create a new combo box.
                        _colorControl.SelectedColorChanged -= new EventHandler(ColorControlSelectedColorChanged);
                        _colorControl.Dispose();
                        _colorControl = null;
                    }

                    if (_lineStyleControl != null)
                    {
                        _lineStyleControl.SelectedLineStyleChanged -= new EventHandler(LineStyleControlSelectedLineStyleChanged);
                        _lineStyleControl.Dispose();
                        _lineStyleControl = null;
                    }

                    if (_symbolControl != null)
                    {
                        _symbolControl.SelectedSymbolChanged -= new EventHandler(SymbolControlSelectedSymbolChanged);
                        _symbolControl.Dispose();
                        _symbolControl = null;
                    }

                    if (_extraSymbolControl != null)
                    {
                        _extraSymbolControl.SelectedSymbolChanged -= new EventHandler(ExtraSymbolControlSelectedSymbolChanged);
                        _extraSymbolControl.Dispose();
                        _extraSymbolControl = null;
                    }
                }

                _alreadyDisposed = true;
            }

            #endregion

            internal void ReplaceSettings(IGraphResultsMatrix resultsMatrix, VariableWrapper variable, CurveSettings curveSettings, int fileCount)
            {
                // A new settings object replaces the old one; existing combo boxes keep their
                // identity and embedding and only get new values, and combo boxes not yet created
                // take the new values when first read.
                _manualCurveSetting = new ManualCurveSetting(resultsMatrix, variable, curveSettings, fileCount);

                this.Text = _manualCurveSetting.FileAndStepName;

                this.ToolTipText = this.Text;

                if (_colorControl != null)
                {
                    // If this assignment raises the change event, the handler finds the new
                    // settings already holding the same color and reports nothing.
                    _colorControl.Color = curveSettings.Color;
                }

                if (_lineStyleControl != null)
                {
                    _lineStyleControl.LineStyle = curveSettings.LineStyle;
                }

                if (_symbolControl != null)
                {
                    _symbolControl.Symbol = curveSettings.SymbolId;
                }

                if (_extraSymbolControl != null)
                {
                    _extraSymbolControl.Symbol = curveSettings.ExtraSymbolId;
                }
            }
        }

        /// <summary>
        /// State of one style column: its header, the check box shown over it, whether it counts as
        /// displayed and selected, its style flag, and the header size last used to place the check
        /// box.
        /// </summary>
        private class ManualColumnSettings
        {
            public ManualColumnSettings(ColumnHeader columnHeader, bool columnDisplayed, CheckBox checkBox, bool selected, CurveStyleSettings style)
            {
                this.ColumnHeader = columnHeader;
                this.ColumnDisplayed = columnDisplayed;
                this.CheckBox = checkBox;
                this.Selected = selected;
                this.Style = style;
                // FirstDisplay stays true until OnDrawColumnHeader first places the check box,
                // which sets its font and check state only then.
                FirstDisplay = true;
            }

            public bool ColumnDisplayed
            {
                get;
                set;
            }

            public ColumnHeader ColumnHeader
            {
                get;
                private set;
            }

            public CheckBox CheckBox
            {
                get;
                private set;
            }

            public bool Selected
            {
                get;
                set;
            }

            public bool FirstDisplay
            {
                get;
                set;
            }

            public CurveStyleSettings Style
            {
                get;
                private set;
            }

            /// <summary>
            /// Starts as Size.Empty, so the first header paint always places the check box.
            /// </summary>
            public Size ColumnHeaderSize
            {
                get;
                set;
            }
        }

        #endregion
    }
}
