/*
 * Implements the spreadsheet tab's clipboard, printing, row-editing and user-column commands, and
 * its teardown. Clipboard and editing commands first reduce the grid's current selection (cells,
 * whole rows or whole columns) to a SelectedCells range through GetSelectedCells. They then write
 * into the results matrix behind _resultsGridData inside a Transaction on that matrix. Paste tries
 * a ClipMatrix first and falls back to tab-separated text; row inserts and deletes group the
 * selected indices into contiguous runs and log each run. Inserting a user column adds the
 * variable to the matrix, then applies the new column layout as an undoable command through the
 * host document.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper.ScalarView;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Trios.Dialogs;
using Trios.Properties;
using Trios.Spreadsheet;

using CalroVex.RibbonSupport;
using IHasPointData = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasPointData;

namespace Trios.DocTabs
{
	public partial class SpreadTab : ResultsTabBase, ISelectableView, IViewPreferences, IPropertiesView, ISelectionStrategyFilter, IHasPointData, ITextExportSupport, ISpreadsheet, ISpreadsheetStatistics, IHasResultsLog, ISpreadsheetResultsLog, IZoneVariableList, ICmdConsumerExtended, ICmdConsumer, IViewInitialized, CalroVex.Common.RenmeDor.PyThunk.ISpreadsheetHelper
	{
		/// <summary>
		/// Tears the tab down only for an explicit dispose. The order matters: DisconnectEvents
		/// reads both _hostDocument and _resultsGridData, so it runs before ClearAllData nulls the
		/// grid data and before _hostDocument is cleared on the last line.
		/// </summary>
		protected void DisposeMain(bool disposing)
		{
			if (!disposing)
			{
				return;
			}
			// Each per-zone procedure settings object in the dictionary is disposed; the
			// dictionary itself is not cleared here.
			foreach (KeyValuePair<Guid, SpreadsheetDataProcedureSettings> kvp in this._zoneViewsDictionary)
			{
				kvp.Value.Dispose();
			}
			this.DisconnectEvents();
			this.ClearAllData();
			if (this.ResultsGridWithThreadCheck != null)
			{
				// Handlers are stripped and the creation and draw filters detached before Dispose,
				// so the disposed grid no longer holds references back into this tab.
				EventFreeHelper.RemoveAllEventHandlers(this.ResultsGridWithThreadCheck);
				this.ResultsGridWithThreadCheck.CreationFilter = null;
				this.ResultsGridWithThreadCheck.DrawFilter = null;
				this.ResultsGridWithThreadCheck.Dispose();
			}
			if (this.EventsGridWithThreadCheck != null)
			{
				this.EventsGridWithThreadCheck.CreationFilter = null;
				this.EventsGridWithThreadCheck.DrawFilter = null;
				EventFreeHelper.RemoveAllEventHandlers(this.EventsGridWithThreadCheck);
				this.EventsGridWithThreadCheck.Dispose();
			}
			// The view settings are disconnected and unsubscribed, then dropped, so a later
			// Changed event cannot reach this tab.
			if (this._viewSettings != null)
			{
				this._viewSettings.DisconnectView();
				this._viewSettings.Events.OnChanged -= this.viewSettings_Changed;
				this._viewSettings = null;
			}
			if (this._events != null)
			{
				this._events.OverridesChanged -= this.events_OverridesChanged;
				this._events.PreferencesChanged -= this.events_PreferencesChanged;
			}
			if (this.scalarList != null)
			{
				this.scalarList.Dispose();
				this.scalarList = null;
			}
			bool flag = this.zoneComboBox != null;
			if (flag)
			{
				this.zoneComboBox.Items.Clear();
			}
			bool flag2 = this.splitContainer != null;
			if (flag2)
			{
				this.splitContainer.SplitterMoved -= this.splitContainer_SplitterMoved;
			}
			bool flag3 = this.splitContainer2 != null;
			if (flag3)
			{
				this.splitContainer2.SplitterMoved -= this.splitContainer2_SplitterMoved;
			}
			this._hostDocument = null;
		}

		/// <summary>
		/// Empties all three data areas: results grid, events grid and scalar list.
		/// </summary>
		private void ClearAllData()
		{
			this.ClearResultsData();
			this.ClearEventsData();
			this.ClearScalarsData();
		}

		/// <summary>
		/// The grid's DataSource is detached before the data object is disposed, so the grid is no
		/// longer bound to it. The field is nulled whether or not it was set.
		/// </summary>
		private void ClearResultsData()
		{
			bool flag = this.ResultsGridWithThreadCheck != null;
			if (flag)
			{
				this.ResultsGridWithThreadCheck.DataSource = null;
			}
			bool flag2 = this._resultsGridData != null;
			if (flag2)
			{
				this._resultsGridData.Dispose();
			}
			this._resultsGridData = null;
		}

		private void ClearEventsData()
		{
			bool flag = this.EventsGridWithThreadCheck != null;
			if (flag)
			{
				this.EventsGridWithThreadCheck.DataSource = null;
			}
			bool flag2 = this._eventsGridData != null;
			if (flag2)
			{
				this._eventsGridData.Dispose();
			}
			this._eventsGridData = null;
		}

		/// <summary>
		/// Unlike the grids, the scalar list itself stays alive; only its contents and Scalars are
		/// reset.
		/// </summary>
		private void ClearScalarsData()
		{
			bool flag = this.scalarList != null;
			if (flag)
			{
				this.scalarList.ClearList();
				this.scalarList.Scalars = null;
			}
		}

		/// <summary>
		/// Unhooks the host document, the global variables manager and the results zone. The zone
		/// handler can only be removed while _resultsGridData and its Results are still set.
		/// </summary>
		private void DisconnectEvents()
		{
			bool flag = this._hostDocument != null;
			if (flag)
			{
				this._hostDocument.VariablePreferences.PreferenceChanged -= this.VariablePreferences_PreferenceChanged;
				this._hostDocument.Events.OnChanged -= this.Results_Changed;
			}
			VariablesManager.Instance.Events.OnChanged -= this.Variables_Changed;
			bool flag2 = this._resultsGridData != null;
			if (flag2)
			{
				bool flag3 = this._resultsGridData.Results != null;
				if (flag3)
				{
					this._resultsGridData.Results.Zone.Events.OnChanged -= this.ResultsZone_ContentChanged;
				}
			}
		}

		/// <summary>
		/// The zone combo stays enabled while the tab is not running, or while running only if a
		/// mark override string is set. Example: running with no override disables it.
		/// </summary>
		public override void RefreshFromSettings()
		{
			base.RefreshFromSettings();
			base.Image = (base.Settings.IsRunning ? Resources.spreadTabRunning : Resources.spreadTab);
			bool flag = this.zoneComboBox != null;
			if (flag)
			{
				bool zoneComboBoxEnabled = !string.IsNullOrEmpty(this._markOverrideString) || !base.Settings.IsRunning;
				// Off the UI thread the change is queued through UIOperationQueue rather than
				// touching the control directly.
				bool invokeRequired = this.zoneComboBox.InvokeRequired;
				if (invokeRequired)
				{
					UIOperationQueue.Enqueue(delegate
					{
						this.UpdateZoneComboBoxEnabled(zoneComboBoxEnabled);
					});
				}
				else
				{
					this.zoneComboBox.Enabled = zoneComboBoxEnabled;
				}
			}
			this.SetTitle();
		}

		private void UpdateZoneComboBoxEnabled(bool enabled)
		{
			this.zoneComboBox.Enabled = enabled;
		}

		/// <summary>
		/// Page setup, printing and preview all act on the results grid only, through
		/// SpreadTabPrintSupport.
		/// </summary>
		public override void PageSetup()
		{
			SpreadTabPrintSupport.PageSetup(this.ResultsGridWithThreadCheck, this);
		}

		public override void Print(bool showPrintDialog)
		{
			SpreadTabPrintSupport.Print(this.ResultsGridWithThreadCheck, showPrintDialog, this);
		}

		public override void PrintPreview()
		{
			SpreadTabPrintSupport.PrintPreview(this.ResultsGridWithThreadCheck, this, this.Container);
		}

		public override bool CanPrint
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Cut acts only when whole rows are selected: it copies them, then removes them through
		/// DeleteRow, which checks CanDeletePoints itself.
		/// </summary>
		public override void Cut()
		{
			bool flag = this.ResultsGridWithThreadCheck.Selected.Rows.Count > 0;
			if (flag)
			{
				this.Copy();
				this.DeleteRow();
			}
		}

		/// <summary>
		/// Column headers go into the copied text only when at least one whole column is selected.
		/// </summary>
		public override void Copy()
		{
			bool flag = this._resultsGridData != null;
			if (flag)
			{
				bool addHeaders = this.ResultsGridWithThreadCheck.Selected.Columns.Count > 0;
				UltraGridHelper.Copy(this.GetSelectedCells(), this.ResultsGridWithThreadCheck, this._resultsGridData, addHeaders);
			}
		}

		/// <summary>
		/// Tries the structured ClipMatrix first. If it is absent, unreadable, or PasteMatrix
		/// reports no target selection, it falls back to clipboard text in the order Unicode,
		/// String, Text.
		/// </summary>
		public override void Paste()
		{
			try
			{
				IDataObject iDataObject = Clipboard.GetDataObject();
				bool flag2 = iDataObject != null;
				if (flag2)
				{
					bool pasteSuccessful = false;
					bool hasClipMatrix = ClipMatrix.HasClipMatrix;
					if (hasClipMatrix)
					{
						ClipMatrix Clip = ClipMatrix.GetClipMatrix();
						bool flag3 = Clip != null;
						if (flag3)
						{
							pasteSuccessful = this.PasteMatrix(Clip);
						}
					}
					bool flag4 = !pasteSuccessful;
					if (flag4)
					{
						bool flag5 = iDataObject.GetDataPresent(DataFormats.UnicodeText);
						if (flag5)
						{
							this.PasteText((string)iDataObject.GetData(DataFormats.UnicodeText));
						}
						else
						{
							bool flag6 = iDataObject.GetDataPresent(DataFormats.StringFormat);
							if (flag6)
							{
								this.PasteText((string)iDataObject.GetData(DataFormats.StringFormat));
							}
							else
							{
								bool flag7 = iDataObject.GetDataPresent(DataFormats.Text);
								if (flag7)
								{
									this.PasteText((string)iDataObject.GetData(DataFormats.Text));
								}
							}
						}
					}
				}
			}
			catch (ExternalException e)
			{
				AddNotificationError(11005, string.Format(Resources.NotifyPasteFailed, e));
			}
			catch (ThreadStateException e2)
			{
				AddNotificationError(11005, string.Format(Resources.NotifyPasteFailed, e2));
			}
		}

		/// <summary>
		/// Writes the matrix starting at the top-left of the current selection. It returns false
		/// only when nothing is selected, which lets Paste try text instead. It returns true even
		/// if no cell was written.
		/// </summary>
		private bool PasteMatrix(ClipMatrix m)
		{
			SelectedCells selectedCells = this.GetSelectedCells();
			bool flag = !selectedCells.AnySelected;
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				int StartColumn = selectedCells.GetColumn(0);
				int StartRow = selectedCells.GetRow(0);
				Trace.WriteLine("PasteMatrix at row " + StartRow.ToString() + " column: " + StartColumn.ToString());
				// Columns are clipped to those remaining to the right of the start column.
				// Example: 10 band columns, start at 8, a 4-column matrix gives 2 pasted columns.
				int maxColumn = this._resultsGridData.Band.Columns.Count - StartColumn;
				int pasteColumns = m.ColumnCount;
				bool flag2 = pasteColumns > maxColumn;
				if (flag2)
				{
					pasteColumns = maxColumn;
				}
				bool flag3 = pasteColumns > maxColumn;
				if (flag3)
				{
					pasteColumns = maxColumn;
				}
				// All cell writes share one transaction on the results matrix.
				using (Transaction l = Transaction.On(this._resultsGridData.Results))
				{
					int row = StartRow;
					int i = 0;
					while (i < m.RowCount)
					{
						// Rows past the end of the grid are dropped; pasting never adds rows.
						bool flag4 = row >= this._resultsGridData.Rows.Count;
						if (flag4)
						{
							break;
						}
						bool flag5 = pasteColumns > 0;
						if (flag5)
						{
							int j = 0;
							while (j < pasteColumns)
							{
								double v = m[i, j];
								this._resultsGridData.SetValueForCell(j + StartColumn, row, v);
								j++;
							}
						}
						i++;
						row++;
					}
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Pastes tab-separated text at the top-left of the selection, skipping up to two leading
		/// header lines. Nothing happens without a selection, or when the line chosen as the first
		/// data line is not fully numeric.
		/// </summary>
		private void PasteText(string text)
		{
			SelectedCells selectedCells = this.GetSelectedCells();
			bool flag = selectedCells.AnySelected;
			if (flag)
			{
				int StartColumn = selectedCells.GetColumn(0);
				int StartRow = selectedCells.GetRow(0);
				Trace.WriteLine("PasteText at row " + StartRow.ToString() + " column: " + StartColumn.ToString());
				string[] lines;
				char[] numArray;
				int cnt = SpreadTab.GetLinesToPaste(text, out numArray, out lines);
				int startLine = 0;
				int maxColumn = 0;
				// With more than one line, a non-numeric first line advances startLine. With more
				// than two lines, a non-numeric second line advances it again. Example:
				// "Time\tTemp\n1\t2\n3\t4\n" gives cnt 3 and startLine 1.
				bool flag2 = cnt > 1;
				if (flag2)
				{
					bool flag3 = !this.isNumericLine(lines[0], out maxColumn, numArray);
					if (flag3)
					{
						startLine++;
					}
					bool flag4 = cnt > 2;
					if (flag4)
					{
						bool flag5 = !this.isNumericLine(lines[1], out maxColumn, numArray);
						if (flag5)
						{
							startLine++;
						}
					}
				}
				// The token count of the first data line sets how many columns each row may fill.
				// In the example that is 2, so rows "1 2" and "3 4" are written.
				bool flag6 = cnt > 0 && this.isNumericLine(lines[startLine], out maxColumn, numArray);
				if (flag6)
				{
					// Every later line is indexed up to this count; a later line with fewer
					// tokens than the first data line fills only as many cells as it has.
					int pasteColumns = maxColumn;
					// As in PasteMatrix, columns are clipped to those remaining to the right of
					// the start column, and rows stop at the grid's last row.
					int maxColumn2 = this._resultsGridData.Band.Columns.Count - StartColumn;
					bool flag7 = pasteColumns > maxColumn2;
					if (flag7)
					{
						pasteColumns = maxColumn2;
					}
					using (Transaction l = Transaction.On(this._resultsGridData.Results))
					{
						int row = StartRow;
						int i = startLine;
						while (i < cnt)
						{
							bool flag8 = row >= this._resultsGridData.Rows.Count;
							if (flag8)
							{
								break;
							}
							// Values are passed as strings, so later lines need not be numeric;
							// only the first data line was checked.
							List<string> values = this.parseLine(lines[i], numArray);
							int j = 0;
							while (j < pasteColumns && j < values.Count)
							{
								this._resultsGridData.SetValueForCell(j + StartColumn, row, values[j]);
								j++;
							}
							i++;
							row++;
						}
					}
				}
			}
		}

		/// <summary>
		/// A line is numeric only if every tab-separated token parses as a double with the current
		/// culture. An empty token fails the test, so a line with a blank cell counts as text.
		/// tokCnt is set even when the result is false.
		/// </summary>
		private bool isNumericLine(string lineStr, out int tokCnt, char[] valueSeparators)
		{
			string[] strVals = lineStr.Split(valueSeparators);
			tokCnt = strVals.Length;
			string[] array = strVals;
			for (int i = 0; i < array.Length; i++)
			{
				string val = array[i];
				double dVal;
				bool flag = !double.TryParse(val, out dVal);
				if (flag)
				{
					return false;
				}
			}
			return true;
		}

		private List<string> parseLine(string lineStr, char[] valueSeparators)
		{
			string[] strVals = lineStr.Split(valueSeparators);
			return new List<string>(strVals);
		}

		/// <summary>
		/// Splits on newline only and uses tab as the value separator. Trailing empty lines are not
		/// counted: "a\nb\n" splits into three pieces but returns 2. Empty text returns 0 with
		/// empty arrays.
		/// </summary>
		private static int GetLinesToPaste(string text, out char[] valueSeparators, out string[] lines)
		{
			int cnt = 0;
			bool flag = text.Length > 0;
			if (flag)
			{
				char[] tableDelimiters = new char[]
				{
					'\n'
				};
				valueSeparators = new char[]
				{
					'\t'
				};
				lines = text.Split(tableDelimiters);
				cnt = lines.Length;
				while (cnt > 0)
				{
					bool flag2 = lines[cnt - 1].Length == 0;
					if (!flag2)
					{
						break;
					}
					cnt--;
				}
			}
			else
			{
				lines = new string[0];
				valueSeparators = new char[0];
			}
			return cnt;
		}

		/// <summary>
		/// Converts the grid selection into a SelectedCells range. Selected cells win over selected
		/// rows, which win over selected columns.
		/// </summary>
		private SelectedCells GetSelectedCells()
		{
			SelectedCells selectedCells = new SelectedCells();
			bool flag = this.ResultsGridWithThreadCheck.Selected.Cells.Count > 0;
			if (flag)
			{
				int minRow = -1;
				int maxRow = -1;
				int minColumn = -1;
				int maxColumn = -1;
				// Builds the bounding box of the selected cells, skipping cells in hidden columns;
				// -1 means no visible cell has been seen yet.
				foreach (UltraGridCell c in this.ResultsGridWithThreadCheck.Selected.Cells)
				{
					bool hidden = c.Column.Hidden;
					if (!hidden)
					{
						bool flag2 = minRow == -1;
						if (flag2)
						{
							minRow = c.Row.Index;
							maxRow = c.Row.Index;
						}
						else
						{
							bool flag3 = c.Row.Index < minRow;
							if (flag3)
							{
								minRow = c.Row.Index;
							}
							bool flag4 = c.Row.Index > maxRow;
							if (flag4)
							{
								maxRow = c.Row.Index;
							}
						}
						bool flag5 = minColumn == -1;
						if (flag5)
						{
							minColumn = c.Column.Index;
							maxColumn = c.Column.Index;
						}
						else
						{
							bool flag6 = c.Column.Index < minColumn;
							if (flag6)
							{
								minColumn = c.Column.Index;
							}
							bool flag7 = c.Column.Index > maxColumn;
							if (flag7)
							{
								maxColumn = c.Column.Index;
							}
						}
					}
				}
				// The cells count as a rectangle only when the box area equals the selected-cell
				// count. Example: rows 2-4 by columns 1-2 is 3*2 = 6 cells. Any other shape leaves
				// the result as newly constructed.
				bool flag8 = (maxRow - minRow + 1) * (maxColumn - minColumn + 1) == this.ResultsGridWithThreadCheck.Selected.Cells.Count;
				if (flag8)
				{
					// A lone cell at row 0, column 0 alongside selected column headers is treated
					// as a column selection.
					bool flag9 = minRow == 0 && maxRow == 0 && minColumn == 0 && maxColumn == 0 && this.ResultsGridWithThreadCheck.Selected.Columns.Count > 0;
					if (flag9)
					{
						selectedCells = this.GetSelectedColumns();
					}
					else
					{
						// This guards the case where every selected cell was hidden: the box is
						// then -1..-1 (area 1) and could otherwise match a single selected cell.
						bool flag10 = minColumn >= 0;
						if (flag10)
						{
							selectedCells.StartRow = minRow;
							selectedCells.EndRow = maxRow;
							for (int i = minColumn; i <= maxColumn; i++)
							{
								selectedCells.AddColumn(i);
							}
						}
					}
				}
			}
			else
			{
				bool flag11 = this.ResultsGridWithThreadCheck.Selected.Rows.Count > 0;
				if (flag11)
				{
					selectedCells = this.GetSelectedRows();
				}
				else
				{
					bool flag12 = this.ResultsGridWithThreadCheck.Selected.Columns.Count > 0;
					if (flag12)
					{
						selectedCells = this.GetSelectedColumns();
					}
				}
			}
			return selectedCells;
		}

		/// <summary>
		/// Rows form one StartRow..EndRow range when the span covered by rowRange plus one equals
		/// the selected-row count (rows 3,4,5 → span 2 → 3). Otherwise each row is added
		/// individually in sorted order (rows 3,5). Every visible column of the first band is
		/// included.
		/// </summary>
		private SelectedCells GetSelectedRows()
		{
			SelectedCells selectedCells = new SelectedCells();
			CalroVex.CommonComponents.Graph.Curves.IntRange rowRange = default(CalroVex.CommonComponents.Graph.Curves.IntRange);
			List<int> indexList = new List<int>();
			foreach (UltraGridRow row in this.ResultsGridWithThreadCheck.Selected.Rows)
			{
				indexList.Add(row.Index);
				rowRange.Update(row.Index);
			}
			bool flag2 = rowRange.Range + 1 == this.ResultsGridWithThreadCheck.Selected.Rows.Count;
			if (flag2)
			{
				selectedCells.StartRow = rowRange.Min;
				selectedCells.EndRow = rowRange.Max;
			}
			else
			{
				indexList.Sort();
				foreach (int row2 in indexList)
				{
					selectedCells.AddRow(row2);
				}
			}
			foreach (UltraGridColumn col in this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns)
			{
				bool flag3 = !col.Hidden;
				if (flag3)
				{
					selectedCells.AddColumn(col.Index);
				}
			}
			return selectedCells;
		}

		/// <summary>
		/// A column selection spans every row of the display layout. The visible selected columns
		/// are sorted by ColumnPositionComparer, which is given both the column index and its
		/// visible position.
		/// </summary>
		private SelectedCells GetSelectedColumns()
		{
			SelectedCells selectedCells = new SelectedCells();
			selectedCells.StartRow = 0;
			selectedCells.EndRow = this.ResultsGridWithThreadCheck.DisplayLayout.Rows.Count - 1;
			List<SpreadTab.ColumnPosition> positionList = new List<SpreadTab.ColumnPosition>();
			foreach (Infragistics.Win.UltraWinGrid.ColumnHeader head in this.ResultsGridWithThreadCheck.Selected.Columns)
			{
				bool flag = !head.Column.Hidden;
				if (flag)
				{
					positionList.Add(new SpreadTab.ColumnPosition(head.Column.Index, head.VisiblePosition));
				}
			}
			positionList.Sort(new SpreadTab.ColumnPositionComparer());
			foreach (SpreadTab.ColumnPosition pos in positionList)
			{
				selectedCells.AddColumn(pos.ColumnIndex);
			}
			return selectedCells;
		}

		/// <summary>
		/// Delete runs the same grid action that CanDelete checks.
		/// </summary>
		public override void Delete()
		{
			this.ResultsGridWithThreadCheck.PerformAction((UltraGridAction)50);
		}

		public override bool CanCut
		{
			get
			{
				// Cut requires the grid's key mappings to allow the action for the current state,
				// at least one selected row, and CanDeletePoints, matching the path Cut takes
				// through DeleteRow.
				return this.ResultsGridWithThreadCheck.KeyActionMappings.IsActionAllowed((UltraGridAction)49, (long)this.ResultsGridWithThreadCheck.CurrentState) && this.ResultsGridWithThreadCheck.Selected.Rows.Count > 0 && this.CanDeletePoints;
			}
		}

		public override bool CanDelete
		{
			get
			{
				return this.ResultsGridWithThreadCheck.KeyActionMappings.IsActionAllowed((UltraGridAction)50, (long)this.ResultsGridWithThreadCheck.CurrentState) && this.CanDeletePoints;
			}
		}

		/// <summary>
		/// Paste is always offered; when the clipboard holds nothing usable, Paste simply does
		/// nothing.
		/// </summary>
		public override bool CanPaste
		{
			get
			{
				return true;
			}
		}

		public override bool CanCopy
		{
			// Runs the full selection analysis on every query.
			get
			{
				SelectedCells selectedCells = this.GetSelectedCells();
				return selectedCells.AnySelected;
			}
		}

		/// <summary>
		/// Inserts as many blank rows before each selected block as the block has rows. Consecutive
		/// selected indices are merged into one run keyed by its first index. Example: rows 2,3,7
		/// give {2:2, 7:1}.
		/// </summary>
		private void InsertRow()
		{
			SortedSet<int> insertionPoints = new SortedSet<int>();
			foreach (UltraGridRow row in this.ResultsGridWithThreadCheck.Selected.Rows)
			{
				insertionPoints.Add(row.Index);
			}
			Dictionary<int, int> pointsToInsert = new Dictionary<int, int>();
			// -2 rather than -1 ensures row 0 starts a new run instead of incrementing a key that
			// was never added.
			int lastPoint = -2;
			int lastKey = -2;
			foreach (int point in insertionPoints)
			{
				bool flag = point - 1 == lastPoint;
				if (flag)
				{
					pointsToInsert[lastKey]++;
				}
				else
				{
					pointsToInsert.Add(point, 1);
					lastKey = point;
				}
				lastPoint = point;
			}
			using (Transaction t = Transaction.On(this._resultsGridData.Results))
			{
				int cumulativeDelta = 0;
				// Keys were added in ascending order. Each insert shifts later rows down, so later
				// keys are offset by the rows already inserted. Example: 2 rows at index 2, then 1
				// row at 7+2 = 9.
				foreach (int key in pointsToInsert.Keys)
				{
					int count = pointsToInsert[key];
					int insertAt = key + cumulativeDelta;
					this._resultsGridData.Results.InsertPoint(insertAt, count, true);
					this.initMatrixRows(this._resultsGridData.Results, insertAt, count);
					this.AddResultsLogAddRow(insertAt, count);
					cumulativeDelta += count;
				}
			}
		}

		/// <summary>
		/// Marks every variable's cell in each new row as user-inserted data.
		/// </summary>
		private void initMatrixRows(ResultsMatrix rm, int insertIndex, int count)
		{
			for (int i = 0; i < count; i++)
			{
				int row = insertIndex + i;
				int j = 0;
				while (j < rm.VariableCount)
				{
					rm.SetValueFlag(j, row, ResultsValueStoredFlags.UserInsertedData);
					j++;
				}
			}
		}

		/// <summary>
		/// Adds one row after the last point, which afterwards sits at PointCount - 1, and logs it
		/// as an append. It does nothing without grid data or when point insertion is not allowed.
		/// </summary>
		private void AppendRow()
		{
			bool flag = this._resultsGridData != null && this.CanInsertPoints;
			if (flag)
			{
				using (Transaction t = Transaction.On(this._resultsGridData.Results))
				{
					this._resultsGridData.Results.InsertPoint(this._resultsGridData.Results.PointCount, 1, true);
					this.initMatrixRows(this._resultsGridData.Results, this._resultsGridData.Results.PointCount - 1, 1);
					this.AddResultsLogAppendRow(1);
				}
			}
		}

		/// <summary>
		/// Removes the selected rows as contiguous runs, then moves the shared selection to the row
		/// where the earliest deletion happened.
		/// </summary>
		private void DeleteRow()
		{
			bool flag = !this.CanDeletePoints || this._resultsGridData == null;
			if (!flag)
			{
				ArrayList events = null;
				using (Transaction t = Transaction.On(this._resultsGridData.Results))
				{
					int totalDeleted = 0;
					int firstRowDeleted = -1;
					List<int> indices = new List<int>(this.ResultsGridWithThreadCheck.Selected.Rows.Count);
					bool order = true;
					int lastIndex = -1;
					// Indices are only sorted when the grid returned them out of ascending order.
					foreach (UltraGridRow row in this.ResultsGridWithThreadCheck.Selected.Rows)
					{
						bool flag2 = indices.Count > 0;
						if (flag2)
						{
							bool flag3 = row.Index < lastIndex;
							if (flag3)
							{
								order = false;
							}
						}
						lastIndex = row.Index;
						indices.Add(row.Index);
					}
					bool flag4 = !order;
					if (flag4)
					{
						indices.Sort();
					}
					lastIndex = -1;
					int runStartIndex = -1;
					// Runs are walked from the highest index down, so removing one run never
					// shifts the indices of runs still to be removed. Example: 2,3,4,8 removes
					// (8,1) in the loop and (2,3) after it.
					for (int i = indices.Count - 1; i >= 0; i--)
					{
						bool flag5 = lastIndex == -1;
						if (flag5)
						{
							lastIndex = indices[i];
							runStartIndex = indices[i];
						}
						else
						{
							bool flag6 = indices[i] == runStartIndex - 1;
							if (flag6)
							{
								runStartIndex = indices[i];
							}
							else
							{
								this.RemovePoint(runStartIndex, lastIndex - runStartIndex + 1, ref totalDeleted, ref firstRowDeleted);
								this.AddResultsLogDeleteRow(runStartIndex, lastIndex);
								runStartIndex = (lastIndex = indices[i]);
							}
						}
					}
					// The loop only flushes a run when a gap follows it, so the last (lowest) run
					// is removed here.
					bool flag7 = runStartIndex >= 0;
					if (flag7)
					{
						this.RemovePoint(runStartIndex, lastIndex - runStartIndex + 1, ref totalDeleted, ref firstRowDeleted);
						this.AddResultsLogDeleteRow(runStartIndex, lastIndex);
					}
					bool flag8 = totalDeleted > 0;
					if (flag8)
					{
						this.ResultsGridWithThreadCheck.Selected.Rows.Clear();
						events = new ArrayList();
						bool flag9 = this._resultsGridData.Results.PointCount > 0;
						if (flag9)
						{
							// If the deleted rows were at the end, the new selection is clamped to
							// the last remaining point. When no points remain, the event list is
							// empty.
							bool flag10 = firstRowDeleted >= this._resultsGridData.Results.PointCount;
							if (flag10)
							{
								firstRowDeleted = this._resultsGridData.Results.PointCount - 1;
							}
							Trace.WriteLine("First row deleted " + firstRowDeleted.ToString());
							events.Add(new ViewSelectionData(ViewSelectionData.SelectionType.AxisIndex, Guid.Empty, firstRowDeleted, firstRowDeleted, this._resultsGridData.Results));
						}
					}
				}
				// Views are notified only after the transaction block has been disposed.
				bool flag11 = this._hostDocument != null && events != null;
				if (flag11)
				{
					this._hostDocument.NotifyViewsSelectionChange(events);
				}
			}
		}

		/// <summary>
		/// Removes one run and keeps running totals: the rows removed, and the lowest start index
		/// seen, which becomes the new selection row.
		/// </summary>
		private void RemovePoint(int startIndex, int numberToDelete, ref int totalDeleted, ref int firstRowDeleted)
		{
			bool flag = this._resultsGridData != null;
			if (flag)
			{
				this._resultsGridData.Results.RemovePoint(startIndex, numberToDelete);
				totalDeleted += numberToDelete;
				bool flag2 = firstRowDeleted < 0 || startIndex < firstRowDeleted;
				if (flag2)
				{
					firstRowDeleted = startIndex;
				}
			}
		}

		/// <summary>
		/// The insert position comes from a single selected column header, or from a single
		/// selected cell whose column index is above 0. Otherwise insertAt stays -1 and the column
		/// is appended.
		/// </summary>
		private void InsertUserColumn()
		{
			bool flag = this._resultsGridData == null;
			if (!flag)
			{
				int visiblePosition = -1;
				int insertAt = -1;
				bool flag2 = this.ResultsGridWithThreadCheck.Selected.Columns.Count == 1;
				if (flag2)
				{
					insertAt = this.ResultsGridWithThreadCheck.Selected.Columns[0].Column.Index;
					visiblePosition = this.ResultsGridWithThreadCheck.Selected.Columns[0].Column.Header.VisiblePosition;
				}
				else
				{
					bool flag3 = this.ResultsGridWithThreadCheck.Selected.Cells.Count == 1 && this.ResultsGridWithThreadCheck.Selected.Cells[0].Column.Index > 0;
					if (flag3)
					{
						insertAt = this.ResultsGridWithThreadCheck.Selected.Cells[0].Column.Index;
						visiblePosition = this.ResultsGridWithThreadCheck.Selected.Cells[0].Column.Header.VisiblePosition;
					}
				}
				IVariablePreferences varPref = EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences;
				ResultsMatrix rm = this._resultsGridData.Results;
				using (DialogWrapper<UserVariablesForm> dlg = DialogWrapper.CreateFromForm<UserVariablesForm>(new UserVariablesForm(null, false, varPref, rm)))
				{
					// The modal-form notifications are paired through try/finally, so the closed
					// notification is sent even if the dialog throws.
					this.OnModalFormShown();
					try
					{
						// The first lambda reads the chosen variable id from the form; the second
						// supplies the result from the registered default-result provider.
						ValueTuple<DialogResult, Guid> dialogData = dlg.ShowDialog<Guid>(EuphylliaAppWrap.Instance.MainForm, (DialogResult res, UserVariablesForm dlg2) => dlg2.VariableId, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetInsertUserColumnDialogResult(varPref, rm));
						DialogResult dialogResult = dialogData.Item1;
						Guid currentVariableId = dialogData.Item2;
						bool flag4 = dialogResult == DialogResult.OK;
						if (flag4)
						{
							bool flag5 = currentVariableId != Guid.Empty;
							if (flag5)
							{
								this.InsertUserColumn(currentVariableId, visiblePosition, insertAt);
							}
						}
					}
					finally
					{
						this.OnModalFormClosed();
					}
				}
			}
		}

		/// <summary>
		/// Only user-defined variables are handled. The variable is added to the results matrix
		/// directly, and the layout change is then applied as an undoable command.
		/// </summary>
		public void InsertUserColumn(Guid currentVariableId, int visiblePosition, int insertAt)
		{
			bool flag = VariablesManager.Instance.FindVariable(currentVariableId) is UserDefinedVariable;
			if (flag)
			{
				UserDefinedVariable var = (UserDefinedVariable)VariablesManager.Instance.FindVariable(currentVariableId);
				bool flag2 = !this._resultsGridData.Results.ContainsVariable(var.Id);
				if (flag2)
				{
					// String variables get string storage. All others are stored as floats with
					// NaN as their default, marked calculated or not to match the variable.
					bool flag3 = var.StorageType == ValueStorageType.String;
					if (flag3)
					{
						this._resultsGridData.Results.AddVariable(var.Id, ValueStorageType.String);
					}
					else
					{
						this._resultsGridData.Results.AddVariable(var.Id, ValueStorageType.Float, var.IsCalculated ? ResultsColumn.IsCalculated.Calculated : ResultsColumn.IsCalculated.NotCalculated, ResultsColumn.DefaultValueType.NaN, true);
					}
				}
				ColumnUndoInformation oldCols = this.GetCurrentColumnSettings();
				bool exists = false;
				// If a column for this variable already exists in the layout, no column is added,
				// though the matrix variable may still have been added above.
				foreach (ColumnDataPersist cols in oldCols.Columns)
				{
					bool flag4 = cols.Variable == currentVariableId;
					if (flag4)
					{
						exists = true;
					}
				}
				bool flag5 = !exists;
				if (flag5)
				{
					List<int> insertAtList = new List<int>();
					// Works on a clone so the undo command can swap between the old and new
					// layouts. Columns at or after the target visible position move one place
					// right to make room.
					List<ColumnDataPersist> newSettings = this._viewSettings.ColumnSettings.Clone().ColumnSettings;
					bool flag6 = visiblePosition >= 0;
					if (flag6)
					{
						foreach (ColumnDataPersist datapersist in newSettings)
						{
							bool flag7 = datapersist.VisiblePosition >= visiblePosition;
							if (flag7)
							{
								datapersist.VisiblePosition++;
							}
						}
					}
					ColumnDataPersist newPersistentSettings = new ColumnDataPersist();
					bool flag8 = insertAt >= 0;
					if (flag8)
					{
						newPersistentSettings.VisiblePosition = visiblePosition;
						newPersistentSettings.ColumnIndex = insertAt;
						// With a known index the new settings take that slot; otherwise they go
						// last, and insertAt is set to the end so the undo information records the
						// real position.
						newSettings.Insert(insertAt, newPersistentSettings);
					}
					else
					{
						newPersistentSettings.VisiblePosition = newSettings.Count;
						newPersistentSettings.ColumnIndex = newSettings.Count;
						insertAt = newSettings.Count;
						newSettings.Add(newPersistentSettings);
					}
					newPersistentSettings.Variable = var.Id;
					AssignColumnLetters(newSettings);
					insertAtList.Add(insertAt);
					// The new layout is wrapped as a ReplaceColumns grid command and run through
					// the host document's undo helper.
					ColumnUndoInformation colUndoInfo = new ColumnUndoInformation(newSettings, insertAtList, ShowPropertyGrid.No, this.ColumnSettings.ProcedureType);
					SpreadsheetCommand sc = new SpreadsheetCommand(this.ResultsGridWithThreadCheck, this._resultsGridData, Resources.SpreadsheetInsertColumn_Undo);
					sc.IndividualCommandList.Add(new GridCommand(this, oldCols, colUndoInfo, GridCommand.CommandId.ReplaceColumns));
					this._hostDocument.IUndoHelper.Do(sc);
				}
			}
		}

		/// <summary>
		/// Marks the selected column's user-defined variable as global; nothing happens when the
		/// selection does not resolve to one.
		/// </summary>
		private void AddUserColumnToUserVariables()
		{
			UserDefinedVariable var = this.GetSelectedColumnAsUserDefinedVariable();
			bool flag = var != null;
			if (flag)
			{
				var.IsGlobal = true;
			}
		}
	}
}
