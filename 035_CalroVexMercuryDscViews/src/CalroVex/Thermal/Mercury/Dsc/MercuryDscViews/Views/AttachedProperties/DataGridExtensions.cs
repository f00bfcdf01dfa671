/*
 * Attached boolean property for a DataGrid: setting it to true hooks the grid's SelectionChanged
 * event so that each new selected item is scrolled into view, and setting it to false unhooks that
 * handler again.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.Thermal.Mercury.Dsc.MercuryDscViews.Views.AttachedProperties
{
    /// <summary>
    /// The purpose of this class is to Extend the DataGrid with ScrollSelectedRowIntoView, which scrolls the selected row into view.
    /// </summary>
    public class DataGridExtensions : DependencyObject
    {
        /// <summary>
        /// Defaults to false, and the change callback runs only when the value actually changes, so
        /// the handler is wired up the first time the property becomes true.
        /// </summary>
        public static readonly DependencyProperty ScrollSelectedRowIntoViewProperty = DependencyProperty.RegisterAttached("ScrollSelectedRowIntoView", typeof(bool),
                typeof(DataGridExtensions), new FrameworkPropertyMetadata(false, OnScrollSelectedRowIntoView));


        /// <summary>
        /// The direct cast means the property may only be set on a DataGrid; on any other element
        /// it throws an InvalidCastException.
        /// </summary>
        private static void OnScrollSelectedRowIntoView(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = (DataGrid)d;

            if (e.NewValue is bool scrollSelectedRowIntoView && scrollSelectedRowIntoView)
            {
                dataGrid.SelectionChanged += OnSelectionChanged;
            }
            else
            {
                dataGrid.SelectionChanged -= OnSelectionChanged;
            }
        }

        public static bool GetScrollSelectedRowIntoView(DependencyObject d)
        {
            return (bool)d.GetValue(ScrollSelectedRowIntoViewProperty);
        }

        public static void SetScrollSelectedRowIntoView(DependencyObject d, object value)
        {
            d.SetValue(ScrollSelectedRowIntoViewProperty, value);
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null check skips selection changes that leave nothing selected, such as a
            // cleared selection.
            if (sender is DataGrid dataGrid && dataGrid.SelectedItem != null)
            {
                dataGrid.ScrollIntoView(dataGrid.SelectedItem);
            }
        }
    }
}
