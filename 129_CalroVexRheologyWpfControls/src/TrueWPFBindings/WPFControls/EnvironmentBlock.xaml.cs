/*
 * Builds a two-line text summary of the environment settings on this control. The first line has
 * the temperature label, its value and units unless inherit is checked, and the inherit choice.
 * The second line has the soak time and, only when shown, the wait setting. A bool dependency
 * property, IsSharedSizeScope, defaults to true.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio;
using CalroVex.Utils;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls {
    /// <summary>
    /// Interaction logic for EnvironmentBlock.xaml
    /// </summary>
    public partial class EnvironmentBlock : UserControl {
        public bool IsSharedSizeScope {
            get { return (bool)GetValue(IsSharedSizeScopeProperty); }
            set { this.SetValue(IsSharedSizeScopeProperty, value); }
        }
        /// <summary>
        /// Registered with a default of true, so the property reads true until a value is set or
        /// bound.
        /// </summary>
        public static readonly DependencyProperty IsSharedSizeScopeProperty = DependencyProperty.Register(
            "IsSharedSizeScope", typeof(bool), typeof(EnvironmentBlock), new PropertyMetadata(true));

        public EnvironmentBlock() {
            this.InitializeComponent();
        }
        public override string ToString() {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append(TemperatureBlock.Text);
            stringBuilder.Append(" ");
            // When the inherit box is checked, the value and units are left out and the label is
            // followed directly by the inherit block's text.
            if (!InheritBlock.IsChecked.Value) {
                stringBuilder.Append(TemperatureBlock.Scalar.Value);
                stringBuilder.Append(" ");
                stringBuilder.Append(TemperatureBlock.Units);
                stringBuilder.Append(" ");
            }
            stringBuilder.Append(InheritBlock.ToString());
            stringBuilder.Append(" ");
            // Each part gets a trailing space, so the first line ends with a space before the line
            // break.
            stringBuilder.Append('\n');
            stringBuilder.Append(SoakTimeBlock.ToString());
            stringBuilder.Append(" ");
            if (WaitBlock.IsVisible) {
                stringBuilder.Append(WaitBlock.ToString());
                stringBuilder.Append(" ");
            }
            return stringBuilder.ToString();
        }
    }
}
