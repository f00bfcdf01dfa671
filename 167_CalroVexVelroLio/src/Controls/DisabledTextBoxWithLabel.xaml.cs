/*
 * Shows a label, a value and a units caption as one read-only row. The three strings are
 * dependency properties that default to empty. The label's left indent is a plain field that is
 * pushed straight onto the label's margin. ToString joins the label text with what the child
 * controls currently display.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// Interaction logic for DisabledTextBoxWithLabel.xaml
    /// </summary>
    public partial class DisabledTextBoxWithLabel : UserControl
    {
        #region Fields


        private double _labelIndent;


        #endregion


        #region Constructor


        public DisabledTextBoxWithLabel()
        {
            InitializeComponent();
        }


        #endregion


        #region Properties


        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }


        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        public string UnitsText
        {
            get { return (string)GetValue(UnitsTextProperty); }
            set { SetValue(UnitsTextProperty, value); }
        }


        /// <summary>
        /// This is not a dependency property, so it cannot be bound or styled. The getter returns
        /// the last value set, which is 0 until the first set, whatever margin the label actually
        /// has.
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

                // Only the left side is indented, and any other margin on the label is replaced;
                // for example, 20 gives Thickness(20, 0, 0, 0).
                TextBoxLabel.Margin = new Thickness(_labelIndent, 0, 0, 0);
            }
        }


        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
            typeof(DisabledTextBoxWithLabel), new PropertyMetadata(string.Empty));


        public static readonly DependencyProperty UnitsTextProperty
            = DependencyProperty.Register("UnitsText", typeof(string),
            typeof(DisabledTextBoxWithLabel), new PropertyMetadata(string.Empty));


        public static readonly DependencyProperty LabelTextProperty
            = DependencyProperty.Register("LabelText", typeof(string),
            typeof(DisabledTextBoxWithLabel), new PropertyMetadata(string.Empty));


        #endregion

        #region Overrides


        public override string ToString()
        {
            // The value and units are read from the child controls as displayed, not from the Text
            // and UnitsText properties; for example, "Speed: 5 rpm".
            return LabelText + ": " + TextBoxControl.Text + " " + UnitsLabel.Content;
        }


        #endregion
    }
}
