using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Rewrites colours and fonts of rich text by loading it into a working RichTextBox.
    /// </summary>
    internal static class RichTextBoxHelper
    {
        /// <summary>
        /// Sets the colour of all the text.
        /// </summary>
        public static string ReplaceTextColor(string text, Color textColor, RichTextBox workingControl)
        {
            workingControl.Rtf = text;
            workingControl.SelectAll();
            workingControl.SelectionColor = textColor;
            return workingControl.Rtf;
        }

        /// <summary>
        /// Gives every run not in a symbol font the new font name, with its size scaled by the ratio
        /// of the new to the old size; the run keeps its style when keepStyles is set, else takes
        /// the new font's style.
        /// </summary>
        public static string ReplaceFontInRichText(FontSettings oldFont, FontSettings newFont, string newFontTable, string text,
            RichTextBox workingControl, List<string> symbolFontNames = null, bool keepStyles = false)
        {
            float ratio = oldFont != null && oldFont.Size > 0 ? newFont.Size / oldFont.Size : 1f;
            return ForEachRun(text, workingControl, symbolFontNames,
                f => new Font(newFont.FontName, f.Size * ratio, keepStyles ? f.Style : newFont.Style));
        }

        /// <summary>
        /// Gives every run not in a symbol font the style of the new font; name and size stay.
        /// </summary>
        public static string ReplaceFontStyleInRichText(FontSettings newFont, string text, RichTextBox workingControl,
            List<string> symbolFontNames)
        {
            return ForEachRun(text, workingControl, symbolFontNames, f => new Font(f.FontFamily, f.Size, newFont.Style));
        }

        private static string ForEachRun(string text, RichTextBox workingControl, List<string> symbolFontNames,
            System.Func<Font, Font> change)
        {
            workingControl.Rtf = text;
            for (int i = 0; i < workingControl.TextLength; i++)
            {
                workingControl.Select(i, 1);
                Font font = workingControl.SelectionFont;
                if (font != null && (symbolFontNames == null || !symbolFontNames.Contains(font.Name)))
                {
                    workingControl.SelectionFont = change(font);
                }
            }
            return workingControl.Rtf;
        }
    }
}
