/*
 * Backs a XAML resource dictionary and handles clicks from a button in a DataGrid column header
 * template. Each click freezes or unfreezes that header's column by moving it to the frozen
 * boundary and adjusting FrozenColumnCount.
 */
namespace CalroVex.MercurySdtViews
{
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <inheritdoc />
    /// <summary>
    /// Interaction logic for ResourceDictionary.xaml
    /// </summary>
    public partial class ResourceDictionary : System.Windows.ResourceDictionary
    {
        /// <summary>
        /// MercurySdtViews.ResourceDictionary Constructor.
        /// </summary>
        public ResourceDictionary()
        {
            this.InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button button) || !(button.Parent is Grid grid) || !(grid.TemplatedParent is DataGridColumnHeader) || !(grid.TemplatedParent is DataGridColumnHeader dataGridColumnHeader))
            {
                return;
            }

            DataGridColumn column = dataGridColumnHeader.Column;
            if (column == null)
            {
                return;
            }

            // The owning DataGrid is read through reflection from a non-public instance property
            // named DataGridOwner; if that property is missing or its value is not a DataGrid, the
            // click does nothing.
            PropertyInfo propertyInfo = column.GetType().GetProperty("DataGridOwner", BindingFlags.Instance | BindingFlags.NonPublic);
            if (propertyInfo == null)
            {
                return;
            }

            if (!(propertyInfo.GetValue(column, null) is DataGrid dataGrid))
            {
                return;
            }

            // Frozen columns occupy the display indexes below FrozenColumnCount. With 3 frozen,
            // unfreezing lowers the count to 2 and moves the column to index 2, the first
            // scrollable slot. Freezing instead moves the column to index 3 and raises the count
            // to 4, making it the last frozen column.
            if (column.IsFrozen)
            {
                dataGrid.FrozenColumnCount--;
                column.DisplayIndex = dataGrid.FrozenColumnCount;
            }
            else
            {
                column.DisplayIndex = dataGrid.FrozenColumnCount;
                dataGrid.FrozenColumnCount++;
            }
        }
    }
}
