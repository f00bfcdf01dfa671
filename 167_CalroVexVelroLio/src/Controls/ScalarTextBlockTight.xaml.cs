/*
 * Compact read-only scalar display with the same members as ScalarTextBlock. Caption and scalar
 * come from bindable dependency properties, and units are read from the XAML label. LabelIndent
 * shifts the name label. ToString builds a text summary from the caption and the bound scalar.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// Interaction logic for ScalarTextBlockTight.xaml
    /// </summary>
    public partial class ScalarTextBlockTight : UserControl
    {
        public ScalarTextBlockTight()
        {
            InitializeComponent();
        }


        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(ScalarTextBlockTight), new PropertyMetadata(string.Empty));

        /// <summary>
        /// No default value beyond null, so Scalar stays null until something binds or sets it;
        /// ToString checks for that case.
        /// </summary>
        public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register(nameof(Scalar), typeof(IValidatableScalarProperty), typeof(ScalarTextBlockTight), new PropertyMetadata(null));

        private double _labelIndent;

        public IValidatableScalarProperty Scalar
        {
            get => (IValidatableScalarProperty)GetValue(ScalarProperty);
            set => SetValue(ScalarProperty, value);
        }

        /// <summary>
        /// Reads the label's current content rather than Scalar.Units, so it only reflects what the
        /// XAML shows.
        /// </summary>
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
                // The indent goes only into the left margin, and the other sides are reset to
                // zero.
                ScalarNameLabel.Margin = new Thickness(_labelIndent, 0, 0, 0);
            }
        }

        public override string ToString()

        {
            if (Scalar == null)
            {
                // Null scalar case: only the caption and " Uknown" are returned.
                return Text + " Uknown";
            }
            // The value is formatted by string concatenation, so it uses the value's own ToString.
            return Text + " " + Scalar.Value + " " + Scalar.Units;
        }

    }
}
