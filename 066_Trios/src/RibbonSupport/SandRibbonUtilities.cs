/*
 * Looks up ribbon parts by comparing strings with a tab's name or with the text of a Tag. FindTab
 * scans only the top-level tabs. FindChunk and FindControl both walk AllWidgets, a lazy
 * depth-first walk that yields each chunk and then every item nested inside it. The first match in
 * tab order, then chunk order, wins, and a null ribbon gives null from every finder.
 */
using System.Collections.Generic;
using Divelements.SandRibbon;

namespace CalroVex.RibbonSupport
{
    /// <summary>
    /// Finds the parts of a ribbon: a tab by name or tag, a chunk by tag, and a widget by its tag
    /// (the command it carries), searching every tab, chunk and nested item.
    /// </summary>
    public static class SandRibbonUtilities
    {
        public static RibbonTab FindTab(Ribbon ribbon, string tabName)
        {
            if (ribbon == null)
            {
                return null;
            }
            foreach (RibbonTab tab in ribbon.Tabs)
            {
                // A tab matches by Name or by Tag text; a tab whose Tag is null can only match by
                // name.
                if (tab.Name == tabName || (tab.Tag != null && tab.Tag.ToString() == tabName))
                {
                    return tab;
                }
            }
            return null;
        }

        public static RibbonChunk FindChunk(Ribbon ribbon, string chunkName)
        {
            // The walk yields the items inside chunks as well as the chunks; the cast keeps only
            // chunks, so an item whose tag has the same text is passed over.
            foreach (WidgetBase widget in AllWidgets(ribbon))
            {
                RibbonChunk chunk = widget as RibbonChunk;
                if (chunk != null && IsTagged(chunk, chunkName))
                {
                    return chunk;
                }
            }
            return null;
        }

        public static WidgetBase FindControl(Ribbon ribbon, string tag)
        {
            foreach (WidgetBase widget in AllWidgets(ribbon))
            {
                // The first widget in walk order wins, and it may be a chunk; later widgets with
                // the same tag text are never reached.
                if (IsTagged(widget, tag))
                {
                    return widget;
                }
            }
            return null;
        }

        private static bool IsTagged(WidgetBase widget, string tag)
        {
            // A non-string Tag matches when its ToString text equals the tag; a null Tag never
            // matches, not even a null tag.
            return widget.Tag != null && widget.Tag.ToString() == tag;
        }

        /// <summary>
        /// Every widget of the ribbon, each chunk before its items.
        /// </summary>
        internal static IEnumerable<WidgetBase> AllWidgets(Ribbon ribbon)
        {
            // An empty sequence rather than an exception, which is how FindChunk and FindControl
            // return null for a null ribbon.
            if (ribbon == null)
            {
                yield break;
            }
            foreach (RibbonTab tab in ribbon.Tabs)
            {
                foreach (WidgetBase chunk in tab.Chunks)
                {
                    foreach (WidgetBase widget in WithChildren(chunk))
                    {
                        yield return widget;
                    }
                }
            }
        }

        private static IEnumerable<WidgetBase> WithChildren(WidgetBase widget)
        {
            yield return widget;

            IEnumerable<WidgetBase> children = null;
            // ParentWidgetBase is tested before MenuItem; any other widget is a leaf and yields
            // only itself.
            ParentWidgetBase parent = widget as ParentWidgetBase;
            MenuItem menuItem = widget as MenuItem;
            if (parent != null)
            {
                children = parent.Items;
            }
            else if (menuItem != null)
            {
                children = menuItem.Items;
            }

            if (children != null)
            {
                foreach (WidgetBase child in children)
                {
                    // Each child comes before its own descendants, and each level of nesting adds
                    // one iterator level.
                    foreach (WidgetBase descendant in WithChildren(child))
                    {
                        yield return descendant;
                    }
                }
            }
        }
    }
}
