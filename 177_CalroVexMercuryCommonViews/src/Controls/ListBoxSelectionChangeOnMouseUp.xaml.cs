using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalroVex.MercuryCommonViews.Controls
{
    /// <summary>
    /// Use this ListBox instead of the default XAML listbox if the selection should change when
    /// the left mouse button is released on an item rather than when it is pressed.
    /// </summary>
    public partial class ListBoxSelectionChangeOnMouseUp : ListBox
    {
        /// <summary>
        /// Selection is made here on release rather than on press, because presses are swallowed in
        /// OnPreviewMouseDown.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // A click outside any item container yields null and leaves the selection as it
                // is.
                var clickedItem = ContainerFromElement((DependencyObject)e.OriginalSource);
                if (clickedItem is null) return;

                // The above item is just the internal list item (not the DataContext)
                // but we might contain a stack panel that actually contains the item you
                // clicked on
                var actualClickedItem = clickedItem as FrameworkElement;
                if (actualClickedItem is null) return;

                var actualListItem = actualClickedItem as ListBoxItem;
                if (actualListItem is null) return;

                actualListItem.IsSelected = true;
            }
        }

        /// <summary>
        /// Marking a preview mouse-down on an item, outside any control inside that item, as handled
        /// blocks the ListBox's default press-to-select
        /// behaviour for all buttons, not only the left one.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            var source = e.OriginalSource as DependencyObject;
            if (source is null) return;
            var item = ContainerFromElement(source);
            if (item is null) return;
            for (var d = source; d != null && d != item;
                 d = d is Visual ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d))
            {
                if (d is Control) return;
            }
            e.Handled = true;
            return;
        }

    }
}
