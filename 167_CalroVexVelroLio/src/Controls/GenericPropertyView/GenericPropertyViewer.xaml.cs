/*
 * Code-behind for a property grid hosted in a scroll viewer. A mouse wheel over the grid scrolls
 * the outer viewer instead. A button re-binds the DataContext, and on load the items are sorted by
 * Name. FindParent is a static helper that walks up the visual tree.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

#endregion

namespace CalroVex.VelroLio.Controls.GenericPropertyView
{
    public partial class GenericPropertyViewer : UserControl
    {
        public GenericPropertyViewer()
        {
            this.InitializeComponent();
        }

        private void GenericPropertyViewerDataGrid_OnPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // The viewer moves by the wheel delta. For example, one notch up with Delta 120 moves
            // the offset from 300 to 180. Marking the event handled keeps the grid from scrolling
            // it as well.
            GenericScrollViewer.ScrollToVerticalOffset(GenericScrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Returns the nearest ancestor of type T, never the child itself, or null once the root is
        /// passed.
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
                return parent;
            return FindParent<T>(parentObject);
        }

        /// <summary>
        /// Setting the DataContext to null and back forces every binding to re-evaluate against the
        /// same object.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var context = this.DataContext;
            this.DataContext = null;
            this.DataContext = context;
        }

        private void GenericPropertyViewer_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Sorting is applied only if ItemsSource is already set at Loaded. Clearing first
            // avoids stacking a second Name sort on each load.
            if (GenericPropertyDataGrid.ItemsSource != null)
            {
                GenericPropertyDataGrid.Items.SortDescriptions.Clear();
                GenericPropertyDataGrid.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Name", System.ComponentModel.ListSortDirection.Ascending));
                GenericPropertyDataGrid.Items.Refresh();
            }
        }
    }
}
