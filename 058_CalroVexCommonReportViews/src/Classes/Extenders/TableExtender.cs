/*
 * Sizes TX Text Control table columns. AutoSize fits every column to its widest text line plus
 * cell padding and borders. AutoSizeColumn refits one zero-based column and moves the width
 * difference onto a balance column. SpreadToPage splits the page's usable width evenly. Text
 * widths come from the lines at each cell's character positions, and page width from the section
 * that Sections.GetItem() returns.
 */
using System;

using TXTextControl;

using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Extenders {
    static class TableExtender {
        #region AutoSize

        public static void AutoSize(this Table table, ICommonText textControl) {
            // maxW is indexed by zero-based column while tc.Column is one-based, hence the -1.
            int[] maxW = new int[table.Columns.Count];
            foreach (TableCell tc in table.Cells) {
                var cw = GetCellWidth(textControl, tc);
                if (cw > (int)maxW.GetValue(tc.Column - 1)) {
                    maxW.SetValue(cw, tc.Column - 1);
                }
            }

            for (int i = 1; i <= table.Columns.Count; i++) {
                // Columns whose cells all measured 0 keep their current width.
                if ((int)maxW.GetValue(i - 1) != 0) {
                    TableColumn tcol = table.Columns.GetItem(i);
                    // E.g. widest text 1000, text distances 100 each and borders 15 each give
                    // 1230.
                    tcol.Width = (int)maxW.GetValue(i - 1) + tcol.CellFormat.RightTextDistance + tcol.CellFormat.LeftTextDistance + tcol.CellFormat.RightBorderWidth + tcol.CellFormat.LeftBorderWidth;
                }
            }
        }

        /// <summary>
        /// columnNumber is zero-based. Every current width is loaded first so the difference can be
        /// balanced against another column.
        /// </summary>
        public static void AutoSizeColumn(this Table table, int columnNumber, ICommonText textControl) {
            TableColumn tcol;
            int[] maxW = new int[table.Columns.Count];
            int prevW;

            for (int i = 1; i <= table.Columns.Count; i++) {
                tcol = table.Columns.GetItem(i);
                maxW[i - 1] = tcol.Width;
            }

            // The old width is kept so the change can be taken from or given to another column.
            prevW = maxW[columnNumber];
            // Cleared so the refitted width comes only from this column's cells.
            maxW[columnNumber] = 0;
            foreach (TableCell tc in table.Cells) {
                if (tc.Column - 1 == columnNumber) {
                    var cw = GetCellWidth(textControl, tc);
                    if (cw > (int)maxW.GetValue(tc.Column - 1)) {
                        maxW.SetValue(cw, tc.Column - 1);
                    }
                }
            }

            tcol = table.Columns.GetItem(columnNumber + 1);
            // Padding and borders are added even when no text was measured, so the result is
            // rarely 0.
            maxW[columnNumber] += tcol.CellFormat.RightTextDistance + tcol.CellFormat.LeftTextDistance + tcol.CellFormat.RightBorderWidth + tcol.CellFormat.LeftBorderWidth;

            // Nothing is balanced when the width is unchanged or the table has a single column.
            if (maxW[columnNumber] > 0 && maxW[columnNumber] != prevW && maxW.Length > 1) {
                var lengthToSpreadAcross = maxW[columnNumber] - prevW;
                // The balance column is the last one, or the second to last when the refitted
                // column is itself last.
                var balanceIdx = columnNumber == maxW.Length - 1 ? maxW.Length - 2 : maxW.Length - 1;

                if (lengthToSpreadAcross > 0) {
                    if (maxW.Length > 2) {
                        // Growth of 100 in four columns gives shares 34, 34 and 32, all taken from
                        // the balance column, which loses 100 in total.
                        var shareToShave = (int)Math.Ceiling(lengthToSpreadAcross / (float)(maxW.Length - 1));
                        for (var j = maxW.Length - 1; j > 0; j--) {
                            // Every share is subtracted from one other column only.
                            maxW[balanceIdx] -= shareToShave;
                            lengthToSpreadAcross -= shareToShave;
                            if (lengthToSpreadAcross < shareToShave)
                                shareToShave = lengthToSpreadAcross > 0 ? lengthToSpreadAcross : 0;
                        }
                    } else {
                        // With two columns, the other column loses the whole growth.
                        maxW[balanceIdx] += -lengthToSpreadAcross;
                    }
                } else {
                    // A narrower column gives the freed width to another column.
                    maxW[balanceIdx] += -lengthToSpreadAcross;
                }
            }

            var availableW = GetAvailableWidth(textControl);

            for (int i = 1; i <= table.Columns.Count; i++) {
                // A column whose computed width is zero or below keeps its current width.
                if ((int)maxW.GetValue(i - 1) > 0) {
                    tcol = table.Columns.GetItem(i);
                    tcol.Width = (int)maxW.GetValue(i - 1);
                }
            }
        }

        /// <summary>
        /// Returns the largest TextBounds.Width among the lines at the cell's character positions,
        /// or 0 when the cell length is 0.
        /// </summary>
        private static int GetCellWidth(ICommonText textControl, TableCell tc) {
            int width = 0;
            for (int cellPos = tc.Start; cellPos <= tc.Start + tc.Length - 1; cellPos++) {
                if (textControl.Lines.GetItem(cellPos).TextBounds.Width > width) {
                    width = textControl.Lines.GetItem(cellPos).TextBounds.Width;
                }
            }

            return width;
        }

        #endregion AutoSize

        #region SpreadToPage

        public static void SpreadToPage(this Table table, ICommonText textControl) {
            if (table.Columns.Count > 0) {
                // Moving the input position to the table makes Sections.GetItem() in
                // GetAvailableWidth return the table's section.
                textControl.InputPosition = new InputPosition(table.Cells.GetItem(1, 1).Start - 1);

                var availableW = GetAvailableWidth(textControl);

                foreach (TableColumn c in table.Columns) {
                    // Integer division drops the remainder: 9001 over 4 columns gives 2250 each.
                    c.Width = availableW / table.Columns.Count;
                }
            }
        }

        private static int GetAvailableWidth(ICommonText textControl) {
            // Page width minus both side margins, scaled: (850 - 100 - 100) * 14.4 = 9360.
            return (int)((textControl.Sections.GetItem().Format.PageSize.Width - textControl.Sections.GetItem().Format.PageMargins.Left - textControl.Sections.GetItem().Format.PageMargins.Right) * 14.4);
        }

        #endregion SpreadToPage
    }
}
