using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA.TransientTestSettings.Controls
{
    /// <summary>
    /// Interaction logic for DMATransientDataAcquisition.xaml
    /// </summary>
    public partial class DMATransientDataAcquisition : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DMATransientDataAcquisition"/> class.
        /// </summary>
        public DMATransientDataAcquisition()
        {
            // This control has no logic of its own; its markup holds the two data acquisition
            // checkboxes.
            InitializeComponent();
        }
    }
}
