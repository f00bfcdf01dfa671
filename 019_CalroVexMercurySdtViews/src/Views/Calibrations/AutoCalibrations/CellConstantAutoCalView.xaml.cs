using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.Common.PrismUtility;


namespace CalroVex.MercurySdtViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for CellConstantAutoCalView.xaml
    /// </summary>
    internal partial class CellConstantAutoCalView : View<ICellConstantAutoCalViewModel>
    {
        public CellConstantAutoCalView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// OnPreviewMouseLeftButtonDown fast edit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handled on the preview pass so the cell enters edit mode on the first click instead
            // of needing a second.
            GridColumnFastEdit(sender as DataGridCell, e);
        }

        /// <summary>
        /// OnPreviewTextInput fast edit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridCell_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typing into a cell that is not editing starts the edit, so the first keystroke goes
            // to the editor.
            GridColumnFastEdit(sender as DataGridCell, e);
        }

        /// <summary>
        /// The actual fast edit, intent is to force a DataGridTemplateColumn directly straight into edit mode
        /// when the user click, even single click on a cell.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="e"></param>
        private static void GridColumnFastEdit(DataGridCell cell, RoutedEventArgs e)
        {
            // A null sender, a cell already in edit or a read-only cell is left to the grid's own
            // handling.
            if (cell == null || cell.IsEditing || cell.IsReadOnly)
                return;

            // Receive the Wpf grid
            var dataGrid = FindVisualParent<DataGrid>(cell);
            if (dataGrid == null)
                return;

            // The grid edits its current cell, so the clicked cell must take focus before
            // BeginEdit.
            if (!cell.IsFocused)
            {
                cell.Focus();
            }

            // Select the row also, if not
            var dataGridRow = FindVisualParent<DataGridRow>(cell);
            // Selecting the row keeps row selection in step with the cell being edited.
            if (dataGridRow != null && !dataGridRow.IsSelected)
            {
                dataGridRow.IsSelected = true;
            }

            //send the event to the actual grid itself.
            dataGrid.BeginEdit(e);
        }

        /// <summary>
        /// Find a Wpf parent 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <returns></returns>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // The search starts at the element itself, so a DataGridCell passed in with T as
            // DataGridCell is returned unchanged.
            var parent = element;

            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                // A visual parent that is not a UIElement ends the search and yields null.
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }
    }
}
