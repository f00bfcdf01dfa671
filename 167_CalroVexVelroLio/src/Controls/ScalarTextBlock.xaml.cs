/*
 * Shows a named scalar as read-only text: the caption comes from the Text dependency property, the
 * value object from Scalar, and the units are read back from the units label defined in XAML. Text
 * and Scalar are dependency properties, so both can be bound in XAML. LabelIndent is a plain field
 * whose setter writes straight into the name label's margin. ToString joins caption, value and
 * units into a one-line summary.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// Interaction logic for ScalarTextBlock.xaml
    /// </summary>
    public partial class ScalarTextBlock : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(ScalarTextBlock), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register(nameof(Scalar), typeof(IValidatableScalarProperty), typeof(ScalarTextBlock), new PropertyMetadata(null));

        /// <summary>
        /// Only the setter writes the label margin; this field just lets the getter return the last
        /// value set.
        /// </summary>
        private double _labelIndent;

        public ScalarTextBlock()
        {
            InitializeComponent();
        }

        public IValidatableScalarProperty Scalar
        {
            get => (IValidatableScalarProperty)GetValue(ScalarProperty);
            set => SetValue(ScalarProperty, value);
        }

        public string Units => UnitsLabel.Content.ToString();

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
                // Replaces the whole margin, so any top, right or bottom margin set in XAML
                // becomes zero; for example, 12 gives Thickness(12,0,0,0).
                ScalarNameLabel.Margin = new Thickness(_labelIndent, 0, 0, 0);
            }
        }

        public override string ToString()

        {
            if (Scalar == null)
            {
                // With no scalar bound, the result is the caption plus " Uknown", for example
                // "Length Uknown".
                return Text + " Uknown";
            }

            return Text + " " + Scalar.Value + " " +  Scalar.Units;
        }

    }
}
