using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;
using Divelements.SandRibbon;
using CalroVex.CommonComponents.Graph.Controls;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;


namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Handles all changes to the font.
    /// </summary>
    public static class FontHandler
    {
        /// <summary>
        /// Combo box entry wrapping a family, so the drop-down shows the family name through
        /// ToString.
        /// </summary>
        private class FontFamilyInformation
        {
            #region Constructor

            public FontFamilyInformation(FontFamily fontFamily)
            {
                FontFamily = fontFamily;
            }

            #endregion

            #region Properties
            public FontFamily FontFamily { get; private set; }

            #endregion

            #region Object Methods

            public override string ToString()
            {
                return FontFamily.Name;
            }
            #endregion
        }

        /// <summary>
        /// Combo box entry wrapping a size, shown in the current culture's number format.
        /// </summary>
        private class FontSizeInformation
        {
            #region Constructor

            public FontSizeInformation(int fontSize)
            {
                FontSize = fontSize;
            }

            #endregion

            #region Properties
            public int FontSize { get; private set; }

            #endregion

            #region Object Methods

            public override string ToString()
            {
                return FontSize.ToString(CultureInfo.CurrentCulture);
            }
            #endregion
        }

        #region Draw with Ribbon Control

        /// <summary>
        /// Stores the available font families.
        /// </summary>
        /// <param name="mi">To the gallery in the ribbon</param>
        /// <param name="control">On which the graph is drawn</param>
        /// <returns>True if collection was created, false otherwise.</returns>
        public static bool TweakFontFamilyItems(MenuItemWrapper mi, Control control)
        {
            bool result = false;
            var gallery = mi.ContainedClass as Gallery;

            // Fills the gallery only once; a gallery that already has items is left as is and
            // false is returned.
            if (gallery != null && control != null
                && gallery.Items.Count == 0)
            {
                // The Graphics object is needed only to measure names and is disposed straight
                // after filling.
                using (Graphics graphics = control.CreateGraphics())
                {
                    FillFontFamilyItems(gallery, graphics);
                }
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Fills the available font families.
        /// </summary>
        /// <param name="gallery">To the gallery in the ribbon</param>
        /// <param name="graphics">On which the graph is drawn</param>
        public static void FillFontFamilyItems(Gallery gallery, Graphics graphics)
        {
            // Every installed family gets a button, so item count and order follow the installed
            // collection.
            FontFamily[] fontFamilies;
            using (InstalledFontCollection installedFontCollection = new InstalledFontCollection())
            {
                fontFamilies = installedFontCollection.Families;
            }

            float width = 0;
            float height = 0;
            // The array is sized to the family count, so every slot is filled by the loop.
            WidgetBase[] widgetBases = new WidgetBase[fontFamilies.Length];
            int numOfItems = 0;

            foreach (FontFamily fontFamily in fontFamilies)
            {
                widgetBases[numOfItems] = CreateFontButton(fontFamily);

                // Width is collected but only the tallest height is used below; GetFontNameSize
                // always reports the same height.
                SizeF tempSize = GetFontNameSize(fontFamily, widgetBases[numOfItems].Font, graphics);

                width = Math.Max(width, tempSize.Width);
                height = Math.Max(height, tempSize.Height);

                numOfItems++;
            }

            // Every button gets the same size so rows line up; the width leaves room for the
            // vertical scroll bar.
            Size minimumSize = new Size(gallery.ViewportSize.Width - SystemInformation.VerticalScrollBarWidth, (int)Math.Ceiling(height));
            for (int i = 0; i < widgetBases.Length; i++)
            {
                FontGalleryButton button = widgetBases[i] as FontGalleryButton;
                if (button != null)
                {
                    button.MinimumSize = minimumSize;
                }
            }
            gallery.Items.AddRange(widgetBases);
			// The viewport is set to show ten rows at once, for example 10 rows of 20 pixels give
			// a 200 pixel high viewport.
			gallery.ViewportSize = new Size(gallery.ViewportSize.Width, minimumSize.Height * 10);
        }

        /// <summary>
        /// Returns the size of the font name using the font family and the old font and graphics.
        /// </summary>
        /// <param name="fontFamily">For which the font name size is requested</param>
        /// <param name="fontSize">For which the font name size is requested</param>
        /// <param name="graphics">On which the graph is drawn</param>
        /// <returns>The size of the font name</returns>
        public static SizeF GetFontNameSize(FontFamily fontFamily, int fontSize, Graphics graphics)
        {
            // The temporary font is disposed after measuring, so the returned size holds no
            // reference to it.
            using (Font font = CreateFont(fontFamily, fontSize))
            {
            return GetFontNameSize(fontFamily, font, graphics);
        }
        }

        /// <summary>
        /// Returns the size of the font name using the font family and the old font and graphics.
        /// </summary>
        /// <param name="fontFamily">For which the font name size is requested</param>
        /// <param name="font">The font for the font family</param>
        /// <param name="graphics">On which the graph is drawn</param>
        /// <returns>The size of the font name</returns>
        public static SizeF GetFontNameSize(FontFamily fontFamily, Font font, Graphics graphics)
        {
            float width = graphics.MeasureString(fontFamily.Name, font).Width;
            // The height is fixed rather than measured, so all rows get the same height whatever
            // the font.
            float heightOfDefaultFont = 20;
            return new SizeF(width, heightOfDefaultFont);
        }




        #endregion

        #region Draw with Winforms Control

        /// <summary>
        /// Stores the available font families.
        /// </summary>
        /// <param name="comboBox">To the font name combo box</param>
        /// <param name="graphics">On which the graph is drawn</param>
        public static void FillFontFamilyItems(ToolStripComboBox comboBox, Graphics graphics)
        {
            float width = 0;
            float height = 0;
            FontFamily[] fontFamilies;
            using (InstalledFontCollection installedFontCollection = new InstalledFontCollection())
            {
                fontFamilies = installedFontCollection.Families;
            }

            foreach (FontFamily fontFamily in fontFamilies)
            {
                comboBox.Items.Add(new FontFamilyInformation(fontFamily));

                SizeF tempSize = GetSize(fontFamily.Name, graphics);

                width = Math.Max(width, tempSize.Width);
                height = Math.Max(height, tempSize.Height);
            }

            // The drop-down only grows, never shrinks; 2 pixels of margin plus the scroll bar
            // width are added to the widest name.
            if (width + SystemInformation.VerticalScrollBarWidth + 2 > comboBox.DropDownWidth)
            {
                comboBox.DropDownWidth = (int)width + SystemInformation.VerticalScrollBarWidth + 2;
            }
        }

        private static SizeF GetSize(string fontName, Graphics graphics)
        {
            // Each name is measured in its own typeface so the drop-down is wide enough for the
            // name as shown.
            using (Font font = GetFont(fontName))
            {
                return graphics.MeasureString(fontName, font);
            }
        }

        /// <summary>
        /// Some families have no regular style and make the Font constructor throw
        /// ArgumentException; italic is tried next, then Arial at size 10.
        /// </summary>
        private static Font GetFont(string fontName)
        {
            Font font = null;
            try
            {
                font = new Font(fontName, 10, FontStyle.Regular);
            }
            catch (ArgumentException)
            {

            }

            if (font == null)
            {
                try
                {
                    font = new Font(fontName, 10, FontStyle.Italic);
                }
                catch (ArgumentException)
                {
                    font = new Font("Arial", 10, FontStyle.Regular);
                }
            }

            return font;
        }



        #endregion

        #region Font Name

        /// <summary>
        /// Tweaks the font name item for the given font name.
        /// </summary>
        /// <param name="mi">The menu item to be tweaked</param>
        /// <param name="handler">Stores the current font name</param>
        /// <param name="control">On which the graph is drawn</param>
        /// <param name="allSame">true if all fonts have the same item, false if items are different</param>
        public static void TweakFontName(MenuItemWrapper mi, IFontMenuHandler handler, Control control, bool allSame)
        {
            TweakFontName(mi, handler.FontName, control, allSame);
        }

        /// <summary>
        /// Tweaks the font name item for the given font name.
        /// </summary>
        /// <param name="mi">The menu item to be tweaked</param>
        /// <param name="font">The font to get the font name from</param>
        /// <param name="control">On which the graph is drawn</param>
        /// <param name="allSame">true if all fonts have the same item, false if items are different</param>
        public static void TweakFontName(MenuItemWrapper mi, Font font, Control control, bool allSame)
        {
            string fontName = string.Empty;
            if (font != null)
            {
                fontName = font.Name;
            }
            TweakFontName(mi, fontName, control, allSame);
        }

        /// <summary>
        /// Tweaks the font name item for the given font name.
        /// </summary>
        /// <param name="mi">The menu item to be tweaked</param>
        /// <param name="fontName">The name of the current font</param>
        /// <param name="control">On which the graph is drawn</param>
        /// <param name="allSame">true if all fonts have the same item, false if items are different</param>
        public static void TweakFontName(MenuItemWrapper mi, string fontName, Control control, bool allSame)
        {
            // A combo box is filled lazily on first use; any other wrapped item only has its text
            // set.
            ToolStripComboBox fontFamilies = mi.ContainedClass as ToolStripComboBox;
            if (fontFamilies != null)
            {
                if (fontFamilies.Items.Count == 0)
                {
                    // Without a control there is nothing to measure with, so the combo box stays
                    // empty.
                    if (control != null)
                    {
                        using (Graphics graphics = control.CreateGraphics())
                        {
                            FillFontFamilyItems(fontFamilies, graphics);
                        }
                    }
                }

                // When the selected entry already matches the name and the selection is uniform,
                // the selection is left untouched to avoid raising a change.
                bool internalChange = true;
                if (fontFamilies.SelectedItem != null && allSame)
                {
                    FontFamilyInformation fontFamilyInformation = fontFamilies.SelectedItem as FontFamilyInformation;
                    if (fontFamilyInformation != null)
                    {
                        if (string.CompareOrdinal(fontName, fontFamilyInformation.FontFamily.Name) == 0)
                        {
                            internalChange = false;
                        }
                    }
                }
                if (internalChange)
                {
                    // A single space stands for a mixed selection, so no entry is selected for it
                    // or when the fonts differ.
                    if (allSame && !string.Equals(fontName, " ", StringComparison.Ordinal))
                    {
                        for (int i = 0; i < fontFamilies.Items.Count; i++)
                        {
                            FontFamilyInformation fontFamilyInformation = fontFamilies.Items[i] as FontFamilyInformation;
                            // Names are matched ordinally and case-sensitively; an unknown name
                            // leaves the previous selection in place.
                            if (fontFamilyInformation != null && string.CompareOrdinal(fontName, fontFamilyInformation.FontFamily.Name) == 0)
                            {
                                fontFamilies.SelectedItem = fontFamilyInformation;
                                break;
                            }
                        }
                    }
                    else
                    {
                        fontFamilies.SelectedItem = null;
                    }
                }

            }
            else
            {
                // A mixed selection shows a single space instead of a name.
                mi.Text = allSame ? fontName : " ";
            }
        }

        /// <summary>
        /// Change the font family on all selected entities.
        /// </summary>
        /// <param name="mi">To the gallery in the ribbon</param>
        /// <param name="handler">The graph handling the font settings</param>
        /// <param name="keepSymbolFonts">keep symbol fonts or change symbol fonts</param>
        public static void ChangeFontName(MenuItemWrapper mi, IFontMenuHandler handler, bool keepSymbolFonts)
        {
            // The ribbon gallery delivers the clicked button; the toolbar delivers its combo box,
            // whose current entry is used. Nothing happens when neither holds a family.
            FontGalleryButton widgetBase = mi.ContainedClass as FontGalleryButton;
            if (widgetBase != null)
            {
                Trace.WriteLine("ChangeFontName " + widgetBase.FontName);
                handler.ChangeFontName(widgetBase.FontFamily, keepSymbolFonts);
            }
            else
            {
                ToolStripComboBox comboBox = mi.ContainedClass as ToolStripComboBox;
                if (comboBox != null)
                {
                    FontFamilyInformation fontFamilyInformation = comboBox.SelectedItem as FontFamilyInformation;
                    if (fontFamilyInformation != null)
                    {
                handler.ChangeFontName(fontFamilyInformation.FontFamily, keepSymbolFonts);
                    }
                }
            }
        }
        #endregion

        #region Font Size

        /// <summary>
        /// Change the font size on all selected entities.
        /// </summary>
        /// <param name="mi">To the gallery in the ribbon</param>
        /// <param name="handler">Property grid on which the font size is shown</param>
        /// <param name="allSizesSame">A flag indicating, if all font sizes are the same. If they are not the same, no size is preselected</param>
        public static void TweakFontSize(MenuItemWrapper mi, IFontMenuHandler handler, bool allSizesSame = true)
        {
            // The flag stays set while the selection is changed from code, so
            // SelectedItemChangedFontSize does not write the size back; finally clears it even on
            // an exception.
            try
            {
                handler.InitializingFontComboBox = true;
                TweakFontSize(mi, handler.FontSize, allSizesSame);
            }
            finally
            {
                handler.InitializingFontComboBox = false;
            }
        }

        /// <summary>
        /// Change the font size on all selected entities.
        /// </summary>
        /// <param name="mi">To the gallery in the ribbon</param>
        /// <param name="allSizesSame">A flag indicating, if all font sizes are the same. If they are not the same, no size is preselected</param>
        /// <param name="size">The font size to be tweaked</param>
        public static void TweakFontSize(MenuItemWrapper mi, int size, bool allSizesSame)
        {
            // Only a ribbon combo box or a toolbar combo box is updated and enabled; other items
            // are left unchanged.
            Divelements.SandRibbon.ComboBox gallery = mi.ContainedClass as Divelements.SandRibbon.ComboBox;
            if (gallery != null)
            {
                TweakFontSize(gallery, size, allSizesSame);
                mi.Enabled = true;
            }
            else
            {
                ToolStripComboBox comboBox = mi.ContainedClass as ToolStripComboBox;
                if (comboBox != null)
                {
                    TweakFontSize(comboBox, size, allSizesSame);
                    mi.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Change the font size on all selected entities.
        /// </summary>
        /// <param name="combobox">To the gallery in the ribbon</param>
        /// <param name="allSizesSame">A flag indicating, if all font sizes are the same. If they are not the same, no size is preselected</param>
        /// <param name="size">The font size to be tweaked</param>
        public static void TweakFontSize(Divelements.SandRibbon.ComboBox combobox, int size, bool allSizesSame)
        {
            if (combobox.Items.Count == 0)
            {
                FillFontSizeComboBox(combobox);
            }

            // A negative size clears the selection, for example when no size can be shown.
            if (size >= 0)
            {
                bool internalChange = false;
                GalleryButton selectedFont = combobox.SelectedItem as GalleryButton;
                if (selectedFont != null)
                {
                    // Each ribbon entry carries its size as an int in Tag; the cast relies on
                    // that.
                    internalChange = (int)selectedFont.Tag == size && allSizesSame;
                }

                if (!internalChange)
                {
                    // The selection is cleared first so that a size with no entry, or differing
                    // sizes, leaves nothing selected.
                    combobox.SelectedItem = null;
                    if (allSizesSame)
                    {
                        foreach (var widgetBase in combobox.Items)
                        {
                            selectedFont = widgetBase as GalleryButton;
                            if (selectedFont != null)
                            {
                                if ((int)selectedFont.Tag == size)
                                {
                                    combobox.SelectedItem = selectedFont;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                combobox.SelectedItem = null;
            }
        }

        /// <summary>
        /// Change the font size on all selected entities.
        /// </summary>
        /// <param name="combobox">To the gallery in the ribbon</param>
        /// <param name="allSizesSame">A flag indicating, if all font sizes are the same. If they are not the same, no size is preselected</param>
        /// <param name="size">The font size to be tweaked</param>
        public static void TweakFontSize(ToolStripComboBox combobox, int size, bool allSizesSame)
        {
            if (combobox.Items.Count == 0)
            {
                FillFontSizeComboBox(combobox);
            }

            if (size >= 0)
            {
                bool internalChange = false;
                FontSizeInformation selectedFont = combobox.SelectedItem as FontSizeInformation;
                if (selectedFont != null)
                {
                    // As in the ribbon variant, the toolbar check includes allSizesSame, so
                    // differing sizes clear the selection.
                    internalChange = selectedFont.FontSize == size && allSizesSame;
                }

                if (!internalChange)
                {
                    combobox.SelectedItem = null;
                    if (allSizesSame)
                    {
                        foreach (var widgetBase in combobox.Items)
                        {
                            selectedFont = widgetBase as FontSizeInformation;
                            if (selectedFont != null)
                            {
                                if (selectedFont.FontSize == size)
                                {
                                    combobox.SelectedItem = widgetBase;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                combobox.SelectedItem = null;
            }
        }

        /// <summary>
        /// Fills all available font sizes into the combo box.
        /// </summary>
        /// <param name="combobox">To the gallery in the ribbon</param>
        public static void FillFontSizeComboBox(Divelements.SandRibbon.ComboBox combobox)
        {
            // One button per listed size, in list order; the size is kept in Tag for reading back.
            WidgetBase[] widgetBasess = new WidgetBase[FontProperty.FontSizes.Length];
            // Width leaves 5 pixels inside the drop-down; 13 pixels is the minimum row height.
            Size minimumSize = new Size(combobox.DropDownSize.Width - 5, 13);
            int numOfItems = 0;

            foreach (int fontSize in FontProperty.FontSizes)
            {
                GalleryButton selectedFont = new GalleryButton(fontSize.ToString(CultureInfo.CurrentCulture))
                {
                    Tag = fontSize,
                    MinimumSize = minimumSize,
                    Padding = new WidgetEdges(2, 2, 2, 2)
                };
                widgetBasess[numOfItems] = selectedFont;
                numOfItems++;
            }

            combobox.Items.AddRange(widgetBasess);
        }

        /// <summary>
        /// Fills all available font sizes into the gallery
        /// </summary>
        public static void FillFontSizeComboBox(ToolStripComboBox combobox)
        {
            foreach (int fontSize in FontProperty.FontSizes)
            {
                combobox.Items.Add(new FontSizeInformation(fontSize));
            }
        }

        /// <summary>
        /// Figures out the font size index for the given font size.
        /// </summary>
        /// <param name="size">The size for which the index is requested</param>
        /// <returns>The index, depending on the font size</returns>
        public static int FindFontSizeIndex(int size)
        {
            // Returns the first listed size not smaller than the given one, or -1 above the
            // largest. With sizes 8, 10, 12, a size of 11 gives the index of 12.
            int index = -1;
            for (int i = 0; i < FontProperty.FontSizes.Length; i++)
            {
                if (size <= FontProperty.FontSizes[i])
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Increases the font size to the next item. If the current value is beyond 
        /// the predefined limits, the maximum available value is returned.
        /// </summary>
        /// <param name="size">The font size to be increased</param>
        /// <returns>The new font size</returns>
        public static int IncreaseFontSize(int size)
        {
            int returnValue;

            int newIndex = FindFontSizeIndex(size);
            // Sizes above the list go to the largest size.
            if (newIndex < 0)
            {
                returnValue = FontProperty.FontSizes[FontProperty.FontSizes.Length - 1];
            }
            else
            {
                if (FontProperty.FontSizes[newIndex] == size)
                {
                    newIndex++;
                }
                // Stepping past the last entry stays at the largest size. With sizes 8, 10, 12, 10
                // becomes 12 and 12 stays 12.
                returnValue = newIndex > FontProperty.FontSizes.Length - 1 ? FontProperty.FontSizes[FontProperty.FontSizes.Length - 1] : FontProperty.FontSizes[newIndex];
            }

            return returnValue;
        }

        /// <summary>
        /// Decreases the font size to the next item. If the current value is beyond 
        /// the predefined limits, the maximum available value is returned.
        /// </summary>
        /// <param name="size">The font size to be decreased</param>
        /// <returns>The new font size</returns>
        public static int DecreaseFontSize(int size)
        {
            int newIndex = FindFontSizeIndex(size);
            int returnValue;
            if (newIndex < 0)
            {
                // Sizes above the list go to the largest size here as well.
                returnValue = FontProperty.FontSizes[FontProperty.FontSizes.Length - 1];
            }
            else
            {
                newIndex--;
                // Stepping below the first entry stays at the smallest size. With sizes 8, 10, 12,
                // 11 maps to 12's index and so becomes 10.
                returnValue = newIndex < 0 ? FontProperty.FontSizes[0] : FontProperty.FontSizes[newIndex];
            }

            return returnValue;
        }

        /// <summary>
        /// Change the font size on all selected entities.
        /// </summary>
        /// <param name="sender">The gallery containing the font size information</param>
        /// <param name="handler">Property grid on which the font size is shown</param>
        public static void SelectedItemChangedFontSize(object sender, IFontMenuHandler handler)
        {
            // Changes made by code during TweakFontSize are ignored here, so only user selections
            // reach the handler.
            if (!handler.InitializingFontComboBox)
            {
                Divelements.SandRibbon.ComboBox gallery = sender as Divelements.SandRibbon.ComboBox;
                if (gallery != null)
                {
                    GalleryButton selectedItem = gallery.SelectedItem as GalleryButton;
                    if (selectedItem != null)
                    {
                        if (selectedItem.Tag != null)
                        {
                            handler.FontSize = (int)selectedItem.Tag;
                        }
                    }
                }
                else
                {
                    ToolStripComboBox comboBox = sender as ToolStripComboBox;
                    if (comboBox != null)
                    {
                        FontSizeInformation selectedItem = comboBox.SelectedItem as FontSizeInformation;
                        if (selectedItem != null)
                        {
                            handler.FontSize = selectedItem.FontSize;
                        }
                    }
                }
            }
        }

        #endregion

        #region Font Style
        /// <summary>
        /// Tweaks the given menu item.
        /// </summary>
        /// <param name="mi">The menu item to be tweaked</param>
        /// <param name="fontStyle">The style to be checked</param>
        /// <param name="tooltipTitle">The tooltip title.</param>
        /// <param name="allStylesSame">true if all styles are the same</param>
        public static void TweakFontStyle(MenuItemWrapper mi, FontSettings fontSettings, FontStyle fontStyle, string tooltipTitle, bool allStylesSame = true)
        {
            mi.Enabled = true;
            // Checked only when every requested bit is set and all selections share the style; for
            // combined flags all of them must be present.
            mi.Checked = ((fontSettings.Style & fontStyle) == fontStyle) && allStylesSame;
            mi.FeatureName = tooltipTitle;
        }
        #endregion
        /// <summary>
        /// Returns a changed copy and leaves the given settings alone; the bits are set when any of
        /// them are missing and cleared only when all are present.
        /// </summary>
        public static FontSettings ToggleStyle(FontSettings fontSettings, FontStyle fontStyle)
        {
            FontSettings returnFontSettings = new FontSettings(fontSettings);
            FontStyle newStyle = returnFontSettings.Style;

            bool oldBoldValue = (newStyle & fontStyle) == fontStyle;

            if (!oldBoldValue)
            {
                newStyle = newStyle | fontStyle;
            }
            else
            {
                newStyle = (newStyle & ~fontStyle);
            }

            returnFontSettings.Style = newStyle;

            return returnFontSettings;
        }

        /// <summary>
        /// Creates a font for the given font family
        /// </summary>
        /// <param name="fontFamily">The font family for which the font is to be created</param>
        /// <param name="size">The font size</param>
        /// <returns>The new font</returns>
        public static Font CreateFont(FontFamily fontFamily, int size)
        {
            // Tries styles in a fixed order and returns null when the family supports none of
            // them, so callers must allow for null.
            Font font = null;

            if (fontFamily.IsStyleAvailable(FontStyle.Regular))
            {
                font = new Font(fontFamily.Name, size);
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Bold))
            {
                font = new Font(fontFamily.Name, size, FontStyle.Bold);
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Italic))
            {
                font = new Font(fontFamily.Name, size, FontStyle.Italic);
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Strikeout))
            {
                font = new Font(fontFamily.Name, size, FontStyle.Strikeout);
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Underline))
            {
                font = new Font(fontFamily.Name, size, FontStyle.Underline);
            }

            return font;
        }

        /// <summary>
        /// Tests the style available in the given font family.
        /// </summary>
        /// <param name="fontFamily">For which the style is available</param>
        /// <param name="style">To be supported by the font family</param>
        /// <returns>The simplest supported style</returns>
        public static FontStyle GetSupportedStyle(FontFamily fontFamily, FontStyle style)
        {
            // Returns the requested style when available, otherwise the first available style in
            // the order regular, bold, italic, strikeout, underline, or regular when none is.
            FontStyle supportedStyle = FontStyle.Regular;

            if (fontFamily.IsStyleAvailable(style))
            {
                supportedStyle = style;
            }
            else
            {
                FontStyle firstSupportedStyle = FontStyle.Regular;
                FontStyle fullSupportedStyle = FontStyle.Regular;

                UpdateSupportedStyles(fontFamily, FontStyle.Regular, ref firstSupportedStyle, ref fullSupportedStyle);
                UpdateSupportedStyles(fontFamily, FontStyle.Bold, ref firstSupportedStyle, ref fullSupportedStyle);
                UpdateSupportedStyles(fontFamily, FontStyle.Italic, ref firstSupportedStyle, ref fullSupportedStyle);
                UpdateSupportedStyles(fontFamily, FontStyle.Strikeout, ref firstSupportedStyle, ref fullSupportedStyle);
                UpdateSupportedStyles(fontFamily, FontStyle.Underline, ref firstSupportedStyle, ref fullSupportedStyle);

                if (fontFamily.IsStyleAvailable(FontStyle.Regular))
                {
                    supportedStyle = FontStyle.Regular;
                }
                else if (fontFamily.IsStyleAvailable(FontStyle.Bold))
                {
                    supportedStyle = FontStyle.Bold;
                }
                else if (fontFamily.IsStyleAvailable(FontStyle.Italic))
                {
                    supportedStyle = FontStyle.Italic;
                }
                else if (fontFamily.IsStyleAvailable(FontStyle.Strikeout))
                {
                    supportedStyle = FontStyle.Strikeout;
                }
                else if (fontFamily.IsStyleAvailable(FontStyle.Underline))
                {
                    supportedStyle = FontStyle.Underline;
                }
            }

            return supportedStyle;
        }

        /// <summary>
        /// Tests the styles available in the given font family.
        /// </summary>
        /// <param name="fontFamily">For which the style is available</param>
        /// <returns>All supported styles</returns>
        public static FontStyle GetSupportedStyle(FontFamily fontFamily)
        {
            FontStyle firstSupportedStyle = FontStyle.Regular;
            FontStyle fullSupportedStyle = FontStyle.Regular;

            UpdateSupportedStyles(fontFamily, FontStyle.Regular, ref firstSupportedStyle, ref fullSupportedStyle);
            UpdateSupportedStyles(fontFamily, FontStyle.Bold, ref firstSupportedStyle, ref fullSupportedStyle);
            UpdateSupportedStyles(fontFamily, FontStyle.Italic, ref firstSupportedStyle, ref fullSupportedStyle);
            UpdateSupportedStyles(fontFamily, FontStyle.Strikeout, ref firstSupportedStyle, ref fullSupportedStyle);
            UpdateSupportedStyles(fontFamily, FontStyle.Underline, ref firstSupportedStyle, ref fullSupportedStyle);
            return fullSupportedStyle;
        }

        private static void UpdateSupportedStyles(FontFamily fontFamily, FontStyle styleToTest, ref FontStyle firstSupportedStyle, ref FontStyle fullSupportedStyle)
        {
            if (fontFamily.IsStyleAvailable(styleToTest))
            {
                // Regular has the value zero, so the first style only counts as found while the
                // value is still regular.
                if (firstSupportedStyle == FontStyle.Regular)
                {
                    firstSupportedStyle = styleToTest;
                }
                fullSupportedStyle = fullSupportedStyle | styleToTest;
            }

        }

        /// <summary>
        /// Creates a font for the given font family
        /// </summary>
        /// <param name="fontFamily">The font family for which the font is to be created</param>
        /// <param name="size">The font size</param>
        /// <param name="fontStyle">The font style</param>
        /// <returns>The new font</returns>
        public static Font CreateFont(FontFamily fontFamily, int size, FontStyle fontStyle)
        {
            // Falls back to the first available style, so the result can be null, as with
            // CreateFont without a style.
            return fontFamily.IsStyleAvailable(fontStyle) ? new Font(fontFamily.Name, size, fontStyle) : CreateFont(fontFamily, size);
        }

        /// <summary>
        /// Tests the given value to be a valid font size.
        /// </summary>
        /// <param name="fontSize">The font size to be tested</param>
        /// <returns>
        /// true if the font size is valid
        /// false if the font size is not valid and the value &gt; maximum size
        /// </returns>
        public static bool IsValidFontSize(ref int fontSize)
        {
            // Values outside the listed range are rejected; the value is then left unchanged.
            if (fontSize < FontProperty.FontSizes[0] || fontSize > FontProperty.FontSizes[FontProperty.FontSizes.Length - 1])
            {
                return false;
            }
            // A value between two listed sizes is raised in place to the larger one; the next pass
            // then finds it equal and returns true. With sizes 8, 10, 12, 14, a value of 9 becomes
            // 10.
            for (int index = 0; index < FontProperty.FontSizes.Length - 1; index++)
            {
                int smallerFontSize = FontProperty.FontSizes[index];
                if (fontSize == smallerFontSize)
                {
                    return true;
                }
                int largerFontSize = FontProperty.FontSizes[index + 1];
                if (fontSize > smallerFontSize && fontSize < largerFontSize)
                {
                    fontSize = largerFontSize;
                }
            }
            return true;
        }

        #region Obsolet

        /// <summary>
        /// Stores the available font families.
        /// </summary>
        /// <param name="mi">To the gallery in the ribbon</param>
        /// <param name="mainGraph">On which the graph is drawn</param>
        /// <returns>True if collection was created, false otherwise.</returns>
        internal static bool TweakFontFamilyItems(MenuItemWrapper mi, MainGraph mainGraph)
        {
            bool result = false;
            // Without a graph or its parent control nothing is filled and false is returned.
            if (mainGraph != null && mainGraph.ParentControl != null)
            {
                result = TweakFontFamilyItems(mi, mainGraph.ParentControl);
            }

            return result;
        }

        internal static FontGalleryButton CreateFontButton(FontFamily fontFamily)
        {
            // Buttons start at size 10 and are tagged so family items can be told apart from other
            // gallery items.
            FontGalleryButton selectedFont = new FontGalleryButton(fontFamily, 10)
            {
                Tag = "FontFamilyItem",
                ToolTip = new SuperToolTip(fontFamily.Name)
            };

            return selectedFont;
        }
        /// <summary>
        /// Tweaks the font name item for the given font name.
        /// </summary>
        /// <param name="mi">The menu item to be tweaked</param>
        /// <param name="handler">Stores the current font name</param>
        /// <param name="mainGraph">On which the graph is drawn</param>
        /// <param name="allSame">true if all fonts have the same item, false if items are different</param>
        internal static void TweakFontName(MenuItemWrapper mi, IFontMenuHandler handler, MainGraph mainGraph, bool allSame = true)
        {
            TweakFontName(mi, handler.FontName, mainGraph, allSame);
        }

        /// <summary>
        /// Tweaks the font name item for the given font name.
        /// </summary>
        /// <param name="mi">The menu item to be tweaked</param>
        /// <param name="font">The font to get the font name from</param>
        /// <param name="mainGraph">On which the graph is drawn</param>
        /// <param name="allSame">true if all fonts have the same item, false if items are different</param>
        internal static void TweakFontName(MenuItemWrapper mi, Font font, MainGraph mainGraph, bool allSame)
        {
            // Without a graph or its parent control the item is left unchanged.
            if (mainGraph != null && mainGraph.ParentControl != null)
            {
                TweakFontName(mi, font, mainGraph.ParentControl, allSame);
            }
        }

        /// <summary>
        /// Tweaks the font name item for the given font name.
        /// </summary>
        /// <param name="mi">The menu item to be tweaked</param>
        /// <param name="fontName">The name of the current font</param>
        /// <param name="mainGraph">On which the graph is drawn</param>
        /// <param name="allSame">true if all fonts have the same item, false if items are different</param>
        internal static void TweakFontName(MenuItemWrapper mi, string fontName, MainGraph mainGraph, bool allSame = true)
        {
            if (mainGraph != null && mainGraph.ParentControl != null)
            {
                TweakFontName(mi, fontName, mainGraph.ParentControl, allSame);
            }
        }

        internal static bool IsSymbolFont(string fontName)
        {
            // Matching ignores case and uses invariant rules, so the result does not depend on the
            // current culture.
            return string.Compare(fontName, "symbol", StringComparison.InvariantCultureIgnoreCase) == 0
                || string.Compare(fontName, "calibri", StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        #endregion
    }
}
