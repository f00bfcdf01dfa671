using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using CalroVex.VelroLio.Properties;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// Custom TextBox control used for editing numeric data.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        #region Dependancy Properties
        /// <summary>
        /// Define the dependancy property for the IsIntegerFiled property.
        /// </summary>
        public static readonly DependencyProperty IsIntegerFieldProperty
                = DependencyProperty.Register("IsIntegerField",
                                             typeof(bool),
                                             typeof(NumericTextBox),
                                             new PropertyMetadata(false));

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the NumericTextBox class.
        /// </summary>
        public NumericTextBox()
        {
            VerticalAlignment = VerticalAlignment.Center;
            Padding = new Thickness(2);
            HorizontalContentAlignment = HorizontalAlignment.Right;
            VerticalContentAlignment = VerticalAlignment.Center;
            HorizontalAlignment = HorizontalAlignment.Center;
            MinHeight = 22;
            AllowDrop = false;

            // Width is still unset (NaN) in the constructor, so this test is always true here and
            // MinWidth is always 50.
            if (Width != 60)
            {
                MinWidth = 50;
            }

            //Add controller methods to this UI element
            AddHandler(PreviewMouseLeftButtonDownEvent,
                       new MouseButtonEventHandler(SelectivelyIgnoreMouseButton), true);

            // The handlers are registered with handledEventsToo set to true so they still run
            // after other handlers mark these events handled.
            AddHandler(GotKeyboardFocusEvent,
                       new RoutedEventHandler(SelectAllText), true);
            AddHandler(MouseDoubleClickEvent,
                       new RoutedEventHandler(SelectAllText), true);
            AddHandler(GotFocusEvent,
                       new RoutedEventHandler(SelectAllText), true);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Done in OnInitialized rather than the constructor so the resource lookup can reach
            // resources from the element tree.
            Validation.SetErrorTemplate(this, FindResource("ValidationTemplate") as ControlTemplate);
        }

        #endregion

        #region CLR Properties

        /// <summary>
        /// Get or set for the dependancy property IsIntegerField
        /// Field is true when the value bound with the text box needs to be an integer           
        /// </summary>
        public bool IsIntegerField
        {
            get
            {
                return (bool)GetValue(IsIntegerFieldProperty);
            }
            set
            {
                SetValue(IsIntegerFieldProperty, value);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Selectively highlight the items, not others
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked visual to the owning TextBox because the click source is
            // usually an inner template part.
            DependencyObject parent = e.OriginalSource as UIElement;
            while (parent != null && parent is TextBox == false)
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            if (parent != null)
            {
                var textBox = (TextBox)parent;
                // The first click only focuses the box and is swallowed, so the focus handler can
                // select all text without the click placing a caret.
                if (textBox.IsKeyboardFocusWithin == false)
                {
                    textBox.Focus();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Highlights all the texts inside the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SelectAllText(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is System.Windows.Controls.TextBox textBox)
            {
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Whenever any text box gets the preview down key event, exclude it in the OnKeyDown method
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Deleting the whole text or its last character leaves a single space instead of an
            // empty string, and the key is consumed.
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                if (SelectedText == Text || (Text.Length == 1))
                {
                    Text = " ";
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// needed to put this so that the control will only accept numeric input
        /// as we want to make sure all of our values are in double value
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            //Detect shift key combination issues with '-' and '+' keys and avoid letting them through.
            if (((e.Key >= Key.D0 && e.Key <= Key.D9)
                    || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                && !Keyboard.IsKeyDown(Key.LeftShift)
                && !Keyboard.IsKeyDown(Key.RightShift))
            {
                // Digits pass only without Shift, because shifted digit keys produce symbols on
                // common layouts.
                e.Handled = false;
                return;
            }

            // This is to handle the case with ';'.
            if ((Keyboard.IsKeyDown(Key.LeftShift)
                || Keyboard.IsKeyDown(Key.RightShift))
                    && e.Key == Key.Oem1)
            {
                e.Handled = false;
                return;
            }

            //Handle period key
            //Only allow a single '.' (returns true)
            if (e.Key == Key.OemPeriod || e.Key == Key.Decimal ||
                e.Key == Key.OemComma || e.Key == Key.Oem7)
            {
                //If this field does not need to accept decimals disable the key guard.
                e.Handled = IsIntegerField;
                // Handled true blocks the key, so separators are rejected only in integer fields;
                // more than one separator is not prevented.
                return;
            }

            // If the Minus key is pressed
            // AND
            // the Minus sign has previously been pressed not in the highlighted text
            // THEN
            // we should not accept a second.
            if (e.Key == Key.OemMinus || e.Key == Key.Subtract)
            {
                // A second minus is blocked unless the whole text is selected and will be
                // replaced. Its position is not checked.
                e.Handled = SelectedText != Text && Text.Contains('-');
                return;
            }

            // Same logic as the Minus key above
            if (e.Key == Key.E)
            {
                // Same rule for the exponent letter, compared without case.
                e.Handled = SelectedText != Text && Text.ToLower().Contains('e');
                return;
            }

            // Accept the key pressed.
            if (e.Key == Key.Delete || e.Key == Key.Back ||
                e.Key == Key.Up || e.Key == Key.Down ||
                e.Key == Key.Left || e.Key == Key.Right ||
                e.Key == Key.Home || e.Key == Key.End ||
                e.Key == Key.Tab)
            {
                e.Handled = false;
                // Editing and navigation keys go to the base TextBox behavior.
                base.OnKeyDown(e);
            }

            //Handle enter key
            else if (e.Key == Key.Enter ||
                     e.Key == Key.Return)
            {
                //Detect whether this textbox is in a datagrid cell or data template and traverse accordingly.
                DependencyObject element = VisualTreeHelper.GetParent(this);
                // Enter inside a DataGrid cell moves focus back to the cell; otherwise it moves to
                // the next focusable element.
                while (element != null && element.GetType() != typeof(DataGridCell))
                {
                    element = VisualTreeHelper.GetParent(element);
                }

                if (element != null)
                {
                    var cell = element as DataGridCell;
                    if (cell != null)
                    {
                        cell.Focus();
                        e.Handled = true;
                    }
                }
                else
                {
                    var request = new TraversalRequest(FocusNavigationDirection.Next);
                    if (Keyboard.FocusedElement is UIElement focusedElement && focusedElement.MoveFocus(request))
                    {
                        e.Handled = true;
                    }
                }
            }

            // Otherwise (default), send back to property initiator.
            else
            {
                // Every other key is marked handled so the character is never typed.
                e.Handled = true;
                base.OnKeyDown(e);
            }
        }

        #endregion
    }
}
