/*
 * Code-behind for a design table grid of tests. Loaded and Unloaded manage subscriptions to the
 * view model's AbandonEdits and PropertyChanged events, which end grid edits and refresh the grid
 * when ItemCount changes. A right-button-up records the clicked cell, and context-menu fill
 * actions then use it as the source row for the view model's FillField. Becoming visible rebinds
 * the view, resets the model's filter and makes sure at least one test is selected. A second
 * Freezable proxy gives XAML a Data value to bind to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViews.Controls;
using CalroVex.MercuryCommonViews.Utility;
using CalroVex.Common.PrismUtility;
using CalroVex.GarvaRel.ViewModels;

namespace CalroVex.RalvaRia.Views
{
    /// <summary>
    ///     Interaction logic for JalraRixTableView.xaml
    /// </summary>
    internal partial class JalraRixTableView : View<IDesignViewModel>
    {
        /// <summary>
        /// Set only by the right-button-up handler and kept until the next right click; a right
        /// click that lands outside any cell sets it back to null.
        /// </summary>
        private DataGridCell rightClickCell;

        /// <summary>
        ///     Initializes a new instance of the <see cref="JalraRixTableView" /> class.
        /// </summary>
        public JalraRixTableView()
        {
            InitializeComponent();
            Unloaded += OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Subscriptions are removed before being added on every Loaded, and again on
            // Unloaded, so a view loaded more than once receives each event once.
            ViewModel.AbandonEdits -= this.ViewModel_AbandonEdits;
            ViewModel.PropertyChanged -= this.ViewModel_PropertyChanged;
            ViewModel.AbandonEdits += this.ViewModel_AbandonEdits;
            ViewModel.PropertyChanged += this.ViewModel_PropertyChanged;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // With no view model there is nothing to unsubscribe from.
            if (ViewModel == null) { return; }
            ViewModel.AbandonEdits -= this.ViewModel_AbandonEdits;
            ViewModel.PropertyChanged -= this.ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only an ItemCount change triggers a refresh; other property changes are left to the
            // bindings.
            if (e.PropertyName == "ItemCount")
            {
                datagrid1.Refresh();
            }
        }

        /// <summary>
        /// Maps the menu action string to a FillType. BoxSelectionFill instead passes the grid's
        /// StartCell item as the source and every selected cell's item as the targets, then
        /// returns. Any other string throws.
        /// </summary>
        private void Datagrid1_ContextMenuRequest(object sender, string field, string action)
        {
            FillType fillType;
            switch (action)
            {
                case "FillDownSelectedData":
                    fillType = FillType.FillDown;
                    break;
                case "FillUpSelectedData":
                    fillType = FillType.FillUp;
                    break;
                case "FillDownAndIncrement":
                    fillType = FillType.FillDownIncrement;
                    break;
                case "FillUpAndDecrement":
                    fillType = FillType.FillUpDecrement;
                    break;
                case "ApplyToAllRows":
                    fillType = FillType.FillAll;
                    break;
                case "BoxSelectionFill":
                    DataGridCellInfo cell = this.datagrid1.CurrentCell;
                    cell = new DataGridCellInfo(this.datagrid1.StartCell);
                    var selectedCells = new List<Test>();
                    foreach (var selectedCell in this.datagrid1.SelectedCells)
                    {
                        // One entry is added per selected cell, so a row with three selected cells
                        // appears three times. Items that are not Test objects add null.
                        selectedCells.Add(selectedCell.Item as Test);
                    }

                    this.ViewModel.FillField(field, cell.Item as Test, selectedCells);
                    return;
                default:
                    throw new Exception("Unknown filltype");
            }

            // Relies on a right-button-up having set rightClickCell; without one there is nothing
            // to fill.
            if (rightClickCell == null) { return; }
            // The source row is the right-clicked cell's DataContext; a context that is not a Test
            // passes null.
            ViewModel.FillField(field, rightClickCell.DataContext as Test, fillType);
        }

        /// <summary>
        ///     Handles the LostFocus event of the view.
        /// </summary>
        /// <param name="sender">
        ///     The source of the event.
        /// </param>
        /// <param name="e">
        ///     The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.
        /// </param>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }
        private void Datagrid1_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests at the mouse position within the sender, then climbs from the hit visual's
            // parent to the first DataGridCell. If none is found, rightClickCell becomes null.
            DependencyObject dependencyObject = VisualTreeHelper.GetParent(VisualTreeHelper.HitTest((Visual)sender, e.GetPosition((IInputElement)sender)).VisualHit);
            while (dependencyObject != null && !(dependencyObject is System.Windows.Controls.DataGridCell))
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            this.rightClickCell = dependencyObject as System.Windows.Controls.DataGridCell;
        }
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            object dataContext = this.DataContext;
            // Clearing and restoring DataContext makes every binding in the view re-evaluate; this
            // happens on both show and hide.
            this.DataContext = null;
            this.DataContext = dataContext;
            if (!(bool)e.NewValue)
                return;
            // Selections are cleared only when a specific filter was in effect, before the filter
            // is reset to UnknownFilter.
            if (ViewModel.Model.FilterType != FilterType.UnknownFilter)
                this.ViewModel.Model.UnselectAll();

            ViewModel.Model.FilterType = FilterType.UnknownFilter;
            if (!(this.DataContext is IDesignViewModel))
                return;
            // Example: with three tests and none selected, test 0 becomes selected. If any test is
            // already selected, or the list is empty, the selection is left as it is.
            List<ITest> testList = (this.DataContext as IDesignViewModel).Model.GetListFilteredTests(FilterType.UnknownFilter);
            if (testList.Count == 0)
                return;
            bool flag = false;
            foreach (ITest test in testList.Where(test => test.IsSelected))
                flag = true;
            if (flag)
                return;
            testList[0].IsSelected = true;
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void ViewModel_AbandonEdits(object sender, EventArgs e)
        {
            // Called when the view model raises AbandonEdits; it calls CommitEdit and then
            // CancelEdit on the grid, in that order.
            this.datagrid1.CommitEdit();
            this.datagrid1.CancelEdit();
        }

        protected void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ComboBoxHandler.ComboBox_PreviewMouseDown(sender, e, this.datagrid1);
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ColumnHandler.ShrinkColumns(sender, e);
        }

        private void Datagrid1_OnLoaded(object sender, RoutedEventArgs e)
        {
            foreach (var column in this.datagrid1.Columns)
            {
                // Each column's first rendered width becomes its minimum before its width is set
                // to Auto, so columns can grow with content but never shrink below their loaded
                // width.
                column.MinWidth = column.ActualWidth;
                column.Width = DataGridLength.Auto;
            }
        }
    }

    /// <summary>
    /// Freezable proxy with the same shape as the Curie one: a single Data dependency property that
    /// XAML bindings can read, defaulting to null.
    /// </summary>
    public class JalraRixBindingProxyDesignTable : Freezable
    {
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data",
            typeof(object), typeof(JalraRixBindingProxyDesignTable), new UIPropertyMetadata(null));

        #region Overrides of Freezable

        protected override Freezable CreateInstanceCore()
        {
            return new JalraRixBindingProxyDesignTable();
        }

        #endregion

        #region Properties

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        #endregion
    }
}
