/*
 * Code-behind for the design table of DSC tests, a data grid bound to an IDesignViewModel. A
 * right-click records the cell under the pointer, and context-menu fills take that cell's test, or
 * the box selection's start cell, as the source. Unloaded is attached once in the constructor, and
 * the view-model handlers are re-attached on each Loaded. When the view becomes visible, the model
 * filter switches to Design and one design test is selected.
 */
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

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    /// Interaction logic for MultiDscTableView.xaml using DesignViewModel
    /// </summary>
    internal partial class MultiDscTableView : View<IDesignViewModel>
    {

        public MultiDscTableView()
        {
            InitializeComponent();
            // Attached once here rather than on Loaded, so OnUnloaded runs for every unload of
            // this instance.
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Removing before adding keeps one subscription per handler when the view is loaded
        /// repeatedly.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.AbandonEdits += ViewModel_AbandonEdits;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // ViewModel may be null once the DataContext is gone, and then there is nothing to
            // unsubscribe from.
            if (ViewModel == null) { return; }
            ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        /// <summary>
        /// Only an ItemCount change refreshes the grid; other properties are ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ItemCount")
            {
                datagrid1.Refresh();
            }
        }


        /// <summary>
        /// Maps the menu's action string to a FillType; unknown strings throw, and BoxSelectionFill
        /// is handled inline and returns early.
        /// </summary>
        private void Datagrid1_OnContextMenuRequest(object sender, string field, string action)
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

                    var currentCell = datagrid1.CurrentCell;

                    // The fill source is the grid's start cell; each selected cell adds its test
                    // to the targets, once per cell, whatever the test's status.
                    currentCell = new DataGridCellInfo(datagrid1.StartCell);

                    var affectedTests = new List<Test>();
                    foreach (var selectedCell in datagrid1.SelectedCells)
                    {
                        affectedTests.Add(selectedCell.Item as Test);
                    }

                    ViewModel.FillField(field, currentCell.Item as Test, affectedTests);
                    return;

                default:
                    throw new Exception("Unknown filltype");
            }

            // Relies on a prior right-click having found a cell; without one there is nothing to
            // fill.
            if (_rightClickCell == null) { return; }
            ViewModel.FillField(field, _rightClickCell.DataContext as Test, fillType);
        }

        /// <summary>
        /// Last right-clicked cell, or null when the last right-click missed every cell; its test
        /// is the source row for the row fills.
        /// </summary>
        private DataGridCell _rightClickCell;
        private void Datagrid1_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the visual hit under the pointer until a DataGridCell or the root of
            // the tree is reached.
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

            // Hiding stops here after the DataContext reset; showing goes on to set up the Design
            // filter.
            if ((bool)e.NewValue == false) { return; }

            // Switching from another filter clears the selection first; re-showing while already
            // on Design keeps it.
            if (ViewModel.Model.FilterType != FilterType.Design)
            {
                ViewModel.Model.UnselectAll();
            }

            ViewModel.Model.FilterType = FilterType.Design;
            if (!(DataContext is IDesignViewModel))
            {
                return;
            }
            var filteredTest = ((IDesignViewModel)DataContext).Model.GetListFilteredTests(FilterType.Design);
            if (filteredTest.Count == 0)
            {
                return;
            }
            // Selects the first design test when none is selected; with no tests the method has
            // already returned.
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
        /// Commit followed by cancel closes any open edit when the view model signals that edits
        /// are abandoned.
        /// </summary>
        private void ViewModel_AbandonEdits(object sender, EventArgs e)
        {
            datagrid1.CommitEdit();
            datagrid1.CancelEdit();
        }
        /// <summary>
        /// datagrid1 is handed over so the shared handler can act on combo boxes inside this grid.
        /// </summary>
        protected void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ComboBoxHandler.ComboBox_PreviewMouseDown(sender, e, datagrid1);
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ColumnHandler.ShrinkColumns(sender, e);
        }

        /// <summary>
        /// Each column keeps its first rendered width as a floor and then sizes to its content
        /// through Auto.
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
