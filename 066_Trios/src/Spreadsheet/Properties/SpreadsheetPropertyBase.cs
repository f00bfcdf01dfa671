/*
 * Base for the spreadsheet property panes. It holds the undo helper, the UltraGrid and the
 * spreadsheet text data, and these are set through the constructor or Connect and cleared by
 * Disconnect. It converts between System.Drawing fonts and Infragistics FontData, filling in unset
 * values from the grid's own font. The WithTab subclass also tracks the spreadsheet tab.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;

namespace Trios.Spreadsheet.Properties
{
    /// <summary>
    /// base class for spreadsheet properties panes
    /// </summary>
    public class SpreadsheetPropertyBase
    {
        /// <summary>
        /// Tested against FontData.NonDefaultSettings to tell whether the name and size were set
        /// explicitly.
        /// </summary>
        private const long FontNameSettingFlag = 8L;
        private const long FontSizeSettingFlag = 33554432L;

        IUndoableHelper _undoHelper;
        [Browsable(false)]
        public IUndoableHelper UndoHelper 
        {
            get { return _undoHelper; } 
            set { _undoHelper = value; }
        }
        
        [Browsable(false)]
        public UltraGrid UltraGrid { get; set; }

        [Browsable(false)]
        public TASpreadsheetTextData SpreadsheetData { get; set; }

        public SpreadsheetPropertyBase(IUndoableHelper undoHelperIn, UltraGrid ultraGridIn, TASpreadsheetTextData spreadsheetData)
        {
            _undoHelper = undoHelperIn;
            UltraGrid = ultraGridIn;
            SpreadsheetData = spreadsheetData;
        }

        public SpreadsheetPropertyBase() { }

        /// <summary>
        /// Each style flag is written as an explicit True or False, never left at Default.
        /// </summary>
        [Browsable(false)]
        public void FontToFontData(System.Drawing.Font font, ref Infragistics.Win.FontData fontData)
        {
            fontData.Name = font.Name;
            fontData.SizeInPoints = font.SizeInPoints;
            fontData.Strikeout = font.Strikeout ? DefaultableBoolean.True : DefaultableBoolean.False;
            fontData.Underline = font.Underline ? DefaultableBoolean.True : DefaultableBoolean.False;
            fontData.Bold = font.Bold ? DefaultableBoolean.True : DefaultableBoolean.False;
            fontData.Italic = font.Italic ? DefaultableBoolean.True : DefaultableBoolean.False;
        }

        /// <summary>
        /// Sizes are compared with EqualishTo rather than ==, so small floating-point differences
        /// still count as equal.
        /// </summary>
        protected bool FontDataEqual(Infragistics.Win.FontData fd1, Infragistics.Win.FontData fd2)
        {
            return fd1.Name == fd2.Name 
                && fd1.SizeInPoints.EqualishTo(fd2.SizeInPoints)
                && fd1.Strikeout == fd2.Strikeout
                && fd1.Underline == fd2.Underline
                && fd1.Bold == fd2.Bold
                && fd1.Italic == fd2.Italic;
        }

        [Browsable(false)]
        public System.Drawing.Font FontDataToFont(Infragistics.Win.FontData fontData)
        {
            string name;
            float size;
            System.Drawing.FontStyle style = GetFontValues(fontData, out name, out size);
            return new System.Drawing.Font(name, size, style);
        }

        [Browsable(false)]
        internal FontProperty FontDataToFontProperty(Infragistics.Win.FontData fontData)
        {
            string name;
            float size;
            System.Drawing.FontStyle style = GetFontValues(fontData, out name, out size);
            return new FontProperty(name, size, style);
        }

        // combines the grid font with the settings made in the font data
        private System.Drawing.FontStyle GetFontValues(Infragistics.Win.FontData fontData, out string name, out float size)
        {
            System.Drawing.FontStyle style = UltraGrid.Font.Style;
            if (fontData.Strikeout == DefaultableBoolean.True) style |= System.Drawing.FontStyle.Strikeout;
            if (fontData.Underline == DefaultableBoolean.True) style |= System.Drawing.FontStyle.Underline;
            if (fontData.Bold == DefaultableBoolean.True) style |= System.Drawing.FontStyle.Bold;
            if (fontData.Italic == DefaultableBoolean.True) style |= System.Drawing.FontStyle.Italic;

            name = UltraGrid.Font.Name;
            // The name and size come from fontData only when its NonDefaultSettings marks them as
            // set. Otherwise the grid font's values are used.
            if (((long)fontData.NonDefaultSettings & FontNameSettingFlag) != 0L)
            {
                name = fontData.Name;
            }

            size = UltraGrid.Font.SizeInPoints;
            if (((long)fontData.NonDefaultSettings & FontSizeSettingFlag) != 0L)
            {
                size = fontData.SizeInPoints;
            }

            return style;
        }

        public virtual void ResetToDefaults()
        {
 
        }

        /// <summary>
        /// Connect and Disconnect let a pane object be reattached to another grid without being
        /// rebuilt.
        /// </summary>
        public void Connect(IUndoableHelper undoHelperIn, UltraGrid ultraGridIn, TASpreadsheetTextData spreadsheetData)
        {
            _undoHelper = undoHelperIn;
            UltraGrid = ultraGridIn;
            SpreadsheetData = spreadsheetData;
        }

        public virtual void Disconnect()
        {
            _undoHelper = null;
            UltraGrid = null;
            SpreadsheetData = null;
        }

        internal virtual void Reload()
        {

        }
    }

    public class SpreadsheetPropertyBaseWithTab : SpreadsheetPropertyBase
    {
        [Browsable(false)]
        public Trios.DocTabs.SpreadTab Tab { get; set; }

        public SpreadsheetPropertyBaseWithTab(IUndoableHelper undoHelperIn, UltraGrid ultraGridIn, TASpreadsheetTextData spreadsheetData, DocTabs.SpreadTab tabIn)
            : base(undoHelperIn, ultraGridIn, spreadsheetData)
        {
            Tab = tabIn;
        }

        public SpreadsheetPropertyBaseWithTab()
            : base() { }

        /// <summary>
        /// This is an overload with the tab added and does not replace the base Connect. Calling
        /// the three-argument Connect leaves Tab unchanged.
        /// </summary>
        public void Connect(IUndoableHelper undoHelperIn, UltraGrid ultraGridIn, TASpreadsheetTextData spreadsheetData, DocTabs.SpreadTab tabIn) 
        {
            Tab = tabIn;
            base.Connect(undoHelperIn, ultraGridIn, spreadsheetData);
        }

        /// <summary>
        /// The tab is cleared first, then the base clears the rest.
        /// </summary>
        public override void Disconnect()
        {
            Tab = null;
            base.Disconnect();
        }
    }   
}
