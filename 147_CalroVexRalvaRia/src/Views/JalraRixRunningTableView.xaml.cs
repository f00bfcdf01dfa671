/*
 * Code-behind for a data grid that shows the current and pending tests of a queue. Each time the
 * view becomes visible it resets its DataContext and switches the model's filter to
 * ShowCurrentAndPending. It clears the selection when the filter was different, then makes sure at
 * least one listed test is selected. Editing is blocked for the test in progress, and for users
 * whose guardian denies CanUserModifyUsersSettings. A right-click records the cell under the
 * pointer, and most context-menu fill actions use that cell's test as the source row. AbandonEdits
 * and PropertyChanged handlers are attached on Loaded and detached on Unloaded.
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
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViews.Utility;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonViews.Controls;

namespace CalroVex.RalvaRia.Views
{
    /// <summary>
    /// Interaction logic for JalraRixRunningTableView.xaml
    /// </summary>
    internal partial class JalraRixRunningTableView : Common.PrismUtility.View<IQueuedViewModel>
    {
        /// <summary>
        /// Set on each right mouse button release over the grid to the nearest DataGridCell around
        /// the hit element, or null outside any cell. Read only by the context menu fill handler.
        /// </summary>
        private DataGridCell _rightClickCell;

        public JalraRixRunningTableView()
        {
            InitializeComponent();
            // Unloaded detaches the two view-model handlers that OnLoaded attaches.
            Unloaded += OnUnloaded;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ItemCount")
            {
                // Only an ItemCount change refreshes the grid; every other property change is
                // ignored.
                datagrid1.Refresh();
            }
        }

        private void Datagrid1_ContextMenuRequest(object sender, string field, string action)
        {
            FillType fillType;
            // Maps the menu's action string onto a FillType; any string not listed here throws.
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
                    DataGridCellInfo itemAndFieldToFill = datagrid1.CurrentCell;
                    // For a box fill the source row is the item of the grid's StartCell, not the
                    // right-clicked cell.
                    itemAndFieldToFill = new DataGridCellInfo(datagrid1.StartCell);
                    List<Test> cellsToFill = new List<Test>();
                    foreach (DataGridCellInfo cell in datagrid1.SelectedCells)
                    {
                        Test test = (Test)cell.Item;
                        // For a selection over rows A (in progress), B and C, only B and C are
                        // passed on as targets.
                        if (test.Status != MercuryTestStatus.InProgress) //only apply changes to pending tests and not running test
                        {
                            cellsToFill.Add(test);
                        }
                    }
                    // Box fill returns here, so it does not depend on _rightClickCell.
                    ViewModel.FillField(field, itemAndFieldToFill.Item as Test, cellsToFill);
                    return;
                default:
                    throw new Exception("Unknown filltype");
            }
            // Assumes a right-click came before the menu; if it did not, there is no source row and
            // nothing is filled.
            if (_rightClickCell == null)
            {
                return;
            }
            // The source is the right-clicked row's item cast to Test; a row whose item is not a
            // Test passes null.
            ViewModel.FillField(field, _rightClickCell.DataContext as Test, fillType);
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // We are fine to do nothing here, as it does nothing at this point
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // we need to cancel any edits to current as we always want to
            // load the parameters from current every time
            object dataContext = DataContext;
            DataContext = null;
            DataContext = dataContext;

            // When the view is being hidden, the method stops after the DataContext reset.
            if (!e.NewValue.Equals(true))
            {
                return;
            }
            // Selection is cleared only when switching from another filter. Selections are kept
            // when the filter is already ShowCurrentAndPending.
            if (((IQueueInfo)((IViewModel<ITestService>)ViewModel).Model).FilterType != FilterType.ShowCurrentAndPending)
            {
                ((ITestsManagement)((IViewModel<ITestService>)ViewModel).Model).UnselectAll();
            }

            ((IQueueInfo)((IViewModel<ITestService>)ViewModel).Model).FilterType = FilterType.ShowCurrentAndPending;

            // A DataContext that is not an IQueuedViewModel skips the auto-selection below.
            if (!(DataContext is IQueuedViewModel))
            {
                return;
            }

            List<ITest> tests = ((IQueueInfo)((IViewModel<ITestService>)(DataContext as IQueuedViewModel)).Model)
                                .GetListFilteredTests(FilterType.ShowCurrentAndPending);
            if (tests.Count == 0)
            {
                return;
            }

            // With tests [T1, T2] both unselected, T1 becomes selected. If T2 is already selected,
            // nothing changes.
            bool atLeastOneSelected = false;
            foreach (ITest test in tests.Where(test => test.IsSelected))
            {
                atLeastOneSelected = true;
            }

            if (!atLeastOneSelected)
            {
                tests[0].IsSelected = true;
            }
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void ViewModel_AbandonEdits(object sender, EventArgs e)
        {
            // Handles the view model's AbandonEdits event by ending the grid's current edit with
            // CommitEdit followed by CancelEdit.
            datagrid1.CommitEdit();
            datagrid1.CancelEdit();
        }

        protected void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // In the row of the in-progress test the grid edit is cancelled first; the shared
            // ComboBoxHandler still receives the event afterwards.
            if (((ITest)((ComboBox)sender).DataContext).Status == MercuryTestStatus.InProgress)
            {
                datagrid1.CancelEdit();
            }
            ComboBoxHandler.ComboBox_PreviewMouseDown(sender, e, datagrid1);
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ColumnHandler.ShrinkColumns(sender, e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The handlers are attached on every Loaded and removed on Unloaded, so a view loaded
            // more than once keeps a single set of handlers.
            ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.AbandonEdits += ViewModel_AbandonEdits;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
        }

        private void Datagrid1_OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Each check can cancel independently. An in-progress test is never editable. When a
            // guardian exists, the current user must also have CanUserModifyUsersSettings. With no
            // guardian, only the status check applies.
            if (((ITest)e.Row.DataContext).Status == MercuryTestStatus.InProgress)
            {
                e.Cancel = true;
            }
            IGuardian guardian = ((ITest)e.Row.DataContext).TestService.ApplicationService.Guardian;
            if (guardian != null && !guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettings))
            {
                e.Cancel = true;
            }
        }

        private void Datagrid1_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests at the pointer position and climbs the visual tree from the hit element's
            // parent to the nearest DataGridCell.
            DependencyObject obj = VisualTreeHelper.GetParent(VisualTreeHelper.HitTest((Visual)sender, e.GetPosition((IInputElement)sender)).VisualHit);
            while (obj != null && (!(obj is DataGridCell)))
            {
                obj = VisualTreeHelper.GetParent(obj);
            }
            // Null when no cell ancestor exists, which makes later row-based fills return without
            // filling.
            _rightClickCell = obj as DataGridCell;
        }

        private void Datagrid1_OnLoaded(object sender, RoutedEventArgs e)
        {
            foreach (DataGridColumn datagridColumn in datagrid1.Columns)
            {
                // Each column's first rendered width becomes its minimum and its width becomes
                // Auto. Columns can then grow with content but never shrink below that width.
                datagridColumn.MinWidth = datagridColumn.ActualWidth;
                datagridColumn.Width = DataGridLength.Auto;
            }
        }
    }
}
