using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalroVex.Common.General;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.VelroLio.Controls
{
    public partial class ScalarTextEntry : ISuperComboItem, IScalarTextBox
    {
        #region Lifecycle

        /// <summary>
        /// Measuring with an empty size right after InitializeComponent gives the control and its
        /// text box a desired size before the first layout pass.
        /// </summary>
        public ScalarTextEntry()
        {
            InitializeComponent();
            Measure(new Size());
            TextBoxControl.Measure(new Size());
        }

        public bool HasError
        {
            get
            {
                // A scalar with errors counts only while the control is visible, so hidden entries
                // do not block whatever checks this flag.
                return Scalar != null && Scalar.HasErrors && IsVisible;
            }
        }

        /// <summary>
        /// Same test as HasError without the visibility condition, for callers that must see errors
        /// on hidden entries too.
        /// </summary>
        public bool HasErrorIgnoreVisibility
        {
            get
            {
                return Scalar != null && Scalar.HasErrors;
            }
        }

        #endregion Lifecycle

        #region Dependency Properties

        /// <summary>
        /// Define dependency property for the text to display on the left.
        /// </summary>
        public static readonly DependencyProperty TextProperty
            = DependencyProperty.Register("Text",
                                          typeof(string),
                                          typeof(ScalarTextEntry),
                                          new PropertyMetadata(string.Empty));

        /// <summary>
        /// Define dependency property for the object bound to the textbox and the units label.
        /// </summary>
        public static readonly DependencyProperty ScalarProperty
            = DependencyProperty.Register("Scalar",
                                          typeof(IValidatableScalarProperty),
                                          typeof(ScalarTextEntry),
                                          new PropertyMetadata(null));

        /// <summary>
        /// Define dependency property for the width of the textbox.
        /// </summary>
        public static readonly DependencyProperty TextBoxWidthProperty
            = DependencyProperty.Register("TextBoxWidth",
                                          typeof(int),
                                          typeof(ScalarTextEntry),
                                          new PropertyMetadata(60, OnTextBoxWidthChanged));

        public IValidatableScalarProperty Scalar
        {
            get { return (IValidatableScalarProperty)GetValue(ScalarProperty); }
            set { SetValue(ScalarProperty, value); }
        }

        /// <summary>
        /// Define dependency property for the control's scalar settings; a validatable scalar given
        /// here is handed on to Scalar, other values leave Scalar as it is.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty
            = DependencyProperty.Register("Settings",
                                          typeof(object),
                                          typeof(ScalarTextEntry),
                                          new PropertyMetadata(null, OnSettingsChanged));

        public object Settings
        {
            get { return GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        private static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is IValidatableScalarProperty scalar)
            {
                ((ScalarTextEntry)d).Scalar = scalar;
            }
        }

        public int TextBoxWidth
        {
            get { return (int)GetValue(TextBoxWidthProperty); }
            set { SetValue(TextBoxWidthProperty, value); }
        }

        /// <summary>
        /// Returns the units.
        /// </summary>
        public string Units
        {
            // Throws if the units label has no content, for example while Scalar is null and the
            // binding yields nothing.
            get { return UnitsLabel.Content.ToString(); }
        }

        public string TextBoxValue
        {
            get { return TextBoxControl.Text.ToString(); }
        }

        /// <summary>
        /// Returns the text displayed on this control.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        #endregion Dependency Properties

        #region Label display properties

        private double _labelIndent;

        /// <summary>
        /// Gets or sets the indent of the label contained within the ScalarTextEntry.
        /// This allows changes to be made to the labels margins without having to
        /// address the label directly.
        /// </summary>
        public double LabelIndent
        {
            get
            {
                return _labelIndent;
            }

            set
            {
                _labelIndent = value;
                ScalarNameLabel.Margin = new Thickness(_labelIndent, 0, 0, 0);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the label contained within the ScalarTextEntry.
        /// This allows changes to be made to the labels alignment without having to
        /// address the label directly.
        /// </summary>
        public HorizontalAlignment LabelHorizontalAlignment
        {
            get
            {
                return ScalarNameLabel.HorizontalAlignment;
            }

            set
            {
                ScalarNameLabel.HorizontalAlignment = value;
            }
        }

        #endregion Label display properties

        #region Event handlers

        /// <summary>
        /// Pushes the dependency property into the embedded text box; the default of 60 is applied
        /// only when the value changes.
        /// </summary>
        private static void OnTextBoxWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Set the Width property in the text box
            ((ScalarTextEntry)d).TextBoxControl.Width = (int)e.NewValue;
        }

        /// <summary>
        /// Event handler called whenever someone clicks into the embedded text box.
        /// </summary>
        private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Turning formatting off while editing lets the user see and edit the raw value
            // instead of the formatted one.
            if (Scalar != null)
            {
                Scalar.FormatValue = false;
            }
        }

        /// <summary>
        /// Event handler called whenever the text box loses focus.  If neither this control
        /// nor the keyboard holds the focus, the scalar value is formatted again.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // if this text box lost focus and the keyboard doesn't have it as well
            if (IsFocused == false && IsKeyboardFocused == false && Scalar != null)
            {
                // Formatting is restored only when neither this control nor the keyboard holds
                // focus, so moving focus inside the control keeps the raw text.
                Scalar.FormatValue = true;
            }
        }

        /// <summary>
        /// Event handler called whenever someone clicks into the embedded text box.
        /// </summary>
        private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Keyboard focus can arrive without logical focus, so both focus events clear
            // formatting.
            if (Scalar != null)
            {
                Scalar.FormatValue = false;
            }
        }

        /// <summary>
        /// Event handler called whenever the text box loses keyboard focus.  If neither this control
        /// nor the keyboard holds the focus, the scalar value is formatted again.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // if this text box lost focus and the keyboard doesn't have it as well
            if (IsFocused == false && IsKeyboardFocused == false && Scalar != null)
            {
                Scalar.FormatValue = true;
            }
        }

        public override string ToString()
        {
            if (Scalar == null)
            {
                // With no scalar there is no value or unit to show, so a fixed placeholder follows
                // the label text.
                return Text + " " + "Uknown";

            }

            return (Text + " " + Scalar.Value + " " + Scalar.Units);
        }

        /// <summary>
        /// Allows selective highlighting of controls to pick up clicking events
        /// </summary>
        /// <param name="pointToCheck">Coordinate of click on the window</param>
        public UIElement HitTestSelection(Point pointToCheck)
        {
            // The text box corners are translated into this control's coordinates so the rectangle
            // can be compared with a point in the same space.
            var txtBoxRenderSize = TextBoxControl.RenderSize;
            var txtBoxOriginPoint = TextBoxControl.TranslatePoint(new Point(0, 0), this);

            // Only the top-left corner is shifted by the padding; the bottom-right corner is not,
            // so the rectangle is smaller by the padding.
            txtBoxOriginPoint.X = txtBoxOriginPoint.X + this.Padding.Left;
            txtBoxOriginPoint.Y = txtBoxOriginPoint.Y + this.Padding.Top;

            var txtBoxSecondPoint = TextBoxControl.TranslatePoint(new Point(txtBoxRenderSize.Width, txtBoxRenderSize.Height), this);

            var txtBoxRect = new Rect(txtBoxOriginPoint, txtBoxSecondPoint);

            // Returns null for clicks outside the text box so callers can ignore clicks on the
            // labels.
            if(!txtBoxRect.Contains(pointToCheck))
            {
                return null;
            }

            return TextBoxControl;
        }

        #endregion Event handlers
    }
}
