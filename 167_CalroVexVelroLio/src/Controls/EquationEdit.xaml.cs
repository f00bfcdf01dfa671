/*
 * An equation text box whose width, minimum width and maximum length are driven by dependency
 * properties. Each property callback copies its value onto the inner EquationTextBox. When the box
 * loses focus, its text is normalized for the current culture. If the text changed, it is
 * rewritten and the box is briefly tinted. Error state is read from a separate error scalar: a
 * non-empty value means an error. The same rule feeds a WPF validation rule through a bindable
 * parameter object.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// Interaction logic for EquationEdit.xaml
    /// </summary>
    public partial class EquationEdit : UserControl, IScalarTextBox
    {
        #region Scalar Values

        /// <summary>
        /// There is no default in the metadata, so the property starts at 0. The callback runs only
        /// when the value changes. Until a non-zero value is set, the inner box keeps whatever
        /// width its XAML gives it.
        /// </summary>
        public static readonly DependencyProperty MaxWidthEquationTextBoxProperty = DependencyProperty.Register("MaxWidthEquationTextBox", typeof(int), typeof(EquationEdit), new PropertyMetadata(new PropertyChangedCallback(OnMaxWidthEquationTextBoxChanged)));
        public int MaxWidthEquationTextBox
        {
            get { return (int)GetValue(MaxWidthEquationTextBoxProperty); }
            set { SetValue(MaxWidthEquationTextBoxProperty, value); }
        }

        /// <summary>
        /// Like the maximum width, this starts at 0. It reaches the inner box only through the
        /// change callback.
        /// </summary>
        public static readonly DependencyProperty MinWidthEquationTextBoxProperty = DependencyProperty.Register("MinWidthEquationTextBox", typeof(int), typeof(EquationEdit), new PropertyMetadata(new PropertyChangedCallback(OnMinWidthEquationTextBoxChanged)));
        public int MinWidthEquationTextBox
        {
            get { return (int)GetValue(MinWidthEquationTextBoxProperty); }
            set { SetValue(MinWidthEquationTextBoxProperty, value); }
        }

        /// <summary>
        /// Starts at 0. Setting it to 0 explicitly raises no callback, so the box's own MaxLength
        /// stays in place.
        /// </summary>
        public static readonly DependencyProperty MaxLengthEquationTextBoxProperty = DependencyProperty.Register("MaxLengthEquationTextBox", typeof(int), typeof(EquationEdit), new PropertyMetadata(new PropertyChangedCallback(OnMaxLengthEquationTextBoxChanged)));
        public int MaxLengthEquationTextBox
        {
            get { return (int)GetValue(MaxLengthEquationTextBoxProperty); }
            set { SetValue(MaxLengthEquationTextBoxProperty, value); }
        }

        /// <summary>
        /// The equation being edited. The lost-focus handler does nothing while this is null.
        /// ToString also falls back to a placeholder while it is null.
        /// </summary>
        public static readonly DependencyProperty EquationScalarProperty = DependencyProperty.Register("EquationScalar", typeof(SupportClasses.ScalarWrappers.IScalarStringProperty), typeof(EquationEdit));
        public SupportClasses.ScalarWrappers.IScalarStringProperty EquationScalar
        {
            get { return (SupportClasses.ScalarWrappers.IScalarStringProperty)GetValue(EquationScalarProperty); }
            set { SetValue(EquationScalarProperty, value); }
        }

        /// <summary>
        /// Registered here, but its CLR wrapper is declared further down, below the change
        /// callbacks.
        /// </summary>
        public static readonly DependencyProperty ErrorScalarProperty = DependencyProperty.Register("ErrorScalar", typeof(SupportClasses.ScalarWrappers.IScalarStringProperty), typeof(EquationEdit));
        /// <summary>
        /// Reads ErrorScalar; returns an empty string if ErrorScalar is unset.
        /// </summary>
        public string Error
        {
            get { return ErrorScalar != null ? ErrorScalar.Value : string.Empty; }
        }

        /// <summary>
        /// Runs only after a real value change. It writes the new int straight onto the inner text
        /// box's MaxWidth.
        /// </summary>
        private static void OnMaxWidthEquationTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as EquationEdit).EquationTextBox.MaxWidth = (int)e.NewValue;
        }

        private static void OnMinWidthEquationTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as EquationEdit).EquationTextBox.MinWidth = (int)e.NewValue;
        }

        private static void OnMaxLengthEquationTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as EquationEdit).EquationTextBox.MaxLength = (int)e.NewValue;
        }

        /// <summary>
        /// An empty value means no error. Any other text is treated as the error message by
        /// HasErrorIgnoreVisibility and by EquationValidationRule.
        /// </summary>
        public SupportClasses.ScalarWrappers.IScalarStringProperty ErrorScalar
        {
            get { return (SupportClasses.ScalarWrappers.IScalarStringProperty)GetValue(ErrorScalarProperty); }
            set { SetValue(ErrorScalarProperty, value); }
        }

        /// <summary>
        /// Always returns the localized "Equation" label, whatever is assigned, because the setter
        /// discards its value.
        /// </summary>
        public string Text
        {
            get { return Properties.CommonStrings.Equation; }
            set
            {
            }
        }

        #endregion

        #region Constructor

        public EquationEdit()
        {
            InitializeComponent();
            // Normalization happens on focus loss, not on each keystroke, so typing is never
            // rewritten mid-edit.
            EquationTextBox.LostFocus += EquationTextBox_LostFocus;
        }

        private void EquationTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (EquationScalar == null) return;

            // A null Text is treated as empty, so the normalizer always receives a string.
            string raw = EquationTextBox.Text ?? string.Empty;
            // Uses the current UI culture, so the same typed text can normalize differently on
            // machines with different regional settings.
            string normalized = CommonComponents.General.ArbitraryWaveEquationCulture
                .NormalizeEquationForFleeParsing(raw, System.Globalization.CultureInfo.CurrentCulture);

            // The comparison is ordinal string equality. Text that is already normalized causes no
            // rewrite and no flash.
            if (normalized != raw)
            {
                EquationTextBox.Text = normalized;
                FlashNormalizationFeedback(EquationTextBox);
            }
        }

        // The brush from before a pending flash, so a second flash does not keep the tint.
        private Brush _flashOriginalBackground;

        /// <summary>
        /// Tints the box light blue for two seconds, then restores the brush from before the
        /// first flash still pending.
        /// </summary>
        private void FlashNormalizationFeedback(System.Windows.Controls.TextBox textBox)
        {
            // Subtle visual indication that normalization occurred
            var original = _flashOriginalBackground ?? textBox.Background;
            // Stored so that a flash started while another is pending reuses the first original
            // brush instead of the tint.
            _flashOriginalBackground = original;
            textBox.Background = new SolidColorBrush(Color.FromRgb(0xCC, 0xE5, 0xFF));
            var timer = new System.Windows.Threading.DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(2)
            };
            // Each timer restores the brush captured when its flash started, clears the stored
            // brush and stops itself. Each timer therefore fires once. With two overlapping
            // flashes, the first timer to tick restores the original brush and clears the field.
            timer.Tick += (s, args) =>
            {
                textBox.Background = original;
                _flashOriginalBackground = null;
                timer.Stop();
            };
            timer.Start();
        }

        #endregion

        #region ToString(...)

        /// <summary>
        /// Returns the raw equation text, or the literal placeholder when no equation scalar is
        /// bound.
        /// </summary>
        public override string ToString()
        {
            if (this.EquationScalar == null)
                return "Unkown";

            return EquationScalar.Value;
        }

        #endregion

        #region HasError

        /// <summary>
        /// A hidden control never reports an error, even if the error scalar holds text.
        /// </summary>
        public bool HasError
        {
            get { return IsVisible && HasErrorIgnoreVisibility; }
        }

        /// <summary>
        /// Needs three things at once: the control is enabled, an error scalar is bound, and its
        /// value is not an empty string. Disabling the control hides the error without clearing it.
        /// </summary>
        public bool HasErrorIgnoreVisibility
        {
            get { return IsEnabled && ErrorScalar != null && ErrorScalar.Value != string.Empty; }
        }

        #endregion
    }

    /// <summary>
    /// Makes the parameter the XAML content of the rule, so it can be written as a child element.
    /// </summary>
    [ContentProperty("ScalarStringValidationParameter")]
    class EquationValidationRule : ValidationRule
    {
        public ScalarStringValidationParameter ScalarStringValidationParameter { get; set; }

        /// <summary>
        /// Ignores the value being validated. The outcome depends only on the bound scalar. When
        /// that scalar holds non-empty text, validation fails and the text becomes the error
        /// message. In every other case, including a missing parameter or scalar, validation
        /// passes.
        /// </summary>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (this.ScalarStringValidationParameter != null && this.ScalarStringValidationParameter.Scalar != null && this.ScalarStringValidationParameter.Scalar.Value != string.Empty)
            { return new ValidationResult(false, this.ScalarStringValidationParameter.Scalar.Value); }
            return new ValidationResult(true, null);
        }
    }

    /// <summary>
    /// Derives from DependencyObject so Scalar can be the target of a binding inside a validation
    /// rule.
    /// </summary>
    class ScalarStringValidationParameter : DependencyObject
    {
        public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register("Scalar", typeof(SupportClasses.ScalarWrappers.IScalarStringProperty), typeof(ScalarStringValidationParameter));

        public SupportClasses.ScalarWrappers.IScalarStringProperty Scalar
        {
            get { return (SupportClasses.ScalarWrappers.IScalarStringProperty)GetValue(ScalarProperty); }
            set { SetValue(ScalarProperty, value); }
        }
    }
}
