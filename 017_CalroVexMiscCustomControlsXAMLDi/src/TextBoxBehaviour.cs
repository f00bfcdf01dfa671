/*
 * Attaches a SelectAll flag to text boxes; whenever the flag's value changes on a TextBoxBase, all
 * of its text is selected.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public static class TextBoxBehaviour
    {
        public static readonly DependencyProperty SelectAllProperty =
            DependencyProperty.RegisterAttached(
                "SelectAll",
                typeof(bool),
                typeof(TextBoxBehaviour),
                new UIPropertyMetadata(false, OnSelectAllPropertyChanged));

        public static bool GetSelectAll(TextBoxBase target)
        {
            return (bool)target.GetValue(SelectAllProperty);
        }

        public static void SetSelectAll(TextBoxBase target, bool value)
        {
            target.SetValue(SelectAllProperty, value);
        }

        /// <summary>
        /// Runs on every change of value, so setting true and then false selects the text twice.
        /// Setting the value it already has does nothing, and objects that are not a TextBoxBase
        /// are ignored.
        /// </summary>
        private static void OnSelectAllPropertyChanged(DependencyObject o,
            DependencyPropertyChangedEventArgs e)
        {
            var target = o as TextBoxBase;

            if (target != null)
            {
                target.SelectAll();
            }
        }
    }
}
