/*
 * A CheckBox that takes its look from the TaCheckBoxStyle resource, can be bound to a boolean
 * scalar through Settings, and describes itself as its content followed by an on or off word.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;


namespace CalroVex.VelroLio.Controls
{
    public class TACheckBox : CheckBox
    {
        public TACheckBox()
        {
            // FindResource throws if the key is missing, so the style must be reachable when the
            // control is created.
            Style = FindResource("TaCheckBoxStyle") as System.Windows.Style;
        }

        /// <summary>
        /// The check box's scalar settings; a boolean scalar given here is bound two way to IsChecked.
        /// </summary>
        public object Settings
        {
            get { return GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        public static readonly DependencyProperty SettingsProperty
            = DependencyProperty.Register("Settings", typeof(object), typeof(TACheckBox), new PropertyMetadata(null, OnSettingsChanged));

        private static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A new boolean scalar replaces the IsChecked binding; any other value leaves an
            // earlier binding in place.
            if (e.NewValue is IScalarBooleanProperty scalar)
            {
                ((TACheckBox)d).SetBinding(IsCheckedProperty, new Binding("Value") { Source = scalar, Mode = BindingMode.TwoWay });
            }
        }

        public override string ToString()
        {
            var strBuild = new StringBuilder();

            strBuild.Append(Content == null ? "" : Content.ToString());
            strBuild.Append(": ");
            // IsChecked is a nullable bool, so the indeterminate state prints as Off, just like
            // false.
            strBuild.Append(IsChecked == true ? Properties.CommonStrings.On : Properties.CommonStrings.Off);

            return strBuild.ToString();
        }
    }
}
