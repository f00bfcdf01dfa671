using System;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls {
    /// <summary>
    /// Interaction logic for ScalarTextBlockWithValidation.xaml
    /// </summary>
    public partial class ScalarTextBlockWithValidation : UserControl, IScalarTextBox {

        private double _labelIndent;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarTextBlockWithValidation"/> class.
        /// </summary>
        public ScalarTextBlockWithValidation () {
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
            DependencyProperty.Register("Scalar", typeof (IValidatableScalarProperty), typeof (ScalarTextBlockWithValidation), new PropertyMetadata());

        /// <summary>
        /// Gets the units.
        /// </summary>
        public  string  Units {
            // Units reads the label content, so it throws while Scalar or its Units is null and
            // the label holds no content.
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
            DependencyProperty.Register("Text", typeof (string), typeof (ScalarTextBlockWithValidation), new PropertyMetadata(String.Empty));

        /// <summary>
        /// Gets or sets the label indent.
        /// </summary>
        public double LabelIndent {
            get { return _labelIndent; }
            set { 
                _labelIndent = value;
                // The indent is applied straight to the label margin and is not a dependency
                // property, so it cannot be bound or styled.
                ScalarNameLabel.Margin = new Thickness(_labelIndent, 0, 0, 0);
            }
        }

        #region IScalarTextBox Members

        /// <summary>
        /// Gets a value indicating whether this instance has error.
        /// </summary>
        public bool HasError {
            get {
                // A hidden control never reports an error, and neither does one without a Scalar.
                return Scalar != null && Scalar.HasErrors && IsVisible;
            }
        }

        /// <summary>
        /// Gets the has error ignore visibility.
        /// </summary>
        public bool HasErrorIgnoreVisibility {
            get {
                return Scalar != null && Scalar.HasErrors;
            }
        }
        #endregion

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>    A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString () {
            if ( Scalar == null ) {
                // With no Scalar the output is the label text followed by a fixed marker word
                // instead of a value and units.
                return Text + " Uknown";
            }
            else { 
                return Text + " " + Scalar.Value + " " + Scalar.Units;
            }
         }
    }
}
