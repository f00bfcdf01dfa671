/*
 * Prepares ribbon text-formatting menu items for a bordered graph object, mostly by setting
 * whether they are enabled from the object's inline editing state. TweakMenuItem sends each item
 * by its MenuCmd string. The seven font commands go through TweakFontMenuItem, which needs a
 * non-empty title from GetToolTipTitle before it does anything. Most other commands are passed to
 * the parent graph's GraphRichTextHandler, some only while editing. TweakFontFamilyItems fills a
 * font gallery once, and IsCommandSupported names the same eighteen commands that TweakMenuItem
 * handles, so the two lists must be changed together.
 */
using System.Drawing;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// Support for consistent handling by TextBoxes, ChartLabels, etc of inline editing.
    /// </summary>
    internal static class InlineEditSupport
    {
        /// <summary>
        /// Tweaks a MenuItem
        /// </summary>
        /// <param name="mi">MenuItemWrapper to use.</param>
        /// <param name="graphObject">Graph Object associated with the required menu item</param>
        /// <param name="additionalText">Additional information to append to the ToolTips, if using defaults.</param>
        /// <returns>True if supported</returns>
        public static bool TweakMenuItem(MenuItemWrapper mi, BorderedGraphObject graphObject, string additionalText)
        {
            // succeeded stays false for a null object, a null Parent or an unlisted command, so
            // callers see all of these as unsupported.
            bool succeeded = false;
            // ReSharper disable once JoinNullCheckWithUsage
            if (graphObject!=null && graphObject.Parent!= null)
            {
                // ReSharper disable once SwitchStatementMissingSomeCases
                switch (mi.MenuCmd)
                {
                    // Each of these seven commands has a tooltip resource in GetToolTipTitle, and
                    // TweakFontMenuItem needs that title to be non-empty before it enables or
                    // changes the item.
                    case "FontSize":
                    case "FontFamily":
                    case "FontLarger":
                    case "FontSmaller":
                    case "FontBold":
                    case "FontItalic":
                    case "FontUnderline":
                        succeeded = TweakFontMenuItem(mi,graphObject,additionalText);
                        break;

                    // Outside inline editing the item is disabled and false is returned; while
                    // editing, the rich text handler's result is returned.
                    case "Superscript":
                    case "Subscript":
                    case "AlignLeft":
                    case "AlignCenter":
                    case "AlignRight":
                        mi.Enabled = graphObject.IsInlineEditing;
                        if(graphObject.IsInlineEditing)
                        {
                            succeeded = graphObject.Parent.GraphRichTextHandler.TweakMenuItem(mi, graphObject.Parent);
                        }
                        break;
                    // The gallery is filled even when not editing, so it already holds entries
                    // when editing starts; this case always reports success.
                    case "FontFamilyItems":
                        TweakFontFamilyItems(mi,graphObject.Parent);
                        mi.Enabled = graphObject.IsInlineEditing;
                        succeeded = true;
                        break;

                    case "FontFamilyItem":
                        mi.Enabled = graphObject.IsInlineEditing;
                        succeeded = true;
                        break;
                    // The tooltip title is set whether or not editing is active, so a disabled
                    // item still shows its tooltip; only the colour itself waits for editing.
                    case "BackgroundColor":
                        // ReSharper disable once UseNullPropagation
                        if(graphObject.Parent!=null)
                        {
                            bool isActive = graphObject.IsInlineEditing;
                            mi.Enabled = isActive;
                            if (isActive)
                            {
                                graphObject.Parent.GraphRichTextHandler.TweakBackgroundColor(mi);
                            }
                            mi.FeatureName = InlineEditSupport.GetToolTipTitle(mi, additionalText);
                            succeeded = true;
                        }
                        break;
                    // Unlike the other cases, the handler is called before the editing check and
                    // whatever the editing state is; being enabled also requires the object to
                    // have a border.
                    case "BackgroundColorPicker":
                        graphObject.Parent.GraphRichTextHandler.TweakBackgroundColorPicker(mi, graphObject.Parent);
                        mi.Enabled = graphObject.IsInlineEditing && graphObject.AnyBorder;
                        succeeded = true;
                        break;
                    // The handler's result is returned even when not editing, and Enabled is set
                    // afterwards, so the editing state overrides anything the handler set.
                    case "TextColorPicker":
                        succeeded = graphObject.Parent.GraphRichTextHandler.TweakMenuItem(mi, graphObject.Parent);
                        mi.Enabled = graphObject.IsInlineEditing;
                        break;
                    // Both the handler call and the tooltip title depend on editing, so a disabled
                    // TextColor item keeps its earlier FeatureName.
                    case "TextColor":
                        mi.Enabled = graphObject.IsInlineEditing;
                        if(graphObject.IsInlineEditing)
                        {
                            succeeded = graphObject.Parent.GraphRichTextHandler.TweakMenuItem(mi, graphObject.Parent);
                            mi.FeatureName = InlineEditSupport.GetToolTipTitle(mi,additionalText);
                        }
                        break;
                }
            }

            return succeeded;
        }

        public static void TweakFontFamilyItems(MenuItemWrapper mi,MainGraph mainGraph)
        {
            // Any ContainedClass that is not a SandRibbon Gallery, or a graph without a parent
            // control, leaves the item unchanged.
            Divelements.SandRibbon.Gallery gallery = mi.ContainedClass as Divelements.SandRibbon.Gallery;
            if(gallery!=null && mainGraph!=null && mainGraph.ParentControl!=null)
            {
                // The empty check makes filling happen once, and later calls reuse the filled
                // gallery. The Graphics created for measuring is disposed when the using block
                // ends.
                if(gallery.Items.Count == 0)
                {
                    using(Graphics g = mainGraph.ParentControl.CreateGraphics())
                    {
                        FontHandler.FillFontFamilyItems(gallery,g);
                    }
                }
            }
        }

        /// <summary>
        /// Tweaks the given font related menu item.
        /// </summary>
        /// <param name="mi">MenuItemWrapper to tweak.</param>
        /// <param name="graphObject">text object</param>
        /// <param name="additionalText">Additional information to append to the ToolTips, if using defaults.</param>
        /// <returns>True if successfully modified this menu item.</returns>
        public static bool TweakFontMenuItem(MenuItemWrapper mi, BorderedGraphObject graphObject,string additionalText)
        {
            bool success = false;
            // The title also acts as a filter: an empty title (a command with no tooltip resource)
            // leaves Enabled unchanged and returns false.
            string title = GetToolTipTitle(mi, additionalText);
            if (!string.IsNullOrEmpty(title))
            {
                // Enabled should be determined by whether or not we are in inline editing mode on the object in question
                mi.Enabled = graphObject.IsInlineEditing;
                if (graphObject.IsInlineEditing)
                {
                    success = graphObject.Parent.GraphRichTextHandler.TweakMenuItem(mi, graphObject.Parent);
                    // FeatureName is replaced only when the handler accepted the item, so a
                    // refused item keeps its earlier tooltip.
                    if (success)
                    {
                        mi.FeatureName = title;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Gets the tool tip title string for a given menu Item.
        /// </summary>
        /// <param name="mi">MenuItemWrapper to get the string for.</param>
        /// <param name="additionalText">Additional Information to add to the tool tip</param>
        /// <returns>string for the Tooltip title</returns>
        public static string GetToolTipTitle(MenuItemWrapper mi, string additionalText)
        {
            string title = string.Empty;
            // Only nine commands have titles. Any other command, including the pickers and
            // alignment commands, gets an empty string, and the formatting step below is skipped.
            switch (mi.MenuCmd)
            {
                case "FontSize":
                    title = Properties.Resources.FontSizeToolTip;
                    break;
                case "FontFamily":
                    title = Properties.Resources.FontFamilyToolTip;
                    break;
                case "FontLarger":
                    title = Properties.Resources.FontLargerToolTip;
                    break;
                case "FontSmaller":
                    title = Properties.Resources.FontSmallerToolTip;
                    break;
                case "FontBold":
                    title = Properties.Resources.FontBoldToolTip;
                    break;
                case "FontItalic":
                    title = Properties.Resources.FontItalicToolTip;
                    break;
                case "FontUnderline":
                    title = Properties.Resources.FontUnderlineToolTip;
                    break;
                case "TextColor":
                    title = Properties.Resources.TextColorToolTip;
                    break;
                case "BackgroundColor":
                    title = Properties.Resources.BackgroundColorToolTip;
                    break;
            }

            if (!string.IsNullOrEmpty(title))
            {
                // The resource is used as a format string, with additionalText (or an empty
                // string) in its first placeholder, and Trim removes the spacing left around an
                // empty insert. For example, if a resource were "Bold {0}" and there were no
                // additional text, it would become "Bold " and then "Bold".
                title = string.Format(title, string.IsNullOrEmpty(additionalText) ? string.Empty : additionalText);
                title = title.Trim();
            }
            return title;
        }

        /// <summary>
        /// Returns true only for the eighteen names listed below; any other string, including null,
        /// falls through and returns false.
        /// </summary>
        public static bool IsCommandSupported(string command)
        {
            bool supported = false;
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
                    supported = true;
                    break;
            }
            return supported;
        }
    }
}
