using System;
using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.General;

namespace Trios.Spreadsheet
{

	/// <summary>
	/// Undo/redo command for a single spreadsheet row.
	/// </summary>
	internal class RowCommand : BaseSpreadsheetCommand, ILogAction
	{
		#region Constructor
		/// <summary>
		/// Index is a grid row position; ResultsLogText shows it one-based.
		/// </summary>
		public RowCommand(int index, object before, object after, CommandId rowCommandIn)
		{
			this.Initialize(index, before, after, rowCommandIn);
		}
		/// <summary>
		/// Initializes the classes member variables.
		/// </summary>
		/// <param name="rowCommandIn"></param>
		private void Initialize(int indexIn, object before, object after, CommandId rowCommandIn)
		{
            Index = indexIn;
			UndoAttribute undoAttrib = new UndoAttribute();
			undoAttrib.After = after;
			undoAttrib.Before = before;
			undoAttrib.ClassSpecificSpecifier = (short)rowCommandIn;
			this.UndoAttributes.Add(undoAttrib);
		}
		#endregion

		#region Properties
		public int Index { get; set; }
		#endregion

		#region UndoRedoCommand Members

		/// <summary>
		/// Applies the state of the grid row called this undo or redo 
		/// </summary>
		/// <param name="theGrid"></param>
		/// <param name="data"></param>
		/// <param name="before"></param>
        public override void ApplyState(UltraGrid theGrid, TASpreadsheetTextData data, bool before)
		{
			// Skips everything when the grid is null or has no row at Index; the data-side cases
			// (MarkInvalid, Comment) are skipped too in that case.
			if (theGrid != null && theGrid.Rows.Count > this.Index)
			{
				UltraGridRow row = theGrid.Rows[this.Index];

				foreach (UndoAttribute attrib in this.UndoAttributes)
				{
					switch ((CommandId)attrib.ClassSpecificSpecifier)
					{
						case CommandId.Font:
							// Font sets the row selector font, while CellFont sets the row's cell
							// font.
							UndoAttribute.SetFontData(row.RowSelectorAppearance.FontData, attrib.GetObject(before) as Infragistics.Win.FontData);
							break;
                        case CommandId.CellFont:
                            UndoAttribute.SetFontData(row.Appearance.FontData, attrib.GetObject(before) as Infragistics.Win.FontData);
                            break;
                        case CommandId.ForgroundColor:
                            row.RowSelectorAppearance.ForeColor = (System.Drawing.Color)attrib.GetObject(before);
							break;
						case CommandId.BackgroundColor:
							row.RowSelectorAppearance.BackColor = (System.Drawing.Color)attrib.GetObject(before);
							break;
						case CommandId.ForgroundCellColor:
							row.Appearance.ForeColor = (System.Drawing.Color)attrib.GetObject(before);
							break;
						case CommandId.BackgroundCellColor:
							row.Appearance.BackColor = (System.Drawing.Color)attrib.GetObject(before);
							break;
						case CommandId.Image:
                            row.Appearance.ImageBackground = attrib.GetObject(before) as System.Drawing.Image;
                            break;
                        case CommandId.MarkInvalid:
                            // Unboxing cast: the stored value must be a bool, and null throws.
                            data.SetPointInvalid(this.Index, (bool)attrib.GetObject(before));
                            break;
                        case CommandId.Comment:
                            data.SetPointComments(this.Index, (CommentList)attrib.GetObject(before));
                            break;
                        // InsertRows and DeleteRows are recognised but change nothing here.
                        case CommandId.InsertRows:
                            break;
                        case CommandId.DeleteRows:
                            break;
					}
				}
			}
		}
		#endregion
        #region CommandId
        /// <summary>
        /// Values are stored as short in UndoAttribute, so the member order must stay fixed once
        /// commands have been recorded.
        /// </summary>
        public enum CommandId
        {
            None,
            /// <summary>
            /// Header foreground color
            /// </summary>
            ForgroundColor,
            /// <summary>
            /// Header background color
            /// </summary>
            BackgroundColor,
            /// <summary>
            /// The row background image
            /// </summary>
            Image,
            /// <summary>
            /// The row header font
            /// </summary>
            Font,
            /// <summary>
            /// Point data foreground color
            /// </summary>
            ForgroundCellColor,
            /// <summary>
            /// Point data background color
            /// </summary>
            BackgroundCellColor,
            /// <summary>
            /// The spreadsheet data font
            /// </summary>
            CellFont,
            /// <summary>
            /// Get the list of invalid data points in the spreadsheet (flagged rows)
            /// </summary>
            MarkInvalid,
            /// <summary>
            /// Get the list of comments associated with the spreadsheet
            /// </summary>
            Comment,
            /// <summary>
            /// Insert a row or selection of rows
            /// </summary>
            InsertRows,
            /// <summary>
            /// Delete a row or selection of rows
            /// </summary>
            DeleteRows

        }
        #endregion
        #region ILogAction Members
        /// <summary>
        /// Property - Gets the text to display in the results log 
        /// </summary>
        public string ResultsLogText
        {
            get
            {
                // Shown one-based: Index 0 is logged as row 1.
                return string.Format(Trios.Properties.Resources.ResultsLogSingleRow, this.Index + 1);
            }
        }
        #endregion
    }
}
