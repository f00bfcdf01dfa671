/*
 * Records one change to a spreadsheet column as an undo attribute holding a before and after value
 * plus a CommandId, and replays it on demand. ApplyState is called by the owning
 * SpreadsheetCommand with before set to true on Undo and false on Do and Redo, and it passes that
 * flag to GetObject for each attribute. It finds the column's header through the first grid row.
 * It then routes each attribute by its id either to the header or cell appearance in the grid, or
 * to the column object in the spreadsheet data. One PropertiesChanged notification follows all
 * attributes.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace Trios.Spreadsheet
{
	#region class ColumnCommand

	/// <summary>
	/// Undo/redo command for a single spreadsheet column.
	/// </summary>
	internal class ColumnCommand : BaseSpreadsheetCommand
	{
		#region Constructor

		/// <summary>
		/// index is the zero-based column position. before and after are boxed values whose runtime
		/// type must match what ApplyState casts for the given id, for example a Color for
		/// ForegroundColor or a CommentList for Comment.
		/// </summary>
		public ColumnCommand(int index, object before, object after, CommandId columnCommandIn)
		{
			this.Initialize(index, before, after, columnCommandIn);
		}

		/// <summary>
		/// Initializes the classes member variables.
		/// </summary>
		/// <param name="columnCommandIn"></param>
		private void Initialize(int indexIn, object before, object after, CommandId columnCommandIn)
		{
			this.Index = indexIn;
			UndoAttribute undoAttrib = new UndoAttribute();
			undoAttrib.After = after;
			undoAttrib.Before = before;
			// The id is kept as a short and cast back to CommandId in ApplyState; Font, for
			// example, is stored as 4.
			undoAttrib.ClassSpecificSpecifier = (short)columnCommandIn;
			// Each constructed command adds exactly one attribute to the inherited list.
			this.UndoAttributes.Add(undoAttrib);
		}
		#endregion

		#region Properties
		public int Index { get; set; }
		#endregion

		#region UndoRedoCommand Interface methods

		public override void ApplyState(UltraGrid theGrid, TASpreadsheetTextData data, bool before)
		{
			// The grid needs at least one row, because the header is reached through that row's
			// cell at Index. On an empty grid or an out-of-range Index nothing is applied,
			// including the data-side cases such as Name, and no notification is raised.
			if (theGrid != null && theGrid.Rows.Count > 0 && theGrid.Rows[0].Cells.Count > this.Index)
			{
				ColumnHeader header = theGrid.Rows[0].Cells[this.Index].Column.Header;
                // May be null; the data-side cases below then do nothing, except Comment, which
                // goes through data by Index.
                SpreadsheetColumn col = data.GetColumn(this.Index);

				foreach (UndoAttribute attrib in this.UndoAttributes)
				{
					// Ids without a case, such as None, leave everything unchanged.
					switch ((ColumnCommand.CommandId)attrib.ClassSpecificSpecifier)
					{
						case ColumnCommand.CommandId.Font:
							UndoAttribute.SetFontData(header.Appearance.FontData, attrib.GetObject(before) as FontData);
							break;
						case ColumnCommand.CommandId.ForegroundColor:
							// Color is unboxed, so a stored null or a value of another type throws
							// here; the font and image cases use as and pass null on instead.
							header.Appearance.ForeColor = (Color)attrib.GetObject(before);
							break;
						case ColumnCommand.CommandId.BackgroundColor:
							header.Appearance.BackColor = (Color)attrib.GetObject(before);
							break;
						case ColumnCommand.CommandId.Image:
                            header.Appearance.ImageBackground = attrib.GetObject(before) as Image;
							break;
						case ColumnCommand.CommandId.ForegroundCellColor:
							// The Cell cases write to the column's CellAppearance, which covers
							// its data cells, while the cases above write to the header's own
							// Appearance.
							header.Column.CellAppearance.ForeColor = (Color)attrib.GetObject(before);
							break;
						case ColumnCommand.CommandId.BackgroundCellColor:
							header.Column.CellAppearance.BackColor = (Color)attrib.GetObject(before);
							break;
						case ColumnCommand.CommandId.CellFont:
							UndoAttribute.SetFontData(header.Column.CellAppearance.FontData, attrib.GetObject(before) as FontData);
							break;
						case ColumnCommand.CommandId.CellImage:
                            header.Column.CellAppearance.ImageBackground = attrib.GetObject(before) as Image;
							break;
                        case CommandId.Format:
                            if(col != null)
                            {
                                col.OverriddenFormat = (CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat)attrib.GetObject(before);
                            }
                            break;
                        case CommandId.Precision:
                            if (col != null)
                            {
                                col.OverriddenPrecision = (int)attrib.GetObject(before);
                            }
                            break;
                        case CommandId.Name:
                            if (col != null)
                            {
                                col.OverriddenHeaderName = attrib.GetObject(before) as string;
                            }
                            break;
                        case CommandId.Units:
                            if (col != null)
                            {
                                col.OverriddenUnits = (attrib.GetObject(before) as AlternativeUnit);
                            }
                            break;
                        case CommandId.VariableId:
                            if (col != null)
                            {
                                // The whole ColumnDataPersist snapshot is handed to ChangeVariable
                                // rather than a single property being set.
                                col.ChangeVariable(attrib.GetObject(before) as ColumnDataPersist);
                            }
                            break;
                        case CommandId.Comment:
                            data.SetColumnComments(Index, (CommentList)attrib.GetObject(before));
                            break;
                    }
				}
                // Raised once after every attribute has been applied, not once per attribute.
                data.OnPropertiesChanged(EventArgs.Empty);
            }
		}
		#endregion
        #region CommandId
        public enum CommandId
        {
            None,
            /// <summary>
            /// Header foreground color
            /// </summary>
            ForegroundColor,
            /// <summary>
            /// Header background color
            /// </summary>
            BackgroundColor,
            /// <summary>
            /// Header background image
            /// </summary>
            Image,
            /// <summary>
            /// Header font
            /// </summary>
            Font,
            /// <summary>
            /// Point data foreground color
            /// </summary>
            ForegroundCellColor,
            /// <summary>
            /// Point data background color
            /// </summary>
            BackgroundCellColor,
            /// <summary>
            /// The spreadsheet data font
            /// </summary>
            CellFont,
            /// <summary>
            /// Point data background image
            /// </summary>
            CellImage,
            Format,
            Precision,
            Name,
            Units,
            Multiplier,
            VariableId,
            /// <summary>
            /// The list of comments associated with the column
            /// </summary>
            Comment
        }
        #endregion
	}
	#endregion
}
