/*
 * Stores one cell's appearance change as an undo record and reapplies it to the grid. The
 * constructor records the cell position plus the before and after values in a single UndoAttribute
 * tagged with a CommandId. ApplyState later finds the cell by row and column index and writes the
 * value that GetObject returns for the before flag into the matching appearance property, so the
 * same command serves both undo and redo.
 */
using System;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.General;

namespace Trios.Spreadsheet
{
    internal class CellCommand : BaseSpreadsheetCommand
    {
        #region Construction

        public CellCommand(int columnIndex, int rowIndex, object before, object after, CommandId cellCommandIn)
        {
            Initialize(columnIndex, rowIndex, before, after, cellCommandIn);
        }
        #endregion Construction

        #region Public Properties

        public Point CellPos { get; set; }

        public int RowIndex { get; set; }

        public int ColumnIndex { get; set; }        
        #endregion Public Properties

        /// <inheritdoc />
        /// <summary>
        /// Apply the command
        /// </summary>
        /// <param name="theGrid"></param>
        /// <param name="data"></param>
        /// <param name="before"></param>
        public override void ApplyState(UltraGrid theGrid, TASpreadsheetTextData data, bool before)
        {
            // A null grid, or an index past the grid's current rows or cells, makes the command do
            // nothing, so a grid that has shrunk since the change was recorded is left untouched.
            if (theGrid == null || theGrid.Rows.Count <= RowIndex || theGrid.Rows[RowIndex].Cells.Count <= ColumnIndex)
            {
                return;
            }
            var cell = theGrid.Rows[RowIndex].Cells[ColumnIndex];

            foreach (UndoAttribute undoAttrib in UndoAttributes)
            {
                // The id was stored as a short in Initialize; None, or any value not listed below,
                // changes nothing.
                switch ((CommandId) undoAttrib.ClassSpecificSpecifier)
                {
                    case CommandId.Font:
                        UndoAttribute.SetFontData(cell.Appearance.FontData,
                            undoAttrib.GetObject(before) as FontData);
                        break;
                    case CommandId.ForgroundColor:
                        // The stored object must be a boxed Color, since this cast unboxes it.
                        cell.Appearance.ForeColor = (Color) undoAttrib.GetObject(before);
                        break;
                    case CommandId.BackgroundColor:
                        cell.Appearance.BackColor = (Color) undoAttrib.GetObject(before);
                        break;
                    case CommandId.Image:
                        // A value that is not an Image becomes null here and clears the background
                        // image.
                        cell.Appearance.ImageBackground = undoAttrib.GetObject(before) as Image;
                        break;
                }
            }
        }
        
        #region Local Methods

        private void Initialize(int columnIndexToUse, int rowIndexToUse, object before, object after, CommandId cellCommandIn)
        {
            ColumnIndex = columnIndexToUse;
            RowIndex = rowIndexToUse;

            var undo = new UndoAttribute
            {
                After = after,
                Before = before,
                ClassSpecificSpecifier = (short) cellCommandIn
            };

            UndoAttributes.Add(undo);
        }        
        #endregion Local Methods

        public enum CommandId
        {
            None,
            ForgroundColor,
            BackgroundColor,
            Image,
            Font
        }
    }
}
