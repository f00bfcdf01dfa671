/*
 * Code-behind for the running-tests grid. It keeps subscriptions to the view model's AbandonEdits
 * and PropertyChanged events between load and unload, and turns context-menu actions into
 * FillField calls on the view model. It blocks edits to finished tests and to users without the
 * settings permission. When the tab becomes visible, it switches the model to the Running filter
 * and makes sure one test is selected. The right-button-up handler records the clicked cell in
 * _rightClickCell, which the non-box fill modes depend on.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViews.Views.DebugViews;
using CalroVex.MercuryCommonViews.Utility;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViews.Views
{
    internal partial class TmaRunningTableView : View<IQueuedViewModel>
    {
        #region Constructor
        public TmaRunningTableView()
        {
            InitializeComponent();
            // Only Unloaded is attached here; OnLoaded is not hooked up anywhere in this code.
            Unloaded += OnUnloaded;
        }

        #endregion

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps exactly one subscription per handler even when Loaded
            // fires several times, such as on repeated tab switches.
            ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.AbandonEdits += ViewModel_AbandonEdits;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // ViewModel can be null by unload time, so unsubscribing is skipped in that case.
            if (ViewModel != null)
            {
                ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The grid is refreshed only when the item count changes; other property changes pass
            // through to normal bindings.
            if (e.PropertyName == nameof(ViewModel.ItemCount))
            {
                datagrid1.Refresh();
            }
        }

        /// <summary>
        /// Context-menu action names are the FillType enum member names. For example,
        /// "FillUpAndDecrement" maps to FillType.FillUpAndDecrement, and that fill then starts at
        /// the right-clicked cell.
        /// </summary>
        private void Datagrid1_ContextMenuRequest(object sender, string field, string action)
        {
            FillType fillType;
            switch (action)
            {
                case nameof(FillType.FillDownSelectedData):
                    fillType = FillType.FillDownSelectedData;
                    break;
                case nameof(FillType.FillUpSelectedData):
                    fillType = FillType.FillUpSelectedData;
                    break;
                case nameof(FillType.FillDownAndIncrement):
                    fillType = FillType.FillDownAndIncrement;
                    break;
                case nameof(FillType.FillUpAndDecrement):
                    fillType = FillType.FillUpAndDecrement;
                    break;
                case nameof(FillType.ApplyToAllRows):
                    fillType = FillType.ApplyToAllRows;
                    break;
                case "BoxSelectionFill":
                    // Box fill starts from the grid's StartCell rather than from the right-clicked
                    // cell.
                    var startCell = new DataGridCellInfo(datagrid1.StartCell);
                    var testList = new List<Test>();
                    foreach (var selectedCell in datagrid1.SelectedCells)
                    {
                        Test test = (Test)selectedCell.Item;
                        // Selected cells whose test is Done are left out, so a box fill never
                        // writes into finished tests. A row with several selected cells is added
                        // once per cell.
                        if (test.Status!= MercuryTestStatus.Done) { testList.Add(test); }
                    }
                    ViewModel.FillField(field, startCell.Item as Test, testList);
                    return; //Fill is done and no other that is applicable, so ignore the rest of the function
                default:
                    // An action name that has no case here raises an exception instead of being
                    // ignored.
                    throw new System.Exception("Unknown filltype");
            }

            // The other fill modes start from the last right-clicked cell, so this depends on the
            // mouse-up handler having set it first; without one there is nothing to fill.
            if (_rightClickCell == null)
            {
                return;
            }
            ViewModel.FillField(field, _rightClickCell.DataContext as Test, fillType);
        }

        #region Event
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Force a data refresh when the tab becomes visible.
            var dc = DataContext;
            // Setting DataContext to null and back makes every binding re-evaluate. This runs
            // whether the view is being shown or hidden.
            DataContext = null;
            DataContext = dc;

            if (!(bool)e.NewValue) return;

            // UnSelect all
            if (ViewModel.Model.FilterType != FilterType.Running)
                ((ITestsManagement)ViewModel.Model).UnselectAll();

            // Show the current run.
            ViewModel.Model.FilterType = FilterType.Running;
            if (DataContext is IQueuedViewModel)
            {
                // Tests are taken from the model's IQueueInfo view, filtered to Running, the same
                // filter that was just set on the model.
                var list = ((DataContext as IQueuedViewModel)?.Model as IQueueInfo)
                    .GetListFilteredTests(FilterType.Running);

                // Nothing to select in an empty list.
                if (list.Count == 0) return;

                var match = false;

                // If already selected, keep it so.
                foreach (var test in list.Where(test => test.IsSelected)) { match = true; }

                // No selection already? Then select the top item.
                if (!match) { list[0].IsSelected = true; }
            }
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void ViewModel_AbandonEdits(object sender, System.EventArgs e)
        {
            // Any pending edit is committed first and then cancelled, so the grid leaves edit
            // mode.
            datagrid1.CommitEdit();
            datagrid1.CancelEdit();
        }

        protected void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // For a Done test the current edit is cancelled, and the shared combo box handling
            // still runs afterwards.
            if (((ITest)(sender as ComboBox).DataContext).Status == MercuryTestStatus.Done)
            {
                datagrid1.CancelEdit();
            }

            ComboBoxHandler.ComboBox_PreviewMouseDown(sender, e, datagrid1);
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ColumnHandler.ShrinkColumns(sender, e);
        }

        /// <summary>
        /// Prevent editing from completed tests.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Datagrid1_OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // The two checks are independent: a Done test, or a user whose Guardian settings lack
            // CanUserModifyUsersSettings, cancels the edit. If there is no Guardian, only the Done
            // check applies.
            var test = (ITest)e.Row.DataContext;
            if (test.Status == MercuryTestStatus.Done)
                e.Cancel = true;
            var guardian = test.TestService.ApplicationService.Guardian;
            if ((guardian != null) &&(!guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettings)))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Keep track of which cell is right-clicked to present proper context menu to user.
        /// </summary>
        /// <param name="sender">datagrid</param>
        /// <param name="e">mouse right button</param>
        private void Datagrid1_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The hit-test result is walked up the visual tree to the nearest DataGridCell. If the
            // click lands outside any cell, dep ends as null and _rightClickCell is cleared.
            var dep = VisualTreeHelper.GetParent(VisualTreeHelper.HitTest((Visual)sender, e.GetPosition((IInputElement)sender)).VisualHit);
            while (dep != null && !(dep is DataGridCell))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            _rightClickCell = dep as DataGridCell;
        }

        /// <summary>
        /// Width of all columns should be locked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Datagrid1_OnLoaded(object sender, RoutedEventArgs e)
        {
            foreach (var column in datagrid1.Columns)
            {
                // lockout the width to the current width
                column.MinWidth = column.ActualWidth;
                // MinWidth is set to the width the grid has at load time and Width switches to
                // Auto, so a column can grow with content but never shrink below that starting
                // width.
                column.Width = DataGridLength.Auto;
            }
        }

        #endregion
        /// <summary>
        /// Written only by the right-button-up handler and read by the non-box fill modes. It stays
        /// null until a cell has been right-clicked.
        /// </summary>
        private DataGridCell _rightClickCell;

    }
}
