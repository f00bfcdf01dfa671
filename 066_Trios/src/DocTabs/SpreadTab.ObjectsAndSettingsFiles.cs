/*
 * Links the spreadsheet grid's selection to a properties view and reads and writes two kinds of
 * settings: presentation settings in one shared file, and data procedure (column/variable)
 * settings in a file per results zone. Loading runs from a prompt dialog into the Replace methods,
 * which add before/after GridCommands to one SpreadsheetCommand passed to the document's undo
 * helper. Saving writes the files directly and creates no undo step. Grid event handlers share
 * _selectedObject, _selectionChanging and _columnSettingsBeforeChange, and a column move is only
 * recorded correctly when BeforeColPosChanged runs before AfterColPosChanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Rheology.AR;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios;
using Trios.DocTabs;
using Trios.Dialogs;
using Trios.Spreadsheet;
using Trios.Spreadsheet.Properties;
using Resources = Trios.Properties.Resources;

using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace Trios.DocTabs
{
	/// <summary>
	/// Spreadsheet active document tab.
	/// </summary>
	public partial class SpreadTab : ResultsTabBase, ISpreadsheet, IHasPointData, ITextExportSupport, ISpreadsheetStatistics, ISpreadsheetResultsLog
		, ISpreadsheetHelper, ISelectableView, IViewPreferences, IPropertiesView, ISelectionStrategyFilter, IHasResultsLog, IZoneVariableList, ICmdConsumerExtended, ICmdConsumer, IViewInitialized
	{
        #region Properties

        /// <summary>
        /// Scrolls to the first selected item, checking cells, then rows, then columns. A selected
        /// cell scrolls both its row and its column into view. Selected.Columns holds headers, so
        /// the column is reached through the header's Column property.
        /// </summary>
        private static void ScrollSelectionIntoView(UltraGrid grid)
        {
            if (grid.Selected.Cells.Count > 0)
            {
                grid.ActiveRowScrollRegion.ScrollRowIntoView(grid.Selected.Cells[0].Row);
                grid.ActiveColScrollRegion.ScrollColIntoView(grid.Selected.Cells[0].Column);
            }
            else if (grid.Selected.Rows.Count > 0)
            {
                grid.ActiveRowScrollRegion.ScrollRowIntoView(grid.Selected.Rows[0]);
            }
            else if (grid.Selected.Columns.Count > 0)
            {
                grid.ActiveColScrollRegion.ScrollColIntoView(grid.Selected.Columns[0].Column);
            }
        }

		// ISelectableView Implementation Begin
		
		public void ClearSelection() 
		{
			ClearSelection(ResultsGridWithThreadCheck);
		}
		
		/// <summary>
		/// Clears all three selection collections, so no column, row or cell stays selected. A null
		/// grid is ignored.
		/// </summary>
		public static void ClearSelection(UltraGrid grid) 
		{
			if (grid != null) {
				grid.Selected.Columns.Clear();
				grid.Selected.Rows.Clear();
				grid.Selected.Cells.Clear();
			}
		}
		
		/// <summary>
		/// Always returns a one-element array: the column in _selectedObject while a column is
		/// selected, otherwise the grid-wide settings.
		/// </summary>
		public Object[] GetSelectedObjects()
		{
			Object[] objects = new Object[] { GridSettings };
			if (IsColumnSelected) {objects = new Object[] { _selectedObject }; }
			return objects;
		}
		
		/// <summary>
		/// GridSettings always comes first. After it come the band 0 columns, in the grid's column
		/// order, whose Tag is a SpreadsheetColumn; columns with any other Tag are skipped.
		/// </summary>
		public Object[] GetAvailableObjects()
		{
			List<Object> objects = new List<Object>();
			objects.Add(GridSettings);
			for(int i = 0; i<ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns.Count; ++i) {
				SpreadsheetColumn column = ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[i].Tag as SpreadsheetColumn;
				if (column != null) {objects.Add(column);}
			}
			return objects.ToArray();
		}
		
		/// <summary>
		/// A SpreadsheetGridWrap means the whole grid, which is shown as no selection. A column has
		/// its header selected and scrolled into view. This needs _resultsGridData.GetColumnIndex
		/// to return a valid band 0 index. Any other object leaves the selection unchanged, but
		/// SelectedObjectChanged is still raised.
		/// </summary>
		public void SelectObject(Object objectToSelect)
		{
			if (objectToSelect is SpreadsheetGridWrap) {
    			ClearSelection();
			} else if (objectToSelect is SpreadsheetColumn) {
                ResultsGridWithThreadCheck.Selected.Columns.Clear();
				ResultsGridWithThreadCheck.Selected.Rows.Clear();
				ResultsGridWithThreadCheck.Selected.Cells.Clear();
				int index = _resultsGridData.GetColumnIndex(objectToSelect as SpreadsheetColumn);
				// The header is added rather than the column, because the grid's column selection
				// holds headers.
				ResultsGridWithThreadCheck.Selected.Columns.Add(ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[index].Header);
				ResultsGridWithThreadCheck.ActiveColScrollRegion.ScrollColIntoView(ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[index]);
			}
			OnSelectedObjectChanged(new SelectedObjectEventArgs());
		}
		
		public event EventHandler<SelectedObjectEventArgs> SelectedObjectChanged;

		public void OnSelectedObjectChanged(SelectedObjectEventArgs e)
		{
		    SelectedObjectChanged?.Invoke(this, e);
		}
		
		public event EventHandler AvailableObjectsChanged;

        /// <summary>
        /// Events reported for any grid other than the results grid are ignored, so listeners only
        /// hear about this view's own grid.
        /// </summary>
        public void OnAvailableObjectsChanged(EventArgs e, UltraGrid grid) {
			if (grid == ResultsGridWithThreadCheck) {
				AvailableObjectsChanged?.Invoke(this, e);
			}
		}
		
        public event EventHandler PropertiesChanged;

        /// <summary>
        /// Besides raising PropertiesChanged, marks the host document dirty so the property edit is
        /// treated as unsaved. Other grids are ignored, as in OnAvailableObjectsChanged.
        /// </summary>
        public void OnPropertiesChanged(EventArgs e, UltraGrid grid)
        {
			if (grid == ResultsGridWithThreadCheck) {
			    PropertiesChanged?.Invoke(this, e);
				if (_hostDocument != null) {_hostDocument.Dirty = true;}
			}
		}
		
		// ISelectableView Implementation End

		// Spreadsheet Implementation Begin

		public void OpenSettingsFile()
		{
			using (DialogWrapper<LoadSettingsPromptForm> loadSettingsPromptFormDlgW = DialogWrapper.CreateFromForm(new LoadSettingsPromptForm()))
			{
				// Paired with OnModalFormClosed in the finally block, so the modal state is
				// cleared even if the dialog or the loading throws.
				OnModalFormShown();
				try
				{
					// Worked out once before the dialog, so the form and the default-result
					// provider both get the same flag for this zone.
					bool allowDataProcedureSettings = CanStoreDataProcedureSettings(_resultsGridData.Results.Zone);

					(DialogResult Result,
						(bool DoLoadPresentation,
						bool DoLoadVariables,
						bool UseFactoryDefaults) itemSettings)
						=
						loadSettingsPromptFormDlgW.ShowDialog(
							this,
							frm =>
							{
								frm.AllowDataProcedureSettings = allowDataProcedureSettings;
								frm.Text = Resources.SpreadsheetPanelSettingsText;
							},
							(res, dlg) => (dlg.DoLoadPresentation, dlg.DoLoadVariables, dlg.UseFactoryDefaults),
							() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetOpenSettingsFileDialogResult(allowDataProcedureSettings)
						);

					if (Result == DialogResult.OK)
					{
						// If neither option is ticked, nothing is loaded and no undo step is
						// recorded.
						if ((itemSettings.DoLoadPresentation) || (itemSettings.DoLoadVariables))
						{
							// Chooses the undo text. Both options give SpreadsheetSettings_Undo,
							// presentation alone gives SpreadsheetPresentationSettings_Undo, and
							// variables alone gives SpreadsheetVariableSettings_Undo.
							string message = Resources.SpreadsheetSettings_Undo;

							if (itemSettings.DoLoadPresentation)
							{
								if (!itemSettings.DoLoadVariables)
								{
									message = Resources.SpreadsheetPresentationSettings_Undo;
								}
							}
							else
							{
								message = Resources.SpreadsheetVariableSettings_Undo;
							}

							// One command holds both GridCommands, so a single undo reverts
							// presentation and variables together.
							SpreadsheetCommand command = new SpreadsheetCommand(ResultsGridWithThreadCheck, _resultsGridData, message);

							if (itemSettings.DoLoadPresentation)
							{
								ReplacePresentationSettings(itemSettings.UseFactoryDefaults, command);
							}

							if (itemSettings.DoLoadVariables)
							{
								ReplaceDataProcedureSettings(itemSettings.UseFactoryDefaults, command);
							}

							// The Replace methods only add GridCommands that hold old and new
							// settings. The change reaches the view through the command given to
							// IUndoHelper.Do.
							_hostDocument.IUndoHelper.Do(command);
						}
					}
				}
				finally
				{
					OnModalFormClosed();
				}
			}
		}

		/// <summary>
		/// Starts from a freshly built default settings object, so factory defaults need no file. A
		/// missing file shows a notice and the defaults are still applied. A read error is logged
		/// as 11011 and shown, and a command is still added with whatever the object holds at that
		/// point.
		/// </summary>
		private void ReplacePresentationSettings(bool useFactoryDefaults, SpreadsheetCommand command)
		{
			var presentationSettings = new Trios.Spreadsheet.SpreadsheetPresentationSettings();

			if (!useFactoryDefaults)
			{
				try
				{
					if (!LoadPresentationSettings(presentationSettings))
					{
						TAMessageBox.Show(Resources.SpreadsheetPanelFileNoFound, Resources.SpreadsheetPanelloadFileTitle, MessageBoxIcon.Information);
					}
				}
				catch (Exception ex)
				{
					string sMsg = string.Format(Resources.NotifySpreadsheetLoadPresentationSettingsFailed, GetPresentationSettingsFileName(), ex.Message);

					EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, 11011, sMsg);
					TAMessageBox.Show(sMsg, Resources.SpreadsheetPanelloadFileTitle, MessageBoxIcon.Information);
				}
			}

			// The current settings are cloned so the undo state stays fixed when
			// PresentationSettings changes later.
			command.IndividualCommandList.Add(new GridCommand(this, PresentationSettings.Clone(), presentationSettings, GridCommand.CommandId.Presentation));
		}

		/// <summary>
		/// The new column settings are filled by LoadDataProcedureSettings. The old ones are a
		/// clone of the grid's current column settings, so undo brings back the exact layout from
		/// before the load.
		/// </summary>
		private void ReplaceDataProcedureSettings(bool useFactoryDefaults, SpreadsheetCommand command)
		{
			SpreadsheetDataProcedureSettings columns = new SpreadsheetDataProcedureSettings();

			LoadDataProcedureSettings(columns, useFactoryDefaults);
			command.IndividualCommandList.Add(new GridCommand(this, GetColumnSettings(ResultsGridWithThreadCheck).Clone(), columns, GridCommand.CommandId.Variables));
		}

		/// <summary>
		/// The zone's factory defaults are written into settings first, so a missing file, a zone
		/// that cannot store settings, or a failed read leaves usable defaults. After a successful
		/// read, stored variables are swapped for their equivalents among the current results'
		/// variables, so columns bind to this result set.
		/// </summary>
		internal void LoadDataProcedureSettings(SpreadsheetDataProcedureSettings settings, bool useFactoryDefaults)
		{
			SetFactoryDefaultDataProcedureSettings(_resultsGridData.Results.Zone, settings);

			if (!useFactoryDefaults)
			{
				try
				{
					// The static overload returns false when the zone cannot store settings, the
					// file is absent, or deserialization fails; all three cases show the not-found
					// notice.
					if (!LoadDataProcedureSettings(_resultsGridData.Results.Zone, settings))
					{
						TAMessageBox.Show(Resources.SpreadsheetPanelFileNoFound, Resources.SpreadsheetLoadDataProcedureSettingsTitle, MessageBoxIcon.Information);
					}
					else
					{
						settings.ReplaceVariablesWithEquivalents(_resultsGridData.Results.GetVariables());
					}
				}
				catch (Exception ex)
				{
					string sMsg = string.Format(Resources.NotifySpreadsheetLoadDataProcedureSettingsFailed, GetDataProcedureSettingsFileName(_resultsGridData.Results.Zone), ex.Message);

					EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, 11013, sMsg);
					TAMessageBox.Show(sMsg, Resources.SpreadsheetPanelloadProcedureSettingsTitle, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Load operations that do not affect the datamodel state.
		/// Updates the passed in settings object.
		/// </summary>
		/// <param name="useFactoryDefaults"></param>
		internal SpreadsheetDataProcedureSettings GetDataProcedureSettings(bool useFactoryDefaults)
		{
			// Builds the same defaults-then-file result as LoadDataProcedureSettings, but shows no
			// notice of its own and does not map variables to their equivalents. The load result
			// is ignored, so a failed load simply returns the zone defaults.
			SpreadsheetDataProcedureSettings dataProcedureSettings = new SpreadsheetDataProcedureSettings();

			SetFactoryDefaultDataProcedureSettings(_resultsGridData.Results.Zone, dataProcedureSettings);

			if (!useFactoryDefaults)
			{
				if (!LoadDataProcedureSettings(_resultsGridData.Results.Zone, dataProcedureSettings))
				{

				}
			}

			return dataProcedureSettings;
		}

        public void SaveSettingsFile()
        {
            // Follows the same dialog pattern as OpenSettingsFile. Each ticked kind is written
            // straight to disk, since saving does not change the view and so needs no undo
            // command.
            using (DialogWrapper<SaveSettingsPromptForm> dialogCreator = DialogWrapper.CreateFromForm(new SaveSettingsPromptForm()))
            {
                bool allowDataProcedureSettings = CanStoreDataProcedureSettings(_resultsGridData.Results.Zone);

                OnModalFormShown();
                try
                {
                    (DialogResult Result, (bool DoSavePresentation, bool DoSaveVariables) itemSettings) = dialogCreator.ShowDialog(this,
                        frm =>
                        {
                            frm.AllowDataProcedureSettings = allowDataProcedureSettings;
                            frm.Text = Resources.SpreadsheetPanelSaveSettingsText;
                        },
                        (res, dlg) => (dlg.DoSavePresentation, dlg.DoSaveVariables),
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetSaveSettingsFileDialogResult(allowDataProcedureSettings));

                    if (Result == DialogResult.OK)
                    {
                        if (itemSettings.DoSavePresentation)
                        {
                            SavePresentationSettings();    
                        }
                        
                        if (itemSettings.DoSaveVariables)
                        {
                            SaveDataProcedureSettings();   
                        }
                    }
                }
                finally
                {
                    OnModalFormClosed();
                }
            }
        }

		/// <summary>
		/// Load operations that do not affect the datamodel state.
		/// Updates the passed in settings object.
		/// </summary>
		/// <param name="settings"></param>
		internal static bool LoadPresentationSettings(Trios.Spreadsheet.SpreadsheetPresentationSettings settings)
		{
			CheckParameter.ForNull(settings, null);
			string fileName = GetPresentationSettingsFileName();
			return LoadPresentationSettings(fileName, settings);
		}

		/// <summary>
		/// Returns false only when the file does not exist; read errors propagate to the caller.
		/// When the peeked type id is 8962, only GridSettings is read from the stream and the rest
		/// of settings keeps its values; otherwise the whole settings object is read.
		/// </summary>
		internal static bool LoadPresentationSettings(string filename, Trios.Spreadsheet.SpreadsheetPresentationSettings settings)
		{
			if (File.Exists(filename))
			{
				using (FileStream fs = new FileStream(filename, FileMode.Open))
				{
					using (BinaryReader reader = new BinaryReader(fs))
					{
						FastSerializationHelper helper = new FastSerializationHelper();
						short marker = helper.PeekObjectTypeId(reader);
						if (marker == 8962)
						{
							settings.GridSettings.Read(reader, null, null);
						}
						else
						{
							settings.Read(reader, null, null);
						}
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// GridSettings is updated before CopyToGrid, so the grid receives the new values. The
		/// splitters are repositioned and OnSettingsChanged is raised only after both grid and
		/// events settings are in place.
		/// </summary>
		internal void ReplacePresentationSettings(SpreadsheetPresentationSettings settings)
		{
			CheckParameter.ForNull(settings, null);
            GridSettings.Set(settings.GridSettings);
            GridSettings.CopyToGrid(ResultsGridWithThreadCheck, this);
            EventsSettings.Set(settings.EventsSettings);
			SetSplitterDistance();
			SetSplitterDistance2();
			OnSettingsChanged();
		}

		/// <summary>
		/// A no action fail if the data procedure settings do not match the result set.
		/// </summary>
		/// <param name="columnSettings"></param>
		internal void ReplaceDataProcedureSettings(SpreadsheetDataProcedureSettings columnSettings)
		{
			CheckParameter.ForNull(columnSettings, null);
            ViewSettings.ColumnSettings = columnSettings;
        }

		/// <summary>
		/// Catches every exception from the write, logs it as 11012 and shows it, so a failed save
		/// never escapes SaveSettingsFile.
		/// </summary>
		private void SavePresentationSettings()
		{
			try
			{
                SavePresentationSettings(PresentationSettings);
			}
			catch (Exception ex)
			{
				string sMsg = string.Format(Resources.NotifySpreadsheetSavePresentationSettingsFailed, GetPresentationSettingsFileName(), ex.Message);

				EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, 11012, sMsg);
				TAMessageBox.Show(sMsg, Resources.SpreadsheetPanelSaveFileTitle, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Save operations that do not affect the datamodel state.
		/// </summary>
		/// <param name="settings"></param>
		internal static void SavePresentationSettings(Trios.Spreadsheet.SpreadsheetPresentationSettings settings)
		{
			CheckParameter.ForNull(settings, null);
			string fileName = SpreadTab.GetPresentationSettingsFileName();
			SavePresentationSettings(fileName, settings);
		}

		internal static void SavePresentationSettings(string filename, Trios.Spreadsheet.SpreadsheetPresentationSettings settings)
		{
			// Create truncates an existing file, so no trailing bytes of an older, longer file
			// remain.
			using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				using (BinaryWriter writer = new BinaryWriter(fs))
				{
					// The nested using blocks dispose in reverse order, so the legacy writer is
					// finished before the BinaryWriter and the stream close.
					using (LegacyTriFileFormatWriter legacyWriter = new LegacyTriFileFormatWriter(writer, true))
					{
						settings.Write(legacyWriter, null, null, null);
					}
				}
			}
		}

		static private string GetPresentationSettingsFileName()
		{
			// A single fixed name in the all-instruments settings directory, so every spreadsheet
			// shares one presentation settings file.
			string filename = Path.Combine(ResultsTabBase.GetSettingsDirectoryAllInstruments(), @"SpreadsheetSettings.trss");
			return filename;
		}

		/// <summary>
		/// When the zone cannot store settings, returns false without opening any file or touching
		/// settings.
		/// </summary>
		internal static bool LoadDataProcedureSettings(IResultsZone resultsZone, SpreadsheetDataProcedureSettings settings)
		{
			if (!CanStoreDataProcedureSettings(resultsZone))
			{
				return false;
			}
			else {     
				string fileName = GetDataProcedureSettingsFileName(resultsZone);
				return LoadDataProcedureSettings(fileName, settings);
			}
		}

		/// <summary>
		/// Returns false for a missing file. Deserialization errors are caught here, logged as
		/// 11013 and shown over the main form; success then stays false. The stream opens with
		/// FileShare.None and is closed in finally whether or not the read succeeds.
		/// </summary>
		internal static bool LoadDataProcedureSettings(String filename, SpreadsheetDataProcedureSettings settings)
		{
			CheckParameter.ForNull(settings, null);
			bool success = false;

			if (File.Exists(filename))
			{
				Stream stream = null;
				try
				{
					stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None);
					FastBinaryFormatter formatter = new FastBinaryFormatter();
					success = formatter.FastDeserialize(stream, settings, null, SpreadTab.SettingsType.Variables);
				}
				catch (Exception ex)
				{
					string sMsg = string.Format(Resources.NotifySpreadsheetLoadDataProcedureSettingsFailed, filename, ex.Message);

					EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, 11013, sMsg);
					TAMessageBox.Show(MainApp.App.MainForm, Resources.SpreadsheetLoadDataProcedureSettingsTitle, sMsg, MessageBoxIcon.Error);
				}
				finally
				{
					if (stream != null) stream.Close();
				}

			}
			else
			{
				return false;
			}

			return success;
		}

		private void SaveDataProcedureSettings()
		{
           // Saves the view's current data procedure settings. The as cast yields null if they are
           // not spreadsheet settings.
           SaveDataProcedureSettings(_viewSettings.DataProcedureSettings as SpreadsheetDataProcedureSettings);               
		}

		/// <summary>
		/// False when there is no grid data or no results yet, so callers need no null checks of
		/// their own.
		/// </summary>
		internal bool CanStoreDataProcedureSettings()
		{
			if (_resultsGridData != null && _resultsGridData.Results != null)
			{
				return CanStoreDataProcedureSettings(_resultsGridData.Results.Zone);
			}
			return false;
		}

		/// <summary>
		/// Does nothing when no results are loaded, because the file name depends on the results
		/// zone.
		/// </summary>
		internal void SaveDataProcedureSettings(SpreadsheetDataProcedureSettings settings)
		{
			if (_resultsGridData != null && _resultsGridData.Results != null)
			{
				SaveDataProcedureSettings(GetDataProcedureSettingsFileName(_resultsGridData.Results.Zone), settings);
			}
		}

		private void SaveDataProcedureSettings(string filename, SpreadsheetDataProcedureSettings settings)
		{

            CheckParameter.ForNull(settings, null);

            IResultsZone resultsZone = _resultsGridData.Results.Zone;

            // The check comes before the FileStream is created, so a zone that cannot store
            // settings never has its file created or truncated.
            if (!CanStoreDataProcedureSettings(resultsZone)) { return; };

			// Create truncates any existing file. Serialization errors are logged as 11014 and
			// shown, and the stream is still closed in finally.
			Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
			try
			{
				FastBinaryFormatter formatter = new FastBinaryFormatter();

				formatter.FastSerialize(stream, settings, SpreadTab.SettingsType.Variables);
			}
			catch (Exception ex)
			{
				string sMsg = string.Format(Resources.NotifySpreadsheetSaveDataProcedureSettingsFailed, GetDataProcedureSettingsFileName(_resultsGridData.Results.Zone), ex.Message);

				EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, 11014, sMsg);
				TAMessageBox.Show(sMsg, Resources.SaveVariableSettingsTitle, MessageBoxIcon.Information);
			}
			finally
			{
				stream.Close();
			}
		}

		private static string GetDataProcedureSettingsFileName(IResultsZone resultsZone)
		{
			// The name depends on the zone, so each results zone keeps its own spreadsheet
			// variable settings.
			return ResultsTabBase.GetDataProcedureSettingsFileName(resultsZone, "Spreadsheet", ".taspreadvars");
		}

		public bool CanStoreColumnSetup()
		{
			// True only when grid data exists and its zone allows stored data procedure settings.
			return _resultsGridData != null && ResultsTabBase.CanStoreDataProcedureSettings(_resultsGridData.Results.Zone);
		}

		public Collection<Guid> GetGraphVariables(bool firstGraphOnly)
		{
			// Asks the host document for graph variables in this view's zone.
			return _hostDocument.GetGraphVariables(ViewSettings.ZoneId, firstGraphOnly);
		}

        #endregion

        #region Methods
        //
        // Public Methods
        //
        #region public
        public void ResetToDefaults()
		{
			// Resets grid settings and replaces the column settings with the zone defaults, then
			// pushes those columns into the grid data before regenerating the grid. No undo
			// command is created, but OnPropertiesChanged marks the document dirty.
			GridSettings.ResetToDefaults();
			_viewSettings.ColumnSettings = CreateDefaultDataProcedureSettings(_resultsGridData.Results.Zone);
			_resultsGridData.SetColumns(_viewSettings.DataProcedureSettings as SpreadsheetDataProcedureSettings);
			OnPropertiesChanged(EventArgs.Empty, ResultsGridWithThreadCheck);
			RegenerateGridContents();
		}

		public void ResetCurrentObjectToDefaults()
		{
			// Resets the selected property object, or GridSettings when nothing resettable is
			// selected. Only a reset of a non-grid object regenerates the grid contents.
			SpreadsheetPropertyBase currentObject = _selectedObject as SpreadsheetPropertyBase;
			bool resetGridSettings = false;
			if (currentObject == null)
			{
				currentObject = GridSettings;
				resetGridSettings = true;
			}

			currentObject.ResetToDefaults();
			OnPropertiesChanged(EventArgs.Empty, ResultsGridWithThreadCheck);
			if (resetGridSettings == false)
			{
				RegenerateGridContents();
			}
		}

		#endregion public

		#region event handling
		private void resultsGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
		{
			// _selectionChanging is true while the host is notified and the selected point is
			// updated. A nested AfterSelectChange raised during that work skips this block, so the
			// notification cannot recurse. Other views are not notified while Settings is null or
			// IsRunning is true.
			if (_selectionChanging == false)
			{
				object selectedObject = GetSelectedObject();

				if (_selectedObject != selectedObject)
				{
					_selectedObject = selectedObject;
				}

				_selectionChanging = true;
				if (_hostDocument != null) {
					if (Settings != null && Settings.IsRunning == false) {
						_hostDocument.NotifyViewsSelectionChange(this.Selection);
					}
				}

				OnSelectedPointChanged();

				_selectionChanging = false;
			}

			// Runs on every call, nested ones included, so the cascade and the properties view
			// always follow the grid.
			InitializeCascade();
			OnSelectedObjectChanged(new SelectedObjectEventArgs());
		}

		void resultsGrid_BeforeColPosChanged(object sender, BeforeColPosChangedEventArgs e)
		{
			// If the column settings were restored from a previous command
			// then don't set the before column settings.
			// Because this this comes immediately after Restore is called.
			if (_resultsGridData != null && _resultsGridData.ReinstatingColumns == false)
			{
				// Stores the column layout before a user move or resize so AfterColPosChanged can
				// build an undo step. It is skipped while an undo or redo is restoring columns.
				_columnSettingsBeforeChange = GetCurrentColumnSettings();
			}

		}

		private void resultsGrid_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
		{
			// Headers are rebuilt without resetting the text cache, even during a restore.
			RegenerateColumnHeaders(TASpreadsheetTextData.DoResetCache.No);
			// If the column settings were restored from a previous command
			// then don't create a new command.
			if (_resultsGridData != null && _resultsGridData.ReinstatingColumns == false)
			{
				ColumnUndoInformation currentSettings = GetCurrentColumnSettings();
				// A Moved change gets the move-column undo text; any other change, such as a
				// resize, gets the size-column text.
				string description = (e.PosChanged == PosChanged.Moved) ? Resources.SpreadsheetMoveColumn_Undo : Resources.SpreadsheetSizeColumn_Undo;
				SpreadsheetCommand command = new SpreadsheetCommand(ResultsGridWithThreadCheck, _resultsGridData, description);
				command.IndividualCommandList.Add(new GridCommand(this, _columnSettingsBeforeChange, currentSettings, GridCommand.CommandId.ReplaceColumns));
				_hostDocument.IUndoHelper.Do(command);
				_viewSettings.Dirty = true;
				// Clearing the stored layout keeps a later change from pairing with this change's
				// old state.
				_columnSettingsBeforeChange = null;
			}
		}

		private void resultsGrid_AfterRowRegionScroll(object sender, RowScrollRegionEventArgs e)
		{
			if (_resultsGridData != null)
			{
				// Uses the index of the first visible row so the point cache follows the scrolled
				// region.
				_resultsGridData.CheckPointsCache(e.RowScrollRegion.FirstRow.Index);
			}
		}
		
        private void resultsGrid_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
			// Clears the cached tooltip and hides the error tip when the mouse leaves an element,
			// so no tip stays behind.
			FlushToolTipCache();
			tipError.Hide(ResultsGridWithThreadCheck);
        }

		/// <summary>
		/// Hit-tests the mouse point several times. A MultiImageUiElement sets its tooltip at once.
		/// For an ImageUIElement, the x offset is measured from the image's left edge; for example,
		/// mouse X 130 over an image at X 120 gives x = 10. A parent cell asks for a cell tooltip
		/// and a parent header asks for a column tooltip; the cache is set when there is text and
		/// flushed when there is none.
		/// </summary>
		private void resultsGrid_MouseMove(object sender, MouseEventArgs e)
		{
			UIElement element = ResultsGridWithThreadCheck.DisplayLayout.UIElement.ElementFromPoint(e.Location);
			MultiImageUiElement multiImageElement = element as MultiImageUiElement;
			if (multiImageElement != null)
			{
				SetToolTipCache(multiImageElement.Control, multiImageElement.GetTooltipText(e.Location.X - multiImageElement.Rect.X), e);
			}

			string ttText = null;
			BaseMultiImageUiElement multiImageElement1 = ResultsGridWithThreadCheck.DisplayLayout.UIElement.ElementFromPoint(e.Location) as BaseMultiImageUiElement;
			if (multiImageElement1 != null)
			{
				ttText = multiImageElement1.GetTooltipText(e.Location.X - multiImageElement1.Rect.X);
			}
			
			ImageUIElement imageElement = ResultsGridWithThreadCheck.DisplayLayout.UIElement.ElementFromPoint(e.Location) as ImageUIElement;
			if (imageElement != null)
			{
				int x = e.Location.X - imageElement.Rect.X;
				EditorWithTextUIElement parent = imageElement.Parent as EditorWithTextUIElement;
				if (parent != null)
				{
					CellUIElement cellElement = parent.Parent as CellUIElement;
					if (cellElement != null)
					{
						ttText = _resultsGridData.GetCellImageTooltip(imageElement.Image, cellElement, x);
					}
				}
				else
				{
					HeaderUIElement headerElement = imageElement.Parent as HeaderUIElement;
					if (headerElement != null)
					{
						ttText = _resultsGridData.GetColumnImageTooltip(imageElement.Image, headerElement, x);
					}
				}

				if (ttText != null)
				{
					SetToolTipCache(imageElement.Control, ttText, e);
				}
				else
				{
					FlushToolTipCache();
				}
			}
		}
		
		#endregion event handling

        #endregion
    }
}
