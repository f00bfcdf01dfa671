/*
 * Two-column scalar entry: a caption label, then a text box whose width is set by a bindable
 * TextBoxWidth, then units. Editing follows the shared focus protocol, in which the scalar's
 * FormatValue is off while the box has focus and back on once focus leaves.
 * HasErrorIgnoreVisibility and HasError report the scalar's validation state, and HasError also
 * requires the control to be visible. HitTestSelection lets a caller check whether a point falls
 * inside the text box, and returns that box or null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// Interaction logic for ScalarTextEntryTwoCols.xaml
    /// </summary>
    public partial class ScalarTextEntryTwoCols : UserControl, IScalarTextBox, ISuperComboItem
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(ScalarTextEntryTwoCols), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register(nameof(Scalar), typeof(IValidatableScalarProperty), typeof(ScalarTextEntryTwoCols), new PropertyMetadata(null));

        /// <summary>
        /// Default width 60 with a change callback; WPF does not call the callback for the default
        /// value, so the default is not copied to the text box unless the property is set.
        /// </summary>
        public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register(nameof(TextBoxWidth), typeof(int), typeof(ScalarTextEntryTwoCols), new PropertyMetadata(60, new PropertyChangedCallback(OnTextBoxWidthChanged)));

        private double _labelIndent;

        public ScalarTextEntryTwoCols()
        {
            InitializeComponent();

            // Measures with a zero available size right after the XAML loads, first on the control
            // and then on the text box.
            Measure(new System.Windows.Size(0, 0));
            TextBoxControl.Measure(new System.Windows.Size(0, 0));
        }

        public bool HasError
        {
            get {
                // Evaluated left to right: a null scalar returns false before HasErrors is read,
                // and a control that is not visible never reports an error.
                return Scalar != null && Scalar.HasErrors && IsVisible;
            }
        }

        public bool HasErrorIgnoreVisibility
        {
            get
            {
                // Same test without the visibility check, for callers that need errors on hidden
                // fields too.
                return Scalar != null && Scalar.HasErrors;
            }
        }

        public IValidatableScalarProperty Scalar
        {
            get => (IValidatableScalarProperty)GetValue(ScalarProperty);
            set => SetValue(ScalarProperty, value);
        }

        public int TextBoxWidth
        {
            get => (int)GetValue(TextBoxWidthProperty);
            set => SetValue(TextBoxWidthProperty, value);
        }

        public string Units => UnitsLabel.Content.ToString();

        public string TextBoxValue => TextBoxControl.Text.ToString();

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double LabelIndent
        {
            get => _labelIndent;
            set
            {
                _labelIndent = value;
                // Only the caption label moves; for example, an indent of 10 sets its margin to
                // Thickness(10,0,0,0) and clears the other sides.
                ScalarNameLabel.Margin = new Thickness(_labelIndent, 0, 0, 0);
            }
        }

        static void OnTextBoxWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ScalarTextEntryTwoCols)d).TextBoxControl.Width = (int)e.NewValue;
        }

        private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {

            if (Scalar != null)
            {
                // Shows raw, unformatted input while the user types.
                Scalar.FormatValue = false;
            }
        }

        private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
        {


            // Re-enables formatting only when neither this control nor its keyboard focus holds
            // focus, and a scalar is bound.
            if (!IsFocused && !IsKeyboardFocused && Scalar != null)
            {
                Scalar.FormatValue = true;
            }
        }

        private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

            if (Scalar != null)
            {
                // Keyboard focus can arrive without the GotFocus path, so formatting is turned off
                // here as well.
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
                // A null scalar yields the caption followed by " Uknown".
                return Text + " Uknown";
            }
            return Text + " " + Scalar.Value + " " + Scalar.Units;
        }

        public UIElement HitTestSelection(Point pointToCheck)
        {
            // RenderSize is the size from the last layout pass, so it is zero before the control
            // is arranged.
            Size sizeTextBox = TextBoxControl.RenderSize;
            Point topLeft = TextBoxControl.TranslatePoint(new Point(0, 0), this);
            // Padding is added to the top-left corner only, which shrinks the hit area from the
            // left and top.
            topLeft.X += Padding.Left;
            topLeft.Y += Padding.Top;
            // The far corner is translated into this control's coordinates, so pointToCheck must
            // be in the same coordinates.
            Point bottomRight = TextBoxControl.TranslatePoint(new Point(sizeTextBox.Width, sizeTextBox.Height), this);
            Rect HitTestRect = new Rect(topLeft, bottomRight);
            // Example: a 60x20 box placed at (100,5) with left and top padding of 2 gives the rect
            // (102,7) to (160,25); the point (101,10) misses and returns null, while (120,10)
            // returns the text box.
            return HitTestRect.Contains(pointToCheck) ? TextBoxControl : null;
        }
    }
}
