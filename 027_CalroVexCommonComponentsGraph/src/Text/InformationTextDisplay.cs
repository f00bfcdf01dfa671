using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using CalroVex.Utils;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// Caches the file items and the shown text on the UI thread so the properties can later be
    /// read from other threads without locks.
    /// </summary>
    internal class InformationTextDisplay : TextDisplay
    {
        #region Data Members

        private readonly InformationText _informationText;
        private SizeF _cachedSize;
        private List<GraphFileTextItem> _items;

        #endregion Data Members

        #region Construction

        /// <summary>
        /// ctor for fast serialization
        /// </summary>
        protected InformationTextDisplay()
        {
        }

        /// <summary>Constructor, optionally providing a parent object.</summary>
        /// <param name="parent">The parent object (in the object hierarchy) to hang this off of can be null.</param>
        /// <param name="informationText">The information text definition.</param>
        public InformationTextDisplay(MainGraph parent, InformationText informationText)
            : base(parent, informationText)
        {
            _informationText = informationText;
        }

        #endregion Construction

        #region Public Overrides and properties

        internal List<GraphTextItem> Items
        {
            get
            {
                // A new list is built on each call, so callers can't change the cached items; with
                // nothing cached, an empty list is returned rather than null.
                if (_items != null)
                {
                    List<GraphTextItem> items = new List<GraphTextItem>();
                    foreach (GraphFileTextItem gfti in _items)
                    {
                        items.Add(gfti.TextItem);
                    }
                    return items;
                }
                else
                {
                    return new List<GraphTextItem>();
                }
            }
        }

        /// <summary>
        /// Gets the ScalarId of the single item, or empty if not used.
        /// </summary>
        /// <value>
        /// The sample scalar id.
        /// </value>
        public Guid SampleScalarId { get; private set; }

        /// <summary>
        /// Gets whether any of the scalars support double-clicking for a result.
        /// </summary>
        public bool ToggleActionEnabled { get; private set; }

        /// <summary>
        /// Gets the associated variable id of the item.
        /// </summary>
        /// <value>
        /// The associated variable id.
        /// </value>
        public Guid AssociatedVariableId { get; private set; }

        /// <summary>
        /// Gets the associated variable relationship of the item.
        /// </summary>
        /// <value>
        /// The associated variable relationship.
        /// </value>
        public Guid AssociatedVariableRelationship { get; private set; }

        /// <summary>
        /// Clears cached values.
        /// </summary>
        public override void ClearCache()
        {
            // The cached size is cleared along with the items so GetRequiredSize measures the new
            // text instead of returning the old size.
            _cachedSize = SizeF.Empty;
            this.DisconnectTextItems();
            _items = null;

            base.ClearCache();
        }

        /// <summary>
        /// Determines the required size of this graph object.  Ie, how big it will
        /// be when drawn out including margin, etc.
        /// </summary>
        /// <param name="graphics">A graphics for measuring.</param>
        /// <param name="whatToDraw">A interface to an object which can control what part of the object should be displayed.</param>
        /// <returns>The required size.</returns>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            // SizeF.Empty means "not cached"; a real zero size would also fall through to the base
            // measurement.
            if (_cachedSize != SizeF.Empty)
            {
                return _cachedSize;
            }

            return base.GetRequiredSize(graphics, whatToDraw);
        }

        /// <summary>
        /// Requests that this graph object cache all text representation from
        /// the UI thread.  This ensures that the text will be available for future
        /// logic performed from any thread without calling this UI thread again.
        /// </summary>
        /// <param name="graphics">A graphics object with which to do the caching.</param>
        /// <param name="whatToDraw">A interface to an object which can control what part of the object should be displayed.</param>
        public override void CacheTextFromUiThread(Graphics graphics, GraphObjectsEnabled whatToDraw)
        {
            // The contents are refreshed before the base caching so the base measures the new
            // text.
            CacheContents ();

            base.CacheTextFromUiThread(graphics, whatToDraw);
        }

        /// <summary>
        /// Does the actual work to display this object.
        /// </summary>
        /// <param name="whatToDraw">A interface to an object which can control what part of the object should be displayed.</param>
        /// <returns></returns>
        protected override bool DoDisplay(IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull (whatToDraw, null);

            // Drawing is tied to the footer switch, in line with ObjectDrawingPart being Footer.
            return whatToDraw.Enabled (DrawingPart.Footer);
        }

        /// <summary>Draws selection handles around this object.</summary>
        /// <param name="graphics">the graphics object on which this footer is drawn.</param>
        /// <param name="whatToDraw">A interface to an object which can control what part of the object should be displayed.</param>
        protected override void DrawSelectionHandles(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            // The four corner handles are drawn gray on top of the normal handles so the corners
            // can be told apart.
            if (this.IsSelected && GraphDisplayObject.GetDoDrawSelectionHandles(whatToDraw))
            {
                RectangleF handleArea = this.Location;
                SizeF handleSize = this.GetHandleSize();

                GraphDisplayObject.DrawSelectionHandles(graphics, this.Location, this.GetHandleSize(), this.CanMove, this.CanSize);

                GraphDisplayObject.DrawSelectionHandle(graphics, new PointF(handleArea.X, handleArea.Y), handleSize, 1.0f, Brushes.Gray, Pens.Gray);
                GraphDisplayObject.DrawSelectionHandle(graphics, new PointF(handleArea.X, handleArea.Y + handleArea.Height), handleSize, 1.0f, Brushes.Gray, Pens.Gray);
                GraphDisplayObject.DrawSelectionHandle(graphics, new PointF(handleArea.X + handleArea.Width, handleArea.Y), handleSize, 1.0f, Brushes.Gray, Pens.Gray);
                GraphDisplayObject.DrawSelectionHandle(graphics, new PointF(handleArea.X + handleArea.Width, handleArea.Y + handleArea.Height), handleSize, 1.0f, Brushes.Gray, Pens.Gray);

            }
        }

        #endregion Public Overrides

        #region Private Functions

        /// <summary>
        /// Causes the text to cache the required information.
        /// </summary>
        private void CacheContents ()
        {
            // Parent is required because items, file count and the scalar all come from the graph.
            CheckParameter.ForNull (this.Parent, null);

            string text = string.Empty;

            // Items are replaced on every cache, so the properties reflect only the latest graph
            // state.
            _items = this.Parent.GetInformationTextItems ();
            if ((_items != null) && (_items.Count > 0))
            {
                this.ConnectTextItems ();

                int standardFileCount = this.Parent.StandardFileCount;

                this.SampleScalarId = _items [0].TextItem.Id;

                // The text comes from the first item only, and only when every file agrees with
                // it; otherwise the text is empty and the line is hidden.
                if (this.GetDoShowInformationText ())
                {
                    text = this.GetInformationTextValue (_items [0]);
                }
            }

            // The settings are remembered after the text is chosen; this resets SampleScalarId and
            // sets it again only when the first item is an InformationTextItem.
            RememberSettings ();

            // The comparison is made before SetText, since SetText replaces Text; a resize and
            // update are forced only when the text really changed.
            bool changedValue = (string.CompareOrdinal (_informationText.Text, text) != 0);
            _informationText.SetText (text);
            if (changedValue)
            {
                _informationText.RequiresResize = true;
                _informationText.ForceUpdate ();
            }
        }

        /// <summary>
        /// Takes important information from the result so that it can be accessed
        /// without using locks via a UI thread.
        /// </summary>
        private void RememberSettings ()
        {
            this.SampleScalarId = Guid.Empty;
            this.AssociatedVariableId = Guid.Empty;
            this.AssociatedVariableRelationship = Guid.Empty;

            this.ToggleActionEnabled = false;

            // The action is enabled if any item has a double-click handler, while the ids come
            // from the first item only.
            if ((_items != null) && (_items.Count > 0))
            {
                InformationTextItem feature = _items [0].TextItem as InformationTextItem;
                if (feature != null)
                {
                    this.SampleScalarId = feature.Id;
                    this.AssociatedVariableId = feature.AssociatedVariableId;
                    this.AssociatedVariableRelationship = feature.AssociatedVariableRelationship;
                }

                bool toggleActionEnabled = false;
                foreach (GraphFileTextItem textItem in _items)
                {
                    feature = textItem.TextItem as InformationTextItem;
                    if (feature != null)
                    {
                        if (feature.DoubleClicked != null)
                        {
                            toggleActionEnabled = true;
                            break;
                        }
                    }
                }
                this.ToggleActionEnabled = toggleActionEnabled;
            }
        }

        /// <summary>
        /// Gets the text to display for a item for this object.
        /// </summary>
        /// <param name="item">The item to respresent the object.</param>
        /// <returns>The text to be displayed.</returns>
        private string GetInformationTextValue (GraphFileTextItem item)
        {
            string valueString = string.Empty;

            Scalar scalar = this.Parent.GetInformationScalar (item);
            if (scalar != null)
            {
                // Binary (Base64-stored) values are shown as raw strings and never formatted as numbers.
                if (scalar.StorageType != ValueStorageType.Binary)
                {
                    if (scalar.VariableId != Guid.Empty)
                    {
                        // When the variable id is set but not registered, the raw string is used
                        // instead of the variable's number formatting.
                        IVariableDisplay variableDisplay = VariablesManager.Instance.FindVariable (scalar.VariableId);
                        if (variableDisplay != null)
                        {
                            valueString = variableDisplay.Format (
                                scalar.GetDouble (), this.Parent.ParentControl.Preferences, null, false, 0, false);
                        }
                        else
                        {
                            valueString = scalar.GetString ();
                        }
                    }
                    else
                    {
                        valueString = scalar.GetString ();
                    }
                }
                else
                {
                    valueString = scalar.GetString ();
                }
            }

            return valueString;
        }

        /// <summary>
        /// Used to determine whether to show an InformationText given the type.
        /// WhenToShow can be used with enabled scalars (TableHistory),  
        /// </summary>
        /// <returns>Whether or not the InformationText should be displayed.</returns>
        [SuppressMessage ("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Temporarily considered acceptable.")]
        private bool GetDoShowInformationText ()
        {
            bool show = false;

            if ((_items != null) && (_items.Count > 0))
            {
                int standardFileCount = this.Parent.StandardFileCount;

                GraphFileTextItem infoItem = _items [0];

                // The item is shown only when its WhenToShow includes Single or Multiple; with
                // neither flag it never shows.
                if ((infoItem.TextItem.WhenToShow & (GraphTextShow.IfAllSame | GraphTextShow.SingleFileOnly)) != 0)
                {
                    if (standardFileCount == 1)
                    {
                        // With only one file, any setting they are asking for is fine.
                        show = true;
                    }
                    else
                    {
                        // Safer with old file logic to ignore case where all scalars are not included.
                        if (_items.Count == standardFileCount)
                        {
                            // See if all values are the same, in which case we should show the item.
                            bool allSame = true;
                            // The values are compared as formatted strings, so values that format
                            // the same count as equal; for example, 1.001 and 1.002 shown to two
                            // places both give "1.00".
                            string baseValue = this.GetInformationTextValue (_items [0]);

                            for (int i = 1; i < _items.Count; i++)
                            {
                                if (_items [i].TextItem.Id == _items [0].TextItem.Id)
                                {
                                    string i1ValueString = this.GetInformationTextValue (_items [i]);
                                    // This is a culture-sensitive comparison, unlike the ordinal
                                    // one used when the text is stored.
                                    if (string.Compare (i1ValueString, baseValue) != 0)
                                    {
                                        allSame = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    // Strange setup, that is multiple scalars per file.  This
                                    // should probably never happen.  return that they differ, primarily
                                    // because a multiscalar setup should not be called.
                                    allSame = false;
                                    break;
                                }
                            }
                            show = allSame;
                        }
                    }
                }
            }

            return show;
        }

        public override void OnMouseDoubleClick(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, out object actionRequired)
        {
            CheckParameter.ForNull(e, null);
            CheckParameter.ForNull(mainGraphDisplay, null);

            if (_items != null && _items.Count > 0)
            {
                InformationTextItem itemValue = _items[0].TextItem as InformationTextItem;
                if (itemValue != null)
                {
                    if (itemValue.DoubleClicked != null)
                    {
                        // Route the action through the application's command handler when one is available.
                        ICmdConsumer formWithHandleCmd = MainApp.App as ICmdConsumer;
                        if (formWithHandleCmd != null)
                        {
                            formWithHandleCmd.HandleCmd(new MenuItemWrapper ("InformationTextAction"));
                        }
                        else
                        {
                            itemValue.DoubleClicked(this, EventArgs.Empty);
                        }
                    }
                }
            }
            // A double-click never asks the caller for a further action.
            actionRequired = null;
        }

        /// <summary>
        /// Connects the text items in preparation for a cache.
        /// </summary>
        private void ConnectTextItems()
        {
            // InformationText no longer has items to connect.
        }

        /// <summary>
        /// Disconnects the text items from a cache operation.
        /// </summary>
        private void DisconnectTextItems()
        {
            // InformationText no longer has items to connect.
        }

        /// <summary>
        /// Responds to a new results being added.
        /// </summary>
        /// <param name="sender">The object calling this method.</param>
        /// <param name="e">The was a change.</param>
        private void Results_Changed(object sender, MultipleEventArgs e)
        {
            // Only the last scalar change in the batch is examined.
            ScalarChangedEventArgs sce = e.GetLastOccurrence (1) as ScalarChangedEventArgs;
            if (sce != null)
            {
                if ((_items != null) && (_items.Count > 0))
                {
                    // Only the first item's scalar is watched, in line with the
                    // one-scalar-per-file rule applied when deciding whether to show.
                    Guid scalarId = _items[0].TextItem.Id;   // As there is only one, can have one if.

                    if (scalarId == sce.ScalarId)
                    {
                        (this.Definition as InformationText).ForceUpdate ();
                    }
                }
            }
        }

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="isDisposing"></param>
        protected override void Dispose(bool isDisposing)
        {
            // Kept in step with ClearCache so that connect and disconnect stay paired if items
            // gain connections.
            DisconnectTextItems();

            base.Dispose(isDisposing);
        }

        #endregion Private Functions
    }

    /// <summary>
    /// Static helper functions to support inline editing.
    /// </summary>
    internal static class InlineEditSupport
    {
        /// <summary>
        /// Performs a series of tweaks on the menu item so that it is appropriate for inline editing use.
        /// </summary>
        /// <param name="mi"></param>
        /// <param name="graphObject"></param>
        /// <param name="additionalText">Additional text to append to the tooltip, if any.</param>
        /// <returns>Whether the tweaking was performed on a rich text support control.</returns>
        public static bool TweakMenuItem(MenuItemWrapper mi, BorderedGraphObject graphObject, string additionalText)
        {
            bool isTweaked = false;

            // Nothing is changed without a parent graph, because every tweak goes through its rich
            // text handler.
            if ((graphObject != null) && (graphObject.Parent != null))
            {
                switch (mi.MenuCmd)
                {
                    case "FontSize":
                    case "FontFamily":
                    case "FontLarger":
                    case "FontSmaller":
                    case "FontBold":
                    case "FontItalic":
                    case "FontUnderline":
                        isTweaked = TweakFontMenuItem(mi, graphObject, additionalText);
                        break;

                    case "Superscript":
                    case "Subscript":
                    case "AlignLeft":
                    case "AlignCenter":
                    case "AlignRight":
                        mi.Enabled = graphObject.IsInlineEditing;
                        if (graphObject.IsInlineEditing)
                        {
                            isTweaked = graphObject.Parent.GraphRichTextHandler.TweakMenuItem(mi, graphObject.Parent);
                        }
                        break;

                    case "FontFamilyItems":
                        // This is just to get toolbar up to date once.
                        TweakFontFamilyItems(mi, graphObject.Parent);

                        // Now do the normal tweaks
                        mi.Enabled = graphObject.IsInlineEditing;
                        isTweaked = true;
                        break;

                    case "FontFamilyItem":
                        mi.Enabled = graphObject.IsInlineEditing;
                        isTweaked = true;
                        break;

                    case "BackgroundColor":
                        // Most commands are enabled only during inline editing, so the toolbar
                        // reflects the text being edited.
                        if (graphObject.Parent != null)
                        {
                            bool isEnabled = graphObject.IsInlineEditing;

                            mi.Enabled = isEnabled;

                            if (isEnabled)
                            {
                                graphObject.Parent.GraphRichTextHandler.TweakBackgroundColor(mi);
                            }

                            mi.FeatureName = GetToolTipTitle(mi, additionalText);

                            isTweaked = true;
                        }
                        break;

                    case "BackgroundColorPicker":
                                                            // The picker is refreshed even when not editing,
                                                            // unlike the other commands.
                                                            graphObject.Parent.GraphRichTextHandler.TweakBackgroundColorPicker (mi, graphObject.Parent);
                        // The background picker also needs a border to be present, since the
                        // background is drawn inside the border area.
                        mi.Enabled = graphObject.IsInlineEditing && graphObject.AnyBorder;
                        isTweaked = true;
                        break;

                    case "TextColorPicker":
                                isTweaked = graphObject.Parent.GraphRichTextHandler.TweakMenuItem (mi, graphObject.Parent);
                        mi.Enabled = graphObject.IsInlineEditing;
                        break;

                    case "TextColor":
                        mi.Enabled = graphObject.IsInlineEditing;
                        if (graphObject.IsInlineEditing)
                        {
                            isTweaked = graphObject.Parent.GraphRichTextHandler.TweakMenuItem(mi, graphObject.Parent);
                            mi.FeatureName = GetToolTipTitle(mi, additionalText);
                        }
                        break;
                }
            }

            return isTweaked;
        }
        
        /// <summary>
        /// Does the tweak of the gallery buttons.  Note that this will only work if
        /// we are not doing the tweaking from a worker thread.  Formerly the ToolBar was
        /// not used by InlineEdit so the caching was not done.  With InlineEdit, frequent
        /// calls to the font family items will require non UI thread support.
        /// </summary>
        /// <param name="mi">A gallery-based menu item.</param>
        /// <param name="mainGraph">The source main graph.</param>
        public static void TweakFontFamilyItems(MenuItemWrapper mi, MainGraph mainGraph)
        {
            Divelements.SandRibbon.Gallery gallery = mi.ContainedClass as Divelements.SandRibbon.Gallery;
            if (gallery != null && mainGraph != null && mainGraph.ParentControl != null)
            {
                // Determine if the cache needs refreshing.
                if (gallery.Items.Count == 0)
                {
                    // The gallery list is normally constructed from the Format ribbon tab.
                    using (Graphics g = mainGraph.ParentControl.CreateGraphics())
                    {
                        FontHandler.FillFontFamilyItems(gallery, g);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a TweakMenuItem for a FontxxxxxMenuItem.
        /// </summary>
        /// <param name="mi">The menu item to tweak.</param>
        /// <param name="graphObject"></param>
        /// <param name="additionalText"></param>
        /// <returns>Whether the tweaking was actually done.</returns>
        public static bool TweakFontMenuItem(MenuItemWrapper mi, BorderedGraphObject graphObject, string additionalText)
        {
            bool isTweaked = false;

            string toolTipTitle = GetToolTipTitle(mi, additionalText);
            // Commands without a tooltip title are left untouched and report not tweaked.
            if (!string.IsNullOrEmpty (toolTipTitle))
            {
                mi.Enabled = graphObject.IsInlineEditing;
                if (graphObject.IsInlineEditing)
                {
                    isTweaked = graphObject.Parent.GraphRichTextHandler.TweakMenuItem(mi, graphObject.Parent);
                    if (isTweaked)
                    {
                        // The tooltip is set only when the handler accepted the item.
                        mi.FeatureName = toolTipTitle;
                    }
                }
            }

            return isTweaked;
        }
        
        /// <summary>
        /// Gets the appropriate tooltip text for the item.
        /// This is used for inline edit.
        /// </summary>
        /// <param name="mi"></param>
        /// <param name="additionalText"></param>
        /// <returns></returns>
        public static string GetToolTipTitle(MenuItemWrapper mi, string additionalText)
        {
            string toolTipTitle = string.Empty;

            switch (mi.MenuCmd)
            {
                case "FontSize":
                    toolTipTitle = Graph.Properties.Resources.FontSizeToolTip;
                    break;

                case "FontFamily":
                    toolTipTitle = Graph.Properties.Resources.FontFamilyToolTip;
                    break;

                case "FontLarger":
                    toolTipTitle = Graph.Properties.Resources.FontLargerToolTip;
                    break;

                case "FontSmaller":
                    toolTipTitle = Graph.Properties.Resources.FontSmallerToolTip;
                    break;

                case "FontBold":
                    toolTipTitle = Graph.Properties.Resources.FontBoldToolTip;
                    break;

                case "FontItalic":
                    toolTipTitle = Graph.Properties.Resources.FontItalicToolTip;
                    break;

                case "FontUnderline":
                    toolTipTitle = Graph.Properties.Resources.FontUnderlineToolTip;
                    break;

                case "TextColor":
                    toolTipTitle = Graph.Properties.Resources.TextColorToolTip;
                    break;

                case "BackgroundColor":
                    toolTipTitle = Graph.Properties.Resources.BackgroundColorToolTip;
                    break;
            }

            // Handle appending.
            if (!string.IsNullOrEmpty(toolTipTitle))
            {
                // Each resource string is a format pattern with one placeholder; for example,
                // "Bold {0}" with no extra text gives "Bold " and Trim turns it into "Bold".
                toolTipTitle = string.Format(toolTipTitle, string.IsNullOrEmpty(additionalText) ? string.Empty : additionalText);
                toolTipTitle = toolTipTitle.Trim();
            }

            return toolTipTitle;
        }

        /// <summary>
        /// This list must match the commands handled in TweakMenuItem; the font and colour commands
        /// accepted there also get tooltips.
        /// </summary>
        public static bool IsCommandSupported(string command)
        {
            bool isSupported = false;

            switch (command)
            {
                case "FontFamily":
                case "FontFamilyItems":
                case "FontFamilyItem":
                case "FontSize":
                case "FontLarger":
                case "FontSmaller":
                case "FontBold":
                case "FontItalic":
                case "FontUnderline":
                case "Superscript":
                case "Subscript":
                case "BackgroundColor":
                case "BackgroundColorPicker":
                case "TextColor":
                case "TextColorPicker":
                case "AlignLeft":
                case "AlignCenter":
                case "AlignRight":
                    isSupported = true;
                    break;
            }
            return isSupported;
        }
    }
}
