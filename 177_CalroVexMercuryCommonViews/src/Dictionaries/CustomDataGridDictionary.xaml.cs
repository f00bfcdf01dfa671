namespace CalroVex.MercuryCommonViews.Dictionaries
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Reflection;
    using System.Windows.Shapes;
    using CalroVex.MercuryCommonViews.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// Interaction logic for CustomDataGridDictionary.xaml
    /// </summary>
    public partial class CustomDataGridDictionary : ResourceDictionary
    {
        public CustomDataGridDictionary()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// Walks the visual tree upward from child and returns the nearest ancestor of type T, or
        /// null when the root is reached; the child itself is never returned.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                return FindParent<T>(parentObject);
            }
        }

        public void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender == null) return;
            Rectangle rectSelectionThumb = sender as Rectangle;
            if (rectSelectionThumb == null) return;
            //Get a reference to the DataGrid cell that contains the rectangle
            DataGridCell cell = FindParent<DataGridCell>(rectSelectionThumb);

            // DataGridOwner is non-public on DataGridCell, so it is read by reflection; a cell
            // outside a CustomDataGrid makes the cast below throw.
            PropertyInfo dataGridOwnerPropertyInfo = cell.GetType().GetProperty("DataGridOwner", BindingFlags.Instance | BindingFlags.NonPublic); //Default method due to the DataGridOwner is not public property
            CustomDataGrid dataGridOwner = (CustomDataGrid)dataGridOwnerPropertyInfo.GetValue(cell, null);

            dataGridOwner.StartSelection(cell);

            // Marks the press as handled so the grid's own mouse-down selection does not also run
            // for this thumb.
            e.Handled = true;
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Assumes the button sits directly in a Grid inside a DataGridColumnHeader template;
            // any other layout throws here.
            var dataGridColumn = (((sender as Button).Parent as Grid).TemplatedParent as DataGridColumnHeader).Column;
            PropertyInfo dataGridOwnerPropertyInfo = dataGridColumn.GetType().GetProperty("DataGridOwner", BindingFlags.Instance | BindingFlags.NonPublic);
            System.Windows.Controls.DataGrid dataGridOwner = (System.Windows.Controls.DataGrid)dataGridOwnerPropertyInfo.GetValue(dataGridColumn, null);
            // Frozen columns occupy display indexes 0 to FrozenColumnCount-1. Unpinning shrinks
            // the count first, then moves the column to the first unfrozen index; with 3 frozen,
            // the column goes to index 2 and the count becomes 2.
            if (dataGridColumn.IsFrozen)
            {
                dataGridOwner.FrozenColumnCount--;
                dataGridColumn.DisplayIndex = dataGridOwner.FrozenColumnCount;
            }
            else
            {
                // Pinning moves the column to just past the frozen block, then grows the count to
                // include it; with 2 frozen, the column goes to index 2 and the count becomes 3.
                dataGridColumn.DisplayIndex = dataGridOwner.FrozenColumnCount;
                dataGridOwner.FrozenColumnCount++;
            }
        }


        void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            // Find the highest top level item.
            MenuItem parent = menuItem.Parent as MenuItem;
            // A top-level item has the ContextMenu as its parent rather than a MenuItem, so it
            // stands in as its own top level; only one level of nesting is followed.
            if (parent == null) parent = menuItem;
            ContextMenu cm = parent.Parent as ContextMenu;
            if (cm.PlacementTarget is DataGridCell)
            {
                DataGridCell cell = (DataGridCell)cm.PlacementTarget;
                //Each cell should have an identifier (the reason), which was pass down 
                //to the DataGrid owner instance of the class through the user define request event/function
                string actionForReasonFilling = cell.Tag as string;
                // A null or empty Tag falls back to the column's SortMemberPath as the action key.
                if (actionForReasonFilling == null || actionForReasonFilling.Length <= 0)
                    actionForReasonFilling = cell.Column.SortMemberPath;

                PropertyInfo dataGridOwnerPropertyInfo = cell.GetType().GetProperty("DataGridOwner", BindingFlags.Instance | BindingFlags.NonPublic); //Default method due to the DataGridOwner is not public property
                CustomDataGrid dataGridOwner = (CustomDataGrid)dataGridOwnerPropertyInfo.GetValue(cell, null);
                // The menu item's Tag names the action; a non-string Tag is passed on as null.
                dataGridOwner.RequestAction(actionForReasonFilling, menuItem.Tag as string);
            }
        }
    }
}
