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
using CalroVex.TmaViewModels.ViewModels;

namespace CalroVex.TmaViews.Views
{
    /// <summary>
    /// Interaction logic for TmaTableView.xaml
    /// </summary>
    internal partial class TmaTableView : View<IDesignViewModel>
    {
        /// <summary>
        /// This holds the cell under the last right-click. It is null if that click was not inside
        /// a cell, and every fill type except box fill reads it.
        /// </summary>
        private DataGridCell rightClickCell;

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaTableView"/> class.
        /// </summary>
        public TmaTableView()
        {
            InitializeComponent();
            Unloaded += OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.AbandonEdits += ViewModel_AbandonEdits;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null) { return; }
            ViewModel.AbandonEdits -= ViewModel_AbandonEdits;
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Adding or removing tests changes ItemCount, and the grid is redrawn to match.
            if (e.PropertyName == @"ItemCount")
            {
                datagrid1.Refresh();
            }
        }

        /// <summary>
        /// Action strings must match the context-menu names exactly, and any other string throws.
        /// </summary>
        private void Datagrid1_ContextMenuRequest(object sender, string field, string action)
        {
            FillType fillType;
            DataGridCellInfo startCell;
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
                    // Box fill starts from the grid's StartCell and ignores the right-clicked
                    // cell.
                    startCell = new DataGridCellInfo(datagrid1.StartCell);
                    var selectedTests = new List<Test>();
                    // Each selected cell adds one entry, so a row with several selected cells
                    // appears several times. Items that are not a Test are added as null.
                    foreach (var sel in datagrid1.SelectedCells)
                    {
                        selectedTests.Add(sel.Item as Test);
                    }
                    ViewModel.FillField(field, startCell.Item as Test, selectedTests);
                    return;
                default:
                    throw new Exception(@"Unknown filltype");
            }
            // The other fill types start from the row of the last right-clicked cell; without one
            // there is nothing to fill.
            if (rightClickCell == null) { return; }
            ViewModel.FillField(field, rightClickCell.DataContext as Test, fillType);
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Datagrid1_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var element = (UIElement)sender;
            var pt = e.GetPosition(element);
            var result = VisualTreeHelper.HitTest(element, pt);
            var src = result.VisualHit;

            // The loop walks up from the hit element to its nearest DataGridCell ancestor. If
            // there is none, rightClickCell becomes null.
            var parent = VisualTreeHelper.GetParent(src);
            while (parent != null && !(parent is DataGridCell))
                parent = VisualTreeHelper.GetParent(parent);

            var cell = parent as DataGridCell;
            rightClickCell = cell;
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //This method forces the Tests grid to display the correct value.
            //If this section is removed, the non-visible grids will display incorrectly.
            var context = DataContext;
            DataContext = null;
            DataContext = context;

            //Subsequent code expects the view to be visible.
            if (!(bool)e.NewValue) return;

            //Only filter if the filterType is changing.
            //If the filter is already of the right type, do not reset the the selected
            //elements.
            if (ViewModel.Model.FilterType!= FilterType.Step_Ramp_Osc)
            {
                //Unselect all tests.
                ViewModel.Model.UnselectAll();
            }

            //Reset the filter as tests are unselected when the type changes.
            ViewModel.Model.FilterType = FilterType.Step_Ramp_Osc;

            //DataContext may not be initialized yet.
            if(!(DataContext is IDesignViewModel dataContext)) return;
            //An exceptioin will occur if the list is empty.
            var filteredTests = ((IDesignViewModel)DataContext).Model.GetListFilteredTests(FilterType.Step_Ramp_Osc);
            if (filteredTests.Count == 0) return;

            //Select one item if no items are selected.
            bool oneSelected = false;
            // This loop only records whether at least one filtered test is already selected.
            foreach(ITest test in filteredTests.Where(test=>test.IsSelected))
            {
                oneSelected = true;
            }
            // For example, with three filtered tests and none selected, the first one becomes
            // selected.
            if (!oneSelected)
                filteredTests[0].IsSelected = true;
        }

        void OnGotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void ViewModel_AbandonEdits(object sender, EventArgs e)
        {
            // Any open cell or row edit is ended so the grid stops editing values the view model
            // is abandoning.
            datagrid1.CommitEdit();
            datagrid1.CancelEdit();
        }

        protected void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ComboBoxHandler.ComboBox_PreviewMouseDown(sender, e, datagrid1);
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ColumnHandler.ShrinkColumns(sender, e);
        }

        private void Datagrid1_OnLoaded(object sender, RoutedEventArgs e)
        {
            foreach (var column in datagrid1.Columns)
            {
                // Each column's first rendered width becomes its minimum, and then the width
                // switches to Auto. Columns can grow with their content but never shrink below
                // that first width.
                column.MinWidth = column.ActualWidth;
                column.Width = DataGridLength.Auto;
            }
        }
    }
}
