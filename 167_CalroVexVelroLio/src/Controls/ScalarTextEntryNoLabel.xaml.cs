/*
 * Entry box for a validatable scalar with units but no caption label. It follows the same focus
 * protocol as the other entry controls: the scalar's FormatValue is cleared when the box gains
 * focus and set again when focus leaves. The constructor runs a measure pass right after
 * InitializeComponent. Indent shifts the text box itself, and error state is exposed through
 * IScalarTextBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// Interaction logic for ScalarTextEntryNoLabel.xaml
    /// </summary>
    public partial class ScalarTextEntryNoLabel : UserControl, IScalarTextBox
    {
        public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register(nameof(Scalar), typeof(IValidatableScalarProperty), typeof(ScalarTextEntryNoLabel), new PropertyMetadata(null));

        /// <summary>
        /// Last value given to Indent; the text box margin is written only by the setter.
        /// </summary>
        private double _indent;
        
        public ScalarTextEntryNoLabel()
        {
            InitializeComponent();

            // Measures the control and then its text box against a zero available size, so both
            // get a desired size computed before normal layout runs.
            Measure(new System.Windows.Size(0, 0));
            TextBoxControl.Measure(new System.Windows.Size(0, 0));
        }

        public bool HasError
        {
            get {
                // Scalar is checked for null before HasErrors is read; a control that is not
                // visible reports no error.
                return Scalar != null && Scalar.HasErrors && IsVisible;
            }
        }

        public bool HasErrorIgnoreVisibility
        {
            get
            {
                return Scalar != null && Scalar.HasErrors;
            }
        }

        public IValidatableScalarProperty Scalar
        {
            get => (IValidatableScalarProperty)GetValue(ScalarProperty);
            set => SetValue(ScalarProperty, value);
        }

        public string Units => UnitsLabel.Content.ToString();

        public string TextBoxValue => TextBoxControl.Text.ToString();

        /// <summary>
        /// A plain auto-property rather than a dependency property, so it cannot be the target of a
        /// XAML binding; ToString still uses it as the caption.
        /// </summary>
        public string Text { get; set; }


        public double Indent
        {
            get => _indent;
            set
            {
                _indent = value;
                // Moves the text box, not a label; an indent of 20 gives Thickness(20,0,0,0) and
                // clears other margins.
                TextBoxControl.Margin = new Thickness(_indent, 0, 0, 0);
            }
        }

        private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {

            if (Scalar != null)
            {
                Scalar.FormatValue = false;
            }
        }

        private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
        {


            // Skips re-enabling formatting if the control itself still has logical or keyboard
            // focus.
            if (!IsFocused && !IsKeyboardFocused && Scalar != null)
            {
                Scalar.FormatValue = true;
            }
        }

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
                // Text defaults to null here, and concatenating null gives an empty string, so the
                // result is " Uknown".
                return Text + " Uknown";
            }
            return Text + " " + Scalar.Value + " " + Scalar.Units;
        }


    }
}
