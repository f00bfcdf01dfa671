/*
 * Read-only scalar display with the same members and behaviour as ScalarTextBlock; only its XAML
 * layout can differ. Text and Scalar are bindable dependency properties, Units is read from the
 * units label's content, and LabelIndent moves the name label. ToString gives "caption value
 * units", or "caption Uknown" when no scalar is bound.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// Interaction logic for ScalarTextBlockNoGroup.xaml
    /// </summary>
    public partial class ScalarTextBlockNoGroup : UserControl
    {

        /// <summary>
        /// Holds the last indent set; the label margin is updated only by the LabelIndent setter,
        /// not from this field.
        /// </summary>
        private double _labelIndent;

        public ScalarTextBlockNoGroup()
        {
            InitializeComponent();
        }


        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(ScalarTextBlockNoGroup), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register(nameof(Scalar), typeof(IValidatableScalarProperty),
        typeof(ScalarTextBlockNoGroup), new PropertyMetadata(null));

        public IValidatableScalarProperty Scalar
        {
            get => (IValidatableScalarProperty)GetValue(ScalarProperty);
            set => SetValue(ScalarProperty, value);
        }

        /// <summary>
        /// Throws if the units label has null content, because ToString is called on it directly.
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
                // Overwrites the full margin: an indent of 8 gives left 8 and zero on the other
                // three sides.
                ScalarNameLabel.Margin = new Thickness(_labelIndent, 0, 0, 0);
            }
        }

        public override string ToString()

        {
            if (Scalar == null)
            {
                return Text + " Uknown";
            }
            // Uses the scalar's own Units, which may differ from the Units property that reads the
            // label; for example, "Width 3.5 mm".
            return Text + " " + Scalar.Value + " " + Scalar.Units;
        }

    }
}
