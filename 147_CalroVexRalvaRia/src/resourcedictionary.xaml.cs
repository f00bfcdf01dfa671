/*
 * Code-behind for the Gartanor resource dictionary; its button click handler toggles whether a
 * DataGrid column is frozen. It walks from the button to its parent Grid, the templated
 * DataGridColumnHeader and that header's column. It then reads the column's non-public
 * DataGridOwner property by reflection to reach the grid. Any missing link ends the handler with
 * no change.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CalroVex.RalvaRia.Converters;

namespace CalroVex.RalvaRia
{
    public partial class GartanorResourceDictionary : ResourceDictionary
    {
        public GartanorResourceDictionary()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button button))
            {
                return;
            }

            if (!(button.Parent is Grid parent))
            {
                return;
            }

            if (!(parent.TemplatedParent is DataGridColumnHeader header))
            {
                return;
            }

            DataGridColumn column = header.Column;
            if (column == null)
            {
                return;
            }

            // If reflection finds no DataGridOwner property, nothing happens.
            PropertyInfo owner = column.GetType().GetProperty("DataGridOwner", BindingFlags.Instance | BindingFlags.NonPublic);
            if (owner == null)
            {
                return;
            }

            if (!(owner.GetValue(column, null) is DataGrid dataGrid))
            {
                return;
            }

            if (column.IsFrozen)
            {
                // Unfreezing: with 3 frozen columns the count drops to 2, and the column moves to
                // display index 2, the first unfrozen slot.
                dataGrid.FrozenColumnCount--;
                column.DisplayIndex = dataGrid.FrozenColumnCount;
                return;
            }

            // Freezing: with 2 frozen columns the column moves to index 2 and the count becomes 3,
            // so it becomes the last frozen column.
            column.DisplayIndex = dataGrid.FrozenColumnCount;
            dataGrid.FrozenColumnCount++;
        }
    }
}
