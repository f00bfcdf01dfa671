/*
 * A user control for editing a list of double values, with the list, a units string and a maximum
 * count as dependency properties. Its focus handlers switch FormatValue on the validatable item a
 * text box is bound to: off when the box gains focus or keyboard focus, back on when it loses
 * them, unless this control itself still holds focus. ToString renders the list as text.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews
{
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CalroVex.CommonComponents.TartUI.Properties;
    using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
    using CalroVex.VelroLio.SupportClasses.Validators;

    /// <summary>
    /// Interaction logic for ScalarEntryGridEdit.xaml
    /// </summary>
    public partial class ScalarEntryGridEdit : UserControl
    {
        /// <summary>
        /// Registered with no metadata, so it is null until a binding or caller supplies the list.
        /// </summary>
        public static readonly DependencyProperty ListScalarProperty =
            DependencyProperty.Register("ListScalar", typeof(IScalarDoubleListProperty), typeof(ScalarEntryGridEdit), null);
        /// <summary>
        /// Units defaults to an empty string and MaxValues to int.MaxValue.
        /// </summary>
        public static readonly DependencyProperty UnitsProperty =
            DependencyProperty.Register("Units", typeof(string), typeof(ScalarEntryGridEdit), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty MaxValuesProperty =
            DependencyProperty.Register("MaxValues", typeof(int), typeof(ScalarEntryGridEdit), new PropertyMetadata(int.MaxValue));

        private string _scalar = string.Empty;
        public ScalarEntryGridEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The wrappers only call GetValue and SetValue because WPF bindings and XAML write through
        /// the dependency property directly, so logic added here would not run for bound values.
        /// </summary>
        public IScalarDoubleListProperty ListScalar
        {
            get
            {
                return (IScalarDoubleListProperty)this.GetValue(ListScalarProperty);
            }

            set
            {
                this.SetValue(ListScalarProperty, value);
            }
        }

        public string Units
        {
            get
            {
                return (string)this.GetValue(UnitsProperty);
            }

            set
            {
                this.SetValue(UnitsProperty, value);
            }
        }

        public int MaxValues
        {
            get
            {
                return (int)this.GetValue(MaxValuesProperty);
            }

            set
            {
                this.SetValue(MaxValuesProperty, value);
            }
        }

        /// <summary>
        /// Acts only when the sender is a TextBox whose DataContext implements
        /// IValidatableScalarProperty; any other sender or context is ignored.
        /// </summary>
        private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var control = sender as TextBox;
            if (control != null && control.DataContext != null)
            {
                var iv = control.DataContext as IValidatableScalarProperty;
                if (iv != null)
                {
                    iv.FormatValue = false;
                }
            }
        }

        private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Checks focus on this whole control, not on the text box, so the flag is restored
            // only when neither focus nor keyboard focus rests on the control itself.
            if (!this.IsFocused && !this.IsKeyboardFocused)
            {
                var control = sender as TextBox;
                if (control != null && control.DataContext != null)
                {
                    var iv = control.DataContext as IValidatableScalarProperty;
                    if (iv != null)
                    {
                        iv.FormatValue = true;
                    }
                }
            }
        }

        private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var control = sender as TextBox;
            if (control != null && control.DataContext != null)
            {
                var iv = control.DataContext as IValidatableScalarProperty;
                if (iv != null)
                {
                    iv.FormatValue = false;
                }
            }
        }

        /// <summary>
        /// Keyboard-focus twin of the LostFocus handler, with the same check, so either kind of
        /// focus change restores the flag.
        /// </summary>
        private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!this.IsFocused && !this.IsKeyboardFocused)
            {
                var control = sender as TextBox;
                if (control != null && control.DataContext != null)
                {
                    var iv = control.DataContext as IValidatableScalarProperty;
                    if (iv != null)
                    {
                        iv.FormatValue = true;
                    }
                }
            }
        }

        /// <summary> Gets the string description of the control's state. </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            // The header is a resource string followed by the list's units in parentheses, then
            // one tab-indented line per value.
            sb.Append(Properties.TartUI.FreqBlock_Discrete_12 + " (" + this.ListScalar.Units + ")");
            foreach (var doubleValue in this.ListScalar.DoubleValues)
            {
                sb.AppendLine();
                // Numbering is one-based from IndexOf: the first entry prints as a tab, then 1, a
                // colon and its Value.
                sb.Append(string.Format("\t{0}: {1}", (this.ListScalar.DoubleValues.IndexOf(doubleValue) + 1).ToString(), doubleValue.Value));
            }

            return sb.ToString();
        }
    }
}
