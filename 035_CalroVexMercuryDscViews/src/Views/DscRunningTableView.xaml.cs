/*
 * Shows the running-table tests in datagrid1 and turns grid events into calls on the
 * IQueuedViewModel. OnLoaded attaches the view model's AbandonEdits and PropertyChanged handlers,
 * and OnUnloaded detaches them. A right-button release records the cell under the pointer in
 * _rightClickCell, and a later context menu request uses that cell's row as the source test for a
 * fill. Becoming visible resets DataContext, switches the model's filter to the running table and
 * makes sure at least one test is selected. Edits are refused on running tests and for users who
 * lack the modify permission.
 */
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViews.Utility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    ///     Interaction logic for DscRunningTableView.xaml
    /// </summary>
    internal partial class DscRunningTableView : View<IQueuedViewModel>
    {
        /// <summary>
        /// Set on every right-button release to the DataGridCell under the pointer, or to null when
        /// the pointer is not inside a cell; the value stays until the next right-click.
        /// </summary>
        private DataGridCell _rightClickCell;
        public DscRunningTableView()
        {
            InitializeComponent();
            // Unloaded is wired here rather than in XAML, so the handlers that OnLoaded attaches
            // to the view model are removed again.
            Unloaded += OnUnloaded;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
        }

        #region Overrides of View
        /// <summary>
        /// Only ItemCount triggers the refresh; every other property change is ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == @"ItemCount")
            {
                //This refreshes the data grid to update the font
                datagrid1.Refresh();
            }
        }
        /// <summary>
        /// Maps the menu's action string to a FillType; box selection is handled in its own branch
        /// and returns before the row fill below.
        /// </summary>
        private void Datagrid1_ContextMenuRequest(object sender, string field, string action)
        {
            FillType fillType;
            switch (action)
            {
                case "FillDownSelectedData":
                    fillType = FillType.FillDownSelectedData;
                    break;

                case "FillUpSelectedData":
                    fillType = FillType.FillUpSelectedData;
                    break;

                case "FillDownAndIncrement":
                    fillType = FillType.FillDownAndIncrement;
                    break;

                case "FillUpAndDecrement":
                    fillType = FillType.FillUpAndDecrement;
                    break;

                case "ApplyToAllRows":
                    fillType = FillType.ApplyToAllRows;
                    break;
                case "BoxSelectionFill":
                    var startcell = datagrid1.CurrentCell;
                    // The box fill takes the grid's StartCell as its source, not the current cell.
                    startcell = new DataGridCellInfo(datagrid1.StartCell);
                    var selectedTests = new List<Test>();
                    // remove running tests from selected cells
                    foreach (DataGridCellInfo cellInfo in datagrid1.SelectedCells)
                    {
                        // Cells whose test is Running are skipped, so a box fill never writes to a
                        // running test; a row with several selected cells is added once per cell.
                        if (((Test)cellInfo.Item).Status != MercuryTestStatus.Running)
                        {
                            selectedTests.Add(cellInfo.Item as Test);
                        }
                    }
                    ViewModel.FillField(field, startcell.Item as Test, selectedTests);

                    return;
                default:
                    // Any action string not matched above throws, so each menu action must use one
                    // of these exact names.
                    throw new Exception(@"Unknown filltype");
            }

            // Row fills take _rightClickCell as their source when the right-click handler found a
            // cell; otherwise the grid's current cell is used.
            ViewModel.FillField(field, (_rightClickCell?.DataContext ?? datagrid1.CurrentCell.Item) as Test, fillType);
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        private void Datagrid1_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            _rightClickCell = null;
            // Hit-tests at the pointer position and walks up the visual tree from the parent of
            // the hit element, stopping at the first DataGridCell.
            for (DependencyObject dep = VisualTreeHelper.GetParent(VisualTreeHelper.HitTest((Visual)sender, e.GetPosition(sender as IInputElement)).VisualHit); dep != null; dep = VisualTreeHelper.GetParent(dep))
            {
                if (dep is DataGridCell cell)
                {
                    _rightClickCell = cell;
                    break;
                }
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //if one test in the running table it is removed, then it can't be updated on the ViewModel
            //to solve that, I clean the DataContext when the view get's visible, and set the saved one again
            object oldDataContext = DataContext;
            DataContext = null;
            DataContext = oldDataContext;

            // The rest runs only when the view becomes visible.
            if (!(bool)e.NewValue)
            {
                return;
            }

            // Coming from another filter clears the old selection so it does not carry into the
            // running table.
            if (ViewModel.Model.FilterType != FilterType.RunningTable)
            {
                ViewModel.Model.UnselectAll();
            }

            ViewModel.Model.FilterType = FilterType.RunningTable;

            if (!(DataContext is IQueuedViewModel))
            {
                return;
            }
            var testList =
                ((IQueuedViewModel)DataContext).Model.GetListFilteredTests(FilterType.RunningTable);
            // An empty running table has nothing to select.
            if (testList.Count == 0)
            {
                return;
            }

            // The loop only detects whether any test is already selected; for example, with three
            // running tests and none selected, testList[0] becomes selected.
            bool selectionSaved = false;
            foreach (var test in testList.Where(test => test.IsSelected))
            {
                selectionSaved = true;
            }

            if (!selectionSaved)
            {
                testList[0].IsSelected = true;
            }
        }

        private void ViewModel_AbandonEdits(object sender, EventArgs e)
        {
            //work around to set the fields back to their previous values
            datagrid1.CommitEdit();
            datagrid1.CancelEdit();
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
        }
        protected void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ComboBoxHandler.ComboBox_PreviewMouseDown(sender, e, datagrid1);
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ColumnHandler.ShrinkColumns(sender, e);
        }

        /// <summary>
        /// Removing before adding keeps one subscription of each handler when Loaded fires again
        /// after the view is re-added to the tree.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.AbandonEdits += ViewModel_AbandonEdits;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void Datagrid1_OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Cancelling here does not return early, so the permission check below still runs.
            if (((ITest)e.Row.DataContext).Status == MercuryTestStatus.Running)
            {
                e.Cancel = true;
            }

            // With no guardian only the running-status rule applies; with a guardian, a user
            // without the Modify_SaveProcedures setting cannot edit any row.
            CalroVex.Common.PublicInterfaces.Guardian.IGuardian guardian = ((ITest)e.Row.DataContext).TestService.ApplicationService.Guardian;
            if (guardian != null && !guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Each column's loaded width becomes its minimum before switching to Auto, so columns can
        /// grow with their content but not shrink below that width.
        /// </summary>
        private void Datagrid1_OnLoaded(object sender, RoutedEventArgs e)
        {
            foreach (DataGridColumn column in datagrid1.Columns)
            {
                column.MinWidth = column.ActualWidth;
                column.Width = new DataGridLength(1, DataGridLengthUnitType.Auto);
            }
        }
    }
}
