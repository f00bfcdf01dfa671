/*
 * Code-behind for the Curie auto-calibration view. Mouse-down and text-input previews on data grid
 * cells both go to one helper, which puts the cell straight into edit mode. The helper climbs the
 * visual tree to find the owning grid and row. A checkbox click reloads the ramp-rate and
 * isothermal text boxes from their bound sources.
 */
using System.Windows.Controls;
using System.Windows.Media;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryTgaViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// View Curie-specific <see cref="IAutoCalibrationTabViewModel"/>
    /// </summary>

    internal partial class CurieAutoCalView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurieAutoCalView"/> class.
        /// </summary>
        public CurieAutoCalView()
        {
            InitializeComponent();
        }

        #region UI Event Handlers

        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GridColumnFastEdit(sender as DataGridCell, e);
        }

        private void DataGridCell_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            GridColumnFastEdit(sender as DataGridCell, e);
        }

        /// <summary>
        /// Fast access to data grid edit mode.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="e"></param>
        private static void GridColumnFastEdit(DataGridCell cell, System.Windows.RoutedEventArgs e)
        {
            // Returns early for a cell that is already editing or is read-only. It also returns
            // for a sender that is not a DataGridCell, since the as-cast gives null.
            if (cell == null || cell.IsEditing || cell.IsReadOnly)
                return;

            // BeginEdit is called on the grid, not the cell, so the owning DataGrid must be found
            // first. With no grid there is nothing to edit.
            var dataGrid = FindVisualParent<DataGrid>(cell);
            if (dataGrid == null)
                return;

            if (!cell.IsFocused)
            {
                cell.Focus();
            }

            // Focusing the cell and selecting its row make it the grid's current cell, so
            // BeginEdit, which acts on the current cell, opens this one.
            DataGridRow row = FindVisualParent<DataGridRow>(cell);
            if (row != null && !row.IsSelected)
            {
                row.IsSelected = true;
            }

            // The triggering mouse or text event is passed on to the edit.
            dataGrid.BeginEdit(e);
        }

        /// <summary>
        /// Starts at the element itself, so an element that is already a T is returned as is. It
        /// returns null when the walk reaches the root or a parent that is not a UIElement.
        /// </summary>
        static T FindVisualParent<T>(System.Windows.UIElement element) where T : System.Windows.UIElement
        {
            var parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent) as System.Windows.UIElement;
            }

            return null;
        }

        private void CheckBox_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // UpdateTarget copies the current source value into the box; a box without a Text
            // binding is skipped.
            var re = RampRateText.GetBindingExpression(TextBox.TextProperty);
            if (re != null)
            {
                re.UpdateTarget();
            }

            var ie = IsothermalTextBox.GetBindingExpression(TextBox.TextProperty);
            if (ie != null)
            {
                ie.UpdateTarget();
            }
        }

        #endregion
    }
}
