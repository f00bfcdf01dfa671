/*
 * Header strip whose Header dependency property is copied into the headerText element by its
 * change callback, so bindings and direct assignments both update the shown text.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.BootstrapperUI.Views
{
    /// <summary>
    /// Interaction logic for WizardHeaderControl.xaml
    /// </summary>
    public partial class WizardHeaderControl : UserControl
    {
        public WizardHeaderControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The callback runs only on a change, so headerText keeps its XAML content until Header
        /// differs from the empty default.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header",
            typeof(string),
            typeof(WizardHeaderControl),
            new PropertyMetadata("", (d, e) => ((WizardHeaderControl)d).headerText.Text = (string)e.NewValue));

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
    }
}
