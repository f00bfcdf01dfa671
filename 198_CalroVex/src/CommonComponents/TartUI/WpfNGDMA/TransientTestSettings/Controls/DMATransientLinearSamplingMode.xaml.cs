using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA.TransientTestSettings.Controls
{
    /// <summary>
    /// Interaction logic for DMATransientLinearSamplingMode.xaml
    /// </summary>
    public partial class DMATransientLinearSamplingMode : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DMATransientLinearSamplingMode"/> class.
        /// </summary>
        public DMATransientLinearSamplingMode()
        {
            // This control has no logic of its own; its markup holds three sampling-rate radio
            // buttons.
            InitializeComponent();
        }
    }
}
