/*
 * Puts editable cells of this grid into edit mode on the first mouse press or typed character.
 * Both cell preview handlers pass the cell to one routine, which focuses the cell, selects its row
 * and then begins the edit.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalroVex.TmaViews.Controls
{
    /// <summary>
    /// Interaction logic for AutoTempCalDataGrid.xaml
    /// </summary>
    public partial class AutoTempCalDataGrid : DataGrid
    {
        public AutoTempCalDataGrid()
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
            // Cells that are already editing or are read-only return early, so a click inside an
            // open editor does not restart the edit.
            if (cell == null || cell.IsEditing || cell.IsReadOnly)
            {
                return;
            }

            // A cell with no DataGrid among its visual ancestors is ignored.
            var dataGrid = FindVisualParent<DataGrid>(cell);
            if (dataGrid == null)
            {
                return;
            }

            if (!cell.IsFocused)
            {
                cell.Focus();
            }

            var row = FindVisualParent<DataGridRow>(cell);
            if (row != null && !row.IsSelected)
            {
                row.IsSelected = true;
            }

            // Focus and row selection happen first so the edit starts on this cell. The triggering
            // event is passed on to BeginEdit.
            dataGrid.BeginEdit(e);
        }

        private static T FindVisualParent<T>(System.Windows.UIElement element) where T : System.Windows.UIElement
        {
            // The walk starts at the element itself and stops with null when a parent is not a
            // UIElement.
            for (System.Windows.UIElement current = element; current != null; current = VisualTreeHelper.GetParent(current) as System.Windows.UIElement)
            {
                if (current is T match)
                {
                    return match;
                }
            }

            return null;
        }
    }
}
