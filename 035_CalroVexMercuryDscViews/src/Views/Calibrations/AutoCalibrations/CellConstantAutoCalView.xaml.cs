/*
 * Makes editable grid cells enter edit mode on the first click or keystroke. Both preview handlers
 * pass the raising cell to GridColumnFastEdit. GridColumnFastEdit uses FindVisualParent to reach
 * the enclosing DataGrid and row, focuses the cell, selects the row, then starts the edit.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    using Common.PrismUtility;
    using MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

    internal partial class CellConstantAutoCalView : View<ICellConstantAutoCalViewModel>
    {
        public CellConstantAutoCalView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Preview events tunnel, so this runs before the cell's own click handling. The event is
        /// not marked handled, so the click still reaches the cell afterwards.
        /// </summary>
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
            // Returns early when the sender was not a DataGridCell, the cell is already editing,
            // or it is read-only, so no edit is restarted.
            if (cell == null || cell.IsEditing || cell.IsReadOnly)
            {
                return;
            }

            var dataGrid = FindVisualParent<DataGrid>(cell);
            if (dataGrid is null)
            {
                return;
            }

            // Focusing makes this cell the grid's current cell, which is the cell that BeginEdit
            // acts on.
            if (cell.IsFocused == false)
            {
                cell.Focus();
            }

            var dataGridRow = FindVisualParent<DataGridRow>(cell);
            if (dataGridRow is not null && dataGridRow.IsSelected == false)
            {
                dataGridRow.IsSelected = true;
            }

            dataGrid.BeginEdit(e);
        }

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
    }
}
