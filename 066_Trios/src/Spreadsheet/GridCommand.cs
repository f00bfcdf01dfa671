/*
 * Records one whole-grid setting change as an undo attribute and replays it on the grid and its
 * owning SpreadTab. ApplyState receives the before flag from SpreadsheetCommand, true on Undo and
 * false on Do and Redo, and hands it to GetObject for each attribute. Some ids write straight to
 * the grid's DisplayLayout, some set properties on the tab, and the replace ids hand a whole
 * settings snapshot to the tab. After all attributes, the data object's PropertiesChanged is
 * raised once.
 */
using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.Utils.PropertyHandling;
using Trios.DocTabs;
using System.Drawing;

namespace Trios.Spreadsheet
{
	#region class GridCommand

	/// <summary>
	/// Undo/redo command for settings that apply to the whole grid.
	/// </summary>
	internal class GridCommand : BaseSpreadsheetCommand
	{
        /// <summary>
        /// Set by the constructor and used by most cases in ApplyState, so it must not be null when
        /// those ids are replayed.
        /// </summary>
        public SpreadTab Tab { get; set; }

		#region Constructor

		/// <summary>
		/// cellCommandIn picks the setting. before and after must have the types ApplyState casts
		/// for that id, for instance a TAColorProperty for the color ids or a ColumnUndoInformation
		/// for ReplaceColumns.
		/// </summary>
		public GridCommand(SpreadTab tabIn, object before, object after, CommandId cellCommandIn)
		{
			this.Initialize(tabIn, before, after, cellCommandIn);
		}

		/// <summary>
		/// Initializes the class member variables.
		/// </summary>
		/// <param name="cellCommandIn"></param>
		private void Initialize(SpreadTab tabIn, object before, object after, CommandId cellCommandIn)
		{
			this.Tab = tabIn;
			UndoAttribute undoAttrib = new UndoAttribute();
			undoAttrib.After = after;
			undoAttrib.Before = before;
			// Stored as a short and cast back in ApplyState; ReplaceColumns, for example, is
			// stored as 13.
			undoAttrib.ClassSpecificSpecifier = (short)cellCommandIn;
			this.UndoAttributes.Add(undoAttrib);
		}
		#endregion

		#region UndoRedoCommand Interface methods

		public override void ApplyState(UltraGrid theGrid, TASpreadsheetTextData data, bool before)
		{
			foreach (UndoAttribute attrib in this.UndoAttributes)
			{
				// Ids without a case, such as None, change nothing.
				switch ((CommandId)attrib.ClassSpecificSpecifier)
				{
					// Both ids share one path: the stored TAColorProperty's Color becomes the
					// alternate-row back color, then the tab is told the grid settings changed.
					case CommandId.AlternatingRow:
					case CommandId.AlternateColor:
						#region AlternatingRow & AlternateColor

						// Color ids here store a TAColorProperty, not a bare Color as
						// ColumnCommand does; a stored value of another type makes the cast throw.
						theGrid.DisplayLayout.Override.RowAlternateAppearance.BackColor = ((TAColorProperty)attrib.GetObject(before)).Color;
						this.Tab.OnGridSettingsChanged();
						break;
						#endregion  

					case CommandId.CellBackgroundColor:
						#region CellBackgroundColor

						// These three cell settings go to tab properties rather than to the grid's
						// layout.
						this.Tab.CellBackgroundColor = ((TAColorProperty)attrib.GetObject(before)).Color;
						break;
						#endregion

					case CommandId.CellFont:
						#region CellFont

						this.Tab.CellFont = attrib.GetObject(before) as FontData;
						break;
						#endregion

					case CommandId.CellForegroundColor:
						#region CellForegroundColor

						this.Tab.CellTextColor = ((TAColorProperty)attrib.GetObject(before)).Color;
						break;
						#endregion

					case CommandId.SelectionBackgroundColor:
						#region SelectionBackroundColor

						theGrid.DisplayLayout.Override.SelectedCellAppearance.BackColor = ((TAColorProperty)attrib.GetObject(before)).Color;
						break;
						#endregion

					case CommandId.SelectionTextColor:
						#region SelectionTextColor

						theGrid.DisplayLayout.Override.SelectedCellAppearance.ForeColor = ((TAColorProperty)attrib.GetObject(before)).Color;
						break;
						#endregion

					case CommandId.ShowBlankSpace:
						#region ShowBlankSpace

						// One bool drives three places: the grid's empty rows, the tab's flag, and
						// BlankColumns. BlankColumns gets the inverse, so show set to true calls
						// BlankColumns(false).
						bool show = (bool)attrib.GetObject(before);

						theGrid.DisplayLayout.EmptyRowSettings.ShowEmptyRows = show;

						this.Tab.ShowBlankRowsAndColumns = show;
						this.Tab.BlankColumns(!show);
						break;  
						#endregion

					case CommandId.ModifiedFlashColor:
						#region ModifiedFlashColor

						this.Tab.ModifiedFlashColor = ((TAColorProperty)attrib.GetObject(before)).Color;
						break;
						#endregion

					case CommandId.HeaderBackgroundColor:
						#region HeaderBackgroundColor

						theGrid.DisplayLayout.Override.HeaderAppearance.BackColor = ((TAColorProperty)attrib.GetObject(before)).Color;
						// The header back color is followed by Invalidate on the tab, while the
						// header font and fore color below regenerate the headers, passing
						// DoResetCache.No.
						this.Tab.Invalidate();
						break;
						#endregion

					case CommandId.HeaderFont:
						#region HeaderFont

						UndoAttribute.SetFontData(theGrid.DisplayLayout.Override.HeaderAppearance.FontData, attrib.GetObject(before) as FontData);
						this.Tab.RegenerateColumnHeaders(TASpreadsheetTextData.DoResetCache.No);
						break;
						#endregion

					case CommandId.HeaderForegroundColor:
						#region HeaderForegroundColor

						theGrid.DisplayLayout.Override.HeaderAppearance.ForeColor = ((TAColorProperty)attrib.GetObject(before)).Color;
						this.Tab.RegenerateColumnHeaders(TASpreadsheetTextData.DoResetCache.No);
						break;
						#endregion

                    case CommandId.ReplaceColumns:
                        #region replace columns
                        // The replace cases hand a whole snapshot to the tab; as yields null if
                        // the stored object has another type.
                        this.Tab.ReplaceColumns(attrib.GetObject(before) as ColumnUndoInformation);
                        break;
						#endregion

                    case CommandId.Presentation:
                        #region presentation
                        this.Tab.ReplacePresentationSettings(attrib.GetObject(before) as SpreadsheetPresentationSettings);
                        break;
						#endregion

                    case CommandId.Variables:
                        #region variables
                        this.Tab.ReplaceDataProcedureSettings(attrib.GetObject(before) as SpreadsheetDataProcedureSettings);
                        break;
						#endregion
				}
			}
            // Raised on every call, whatever ids were applied.
            data.OnPropertiesChanged(EventArgs.Empty);
		}
		#endregion
        #region CommandId
        public enum CommandId
        {
            None,
            /// <summary>
            /// The spreadsheet data font
            /// </summary>
            CellFont,
            /// <summary>
            /// Point data foreground color
            /// </summary>
            CellForegroundColor,
            /// <summary>
            /// Point data background color
            /// </summary>
            CellBackgroundColor,
            /// <summary>
            /// Point data selected background color
            /// </summary>
            SelectionBackgroundColor,
            /// <summary>
            /// Point data selected text color
            /// </summary>
            SelectionTextColor,
            /// <summary>
            /// Apply background color to alternate rows
            /// </summary>
            AlternatingRow,
            /// <summary>
            /// Background color to apply to the alternate rows when alternationg row coloration is active.
            /// </summary>
            AlternateColor,
            /// <summary>
            /// Show the blank rows and columns
            /// </summary>
            ShowBlankSpace,
            /// <summary>
            /// Header text font
            /// </summary>
            HeaderFont,
            /// <summary>
            /// Header foreground color
            /// </summary>
            HeaderForegroundColor,
            /// <summary>
            /// Header background color
            /// </summary>
            HeaderBackgroundColor,
            /// <summary>
            /// The color used to flash modified data
            /// </summary>
            ModifiedFlashColor,
            /// <summary>
            /// Its Before and After hold ColumnUndoInformation snapshots, which ApplyState reads
            /// back.
            /// </summary>
            ReplaceColumns,
            /// <summary>
            /// Replaces the user presentation settings
            /// </summary>
            Presentation,
            /// <summary>
            /// Replaces the xy-variable settings
            /// </summary>
            Variables
        }
        #endregion
	}
	#endregion
}
