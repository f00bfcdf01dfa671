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
        /// The owner type is ScalarTextEntry, not ScalarComboBox.
        /// </summary>
        public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register("Scalar", typeof(IValidatableScalarProperty), typeof(ScalarTextEntry));
        public IValidatableScalarProperty Scalar
        {
            get { return (IValidatableScalarProperty)GetValue(ScalarProperty); }
            // The choice list is filled only through this setter; a value set by binding or
            // styling does not reach it.
            set
            {
                SetValue(ScalarProperty, value);

                // Get our strings
                var switchTextCollection = new ObservableCollection<string>();
                // Scalar and its Variable must not be null here; variables without switch text
                // leave the combo empty.
                if (Scalar.Variable.IsSwitchText == true)
                {
                    foreach (var item in Scalar.Variable.GetSwitchText(new VariablePreferences(), null))
                    {
                        switchTextCollection.Add(item);
                    }
                }

                // Place our strings into the combo.
                ScalarCombo.ItemsSource = switchTextCollection;                
            }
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
