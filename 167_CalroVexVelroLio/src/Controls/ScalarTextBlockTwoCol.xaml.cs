using System;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls {
    /// <summary>
    /// This will display a scalar and its units, with a width of the label
    /// of half the ScalarTextBlockWithValidation control.
    /// 
    /// Interaction logic for ScalarTextBlockTwoCol.xaml
    /// </summary>
    public partial class ScalarTextBlockTwoCol : UserControl {
        private double _labelIndent;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarTextBlockTwoCol"/> class.
        /// </summary>
        public ScalarTextBlockTwoCol () {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the scalar.
        /// </summary>
        public IValidatableScalarProperty Scalar {
            get { return (IValidatableScalarProperty) GetValue(ScalarProperty); }
            set { SetValue(ScalarProperty, value); }
        }
        /// <summary>
        /// Registered dependency property.
        /// </summary>
        public static readonly DependencyProperty ScalarProperty =
            DependencyProperty.Register("Scalar", typeof (IValidatableScalarProperty), typeof (ScalarTextBlockTwoCol), new PropertyMetadata());

        /// <summary>
        /// Gets the units.
        /// </summary>
        public  string  Units {
            // Reads the label content, so it throws while the label holds no content.
            get { return UnitsLabel.Content.ToString(); }
        }
        /// <summary>
        /// Gets or sets the display text. This is bound so that transform functions etc will 
        /// recalculate the display of the text.
        /// </summary>
        public string Text {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// Registered dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof (string), typeof (ScalarTextBlockTwoCol), new PropertyMetadata(String.Empty));

        /// <summary>
        /// Gets or sets the label indent.
        /// </summary>
        public double LabelIndent {
            get { return _labelIndent; }
            set { 
                _labelIndent = value;
                // The indent only moves the name label; the value and units columns keep their
                // places.
                ScalarNameLabel.Margin = new Thickness(_labelIndent, 0, 0, 0);
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>    A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString () {
            // Without a Scalar only the label text and a fixed marker word are written.
            if ( Scalar == null ) {
                return Text + " Uknown";
            }
            else { 
                return Text + " " + Scalar.Value + " " + Scalar.Units;
            }
        }
    }
}
