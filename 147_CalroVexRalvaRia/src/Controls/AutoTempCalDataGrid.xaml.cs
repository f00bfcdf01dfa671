/*
 * Makes a cell enter edit mode on the first left mouse press or typed character, without a
 * separate click first. Both cell handlers pass the cell to one static routine. That routine
 * focuses the cell, selects its row, and calls BeginEdit on the nearest DataGrid found by walking
 * up the visual tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalroVex.RalvaRia.Controls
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

        private static void GridColumnFastEdit(DataGridCell cell, RoutedEventArgs e)
        {
            // Cells already editing or read-only are left alone, so further clicks or keys do not
            // restart an edit.
            if (cell == null || cell.IsEditing || cell.IsReadOnly) return;

            var grid = FindVisualParent<DataGrid>(cell);
            if (grid == null) return;

            // Focus and row selection come before BeginEdit, so this cell and row are the grid's
            // current ones when editing starts.
            if (!cell.IsFocused)
            {
                cell.Focus();
            }
            DataGridRow row = FindVisualParent<DataGridRow>(cell);
            if (row != null && !row.IsSelected)
            {
                row.IsSelected = true;
            }

            // The triggering event is forwarded so the edit can start from that same click or
            // keystroke.
            grid.BeginEdit(e);
        }

        static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // The walk starts at the element itself, so a T is returned as is. It returns null
            // once a parent is not a UIElement or the root is passed.
            UIElement parent = element;
            while (parent != null)
            {
                if (parent is T correctlyTyped)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }
    }
}
