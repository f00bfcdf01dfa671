/*
 * Entry box for a string-valued scalar, bound through IScalarStringProperty. Here the error state
 * comes from WPF binding validation on the text box, not from the scalar. The focus handlers do
 * nothing, so no formatting is switched on focus changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// Interaction logic for ScalarTextBoxOnlyString.xaml
    /// </summary>
    public partial class ScalarTextBoxOnlyString : UserControl
    {
        public ScalarTextBoxOnlyString()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when the entry box reports a validation error on its binding.
        /// </summary>
        public bool HasError
        {
            get
            {
                // Reads the attached Validation.HasError of the inner text box, so it reflects the
                // binding's validation rules whether or not the control is visible.
                return Validation.GetHasError(TextBoxControl);
            }
        }

        /// <summary>
        /// Registered without metadata, so the default value is null.
        /// </summary>
        public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register(nameof(Scalar), typeof(IScalarStringProperty), typeof(ScalarTextBoxOnlyString));

        public IScalarStringProperty Scalar
        {
            get => (IScalarStringProperty)GetValue(ScalarProperty);
            set => SetValue(ScalarProperty, value);
        }

        /// <summary>
        /// Returns the text currently typed in the box, which can differ from Scalar.Value until
        /// the binding updates the source.
        /// </summary>
        public string TextBoxValue => TextBoxControl.Text.ToString();

        private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        public override string ToString()

        {
            if (Scalar == null)
            {
                return "Uknown";
            }

            // Returns the string value as is, with no units appended.
            return Scalar.Value;
        }
    }
}
