/*
 * Copies a grid cell selection to the clipboard and reads the font of the grid's column headers.
 * Copy collects the formatted text of each selected cell column by column. It then offers that
 * text in three clipboard formats at once: tab-separated plain text, an HTML table wrapped in the
 * Windows clipboard HTML header, and a ClipMatrix when the matrix has rows. GetHeaderFontSettings
 * resolves a header's appearance and falls back to the grid's own font.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Text;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.General;
using Trios.Properties;
using DataFormats = System.Windows.DataFormats;
using FontStyle = System.Drawing.FontStyle;

namespace Trios.Spreadsheet
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules",
        "SA1405:DebugAssertMustProvideMessageText", Justification = "Too many to change in one pass.")]
    internal static class UltraGridHelper
    {
        #region Public Methods

        public static void Copy(SelectedCells selectedCells, UltraGrid grid, TASpreadsheetTextData gridData, bool includeLabels = true)
        {
            using (Transaction.On(gridData.Results))
            {
                // An empty selection leaves the clipboard unchanged.
                if (!selectedCells.AnySelected)
                {
                    return;
                }

                // columns and cellValues are filled together, so cellValues[i] holds the row texts
                // of columns[i]; cellValues is column-major.
                var columns = new List<SpreadsheetColumn>();
                var cellValues = new List<List<string>>();

                for (int iCol = 0; iCol < selectedCells.ColumnCount; iCol++)
                {
                    var spreadsheetColumn = grid.DisplayLayout.Bands[0].Columns[
                        selectedCells.GetColumn(iCol)].Tag as SpreadsheetColumn;

                    // Grid columns whose Tag is not a SpreadsheetColumn are left out of the text
                    // and HTML output.
                    if (spreadsheetColumn != null)
                    {
                        columns.Add(spreadsheetColumn);

                        var rowLines = new List<string>();

                        for (int iRow = 0; iRow < selectedCells.RowCount; iRow++)
                        {
                            var cellContents = gridData.GetFormattedValue(spreadsheetColumn,
                                selectedCells.GetRow(iRow));

                            rowLines.Add(cellContents);
                        }
                        cellValues.Add(rowLines);
                    }
                }

                var dataObj = new System.Windows.DataObject();
                // Every format goes on one DataObject, so a paste target can pick whichever format
                // it understands; the matrix is added only when it has rows.
                dataObj.SetData(GetTabSeparatedText(columns, cellValues, grid, gridData, includeLabels));
                dataObj.SetData(DataFormats.Html, GetHtmlText(columns, cellValues, gridData));
                ClipMatrix m1 = ClipMatrix.BuildMatrix(selectedCells, grid, gridData);
                if (m1.RowCount > 0) m1.CopyToClipboard(dataObj);
                System.Windows.Clipboard.SetDataObject(dataObj);
            }
        }

        /// <summary>
        /// Builds the plain-text copy: with headers on, a line of column names and a line of units
        /// come first, then one line per row, with cells split by tabs. For example, columns A and
        /// B with units m and s and rows 1,2 and 3,4 give the lines A B, m s, 1 2 and 3 4, each
        /// tab-separated, joined by newlines, with no newline after the last row.
        /// </summary>
        private static object GetTabSeparatedText(List<SpreadsheetColumn> columns, List<List<string>> cellValues, UltraGrid grid, TASpreadsheetTextData gridData, bool bAddHeaders)
        {
            var text = new StringBuilder();
            var units = new StringBuilder();
            string lineEnding = Environment.NewLine;

            if (bAddHeaders)
            {
                for (int iColumn = 0; iColumn < columns.Count; iColumn++)
                {
                    text.Append(gridData.GetColumnName(columns[iColumn]));
                    units.Append(gridData.GetColumnUnits(columns[iColumn]));
                    if (1 + iColumn < columns.Count)
                    {
                        text.Append("\t");
                        units.Append("\t");
                    }
                }
                text.Append(lineEnding);
                units.Append(lineEnding);
                text.Append(units);
            }

            // With no columns there are no rows; every column holds the same number of rows.
            int rowCount = cellValues.Count > 0 ? cellValues[0].Count : 0;

            for (int iRow = 0; iRow < rowCount; iRow++)
            {
                for (int iColumn = 0; iColumn < columns.Count; iColumn++)
                {
                    text.Append(cellValues[iColumn][iRow]);

                    if (1 + iColumn < columns.Count)
                    {
                        text.Append("\t");
                    }
                }

                // The newline goes between rows only; with headers on and no rows, the text ends
                // with the newline after the units line.
                if (1 + iRow < rowCount)
                {
                    text.Append(lineEnding);
                }
            }

            return text.ToString();
        }

        /// <summary>
        /// Builds the HTML clipboard payload: a header of UTF-8 byte offsets followed by a page
        /// whose table always has a name row and a units row, whatever includeLabels was in Copy,
        /// then one row per selected row. Names, units and values are HTML-encoded.
        /// </summary>
        internal static object GetHtmlText(List<SpreadsheetColumn> columns, List<List<string>> cellValues, TASpreadsheetTextData gridData)
        {
            Encoding enc = Encoding.UTF8;

            var sb = new StringBuilder();

            // The header is first written with zero offsets padded to ten digits, so the real
            // header has the same length and offsets measured against the placeholder stay correct
            // after the swap.
            var header = string.Format("Version:1.0\r\nStartHTML:{0:0000000000}\r\nEndHTML:{1:0000000000}\r\nStartFragment:{2:0000000000}\r\nEndFragment:{3:0000000000}\r\n",
                0, 0, 0, 0);

            sb.Append(header);

            // Offsets are byte counts of the UTF-8 text, not character counts, matching the
            // charset declared in the meta tag.
            int startHTML = enc.GetByteCount(sb.ToString());

            sb.AppendFormat("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html;charset={0}\" ></head>\r\n", enc.WebName);
            sb.Append("<body>\r\n");
            // StartFragment marks the position just before the StartFragment comment.
            int startFragment = enc.GetByteCount(sb.ToString());

            sb.Append("<!--StartFragment-->\r\n");

            sb.Append(@"<table>");
            sb.Append(@"<tr>");

            foreach (var column in columns)
            {
                var name = gridData.GetColumnName(column);
                var encodedName = System.Web.HttpUtility.HtmlEncode(name);
                sb.Append(@"<th>").Append(encodedName).Append(@"</th>");
            }
            sb.Append(@"</tr>");

            sb.Append(@"<tr>");
            foreach (var column in columns)
            {
                var unit = gridData.GetColumnUnits(column);
                var encodedUnit = System.Web.HttpUtility.HtmlEncode(unit);
                sb.Append(@"<th>").Append(encodedUnit).Append(@"</th>");
            }
            sb.Append(@"</tr>");

            for (int iRow = 0; iRow < (cellValues.Count > 0 ? cellValues[0].Count : 0); iRow++)
            {
                sb.Append(@"<tr>");
                for (int iColumn = 0; iColumn < columns.Count; iColumn++)
                {
                    var cellValue = System.Web.HttpUtility.HtmlEncode(cellValues[iColumn][iRow]);
                    sb.Append(@"<td>").Append(cellValue).Append(@"</td>");

                }
                sb.Append(@"</tr>");
            }

            sb.Append(@"</table>");
            // add fragment
            sb.Append("\r\n<!--EndFragment-->");
            // EndFragment is taken after the EndFragment comment, and EndHTML after the closing
            // tags.
            int endFragment = enc.GetByteCount(sb.ToString());
            sb.Append("\r\n</body></html>");
            int endHTML = enc.GetByteCount(sb.ToString());

            string newHeader = string.Format("Version:1.0\r\nStartHTML:{0:0000000000}\r\nEndHTML:{1:0000000000}\r\nStartFragment:{2:0000000000}\r\nEndFragment:{3:0000000000}\r\n",
                startHTML, endHTML, startFragment, endFragment);
            // Replacement is limited to the first header.Length characters, where the placeholder
            // sits.
            sb.Replace(header, newHeader, 0, header.Length);

            byte[] data = enc.GetBytes(sb.ToString());

            return new MemoryStream(data);
        }

        public static FontSettings GetHeaderFontSettings(UltraGrid grid)
        {
            AppearanceData appData = new AppearanceData();

            ColumnsCollection columns = grid.DisplayLayout.Bands[0].Columns;
            if (columns.Count > 0)
            {
                // With more than one column the second column's header is read; a single column
                // falls back to the first.
                int index = columns.Count > 1 ? 1 : 0;

                columns[index].Header.ResolveAppearance(ref appData, AppearancePropFlags.AllRender);

                FontData fontData = appData.FontData;

                // A header appearance that resolves no font name is replaced by the grid's font.
                if (string.IsNullOrEmpty(fontData.Name))
                {
                    return new FontSettings(grid.Font.Name, grid.Font.SizeInPoints,
                        grid.Font.Style);
                }

                return new FontSettings(fontData.Name, fontData.SizeInPoints,
                    GetFontStyle(fontData));
            }
            // Default when grid has no columns
            return new FontSettings(grid.Font.Name, grid.Font.SizeInPoints,
                grid.Font.Style);
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Only flags set to DefaultableBoolean.True add a style bit; False and Default leave it
        /// off, so a bold, italic font yields Bold | Italic.
        /// </summary>
        private static FontStyle GetFontStyle(FontData fontData)
        {
            FontStyle fontStyle = FontStyle.Regular;

            if (fontData.Strikeout == DefaultableBoolean.True)
            {
                fontStyle = fontStyle | FontStyle.Strikeout;
            }
            if (fontData.Bold == DefaultableBoolean.True)
            {
                fontStyle = fontStyle | FontStyle.Bold;
            }
            if (fontData.Italic == DefaultableBoolean.True)
            {
                fontStyle = fontStyle | FontStyle.Italic;
            }
            if (fontData.Underline == DefaultableBoolean.True)
            {
                fontStyle = fontStyle | FontStyle.Underline;
            }

            return fontStyle;
        }
        #endregion Private Methods
    }
}
