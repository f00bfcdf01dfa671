/*
 * Declares a user control with two bindable dependency properties: Scalar, a validatable numeric
 * scalar wrapper, and ComboboxItems, a list of named numeric choices. Because they are dependency
 * properties, XAML can bind, style and animate them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.Common.VelroLio.Controls
{
    /// <summary>
    /// Interaction logic for NumericValueScalarComboBox.xaml
    /// </summary>
    public partial class NumericValueScalarComboBox : UserControl
    {
        public NumericValueScalarComboBox()
        {
            InitializeComponent();
        }

        public IValidatableScalarProperty Scalar
        {
            get { return (IValidatableScalarProperty)GetValue(ScalarProperty); }
            set { SetValue(ScalarProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so the default value is null and no change callback runs
        /// when a binding updates it.
        /// </summary>
        public static readonly DependencyProperty ScalarProperty =
            DependencyProperty.Register("Scalar", typeof(IValidatableScalarProperty), typeof(NumericValueScalarComboBox));


        /// <summary>
        /// The name registered for this property must match this CLR property's name,
        /// ComboboxItems, for XAML bindings to resolve. The backing field's different casing does
        /// not matter.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, double>> ComboboxItems
        {
            get { return (ObservableCollection<KeyValuePair<string, double>>)GetValue(ComboBoxItemsProperty); }
            set { SetValue(ComboBoxItemsProperty, value); }
        }
        // Using a DependencyProperty as the backing store for ComboboxItems.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ComboBoxItemsProperty =
            DependencyProperty.Register("ComboboxItems", typeof(ObservableCollection<KeyValuePair<string, double>>), typeof(NumericValueScalarComboBox), new PropertyMetadata(null));

    }


}
