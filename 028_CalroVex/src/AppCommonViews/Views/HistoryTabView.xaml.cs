/*
 * Passes user actions and selection from a history grid to the IHistoryViewModel, and keeps the
 * grid's layout in a settings file. Context-menu items map their string Tag to an Actions value.
 * Row-collection changes report the row count, and selection changes pass the selected Record
 * objects. The layout is restored from ViewModel.SettingsFile when the grid loads. Later column
 * fixing or dropping, filtering, and clearing filters write the whole grid state back. Before the
 * context menu opens, its fifth and sixth items are enabled only when the active record's
 * instrument type matches the firmware instrument and GuardianAllowed is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Controls;

using CalroVex.MercuryCommonHistoryService;
using CalroVex.VelroLio;
using CalroVex.AppCommonViews.Converters;
using System.Windows;
using Infragistics.Controls.Grids;
using System.Windows.Input;
using Infragistics;

using Infragistics.Persistence;

using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.AppCommonViews.Views {
    /// <summary>
    /// Interaction logic for historytabview.xaml
    /// </summary>
    internal partial class HistoryTabView : CalroVex.Common.PrismUtility.View<AppCommonViewModels.ViewModel.IHistoryViewModel> {

        protected CalroVex.VelroLio.Converters.BoolToVisibilityCollapsed _toVisibility = new CalroVex.VelroLio.Converters.BoolToVisibilityCollapsed();
        /// <summary>
        /// Stays false until grid_Loaded has read the saved layout. Until then the column handlers
        /// skip saving, so nothing is written before the stored layout has been applied.
        /// </summary>
        private bool _doneLoading;
        public HistoryTabView() {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e) {
            // Removing before adding keeps a single subscription when Loaded fires more than once.
            grid.Rows.CollectionChanged -= new NotifyCollectionChangedEventHandler(Rows_CollectionChanged);
            grid.Rows.CollectionChanged += new NotifyCollectionChangedEventHandler(Rows_CollectionChanged);
            grid.FilteringSettings.FilteringScope = FilteringScope.DataSource;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e) {
            // The menu item's Tag string picks the action. A missing or unknown Tag falls to
            // default and does nothing.
            switch((sender as MenuItem).Tag as string) {
                default:
                    break;
                case "OpenInResultsPane":
                    ViewModel.Action(Actions.OpenInResultsPane);
                    break;
                case "CopySelectedDataFiles":
                    ViewModel.Action(Actions.CopySelectedDataFiles);
                    break;
                case "SendToRunningQueueWSI":
                    ViewModel.Action(Actions.SendToRunningQueueWSI);
                    break;
                case "SendToRunningQueueWOSI":
                    ViewModel.Action(Actions.SendToRunningQueueWOSI);
                    break;
                case "SendToDesignViewWSI":
                    ViewModel.Action(Actions.SendToDesignViewWSI);
                    break;
                case "SendToDesignViewWOSI":
                    ViewModel.Action(Actions.SendToDesignViewWOSI);
                    break;
                case "ShowProcedureInfo":
                    ViewModel.Action(Actions.ShowProcedureInfo);
                    break;
                case "CustomizeColumns":
                    ViewModel.Action(Actions.CustomizeColumns);
                    break;
                case "CopyProcedureToNewExperiment":
                    ViewModel.Action(Actions.CopyProcedureToNewExperiment);
                    break;
            }
        }

        void Rows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Runs on every change to the row collection, so the view model's count follows each
            // change.
            ViewModel.FilteredRecordCount = grid.Rows.Count;
        }

        private void grid_SelectedRowsCollectionChanged(object sender, SelectionCollectionChangedEventArgs<SelectedRowsCollection> e) {
            // Only rows in NewSelectedItems are collected, and this list replaces the view model's
            // Selection. A row whose Data is not a Record adds a null entry.
            List<Record> selectedRecords = new List<Record>();
            foreach (Infragistics.Controls.Grids.Row row in e.NewSelectedItems) {
                selectedRecords.Add(row.Data as Record);
            }
            ViewModel.Selection = selectedRecords;
        }

        private void grid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e) {
            // Walks up from the clicked element to its CellControl. A right-click outside any cell
            // returns early and leaves the selection unchanged.
            CellControl cell = Infragistics.Windows.Utilities.GetAncestorFromType(e.OriginalSource as DependencyObject, typeof(CellControl), true) as CellControl;
            if (cell == null) {
                return;
            }
            // The clicked record becomes active and its row selected before the menu opens.
            // grid_ContextMenuOpening reads ActiveItem, so the menu then works on the row under
            // the mouse.
            Record r = cell.Cell.Row.Data as Record;
            (sender as XamGrid).ActiveItem = r;
            (sender as XamGrid).Rows[cell.Cell.Row.Index].IsSelected = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            // Clearing every row filter and saving right away stores the unfiltered layout.
            grid.FilteringSettings.RowFiltersCollection.Clear();
            SaveSettings();
        }

        private void SaveSettings() {
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(ViewModel.SettingsFolder);
            string file = ViewModel.SettingsFile;
            if (File.Exists(file)) {
                File.Delete(file);
            }
            MemoryStream stream = Infragistics.Persistence.PersistenceManager.Save(grid);
            using (FileStream fs = File.Create(file)) {
                fs.Write(stream.ToArray(), 0, (int)stream.Length);
            }
        }

        private void LoadSettings() {
            string file = ViewModel.SettingsFile;
            // With no saved file the grid keeps the layout defined in its XAML.
            if (!File.Exists(file)) {
                return;
            }
            using (FileStream fs = File.OpenRead(file)) {
                PersistenceManager.Load(grid, fs);
            }
        }

        /// <summary>
        /// Restores the saved layout once the grid exists; changes after this are saved again.
        /// </summary>
        private void grid_Loaded(object sender, RoutedEventArgs e) {
            LoadSettings();
            _doneLoading = true;
        }

        private void grid_ColumnFixedStateChanged(object sender, ColumnFixedStateEventArgs e) {
            if (!_doneLoading) {
                return;
            }
            SaveSettings();
        }

        private void grid_ColumnDropped(object sender, ColumnDroppedEventArgs e) {
            if (!_doneLoading) {
                return;
            }
            SaveSettings();
        }

        private void grid_ContextMenuOpening(object sender, ContextMenuEventArgs e) {
            Infragistics.Controls.Grids.XamGrid g = sender as Infragistics.Controls.Grids.XamGrid;
            if ( g == null ) { return; }
            if ( g.ContextMenu == null ) { return; }
            if ( g.ContextMenu.Items == null ) { return; }
            ItemCollection items = g.ContextMenu.Items;
            // Items are found by position, index 4 and index 5. Reordering the menu in XAML
            // changes which items this code toggles.
            MenuItem run = items[4] as MenuItem;
            MenuItem resultsPane = items[5] as MenuItem;

            if (run == null) {
                return;
            }
            if (resultsPane == null ) { return; }
            // Both items start disabled, so every early return below leaves them off.
            run.IsEnabled = false;
            resultsPane.IsEnabled = false;

            Record r = g.ActiveItem as Record;
            if ( r == null ) { return; }
            string instrumentType = r.InstrumentType;
            if (instrumentType == null) { return; }
            if (ViewModel == null) { return; }
            if ( ViewModel.ApplicationService == null ) { return; }
            if (ViewModel.ApplicationService.FirmwareInstrument == null) { return; }
            bool instrumentConnected = ViewModel.ApplicationService.FirmwareInstrument.IsConnected;
            // Both sides are lowercased before comparing. The record's type must contain the
            // firmware instrument's type name: record "abc-2" matches model "abc".
            string type = instrumentType.ToLower();
            string model = ViewModel.ApplicationService.FirmwareInstrument.GetInstrumentType.ToString().ToLower();
            bool typesEqual = type.Contains(model);
            // For Discovery the model name is not used. Instead, the record type with hyphens
            // removed must equal the plugin model's name exactly: "ab-12" becomes "ab12".
            if (model == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.Discovery.ToString().ToLower()) {
                string instrument_type = ViewModel.ApplicationService.PluginDelegate.Model.ToString().ToLower();
                typesEqual = type.Replace("-", "").Equals(instrument_type);
            }
            if (run != null) {
                // Running also needs a connected instrument. The results-pane item needs only
                // GuardianAllowed and a type match.
                run.IsEnabled = instrumentConnected && ViewModel.GuardianAllowed && typesEqual ? true : false;
            }
            if (resultsPane != null) {
                resultsPane.IsEnabled = ViewModel.GuardianAllowed && typesEqual ? true : false;
            }
        }

        private void grid_Filtered(object sender, FilteredEventArgs e) {
            // Each filter change is saved at once, without the _doneLoading check the column
            // handlers use.
            SaveSettings();
        }
    }
}
