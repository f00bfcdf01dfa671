/*
 * Lays out, sizes, paints and inline-edits a graph legend: an optional title band above legend
 * items, each drawn as a symbol, extra symbol or line sample followed by rich text, placed column
 * by column. The item list, parsed text runs, measured text sizes, per-item bitmaps and their
 * selection flags are cached together under the _key lock. ClearCache drops all of them, and
 * CacheTextFromUiThread rebuilds them on the UI thread before Draw either blits the bitmaps or
 * renders the text directly. GetRequiredSize picks the legend size from the auto-size mode and the
 * docked sides, and records row and column counts that printing reuses. Inline editing lays the
 * graph's shared rich text box over one item and writes every change back into that item's
 * overridden text. OnInlineEditingStateChanged removes the box and commits or cancels the undo
 * command, and BeforePrint and AfterPrint save and restore the layout state around a print.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Legend
{
    /// <summary>
    /// Two indexing schemes live side by side. _cachedLegendItems and _cachedItemText count items
    /// from zero. _bitmaps, _cachedIsSelected, _cachedItemTextSizes and _cachedItemLocations
    /// reserve slot 0 for the title whenever HasTitleToDisplay is true, so item i sits at i +
    /// LegendItemOffset in those lists. Any code that adds or removes a title slot must keep all
    /// four lists aligned.
    /// </summary>
    internal class LegendDisplay : BorderedDisplayObject
    {
        #region Static Fields

        /// <summary>
        /// Padding between the border and the content, scaled by FontRatio and applied on every
        /// side. With FontRatio 1.5 the content shrinks by 4.5 on each edge, so 9 in total per
        /// dimension.
        /// </summary>
        private const float EdgeSpace = 3.0f;
        /// <summary>
        /// Gap around the symbol box. Layout scales it by FontRatio, but TestMouseOverItem adds it
        /// unscaled when it places the edit rectangle.
        /// </summary>
        private const int SymbolBorder = 2;
        /// <summary>
        /// Passed as the timeout argument to Parent.LockResults in the inline editing handlers.
        /// When no lock comes back, the handler does nothing for that event.
        /// </summary>
        private const int InlineEditLockTime = 1000;

        #endregion

        #region Fields

        /// <summary>
        /// Definition that supplies the font, colors, image content flags, docking sides and
        /// auto-size mode, and that also stores the IsInlineEditing flag.
        /// </summary>
        private readonly LegendDefinition _legend;
        /// <summary>
        /// Bordered size last returned by GetRequiredSize. It is reused only while it is non-empty
        /// and _cachedRectangle still equals the graph rectangle.
        /// </summary>
        private SizeF _cachedSize;
        /// <summary>
        /// Graph rectangle that was current when _cachedSize was stored. A different rectangle
        /// forces a fresh layout.
        /// </summary>
        private RectangleF _cachedRectangle;
        /// <summary>
        /// Lock shared by drawing, sizing, hit testing and cache clearing. Monitor locks are
        /// re-entrant, so the helpers that lock again inside a locked caller do not block
        /// themselves.
        /// </summary>
        private readonly object _key = new object();
        /// <summary>
        /// Legend items built from the definition. Null means CacheLegendItems must rebuild them,
        /// and ClearCache disposes them before setting the field to null.
        /// </summary>
        private LegendItemCollection _cachedLegendItems;
        /// <summary>
        /// Parsed rich text runs, one entry per non-null legend item and without a title slot. The
        /// text color and font replacement methods rewrite entries in place.
        /// </summary>
        private List<RichTextRecordCollection> _cachedItemText;
        /// <summary>
        /// Item text rectangles relative to the content rectangle, indexed with the title slot
        /// first, and filled in step with _cachedItemTextSizes.
        /// </summary>
        private List<RectangleF> _cachedItemLocations;
        /// <summary>
        /// Measured text sizes with the title at slot 0. An empty entry marks an item whose text
        /// changed, and CacheTextSizes measures that entry again.
        /// </summary>
        private List<SizeF> _cachedItemTextSizes;
        /// <summary>
        /// Pre-rendered text images. A null list means every image is rebuilt, and a null entry
        /// means only that slot is regenerated by the next CacheTextFromUiThread.
        /// </summary>
        private List<Bitmap> _bitmaps;
        /// <summary>
        /// Selection state that each bitmap was rendered with, parallel to _bitmaps.
        /// OnSelectionChanged compares it with the live state to find images that need
        /// re-rendering.
        /// </summary>
        private List<bool> _cachedIsSelected;
        /// <summary>
        /// Shared inline edit box taken from GraphRichTextHandler. It is non-null only from
        /// StartInlineEdit until OnInlineEditingStateChanged tears it down.
        /// </summary>
        private RichTextBoxWithRendering _inlineEditControl;

        #endregion

        #region Constructors

        /// <summary>
        /// Wraps the title in its own LegendTitle object so it can be measured and edited like an
        /// item. Index -1 means no item edit is pending.
        /// </summary>
        public LegendDisplay(MainGraph parent, LegendDefinition legend)
            : base(parent, legend)
        {
            _legend = legend;
            Title = new LegendTitle(_legend);
            ItemBeingEditedIndex = -1;
        }

        /// <summary>
        /// Leaves _legend and Title unset. Only the edit index is initialised.
        /// </summary>
        protected LegendDisplay()
        {
            ItemBeingEditedIndex = -1;
        }

        #endregion

        #region Private Properties

        public override bool InlineEditSingleItem
        {
            get { return false; }
        }

        /// <summary>
        /// Set when the inline edit box grows taller than its text. The next GetRequiredSize
        /// performs one full auto-size and clears it, and until then both hit-test methods report
        /// no item.
        /// </summary>
        public bool AutoSizeOnce { get; set; }
        /// <summary>
        /// The five AllFont flags are reset to true whenever item text is parsed. CompareFonts
        /// clears a flag as soon as an item's font, or one of its baseline non-symbol text runs,
        /// differs from the legend font in that property.
        /// </summary>
        public bool AllFontNamesSame { get; private set; }
        public bool AllFontSizesSame { get; private set; }
        public bool AllFontBoldSame { get; private set; }
        public bool AllFontItalicSame { get; private set; }
        public bool AllFontUnderlineSame { get; private set; }

        /// <summary>
        /// When true, ClearCache returns at once. Inline editing holds it while it pushes text and
        /// tears down the edit box, so the contents-changed notifications raised there do not wipe
        /// the caches halfway through.
        /// </summary>
        public bool PreventClearCache { get; set; }

        private Color TextColor
        {
            get { return _legend.LegendTextColor; }
        }

        /// <summary>
        /// Either Title or a LegendItem. It becomes null when the item list is rebuilt, and
        /// CacheLegendItems reattaches it from ItemBeingEditedIndex.
        /// </summary>
        private LegendItemBase ItemBeingEdited { get; set; }

        /// <summary>
        /// Position of the edited item in _cachedLegendItems, or -1 when nothing is being edited or
        /// the title is being edited.
        /// </summary>
        private int ItemBeingEditedIndex { get; set; }

        /// <summary>
        /// Edit state saved from the item in ClearCache and handed to the rebuilt item in
        /// CacheLegendItems, so an edit survives a cache rebuild.
        /// </summary>
        private LegendItem.LegendItemEditInformation ItemEditInformation { get; set; }

        /// <summary>
        /// Undo command opened by CreateEditingCommand at most once per edit. CompleteTyping either
        /// completes it or leaves it unused, then sets it back to null.
        /// </summary>
        private GraphCommand EditingCommand { get; set; }

        private string InlineEditText
        {
            get { return _inlineEditControl != null ? _inlineEditControl.Rtf : string.Empty; }
        }

        /// <summary>
        /// True only while InlineEditControlTextChanged raises the legend contents notification.
        /// ClearCache reads it so that a clear caused by typing keeps inline editing switched on.
        /// </summary>
        private bool InlineEditTextChanged { get; set; }

        /// <summary>
        /// Stored on the definition, not on this display, so every reader of the definition sees
        /// the same editing state.
        /// </summary>
        public bool IsInlineEditing
        {
            get { return _legend.IsInlineEditing; }
            private set { _legend.IsInlineEditing = value; }
        }

        /// <summary>
        /// Static, so it is shared by every legend display. Draw uses it together with the
        /// timestamp below to suppress repeated notifications of an identical exception.
        /// </summary>
        private static string LastExceptionPosted { get; set; }
        private static DateTime TimeLastExceptionPosted { get; set; }
        /// <summary>
        /// Row and column layout chosen by the last sizing pass. SetCounts writes these counts
        /// together with CurrentCountsSet and the printing flag.
        /// </summary>
        public int CurrentColumnCount { get; private set; }
        public int CurrentRowCount { get; private set; }
        public bool CurrentCountsSet { get; private set; }
        /// <summary>
        /// Records whether the last SetCounts ran during printing. GetRequiredSizeWhenPrinting then
        /// knows whether the counts belong to the print layout or whether it must use the pre-print
        /// copies.
        /// </summary>
        public bool CurrentCountsSetWhilePrinting { get; private set; }

        /// <summary>
        /// Counts of rows and columns if the legend display area were made even bigger in honour of manual sizing.
        /// Fractional counts possible as manual display area may not be an exact multiple of full display area.
        /// </summary>
        public float FullDisplayRowCount { get; set; }
        /// <summary>
        /// Counts of rows and columns if the legend display area were made even bigger in honour of manual sizing.
        /// Fractional counts possible as manual display area may not be an exact multiple of full display area.
        /// </summary>
        public float FullDisplayColumnCount { get; set; }

        /// <summary>
        /// Needs both the show-title option and non-empty overridden title text. The result decides
        /// LegendItemOffset and therefore how every title-slotted list is indexed.
        /// </summary>
        private bool HasTitleToDisplay
        {
            get { return _legend.LegendShowTitle && !string.IsNullOrEmpty(Title.OverriddenLegendText); }
        }

        /// <summary>
        /// With a title the offset is 1, so item 2's bitmap is at _bitmaps[3]; without a title it
        /// is at _bitmaps[2].
        /// </summary>
        private int LegendItemOffset
        {
            get { return HasTitleToDisplay ? 1 : 0; }
        }

        private LegendTitle Title { get; set; }

        /// <summary>
        /// Set while CacheTextFromUiThread runs. OnLocationChanged(Rectangle) then leaves the edit
        /// box where it is, because that pass may move the legend itself.
        /// </summary>
        private bool CachingTextFromUiThread { get; set; }

        #endregion

        #region Private Properties Used When Printing

        /// <summary>
        /// Snapshot taken by BeforePrint and written back by AfterPrint, so the layout the print
        /// pass computes does not replace the screen layout.
        /// </summary>
        private SizeF CachedSizeBeforePrint { get; set; }
        private AutoSizeType AutoSizeBeforePrint { get; set; }
        private int ColumnCountBeforePrint { get; set; }
        private int RowCountBeforePrint { get; set; }
        private bool CountsSetBeforePrint { get; set; }
        private float FullDisplayColumnCountBeforePrint { get; set; }
        private float FullDisplayRowCountBeforePrint { get; set; }
        private RectangleF GraphRectangleBeforePrint { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Draws only inside the lock. It returns true whenever the definition says the legend
        /// should be shown, even when nothing intersects the clip, and returns false when the
        /// legend is not drawn or an exception is caught. Exceptions never leave this method: they
        /// are traced and, unless they repeat, posted as a notification.
        /// </summary>
        public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            CheckParameter.ForNull(graphics, "graphics");
            CheckParameter.ForNull(mainGraph, "mainGraph");
            CheckParameter.ForNull(_legend, "_legend");
            lock (_key)
            {
                #region Try

                try
                {
                    #region Do we draw our rectangle?

                    if (_legend.ShouldDraw(whatToDraw))
                    {
                        if (clipRectangle.IntersectsWith(RedrawBounds))
                        {
                            // Items are cached before the count check. An empty legend therefore
                            // draws neither contents nor selection handles.
                            CacheLegendItems(graphics, whatToDraw);
                            if (_cachedLegendItems != null && _cachedLegendItems.Count > 0)
                            {
                                // When contents are disabled for this pass, the selection handles
                                // below are still drawn.
                                if (GetDoDrawObjectContents(whatToDraw))
                                {
                                    // The saved state is restored in finally, so the clip and any
                                    // transforms set by DrawContents cannot leak into the handle
                                    // drawing or into the caller.
                                    GraphicsState state = graphics.Save();
                                    try
                                    {
                                        DrawContents(graphics, clipRectangle, boundingRect, whatToDraw);
                                    }
                                    finally
                                    {
                                        graphics.Restore(state);
                                    }
                                }
                                DrawSelectionHandles(graphics, whatToDraw);
                            }
                        }
                        return true;
                    }

                    #endregion
                }
                catch (Exception e)
                {
                    var eMessage = e.ToString();
                    var show = true;
                    if (!string.IsNullOrEmpty(LastExceptionPosted))
                    {
                        // The comparison covers the full exception text, stack trace included, so
                        // only the same failure from the same place is treated as a repeat.
                        if (string.Compare(eMessage, LastExceptionPosted, false, CultureInfo.CurrentCulture) == 0)
                        {
                            // A repeat at 299 seconds is swallowed. A repeat at 301 seconds is
                            // posted again, which restarts the five-minute window.
                            if ((DateTime.Now - TimeLastExceptionPosted).TotalSeconds < 300)
                            {
                                show = false;
                            }
                        }
                    }
                    // Tracing happens for every exception, including the ones whose notification
                    // is suppressed.
                    Trace.WriteLine("BitmapUpdateMethod exception " + eMessage);
                    if (show)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.TilModalDialog, 13000, "BitmapUpdateMethod exception " + eMessage, null, false);
                        // Only notifications that are actually shown move the timestamp, so a
                        // continuous stream of identical failures reaches the user at most once
                        // every five minutes.
                        TimeLastExceptionPosted = DateTime.Now;
                        LastExceptionPosted = eMessage;
                    }
                }

                #endregion
            }
            return false;
        }

        /// <summary>
        /// Places items column by column. rowCount is the content height divided by the tallest
        /// item, and item k goes to column k / rowCount at row k % rowCount. Example: content
        /// height 100 and item height 22 give 4 rows, so 10 items fill columns of 4, 4 and 2.
        /// </summary>
        private void DrawContents(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw)
        {
            // DrawBorder returns the area inside the border, which is then inset by the same
            // scaled EdgeSpace that GetContentRectangle uses, so drawing and hit testing agree.
            var legendRect = DrawBorder(graphics, clipRectangle, boundingRect, whatToDraw);
            var edge = EdgeSpace * FontRatio;
            legendRect.Inflate(-edge, -edge);
            var savedState = graphics.Save();
            try
            {
                // Clipping to Location cuts off any item that runs past the legend bounds instead
                // of letting it paint over the graph.
                graphics.SetClip(Location, CombineMode.Intersect);
                var columnOn = 0;
                var rowOn = 0;
                // The same scaled value serves as the left inset of every column and as the
                // starting y of every column.
                var edgeX = 2 * FontRatio;
                var currentY = edgeX;
                var currentX = 0F;
                // The title is drawn first, and the rectangle below it becomes the item area, so
                // the row count is derived from the height that remains after the title.
                legendRect = DrawTitle(graphics, legendRect, whatToDraw);
                float maxHeight;
                // Column widths come from the overload that stacks items by their real heights
                // within the item area. The row step, however, is always the tallest item height.
                var columnWidths = GetColumnWidths(graphics, legendRect.Height, out maxHeight);
                var sizeOfAnItem = GetMaxItemSize(graphics);
                // A zero item height gives one row. Integer truncation can give zero rows when one
                // item is taller than the area, so the count is raised to 1 to keep at least one
                // item per column.
                var rowCount = sizeOfAnItem.Height > 0 ? (int)(legendRect.Height / sizeOfAnItem.Height) : 1;
                if (rowCount < 1)
                {
                    rowCount = 1;
                }
                for (var itemOn = 0; itemOn < _cachedLegendItems.Count; itemOn++)
                {
                    DrawLegendItem(graphics, itemOn, currentX + edgeX, currentY, legendRect, whatToDraw);
                    currentY += maxHeight;
                    rowOn++;
                    if (rowOn == rowCount)
                    {
                        // Math.Min clamps the index, so if this loop starts more columns than
                        // GetColumnWidths produced, the last width is reused for every extra
                        // column.
                        currentX += columnWidths[Math.Min(columnOn, columnWidths.Length - 1)];
                        rowOn = 0;
                        columnOn++;
                        currentY = edgeX;
                    }
                }
            }
            finally
            {
                graphics.Restore(savedState);
            }
        }

        /// <summary>
        /// The title text is skipped while the title itself is being inline edited, because the
        /// edit box covers it. The title band is still removed from the returned rectangle in every
        /// case where a title exists.
        /// </summary>
        private RectangleF DrawTitle(Graphics graphics, RectangleF legendRect, IGraphObjectsEnabled whatToDraw)
        {
            if (HasTitleToDisplay)
            {
                var titleSize = GetTitleSize(graphics);
                var titleX = GetTitleX(legendRect, titleSize);
                if (!IsInlineEditing || (Title != ItemBeingEdited))
                {
                    // A null whatToDraw counts as bitmap drawing enabled, the same default
                    // DrawLegendItemText uses.
                    var useBitmaps = whatToDraw == null || whatToDraw.Enabled(DrawingPart.ItemsUsingBitmap);
                    if (useBitmaps)
                    {
                        if (_bitmaps != null && _bitmaps.Count > 0)
                        {
                            // Title bitmap slot 0 is drawn only when the list holds images. Before
                            // CacheTextFromUiThread has run, the title is simply missing for that
                            // pass.
                            graphics.DrawImage(_bitmaps[0], new PointF(titleX, legendRect.Y));
                        }
                    }
                    else
                    {
                        // The direct render path builds the title RTF on every call and passes a
                        // freshly created font that is disposed straight afterwards.
                        var richText = MakeTitleRichText();
                        using (var font = GetFont())
                        {
                            RichTextHandler.Draw(graphics, new PointF(titleX, legendRect.Y), richText, 0, ColorOverride.None, ColorOverride.None, legendRect, 0, font);
                        }
                    }
                }
                return RemoveTitleFromRectangle(titleSize, legendRect);
            }
            return legendRect;
        }

        /// <summary>
        /// Left justification pins the title to the left edge. Right justification aligns it to the
        /// right edge, or to the left when the title is wider than the rectangle. Anything else
        /// centres it. Centring example: left 10, width 100, title 40 gives 10 + 30 = 40; a title
        /// 120 wide gives -10, starting left of the rectangle.
        /// </summary>
        private float GetTitleX(RectangleF legendRect, SizeF titleSize)
        {
            var titleX = 0F;
            if (HasTitleToDisplay)
            {
                if (_legend.LegendTitleJustification == XJustification.Left)
                {
                    titleX = legendRect.Left;
                }
                else if (_legend.LegendTitleJustification == XJustification.Right)
                {
                    if (titleSize.Width > legendRect.Width)
                    {
                        titleX = legendRect.Left;
                    }
                    else
                    {
                        titleX = legendRect.Right - titleSize.Width;
                    }
                }
                else
                {
                    titleX = legendRect.Left + (legendRect.Width - titleSize.Width) / 2;
                }
            }
            return titleX;
        }

        /// <summary>
        /// Without a border the handles are drawn straight around Location. The last argument is
        /// true only when neither an item nor the title is selected.
        /// </summary>
        protected override void DrawSelectionHandles(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            if (IsSelected && GetDoDrawSelectionHandles(whatToDraw))
            {
                if (!_legend.AnyBorder)
                {
                    DrawSelectionHandlesAndLines(graphics, Location, GetHandleSize(), CanMove, CanSize, GetSelectedItem() == null && !Title.IsSelected);
                }
                else
                {
                    base.DrawSelectionHandles(graphics, whatToDraw);
                }
            }
        }

        /// <summary>
        /// Decision order: a still-valid cached size; empty when the legend is hidden; the print
        /// path when counts exist; docked minimum-height or minimum-width layout for Both; full
        /// auto-size for Both, for a pending AutoSizeOnce or for an empty stored size;
        /// height-driven or width-driven layout for X and Y; otherwise counts only, returning
        /// Location.Size. Only the paths that go through CacheSizeWithAddedBorder refresh the
        /// cache.
        /// </summary>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, "graphics");
            var graphRectangle = Parent != null ? Parent.GraphRectangle : RectangleF.Empty;
            // This check runs before the lock is taken. A stored size is reused only for the same
            // graph rectangle, so resizing the graph always triggers a new layout.
            if (_cachedSize != SizeF.Empty && _cachedRectangle == graphRectangle)
            {
                return _cachedSize;
            }
            if (!_legend.ShouldDraw(whatToDraw))
            {
                return SizeF.Empty;
            }
            // While printing, once counts exist, the printed size is rebuilt from stored row and
            // column counts instead of the screen-sized layout rules.
            if (Parent != null && Parent.ParentControl != null && Parent.ParentControl.IsPrinting)
            {
                if (CurrentCountsSet)
                {
                    return GetRequiredSizeWhenPrinting(graphics, graphRectangle);
                }
            }
            lock (_key)
            {
                #region Determine the AutoSize type
                var autoSize = Definition.AutoSize;
                #endregion

                // Every sizing helper below reads _cachedLegendItems, so the items must exist
                // before any branch runs.
                CacheLegendItems(graphics, whatToDraw);
                #region Is docked auto size both.
                // The height rule applies only when docked top or bottom without left or right.
                // The width rule applies only when docked left or right without top or bottom.
                // Corner docking and undocked legends fall through to plain Both auto-sizing.
                if (_legend.IsDocked && autoSize == AutoSizeType.Both)
                {
                    var boundingRectangle = Parent != null ? Parent.GetBoundingRectangleWithoutScrollBars(whatToDraw) : RectangleF.Empty;
                    // When the legend has to move to stay inside the graph, the move is applied
                    // before the new size is returned and cached.
                    if (GetMinimumHeightDocked(graphics, boundingRectangle, out var sizeToUse, out var doUpdateLocation, out var newLocation))
                    {
                        UpdateLocation(doUpdateLocation, newLocation);
                        AutoSizeOnce = false;
                        return CacheSizeWithAddedBorder(sizeToUse, graphics, graphRectangle);
                    }
                    else if (GetMinimumWidthDocked(graphics, boundingRectangle, out sizeToUse, out doUpdateLocation, out newLocation))
                    {
                        UpdateLocation(doUpdateLocation, newLocation);
                        AutoSizeOnce = false;
                        return CacheSizeWithAddedBorder(sizeToUse, graphics, graphRectangle);
                    }
                }
                #endregion

                #region Is auto size both.
                if (autoSize == AutoSizeType.Both)
                {
                    // AutoSizeOnce is cleared here too, since a full auto-size has just been done
                    // anyway.
                    AutoSizeOnce = false;
                    var requiredSizeExculdingBorder = GetRequiredSizeAutoSize(graphics, graphRectangle);
                    return CacheSizeWithAddedBorder(requiredSizeExculdingBorder, graphics, graphRectangle);
                }
                #endregion

                if (Parent != null)
                {
                    #region Auto size was clicked on
                    // Set by the inline edit box when its text grows, so a single full auto-size
                    // follows the edit even when the mode is X, Y or None.
                    if (AutoSizeOnce)
                    {
                        AutoSizeOnce = false;
                        var requiredSizeExculdingBorder = GetRequiredSizeAutoSize(graphics, graphRectangle);
                        return CacheSizeWithAddedBorder(requiredSizeExculdingBorder, graphics, graphRectangle);
                    }
                    #endregion

                    // The stored location is in logical units and is converted to client
                    // coordinates before any size comparison.
                    var currentSize = Parent.LogicalToClient(Definition.Location);
                    #region Legend is hidden, so size not saved so use saved size from before the hide.
                    // A hidden legend stores an empty size, so the size saved before hiding is
                    // used at the same stored location.
                    if (currentSize.Size.IsEmpty)
                    {
                        if (!_legend.SizeBeforeHiding.IsEmpty)
                        {
                            currentSize = Parent.LogicalToClient(new RectangleF(Definition.Location.Location, _legend.SizeBeforeHiding));
                        }
                    }
                    #endregion

                    #region Current size is empty so auto size both dimensions.
                    // With no size to work from at all, both dimensions are auto-sized.
                    if (currentSize.Size.IsEmpty)
                    {
                        var requiredSizeExculdingBorder = GetRequiredSizeAutoSize(graphics, graphRectangle);
                        return CacheSizeWithAddedBorder(requiredSizeExculdingBorder, graphics, graphRectangle);
                    }
                    #endregion

                    // Border and edge padding are taken off and the result is clamped at zero, so
                    // the layout helpers work on content space only.
                    var currentSizeWithoutBorder = GetSizeWithoutBorder(graphics, currentSize.Size);

                    #region Legend is being sized with x width fixed, so now need to do auto size on height only.
                    // For X the current height is kept and the width is recomputed to fit it. For
                    // Y below, the width is kept and the height is recomputed.
                    if (autoSize == AutoSizeType.X)
                    {
                        var requiredSizeExculdingBorder = GetRequiredSizeFixedHeight(graphics, currentSizeWithoutBorder);
                        return CacheSizeWithAddedBorder(requiredSizeExculdingBorder, graphics, graphRectangle);
                    }
                    #endregion
                    #region Legend is being sized with y height fixed, so now need to do auto size on width only.
                    if (autoSize == AutoSizeType.Y)
                    {
                        var requiredSizeExculdingBorder = GetRequiredSizeFixedWidth(graphics, currentSizeWithoutBorder);
                        return CacheSizeWithAddedBorder(requiredSizeExculdingBorder, graphics, graphRectangle);
                    }
                    #endregion

                    #region Set legend size to current size.
                    // A zero-width Location is given the current client rectangle before counts
                    // are computed from it.
                    if (FloatRange.IsValueZero(Location.Width) && Parent != null)
                    {
                        Location = currentSize;
                    }
                    #endregion

                    // For None the user's size stands and only the counts are recalculated. The
                    // title height is subtracted first so the rows fit the area below the title.
                    if (autoSize == AutoSizeType.None)
                    {
                        var titleSize = GetTitleSize();
                        SetCountsFixedSize(graphics, currentSizeWithoutBorder.Width, currentSizeWithoutBorder.Height - titleSize.Height);
                    }
                }
                // This path does not fill _cachedSize, so a fixed-size legend is laid out again on
                // every call.
                return Location.Size;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// For None the fractional FullDisplay counts are used, so a partial last column on screen
        /// stays partial on paper. Other modes use counts set during this print when there are any,
        /// otherwise the pre-print counts. The row count is truncated to a whole number.
        /// </summary>
        private SizeF GetRequiredSizeWhenPrinting(Graphics graphics, RectangleF graphRectangle)
        {
            var autoSize = Definition.AutoSize;
            float useRowCount;
            float useColumnCount;
            if (CurrentCountsSetWhilePrinting)
            {
                useRowCount = autoSize == AutoSizeType.None ? FullDisplayRowCount : CurrentRowCount;
                useColumnCount = autoSize == AutoSizeType.None ? FullDisplayColumnCount : CurrentColumnCount;
            }
            else
            {
                useRowCount = autoSize == AutoSizeType.None ? FullDisplayRowCount : RowCountBeforePrint;
                useColumnCount = autoSize == AutoSizeType.None ? FullDisplayColumnCount : ColumnCountBeforePrint;
            }
            var requiredSizeExculdingBorder = GetSizePredefined(graphics, (int)useRowCount, useColumnCount);
            return CacheSizeWithAddedBorder(requiredSizeExculdingBorder, graphics, graphRectangle);
        }

        /// <summary>
        /// Tries 1, 2, 3 and more rows, each with ceil(n / rows) columns, and stops at the first
        /// layout narrower than the graph. Example with 7 items: 1 row needs 7 columns, 2 rows need
        /// 4, 3 rows need 3. The loop also stops when the next height would push the legend out
        /// vertically. It returns true whenever it handles the docking case.
        /// </summary>
        private bool GetMinimumHeightDocked(Graphics graphics, RectangleF graphRectangle, out SizeF sizeToUse, out bool doUpdateLocation, out PointF newLocation)
        {
            doUpdateLocation = false;
            newLocation = Location.Location;
            // This is only handled when docked on the top/bottom without docking on the left or right.
            if ((_legend.IsDockedTop || _legend.IsDockedBottom) && !_legend.IsDockedLeft && !_legend.IsDockedRight)
            {
                var sizeExclBorder = SizeF.Empty;
                var titleSize = GetTitleSize(graphics);
                for (var rowCount = 1; rowCount <= _cachedLegendItems.Count; rowCount++)
                {
                    var columnCount = (int)Math.Ceiling(((double)_cachedLegendItems.Count / rowCount));
                    float rowHeight;
                    var columnWidths = GetColumnWidths(graphics, out rowHeight, columnCount);
                    var itemWidth = columnWidths.Sum();
                    var itemHeight = rowCount * rowHeight + titleSize.Height;
                    sizeExclBorder = new SizeF(Math.Max(itemWidth, titleSize.Width), itemHeight);
                    var sizeInclBorder = GetSizeWithBorder(graphics, sizeExclBorder);
                    // Widths are compared with the border added, so the frame as well as the
                    // content must fit inside the graph.
                    if (sizeInclBorder.Width < graphRectangle.Width)
                    {
                        if (Location.Left + sizeInclBorder.Width > graphRectangle.Right)
                        {
                            // Move left so that its all in view.
                            var newX = graphRectangle.Right - sizeInclBorder.Width - 8;
                            if (newX < 4) // Cannot move off left side.
                            {
                                newX = 4;
                            }
                            if (_legend.IsDockedTop)
                            {
                                newLocation = new PointF(newX, newLocation.Y);
                            }
                            else // Bottom
                            {
                                // A bottom-docked legend also gets its y recomputed so its bottom
                                // edge sits on the graph bottom.
                                newLocation = new PointF(newX, graphRectangle.Bottom - sizeInclBorder.Height);
                            }
                            doUpdateLocation = true;
                        }
                        SetCounts(rowCount, columnCount);
                        break;
                    }
                    // Vertical overflow means: top-docked and the bottom edge passes the graph
                    // bottom; or bottom-docked and, with no location yet, taller than the graph;
                    // or, with a location, its top would rise above the graph top.
                    if (_legend.IsDockedTop && Location.Top + sizeInclBorder.Height > graphRectangle.Bottom
                        || _legend.IsDockedBottom && (Location.IsEmpty && sizeInclBorder.Height > graphRectangle.Height ||
                        !Location.IsEmpty && Location.Bottom - sizeInclBorder.Height < graphRectangle.Top))
                    {
                        if (rowCount == 1)
                        {
                            CurrentRowCount = 1;
                        }
                        else
                        {
                            // Example: 10 items overflow at 3 rows, so 2 rows are used with
                            // ceil(10 / 2) = 5 columns.
                            CurrentRowCount = rowCount - 1; // Next row size will overflow, and so will sizes for all more rows
                        }
                        CurrentColumnCount = (int)Math.Ceiling(((double)_cachedLegendItems.Count / CurrentRowCount));
                        CurrentCountsSet = true;
                        columnWidths = GetColumnWidths(graphics, out rowHeight, columnCount);
                        sizeExclBorder = new SizeF(Math.Max(columnWidths.Sum(), titleSize.Width), itemHeight);
                        break;
                    }
                }
                // Docked layouts always cover whole rows and columns, so the full-display counts
                // equal the current counts.
                FullDisplayRowCount = CurrentRowCount;
                FullDisplayColumnCount = CurrentColumnCount;
                sizeToUse = sizeExclBorder;
                return true;
            }
            sizeToUse = SizeF.Empty;
            return false;
        }

        /// <summary>
        /// Requires Parent and its ParentControl to be set. The printing flag it records tells
        /// GetRequiredSizeWhenPrinting whether these counts came from the print layout.
        /// </summary>
        private void SetCounts(int rowCount, int columnCount)
        {
            CurrentColumnCount = columnCount;
            CurrentRowCount = rowCount;
            CurrentCountsSet = true;
            CurrentCountsSetWhilePrinting = Parent.ParentControl.IsPrinting;
        }

        /// <summary>
        /// Raises CurrentColumnCount from 1 and reruns the full auto-size each time; that auto-size
        /// may widen further and sets the counts itself. It stops at the first result shorter than
        /// the graph, centring the legend vertically when its bottom would pass the graph bottom.
        /// It also stops when the width would overflow on the docked side, stepping back one
        /// column. It returns true whenever it handles the docking case.
        /// </summary>
        private bool GetMinimumWidthDocked(Graphics graphics, RectangleF graphRectangle, out SizeF sizeToUse, out bool doUpdateLocation, out PointF newLocation)
        {
            doUpdateLocation = false;
            newLocation = Location.Location;
            // This is only handled when docked on the Left/Right without docking on the Top or Bottom.
            if ((_legend.IsDockedLeft || _legend.IsDockedRight) && !_legend.IsDockedTop && !_legend.IsDockedBottom)
            {
                var sizeExclBorder = SizeF.Empty;
                for (var columnCount = 1; columnCount <= _cachedLegendItems.Count; columnCount++)
                {
                    CurrentColumnCount = columnCount;
                    sizeExclBorder = GetRequiredSizeAutoSize(graphics, graphRectangle);
                    var sizeInclBorder = GetSizeWithBorder(graphics, sizeExclBorder);
                    if (sizeInclBorder.Height < graphRectangle.Height)
                    {
                        if (Location.Y + sizeInclBorder.Height < graphRectangle.Bottom)
                        {
                            break;
                        }
                        doUpdateLocation = true;
                        // Example: graph top 50, graph height 400 and legend height 100 give (400
                        // - 100) / 2 + 50 = 200.
                        newLocation = new PointF(newLocation.X, ((graphRectangle.Height - sizeInclBorder.Height) / 2) + graphRectangle.Top);
                        break;
                    }
                    if (_legend.IsDockedLeft && Location.Left + sizeInclBorder.Width > graphRectangle.Right
                        || _legend.IsDockedRight && (Location.IsEmpty && sizeInclBorder.Width > graphRectangle.Width ||
                        !Location.IsEmpty && Location.Right - sizeInclBorder.Width < graphRectangle.Left))
                    {
                        // A single column that already overflows is kept, because there is no
                        // narrower layout to fall back to.
                        if (CurrentColumnCount == 1)
                        {
                            break;
                        }
                        CurrentColumnCount--;   // Next column size will overflow, and so will sizes for all more columns
                        sizeExclBorder = GetRequiredSizeAutoSize(graphics, graphRectangle);
                        break;
                    }
                }
                sizeToUse = sizeExclBorder;
                return true;
            }
            sizeToUse = SizeF.Empty;
            return false;
        }

        /// <summary>
        /// Reuses the current size at the new position, using the parent's display as the display
        /// argument.
        /// </summary>
        private void UpdateLocation(bool doUpdateLocation, PointF newLocation)
        {
            if (doUpdateLocation)
            {
                UpdateLocation(new RectangleF(newLocation, Location.Size), Parent.DisplayObject as MainGraphDisplay, false, false);
            }
        }

        /// <summary>
        /// Called after the user drags the frame. In X mode the dragged height is kept and the
        /// width is recomputed. In Y mode the dragged width is kept and the height is recomputed.
        /// Any other mode returns the dragged size unchanged. Items are cached first because the
        /// layout helpers need them.
        /// </summary>
        protected override SizeF AutoSizeAfterSizing(SizeF size)
        {
            if (Parent != null && Parent.ParentControl != null)
            {
                using (var graphics = Parent.ParentControl.CreateGraphics())
                {
                    if (_legend.AutoSize == AutoSizeType.X)
                    {
                        CacheLegendItems(graphics, null);
                        var changedSize = GetRequiredSizeFixedHeight(graphics, GetSizeWithoutBorder(graphics, size));
                        changedSize = GetSizeWithBorder(graphics, changedSize);
                        size = new SizeF(changedSize.Width, size.Height);
                    }
                    else if (_legend.AutoSize == AutoSizeType.Y)
                    {
                        CacheLegendItems(graphics, null);
                        var changedSize = GetRequiredSizeFixedWidth(graphics, GetSizeWithoutBorder(graphics, size));
                        changedSize = GetSizeWithBorder(graphics, changedSize);
                        size = new SizeF(size.Width, changedSize.Height);
                    }
                }
            }
            return size;
        }

        /// <summary>
        /// Starts from the current column count, or 1, with ceil(n / columns) rows. If the result
        /// fits the graph width but is too tall, it tries more columns, up to 14, and keeps the
        /// first layout that fits in height. If none fits, it keeps the last one tried. A layout
        /// that is too wide is kept as it is.
        /// </summary>
        private SizeF GetRequiredSizeAutoSize(Graphics graphics, RectangleF graphRectangle)
        {
            var size = SizeF.Empty;
            var columnCount = CurrentColumnCount > 0 ? CurrentColumnCount : 1;
            if (columnCount > 0)
            {
                int rowCount = -1;
                // A row count of -1 asks GetSize to derive the rows from the column count and hand
                // the number back through the ref parameter.
                size = GetSize(graphics, columnCount, ref rowCount);
                SetCounts(rowCount, columnCount);
                if (Parent != null)
                {
                    var sizeInclBorder = GetSizeWithBorder(graphics, size);
                    if (sizeInclBorder.Width < graphRectangle.Width)
                    {
                        if (sizeInclBorder.Height > graphRectangle.Height)
                        {
                            // The height is too big, so use a different layout to see if we can fit it into the size of the graph.
                            var resolved = false;
                            var lastTestSize = size;
                            var lastTestWidthCount = columnCount;
                            var lastTestRowCount = rowCount;
                            // The loop starts one column above the initial count and stops before
                            // 15. When the initial count is already 14 or more, it does not run
                            // and the initial layout is kept.
                            for (var widthCount = columnCount + 1; widthCount < 15; widthCount++) // 15 is already 1ft high legend box.
                            {
                                rowCount = -1;
                                var testSize = GetSize(graphics, widthCount, ref rowCount);
                                var testSizeInclBorder = GetSizeWithBorder(graphics, testSize);
                                // Is this size ok?
                                if (testSizeInclBorder.Height < graphRectangle.Height)
                                {
                                    size = testSize;
                                    SetCounts(rowCount, widthCount);
                                    resolved = true;
                                    break;
                                }
                                lastTestSize = testSize;
                                lastTestWidthCount = widthCount;
                                lastTestRowCount = rowCount;
                            }
                            if (!resolved)
                            {
                                size = lastTestSize;
                                SetCounts(lastTestRowCount, lastTestWidthCount);
                            }
                        }
                    }
                }
                // Auto-sized layouts have whole counts, so the full-display counts simply copy
                // them.
                FullDisplayRowCount = CurrentRowCount;
                FullDisplayColumnCount = CurrentColumnCount;
            }
            return size;
        }

        /// <summary>
        /// The width is passed through unchanged. Only the height is derived from it, title height
        /// included.
        /// </summary>
        private SizeF GetRequiredSizeFixedWidth(Graphics graphics, SizeF sizeWithoutBorder)
        {
            var current = GetHeightFixedWidthAutoLayout(graphics, sizeWithoutBorder.Width);
            var requiredSizeExculdingBorder = new SizeF(sizeWithoutBorder.Width, current);
            return requiredSizeExculdingBorder;
        }

        /// <summary>
        /// An empty size is passed back without being cached, so the next call computes again.
        /// Otherwise the border is added and the result is stored together with the graph rectangle
        /// it was computed for.
        /// </summary>
        private SizeF CacheSizeWithAddedBorder(SizeF requiredSizeExculdingBorder, Graphics graphics, RectangleF graphRectangle)
        {
            if (requiredSizeExculdingBorder.IsEmpty)
            {
                return requiredSizeExculdingBorder;
            }
            _cachedSize = GetSizeWithBorder(graphics, requiredSizeExculdingBorder);
            _cachedRectangle = graphRectangle;
            return _cachedSize;
        }

        private SizeF GetRequiredSizeFixedHeight(Graphics graphics, SizeF sizeWithoutBorder)
        {
            var current = GetWidthFixedHeightAutoLayout(graphics, sizeWithoutBorder.Height);
            var requiredSizeExculdingBorder = new SizeF(current, sizeWithoutBorder.Height);
            return requiredSizeExculdingBorder;
        }

        /// <summary>
        /// Adds the border thickness plus twice the scaled EdgeSpace to each dimension. With
        /// FontRatio 1 and a border of 2 by 2, a content size of 100 by 50 becomes 108 by 58.
        /// </summary>
        private SizeF GetSizeWithBorder(Graphics graphics, SizeF size)
        {
            var edge = EdgeSpace * FontRatio;
            var withBorder = size + GetBorderSize(graphics) + new SizeF(edge * 2, edge * 2);
            return withBorder;
        }

        /// <summary>
        /// Inverse of GetSizeWithBorder. Negative results are clamped to zero, so a frame smaller
        /// than its padding yields an empty content size instead of a negative one.
        /// </summary>
        private SizeF GetSizeWithoutBorder(Graphics graphics, SizeF size)
        {
            var edge = EdgeSpace * FontRatio;
            var withoutBorder = size - GetBorderSize(graphics) - new SizeF(edge * 2, edge * 2);
            if (withoutBorder.Width < 0)
            {
                withoutBorder.Width = 0;
            }
            if (withoutBorder.Height < 0)
            {
                withoutBorder.Height = 0;
            }
            return withoutBorder;
        }

        /// <summary>
        /// Width is the larger of the summed column widths and the title width. Height is rows
        /// times the tallest item plus the title height. The widths come from the overload that
        /// deals item i to column i modulo columnCount. Example: 7 items in 3 columns with a row
        /// count of -1 give ceil(7 / 3) = 3 rows.
        /// </summary>
        private SizeF GetSize(Graphics graphics, int columnCount, ref int rowCount)
        {
            float maxItemHeight;
            var columnSizes = GetColumnWidths(graphics, out maxItemHeight, columnCount);
            var legendItemsHeight = 0F;
            var titleSize = GetTitleSize(graphics);
            var legendItemsWidth = columnSizes.Sum();
            if (_cachedLegendItems != null)
            {
                if (!(rowCount > 0))
                {
                    rowCount = (int)Math.Ceiling((double)_cachedLegendItems.Count / columnCount);
                }
                legendItemsHeight = maxItemHeight * rowCount; // Item heights
            }
            return new SizeF(Math.Max(legendItemsWidth, titleSize.Width), legendItemsHeight + titleSize.Height);
        }

        /// <summary>
        /// The column count may be fractional. Asking for as many columns as there are items makes
        /// columnWidths[i] the width of item i alone. Items are walked in groups of rowCount: whole
        /// columns add their widest item, and the last column adds its widest item times the
        /// fractional part. Example: 6 items, 2 rows, 2.5 columns give widths of columns 0 and 1
        /// plus half of column 2, on top of the starting inset.
        /// </summary>
        private SizeF GetSizePredefined(Graphics graphics, int rowCount, float columnCount)
        {
            var titleSize = GetTitleSize(graphics);
            var edgeX = 2.0F * FontRatio;
            var width = edgeX;
            var rowOn = 0;
            var maxWidth = 0F;
            var fullColumnCount = (int)Math.Ceiling(columnCount);
            var columnOn = 0;
            var maxItemHeight = 0F;
            if (_cachedLegendItems.Count > 0)
            {
                var columnWidths = GetColumnWidths(graphics, out maxItemHeight, _cachedLegendItems.Count);
                for (var itemOn = 0; itemOn < _cachedLegendItems.Count; itemOn++)   // Assume each item is a different size horizontally
                {
                    maxWidth = Math.Max(maxWidth, columnWidths[itemOn]);
                    rowOn++;
                    // With fullColumnCount 3, columns 0 and 1 are added inside the loop. When
                    // column 2 finishes, the loop breaks and that column's maximum is left for the
                    // fractional step below.
                    if (rowOn == rowCount)
                    {
                        columnOn++;
                        if (columnOn < fullColumnCount)
                        {
                            width += maxWidth;
                            maxWidth = 0.0F;
                            rowOn = 0;
                        }
                        else if (columnOn >= fullColumnCount)
                        {
                            break;
                        }
                    }
                }
                // For a whole count such as 3 the last column counts fully. For 2.5 only half of
                // its width is added.
                var extra = fullColumnCount == (int)columnCount ? 1 : columnCount - (int)columnCount;
                width += maxWidth * extra;
            }
            return new SizeF(Math.Max(width, titleSize.Width), (float)(maxItemHeight * rowCount + titleSize.Height));
        }

        /// <summary>
        /// Tries 1, 2, 3 and more columns while the summed widths still fit the given width, with
        /// 0.01 of tolerance, and every fitting try overwrites the result, so the widest fitting
        /// layout wins. Example: width 300 with sums of 120, 240 and 330 chooses 2 columns. When
        /// even one column does not fit, one column of n rows is used anyway. The title height is
        /// added to the result.
        /// </summary>
        private float GetHeightFixedWidthAutoLayout(Graphics graphics, float width)
        {
            var current = 0F;
            if (_cachedLegendItems != null)
            {
                var columnCount = 1;
                var noOverflow = true;
                while (noOverflow && columnCount <= _cachedLegendItems.Count)
                {
                    float maxRowHeight;
                    var columnWidths = GetColumnWidths(graphics, out maxRowHeight, columnCount);
                    var overflowTotal = width - columnWidths.Sum();
                    if (FloatRange.ValueGreaterThan(overflowTotal, -0.01f))
                    {
                        current = maxRowHeight * (float)Math.Ceiling(((float)_cachedLegendItems.Count / columnCount));
                        // Dividing the height back by the row height recovers the row count ceil(n
                        // / columns) computed just above.
                        SetCounts((int)Math.Floor(current / maxRowHeight), columnCount);
                    }
                    else
                    {
                        if (columnCount == 1)
                        {
                            columnWidths = GetColumnWidths(graphics, out maxRowHeight, 1);
                            current = maxRowHeight * (float)Math.Ceiling((float)_cachedLegendItems.Count);
                            SetCounts(_cachedLegendItems.Count, 1);
                        }
                        noOverflow = false;
                    }
                    columnCount++;
                }
                FullDisplayRowCount = CurrentRowCount;
                FullDisplayColumnCount = CurrentColumnCount;
            }
            return current + GetTitleSize(graphics).Height;
        }

        /// <summary>
        /// Rows are the fixed height divided by the tallest item, at least 1. Columns are then
        /// added left to right until the next one would pass the width, and that last column counts
        /// fractionally. Example: width 250, inset 2 and column widths of 100 leave 48 for the
        /// third column, giving 2.48 full-display columns while CurrentColumnCount is 3.
        /// </summary>
        private void SetCountsFixedSize(Graphics graphics, float width, float height)
        {
            if (_cachedLegendItems != null && _cachedLegendItems.Count > 0)
            {
                var edgeX = 2 * FontRatio;
                float maxItemHeight;
                // Asking for as many columns as there are items makes each entry the width of a
                // single item, so the widest item of each group of rowCount items is collected
                // below.
                var columnWidths = GetColumnWidths(graphics, out maxItemHeight, _cachedLegendItems.Count);
                var rowCount = maxItemHeight > 0 ? (int)(height / maxItemHeight) : 1;
                if (rowCount < 1)
                {
                    rowCount = 1;
                }
                var currentX = edgeX;
                var itemOn = 0;
                var columnCount = 1;
                float currentMaxWidth = 0;
                var fullColumnCount = 0F;
                for (var widthOn = 0; widthOn < _cachedLegendItems.Count; widthOn++)
                {
                    currentMaxWidth = Math.Max(currentMaxWidth, columnWidths[widthOn]);
                    itemOn++;
                    if (itemOn == rowCount)
                    {
                        if (currentX + currentMaxWidth > width)
                        {
                            var remaining = width - currentX;
                            var widthExtra = remaining / currentMaxWidth;
                            fullColumnCount += widthExtra;
                            break;
                        }
                        fullColumnCount += 1;
                        currentX += currentMaxWidth;
                        currentMaxWidth = 0;
                        itemOn = 0;
                        columnCount++;
                    }
                }
                SetCounts(rowCount, columnCount);
                // Unlike CurrentRowCount, this keeps the fraction. A height of 110 with items 25
                // tall gives 4.4 here and 4 rows in the counts.
                FullDisplayRowCount = maxItemHeight > 0 ? ((float)height) / maxItemHeight : 1; // No legend items
                FullDisplayColumnCount = fullColumnCount;
            }
        }

        /// <summary>
        /// Removes the title height, fits as many rows as the remaining height allows, and derives
        /// the columns from the item count. Example: height 130, title 20 and items 22 tall give
        /// 110 / 22 = 5 rows, so 12 items need 3 columns. The width is the larger of the column sum
        /// and the title width. With no item list, the title width and a 1-by-1 layout are used.
        /// </summary>
        private float GetWidthFixedHeightAutoLayout(Graphics graphics, float height)
        {
            float current;
            var rowCount = 1;
            var sizeOfItem = GetMaxItemSize(graphics);
            var titleSize = GetTitleSize(graphics);
            height -= titleSize.Height;
            if (!FloatRange.IsValueZero(sizeOfItem.Height))
            {
                rowCount = GetRowCount(height, sizeOfItem.Height);
            }
            if (_cachedLegendItems != null && rowCount > 0)
            {
                var columnCount = (int)Math.Ceiling(((double)_cachedLegendItems.Count / rowCount));
                float maxRowHeight;
                var columnWidths = GetColumnWidths(graphics, out maxRowHeight, columnCount);
                current = Math.Max(columnWidths.Sum(), titleSize.Width);
                SetCounts(rowCount, columnCount);
            }
            else
            {
                current = titleSize.Width;
                SetCounts(1, 1);
            }
            FullDisplayRowCount = CurrentRowCount;
            FullDisplayColumnCount = CurrentColumnCount;
            return current;
        }

        /// <summary>
        /// Gets the maximum width of any legend item in pixels and the maximum height of any legend item in pixels.
        /// </summary>
        /// <param name="graphics">The graphics object to use.</param>
        /// <returns>A size holding the maximum width and the maximum height of any legend item.</returns>
        private SizeF GetMaxItemSize(Graphics graphics)
        {
            lock (_key)
            {
                var maxWidth = 0.0F;
                var maxHeight = 0.0F;
                // The items are cached first so the maximum covers the current items. With no
                // items, both maxima stay zero.
                CacheLegendItems(graphics, null);
                if (_cachedLegendItems != null)
                {
                    for (var itemOn = 0; itemOn < _cachedLegendItems.Count; itemOn++)
                    {
                        float itemWidth;
                        var size = GetLegendItemSize(graphics, itemOn, out itemWidth);
                        maxWidth = Math.Max(maxWidth, size.Width);
                        maxHeight = Math.Max(maxHeight, size.Height);
                    }
                }
                return new SizeF(maxWidth, maxHeight);
            }
        }

        /// <summary>
        /// Restores the row and column counts saved in a legend position before the base class
        /// restores the rectangle, so a reinstated legend keeps its layout.
        /// </summary>
        public override void ReinstatePosition(GraphObjectPosition position)
        {
            var legendPosition = position as LegendPosition;
            if (legendPosition != null)
            {
                CurrentColumnCount = legendPosition.ColumnCount;
                CurrentRowCount = legendPosition.RowCount;
                CurrentCountsSet = legendPosition.CountsSet;
            }
            base.ReinstatePosition(position);
        }

        #region Text Highlighting When Printing

        /// <summary>
        /// Only fields are copied here; nothing is recalculated. AfterPrint writes every value
        /// back, including the definition's AutoSize, and clears CurrentCountsSetWhilePrinting so
        /// screen sizing no longer treats the counts as print counts.
        /// </summary>
        internal override void BeforePrint(RectangleUnits rectangleUnits)
        {
            CachedSizeBeforePrint = _cachedSize;
            AutoSizeBeforePrint = _legend.AutoSize;
            ColumnCountBeforePrint = CurrentColumnCount;
            RowCountBeforePrint = CurrentRowCount;
            CountsSetBeforePrint = CurrentCountsSet;
            FullDisplayColumnCountBeforePrint = FullDisplayColumnCount;
            FullDisplayRowCountBeforePrint = FullDisplayRowCount;
            GraphRectangleBeforePrint = _cachedRectangle;
        }

        internal override void AfterPrint()
        {
            _cachedSize = CachedSizeBeforePrint;
            _legend.AutoSize = AutoSizeBeforePrint;
            CurrentColumnCount = ColumnCountBeforePrint;
            CurrentRowCount = RowCountBeforePrint;
            CurrentCountsSet = CountsSetBeforePrint;
            CurrentCountsSetWhilePrinting = false;
            FullDisplayColumnCount = FullDisplayColumnCountBeforePrint;
            FullDisplayRowCount = FullDisplayRowCountBeforePrint;
            _cachedRectangle = GraphRectangleBeforePrint;
        }

        #endregion

        #region Events - Redraws from these should be run by the graph draw thread

        /// <summary>
        /// Keeps the bitmap and selection lists aligned with the new title offset. A null title
        /// slot is inserted so the next CacheTextFromUiThread renders it, or slot 0 is dropped.
        /// Both lists are changed together.
        /// </summary>
        public void OnShowLegendTitleChanged()
        {
            if (_bitmaps != null)
            {
                if (HasTitleToDisplay)
                {
                    _bitmaps.Insert(0, null);
                    _cachedIsSelected.Insert(0, false);
                }
                else
                {
                    _bitmaps.RemoveAt(0);
                    _cachedIsSelected.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Re-renders only the images whose selection state changed, because selected items are
        /// rendered with highlight colors. With a title, a newly selected item 1 has its image
        /// replaced at slot 2.
        /// </summary>
        public void OnSelectionChanged()
        {
            if (_bitmaps != null && _cachedIsSelected != null && _cachedLegendItems != null)
            {
                using (var graphics = Parent.ParentControl.CreateGraphics())
                {
                    if (HasTitleToDisplay && Title.IsSelected != _cachedIsSelected[0])
                    {
                        ReplaceTitleBitmap(graphics);
                    }
                    for (int i = 0; i < _cachedLegendItems.Count; i++)
                    {
                        if (i + LegendItemOffset < _cachedIsSelected.Count) // Should never happen, but sometimes does.
                        {
                            if (_cachedIsSelected[i + LegendItemOffset] != _cachedLegendItems[i].IsSelected)
                            {
                                ReplaceLegendItemBitmap(i, graphics);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The title image is always rendered with default drawing options, whatever options the
        /// last full render used.
        /// </summary>
        private void ReplaceTitleBitmap(Graphics graphics)
        {
            var titleSize = GetTitleSize(graphics);
            var bitmap = CreateBitmap(graphics, new GraphObjectsEnabled(), Parent.GraphRichTextHandler.WorkingControl, Title, titleSize);
            ReplaceBitmap(0, bitmap, Title.IsSelected);
        }

        private void ReplaceLegendItemBitmap(int itemIndex, Graphics graphics)
        {
            var bitmap = CreateBitmap(graphics, new GraphObjectsEnabled(), Parent.GraphRichTextHandler.WorkingControl, _cachedLegendItems[itemIndex], _cachedItemTextSizes[itemIndex + LegendItemOffset]);
            ReplaceBitmap(itemIndex + LegendItemOffset, bitmap, _cachedLegendItems[itemIndex].IsSelected);
        }

        /// <summary>
        /// The new image is stored before the old one is disposed. An index past the end is
        /// ignored. A null image is allowed and marks the slot for regeneration by the next
        /// CacheTextFromUiThread.
        /// </summary>
        private void ReplaceBitmap(int index, Bitmap bitmap, bool isSelected)
        {
            if (_bitmaps != null && index < _bitmaps.Count)
            {
                var oldBitmap = _bitmaps[index];
                _bitmaps[index] = bitmap;
                _cachedIsSelected[index] = isSelected;
                if (oldBitmap != null)
                {
                    oldBitmap.Dispose();
                }
            }
        }

        /// <summary>
        /// Added or removed results change the item list, so every cache is dropped before the
        /// definition is told.
        /// </summary>
        public override void OnResultsAddedOrRemoved()
        {
            CheckParameter.ForNull(_legend, "_legend");
            ClearCache();
            _legend.OnResultsAddedOrRemoved();
        }

        public override void OnDisplayedVariablesChanged(AxisVariablesEventArgs e)
        {
            ClearCache();
        }

        public override void OnDisplaySettingsChanged()
        {
            ClearCache();
        }
        public void OnContentsChanged()
        {
            ClearCache();
        }

        #endregion

        /// <summary>
        /// Drops every cache and every image. An item under edit has its index and edit state saved
        /// first, so CacheLegendItems can attach the edit to the rebuilt item. The method does
        /// nothing while PreventClearCache is set.
        /// </summary>
        public override void ClearCache()
        {
            if (!PreventClearCache)
            {
                lock (_key)
                {
                    _cachedSize = SizeF.Empty;
                    _cachedRectangle = RectangleF.Empty;
                    if (_cachedLegendItems != null)
                    {
                        if (ItemBeingEdited != null)
                        {
                            // Only a LegendItem can be reattached. When the title is being edited,
                            // nothing is saved and ItemBeingEdited keeps pointing at the title.
                            var item = ItemBeingEdited as LegendItem;
                            if (item != null)
                            {
                                ItemBeingEditedIndex = FindLegendItemIndex(item);
                                ItemEditInformation = item.EditInformation;
                                ItemBeingEdited = null;
                            }
                        }
                        else
                        {
                            ItemBeingEditedIndex = -1;
                        }
                        _cachedLegendItems.Dispose();
                        // A clear caused by typing leaves the editing flag on. Any other clear
                        // made while items exist switches inline editing off.
                        if (!InlineEditTextChanged)
                        {
                            IsInlineEditing = false;
                        }
                    }
                    _cachedLegendItems = null;
                    _cachedItemText = null;
                    _cachedItemLocations = null;
                    _cachedItemTextSizes = null;
                    _cachedIsSelected = null;
                    DeleteBitmaps();
                }
            }
        }

        /// <summary>
        /// Applies one text color to every item's override, parsed runs and RTF text, and to the
        /// title. Text sizes and images are then dropped so the next CacheTextFromUiThread measures
        /// and renders again. It does nothing until both item text and parsed text are cached.
        /// </summary>
        public void ReplaceTextColor(Color textColor)
        {
            if (_cachedLegendItems != null && _cachedLegendItems.Count > 0 && _cachedItemText != null && _cachedItemText.Count > 0)
            {
                IsInlineEditing = false;
                var curvesDisplaySettings = Parent.CurvesSettings as CurvesDisplaySettings;
                if (curvesDisplaySettings != null)
                {
                    for (var i = 0; i < _cachedLegendItems.Count; i++)
                    {
                        var item = _cachedLegendItems[i];
                        if (item != null)
                        {
                            // Null entries are skipped, and i is also used to index
                            // _cachedItemText.
                            ReplaceTextColor(textColor, item, curvesDisplaySettings, i);
                        }
                    }
                }
                ReplaceTextColorInTitle(textColor);
                _cachedItemTextSizes = null;
                DeleteBitmaps();
            }
        }

        /// <summary>
        /// Sets each item's override to the automatic text color, then asks GetColors for the
        /// resulting color. That gives the curve color when the definition matches text to curve
        /// color, and the legend text color otherwise. The color is then written into the override,
        /// the parsed runs and the RTF text. Inline editing is switched off even when nothing is
        /// cached.
        /// </summary>
        public void MatchTextToCurveColor()
        {
            IsInlineEditing = false;
            if (_cachedLegendItems != null && _cachedLegendItems.Count > 0 && _cachedItemText != null && _cachedItemText.Count > 0)
            {
                var curvesDisplaySettings = Parent.CurvesSettings as CurvesDisplaySettings;
                if (curvesDisplaySettings != null)
                {
                    for (var i = 0; i < _cachedLegendItems.Count; i++)
                    {
                        var item = _cachedLegendItems[i];
                        if (item != null)
                        {
                            var curveOverride = item.FindCurveOverride(curvesDisplaySettings.CurveOverrides);
                            if (curveOverride != null)
                            {
                                // The override's IgnoreSettingsChanged flag is set around these
                                // edits and put back to its earlier value in finally. A caller
                                // that already had it set keeps it set, and an exception still
                                // restores it.
                                var ignoreChanged = curveOverride.IgnoreSettingsChanged;
                                try
                                {
                                    curveOverride.IgnoreSettingsChanged = true;
                                    curveOverride.UseOverriddenColorTable = false;
                                    curveOverride.TextColorUseAutomatic = true;
                                }
                                finally
                                {
                                    curveOverride.IgnoreSettingsChanged = ignoreChanged;
                                }
                            }
                            // Runs after the override was reset, so the color comes from the
                            // automatic rules and no longer from the old override color.
                            GetColors(new GraphObjectsEnabled(), item, out var textColor, out var forceTextColor);
                            ReplaceTextColor(textColor, item, curvesDisplaySettings, i);
                        }
                    }
                }
                _cachedItemTextSizes = null;
                DeleteBitmaps();
            }
        }

        /// <summary>
        /// Updates three places: the curve override text, the cached parsed runs, and the item's
        /// own text. The item text is rewritten only when it is an RTF package, and each place is
        /// skipped when it is absent.
        /// </summary>
        private void ReplaceTextColor(Color textColor, LegendItem item, CurvesDisplaySettings curvesDisplaySettings, int i)
        {
            var workingControl = Parent.GraphRichTextHandler.WorkingControl;
            var curveOverride = item.FindCurveOverride(curvesDisplaySettings.CurveOverrides);
            if (curveOverride != null)
            {
                var ignoreChanged = curveOverride.IgnoreSettingsChanged;
                try
                {
                    curveOverride.IgnoreSettingsChanged = true;
                    curveOverride.UseOverriddenColorTable = false;
                    curveOverride.TextColorUseAutomatic = true;
                    curveOverride.ReplaceTextColor(textColor, workingControl);
                }
                finally
                {
                    curveOverride.IgnoreSettingsChanged = ignoreChanged;
                }
            }
            // The parsed runs are changed in place, so the next direct render uses the new color
            // without parsing again.
            if (_cachedItemText != null && i < _cachedItemText.Count)
            {
                var richTextItem = _cachedItemText[i];
                ReplaceTextColorInRichText(textColor, richTextItem);
            }
            if (RichTextHandler.IsRichTextPackage(item.Text))
            {
                item.ReplaceText(RichTextBoxHelper.ReplaceTextColor(item.Text, textColor, workingControl));
            }
        }

        private void ReplaceTextColorInTitle(Color textColor)
        {
            var workingControl = Parent.GraphRichTextHandler.WorkingControl;
            Title.ReplaceText(RichTextBoxHelper.ReplaceTextColor(Title.Text, textColor, workingControl));
        }

        /// <summary>
        /// Only text records get the color. Other record types in the collection are left
        /// unchanged.
        /// </summary>
        private static void ReplaceTextColorInRichText(Color textColor, RichTextRecordCollection richTextItem)
        {
            foreach (var record in richTextItem)
            {
                var textRecord = record as RichTextRecordText;
                if (textRecord != null)
                {
                    textRecord.Color = textColor;
                }
            }
        }

        /// <summary>
        /// Rewrites each item's override RTF and its RTF text from the old font to the new font,
        /// parses the item text again with the new font, then does the same for the title. Images
        /// are deleted so they are rendered again. Text sizes are not re-measured here.
        /// </summary>
        internal void ReplaceFontName(FontSettings oldFontSettings, Font newFont)
        {
            var newFontTable = VariablesFontHelper.GetVariableFontTable(newFont);
            var curvesDisplaySettings = Parent.CurvesSettings as CurvesDisplaySettings;
            if (curvesDisplaySettings != null && _cachedLegendItems != null)
            {
                using (var graphics = Parent.ParentControl.CreateGraphics())
                {
                    for (var i = 0; i < _cachedLegendItems.Count; i++)
                    {
                        var item = _cachedLegendItems[i];
                        if (item != null)
                        {
                            var curveOverride = item.FindCurveOverride(curvesDisplaySettings.CurveOverrides);
                            if (curveOverride != null)
                            {
                                var ignoreChanged = curveOverride.IgnoreSettingsChanged;
                                try
                                {
                                    curveOverride.IgnoreSettingsChanged = true;
                                    var overriddenLegendText = curveOverride.OverriddenLegendText;
                                    curveOverride.SetOverriddenLegendTextNoUndo(
                                        RichTextBoxHelper.ReplaceFontInRichText(oldFontSettings, new FontSettings(newFont), newFontTable, overriddenLegendText,
                                       Parent.GraphRichTextHandler.WorkingControl, null, true), false);
                                }
                                finally
                                {
                                    curveOverride.IgnoreSettingsChanged = ignoreChanged;
                                }
                            }

                            var isBold1 = false;
                            // Passing false as the first-item flag makes CacheItemText compare
                            // this item's font with newFont. The name flag is set to true
                            // afterwards regardless of that comparison.
                            _cachedItemText[i] = CacheItemText(graphics, new GraphObjectsEnabled(), newFont, item, ref isBold1);
                            if (RichTextHandler.IsRichTextPackage(item.Text))
                            {
                                var text = RichTextBoxHelper.ReplaceFontInRichText(oldFontSettings, new FontSettings(newFont), newFontTable, item.Text,
                                                                                   Parent.GraphRichTextHandler.WorkingControl, null, true);
                                item.ReplaceText(text);
                            }
                        }
                    }
                }
            }
            ReplaceFontInTitle(oldFontSettings, newFont, newFontTable);
            DeleteBitmaps();
            AllFontNamesSame = true;
        }

        /// <summary>
        /// The new size is truncated to whole points, so 10.5 becomes 10. Package text and plain
        /// pseudo rich text go through separate replacement routines, and the parsed runs are
        /// rebuilt with the new font.
        /// </summary>
        internal void ReplaceFontSize(FontSettings oldFontSettings, Font newFont)
        {
            var curvesDisplaySettings = Parent.CurvesSettings as CurvesDisplaySettings;
            if (curvesDisplaySettings != null && _cachedLegendItems != null)
            {
                using (var graphics = Parent.ParentControl.CreateGraphics())
                {
                    for (var i = 0; i < _cachedLegendItems.Count; i++)
                    {
                        var item = _cachedLegendItems[i];
                        if (item != null)
                        {
                            var curveOverride = item.FindCurveOverride(curvesDisplaySettings.CurveOverrides);
                            if (curveOverride != null)
                            {
                                var ignoreChanged = curveOverride.IgnoreSettingsChanged;
                                try
                                {
                                    curveOverride.IgnoreSettingsChanged = true;
                                    curveOverride.ReplaceFontSize(oldFontSettings, newFont);
                                }
                                finally
                                {
                                    curveOverride.IgnoreSettingsChanged = ignoreChanged;
                                }
                            }
                            if (RichTextHandler.IsRichTextPackage(item.Text))
                            {
                                var text = RichTextHandler.ReplaceFontSize((int)newFont.Size, item.Text);
                                item.ReplaceText(text);
                            }
                            else
                            {
                                item.ReplaceText(RichTextHandler.ReplaceFontSizeInPseudoRichText((int)newFont.Size, item.Text));
                            }

                            var isBold = false;
                            _cachedItemText[i] = CacheItemText(graphics, new GraphObjectsEnabled(), newFont, item, ref isBold);
                        }
                    }
                }
            }
            ReplaceFontSizeInTitle(newFont);
            AllFontSizesSame = true;
        }

        /// <summary>
        /// Same split as for items: an RTF package title gets the package size replacement, and any
        /// other title gets the pseudo rich text replacement.
        /// </summary>
        private void ReplaceFontSizeInTitle(Font newFont)
        {
            if (RichTextHandler.IsRichTextPackage(Title.Text))
            {
                var text = RichTextHandler.ReplaceFontSize((int)newFont.Size, Title.Text);
                Title.ReplaceText(text);
            }
            else
            {
                Title.ReplaceText(RichTextHandler.ReplaceFontSizeInPseudoRichText((int)newFont.Size, Title.Text));
            }
        }

        /// <summary>
        /// Uses the same pattern as the size change: the override, then the item text (symbol fonts
        /// are listed for the package replacement), then fresh parsed runs, then the title. Images
        /// are deleted afterwards so they are rendered again.
        /// </summary>
        internal void ReplaceFontStyle(FontSettings oldFontSettings, Font newFont, FontStyle fontStyle)
        {
            var curvesDisplaySettings = Parent.CurvesSettings as CurvesDisplaySettings;
            if (curvesDisplaySettings != null && _cachedLegendItems != null)
            {
                using (var graphics = Parent.ParentControl.CreateGraphics())
                {
                    for (var i = 0; i < _cachedLegendItems.Count; i++)
                    {
                        var item = _cachedLegendItems[i];
                        if (item != null)
                        {
                            var curveOverride = item.FindCurveOverride(curvesDisplaySettings.CurveOverrides);
                            if (curveOverride != null)
                            {
                                var ignoreChanged = curveOverride.IgnoreSettingsChanged;
                                try
                                {
                                    curveOverride.IgnoreSettingsChanged = true;
                                    curveOverride.ReplaceFontStyle(newFont, Parent.GraphRichTextHandler.WorkingControl);
                                }
                                finally
                                {
                                    curveOverride.IgnoreSettingsChanged = ignoreChanged;
                                }
                            }
                            if (RichTextHandler.IsRichTextPackage(item.Text))
                            {
                                var text = RichTextBoxHelper.ReplaceFontStyleInRichText(new FontSettings(newFont),
                                                                                        item.Text, Parent.GraphRichTextHandler.WorkingControl,
                                                                                        new List<string>(VariablesFontHelper.SymbolFontNames));
                                item.ReplaceText(text);
                            }
                            else
                            {
                                item.ReplaceText(RichTextHandler.ReplaceFontStyleInPseudoRichText(oldFontSettings, new FontSettings(newFont), item.Text));
                            }

                            var isBold2 = false;
                            _cachedItemText[i] = CacheItemText(graphics, new GraphObjectsEnabled(), newFont, item, ref isBold2);
                        }
                    }
                }
            }
            ReplaceFontStyleInTitle(oldFontSettings, newFont);
            DeleteBitmaps();
            AllFontNamesSame = true;
        }

        /// <summary>
        /// A title that is not an RTF package is left unchanged by a font name change.
        /// </summary>
        private void ReplaceFontInTitle(FontSettings oldFontSettings, Font newFont, string newFontTable)
        {
            if (RichTextHandler.IsRichTextPackage(Title.Text))
            {
                var text = RichTextBoxHelper.ReplaceFontInRichText(oldFontSettings, new FontSettings(newFont), newFontTable, Title.Text,
                                       Parent.GraphRichTextHandler.WorkingControl, new List<string>(VariablesFontHelper.SymbolFontNames), true);
                Title.ReplaceText(text);
            }
        }

        private void ReplaceFontStyleInTitle(FontSettings oldFontSettings, Font newFont)
        {
            if (RichTextHandler.IsRichTextPackage(Title.Text))
            {
                var text = RichTextBoxHelper.ReplaceFontStyleInRichText(new FontSettings(newFont),
                                                                        Title.Text, Parent.GraphRichTextHandler.WorkingControl, new List<string>(VariablesFontHelper.SymbolFontNames));
                Title.ReplaceText(text);
            }
            else
            {
                Title.ReplaceText(RichTextHandler.ReplaceFontStyleInPseudoRichText(oldFontSettings, new FontSettings(newFont), Title.Text));
            }
        }

        /// <summary>
        /// The base hit test runs first. Only a hit that is not a resize handle, and lies inside
        /// the content rectangle, is refined to an item or the title.
        /// </summary>
        public override HitTestResult TestMouseOver(Point point, MainGraph mainGraph, SizingAction lastSizingAction)
        {
            CheckParameter.ForNull(mainGraph, "mainGraph");
            var result = base.TestMouseOver(point, mainGraph, lastSizingAction);
            if (result.DisplayObject != null)
            {
                if (result.SizingAction == SizingAction.None)
                {
                    using (var graphics = Parent.ParentControl.CreateGraphics())
                    {
                        var contentRectangle = GetContentRectangle(graphics);
                        if (contentRectangle.Contains(point.X, point.Y))
                        {
                            result = TestMouseOverItem(point, graphics, contentRectangle);
                        }
                    }
                }
            }
            return result;
        }

        #region Events - Redraws from these should be front thread

        /// <summary>
        /// An open edit box is closed before another item is selected, so an edit never continues
        /// on an item that has lost selection. The method returns true in every case.
        /// </summary>
        public override bool OnMouseDown(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, HitTestResult hitTestResult)
        {
            CheckParameter.ForNull(e, "e");
            CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");
            var selection = hitTestResult.SubSelection as ILegendItemHandler;
            if (selection != null)
            {
                if (_inlineEditControl != null)
                {
                    mainGraphDisplay.FinishInlineEditing(false);
                }
                selection.Select();
            }
            return true;
        }

        /// <summary>
        /// A second press on an item that is already selected starts inline editing, provided the
        /// graph allows it. The method returns true whenever the sub-selection is a legend item
        /// handler, even if editing did not start.
        /// </summary>
        public override bool OnMouseDownAfterSelect(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, HitTestResult hitTestResult)
        {
            CheckParameter.ForNull(e, "e");
            CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");
            if (Parent.ParentControl.WhatCanBeSelected.Enabled(DrawingPart.AllowInlineEdit))
            {
                if (hitTestResult.SubSelection is ILegendItemHandler selection)
                {
                    var item = TestMouseOver(e.Location, mainGraphDisplay.MainGraph, out var itemRect);
                    if (item != null && selection.IsMatchingItem(item.ItemHandler))
                    {
                        if (!IsInlineEditing)
                        {
                            StartInlineEdit(e.Location, item, itemRect);
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A double click starts editing only when no edit box is open. actionRequired is always
        /// null.
        /// </summary>
        public override void OnMouseDoubleClick(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, out object actionRequired)
        {
            CheckParameter.ForNull(e, "e");
            CheckParameter.ForNull(mainGraphDisplay, "mainGraphDisplay");
            if (!mainGraphDisplay.AlreadyDisposed)
            {
                if (_inlineEditControl == null)
                {
                    var item = TestMouseOver(e.Location, mainGraphDisplay.MainGraph, out var itemRect);
                    if (item != null)
                    {
                        StartInlineEdit(e.Location, item, itemRect);
                    }
                }
            }
            actionRequired = null;
        }

        /// <summary>
        /// Does nothing when no edit box is open.
        /// </summary>
        public void InlineEditSelect(int selectionStart, int selectionLength)
        {
            if (_inlineEditControl != null)
            {
                _inlineEditControl.Select(selectionStart, selectionLength);
            }
        }

        public override bool OnMouseMove(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            return false;
        }

        public override void OnMouseUp(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            OnMouseUpWhenDocking(mainGraphDisplay);
        }

        /// <summary>
        /// When editing has been switched off and a box exists: hide and remove it, commit or
        /// cancel through CompleteTyping, finish the item edit, null its image so it is rendered
        /// again, detach the six handlers StartInlineEdit attached, and release the box.
        /// PreventClearCache is held throughout so the notifications raised here do not clear the
        /// caches midway. Any other call just redraws with fresh images.
        /// </summary>
        public void OnInlineEditingStateChanged()
        {
            CheckParameter.ForNull(_legend, "_legend");
            CheckParameter.ForNull(Parent, "Parent");
            CheckParameter.ForNull(Parent.ParentControl, "Parent.ParentControl");
            if (!IsInlineEditing && _inlineEditControl != null && Parent != null && Parent.ParentControl != null)
            {
                var alreadyPrevent = PreventClearCache;
                try
                {
                    PreventClearCache = true;
                    _inlineEditControl.Visible = false;
                    Parent.ParentControl.Controls.Remove(_inlineEditControl);
                    // FinishInlineEdit runs only when CompleteTyping reports that changes were
                    // kept. Cancelled edits have already been restored there.
                    if (CompleteTyping())   // Updates the results 
                    {
                        if (ItemBeingEdited != null)
                        {
                            // leaves the item untouched if there were no changes made during the editing.
                            ItemBeingEdited.FinishInlineEdit(ItemBeingEditedIndex, _legend);
                        }
                    }
                    var editedLegendItem = ItemBeingEdited as LegendItem;
                    if (editedLegendItem != null)
                    {
                        var index = FindLegendItemIndex(editedLegendItem);
                        ReplaceBitmap(index + LegendItemOffset, null, false);
                    }
                    // These detachments must match the handlers attached in StartInlineEdit,
                    // otherwise the shared box would keep calling into this display after the
                    // edit.
                    _inlineEditControl.TextChanged -= InlineEditControlTextChanged;
                    _inlineEditControl.KeyDown -= InlineEditControlKeyDown;
                    _inlineEditControl.ContentsResized -= InlineEditControlContentsResized;
                    _inlineEditControl.MouseClick -= InlineEditControlMouseClick;
                    Parent.ParentControl.ContextMenuStripChanged -= GraphContextMenuStripChanged;
                    _inlineEditControl.SelectionChanged -= InlineEditControlSelectionChanged;
                    _inlineEditControl.ContextMenuStrip = null;
                    Parent.GraphRichTextHandler.ClearInlineEditControl(_inlineEditControl);
                    _inlineEditControl = null;
                    Parent.InlineEditObject = null;
                    ItemBeingEdited = null;
                    ItemBeingEditedIndex = - 1;
                }
                finally
                {
                    PreventClearCache = alreadyPrevent;
                }
            }
            else
            {
                Redraw(ForceUpdate.Yes, RequireRegenerateBitmap.Yes);
            }
        }

        #endregion


        public override void OnContextMenuChanged()
        {
            CheckParameter.ForNull(Parent, "Parent");
            CheckParameter.ForNull(Parent.ParentControl, "Parent.ParentControl");
        }

        /// <summary>
        /// Returns true for the two color picker commands handled here, and false for any other
        /// command so the caller can handle it.
        /// </summary>
        public bool ColorPicked(MenuItemWrapper mi, Color color, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi, "mi");
            CheckParameter.ForNull(Parent, "Parent");

            var executeWhenNotDisposed = true;

            switch (mi.MenuCmd)
            {
                case "TextColorPicker":
                    TextColorPicked(mi, color, selection);
                    break;

                case "BackgroundColorPicker":
                    Parent.GraphRichTextHandler.ColorPicked(mi, color, selection);
                    break;

                default:
                    executeWhenNotDisposed = false;
                    break;
            }

            return executeWhenNotDisposed;
        }

        /// <summary>
        /// Every item other than the one being edited has its current effective color frozen into
        /// its override, and an override is created for items without one. Only the edited item
        /// takes the picked color. The definition's match-to-curve-color option is then cleared so
        /// these explicit colors are kept.
        /// </summary>
        private void TextColorPicked(MenuItemWrapper mi, Color color, IGraphSelectionCollection selection)
        {
            for (int i = 0; i < _cachedLegendItems.Count; i++)
            {
                var item = _cachedLegendItems[i];
                if (item != null)
                {
                    var newcolor = color;
                    if (item != ItemBeingEdited)
                    {
                        GetColors(null, item, out var overriddenColor, out var forceTextColor);
                        if (!item.HasOverride)
                        {
                            item.StartInlineEdit(overriddenColor, item.Text, _legend);
                        }
                        newcolor = overriddenColor;
                    }
                    item.UseOverriddenColorTable = true;
                    item.OverriddenTextColor = newcolor;
                }
            }
            _legend.ClearMatchTextToCurveColor();
            Parent.GraphRichTextHandler.ColorPicked(mi, color, selection);
        }

        /// <summary>
        /// A sub-selection that points at a defined curve resolves to that curve's display, which
        /// is linked back to this legend. Anything else goes to the base class.
        /// </summary>
        public override IGraphObject GetSelectionObject(ISubSelection subSelection)
        {
            if (subSelection is ICurveLegendItemHandler curveSubSelection)
            {
                if (curveSubSelection.Curve.IsDefined)
                {
                    CheckParameter.ForNull(Parent, "Parent");
                    var curveDisplay = Parent.FindCurveDisplay(curveSubSelection.Curve);
                    if (curveDisplay != null)
                    {
                        curveDisplay.LegendDisplay = this;
                        return curveDisplay;
                    }
                }
            }
            return base.GetSelectionObject(subSelection);
        }

        /// <summary>
        /// Returns this legend's own selection object whenever the sub-selection resolves to
        /// anything at all.
        /// </summary>
        public override IGraphObject GetSecondarySelectionObject(ISubSelection subSelection)
        {
            if (GetSelectionObject(subSelection) != null)
            {
                return SelectionObject;
            }

            return null;
        }

        /// <summary>
        /// With no cached items the answer is true. Otherwise it reports the flag left by the last
        /// text parse or font change.
        /// </summary>
        public bool GetAllFontsSameSize()
        {
            var sizeSame = true;
            if (_cachedLegendItems != null)
            {
                sizeSame = AllFontSizesSame;
            }
            return sizeSame;
        }

        public bool GetAllFontsSameName()
        {
            var fontSame = true;
            if (_cachedLegendItems != null)
            {
                fontSame = AllFontNamesSame;
            }
            return fontSame;
        }

        /// <summary>
        /// Only bold, italic and underline are checked. Any other value, including a combination of
        /// styles, returns true.
        /// </summary>
        public bool GetAllFontsSameStyle(FontStyle fontStyle)
        {
            var styleSame = true;
            if (_cachedLegendItems != null)
            {
                if (fontStyle == FontStyle.Bold)
                {
                    styleSame = AllFontBoldSame;
                }
                if (fontStyle == FontStyle.Italic)
                {
                    styleSame = AllFontItalicSame;
                }
                if (fontStyle == FontStyle.Underline)
                {
                    styleSame = AllFontUnderlineSame;
                }
            }
            return styleSame;
        }

        /// <summary>
        /// Formatting commands are applied to the edit box through the shared handler, and the
        /// box's RTF is then copied into the item without an undo entry. The method returns false
        /// when no edit is open or the command is not a formatting command.
        /// </summary>
        public bool HandleInlineEditingCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi, "mi");
            var executeWhenNotDisposed = false;

            if (_inlineEditControl != null && ItemBeingEdited != null)
            {
                switch (mi.MenuCmd)
                {
                case "FontBold":
                case "FontItalic":
                case "FontUnderline":
                case "Superscript":
                case "Subscript":
                    Parent.GraphRichTextHandler.HandleCommand(mi, false);
                    if (ItemBeingEdited != null)
                    {
                        ItemBeingEdited.SetOverriddenLegendTextNoUndo(InlineEditText, false);
                    }
                    executeWhenNotDisposed = true;
                    break;
                }
            }
            return executeWhenNotDisposed;
        }

        /// <summary>
        /// With an open command and an edited item: changed text completes the command, which makes
        /// it an undo step; unchanged text cancels the item edit and restores its contents. The
        /// legend contents notification then runs with the parent's IgnoreSettingsChanged set only
        /// in the cancel case. Returns false only after a cancel.
        /// </summary>
        public bool CompleteTyping()
        {
            CheckParameter.ForNull(Parent, "Parent");

            var restoreContents = false;
            if (EditingCommand != null && ItemBeingEdited != null)
            {
                if (ItemBeingEdited.HasTextChanged)
                {
                    var curvesDisplaySettings = Parent.CurvesSettings as CurvesDisplaySettings;
                    if (curvesDisplaySettings != null)
                    {
                        curvesDisplaySettings.CurveOverrides.CompleteChangeCurveOverride(EditingCommand);
                    }
                }
                else
                {
                    ItemBeingEdited.CancelInlineEdit(_legend);
                    restoreContents = true;
                }
                EditingCommand = null;
            }
            var ignored = Parent.IgnoreSettingsChanged;
            try
            {
                Parent.IgnoreSettingsChanged = restoreContents;
                Parent.OnLegendContentsChanged(true);
            }
            finally
            {
                Parent.IgnoreSettingsChanged = ignored;
            }
            return !restoreContents;
        }

        /// <summary>
        /// Returns the first selected item in list order, or null. The foreach casts each entry to
        /// LegendItem.
        /// </summary>
        internal LegendItem GetSelectedItem()
        {
            lock (_key)
            {
                LegendItem currentSelectedItem = null;
                if (_cachedLegendItems != null)
                {
                    foreach (LegendItem legendItem in _cachedLegendItems)
                    {
                        if (legendItem.IsSelected)
                        {
                            currentSelectedItem = legendItem;
                            break;
                        }
                    }
                }
                return currentSelectedItem;
            }
        }

        #region Moves And Resizes

        #region Moving

        /// <summary>
        /// The first move after the definition is created or reset requests fresh images. Later
        /// moves reuse the images already rendered.
        /// </summary>
        protected override bool MoveObject(RectangleF newRect, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
        {
            if (sizingAction == SizingAction.None) // Moving
            {
                return MoveObjectAllowDocking(newRect, mainGraphDisplay, _legend.FirstMove ? 
                    RequireRegenerateBitmap.Yes : RequireRegenerateBitmap.No);
            }
            return SizeObjectAllowDocking(newRect, mainGraphDisplay, _legend.FirstMove ? 
                RequireRegenerateBitmap.Yes : RequireRegenerateBitmap.No, sizingAction);
        }

        /// <summary>
        /// A change of docked state invalidates the cached size, so the next GetRequiredSize
        /// applies the docked or undocked rules. FirstMove is cleared after any reposition.
        /// </summary>
        protected override void AfterRepositionWhenDocking(bool dockedStateChanged)
        {
            if (dockedStateChanged)
            {
                _cachedSize = SizeF.Empty;
                _cachedRectangle = RectangleF.Empty;
            }
            _legend.FirstMove = false;
        }

        #endregion

        #region Sizing

        /// <summary>
        /// Docking is switched off for the duration of a resize drag step and restored in finally,
        /// so a resize cannot snap the legend into a dock.
        /// </summary>
        protected override bool SizeObject(MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
        {
            var canDock = _legend.CanDock;
            try
            {
                _legend.CanDock = false;
                return base.SizeObject(e, moveBy, mainGraphDisplay, sizingAction);
            }
            finally
            {
                _legend.CanDock = canDock;
            }
        }

        #endregion

        #endregion

        #endregion

        #region Private Methods

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                DeleteBitmaps();
            }
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// The field is set to null before the old images are disposed, so code that reads _bitmaps
        /// during disposal sees no list instead of disposed images.
        /// </summary>
        private void DeleteBitmaps()
        {
            if (_bitmaps != null)
            {
                var oldBitmaps = _bitmaps;
                _bitmaps = null;
                while (oldBitmaps.Count > 0)
                {
                    var oldBitmap = oldBitmaps[0];
                    oldBitmaps.RemoveAt(0);
                    if (oldBitmap != null)
                    {
                        oldBitmap.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the edit box on top of its item when the legend moves. Called off the UI thread,
        /// it posts the move with BeginInvoke; an empty item rectangle leaves the box in place.
        /// </summary>
        protected override void OnLocationChanged()
        {
            CheckParameter.ForNull(Parent, "Parent");
            CheckParameter.ForNull(Parent.ParentControl, "Parent.ParentControl");
            if (_inlineEditControl != null)
            {
                RectangleF innerRectangle;
                var itemRect = GetItemLocation(ItemBeingEdited, out innerRectangle);
                if (!itemRect.IsEmpty)
                {
                    if (Parent.ParentControl.InvokeRequired)
                    {
                        Parent.ParentControl.BeginInvoke(new LocationChangedDelegate(OnLocationChanged), new object[] { itemRect });
                    }
                    else
                    {
                        OnLocationChanged(itemRect);
                    }
                }
            }
        }

        private delegate void LocationChangedDelegate(Rectangle itemRect);

        protected void OnLocationChanged(Rectangle itemRect)
        {
            if (_inlineEditControl != null && !CachingTextFromUiThread)
            {
                _inlineEditControl.Location = itemRect.Location;
                _inlineEditControl.Size = itemRect.Size;
            }
        }

        /// <summary>
        /// Opens the undo command before the box's font changes, so the change becomes part of the
        /// same undo step.
        /// </summary>
        public void BeforeInlineEditFontChanged()
        {
            CreateEditingCommand();
        }

        /// <summary>
        /// A font change in the box is treated exactly like typing, so the new RTF reaches the
        /// item.
        /// </summary>
        public void OnInlineEditFontChanged()
        {
            CreateEditingCommand();
            InlineEditControlTextChanged();
        }

        /// <summary>
        /// The order matters. Items are cached, then text sizes are measured, then the required
        /// size is computed from those sizes and applied when the legend has no size or needs a
        /// resize. Only after that are images rendered, because rendering reads the text sizes and
        /// the inside rectangle. Without any images all are created; when some slot is null, only
        /// the gaps are filled.
        /// </summary>
        public override void CacheTextFromUiThread(Graphics graphics, GraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, "graphics");
            if (!_legend.Visible)
            {
                return;
            }
            var alreadyChanging = CachingTextFromUiThread;
            try
            {
                CachingTextFromUiThread = true;
                CacheLegendItems(graphics, whatToDraw);
                CacheTextSizes(graphics);
                var requiredSize = GetRequiredSize(graphics, whatToDraw);
                if (Location.IsEmpty || Definition.RequiresResize)
                {
                    Location = new RectangleF(Location.X, Location.Y, requiredSize.Width, requiredSize.Height);
                    if (Parent != null && !Definition.Location.IsEmpty)
                    {
                        Parent.PositionObject(_legend, false, whatToDraw);
                    }
                }
                bool createAllBitmaps;
                var replaceOnly = false;
                if (_bitmaps != null && _bitmaps.Count > 0)
                {
                    createAllBitmaps = false;
                    for (var i = 0; i < _bitmaps.Count; i++)
                    {
                        if (_bitmaps[i] == null)
                        {
                            createAllBitmaps = true;
                            replaceOnly = true;
                            break;
                        }
                    }
                }
                else
                {
                    createAllBitmaps = true;
                }
                if (createAllBitmaps)
                {
                    CreateBitmaps(graphics, whatToDraw, replaceOnly);
                }
            }
            finally
            {
                CachingTextFromUiThread = alreadyChanging;
            }
        }

        /// <summary>
        /// Example with FontRatio 1: symbol 12 by 10, no extra symbol and text 50 by 14. The symbol
        /// box is 12 + 2 = 14 wide, the item 14 + 50 + 2 = 66 wide and max(10, 14) + 2 + 2 = 18
        /// tall. Without any symbol, no symbol gap is added.
        /// </summary>
        private SizeF CalculateItemSize(SizeF symbolSize, SizeF extraSymbolSize, SizeF textSize, out SizeF totalSymbolSize)
        {
            var itemSize = symbolSize;
            var edgeX = SymbolBorder * FontRatio;
            itemSize.Width += extraSymbolSize.Width;
            itemSize.Height = Math.Max(itemSize.Height, extraSymbolSize.Height);
            if (itemSize.Width > 0)
            {
                itemSize.Width += edgeX;   // Edge on the symbol box
            }
            totalSymbolSize = new SizeF((float)Math.Ceiling(itemSize.Width), itemSize.Height);
            var cachedItemSize = new SizeF(totalSymbolSize.Width + textSize.Width, Math.Max(totalSymbolSize.Height, textSize.Height));
            cachedItemSize.Width += edgeX;
            cachedItemSize.Height = cachedItemSize.Height + edgeX + edgeX;  // top and bottom
            return cachedItemSize;
        }

        /// <summary>
        /// Returns an empty size for a null symbol, so such an item takes no symbol width.
        /// </summary>
        private SizeF GetSymbolSize(Graphics graphics, GraphSymbol symbol)
        {
            var symbolSize = SizeF.Empty;
            if (symbol != null)
            {
                symbolSize = (SizeF)symbol.GetSizeWithLine(graphics, symbol.SizeInPoints, GraphRectangleUnits, FontRatio);
            }
            return symbolSize;
        }

        /// <summary>
        /// Draws, in order: the selection highlight, then the text (unless this item is under
        /// edit), then the symbol centred vertically in the row, then the extra symbol to its
        /// right, then a line sample when no symbol is shown. Positions are floored to whole pixels
        /// so symbols do not blur.
        /// </summary>
        private void DrawLegendItem(Graphics graphics, int itemIndex, float positionX, float positionY, RectangleF legendRect, IGraphObjectsEnabled whatToDraw)
        {
            lock (_key)
            {
                if (_cachedLegendItems != null && itemIndex < _cachedLegendItems.Count &&
                    _cachedItemTextSizes != null && itemIndex < _cachedItemTextSizes.Count)
                {
                    var item = _cachedLegendItems[itemIndex];
                    var symbolSettings = GetSymbolSettings(graphics, item);
                    var itemTextHolder = _cachedItemText[itemIndex];
                    var cachedItemSize = _cachedItemTextSizes[itemIndex + LegendItemOffset];
                    var itemSize = CalculateItemSize(symbolSettings.SymbolSize, symbolSettings.ExtraSymbolSize, cachedItemSize, out var totalSymbolSize);
                    // No highlight is drawn while inline editing, nor when the drawing options
                    // leave selection out.
                    if (item.IsSelected && whatToDraw.Enabled(DrawingPart.LegendCurveSelection) && !IsInlineEditing)
                    {
                        var fillWidth = !IsInlineEditing ? itemSize.Width - 1 : totalSymbolSize.Width;
                        graphics.FillRectangle(SystemBrushes.Highlight, legendRect.X + positionX, legendRect.Y + positionY - 1, fillWidth, itemSize.Height - 1);
                    }
                    if (!IsInlineEditing || _cachedLegendItems[itemIndex] != ItemBeingEdited)
                    {
                        DrawLegendItemText(graphics, itemIndex, itemTextHolder, item, positionX, positionY, ref legendRect, symbolSettings, whatToDraw);
                    }
                    if (item.Symbol.IsDefinedSymbol() && ((_legend.LegendImageContents & LegendImageContents.Symbol) != 0 || (_legend.LegendImageContents & LegendImageContents.Line) != 0))
                    {
                        // The symbol is drawn in the middle of the row if it is smaller than the row.
                        var extraY = (cachedItemSize.Height - symbolSettings.SymbolSize.Height) / 2;
                        var center = new PointF((float)Math.Floor(legendRect.X + positionX + symbolSettings.SymbolSize.Width / 2), (float)Math.Floor(legendRect.Y + positionY + symbolSettings.SymbolSize.Height / 2 + extraY));
                        item.Symbol.Draw(graphics, center, GraphRectangleUnits, FontRatio, whatToDraw.Enabled(DrawingPart.SymbolsUsingBitmap));
                        // positionX moves past the main symbol so the extra symbol starts where
                        // the main one ends.
                        positionX += symbolSettings.SymbolSize.Width;
                    }
                    if (item.ExtraSymbol.IsDefinedSymbol() && (_legend.LegendImageContents & LegendImageContents.ExtraSymbol) != 0)
                    {
                        var extraY = (cachedItemSize.Height - symbolSettings.ExtraSymbolSize.Height) / 2;
                        var center = new PointF((float)Math.Floor(legendRect.X + positionX + symbolSettings.ExtraSymbolSize.Width / 2), (float)Math.Floor(legendRect.Y + positionY + symbolSettings.ExtraSymbolSize.Height / 2 + extraY));
                        item.ExtraSymbol.Draw(graphics, center, GraphRectangleUnits, FontRatio, whatToDraw.Enabled(DrawingPart.SymbolsUsingBitmap));
                    }
                    if (symbolSettings.NeedsLine)
                    {
                        // The pen is created and disposed for each item, using the curve's own
                        // color, width and dash style.
                        using (var pen = new Pen(item.CurveColor, item.LineSettings.Width))
                        {
                            pen.DashStyle = GraphLineStyleConverter.ToDashStyle(item.LineSettings.LineStyle);
                            // The line sits at half the cached text height and stops 1 pixel short
                            // of each end of the symbol box.
                            var extraY = legendRect.Y + positionY + cachedItemSize.Height / 2;
                            // draw a line as long as the symbol.
                            graphics.DrawLine(pen, new PointF(legendRect.X + positionX + 1, extraY), new PointF(legendRect.X + positionX + symbolSettings.SymbolSize.Width - 1, extraY));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text starts after the symbol, the extra symbol and the gap between them. It is drawn
        /// from the bitmap slot shifted by the title when bitmaps are enabled, and rendered from
        /// the parsed runs otherwise.
        /// </summary>
        private void DrawLegendItemText(Graphics graphics, int itemIndex, RichTextRecordCollection itemText, LegendItem item, float positionX,
                                        float positionY, ref RectangleF legendRect, SymbolSettings symbolSettings, IGraphObjectsEnabled whatToDraw)
        {
            var position = new PointF(legendRect.X + positionX + symbolSettings.SymbolSize.Width + symbolSettings.ExtraSymbolSize.Width + symbolSettings.SymbolExtraWidth,
                                      legendRect.Y + positionY);
            if (whatToDraw == null || whatToDraw.Enabled(DrawingPart.ItemsUsingBitmap))
            {
                if (_bitmaps != null && _bitmaps.Count > itemIndex)
                {
                    var bitmap = _bitmaps[HasTitleToDisplay ? (itemIndex + 1) : itemIndex];
                    if (bitmap != null)
                    {
                        graphics.DrawImage(bitmap, position);
                    }
                }
            }
            else
            {
                // The direct path floors the position to whole pixels before rendering the parsed
                // runs.
                RichTextHandler.Draw(graphics, new PointF((int)Math.Floor(position.X), (int)Math.Floor(position.Y)), itemText, 0, ColorOverride.None, RectangleF.Empty);
            }
        }

        /// <summary>
        /// Loads the item into the transparent working control with an unlimited size and renders
        /// it into a rectangle whose origin and size are rounded up.
        /// </summary>
        private void RenderText(Graphics graphics, LegendItem item, PointF position, SizeF size)
        {
            var workingControl = Parent.GraphRichTextHandler.TransparentWorkingControl;
            UpdateRichTextBox(workingControl, item, new Size(int.MaxValue, int.MaxValue));
            if (workingControl.Width > 0 && workingControl.Height > 0)
            {
                var textRect = new Rectangle((int)Math.Ceiling(position.X), (int)Math.Floor(position.Y), (int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
                workingControl.Render(graphics, textRect, textRect, GraphRectangleUnits);
            }
        }

        /// <summary>
        /// A symbol is shown when it is defined and the Symbol or Line flag is set; an extra symbol
        /// needs the ExtraSymbol flag. A line sample is used only when neither symbol is shown,
        /// lines are enabled and displayed, and the definition has a parent. Any of these adds the
        /// scaled gap before the text. GetLegendItemSize applies the same rules.
        /// </summary>
        private SymbolSettings GetSymbolSettings(Graphics graphics, LegendItem item)
        {
            var symbolSize = SizeF.Empty;
            var extraSymbolSize = SizeF.Empty;
            var edgeX = SymbolBorder * FontRatio;
            var symbolExtraWidth = 0.0F;
            var needsLine = false;
            var hasShownSymbol = false;
            if (item.Symbol != null && item.Symbol.IsDefinedSymbol() && ((_legend.LegendImageContents & LegendImageContents.Symbol) != 0 || (_legend.LegendImageContents & LegendImageContents.Line) != 0))
            {
                symbolSize = GetSymbolSize(graphics, item.Symbol);
                symbolExtraWidth = edgeX;
                hasShownSymbol = true;
            }
            if (item.ExtraSymbol != null && item.ExtraSymbol.IsDefinedSymbol() && (_legend.LegendImageContents & LegendImageContents.ExtraSymbol) != 0)
            {
                extraSymbolSize = GetSymbolSize(graphics, item.ExtraSymbol);
                symbolExtraWidth = edgeX;
                hasShownSymbol = true;
            }
            if (!hasShownSymbol && (_legend.LegendImageContents & LegendImageContents.Line) != 0 && item.LineSettings.Displayed && _legend.Parent != null)
            {
                // Indicate line
                needsLine = true;
                symbolSize = (SizeF)GraphSymbol.GetSizeWithLine(graphics, ((CurvesDisplaySettings)_legend.Parent.CurvesSettings).SymbolSize, item.LineSettings, GraphRectangleUnits, FontRatio);
                symbolExtraWidth = edgeX;
            }
            return new SymbolSettings
            {
                SymbolSize = symbolSize,
                ExtraSymbolSize = extraSymbolSize,
                SymbolExtraWidth = symbolExtraWidth,
                NeedsLine = needsLine
            };
        }

        /// <summary>
        /// Deals items round robin: item i goes to column i modulo columnCount, and each column
        /// keeps its widest item. Example: 5 items in 2 columns put items 0, 2 and 4 in one column
        /// and 1 and 3 in the other. A negative count gives one zero width, and zero gives an empty
        /// array.
        /// </summary>
        private float[] GetColumnWidths(Graphics graphics, out float maxHeight, int columnCount)
        {
            lock (_key)
            {
                maxHeight = 0;
                if (columnCount < 0)
                {
                    return new float[1];
                }
                float[] columnWidths = new float[columnCount];
                if (columnCount > 0)
                {
                    CacheLegendItems(graphics, null);
                    if (_cachedLegendItems != null)
                    {
                        for (int itemOn = 0, column = 0; itemOn < _cachedLegendItems.Count && column < columnWidths.Length; itemOn++)
                        {
                            float width;
                            var size = GetLegendItemSize(graphics, itemOn, out width);
                            columnWidths[column] = Math.Max(columnWidths[column], size.Width);
                            maxHeight = Math.Max(maxHeight, size.Height);
                            column++;
                            if (column == columnCount)
                            {
                                column = 0;
                            }
                        }
                    }
                }
                return columnWidths;
            }
        }

        /// <summary>
        /// Stacks items top down using their real heights and starts a new column when the next
        /// item would pass contentHeight. An item taller than the height, met at the top of an
        /// empty column, still gets that column, and a fresh empty column follows it. Example:
        /// height 50 and items 20 tall give 2 per column, so 5 items need 3 widths.
        /// </summary>
        private float[] GetColumnWidths(Graphics graphics, float contentHeight, out float maxHeight)
        {
            lock (_key)
            {
                CacheLegendItems(graphics, null);
                maxHeight = 0.0F;
                var maxColumnCount = 0;
                var currentItemOn = 0;
                var widths = new List<float>();
                if (_cachedLegendItems != null && _cachedLegendItems.Count > 0)
                {
                    var columnOn = 0;
                    var rowOn = 0;
                    var rowHeight = 0.0F;
                    widths.Add(0.0F);
                    for (var itemOn = 0; itemOn < _cachedLegendItems.Count; itemOn++)
                    {
                        var useAnyway = false;
                        float symbolWidth;
                        var size = GetLegendItemSize(graphics, itemOn, out symbolWidth);
                        if (rowHeight + size.Height > contentHeight)    // new column time.
                        {
                            if (rowOn == 0)
                            {
                                useAnyway = true;
                                widths[columnOn] = Math.Max(widths[columnOn], size.Width);// use this size anyway.
                                currentItemOn++;
                            }
                            columnOn++;
                            widths.Add(0.0F);
                            rowOn = 0;
                            rowHeight = 0.0F;
                            maxColumnCount = Math.Max(currentItemOn, maxColumnCount);
                            currentItemOn = 0;
                        }
                        if (!useAnyway)
                        {
                            widths[columnOn] = Math.Max(widths[columnOn], size.Width);
                            rowOn++;
                            rowHeight += size.Height;
                            currentItemOn++;
                        }
                        maxHeight = Math.Max(maxHeight, size.Height);
                    }
                }
                return widths.ToArray();
            }
        }

        /// <summary>
        /// Uses the cached text size when one exists for the item's title-shifted slot, and
        /// measures through the working control otherwise. The symbol part follows the same display
        /// rules as GetSymbolSettings. totalSymbolWidth reports the rounded-up symbol box width.
        /// </summary>
        private SizeF GetLegendItemSize(Graphics graphics, int index, out float totalSymbolWidth)
        {
            lock (_key)
            {
                if (_cachedLegendItems != null)
                {
                    var symbolSize = SizeF.Empty;
                    var extraSymbolSize = SizeF.Empty;
                    var item = _cachedLegendItems[index];
                    var usingSymbol = false;
                    if (item.Symbol.IsDefinedSymbol() && ((_legend.LegendImageContents & LegendImageContents.Symbol) != 0 || (_legend.LegendImageContents & LegendImageContents.Line) != 0))
                    {
                        symbolSize = GetSymbolSize(graphics, item.Symbol);
                        usingSymbol = true;
                    }
                    if (item.ExtraSymbol.IsDefinedSymbol() && (_legend.LegendImageContents & LegendImageContents.ExtraSymbol) != 0)
                    {
                        extraSymbolSize = GetSymbolSize(graphics, item.ExtraSymbol);
                        usingSymbol = true;
                    }
                    if (!usingSymbol && (_legend.LegendImageContents & LegendImageContents.Line) != 0 && item.LineSettings.Displayed && _legend.Parent != null)
                    {
                        // indicate line
                        symbolSize = (SizeF)GraphSymbol.GetSizeWithLine(graphics, ((CurvesDisplaySettings)_legend.Parent.CurvesSettings).SymbolSize, item.LineSettings, GraphRectangleUnits, FontRatio);
                    }
                    var textSize = HasTitleToDisplay ? 1 : 0;
                    SizeF realTextSize;
                    if (_cachedItemTextSizes != null && index + textSize < _cachedItemTextSizes.Count)
                    {
                        realTextSize = _cachedItemTextSizes[index + textSize];
                    }
                    else
                    {
                        realTextSize = GetTextSizeFromBox(graphics, _cachedLegendItems[index]);
                    }
                    var size = CalculateItemSize(symbolSize, extraSymbolSize, realTextSize, out var totalSymbolSize);
                    totalSymbolWidth = totalSymbolSize.Width;
                    return size;
                }
                totalSymbolWidth = 0;
                return SizeF.Empty;
            }
        }

        /// <summary>
        /// The shared working control is loaded with the item's text at an unlimited size and
        /// measured against the parent control's bounds. Each call overwrites whatever the control
        /// held before.
        /// </summary>
        private SizeF GetTextSizeFromBox(Graphics graphics, LegendItemBase item)
        {
            var workingControl = Parent.GraphRichTextHandler.WorkingControl;
            UpdateRichTextBox(workingControl, item, new Size(int.MaxValue, int.MaxValue));
            var bounds = new Rectangle(Parent.ParentControl.Location, Parent.ParentControl.Size);
            var textSize = (SizeF)workingControl.MeasureText(graphics, bounds, bounds, GraphRectangleUnits);
            return textSize;
        }

        /// <summary>
        /// Builds the items only when none are cached. An edit saved by ClearCache is reattached by
        /// index when that index is still in range, and the saved edit state is handed to the new
        /// item. The text is then parsed with the same legend font.
        /// </summary>
        private void CacheLegendItems(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, "graphics");
            lock (_key)
            {
                if (_cachedLegendItems == null)
                {
                    using (var font = GetFont())
                    {
                        _cachedLegendItems = _legend.GetLegendItems(font);
                        if (ItemBeingEdited == null && ItemBeingEditedIndex >= 0)
                        {
                            if (ItemBeingEditedIndex < _cachedLegendItems.Count)
                            {
                                ItemBeingEdited = _cachedLegendItems[ItemBeingEditedIndex];
                                var item = ItemBeingEdited as LegendItem;
                                if (item != null)
                                {
                                    item.EditInformation = ItemEditInformation;
                                }
                            }
                        }
                        CacheItemText(graphics, whatToDraw, font);
                    }
                }
            }
        }

        /// <summary>
        /// All five font flags start as true and are cleared by the comparisons. Null items are
        /// skipped, so the list can be shorter than the item list. Nothing is parsed unless the
        /// curve settings are CurvesDisplaySettings.
        /// </summary>
        private void CacheItemText(Graphics graphics, IGraphObjectsEnabled whatToDraw, Font font)
        {
            _cachedItemText = new List<RichTextRecordCollection>();
            AllFontSizesSame = true;
            AllFontNamesSame = true;
            AllFontBoldSame = true;
            AllFontItalicSame = true;
            AllFontUnderlineSame = true;
            if (Parent.CurvesSettings is CurvesDisplaySettings && _cachedLegendItems != null)
            {
                var first = true;
                foreach (var legendItem in _cachedLegendItems)
                {
                    if (legendItem != null)
                    {
                        var richText = CacheItemText(graphics, whatToDraw, font, legendItem, ref first);
                        _cachedItemText.Add(richText);
                    }
                }
            }
        }

        private RichTextRecordCollection CacheItemText(Graphics graphics, IGraphObjectsEnabled whatToDraw, Font font, LegendItem legendItem, ref bool first)
        {
            var overriddenColor = GetColors(whatToDraw, legendItem, out var textColor, out var forceTextColor);
            var fontToUse = GetFont(legendItem, font, out var fontOverridden);
            if (!first)
            {
                CompareFonts(font, fontToUse);
            }
            else
            {
                first = false;
            }
            var richText = MakeRichText(legendItem.Text, textColor, overriddenColor, fontToUse, forceTextColor);
            var cachedItemText = RichTextHandler.Parse(graphics, richText, 0, new ColorOverride(textColor), Rectangle.Empty, 0, fontToUse, StringAlignment.Near, StringAlignment.Near);
            if (cachedItemText.Count > 0)
            {
                for (var i = cachedItemText.Count - 1; i >= 0; i--)
                {
                    if (cachedItemText[i].LineNumber > 0)
                    {
                        var richTextRecordText = cachedItemText[i] as RichTextRecordText;
                        if (richTextRecordText != null)
                        {
                            if (richTextRecordText.Text.Length == 0 || richTextRecordText.Text.Trim().Length == 0)
                            {
                                cachedItemText.RemoveAt(i);
                                continue;
                            }
                            break;
                        }
                        break;
                    }
                    break;
                }
                CompareFonts(font, fontToUse, cachedItemText);
            }
            // Only a font created for this item is disposed; the shared legend font stays open for
            // the caller.
            if (fontOverridden)
            {
                fontToUse.Dispose();
            }
            return cachedItemText;
        }

        /// <summary>
        /// Each check such as !font.Bold == fontToUse.Bold parses as (!font.Bold) ==
        /// fontToUse.Bold, which is true exactly when the two flags differ. Sizes use a tolerant
        /// equality, and names use an invariant ordinal comparison.
        /// </summary>
        private void CompareFonts(Font font, Font fontToUse)
        {
            if (!font.Size.EqualishTo(fontToUse.Size))
            {
                AllFontSizesSame = false;
            }
            if (!font.Bold == fontToUse.Bold)
            {
                AllFontBoldSame = false;
            }
            if (!font.Italic == fontToUse.Italic)
            {
                AllFontItalicSame = false;
            }
            if (!font.Underline == fontToUse.Underline)
            {
                AllFontUnderlineSame = false;
            }
            if (string.Compare(font.Name, fontToUse.Name, StringComparison.InvariantCulture) != 0)
            {
                AllFontNamesSame = false;
            }
        }

        private void CompareFonts(Font font, FontSettings fontToUse)
        {
            if (!font.Size.EqualishTo(fontToUse.Size))
            {
                AllFontSizesSame = false;
            }
            if (!font.Bold == fontToUse.Bold)
            {
                AllFontBoldSame = false;
            }
            if (!font.Italic == fontToUse.Italic)
            {
                AllFontItalicSame = false;
            }
            if (!font.Underline == fontToUse.Underline)
            {
                AllFontUnderlineSame = false;
            }
            if (string.Compare(font.Name, fontToUse.FontName, StringComparison.InvariantCulture) != 0)
            {
                AllFontNamesSame = false;
            }
        }

        /// <summary>
        /// Skipped once every flag is already false, and the loop stops early when they all become
        /// false. Only runs at the baseline (RiseY 0) that are text in a non-symbol font are
        /// checked. They are compared with the legend font, and also with the item font when that
        /// differs from it in name or size.
        /// </summary>
        private void CompareFonts(Font font1, Font font2, RichTextRecordCollection records)
        {
            if (AllFontSizesSame || AllFontNamesSame || AllFontBoldSame || AllFontItalicSame || AllFontUnderlineSame)
            {
                var isMatchingRise = string.Compare(font1.Name, font2.Name, StringComparison.InvariantCulture) != 0 || !font1.Size.EqualishTo(font2.Size);
                foreach (var record in records)
                {
                    if (record.RiseY == 0)
                    {
                        var textRecord = record as RichTextRecordText;
                        if (textRecord != null)
                        {
                            var fontName = textRecord.FontSettings.FontName;
                            if (!FontHandler.IsSymbolFont(fontName))
                            {
                                CompareFonts(font1, textRecord.FontSettings);
                                if (isMatchingRise)
                                {
                                    CompareFonts(font2, textRecord.FontSettings);
                                }
                            }
                        }
                    }
                    if (!AllFontSizesSame && !AllFontNamesSame && !AllFontBoldSame && !AllFontItalicSame && !AllFontUnderlineSame)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the overridden colors to be used by this item.
        /// </summary>
        /// <param name="whatToDraw">States which items are to be drawn.</param>
        /// <param name="legendItem">The legend item to draw.</param>
        /// <param name="textColor">out The color to use for the text.</param>
        /// <param name="forceTextColor">out Parameter indicating if text color overridden.</param>
        /// <returns>The color to use as the text background.</returns>
        private Color GetColors(IGraphObjectsEnabled whatToDraw, LegendItemBase legendItem, out Color textColor, out bool forceTextColor)
        {
            CheckParameter.ForNull(legendItem, "legendItem");
            // The background keeps the definition's color with an alpha derived from the display's
            // Transparency.
            var backgroundColor = Color.FromArgb(TAColor.TransparencyToAlpha(Transparency), _legend.GetActualBackgroundColor());
            textColor = TextColor;
            forceTextColor = false;
            // Output without full color uses a fully transparent white background and black text,
            // whatever the item settings.
            if (whatToDraw != null && !whatToDraw.Enabled(DrawingPart.FullColor))
            {
                backgroundColor = Color.FromArgb(0, 255, 255, 255);
                textColor = Color.Black;
            }
            else
            {
                var alreadySetColor = false;
                if (Parent.CurvesSettings is CurvesDisplaySettings curveDisplaySettings)
                {
                    var curveOverride = legendItem.FindCurveOverride(curveDisplaySettings.CurveOverrides);
                    if (curveOverride != null)
                    {
                        // An override that uses its own color table leaves the text color to the
                        // RTF itself, so no color is forced.
                        if (curveOverride.UseOverriddenColorTable)
                        {
                            alreadySetColor = true;
                        }
                        else if (!curveOverride.TextColorUseAutomatic)
                        {
                            textColor = curveOverride.TextColorUseCurveColor ? legendItem.CurveColor : curveOverride.OverriddenTextColor;
                            alreadySetColor = true;
                            forceTextColor = true;
                        }
                    }
                }
                // The definition's match-to-curve option applies only when no override has already
                // decided the color. Without it, the legend text color is returned unforced.
                if (!alreadySetColor && _legend.MatchTextToCurveColor)
                {
                    textColor = legendItem.CurveColor;
                    forceTextColor = true;
                }
            }
            return backgroundColor;
        }

        /// <summary>
        /// On every path the passed font is returned with fontIsOverridden false. The disposal
        /// guarded by that flag in callers therefore never runs.
        /// </summary>
        private Font GetFont(LegendItem legendItem, Font font, out bool fontIsOverridden)
        {
            CheckParameter.ForNull(legendItem, "legendItem");
            var fontToUse = font;
            fontIsOverridden = false;
            if (Parent.CurvesSettings is CurvesDisplaySettings curveDisplaySettings)
            {
                var curveOverride = legendItem.FindCurveOverride(curveDisplaySettings.CurveOverrides);
                if (curveOverride != null)
                {
                }
            }
            return fontToUse;
        }

        /// <summary>
        /// Package text gets the text color swapped in only when forced, and its font size is
        /// scaled by FontRatio. Plain text is wrapped in a new package with the given font and a
        /// table holding the text and background colors.
        /// </summary>
        private string MakeRichText(string text, Color textColor, Color backgroundColor, Font font, bool forceTextColor)
        {
            if (RichTextHandler.IsRichTextPackage(text))
            {
                if (forceTextColor)
                {
                    text = RichTextHandler.ReplaceColor(1, textColor, text);
                }
                text = RichTextHandler.ReplaceFontSize(FontRatio, text);
                return text;
            }
            return RichTextHandler.MakeRichTextPackage(text, new FontSettings(font),
                VariablesFontHelper.GetVariableFontTable(font), RichTextHandler.MakeColorTableString(new Color[] { textColor, backgroundColor }, AddInitialBlackEntry.Yes));
        }

        /// <summary>
        /// A right click shows the graph's own context menu on the edit box at the click point.
        /// </summary>
        private void InlineEditControlMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (_inlineEditControl != null)
                {
                    var strip = Parent.ParentControl.ContextMenuStrip;
                    strip.Show(_inlineEditControl, e.X, e.Y);
                }
            }
        }

        private void InlineEditControlSelectionChanged(object sender, EventArgs e)
        {
            CacheInlineEditControlFontInformation();
        }

        /// <summary>
        /// Publishes the selection's font name and size for the font controls. With a mixed
        /// selection longer than one character, the selected RTF is copied into the working control
        /// and each character is inspected. A single non-symbol font name is reported, and the size
        /// is the common size or 0 when sizes differ. Unset values fall back to the current font,
        /// or to a single space and 0 without one.
        /// </summary>
        private void CacheInlineEditControlFontInformation()
        {
            string name = null;
            // -10 marks the size as not yet determined. Any negative value is replaced from the
            // current font at the end.
            var size = -10.0F;
            if (_inlineEditControl != null)
            {
                Font currentFont = null;
                if (_inlineEditControl.SelectionFont != null)
                {
                    currentFont = _inlineEditControl.SelectionFont;
                }
                else
                {
                    if (_inlineEditControl.SelectionLength > 1)
                    {
                        var workingControl = Parent.GraphRichTextHandler.WorkingControl;
                        workingControl.Rtf = _inlineEditControl.SelectedRtf;
                        var fontNames = new List<string>();
                        var fonts = new List<Font>();
                        var noCharOffsetFonts = new List<Font>();
                        for (var i = 0; i < workingControl.TextLength; i++)
                        {
                            // Selecting one character at a time gives a single SelectionFont per
                            // character, whereas a mixed range would report none.
                            workingControl.Select(i, 1);
                            var selectionFont = workingControl.SelectionFont;
                            if (selectionFont != null)
                            {
                                if (!FontHandler.IsSymbolFont(selectionFont.Name))
                                {
                                    if (!fontNames.Contains(selectionFont.Name))
                                    {
                                        fontNames.Add(selectionFont.Name);
                                    }
                                    if (workingControl.SelectionCharOffset == 0)
                                    {
                                        fonts.Add(selectionFont);
                                    }
                                }
                                else
                                {
                                    noCharOffsetFonts.Add(selectionFont);
                                }
                            }
                        }
                        if (fontNames.Count > 0)
                        {
                            if (fontNames.Count == 1)
                            {
                                name = fonts[0].Name;
                            }
                            // A size of 0 from GetFontSize means mixed sizes. The symbol-font
                            // sizes below are then checked only when a real size was found.
                            size = fonts.Count > 0 ? GetFontSize(fonts[0].Size, fonts) : fonts[0].Size;
                            if (noCharOffsetFonts.Count > 0 && size > 0)
                            {
                                var start = size.IsZeroish() ? noCharOffsetFonts[0].Size : size;
                                size = GetFontSize(start, noCharOffsetFonts);
                            }
                        }
                        else
                        {
                            if (fontNames.Count == 0)
                            {
                                if (noCharOffsetFonts.Count > 1)
                                {
                                    currentFont = noCharOffsetFonts[0];
                                }
                            }
                        }
                    }
                    else
                    {
                        currentFont = _inlineEditControl.Font;
                    }
                }
                if (name == null)
                {
                    name = currentFont != null ? currentFont.Name : " ";
                }
                if (size < 0)
                {
                    size = currentFont != null ? currentFont.Size : 0;
                }
            }
            Parent.GraphRichTextHandler.CachedInlineEditFontName = name;
            Parent.GraphRichTextHandler.CachedInlineEditFontSize = size;
        }

        /// <summary>
        /// Returns the first size when every font matches it within tolerance, and 0 when any
        /// differs. startFontSize is returned only for an empty list. Example: sizes 10, 10 and 12
        /// give 0.
        /// </summary>
        private float GetFontSize(float startFontSize, List<Font> fonts)
        {
            var size = startFontSize;
            if (fonts.Count > 0)
            {
                var setSize = fonts[0].Size;
                for (var i = 1; i < fonts.Count; i++)
                {
                    if (!setSize.EqualishTo(fonts[i].Size))
                    {
                        setSize = 0;
                        break;
                    }
                }
                size = setSize;
            }
            return size;
        }

        /// <summary>
        /// Keeps the edit box's context menu the same as the graph's whenever the graph swaps menus
        /// during an edit.
        /// </summary>
        private void GraphContextMenuStripChanged(object sender, EventArgs e)
        {
            if (_inlineEditControl != null && Parent != null && Parent.ParentControl != null)
            {
                _inlineEditControl.ContextMenuStrip = Parent.ParentControl.ContextMenuStrip;
            }
        }

        /// <summary>
        /// Matches through ItemHandler.IsMatchingItem instead of by reference, so an item is still
        /// found after the cache rebuilds the list with new instances. Returns -1 for a null item,
        /// no cache or no match.
        /// </summary>
        private int FindLegendItemIndex(LegendItem item)
        {
            lock (_key)
            {
                var index = -1;
                if (item != null && _cachedLegendItems != null)
                {
                    for (var i = 0; i < _cachedLegendItems.Count; i++)
                    {
                        if (item.ItemHandler.IsMatchingItem(_cachedLegendItems[i].ItemHandler))
                        {
                            index = i;
                            break;
                        }
                    }
                }
                return index;
            }
        }

        /// <summary>
        /// Runs only when the definition has a font and the graph allows the edit command. The
        /// first time, it opens the undo command and puts the item into edit state with its current
        /// colors. It then fills, positions, shows and focuses the shared box. The handlers are
        /// attached only after the box is filled, so loading the text does not raise
        /// InlineEditControlTextChanged.
        /// </summary>
        private void StartInlineEdit(Point mousePosition, LegendItemBase item, Rectangle itemRect)
        {
            CheckParameter.ForNull(Parent, "Parent");
            CheckParameter.ForNull(Parent.ParentControl, "Parent.ParentControl");
            CheckParameter.ForNull(item, "item");
            if (_legend.Font != null && Parent != null && Parent.ParentControl.CommandAllowed("GraphObjectEdit"))
            {
                if (Parent.CurvesSettings is CurvesDisplaySettings curveDisplaySettings)
                {
                    if (ItemBeingEdited == null) // Item, not edit control, check.
                    {
                        CreateEditingCommand();
                        GetColors(null, item, out var textColor, out var forceTextColor);
                        item.StartInlineEdit(textColor, MakeRichText(item.Text, textColor), _legend);
                    }
                    // The start position is kept in screen coordinates on the definition.
                    _legend.InlineEditStartPosition = Parent.ParentControl.PointToScreen(mousePosition);
                    ItemBeingEdited = item;
                    var legendItem = item as LegendItem;
                    if (legendItem != null)
                    {
                        ItemBeingEditedIndex = FindLegendItemIndex(legendItem);
                    }
                    else
                    {
                        ItemBeingEditedIndex = -1;
                    }
                    _inlineEditControl = Parent.GraphRichTextHandler.InlineEditControl;
                    Parent.GraphRichTextHandler.StartInlineEdit();
                    var workingColor = UpdateRichTextBox(_inlineEditControl, itemRect.Size);
                    // An item with no text would give the box no formatting, so the legend font,
                    // curve color and background are set directly.
                    if (string.IsNullOrEmpty(item.Text))
                    {
                        _inlineEditControl.Font = GetFont();
                        _inlineEditControl.ForeColor = item.CurveColor;
                        _inlineEditControl.SelectionBackColor = workingColor;
                    }
                    _inlineEditControl.Multiline = false;
                    _inlineEditControl.Location = new Point(itemRect.X, itemRect.Top);
                    _inlineEditControl.Visible = true;
                    Parent.ParentControl.Controls.Add(_inlineEditControl);
                    _inlineEditControl.Focus();
                    _inlineEditControl.TextChanged += InlineEditControlTextChanged;
                    _inlineEditControl.KeyDown += InlineEditControlKeyDown;
                    _inlineEditControl.ContentsResized += InlineEditControlContentsResized;
                    _inlineEditControl.MouseClick += InlineEditControlMouseClick;
                    Parent.ParentControl.ContextMenuStripChanged += GraphContextMenuStripChanged;
                    _inlineEditControl.SelectionChanged += InlineEditControlSelectionChanged;
                    // Selecting all lets the first keystroke replace the whole text.
                    _inlineEditControl.SelectAll();
                    _inlineEditControl.ContextMenuStrip = Parent.ParentControl.ContextMenuStrip;
                    IsInlineEditing = true;
                    CacheInlineEditControlFontInformation();
                    Parent.InlineEditObject = _legend;
                }
            }
        }

        /// <summary>
        /// Loads the item currently being edited.
        /// </summary>
        private Color UpdateRichTextBox(RichTextBox richTextBox, Size size)
        {
            return UpdateRichTextBox(richTextBox, ItemBeingEdited, size);
        }

        /// <summary>
        /// Sizes the box, takes item colors (or title colors for a non-item), switches to highlight
        /// colors for a selected item when asked, and makes the background opaque. Package text is
        /// loaded, recolored when forced, scaled by FontRatio and given the background across all
        /// text. Plain text is packaged with the legend font. The returned opaque background is
        /// what CreateBitmap fills with and uses as its transparency key.
        /// </summary>
        private Color UpdateRichTextBox(RichTextBox richTextBox, LegendItemBase item, Size size, IGraphObjectsEnabled whatToDraw = null,
                                        bool forceTextUpdate = false, bool changeColorsIfSelected = false)
        {
            richTextBox.Size = size;
            Color backgroundColor;
            using (var actualFont = GetFont())
            {
                var fontNeedsDispose = false;
                var fontToUse = actualFont;
                var richTextFont = GetFontSettings();
                Color textColor;
                bool forceTextColor;
                var legendItem = item as LegendItem;
                if (legendItem != null)
                {
                    backgroundColor = GetColors(whatToDraw, legendItem, out textColor, out forceTextColor);
                    fontToUse = GetFont(legendItem, actualFont, out fontNeedsDispose);
                }
                else
                {
                    backgroundColor = GetColors(whatToDraw, TextColor, out textColor, out forceTextColor);
                }
                if (changeColorsIfSelected && item.IsSelected && (whatToDraw == null || whatToDraw.Enabled(DrawingPart.LegendCurveSelection)) && !IsInlineEditing)
                {
                    backgroundColor = SystemColors.Highlight;
                    textColor = SystemColors.HighlightText;
                    forceTextColor = true;
                }
                // Alpha is forced to 255 because a rich text box background cannot be partly
                // transparent; transparency is added to the bitmap afterwards instead.
                backgroundColor = Color.FromArgb(255, backgroundColor);
                richTextBox.BackColor = backgroundColor;
                if (item != null)
                {
                    if (RichTextHandler.IsRichTextPackage(item.OverriddenLegendText))
                    {
                        richTextBox.Rtf = item.OverriddenLegendText;
                        if (forceTextColor || forceTextUpdate)
                        {
                            richTextBox.Rtf = RichTextHandler.ReplaceAllColors(textColor, backgroundColor, richTextBox.Rtf);
                        }
                        richTextBox.Rtf = RichTextHandler.ReplaceFontSize(FontRatio, richTextBox.Rtf);
                        richTextBox.Select(0, richTextBox.Text.Length);
                        richTextBox.SelectionBackColor = backgroundColor;
                    }
                    else
                    {
                        var text = RichTextHandler.RemoveEscapedCharacters(item.OverriddenLegendText);
                        var fontTable = VariablesFontHelper.GetVariableFontTable(fontToUse);
                        var colorTable = RichTextHandler.MakeColorTableString(new[] { textColor, backgroundColor }, AddInitialBlackEntry.Yes);
                        richTextBox.Rtf = RichTextHandler.MakeRichTextPackage(text, richTextFont, fontTable, colorTable);
                    }
                }
                richTextBox.BackColor = backgroundColor;
                if (fontNeedsDispose)
                {
                    fontToUse.Dispose();
                }
            }
            return backgroundColor;
        }

        /// <summary>
        /// Used for the title and for new edits. Without a border the background is white, or blue
        /// when the text is white, so the transparency key made from it never matches the text
        /// color. Without full color it returns white and black.
        /// </summary>
        private Color GetColors(IGraphObjectsEnabled whatToDraw, Color itemColor, out Color textColor, out bool forceTextColor)
        {
            var backgroundColor = GetActualBackgroundColor();
            textColor = TextColor;
            forceTextColor = false;
            if (whatToDraw != null && !whatToDraw.Enabled(DrawingPart.FullColor))
            {
                backgroundColor = Color.White;
                textColor = Color.Black;
            }
            else
            {
                if (_legend.MatchTextToCurveColor)
                {
                    textColor = itemColor;
                    forceTextColor = true;
                }
                if (!_legend.AnyBorder)
                {
                    backgroundColor = textColor != Color.White ? Color.White : Color.Blue;
                }
            }
            return backgroundColor;
        }

        /// <summary>
        /// Package text keeps its own colors unless the text color is forced. Plain text is
        /// packaged with the colors worked out by GetColors.
        /// </summary>
        private string MakeRichText(string text, Color color)
        {
            Color textColor;
            bool forceTextColor;
            var backgroundColor = GetColors(null, color, out textColor, out forceTextColor);
            string result;
            if (RichTextHandler.IsRichTextPackage(text))
            {
                result = text;
                if (forceTextColor)
                {
                    result = RichTextHandler.ReplaceColor(-1, textColor, result);
                }
            }
            else
            {
                result = GenerateRichText(text, textColor, backgroundColor);
            }
            return result;
        }

        /// <summary>
        /// Escaped characters are removed before packaging, and the font table and settings use the
        /// legend font scaled by FontRatio.
        /// </summary>
        private string GenerateRichText(string text, Color textColor, Color backgroundColor)
        {
            var cleanedText = RichTextHandler.RemoveEscapedCharacters(text);
            var fontTable = VariablesFontHelper.GetVariableFontTable(GetFont());
            var colorTable = RichTextHandler.MakeColorTableString(new[] { textColor, backgroundColor }, AddInitialBlackEntry.Yes);
            return RichTextHandler.MakeRichTextPackage(cleanedText, GetFontSettings(), fontTable, colorTable);
        }

        /// <summary>
        /// Same rules as MakeRichText, using the title's overridden text and the legend text color.
        /// </summary>
        private string MakeTitleRichText()
        {
            Color textColor;
            bool forceTextColor;
            var backgroundColor = GetColors(null, _legend.LegendTextColor, out textColor, out forceTextColor);
            var overriddenLegendText = Title.OverriddenLegendText;
            string result;
            if (RichTextHandler.IsRichTextPackage(overriddenLegendText))
            {
                result = overriddenLegendText;
                if (forceTextColor)
                {
                    result = RichTextHandler.ReplaceColor(-1, textColor, result);
                }
            }
            else
            {
                result = GenerateRichText(overriddenLegendText, textColor, backgroundColor);
            }
            return result;
        }

        /// <summary>
        /// Opens at most one undo command per edit. Later calls do nothing until CompleteTyping
        /// sets the command back to null.
        /// </summary>
        private void CreateEditingCommand()
        {
            if (EditingCommand == null)
            {
                var curvesDisplaySettings = Parent.CurvesSettings as CurvesDisplaySettings;
                if (curvesDisplaySettings != null)
                {
                    EditingCommand = curvesDisplaySettings.CurveOverrides.StartChangeCurveOverride("CurveEditLegendItem");
                }
            }
        }

        private void InlineEditControlTextChanged(object sender, EventArgs e)
        {
            InlineEditControlTextChanged();
        }

        /// <summary>
        /// Runs for every change in the box. It drops the cached size, refreshes the font info and
        /// takes the results lock. If needed it rebuilds the items so the edit reattaches, then
        /// empties the edited text size so it is measured again, pushes the RTF into the item
        /// without undo and notifies the legend. A box still in an update returns early; finally
        /// still restores the flag and unlocks.
        /// </summary>
        private void InlineEditControlTextChanged()
        {
            if (Parent != null)
            {
                var alreadyPreventedCacheClear = PreventClearCache;
                IGraphLock graphLock = null;
                try
                {
                    // PreventClearCache is held for the whole handler, so a ClearCache reached
                    // through the notification returns at once. InlineEditTextChanged is raised
                    // around that call as well and keeps editing on if a clear does happen.
                    PreventClearCache = true;
                    _cachedSize = SizeF.Empty;
                    CacheInlineEditControlFontInformation();
                    graphLock = Parent.LockResults(InlineEditLockTime, GraphSuspendRedraw.No);
                    if (graphLock != null)
                    {
                        if (_inlineEditControl.InUpdate)
                        {
                            return;
                        }
                        if (ItemBeingEdited == null) // Needs for next test. Recreate of legend item usually causes this to be null.
                        {
                            if (ItemBeingEditedIndex >= 0 && _cachedLegendItems == null)
                            {
                                using (var graphics = Parent.ParentControl.CreateGraphics())
                                {
                                    CacheLegendItems(graphics, null);
                                }
                            }
                        }
                        if (ItemBeingEdited != null)
                        {
                            if (_cachedItemTextSizes != null)
                            {
                                if (HasTitleToDisplay && ItemBeingEdited == Title)
                                {
                                    _cachedItemTextSizes[0] = SizeF.Empty;
                                }
                                else
                                {
                                    var index = FindLegendItemIndex(ItemBeingEdited as LegendItem);
                                    if (index >= 0)
                                    {
                                        _cachedItemTextSizes[index + LegendItemOffset] = SizeF.Empty;
                                    }
                                }
                            }
                            ItemBeingEdited.SetOverriddenLegendTextNoUndo(InlineEditText, true);
                            try
                            {
                                InlineEditTextChanged = true;
                                Parent.OnLegendContentsChanged(true);// Invokes cache clearing
                            }
                            finally
                            {
                                InlineEditTextChanged = false;
                            }
                        }
                    }
                }
                finally
                {
                    PreventClearCache = alreadyPreventedCacheClear;
                    Parent.UnlockResults(graphLock);
                }
            }
        }

        /// <summary>
        /// Escape ends editing. Up and Down step to the neighbouring item, and PageDown and PageUp
        /// pass the first and the last index. Any other key opens the undo command before the text
        /// changes. When the results lock cannot be obtained, the key is not handled here.
        /// </summary>
        private void InlineEditControlKeyDown(object sender, KeyEventArgs e)
        {
            if (Parent != null)
            {
                IGraphLock graphLock = null;
                try
                {
                    graphLock = Parent.LockResults(InlineEditLockTime, GraphSuspendRedraw.No);
                    if (graphLock != null)
                    {
                        switch (e.KeyCode)
                        {
                            case Keys.Escape:
                                IsInlineEditing = false;
                                Parent.InlineEditObject = null;
                                break;
                            case Keys.Down:
                                EditNextItem();
                                break;
                            case Keys.Up:
                                EditPreviousItem();
                                break;
                            case Keys.PageDown:
                                EditTopItem();
                                break;
                            case Keys.PageUp:
                                EditBottomItem();
                                break;
                            default:
                                CreateEditingCommand();
                                break;
                        }
                    }
                }
                finally
                {
                    Parent.UnlockResults(graphLock);
                }
            }
        }

        /// <summary>
        /// Stays on the last item when there is no next one.
        /// </summary>
        private void EditNextItem()
        {
            lock (_key)
            {
                var curveItem = ItemBeingEdited as LegendItem;
                if (curveItem != null)
                {
                    var index = FindLegendItemIndex(curveItem);
                    if (index >= 0 && _cachedLegendItems != null)
                    {
                        if ((index + 1) < _cachedLegendItems.Count)
                        {
                            SwitchEditToItem(index + 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stays on the first item when there is no previous one.
        /// </summary>
        private void EditPreviousItem()
        {
            var curveItem = ItemBeingEdited as LegendItem;
            if (curveItem != null)
            {
                var index = FindLegendItemIndex(curveItem);
                if (index >= 0)
                {
                    if (index > 0)
                    {
                        SwitchEditToItem(index - 1);
                    }
                }
            }
        }

        private void EditTopItem()
        {
            var curveItem = ItemBeingEdited as LegendItem;
            if (curveItem != null)
            {
                var index = FindLegendItemIndex(curveItem);
                if (index >= 0)
                {
                    if (index != 0)
                    {
                        SwitchEditToItem(0);
                    }
                }
            }
        }

        private void EditBottomItem()
        {
            lock (_key)
            {
                var curveItem = ItemBeingEdited as LegendItem;
                if (curveItem != null)
                {
                    var index = FindLegendItemIndex(curveItem);
                    if (index >= 0 && _cachedLegendItems != null)
                    {
                        if (index < _cachedLegendItems.Count)
                        {
                            SwitchEditToItem(_cachedLegendItems.Count);
                        }
                    }
                }
            }
        }

        private void SwitchEditToItem(int itemIndex)
        {
        }

        /// <summary>
        /// Acts only when the content grows taller than the box. It flags AutoSizeOnce so the next
        /// size pass fits the new text, and measures the text in the working control at twice the
        /// box width. It then widens the box for an item whose symbol plus text no longer fits, or
        /// to the title width when the title is edited, and redraws with fresh images.
        /// </summary>
        private void InlineEditControlContentsResized(object sender, ContentsResizedEventArgs e)
        {
            if (e.NewRectangle.Height > _inlineEditControl.Height && Parent != null)
            {
                using (var graphics = Parent.ParentControl.CreateGraphics())
                {
                    IGraphLock graphLock = null;
                    try
                    {
                        graphLock = Parent.LockResults(InlineEditLockTime, GraphSuspendRedraw.No);
                        if (graphLock != null)
                        {
                            AutoSizeOnce = true;
                            var workingControl = Parent.GraphRichTextHandler.WorkingControl;
                            UpdateRichTextBox(workingControl, new Size(_inlineEditControl.Width * 2, _inlineEditControl.Height));
                            if (workingControl.Width > 0 && workingControl.Height > 0)
                            {
                                var textSize = workingControl.MeasureText(graphics, workingControl.Bounds, workingControl.Bounds, GraphRectangleUnits);
                                float maxRowHeight;
                                var innerRectangle = GetContentRectangle(graphics);
                                var widths = GetColumnWidths(graphics, innerRectangle.Height, out maxRowHeight);
                                var columnOn = 0;
                                var curveItem = ItemBeingEdited as LegendItem;
                                if (curveItem != null)
                                {
                                    var index = FindLegendItemIndex(curveItem);
                                    if (index >= 0)
                                    {
                                        float symbolWidth;
                                        GetLegendItemSize(graphics, index, out symbolWidth);
                                        if (symbolWidth + textSize.Width > widths[columnOn])
                                        {
                                            widths[columnOn] = symbolWidth + textSize.Width;
                                        }
                                        if (symbolWidth + textSize.Width > _inlineEditControl.Size.Width)
                                        {
                                            _inlineEditControl.Size = new Size(textSize.Width, _inlineEditControl.Height);
                                            Redraw(ForceUpdate.No, RequireRegenerateBitmap.Yes);
                                        }
                                    }
                                }
                                else
                                {
                                    var legendTitle = ItemBeingEdited as LegendTitle;
                                    if (legendTitle != null)
                                    {
                                        var titleSize = GetTitleSize();
                                        _inlineEditControl.Size = new Size((int)Math.Ceiling(titleSize.Width), _inlineEditControl.Height);
                                        Redraw(ForceUpdate.No, RequireRegenerateBitmap.Yes);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        Parent.UnlockResults(graphLock);
                    }
                }
            }
        }

        /// <summary>
        /// The title band returns the title's handler. The column is the first whose right edge
        /// lies beyond the point, with the last column catching everything further right. The row
        /// is the offset divided by the row height, clamped to the last row. Items are
        /// column-major: with 4 rows, column 1 and row 2 give item 6. While AutoSizeOnce is
        /// pending, no item is reported.
        /// </summary>
        private HitTestResult TestMouseOverItem(Point point, Graphics graphics, RectangleF innerRectangle)
        {
            lock (_key)
            {
                if (AutoSizeOnce)
                {
                    return new HitTestResult(this, 0);
                }
                if (HasTitleToDisplay)
                {
                    var titleSize = GetTitleSize(graphics);
                    if (point.Y < innerRectangle.Y + titleSize.Height) // on title
                    {
                        return new HitTestResult(this, 1, Title.ItemHandler);
                    }
                    innerRectangle = RemoveTitleFromRectangle(titleSize, innerRectangle);
                }
                float maxHeight;
                var columnWidths = GetColumnWidths(graphics, innerRectangle.Height, out maxHeight);
                var columnIndex = columnWidths.Length - 1;
                var columnX = innerRectangle.X;
                for (var i = 0; i < columnWidths.Length - 1; i++)
                {
                    var columnNextX = columnX + columnWidths[i];
                    if (point.X < columnNextX)
                    {
                        columnIndex = i;
                        break;
                    }
                    columnX = columnNextX;
                }
                if (_cachedLegendItems != null)
                {
                    var row = (int)Math.Floor(((double)point.Y - innerRectangle.Y) / maxHeight);
                    var rowCount = GetRowCount(innerRectangle.Height, maxHeight);
                    if (!(row < rowCount))
                    {
                        row = rowCount - 1;
                    }
                    var itemIndex = row + (columnIndex * rowCount);
                    if (itemIndex >= 0 && itemIndex < _cachedLegendItems.Count)
                    {
                        return new HitTestResult(this, 1, _cachedLegendItems[itemIndex].ItemHandler);
                    }
                }
                return new HitTestResult(this, 0);
            }
        }

        /// <summary>
        /// Floors height divided by item height and never returns 0. Example: 95 / 22 gives 4, and
        /// 15 / 22 gives 1. A zero item height also gives 1.
        /// </summary>
        private int GetRowCount(float height, float maxItemHeight)
        {
            if (FloatRange.IsValueZero(maxItemHeight))
            {
                return 1;
            }
            var rowCount = (int)(height / maxItemHeight);
            return rowCount == 0 ? 1 : rowCount;
        }

        /// <summary>
        /// Like the public hit test, but it returns the item itself and the rectangle where the
        /// edit box should go.
        /// </summary>
        private LegendItemBase TestMouseOver(Point point, MainGraph mainGraph, out Rectangle itemRect)
        {
            LegendItemBase item = null;
            itemRect = Rectangle.Empty;
            var result = base.TestMouseOver(point, mainGraph, SizingAction.None);
            if (result.DisplayObject != null)
            {
                if (result.SizingAction == SizingAction.None)
                {
                    using (var graphics = Parent.ParentControl.CreateGraphics())
                    {
                        var contentRectangle = GetContentRectangle(graphics);
                        if (contentRectangle.Contains(point.X, point.Y))
                        {
                            item = TestMouseOverItem(point, graphics, contentRectangle, out itemRect);
                        }
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Maps the point as the other overload does, but without clamping the row. The text
        /// rectangle starts after the symbol area and spans the rest of the column; preceding
        /// column widths are summed for its x. Example: symbol 12, gap 2 and border 2 give a
        /// 16-pixel offset, so an 80-wide column leaves a 64-wide text rectangle.
        /// </summary>
        private LegendItemBase TestMouseOverItem(Point point, Graphics graphics, RectangleF innerRectangle, out Rectangle itemRect)
        {
            lock (_key)
            {
                itemRect = Rectangle.Empty;
                if (AutoSizeOnce)
                {
                    return null;
                }
                CacheLegendItems(graphics, null);
                if (_cachedLegendItems != null)
                {
                    if (HasTitleToDisplay)
                    {
                        var titleSize = GetTitleSize(graphics);
                        if (point.Y < innerRectangle.Y + titleSize.Height) // on title
                        {
                            itemRect = new Rectangle((int)GetTitleX(innerRectangle, titleSize), (int)Math.Floor(innerRectangle.Y), (int)Math.Ceiling(titleSize.Width), (int)Math.Ceiling(titleSize.Height));
                            return Title;
                        }
                        innerRectangle = RemoveTitleFromRectangle(titleSize, innerRectangle);
                    }
                    float maxHeight;
                    var columnWidths = GetColumnWidths(graphics, innerRectangle.Height, out maxHeight);
                    var columnIndex = columnWidths.Length - 1;
                    var columnX = innerRectangle.X;
                    for (var i = 0; i < columnWidths.Length - 1; i++)
                    {
                        if (point.X < columnX + columnWidths[i])
                        {
                            columnIndex = i;
                            break;
                        }
                        columnX += columnWidths[i];
                    }
                    var row = (int)Math.Floor(((double)point.Y - innerRectangle.Y) / maxHeight);
                    var rowCount = GetRowCount(innerRectangle.Height, maxHeight);
                    var itemIndex = row + (columnIndex * rowCount);
                    if (itemIndex < _cachedLegendItems.Count)
                    {
                        var item = _cachedLegendItems[itemIndex];
                        var symbolSettings = GetSymbolSettings(graphics, item);
                        var symbolRealWidth = symbolSettings.SymbolSize.Width + symbolSettings.ExtraSymbolSize.Width + symbolSettings.SymbolExtraWidth + SymbolBorder;
                        var x = innerRectangle.X + symbolRealWidth;
                        for (int cn = 0; cn < columnIndex; cn++)
                        {
                            x += columnWidths[cn];   // Don't just use innerRectangle.X + symbolRealWidth, the other widths can overlap.
                        }
                        var y = innerRectangle.Y + (row * maxHeight) + SymbolBorder;
                        itemRect = new Rectangle((int)Math.Floor(x), (int)Math.Floor(y), (int)(Math.Ceiling(columnWidths[columnIndex]) - symbolRealWidth), (int)Math.Ceiling(maxHeight));
                        return item;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The title spans the full content width in its band. Item k sits at row k % rows and
        /// column k / rows, so with 4 rows item 6 is at row 2 in column 1. Here the symbol border
        /// is scaled by FontRatio. An item whose column is out of range gives an empty rectangle.
        /// </summary>
        private Rectangle GetItemLocation(LegendItemBase itemToFind, out RectangleF innerRectangle)
        {
            lock (_key)
            {
                var itemRect = Rectangle.Empty;
                using (var graphics = Parent.ParentControl.CreateGraphics())
                {
                    var titleSize = GetTitleSize();
                    innerRectangle = GetContentRectangle(graphics);
                    if (itemToFind is LegendTitle)
                    {
                        itemRect = new Rectangle((int)GetTitleX(innerRectangle, titleSize), (int)innerRectangle.Y, (int)innerRectangle.Width, (int)titleSize.Height);
                    }
                    else
                    {
                        innerRectangle = RemoveTitleFromRectangle(titleSize, innerRectangle);
                        var itemOn = FindLegendItemIndex(itemToFind as LegendItem);
                        if (itemOn >= 0)
                        {
                            float maxHeight;
                            var columnWidths = GetColumnWidths(graphics, innerRectangle.Height, out maxHeight);
                            var rowCount = GetRowCount(innerRectangle.Height, maxHeight);
                            var row = itemOn % rowCount;
                            var columnIndex = itemOn / rowCount;
                            if (columnIndex >= 0 && columnIndex < columnWidths.Length)
                            {
                                var edge = SymbolBorder * FontRatio;
                                var symbolSettings = GetSymbolSettings(graphics, itemToFind as LegendItem);
                                var symbolRealWidth = symbolSettings.SymbolSize.Width + symbolSettings.ExtraSymbolSize.Width + symbolSettings.SymbolExtraWidth + edge;
                                var x = innerRectangle.X + symbolRealWidth;
                                for (int cn = 0; cn < columnIndex; cn++)
                                {
                                    x += columnWidths[cn];   // Don't just use innerRectangle.X + symbolRealWidth, the other widths can overlap.
                                }
                                var y = innerRectangle.Y + (row * maxHeight) + edge;
                                itemRect = new Rectangle((int)Math.Floor(x), (int)Math.Floor(y), (int)(Math.Ceiling(columnWidths[columnIndex]) - symbolRealWidth), (int)Math.Ceiling(maxHeight));
                            }
                        }
                    }
                }
                return itemRect;
            }
        }

        /// <summary>
        /// Inset by the same scaled EdgeSpace as DrawContents, so hit testing lines up with what is
        /// drawn.
        /// </summary>
        private RectangleF GetContentRectangle(Graphics graphics)
        {
            var edge = EdgeSpace * FontRatio;
            var innerRectangle = GetInsideRectangle(graphics);
            innerRectangle.Inflate(-edge, -edge);
            return innerRectangle;
        }

        /// <summary>
        /// Creates its own Graphics from the parent control. Returns an empty size without a title
        /// or without a control.
        /// </summary>
        private SizeF GetTitleSize()
        {
            var titleSize = SizeF.Empty;
            if (HasTitleToDisplay)
            {
                if (Parent != null && Parent.ParentControl != null)
                {
                    using (var graphics = Parent.ParentControl.CreateGraphics())
                    {
                        titleSize = GetTitleSizeFromBox(graphics);
                    }
                }
            }
            return titleSize;
        }

        private SizeF GetTitleSize(Graphics graphics)
        {
            var titleSize = SizeF.Empty;
            if (HasTitleToDisplay)
            {
                titleSize = GetTitleSizeFromBox(graphics);
            }
            return titleSize;
        }

        /// <summary>
        /// Loads the title into the shared working control at an unlimited size and measures it
        /// against the parent control's bounds.
        /// </summary>
        private SizeF GetTitleSizeFromBox(Graphics graphics)
        {
            var workingControl = Parent.GraphRichTextHandler.WorkingControl;
            UpdateTitleRichTextBox(workingControl, new Size(int.MaxValue, int.MaxValue));
            var canvas = new Rectangle(Parent.ParentControl.Location, Parent.ParentControl.Size);
            var titleSize = (SizeF)workingControl.MeasureText(graphics, canvas, canvas, GraphRectangleUnits);
            return titleSize;
        }

        /// <summary>
        /// Package title text is loaded as it is; anything else is packaged by MakeTitleRichText.
        /// </summary>
        private void UpdateTitleRichTextBox(RichTextBox richTextBox, Size size)
        {
            richTextBox.Size = size;
            var backgroundColor = GetActualBackgroundColor();
            var overriddenLegendText = Title.OverriddenLegendText;
            richTextBox.Rtf = RichTextHandler.IsRichTextPackage(overriddenLegendText) ? overriddenLegendText : MakeTitleRichText();
            richTextBox.BackColor = backgroundColor;
        }

        /// <summary>
        /// Example: y 10 and height 100 with a title 20 high become y 30 and height 80.
        /// </summary>
        private RectangleF RemoveTitleFromRectangle(SizeF titleSize, RectangleF legendRect)
        {
            return new RectangleF(legendRect.X, legendRect.Y + titleSize.Height, legendRect.Width, legendRect.Height - titleSize.Height);
        }

        /// <summary>
        /// Creates the lists when either is missing and writes the title slot first. Each item is
        /// then measured only when its slot is missing or was emptied by an edit. Locations are
        /// stored relative to the content rectangle. New entries are appended, which relies on
        /// items being visited in order so that slot i + offset lines up.
        /// </summary>
        private void CacheTextSizes(Graphics graphics)
        {
            if (_cachedItemTextSizes == null || _cachedItemLocations == null)
            {
                _cachedItemLocations = new List<RectangleF>();
                _cachedItemTextSizes = new List<SizeF>();
            }
            var savedState = graphics.Save();
            try
            {
                CacheTitleSize(graphics);
                for (var i = 0; i < _cachedLegendItems.Count; i++)
                {
                    var alreadyCached = i + LegendItemOffset < _cachedItemTextSizes.Count;
                    if (!alreadyCached || _cachedItemTextSizes[i + LegendItemOffset].IsEmpty)
                    {
                        var size = (GetTextSizeFromBox(graphics, _cachedLegendItems[i]));
                        RectangleF innerRectangle;
                        var rectLocation = GetItemLocation(_cachedLegendItems[i], out innerRectangle);
                        if (!alreadyCached)
                        {
                            _cachedItemTextSizes.Add(size);
                            _cachedItemLocations.Add(new RectangleF(rectLocation.X - innerRectangle.X, rectLocation.Y - innerRectangle.Y, rectLocation.Width, rectLocation.Height));
                        }
                        else
                        {
                            _cachedItemTextSizes[i + LegendItemOffset] = size;
                            _cachedItemLocations[i + LegendItemOffset] = new RectangleF(rectLocation.X - innerRectangle.X, rectLocation.Y - innerRectangle.Y, rectLocation.Width, rectLocation.Height);
                        }
                    }
                }
            }
            finally
            {
                graphics.Restore(savedState);
            }
        }

        /// <summary>
        /// Slot 0 is added only to an empty list, otherwise it is overwritten, so the title never
        /// shifts the items already stored.
        /// </summary>
        private void CacheTitleSize(Graphics graphics)
        {
            if (HasTitleToDisplay)
            {
                var titleSize = GetTitleSize(graphics);
                if (_cachedItemTextSizes.Count == 0)
                {
                    _cachedItemLocations.Add(new RectangleF(PointF.Empty, titleSize));
                    _cachedItemTextSizes.Add(titleSize);
                }
                else
                {
                    _cachedItemLocations[0] = new RectangleF(PointF.Empty, titleSize);
                    _cachedItemTextSizes[0] = titleSize;
                }
            }
        }

        /// <summary>
        /// Without replaceOnly, everything is discarded and built again; with it, only null slots
        /// are filled. Nothing is rendered when the inside rectangle is 4 pixels or less in either
        /// direction. Each image is at least as large as the cached text size, so edited text that
        /// grew is not cut off.
        /// </summary>
        private void CreateBitmaps(Graphics graphics, GraphObjectsEnabled whatToDraw, bool replaceOnly)
        {
            if (!replaceOnly)
            {
                DeleteBitmaps();
                _bitmaps = new List<Bitmap>();
                _cachedIsSelected = new List<bool>();
            }
            var rectangle = GetInsideRectangle(graphics);
            if (rectangle.Width > 4 && rectangle.Height > 4 && _cachedLegendItems != null)
            {
                var edge = EdgeSpace * FontRatio;
                rectangle.Inflate(-edge, -edge);
                var savedState = graphics.Save();
                try
                {
                    var workingControl = Parent.GraphRichTextHandler.WorkingControl;
                    CreateTitleBitmap(graphics, whatToDraw, workingControl);
                    for (var i = 0; i < _cachedLegendItems.Count; i++)
                    {
                        var size = GetTextSizeFromBox(graphics, _cachedLegendItems[i]);
                        size = new SizeF(Math.Max(size.Width, _cachedItemTextSizes[i + LegendItemOffset].Width), Math.Max(size.Height, _cachedItemTextSizes[i + LegendItemOffset].Height));
                        if (i + LegendItemOffset >= _bitmaps.Count)
                        {
                            AddBitmap(graphics, whatToDraw, workingControl, _cachedLegendItems[i], size);
                        }
                        else if (_bitmaps[i + LegendItemOffset] == null)
                        {
                            ReplaceLegendItemBitmap(i, graphics);
                        }
                    }
                }
                finally
                {
                    graphics.Restore(savedState);
                }
            }
        }

        /// <summary>
        /// A new title image is added only to an empty list, so it lands in slot 0 ahead of the
        /// items.
        /// </summary>
        private void CreateTitleBitmap(Graphics graphics, GraphObjectsEnabled whatToDraw, RichTextBoxWithRendering workingControl)
        {
            if (HasTitleToDisplay)
            {
                if (_bitmaps.Count == 0)
                {
                    var size = GetTitleSize(graphics);
                    AddBitmap(graphics, whatToDraw, workingControl, Title, size);
                }
                else if (_bitmaps[0] == null)
                {
                    ReplaceTitleBitmap(graphics);
                }
            }
        }

        /// <summary>
        /// A null image, which CreateBitmap returns for a zero-sized control, is not added, and
        /// neither is its selection flag.
        /// </summary>
        private void AddBitmap(Graphics graphics, GraphObjectsEnabled whatToDraw, RichTextBoxWithRendering workingControl, LegendItemBase item, SizeF size)
        {
            var bitmap = CreateBitmap(graphics, whatToDraw, workingControl, item, size);
            if (bitmap != null)
            {
                _bitmaps.Add(bitmap);
                _cachedIsSelected.Add(item.IsSelected);
            }
        }

        /// <summary>
        /// Fills the opaque background, renders the working control on top, then makes the
        /// background color transparent unless the legend has a border or the item is drawn as
        /// selected, so the highlight stays visible. The resolution is copied from the target
        /// Graphics so DrawImage at a point draws the image one to one.
        /// </summary>
        private Bitmap CreateBitmap(Graphics graphics, GraphObjectsEnabled whatToDraw, RichTextBoxWithRendering workingControl, LegendItemBase item, SizeF size)
        {
            var workingColor = UpdateRichTextBox(workingControl, item, new Size((int)Math.Abs(size.Width), (int)Math.Abs(size.Height)), whatToDraw, forceTextUpdate: false, changeColorsIfSelected: true);
            if (workingControl.Width > 0 && workingControl.Height > 0)
            {
                var bitmap = new Bitmap(workingControl.Width, workingControl.Height, PixelFormat.Format32bppArgb);
                bitmap.SetResolution(graphics.DpiX, graphics.DpiY);
                using (var bitmapGraphics = Graphics.FromImage(bitmap))
                {
                    var rectangle = new Rectangle(0, 0, workingControl.Width, workingControl.Height);
                    using (Brush backgroundBrush = new SolidBrush(workingColor))
                    {
                        bitmapGraphics.FillRectangle(backgroundBrush, rectangle);
                    }
                    workingControl.Render(bitmapGraphics, rectangle, rectangle, GraphRectangleUnits);
                }
                var selected = item.IsSelected && whatToDraw.Enabled(DrawingPart.LegendCurveSelection) && !IsInlineEditing;
                if (!_legend.AnyBorder && !selected)
                {
                    bitmap.MakeTransparent(workingColor);
                }
                return bitmap;
            }
            return null;
        }

        /// <summary>
        /// Scales the legend font by FontRatio. Callers wrap the result in using and dispose it
        /// themselves.
        /// </summary>
        private Font GetFont()
        {
            return _legend.Font.GetFont(FontRatio);
        }

        /// <summary>
        /// Font settings with the same scaling as GetFont, for building RTF font tables.
        /// </summary>
        private FontSettings GetFontSettings()
        {
            return new FontSettings(_legend.Font) { Size = _legend.Font.Size * FontRatio };
        }

        /// <summary>
        /// Result of GetSymbolSettings: the two symbol sizes, the gap before the text, and whether
        /// a line sample stands in for a symbol.
        /// </summary>
        private class SymbolSettings
        {
            public SizeF SymbolSize { get; set; }
            public SizeF ExtraSymbolSize { get; set; }
            public float SymbolExtraWidth { get; set; }
            public bool NeedsLine { get; set; }
        }

        #endregion
    }
}
