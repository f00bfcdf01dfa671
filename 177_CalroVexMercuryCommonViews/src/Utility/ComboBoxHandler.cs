using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalroVex.MercuryCommonViews.Utility
{
    public static class ComboBoxHandler
    {
        /// <summary>
        /// Typically a user needs to click on the cell the combo box resides to cause it to activate.
        /// This event handler reduces the number of clicks to one and ensures the combo box gains the keyboard
        /// focus.
        /// </summary>
        public static void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e, DataGrid datagrid)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null) { return; }
            if (e == null) { return; }
            if (datagrid == null) { return; }
            //Find the cell that the combo box resides.
            DataGridCell senderCell = null;

            // If the combo box is not inside a DataGridCell, the click passes through untouched.
            FindCell(sender as DependencyObject, ref senderCell);
            if (senderCell == null) { return; }

            //Get the current cell corresponding to the datagrid.
            DataGridCell currentCell = null;
            if (datagrid.CurrentCell.Column != null)
            {
                if (datagrid.CurrentCell.Item != null)
                {
                    // GetCellContent returns null for a row that has no generated container, and
                    // then currentCell stays null.
                    FrameworkElement container = datagrid.CurrentCell.Column.GetCellContent(datagrid.CurrentCell.Item);
                    if (container != null)
                    {
                        currentCell = container.Parent as DataGridCell;
                    }
                }
            }

            // Each click advances one step: the first on another cell moves the current cell and
            // selection, the next enters edit mode, and a later one focuses the combo box.
            if (senderCell != currentCell)
            {
                datagrid.CurrentCell = new DataGridCellInfo(senderCell);
                datagrid.SelectedItem = datagrid.CurrentCell.Item;
                if (!comboBox.IsFocused)
                {
                    comboBox.Focus();
                }
                // Marking the preview event handled keeps this click from reaching the combo box
                // itself.
                e.Handled = true;
                return;
            }

            if (!senderCell.IsEditing)
            {
                //Set it to edit mode so that the dropdown shows and the focus moves to the combo box.
                senderCell.IsEditing = true;
                e.Handled = true;
                return;
            }

            if (comboBox != null && !comboBox.IsFocused)
            {
                // We get here when the comboBox has isEditing == true, but is not focused, so
                // we need to focus it.
                comboBox.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Find the DataGridCell given the dependency object; keep calling the parent until we find the cell as it can sometimes be 3+ levels higher.
        /// </summary>
        private static void FindCell(DependencyObject dep, ref DataGridCell cell)
        {

            // If no ancestor is a DataGridCell, the walk ends at null and cell is set to null.
            while ((dep != null) && !(dep is DataGridCell))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            cell = dep as DataGridCell;
        }
    }
}
