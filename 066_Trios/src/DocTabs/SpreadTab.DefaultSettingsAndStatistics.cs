/*
 * Holds the spreadsheet tab's presentation loading, default column and presentation settings,
 * row-selector sizing, single-point selection queries and column statistics. Presentation and
 * statistics changes are not applied directly: each builds a GridCommand with the settings before
 * and after, wraps it in a SpreadsheetCommand and runs it through the host document's undo helper.
 * Default settings come first from saved user defaults and fall back to factory defaults taken
 * from the results zone. UpdateSettings reads the live grid layout (scroll position, column order,
 * sizes, visibility and statistics ranges) back into the view settings so they can be persisted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Trios.Spreadsheet;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios.DocTabs;
using Trios.Properties;
using ColumnHeader = Infragistics.Win.UltraWinGrid.ColumnHeader;

namespace Trios.DocTabs
{
	public partial class SpreadTab : ResultsTabBase, ISelectableView, IViewPreferences, IPropertiesView, ISelectionStrategyFilter, IHasPointData, ITextExportSupport, ISpreadsheet, ISpreadsheetStatistics, IHasResultsLog, ISpreadsheetResultsLog, IZoneVariableList, ICmdConsumerExtended, ICmdConsumer, IViewInitialized, ISpreadsheetHelper
	{
		private void LoadPresentation()
		{
			// The same directory is passed to the default-result provider below, so a
			// non-interactive result is resolved against the same starting folder.
			string initialDirectory = this.GetInitialDirectory();
			OpenFileDialog openFileDialog = new OpenFileDialog
			{
				InitialDirectory = initialDirectory,
				Filter = Resources.SpreadsheetPresentationFilter,
				FilterIndex = 0,
				RestoreDirectory = true
			};
			// OnModalFormShown and OnModalFormClosed are paired through try/finally, so the closed
			// notification is raised even if showing the dialog throws.
			using (DialogWrapper<OpenFileDialog> dialogWrapper = DialogWrapper.CreateFromCommonDialog<OpenFileDialog>(openFileDialog))
			{
				this.OnModalFormShown();
				try
				{
					// The first delegate takes the file name from the real dialog; the second
					// obtains a file name from the registered default-result provider instead of
					// the user. Which one supplies the outcome is decided by the wrapper.
					ValueTuple<DialogResult, string> outcome = dialogWrapper.ShowDialog<string>((DialogResult res, OpenFileDialog dlg) => dlg.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetLoadPresentationFilename(initialDirectory));
					DialogResult dialogResult = outcome.Item1;
					string fileName = outcome.Item2;
					if (dialogResult == DialogResult.OK)
					{
						this.LoadPresentation(fileName);
					}
				}
				finally
				{
					this.OnModalFormClosed();
				}
			}
		}

		private void LoadPresentation(string fileName)
		{
			// Only the presentation part is replaced; the command keeps a clone of the current
			// presentation settings as the undo state.
			SpreadsheetCommand spreadsheetCommand = new SpreadsheetCommand(this.ResultsGridWithThreadCheck, this._resultsGridData, Resources.SpreadsheetPresentationSettings_Undo);
			SpreadsheetPresentationSettings spreadsheetPresentationSettings = new SpreadsheetPresentationSettings();
			// The undo command is executed only when the file loaded, so a failed load leaves the
			// current presentation unchanged and adds nothing to the undo history.
			if (LoadPresentationSettings(fileName, spreadsheetPresentationSettings))
			{
				spreadsheetCommand.IndividualCommandList.Add(new GridCommand(this, this.PresentationSettings.Clone(), spreadsheetPresentationSettings, GridCommand.CommandId.Presentation));
				this._hostDocument.IUndoHelper.Do(spreadsheetCommand);
			}
			// The file is added to the recently used list whether or not loading succeeded.
			SpreadTab.PresentationTemplatesMruList.Add(fileName);
		}

		private void SetAsDefaultPresentation()
		{
			// The 'as' cast yields null if the stored presentation settings are of another type.
			SavePresentationSettings(base.Settings.PresentationSettings as SpreadsheetPresentationSettings);
		}

		/// <summary>
		/// Returns the attachments of the selected point only when the selection adds up to exactly
		/// one row; otherwise null with instrument set to null.
		/// </summary>
		public AttachmentList GetSelectedPointData(out IInstrumentPointData instrument)
		{
			AttachmentList attachmentList = null;
			int pointIndex = -1;
			ArrayList selection = this.Selection;
			instrument = null;
			if (selection.Count > 0 && this._resultsGridData != null)
			{
				int selectedRowCount = 0;
				foreach (object item in selection)
				{
					ViewSelectionData viewSelectionData = item as ViewSelectionData;
					if (viewSelectionData != null)
					{
						ViewSelectionData.SelectionType type = viewSelectionData.Type;
						// Accepts AxisIndex and the enum member directly after it; other selection
						// types are ignored in the count.
						if (type >= ViewSelectionData.SelectionType.AxisIndex && type - ViewSelectionData.SelectionType.AxisIndex <= 1)
						{
							// Ranges are inclusive, so StartRow 4 to EndRow 6 adds 3. If several
							// ranges match, pointIndex keeps the start of the last one, which only
							// matters when the total is 1.
							selectedRowCount += viewSelectionData.EndRow - viewSelectionData.StartRow + 1;
							pointIndex = viewSelectionData.StartRow;
						}
					}
				}
				if (selectedRowCount == 1)
				{
					attachmentList = this._resultsGridData.Results.GetPointAttachments(pointIndex);
					if (attachmentList != null)
					{
						IResultsFile file = this._resultsGridData.Results.File;
						if (file != null)
						{
							// The instrument stays null unless the results file and its document
							// are present and the instrument implements IInstrumentPointData.
							if (file.Doc != null)
							{
								instrument = (file.Doc.Instrument as IInstrumentPointData);
							}
						}
					}
				}
			}
			return attachmentList;
		}

		/// <summary>
		/// Same counting as GetSelectedPointData: one selected row gives its index, and no matching
		/// selection or more than one row gives -1. For example, a single range 7..7 returns 7 and
		/// a range 7..8 returns -1.
		/// </summary>
		public int GetSelectedPointNumber()
		{
			int result = -1;
			ArrayList selection = this.Selection;
			if (selection.Count > 0)
			{
				int selectedRowCount = 0;
				foreach (object item in selection)
				{
					ViewSelectionData viewSelectionData = item as ViewSelectionData;
					if (viewSelectionData != null)
					{
						ViewSelectionData.SelectionType type = viewSelectionData.Type;
						if (type >= ViewSelectionData.SelectionType.AxisIndex && type - ViewSelectionData.SelectionType.AxisIndex <= 1)
						{
							selectedRowCount += viewSelectionData.EndRow - viewSelectionData.StartRow + 1;
							result = viewSelectionData.StartRow;
						}
					}
				}
				if (selectedRowCount > 1)
				{
					result = -1;
				}
			}
			return result;
		}

		public event EventHandler<SelectedPointEventArgs> SelectedPointChanged;

		private void OnSelectedPointChanged()
		{
			// Copying the delegate to a local first means a handler removed on another thread
			// between the check and the call cannot cause a null invocation.
			EventHandler<SelectedPointEventArgs> selectedPointChanged = this.SelectedPointChanged;
			if (selectedPointChanged != null)
			{
				selectedPointChanged(this, new SelectedPointEventArgs());
			}
		}

		/// <summary>
		/// Settings built here carry the zone id, its column settings and the default presentation;
		/// the overload without a zone carries only the presentation.
		/// </summary>
		internal static SpreadsheetViewSettings CreateDefaultViewSettings(IResultsZone resultsZone)
		{
			CheckParameter.ForNull(resultsZone, null);
			SpreadsheetDataProcedureSettings columnSettings = SpreadTab.CreateDefaultDataProcedureSettings(resultsZone);
			SpreadsheetPresentationSettings presentationSettings = SpreadTab.CreateDefaultPresentationSettings();
			return new SpreadsheetViewSettings(resultsZone.Id, columnSettings, presentationSettings);
		}

		internal static SpreadsheetViewSettings CreateDefaultViewSettings()
		{
			SpreadsheetPresentationSettings presentationSettings = SpreadTab.CreateDefaultPresentationSettings();
			return new SpreadsheetViewSettings(presentationSettings);
		}

		/// <summary>
		/// Mutates viewSettings: missing column settings are replaced with defaults only when a
		/// zone is given. Without a zone the existing, possibly empty, ColumnSettings is returned
		/// as it is.
		/// </summary>
		internal static SpreadsheetDataProcedureSettings GetResultsColumnSettings(SpreadsheetViewSettings viewSettings, IResultsZone resultsZone)
		{
			bool createDefaults = !viewSettings.HasDataProcedureSettings || viewSettings.ColumnSettings.ColumnSettings == null;
			if (createDefaults)
			{
				createDefaults = (resultsZone != null);
				if (createDefaults)
				{
					viewSettings.ColumnSettings = SpreadTab.CreateDefaultDataProcedureSettings(resultsZone);
				}
			}
			return viewSettings.ColumnSettings;
		}

		internal static SpreadsheetDataProcedureSettings CreateDefaultDataProcedureSettings(IResultsZone resultsZone)
		{
			CheckParameter.ForNull(resultsZone, null);
			SpreadsheetDataProcedureSettings spreadsheetDataProcedureSettings = new SpreadsheetDataProcedureSettings();
			// Saved user defaults win; the factory list from the zone's matrix is used only when
			// nothing could be loaded.
			bool notLoaded = !SpreadTab.LoadDataProcedureSettings(resultsZone, spreadsheetDataProcedureSettings);
			if (notLoaded)
			{
				SpreadTab.SetFactoryDefaultDataProcedureSettings(resultsZone, spreadsheetDataProcedureSettings);
			}
			// ProcedureType is overwritten from the zone in both cases, so loaded defaults from
			// another procedure type still match this zone.
			spreadsheetDataProcedureSettings.ProcedureType = resultsZone.ProcedureType;
			return spreadsheetDataProcedureSettings;
		}

		internal static void SetFactoryDefaultDataProcedureSettings(IResultsZone resultsZone, SpreadsheetDataProcedureSettings settings)
		{
			CheckParameter.ForNull(resultsZone, null);
			CheckParameter.ForNull(settings, null);
			List<Guid> defaultSpreadsheetVariables = resultsZone.Matrix.GetDefaultSpreadsheetVariables();
			settings.ColumnSettings = SpreadTab.CreateDataProcedureSettings(defaultSpreadsheetVariables);
			settings.ProcedureType = resultsZone.ProcedureType;
		}

		/// <summary>
		/// Builds the column list with a hidden leading entry that has no variable, followed by one
		/// entry per variable. For three variables the result has four entries, and variable 0 gets
		/// the characters for index 0 with ColumnIndex and VisiblePosition 1.
		/// </summary>
		internal static List<ColumnDataPersist> CreateDataProcedureSettings(List<Guid> variables)
		{
			CheckParameter.ForNull(variables, null);
			List<ColumnDataPersist> list = new List<ColumnDataPersist>();
			ColumnDataPersist script = new ColumnDataPersist
			{
				Hidden = true
			};
			list.Add(script);
			for (int i = 0; i < variables.Count; i++)
			{
				script = new ColumnDataPersist
				{
					ColumnCharacters = TASpreadsheetTextData.GetColumnCharacters(i),
					Size = new Size(-1, 0),
					Variable = variables[i],
					ColumnIndex = i + 1,
					VisiblePosition = i + 1
				};
				list.Add(script);
			}
			return list;
		}

		/// <summary>
		/// The loop runs over names, so variables, units and unitSettings must be at least as long,
		/// indexed in step with it. A name or unit is stored as an override only when it differs
		/// from what the variable would show by itself under the given preferences.
		/// </summary>
		internal static SpreadsheetDataProcedureSettings CreateDataProcedureSettings(IVariableDisplay[] variables, string[] names, string[] units, ValueSettings[] unitSettings, IVariablePreferences preferences)
		{
			SpreadsheetDataProcedureSettings spreadsheetDataProcedureSettings = new SpreadsheetDataProcedureSettings();
			List<ColumnDataPersist> list = new List<ColumnDataPersist>();
			ColumnDataPersist script = new ColumnDataPersist
			{
				Hidden = true
			};
			list.Add(script);
			for (int i = 0; i < names.Length; i++)
			{
				script = new ColumnDataPersist
				{
					ColumnCharacters = TASpreadsheetTextData.GetColumnCharacters(i),
					HeaderText = string.Empty,
					Size = new Size(-1, 0),
					Variable = variables[i].Id,
					ColumnIndex = i + 1,
					VisiblePosition = i + 1
				};
				// The variable's current name is rendered with the plain "{0}" format and no
				// overrides, so any difference from names[i] counts as a user rename.
				string currentName = variables[i].GetCurrentName(preferences, "{0}", (VariableOverrideCollection)null);
				bool nameChanged = currentName != names[i];
				if (nameChanged)
				{
					script.OverriddenHeaderName = names[i];
				}
				string currentUnits = variables[i].GetCurrentUnits(preferences, (VariableOverrideCollection)null);
				bool unitsChanged = currentUnits != units[i];
				if (unitsChanged)
				{
					// The unit override keeps the unit index and multiplier types from the
					// matching unitSettings entry together with the displayed unit text.
					script.OverriddenUnits = new AlternativeUnit(unitSettings[i].UnitsIndex, units[i], unitSettings[i].MultiplierTypes);
				}
				list.Add(script);
			}
			spreadsheetDataProcedureSettings.ColumnSettings = list;
			return spreadsheetDataProcedureSettings;
		}

		internal static SpreadsheetPresentationSettings CreateDefaultPresentationSettings()
		{
			SpreadsheetPresentationSettings spreadsheetPresentationSettings = new SpreadsheetPresentationSettings();
			SpreadTab.LoadPresentationSettings(spreadsheetPresentationSettings);
			return spreadsheetPresentationSettings;
		}

		/// <summary>
		/// For a non-empty grid the width is the measured width of the row-number text; the results
		/// grid also gets five row heights added. For example, with 250 rows the digits of 251 are
		/// measured, giving three zero-widths, plus 5 times the first row's height.
		/// </summary>
		public void SetRowSelectorWidth(UltraGrid grid)
		{
			bool hasGrid = grid != null;
			if (hasGrid)
			{
				int width = 0;
				bool isResultsGrid = grid == this.ResultsGridWithThreadCheck;
				bool hasRows = grid.Rows.Count > 0;
				if (hasRows)
				{
					bool noRowNumbers = grid.DisplayLayout.Override.RowSelectorNumberStyle == RowSelectorNumberStyle.None;
					if (noRowNumbers)
					{
						// Without row numbers, the selector is made square at the first row's
						// height.
						width = grid.DisplayLayout.Rows[0].Height;
					}
					else
					{
						try
						{
							Font font = grid.Font;
							// Rows.Count + 1 is measured so the width also fits one more row than
							// is currently shown.
							width = this.GetRowNumberWidth(grid.Rows.Count + 1, font, grid);
							bool hasLayoutRows = grid.DisplayLayout.Rows.Count > 0;
							if (hasLayoutRows)
							{
								if (isResultsGrid)
								{
									int height = grid.DisplayLayout.Rows[0].Height;
									// The extra five row heights are added only for the results
									// grid, not for other grids passed in.
									width += 5 * height;
								}
							}
						}
						catch (Exception)
						{
						}
					}
				}
				// A zero width comes from an empty grid, or from a measuring failure caught
				// above. In that case the width is sized for six digits
				// and an assumed 18-pixel row.
				bool noWidth = width == 0;
				if (noWidth)
				{
					Font defaultFont = grid.Font;
					width = this.GetRowNumberWidth(999999, defaultFont, grid);
					if (isResultsGrid)
					{
						int defaultRowHeight = 18;
						width += 5 * defaultRowHeight;
					}
				}
				grid.DisplayLayout.Override.RowSelectorWidth = width;
			}
		}

		/// <summary>
		/// Measures a string of zeros with as many digits as maxRows, so the width depends only on
		/// the digit count: 999999 measures "000000". The measured width is truncated to an int.
		/// </summary>
		private int GetRowNumberWidth(int maxRows, Font font, UltraGrid grid)
		{
			string digits = maxRows.ToString(CultureInfo.InvariantCulture);
			string sample = new string('0', digits.Length);
			int result;
			// The Graphics object is disposed after the single measurement.
			using (Graphics graphics = grid.CreateGraphics())
			{
				SizeF sizeF = graphics.MeasureString(sample, font);
				result = (int)sizeF.Width;
			}
			return result;
		}

		/// <summary>
		/// Does nothing when no grid data is attached; otherwise the headers are rebuilt and the
		/// grid is repainted.
		/// </summary>
		internal void RegenerateColumnHeaders(TASpreadsheetTextData.DoResetCache doResetCache)
		{
			bool hasData = this._resultsGridData != null;
			if (hasData)
			{
				this._resultsGridData.RegenerateColumnHeaders(doResetCache);
				this.ResultsGridWithThreadCheck.Invalidate();
			}
		}

		internal void RegenerateGridContents()
		{
			// Cached images are cleared even when there is no grid data; the point cache and
			// headers are reset only when data exists.
			SpreadsheetImageCache.Instance.ClearCachedImages();
			bool hasData = this._resultsGridData != null;
			if (hasData)
			{
				this._resultsGridData.ResetCachedPoints();
			}
			// Runs last so the repaint triggered there uses the caches already cleared above.
			this.RegenerateColumnHeaders(TASpreadsheetTextData.DoResetCache.Yes);
		}

		internal void OnGridSettingsChanged()
		{
			this.GridSettings.Reload();
		}

		/// <summary>
		/// The document is marked dirty only when view settings exist, so a tab without settings
		/// never dirties its document.
		/// </summary>
		public void OnSettingsChanged()
		{
			bool hasViewSettings = this._viewSettings != null;
			if (hasViewSettings)
			{
				this._viewSettings.Dirty = true;
				bool hasDocument = this._hostDocument != null;
				if (hasDocument)
				{
					this._hostDocument.Dirty = true;
				}
			}
		}

		/// <summary>
		/// Copies the live grid state back into the view settings. The scroll position is saved
		/// only for spreadsheet data settings, and every band-0 column is saved, hidden ones
		/// included.
		/// </summary>
		public void UpdateSettings()
		{
			SpreadsheetDataSettings spreadsheetDataSettings = this._viewSettings.DataSettings as SpreadsheetDataSettings;
			bool hasDataSettings = spreadsheetDataSettings != null;
			if (hasDataSettings)
			{
				bool hasFirstRow = this.ResultsGridWithThreadCheck.ActiveRowScrollRegion.FirstRow != null;
				if (hasFirstRow)
				{
					// FirstRow can be null, for example in an empty grid; the previous
					// FirstRowDisplayed is then kept.
					spreadsheetDataSettings.FirstRowDisplayed = this.ResultsGridWithThreadCheck.ActiveRowScrollRegion.FirstRow.Index;
				}
				spreadsheetDataSettings.FirstColumnDisplayed = this.ResultsGridWithThreadCheck.ActiveColScrollRegion.Position;
			}
			List<ColumnDataPersist> list = new List<ColumnDataPersist>();
			int columnCount = this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns.Count;
			for (int i = 0; i < columnCount; i++)
			{
				ColumnHeader header = this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[i].Header;
				UltraGridColumn ultraGridColumn = this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[i];
				SpreadsheetColumn column = TASpreadsheetTextData.GetColumn(header);
				ColumnDataPersist columnDataPersist = new ColumnDataPersist(column, header.Caption, header.SizeResolved, this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[i].Index, header.VisiblePosition)
				{
					Hidden = this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[i].Hidden
				};
				// Only the first summary whose source is this column is examined. A summary with
				// another calculator type leaves HasStatistics unset and still ends the search.
				foreach (SummarySettings summarySettings in this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Summaries)
				{
					bool isColumnSummary = summarySettings.SourceColumn == ultraGridColumn;
					if (isColumnSummary)
					{
						StatisticsSummary statisticsSummary = summarySettings.CustomSummaryCalculator as StatisticsSummary;
						bool hasStatistics = statisticsSummary != null;
						if (hasStatistics)
						{
							columnDataPersist.HasStatistics = true;
							columnDataPersist.StatisticsStartRow = statisticsSummary.StartRow;
							columnDataPersist.StatisticsEndRow = statisticsSummary.EndRow;
						}
						break;
					}
				}
				list.Add(columnDataPersist);
			}
			try
			{
				// The flag is raised only while the new column settings are assigned and is reset
				// in finally even if the assignment throws.
				this._ignoreSettingsChanged = true;
				// The procedure type is carried over from the current column settings, which must
				// therefore already exist.
				this._viewSettings.ColumnSettings = new SpreadsheetDataProcedureSettings(list, this._viewSettings.ColumnSettings.ProcedureType);
			}
			finally
			{
				this._ignoreSettingsChanged = false;
			}
		}

		public void OnVariableChanged(UltraGrid grid)
		{
			this.UpdateSettings();
		}

		public bool StatisticsShown
		{
			get
			{
				// Statistics count as shown whenever band 0 has any summary at all, whatever its
				// type.
				return this.ResultsGridWithThreadCheck != null && this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Summaries.Count > 0;
			}
			set
			{
				// Without grid data, or when the requested state equals the current one, the
				// setter does nothing, so no undo entry is recorded.
				bool hasData = this._resultsGridData != null;
				if (hasData)
				{
					bool changed = value != this.StatisticsShown;
					if (changed)
					{
						if (value)
						{
							this.ShowStatistics();
						}
						else
						{
							this.HideStatistics();
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true when statistics are already shown or when there is a usable selection:
		/// whole columns, whole rows, or a set of cells forming a filled rectangle. An empty grid
		/// or missing data always gives false.
		/// </summary>
		private bool CanShowStatistics()
		{
			bool noData = this._resultsGridData == null;
			bool result;
			if (noData)
			{
				result = false;
			}
			else
			{
				bool noRows = this.ResultsGridWithThreadCheck.Rows.Count == 0;
				if (noRows)
				{
					result = false;
				}
				else
				{
					bool statisticsShown = this.StatisticsShown;
					if (statisticsShown)
					{
						result = true;
					}
					else
					{
						bool hasSelectedColumns = this.ResultsGridWithThreadCheck.Selected.Columns.Count > 0;
						if (hasSelectedColumns)
						{
							return true;
						}
						else
						{
							bool hasSelectedRows = this.ResultsGridWithThreadCheck.Selected.Rows.Count > 0;
							if (hasSelectedRows)
							{
								return true;
							}
							else
							{
								bool hasSelectedCells = this.ResultsGridWithThreadCheck.Selected.Cells.Count > 0;
								if (hasSelectedCells)
								{
									List<UltraGridColumn> columns = new List<UltraGridColumn>();
									int firstRow = -1;
									int lastRow = -1;
									foreach (UltraGridCell ultraGridCell in this.ResultsGridWithThreadCheck.Selected.Cells)
									{
										bool newColumn = !columns.Contains(ultraGridCell.Column);
										if (newColumn)
										{
											columns.Add(ultraGridCell.Column);
										}
										int index = ultraGridCell.Row.Index;
										bool firstCell = firstRow < 0;
										if (firstCell)
										{
											firstRow = index;
											lastRow = index;
										}
										else
										{
											bool beforeFirst = index < firstRow;
											if (beforeFirst)
											{
												firstRow = index;
											}
											bool afterLast = index > lastRow;
											if (afterLast)
											{
												lastRow = index;
											}
										}
									}
									// The rectangle test compares cell count with row span times
									// distinct columns. Cells in rows 2 to 4 of two columns give
									// (4-2+1)*2 = 6, so six cells pass and five do not.
									bool isRectangle = (lastRow - firstRow + 1) * columns.Count == this.ResultsGridWithThreadCheck.Selected.Cells.Count;
									if (isRectangle)
									{
										return true;
									}
								}
							}
						}
						result = false;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Edits the second snapshot and records the first as the state before the change, so undo
		/// restores the columns as they were. A start and end row of -1 means the statistics cover
		/// the whole column.
		/// </summary>
		private void ShowStatistics()
		{
			SpreadsheetCommand spreadsheetCommand = new SpreadsheetCommand(this.ResultsGridWithThreadCheck, this._resultsGridData, Resources.SpreadsheetShowStatistics_Undo);
			ColumnUndoInformation previousSettings = this.GetCurrentColumnSettings();
			ColumnUndoInformation newSettings = this.GetCurrentColumnSettings();
			bool changed = false;
			bool hasSelectedColumns = this.ResultsGridWithThreadCheck.Selected.Columns.Count > 0;
			if (hasSelectedColumns)
			{
				// Every column entry bound to a selected column's variable gets whole-column
				// statistics. changed is set even if no selected column carries a
				// SpreadsheetColumn tag.
				foreach (ColumnHeader columnHeader in this.ResultsGridWithThreadCheck.Selected.Columns)
				{
					SpreadsheetColumn spreadsheetColumn = columnHeader.Column.Tag as SpreadsheetColumn;
					bool isSpreadsheetColumn = spreadsheetColumn != null;
					if (isSpreadsheetColumn)
					{
						foreach (ColumnDataPersist columnDataPersist in newSettings.Columns)
						{
							bool sameVariable = columnDataPersist.Variable == spreadsheetColumn.VariableId;
							if (sameVariable)
							{
								columnDataPersist.HasStatistics = true;
								columnDataPersist.StatisticsStartRow = -1;
								columnDataPersist.StatisticsEndRow = -1;
							}
						}
					}
				}
				changed = true;
			}
			else
			{
				// Only the first selected cell's column is tested; a cell selection starting in
				// column 0 falls through to the row branch below.
				bool hasDataCells = this.ResultsGridWithThreadCheck.Selected.Cells.Count > 0 && this.ResultsGridWithThreadCheck.Selected.Cells[0].Column.Index > 0;
				if (hasDataCells)
				{
					List<UltraGridColumn> columns = new List<UltraGridColumn>();
					int firstRow = -1;
					int lastRow = -1;
					foreach (UltraGridCell ultraGridCell in this.ResultsGridWithThreadCheck.Selected.Cells)
					{
						bool newColumn = !columns.Contains(ultraGridCell.Column);
						if (newColumn)
						{
							columns.Add(ultraGridCell.Column);
						}
						int index = ultraGridCell.Row.Index;
						bool firstCell = firstRow < 0;
						if (firstCell)
						{
							firstRow = index;
							lastRow = index;
						}
						else
						{
							bool beforeFirst = index < firstRow;
							if (beforeFirst)
							{
								firstRow = index;
							}
							bool afterLast = index > lastRow;
							if (afterLast)
							{
								lastRow = index;
							}
						}
					}
					// Same rectangle test as in CanShowStatistics; a cell selection that is not a
					// filled rectangle leaves the settings untouched and records no command.
					bool isRectangle = (lastRow - firstRow + 1) * columns.Count == this.ResultsGridWithThreadCheck.Selected.Cells.Count;
					if (isRectangle)
					{
						// A single-row rectangle becomes a whole-column range, so selecting cells
						// in only one row shows statistics over all rows.
						bool singleRow = lastRow == firstRow;
						if (singleRow)
						{
							firstRow = -1;
							lastRow = -1;
						}
						foreach (UltraGridColumn ultraGridColumn in columns)
						{
							SpreadsheetColumn spreadsheetColumn2 = ultraGridColumn.Tag as SpreadsheetColumn;
							bool isSpreadsheetColumn = spreadsheetColumn2 != null;
							if (isSpreadsheetColumn)
							{
								foreach (ColumnDataPersist columnDataPersist2 in newSettings.Columns)
								{
									bool sameVariable = columnDataPersist2.Variable == spreadsheetColumn2.VariableId;
									if (sameVariable)
									{
										columnDataPersist2.HasStatistics = true;
										columnDataPersist2.StatisticsStartRow = firstRow;
										columnDataPersist2.StatisticsEndRow = lastRow;
									}
								}
								changed = true;
							}
							// This is set only for tagged columns in the rectangle. The untagged
							// fallback below can therefore fire when no column is tagged.
						}
						// When the rectangle is a single column without a tag, statistics are
						// turned on for every column over the whole range.
						bool onlyUntaggedColumn = !changed && columns.Count == 1 && columns[0].Tag == null;
						if (onlyUntaggedColumn)
						{
							foreach (ColumnDataPersist columnDataPersist3 in newSettings.Columns)
							{
								columnDataPersist3.HasStatistics = true;
								columnDataPersist3.StatisticsStartRow = -1;
								columnDataPersist3.StatisticsEndRow = -1;
							}
							changed = true;
						}
					}
				}
				else
				{
					// With no rows selected, startRow and endRow both stay -1, so the single-row
					// test below holds and all columns get whole-column statistics.
					int startRow = -1;
					int endRow = -1;
					foreach (UltraGridRow ultraGridRow in this.ResultsGridWithThreadCheck.Selected.Rows)
					{
						int rowIndex = ultraGridRow.Index;
						bool firstSelectedRow = startRow < 0;
						if (firstSelectedRow)
						{
							startRow = rowIndex;
							endRow = rowIndex;
						}
						else
						{
							bool beforeStart = rowIndex < startRow;
							if (beforeStart)
							{
								startRow = rowIndex;
							}
							bool afterEnd = rowIndex > endRow;
							if (afterEnd)
							{
								endRow = rowIndex;
							}
						}
					}
					// A single selected row, or none, is widened to the whole column, as in the
					// cell branch.
					bool singleSelectedRow = startRow == endRow;
					if (singleSelectedRow)
					{
						startRow = -1;
						endRow = -1;
					}
					foreach (ColumnDataPersist columnDataPersist4 in newSettings.Columns)
					{
						columnDataPersist4.HasStatistics = true;
						columnDataPersist4.StatisticsStartRow = startRow;
						columnDataPersist4.StatisticsEndRow = endRow;
					}
					changed = true;
				}
			}
			// Only a change goes through the undo helper and marks the settings dirty.
			if (changed)
			{
				spreadsheetCommand.IndividualCommandList.Add(new GridCommand(this, previousSettings, newSettings, GridCommand.CommandId.ReplaceColumns));
				this._hostDocument.IUndoHelper.Do(spreadsheetCommand);
				this.OnSettingsChanged();
			}
		}

		/// <summary>
		/// Returns true only when a new summary is added. An existing statistics summary with the
		/// same range, or a summary with another calculator, is kept and gives false. Nothing is
		/// added for untagged or non-numeric columns or a grid with no rows.
		/// </summary>
		public bool AddStatisticsToColumn(UltraGridColumn column, int startRow, int endRow, UltraGrid grid, ResultsMatrix results)
		{
			bool result = false;
			bool hasGrid = grid != null;
			if (hasGrid)
			{
				SpreadsheetColumn spreadsheetColumn = column.Tag as SpreadsheetColumn;
				bool canAdd = spreadsheetColumn != null && grid.DisplayLayout.Rows.Count > 0;
				if (canAdd)
				{
					bool isNumeric = results.IsColumnNumeric(spreadsheetColumn.VariableIndex);
					if (isNumeric)
					{
						SummarySettings summarySettings = null;
						foreach (SummarySettings candidate in grid.DisplayLayout.Bands[0].Summaries)
						{
							bool isColumnSummary = candidate.SourceColumn == column;
							if (isColumnSummary)
							{
								summarySettings = candidate;
								break;
							}
						}
						bool hasSummary = summarySettings != null;
						if (hasSummary)
						{
							StatisticsSummary statisticsSummary = summarySettings.CustomSummaryCalculator as StatisticsSummary;
							bool hasStatistics = statisticsSummary != null;
							if (hasStatistics)
							{
								// A statistics summary with a different range is removed so a
								// fresh one can be created with the new rows.
								bool rangeChanged = statisticsSummary.StartRow != startRow || statisticsSummary.EndRow != endRow;
								if (rangeChanged)
								{
									grid.DisplayLayout.Bands[0].Summaries.Remove(summarySettings);
									summarySettings = null;
								}
							}
						}
						bool needsSummary = summarySettings == null;
						if (needsSummary)
						{
							SummarySettings newSummary = grid.DisplayLayout.Bands[0].Summaries.Add(SummaryType.Custom, new StatisticsSummary(results, this._hostDocument, startRow, endRow), column, SummaryPosition.UseSummaryPositionColumn, column);
							newSummary.Appearance.TextHAlign = HAlign.Right;
							// A whole-column summary (startRow below 0) gets four lines; a row
							// range gets five.
							newSummary.Lines = ((startRow < 0) ? 4 : 5);
							newSummary.DisplayFormat = "{0}";
							newSummary.SummaryDisplayArea = SummaryDisplayAreas.BottomFixed;
							AppearanceData appearanceData = default(AppearanceData);
							// The summary font is copied from the resolved appearance of the first
							// row's cell in column 1, so band 0 needs at least two columns.
							grid.DisplayLayout.Rows[0].ResolveCellAppearance(grid.DisplayLayout.Bands[0].Columns[1], ref appearanceData, (AppearancePropFlags)65011723L);
							// Colours are taken from the grid-wide row appearance, not from the
							// resolved cell appearance used for the font.
							newSummary.Appearance.BackColor = grid.DisplayLayout.Override.RowAppearance.BackColor;
							newSummary.Appearance.ForeColor = grid.DisplayLayout.Override.RowAppearance.ForeColor;
							UndoAttribute.SetFontData(newSummary.Appearance.FontData, appearanceData.FontData);
							result = true;
						}
					}
				}
			}
			return result;
		}
	}
}
