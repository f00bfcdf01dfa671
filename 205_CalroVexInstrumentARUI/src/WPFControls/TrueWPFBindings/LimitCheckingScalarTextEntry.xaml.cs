/*
 * A text box for a validatable scalar, with the value shown in the display unit of the scalar
 * selected in LimitScalar. When a binding updates the target, the value is formatted into the box.
 * While the box has focus, Scalar.FormatValue is false, and it returns to true when focus leaves.
 * ScalarValueOnDisplay converts between the stored double and display text in both directions,
 * using the application's variable preferences.
 */
namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    
    using CalroVex.CommonComponents.Variables;
    using CalroVex.VelroLio.SupportClasses.Validators;
    using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

    public partial class LimitCheckingScalarTextEntry
    {
        public static readonly DependencyProperty ScalarProperty =
            DependencyProperty.Register("Scalar", typeof(IValidatableScalarProperty), typeof(LimitCheckingScalarTextEntry));

        public static readonly DependencyProperty LimitScalarProperty =
            DependencyProperty.Register("LimitScalar", typeof(IScalarScalarListProperty), typeof(LimitCheckingScalarTextEntry));

        private double _indent = 0;

        public LimitCheckingScalarTextEntry()
        {
            InitializeComponent();
            this.Measure(new Size());
            this.TextBoxControl.Measure(new Size());
        }

        /// <summary>
        /// Errors are reported only while the control is visible, so a hidden entry never counts as
        /// invalid.
        /// </summary>
        public bool HasError
        {
            get { return this.Scalar != null && this.Scalar.HasErrors && this.IsVisible; }
        }

        public IValidatableScalarProperty Scalar
        {
            get
            {
                return (IValidatableScalarProperty)this.GetValue(ScalarProperty);
            }

            set
            {
                this.SetValue(ScalarProperty, value);
            }
        }

        public IScalarScalarListProperty LimitScalar
        {
            get
            {
                return (IScalarScalarListProperty)this.GetValue(LimitScalarProperty);
            }

            set
            {
                this.SetValue(LimitScalarProperty, value);
            }
        }

        public string Units
        {
            // Gives an empty string until LimitScalar is set.
            get { return this.LimitScalar == null ? string.Empty : this.LimitScalar.SelectedVariableCurrentUnit; }
        }

        public string TextBoxValue
        {
            get { return this.TextBoxControl.Text.ToString(); }
        }

        /// <summary>
        /// The getter returns the last value set, not the margin read back, and it starts at 0.
        /// </summary>
        public double Indent
        {
            get 
            {
                return _indent;
            }

            set
            {
                _indent = value;
                // Only the left margin carries the indent. For example, Indent = 20 gives
                // Thickness(20, 0, 0, 0).
                this.TextBoxControl.Margin = new System.Windows.Thickness(_indent, 0, 0, 0);
            }
        }

        private IVariablePreferences Preference
        {
            // The application object must implement IVariablesApp, because the cast result is
            // dereferenced without a check.
            get { return (CalroVex.Utils.MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences; }
        }

        /// <summary>
        /// Refreshes the shown text from Scalar.DoubleValue when a binding pushes a new value. It
        /// does nothing unless Scalar, LimitScalar and its SelectedScalar are all set.
        /// </summary>
        private void OnTargetUpdated(object sender, DataTransferEventArgs args)
        {
            if (this.LimitScalar != null && this.Scalar != null)
            {
                IVariableDisplay variableDisplay = this.LimitScalar.SelectedScalar;
                if (variableDisplay != null)
                {
                    this.TextBoxControl.Text = variableDisplay.Format(
                        this.Scalar.DoubleValue,
                        this.Preference);
                }
            }
        }

        private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
           if (this.Scalar != null)
           {
              this.Scalar.FormatValue = false;
           }
        }
        
        /// <summary>
        /// Checks focus on the whole control, not the text box, so moving focus within the control
        /// leaves FormatValue false.
        /// </summary>
        private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!(this.IsFocused || this.IsKeyboardFocused))
            {
                if (this.Scalar != null)
                {
                    this.Scalar.FormatValue = true;
                    double value;
                    // NumberStyles.Number accepts signs, a decimal point and group separators, but
                    // not exponents. In en-US, "1,234.5" parses and stays as typed, while "1e3" or
                    // "abc" fails and the text is reset to the formatted scalar value.
                    if (!double.TryParse(this.TextBoxControl.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
                    {
                        this.TextBoxControl.Text = this.ScalarValueOnDisplay;
                    } 
                }
            }
        }

        private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (this.Scalar != null)
            {
                this.Scalar.FormatValue = false;
            }
        }

        /// <summary>
        /// Mirrors the lost-focus handler for keyboard focus, but does not check or reset the text.
        /// </summary>
        private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!(this.IsFocused || this.IsKeyboardFocused))
            {
                if (this.Scalar != null)
                {
                    this.Scalar.FormatValue = true;
                }
            }
        }

        /// <summary>
        /// Reports the scalar's raw Value and Units, not the display-converted text shown in the
        /// box.
        /// </summary>
        public override string ToString()
        {
            if (this.Scalar == null)
            {
                return "Unknown";
            }

            return this.Scalar.Value + " " + this.Scalar.Units;
        }

        public string ScalarValueOnDisplay
        {
            get
            {
               // Gives "0" with no scalar. Otherwise LimitScalar and its SelectedScalar must be
               // non-null, because neither is checked here.
               return this.Scalar == null ? "0" : LimitScalar.SelectedScalar.Format(this.Scalar.DoubleValue, this.Preference);
            }

            set
            {
                // Text that fails to parse is ignored, and a parsed number is converted from the
                // display unit before it is stored in DoubleValue.
                double userValue;
                if (this.Scalar != null
                    && double.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out userValue))
                {
                    this.Scalar.DoubleValue = this.LimitScalar.SelectedScalar.ConvertFromDisplay(userValue, this.Preference);
                }
            }
        }
    }
}
