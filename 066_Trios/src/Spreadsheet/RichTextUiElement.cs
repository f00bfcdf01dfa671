using TextRecord = CalroVex.CommonComponents.General.RichText.RichTextRecord;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// This UIElement extends the TextUIElement to provide color to specific substrings.
    /// </summary>
    internal class RichTextUiElement : Infragistics.Win.TextUIElement
    {
        #region Data

        /// <summary>
        /// Parsed records for the text last drawn; null means the text has to be parsed again
        /// before drawing.
        /// </summary>
        private CalroVex.CommonComponents.General.RichText.RichTextRecordCollection _richTextRecords;
        private string _cachedText;

        #endregion Data

        public RichTextUiElement(Infragistics.Win.UIElement parent, string text, CalroVex.CommonComponents.General.RichText.RichTextRecordCollection cachedRichText) : base(parent, text)
        {
            // With no cached records given, parsing waits until the first draw, when a Graphics
            // and the draw parameters are available.
            if (cachedRichText != null)
            {
                _richTextRecords = cachedRichText;
                _cachedText = text;
            }
        }

        protected override void DrawForeground(ref Infragistics.Win.UIElementDrawParams drawParams)
        {
            // Parsing must come first so the records drawn always match the current text.
            CacheText(drawParams.Graphics, Text, Rect, ref drawParams);
            CalroVex.CommonComponents.General.RichText.RichTextHandler.Draw(drawParams.Graphics, Rect.Location, _richTextRecords, 0, CalroVex.CommonComponents.General.RichText.ColorOverride.None, Rect);
        }

        /// <summary>
        /// This is used when the user changes the preferences to Use Custom colors and "apply to all directories".
        /// </summary>
        public void ClearCachedText()
        {
            // Clearing the records forces the next draw to parse again with the new colours.
            _cachedText = string.Empty;
            _richTextRecords = null;
        }

        /// <summary>
        /// Private routine that does the work of parsing (if needed) the rtf string.
        /// </summary>
        /// <param name="graphics">The correct rendering surface</param>
        /// <param name="text">the text to turn into rich text</param>
        /// <param name="rect">Rendering rectangle</param>
        /// <param name="drawParams">UIElement render parameters used for colors (fore and back) and fonts</param>
        private void CacheText(System.Drawing.Graphics graphics, string text, System.Drawing.Rectangle rect, ref Infragistics.Win.UIElementDrawParams drawParams)
        {
            // Parses again only when nothing is cached or the text has changed, so repeated paints
            // of the same cell reuse the records.
            if (_richTextRecords == null || text != _cachedText)
            {
                string rtfPackage = CalroVex.CommonComponents.General.RichText.RichTextHandler.ReplaceUniccode(MakeRichText(text, ref drawParams));
                _richTextRecords = CalroVex.CommonComponents.General.RichText.RichTextHandler.Parse(graphics, rtfPackage, 0, CalroVex.CommonComponents.General.RichText.ColorOverride.None, rect, CalroVex.CommonComponents.General.RichText.RichTextProcessingStates.None, null, System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center);
                _cachedText = text;

                Infragistics.Win.UltraWinGrid.UltraGridColumn column = this.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridColumn)) as Infragistics.Win.UltraWinGrid.UltraGridColumn;
                if (column != null)
                {
                    SpreadsheetColumn spreadsheetColumn = column.Tag as SpreadsheetColumn;
                    if (spreadsheetColumn != null)
                    {
                        // Hands the parsed records to the column so other cells of that column can
                        // be created with them already parsed.
                        spreadsheetColumn.SetCachedText(_richTextRecords);
                    }
                }
            }
        }

        /// <summary>
        /// Using the common RichTextHandler... converts a variable value with <> to the a full fledged rtf-string
        /// </summary>
        /// <param name="text">the text to convert, essentially the Text property of the element (unless we're a sub-element, then it's our text)</param>
        /// <param name="drawParams">Parameters containing color (fore and back) and font</param>
        /// <returns>An rtf string</returns>
        private string MakeRichText(string text, ref Infragistics.Win.UIElementDrawParams drawParams)
        {
            // The colour table holds the appearance fore and back colours, with an extra black
            // entry added at the start.
            string resultingText = CalroVex.CommonComponents.General.RichText.RichTextHandler.MakeRichTextPackage(text, new CalroVex.CommonComponents.General.FontSettings(drawParams.Font), CalroVex.CommonComponents.General.VariablesFontHelper.GetVariableFontTable(drawParams.Font), CalroVex.CommonComponents.General.RichText.RichTextHandler.MakeColorTableString(new System.Drawing.Color[] { drawParams.AppearanceData.ForeColor, drawParams.AppearanceData.BackColor }, CalroVex.CommonComponents.General.RichText.AddInitialBlackEntry.Yes));

            return resultingText;
        }
    }
}
