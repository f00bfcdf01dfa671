/*
 * Code-behind for the table view of tests, bound to an IDesignViewModel. A right click records
 * which grid cell was under the cursor, and a later context menu request maps its action string to
 * a FillType and asks the view model to fill a field starting from that cell's test; box selection
 * instead passes the grid's start cell and the test of every selected cell. Becoming visible
 * rebinds the view, switches the model's filter to Table and makes sure at least one table test is
 * selected. Loaded subscribes to the view model events that refresh the grid or abandon its edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViews.Controls;
using CalroVex.MercuryCommonViews.Utility;
using CalroVex.Common.PublicInterfaces.PrismUtility;

namespace CalroVex.MercurySaViews.Views
{
    /// <summary>
    /// Interaction logic for SaTableView.xaml
    /// </summary>
    internal partial class SaTableView : View<IDesignViewModel>
    {
        /// <summary>
        /// Set by the last right mouse button release over the grid; null when that release did not
        /// land inside a cell, in which case the non-box fill actions do nothing.
        /// </summary>
        private DataGridCell _rightClickCell;

        public SaTableView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // These handlers are removed before being added on every Loaded, so a reload keeps
            // a single subscription.
            this.ViewModel.AbandonEdits -= this.ViewModel_AbandonEdits;
            this.ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            this.ViewModel.AbandonEdits += this.ViewModel_AbandonEdits;
            this.ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only an ItemCount change refreshes the grid; every other property name is ignored.
            if(e.PropertyName == "ItemCount")
            {
                datagrid1.Refresh();
            }
        }

        private void Datagrid1_ContextMenuRequest(object sender, string field, string action)
        {
            FillType fillType;
            DataGridCellInfo innerCell;
            List<Test> innerCells;

            // Any action string not listed here throws, so a new menu action needs its own case.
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
                    innerCell = this.datagrid1.CurrentCell;
                    innerCell = new DataGridCellInfo(this.datagrid1.StartCell);
                    innerCells = new List<Test>();
                    // SelectedCells holds one entry per cell, so a row with three selected columns
                    // adds its test three times.
                    foreach (var selectedCell in this.datagrid1.SelectedCells)
                    {
                        innerCells.Add(selectedCell.Item as Test);
                    }
                    this.ViewModel.FillField(field, innerCell.Item as Test, innerCells);
                    return;
                default:
                    throw new Exception("Unknown filltype");
            }
            if (_rightClickCell == null)
            {
                return;
            }
            // The cell's DataContext is the row's item, so the fill starts from the test in the
            // right-clicked row.
            this.ViewModel.FillField(field, _rightClickCell.DataContext as Test, fillType);
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Datagrid1_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // grab the visual element under the cursor
            var positionVisual = VisualTreeHelper.HitTest((Visual)sender, e.GetPosition((IInputElement)sender)).VisualHit;

            // walk up the visual tree until we find a DataGridCell
            var obj = VisualTreeHelper.GetParent(positionVisual);
            // The hit is usually an element inside the cell's template, so parents are followed
            // until a DataGridCell or the root; passing the root leaves obj null.
            while (obj != null && !(obj is DataGridCell))
            {
                obj = VisualTreeHelper.GetParent(obj);
            }

            // remember that cell for the context menu
            _rightClickCell = obj as DataGridCell;
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // update bindings
            var dc = DataContext;
            // Clearing and restoring DataContext makes every binding in the view read its source
            // again.
            DataContext = null;
            DataContext = dc;

            // On hiding, the rebind is all that happens; the selection logic runs only when the
            // view becomes visible.
            if (!(bool)e.NewValue)
            {
                return;
            }

            // Unselect all tests if not in table view
            if (this.ViewModel.Model.FilterType != FilterType.Table)
            {
                this.ViewModel.Model.UnselectAll();
            }
            // Because the filter is set only after the check above, UnselectAll runs only when
            // arriving from another filter, and a selection made in the table survives hiding and
            // showing it again.
            this.ViewModel.Model.FilterType = FilterType.Table;

            // make sure we at a least have one test selected:
            if (!(DataContext is IDesignViewModel model))
            {
                return;
            }

            var tests = model.Model.GetListFilteredTests(FilterType.Table);
            if (tests.Count == 0)
            {
                return;
            }

            // The flag turns true if at least one filtered test is selected; with three unselected
            // tests it stays false and the first test gets selected below.
            var anyTestsSelected = false;
            foreach (var item in tests.Where(test => test.IsSelected))
            {
                anyTestsSelected = true;
            }

            // if there are no selected tests, select the first one:
            if (!anyTestsSelected)
            {
                tests[0].IsSelected = true; // aka tests.First();
            }
        }
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void ViewModel_AbandonEdits(object sender, EventArgs e)
        {
            // Runs when the view model raises AbandonEdits; the commit comes before the cancel, so
            // the cancel acts on whatever edit is still open after the commit.
            this.datagrid1.CommitEdit();
            this.datagrid1.CancelEdit();
        }

        protected void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The handling is delegated to the shared ComboBoxHandler, which is given this view's
            // grid along with the event.
            ComboBoxHandler.ComboBox_PreviewMouseDown(sender, e, this.datagrid1);
        }
        
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Column sizing after an edit is left to the shared ColumnHandler.
            ColumnHandler.ShrinkColumns(sender, e);
        }

        private void Datagrid1_OnLoaded(object sender, RoutedEventArgs e)
        {
            foreach (var oneColumn in this.datagrid1.Columns)
            {
                // Each column's current width becomes its minimum before switching to Auto: a
                // column first laid out 80 wide can later grow with its content but never shrink
                // below 80.
                oneColumn.MinWidth = oneColumn.ActualWidth;
                oneColumn.Width = DataGridLength.Auto;
            }
        }
    }
}
