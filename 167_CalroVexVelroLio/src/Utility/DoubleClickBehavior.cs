/*
 * Makes a double-click on a TextBox select all of its text. The handler is subscribed when the
 * behavior is attached and removed when it detaches.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace CalroVex.VelroLio.Utility
{
    public class DoubleClickBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            AssociatedObject.MouseDoubleClick += AssociatedObjectMouseDoubleClick;
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            // After this, the TextBox's event no longer refers to the behavior.
            AssociatedObject.MouseDoubleClick -= AssociatedObjectMouseDoubleClick;
            base.OnDetaching();
        }

        private void AssociatedObjectMouseDoubleClick(object sender, RoutedEventArgs routedEventArgs)
        {
            AssociatedObject.SelectAll();
        }
    }
}
