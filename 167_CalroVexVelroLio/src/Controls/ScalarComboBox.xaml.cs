/*
 * A combo box bound to a validatable scalar. Whenever the scalar changes, the choices are rebuilt
 * from its variable's switch texts.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.VelroLio.Controls
{
    public partial class ScalarComboBox : UserControl
    {
        #region Scalar Values

        /// <summary>
        /// The owner type is ScalarComboBox.
        /// </summary>
        public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register("Scalar", typeof(IValidatableScalarProperty), typeof(ScalarComboBox), new PropertyMetadata(OnScalarChanged));
        public IValidatableScalarProperty Scalar
        {
            get { return (IValidatableScalarProperty)GetValue(ScalarProperty); }
            // The choice list is filled whenever the value changes, whether set directly,
            // by binding or by styling.
            set { SetValue(ScalarProperty, value); }
        }

        /// <summary>
        /// Called for every change of Scalar. It rebuilds the item list from the new value.
        /// </summary>
        private static void OnScalarChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ScalarComboBox)d).FillSwitchText();
        }

        /// <summary>
        /// Creates a new collection on each call and replaces ItemsSource, so earlier items never
        /// carry over. When the variable is not a switch-text variable, the combo gets an empty
        /// list. The method reads Scalar.Variable without a null check, so Scalar and its Variable
        /// must be non-null.
        /// </summary>
        private void FillSwitchText()
        {

                // Get our strings
                var switchTextCollection = new ObservableCollection<string>();
                if (Scalar.Variable.IsSwitchText == true)
                {
                    // Uses freshly constructed default preferences and null for the second
                    // argument, so the texts come from default settings.
                    foreach (var item in Scalar.Variable.GetSwitchText(new VariablePreferences(), null))
                    {
                        switchTextCollection.Add(item);
                    }
                }

                // Place our strings into the combo.
                ScalarCombo.ItemsSource = switchTextCollection;                
        }
        #endregion

        #region Constructor
        public ScalarComboBox()
        {
            InitializeComponent();
        }
        #endregion
    }
}
