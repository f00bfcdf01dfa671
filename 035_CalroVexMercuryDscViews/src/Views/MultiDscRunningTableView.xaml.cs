/*
 * Code-behind for the queue table of DSC tests, a data grid bound to an IQueuedViewModel. A
 * right-click records the cell under the pointer, and the grid's context-menu request then fills a
 * field from that cell's test, or, for box selection, from the grid's start cell into the selected
 * tests. Handlers on the view model and grid are attached on Loaded and removed on Unloaded. When
 * the view becomes visible, the model filter switches to Queue and one queued test is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViews.Utility;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    /// Interaction logic for MultiDscRunningTableView.xaml
    /// </summary>
    internal partial class MultiDscRunningTableView : View<IQueuedViewModel>
    {
        public MultiDscRunningTableView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired from the XAML; datagrid1 is passed along so the shared ComboBoxHandler can act on
        /// the combo box inside this grid.
        /// </summary>
        protected void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ComboBoxHandler.ComboBox_PreviewMouseDown(sender, e, datagrid1);
        }

        /// <summary>
        /// Only an ItemCount change refreshes the grid; every other property change is ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ItemCount")
            {
                datagrid1.Refresh();
            }
        }

        /// <summary>
        /// Turns a context-menu action name into a FillType and asks the view model to fill field;
        /// an unrecognised name throws.
        /// </summary>
        private void datagrid1_ContextMenuRequest(object sender, string field, string action)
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

                // Box fill copies from the selection's start cell into the selected cells' tests,
                // then returns before the row-fill path below.
                case "BoxSelectionFill":

                    var currentCell = datagrid1.CurrentCell;

                    currentCell = new DataGridCellInfo(datagrid1.StartCell);

                    var affectedTests = new List<Test>();
                    foreach (var selectedCell in datagrid1.SelectedCells)
                    {
                        // Running tests are left out so the fill does not change them; the cast
                        // throws if an item is not a Test.
                        if (((Test)selectedCell.Item).Status != Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Running)
                        {
                            affectedTests.Add(selectedCell.Item as Test);
                        }
                    }

                    ViewModel.FillField(field, currentCell.Item as Test, affectedTests);
                    return;

                default:
                    throw new Exception("Unknown filltype");
            }

            // Row fills start from the cell last right-clicked; if no right-click found a cell,
            // there is no source row and nothing is filled.
            if (_rightClickCell == null)
            {
                return;
            }
            ViewModel.FillField(field, _rightClickCell.DataContext as Test, fillType);
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Cell found by the last right-click on the grid; its test is the source row for the
        /// non-box fills.
        /// </summary>
        private DataGridCell _rightClickCell;
        private void Datagrid1_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests at the pointer and climbs the visual tree to the nearest DataGridCell; a
            // click outside any cell stores null and clears the previous source.
            var parent = VisualTreeHelper.GetParent(VisualTreeHelper.HitTest(sender as Visual, e.GetPosition(sender as IInputElement)).VisualHit);
            while (parent != null && !(parent is DataGridCell))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            _rightClickCell = parent as DataGridCell;
        }


        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var d = DataContext;
            DataContext = null;
            DataContext = d; // Hack to force typed data templates to update

            // The DataContext reset above runs on both show and hide; the rest runs only when the
            // view becomes visible.
            if ((bool)e.NewValue == false) { return; }

            // Selection is cleared only when coming from another filter, so returning to the queue
            // keeps it; leaving Design with tests selected unselects them all before Queue is set.
            if (ViewModel.Model.FilterType != FilterType.Queue)
            {
                ViewModel.Model.UnselectAll();
            }

            ViewModel.Model.FilterType = FilterType.Queue;
            if (!(DataContext is IQueuedViewModel))
            {
                return;
            }
            var filteredTest = ((IQueuedViewModel) DataContext).Model.GetListFilteredTests(FilterType.Queue);
            if (filteredTest.Count == 0)
            {
                return;
            }
            // If no queued test is selected, the first in the filtered list is selected, so a
            // non-empty queue opens with one test selected.
            bool isTestSelected = false;
            foreach (var test in filteredTest.Where(test => test.IsSelected))
            {
                isTestSelected = true;
            }
            if (false == isTestSelected)
            {
                filteredTest[0].IsSelected = true;
            }
        }
        /// <summary>
        /// Raised by the view model; committing then cancelling takes the grid out of any edit in
        /// progress.
        /// </summary>
        private void ViewModel_AbandonEdits(object sender, EventArgs e)
        {
            datagrid1.CommitEdit();
            datagrid1.CancelEdit();
        }
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// After each cell edit the shared ColumnHandler adjusts the column widths.
        /// </summary>
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ColumnHandler.ShrinkColumns(sender, e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Subscribed on every Loaded and removed on Unloaded, so a view loaded more than once
            // keeps a single set of handlers.
            ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
            ViewModel.AbandonEdits += ViewModel_AbandonEdits;
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            datagrid1.ContextMenuRequest -= datagrid1_ContextMenuRequest;
            datagrid1.ContextMenuRequest += datagrid1_ContextMenuRequest;

            Unloaded -= OnUnloaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// ViewModel may already be null here, so its handlers are removed only when it exists; the
        /// grid handler is removed regardless.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            datagrid1.ContextMenuRequest -= datagrid1_ContextMenuRequest;
        }
        /// <summary>
        /// Cancels editing for a running test, and also when a Guardian exists and the current user
        /// lacks the modify/save procedures setting; with no Guardian only the running check
        /// applies.
        /// </summary>
        private void Datagrid1_OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            if (((ITest)e.Row.DataContext).Status == Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Running)
            {
                e.Cancel = true;
            }

            IGuardian guardian = ((ITest)e.Row.DataContext).TestService.ApplicationService.Guardian;
            if (guardian != null)
            {
                if (guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid) == false)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Fixes each column's first rendered width as its minimum, then switches it to Auto so
        /// columns can widen to their content but not shrink below their width at load.
        /// </summary>
        private void Datagrid1_OnLoaded(object sender, RoutedEventArgs e)
        {
            foreach (DataGridColumn item in datagrid1.Columns)
            {
                item.MinWidth = item.ActualWidth;
                item.Width = DataGridLength.Auto;
            }
        }
    }
}
