/*
 * Bare entry box for a validatable scalar, with no caption or units label. Focus handlers on the
 * inner text box switch the scalar's FormatValue flag: off while the user edits, so raw input is
 * shown, and back on when focus leaves. Error state comes from the scalar's HasErrors, reported
 * either visibility-aware (HasError) or not (HasErrorIgnoreVisibility) through the IScalarTextBox
 * interface.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// Interaction logic for ScalarTextBoxOnly.xaml
    /// </summary>
    public partial class ScalarTextBoxOnly : UserControl, IScalarTextBox
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(ScalarTextBoxOnly), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register(nameof(Scalar), typeof(IValidatableScalarProperty), typeof(ScalarTextBoxOnly), new PropertyMetadata(null));

        public ScalarTextBoxOnly()
        {
            InitializeComponent();
        }

        public bool HasError
        {
            get
            {
                // A hidden or collapsed control never reports an error, so callers checking
                // HasError can skip fields the user cannot see.
                return IsVisible && HasErrorIgnoreVisibility;
            }
        }

        public bool HasErrorIgnoreVisibility
        {
            get
            {
                // A null scalar counts as no error.
                return Scalar != null && Scalar.HasErrors;
            }
        }
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public IValidatableScalarProperty Scalar
        {
            get => (IValidatableScalarProperty)GetValue(ScalarProperty);
            set => SetValue(ScalarProperty, value);
        }

        public string TextBoxValue => TextBoxControl.Text.ToString();

        private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {

            if (Scalar != null)
            {
                // Turns formatting off as soon as the box gains focus, so the user edits the
                // unformatted value.
                Scalar.FormatValue = false;
            }
        }

        private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
        {


            // Formatting is turned back on only when focus has not moved to this user control
            // itself and a scalar is bound.
            if (!IsFocused && !IsKeyboardFocused && Scalar != null)
            {
                Scalar.FormatValue = true;
            }

        }

        /// <summary>
        /// Keyboard focus is handled as well as logical focus, so either event alone is enough to
        /// switch formatting.
        /// </summary>
        private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

            if (Scalar != null)
            {
                Scalar.FormatValue = false;
            }
        }

        private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {


            if (!IsFocused && !IsKeyboardFocused && Scalar != null)
            {
                Scalar.FormatValue = true;
            }
        }

        public override string ToString()

        {
            if (Scalar == null)
            {
                return "Uknown";
            }

            // Unlike the labelled controls, the summary has no caption, for example "3.5 mm".
            return Scalar.Value + " " + Scalar.Units;
        }
    }
}
