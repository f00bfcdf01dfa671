/*
 * Opens an editable grid cell for editing on a single click or typed character, without the usual
 * select-then-edit step. Each preview handler hands its sender to GridColumnFastEdit. It finds the
 * owning DataGrid and row with FindVisualParent, focuses the cell, selects the row and begins the
 * edit.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    using Common.PrismUtility;
    using MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

    internal partial class TempAutoCalView : View<ITempAutoCalViewModel>
    {
        public TempAutoCalView()
        {
            InitializeComponent();
        }

        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GridColumnFastEdit(sender as DataGridCell, e);
        }

        private void DataGridCell_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            GridColumnFastEdit(sender as DataGridCell, e);
        }

        private static void GridColumnFastEdit(DataGridCell cell, System.Windows.RoutedEventArgs e)
        {
            if (cell == null || cell.IsEditing || cell.IsReadOnly)
            {
                return;
            }

            // A cell outside any DataGrid has no grid to begin an edit on, so the method stops.
            var dataGrid = FindVisualParent<DataGrid>(cell);
            if (dataGrid is null)
            {
                return;
            }

            if (!cell.IsFocused)
            {
                cell.Focus();
            }

            var dataGridRow = FindVisualParent<DataGridRow>(cell);
            if (dataGridRow is not null && !dataGridRow.IsSelected)
            {
                dataGridRow.IsSelected = true;
            }

            // Passing the triggering event to BeginEdit lets the grid use that input, so a typed
            // character can reach the editor.
            dataGrid.BeginEdit(e);
        }

        /// <summary>
        /// Checks the element itself first, then walks up through VisualTreeHelper parents. For
        /// example, the walk goes from the cell to its row and then to the grid. A parent that is
        /// not a UIElement ends the walk with null.
        /// </summary>
        private static T? FindVisualParent<T>(System.Windows.UIElement element)
        where T : System.Windows.UIElement
        {
            var parent = element;
            while (parent is not null)
            {
                if (parent is T correctlyTypedParent)
                {
                    return correctlyTypedParent;
                }

                parent = VisualTreeHelper.GetParent(parent) as System.Windows.UIElement;
            }

            return null;
        }

        private void CheckBox_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {

        }
    }
}
