using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;

namespace CalroVex.TmaViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for TempAutoCalView.xaml
    /// </summary>
    internal partial class TempAutoCalView
    {
        /// <inheritdoc />
        public TempAutoCalView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fast edit for DataGrid selecting a single cell. Allow single-click edit to enter edit mode, similar to an Excel grid.
        /// Only needed with single selection in grid, will not interfere with multiple selections.
        /// AutoTempCalDataGrid requires this
        /// </summary>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GridColumnFastEdit(sender as DataGridCell, e);
        }

        /// <summary>
        /// Fast edit for DataGrid selecting a single cell. Typing a character that maps to a grid cell will put the cell into edit mode.
        /// AutoTempCalDataGrid requires this
        /// </summary>
        private void DataGridCell_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            GridColumnFastEdit(sender as DataGridCell, e);
        }

        /// <summary>
        /// Opens the cell for editing.
        /// AutoTempCalDataGrid requires this
        /// </summary>
        /// <param name="cell">Cell</param>
        /// <param name="e">Event Args.</param>
        private static void GridColumnFastEdit(DataGridCell cell, RoutedEventArgs e)
        {
            // Read-only cells and cells already editing are left alone, so the click or keystroke
            // keeps its default handling.
            if (cell == null || cell.IsEditing || cell.IsReadOnly)
            {
                return;
            }

            // Without an owning DataGrid there is nothing to call BeginEdit on, so the event is
            // ignored.
            DataGrid grid = FindVisualParent<DataGrid>(cell);
            if (grid == null)
            {
                return;
            }

            //focus the cell if it is not the current cell.
            if (!cell.IsFocused)
            {
                cell.Focus();
            }

            // Selecting the row first makes BeginEdit act on the clicked cell's row rather than
            // whatever row was selected before.
            DataGridRow row = FindVisualParent<DataGridRow>(cell);
            if (row != null && !row.IsSelected)
            {
                row.IsSelected = true;
            }

            // Passing the original event lets the grid feed the click or typed character into the
            // editor it opens.
            grid.BeginEdit(e);
        }

        /// <summary>
        /// Walks up the visual tree starting from the element itself and returns null when no
        /// ancestor of type T exists.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                if (parent is T correctlyTyped)
                    return correctlyTyped;

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }

        /// <summary>
        /// Toggling either check box refreshes both numeric boxes from their bound values, so their
        /// displayed text reflects the source after the click.
        /// </summary>
        private void CheckBox_OnClick(object sender, RoutedEventArgs e)
        {
            var bindingExpression = RampRateText.GetBindingExpression(TextBox.TextProperty);
            bindingExpression?.UpdateTarget();
            var expression = IsothermalTextBox.GetBindingExpression(TextBox.TextProperty);
            expression?.UpdateTarget();
        }
    }
}
