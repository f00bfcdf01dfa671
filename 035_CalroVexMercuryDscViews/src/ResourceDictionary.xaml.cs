using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalroVex.MercuryDscViews
{
    /// <summary> Shared resources merged into the application for the views in the rest of the module. </summary>
    public partial class ResourceDictionary : System.Windows.ResourceDictionary
    {
        #region DataGridColumnHeader

        public ResourceDictionary()
        {
            InitializeComponent();
        }

        /// <summary> Button base onclick event handler. </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e">      Routed event information. </param>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button button))
                return;

            // The handler only works when the button sits directly in a Grid inside the column
            // header template; any other layout makes it return early.
            if (!(button.Parent is Grid grid))
                return;

            if (!(grid.TemplatedParent is DataGridColumnHeader header))
                return;

            if (!(header.Column is DataGridColumn column))
                return;

            // DataGridOwner is not public on DataGridColumn, so it is read by reflection; if it
            // cannot be found the click does nothing.
            PropertyInfo dataGridOwner = column.GetType().GetProperty("DataGridOwner", BindingFlags.NonPublic | BindingFlags.Instance);

            if (dataGridOwner == null)
                return;

            if (!(dataGridOwner.GetValue(column, null) is DataGrid dataGrid))
                return;

            // Frozen columns are always the leftmost FrozenColumnCount display positions, so
            // pinning and unpinning move the column to the boundary between the frozen and
            // unfrozen areas.
            if (column.IsFrozen)
            {
                // Shrink the frozen count first, then place the column at the new boundary, the
                // first unfrozen slot. With 3 frozen, the count becomes 2 and the column moves to
                // index 2.
                dataGrid.FrozenColumnCount -= 1;
                column.DisplayIndex = dataGrid.FrozenColumnCount;
            }
            else
            {
                // Move the column to the first unfrozen slot before widening the frozen area, so
                // it is the one that becomes frozen. With 2 frozen, it moves to index 2 and the
                // count becomes 3.
                column.DisplayIndex = dataGrid.FrozenColumnCount;
                dataGrid.FrozenColumnCount += 1;
            }
        }

        #endregion DataGridColumnHeader
    }
}
